/*
 * Deletes the product selected in navigation, after a yes/no confirmation, through the selected
 * item's parent service. ExecuteCommand marks the item busy and runs the service Delete on a
 * worker thread with the container's security tokens. On success it clears the selection and
 * refreshes the navigated node, or moves to its parent when no children remain. CanExecuteCommand
 * requires a selection and, where the parent service exposes security, the Delete permission for
 * products. Wire stores the view model and returns a RelayCommand over both methods.
 */
using System;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    public class DeleteProductCommand : IRelayCanExecuteCommandSimple, IDeleteProductCommand
    {
        #region Fields

        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;

        #endregion

        public DynamicViewModelBase ViewModel { get; set; }

        public DeleteProductCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
        {
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        /// <summary>
        /// Because this is async void, a caller cannot observe exceptions, so the delete and
        /// refresh steps handle their own failures inside.
        /// </summary>
        public async void ExecuteCommand()
        {
            TreeNode workingItem = _navigationService?.SelectedItem;
            if (workingItem?.GetParentService() == null)
                return;

            // The parent service is read again from the current selection rather than taken from
            // workingItem.
            IServiceCRUDable workingParentService = _navigationService?.SelectedItem?.GetParentService();
            if (workingParentService == null)
                return;

            // A nameless item cannot fill the confirmation text, so a warning is shown and nothing
            // is deleted.
            if (workingItem.Name == null)
            {
                _messageBoxService.ShowWarning(
                    Resources.ViewBacktage_DeleteProductWarning_Caption,
                    Resources.ViewBacktage_DeleteProductWarning_Caption);
                return;
            }

            string warning = string.Format(Resources.ViewBacktage_DeleteProductCommand_Generic, workingItem.Name);
            if (_messageBoxService.ShowYesNo(warning) != DialogResults.Yes)
                return;
            // Busy is set only after the user confirms, and finally clears it whether the delete
            // succeeds, fails or throws.
            workingItem.IsBusy = true;

            try
            {
                // The result pairs a success flag with an optional message. A false flag with an
                // empty message ends without any dialog.
                Tuple<bool, string> result = await Task.Run(async () => await workingParentService.Delete(_container.SecurityTokens, workingItem.Current));
                if (result.Item1)
                {
                    if (_navigationService != null)
                    {
                        //  Remove the selected item to clear the Details View.
                        _navigationService.SelectedItem = null;

                        // If the navigated node still has children, refreshing it is enough.
                        // Otherwise the parent is refreshed and then NavigatedNode.Parent is
                        // navigated to.
                        if (_navigationService.NavigatedNode.HasChildren)
                        {
                            await _navigationService.RefreshNode(_navigationService.NavigatedNode);
                        }
                        else
                        {
                            await _navigationService.RefreshNode(_navigationService.NavigatedNode.Parent);
                            await _navigationService.Navigate(_navigationService.NavigatedNode.Parent);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(result.Item2))
                {
                    _messageBoxService.ShowWarning(result.Item2);
                }
            }
            catch (Exception)
            {
                // Any exception from the delete or from the refresh and navigation steps ends in
                // the generic delete warning.
                _messageBoxService.ShowWarning(
                    Resources.ViewBacktage_DeleteProductWarning_Message,
                    Resources.ViewBacktage_DeleteProductWarning_Caption);
            }
            finally
            {
                workingItem.IsBusy = false;
            }
        }

        public bool CanExecuteCommand()
        {
            // When something is selected but the parent service is not IServiceSecurity, the
            // command stays enabled without a permission check.
            bool canExecute = _navigationService?.SelectedItem != null;

            IServiceSecurity security = _navigationService?.SelectedItem?.GetParentService() as IServiceSecurity;
            if (security != null)
            {
                canExecute = security.IsAllowableActivity(_container.SecurityTokens,
                    PermissionFactory<Delete, IProduct>.Get());
            }

            return canExecute;
        }

        public RelayCommand Wire(object i_Vm)
        {
            ViewModel = i_Vm as DynamicViewModelBase;
            return new RelayCommand(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
