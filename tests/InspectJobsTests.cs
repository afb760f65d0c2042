using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Models;
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Beehive.Views.BackstageViews.GeneralOptionsView;
using Beehive.Views.BackstageViews.GeneralOptionsView.Commands;
using Beehive.Views.BackstageViews.GeneralOptionsView.Log;
using Beehive.Views.BackstageViews.ReportsView;
using Beehive.Views.FirstRunWindow;
using Beehive.Views.FirstRunWindow.Models;
using Beehive.Views.LoginView;
using Beehive.Views.MainView;
using Beehive.Views.MainView.Services;
using CommonUtility;
using Galvonia.Base;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Unity;
using Unity.Resolution;
using Xunit;
using File = System.IO.File;

namespace Inspect.Tests
{
    /// <summary>
    /// Reports, execution, backup and restore, the general options, the settings at start and the change of login, through
    /// the program's classes in its container (IoC, built by StartupService), over the stand-in adapter, with Settings'
    /// default provider in a temporary folder.
    /// </summary>
    [Collection(nameof(HoneycombCoreCollection))]
    public partial class InspectJobsTests : IDisposable
    {
        // Its finalizer empties the shared mediator: one for the whole run, as the program has.
        private static readonly MainViewModel _mainViewModel = new MainViewModel();

        /// <summary>
        /// A new folder for each test, as xunit makes a new instance for each; Dispose deletes it
        /// with all the test wrote.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Field initializers run before the constructor, so this is the provider in place before
        /// the one below replaces it; Dispose puts it back.
        /// </summary>
        private readonly XmlSettingsProvider _settings = Settings.GetProvider(Settings.DefaultSection);
        private readonly IHoneycombContainer _container;
        private readonly IUnityContainer _ioc;

