/*
 * A node contract that adds no members of its own to INode.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface ICanBeParent : INode
    {
    }
}
