/*
 * Adds a new product under a tree node passed as the command parameter. The navigated node's
 * service decides whether the command is enabled, and the passed node's service creates the
 * product. Wire must run first: it stores the view model whose IsPageBusy flag ExecuteCommand
 * sets, and binds both methods into a RelayCommand. CanExecuteCommand allows the command only with
 * a navigated node, no selected item, and a service that grants Create permission for IProduct.
 * ExecuteCommand runs the creation on the thread pool and keeps the navigated node and page busy
 * until it ends. It then either inserts the new child or shows the service's message.
 */
using System;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
namespace Beehive.Views.BackstageViews.BrowserView.Commands
{
    public class AddProductToNavigationCurrentCommand : IRelayCanExecuteParamCommand<object>, IAddProductToNavigationCurrentCommand
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;

        public BrowserViewModel ViewModel { get; set; }

        public AddProductToNavigationCurrentCommand(IHoneycombContainer i_Container
                                                  , INavigationService i_NavigationService
                                                  , MessageBoxService i_MessageBoxService)
        {
            _container            = i_Container;
            _navigationService    = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        //--------------------------------------------------------------------------------------------------------------
        public async void ExecuteCommand(object i_Obj)
        {
            // A parameter that is not a TreeNode, including null, ends the command with no effect.
            TreeNode activeNavigationItem = i_Obj as TreeNode;
            if (activeNavigationItem == null)
            {
                return;
            }
            TreeNode workingItem = _navigationService?.NavigatedNode;
            if (workingItem == null)
            {
                return;
            }
            INode activeNavigationItemCurrent = null;
            try
            {
                // The busy flags are set inside try so that finally clears them on every path,
                // including the early return when the service returns null.
                workingItem.IsBusy = true;
                ViewModel.IsPageBusy        = true;
                activeNavigationItemCurrent = activeNavigationItem.Current;

                // Task.Run keeps the creation off the UI thread; the result pairs the created node
                // (Item1) with a message (Item2).
                var val = await Task.Run(async () => await activeNavigationItem.GetParentService()
                                                                               .Create<IProduct>(_container
                                                                                                .SecurityTokens
                                                                                               , activeNavigationItemCurrent));
                
                // quote: USD50596 - it is ok for a tile to not return an instance but explain why
                if (val == null)
                {
                    return;
                }

                if (val.Item1 != null)
                {
                    // The new child is added only when the parameter node had a Current node and
                    // reports IsLoaded after Refresh.
                    if (activeNavigationItemCurrent != null)
                    {
                        activeNavigationItem.Refresh();
                        if (activeNavigationItem.IsLoaded)
                        {
                            activeNavigationItem.AddChild(val.Item1);
                        }
                    }
                }
                else
                {
                    // A null node with an empty or null message ends silently.
                    if (!string.IsNullOrEmpty(val.Item2))
                    {
                        _messageBoxService.Show(val.Item2);
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception, including one from the awaited creation, is shown as the
                // innermost exception's message.
                _messageBoxService.ShowError(e.GetInnermostException().Message);
            }
            finally
            {
                workingItem.IsBusy = false;
                ViewModel.IsPageBusy        = false;
            }
        }

        //--------------------------------------------------------------------------------------------------------------
        public bool CanExecuteCommand(object i_Obj)
        {
            TreeNode workingItem = _navigationService?.NavigatedNode;
            if (workingItem == null)
            {
                return false;
            }

            // Any selected item disables this command, leaving that case to the selected-item
            // command.
            if (_navigationService.SelectedItem != null)
            {
                return false;
            }
            var adapter = workingItem.GetParentService();

            // A service that does not implement IServiceSecurity never allows the command.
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
            // A view model of another type leaves ViewModel null.
            ViewModel = i_Vm as BrowserViewModel;
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
