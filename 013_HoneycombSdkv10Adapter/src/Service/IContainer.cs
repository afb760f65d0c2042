/*
 * A node that can be a parent, with a settable HasChildren flag, so the flag is stored rather than
 * computed from children.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    using Nodes;

    public interface IContainer : ICanBeParent, INode
    {
        bool HasChildren { get; set; }
    }
}
