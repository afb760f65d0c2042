using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Beehive.Views.BackstageViews.GeneralOptionsView.Commands;
using Beehive.Views.BackstageViews.ReportsView;
using Beehive.Views.MainView;
using Galvonia;
using Galvonia.Base;
using Galvonia.Unity;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using Xunit;
using File = System.IO.File;

namespace Inspect.Tests
{
    /// <summary>
    /// Reports, execution and backup, through the program's classes in its container (IoC), over the stand-in adapter,
    /// with Settings' default provider in a temporary folder. Where the program's start registers a class, the test does.
    /// </summary>
    [Collection(nameof(HoneycombCoreCollection))]
    public partial class InspectJobsTests : IDisposable
    {
        // Its finalizer empties the shared mediator: one for the whole run, as the program has.
        private static readonly MainViewModel _mainViewModel = new MainViewModel();

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly XmlSettingsProvider _settings = Settings.GetProvider(Settings.DefaultSection);
        private readonly IHoneycombContainer _container;
        private readonly IUnityContainer _ioc;

        public InspectJobsTests()
        {
            var adapters = Path.Combine(_folder, "ActiveAdapters", "FolderExplorer");
            Directory.CreateDirectory(adapters);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapter.FolderExplorer.dll"), Path.Combine(adapters, "Adapter.FolderExplorer.dll"));
            var unity = new UnityContainer();
            Honeycomb.Core.Core.AutoRegister(unity, null, Path.GetDirectoryName(adapters), "Adapter.*.dll", null);
            _container = unity.Resolve<IHoneycombContainer>();

            Settings.AddProvider(new XmlSettingsProvider { Name = Settings.DefaultSection, Repository = new LocalRepository(_folder, "", "Settings.xml", Scope.User) });
            Settings.Set("SettingsPath", _folder);
            Settings.Set("AllReportsFolder", Path.Combine(_folder, "Reports"));
            Settings.Set("BackupFolder", Path.Combine(_folder, "Backup"));
            Settings.Set("Adapters", "AdapterFeedUrl", Path.Combine(_folder, "Feed"));

            UnityCore.Initialize(new CoreSettings { DefaultPath = Path.GetDirectoryName(typeof(InspectJobsTests).Assembly.Location) });
            _ioc = ((UnityIoC)IoC.Current).UnityContainer;
            _ioc.RegisterInstance(_container);
            // The program's start: its services; [Unity] types of the EXE; MainViewModel's full constructor needs the WPF help view.
            _ioc.RegisterType<IMainWindowBusyService, MainWindowBusyService>(new ContainerControlledLifetimeManager());
            _ioc.RegisterType<AdaptersViewModel>(new ContainerControlledLifetimeManager());
            _ioc.RegisterInstance(DynamicViewModelBase.Mediator);
            _ioc.RegisterInstance(new RecentExecutedFiles(_container));
            _ioc.RegisterType<ISelectFolderCommand, SelectFolderCommand>();
            _ioc.RegisterType<ISelectBackupFolderCommand, SelectBackupFolderCommand>();
            _ioc.RegisterType<ICustomFolderCommand, CustomFolderCommand>();
            _ioc.RegisterType<ILicenseServerCommand, LicenseServerCommand>();
            _ioc.RegisterInstance(_mainViewModel);
        }

        public void Dispose()
        {
            GlobalEventChannel.ChannelProvider.UnRegisterBeginBroadcast<IApplicationStatePublisher>();
            Settings.AddProvider(_settings);
            Directory.Delete(_folder, true);
        }

        private IAdapterService Service => (IAdapterService)_container.Services.Single();

        /// <summary>
        /// Resolves <typeparamref name="T"/> once the add-on list it starts loading (BackupRestoreService) is read, from the
        /// local feed: the settings are not restored under it.
        /// </summary>
        private T Resolve<T>()
        {
            var resolved = _ioc.Resolve<T>();
            Assert.True(SpinWait.SpinUntil(() => _ioc.Resolve<AdaptersViewModel>().InstalledPackages != null, 5000));
            return resolved;
        }

