/*
 * Drives the details pane for the current tree selection. It holds the command objects the pane
 * binds to, the embedded content views shown for the selection, and the permission flags.
 * OnSelectedDetailsChanged is the entry point: each call refreshes the navigation service, command
 * availability and DetailsViews. When several entries are selected but there is no single selected
 * item, it hands off to HandleMultipleSelections, which fills DetailsViewsSupportMultipleSelected
 * instead. Candidate views are the container's embedded views for the details id, and either
 * AddValid or the parent service's ValidateViews decides which of them are kept.
 */
namespace Beehive.Views.BackstageViews.DetailsView
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Galvonia.Base;
	using Beehive.Interfaces;
	using Beehive.Extensions;
	using Galvonia.Commands;
	using Beehive.Views.BackstageViews.BrowserView.Models;
	using Beehive.Views.BackstageViews.DetailsView.Commands;
	using Beehive.Views.BackstageViews.BrowserView.ViewModel;
	using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
	using Honeycomb.Sdk.v1_0;
	using Beehive.Activity.Wrappers;
	using Honeycomb.Sdk.v1_0.Adapter.Service;
	using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
	using Honeycomb.Sdk.v1_0.Adapter.Security;
	using Honeycomb.Sdk.v1_1.Adapter;
	using Honeycomb.Sdk.v1_2.Adapter.View.Embedded;
	using NuGet;

	public class DetailsViewModel : DynamicStatusViewModelBase, IExecuteViewModel
	{
		/// <summary>
		/// Supplies the embedded content views and the security tokens. When it is null, the view
		/// lookup yields null and no views are added.
		/// </summary>
		private IHoneycombContainer _container = null;
		/// <summary>
		/// Kept so that each selection change re-reads NavigationService from the manager rather
		/// than relying on the instance taken in the constructor.
		/// </summary>
		private readonly INavigationManager _navigationManager = null; 
		
		#region properties
		public INavigationService NavigationService { get => Get<INavigationService>(); set => Set<INavigationService>(value); }

		public ObservableCollection<IEmbeddedContentView> DetailsViews
		{
			get => Get<ObservableCollection<IEmbeddedContentView>>();
			set => Set<ObservableCollection<IEmbeddedContentView>>(value);
		}

		public ObservableCollection<IEmbeddedContentView> DetailsViewsSupportMultipleSelected
		{
			get => Get<ObservableCollection<IEmbeddedContentView>>();
			set => Set<ObservableCollection<IEmbeddedContentView>>(value);
		}

		public bool IsSelectedItemRootNode
		{
			get => Get<bool>();
			set => Set(value);
		}

		public bool CanModify
		{
			get => Get<bool>();
			set => Set<bool>(value);
		}
		
		public bool CanDelete
		{
			get => Get<bool>();
			set => Set<bool>(value);
		}

		public bool IsAdmin
		{
			get => Get<bool>();
			set => Set<bool>(value);
		}

		#endregion

		#region commands
        public RelayCommand<string> CopyIdToClipboardCommand { get; set; }

		public RelayCommand<object> ExecuteRoutineCommand { get; set; }
		
		public RelayCommand EnterEditModeCommand { get; set; }

		public RelayCommand<string> UpdateNameCommand { get; set; }

		
		public RelayCommand DeleteProductCommand { get; set; }

		public RelayCommand<TreeNode> SetThumbnailCommand { get; set; }

		public RelayCommand<object> CreateNewVersionCommand { get; set; }

		public RelayCommand<object> DeleteItemCommand { get; set; }

		public RelayCommand<IBranchable> DeleteRevisionCommand { get; set; }

		public RelayCommand<object> DownloadCommand { get; set; }

		public RelayCommand<object> DiscardChangesCommand { get; set; }

		public RelayCommand AddRoutineCommand { get; set; }

		public RelayCommand<IBranchable> AddCadCommand { get; set; }

		public RelayCommand AddInspectionPlanCommand { get; set; }
		#endregion
		
		/// <summary>
		/// False when there is no navigation service or no selected item, because the
		/// null-propagated value is not equal to true.
		/// </summary>
		public bool HasExecutionDetails => NavigationService?.SelectedItem?.HasExecutionDetails == true;

		public string ChangeThumbnailTooltip
		{
			get => Get<string>();
			set => Set(value);
		}

		#region constructor

		/// <summary>
		/// Leaves the container, navigation manager, collections and every command null; the ?.
		/// calls on commands skip them in that case.
		/// </summary>
		public DetailsViewModel() 
		{
		}

		public DetailsViewModel(IHoneycombContainer i_Container, INavigationManager i_NavigationManager, 
		                        ICopyIdToClipboardCommand i_CopyIdToClipboardCommand, 
		                        IExecuteItemCommand i_ExecuteItemCommand, 
		                        IEnterEditModeCommand i_EnterEditModeCommand, 
		                        IUpdateNodeNameCommand i_UpdateNodeNameCommand, 
		                        IDeleteProductCommand i_DeleteProductCommand, 
		                        ISetThumbnailCommand i_SetThumbnailCommand,
		                        ICreateNewVersionCommand i_CreateNewVersionCommand,
		                        IDeleteItemCommand i_DeleteItemCommand,
		                        IDeleteRevisionCommand i_DeleteRevisionCommand,
		                        IDownloadCommand i_DownloadCommand,
		                        IDiscardChangesCommand i_DiscardChangesCommand,
		                        IAddRoutineCommand<DetailsViewModel> i_AddRoutineCommand,
		                        IAddCadCommand i_AddCadCommand,
		                        IAddInspectionPlanCommand<DetailsViewModel> i_AddInspectionPlanCommand)
		{
			_container = i_Container;
			_navigationManager = i_NavigationManager;

			IsAdmin = Utilities.Utilities.IsRunAsAdmin();
			NavigationService = i_NavigationManager.NavigationService;
			ChangeThumbnailTooltip = Properties.Resources.GeneralOptionsView_AdminOnly;

			DetailsViews = new ObservableCollection<IEmbeddedContentView>();
			DetailsViewsSupportMultipleSelected = new ObservableCollection<IEmbeddedContentView>();

			// Starts true, so before any selection arrives the pane is in its root-node state.
			IsSelectedItemRootNode = true;

            // Wire(this) turns each injected command object into the RelayCommand the pane binds
            // to, and passes it this instance.
            CopyIdToClipboardCommand = i_CopyIdToClipboardCommand.Wire(this);
            ExecuteRoutineCommand = i_ExecuteItemCommand.Wire(this);
            EnterEditModeCommand = i_EnterEditModeCommand.Wire(this);
            UpdateNameCommand = i_UpdateNodeNameCommand.Wire(this);
            DeleteProductCommand = i_DeleteProductCommand.Wire(this);
            SetThumbnailCommand = i_SetThumbnailCommand.Wire(this);
            CreateNewVersionCommand = i_CreateNewVersionCommand.Wire(this);
            DeleteItemCommand = i_DeleteItemCommand.Wire(this);
            DeleteRevisionCommand = i_DeleteRevisionCommand.Wire(this);
            DownloadCommand = i_DownloadCommand.Wire(this);
            DiscardChangesCommand = i_DiscardChangesCommand.Wire(this);
            AddRoutineCommand = i_AddRoutineCommand.Wire(this);
            AddCadCommand = i_AddCadCommand.Wire(this);
            AddInspectionPlanCommand = i_AddInspectionPlanCommand.Wire(this);
		}

		/// <summary>
		/// Asks the buttons of a file's version (new version, download, discard changes) whether they can run again.
		/// </summary>
		public void RaiseCanExecuteChangeOnVersionButtons()
		{
			// The ?. operator skips commands left null by the parameterless constructor.
			CreateNewVersionCommand?.RaiseCanExecuteChanged();
			DownloadCommand?.RaiseCanExecuteChanged();
			DiscardChangesCommand?.RaiseCanExecuteChanged();
		}
		#endregion

		private void HandleMultipleSelections()
		{
			// Dispatcher.Invoke runs the work on the UI thread, where the bound
			// ObservableCollection must be changed. When already on that thread, as when called
			// from OnSelectedDetailsChanged, the work runs at once.
			Dispatcher.Invoke(() =>
			{
				var detailsViewsFromConfig = _container?.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.DetailsView)?.ToList();

				// With no container or no registered views, the previous multi-selection list is
				// kept as it was.
				if (detailsViewsFromConfig == null)
				{
					return;
				}

				DetailsViewsSupportMultipleSelected.Clear();

				detailsViewsFromConfig.ForEach(i_Y =>
				{
					// An embedded view left in a non-idle state by an earlier selection is reset
					// to Idle before it can be shown again.
					if (i_Y.Content is ViewBase viewbase && viewbase.State != Galvonia.Interfaces.Enums.States.Idle)
					{
						viewbase.State = Galvonia.Interfaces.Enums.States.Idle;
					}

					// Only views marked as supporting multiple selections are considered; any
					// other view never enters this list.
					if (i_Y is IContentViewSupportedOnMultipleSelections)
					{
						if (i_Y is IValidateItems validateItems)
						{
							var list = new List<INode>();
							// The foreach casts every selected entry to TreeNode, so each one must
							// be a TreeNode. The list gets one Current node per selected entry.
							foreach (TreeNode item in NavigationService.SelectedItems)
							{
								list.Add(item.Current);
							}

							DetailsViewsSupportMultipleSelected.AddValid(i_Y, list);
						}
						else
						{
							// Views without IValidateItems are checked against the last selected
							// node only, and receive null when the selection is empty.
							DetailsViewsSupportMultipleSelected.AddValid(i_Y, NavigationService.SelectedItems?.LastOrDefault()?.Current);
						}
					}
				});

				RaisePropertyChanged(() => DetailsViewsSupportMultipleSelected);
			});
		}
		
		public void OnSelectedDetailsChanged(object i_Sender, Detail i_OldDetail, Detail i_NewDetail)
		{
			Dispatcher.Invoke(() =>
			{
				// Re-read on every call so that a navigation service swapped on the manager is
				// picked up before any of the checks below.
				NavigationService = _navigationManager.NavigationService;

				// Only these nine commands are refreshed here. The create-new-version, download,
				// discard-changes, delete-item and rename commands are not;
				// RaiseCanExecuteChangeOnVersionButtons covers the first three.
				CopyIdToClipboardCommand?.RaiseCanExecuteChanged();
				EnterEditModeCommand?.RaiseCanExecuteChanged();
				DeleteProductCommand?.RaiseCanExecuteChanged();
				ExecuteRoutineCommand?.RaiseCanExecuteChanged();
				SetThumbnailCommand?.RaiseCanExecuteChanged();
				DeleteRevisionCommand?.RaiseCanExecuteChanged();
				AddRoutineCommand?.RaiseCanExecuteChanged();
				AddCadCommand?.RaiseCanExecuteChanged();
				AddInspectionPlanCommand?.RaiseCanExecuteChanged();
				// Cleared before any early return, so a null detail or an empty selection leaves
				// the pane empty. On those returns CanModify, CanDelete and IsSelectedItemRootNode
				// keep their previous values.
				DetailsViews?.Clear();
				
				if (i_NewDetail == null)
				{
					return;
				}

				// Example: with three entries selected and no single SelectedItem,
				// DetailsViewsSupportMultipleSelected is filled and the next check returns,
				// leaving DetailsViews empty. With one or no entries, nothing is filled. Only
				// HandleMultipleSelections clears that list, so it keeps its last content while a
				// single item is selected.
				if (NavigationService.SelectedItem == null)
				{
					if (NavigationService.SelectedItems?.Count > 1)
					{
						HandleMultipleSelections();
					}
				}

				if (NavigationService.SelectedItem == null)
				{
					return;
				}
				
				RaisePropertyChanged(() => NavigationService.SelectedItem.Current);

				var detailsViewsFromConfig = _container?.GetEmbeddedContentViewsOfId(EmbeddedContainerViewIds.DetailsView)?.ToList();
				if (detailsViewsFromConfig == null)
				{
					return;
				}

				// A parent service implementing IValidateViews chooses the views itself from all
				// selected nodes. The root node is the exception and takes the per-view path
				// below. Views chosen on this path are not reset to Idle.
				if (NavigationService.SelectedItem.GetParentService() is IValidateViews validateViews && !(NavigationService.SelectedItem.Current is RootNode))
                {
					var list = new List<INode>();
					foreach (TreeNode item in NavigationService.SelectedItems)
					{
						list.Add(item.Current);
					}
					
					var views = validateViews.ValidateViews(list, detailsViewsFromConfig);

					DetailsViews.AddRange(views);
				}
                else
                {
					detailsViewsFromConfig.ForEach(i_Y =>
					{
						if (i_Y.Content is ViewBase viewbase && viewbase.State != Galvonia.Interfaces.Enums.States.Idle)
						{
							viewbase.State = Galvonia.Interfaces.Enums.States.Idle;
						}
					
						if (i_Y is IValidateItems validateItems)
						{
							var list = new List<INode>();
							// Uses the same per-entry TreeNode cast as in
							// HandleMultipleSelections.
							foreach (TreeNode item in NavigationService.SelectedItems)
							{
								list.Add(item.Current);
							}
					
							DetailsViews.AddValid(i_Y, list);
						}
						else
						{
							// Views without IValidateItems are checked against the single selected
							// node.
							DetailsViews.AddValid(i_Y, NavigationService.SelectedItem.Current);
						}
					});
				}

				RaisePropertyChanged(() => DetailsViews);

				IsSelectedItemRootNode = NavigationService.SelectedItem.Current is RootNode;

				// Both flags default to true on every single-item selection. They are narrowed
				// only when the parent service implements IServiceSecurity, which checks the
				// container's security tokens against the Delete and Update permissions on
				// IProduct.
				CanModify = true;
				CanDelete = true;

				if (NavigationService?.SelectedItem?.GetParentService() is IServiceSecurity security)
				{
					CanDelete = security.IsAllowableActivity(_container.SecurityTokens, PermissionFactory<Delete, IProduct>.Get());
					CanModify = security.IsAllowableActivity(_container.SecurityTokens, PermissionFactory<Update, IProduct>.Get());
				}
			});
		}
		
		/// <summary>
		/// Empty bodies, so loading or unloading the view neither clears nor rebuilds DetailsViews
		/// or the command state.
		/// </summary>
		public override void Load()
		{
		}

		public override void UnLoad()
        {
		}
	}
}
