/*
 * Base node with a settable name and a read-only UID string.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface INode
    {
        string Name { get; set; }
        string UID { get; }
    }
}
