/*
 * Access role identified by a read-only name.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Access
{
    public interface IAccessRole
    {
        string Name { get; }
    }
}
