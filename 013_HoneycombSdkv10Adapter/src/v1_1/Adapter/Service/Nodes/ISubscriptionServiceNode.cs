/*
 * Marker interface: a node type that adds no members to INode.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Service.Nodes
{
    using v1_0.Adapter.Service.Nodes;

    public interface ISubscriptionServiceNode : INode
    {
    }
}
