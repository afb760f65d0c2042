/*
 * Uploads a modified local copy of a measurement routine as a new version and then discards the
 * local copy. ExecuteCommand creates a routine node from the routine's current node through the
 * selected item's parent service. It attaches the first local file and any matching .xml file,
 * saves with Update and records the result in the details view. After a successful save,
 * DiscardChanges purges the local data and clears the flags that CanExecuteCommand checks, so the
 * command disables itself until the routine is downloaded and modified again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Shared.Interfaces;
using NLog;
using File = Beehive.Views.BackstageViews.BrowserView.Models.File;

namespace Beehive.Views.BackstageViews.DetailsView.Commands {
  public class CreateNewVersionCommand : IRelayCanExecuteParamCommand<object>, ICreateNewVersionCommand, IExecutionProgressSource {
    #region Fields

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly IHoneycombContainer _container;
    private readonly INavigationService _navigationService;
    private readonly MessageBoxService _messageBoxService;

    #endregion

    #region Properties

    public DynamicViewModelBase ViewModel { get; set; }
    public Progress<IProgressProvider> CurrentProgressHandler { get; }
    /// <summary>
    /// Replaced with a fresh source at the start of each run.
    /// </summary>
    public CancellationTokenSource CurrentCancellationTokenSource { get; private set; }

    #endregion

    #region Constructors

    public CreateNewVersionCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService,
      MessageBoxService i_MessageBoxService) {
      _container = i_Container;
      _navigationService = i_NavigationService;
      _messageBoxService = i_MessageBoxService;

      CurrentProgressHandler = new Progress<IProgressProvider>();
      CurrentCancellationTokenSource = new CancellationTokenSource();
    }

    #endregion

    #region ICreateNewVersionCommand Members

    public async void ExecuteCommand(object i_Obj) {
      // Only a File view model with a current node can be versioned; anything else is ignored.
      if (!(i_Obj is File measurementRoutine) || !(measurementRoutine.Current != null)) {
        return;
      }

      CurrentCancellationTokenSource = new CancellationTokenSource();

      // This ParentService is used only for the new view-model entries; the parent service of the
      // selected item makes the create and update calls.
      IServiceCRUDable workingService = _navigationService?.ParentService;
      TreeNode workingNode = _navigationService?.SelectedItem;
      if (workingNode?.GetParentService() == null) {
        return;
      }

      Detail workingDetails = _navigationService?.SelectedDetails;
      if (workingDetails == null) {
        return;
      }

      IServiceCRUDable workingParentService = _navigationService?.SelectedItem?.GetParentService();
      if (workingParentService == null) {
        return;
      }

      try {
        workingNode.IsBusy = true;
        Tuple<INode, string> creationTuple = await Task.Run(
            async () =>
              await workingParentService.Create<IFileMeasurementRoutine>(_container.SecurityTokens,
                measurementRoutine.Current))
          ;

        if (creationTuple?.Item1 is IFileRemote remoteFile) {
          remoteFile.Name = measurementRoutine.Current.Name;

          // First throws on an empty file list, which lands in the catch and is shown as an error.
          // A missing local file ends the run silently.
          string localFile = measurementRoutine.Current.FileNames.First();
          if (!System.IO.File.Exists(localFile)) {
            return;
          }

          remoteFile.AddFile(localFile);

          // The companion path is the lowercased path with ".prg" replaced, e.g. "C:\R\Part.PRG"
          // becomes "c:\r\part.xml".
          string xmlFile = localFile.ToLower().Replace(".prg", ".xml");
          if (System.IO.File.Exists(xmlFile)) {
            remoteFile.AddFile(xmlFile);
          }

          Tuple<bool, string> op = await Task.Run(
              async () => await workingParentService.Update(_container.SecurityTokens, remoteFile))
            ;
          if (op.Item1) {
            File remoteVm = workingDetails.FileMeasurementRoutines.FirstOrDefault(i_X => i_X.Current.Name == remoteFile.Name);
            if (remoteVm != null) {
              remoteVm.Branches.Add(new File(remoteFile, workingService));
            } else {
              workingDetails.FileMeasurementRoutines.Add(new File(remoteFile, workingService));
            }

            // Runs only after a successful save, so a failed Update keeps the local changes.
            await DiscardChanges(measurementRoutine);
          } else {
            if (!string.IsNullOrEmpty(op.Item2)) {
              _messageBoxService.ShowWarning(op.Item2);
            }
          }
        }
      }
      catch (Exception e) {
        // The full exception is logged before only its innermost message is shown.
        Logger.Error(e);
        _messageBoxService.ShowError(e.GetInnermostException().Message);
      }
      finally {
        workingNode.IsBusy = false;
      }
    }

    /// <summary>
    /// Only nodes that support purging are cleared; for any other node the flags stay as they were.
    /// </summary>
    private async Task DiscardChanges(File i_File) {
      if (i_File.Current is IFileRemoteCleanable deletable) {
        await Task.Run(() => deletable.Purge());
        i_File.IsFileModified = false;
        i_File.IsFileDownloaded = false;
      }
    }

    /// <summary>
    /// Without a secured service, any File passes once something is selected. With one, the routine
    /// must also be downloaded and modified, and Update permission must be granted.
    /// </summary>
    public bool CanExecuteCommand(object i_Obj) {
      if (!(i_Obj is File measurementRoutine)) {
        return false;
      }

      bool retval = _navigationService?.SelectedItem != null;

      if (_navigationService?.SelectedItem?.GetParentService() is IServiceSecurity securedService) {
        retval = measurementRoutine.IsFileDownloaded && measurementRoutine.IsFileModified &&
                 securedService.IsAllowableActivity(_container.SecurityTokens,
                   PermissionFactory<Update, IFileMeasurementRoutine>.Get());
      }

      return retval;
    }

    public RelayCommand<object> Wire(DynamicViewModelBase i_Vm) {
      ViewModel = i_Vm;

      return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
    }

    #endregion
  }
}
