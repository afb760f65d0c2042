/*
 * Four empty sealed classes that can serve as PermissionFactory's action type argument.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    public sealed class Create
    {
    }

    public sealed class Update
    {
    }

    public sealed class Delete
    {
    }

    public sealed class Execute
    {
    }
}
