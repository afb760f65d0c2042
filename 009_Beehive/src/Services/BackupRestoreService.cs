/*
 * Backs up and restores the application's settings folders together with the list of installed
 * add-on packages. The constructor starts a background read of installed package ids from the
 * adapters view model, and Backup waits on that task before it records and saves the packages.
 * Backup copies the per-user local settings folder and the configured system path into a
 * BackupSettings folder, putting the system copy under a System subfolder; Restore copies them
 * back the other way. Restore reads the saved package list into LocalSet and, only on success,
 * sends it through the mediator as an InstallPackages request. Both methods write a plain-text log
 * next to the BackupSettings folder.
 */
using Unity;
using Microsoft.Practices.ObjectBuilder2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Models;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using Beehive.Views.FirstRunWindow.Models;
using Galvonia.Base;
using Galvonia.Services.MessageBox.Types;
 using Beehive.Properties;
 using Galvonia.Services.MessageBox;
 using Galvonia.UniversalSettings;
 using NLog;


namespace Beehive.Services
{
    /// <summary>
    /// Holds state shared by the two operations: the package-load task and its result for Backup,
    /// and LocalSet for Restore.
    /// </summary>
    public class BackupRestoreService : DynamicStatusViewModelBase
    {
        private readonly AdaptersViewModel _adaptersViewModel;
        /// <summary>
        /// Subfolder of the backup container that mirrors the system path, so system files and
        /// per-user files stay apart.
        /// </summary>
        private const string BackupSystemFolderName = "System";
        /// <summary>
        /// Stays null until the constructor's background task finishes, so read it only after
        /// waiting on _installedPackagesLoad.
        /// </summary>
        private List<string> InstalledPackages { get; set; }
        private readonly Task _installedPackagesLoad;
        /// <summary>
        /// Created once with an empty package list. Restore fills it from the backup and then
        /// passes this same instance to the mediator.
        /// </summary>
        private InstallSet LocalSet { get; }
        public BackupRestoreService(AdaptersViewModel i_AdaptersViewModel)
        {
            Logger.Info("BackupRestoreService Initialized");
            _adaptersViewModel = i_AdaptersViewModel;
            LocalSet = new InstallSet {Packages = new List<string>()};
            // Read on the worker: a backup on the UI thread waits for it.
            _installedPackagesLoad = Task.Run(async () =>
            {
                await _adaptersViewModel.LoadInstalledPackages();
                ObservableCollection<PackageViewModel> packages = _adaptersViewModel.InstalledPackages;
                // The list is assigned only after the awaited load completes, so Backup's Wait is
                // what makes the ids visible.
                InstalledPackages = new List<string>();
                packages.ForEach(delegate(PackageViewModel i_Package)
                {
                    InstalledPackages.Add(i_Package.Id);
                });
            });
        }
        /// <summary>
        /// With i_UserPrompt false, an existing backup in the container is replaced without asking.
        /// </summary>
        public void Backup(string i_BackupFolder, bool i_BackupIncludeAddOnsSettings = false,bool i_UserPrompt = true)
        {
            Logger.Info("Backup");
            // Everything is written to a BackupSettings subfolder of the chosen folder. The folder
            // is created here so the emptiness check and the clearing below can run on it.
            string backupContainer = Path.Combine(i_BackupFolder, "BackupSettings");
            Logger.Trace($"Backup container {backupContainer}");
            if (!Directory.Exists(backupContainer))
            {
                Directory.CreateDirectory(backupContainer);
            }
            string sourceLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Garrolor\Inspect");
            string systemPath = Settings.Get<string>("SystemPath");
            // Stops before any clearing or copying when the chosen folder is the live per-user
            // settings folder itself.
            if (i_BackupFolder.Equals(sourceLocation))
            {
                Logger.Info("Backup path is the same of settings, cannot perform this operation");
                return;
            }
            // The user is asked only when the container already holds files and prompting is on.
            // Answering No leaves the old backup untouched.
            if (MigrateSettings.IsDirectoryEmpty(backupContainer) == false && i_UserPrompt)
            {
                Logger.Info("Backup asking to delete an already existing backp folder");
                DialogResults result = new MessageBoxService().ShowYesNo(Resources.GeneralOptionsView_InspectBackupWarning, Resources.GeneralOptionsViewModel_BackupWarning_Caption, DialogIcons.Warning, null);
                if (result == DialogResults.No)
                {
                    Logger.Info("Backup: the user declined to delete the existing backup folder, exiting from backup");
                    return;
                }
            }
            // Clears top-level files and deletes subfolders recursively, so the new backup is not
            // mixed with an older one. Exceptions from these steps reach the caller because the
            // try block starts later.
            Directory.GetFiles(backupContainer, "*.*").ForEach(File.Delete);
            Directory.GetDirectories(backupContainer).ForEach(delegate(string i_Dir)
            {
                Directory.Delete(i_Dir, true);
            });
            // The log sits in the chosen folder, beside the container, so the clearing above does
            // not touch it. Opening it replaces any earlier Backup.log.
            StreamWriter backupLog = new StreamWriter(Path.Combine(i_BackupFolder, "Backup.log"));
            Logger.Trace($"Backup: Started {DateTime.Now}");
            backupLog.WriteLine($"Started {DateTime.Now}");
            try
            {
                bool forceCopy = true;
                bool overwrite = true;
                Logger.Trace("Copying Settings from " + sourceLocation + " to " + backupContainer);
                backupLog.WriteLine("Copying Settings from " + sourceLocation + " to " + backupContainer);
                // The user settings go to the container root, and the system path goes to the
                // System subfolder. Both copies run with force and overwrite set.
                MigrateSettings.CopySettings(sourceLocation, backupContainer, forceCopy, overwrite, backupLog);
                string backupSystemFolderLocation =  Path.Combine(backupContainer, BackupSystemFolderName); 
                Logger.Trace("Copying Settings from " + systemPath + " to " + backupSystemFolderLocation);
                backupLog.WriteLine("Copying Settings from " + systemPath + " to " + backupSystemFolderLocation);
                MigrateSettings.CopySettings(systemPath, backupSystemFolderLocation, forceCopy, overwrite, backupLog);
                Logger.Info("Installed Packages:");
                backupLog.WriteLine("Installed Packages:");
                // Blocks until the background package read is done. If that read failed, Wait
                // throws, and the catch below logs the error.
                _installedPackagesLoad.Wait();
                if (InstalledPackages.Any())
                {
                    InstalledPackages.ForEach(delegate(string i_Pckg)
                                              {
                                                  Logger.Trace(i_Pckg);
                                                  backupLog.WriteLine(i_Pckg);
                                              });
                }
                // The package ids are passed together with the container, so Restore can later
                // read them back into LocalSet through RestoreInstalledAddOns.
                MigrateSettings.BackupInstalledAddOns(backupContainer, InstalledPackages);
                Logger.Trace($"Includes Add-Ons Settings {i_BackupIncludeAddOnsSettings}");
                backupLog.WriteLine($"Includes Add-Ons Settings {i_BackupIncludeAddOnsSettings}");
                if (i_BackupIncludeAddOnsSettings)
                {
                    int copied = 0;
                    // Maps a package id to its settings folder name. Packages that are not in the
                    // map have no add-on settings and are skipped.
                    Dictionary<string, string> lookupMap = MigrateSettings.AddOnsLibName2FolderMap;
                    InstalledPackages.ForEach(delegate(string i_AddOn)
                                              {
                                                  if (lookupMap.ContainsKey(i_AddOn))
                                                  {
                                                      string normalAddOnSettingsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Garrolor\Inspect", lookupMap[i_AddOn]);
                                                      string normalAddOnsBackupFolderLocation = Path.Combine(backupContainer, lookupMap[i_AddOn]);
                                                      if (Directory.Exists(normalAddOnSettingsLocation) && 
                                                          MigrateSettings.IsDirectoryEmpty(normalAddOnSettingsLocation) == false)
                                                      {
                                                          Logger.Trace("Copying Add-On Settings from " + normalAddOnSettingsLocation + " to " + normalAddOnsBackupFolderLocation);
                                                          backupLog.WriteLine("Copying Add-On Settings from " + normalAddOnSettingsLocation + " to " + normalAddOnsBackupFolderLocation);
                                                          // Add-on copies pass overwrite false, unlike the
                                                          // main settings copies above. This copy runs only
                                                          // when the source folder exists and is not empty.
                                                          MigrateSettings.CopySettings(normalAddOnSettingsLocation, normalAddOnsBackupFolderLocation, forceCopy, false, backupLog);
                                                          copied++;
                                                      }
                                                      string systemAddOnSettingsLocation = Path.Combine(systemPath, lookupMap[i_AddOn]);
                                                      // System-side add-on settings go under the System
                                                      // subfolder, the same layout Restore reads from.
                                                      string systemAddOnsBackupFolderLocation = Path.Combine(backupContainer, BackupSystemFolderName, lookupMap[i_AddOn]);
                                                      if (Directory.Exists(systemAddOnSettingsLocation) && 
                                                          MigrateSettings.IsDirectoryEmpty(systemAddOnSettingsLocation) == false)
                                                      {
                                                          Logger.Trace("Copying Add-On Settings from " + systemAddOnSettingsLocation + " to " + systemAddOnsBackupFolderLocation);
                                                          backupLog.WriteLine("Copying Add-On Settings from " + systemAddOnSettingsLocation + " to " + systemAddOnsBackupFolderLocation);
                                                          MigrateSettings.CopySettings(systemAddOnSettingsLocation, systemAddOnsBackupFolderLocation, forceCopy, false, backupLog);
                                                          copied++;
                                                      }
                                                  }

                                              });
                    // copied counts folder copies, up to two per mapped add-on. For example, three
                    // mapped add-ons that each have only user settings give 3.
                    if (copied == 0)
                    {
                        Logger.Info("No Add-On Settings found");
                        backupLog.WriteLine("No Add-On Settings found");
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are written to both logs and not rethrown, so the caller cannot tell a
                // failed backup from a successful one.
                Logger.Fatal("Error " + e.Message);
                backupLog.WriteLine("Error " + e.Message);
                Logger.Error(e.Message);
            }
            // Runs on both the success path and the error path, so whatever was logged reaches
            // Backup.log.
            backupLog.Flush();
            backupLog.Close();
        }
        /// <summary>
        /// Unlike Backup, this always asks the user for confirmation, and it does nothing if
        /// BackupSettings is missing.
        /// </summary>
        public void Restore(string i_BackupFolder, bool i_BackupIncludeAddOnsSettings = false)
        {
            Logger.Info("Restore");
            string backupContainer = Path.Combine(i_BackupFolder, "BackupSettings");
            if(Directory.Exists(backupContainer) == false)
            {
                Logger.Error("Directory not exists " + backupContainer);
                return;
            }
            string destinationLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Garrolor\Inspect");
            string systemPath = Settings.Get<string>("SystemPath");
            if (backupContainer.Equals(destinationLocation))
            {
                Logger.Error("Backup path is the same of settings, cannot perform this operation");
                return;
            }
            // Answering No returns before the log is opened or any file is overwritten.
            DialogResults result = new MessageBoxService().ShowYesNo(Resources.GeneralOptionsView_InspectNeedsToRestartToRestoreBackupData, Resources.GeneralOptionsViewModel_RestoreWarning_Caption, DialogIcons.Warning, null);
            if (result == DialogResults.No)
            {
                return;
            }
            // Opening the log replaces any earlier Restore.log in the chosen folder.
            StreamWriter backupLog = new StreamWriter(Path.Combine(i_BackupFolder, "Restore.log"));
            Logger.Trace($"Restore Started {DateTime.Now}");
            backupLog.WriteLine($"Started {DateTime.Now}");
            try
            {
                bool forceCopy = true;
                bool overwrite = true;
                // Copies in the reverse direction of Backup: the container root goes to the
                // per-user folder, and the System subfolder goes to the configured system path.
                // Existing files are overwritten.
                MigrateSettings.CopySettings(backupContainer, destinationLocation, forceCopy, overwrite, backupLog);
                MigrateSettings.CopySettings(Path.Combine(backupContainer, BackupSystemFolderName), systemPath, forceCopy, overwrite, backupLog);
                // Fills LocalSet from the package list that Backup saved into the container.
                MigrateSettings.RestoreInstalledAddOns(backupContainer, LocalSet);
                // An empty package list is logged as an error, but the restore carries on and
                // still sends the mediator request.
                if (LocalSet.Packages.Any())
                {
                    Logger.Info("Add-Ons found:");
                    backupLog.WriteLine("Add-Ons found:");

                    LocalSet.Packages.ForEach(delegate(string i_Pckg)
                    {
                        Logger.Trace("Package " + i_Pckg);
                        backupLog.WriteLine(i_Pckg);
                    });
                }
                else
                {
                    Logger.Error("Add-Ons no backup file found");
                    backupLog.WriteLine("Add-Ons no backup file found");
                    
                }
                Logger.Trace($"Includes Add-Ons Settings {i_BackupIncludeAddOnsSettings}");
                backupLog.WriteLine($"Includes Add-Ons Settings {i_BackupIncludeAddOnsSettings}");
                if (i_BackupIncludeAddOnsSettings)
                {
                    int copied = 0;
                    Dictionary<string, string> lookupMap = MigrateSettings.AddOnsLibName2FolderMap;
                    LocalSet.Packages.ForEach(delegate(string i_AddOn)
                                              {
                                                  if (lookupMap.ContainsKey(i_AddOn))
                                                  {
                                                      string normalAddOnsSettingsLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Garrolor\Inspect", lookupMap[i_AddOn]);
                                                      string normalAddOnSettingsBackupFodler = Path.Combine(backupContainer, lookupMap[i_AddOn]);
                                                      if (Directory.Exists(normalAddOnSettingsBackupFodler) && MigrateSettings.IsDirectoryEmpty(normalAddOnSettingsBackupFodler)==false)
                                                      {
                                                          Logger.Trace("Copying Add-On Settings from " + normalAddOnSettingsBackupFodler);
                                                          backupLog.WriteLine("Copying Add-On Settings from " + normalAddOnSettingsBackupFodler);
                                                          // A null log writer is passed, so only the line
                                                          // above records these copies in Restore.log.
                                                          // Existing files are not overwritten.
                                                          MigrateSettings.CopySettings(normalAddOnSettingsBackupFodler, normalAddOnsSettingsLocation, forceCopy, false, null);
                                                          copied++;
                                                      }
                                                      string systemAddOnsSettingsLocation = Path.Combine(systemPath, lookupMap[i_AddOn]);
                                                      string systemAddOnSettingsBackupFodler = Path.Combine(backupContainer, BackupSystemFolderName, lookupMap[i_AddOn]);
                                                      if (Directory.Exists(systemAddOnSettingsBackupFodler) && MigrateSettings.IsDirectoryEmpty(systemAddOnSettingsBackupFodler) == false)
                                                      {
                                                          Logger.Trace("Copying Add-On Settings from " + systemAddOnSettingsBackupFodler + " to " + systemAddOnsSettingsLocation);
                                                          backupLog.WriteLine("Copying Add-On Settings from " + systemAddOnSettingsBackupFodler + " to " + systemAddOnsSettingsLocation);
                                                          MigrateSettings.CopySettings(systemAddOnSettingsBackupFodler, systemAddOnsSettingsLocation, forceCopy, false, null);
                                                          copied++;
                                                      }
                                                  }
                                              });
                    // Zero means that no mapped add-on had a non-empty settings folder in the
                    // backup.
                    if (copied == 0)
                    {
                        Logger.Error("No Add-On Settings found");
                        backupLog.WriteLine("No Add-On Settings found");
                    }
                }
                Logger.Trace($"Restore Completed {DateTime.Now}, Restarting INSPECT...");
                backupLog.WriteLine($"Completed {DateTime.Now}, Restarting INSPECT...");
                // The log is closed before the mediator call, so everything up to that point is
                // saved even if the package install fails.
                backupLog.Flush();
                backupLog.Close();
                // Reached only after all copies succeed. It asks the InstallPackages colleagues to
                // install the packages read from the backup.
                Mediator.TriggerColleagues("InstallPackages",
                    LocalSet);
            }
            catch (Exception e)
            {
                backupLog.WriteLine("Error " + e.Message);
                Logger.Error(e.Message);
                // On failure the log is closed here and no InstallPackages request is sent.
                backupLog.Flush();
                backupLog.Close();
            }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
