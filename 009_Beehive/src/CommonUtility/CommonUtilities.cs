using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace CommonUtility
{
    public static class CommonUtilities
    {
        private const string AdministratorsGroupSid = "S-1-5-32-544";

        /// <summary>
        /// Whether the user belongs to the administrators, whether or not this process runs elevated. Set once at
        /// start by <see cref="SetUserAdminRole"/>.
        /// </summary>
        public static bool IsUserInAdminRole { get; private set; }

        /// <summary>
        /// Finds out whether the user belongs to the administrators: an elevated process has the group; a process
        /// that is not elevated holds it for deny only.
        /// </summary>
        public static void SetUserAdminRole()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            IsUserInAdminRole = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator) ||
                                identity.Claims.Any(i_Claim => i_Claim.Type == ClaimTypes.DenyOnlySid && i_Claim.Value == AdministratorsGroupSid);
        }
    }
}
