/*
 * Builds a checkable tree of measurement routines from one or more browser nodes, lets the user
 * pick and reorder the checked ones, and saves, lists, applies and deletes those choices as XML
 * playlists in a "Playlists" folder under the SettingsPath setting. Init sets up an empty
 * RoutineSets and calls PopulateRoutineSets, which walks the node tree on a background task and
 * adds entries on the UI thread through WindowService.RunOnUi. Once the tree is loaded,
 * PopulateSavedPlayLists reads the XML files and keeps only playlists whose routines match the
 * current tree. Applying a playlist copies its checked state and ExecutionIndex onto entries with
 * the same Uid, and then ResetExecutionOrder rebuilds SelectedRoutines.
 * ExecutionCancellationSource is shared by the loader, CloseWindowCommand and UnLoad, so closing
 * the window stops a load that is still running.
 */
#region

using System.Linq;

#endregion

namespace Beehive.Views.BackstageViews.RoutineSetsWindow
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Security;
    using System.Threading;
    using System.IO;
    using System.Threading.Tasks;
    using Beehive.Models;
    using Beehive.Models.Repos;
    using Beehive.Models.SortableCollectionComponent;
    using Beehive.Views.BackstageViews.BrowserView.Models;
    using Unity;
    using Microsoft.Practices.ObjectBuilder2;
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Security;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes.NodeGroups;
    using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
    using Galvonia.Services;
    using Galvonia.Commands;
    using Galvonia.Base;
    using Galvonia.Services.MessageBox;
    using Galvonia.Services.MessageBox.Types;
    using Galvonia.UniversalSettings;
    using Beehive.Interfaces;
    using Beehive.Interfaces.ViewModel;
    using Beehive.Properties;
    using Beehive.Views.Enums;
    using Beehive.Extensions;
    using Microsoft.VisualBasic.FileIO;
    using WpfWebUpdaterMVVM.Utility;
    using Galvonia.Services.Services;
    using File = System.IO.File;
    using Directory = System.IO.Directory;

    #endregion

