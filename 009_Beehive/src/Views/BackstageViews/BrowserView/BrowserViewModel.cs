/*
 * Backs a browser view. It keeps view-style, thumbnail and panel-visibility toggles and writes
 * them to Settings. It exposes navigate, refresh, remove and rename commands, plus product
 * commands obtained from injected command objects. Navigation-service events re-evaluate the
 * add-product commands and rebuild the embedded tile item collections from the container's
 * adapters. Selection fills the private SelectedTile* lists and copies them into the Embedded*
 * collections. Mouse-over fills the MouseOver* collections only for a kind that has no
 * selection-based items. A mediator message can reinitialize the navigation service or a single
 * node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Properties;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Commands;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Beehive.Views.BackstageViews.GeneralOptionsView;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Converter;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.UniversalSettings;
using Honeycomb.Core.Services;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Messages;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.View.Embedded;
using Honeycomb.Shared;
using Microsoft.Practices.ObjectBuilder2;
using NuGet;
using Settings = Galvonia.UniversalSettings.Settings;

namespace Beehive.Views.BackstageViews.BrowserView
{
    public class BrowserViewModel : Models.ViewModelBase
    {
        #region Fields

        #region Services

        /// <summary>
        /// Supplies the Adapters that are scanned for embedded tile items and the SecurityTokens
        /// passed to Delete when a node is removed.
        /// </summary>
        private readonly IHoneycombContainer _container;
        /// <summary>
        /// Used by the reinitialize message handler and to clear all selections when the selected
        /// set becomes empty.
        /// </summary>
        private readonly INavigationManager _navigationManager;
        private readonly MessageBoxService _messageBoxService;
        /// <summary>
        /// OnRefresh and OnNavigateItem raise IsWaiting around their navigation, and their finally
        /// blocks always reset it.
        /// </summary>
        private readonly IMainWindowPleaseWaitService _waitService;

        #endregion

        #region Controls Binding Elements

        public INavigationService NavigationService { get; set; }

        public GeneralOptionsViewModel Options { get; set; }
        public FilterViewModelService FilterViewModelService { get; set; }
        /// <summary>
        /// Set by PresetViewStyle so the next actual BrowserViewStyle change stores the value
        /// without calling Settings.Save. The setter resets it only after a real change. If the
        /// preset equals the current style, the flag stays true until a later change, which then
        /// also skips Save.
        /// </summary>
        private bool IsPresetViewStyle { get; set; }

        /// <summary>
        /// True whenever ActiveService is null. Load also forces it to true.
        /// </summary>
        public bool IsAllProducts { get => Get<bool>(); set => Set(value); }

        public string ActiveServiceHelpTitle { get => Get<string>(); set => Set(value); }

        public string ActiveServiceHelpTopic { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The help title and topic are read from ActiveService after Set, so they reflect the new
        /// value. Setting null gives IsAllProducts = true.
        /// </summary>
        public IServiceCRUDable ActiveService
        {
            get => Get<IServiceCRUDable>();
            set
            {
                Set(value);
                IsAllProducts = value == null;
                ActiveServiceHelpTitle = AdapterHelpBubbleService.GetHelpTitle(ActiveService);
                ActiveServiceHelpTopic = AdapterHelpBubbleService.GetHelpTopic(ActiveService);
            }
        }


        /// <summary>
        /// Written to Settings only when the value actually changes. There is no Save here, unlike
        /// BrowserThumbnailsAreLarge.
        /// </summary>
        public bool IsTreeViewVisible
        {
            get => Get<bool>();
            set
            {
                if (Set(value))
                    Settings.Set(() => IsTreeViewVisible);
            }
        }

        public bool IsDetailsVisible
        {
            get => Get<bool>();
            set
            {
                if (Set(value))
                    Settings.Set(() => IsDetailsVisible);
            }
        }

        /// <summary>
        /// A changed value is stored under "BrowserThumbnailAreLarge" and saved immediately, except
        /// in design mode, where only the in-memory value changes.
        /// </summary>
        public bool BrowserThumbnailsAreLarge
        {
            get => Get<bool>();
            set
            {
                if (!Set(value)) return;
                if (IsInDesignMode) return;
                Settings.Set("BrowserThumbnailAreLarge", value);
                Settings.Save();
            }
        }

        /// <summary>
        /// Stored as the enum name under "ViewStyle". After a real change, it raises change
        /// notifications for the three derived Browser*View flags so bindings on them refresh.
        /// </summary>
        public BrowserViewStyle BrowserViewStyle
        {
            get => Get<BrowserViewStyle>();
            set
            {
                if (!Set(value)) return;

                Settings.Set("ViewStyle", value.ToString());
                if (!IsPresetViewStyle)
                    Settings.Save();

                IsPresetViewStyle = false;
                RaisePropertyChanged(() => BrowserIsTileView);
                RaisePropertyChanged(() => BrowserIsListView);
                RaisePropertyChanged(() => BrowserIsCardView);
            }
        }

        /// <summary>
        /// The getter always derives from BrowserViewStyle and ignores the value stored by Set.
        /// Only assigning true switches the style; false changes nothing visible.
        /// </summary>
        public bool BrowserIsTileView
        {
            get => BrowserViewStyle == BrowserViewStyle.Tile;
            set
            {
                if (!Set(value)) return;

                if (value) BrowserViewStyle = BrowserViewStyle.Tile;
            }
        }

        public bool BrowserIsListView
        {
            get => BrowserViewStyle == BrowserViewStyle.List;
            set
            {
                if (!Set(value)) return;

                if (value) BrowserViewStyle = BrowserViewStyle.List;
            }
        }

        public bool BrowserIsCardView
        {
            get => BrowserViewStyle == BrowserViewStyle.Card;
            set
            {
                if (!Set(value)) return;

                if (value) BrowserViewStyle = BrowserViewStyle.Card;
            }
        }

        public bool ThumbnailCropImage
        {
            get => Get<bool>();
            set
            {
                if (!Set(value)) return;
                if (IsInDesignMode) return;
                Settings.Set(() => ThumbnailCropImage);
            }
        }

        public RelayCommand<TreeNode> NavigateItemCommand { get; set; }
        public RelayCommand<TreeNode> ItemExpanded { get; set; }
        public RelayCommand<TreeNode> RemoveItemCommand { get; set; }
        public RelayCommand<TreeNode> RenameItemCommand { get; set; }
        public RelayCommand<object> ExecuteProductCommand { get; set; }
        public RelayCommand<object> AddProductToSelectedItemCommand { get; }
        public RelayCommand<object> AddProductToNavigationCurrentCommand { get; }
        public RelayCommand RefreshCommand { get; set; }

        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the services, commands and collections null. Load and the handlers dereference
        /// NavigationService and the commands, so such an instance cannot be loaded.
        /// </summary>
        public BrowserViewModel()
        {
        }

        public BrowserViewModel(IHoneycombContainer i_Container, NavigationManager i_NavigationManager, INavigationService i_NavigationService, IExecuteItemCommand i_ExecuteProductCommand, IAddProductToSelectedItemCommand i_AddProductToSelectedItemCommand, IAddProductToNavigationCurrentCommand i_AddProductToNavigationCurrentCommand
            , GeneralOptionsViewModel i_Options, FilterViewModelService i_FilterViewModelService, MessageBoxService i_MessageBoxService, IMainWindowPleaseWaitService i_WaitService)
        {
            _container = i_Container;
            _navigationManager = i_NavigationManager;
            _messageBoxService = i_MessageBoxService;

            _waitService = i_WaitService;


            NavigationService = i_NavigationService;
            // Registers this view model's navigation service with the manager. The reinitialize
            // handler below reads the manager's NavigationService property.
            i_NavigationManager.AddNavigationService(i_NavigationService);

            Options = i_Options;
            FilterViewModelService = i_FilterViewModelService;

            // Goes through the setter, so a changed value is written back and saved. For example,
            // a missing key yields the default true, which differs from the initial false, so
            // "BrowserThumbnailAreLarge" = true is saved.
            BrowserThumbnailsAreLarge = Settings.Get<bool>("BrowserThumbnailAreLarge", true);

            NavigateItemCommand = new RelayCommand<TreeNode>(OnNavigateItem, OnCanNavigateItem);
            ItemExpanded = new RelayCommand<TreeNode>(OnItemExpanded);
            RemoveItemCommand = new RelayCommand<TreeNode>(OnRemoveItem);
            RenameItemCommand = new RelayCommand<TreeNode>(OnRenameItem);


            // Each Wire call returns a RelayCommand bound to this view model;
            // RefreshAddProductButtons later re-evaluates the add-product ones.
            ExecuteProductCommand = i_ExecuteProductCommand.Wire(this);
            AddProductToSelectedItemCommand = i_AddProductToSelectedItemCommand.Wire(this);

            RefreshCommand = new RelayCommand(OnRefresh, OnCanRefresh);
            AddProductToNavigationCurrentCommand = i_AddProductToNavigationCurrentCommand.Wire(this);
            // The collections must exist before the event handlers below run, because those
            // handlers Clear and AddRange them. SelectedTileActionItems is not created here; it
            // stays null until the first selection refresh.
            SelectedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
            MouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
            EmbeddedTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
            EmbeddedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
            MouseOverTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
            MouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();


            // A change of the active collection only affects whether the two add-product commands
            // can execute.
            NavigationService.ActiveCollectionChanged += (i_Sender, i_EventArgs) =>
            {
                RefreshAddProductButtons();
            };

            // The selection refresh fills items only for an ObservableCollection<TreeNode>. Any
            // other non-null argument just empties the selection-based collections.
            NavigationService.SelectedItemChanged += (i_Sender, i_OldNode, i_NewNode) =>
            {
                RefreshAddProductButtons();
                RefreshEmbeddedTileItemsOnItemsSelection(i_NewNode);
            };

            NavigationService.SelectedItemsChanged += (i_Sender, i_OldNodes, i_NewNodes) =>
            {
                RefreshAddProductButtons();
                RefreshEmbeddedTileItemsOnItemsSelection(i_NewNodes);
            };

            NavigationService.MouseOverItemChanged += (i_Sender, i_OldNode, i_NewNode) =>
            {
                RefreshEmbeddedTileItemsOnMouseOverItem(i_NewNode);
            };

            // An adapter payload reinitializes the navigation service, but only when the currently
            // navigated node's parent service is that same adapter, compared by reference. An
            // INode payload reinitializes just that node.
            Mediator.Register(MessageSecurity.RequestReinitialize,
                async i_O =>
                {
                    if (i_O is IAdapter adp)
                    {
                        if (_navigationManager.NavigationService.NavigatedNode != null)
                        {
                            var serv = _navigationManager.NavigationService.NavigatedNode.GetParentService();
                            if (serv == null) return;
                            if (serv == adp as IServiceCRUDable)
                            {
                                await _navigationManager.NavigationService.Initialize(adp as IServiceCRUDable);
                            }
                        }
                    }
                    else if (i_O is INode node)
                    {
                        await _navigationManager.NavigationService.ReinitializeNode(node);
                    }
                }
            );

            // Runs last, so the stored style is applied after all commands and collections exist.
            // IsPresetViewStyle is false here, so the setter also saves.
            RestoreViewStyle();
        }

        #endregion

        #region Interface

        /// <summary>
        /// Applies a style without saving Settings. The flag must be set before the assignment
        /// because the setter reads it.
        /// </summary>
        public void PresetViewStyle(BrowserViewStyle i_ViewStyle)
        {
            IsPresetViewStyle = true;
            BrowserViewStyle = i_ViewStyle;
        }

        /// <summary>
        /// Reloads Settings from storage before reading, so values written but not saved are
        /// replaced. Tile is used when no style is stored.
        /// </summary>
        public void RestoreViewStyle()
        {
            Settings.Load();
            BrowserViewStyle = Settings.Get("ViewStyle", BrowserViewStyle.Tile);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Blocks refresh only while the navigated node is loading. With no service or node it
        /// returns true, and OnRefresh then exits early.
        /// </summary>
        private bool OnCanRefresh()
        {
            if (NavigationService != null && NavigationService.NavigatedNode != null)
            {
                if (NavigationService.NavigatedNode.IsLoading)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clearing IsLoaded before Navigate makes the navigation service treat the node as
        /// unloaded, so navigating to the same node reloads it. The finally block resets IsWaiting
        /// even on the early return.
        /// </summary>
        private async void OnRefresh()
        {
            try
            {
                var topfolder = NavigationService.NavigatedNode;

                if (topfolder == null) return;
                _waitService.ExtraInfoMessage = Resources.WaitService_ExtraInfoMessage_Text;
                _waitService.IsWaiting = true;
                topfolder.IsLoaded = false;
                await NavigationService.Navigate(topfolder);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                _waitService.IsWaiting = false;
            }
        }

        #endregion

        #region Refresh Embedded Tile Items CUSTOM EXT


        /// <summary>
        /// Returns a new list of the adapters implementing T, in adapter order; it is empty if none
        /// do.
        /// </summary>
        private List<T> GetEmbeddedTileItems<T>(IEnumerable<IAdapter> adapters)
        {
            return adapters.OfType<T>().ToList();
        }

        private void RefreshAddProductButtons()
        {
            AddProductToSelectedItemCommand.RaiseCanExecuteChanged();
            AddProductToNavigationCurrentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unwraps a chain of IInnerNode wrappers down to the first node that is not one. For
        /// example, A wrapping B wrapping C returns C. A null input returns null.
        /// </summary>
        private INode GetInnerNode(INode i_NodeCurrent)
        {
            INode retNode = i_NodeCurrent;
            while (retNode is IInnerNode currNode)
            {
                retNode = currNode.InnerNode;
            }

            return retNode;
        }

        /// <summary>
        /// Produces one unwrapped node per input, in the same order.
        /// </summary>
        private IList<INode> GetInnerNodes(List<INode> i_Nodes)
        {
            var retList = new List<INode>();
            i_Nodes.ForEach(i_Node =>
            {
                retList.Add(GetInnerNode(i_Node));
            });
            return retList;
        }

        /// <summary>
        /// Does nothing when no adapter implements IEmbeddedTileItems. Otherwise it clears the
        /// Embedded* collections and replaces both Selected* lists with fresh instances before
        /// inspecting the argument. A null argument therefore leaves everything empty.
        /// </summary>
        private void RefreshEmbeddedTileItemsOnItemsSelection(object i_Object)
        {
            List<IEmbeddedTileItems> embeddedTileItems = GetEmbeddedTileItems<IEmbeddedTileItems>(_container.Adapters);
            if (embeddedTileItems.Any())
            {
                EmbeddedTileActionItems.Clear();
                EmbeddedTileMenuItems.Clear();
                SelectedTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                SelectedTileActionItems = new ObservableCollection<IEmbeddedTileItem>();
                if (i_Object == null) return;
                if (i_Object is ObservableCollection<TreeNode> treeNodes)
                {

                    // Each TreeNode's Current node is unwrapped before validation. An empty
                    // selection gives an empty list.
                    var listOfNodes = GetInnerNodes(treeNodes.Select(i_Node => i_Node.Current).ToList());
                    if (!listOfNodes.Any())
                    {
                        // With nothing selected, it clears the manager's selections and calls the
                        // parameterless ValidateSelected on every item, then returns with all
                        // selection collections empty.
                        _navigationManager.ClearAllSelections();
                        embeddedTileItems.ForEach(i_ButtonItems =>
                        {
                            i_ButtonItems?.Items.ForEach(i_Item => i_Item.ValidateSelected());
                        });
                        return;

                    }

                    // Action items go to SelectedTileActionItems, while settings and state items
                    // both go to SelectedTileMenuItems. Unlike the mouse-over path, there is no
                    // Contains check here.
                    embeddedTileItems.ForEach(i_Items =>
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

                    // Menu and action kinds are handled independently. For example, 2 valid menu
                    // items and 0 action items replace the menu collections but leave
                    // MouseOverTileActionItems untouched.
                    if (SelectedTileMenuItems.Any())
                    {
                        MouseOverTileMenuItems.Clear();
                        EmbeddedTileMenuItems.Clear();
                        EmbeddedTileMenuItems.AddRange(SelectedTileMenuItems);
                    }

                    if (SelectedTileActionItems.Any())
                    {
                        MouseOverTileActionItems.Clear();
                        EmbeddedTileActionItems.Clear();
                        EmbeddedTileActionItems.AddRange(SelectedTileActionItems);
                    }
                }

            }
        }


        /// <summary>
        /// Builds candidates in locals first. A null or non-TreeNode argument makes node null, so
        /// each item's ValidateMouseOver receives null and decides for itself.
        /// </summary>
        private void RefreshEmbeddedTileItemsOnMouseOverItem(object i_Object)
        {
            List<IEmbeddedTileItems>
                embeddedTileItems = GetEmbeddedTileItems<IEmbeddedTileItems>(_container.Adapters);
            if (embeddedTileItems.Any())
            {
                
                    var node = i_Object as TreeNode;
                    var mouseOverTileMenuItems = new ObservableCollection<IEmbeddedTileItem>();
                    var mouseOverTileActionItems = new ObservableCollection<IEmbeddedTileItem>();

                    embeddedTileItems.ForEach(i_Items =>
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
                                // The Contains check keeps an item that is both a settings and a
                                // state item from appearing twice.
                                if (i_ActItem.ValidateMouseOver(GetInnerNode(node?.Current)) && !mouseOverTileMenuItems.Contains(i_ActItem))
                                {
                                    mouseOverTileMenuItems.Add(i_ActItem);
                                }
                            });
                            i_Items.Items.Where(i_X => i_X is IEmbeddedTileStateItem).ToList().ForEach(i_ActItem =>
                            {
                                if (i_ActItem.ValidateMouseOver(GetInnerNode(node?.Current)) && !mouseOverTileMenuItems.Contains(i_ActItem))
                                {
                                    mouseOverTileMenuItems.Add(i_ActItem);
                                }
                            });
                        }
                    });

                    // All four public collections are emptied, including the Embedded* copies made
                    // by the selection path; only the selection path refills those.
                    EmbeddedTileActionItems.Clear();
                    EmbeddedTileMenuItems.Clear();
                    MouseOverTileActionItems.Clear();
                    MouseOverTileMenuItems.Clear();
                    // Hover items are shown only when the selection produced none of that kind.
                    // For example, 1 selected action item and 3 hovered ones leave
                    // MouseOverTileActionItems empty. A null SelectedTileActionItems, before any
                    // selection, counts as empty.
                    if (SelectedTileActionItems == null || !SelectedTileActionItems.Any())
                    {
                        if (mouseOverTileActionItems.Any())
                        {
                            MouseOverTileActionItems.AddRange(mouseOverTileActionItems);
                        }
                    }
                    if (SelectedTileMenuItems == null || !SelectedTileMenuItems.Any())
                    {
                        if (mouseOverTileMenuItems.Any())
                        {
                            MouseOverTileMenuItems.AddRange(mouseOverTileMenuItems);
                        }
                    }
                
            }
        }


        /// <summary>
        /// Ignores null and the node already navigated to. A node with children is navigated into,
        /// then selected and expanded if it finished loading. A leaf node instead shows the details
        /// pane.
        /// </summary>
        private async void OnNavigateItem(TreeNode i_TreeNode)
        {
            if (i_TreeNode == null) return;
            if (i_TreeNode == NavigationService.NavigatedNode) return;


            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                _waitService.ExtraInfoMessage = Resources.WaitService_ExtraInfoMessage_Text;
                _waitService.IsWaiting = true;
                if (i_TreeNode.HasChildren)
                {
                    await NavigationService.Navigate(i_TreeNode);
                    if (!i_TreeNode.IsLoaded) return;

                    i_TreeNode.IsNodeSelected = true;
                    i_TreeNode.IsNodeExpanded = true;
                }
                else
                    IsDetailsVisible = true;
            }
            catch (Exception ex)
            {
                _waitService.IsWaiting = false;
                Mouse.OverrideCursor = null;
                Logger.Error(ex.Message);
                // The error text adds a hint about the root folder setting to the exception
                // message.
                string message = ex.Message + Environment.NewLine + Resources.BrowserViewModel_VerifyRootFolderOfFolderExplorerSettings_Error;
                _messageBoxService.ShowError(message);
            }
            finally
            {
                _waitService.IsWaiting = false;
                Mouse.OverrideCursor = null;
                // Navigation may change the node's IsLoading, which OnCanRefresh depends on.
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        private bool OnCanNavigateItem(TreeNode i_TreeNode) => i_TreeNode != null;


        /// <summary>
        /// Loads the expanded node's children through the navigation service.
        /// </summary>
        private async void OnItemExpanded(TreeNode i_TreeNode)
        {
            await NavigationService.InitializeNode(i_TreeNode);
        }

        /// <summary>
        /// Current is captured before the await. Delete runs on the thread pool, and the tree node
        /// is removed from its parent only when Item1 of the result is true. A false result leaves
        /// the tree unchanged and shows no message.
        /// </summary>
        private async void OnRemoveItem(TreeNode i_Node)
        {
            if (i_Node == null) return;

            var currentNode = i_Node.Current;

            IsPageBusy = true;
            try
            {
                var result = await Task.Run(async () => await i_Node.GetParentService().Delete(_container.SecurityTokens, currentNode));
                if (result.Item1)
                {
                    i_Node.Parent.Children.Remove(i_Node);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                _messageBoxService.ShowError(ex.Message);
            }
            finally
            {
                IsPageBusy = false;
            }
        }

        /// <summary>
        /// Only switches the node into its editing state.
        /// </summary>
        private void OnRenameItem(TreeNode i_Node)
        {
            i_Node.IsEditing = true;
        }

        #endregion

        /// <summary>
        /// Reads the stored flags through their setters, so a value that differs from the current
        /// one is written back to Settings. It also resets SelectedDetails and sets IsAllProducts
        /// to true regardless of ActiveService.
        /// </summary>
        public override void Load()
        {
            IsTreeViewVisible = Settings.Get(() => IsTreeViewVisible);
            IsDetailsVisible = Settings.Get(() => IsDetailsVisible);
            ThumbnailCropImage = Settings.Get(() => ThumbnailCropImage);

            NavigationService.SelectedDetails = new Detail();
            IsAllProducts = true;
        }

        public override void UnLoad() { }

        public ObservableCollection<string> ContextSwitcher { get => Get<ObservableCollection<string>>(); set => Set(value); }

        /// <summary>
        /// Hold the items validated for the current selection. Each selection refresh replaces them
        /// with new instances. The mouse-over path reads them to decide whether hover items may be
        /// shown.
        /// </summary>
        private ObservableCollection<IEmbeddedTileItem> SelectedTileMenuItems { get; set; }
        private ObservableCollection<IEmbeddedTileItem> SelectedTileActionItems { get; set; }
        /// <summary>
        /// These public collections are changed in place with Clear and AddRange by both refresh
        /// paths, so code holding a reference sees the updates.
        /// </summary>
        public ObservableCollection<IEmbeddedTileItem> MouseOverTileMenuItems { get; set; }
        public ObservableCollection<IEmbeddedTileItem> MouseOverTileActionItems { get; set; }
        public ObservableCollection<IEmbeddedTileItem> EmbeddedTileActionItems { get; set; }
        public ObservableCollection<IEmbeddedTileItem> EmbeddedTileMenuItems { get; set; }
    }
}
