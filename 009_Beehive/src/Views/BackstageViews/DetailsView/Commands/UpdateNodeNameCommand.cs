namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Beehive.Interfaces;
    using Beehive.Properties;
    using Beehive.Views.BackstageViews.BrowserView.Models;
    using Galvonia.Base;
    using Galvonia.Commands;
    using Galvonia.Interfaces;
    using Galvonia.Services.MessageBox;
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

    /// <summary>
    ///     Update command belonging to <see cref="DetailsViewModel"/>.
    /// </summary>
    public class UpdateNodeNameCommand : IRelayCanExecuteParamCommand<string>, IUpdateNodeNameCommand
    {
        private readonly Honeycomb.Sdk.v1_0.IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;

        /// <summary>
        ///     Gets or sets the ViewModel.
        /// </summary>
        public DynamicViewModelBase ViewModel { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="UpdateNodeNameCommand"/> class.
        /// </summary>
        /// <param name="i_Container"><see cref="IHoneycombContainer"/> object.</param>
        /// <param name="i_NavigationService">Navigation Service object.</param>
        /// <param name="i_MessageBoxService">MessageBoxService object.</param>
        public UpdateNodeNameCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
        {
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        /// <summary>
        ///     Execute method for command.
        /// </summary>
        /// <param name="i_NewName">
        ///     New name to be set for <see cref="INode"/> node.
        /// </param>
        public async void ExecuteCommand(string i_NewName)
        {
            var workingItem = _navigationService?.SelectedItem;

            // Without a selected item and its parent service, there is nothing to read siblings
            // from or update, so the command exits without changes.
            if (workingItem?.GetParentService() == null)
            {
                return;
            }

            var workingParentService = _navigationService?.SelectedItem?.GetParentService();
            if (workingParentService == null)
            {
                return;
            }

            // IsBusy is set before the try block and cleared in finally. That way the early return
            // and any exception inside the try still release it.
            workingItem.IsBusy = true;
            try
            {
                var childrenNamesData = await Task.Run(async () => await workingParentService.Read<IProduct>(_container.SecurityTokens));
                var update = workingItem.Current;
                if (update == null)
                {
                    return;
                }

                var originalName = update.Name;
                // Sibling names are compared ignoring case, but the check against the original
                // name is exact. With the original "Alpha", the new name "alpha" matches the
                // sibling "Alpha" and differs from "Alpha" ordinally, so the warning is shown.
                if (childrenNamesData.Item1.Any(i_Product => i_Product.Name.Equals(i_NewName, StringComparison.InvariantCultureIgnoreCase) && !i_NewName.Equals(originalName)))
                {
                    _messageBoxService.ShowWarning(string.Format(Resources.ViewBackstage_DetailView_EditProductNameExists, i_NewName));
                    return;
                }

                update.Name = i_NewName;
                var wasUpdated = await Task.Run(async () => await workingParentService.Update(_container.SecurityTokens, update));

                // Item1 is the success flag and Item2 is the message shown on failure. On failure
                // the displayed name is reverted and edit mode is left.
                if (wasUpdated.Item1)
                {
                    workingItem.Name = i_NewName;
                }
                else
                {
                    workingItem.Name = originalName;
                    workingItem.IsEditing = false;
                    _messageBoxService.Show(wasUpdated.Item2);
                }
            }
            catch (Exception e)
            {
                // Only the innermost exception's message is shown. Because this is async void,
                // errors must be handled here and never reach the caller.
                _messageBoxService.ShowError(e.GetInnermostException().Message);
            }
            finally
            {
                workingItem.IsBusy = false;
            }
        }

        /// <summary>
        ///     Defines if the ICommand is good to be executed.
        /// </summary>
        /// <param name="i_NewName">The new name for the INode.</param>
        /// <returns>Returns true if the command is executable.</returns>
        public bool CanExecuteCommand(string i_NewName)
        {
            // The command is always executable; the name is validated inside ExecuteCommand.
            return true;
        }

        /// <summary>
        ///     Wires the command with other objects properties.
        /// </summary>
        /// <param name="i_Vm">
        ///     Dynamic ViewModel object.
        /// </param>
        /// <returns>
        ///     Returns the command with the object.
        /// </returns>
        public RelayCommand<string> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm;

            return new RelayCommand<string>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
