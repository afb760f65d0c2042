/*
 * Creates a new CAD file node on a chosen branch of the item selected in the navigation service
 * and adds it to the current details. Wire stores the view model and returns a relay command, so
 * the UI enables the action from CanExecuteCommand and runs ExecuteCommand on invocation. Both
 * methods read the same navigation-service selection, and creation goes through the selected
 * item's parent service using the container's security tokens.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    using System;
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Application;
    using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using Honeycomb.Sdk.v1_0.Adapter.Security;
    using Galvonia.Base;
    using Galvonia.Commands;
    using Galvonia.Interfaces;
    using Galvonia.Services;
    using Galvonia.Services.MessageBox;
    using Galvonia.Threading;
    using Beehive.Views.BackstageViews.DetailsView;
    using Beehive.Views.BackstageViews.BrowserView;
    using Beehive.Views.BackstageViews.BrowserView.Models;
    using Beehive.Interfaces;
    using Beehive.Properties;
    using System.Threading.Tasks;

    public class AddCadCommand : IRelayCanExecuteParamCommand<IBranchable>, IAddCadCommand
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        public DynamicViewModelBase ViewModel { get; set; }
        private readonly MessageBoxService _messageBoxService;

        public AddCadCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
        {
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        public async void ExecuteCommand(IBranchable i_SelectedBranch)
        {
            // A missing branch is the only guard that tells the user; the selection guards below
            // return silently.
            if (i_SelectedBranch == null)
            {
                _messageBoxService.ShowError(Resources.ViewBacktage_AddCad_Error_Message);
                return;
            }

            TreeNode workingNode = this._navigationService?.SelectedItem;
            if (workingNode == null)
            {
                return;
            }

            Detail workingDetails = this._navigationService?.SelectedDetails;
            if (workingDetails == null)
            {
                return;
            }

            IServiceCRUDable workingParentService = this._navigationService?.SelectedItem?.GetParentService();
            if (workingParentService == null)
            {
                return;
            }

            // IsBusy is raised only after every guard passes, and the finally block clears it
            // whether creation succeeds, reports a message or throws.
            workingNode.IsBusy = true;

            try
            {
                // Task.Run moves the service call off the calling thread; Item1 carries the
                // created node and Item2 a service message.
                Tuple<INode, string> cad = await System.Threading.Tasks.Task.Run(async () => await workingParentService.Create<IFileCAD>(_container.SecurityTokens, i_SelectedBranch));
                // On success the new CAD is wrapped with its parent service, appended to FileCads
                // and the tree node refreshed; a null node with an empty message shows nothing.
                if (cad.Item1 != null)
                {
                    IFileCAD cadFile = cad.Item1 as IFileCAD;
                    workingDetails.FileCads.Add(new File(cadFile, workingParentService));
                    workingNode.Refresh();
                }
                else if (!string.IsNullOrEmpty(cad.Item2))
                {
                    this._messageBoxService.ShowWarning(cad.Item2);
                }
            }
            catch (Exception e)
            {
                this._messageBoxService.ShowError(e.GetInnermostException().Message);
            }
            finally
            {
                workingNode.IsBusy = false;
            }
        }

        public bool CanExecuteCommand(IBranchable i_SelectedBranch)
        {
            bool result = this._navigationService?.SelectedItem != null;
            // With nothing selected the result is false; otherwise it is true unless the parent
            // service implements IServiceSecurity, which then decides whether the tokens allow
            // creating an IFileCAD.
            if (this._navigationService?.SelectedItem?.GetParentService() is IServiceSecurity security)
            {
                result = security.IsAllowableActivity(_container.SecurityTokens, PermissionFactory<Create, IFileCAD>.Get());
            }

            return result;
        }

        public RelayCommand<IBranchable> Wire(DynamicViewModelBase i_Vm)
        {
            this.ViewModel = i_Vm;
            return new RelayCommand<IBranchable>(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
