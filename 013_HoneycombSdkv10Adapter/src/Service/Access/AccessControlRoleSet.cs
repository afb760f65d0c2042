/*
 * A named list of IAccessRole items that adds nothing to List.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Access
{
    using System.Collections.Generic;

    public class AccessControlRoleSet : List<IAccessRole>
    {
    }
}
