/*
 * Lets the user pick a local file, name it, and store it as a new inspection plan on the revision
 * selected in the details view. ExecuteCommand builds the file dialog from the container's
 * inspection-plan applications, checks the navigation-service selection, creates a remote
 * inspection-plan node through the selected item's parent service, attaches the file and pushes it
 * with Update. Only after a successful update is the plan added to the details, either as a branch
 * of a plan with the same name or as a new entry. Wire binds ExecuteCommand and CanExecuteCommand
 * into a relay command.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Application;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using Honeycomb.Sdk.v1_0.Adapter.Security;
    using Galvonia.Commands;
    using Galvonia.Interfaces;
    using Galvonia.Services;
    using Galvonia.Services.MessageBox;
    using System.Linq;
    using System.Collections.Generic;
    using Beehive.Views.BackstageViews.DetailsView;
    using Beehive.Views.BackstageViews.BrowserView;
    using Beehive.Views.BackstageViews.BrowserView.Models;
    using Beehive.Interfaces;
    using Beehive.Properties;
    using System.Threading.Tasks;
    using System;

    public class AddInspectionPlanCommand<T> : IRelayCanExecuteCommand<T>, IAddInspectionPlanCommand<T>  
    {
        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;
        public T ViewModel { get; set; }

        public AddInspectionPlanCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
        {
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
        }

        /// <summary>
        /// Builds a file dialog filter of label|pattern pairs, one per adapter plus a trailing
        /// all-files pair. For example, an adapter named "Plans" with types ".abc" and "xyz" yields
        /// "Plans (*.abc;xyz)|*.abc;xyz|" followed by the all-files label and " (*.*)|*.*". With no
        /// adapters only the all-files pair remains; an adapter with no types yields "Name ()|".
        /// </summary>
        private static string CreateFileFilters(IEnumerable<IAdapterApplication> i_ApplicationAdaptors)
        {
            string result = string.Empty;
            foreach (IAdapterApplication adapter in i_ApplicationAdaptors)
            {
                string fileFilter = null;
                foreach (string supportedFileType in adapter.SupportedFileTypes)
                {
                    var fileType = supportedFileType;
                    // Extensions given with a leading dot become wildcard patterns; entries
                    // without a dot are kept as written.
                    if (fileType.StartsWith("."))
                    {
                        fileType = "*" + fileType;
                    }

                    // Patterns for one adapter are joined with ";" so they form a single filter
                    // entry.
                    if (string.IsNullOrWhiteSpace(fileFilter))
                    {
                        fileFilter = fileType;
                    }
                    else
                    {
                        fileFilter = fileFilter + ";" + fileType;
                    }
                }

                var specificFileFilter = $"{adapter.Name} ({fileFilter})|{fileFilter}";
                if (string.IsNullOrWhiteSpace(result))
                {
                    result = specificFileFilter;
                }
                else
                {
                    // The same "|" separator splits labels from patterns and pairs from each
                    // other, so every adapter must contribute exactly two fields.
                    result = result + "|" + specificFileFilter;
                }
            }

            var allFileFilters = $"{Resources.ViewBackstage_AllFiles_Filter} ({"*.*"})|{"*.*"}";
            if (string.IsNullOrWhiteSpace(result))
            {
                result = allFileFilters;
            }
            else
            {
                result = result + "|" + allFileFilters;
            }

            return result;
        }

        public async void ExecuteCommand()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
            {
                Title = Resources.ViewBackstage_SelectInspectionPlanDialog_Title,
                Multiselect = false,
                CheckFileExists = true,
                Filter = CreateFileFilters(_container.Applications.OfType<IApplicationInspectionPlan>())
            };

            // The File wrappers added below are bound to this ParentService, not to the selected
            // node's parent service used for the create and update calls.
            IServiceCRUDable workingService = _navigationService.ParentService;

            TreeNode workingNode = this._navigationService?.SelectedItem;
            if (workingNode?.GetParentService() == null)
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

            // A cancelled dialog ends the command before the busy flag or the service is touched.
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                var file = dlg.FileName;

                if (string.IsNullOrEmpty(file))
                {
                    return;
                }

                var inputBox = new InputBox();

                // The name prompt is prefilled with the file name minus its extension, e.g. "Door"
                // for "plans\Door.abc"; cancelling it abandons the command.
                if (!inputBox.ShowDialog(Resources.ViewBackstage_InspectionPlanEnterNameDialog_Title, System.IO.Path.GetFileNameWithoutExtension(file)))
                {
                    return;
                }

                workingNode.IsBusy = true;
                try
                {
                    // The node is created against the details' SelectedRevision off the calling
                    // thread; if the result or Item1 is null, or Item1 is not an IFileRemote,
                    // nothing further happens and no message appears.
                    Tuple<INode, string> remoteFileCreated = await System.Threading.Tasks.Task.Run(async () => await workingParentService.Create<IFileInspectionPlan>(_container.SecurityTokens, workingDetails.SelectedRevision));
                    if (remoteFileCreated?.Item1 is IFileRemote remoteFile)
                    {
                        // Name and local file are set on the node before Update, so the service
                        // receives both in that single call.
                        remoteFile.Name = inputBox.Response;
                        remoteFile.AddFile(file);
                        var updateSucceeded = await System.Threading.Tasks.Task.Run(async () => await workingParentService.Update(_container.SecurityTokens, remoteFile));
                        if (updateSucceeded.Item1)
                        {
                            // Grouping matches on exact string equality of the current name, so
                            // "Door" and "door" produce separate entries.
                            var existedFile = workingDetails.FileInspectionPlans.FirstOrDefault(i_X => i_X.Current.Name == remoteFile.Name);
                            if (existedFile != null)
                            {
                                existedFile.Branches.Add(new File(remoteFile, workingService));
                            }
                            else
                            {
                                workingDetails.FileInspectionPlans.Add(new File(remoteFile, workingService));
                            }

                        }
                        else if (!string.IsNullOrEmpty(updateSucceeded.Item2))
                        {
                            // When the update fails, the created node is not added to the details;
                            // the user sees a warning only if the service returned a message.
                            this._messageBoxService.ShowWarning(updateSucceeded.Item2);
                        }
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
        }

        public bool CanExecuteCommand()
        {
            bool result = this._navigationService?.SelectedItem != null;
            // Same rule as for CAD files, checked against permission to create an
            // IFileInspectionPlan.
            if (this._navigationService?.SelectedItem?.GetParentService() is IServiceSecurity security)
            {
                result = security.IsAllowableActivity(_container.SecurityTokens, PermissionFactory<Create, IFileInspectionPlan>.Get());
            }
            return result;
        }

        public RelayCommand Wire(T i_Vm)
        {
            this.ViewModel = i_Vm;
            return new RelayCommand(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
