/*
 * A node carrying a settable IBranch.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface IBranchable : INode
    {
        IBranch Branch { get; set; }
    }
}
