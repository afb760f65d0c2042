using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Models;
using Beehive.Services;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Beehive.Views.BackstageViews.RecentView;
using Beehive.Views.BackstageViews.ReportsView;
using Galvonia.Base;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;
using Unity;
using Unity.Resolution;
using Xunit;
using File = System.IO.File;

namespace Inspect.Tests
{
    /// <summary>
    /// Executing from the recent list, the monitor's Busy state and the reports it forwards, the tray's notifications.
    /// </summary>
    public partial class InspectJobsTests
    {
        /// <summary>
        /// Logs the user in as the login view does.
        /// </summary>
        private async Task LogIn()
        {
            // The container's single security adapter authenticates the user, and its token is
            // kept with the container's security tokens.
            _container.SecurityTokens.Add(await _container.Securities.Single().Authenticate("user", ""));
        }

        [Fact]
        public async Task ExecuteFromTheRecentList_RunsTheRoutineReadBackFromItsService_AndItBecomesAReport()
        {
            var routine = Path.Combine(_folder, "Cover.PRG");
            // The routine file only has to exist; its contents are placeholder text.
            File.WriteAllText(routine, "routine");
            await LogIn();
            // Resolved first so the report list is already listening when the run ends.
            var reports = Resolve<ReportsViewModel>();
            // The [Unity] type of the EXE, as in the constructor; NavigationService cannot be made where WPF does not load.
            _ioc.RegisterType<IExecuteItemCommand, ExecuteItemCommand>();
            // Null stands in for the navigation service, so nothing is selected in a browser.
            var recent = _ioc.Resolve<RecentViewModel>(new ParameterOverride("i_NavigationService", null));
            // The recent item as the list reads it back.
            recent.SelectedRecentExecuted = new RecentExecutedItem(Service) { Name = "Cover", RoutineId = routine };

            // The command must accept the selected recent item before it is run.
            Assert.True(recent.ExecuteRecentCommand.CanExecute(recent.SelectedRecentExecuted));
            recent.ExecuteRecentCommand.Execute(recent.SelectedRecentExecuted);

            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => reports.Reports.Count > 0, 5000)));
            // Exactly one run was archived, in a folder named after the routine.
            var archived = Directory.GetDirectories(Path.Combine(_folder, "Reports")).Single();
            Assert.StartsWith("Cover_", Path.GetFileName(archived));
            // The archived file records the routine path taken from the recent item's RoutineId.
            Assert.Contains("Path: " + routine, File.ReadAllText(Directory.GetFiles(archived).Single()));
        }

        [Fact]
        public async Task ARun_ShowsBusyThenIdleOnTheMonitor_AndItsReportReachesTheServicesStore()
        {
            var routine = Path.Combine(_folder, "Bracket.PRG");
            File.WriteAllText(routine, "routine");
            var node = (IFile)await ((IServiceCRUDable)Service).ReadFromUniqueIdentifier(_container.SecurityTokens, routine);
            var states = new ConcurrentQueue<WatchState>();
            // A private mediator, so only this monitor's state changes land in the queue.
            var mediator = new Mediator(null, null);
            // Kept in a concurrent queue because notifications arrive on several tasks at once.
            mediator.Register("OnWatchStateChanged", i_State => states.Enqueue((WatchState)i_State));
            var monitor = new MonitorService(_container, mediator);
            monitor.Start();
            // The monitor must reach Idle before the run starts.
            Assert.True(SpinWait.SpinUntil(() => monitor.State == WatchState.Idle, 5000));

            _ioc.Resolve<ExecuteItemCommand>(new ParameterOverride("i_NavigationService", null))
                .ExecuteCommand(new Beehive.Views.BackstageViews.BrowserView.Models.File(node, (IServiceCRUDable)Service));

            // The folder where the service stores the result file of each run.
            var store = Path.Combine(_folder, "FolderExplorerAssetEvents");
            // The mediator hands each change on in its own task, so the changes are heard in no set order.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => states.Count == 4
                && Directory.Exists(store) && Directory.GetFiles(store, "Bracket_*.txt").Any(), 5000)));
            // Counted, not ordered: of the four states heard, Offline appears once, Idle twice and
            // Busy once.
            Assert.Equal(new[] { 1, 2, 1 }, new[] { WatchState.Offline, WatchState.Idle, WatchState.Busy }.Select(i_State => states.Count(i_X => i_X == i_State)));
            // The monitor settles back to Idle after the run.
            Assert.Equal(WatchState.Idle, monitor.State);
            // Stopped so its watching ends with the test.
            await monitor.Stop();
        }

        [Fact]
        public async Task ALineAppendedToTheNotificationsFile_WhileLoggedIn_ReachesTheTrayAndTheList_WithoutTheWindow()
        {
            var file = Path.Combine(_folder, "FolderExplorerNotifications.txt");
            // Each line holds a timestamp, a title and a text, separated by tabs.
            File.WriteAllLines(file, new[] { "2026-12-01T08:00:00\tOld\tfirst", "2026-12-10T08:00:00\tNew\tsecond" });
            await LogIn();
            var heard = new ConcurrentQueue<object>();
            // The shared view-model mediator; the queue's Enqueue receives each payload.
            DynamicViewModelBase.Mediator.Register("OnNotificationAdded", heard.Enqueue);
            try
            {
                // What LoginService.Login does at the log-in (it names WPF types).
                var notifications = NotificationCollection.GetInstance();
                await notifications.Load();
                Assert.True(SpinWait.SpinUntil(() => notifications.Items.Count == 2, 5000));
                // Listed newest first: "New" has the later timestamp, so it precedes "Old".
                Assert.Equal(new[] { "New", "Old" }, notifications.Items.Select(i_X => i_X.Title));

                // Appended while the collection is loaded, so only a change to the file can bring
                // it in.
                File.AppendAllText(file, "2026-12-11T08:00:00\tNewest\tthird" + Environment.NewLine);

                Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !heard.IsEmpty, 5000)));
                // The payload is a list holding just the appended notification, not the whole
                // file.
                Assert.Equal("Newest", ((List<INotification>)heard.Single()).Single().Title);
                // The new notification is placed in front of the two already listed.
                Assert.Equal(new[] { "Newest", "New", "Old" }, notifications.Items.Select(i_X => i_X.Title));
            }
            finally
            {
                // The mediator lives for the whole process, so the queue is unregistered and later
                // tests cannot fill it.
                DynamicViewModelBase.Mediator.UnRegisterInstance(heard);
            }
        }
    }
}
