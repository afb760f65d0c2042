/*
 * Backs the home browser view: SwapTabView binds an IServiceCRUDable, restores its per-service
 * view style from Settings, lists its contexts and initializes a dedicated "Home" navigation
 * service on the dispatcher. The navigation service's selection and mouse-over events feed two
 * refresh methods. These take the embedded tile items from every container adapter implementing
 * IEmbeddedTileItems, ask each item whether it applies to the affected nodes, and fill the bound
 * action and menu collections. Items found for the selection take precedence: mouse-over
 * collections are filled only while the selection produced no items. A mediator Close message
 * reloads either the whole tree or one node, and the navigate command hands nodes with children
 * over to the "Browser" navigation service.
 */
using Beehive.Core;
using Beehive.Enums;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Commands;
using Galvonia.Services.MessageBox;
using Galvonia.Threading.Mediator;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Messages;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_2.Adapter.Schedule;
using Honeycomb.Sdk.v1_2.Adapter.Service;
using Microsoft.Practices.ObjectBuilder2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ViewStyle = Beehive.Enums.ViewStyle;
using MediatorMessages = Beehive.Core.MediatorMessages;
using System.Threading.Tasks;

namespace Beehive.Views.BackstageViews.BrowserView
{
  public class HomeElementContentBrowserViewModel : ViewModelBase
  {
        #region Properties

        #region Public 

            /// <summary>
            /// Supplies the adapters scanned for tile items and the security tokens used when
            /// checking whether a node belongs to the active service.
            /// </summary>
            private readonly IHoneycombContainer _container;
            private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

            /// <summary>
            /// Owns the choice of active navigation service; it is also used to clear selections
            /// when a selection empties and before navigating.
            /// </summary>
            private readonly INavigationManager _navigationManager;
            private readonly IMediator _mediator;

            public FilterViewModelService FilterViewModelService { get; set; }

            /// <summary>
            /// Rebuilt on every SwapTabView and filled only when the active service implements
            /// IServiceCRUDableContextSwitcher; otherwise it stays empty.
            /// </summary>
            public ObservableCollection<string> ContextSwitcher
            {
                get => Get<ObservableCollection<string>>(nameof(ContextSwitcher));
                set => Set(value, nameof(ContextSwitcher));
            }

            public IServiceCRUDable ActiveServiceCRUDable { get; set; }


            public string SelectedContext
            {
                get => Get<string>(nameof(SelectedContext));
                set => Set(value, nameof(SelectedContext));
            }

            /// <summary>
            /// A stored value of -1 means no context has been chosen: the getter then reports 0 and
            /// mirrors the first context name into SelectedContext. The setter acts only when Set
            /// reports a change and the service can switch contexts. For example, with Contexts
            /// ["A","B"], setting 1 calls SelectedContext(1), sets SelectedContext to "B" and
            /// starts re-initializing the tree for the new context.
            /// </summary>
            public int SelectedContextIndex
            {
                get
                {
                    if (Get<int>(nameof(SelectedContextIndex)) == -1)
                    {
                        if (ActiveServiceCRUDable is IServiceCRUDableContextSwitcher contextSwitcher)
                        {
                            SelectedContext = contextSwitcher.Contexts[0];
                        }
                        return 0;
                    }
                    else
                    {
                        return Get<int>(nameof(SelectedContextIndex));
                    }
                }
                set
                {
                    var changed = Set(value, nameof(SelectedContextIndex));

                    if (changed && ActiveServiceCRUDable is IServiceCRUDableContextSwitcher contextSwitcher)
                    {
                        contextSwitcher.SelectedContext(value);//index
                        SelectedContext = contextSwitcher.Contexts[value];

                        NavigationService.Initialize(ActiveServiceCRUDable);
                    }
                }
            }

            /// <summary>
            /// The value is persisted under "ViewStyle_" plus the active service's identity, the
            /// same key SwapTabView reads, so ActiveServiceCRUDable must be set before the style
            /// changes.
            /// </summary>
            public ViewStyle CurrentViewStyle
            {
                get => Get<ViewStyle>("CurrentViewStyle");
                set
                {
                    var set = Set(value, "CurrentViewStyle");
                    if (set)
                    {
                        Settings.Set<string>("ViewStyle_" + ActiveServiceCRUDable.Identity, value.Style.ToString());

                        Settings.Save();
                    }
                }
            }

            public List<ViewStyle> AvailableViewStyles { get; set; }
            /// <summary>
            /// The "Home" instance created in the constructor; the selection and mouse-over
            /// handlers are attached to the instance held at construction time.
            /// </summary>
            public INavigationService NavigationService
            {
                get => Get<INavigationService>(nameof(NavigationService));
                set => Set(value, nameof(NavigationService));
            }

