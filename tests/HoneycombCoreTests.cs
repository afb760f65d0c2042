using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvonia.UniversalSettings;
using Honeycomb.Core.Registration;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Unity;
using Xunit;

namespace Inspect.Tests
{
    /// <summary>
    /// The stand-in adapter registers on the global event channel and reads Galvonia's settings: its tests run alone.
    /// </summary>
    [CollectionDefinition(nameof(HoneycombCoreCollection), DisableParallelization = true)]
    public class HoneycombCoreCollection : ICollectionFixture<MachineFolders>
    {
    }

    /// <summary>
    /// The tests that start Inspect work in its folders on the machine (the version's add-ons and localset in the program
    /// data, a previous version's (Corvale's 0.9) add-ons, the user's settings access and log): an installed Inspect's
    /// folders are moved aside while they run, and after them what the tests made there goes and the folders are moved back.
    /// </summary>
    public class MachineFolders : IDisposable
    {
        private static readonly Version Version = typeof(Beehive.Services.HoneycombLoaderService).Assembly.GetName().Version;

        /// <summary>
        /// This version's adapter folders (the loader's); the add-on list of the first-run window is kept there too.
        /// </summary>
        internal static readonly string AdaptersFolder = Beehive.Services.HoneycombLoaderService.GetAdaptersFolder($"{Version.Major}.{Version.Minor}");
        internal static readonly string PreviousVersionFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Corvale\\Inspect\\0.9");
        private readonly string[] _folders =
        {
            AdaptersFolder, PreviousVersionFolder,
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garrolor", "Inspect")
        };
        private readonly List<string> _made = new List<string>();

        public MachineFolders()
        {
            foreach (var folder in _folders)
            {
                // A folder left at ".test-aside" by an earlier run makes this Move throw.
                if (Directory.Exists(folder)) Directory.Move(folder, folder + ".test-aside");
                var made = folder;
                while (!Directory.Exists(Path.GetDirectoryName(made))) made = Path.GetDirectoryName(made);
                _made.Add(made);
            }
        }

        public void Dispose()
        {
            // Inspect's log ends with its tests (the tests after them log through the logger they registered).
            NLog.LogManager.Shutdown();
            // Deleted before moving back, since Move fails when the target exists.
            _made.Where(Directory.Exists).ToList().ForEach(i_X => Directory.Delete(i_X, true));
            _folders.Where(i_X => Directory.Exists(i_X + ".test-aside")).ToList().ForEach(i_X => Directory.Move(i_X + ".test-aside", i_X));
        }
    }

    [Collection(nameof(HoneycombCoreCollection))]
    public class HoneycombCoreTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder and container, so loads do not add up.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly IUnityContainer _unity = new UnityContainer();

        /// <summary>
        /// Puts the stand-in adapter (and other files) into &lt;folder&gt;\ActiveAdapters, one folder each, as the program
        /// has them, and loads it into the container the way the program does.
        /// </summary>
        internal static IHoneycombContainer LoadStandIn(IUnityContainer i_Unity, string i_Folder, params string[] i_OtherFiles)
        {
            var adapters = Path.Combine(i_Folder, "ActiveAdapters");
            Directory.CreateDirectory(Path.Combine(adapters, "FolderExplorer"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapter.FolderExplorer.dll"), Path.Combine(adapters, "FolderExplorer", "Adapter.FolderExplorer.dll"));
            foreach (var file in i_OtherFiles)
            {
                // These sit directly in ActiveAdapters, beside the adapter folders.
                File.WriteAllText(Path.Combine(adapters, file), "not an assembly");
            }

            try
            {
                Honeycomb.Core.Core.AutoRegister(i_Unity, null, adapters, "Adapter.*.dll", null);
            }
            finally
            {
                // In finally, so a load that throws still takes the broadcast registration off the
                // global channel.
                GlobalEventChannel.ChannelProvider.UnRegisterBeginBroadcast<IApplicationStatePublisher>();
            }
            return i_Unity.Resolve<IHoneycombContainer>();
        }

        private IHoneycombContainer Load(params string[] i_OtherFiles)
        {
            return LoadStandIn(_unity, _folder, i_OtherFiles);
        }

        public void Dispose()
        {
            // Settings outlives the test: the root folder would leak into later tests.
            Settings.Remove("FolderExplorer", "RootFolder");
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void AutoRegister_ListsTheAdaptersOfTheFolder_ByWhatTheyProvide()
        {
            var container = Load();

            // One assembly yields five adapters, one for each kind listed below.
            Assert.Equal(new[] { "FolderExplorer", "FolderExplorerApplication", "FolderExplorerNotifications", "FolderExplorerSecurity", "FolderExplorerView" },
                container.Adapters.Select(i_X => i_X.Identity).OrderBy(i_X => i_X));
            Assert.Equal("FolderExplorer", Assert.Single(container.Services).Identity);
            Assert.Equal("FolderExplorerApplication", Assert.Single(container.Applications).Identity);
            Assert.Equal("FolderExplorerSecurity", Assert.Single(container.Securities).Identity);
            Assert.Equal("FolderExplorerNotifications", Assert.Single(container.NotificationServices).Identity);
            Assert.Equal("FolderExplorerView", Assert.Single(container.Views).Identity);
            Assert.Same(container.Views[0].Views.Single(), Assert.Single(container.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.DetailsView)));
            Assert.Empty(container.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.StartView));
        }

        [Fact]
        public void AutoRegister_ReportsAnAssemblyThatDoesNotLoad_AndLoadsTheOthers()
        {
            // The broken file is reported, and the good assembly is still registered.
            var e = Assert.Throws<AdapterLoadException>(() => Load("Adapter.Broken.dll"));

            Assert.Contains("Adapter.Broken.dll", e.Details);
            Assert.Single(e.Exceptions);
            Assert.Equal(5, _unity.Resolve<IHoneycombContainer>().Adapters.Count);
        }

        [Fact]
        public async Task TheService_ReadsTheFoldersAndFilesOfTheRootFolder()
        {
            var root = Path.Combine(_folder, "Parts");
            Directory.CreateDirectory(Path.Combine(root, "Bracket", "Rev A"));
            File.WriteAllText(Path.Combine(root, "Bracket.PRG"), "routine");
            File.WriteAllText(Path.Combine(root, "Bracket.igs"), "model");
            File.WriteAllText(Path.Combine(root, "Notes.txt"), "notes");
            Settings.Set("FolderExplorer", "RootFolder", root);
            var service = (IServiceCRUDable)Load().Services.Single();

            var nodes = (await service.Read<IProduct>(new List<ISecurityToken>())).Item1;

            // Three "Bracket" entries: the folder and two files, named without extension.
            Assert.Equal(new[] { "Bracket", "Bracket", "Bracket", "Notes" }, nodes.Select(i_X => i_X.Name).OrderBy(i_X => i_X));
            Assert.True(nodes.OfType<IContainer>().Single().HasChildren);
            // A node's UID is its full path.
            Assert.Equal(Path.Combine(root, "Bracket.PRG"), nodes.OfType<IFileMeasurementRoutine>().Single().UID);
            Assert.Single(nodes.OfType<IFileCAD>());
            Assert.Single(nodes.OfType<IFileOther>());
            Assert.All(nodes, i_X => Assert.Same(service, ((IParentService)i_X).ParentService));
        }
    }
}
