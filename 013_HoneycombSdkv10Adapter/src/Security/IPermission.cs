/*
 * An empty interface; PermissionFactory implements it with one shared instance per type pair.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    public interface IPermission
    {
    }
}