public class RoutineSetsWindowViewModel : DynamicStatusViewModelBase
    {
        #region Members

        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;
        /// <summary>
        /// PopulateRoutineSets replaces this on each call; CloseWindowCommand and UnLoad cancel and
        /// dispose it only when cancellation has not yet been requested.
        /// </summary>
        private CancellationTokenSource ExecutionCancellationSource { get; set; }
        public RelayCommand CloseWindowCommand { get; set; }
        public RelayCommand DoneCommand { get; set; }
        public RelayCommand SavePlayListCommand { get; set; }
        public RelayCommand ExecutionOrderCommand { get; set; }
        public RelayCommand CheckAllRoutines { get; set; }
        public RelayCommand ClearAllRoutines { get; set; }
        
        /// <summary>
        /// PopulateRoutineSets sets this to true when the browser collection's Current is an
        /// IProduct; it picks the traversal branch in GetMeasurementRoutines and the check rule in
        /// AreRoutineSetsChecked.
        /// </summary>
        public bool IsSpf { get; set; }

        /// <summary>
        /// ExecutionOrderCommand toggles this, and Load turns it off.
        /// </summary>
        public bool IsExecutionOrderOn
        {
            get => Get<bool>();
            set => Set(value);
        }

        public TreeNode SelectedItem
        {
            get => Get<TreeNode>();
            set => Set(value);
        }
        
        public RoutineSets RoutineSets
        {
            get => Get<RoutineSets>();
            set => Set(value);
        }

        public ObservableCollection<RoutineSets> SavedPlayLists
        {
            get => Get<ObservableCollection<RoutineSets>>();
            set => Set(value);
        }

        /// <summary>
        /// A flat list of the checked routines from FindAllCheckedRoutines; the move methods change
        /// ExecutionIndex on neighbouring entries and then call RefreshSort.
        /// </summary>
        public SortableObservableCollection<RoutineSet> SelectedRoutines
        {
            get => Get<SortableObservableCollection<RoutineSet>>();
            set => Set(value);
        }
        #endregion

        #region Public

        /// <summary>
        /// With a null node, the RoutineSets service is null (the null-conditional call yields null
        /// before the cast), SelectedItem keeps its old value and nothing is loaded; the
        /// constructors use this form.
        /// </summary>
        public void Init(TreeNode i_Node = null)
        {
            RoutineSets = new RoutineSets((IAdapterService)i_Node?.GetParentService()) {Routines = new ObservableCollection<RoutineSet>()};
            SavedPlayLists = new ObservableCollection<RoutineSets>();

            if (i_Node != null)
            {
                SelectedItem = i_Node;
                PopulateRoutineSets();
            }
        }

        /// <summary>
        /// IsBusy is set before the null check, so an empty or null list returns with IsBusy still
        /// true.
        /// </summary>
        public void Init(ObservableCollection<TreeNode> i_Nodes)
        {
            IsBusy = true;
            var firstNode = i_Nodes?.FirstOrDefault();
            if (firstNode == null)
                return;

            SavedPlayLists = new ObservableCollection<RoutineSets>();
            IServiceCRUDable activeService = null;
            // RoutineSets is created once from the first node's parent service, and every node
            // then appends into the same Routines collection; if that service is null, the check
            // stays true and RoutineSets is rebuilt for each node.
            foreach (TreeNode node in i_Nodes)
            {
                if (activeService == null)
                {
                    activeService = firstNode.GetParentService();
                    RoutineSets = new RoutineSets((IAdapterService)activeService) { Routines = new ObservableCollection<RoutineSet>() };
                }
                SelectedItem = node;
                // PopulateRoutineSets is async void and is not awaited, so the loop starts one
                // load per node, and each load replaces ExecutionCancellationSource.
                PopulateRoutineSets();
            }
            IsBusy = false;
        }

        /// <summary>
        /// While this is true, ResetExecutionOrder returns at once, so copying a saved playlist
        /// onto the tree does not renumber entries halfway through.
        /// </summary>
        public bool IsApplyingRoutineSet { get; set; }
        /// <summary>
        /// Set to true after a save or an apply and to false by ResetExecutionOrder; DoneCommand
        /// asks for a playlist name only while it is false.
        /// </summary>
        public bool IsRoutineSetApplied { get; set; }
        #endregion
        #region ViewModel
        /// <summary>
        /// Creates no commands and stores no services, so only Init runs here.
        /// </summary>
        public RoutineSetsWindowViewModel()
        {
            Init();
        }

        public RoutineSetsWindowViewModel(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
        {
            ExecutionCancellationSource = null;
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;

            // In single selection, Done saves the playlist first and keeps the window open if
            // SavePlayList returns false (name prompt cancelled or overwrite declined);
            // multi-selection closes without saving.
            DoneCommand = new RelayCommand(() =>
            {
                if (!_navigationService.IsMultiSelection)
                    if (!SavePlayList(!IsRoutineSetApplied))
                        return;

                var window = WindowService.GetOwnerWindow();
                window.DialogResult = true;
                WindowService.CloseWindow(typeof(RoutineSetsWindow));
            }, AreRoutineSetsChecked);

            CloseWindowCommand = new RelayCommand(() =>
            {
                // This cancels a running GetMeasurementRoutines before the lists it fills are
                // cleared.
                if (ExecutionCancellationSource != null && !ExecutionCancellationSource.IsCancellationRequested)
                {
                    ExecutionCancellationSource.Cancel();
                    ExecutionCancellationSource.Dispose();
                }

                SavedPlayLists.Clear();
                RoutineSets.Routines.Clear();
                var window = WindowService.GetOwnerWindow();
                window.DialogResult = false;
                WindowService.CloseWindow(typeof(RoutineSetsWindow));
            });

            // The lambda discards SavePlayList's result and always prompts for a name.
            SavePlayListCommand = new RelayCommand(() => SavePlayList(), AreRoutineSetsChecked);
            ExecutionOrderCommand = new RelayCommand(OnExecutionOrder, AreRoutineSetsChecked);
            CheckAllRoutines = new RelayCommand(() => CheckAllRoutine(true));
            ClearAllRoutines = new RelayCommand(() => CheckAllRoutine(false));

            Init();
        }

        /// <summary>
        /// Maintains ExecutionIndex as routines are checked and unchecked. Root entries are
        /// ignored. Checking a routine gives it the current count of SelectedRoutines before the
        /// rebuild, so it goes last: with three already selected, the new one gets 3. Unchecking
        /// rebuilds the list and renumbers it from zero to close the gap. A null argument only
        /// rebuilds the list.
        /// </summary>
        public void ResetExecutionOrder(RoutineSet i_RoutineSet = null)
        {
            if (IsApplyingRoutineSet)
                return;

            if (i_RoutineSet != null)
            {
                if (i_RoutineSet.IsRoot)
                    return;

                if (i_RoutineSet.IsChecked ?? false)
                {
                    i_RoutineSet.ExecutionIndex = SelectedRoutines?.Count ?? 0;
                    SelectedRoutines = RoutineSets?.FindAllCheckedRoutines();
                }
                else
                {
                    SelectedRoutines = RoutineSets?.FindAllCheckedRoutines();
                    UpdateExecutionOrder();
                }
            }
            else
            {
                SelectedRoutines = RoutineSets?.FindAllCheckedRoutines();
            }

            IsRoutineSetApplied = false;
        }

        /// <summary>
        /// The list is rebuilt only when the order view turns on; turning it off leaves
        /// SelectedRoutines as it is.
        /// </summary>
        private void OnExecutionOrder()
        {
            IsExecutionOrderOn = !IsExecutionOrderOn;
            if (IsExecutionOrderOn)
            {
                ResetExecutionOrder();
            }
        }

        /// <summary>
        /// Assigns consecutive indices in the current order of SelectedRoutines, matching tree
        /// entries by Uid; for example, indices 0, 2, 3 left after an uncheck become 0, 1, 2. An
        /// entry with no Uid match in the tree uses up no index.
        /// </summary>
        private void UpdateExecutionOrder()
        {
            int orderIndex = 0;
            SelectedRoutines?.ForEach(i_Routine =>
            {
                if (RoutineSets.FindRoutines(i_X => i_X.Uid == i_Routine.Uid)?.FirstOrDefault() is RoutineSet routineSet)
                {
                    routineSet.ExecutionIndex = orderIndex++;
                }
            });
        }

        public void UpdateButtons()
        {
            DoneCommand.RaiseCanExecuteChanged();
            SavePlayListCommand.RaiseCanExecuteChanged();
            ExecutionOrderCommand.RaiseCanExecuteChanged();
        }

        private string GetPlayListPath()
        {
            return Path.Combine(Settings.Get<string>("SettingsPath"), "Playlists");
        }
        /// <summary>
        /// Returns false only when the user cancels the name prompt or declines to overwrite;
        /// DoneCommand uses that to keep the window open.
        /// </summary>
        private bool SavePlayList(bool i_AskInput = true)
        {
            string directory = GetPlayListPath();
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (i_AskInput)
            {
                var inputBox = new InputBox();
                if (!inputBox.ShowDialog(Resources.RoutineSetsWindowViewModel_TypePlaylistName_InputBox, RoutineSets.Name))
                    return false;

                RoutineSets.Name = inputBox.Response;
            }

            // With no argument, this copies AutoSubmitReport, PromptBeforeStart, ReMeasure and
            // RepeatCount from a saved playlist with the same name, if one exists, before
            // serializing.
            ApplyRoutineSetsOptions();
            string xml = RoutineSets.ObjectToXml();
            // Empty XML counts as success, but nothing is written and IsRoutineSetApplied is not
            // changed.
            if (xml.IsNullOrEmpty())
                return true;

            // The file name is the playlist name plus ".xml", so saving under an existing name
            // targets the same file.
            string fileName = Path.Combine(directory, RoutineSets.Name + ".xml");
            // Overwrite confirmation happens only when prompting; a save from Done without a
            // prompt replaces an existing file silently.
            if (i_AskInput && File.Exists(fileName) && _messageBoxService.ShowYesNo(string.Format(
                    Resources.RoutineSetsWindowViewModel_SaveAlreadyExists_Message, RoutineSets.Name)) ==
                DialogResults.No)
            {
                return false;
            }

            var textWriter = new StreamWriter(fileName);
            textWriter.Write(xml);
            textWriter.Close();
            // Reloading the list lets the new playlist show up at once, after it passes
            // validation.
            PopulateSavedPlayLists();
            IsRoutineSetApplied = true;
            return true;
        }

        /// <summary>
        /// Copies Name, Uid, IsRoot, IsChecked and IsExpanded recursively, but goes into children
        /// only for root entries that have them; ExecutionIndex is not copied. i_RoutinesTo must
        /// not be null.
        /// </summary>
        public void CopyRoutineSets(ObservableCollection<RoutineSet> i_RoutinesFrom, ObservableCollection<RoutineSet> i_RoutinesTo)
        {
            if (i_RoutinesFrom == null)
                return;

            foreach (RoutineSet routine in i_RoutinesFrom)
            {
                i_RoutinesTo.Add(new RoutineSet()
                {
                    Name = routine.Name,
                    Uid = routine.Uid,
                    IsRoot = routine.IsRoot,
                    IsChecked = routine.IsChecked,
                    IsExpanded = routine.IsExpanded,
                    Routines = new ObservableCollection<RoutineSet>()
                });
                RoutineSet last = i_RoutinesTo.Last();
                if (last.IsRoot && routine.Routines.Count > 0)
                {
                    CopyRoutineSets(routine.Routines, last.Routines);
                }
            }
        }

        /// <summary>
        /// Cancellation is checked only on entry, so a request stops the walk at the next recursive
        /// call, not in the middle of a level.
        /// </summary>
        private async Task GetMeasurementRoutines(TreeNode i_BrowserCollection, ObservableCollection<RoutineSet> i_Routines, CancellationToken i_Cancellation)
        {
            if (i_Cancellation.IsCancellationRequested)
                return;

            // Product branch: each node whose file contents include measurement routines becomes
            // one root entry with one child per routine. Recursion passes the top-level
            // RoutineSets.Routines, so nested nodes are added as further top-level roots rather
            // than nested ones.
            if (IsSpf)
            {
                // Read returns a tuple; Item1 holds the child nodes, which are read with the
                // container's security tokens.
                IList<INode> nodes= (await i_BrowserCollection.GetParentService().Read<IFile>(_container
                    .SecurityTokens, i_BrowserCollection.Current)).Item1;
                List<IFileMeasurementRoutine> measurementRoutines = nodes?
                            .OfType<IFileMeasurementRoutine>().ToList();
                if(measurementRoutines?.Count > 0)
                {
                    // Tree nodes and the observable collections are changed only inside RunOnUi,
                    // because this method runs under Task.Run.
                    await WindowService.RunOnUi(async () =>
                    {
                        if (i_BrowserCollection.IsTreeNodesUnInitialized) 
                            await _navigationService.InitializeNode(i_BrowserCollection);

                        i_Routines.Add(new RoutineSet()
                        {
                            Name = i_BrowserCollection.Name,
                            Uid = i_BrowserCollection.Current?.UID,
                            IsRoot = true,
                            IsChecked = false,
                            IsExpanded = true,
                            Routines = new ObservableCollection<RoutineSet>()
                        });
                        RoutineSet last = i_Routines.Last();
                        foreach (IFileMeasurementRoutine routine in measurementRoutines)
                        {
                            last.Routines.Add(new RoutineSet()
                            {
                                Name = routine.Name,
                                Uid = routine.UID,
                                IsChecked = false
                            });
                        }

                        return true;
                    });
                }

                foreach (var childNode in i_BrowserCollection.Children)
                {
                    await GetMeasurementRoutines(childNode, RoutineSets.Routines, i_Cancellation);
                }
            }
            else
            {
                // A leaf node that is itself a measurement routine is added as a root entry unless
                // RoutineSetContainsRoutine already finds its Uid somewhere in i_Routines.
                if (i_BrowserCollection.Current is IFileMeasurementRoutine measurementRoutine && !i_BrowserCollection.HasChildren)
                {
                     WindowService.RunOnUi(() =>
                    {
                        var routineSet = new RoutineSet()
                        {
                            Name = measurementRoutine.Name,
                            Uid = i_BrowserCollection.Current.UID,
                            IsChecked = false,
                            IsRoot = true,
                            IsExpanded = true,
                            Routines = new ObservableCollection<RoutineSet>()
                        };
                        var routineSetContainsRoutine = RoutineSetContainsRoutine(i_Routines, routineSet);
                        if (routineSetContainsRoutine != null)
                            return false;
                        i_Routines.Add(routineSet);
                        return true;
                    });
                    return;
                }

                foreach (TreeNode treeNode in i_BrowserCollection.Children)
                {
                    await WindowService.RunOnUi(async () =>
                    {
                        if (treeNode.IsTreeNodesUnInitialized)
                            await _navigationService.InitializeNode(treeNode);

                        // A child with loaded children becomes a root entry and is walked into its
                        // own Routines; a child marked HasChildren but with an empty Children list
                        // is skipped.
                        if (treeNode.HasChildren && treeNode.Children.Any())
                        {
                            i_Routines.Add(new RoutineSet()
                            {
                                Name = treeNode.Name,
                                Uid = treeNode.Current?.UID,
                                IsChecked = false,
                                IsRoot = true,
                                IsExpanded = true,
                                Routines = new ObservableCollection<RoutineSet>()
                            });
                            var last = i_Routines.Last();
                            await GetMeasurementRoutines(treeNode, last.Routines, i_Cancellation);
                        }

                        else if (treeNode.HasChildren && !treeNode.Children.Any())
                        {
                            return false;
                        }
                        else
                        {
                            // Any other child is added as a non-root entry at this level.
                            i_Routines.Add(new RoutineSet()
                            {
                                Name = treeNode.Name,
                                Uid = treeNode.Current?.UID,
                                IsChecked = false,
                                IsRoot = false,
                                Routines = new ObservableCollection<RoutineSet>()
                            });

                            // This call passes the top-level collection; for a measurement-routine
                            // leaf it takes the branch above, which adds it there only if no entry
                            // with its Uid is found by the recursive Uid search.
                            await GetMeasurementRoutines(treeNode, RoutineSets.Routines, i_Cancellation);
                        }
                        return true;
                    });
                }
            }
        }

        /// <summary>
        /// Sets IsChecked only on the top-level entries of RoutineSets.Routines.
        /// </summary>
        private void CheckAllRoutine(bool i_Checked)
        {
            RoutineSets.Routines.ForEach(i_Routine => i_Routine.IsChecked = i_Checked);
        }

        /// <summary>
        /// Finds the matching browser collection: a node with no parent is matched by Equals in
        /// TreeCollection, and any other node by the first ActiveCollection item with the same
        /// Name. It then walks that collection on a background task and marks the top-level entries
        /// as checked.
        /// </summary>
        public async void PopulateRoutineSets()
        {
            if (SelectedItem == null)
                return;

            var name = SelectedItem.Name;
            TreeNode browserCollection;
            if (SelectedItem.Parent == null) 
                browserCollection = _navigationService.TreeCollection.FirstOrDefault(i_Item => i_Item.Equals(SelectedItem));
            else
            {
                browserCollection =
                    _navigationService.ActiveCollection.FirstOrDefault(i_Item => i_Item.Name.Equals(name));
            }

            if (browserCollection == null)
                return;

            IsSpf = browserCollection.Current is IProduct;
            RoutineSets.Name = browserCollection.Name;
            var routines = RoutineSets.Routines;
            RoutineSets.IsLoading = true;
            IsBusy = true;
            ExecutionCancellationSource = new CancellationTokenSource();
            var cancel = ExecutionCancellationSource.Token;
            if (browserCollection.IsTreeNodesUnInitialized)
                await _navigationService.InitializeNode(browserCollection);
            try
            {
                // If the token is already cancelled, Task.Run throws OperationCanceledException
                // before the walk starts; the catch below handles it.
                await Task.Run(() => GetMeasurementRoutines(browserCollection, routines, cancel),cancel);
            }
            catch (OperationCanceledException)
            {
                // The window was closed (UnLoad cancels the collection).
            }
            // Saved playlists are loaded only after a full walk, because ValidateRoutineSets
            // compares them with this tree.
            if(!ExecutionCancellationSource.IsCancellationRequested)
                PopulateSavedPlayLists();
            
            CheckAllRoutine(true);
            IsBusy = false;
            RoutineSets.IsLoading = false;
        }

        /// <summary>
        /// Clears the playlists, re-evaluates the command states and turns off the execution-order
        /// view.
        /// </summary>
        public override void Load()
        {
            SavedPlayLists.Clear();
            UpdateButtons();
            IsExecutionOrderOn = false;
        }

        /// <summary>
        /// The property pattern matches only a source that is not null and not yet cancelled.
        /// </summary>
        public override void UnLoad()
        {
            IsBusy = false;
            SelectedItem = null;
            if (ExecutionCancellationSource is {IsCancellationRequested: false})
            {
                ExecutionCancellationSource.Cancel();
                ExecutionCancellationSource.Dispose();
            }
        }

        /// <summary>
        /// Ignores a null or unnamed playlist. Confirmation is asked only when something is already
        /// checked, because applying overwrites those check states. Afterwards SelectedRoutines is
        /// rebuilt from the new checks, and the playlist is marked as applied so Done will not ask
        /// for a name.
        /// </summary>
        public void OnApplyRoutineSet(RoutineSets i_RoutineSet)
        {
            if (i_RoutineSet is null)
                return;

            if (i_RoutineSet.Name.IsNullOrEmpty())
                return;

            if (AreRoutineSetsChecked() && _messageBoxService.ShowYesNo(string.Format(
                    Resources.RoutineSetsWindowViewModel_DoYouWantApply_RoutineSet_MessageBox, i_RoutineSet.Name)) ==
                DialogResults.No)
            {
                return;
            }

            IsApplyingRoutineSet = true;
            ApplyRoutineSetsOptions(i_RoutineSet);
            ApplyRoutineSets(i_RoutineSet.Routines, RoutineSets.Routines);
            IsApplyingRoutineSet = false;
            ResetExecutionOrder();
            IsRoutineSetApplied = true;
        }

        /// <summary>
        /// A given playlist wins. Otherwise the lookup uses string.Equals on the current name,
        /// which is case-sensitive; with no match, the current options are left as they are.
        /// </summary>
        private void ApplyRoutineSetsOptions(RoutineSets i_RoutineSet = null)
        {
            i_RoutineSet ??= SavedPlayLists.FirstOrDefault(i_PlayList => i_PlayList.Name.Equals(RoutineSets.Name));
            if (i_RoutineSet is null)
                return;
            RoutineSets.AutoSubmitReport = i_RoutineSet.AutoSubmitReport;
            RoutineSets.PromptBeforeStart = i_RoutineSet.PromptBeforeStart;
            RoutineSets.ReMeasure = i_RoutineSet.ReMeasure;
            RoutineSets.RepeatCount = i_RoutineSet.RepeatCount;
            RoutineSets.Name = i_RoutineSet.Name;
        }

        /// <summary>
        /// Missing folder or file does nothing. The file goes to the recycle bin, with dialogs
        /// shown only for errors; any exception is swallowed and the playlist list is then not
        /// reloaded.
        /// </summary>
        public void OnDeleteRoutineSet(string i_RoutineSetName)
        {
            string directory = GetPlayListPath();
            if (!Directory.Exists(directory))
                return;

            string fileName = Path.Combine(directory, i_RoutineSetName + ".xml");
            if (File.Exists(fileName))
            {
                if (_messageBoxService.ShowYesNo(
                        string.Format(Resources.RoutineSetsWindowViewModel_DoYouWantDelete_RoutineSet_MessageBox,
                            i_RoutineSetName)) == DialogResults.No)
                {
                    return;
                }

                try
                {
                    FileSystem.DeleteFile(fileName, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    PopulateSavedPlayLists();
                }
                catch (Exception){}
            }
        }

        /// <summary>
        /// Depth-first search by Uid: an entry's children are searched before the entry's own Uid
        /// is compared, and the first match or null is returned.
        /// </summary>
        private RoutineSet RoutineSetContainsRoutine(ObservableCollection<RoutineSet> i_Routines,
            RoutineSet i_Routine)
        {
            if (i_Routines is null)
                return null;

            RoutineSet containsRoutine = null;

            foreach (RoutineSet routineSet in i_Routines)
            {
                if (routineSet.HasChildren)
                {
                    containsRoutine = RoutineSetContainsRoutine(routineSet.Routines, i_Routine);
                    if(containsRoutine != null)
                        break;
                }

                if (routineSet.Uid.Equals(i_Routine.Uid))
                {
                    containsRoutine = routineSet;
                    break;
                }
            }

            return containsRoutine;
        }

        /// <summary>
        /// Decides whether a saved tree fits the current one. At the first entry without children,
        /// every entry of that same level must be found by Uid in the target, and that result is
        /// returned at once. Entries with children are validated recursively, and the loop stops at
        /// the first one that passes. After the loop, the answer is whether the last such entry is
        /// itself found in the target. Example: saved [A{r1, r2}] against a tree holding A, r1 and
        /// r2 gives r1 and r2 found, so true, and then A found, so true.
        /// </summary>
        private bool ValidateRoutineSets(ObservableCollection<RoutineSet> i_Routines,
            ObservableCollection<RoutineSet> i_RoutinesToValidate)
        {
            if (i_Routines is null)
                return false;

            bool isRoutineSetContains;
            RoutineSet firstRoutine = null;
            foreach (RoutineSet routineSet in i_Routines)
            {
                if (routineSet.HasChildren)
                {
                    isRoutineSetContains = ValidateRoutineSets(routineSet.Routines, i_RoutinesToValidate);
                    firstRoutine = routineSet;
                    if (isRoutineSetContains)
                        break;
                }
                else
                {
                    foreach (RoutineSet routineSetToValidate in i_Routines)
                    {
                        isRoutineSetContains = RoutineSetContainsRoutine(i_RoutinesToValidate, routineSetToValidate) !=
                                              null;
                        if (!isRoutineSetContains)
                            return false;
                    }

                    return true;
                }
            }

            if (firstRoutine is not null) 
                isRoutineSetContains = RoutineSetContainsRoutine(i_RoutinesToValidate, firstRoutine) != null;
            else
                return false;

            return isRoutineSetContains;
        }

        /// <summary>
        /// Children are applied before their parent. Matches are found anywhere in the target by
        /// Uid, and only non-root matches take IsChecked and ExecutionIndex; saved entries with no
        /// match are ignored.
        /// </summary>
        private void ApplyRoutineSets(ObservableCollection<RoutineSet> i_Routines,
            ObservableCollection<RoutineSet> i_RoutinesToValidate)
        {
            if (i_Routines is null)
                return;

            foreach (RoutineSet routineSet in i_Routines)
            {
                if (routineSet.HasChildren)
                {
                    ApplyRoutineSets(routineSet.Routines, i_RoutinesToValidate);
                }

                RoutineSet routineToChange = RoutineSetContainsRoutine(i_RoutinesToValidate, routineSet);
                if (routineToChange != null && !routineToChange.IsRoot)
                {
                    routineToChange.IsChecked = routineSet.IsChecked;
                    routineToChange.ExecutionIndex = routineSet.ExecutionIndex;
                }
            }
        }

        /// <summary>
        /// A missing folder leaves the current list as it is, without clearing it.
        /// </summary>
        public void PopulateSavedPlayLists()
        {
            string directory = GetPlayListPath();
            if (!Directory.Exists(directory))
                return;

            SavedPlayLists.Clear();

            foreach (string filename in Directory.GetFiles(directory, "*.xml"))
            {
                try
                {
                    var textReader = new StreamReader(filename);
                    string xml = textReader.ReadToEnd();
                    textReader.Close();
                    // A file is skipped when it deserializes to null, fails InitService against
                    // the container's services, fails validation or throws.
                    RoutineSets playList = xml.XmlToObject<RoutineSets>();
                    if (playList is null)
                        continue;
                    if (!playList.InitService(_container.Services))
                        continue;

                    if (!ValidateRoutineSets(playList.Routines, RoutineSets?.Routines))
                        continue;

                    SavedPlayLists.Add(playList);
                }
                catch (Exception){}
            }
        }

        /// <summary>
        /// For a product, true only when some top-level entry has a checked non-root descendant;
        /// otherwise true when any routine in the tree is checked.
        /// </summary>
        private bool AreRoutineSetsChecked()
        {
            if (RoutineSets?.Routines == null)
                return false;

            if (IsSpf)
                return RoutineSets?.Routines.Select(routineSet => routineSet.FindRoutineSets(i_X => i_X.IsRoot == false && i_X.IsChecked == true))
                    .Any(i_CheckedRouitnes => i_CheckedRouitnes != null && i_CheckedRouitnes.Count > 0) ?? false;

            return RoutineSets?.FindRoutines(i_X => i_X.IsChecked == true).Any() ?? false;
        }

        /// <summary>
        /// True when the routine is in SelectedRoutines and is not last; with three entries,
        /// positions 0 and 1 give true and position 2 gives false.
        /// </summary>
        public bool CanMoveRoutineOrderDown(string i_RoutineUid)
        {
            RoutineSet routineSet = SelectedRoutines.FirstOrDefault(i_RoutineSet => i_RoutineSet.Uid == i_RoutineUid);
            if (routineSet == null)
                return false;

            if (SelectedRoutines == null)
                return false;

            if (SelectedRoutines.Count <= 1)
                return false;

            int index = SelectedRoutines.IndexOf(routineSet);
            if (index < 0)
                return false;

            return index < SelectedRoutines?.Count - 1;
        }

        /// <summary>
        /// Swaps the order with the next entry by moving each index one step; for example, indices
        /// 1 and 2 become 2 and 1, and RefreshSort reorders the list. The swap is exact only when
        /// the two neighbours hold consecutive ExecutionIndex values.
        /// </summary>
        public void MoveRoutineOrderDown(string i_RoutineUid)
        {
            RoutineSet routineSet = SelectedRoutines?.FirstOrDefault(i_RoutineSet => i_RoutineSet.Uid == i_RoutineUid);
            if (routineSet == null)
                return;

            int index = SelectedRoutines.IndexOf(routineSet);
            if (index >= SelectedRoutines.Count - 1)
                return;

            RoutineSet nextRoutineSet = SelectedRoutines[index + 1];
            if (nextRoutineSet != null)
            {
                nextRoutineSet.ExecutionIndex = nextRoutineSet.ExecutionIndex - 1;
                routineSet.ExecutionIndex = routineSet.ExecutionIndex + 1;
                SelectedRoutines.RefreshSort();
            }
        }

        /// <summary>
        /// True when the routine is in SelectedRoutines and is not first.
        /// </summary>
        public bool CanMoveRoutineOrderUp(string i_RoutineUid)
        {
            RoutineSet routineSet = SelectedRoutines.FirstOrDefault(i_RoutineSet => i_RoutineSet.Uid == i_RoutineUid);
            if (routineSet == null)
                return false;

            if (SelectedRoutines == null)
                return false;

            if (SelectedRoutines.Count <= 1)
                return false;

            int index = SelectedRoutines.IndexOf(routineSet);
            if (index < 0)
                return false;

            return index > 0;
        }

        /// <summary>
        /// The mirror of MoveRoutineOrderDown: with indices 4 and 5, the previous entry becomes 5
        /// and this one becomes 4.
        /// </summary>
        public void MoveRoutineOrderUp(string i_RoutineUid)
        {
            RoutineSet routineSet = SelectedRoutines?.FirstOrDefault(i_RoutineSet => i_RoutineSet.Uid == i_RoutineUid);
            if (routineSet == null)
                return;

            int index = SelectedRoutines.IndexOf(routineSet);
            if (index < 1)
                return;

            RoutineSet prevRoutineSet = SelectedRoutines[index - 1];
            if (prevRoutineSet != null)
            {
                prevRoutineSet.ExecutionIndex = prevRoutineSet.ExecutionIndex + 1;
                routineSet.ExecutionIndex = routineSet.ExecutionIndex - 1;
                SelectedRoutines.RefreshSort();
            }
        }

        #endregion
    }
}
