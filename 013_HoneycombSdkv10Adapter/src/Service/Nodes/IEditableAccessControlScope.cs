/*
 * A node whose scope access set can be read and replaced.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using Access;

    public interface IEditableAccessControlScope : INode
    {
        AccessControlScopeSet ScopeSecurity { get; set; }
    }
}
