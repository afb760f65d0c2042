/*
 * A node with a settable busy flag.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface IBusy : INode
    {
        bool IsBusy { get; set; }
    }
}
