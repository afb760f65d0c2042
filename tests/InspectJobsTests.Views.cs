using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.ReportsView;
using Beehive.Views.FirstRunWindow.Models;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using NuGet;
using Unity;
using Xunit;
using Settings = Galvonia.UniversalSettings.Settings;
using File = System.IO.File;

namespace Inspect.Tests
{
    /// <summary>
    /// An add-on that fails to install from its feed, and the reports of runs.
    /// </summary>
    public partial class InspectJobsTests
    {
        /// <summary>
        /// Makes a feed folder of add-ons, sets it as the add-on feed and lists it on the add-ons page.
        /// </summary>
        private async Task<AdaptersViewModel> ListFeed(params string[] i_Ids)
        {
            var feed = Path.Combine(_folder, "Feed");
            Directory.CreateDirectory(feed);
            // This file is the only content packed into each package.
            File.WriteAllText(Path.Combine(feed, "readme.txt"), "add-on");
            foreach (var id in i_Ids)
            {
                var builder = new PackageBuilder { Id = id, Version = new SemanticVersion("1.0.0"), Description = id };
                builder.Authors.Add("Garrolor");
                builder.Files.Add(new PhysicalPackageFile { SourcePath = Path.Combine(feed, "readme.txt"), TargetPath = "content/readme.txt" });
                // The name id.1.0.0.nupkg is the one the test deletes later.
                using (var stream = File.Create(Path.Combine(feed, id + ".1.0.0.nupkg")))
                    builder.Save(stream);
            }
            Settings.Set("Adapters", "AdapterFeedUrl", feed);
            var adapters = _ioc.Resolve<AdaptersViewModel>();
            await adapters.LoadPackageCollections();
            return adapters;
        }

        [Fact]
        public async Task AnAddOnThatFailsToInstall_LeavesTheListOfAddOnsAsItWas()
        {
            var adapters = await ListFeed("Adapter.Service.Cad");
            // The test rewrites the shared local set, so the finally block restores it.
            var localSet = LocalsetService.LocalSet;
            try
            {
                LocalsetService.UpdateSet(new List<string> { "Adapter.Service.FolderExplorer" });
                // The feed loses the add-on after listing it, as a share or server that goes away.
                File.Delete(Path.Combine(_folder, "Feed", "Adapter.Service.Cad.1.0.0.nupkg"));

                // Installed as the restore of a backup does; the box that tells of the failure names WPF and fails here
                // (async void: its failure goes to xunit's context, which a Task test does not report).
                DynamicViewModelBase.Mediator.TriggerColleagues("InstallPackages", new InstallSet { Packages = new List<string> { "Adapter.Service.Cad" } }, false);
                // The wait must see the view model leave its busy state before the file is
                // checked.
                Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !adapters.IsBusy, 5000)));

                // After the failed install, localset.xml is still in the adapters folder.
                Assert.True(File.Exists(Path.Combine(MachineFolders.AdaptersFolder, "localset.xml")));
            }
            finally
            {
                LocalsetService.LocalSet = localSet;
            }
        }

        [Fact]
        public async Task ARunsReport_IsListed_ThoughAnotherChannelEndedWithoutAResultMeanwhile()
        {
            var reports = Resolve<ReportsViewModel>();
            var application = _container.Applications.OfType<IApplicationExecutionEventPublisher>().Single();

            using (var run = new EventChannel<IApplicationExecutionEventPublisher>(application))
            {
                // The result is published on the still-open run channel.
                await run.PublishAsync(application, new ExecutionResult { Name = "Bracket", DateTime = DateTime.Now }.AsTask<IExecutionResult>());
                // Another channel of the application opens and ends without a result meanwhile.
                new EventChannel<IApplicationExecutionEventPublisher>(application).Dispose();
            }

            // Exactly one report is expected: the ended channel adds none.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => reports.Reports.Count == 1, 5000)));
            Assert.Equal("Bracket", reports.Reports.Single().Name);
        }
    }
}
