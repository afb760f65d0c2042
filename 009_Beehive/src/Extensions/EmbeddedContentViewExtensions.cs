using System.Collections.Generic;
using System.Collections.ObjectModel;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_2.Adapter.View.Embedded;

namespace Beehive.Extensions
{
    public static class EmbeddedContentViewExtensions
    {
        /// <summary>
        /// Adds the view for the selected nodes unless it is there already, there is no node, or the view
        /// (an <see cref="IValidateItems"/>) does not take them.
        /// </summary>
        public static void AddValid(this ObservableCollection<IEmbeddedContentView> i_Views, IEmbeddedContentView i_View, IList<INode> i_Nodes)
        {
            if (i_Nodes == null || i_Nodes.Count == 0 || i_View is IValidateItems validate && !validate.ValidateItems(i_Nodes))
            {
                return;
            }

            i_Views.AddValid(i_View, i_Nodes[i_Nodes.Count - 1]);
        }

        /// <summary>
        /// Adds the view for the selected node unless it is there already or there is no node.
        /// </summary>
        public static void AddValid(this ObservableCollection<IEmbeddedContentView> i_Views, IEmbeddedContentView i_View, INode i_Node)
        {
            if (i_View != null && i_Node != null && !i_Views.Contains(i_View))
            {
                i_Views.Add(i_View);
            }
        }
    }
}
