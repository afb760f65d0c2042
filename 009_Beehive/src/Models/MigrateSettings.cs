/*
 * Carries settings and add-on packages over from an earlier installed version into the current
 * one. The static constructor searches backwards from the current major.minor for the nearest
 * version whose ActiveAdapters folder under common application data holds at least one subfolder.
 * It records that version as PreviousValidVersion, and Migrate and AddPreviousInstalledPackages do
 * nothing when none was found. Migrate copies that version's per-user settings into the current
 * SettingsPath, and AddPreviousInstalledPackages queues its active packages in an install set.
 * BackupInstalledAddOns and RestoreInstalledAddOns round-trip an add-on list through an
 * InstalledAddOns.dat file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Beehive.Extensions;
using Beehive.Views.FirstRunWindow.Models;
using NLog;
using Galvonia.UniversalSettings;
using static System.Environment;

namespace Beehive.Models
{
    public static class MigrateSettings
    {
        #region Private Members
        private static readonly Logger Logger;
        #endregion 

        #region Public Members

        /// <summary>
        /// Maps five add-on library names to their folder names; the static constructor fills it
        /// once.
        /// </summary>
        public static Dictionary<string, string> AddOnsLibName2FolderMap { get; set; }
        public static Version CurrentVersion { get; set; }
        /// <summary>
        /// Holds "major.minor" of the nearest earlier version that was found, or null when none was
        /// found.
        /// </summary>
        public static string PreviousValidVersion { get; set; }
        #endregion 

        #region Private Methods

        /// <summary>
        /// Returns true only when the folder exists and has no files or subfolders. A missing or
        /// unreadable folder logs a fatal error and returns false instead of throwing.
        /// </summary>
        public static bool IsDirectoryEmpty(string i_Path)
        {
            try
            {
                return Directory.EnumerateFileSystemEntries(i_Path).Any() == false;
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception);
                return false;
            }
        }


        #endregion

        #region Properties

        public static bool IsPreviousInstalledVersionValid => !String.IsNullOrEmpty(PreviousValidVersion);
        #endregion

        #region Constructors
        /// <summary>
        /// Runs once, before the first use of any member, so PreviousValidVersion is settled before
        /// any migration method reads it.
        /// </summary>
        static MigrateSettings()
        {
            Logger = LogManager.GetCurrentClassLogger();
            CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version;

            int majorVersion = CurrentVersion.Major;
            int minorVersion = CurrentVersion.Minor;
            bool isFound = false;

            // For version 3.1 the candidates run 3.0, 2.9, 2.8 down to 1.0 and then 0.9, after
            // which majorVersion is 0 and the loop ends. For earlier majors, only minor numbers 9
            // down to 0 are tried.
            while (isFound == false && majorVersion > 0 && minorVersion >= 0)
            {
                --minorVersion;

                if (minorVersion < 0)
                {
                    --majorVersion;
                    minorVersion = 9;
                }

                string adaptersActivePath = Path.Combine(GetFolderPath(SpecialFolder.CommonApplicationData), string.Format("Corvale\\Inspect\\{0}.{1}", majorVersion, minorVersion), "ActiveAdapters");

                // A folder with no subfolders does not count, so the search moves on past it.
                if (Directory.Exists(adaptersActivePath))
                    isFound = Directory.GetDirectories(adaptersActivePath).Any();
            }

            // The counters are only meaningful when a match was found; otherwise
            // PreviousValidVersion stays null and IsPreviousInstalledVersionValid is false.
            if (isFound)
                PreviousValidVersion = $"{majorVersion}.{minorVersion}";

            AddOnsLibName2FolderMap = new Dictionary<string, string>
            {
                {"Adapter.Service.Barcode", "Barcode"},
                {"Adapter.Service.Favorites", "Favorites"},
                {"Adapter.Service.FolderExplorer", "FolderExplorer"},
                {"Adapter.Service.Playlist", "Playlists"},
                {"Adapter.Service.Recent", "Recent"},
            };
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Removes six adapter path and feed entries from the Settings section and saves at once,
        /// so the removal is persisted.
        /// </summary>
        public static void SettingsCleanUp()
        {
            Settings.Remove("Settings", "AdapterPath");
            Settings.Remove("Settings", "AdapterPendingPath");
            Settings.Remove("Settings", "AdapterActivePath");
            Settings.Remove("Settings", "AdapterPreinstalledPath");
            Settings.Remove("Settings", "AdapterPreviousPath");
            Settings.Remove("Settings", "AdapterFeedUrl");
            Settings.Save();
        }

        /// <summary>
        /// Takes the last path segment and cuts it at the last dot i_NumOfVersionDigits times. With
        /// the default of four passes, Adapter.Service.Recent.1.2.3.4 becomes
        /// Adapter.Service.Recent. When the dots run out first, as with Foo.1.2 on the third pass,
        /// it returns null.
        /// </summary>
        private static string StripVersionNumbers(string i_VersionedPackage, int i_NumOfVersionDigits = 4)
        {
            string output = new FileInfo(i_VersionedPackage).Name;

            for (int i = 0; i < i_NumOfVersionDigits; ++i)
            {
                int index = output.Length;
                int indexOfLastDot = output.LastIndexOf('.');

                if (indexOfLastDot == -1)
                    return null;

                output = output.Remove(indexOfLastDot, index - indexOfLastDot);
            }

            return output;
        }

        /// <summary>
        /// Adds the previous version's active package folders, with their version numbers stripped,
        /// to the install set. Names that are already queued are skipped, so no package is
        /// installed twice.
        /// </summary>
        public static void AddPreviousInstalledPackages(InstallSet i_PackagesTobeInstalled)
        {
            if (!IsPreviousInstalledVersionValid)
                return;

            string oldPackagePath = Path.Combine(GetFolderPath(SpecialFolder.CommonApplicationData), "Corvale\\Inspect\\" + PreviousValidVersion, "ActiveAdapters");

            if (!Directory.Exists(oldPackagePath))
                return;

            string[] installedPackages = Directory.GetDirectories(oldPackagePath);

            List<string> listOfDeltaInstalledPackages = installedPackages.Select(i_Versioned => StripVersionNumbers(i_Versioned)).ToList();

            if (!listOfDeltaInstalledPackages.Any())
                return;

            // remove the installed packages that are also to be installed from the delta installation set
            // from the "old" installed packages so we don't install two versions of a package
            i_PackagesTobeInstalled.Packages.ForEach(i_Package => listOfDeltaInstalledPackages.Remove(i_Package));

            if (!listOfDeltaInstalledPackages.Any())
                return;

            // transfer all the delta packages installed in previous Inspect version to be installed
            listOfDeltaInstalledPackages.ForEach(i_DeltaPackage => i_PackagesTobeInstalled.Packages.Add(i_DeltaPackage));
        }

        /// <summary>
        /// Writes the list as XML to InstalledAddOns.dat in the backup folder and replaces any
        /// earlier file. A null or empty list writes nothing, so an earlier backup stays. The
        /// folder must already exist, and write errors propagate to the caller.
        /// </summary>
        public static void BackupInstalledAddOns(string i_BackupPath, List<string> i_InstalledAddOns)
        {
            if (i_InstalledAddOns == null || !i_InstalledAddOns.Any())
                return;

            string filePath = Path.Combine(i_BackupPath, InstalledAddOns);
            string fileContent = i_InstalledAddOns.ObjectToXml();

            StreamWriter backupfile = new StreamWriter(filePath);
            backupfile.Write(fileContent);
            backupfile.Close();
        }

        /// <summary>
        /// Replaces the set's packages with the backed-up list only when the folder exists, the
        /// file exists and the list is not empty. In every other case the set is left as it was.
        /// </summary>
        public static void RestoreInstalledAddOns(string i_BackupPath, InstallSet i_PackagesToBeRestored)
        {
            if (string.IsNullOrEmpty(i_BackupPath) || !Directory.Exists(i_BackupPath))
                return;

            string filePath = Path.Combine(i_BackupPath, InstalledAddOns);

            if (File.Exists(filePath))
            {
                StreamReader reader = new StreamReader(filePath);
                string fileSource = reader.ReadToEnd();
                reader.Close();
                var addOnsList = fileSource.XmlToObject<List<string>>();

                if (addOnsList.Any())
                {
                    // PackagesToBeInstalled is also used in the loginScreen so  "restore" it to the way it was
                    // add to it each of the inactive plug ins  that were loaded into memory at the last invocation.
                    i_PackagesToBeRestored.Packages.Clear();
                    addOnsList.ForEach(i_Package => i_PackagesToBeRestored.Packages.Add(i_Package));
                }
            }
        }

        /// <summary>
        /// Copies the .xml files of one folder into another and creates the target folder when
        /// needed. Settings.xml is always overwritten, and other files are copied only when missing
        /// at the target unless i_ForceCopy overwrites them all. Only the top-level call writes
        /// progress to i_Logger, because nested calls are not given it. An error is logged and ends
        /// the copy at that folder level.
        /// </summary>
        public static void CopySettings(
            string i_SourcePath,
            string i_TargetPath,
            bool i_ForceCopy = false,
            bool i_IncludeSubFolders = false,
            StreamWriter i_Logger = null)
        {
            Logger.Trace("Copying Settings from " + i_SourcePath + " to " + i_TargetPath);

            if(i_Logger != null)
            {
                i_Logger.WriteLine("Copying Settings from " + i_SourcePath + " to " + i_TargetPath);
            }

            try
            {
                if (!Directory.Exists(i_SourcePath))
                    return;

                Logger.Trace("Attempting to create this folder " + i_SourcePath);

                if(i_Logger != null)
                {
                    i_Logger.WriteLine("Attempting to create this folder " + i_SourcePath);
                }

                if (!Directory.Exists(i_TargetPath))
                    Directory.CreateDirectory(i_TargetPath);

                Logger.Trace("Getting xml files from " + i_SourcePath);

                if(i_Logger != null)
                {
                    i_Logger.WriteLine("Getting xml files from " + i_SourcePath);
                }

                // just get a string containing the xml file name for each xml file in the source folder
                // use it to construct the target path for a file copy operation from source to target
                foreach (string xmlFileSource in Directory.GetFiles(i_SourcePath, "*.xml"))
                {
                    string xmlFileName = new FileInfo(xmlFileSource).Name;
                    // The | operator combines the two flags: the result is true for Settings.xml
                    // or when the copy is forced.
                    bool isFileToBeCopied = xmlFileName.Equals("Settings.xml") | i_ForceCopy;

                    string targetPath = Path.Combine(i_TargetPath, xmlFileName);

                    // The file is copied when it is missing at the target or must be overwritten.
                    // For example, an existing Foo.xml with no forced copy is skipped, while a
                    // missing Foo.xml is created.
                    if (!File.Exists(targetPath) | isFileToBeCopied)
                        File.Copy(xmlFileSource, targetPath, isFileToBeCopied);
                }

                if (!i_IncludeSubFolders)
                    return;

                // need to copy the subfolders and their contents
                string[] subFolderSources = Directory.GetDirectories(i_SourcePath);

                if (subFolderSources.Any())
                {
                    foreach (string subFolderSource in subFolderSources)
                    {
                        string subFolderName = new DirectoryInfo(subFolderSource).Name;
                        string subFolderTarget = Path.Combine(i_TargetPath, subFolderName);

                        // Each nested call has its own catch, so an error in one subfolder does
                        // not stop its siblings. Passing true keeps the recursion going at every
                        // depth.
                        CopySettings(subFolderSource, subFolderTarget, i_ForceCopy, true);
                    }

                }
            }
            catch(System.Exception ex)
            {
                Logger.Error(ex);
                if(i_Logger != null)
                {
                    i_Logger.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies the previous version's per-user folder under local application data into the
        /// current SettingsPath, subfolders included. Existing files other than Settings.xml are
        /// not overwritten. It then reloads the settings so the copied Settings.xml takes effect,
        /// and writes SettingsPath back because the loaded file may hold a different value.
        /// </summary>
        public static void Migrate()
        {
            Logger.Info("Migrating Settings");

            if (!IsPreviousInstalledVersionValid)
                return;

            // Setup source and target folder paths for a copy/backup...
            string sourcePath = Path.Combine(GetFolderPath(SpecialFolder.LocalApplicationData), "Corvale\\Inspect\\" + PreviousValidVersion);

            if (!Directory.Exists(sourcePath))
                return;

            try
            {
                string targetPath = Settings.Get<string>(SettingsPathName);

                CopySettings(sourcePath, targetPath, false, true);

                Settings.Load();
                Settings.Set(SettingsPathName, targetPath);
                Settings.Save();
            }
            catch(System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private const string SettingsPathName = "SettingsPath";
        /// <summary>
        /// Backup and restore both use this file name, so they always read and write the same file.
        /// </summary>
        private const string InstalledAddOns = "InstalledAddOns.dat";

        #endregion
    }
}
