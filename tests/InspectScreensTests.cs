using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Extensions;
using Beehive.Models;
using Beehive.Views.BackstageViews.RoutineSetsWindow;
using Galvonia;
using Galvonia.Base;
using Galvonia.Services.MessageBox;
using Galvonia.Unity;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Unity;
using Xunit;

namespace Inspect.Tests
{
    /// <summary>
    /// The screens' jobs that run without WPF, through their view models over the stand-in adapter, in the program's
    /// container (IoC). Under Mono the others stop where a method names a PresentationFramework/PresentationCore type:
    /// NavigationService's constructor (CollectionViewSource), a message box shown (MessageBoxService.Show*),
    /// InputBox, OpenFileDialog, the lookup window, RecentExecutedItem.UpdateThumbnailFromService (BitmapImage).
    /// </summary>
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectScreensTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so files one test writes are never read by another;
        /// Dispose deletes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Read before the constructor overwrites the setting, so Dispose can restore the value the
        /// rest of the collection sees.
        /// </summary>
        private readonly string _settingsPath = Settings.Get<string>("SettingsPath");
        private readonly IHoneycombContainer _container;
        private readonly IUnityContainer _ioc;

        public InspectScreensTests()
        {
            _container = HoneycombCoreTests.LoadStandIn(new UnityContainer(), _folder);

            UnityCore.Initialize(new CoreSettings { DefaultPath = Path.GetDirectoryName(typeof(InspectScreensTests).Assembly.Location) });
            // The cast expects IoC.Current to be the Unity-backed implementation once
            // UnityCore.Initialize has run; any other type throws InvalidCastException.
            _ioc = ((UnityIoC)IoC.Current).UnityContainer;
            _ioc.RegisterInstance(_container);
            // Playlists and RecentExecutedFiles.xml are then looked for under _folder, in its
            // Playlists subfolder.
            Settings.Set("SettingsPath", _folder);
        }

        public void Dispose()
        {
            // The setting is restored before the folder is deleted, so it never points at a folder
            // that is gone.
            Settings.Set("SettingsPath", _settingsPath);
            Directory.Delete(_folder, true);
        }

        private IAdapterService Service => (IAdapterService)_container.Services.Single();

        /// <summary>
        /// The routine sets window as the container gives it to the routine sets, with a part of three routines.
        /// </summary>
        private RoutineSetsWindowViewModel RoutineSetsWindow(out RoutineSet[] o_Routines)
        {
            var window = new RoutineSetsWindowViewModel(_container, null, new MessageBoxService());
            // Registered in the IoC before Init, so the instance the tests inspect is the one the
            // IoC hands out.
            _ioc.RegisterInstance(window);
            window.Init();
            // The root's name and Uid match the root of the saved playlist in the second test.
            var part = new RoutineSet { Name = "Bracket", Uid = "Bracket", IsRoot = true };
            // Each Uid equals its name, so a saved playlist can refer to A, B and C by Uid.
            o_Routines = new[] { "A", "B", "C" }.Select(i_X => new RoutineSet { Name = i_X, Uid = i_X }).ToArray();
            o_Routines.ToList().ForEach(part.Routines.Add);
            window.RoutineSets.Routines.Add(part);
            return window;
        }

        [Fact]
        public void RoutineSets_CheckedRoutinesRunInTheOrderChecked_AndMove()
        {
            var window = RoutineSetsWindow(out var routines);
            var part = window.RoutineSets.Routines.Single();

            // Checking only C leaves the part partly checked, so its IsChecked is null; it becomes
            // true only once all three are checked.
            routines[2].IsChecked = true;
            Assert.Null(part.IsChecked);
            routines[0].IsChecked = true;
            routines[1].IsChecked = true;
            Assert.True(part.IsChecked);
            // The selection follows the order of checking, not the order in the list: C, then A,
            // then B gives "CAB".
            Assert.Equal("CAB", string.Concat(window.SelectedRoutines.Select(i_X => i_X.Name)));

            // C heads the selection, so it cannot move up.
            Assert.False(routines[2].MoveUpCommand.CanExecute(null));
            // Moving A up swaps it with C, so "CAB" becomes "ACB".
            routines[0].MoveUpCommand.Execute(null);
            Assert.Equal("ACB", string.Concat(window.SelectedRoutines.Select(i_X => i_X.Name)));

            routines[2].IsChecked = false;
            Assert.Equal("AB", string.Concat(window.SelectedRoutines.Select(i_X => i_X.Name)));
            // After C is unchecked, the remaining ExecutionIndex values are renumbered from 0.
            Assert.Equal(new[] { 0, 1 }, window.SelectedRoutines.Select(i_X => i_X.ExecutionIndex));
            // Unchecking the part unchecks every child, which empties the selection.
            part.IsChecked = false;
            Assert.Empty(window.SelectedRoutines);
        }

