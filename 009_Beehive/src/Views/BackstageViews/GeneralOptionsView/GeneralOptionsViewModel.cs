/*
 * A view model for the general options page that reads, edits and saves application settings
 * through Galvonia.UniversalSettings. Most property setters store their value and save it at once,
 * and several of them also create folders, reconfigure NLog or notify the Mediator. The
 * constructor sets the default folders, commands, languages, measure units and scope list. Load
 * then fills the remaining properties from stored settings with IsLoading set, so their setters
 * skip restart prompts, license edits and home page saves. Changing the settings scope or the
 * custom folder path can prompt for a restart. Backup and restore go through BackupRestoreService
 * while the main window busy flag is set.
 */
namespace Beehive.Views.BackstageViews.GeneralOptionsView
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Beehive.Interfaces;
    using Galvonia.Commands;
    using Galvonia.Services;
    using Galvonia.Services.Services;
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_1.ExecutionOptions;
    using Galvonia.Base;
    using Galvonia.Icon;
    using Galvonia.Services.Models;
    using Galvonia.Services.MessageBox.Models;
    using Galvonia.Services.MessageBox;
    using Honeycomb.Shared.Classes;
    using Beehive.Services;
    using static CommonUtility.CommonUtilities;
    using System.IO;
    using Microsoft.Practices.ObjectBuilder2;
    using Unity;
    using Beehive.Models;
    using Honeycomb.Sdk.v1_2.Adapter.Home.Start;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Beehive.Services.Telemetry;
    using Beehive.Utilities;
    using System.Windows.Controls;
    using WindowService = Beehive.Services.WindowService;

    public class GeneralOptionsViewModel : DynamicStatusViewModelBase
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        #region Constructor
        
        private readonly IHoneycombContainer _container;
        private readonly IMainWindowBusyService _busyService;
        private readonly BackupRestoreService _backupRestoreService;
        /// <summary>
        /// True only while Load runs. Setters of the scope, custom folder, search bar, license
        /// server and home page properties check it, so that values read from storage are not saved
        /// again, do not prompt for a restart and do not notify anyone.
        /// </summary>
        private bool IsLoading { get; set; }

        public RelayCommand<object> SelectFolderCommand { get; set; }
        public RelayCommand<object> SelectBackupFolderCommand { get; set; }
        public RelayCommand<object> CustomFolderCommand { get; set; }
        public RelayCommand BackupCommand { get; set; }
        public RelayCommand RestoreCommand { get; set; }
        public RelayCommand<object> LicenseServerCommand { get; set; }
        /// <summary>
        /// Set by the BackupFolder setter to the BackupSettings subfolder of the backup folder. It
        /// stays null until a valid backup folder is accepted, and BackupCommand and RestoreCommand
        /// cannot execute while it is null or empty.
        /// </summary>
        private string BackupContainer { get; set; }
        public ObservableCollection<string> SettingsScopes
        {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }
        /// <summary>
        /// Maps the localized display text of the chosen scope to SettingsScopeType. A string that
        /// matches none of the three resource texts is stored, but the scope type is not changed.
        /// </summary>
        public string SelectedSettingsScope
        {
            get => Get<string>();
            set
            {
                // The mapping runs only when Set reports a change, so selecting the current scope
                // again does nothing.
                if (Set(value))
                {
                    if (value.Equals(Beehive.Properties.Resources.GeneralOptionsViewModel_SettingScope_User))
                    {
                        SettingsScopeType = SettingScopesTypes.User;
                    }
                    if (value.Equals(Properties.Resources.GeneralOptionsViewModel_SettingScope_System))
                    {
                        SettingsScopeType = SettingScopesTypes.System;
                    }
                    if (value.Equals(Properties.Resources.GeneralOptionsViewModel_SettingScope_Custom))
                    {
                        SettingsScopeType = SettingScopesTypes.Custom;
                    }
                }

            }
        }

        /// <summary>
        /// Results of the two buttons in the restart prompt shown by SettingsScopeType and
        /// CustomFolder.
        /// </summary>
        private enum RestartTypes
        {
            RestartNow = 0,
            RestartLater = 1,
        }

        /// <summary>
        /// Stores the scope type and points ScopeSettingsPath at the matching folder. User uses the
        /// stored SettingsPath and System uses SystemPath. Custom keeps the existing
        /// ScopeSettingsPath and copies it into CustomFolder.
        /// </summary>
        public SettingScopesTypes SettingsScopeType
        {
            get => Get<SettingScopesTypes>();
            set
            {
                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<SettingScopesTypes>("SettingsScope", "SettingsScopeType", value);
                    string userSettingsPath = Galvonia.UniversalSettings.Settings.Get<string>("SettingsPath");
                    string systemSettingsPath = Galvonia.UniversalSettings.Settings.Get<string>("SystemPath");
                    // Decides whether the restart prompt is shown. It is cleared when the scope's
                    // path already equals CustomFolder, and it is always cleared for Custom, where
                    // the CustomFolder setter handles any prompt.
                    bool show = true;

                    if (value == SettingScopesTypes.User)
                    {
                        Galvonia.UniversalSettings.Settings.Set<string>("SettingsScope", "ScopeSettingsPath", userSettingsPath);
                        if (!string.IsNullOrEmpty(CustomFolder))
                        {
                            // For example, with CustomFolder equal to the stored SettingsPath,
                            // switching to User only rewrites the same path, so no restart is
                            // offered.
                            if (CustomFolder.Equals(userSettingsPath))
                            {
                                show = false;
                            }
                        }
                        // The custom folder picker is only active for the Custom scope, so leaving
                        // that scope turns it off.
                        if (IsCustomFolderSelected)
                        {
                            IsCustomFolderSelected = false;
                        }
                    }
                    else if (value == SettingScopesTypes.System)
                    {
                        Galvonia.UniversalSettings.Settings.Set<string>("SettingsScope", "ScopeSettingsPath", systemSettingsPath);
                        if (!string.IsNullOrEmpty(CustomFolder))
                        {
                            if (CustomFolder.Equals(systemSettingsPath))
                            {
                                show = false;
                            }
                        }
                        if (IsCustomFolderSelected)
                        {
                            IsCustomFolderSelected = false;
                        }
                    }
                    else if (value == SettingScopesTypes.Custom)
                    {
                        IsCustomFolderSelected = true;
                        // The CustomFolder setter then compares this value with ScopeSettingsPath.
                        // They are equal, so it neither saves nor prompts a second time, though it
                        // still warns if the stored path does not exist.
                        CustomFolder = Galvonia.UniversalSettings.Settings.Get<string>("SettingsScope", "ScopeSettingsPath", "");
                        show = false;
                    }

                    // The settings are saved whether or not the prompt follows, so choosing
                    // Restart Later keeps the new scope on disk.
                    Galvonia.UniversalSettings.Settings.Save();
                    // During Load the prompt is skipped, because the setter only restores the
                    // stored scope there.
                    if (!IsLoading & show)
                    {
                        var userConfirmationService = new MessageBoxService();

                        var messageBoxButtons = new List<CustomMessageBoxButton>
                            {
                                new CustomMessageBoxButton
                                {
                                    IsDefault = true,
                                    IsImportant = true,
                                    Result = RestartTypes.RestartNow,
                                    Text = Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_RestartNow_Button
                                },
                                new CustomMessageBoxButton
                                {
                                    IsDefault = false,
                                    IsImportant = false,
                                    Result = RestartTypes.RestartLater,
                                    Text = Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_RestartLater_Button
                                }
                            };

                        var customMessageBoxResult = userConfirmationService.ShowCustom<RestartTypes>(
                                   Beehive.Properties.Resources.GeneralOptionsViewModel_ThisOperationRequiresToRestart_NowOrLater_Text,
                                   Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_Restart_Caption,
                                   messageBoxButtons);
                        // Any other result leaves the application running with the settings
                        // already saved.
                        if (customMessageBoxResult == RestartTypes.RestartNow)
                            WindowService.RestartApplication(true);
                    }
                }

            }
        }
        public bool IsBackupCompleted
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool IsCustomFolderSelected
        {
            get => Get<bool>();
            set => Set(value);
        }
        /// <summary>
        /// Stored through the expression overload of Settings.Set, and skipped in the designer so
        /// design-time bindings do not write settings.
        /// </summary>
        public int Theme
        {
            get => Get<int>();

            set
            {
                if (Set(value) && !IsInDesignMode)
                {
                    Galvonia.UniversalSettings.Settings.Set<int>(() => Theme);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        public bool AllowManualWebAccess
        {
            get => Get<bool>();

            set
            {
                if (Set(value) && !IsInDesignMode)
                {
                    Galvonia.UniversalSettings.Settings.Set<bool>("Settings", "AllowManualWebAccess", value);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        /// <summary>
        /// A missing folder is created first. If creation fails, for example for an invalid path, a
        /// message is shown and the setter returns before Set, so the property keeps its old value
        /// and nothing is saved.
        /// </summary>
        public string AllReportsFolder
        {
            get => Get<string>();

            set
            {
                if (!Directory.Exists(value))
                {
                    var messageBox = new MessageBoxService();
                    try
                    {
                        Directory.CreateDirectory(value);
                    }
                    catch
                    {
                        messageBox.Show(
                        string.Format(
                        Beehive.Properties.Resources.ReportsViewModel_ReportFolder_Could_not_create_directory,
                        value));
                        return;
                    }
                }

                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<string>(() => AllReportsFolder);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        /// <summary>
        /// Uses the same create-or-reject check as AllReportsFolder, but stores the value under
        /// JsonFilesSettings/CustomFolder.
        /// </summary>
        public string JsonCustomFolder
        {
            get => Get<string>();

            set
            {
                if (!Directory.Exists(value))
                {
                    var messageBox = new MessageBoxService();
                    try
                    {
                        Directory.CreateDirectory(value);
                    }
                    catch
                    {
                        messageBox.Show(
                        string.Format(
                        Beehive.Properties.Resources.ReportsViewModel_ReportFolder_Could_not_create_directory,
                        value));
                        return;
                    }
                }

                if (Set(value))
                {

                    Galvonia.UniversalSettings.Settings.Set<string>("JsonFilesSettings", "CustomFolder", JsonCustomFolder);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        /// <summary>
        /// Persisted under JsonFilesSettings. Load also derives UseJsonCustomFolder from it.
        /// </summary>
        public bool UseSameFolderOfMeasurementRoutine
        {
            get => Get<bool>();

            set
            {
                if (Set(value) && !IsInDesignMode)
                {
                    Galvonia.UniversalSettings.Settings.Set<bool>("JsonFilesSettings", "UseSameFolderOfMeasurementRoutine", value);
                    Galvonia.UniversalSettings.Settings.Save();


                }
            }
        }
        /// <summary>
        /// Not persisted. Load sets it to the inverse of UseSameFolderOfMeasurementRoutine.
        /// </summary>
        public bool UseJsonCustomFolder
        {
            get => Get<bool>();
            set => Set(value);
        }
        /// <summary>
        /// Validates the path like AllReportsFolder. Once accepted, it also makes sure the
        /// BackupSettings subfolder exists and points BackupContainer at it.
        /// </summary>
        public string BackupFolder
        {
            get => Get<string>();

            set
            {
                if (!Directory.Exists(value))
                {
                    var messageBox = new MessageBoxService();
                    try
                    {
                        Directory.CreateDirectory(value);
                    }
                    catch
                    {
                        messageBox.Show(
                        string.Format(
                        Beehive.Properties.Resources.ReportsViewModel_ReportFolder_Could_not_create_directory,
                        value));
                        return;
                    }
                }

                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<string>(() => BackupFolder);
                    Galvonia.UniversalSettings.Settings.Save();
                    BackupContainer = Path.Combine(BackupFolder, "BackupSettings");
                    if (!Directory.Exists(BackupContainer))
                        Directory.CreateDirectory(BackupContainer);
                    // Both commands read BackupContainer in their CanExecute checks, so they are
                    // refreshed here. The null-conditional calls matter because the constructor
                    // sets BackupFolder before the commands exist.
                    BackupCommand?.RaiseCanExecuteChanged();
                    RestoreCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// A non-empty path that does not exist only produces a warning and is still stored in the
        /// property. It is written to ScopeSettingsPath only when the folder exists, Load is not
        /// running and the path differs from the stored one. An empty value passes the warning
        /// check but is never persisted, because Directory.Exists fails for it.
        /// </summary>
        public string CustomFolder
        {
            get => Get<string>();

            set
            {
                if (!string.IsNullOrEmpty(value) && !Directory.Exists(value))
                {
                    var messageBox = new MessageBoxService();
                    messageBox.Show(Properties.Resources.GeneralOptionsViewModel_Custom_Warning, Properties.Resources.Warning_MessageBox_Caption);
                }
                if (Set(value))
                {
                    if (Directory.Exists(value))
                    {
                        if (!IsLoading)
                        {
                            // This comparison stops the assignment made by SettingsScopeType for
                            // the Custom scope from prompting again, because that value was read
                            // from this same setting.
                            if (!Galvonia.UniversalSettings.Settings.Get<string>("SettingsScope", "ScopeSettingsPath", "").Equals(CustomFolder))
                            {
                                Galvonia.UniversalSettings.Settings.Set<string>("SettingsScope", "ScopeSettingsPath", value);
                                Galvonia.UniversalSettings.Settings.Save();

                                var userConfirmationService = new MessageBoxService();

                                var messageBoxButtons = new List<CustomMessageBoxButton>
                                {
                                    new CustomMessageBoxButton
                                    {
                                        IsDefault = true,
                                        IsImportant = true,
                                        Result = RestartTypes.RestartNow,
                                        Text = Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_RestartNow_Button
                                    },
                                    new CustomMessageBoxButton
                                    {
                                        IsDefault = false,
                                        IsImportant = false,
                                        Result = RestartTypes.RestartLater,
                                        Text = Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_RestartLater_Button
                                    }
                                };

                                var customMessageBoxResult = userConfirmationService.ShowCustom<RestartTypes>(
                                   Beehive.Properties.Resources.GeneralOptionsViewModel_ThisOperationRequiresToRestart_NowOrLater_Text,
                                   Beehive.Properties.Resources.GeneralOptionsViewModel_SettingsScopeType_Restart_Caption,
                                   messageBoxButtons);
                                if (customMessageBoxResult == RestartTypes.RestartNow)
                                    WindowService.RestartApplication(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether BackupRestoreService includes add-on settings in both backup and
        /// restore.
        /// </summary>
        public bool BackupIncludeAddOnsSettings
        {
            get => Get<bool>();

            set
            {
                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<bool>(() => BackupIncludeAddOnsSettings);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }


        public bool AutoRun
        {
            get => Get<bool>();
            set => Set(value);
        }

        public List<Language> AvailableLanguages
        {
            get => Get<List<Language>>();
            set => Set(value);
        }

        /// <summary>
        /// Ignored in the designer and when the value equals the current one. Otherwise, the
        /// language code is stored under Language and saved.
        /// </summary>
        public Language SelectedLanguage
        {
            get => Get<Language>();
            set
            {
                if (IsInDesignMode)
                    return;

                if (SelectedLanguage == value)
                    return;

                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<string>("Language", value.Code);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        /// <summary>
        /// Outside Load it stores the flag and sends HomePageStatusBarChanged, so the home page can
        /// react without a restart.
        /// </summary>
        public bool IsSearchBarVisible
        {
            get => Get<bool>();
            set
            {
                if (Set(value) && !IsLoading)
                {
                    Galvonia.UniversalSettings.Settings.Set<bool>("HomePageSearchBar", value);

                    Mediator.NotifyColleagues(Core.MediatorMessages.HomePageStatusBarChanged, null);
                }
            }
        }

        /// <summary>
        /// Writes are ignored while Load runs, so the state is decided only by LicenseServerValue
        /// edits made after loading.
        /// </summary>
        public bool IsLicenseServerEnable
        {
            get => Get<bool>();
            set
            {
                if (!IsLoading)
                    Set(value);
            }
        }

        /// <summary>
        /// While loading, a changed value is only stored in the property. Afterwards, a change from
        /// an empty value or to a different value is written to JsonFilesSettings/LicenseServer and
        /// enables the license server option. Setting the same value again disables it. For
        /// example, with the current value A, setting B stores B and enables the option, and
        /// setting B a second time disables it.
        /// </summary>
        public string LicenseServerValue
        {
            get => Get<string>();
            set
            {
                // When Set reports no change during Load, the checks below still run. The final
                // disable is then dropped because IsLicenseServerEnable ignores writes while
                // loading.
                if (IsLoading && Set(value))
                {
                    return;
                }


                if (string.IsNullOrEmpty(LicenseServerValue) && Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<string>("JsonFilesSettings", "LicenseServer", value);
                    IsLicenseServerEnable = true;
                    return;
                }

                if (!LicenseServerValue.Equals(value) && Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set<string>("JsonFilesSettings", "LicenseServer", value);
                    IsLicenseServerEnable = true;
                    return;
                }

                IsLicenseServerEnable = false;
            }
        }

        /// <summary>
        /// Applies the level to the NLog rule whose targets include one named asyncLog, compared
        /// case-insensitively. Off disables every level from Trace to Fatal. Any other level
        /// enables logging from the adapted level up to Fatal. The level is stored even when no
        /// such rule is found.
        /// </summary>
        public Log.LogLevel LogLevel
        {
            get => Get<Log.LogLevel>();
            set
            {
                if (Set(value))
                {
                    var fileTarget =
                        NLog.LogManager.Configuration.LoggingRules.FirstOrDefault(
                            x => x.Targets.Any(
                                    y => y.Name.Equals("asyncLog", StringComparison.InvariantCultureIgnoreCase)));

                    if (fileTarget != null)
                    {
                        if (value == Log.LogLevel.Off)
                        {
                            fileTarget.DisableLoggingForLevels(NLog.LogLevel.Trace, NLog.LogLevel.Fatal);
                        }
                        else
                        {
                            var nLogLevel = Log.LogLevelAdapter.Adapt(value);
                            fileTarget.SetLoggingLevels(nLogLevel, NLog.LogLevel.Fatal);
                        }

                        // Existing loggers keep their old level configuration until this call
                        // pushes the changed rule to them.
                        NLog.LogManager.ReconfigExistingLoggers();
                    }

                    Galvonia.UniversalSettings.Settings.Set<Log.LogLevel>("LogLevel", value);
                    Galvonia.UniversalSettings.Settings.Save();
                }
            }
        }

        /// <summary>
        /// The adapters that Load accepts as home page elements. SaveHomePageItems uses it to turn
        /// the selected display names back into adapter identities, so it must be filled by Load
        /// first.
        /// </summary>
        private List<IAdapter> AllHomePageAdapters { get; set; }
        public ObservableCollection<string> AllHomePageItems
        {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }

        public ObservableCollection<string> SelectedHomePageItems
        {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }

        public HomePageItemsContainer HomePageItemsContainer
        {
            get => Get<HomePageItemsContainer>();
            set => Set(value);
        }

        /// <summary>
        /// Works as a one-shot trigger. Setting it to true saves the home page selection, unless
        /// Load is running, and resets it to false, so the next true counts as a change again. The
        /// reset reenters this setter, but the value false stops any further action.
        /// </summary>
        public bool HomePageElementsChanged
        {
            get => Get<bool>();
            set
            {
                if (Set(value) && value)
                {
                    if (!IsLoading)
                    {
                        SaveHomePageItems();
                    }

                    HomePageElementsChanged = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored home page list from the selected names. Each name is matched to the
        /// first adapter service with that name, and names with no match are dropped. The container
        /// is then saved and HomePageConfigurationChanged is sent.
        /// </summary>
        private void SaveHomePageItems()
        {
            if (HomePageItemsContainer == null)
                return;

            HomePageItemsContainer.HomePageItems.Clear();
            SelectedHomePageItems.ForEach(i_Item =>
            {
                var adapter = AllHomePageAdapters.FirstOrDefault(i_Ad => i_Ad is IAdapterService && (i_Ad as IAdapterService).Name.Equals(i_Item)) as IAdapterService;

                if (adapter != null)
                {
                    HomePageItemsContainer.HomePageItems.Add(new HomePageItem() { Identity = adapter.Identity, Name = adapter.Name });
                }
            });

            HomePageItemsContainer.Save();

            Mediator.NotifyColleagues(Core.MediatorMessages.HomePageConfigurationChanged);
        }

        public string AvailableHomePageItemsLabel
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool IsRunASAdministrator
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool ReportsFolderAccess
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool InfoFilesFolderAccess
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool SettingsScopeAccess
        {
            get => Get<bool>();
            set => Set(value);
        }
        public bool BackupRestoreAccess
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Read through the key MeasureUnit. A change is stored, saved and sent as UnitsChanged so
        /// that other parts of the program can update their units.
        /// </summary>
        public MeasureUnitType MeasureUnit
        {
            get => Get<MeasureUnitType>("MeasureUnit");
            set
            {
                if (Set(value))
                {
                    Galvonia.UniversalSettings.Settings.Set("MeasureUnit", value);
                    Galvonia.UniversalSettings.Settings.Save();

                    Mediator.NotifyColleagues(Honeycomb.Sdk.v1_0.Adapter.Messages.MessageSecurity.UnitsChanged, new UnitsChanged());
                }
            }
        }

        /// <summary>
        /// Built in the constructor. It lists only Inch and Millimeter with localized texts, and
        /// any other MeasureUnitType member is left out.
        /// </summary>
        public ObservableCollection<UnityItem> AvailableMeasUnit { get; set; }

        /// <summary>
        /// A value of -1 is ignored. Any other value is cast straight to MeasureUnitType, so it is
        /// treated as the enum's numeric value and not as a position in AvailableMeasUnit.
        /// </summary>
        public int SelectedMeasureUnit
        {
            get => Get<int>();
            set
            {
                if (value == -1)
                    return;

                if (Set(value))
                {
                    MeasureUnit = (MeasureUnitType)value;
                }
            }
        }

        public MainView.MainViewModel MainViewModel { get; set; }

        /// <summary>
        /// Folder properties are assigned before the commands are created, which is why the
        /// BackupFolder setter guards its command calls. The backup and restore commands depend on
        /// BackupRestoreAccess and on the BackupContainer set by that assignment.
        /// </summary>
        public GeneralOptionsViewModel(IHoneycombContainer i_Container, Commands.ISelectFolderCommand i_SelectFolderCommand, Commands.ISelectBackupFolderCommand i_BackupFolderCommand, Commands.ICustomFolderCommand i_customFolderCommand, Commands.ILicenseServerCommand i_LicenseServerCommand, MainView.MainViewModel i_MainViewModel, IMainWindowBusyService i_BusyService, BackupRestoreService i_BackupRestoreService)
        {
            _container = i_Container;
            _busyService = i_BusyService;
            _backupRestoreService = i_BackupRestoreService;
            var reportsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Contoso\\Inspect", "AllReports");
            // The stored value, or the AllReports folder under the common documents folder, passes
            // through the setter. The folder is therefore created if missing.
            AllReportsFolder = Galvonia.UniversalSettings.Settings.Get(() => AllReportsFolder, reportsFolder);
            var backupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Contoso\\Inspect", "Backup");
            BackupFolder = Galvonia.UniversalSettings.Settings.Get(() => BackupFolder, backupFolder);
            SelectFolderCommand = i_SelectFolderCommand.Wire(this);
            SelectBackupFolderCommand = i_BackupFolderCommand.Wire(this);
            CustomFolderCommand = i_customFolderCommand.Wire(this);
            LicenseServerCommand = i_LicenseServerCommand.Wire(this);
            IsRunASAdministrator = Utilities.IsRunAsAdmin();
            // Administrators always get backup and restore access. For other users,
            // IsBackupRestoreAccessible decides.
            if (IsRunASAdministrator)
                BackupRestoreAccess = true;
            else
                BackupRestoreAccess = IsBackupRestoreAccessible;
            BackupCommand = new RelayCommand(OnBackupCommand, () =>
            {
                return BackupRestoreAccess && !string.IsNullOrEmpty(BackupContainer);
            });

            // Restore also needs a non-empty backup container, so it stays disabled until a backup
            // exists there.
            RestoreCommand = new RelayCommand(OnRestoreCommand, () => BackupRestoreAccess && !string.IsNullOrEmpty(BackupContainer) && !MigrateSettings.IsDirectoryEmpty(BackupContainer));

            MainViewModel = i_MainViewModel;

            AvailableLanguages = LanguageService.AvailableLanguages;
            // The stored language code defaults to en and is passed through
            // LanguageService.GetValidLanguage before it is selected.
            SelectedLanguage = LanguageService.GetValidLanguage(Galvonia.UniversalSettings.Settings.Get<string>("Language", "en"));

            var allUnits = Enum.GetValues(typeof(MeasureUnitType)).Cast<MeasureUnitType>().ToList();

            AvailableMeasUnit = new ObservableCollection<UnityItem>();

            foreach (var unit in allUnits)
            {
                switch (unit)
                {
                    case MeasureUnitType.Inch:
                        AvailableMeasUnit.Add(new UnityItem()
                        {
                            Item = unit,
                            Text = Beehive.Properties.Resources.GeneralOptions_Inches_ComboBoxItem
                        });
                        break;
                    case MeasureUnitType.Millimeter:
                        AvailableMeasUnit.Add(new UnityItem()
                        {
                            Item = unit,
                            Text = Beehive.Properties.Resources.GeneralOptions_Millimeters_ComboBoxItem
                        });
                        break;
                }
            }


            // The order of this list is the order the scopes are offered. SelectedSettingsScope
            // compares against these same resource strings.
            SettingsScopes = new ObservableCollection<string> { Properties.Resources.GeneralOptionsViewModel_SettingScope_System, Properties.Resources.GeneralOptionsViewModel_SettingScope_User, Properties.Resources.GeneralOptionsViewModel_SettingScope_Custom };
            // Created with the container and reset to defaults here. Load later replaces its items
            // with the stored ones.
            HomePageItemsContainer = new HomePageItemsContainer(_container);
            HomePageItemsContainer.InitDefault();
            AvailableHomePageItemsLabel = Properties.Resources.GeneralOptionsViewModel_GeneralOptionsView_AvailableItems_Label;
        }
        /// <summary>
        /// Runs synchronously with the main window marked busy. Completion is judged by whether the
        /// backup container now holds anything. The restore command is refreshed because its
        /// CanExecute depends on that same check.
        /// </summary>
        private void OnBackupCommand()
        {
            _busyService.IsBusy = true;
            IsBackupCompleted = false;
            _backupRestoreService.Backup(BackupFolder, BackupIncludeAddOnsSettings, true);
            IsBackupCompleted = !MigrateSettings.IsDirectoryEmpty(BackupContainer);
            _busyService.IsBusy = false;
            RestoreCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Restores from BackupFolder with the same add-on option used for backup, with the main
        /// window marked busy during the call.
        /// </summary>
        private void OnRestoreCommand()
        {
            _busyService.IsBusy = true;
            _backupRestoreService.Restore(BackupFolder, BackupIncludeAddOnsSettings);
            _busyService.IsBusy = false;
        }
        #endregion

        #region DynamicViewModel

        /// <summary>
        /// Builds an instance without any of the services, commands or defaults that the main
        /// constructor sets.
        /// </summary>
        protected GeneralOptionsViewModel()
        {
        }

        /// <summary>
        /// Refreshes every option from stored settings. IsLoading is set first and cleared last, so
        /// the setters used here do not prompt for a restart or save home page items.
        /// </summary>
        public override void Load()
        {
            IsLoading = true;
            // Administrators get full access to every section. For other users, each flag comes
            // from its own accessibility check.
            IsRunASAdministrator = Utilities.IsRunAsAdmin();
            if (IsRunASAdministrator)
            {
                ReportsFolderAccess = true;
                InfoFilesFolderAccess = true;
                SettingsScopeAccess = true;
                BackupRestoreAccess = true;
            }
            else
            {
                ReportsFolderAccess = IsReportsFolderAccessible;
                InfoFilesFolderAccess = IsInfoFilesFolderAccessible;
                SettingsScopeAccess = IsSettingsScopeAccessible;
                BackupRestoreAccess = IsBackupRestoreAccessible;
            }
            AutoRun = AutoRunSetting.IsEnabled;

            Theme = (int)Galvonia.UniversalSettings.Settings.Get<Themes>("Theme");
            BackupIncludeAddOnsSettings = Galvonia.UniversalSettings.Settings.Get(() => BackupIncludeAddOnsSettings, false);
            // The current MeasureUnit is used as the default, so a missing setting keeps the value
            // already shown.
            MeasureUnit = Galvonia.UniversalSettings.Settings.Get("MeasureUnit", MeasureUnit);
            SelectedMeasureUnit = (int)MeasureUnit;
            AllowManualWebAccess = Galvonia.UniversalSettings.Settings.Get(() => AllowManualWebAccess, true);
            Galvonia.UniversalSettings.Settings.Load();

            try
            {
                // The setter stores the scope and its path. Because IsLoading is true, it skips
                // the prompt. The switch then selects the matching display text, whose setter
                // finds the scope type unchanged.
                SettingsScopeType = Galvonia.UniversalSettings.Settings.Get<SettingScopesTypes>("SettingsScope", "SettingsScopeType", SettingScopesTypes.User);

                switch (SettingsScopeType)
                {
                    case SettingScopesTypes.User:
                        SelectedSettingsScope = Properties.Resources.GeneralOptionsViewModel_SettingScope_User;
                        break;
                    case SettingScopesTypes.System:
                        SelectedSettingsScope = Properties.Resources.GeneralOptionsViewModel_SettingScope_System;
                        break;
                    case SettingScopesTypes.Custom:
                        SelectedSettingsScope = Properties.Resources.GeneralOptionsViewModel_SettingScope_Custom;
                        break;
                }
            }
            catch (Exception e)
            {
                // If reading or applying the stored scope throws, the scope is reset to User and
                // saved.
                SettingsScopeType = SettingScopesTypes.User;
                Galvonia.UniversalSettings.Settings.Set<SettingScopesTypes>("SettingsScope", "SettingsScopeType", SettingScopesTypes.User);
                Galvonia.UniversalSettings.Settings.Save();
            }

            HomePageItemsContainer.Load();
            AllHomePageItems = new ObservableCollection<string>();
            SelectedHomePageItems = new ObservableCollection<string>();
            AllHomePageAdapters = new List<IAdapter>();
            // Only adapters that are both an IAdapterService and an IHomeElementStartContent are
            // offered. An adapter is preselected when the stored home page items contain its
            // Identity.
            _container.Adapters.ForEach(i_AddOn =>
            {
                if (i_AddOn is IAdapterService adapter && i_AddOn is IHomeElementStartContent)
                {
                    AllHomePageAdapters.Add(adapter);
                    AllHomePageItems.Add(adapter.Name);
                    if (HomePageItemsContainer.HomePageItems.FirstOrDefault(i_X => i_X.Identity.Equals(adapter.Identity)) != null)
                    {
                        SelectedHomePageItems.Add(adapter.Name);
                    }
                }
            });

            RaisePropertyChanged(() => AllHomePageItems);
            // The view takes the available items from the selection it is handed, so it is handed the filled one.
            SelectedHomePageItems = new ObservableCollection<string>(SelectedHomePageItems);

            // While loading, this only sets the property, without writing the setting or notifying
            // the home page.
            IsSearchBarVisible = Galvonia.UniversalSettings.Settings.Get<bool>("HomePageSearchBar", false);

            // Assigning the stored level, Debug by default, also reconfigures NLog at once.
            LogLevel = Galvonia.UniversalSettings.Settings.Get<Log.LogLevel>("LogLevel", Log.LogLevel.Debug);

            var defaultFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Contoso\\Inspect", "Info Files");
            // The default is the Info Files folder under the common documents folder, and the
            // setter creates it if it is missing.
            JsonCustomFolder = Galvonia.UniversalSettings.Settings.Get<string>("JsonFilesSettings", "CustomFolder", defaultFolder);

            LicenseServerValue = Galvonia.UniversalSettings.Settings.Get<string>("JsonFilesSettings", "LicenseServer", "");

            UseSameFolderOfMeasurementRoutine = Galvonia.UniversalSettings.Settings.Get<bool>("JsonFilesSettings", "UseSameFolderOfMeasurementRoutine", false);
            // The two folder options are mutually exclusive, so the custom folder is used exactly
            // when the routine's folder is not.
            UseJsonCustomFolder = !UseSameFolderOfMeasurementRoutine;

            IsLoading = false;
        }

        public override void UnLoad()
        {
        }
        #endregion
    }
}
