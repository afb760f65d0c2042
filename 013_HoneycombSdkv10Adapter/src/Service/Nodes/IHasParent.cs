/*
 * A node exposing a read-only Parent of type ICanBeParent.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface IHasParent : INode
    {
        ICanBeParent Parent { get; }
    }
}
