/*
 * Describes a tile item by caption, tooltip, icon path data and command, with checks against a
 * node list or one mouse-over node.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.View.Embedded
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using v1_0.Adapter.Service.Nodes;

    public interface IEmbeddedTileItem
    {
        string Caption { get; set; }
        string Tooltip { get; set; }
        string IconPathData { get; set; }
        ICommand Command { get; set; }
        /// <summary>
        /// The list defaults to null, so callers may omit it.
        /// </summary>
        bool ValidateSelected(IList<INode> i_Nodes = null);
        bool ValidateMouseOver(INode i_Node);
    }
}
