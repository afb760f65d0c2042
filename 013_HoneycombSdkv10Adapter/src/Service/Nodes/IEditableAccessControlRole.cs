/*
 * A node whose role access set can be read and replaced.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using Access;

    public interface IEditableAccessControlRole : INode
    {
        AccessControlRoleSet RoleSecurity { get; set; }
    }
}