        [Fact]
        public void RoutineSets_SavedAsThePlaylistsFolderHoldsThem_AreOfferedForTheSameRoutines_AndApplied()
        {
            var window = RoutineSetsWindow(out var routines);
            // The playlist's root and Uids match the window's routines; "Other" holds only D,
            // which the window lacks, so it is not offered.
            var playlist = new RoutineSets(Service) { Name = "Line 1", RepeatCount = 3 };
            playlist.Routines.Add(new RoutineSet { Name = "Bracket", Uid = "Bracket", IsRoot = true });
            // ExecutionIndex 0 for C and 1 for A fixes the order that applying must reproduce:
            // "CA".
            playlist.Routines[0].Routines.Add(new RoutineSet { Name = "C", Uid = "C", IsChecked = true, ExecutionIndex = 0 });
            playlist.Routines[0].Routines.Add(new RoutineSet { Name = "A", Uid = "A", IsChecked = true, ExecutionIndex = 1 });
            var other = new RoutineSets(Service) { Name = "Other" };
            other.Routines.Add(new RoutineSet { Name = "D", Uid = "D" });
            Directory.CreateDirectory(Path.Combine(_folder, "Playlists"));
            File.WriteAllText(Path.Combine(_folder, "Playlists", "Line 1.xml"), playlist.ObjectToXml());
            File.WriteAllText(Path.Combine(_folder, "Playlists", "Other.xml"), other.ObjectToXml());

            window.PopulateSavedPlayLists();

            var saved = Assert.Single(window.SavedPlayLists);
            Assert.Equal("Line 1", saved.Name);
            Assert.Equal(3, saved.RepeatCount);
            // A playlist loaded from disk is bound to the adapter's service as its ParentService.
            Assert.Same(Service, saved.ParentService);
            Assert.Equal(new[] { "C", "A" }, saved.FindAllCheckedRoutines().Select(i_X => i_X.Name));

            // Its Apply button: none of the window's routines is checked, so nothing is asked.
            saved.ApplyRoutineSetCommand.Execute(null);

            // Applying copies both the checked order and the repeat count into the window.
            Assert.Equal("CA", string.Concat(window.SelectedRoutines.Select(i_X => i_X.Name)));
            Assert.Equal(3, window.RoutineSets.RepeatCount);
        }

        [Fact]
        public void RecentExecutedFiles_RemoveARoutine_SavesTheListWithoutIt()
        {
            var recent = new RecentExecutedFiles(_container);
            recent.RecentExecutedItems.Add(new RecentExecutedItem(Service) { Type = RecentExecutedItem.RecentExecutedType.Routine, Name = "A", RoutineId = "a", LastExecutedTime = DateTime.Now.AddHours(-1) });
            recent.RecentExecutedItems.Add(new RecentExecutedItem(Service) { Type = RecentExecutedItem.RecentExecutedType.Routine, Name = "B", RoutineId = "b", LastExecutedTime = DateTime.Now });

            // Remove returns false for an unknown RoutineId; when it removes an item, it also
            // saves the list to RecentExecutedFiles.xml.
            Assert.False(recent.Remove("x"));
            Assert.True(recent.Remove("a"));

            Assert.Equal(new[] { "B" }, recent.RecentExecutedItems.Select(i_X => i_X.Name));
            var saved = File.ReadAllText(Path.Combine(_folder, "Playlists", "RecentExecutedFiles.xml")).XmlToObject<RecentExecutedFiles>();
            var item = Assert.Single(saved.RecentExecutedItems);
            // ServiceId comes from the service the item was built with.
            Assert.Equal(new[] { "b", "FolderExplorer" }, new[] { item.RoutineId, item.ServiceId });
        }

        [Fact]
        public async Task RecentExecutedFiles_ARoutineNamedAsAPlaylist_IsARecentRoutineOfItsOwn()
        {
            var recent = new RecentExecutedFiles(_container);
            // A playlist item has no RoutineId.
            recent.RecentExecutedItems.Add(new RecentExecutedItem(Service) { Type = RecentExecutedItem.RecentExecutedType.PlayList, Name = "Line 1", LastExecutedTime = DateTime.Now.AddHours(-1) });

            // Under Mono its thumbnail (BitmapImage) stops it once the list holds it.
            await Record.ExceptionAsync(() => recent.AddRecentItem(Service, RecentExecutedItem.RecentExecutedType.Routine, "Line 1", "line1"));

            // The new routine item goes first, and the playlist of the same name stays with its
            // null RoutineId, so a matching name of another type is not treated as a duplicate.
            Assert.Equal(new[] { "line1", null }, recent.RecentExecutedItems.Select(i_X => i_X.RoutineId));
        }
    }
}