            public RelayCommand<TreeNode> NavigateItemCommand { get; set; }


            /// <summary>
            /// Hold the items that matched the current selection. They are replaced, not cleared,
            /// on each selection refresh, and whether they are empty decides if mouse-over items
            /// may be shown.
            /// </summary>
            private ObservableCollection<IEmbeddedTileItem> SelectedTileMenuItems { get; set; }
            private ObservableCollection<IEmbeddedTileItem> SelectedTileActionItems { get; set; }
            /// <summary>
            /// Bound lists shown while hovering; filled only when the selection produced no items
            /// of the same kind.
            /// </summary>
            public ObservableCollection<IEmbeddedTileItem> MouseOverTileMenuItems { get; set; }
            public ObservableCollection<IEmbeddedTileItem> MouseOverTileActionItems { get; set; }


            /// <summary>
            /// Bound lists holding the items that matched the current selection.
            /// </summary>
            public ObservableCollection<IEmbeddedTileItem> EmbeddedTileActionItems { get; set; }
            public ObservableCollection<IEmbeddedTileItem> EmbeddedTileMenuItems { get; set; }

            #endregion
            #endregion

        #region Constructor

            public HomeElementContentBrowserViewModel(
                IHoneycombContainer i_Container,
                IActiveTabViewModel i_ActiveTabViewModel,
                FilterViewModelService i_FilterViewModelService,
                NavigationManager i_NavigationManager,
                IMediator i_Mediator
               )
            {
                _container = i_Container;

                _navigationManager = i_NavigationManager;
                _mediator = i_Mediator;

                FilterViewModelService = i_FilterViewModelService;


                // The manager receives the new service and returns the instance to use, which is
                // then tagged with the "Home" identity.
                NavigationService = _navigationManager.SelectNavigationService(new NavigationService(i_Container,
                    i_NavigationManager, i_Mediator));

                NavigationService.Identity = "Home";


                NavigateItemCommand = new RelayCommand<TreeNode>(OnNavigateItem, OnCanNavigateItem);

                SelectedTileActionItems = new ObservableCollection<IEmbeddedTileItem>();

                SelectedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();

                MouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                EmbeddedTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
                EmbeddedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                MouseOverTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
                MouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();

                // A single-item change reaches the same refresh as a multi-item change. That
                // refresh fills lists only for an ObservableCollection<TreeNode> argument; for
                // anything else it just empties them.
                NavigationService.SelectedItemChanged += (i_Sender, i_OldNode, i_NewNode) =>
                {
                    RefreshEmbeddedTileItemsOnItemsSelection(i_NewNode);
                };
                NavigationService.SelectedItemsChanged +=
                    (i_Sender, i_OldNodes, i_NewNodes) => { RefreshEmbeddedTileItemsOnItemsSelection(i_NewNodes); };
                NavigationService.MouseOverItemChanged += (i_Sender, i_OldNode, i_NewNode) =>
                {
                    RefreshEmbeddedTileItemsOnMouseOverItem(i_NewNode);
                };

                // Styles offered to the view come from ViewStyle itself, not from the active
                // service.
                AvailableViewStyles = ViewStyle.AvailableViewStyles;



                // On a Close message, the whole tree is re-initialized when the payload is the
                // active service itself or any ISupportScheduling. Otherwise, an IParentService
                // payload that the active service can resolve reloads only that node. Other
                // payloads are ignored.
                Mediator.Register<MessageSecurity>(MessageSecurity.Close, async (i_O) =>
                {
                    if (ActiveServiceCRUDable != null
                    && (ActiveServiceCRUDable == i_O
                         || i_O is ISupportScheduling))
                    {
                        await NavigationService.Initialize(ActiveServiceCRUDable);
                    }
                    else if (i_O is IParentService node
                      && IsNodeContainedByService(ActiveServiceCRUDable, node))
                    {
                        await NavigationService.ReinitializeNode(node);
                    }
                });
            }

            /// <summary>
            /// A node counts as contained when the service resolves its UID with the container's
            /// security tokens to a non-null result; a null service yields false through the
            /// null-conditional call.
            /// </summary>
            private bool IsNodeContainedByService(IServiceCRUDable i_ServiceCRUDable, INode i_Node)
            {
                return i_ServiceCRUDable?.ReadFromUniqueIdentifier(_container.SecurityTokens, i_Node.UID) != null;
            }

