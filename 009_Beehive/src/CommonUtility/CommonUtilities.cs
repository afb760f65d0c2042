using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Galvonia.UniversalSettings;

namespace CommonUtility
{
    public static class CommonUtilities
    {
        private const string AdministratorsGroupSid = "S-1-5-32-544";
        private const string SettingsAccess = "SettingsAccess";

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

        /// <summary>
        /// Whether an administrator let users who run without administrator rights change the reports folder.
        /// </summary>
        public static bool IsReportsFolderAccessible => Settings.Get(SettingsAccess, "ReportsFolder", false);

        /// <summary>
        /// Whether an administrator let users who run without administrator rights change the info files folder.
        /// </summary>
        public static bool IsInfoFilesFolderAccessible => Settings.Get(SettingsAccess, "InfoFilesFolder", false);

        /// <summary>
        /// Whether an administrator let users who run without administrator rights change the settings scope.
        /// </summary>
        public static bool IsSettingsScopeAccessible => Settings.Get(SettingsAccess, "SettingsScope", false);

        /// <summary>
        /// Whether an administrator let users who run without administrator rights back up and restore settings.
        /// </summary>
        public static bool IsBackupRestoreAccessible => Settings.Get(SettingsAccess, "BackupRestore", false);
    }
}
