using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.MainView;
using Galvonia.Threading.Mediator;
using Galvonia.UniversalSettings;
using Garrolor.Help.View.Errors;
using Garrolor.Help.View.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;
using Unity;
using Xunit;

namespace Inspect.Tests
{
    /// <summary>
    /// The start of the program up to its windows (App.OnStartup without WPF). The loader keeps the adapters in the
    /// version's folder of the machine's program data, the folder that /resetaddons clears.
    /// </summary>
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectStartTests : IDisposable
    {
        /// <summary>
        /// A machine-wide folder, not a temporary one, so Dispose deletes only the three adapter
        /// subfolders and leaves the rest.
        /// </summary>
        private readonly string _folder = MachineFolders.AdaptersFolder;

        public void Dispose()
        {
            foreach (var adapters in new[] { "PendingAdapters", "ActiveAdapters", "PreviousAdapters" }.Select(i_X => Path.Combine(_folder, i_X)).Where(Directory.Exists))
            {
                Directory.Delete(adapters, true);
            }
        }

        [Fact]
        public void Start_InstallsThePendingAdapter_AndTheContainerHoldsWhatTheMainViewNeeds()
        {
            var pending = Path.Combine(_folder, "PendingAdapters", "FolderExplorer");
            Directory.CreateDirectory(pending);
            Directory.CreateDirectory(Path.Combine(_folder, "ActiveAdapters", "Old"));
            // The adapter dll is copied from the test's output folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapter.FolderExplorer.dll"), Path.Combine(pending, "Adapter.FolderExplorer.dll"));

            StartupService.InitializeSettings();
            IUnityContainer container = StartupService.InitializeContainer();
            var loader = new HoneycombLoaderService(null);
            try
            {
                loader.Initialize(container, null);
            }
            finally
            {
                // Runs in finally so the publisher's broadcast registration is removed even when
                // Initialize throws.
                GlobalEventChannel.ChannelProvider.UnRegisterBeginBroadcast<IApplicationStatePublisher>();
            }

            Assert.NotNull(Settings.Get<string>("SettingsPath"));
            Assert.Equal(Path.Combine(_folder, "ActiveAdapters"), Settings.Get<string>("adapterActivePath"));
            Assert.True(loader.HasActiveAdapters);
            // Installing consumes PendingAdapters, and the adapter that was active moves to
            // PreviousAdapters.
            Assert.False(Directory.Exists(Path.Combine(_folder, "PendingAdapters")));
            Assert.True(Directory.Exists(Path.Combine(_folder, "PreviousAdapters", "Old")));
            Assert.Equal("FolderExplorer", container.Resolve<IHoneycombContainer>().Services.Single().Identity);

            // The interfaces need registering (a class is built unregistered); the help view and its errors come from
            // the [Unity] scan of Garrolor.Help.View.dll, which Mono skips (WPF types).
            var arguments = typeof(MainViewModel).GetConstructors().Single(i_X => i_X.GetParameters().Any()).GetParameters()
                .Select(i_X => i_X.ParameterType).Where(i_X => i_X.IsInterface && i_X != typeof(IHelpView) && i_X != typeof(IHelpErrorHandler));
            Assert.All(arguments, i_X => Assert.NotNull(container.Resolve(i_X)));
            // A single instance serves both the busy and the please-wait interface.
            Assert.Same(container.Resolve<IMainWindowBusyService>(), container.Resolve<IMainWindowPleaseWaitService>());
        }

        [Fact]
        public async Task Monitor_SeesTheMachineOnlineAsIdle_UntilItStops()
        {
            var monitor = new MonitorService(HoneycombCoreTests.LoadStandIn(new UnityContainer(), _folder), new Mediator(null, null));

            monitor.Start();

            // Polls for up to 5 seconds; if Idle is never reached, SpinUntil returns false and the
            // test fails.
            Assert.True(SpinWait.SpinUntil(() => monitor.State == WatchState.Idle, 5000));
            Task stopped = monitor.Stop();
            // WhenAny returns the stop task only if it finishes within the 5-second delay.
            Assert.Same(stopped, await Task.WhenAny(stopped, Task.Delay(5000)));
            Assert.False(monitor.IsRunning);
        }

        [Fact]
        public async Task Monitor_HearsEachExecutionResultOnce_WhileItRuns()
        {
            IHoneycombContainer container = HoneycombCoreTests.LoadStandIn(new UnityContainer(), _folder);
            var monitor = new MonitorService(container, new Mediator(null, null));
            var application = (IApplicationExecutionEventPublisher)container.Applications.Single();
            // The handlers that a result published as the application does reaches (none: null).
            Func<Task<int>> handlers = async () =>
            {
                using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(application))
                {
                    // A null result from PublishAsync counts as zero handlers.
                    return (await channel.PublishAsync(application, new ExecutionResult().AsTask<IExecutionResult>()))?.Length ?? 0;
                }
            };

            monitor.Start();
            await monitor.Stop();
            // After Stop, publishing reaches no handler.
            Assert.Equal(0, await handlers());

            monitor.Start();
            // After a restart there is exactly one handler, so a stop followed by a start does not
            // register the monitor twice.
            Assert.Equal(1, await handlers());
            await monitor.Stop();
        }
    }
}