            private void ExecuteImmediateAction(TreeNode i_NewTreeNode)
            {
                if (i_NewTreeNode == null) return;

                var buttonsItems = GetEmbeddedTileItems<IEmbeddedTileItems>(_container.Adapters);
                if (buttonsItems.Any())
                {
                    buttonsItems.ForEach(i_Items =>
                    {
                        if (i_Items.Items.Any())
                        {
                            i_Items.Items.Where(i_X => i_X is IEmbeddedTileImmediateAction).ToList().ForEach(i_ActItem =>
                            {
                                if (i_ActItem is IEmbeddedTileImmediateAction embeddedTileImmediateAction)
                                {
                                    var innerNode = GetInnerNode(i_NewTreeNode?.Current);
                                    if (embeddedTileImmediateAction.CanExecute(innerNode))
                                    {
                                        embeddedTileImmediateAction.Execute(innerNode);
                                    }
                                }
                            });
                        }
                    });
                }
            }

            public HomeElementContentBrowserViewModel() { }

            #endregion

        #region Public
            /// <summary>
            /// Always returns true. A null service is accepted: style restoration and
            /// initialization are skipped, but the context list is left unchanged and the property
            /// change is still raised.
            /// </summary>
            public async Task<bool> SwapTabView(IServiceCRUDable i_ServiceCRUDable)
            {
            ActiveServiceCRUDable = i_ServiceCRUDable;
            if (ActiveServiceCRUDable != null)
            {

                // Clears the previous tab's contexts before the style lookup, so a service without
                // contexts shows an empty list.
                ContextSwitcher = new ObservableCollection<string>();

                string id = i_ServiceCRUDable.Identity;

                // A missing key falls back to 3, which is passed through ViewStyle.FromInt like
                // any stored value.
                var viewStyle = ViewStyle.FromInt(Settings.Get<int>("ViewStyle_" + id, 3));

                // When the stored style resolves to NoneViewStyle, only the Favorites and Recent
                // services are forced to Tile. Any other service keeps whatever CurrentViewStyle
                // the previous tab left.
                if (viewStyle == ViewStyle.NoneViewStyle)
                {
                    switch (id)
                    {
                        case "AdapterServiceFavorites":
                        case "AdapterServiceRecent":
                            CurrentViewStyle = ViewStyle.FromInt((int)BrowserViewStyle.Tile);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    CurrentViewStyle = viewStyle;
                }

                // Initialization is queued at ContextIdle priority so it runs after the dispatcher
                // has handled pending work of higher priority. Awaiting the operation resumes once
                // the async delegate reaches its first await, so Initialize may still be running
                // when SwapTabView continues.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher.CheckAccess())
                {
                    await System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () =>
                    {
                        // The filter service is pointed at the home navigation service before the
                        // tree is built, so filters act on this tree.
                        FilterViewModelService.NavigationService = NavigationService;

                        await NavigationService.Initialize(ActiveServiceCRUDable);
                    }), DispatcherPriority.ContextIdle);
                }
            }

            // The service is reset to context 0 here. The SelectedContextIndex backing value is
            // not touched, so the bound index keeps its previous value or reports 0 while it is
            // still -1.
            if (ActiveServiceCRUDable is IServiceCRUDableContextSwitcher contextSwitcher)
            {
                ContextSwitcher = new ObservableCollection<string>(contextSwitcher.Contexts);

                contextSwitcher.SelectedContext(0);
            }

            // ActiveServiceCRUDable is a plain auto-property, so bindings learn of the swap only
            // through this explicit notification.
            RaisePropertyChanged(() => ActiveServiceCRUDable);

            return true;
        }

            /// <summary>
            /// Builds a fresh list on each call, so every refresh sees the container's current
            /// adapters.
            /// </summary>
            private List<T> GetEmbeddedTileItems<T>(IEnumerable<IAdapter> i_Adapters)
            {
                return i_Adapters.OfType<T>().ToList();
        }
        #endregion

        #region Private

            /// <summary>
            /// Unwraps nested IInnerNode wrappers until a node that is not one is reached. For
            /// example, wrapper A holding wrapper B holding node C returns C. A null input is
            /// returned as null because the type test fails on null.
            /// </summary>
            private INode GetInnerNode(INode i_NodeCurrent)
            {
                INode retNode = i_NodeCurrent;
                while (retNode is IInnerNode)
                {
                    retNode = ((IInnerNode)retNode).InnerNode;
                }

                return retNode;
            }

            /// <summary>
            /// Returns one unwrapped node per input, in the same order.
            /// </summary>
            private IList<INode> GetInnerNodes(List<INode> i_Nodes)
            {
                List<INode> retList = new List<INode>();
                i_Nodes.ForEach(i_Node => retList.Add(GetInnerNode(i_Node)));

                return retList;
            }

