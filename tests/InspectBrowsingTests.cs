using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Unity;
using Xunit;
using File = System.IO.File;

namespace Inspect.Tests
{
    /// <summary>
    /// Browsing and the details pane over the stand-in adapter, on a folder tree made for the run. Under Mono only the
    /// details (Detail) run: NavigationService, the details commands (message boxes, file dialogs), thumbnails
    /// (BitmapImage) and the windows' visual states need WPF.
    /// </summary>
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectBrowsingTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new instance for each test, so each test gets its own folder tree, deleted
        /// in Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly IHoneycombContainer _container;

        public InspectBrowsingTests()
        {
            _container = HoneycombCoreTests.LoadStandIn(new UnityContainer(), _folder);
            Settings.Set("FolderExplorer", "RootFolder", Path.Combine(_folder, "Parts"));
        }

        public void Dispose()
        {
            Settings.Remove("FolderExplorer", "RootFolder");
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task Details_ListTheRevisionsOfAFolder_AndTheFilesOfTheFirst()
        {
            var detail = await LoadBracketWithTwoRevisions();

            // Revision "1" holds the routine; "2" is the one CreateNext added.
            Assert.Equal(new[] { "1", "2" }, detail.Revisions.Select(i_X => i_X.Branch.Name));
            // The first revision is selected on load.
            Assert.Same(detail.Revisions[0], detail.SelectedRevision);
            Assert.Equal("Bracket", detail.FileMeasurementRoutines.Single().Current.Name);
            Assert.Empty(detail.FileCads.Concat(detail.FileInspectionPlans).Concat(detail.FileOthers));
        }

        [Fact]
        public async Task Details_PickingARevision_ListItsFiles()
        {
            var detail = await LoadBracketWithTwoRevisions();

            detail.SelectedRevision = detail.Revisions[1];
            Assert.Empty(detail.FileMeasurementRoutines);
            // The routine is added to revision 2 while it is selected.
            await AddRoutine(detail, "Cover");
            // Selecting another revision and then revision 2 again rereads its files, including
            // the routine just added.
            detail.SelectedRevision = detail.Revisions[0];
            detail.SelectedRevision = detail.Revisions[1];

            Assert.Equal("Cover", detail.FileMeasurementRoutines.Single().Current.Name);
        }

        [Fact]
        public async Task Details_DeletingTheSelectedRevision_SelectTheFirst()
        {
            var detail = await LoadBracketWithTwoRevisions();
            detail.SelectedRevision = detail.Revisions[1];

            // As DeleteRevisionCommand does.
            await ((IServiceBranchable)_container.Services.Single()).DeleteAt(_container.SecurityTokens, detail.SelectedRevision);
            detail.Revisions.Remove(detail.SelectedRevision);

            Assert.Same(detail.Revisions.Single(), detail.SelectedRevision);
            await AddRoutine(detail, "Cover");
            // The routine added to the remaining revision lands in the part's own folder.
            Assert.True(File.Exists(Path.Combine(_folder, "Parts", "Bracket", "Cover.PRG")));
        }

        [Fact]
        public void AFileOfItems_IsModified_WhenAnItemWasWrittenAfterTheItemsCreation()
        {
            var folder = Path.Combine(_folder, "Parts", "Bracket");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Bracket.xml"), "plan");
            var written = File.GetLastWriteTime(Path.Combine(folder, "Bracket.xml"));
            // The item was created an hour before its copy here was written; the plan carries the copy's time.
            var item = new Items { Name = "Bracket.xml", FilePath = folder, CreationDate = written.AddHours(-1) };
            var plan = new Items { Name = "Bracket", FilePath = folder, CreationDate = written, FileItems = { item } };

            // The item is older than the plan, so the file counts as modified.
            Assert.True(new Beehive.Views.BackstageViews.BrowserView.Models.File(plan, null).IsFileModified);
            // With equal times, the file does not count as modified.
            item.CreationDate = written;
            Assert.False(new Beehive.Views.BackstageViews.BrowserView.Models.File(plan, null).IsFileModified);
        }

        /// <summary>
        /// A file node made of file items (as an inspection plan of several files), each with its creation date.
        /// </summary>
        private class Items : IFile, IFileItems, ICreationDetails
        {
            public string Name { get; set; }
            /// <summary>
            /// The UID is the full path, e.g. "&lt;folder&gt;/Bracket.xml".
            /// </summary>
            public string UID => Path.Combine(FilePath, Name);
            public IList<string> FileNames => new[] { Name };
            public string FilePath { get; set; }
            public IList<IFile> FileItems { get; } = new List<IFile>();
            public DateTime CreationDate { get; set; }
            public string CreationUser => "user";

            public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
            {
                // These tests never add files to this node.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The details of the part Bracket, with the routine Bracket in its first revision and an empty second.
        /// </summary>
        private async Task<Detail> LoadBracketWithTwoRevisions()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "Parts", "Bracket"));
            File.WriteAllText(Path.Combine(_folder, "Parts", "Bracket", "Bracket.PRG"), "routine");
            var service = (IServiceCRUDable)_container.Services.Single();
            // The single product under Parts is the Bracket folder created above.
            var part = (IBranchable)(await service.Read<IProduct>(_container.SecurityTokens)).Item1.Single();
            await ((IServiceBranchable)service).CreateNext(_container.SecurityTokens, part);
            var detail = new Detail();
            await detail.Load(_container.SecurityTokens, service, part);
            return detail;
        }

        /// <summary>
        /// Adds a routine to the selected revision as AddRoutineCommand does: created there, from a file, named, updated.
        /// </summary>
        private async Task AddRoutine(Detail i_Detail, string i_Name)
        {
            var service = (IServiceCRUDable)_container.Services.Single();
            var routine = (IFileRemote)(await service.Create<IFileMeasurementRoutine>(_container.SecurityTokens, i_Detail.SelectedRevision)).Item1;
            routine.AddFile(Path.Combine(_folder, "Parts", "Bracket", "Bracket.PRG"));
            routine.Name = i_Name;
            // Update stores the routine under its new name, e.g. "Cover.PRG".
            await service.Update(_container.SecurityTokens, routine);
        }
    }
}
