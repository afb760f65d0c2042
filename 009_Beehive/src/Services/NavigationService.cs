/*
 * Keeps the navigation state of a browser over service-backed node trees. TreeCollection holds one
 * root TreeNode per service. The navigated node's children are mirrored into ActiveCollection and
 * copied into SortedCollection, whose view groups by Name and puts nodes that have children first.
 * Navigate loads children through InitializeNode, which reads them from the node's parent service
 * and starts thumbnail loads; ReinitializeService and ReinitializeNode reload already loaded nodes
 * after a change. Selections assigned through SelectedItemsList fill SelectedItems and
 * SelectedItem and raise SelectedItemsChanged, which the constructor wires to UpdateDetails so
 * SelectedDetails is rebuilt on the Dispatcher.
 */
namespace Beehive.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using Beehive.Interfaces;
    using Beehive.Properties;
    using Beehive.Views.BackstageViews.BrowserView.Models;
    using Galvonia.Base;
    using Galvonia.Threading.Mediator;
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
    using Honeycomb.Sdk.v1_0.Adapter.Messages;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;
    using Honeycomb.Sdk.v1_2.Adapter.Service;
    using Microsoft.Practices.ObjectBuilder2;
    using NLog;
    using NuGet;

    public class NavigationService : SimpleModelBase, INavigationService
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IHoneycombContainer _container;
        private readonly INavigationManager _navigationManager;
        private readonly IMediator _mediator;
        /// <summary>
        /// Guards the Set and the SelectedDetailsChanged raise in the SelectedDetails setter, which
        /// can be reached from several threads.
        /// </summary>
        private readonly object _selectedDetailsLock = new object();
        /// <summary>
        /// Counts nested busy requests: each IsBusy = true pushes and each IsBusy = false pops, so
        /// IsBusy stays true until every caller that set it has cleared it. Callers must pair each
        /// true with exactly one false, because popping an empty Stack throws
        /// InvalidOperationException.
        /// </summary>
        private readonly Stack<bool> _isBusyStack;

        public NavigationService(IHoneycombContainer i_Container, INavigationManager i_NavigationManager, IMediator i_Mediator)
        {
            _isBusyStack = new Stack<bool>();
            TreeCollection = new ObservableCollection<TreeNode>();
            ActiveCollection = new ObservableCollection<TreeNode>();
            SortedCollection = new ObservableCollection<TreeNode>();
            SelectedItems = new ObservableCollection<TreeNode>();

            _container = i_Container;
            _navigationManager = i_NavigationManager;
            _mediator = i_Mediator;

            // -1 means no limit, because LimitedActiveCollection only truncates when the limit is
            // 1 or more.
            CollectionLimit = -1;
            // Every SelectedItemsList assignment with a non-null list raises SelectedItemsChanged,
            // so the details pane is rebuilt after each such selection.
            SelectedItemsChanged += delegate
            {
                UpdateDetails();
            };

            // The default views wrap the same collection instances, so they follow the
            // collections' change notifications; SortedCollection itself is refilled from
            // ActiveCollection by UpdateSortedCollection.
            SortedCollectionView = CollectionViewSource.GetDefaultView(SortedCollection);
            UnsortedCollectionView = CollectionViewSource.GetDefaultView(ActiveCollection);

            // Groups by Name, then sorts HasChildren descending so nodes with children (true) come
            // before leaves (false), each ordered by Name ascending.
            SortedCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("Name"));
            SortedCollectionView.SortDescriptions.Add(new SortDescription
            {
                Direction = ListSortDirection.Descending, 
                PropertyName = "HasChildren"
            });
            SortedCollectionView.SortDescriptions.Add(new SortDescription
            {
                Direction = ListSortDirection.Ascending,
                PropertyName = "Name"
            });

            // Only a bool payload is honoured: true maps to ExecutionStarted and false to
            // ExecutionCompleted, and any other payload is ignored.
            i_Mediator.Register<MessageService>(MessageService.Executing, delegate(object i_O)
            {
                if (i_O is bool)
                {
                    var isExecuting = (bool)i_O;
                    ExecutionState = isExecuting ? ExecutionStates.ExecutionStarted : ExecutionStates.ExecutionCompleted;
                }
            });
        }

        public ICollectionView SortedCollectionView { get; }
        public ICollectionView UnsortedCollectionView { get; }

        public string Identity { get; set; }

        /// <summary>
        /// Service that owns the current selection. It is reassigned by the SelectedItem and
        /// SelectedItemsList setters and is null when the selection is empty.
        /// </summary>
        public IServiceCRUDable ParentService { get; private set; }

        public bool ServiceUnavailable
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool NoInternetConnection
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public TreeNode NavigatedNode
        {
            get { return Get<TreeNode>(); }
            private set { Set(value); }
        }

        /// <summary>
        /// Holds the selection parked while an execution runs, so it can be restored when the
        /// execution completes.
        /// </summary>
        private ObservableCollection<TreeNode> TemporarySelected { get; set; }

        public ExecutionStates ExecutionState
        {
            get { return Get<ExecutionStates>(); }
            set
            {
                if (Set(value))
                {
                    // On start, only a single SelectedItem is parked; a multi-selection has a null
                    // SelectedItem, so nothing is parked for it. The details and the stored list
                    // are cleared. On completion, the parked node is pushed back through
                    // SelectedItemsList, which reselects it and raises SelectedItemsChanged. When
                    // nothing was parked, the details are rebuilt instead.
                    if (value == ExecutionStates.ExecutionStarted)
                    {
                        TemporarySelected = new ObservableCollection<TreeNode>();
                        if (SelectedItem != null)
                        {
                            TemporarySelected.Add(SelectedItem);
                            SelectedDetails = null;
                            SelectedItemsList = null;
                        }
                    }
                    if (value == ExecutionStates.ExecutionCompleted)
                    {
                        // TemporarySelected is null until the first start, hence the
                        // null-conditional; a null or empty park falls through to UpdateDetails.
                        if (TemporarySelected?.Any() == true)
                        {
                            SelectedItemsList = TemporarySelected;
                        }
                        else
                        {
                            UpdateDetails();
                        }
                    }
                }
            }
        }

        public ObservableCollection<TreeNode> TreeCollection
        {
            get { return Get<ObservableCollection<TreeNode>>(); }
            private set { Set(value); }
        }

        public ObservableCollection<TreeNode> SortedCollection
        {
            get { return Get<ObservableCollection<TreeNode>>(); }
            private set { Set(value); }
        }

        public ObservableCollection<TreeNode> ActiveCollection
        {
            get { return Get<ObservableCollection<TreeNode>>(); }
            private set { Set(value); }
        }

        /// <summary>
        /// Builds a fresh copy on every read, so binders must re-read it after ActiveCollection
        /// changes. Example: with limit 3 and 10 active nodes it holds the first 3; with limit 0 or
        /// -1 it holds all 10.
        /// </summary>
        public ObservableCollection<TreeNode> LimitedActiveCollection =>
            new ObservableCollection<TreeNode>(CollectionLimit >= 1 ? ActiveCollection.Take(CollectionLimit) : ActiveCollection);

        public int CollectionLimit
        {
            get { return Get<int>(); }
            set
            {
                Set(value);
                // LimitedActiveCollection is computed, so its change notification has to be raised
                // by hand here.
                RaisePropertyChanged(nameof(LimitedActiveCollection));
            }
        }

        public bool IsBusy
        {
            get { return _isBusyStack.Count != 0; }
            set
            {
                if (value)
                {
                    _isBusyStack.Push(true);
                }
                else
                {
                    _isBusyStack.Pop();
                }

                // Marshals the notification onto the Dispatcher's thread whichever thread set
                // IsBusy.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(() => RaisePropertyChanged(nameof(IsBusy)));
                }
                else
                {
                    RaisePropertyChanged(nameof(IsBusy));
                }
            }
        }

        public TreeNode MouseOverItem
        {
            get { return Get<TreeNode>(); }
            set
            {
                // The old node is read before Set so the event can carry both the old and the new
                // node.
                var oldNode = MouseOverItem;
                if (Set(value))
                {
                    MouseOverItemChanged?.Invoke(this, oldNode, value);
                }
            }
        }

        public TreeNode SelectedItem
        {
            get { return Get<TreeNode>(); }
            set
            {
                var oldNode = SelectedItem;
                if (Set(value))
                {
                    SelectedItemChanged?.Invoke(this, oldNode, value);
                }
                // ParentService is updated even when Set leaves the value unchanged.
                ParentService = value?.GetParentService();
            }
        }

        public IList SelectedItemsList
        {
            get { return Get<IList>(); }
            set
            {
                // The old selection is copied because SelectedItems is cleared and refilled in
                // place below. It stays null when no list was stored before.
                ObservableCollection<TreeNode> oldNodes = null;
                if (SelectedItemsList != null)
                {
                    oldNodes = new ObservableCollection<TreeNode>(SelectedItems); 
                };

                Set(value);
                // A null list only clears the stored list. SelectedItems, SelectedItem and the
                // event are left untouched, which is how ExecutionState parks the selection.
                if (value == null)
                {
                    return;
                }

                SelectedItems.Clear();
                // Entries that are not TreeNode are skipped.
                foreach (var node in value)
                {
                    if (node is TreeNode treeNode)
                    {
                        SelectedItems.Add(treeNode);
                    }
                }
                IsMultiSelection = SelectedItems.Count > 1;
                // With two or more nodes, SelectedItem is cleared so the details show the
                // multi-selection count. With exactly one, SelectedItem becomes that node. With
                // none, SelectedItem keeps its previous value.
                if (SelectedItems?.Count > 1)
                {
                    SelectedItem = null;
                }
                else if (SelectedItems.Any())
                {
                    SelectedItem = SelectedItems.LastOrDefault();
                }

                _navigationManager.SelectNavigationService(this);  //select service always to be sure if multi and same tab, we only fire a collection change.
                SelectedItemsChanged?.Invoke(this, oldNodes, SelectedItems);
                // Uses the first node's service; with an empty list this is null.
                ParentService = SelectedItems?.FirstOrDefault()?.GetParentService();
            }
        }

        public ObservableCollection<TreeNode> SelectedItems
        {
            get { return Get<ObservableCollection<TreeNode>>(); }
            set { Set(value); }
        }

        public bool IsMultiSelection
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public Detail SelectedDetails
        {
            get { return Get<Detail>(); }
            set
            {
                var oldSelected = SelectedDetails;
                lock (_selectedDetailsLock)
                {
                    if (Set(value))
                    {
                        SelectedDetailsChanged?.Invoke(this, oldSelected, value);
                    }
                }
            }
        }

        public bool AreItemsSelected
        {
            // && binds tighter than ||, so this is true for a multi-selection that has items or
            // for any non-null SelectedItem.
            get { return IsMultiSelection && SelectedItems.Any() || SelectedItem != null; }
        }

        public event EventHandler ActiveCollectionChanged;
        public event ItemChangedHandler<Detail> SelectedDetailsChanged;
        public event ItemChangedHandler<TreeNode> SelectedItemChanged;
        public event MouseOverItemChangedHandler<TreeNode> MouseOverItemChanged;
        public event ItemsChangeHandler<ObservableCollection<TreeNode>> SelectedItemsChanged;

        public delegate void ItemChangedHandler<T>(object i_Sender, T i_OldTreeNode, T i_NewTreeNode);

        public delegate void MouseOverItemChangedHandler<T>(object i_Sender, T i_OldTreeNode, T i_NewTreeNode);

        public delegate void ItemsChangeHandler<T>(object i_Sender, T i_OldTreeNodes, T i_NewTreeNodes);

        /// <summary>
        /// Resets every collection and loads a single service as the only root. Returns false only
        /// for a null service; otherwise it returns true after navigating into the new root.
        /// </summary>
        public async Task<bool> Initialize(IServiceCRUDable i_ActiveServiceUpdated)
        {
            if (i_ActiveServiceUpdated == null)
            {
                return false;
            }

            // Clear and the first ActiveCollection add go through the Dispatcher because these
            // collections back bound views.
            Dispatcher.Invoke(Clear);
            var serviceNode = new TreeNode(_container, new RootNode(i_ActiveServiceUpdated));
            TreeCollection.Add(serviceNode);
            Dispatcher.Invoke(() =>
            {
                ActiveCollection.Add(serviceNode);
            });

            // Starts a thumbnail load for each root and logs failures. Parallel.ForEach returns
            // once each async lambda reaches its first await, so the loads can continue after this
            // line.
            Parallel.ForEach(TreeCollection, async i_RootNode =>
            {
                var parentService = i_RootNode.GetParentService();
                var node = i_RootNode.Current;
                var thumbnailService = parentService as IServiceThumbnailLoad;
                if (thumbnailService != null)
                {
                    try
                    {
                        await Task.Run(() =>
                            thumbnailService.ThumbnailLoad(_container.SecurityTokens, node as IHasThumbnail));
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }
                }
            });

            _navigationManager.SelectNavigationService(this);
            // ActiveCollectionChanged is raised with the navigated node before the reload and with
            // null after it, bracketing ReinitializeService.
            ActiveCollectionChanged?.Invoke(NavigatedNode, EventArgs.Empty);
            await ReinitializeService(i_ActiveServiceUpdated);
            ActiveCollectionChanged?.Invoke(null, EventArgs.Empty);
            // Navigating into the root loads its children through InitializeNode and fills
            // ActiveCollection. The sorted copy is then refreshed again.
            await Navigate(serviceNode);
            RaisePropertyChanged(nameof(LimitedActiveCollection));
            UpdateSortedCollection();
            return true;
        }

        /// <summary>
        /// Builds one root per registered service that implements IServiceCRUDable. Unlike the
        /// async overload, it touches the collections without going through the Dispatcher, and it
        /// neither navigates nor selects this service.
        /// </summary>
        public void Initialize()
        {
            Clear();
            // Initialize Services
            var services = _container.Services.OfType<IServiceCRUDable>().Cast<IAdapter>().ToList();
            var activeCollection = new ObservableCollection<TreeNode>();
            foreach (var service in services)
            {
                // The list holds IAdapter references, so each one is cast back to IServiceCRUDable
                // to build its root node.
                var serviceCrudable = service as IServiceCRUDable;
                if (serviceCrudable != null)
                {
                    var serviceNode = new TreeNode(this._container, new RootNode(serviceCrudable));
                    TreeCollection.Add(serviceNode);
                    activeCollection.Add(serviceNode);
                }
            }
            ActiveCollection.AddRange(activeCollection);

            Parallel.ForEach(TreeCollection, async rootNode =>
            {
                var parentService = rootNode.GetParentService();
                var node = rootNode.Current;
                var thumbnailService = parentService as IServiceThumbnailLoad;
                if (thumbnailService != null)
                {
                    try
                    {
                        await Task.Run(() =>
                            thumbnailService.ThumbnailLoad(_container.SecurityTokens, node as IHasThumbnail));
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }
                }
            });

            // Reinitialize Services (their nodes are new, none loaded: it ends at once)
            ActiveCollectionChanged?.Invoke(NavigatedNode, EventArgs.Empty);
            foreach (var service in services)
            {
                // The returned tasks are discarded, so the loop does not wait for reloads and
                // their exceptions are not observed here.
                _ = ReinitializeService(service);
            }
            ActiveCollectionChanged?.Invoke(null, EventArgs.Empty);
            UpdateSortedCollection();
        }

        /// <summary>
        /// Reloads every loaded root whose parent service is this exact adapter instance. If the
        /// navigated node belongs to that service, it then navigates back into it and restores the
        /// selection captured before the reload. Unloaded roots are skipped because Navigate loads
        /// them on first visit.
        /// </summary>
        private async Task ReinitializeService(IAdapter i_ParentService)
        {
            if (i_ParentService == null)
            {
                return;
            }
            // The selection and the navigated node are captured first because Navigate clears
            // SelectedItem and ActiveCollection.
            var selectedItems = SelectedItems.ToList();
            var navigatedNode = NavigatedNode;
            var foundServices = new List<TreeNode>();
            TreeCollection.Where(i_Service => i_Service.GetParentService() == i_ParentService).ForEach(i_TreeNode =>
            {
                foundServices.Add(i_TreeNode);
            });
            await Task.WhenAll(foundServices.Select(async i_TreeNode =>
            {
                if (!i_TreeNode.IsLoaded)
                {
                    return;
                }

                // IsLoaded is cleared first because InitializeNode only reads children for a node
                // that is not loaded.
                i_TreeNode.IsLoaded = false;
                await InitializeNode(i_TreeNode);
                RaisePropertyChanged(nameof(TreeNode.Children));

                if (navigatedNode?.GetParentService() == i_ParentService)
                {
                    await Navigate(navigatedNode);
                    // Restores the snapshot into SelectedItems directly, bypassing
                    // SelectedItemsList, so SelectedItemsChanged is not raised; setting
                    // SelectedItem to the last node can raise SelectedItemChanged.
                    SelectedItems.Clear();
                    SelectedItems.AddRange(selectedItems);
                    SelectedItem = SelectedItems.LastOrDefault();
                    RaisePropertyChanged(nameof(SelectedItems));
                }
            }));
        }

        /// <summary>
        /// Refreshes the view after one node changed, and the case decides the path. If it is the
        /// navigated node, it is reloaded in place under the busy flag. If it is not among the
        /// active nodes, its whole service is reloaded. Otherwise a subscription node is swapped
        /// for a fresh TreeNode, and a loaded active node is re-read.
        /// </summary>
        public async Task ReinitializeNode(INode i_Node)
        {
            if (i_Node == null)
                return;
            var selectedItems = SelectedItems.ToList();
            // At most one active node may carry the UID, since SingleOrDefault throws on
            // duplicates; nodes without a Current or a UID never match.
            var item = ActiveCollection.SingleOrDefault(i_TreeNode =>
                i_TreeNode.Current != null && i_TreeNode.Current.UID != null && i_TreeNode.Current.UID.Equals(i_Node.UID));
            var navigatedNode = NavigatedNode;
            if (i_Node.UID == navigatedNode?.Current.UID)
            {
                try
                {
                    // IsBusy is paired in try/finally so the busy stack is popped even when
                    // Navigate throws.
                    IsBusy = true;
                    navigatedNode.IsLoaded = false;
                    await Navigate(navigatedNode);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else if (item == null)
            {
                await UninitializeServiceForNode(i_Node);
            }
            else
            {
                var parentService = i_Node as IParentService;
                if (parentService != null)
                {
                    // If the active node's parent reports a different service than the one the
                    // changed node now names, the roots of the named service are reloaded instead
                    // of updating in place.
                    if (item.Parent?.GetParentService() != parentService.ParentService)
                    {
                        await UninitializeServiceForNode(i_Node);
                        item.UpdateTileIndicatorItems();
                        return;
                    }
                }
                // Looks for the sibling with the same UID. For a subscription node held in a
                // TreeNode other than item, that stale child is removed and a new child is built
                // from i_Node.
                var node = item.Parent?.Children.SingleOrDefault(i_Child => i_Child.Current.UID == i_Node.UID);
                if (node != null && (i_Node as ISubscriptionServiceNode) != null && !node.Equals(item))
                {
                    item.Parent.Children.Remove(node);
                    var newNode = item.Parent.AddChild(i_Node);
                    // With a multi-selection, the parent's children are matched against the
                    // snapshot by UID. Example: with A and B selected and B replaced,
                    // nodesToSelect holds A and the new B. A single selection simply moves to the
                    // new node.
                    if (selectedItems.Count > 1)
                    {
                        SelectedItemsList.Clear();
                        var nodesToSelect = new ObservableCollection<TreeNode>();
                        foreach (var child in item.Parent.Children)
                        {
                            foreach (var selectedItem in selectedItems)
                            {
                                if (child.Current.UID.Equals(selectedItem.Current.UID))
                                    nodesToSelect.Add(child);
                            }
                        }
                        SelectedItemsList = nodesToSelect;
                    }
                    else
                    {
                        SelectedItem = newNode;
                    }
                    // TreeNodes is kept in step with Children, so the tree shows the new instance
                    // too.
                    var treeNodeToReplace =
                        item.Parent.TreeNodes.SingleOrDefault(i_TreeNode => i_TreeNode.Current.UID == i_Node.UID);
                    if (treeNodeToReplace != null)
                    {
                        item.Parent.TreeNodes.Remove(treeNodeToReplace);
                        item.Parent.TreeNodes.Add(newNode);
                    }

                    // Only thumbnail-capable nodes are refreshed, and the search for the new node
                    // starts from the roots.
                    if (newNode.Current as IHasThumbnail != null)
                        await this.UpdateTreeNodeThumbnailOnCollection(this.TreeCollection, newNode);

                    RaisePropertyChanged(nameof(TreeNode.Children));
                    RaisePropertyChanged(nameof(TreeNode.TreeNodes));
                    RaisePropertyChanged(nameof(TreeNode.Parent));
                }
                item.UpdateTileIndicatorItems();
                // A loaded item is marked unloaded and re-read on a worker task so its children
                // reflect the change.
                if (item.IsLoaded)
                {
                    await Task.Run(async () => {
                        item.IsLoaded = false;
                        await InitializeNode(item);
                        RaisePropertyChanged(nameof(TreeNode.Children));

                        if (navigatedNode?.Current.UID == i_Node.UID)
                        {
                            await Navigate(navigatedNode);
                        }
                    });
                }
            }
        }
        
        /// <summary>
        /// Reloads every root whose service Identity equals the Identity of the node's parent
        /// service. A node that is not IParentService causes nothing. Unlike ReinitializeService,
        /// it reloads roots whether or not they were loaded and matches services by Identity
        /// instead of by reference.
        /// </summary>
        private async Task UninitializeServiceForNode(INode i_Node)
        {
            if (i_Node == null)
            {
                return;
            }

            var parentService = i_Node as IParentService;
            if (parentService != null)
            {
                var foundServices = new List<TreeNode>();
                TreeCollection.Where(i_X => i_X.GetParentService().Identity == parentService.ParentService.Identity).ForEach(i_TreeNode =>
                {
                    foundServices.Add(i_TreeNode);
                });

                await Task.WhenAll(foundServices.Select(async i_TreeNode =>
                {
                    i_TreeNode.IsLoaded = false;
                    await InitializeNode(i_TreeNode);
                }));
            }
        }

        /// <summary>
        /// Loads a node's children from its parent service. It returns false for null, a node
        /// already loading, an unavailable service, an empty result or an exception, and true for a
        /// node loaded now. An already loaded node, or one without a parent service, returns the
        /// inverse of ServiceUnavailable, a flag shared by all nodes.
        /// </summary>
        public async Task<bool> InitializeNode(TreeNode i_TreeNode)
        {
            if (i_TreeNode == null)
            {
                return false;
            }

            // A load already in progress is not joined; the second caller gets false at once.
            if (i_TreeNode.IsLoading)
            {
                return false;
            }

            i_TreeNode.IsBusy = true;
            try
            {
                lock (i_TreeNode)
                {
                    // Only an unloaded node is marked as loading; a loaded node skips the read and
                    // falls through to the final return.
                    if (!i_TreeNode.IsLoaded)
                    {
                        i_TreeNode.IsLoading = true;
                    }
                }

                if (i_TreeNode.IsLoading)
                {
                    var parentService = i_TreeNode.GetParentService();
                    if (parentService != null)
                    {
                        // A root TreeNode passes null to Read instead of its RootNode wrapper.
                        var node = i_TreeNode.Current is IRootNode ? null : i_TreeNode.Current;
                        var children = await Task.Run(async () => await parentService.Read<IProduct>(_container.SecurityTokens, node));

                        // NoInternetConnection is reset on every read and set only for services
                        // that report connectivity.
                        NoInternetConnection = false;
                        var service = parentService as IAdapterRequiresInternet;
                        if (service != null)
                        {
                            NoInternetConnection = !service.IsConnected;
                        }
                        
                        // A null product list marks the service unavailable. An empty list leaves
                        // the node unloaded but the service available.
                        ServiceUnavailable = children.Item1 == null;
                        if (ServiceUnavailable)
                        {
                            return false;
                        }

                        if (children.Item1 == null || !children.Item1.Any())
                        {
                            return false;
                        }

                        // IsLoaded is set before the children are filled on the Dispatcher.
                        i_TreeNode.IsLoaded = true;
                        Dispatcher.Invoke(async () => {
                            i_TreeNode.Children.Clear();
                            // Both lists are cleared first, and TreeNodes is refilled from the
                            // Children just added, so the two hold the same nodes.
                            i_TreeNode.TreeNodes.Clear();
                            i_TreeNode.AddChildren(children.Item1);
                            i_TreeNode.TreeNodes.AddRange(i_TreeNode.Children);
                            // Thumbnails load from a separate STA thread. Each child is flagged
                            // busy while its thumbnail loads and is refreshed afterwards, and each
                            // child's failure is logged on its own.
                            await StartStaTask(() =>
                            {
                                i_TreeNode.Children.AsParallel().ForEach(async i_X =>
                                {
                                    try
                                    {
                                        i_X.IsBusy = true;
                                        var thumbnailService = parentService as IServiceThumbnailLoad;
                                        if (thumbnailService == null) return;

                                        await thumbnailService.ThumbnailLoad(_container.SecurityTokens,
                                            i_X.Current as IHasThumbnail);
                                        i_X.Refresh();
                                    }
                                    catch (Exception e)
                                    {
                                        _logger.Error(e);
                                    }
                                    finally
                                    {
                                        i_X.IsBusy = false;
                                    }
                                });
                            });
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }
            finally
            {
                // The flags are cleared whatever the outcome, so a failed read leaves the node
                // unloaded and ready to be retried.
                i_TreeNode.IsBusy = false;
                i_TreeNode.IsLoading = false;
                i_TreeNode.RefreshTreeNodes();
                i_TreeNode.IsBusy = false;
            }
            return !ServiceUnavailable;
        }

        /// <summary>
        /// Runs the action on a new background STA thread and exposes its completion as a task. The
        /// task completes with null when the action returns and faults with the action's exception
        /// if it throws. As a background thread, it does not keep the process alive.
        /// </summary>
        public static Task StartStaTask(Action i_Func)
        {
            var tcs = new TaskCompletionSource<object>();
            var thread = new Thread(() =>
            {
                try
                {
                    i_Func();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            thread.IsBackground = true;

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        /// <summary>
        /// Empties the node and the active list, then reloads the node under the busy flag; the
        /// sorted copy is rebuilt in finally even if the load throws. ActiveCollection is not
        /// refilled directly: when the node is the navigated one, ChildrenOnCollectionChanged
        /// repopulates it as InitializeNode adds children.
        /// </summary>
        public async Task RefreshNode(TreeNode i_TreeNode)
        {
            if (i_TreeNode == null)
                return;
            IsBusy = true;
            try
            {
                i_TreeNode.TreeNodes.Clear();
                i_TreeNode.Children.Clear();
                i_TreeNode.IsLoaded = false;
                ActiveCollection.Clear();

                await InitializeNode(i_TreeNode);
                // An empty property name tells listeners that every property may have changed.
                RaisePropertyChanged("");
                RaisePropertyChanged(nameof(ActiveCollection));
            }
            finally
            {
                IsBusy = false;
                UpdateSortedCollection();
            }
        }

        /// <summary>
        /// Makes the target the navigated node and shows its children in ActiveCollection, loading
        /// them first if needed. If the load fails, the parent becomes the navigated node with
        /// IsNodeSelected cleared, and its existing children are shown. A failing root stays
        /// navigated with an empty ActiveCollection.
        /// </summary>
        public async Task Navigate(TreeNode i_TargetNode)
        {
            if (i_TargetNode == null)
                return;

            Dispatcher.Invoke(() =>
            {
                // SelectedItem is cleared first so the details fall back to the navigated folder's
                // summary.
                SelectedItem = null;

                NavigatedNode = i_TargetNode;
                NavigatedNode.IsNodeSelected = true;
                // Unsubscribing before subscribing keeps exactly one handler attached when the
                // same node is navigated again.
                NavigatedNode.Children.CollectionChanged -= ChildrenOnCollectionChanged;
                NavigatedNode.Children.CollectionChanged += ChildrenOnCollectionChanged;

                ActiveCollection.Clear();
            });

            // On a fresh load nothing is added here directly; the handler attached above copies
            // children into ActiveCollection as InitializeNode fills Children.
            if (!i_TargetNode.IsLoaded)
            {
                if (!await InitializeNode(i_TargetNode))
                {
                    if (i_TargetNode.Parent == null)
                        return;
                    Dispatcher.Invoke(() =>
                    {
                        NavigatedNode = i_TargetNode.Parent;
                        NavigatedNode.IsNodeSelected = false;
                        ActiveCollection.AddRange(NavigatedNode.Children);
                        UpdateDetails();
                    });
                    return; 
                }
            }
            else
                Dispatcher.Invoke(() => ActiveCollection.AddRange(NavigatedNode.Children));
            
            if (i_TargetNode.Parent != null)
                i_TargetNode.Parent.IsNodeExpanded = true;

            UpdateSortedCollection();
            ActiveCollectionChanged?.Invoke(NavigatedNode, EventArgs.Empty);
            UpdateDetails();
        }

        /// <summary>
        /// Searches the tree for the node with the same UID and refreshes its thumbnail. For each
        /// index it first recurses into that item's children when it has any, then scans the whole
        /// level for the UID. The break at the first thumbnail-capable match ends only the current
        /// level's loop.
        /// </summary>
        private async Task UpdateTreeNodeThumbnailOnCollection(ObservableCollection<TreeNode> i_Collection,
            TreeNode i_TreeNode)
        {
            for (var i = 0; i < i_Collection.Count; i++)
            {
                if (i_Collection[i].HasChildren)
                    await UpdateTreeNodeThumbnailOnCollection(i_Collection[i].Children, i_TreeNode);
                var result = i_Collection.FirstOrDefault(i_Active =>
                    i_Active.Current.UID.Equals(i_TreeNode.Current.UID));


                if (result?.Current is IHasThumbnail)
                {
                    await result.RefreshThumbnail();
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors changes of the navigated node's Children into ActiveCollection. Events from
        /// other collections are ignored, because Navigate leaves the handler attached to nodes
        /// navigated earlier.
        /// </summary>
        private void ChildrenOnCollectionChanged(object i_Sender, NotifyCollectionChangedEventArgs i_NotifyCollectionChangedEventArgs)
        {
            if (NavigatedNode?.Children != i_Sender)
            {
                return;
            }
            switch (i_NotifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    ObservableCollection<TreeNode> newItems = new ObservableCollection<TreeNode>();
                    foreach (TreeNode treeNode in i_NotifyCollectionChangedEventArgs.NewItems)
                    {
                        // An added node replaces any active node with the same UID, so re-reading
                        // children never duplicates entries.
                        foreach(var existingNode in ActiveCollection.Where(i_X => i_X.Current?.UID == treeNode.Current.UID).ToList())
                        {
                            ActiveCollection.Remove(existingNode);
                        }
                        newItems.Add(treeNode);
                    }
                    ActiveCollection.AddRange(newItems);
                    // Add and Remove both jump to the shared tail, so the sorted copy is rebuilt
                    // after every change.
                    goto case NotifyCollectionChangedAction.Replace;
                case NotifyCollectionChangedAction.Remove:
                    foreach (TreeNode treeNode in i_NotifyCollectionChangedEventArgs.OldItems)
                    {
                        ActiveCollection.Remove(treeNode);
                        // Removed children are also dropped from TreeCollection, which only
                        // changes it when the node is also held there as a root.
                        TreeCollection.Remove(treeNode);
                    }
                    goto case NotifyCollectionChangedAction.Replace;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    UpdateSortedCollection();
                    break;
                default:
                    // Every NotifyCollectionChangedAction value is handled above, so only a value
                    // outside the enum reaches this branch.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Rebuilds the plain copy from ActiveCollection on the Dispatcher; grouping and ordering
        /// come from SortedCollectionView, not from this copy.
        /// </summary>
        private void UpdateSortedCollection()
        {
            Dispatcher.Invoke(() =>
            {
                SortedCollection.Clear();
                SortedCollection.AddRange(ActiveCollection);
            });
        }

        /// <summary>
        /// Picks one details message by priority: the multi-selection count, a service root's name,
        /// the selected item's details, the navigated folder's child count, or an empty Detail.
        /// SelectedDetails is reset first, so listeners see a change even when the same case
        /// repeats. A busy selected item, or one without a service, leaves SelectedDetails null.
        /// </summary>
        private void UpdateDetails()
        {
            SelectedDetails = null;
            Dispatcher.Invoke(() =>
            {
                if (IsMultiSelection)
                {
                    SetDetailsForMultiSelection(SelectedItems);
                }
                else if (SelectedItem != null)
                {
                    if (SelectedItem.Current is IRootNode)
                    {
                        SetDetailsForService(SelectedItem);
                    }
                    else
                    {
                        SetDetailsForSelectedItem(SelectedItem);
                    }
                }
                else if(SelectedItem == null && NavigatedNode != null)
                {
                    SetDetailsForNothingSelected(NavigatedNode);
                }
                else
                {
                    SetDetailsBlank();
                }
            });
        }

        private void SetDetailsForService(TreeNode i_SelectedItem)
        {
            SelectedDetails = new Detail
            {
                Message = i_SelectedItem.Name
            };
        }

        private void SetDetailsForMultiSelection(IReadOnlyCollection<TreeNode> i_SelectedItems)
        {
            // The resource text is formatted with the selection size; for example, three selected
            // nodes give 3.
            SelectedDetails = new Detail
            {
                Message = string.Format(Resources.BrowserView_UpdateMultiSelectionDetails_Text, i_SelectedItems.Count)
            };
        }

        private void SetDetailsForSelectedItem(TreeNode i_SelectedItem)
        {
            // Busy nodes are skipped, so their details appear only when UpdateDetails runs again.
            if (i_SelectedItem == null || i_SelectedItem.IsBusy)
                return;
            if (i_SelectedItem.GetParentService() == null)
                return;
            // The new Detail is assigned before Load, so listeners receive the instance that Load
            // then fills.
            SelectedDetails = new Detail();
            SelectedDetails.Load(_container.SecurityTokens, i_SelectedItem.GetParentService(), i_SelectedItem.Current);
        }

        private void SetDetailsForNothingSelected(TreeNode i_ParentFolder)
        {
            // Uses the singular text for exactly one child and the plural text otherwise, zero
            // included; both are formatted with the count.
            var countText = string.Format(i_ParentFolder.Children.Count == 1
                ? Resources.BrowserView_UpdateNoSelectionDetail_Text
                : Resources.BrowserView_UpdateNoSelectionDetails_Text, i_ParentFolder.Children.Count);

            SelectedDetails = new Detail
            {
                Message = countText
            };
        }
        
        private void SetDetailsBlank()
        {
            SelectedDetails = new Detail();
        }

        /// <summary>
        /// Empties all three collections, then the selection. NavigatedNode is reset only by
        /// ClearSelected, which returns early when nothing is selected.
        /// </summary>
        public void Clear()
        {
            TreeCollection.Clear();
            ActiveCollection.Clear();
            SortedCollection.Clear();
            ClearSelected();
        }

        public void ClearSelected()
        {
            // With no selection nothing is cleared, NavigatedNode included.
            if (!AreItemsSelected)
            {
                return;
            }

            SelectedItemsList?.Clear();
            SelectedItem = null;
            SelectedItems.Clear();
            NavigatedNode = null;
            UpdateDetails();
        }


        /// <summary>
        /// The two states carried by the mediator's Executing message, as true and false.
        /// </summary>
        public enum ExecutionStates
        {
            ExecutionStarted,
            ExecutionCompleted
        }
    }
}