            /// <summary>
            /// Nothing changes when no adapter provides tile items. Otherwise the bound selection
            /// lists are cleared and the Selected lists are reset before the null check, so a null
            /// selection leaves all of them empty.
            /// </summary>
            private void RefreshEmbeddedTileItemsOnItemsSelection(object i_Object)
            {
                var buttonsItems = GetEmbeddedTileItems<IEmbeddedTileItems>(_container.Adapters);
                if (buttonsItems.Any())
                {
                    EmbeddedTileActionItems.Clear();
                    EmbeddedTileMenuItems.Clear();
                    SelectedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                    SelectedTileActionItems = new ObservableCollection<IEmbeddedTileItem>();

                    if (i_Object == null) return;

                    if (i_Object is ObservableCollection<TreeNode> treeNodesCollection)
                    {
                        IList<INode> listOfNodes = GetInnerNodes(treeNodesCollection.Select(i_Node => i_Node.Current).ToList());

                        // An empty selection clears every selection in the manager and calls
                        // ValidateSelected(null) on every item. Returning with the Selected lists
                        // still empty lets the next mouse-over refresh show its items.
                        if (!listOfNodes.Any())
                        {
                            _navigationManager.ClearAllSelections();

                            buttonsItems.ForEach((i_ButtonItems) =>
                            {
                                if (i_ButtonItems != null)
                                {
                                    i_ButtonItems.Items.ForEach(i_Item => { i_Item.ValidateSelected(null); });
                                }
                            });

                            return;
                        }

                        // Action items are collected into the action list, while settings and
                        // state items both go to the menu list. Each item decides for itself
                        // through ValidateSelected whether it applies to the whole node list.
                        buttonsItems.ForEach(i_Items =>
                        {
                            if (i_Items.Items.Any())
                            {
                                i_Items.Items.Where(i_X => i_X is IEmbeddedTileActionItem).ToList().ForEach(i_ActItem =>
                                {
                                    if (i_ActItem.ValidateSelected(listOfNodes))
                                    {
                                        SelectedTileActionItems.Add(i_ActItem);
                                    }
                                });

                                i_Items.Items.Where(i_X => i_X is IEmbeddedTileSettingsItem).ToList().ForEach(i_ActItem =>
                                {
                                    if (i_ActItem.ValidateSelected(listOfNodes))
                                    {
                                        SelectedTileMenuItems.Add(i_ActItem);
                                    }
                                });

                                i_Items.Items.Where(i_X => i_X is IEmbeddedTileStateItem).ToList().ForEach(i_ActItem =>
                                {
                                    if (i_ActItem.ValidateSelected(listOfNodes))
                                    {
                                        SelectedTileMenuItems.Add(i_ActItem);
                                    }
                                });
                            }
                        });

                        // Each bound list is replaced only when the selection produced items of
                        // that kind. The matching mouse-over list is cleared as well, so hover
                        // items and selection items are never shown side by side.
                        if(SelectedTileMenuItems.Any())
                        {
                            MouseOverTileMenuItems.Clear();
                            EmbeddedTileMenuItems.Clear();
                            SelectedTileMenuItems.ForEach(i_Item =>
                            {
                                EmbeddedTileMenuItems.Add(i_Item);
                            });
                        }
                        if (SelectedTileActionItems.Any())
                        {
                            MouseOverTileActionItems.Clear();
                            EmbeddedTileActionItems.Clear();
                            SelectedTileActionItems.ForEach(i_Item =>
                            {
                                EmbeddedTileActionItems.Add(i_Item);
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Matches are built into local lists first. A null or non-TreeNode argument passes a
            /// null node to ValidateMouseOver. Menu candidates are checked with Contains so an item
            /// matching both the settings and the state filter is listed once.
            /// </summary>
            private void RefreshEmbeddedTileItemsOnMouseOverItem(object i_Object)
        {
            var buttonsItems = GetEmbeddedTileItems<IEmbeddedTileItems>(_container.Adapters);
            if (buttonsItems.Any())
            {
                var node = i_Object as TreeNode;
                ObservableCollection<IEmbeddedTileItem> mouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                ObservableCollection<IEmbeddedTileItem> mouseOverTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
                buttonsItems.ForEach(i_Items =>
                {
                    if (i_Items.Items.Any())
                    {
                        i_Items.Items.Where(i_X => i_X is IEmbeddedTileActionItem).ToList().ForEach(i_ActItem =>
                        {
                            if (i_ActItem.ValidateMouseOver(GetInnerNode(node?.Current)))
                            {
                                mouseOverTileActionItems.Add(i_ActItem);
                            }
                        });

                        i_Items.Items.Where(i_X => i_X is IEmbeddedTileSettingsItem).ToList().ForEach(i_ActItem =>
                        {
                            if (i_ActItem.ValidateMouseOver(GetInnerNode(node?.Current)))
                            {
                                if(!mouseOverTileMenuItems.Contains(i_ActItem))
                                {
                                    mouseOverTileMenuItems.Add(i_ActItem);
                                }
                            }
                        });

                        i_Items.Items.Where(i_X => i_X is IEmbeddedTileStateItem).ToList().ForEach(i_ActItem =>
                        {
                            if (i_ActItem.ValidateMouseOver(GetInnerNode(node?.Current)))
                            {
                                if (!mouseOverTileMenuItems.Contains(i_ActItem))
                                {
                                    mouseOverTileMenuItems.Add(i_ActItem);
                                }
                            }
                        });
                    }
                });

                // Every hover event empties all four bound lists, including the selection-driven
                // ones. For example, if the selection gave 2 action items and the hover matches 3,
                // EmbeddedTileActionItems is cleared and MouseOverTileActionItems stays empty
                // because the Selected list is not empty.
                EmbeddedTileActionItems.Clear();
                EmbeddedTileMenuItems.Clear();
                MouseOverTileActionItems.Clear();
                MouseOverTileMenuItems.Clear();

                if(!SelectedTileActionItems.Any() && mouseOverTileActionItems.Any())
                {
                    mouseOverTileActionItems.ForEach(i_Item =>
                    {
                        MouseOverTileActionItems.Add(i_Item);
                    });
                }
                
                if (!SelectedTileMenuItems.Any() && mouseOverTileMenuItems.Any())
                {
                    mouseOverTileMenuItems.ForEach(i_Item =>
                    {
                        MouseOverTileMenuItems.Add(i_Item);
                    });
                }
            }
        }


            /// <summary>
            /// Null nodes and the node already navigated to are ignored, and leaf nodes only toggle
            /// the cursor. For a node with children the order is: clear selections, switch the
            /// manager to the "Browser" service, show the "Parts" backstage item, navigate that
            /// service, rebuild the home tree, then mark the node selected and expanded.
            /// </summary>
            private async void OnNavigateItem(TreeNode i_TreeNode)
        {
            if (i_TreeNode == null)
            {
                return;
            }

            if (i_TreeNode == NavigationService.NavigatedNode)
            {
                return;
            }

            try
            {
                // The wait cursor is reset in finally, so every path, including failures, restores
                // the normal cursor.
                Mouse.OverrideCursor = Cursors.Wait;
                if (i_TreeNode.HasChildren)
                {
                    _navigationManager.ClearAllSelections();

                    _navigationManager.SelectNavigationService("Browser");

                    await Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "Parts");

                    await _navigationManager.NavigationService.Navigate(i_TreeNode);

                    await NavigationService.Initialize(ActiveServiceCRUDable);

                    i_TreeNode.IsNodeSelected = true;

                    i_TreeNode.IsNodeExpanded = true;
                }
            }
            catch (Exception e)
            {
                // Failures are logged and shown to the user with a resource hint appended to the
                // exception message.
                Mouse.OverrideCursor = null;

                _logger.Error(e.Message);

                string message = e.Message + Environment.NewLine + Resources.BrowserViewModel_VerifyRootFolderOfFolderExplorerSettings_Error;
                new MessageBoxService().ShowError(message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The command is enabled for any non-null node; the checks for the navigated node and for
        /// children happen only when it runs.
        /// </summary>
        private bool OnCanNavigateItem(TreeNode i_TreeNode)
        {
            return i_TreeNode != null;
        }
        #endregion


        /// <summary>
        /// Persists through Settings only when the value actually changed and the code is not
        /// running in the designer.
        /// </summary>
        public bool ThumbnailCropImage
        {
            get => Get<bool>();
            set
            {
                if (!Set(value))
                    return;

                if (IsInDesignMode)
                {
                    return;
                }

                Settings.Set(() => ThumbnailCropImage);
            }
        }

        #region IViewModel Members

        /// <summary>
        /// Restores the stored value with a default of false through the setter, so a changed value
        /// is also handed to Settings.Set.
        /// </summary>
        public override void Load()
        {
            ThumbnailCropImage = Settings.Get(() => ThumbnailCropImage, false);
        }

        /// <summary>
        /// Nothing is released on unload; the registrations made in the constructor stay attached.
        /// </summary>
        public override void UnLoad() { }

        #endregion
    }
}
