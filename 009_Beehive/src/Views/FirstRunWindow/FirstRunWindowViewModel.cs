/*
 * Drives first-time setup: it lists installable adapter packages for the user to tick, decides
 * whether installing may proceed, can restore backed-up settings, and finally publishes the chosen
 * package set through the mediator under "InstallPackages". The constructor starts a background
 * load of the package collections, then builds Versions on the dispatcher thread, sorted by title.
 * LocalSet is shared state: it starts from the local-set service or a single fixed id, and
 * OnInstall rewrites it with the ticked ids plus the default adapters. Load must run before
 * Install can be enabled, because CanInstall needs the administrator flag that only Load sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Models;
using Beehive.ViewModels.BackstageViewModels;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using Beehive.Views.FirstRunWindow.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.Services;
using Microsoft.WindowsAPICodePack.Dialogs;
using Beehive.Controls;
using WindowService = Beehive.Services.WindowService;

namespace Beehive.Views.FirstRunWindow
{
    public class FirstRunWindowViewModel : DynamicStatusViewModelBase
    {
        /// <summary>
        /// Subfolder of the backup container whose contents are restored into the system path.
        /// </summary>
        private const string BackupSystemFolderName = "System";
        public RelayCommand Install { get; set; }
        public RelayCommand CloseButtonCommand { get; set; }
        /// <summary>
        /// Assigned on the dispatcher once packages have loaded; null before that.
        /// </summary>
        public List<PackageViewModel> AllPackages { get; private set; }

        /// <summary>
        /// A list of usable adapter objects.
        /// </summary>
        public ObservableCollection<FirstRunAdapters> Versions
        {
            get { return Get<ObservableCollection<FirstRunAdapters>>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The entry for the fixed application adapter id, or null if no loaded package has that
        /// id.
        /// </summary>
        public FirstRunAdapters CurrentPcDmis { get; set; }
        /// <summary>
        /// Holds one fixed id unless the local-set service has a stored set; OnInstall clears and
        /// refills it.
        /// </summary>
        private InstallSet LocalSet { get; }
        /// <summary>
        /// Ids that are never offered for ticking but are always appended to the install set.
        /// </summary>
        private List<string> DefaultAdapters { get; set; }

        /// <summary>
        /// The command that refreshes whether the install can run.
        /// </summary>
        public RelayCommand RadioButtonCommand { get; set; }

        /// <summary>
        /// The folder that holds the backup settings to import.
        /// </summary>
        public string BackupFolder
        {
            get { return Get<string>(); }
            set
            {
                // The null check matters because the constructor assigns BackupFolder before
                // Install exists.
                if (Set(value))
                {
                    Install?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Should the BackupSettings be imported
        /// </summary>
        public bool IsImportSettings
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Only Load sets this; CanInstall returns false while it is false.
        /// </summary>
        public bool IsRunASAdministrator
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Empty when not running as administrator.
        /// </summary>
        public string AdministratorText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Use a windows 10 dialog to browse for the backup folder directory.
        /// </summary>
        public RelayCommand BrowseBackupFolderCommand { get; set; }

        /// <summary>
        /// Creates no commands and no LocalSet; only the constructor that takes an adapters view
        /// model sets these up.
        /// </summary>
        public FirstRunWindowViewModel()
        {
        }

        /// <summary>
        /// Constructor for the FirstRunWindowViewModel.
        /// </summary>
        /// <param name="i_AdaptersViewModel">The available adapter's view model to enumerate.</param>
        public FirstRunWindowViewModel(AdaptersViewModel i_AdaptersViewModel)
        {
            RadioButtonCommand = new RelayCommand(OnRadioButtonCommand);
            BackupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                "Contoso\\Inspect", "Backup");
            // Used as the initial selection when the local-set service holds nothing.
            LocalSet = new InstallSet {Packages = new List<string> {"Adapter.Application.PcDmis"}};

            if (LocalsetService.Any())
            {
                LocalSet.Packages = LocalsetService.LocalSet;
            }

            DefaultAdapters = new List<string> {"Adapter.Service.FolderExplorer",
                                                "Adapter.View.Measure",
                                                "Adapter.Service.Discover",
                                                "Adapter.Service.Favorites",
                                                "Adapter.Service.Recent" };
            // Keyed by package title, so Versions comes out in title order.
            SortedList<string, FirstRunAdapters> sortedVersionsList = new SortedList<string, FirstRunAdapters>();

            // Loading runs off the UI thread and the constructor returns at once; Versions stays
            // null, and Install disabled, until the dispatcher callback finishes.
            Task.Run(async () =>
            {
                await i_AdaptersViewModel.LoadPackageCollections();
                Dispatcher.Invoke(() =>
                {
                    AllPackages = i_AdaptersViewModel.AllPackages;
                    foreach (PackageViewModel package in AllPackages)
                    {
                        // Default adapters are not listed; OnInstall adds them whatever the user
                        // ticks.
                        if (!DefaultAdapters.Contains(package.Id))
                        {
                            // An entry starts ticked only if its id is in LocalSet, for example
                            // just the fixed default id when no stored set exists.
                            FirstRunAdapters firstRunAdapter = new FirstRunAdapters()
                            {
                                Name = package.Title,
                                IsEnabled = LocalSet.Packages.Contains(package.Id),
                                Id = package.Id
                            };

                            // A second package with an already used title makes Add throw; the
                            // exception is swallowed, so only the first entry with that title is
                            // listed.
                            try
                            {
                                sortedVersionsList.Add(firstRunAdapter.Name, firstRunAdapter);
                            }
                            catch (Exception)
                            {
                                // Do nothing.
                            }

                            // Set even when this entry's title was a duplicate and so left out of
                            // Versions.
                            if (package.Id.Equals("Adapter.Application.PcDmis"))
                            {
                                CurrentPcDmis = firstRunAdapter;
                            }
                        }
                    }

                    // Making Versions non-null is the condition CanInstall waits for.
                    Versions = new ObservableCollection<FirstRunAdapters>();

                    foreach (KeyValuePair<string, FirstRunAdapters> pair in sortedVersionsList)
                    {
                        Versions.Add(pair.Value);
                    }

                    // CurrentPcDmis is a plain auto-property, so bindings learn of it only through
                    // this explicit notification.
                    RaisePropertyChanged(nameof(CurrentPcDmis));
                    // Re-checks CanInstall now that Versions is set; the null check guards against
                    // Install not yet being assigned.
                    Install?.RaiseCanExecuteChanged();
                });
            });

            Install = new RelayCommand(OnInstall, CanInstall);

            BrowseBackupFolderCommand = new RelayCommand(OnBrowseBackupFolder);

            CloseButtonCommand = new RelayCommand(() => { WindowService.CloseWindow(typeof(FirstRunWindow)); },
                () => { return true; });
        }

        /// <summary>
        /// Used to determine if the install button can be clicked.
        /// </summary>
        /// <returns>True once the add-ons are listed and there is a backup folder to do so, false otherwise.</returns>
        private bool CanInstall()
        {
            bool canInstall = false;

            // Both conditions apply whether or not settings are imported, so this returns false
            // before Load or before packages load.
            if (IsRunASAdministrator && Versions != null)
            {
                canInstall = true;
                if (IsImportSettings)
                {
                    // Example: with BackupFolder "D:\Backup" it checks that
                    // "D:\Backup\BackupSettings" exists; a path already containing
                    // "BackupSettings" is checked as given, and an empty folder gives false.
                    canInstall = !string.IsNullOrEmpty(BackupFolder) &&
                                 Directory.Exists(BackupFolder.Contains("BackupSettings")
                                     ? BackupFolder
                                     : Path.Combine(BackupFolder, "BackupSettings"));
                }
            }
            return canInstall;
        }
        /// <summary>
        /// Updates the canExecute status of the install command.
        /// </summary>
        private void OnRadioButtonCommand()
        {
           // The IsImportSettings setter does not re-check Install, so this command does it after
           // the choice changes.
           Install.RaiseCanExecuteChanged();
        }


        /// <summary>
        /// Allows the user to select a directory using the windows 10 dialog.
        /// </summary>
        private void OnBrowseBackupFolder()
        {
            // The dialog opens at the current BackupFolder; cancelling leaves it unchanged, while
            // a new choice re-checks Install through the setter.
            CommonFolderDialog browse = new CommonFolderDialog(BackupFolder);
            if (browse.ShowDialog() == CommonFileDialogResult.Ok)
            {
                BackupFolder = browse.SelectedDirectory;
            }
        }
        /// <summary>
        /// Notifies the install service to actually begin and install the selected adapters.
        /// </summary>
        private void OnInstall()
        {
            // Target path for the backup's System subfolder during restore.
            string systemPath = Galvonia.UniversalSettings.Settings.Get<string>("SystemPath");
            IsBusy = true;
            // Cleared so the list holds exactly the ticked ids; stored or default ids that are not
            // ticked are dropped.
            LocalSet.Packages.Clear();

            foreach (var adapter in Versions.Where((i_X) => { return i_X.IsEnabled; }))
            {
                LocalSet.Packages.Add(adapter.Id);
            }


            // UpdateSet is called only when something is ticked and before the defaults are
            // appended; with nothing ticked, the service is not updated.
            if (LocalSet.Packages.Any())
            {
                LocalsetService.UpdateSet(LocalSet.Packages);
            }

            LocalSet.Packages.AddRange(DefaultAdapters);
            MigrateSettings.AddPreviousInstalledPackages(LocalSet);
            // An alias, not a copy: it refers to the same InstallSet that is published at the end.
            var installSet = LocalSet;

            if (IsImportSettings)
            {
                if (!string.IsNullOrEmpty(BackupFolder))
                {
                    // The log is written inside the chosen folder and is disposed when this block
                    // ends, even if a copy step throws.
                    using var backupLog = new StreamWriter(Path.Combine(BackupFolder, "FirstRunRestore.log"));
                    backupLog.WriteLine("Installing packages");
                    string container = string.Empty;
                    // Same rule as CanInstall: a path containing "BackupSettings" is used as
                    // given; otherwise that subfolder is used.
                    container = BackupFolder.Contains("BackupSettings") ? BackupFolder : Path.Combine(BackupFolder, "BackupSettings");
                    if (!Directory.Exists(container))
                    {
                        backupLog.WriteLine("Backup folder " + container + " does not exist");
                    }
                    else
                    {
                        backupLog.WriteLine("Container exists " + container);
                        string defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garrolor\\Inspect");
                        // Compared as exact strings, so restoring is skipped only when the
                        // container matches the per-user target text exactly.
                        if (!container.Equals(defaultPath))
                        {
                            bool forceCopy = true;
                            bool copyDirectories = true;
                            // The whole backup goes to the per-user folder, then its System
                            // subfolder goes to the system path, with true passed for both flags.
                            MigrateSettings.CopySettings(container, defaultPath, forceCopy, copyDirectories, backupLog);
                            MigrateSettings.CopySettings(Path.Combine(container, BackupSystemFolderName), systemPath, forceCopy, copyDirectories, backupLog);
                            backupLog.WriteLine("Restoring installed Add:Ons:");
                            installSet?.Packages?.ForEach(i_Package => { backupLog.WriteLine(i_Package); });
                            MigrateSettings.RestoreInstalledAddOns(container, installSet);
                            var lookupMap = MigrateSettings.AddOnsLibName2FolderMap;
                            // For each package that has a folder mapping, copies the mapped backup
                            // folder into the per-user folder when it exists and is not empty,
                            // passing false for the directory flag.
                            installSet.Packages.ForEach(i_Package =>
                            {
                                if (lookupMap.ContainsKey(i_Package))
                                {
                                    string targetFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garrolor\\Inspect", lookupMap[i_Package]);
                                    string sourceFolder = Path.Combine(container, lookupMap[i_Package]);
                                    if (Directory.Exists(sourceFolder) && !MigrateSettings.IsDirectoryEmpty(sourceFolder))
                                    {
                                        MigrateSettings.CopySettings(sourceFolder, targetFolder, forceCopy, false, backupLog);
                                    }
                                }
                            });
                        }
                        // Reached only when the container exists, whether or not the restore ran.
                        backupLog.WriteLine(string.Format("Completed {0}", DateTime.Now));
                        backupLog.Flush();
                        backupLog.Close();
                    }
                }
            }

            // This will trigger the Install Service which will actually install the packages.
            Mediator.TriggerColleagues("InstallPackages", installSet);
        }

        /// <summary>
        /// Determines whether the application runs as administrator and sets the matching text.
        /// </summary>
        public override void Load()
        {
            // Load is the only place that sets this flag.
            IsRunASAdministrator = Utilities.Utilities.IsRunAsAdmin();
            AdministratorText = IsRunASAdministrator ? Properties.Resources.MainView_MainView_Administrator : string.Empty;
        }


        /// <summary>
        /// Nothing to release.
        /// </summary>
        public override void UnLoad()
        {
            // Do nothing for unload.
        }
    }

    
}
