/*
 * A node with a settable cached flag. Being internal, the interface is visible only inside its own
 * assembly.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    internal interface ICached : INode
    {
        bool IsCached { get; set; }
    }
}
