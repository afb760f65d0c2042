/*
 * Tests the updater against an update server that is a temporary folder reached through a file
 * URI. The constructor creates a unique root folder and initializes UnityCore with the folder of
 * the test assembly, and Dispose deletes the root. Because xUnit builds a new instance per test,
 * no two tests share files. The tests cover choosing an update from the list, downloading a patch
 * into its local file, splitting the install command, local paths under AppData, aggregating
 * analytics through private methods, and the IsUpdateAvailable check.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Galvonia.Unity;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services;
using Galvonia.Updater.Services.Analytics;
using Galvonia.Updater.Utilities;
using Galvonia.Infrastructure.Logger;
using Microsoft.ApplicationInsights.DataContracts;
using WebUpdaterExtensions;
using WpfWebUpdaterMVVM.Model;
using Xunit;
using CoreSettings = Galvonia.Updater.Models.CoreSettings;

namespace Inspect.Tests
{
    /// <summary>
    /// The updater against an update server that is a folder of this machine (file://).
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens, so the folder name is a single path
        /// segment.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public UpdaterTests()
        {
            Directory.CreateDirectory(_root);
            // Sets the default path to the folder that holds the test assembly.
            UnityCore.Initialize(new Galvonia.Base.CoreSettings { DefaultPath = Path.GetDirectoryName(typeof(UpdaterTests).Assembly.Location) });
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Writes the update list of the folder (baseline build 5; versions 1.0.5, 1.0.7 and 1.0.10),
        /// the download info of each update and its patch; returns the server's address.
        /// </summary>
        private string CreateServer(string i_Folder)
        {
            var folder = Path.Combine(_root, "server", i_Folder);
            Directory.CreateDirectory(folder);
            // The updates are listed as 5, 10, 7, out of order. The right choice therefore depends
            // on comparing versions: as versions, 1.0.10 is newer than 1.0.7, but as strings "10"
            // sorts before "7".
            File.WriteAllText(Path.Combine(folder, UpdateObject.UpdatesFilename),
                "<Updates BaseLineVersion=\"5\" BaseLineInfoFilename=\"Info5.xml\">" +
                string.Concat(new[] { 5, 10, 7 }.Select(i_Build => $"<Update><RemoteDownloadInfoFilename>Info{i_Build}.xml</RemoteDownloadInfoFilename><Version>1.0.{i_Build}.0</Version></Update>")) +
                "</Updates>");
            foreach (var build in new[] { 5, 7, 10 })
            {
                // The run command keeps the ::target:: placeholder as written, and
                // PatchDownload_PutsThePatchInItsLocalFile expects it to come back unchanged.
                File.WriteAllText(Path.Combine(folder, $"Info{build}.xml"),
                    $"<DownloadInfo><DisplayName>Build {build}</DisplayName><RemoteLocation>patch{build}.msi</RemoteLocation>" +
                    $"<LocalFilename>patch{build}.msi</LocalFilename><RemoteVersion>1.0.{build}.0</RemoteVersion>" +
                    "<LocalRunCommand>msiexec /i ::target:: /qb</LocalRunCommand></DownloadInfo>");
                File.WriteAllText(Path.Combine(folder, $"patch{build}.msi"), $"patch {build}");
            }
            // Points at the server root, not at the folder. The update folder's Name ("App") picks
            // the subfolder.
            return new Uri(Path.Combine(_root, "server")).AbsoluteUri;
        }

        private UpdateService CreateUpdateService()
        {
            var httpService = new HttpService();
            // The three services share one HttpService.
            return new UpdateService(new DummyLogger(), httpService, new DownloadInfoService(httpService), new PatchDownloadService(httpService), null);
        }

        private CoreSettings CreateSettings(string i_CurrentVersion)
        {
            return new CoreSettings
                   {
                       Server = CreateServer("App"),
                       RemoteUpdateFolders = { new UpdateObject { Name = "App", CurrentVersion = new Version(i_CurrentVersion), LocalDestinationPath = Path.Combine(_root, "local") } }
                   };
        }

        /// <summary>
        /// 1.0.3 is below baseline 5, so Build 5 is offered. 1.0.6 gets the newest newer version,
        /// Build 10, not Build 7. 1.0.10 is already the newest, so the list is empty and
        /// SingleOrDefault gives null.
        /// </summary>
        [Theory]
        [InlineData("1.0.3.0", "Build 5")]
        [InlineData("1.0.6.0", "Build 10")]
        [InlineData("1.0.10.0", null)]
        public async Task GetList_OffersTheBaselineBelowIt_ElseTheNewestNewerVersion_ElseNothing(string i_CurrentVersion, string i_Offered)
        {
            var updates = await CreateUpdateService().GetList(CreateSettings(i_CurrentVersion));

            Assert.Equal(i_Offered, updates.SingleOrDefault()?.DisplayName);
        }

        [Fact]
        public async Task PatchDownload_PutsThePatchInItsLocalFile()
        {
            var update = (await CreateUpdateService().GetList(CreateSettings("1.0.6.0"))).Single();

            // The patch is expected under the folder's LocalDestinationPath, using the update's
            // LocalFilename, with the server file's content.
            await new PatchDownloadService(new HttpService()).Download(update);

            Assert.Equal(Path.Combine(_root, "local", "patch10.msi"), update.LocalUpdateFullFilename);
            Assert.Equal("patch 10", File.ReadAllText(update.LocalUpdateFullFilename));
            Assert.Equal("msiexec /i ::target:: /qb", update.LocalRunCommand);
        }

        [Fact]
        public void FileStripArguments_TakesTheProgramOffTheInstallCommand()
        {
            // The program is everything before the first space. A quoted path stays whole with its
            // quotes, and a single word comes back unchanged.
            Assert.Equal("msiexec", MPath.FileStripArguments("msiexec /i ::target:: /qb"));
            Assert.Equal("\"C:\\Program Files\\Setup.exe\"", MPath.FileStripArguments("\"C:\\Program Files\\Setup.exe\" ::target::"));
            Assert.Equal("::target::", MPath.FileStripArguments("::target::"));
        }

        [Fact]
        public void GetLocalPathForFile_IsTheFileInItsFolderBelowTheAppData_AndTheSettingsKeepTheUpdateListThere()
        {
            var settings = new SerializableSettings { UpdateFolderName = "App", UpdateFolderCurrentVersion = "1.0.0.0" };
            // With a folder name the file sits in that subfolder of AppDataPath; without one it
            // sits directly in AppDataPath.
            var updates = Path.Combine(LocalStorageService.AppDataPath, "App", UpdateObject.UpdatesFilename);

            Assert.Equal(updates, LocalStorageService.GetLocalPathForFile(UpdateObject.UpdatesFilename, "App"));
            Assert.Equal(Path.Combine(LocalStorageService.AppDataPath, UpdateObject.UpdatesFilename), LocalStorageService.GetLocalPathForFile(UpdateObject.UpdatesFilename));
            // ToCoreSettings builds one update folder, whose update list file is that same path
            // under AppData.
            Assert.Equal(updates, settings.ToCoreSettings().RemoteUpdateFolders.Single().LocalFullFilename);
        }

        [Fact]
        public async Task CustomAnalytics_AreAggregatedIntoOneEventPerId_ForTheConfiguredType()
        {
            var filename = Path.Combine(_root, "analytics.json");
            // The configured type "run" must match "Run" and "RUN" but not "Open", and the two
            // entries for A must merge into one event.
            File.WriteAllText(filename,
                "{ 'InstrumentationKeys': [ { 'Type': 'run', 'InstrumentationKey': 'key' } ], 'Properties': { 'Machine': 'M1' }, 'Logs': [" +
                "{ 'Type': 'Run', 'ID': 'A', 'Description': 'Run A' }, { 'Type': 'Open', 'ID': 'B' }, { 'Type': 'RUN', 'ID': 'C' }, { 'Type': 'Run', 'ID': 'A' } ] }");
            // GetUninitializedObject creates the client without running any constructor, and the
            // private methods are then called by reflection.
            var client = (AnalyticTelemetryClient)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(AnalyticTelemetryClient));
            object Call(string i_Method, params object[] i_Args) =>
                typeof(AnalyticTelemetryClient).GetMethod(i_Method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(client, i_Args);

            var log = await (Task<AnalyticLogFile>)Call("LoadEvents", filename);
            var events = ((System.Collections.Generic.IEnumerable<AnalyticEvent>)Call("AggregateEvents", log, log.InstrumentationKeys[0].Type)).ToArray();
            // The expected name joins type and ID as "Run:A". Properties come from the file's
            // Properties and the event's Description, and the count becomes the "Event Count"
            // metric.
            var telemetry = (EventTelemetry)Call("ToTelemetryEvent", events[0], log);

            Assert.Equal(new[] { "A:2", "C:1" }, events.Select(i_Event => $"{i_Event.ID}:{i_Event.EventCount}"));
            Assert.Equal("Run:A", telemetry.Name);
            Assert.Equal("M1", telemetry.Properties["Machine"]);
            Assert.Equal("Run A", telemetry.Properties["Description"]);
            Assert.Equal(2, telemetry.Metrics["Event Count"]);
        }

        [Fact]
        public void IsUpdateAvailable_AnswersAsTheUpdateListSays()
        {
            // The folder name includes the root's unique name, so the local AppData folder is
            // separate for each run. It lies outside _root, so finally deletes it itself.
            var settings = new SerializableSettings { Server = CreateServer("Inspect/" + Path.GetFileName(_root)), UpdateFolderName = "Inspect/" + Path.GetFileName(_root) };
            try
            {
                // 1.0.6 has a newer update on the list; 1.0.10 is the newest, so none is
                // available.
                settings.UpdateFolderCurrentVersion = "1.0.6.0";
                Assert.True(WebUpdater.IsUpdateAvailable(settings.ToCoreSettings()));
                settings.UpdateFolderCurrentVersion = "1.0.10.0";
                Assert.False(WebUpdater.IsUpdateAvailable(settings.ToCoreSettings()));
            }
            finally
            {
                Directory.Delete(LocalStorageService.GetLocalPathForFile(null, settings.UpdateFolderName), true);
            }
        }
    }
}
