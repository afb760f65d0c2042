/*
 * Provides a variant of DetailsViewModel that takes the same sixteen dependencies and forwards
 * them unchanged to the base constructor. It adds no state, and its Load and UnLoad overrides are
 * empty. Selection handling, view lists, permission flags and commands therefore all behave as in
 * the base class.
 */
using Beehive.Interfaces;
using Beehive.Utilities;
using Beehive.Views.BackstageViews.BrowserView.ViewModel;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Beehive.Views.BackstageViews.BrowserView.Models;


namespace Beehive.Views.BackstageViews.DetailsView
{
	public class DetailsViewModelHome : DetailsViewModel
	{
		#region constructor

		/// <summary>
		/// Mirrors the base parameterless constructor, leaving the container, collections and
		/// commands unset.
		/// </summary>
		public DetailsViewModelHome() 
		{
		}

		/// <summary>
		/// The arguments go to the base in the same order they arrive. Any change to the base
		/// constructor's signature requires this list to change to match.
		/// </summary>
		public DetailsViewModelHome(IHoneycombContainer i_Container, INavigationManager i_NavigationManager, 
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
		                            IAddInspectionPlanCommand<DetailsViewModel> i_AddInspectionPlanCommand) : base(i_Container, i_NavigationManager, i_CopyIdToClipboardCommand, i_ExecuteItemCommand, i_EnterEditModeCommand, i_UpdateNodeNameCommand, i_DeleteProductCommand, i_SetThumbnailCommand,
		                                i_CreateNewVersionCommand, i_DeleteItemCommand, i_DeleteRevisionCommand, i_DownloadCommand, i_DiscardChangesCommand, i_AddRoutineCommand, i_AddCadCommand, i_AddInspectionPlanCommand)
		{
		}
		
		/// <summary>
		/// Empty bodies, like the base ones, so no extra work runs when the view loads or unloads.
		/// </summary>
		public override void Load()
		{
		}

		public override void UnLoad() 
		{
		}
		#endregion
    }
}
