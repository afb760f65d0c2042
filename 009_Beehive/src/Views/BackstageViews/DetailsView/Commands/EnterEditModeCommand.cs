/*
 * Switches the selected navigation item into editing mode by setting its IsEditing flag. The
 * command is enabled when an item is selected and, if its parent service supports security, the
 * tokens allow Create on measurement routines. Wire keeps the view model and returns the
 * RelayCommand.
 */
using Beehive.Interfaces;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    public class EnterEditModeCommand : IRelayCanExecuteCommandSimple, IEnterEditModeCommand
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        public DynamicViewModelBase ViewModel { get; set; }

        public EnterEditModeCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService)
        {
            _container = i_Container;
            _navigationService = i_NavigationService;
        }

        public void ExecuteCommand()
        {
            // This step relies on CanExecuteCommand having found a selection, since it
            // dereferences SelectedItem without a check.
            _navigationService.SelectedItem.IsEditing = true;
        }

        public bool CanExecuteCommand()
        {
            bool canExecute = _navigationService?.SelectedItem != null;

            IServiceSecurity security = _navigationService?.SelectedItem?.GetParentService() as IServiceSecurity;
            if (security != null)
            {
                // The permission result replaces the plain selection check, so a denied Create
                // disables the command even with a selection.
                canExecute = security.IsAllowableActivity(_container.SecurityTokens,
                    PermissionFactory<Create, IFileMeasurementRoutine>.Get());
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
