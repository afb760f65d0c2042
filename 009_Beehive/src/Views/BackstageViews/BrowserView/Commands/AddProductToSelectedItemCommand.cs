/*
 * Adds a new product under the single selected tree item, then refreshes the tree and navigates
 * back to that item. Wire must run first to store the view model whose IsPageBusy flag is toggled.
 * CanExecuteCommand needs one selected item whose service implements IServiceSecurity and grants
 * Create permission for IProduct. ExecuteCommand also requires a parent service and selected
 * details on the navigation service, and runs the creation on the thread pool. Whether the item
 * already had children decides which node it refreshes.
 */
using System;
using Beehive.Interfaces;
using Honeycomb.Sdk.v1_0;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;

namespace Beehive.Views.BackstageViews.BrowserView.Commands
{
    public class AddProductToSelectedItemCommand : IRelayCanExecuteParamCommand<object>, IAddProductToSelectedItemCommand
    {
        private readonly IHoneycombContainer                _container;
        private readonly INavigationService                 _navigationService;
        private readonly MessageBoxService                 _messageBoxService;

        public BrowserViewModel ViewModel { get; set; }

        public AddProductToSelectedItemCommand(IHoneycombContainer      i_Container
                                             , INavigationService       i_NavigationService
                                             , MessageBoxService i_MessageBoxService)
        {
            _container                = i_Container;
            _navigationService        = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        //--------------------------------------------------------------------------------------------------------------
        public async void ExecuteCommand(object i_Obj)
        {
            // A missing selection, item service, navigation parent service or selected details
            // stops the command before any busy flag is set.
            var workingItem = _navigationService?.SelectedItem;
            if (workingItem?.GetParentService() == null)
            {
                return;
            }

            if (_navigationService.ParentService == null)
            {
                return;
            }

            if (_navigationService.SelectedDetails == null)
            {
                return;
            }

            // The flags are set just before try, so finally clears them on every path from here
            // on.
            workingItem.IsBusy   =  true;
            ViewModel.IsPageBusy = true;
            try
            {
                // This is read before creation, so the refresh choice reflects the state before
                // the product existed: an item that had children is refreshed itself, and a former
                // leaf is refreshed through its parent.
                var alreadyHadChildren = workingItem.HasChildren;
                INode parentNode = workingItem.Current;
                var val = await Task.Run(async () => await workingItem.GetParentService()
                                                                     .Create<IProduct>(_container
                                                                                      .SecurityTokens
                                                                                     , parentNode));

                // quote: USD50596 - it is ok for a tile to not return an instance but explain why
                if (val?.Item1 != null)
                {
                    if (alreadyHadChildren)
                    {
                        await _navigationService.RefreshNode(workingItem);
                    }
                    else
                    {
                        await _navigationService.RefreshNode(workingItem.Parent);
                    }
                    // Navigation starts only after the awaited refresh has completed.
                    await _navigationService.Navigate(workingItem);
                }
                else
                {
                    // A null result makes val?.Item2 null, so no message is shown.
                    if (!string.IsNullOrEmpty(val?.Item2))
                    {
                        _messageBoxService.Show(val.Item2);
                    }
                }
            }
            catch (Exception e)
            {
                _messageBoxService.ShowError(e.GetInnermostException().Message);
            }
            finally
            {
                ViewModel.IsPageBusy = false;
                workingItem.IsBusy   = false;
            }
        }

        //--------------------------------------------------------------------------------------------------------------
        public bool CanExecuteCommand(object i_Obj)
        {
            var workingItem = _navigationService.SelectedItem;
            if (workingItem == null)
            {
                return false;
            }

            // Two or more selected items disable the command; only a single SelectedItem can be
            // the target.
            if (_navigationService.SelectedItems.Count > 1)
            {
                return false;
            }

            var adapter = workingItem.GetParentService();

            // A service that does not implement IServiceSecurity never permits creation.
            var security = adapter as IServiceSecurity;
            if (security != null)
            {
                return security.IsAllowableActivity(_container.SecurityTokens
                                                  , PermissionFactory<
                                                        Create
                                                      , IProduct>
                                                           .Get());
            }
            return false;
        }

        //--------------------------------------------------------------------------------------------------------------
        public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
        {
            // ViewModel stays null when the view model is not a BrowserViewModel.
            ViewModel = i_Vm as BrowserViewModel;
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
