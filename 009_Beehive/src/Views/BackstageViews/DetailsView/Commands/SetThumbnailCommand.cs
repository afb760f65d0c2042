/*
 * Lets an administrator pick an image file and set it as a tree node's thumbnail through the
 * node's parent service. ExecuteCommand opens a file dialog filtered to images, calls
 * UpdateThumbnail with the security tokens, then refreshes the node's thumbnail. CanExecuteCommand
 * checks the navigation manager's selected item rather than the argument, and writes the details
 * view model's thumbnail tooltip to explain the result. Wire must run first, since the enable
 * check needs a DetailsViewModel.
 */
using System;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services;
using Galvonia.Services.MessageBox;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using NLog;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    public class SetThumbnailCommand : IRelayCanExecuteParamCommand<TreeNode>, ISetThumbnailCommand
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationManager _navigationManager;
        private readonly MessageBoxService _messageBoxService;
        private readonly IMediator _mediator;

        public DynamicViewModelBase ViewModel { get; set; }

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public SetThumbnailCommand(IHoneycombContainer i_Container, INavigationManager i_NavigationManager, MessageBoxService i_MessageBoxService, IMediator i_Mediator)
        {
            _container = i_Container;
            _navigationManager = i_NavigationManager;
            _messageBoxService = i_MessageBoxService;
            _mediator = i_Mediator;
        }

        public async void ExecuteCommand(TreeNode i_Obj)
        {
            // If the parent service lacks IServiceThumbnailUpdate, the command ends without any
            // message.
            if (!(i_Obj.GetParentService() is IServiceThumbnailUpdate thumbnailService))
                return;

            var dialog = new WPFOpenFileService
            {
                Filter = Resources.ViewBackstage_ThumbnailCommand_ImageFiles_Filter
            };

            // Only an explicit true result continues, so a cancelled dialog or a null result does
            // nothing.
            if (dialog.ShowDialog(Galvonia.Services.Services.WindowService.GetOwnerWindow()) == true)
            {
                try
                {
                    await thumbnailService.UpdateThumbnail(_container.SecurityTokens, i_Obj.Current, dialog.FileName);
                    await i_Obj.RefreshThumbnail();
                }
                catch (Exception e)
                {
                    // A failure in either the update or the refresh shows the not-supported
                    // message and logs the exception.
                    _messageBoxService.ShowError(Resources.ViewBackStage_Service_DoesNotSupportThumbnail);
                    _logger.Error(e, e.Message);
                }
            }
        }

        public bool CanExecuteCommand(TreeNode i_Obj)
        {
            TreeNode selectedItem = _navigationManager?.NavigationService?.SelectedItem;
            // Until Wire supplies a DetailsViewModel, the command stays disabled and no tooltip is
            // set.
            if (!(ViewModel is DetailsViewModel vm))
                return false;

            // The command is supported only when the service can update thumbnails and the
            // selected node is a file, container or product. Any other node gets the not-supported
            // tooltip.
            if (selectedItem?.GetParentService() is IServiceThumbnailUpdate &&
                (selectedItem.Current is IFile || selectedItem.Current is IContainer || selectedItem.Current is IProduct))
            {
                // Administrators get the change tooltip and an enabled command, while others get
                // the admin-only tooltip.
                if (vm.IsAdmin)
                {
                    vm.ChangeThumbnailTooltip = Resources.ViewBackstage_DetailsView_ChangeThumbnail;
                    return true;
                }

                vm.ChangeThumbnailTooltip = Resources.GeneralOptionsView_AdminOnly;
                return false;
            }

            vm.ChangeThumbnailTooltip = Resources.ViewBackstage_DetailsView_ChangeThumbnail_NotSupported;
            return false;
        }

        public RelayCommand<TreeNode> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm;
            return new RelayCommand<TreeNode>(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
