/*
 * Holds a tile item's caption, tooltip, icon paths, check state and command. Two validators decide
 * whether the item applies: a selection counts only when the list is non-null and non-empty, and a
 * hovered node only when it is non-null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.View.Embedded;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class EmbeddedTileItem : IEmbeddedTileItem
    {
        public string Caption { get; set; }
        public string Tooltip { get; set; }
        public string IconPathData { get; set; }
        public ICommand Command { get; set; }
        
        public bool IsChecked { get; set; }
        public string CheckedIconPathData { get; set; }

        /// <summary>
        /// The item applies to any selection.
        /// </summary>
        public bool ValidateSelected(IList<INode> i_Nodes = null)
        {
            // The default null argument yields false, as does an empty list with zero nodes.
            return i_Nodes != null && i_Nodes.Any();
        }

        /// <summary>
        /// The item applies to any node under the mouse.
        /// </summary>
        public bool ValidateMouseOver(INode i_Node)
        {
            return i_Node != null;
        }
    }
}