        public InspectJobsTests()
        {
            var adapters = Path.Combine(_folder, "ActiveAdapters", "FolderExplorer");
            Directory.CreateDirectory(adapters);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapter.FolderExplorer.dll"), Path.Combine(adapters, "Adapter.FolderExplorer.dll"));
            var unity = new UnityContainer();
            // The folder given is ActiveAdapters, the parent of the copy's own folder, with a
            // pattern the copied file's name matches.
            Honeycomb.Core.Core.AutoRegister(unity, null, Path.GetDirectoryName(adapters), "Adapter.*.dll", null);
            _container = unity.Resolve<IHoneycombContainer>();

            // From here Settings reads and writes _folder\Settings.xml, not the user's file.
            Settings.AddProvider(new XmlSettingsProvider { Name = Settings.DefaultSection, Repository = new LocalRepository(_folder, "", "Settings.xml", Scope.User) });
            Settings.Set("SettingsPath", _folder);
            Settings.Set("AllReportsFolder", Path.Combine(_folder, "Reports"));
            Settings.Set("BackupFolder", Path.Combine(_folder, "Backup"));
            Settings.Set("Adapters", "AdapterFeedUrl", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdaptersRepository"));
            Settings.Set("Adapters", "adapterPendingPath", Path.Combine(_folder, "PendingAdapters"));
            // Saved so the file holds these paths too, not only the provider in memory.
            Settings.Save();

            // The program's start (StartupService), and the adapters the loader registers. In place of its registrations:
            // the mediator of the view models (one per process), the [Unity] types of the EXE (the scan reads the test
            // host), MainViewModel (its full constructor needs the WPF help view).
            _ioc = StartupService.InitializeContainer();
            _ioc.RegisterInstance(_container);
            _ioc.RegisterInstance(DynamicViewModelBase.Mediator);
            _ioc.RegisterType<ISelectFolderCommand, SelectFolderCommand>();
            _ioc.RegisterType<ISelectBackupFolderCommand, SelectBackupFolderCommand>();
            _ioc.RegisterType<ICustomFolderCommand, CustomFolderCommand>();
            _ioc.RegisterType<ILicenseServerCommand, LicenseServerCommand>();
            _ioc.RegisterInstance(_mainViewModel);
        }

        public void Dispose()
        {
            // The view models stay registered on the mediator of the process; a start after this one reads no scope.
            DynamicViewModelBase.Mediator.UnRegisterInstance(_ioc.Resolve<AdaptersViewModel>());
            Settings.Remove("SettingsScope", "ScopeSettingsPath");
            GlobalEventChannel.ChannelProvider.UnRegisterBeginBroadcast<IApplicationStatePublisher>();
            // Put back before the folder its replacement wrote to is deleted.
            Settings.AddProvider(_settings);
            Directory.Delete(_folder, true);
            // The collection's fixture moved an installed Inspect's add-on folder aside: what is there is the test's.
            if (Directory.Exists(MachineFolders.AdaptersFolder)) Directory.Delete(MachineFolders.AdaptersFolder, true);
        }

        /// <summary>
        /// Single throws unless exactly one service is loaded: the one adapter copied in the
        /// constructor.
        /// </summary>
        private IAdapterService Service => (IAdapterService)_container.Services.Single();

        /// <summary>
        /// Resolves <typeparamref name="T"/> once the add-on list it starts loading (BackupRestoreService) is read, from the
        /// local feed: the settings are not restored under it.
        /// </summary>
        private T Resolve<T>()
        {
            var resolved = _ioc.Resolve<T>();
            // Fails the test if the list is still null after 5 s; the resolved object is returned
            // only then.
            Assert.True(SpinWait.SpinUntil(() => _ioc.Resolve<AdaptersViewModel>().InstalledPackages != null, 5000));
            return resolved;
        }

        /// <summary>
        /// True once the names match in order; false if they never do within 5 s.
        /// </summary>
        private static bool Listed(ReportsViewModel i_Reports, params string[] i_Names)
        {
            // The list is refreshed on another thread (no WPF dispatcher): a look during a refresh may fail.
            return SpinWait.SpinUntil(() =>
            {
                try
                {
                    // SequenceEqual counts order and repeats: two reports of one name must be
                    // listed twice.
                    return i_Reports.Reports.Select(i_X => i_X.Name).SequenceEqual(i_Names);
                }
                catch (Exception)
                {
                    // A look that throws counts as not yet, and the spin looks again until the 5 s
                    // are up.
                    return false;
                }
            }, 5000);
        }

        /// <summary>
        /// Installs from the first-run window once it lists the add-ons to choose from, for the next start; the restart
        /// that follows names WPF's Application and fails here (async void: its failure goes to xunit's context, which a
        /// Task test does not report).
        /// </summary>
        private async Task InstallInTheFirstRunWindow()
        {
            var firstRun = _ioc.Resolve<FirstRunWindowViewModel>();
            firstRun.Load();
            // The spin blocks a pool thread, not the one the test awaits on.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => firstRun.Versions != null, 5000)));
            firstRun.Install.Execute(null);
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !_ioc.Resolve<AdaptersViewModel>().IsBusy, 5000)));
        }

        [Fact]
        public async Task FirstRun_InstallsTheStandInFromAdaptersRepository_TheNextStartLoadsIt_AndTheAddOnsPageListsIt()
        {
            // The first start as administrator: no active adapter, so the first-run window opens.
            Directory.CreateDirectory(Path.Combine(MachineFolders.AdaptersFolder, "ActiveAdapters"));
            var loader = new HoneycombLoaderService(null);
            loader.Initialize(_ioc, null);
            // The ActiveAdapters folder made above is empty.
            Assert.False(loader.HasActiveAdapters);

            await InstallInTheFirstRunWindow();
            // The add-on lands in PendingAdapters, not in the active folder: it is loaded only at
            // a start.
            Assert.True(Directory.Exists(Path.Combine(MachineFolders.AdaptersFolder, "PendingAdapters", "Adapter.Service.FolderExplorer.1.0.0")));

            // A new container stands for the next start; _ioc keeps the first start's
            // registrations.
            IUnityContainer container = StartupService.InitializeContainer();
            loader = new HoneycombLoaderService(null);
            loader.Initialize(container, null);
            Assert.True(loader.HasActiveAdapters);
            Assert.Equal(5, container.Resolve<IHoneycombContainer>().Adapters.Count);

            // The first start's add-ons view model reads the installed list again.
            var adapters = _ioc.Resolve<AdaptersViewModel>();
            await adapters.LoadPackageCollections();
            var installed = Assert.Single(adapters.InstalledPackages);
            Assert.Equal("Adapter.Service.FolderExplorer", installed.Id);
            Assert.Equal("1.0.0", installed.Version.ToString());
        }

        [Fact]
        public void Reports_ListTheReportsOfTheDateRange_AndOfTheSearch()
        {
            new ExecutionResult { Name = "Bracket", DateTime = new DateTime(2026, 12, 10, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            new ExecutionResult { Name = "Bracket", DateTime = new DateTime(2026, 12, 4, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            new ExecutionResult { Name = "Cover", DateTime = new DateTime(2026, 11, 1, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            // A folder that is not a saved report must never be listed.
            Directory.CreateDirectory(Path.Combine(_folder, "Reports", "Not a report"));
            var reports = Resolve<ReportsViewModel>();

            // The newest report's day, one day back.
            reports.RefreshCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket"));
            // Refresh sets the start to the newest report's day, 10 December, so only the report
            // of that day is listed.
            Assert.Equal(new DateTime(2026, 12, 10), reports.StartDate.Date);

            // Seven days back from 10 December reaches 4 December: both Bracket reports, but not
            // Cover of 1 November.
            reports.CurrentRange = reports.ReportRanges.Single(i_X => i_X.Label == "7Days");
            reports.ChangeDateRangeCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket", "Bracket"));

            reports.CurrentRange = reports.AllTime;
            reports.ChangeDateRangeCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket", "Bracket", "Cover"));
            // The chosen range is saved in the settings under its label.
            Assert.Equal("AllTime", Settings.Get<string>("ReportDateRange"));

            reports.SearchString = "cov";
            // The search keeps the all-time range and matches regardless of case: "cov" finds
            // Cover.
            Assert.True(Listed(reports, "Cover"));
        }

        [Fact]
        public async Task ExecuteARoutine_ItsResultIsSavedAndListedAsAReport_AndItIsRecent()
        {
            var routine = Path.Combine(_folder, "Bracket.PRG");
            File.WriteAllText(routine, "routine");
            // Result blocks until the service has read the file as a node.
            var node = (IFile)((IServiceCRUDable)Service).ReadFromUniqueIdentifier(_container.SecurityTokens, routine).Result;
            var reports = Resolve<ReportsViewModel>();
            // NavigationService cannot be made where WPF does not load: nothing is selected.
            var command = _ioc.Resolve<ExecuteItemCommand>(new ParameterOverride("i_NavigationService", null));

            // Async void, called before any await: its failure goes to xunit's context, which a Task test does not report.
            // Its last step, RecentExecutedItem.UpdateThumbnailFromService, names BitmapImage and throws under Mono right
            // after the routine is listed as recent (the list is then not saved).
            command.ExecuteCommand(new Beehive.Views.BackstageViews.BrowserView.Models.File(node, (IServiceCRUDable)Service));

            var recent = _ioc.Resolve<RecentExecutedFiles>();
            // Both the report and the recent item must appear; the spin returns false if either is
            // missing after 5 s.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => reports.Reports.Count > 0 && recent.RecentExecutedItems.Count > 0, 5000)));
            // Exactly one report folder, named after the routine with an underscore after the
            // name.
            Assert.StartsWith("Bracket_", Path.GetFileName(Directory.GetDirectories(Path.Combine(_folder, "Reports")).Single()));
            Assert.Equal(routine, recent.RecentExecutedItems.Single().RoutineId);
        }

        [Fact]
        public void Backup_CopiesTheUsersAndTheMachinesSettings_AndListsTheAddOns()
        {
            // Kept to put back in finally: the environment is the process's, shared with the tests
            // that follow.
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            try
            {
                // The user's settings (LocalApplicationData\Garrolor\Inspect) and the machine's (SystemPath).
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
                var user = Path.Combine(_folder, "Garrolor\\Inspect");
                Directory.CreateDirectory(Path.Combine(user, "Playlists"));
                File.WriteAllText(Path.Combine(user, "Settings.xml"), "<Settings />");
                File.WriteAllText(Path.Combine(user, "Playlists", "Line 1.xml"), "<RoutineSet />");
                Directory.CreateDirectory(Path.Combine(_folder, "System"));
                File.WriteAllText(Path.Combine(_folder, "System", "Settings.xml"), "<Settings Scope=\"System\" />");
                // The machine's settings are read from the test's System folder.
                Settings.Set("SystemPath", Path.Combine(_folder, "System"));
                // The installed add-on, as the loader's active folder holds it.
                var active = Directory.CreateDirectory(Path.Combine(_folder, "Active", "Adapter.Service.FolderExplorer.1.0.0")).FullName;
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdaptersRepository", "Adapter.Service.FolderExplorer.1.0.0.nupkg"), Path.Combine(active, "Adapter.Service.FolderExplorer.1.0.0.nupkg"));
                // The active path is the parent of the package's folder, as the loader lays it
                // out.
                Settings.Set("adapterActivePath", Path.GetDirectoryName(active));

                // At once, while the service still reads the installed add-ons.
                _ioc.Resolve<BackupRestoreService>().Backup(Path.Combine(_folder, "Backup"));

                var backup = Path.Combine(_folder, "Backup", "BackupSettings");
                Assert.Equal("<Settings />", File.ReadAllText(Path.Combine(backup, "Settings.xml")));
                Assert.True(File.Exists(Path.Combine(backup, "Playlists", "Line 1.xml")));
                Assert.Equal("<Settings Scope=\"System\" />", File.ReadAllText(Path.Combine(backup, "System", "Settings.xml")));
                Assert.True(File.Exists(Path.Combine(_folder, "Backup", "Backup.log")));
                var addOns = new InstallSet { Packages = new List<string>() };
                // The backed-up list is read back as Restore reads it.
                MigrateSettings.RestoreInstalledAddOns(backup, addOns);
                // The id alone, without the 1.0.0 of the package folder.
                Assert.Equal(new[] { "Adapter.Service.FolderExplorer" }, addOns.Packages);
            }
            finally
            {
                // Put back even when an assertion above fails.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
        }

        [Fact]
        public async Task Restore_InstallsTheBackupsAddOns_ThroughTheAddOnsViewModelTheProgramResolves()
        {
            var backup = Path.Combine(_folder, "Backup", "BackupSettings");
            Directory.CreateDirectory(backup);
            // The list as Backup writes it beside the settings.
            MigrateSettings.BackupInstalledAddOns(backup, new List<string> { "Adapter.Service.FolderExplorer" });
            // The service loads the installed add-ons of the add-ons view model (Resolve waits for them), not the page.
            Resolve<BackupRestoreService>();
            var adapters = _ioc.Resolve<AdaptersViewModel>();

            // Restore asks first (a WPF box, which does not load here), copies the settings, then hands on the add-ons.
            var installSet = new InstallSet { Packages = new List<string>() };
            MigrateSettings.RestoreInstalledAddOns(backup, installSet);
            // The message Restore hands the add-ons on with, sent straight to the mediator.
            DynamicViewModelBase.Mediator.TriggerColleagues("InstallPackages", installSet, false);

            // Installed for the next start; the restart that follows names WPF's Application and fails here (async void:
            // its failure goes to xunit's context, which a Task test does not report).
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !adapters.IsBusy, 5000)));
            // Unpacked under the PendingAdapters path the constructor set.
            Assert.True(File.Exists(Path.Combine(_folder, "PendingAdapters", "Adapter.Service.FolderExplorer.1.0.0", "lib", "net48", "FolderExplorer.Views.dll")));
        }

        [Fact]
        public async Task FirstRun_InstallWaitsUntilTheAddOnsAreListed()
        {
            var firstRun = _ioc.Resolve<FirstRunWindowViewModel>();
            firstRun.Load();

            // Install before the versions are listed must not throw.
            Assert.Null(Record.Exception(() => firstRun.Install.Execute(null)));
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => firstRun.Versions != null, 5000)));
            // Once the versions are listed, install is offered.
            Assert.True(firstRun.Install.CanExecute(null));
        }

        [Fact]
        public async Task Migration_FindsThePreviousVersionsAddOnsWithCorvale_AndTheFirstRunInstallsThemToo()
        {
            // Kept because the type initializer below sets this process-wide static again.
            string previousVersion = MigrateSettings.PreviousValidVersion;
            // An add-on folder in the previous version's active folder, which the first run must
            // offer too.
            Directory.CreateDirectory(Path.Combine(MachineFolders.PreviousVersionFolder, "ActiveAdapters", "Adapter.Service.Barcode.1.0.0.0"));
            InstallSet installSet = null;
            // Records the set the install hands to the mediator.
            Action<object> installing = i_X => installSet = (InstallSet)i_X;
            DynamicViewModelBase.Mediator.Register("InstallPackages", installing);
            try
            {
                // Migration looks for the previous version as the program first uses it (a start).
                typeof(MigrateSettings).TypeInitializer.Invoke(null, null);
                Assert.Equal("0.9", MigrateSettings.PreviousValidVersion);

                await InstallInTheFirstRunWindow();
                Assert.Contains("Adapter.Service.Barcode", installSet.Packages);
            }
            finally
            {
                // UnRegisterInstance takes the object a handler belongs to; a lambda that captures
                // installSet belongs to its closure, its Target.
                DynamicViewModelBase.Mediator.UnRegisterInstance(installing.Target);
                MigrateSettings.PreviousValidVersion = previousVersion;
                Directory.Delete(MachineFolders.PreviousVersionFolder, true);
            }
        }

        [Fact]
        public void Options_LoadWithTheShippedLogging_AndTheirLogLevelSetsTheAsyncLogRule()
        {
            var options = Resolve<GeneralOptionsViewModel>();
            options.Load();
            // The one rule that writes to the target named asyncLog; Single fails if there are
            // none or several.
            var rule = NLog.LogManager.Configuration.LoggingRules.Single(i_X => i_X.Targets.Any(i_Y => i_Y.Name == "asyncLog"));
            try
            {
                // The shipped configuration logs from Debug up.
                Assert.True(rule.IsLoggingEnabledForLevel(NLog.LogLevel.Debug));

                options.LogLevel = LogLevel.Error;
                // At Error, Warn is dropped and Error kept, and the level is saved in the
                // settings.
                Assert.False(rule.IsLoggingEnabledForLevel(NLog.LogLevel.Warn));
                Assert.True(rule.IsLoggingEnabledForLevel(NLog.LogLevel.Error));
                Assert.Equal(LogLevel.Error, Settings.Get("LogLevel", LogLevel.Debug));

                options.LogLevel = LogLevel.Off;
                // Off drops even Fatal.
                Assert.False(rule.IsLoggingEnabledForLevel(NLog.LogLevel.Fatal));
            }
            finally
            {
                // NLog's configuration is the process's: the level goes back to Debug for the
                // tests that follow.
                options.LogLevel = LogLevel.Debug;
            }
        }

        [Fact]
        public void SettingsScope_ChosenInTheOptions_IsWhereTheNextStartReadsTheSettings()
        {
            var system = Path.Combine(_folder, "System");
            Directory.CreateDirectory(system);
            File.WriteAllText(Path.Combine(system, "Settings.xml"), "<Settings><Section Name=\"Settings\"><Value Key=\"Language\">de</Value></Section></Settings>");
            Settings.Set("SystemPath", system);
            // Saved so the start below reads the test's SettingsPath and SystemPath from the file.
            Settings.Save();
            var options = Resolve<GeneralOptionsViewModel>();
            options.Load();

            // The choice is saved, then the question to restart now, a WPF window, fails here.
            Record.Exception(() => options.SelectedSettingsScope = Beehive.Properties.Resources.GeneralOptionsViewModel_SettingScope_System);
            // The next start reads the saved scope.
            StartupService.InitializeSettings();

            // The start now reads the System file, which sets Language to de.
            Assert.Equal(Path.Combine(system, "Settings.xml"), Settings.GetProvider(Settings.DefaultSection).Repository.FilePath);
            Assert.Equal("de", Settings.Get<string>("Language"));
            Assert.Equal(_folder, Settings.Get<string>("SettingsPath"));
            options = Resolve<GeneralOptionsViewModel>();
            options.Load();
            // A view model made after the start shows the scope chosen.
            Assert.Equal(SettingScopesTypes.System, options.SettingsScopeType);
        }

        [Fact]
        public void SettingsAccess_IsReadFromItsFile_FromTheStart()
        {
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            try
            {
                // An administrator let users back up and restore (LocalApplicationData\Garrolor\Inspect\SettingsAccess.xml).
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
                Directory.CreateDirectory(Path.Combine(_folder, "Garrolor", "Inspect"));
                File.WriteAllText(Path.Combine(_folder, "Garrolor", "Inspect", "SettingsAccess.xml"), "<Settings><Section Name=\"SettingsAccess\"><Value Key=\"BackupRestore\">True</Value></Section></Settings>");

                StartupService.InitializeSettings();

                // Read from the file at the start, not from the default provider.
                Assert.True(CommonUtilities.IsBackupRestoreAccessible);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                // Settings access from the user's file again, not from the test's folder.
                StartupService.InitializeSettings();
            }
        }

        [Fact]
        public async Task ChangeLogin_ThatFails_KeepsTheCurrentLogin()
        {
            // The container's logins are set up before the view model logs in.
            LoginService.InializeLogins(_container);
            var changeLogin = _ioc.Resolve<ChangeLoginViewModel>();
            changeLogin.UserName = "alice";
            changeLogin.LoginCommand.Execute(null);
            // Waits for a token, not only for the end of the work: the first login must succeed.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !changeLogin.IsBusy && _container.SecurityTokens.Any(), 5000)));
            var token = _container.SecurityTokens.Single();

            // An empty user name makes the login fail.
            changeLogin.UserName = "";
            changeLogin.LoginCommand.Execute(null);

            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !changeLogin.IsBusy, 5000)));
            // Same, not Equal: the very token of the first login is kept, not a new one.
            Assert.Same(token, _container.SecurityTokens.Single());
            Assert.Equal(Beehive.Properties.Resources.LoginView_LoginError, changeLogin.ErrorMessage);
        }
    }
}