        private static bool Listed(ReportsViewModel i_Reports, params string[] i_Names)
        {
            // The list is refreshed on another thread (no WPF dispatcher): a look during a refresh may fail.
            return SpinWait.SpinUntil(() =>
            {
                try
                {
                    return i_Reports.Reports.Select(i_X => i_X.Name).SequenceEqual(i_Names);
                }
                catch (Exception)
                {
                    return false;
                }
            }, 5000);
        }

        [Fact]
        public void Reports_ListTheReportsOfTheDateRange_AndOfTheSearch()
        {
            new ExecutionResult { Name = "Bracket", DateTime = new DateTime(2026, 12, 10, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            new ExecutionResult { Name = "Bracket", DateTime = new DateTime(2026, 12, 4, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            new ExecutionResult { Name = "Cover", DateTime = new DateTime(2026, 11, 1, 10, 0, 0) }.Save(Path.Combine(_folder, "Reports"));
            Directory.CreateDirectory(Path.Combine(_folder, "Reports", "Not a report"));
            var reports = Resolve<ReportsViewModel>();

            // The newest report's day, one day back.
            reports.RefreshCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket"));
            Assert.Equal(new DateTime(2026, 12, 10), reports.StartDate.Date);

            reports.CurrentRange = reports.ReportRanges.Single(i_X => i_X.Label == "7Days");
            reports.ChangeDateRangeCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket", "Bracket"));

            reports.CurrentRange = reports.AllTime;
            reports.ChangeDateRangeCommand.Execute(null);
            Assert.True(Listed(reports, "Bracket", "Bracket", "Cover"));
            Assert.Equal("AllTime", Settings.Get<string>("ReportDateRange"));

            reports.SearchString = "cov";
            Assert.True(Listed(reports, "Cover"));
        }

        [Fact]
        public async Task ExecuteARoutine_ItsResultIsSavedAndListedAsAReport_AndItIsRecent()
        {
            var routine = Path.Combine(_folder, "Bracket.PRG");
            File.WriteAllText(routine, "routine");
            var node = (IFile)((IServiceCRUDable)Service).ReadFromUniqueIdentifier(_container.SecurityTokens, routine).Result;
            var reports = Resolve<ReportsViewModel>();
            // NavigationService cannot be made where WPF does not load: nothing is selected.
            var command = _ioc.Resolve<ExecuteItemCommand>(new ParameterOverride("i_NavigationService", null));

            // Async void, called before any await: its failure goes to xunit's context, which a Task test does not report.
            // Its last step, RecentExecutedItem.UpdateThumbnailFromService, names BitmapImage and throws under Mono right
            // after the routine is listed as recent (the list is then not saved).
            command.ExecuteCommand(new Beehive.Views.BackstageViews.BrowserView.Models.File(node, (IServiceCRUDable)Service));

            var recent = _ioc.Resolve<RecentExecutedFiles>();
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => reports.Reports.Count > 0 && recent.RecentExecutedItems.Count > 0, 5000)));
            Assert.StartsWith("Bracket_", Path.GetFileName(Directory.GetDirectories(Path.Combine(_folder, "Reports")).Single()));
            Assert.Equal(routine, recent.RecentExecutedItems.Single().RoutineId);
        }

        [Fact]
        public void Backup_CopiesTheUsersAndTheMachinesSettings()
        {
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
                Settings.Set("SystemPath", Path.Combine(_folder, "System"));

                Resolve<BackupRestoreService>().Backup(Path.Combine(_folder, "Backup"));

                var backup = Path.Combine(_folder, "Backup", "BackupSettings");
                Assert.Equal("<Settings />", File.ReadAllText(Path.Combine(backup, "Settings.xml")));
                Assert.True(File.Exists(Path.Combine(backup, "Playlists", "Line 1.xml")));
                Assert.Equal("<Settings Scope=\"System\" />", File.ReadAllText(Path.Combine(backup, "System", "Settings.xml")));
                Assert.True(File.Exists(Path.Combine(_folder, "Backup", "Backup.log")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
        }
    }
}
