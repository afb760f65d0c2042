/*
 * A plain node type that implements ICanBeParent and INode, with settable Name and UID
 * auto-properties.
 */
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Design
{
    public class DesignTreeNode : ICanBeParent, INode
    {
        public string Name { get; set; }
        public string UID { get; set; }
    }
}
