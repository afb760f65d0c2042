/*
 * Static helpers that give the updater's local folder under the user's local application data, and
 * tell whether the current Windows user is an administrator.
 */
using System;
using System.Security.Principal;
using static System.Environment;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Services
{
    public static class LocalStorageService
    {
        /// <summary>
        /// A destination other than AppDataPath is treated as relative and joined under
        /// AppDataPath. Passing AppDataPath itself joins the file name with a plain backslash.
        /// </summary>
        public static string GetLocalPathForFile(string i_Filename, string i_LocalDestinationPath = null)
        {
            if (AppDataPath != i_LocalDestinationPath)
                return MPath.PathCombine(MPath.PathCombine(AppDataPath, i_LocalDestinationPath), i_Filename);
            return string.Format("{0}\\{1}",i_LocalDestinationPath,i_Filename);

        }

        public static bool IsAdmin
        {
            get
            {
                var id = WindowsIdentity.GetCurrent();
                // A null identity counts as not an administrator.
                return id != null && (new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator));
            }
        }

        public static string AppDataPath
        {
            get
            {
                var appData = Environment.GetFolderPath(SpecialFolder.LocalApplicationData);
                // Builds LocalApplicationData\Velmora\Updater again on every read.
                return MPath.PathCombine(string.Format("{0}\\Velmora", appData), "Updater");
            }
        }

    }
}
