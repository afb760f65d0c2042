/*
 * Lets the user pick a local file and store it as a new measurement routine under the revision
 * selected in the navigation service. ExecuteCommand shows a file dialog whose filters come from
 * CreateFileFilters. It then creates an empty routine node through the selected item's parent
 * service, attaches the file, picks an application adapter, asks for a name and saves the node
 * with Update. Both service calls run through Task.Run while the selected tree node is flagged
 * busy. CanExecuteCommand gates the command on a selection and, for secured services, on Create
 * permission, and Wire binds both methods into a RelayCommand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Shared;
using Honeycomb.Shared.Interfaces;
using File = Beehive.Views.BackstageViews.BrowserView.Models.File;

namespace Beehive.Views.BackstageViews.DetailsView.Commands {
  public class AddRoutineCommand<T> : IRelayCanExecuteCommand<T>, IAddRoutineCommand<T>, IExecutionProgressSource {
    #region Fields

    private readonly IHoneycombContainer _container;
    private readonly INavigationService _navigationService;
    private readonly MessageBoxService _messageBoxService;
    private readonly IMultipleServiceResolution _multipleServiceResolution;

    #endregion

    #region Properties

    public T ViewModel { get; set; }
    /// <summary>
    /// Passed to the adapter resolver, together with the token of CurrentCancellationTokenSource,
    /// when the dialog filter does not identify an adapter.
    /// </summary>
    public Progress<IProgressProvider> CurrentProgressHandler { get; }
    /// <summary>
    /// Created once in the constructor and not replaced here, so every run shares one token.
    /// </summary>
    public CancellationTokenSource CurrentCancellationTokenSource { get; }

    #endregion

    #region Constructors

    public AddRoutineCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService,
      IMultipleServiceResolution i_MultipleServiceResolution, MessageBoxService i_MessageBoxService) {
      _container = i_Container;
      _navigationService = i_NavigationService;
      _multipleServiceResolution = i_MultipleServiceResolution;
      _messageBoxService = i_MessageBoxService;

      CurrentProgressHandler = new Progress<IProgressProvider>();
      CurrentCancellationTokenSource = new CancellationTokenSource();
    }

    #endregion

    #region IAddRoutineCommand Members
    /// <summary>
    /// Builds an OpenFileDialog filter with one "Name (patterns)|patterns" pair per adapter, in
    /// adapter order, followed by an all-files pair. Extensions with a leading dot get a "*" prefix
    /// and are joined with ";", so an adapter named A with ".prg" and ".dat" yields "A
    /// (*.prg;*.dat)|*.prg;*.dat". With no adapters the result is just the all-files pair.
    /// </summary>
    private static string CreateFileFilters(IEnumerable<IAdapterApplication> i_ApplicationAdaptors) {
      string cmcFilter = string.Empty;

      foreach (IAdapterApplication loopAdaptor in i_ApplicationAdaptors) {
        string extensions = null;
        foreach (string ext in loopAdaptor.SupportedFileTypes) {
          string workingExt = ext;
          if (workingExt.StartsWith(".")) {
            workingExt = "*" + workingExt;
          }
          extensions = string.IsNullOrWhiteSpace(extensions) ? workingExt : extensions + ";" + workingExt;
        }

        string adapterFilter = $"{loopAdaptor.Name} ({extensions})|{extensions}";
        cmcFilter = string.IsNullOrWhiteSpace(cmcFilter) ? adapterFilter : cmcFilter + "|" + adapterFilter;
      }

      string all = $"{Resources.ViewBackstage_AllFiles_Filter} ({"*.*"})|{"*.*"}";
      cmcFilter = string.IsNullOrWhiteSpace(cmcFilter) ? all : cmcFilter + "|" + all;

      return cmcFilter;
    }

    public async void ExecuteCommand() {
      List<IApplicationMeasurementRoutine> applicationAdaptors =
        _container.Applications.OfType<IApplicationMeasurementRoutine>().ToList();
      var fileBrowser = new Microsoft.Win32.OpenFileDialog {
        Multiselect = false,
        CheckFileExists = true,
        Title = Resources.ViewBackstage_SelectMeasurementRoutineDialog_Title,
        Filter = CreateFileFilters(applicationAdaptors)
      };

      if (fileBrowser.ShowDialog().GetValueOrDefault()) {
        string file = fileBrowser.FileName;
        if (string.IsNullOrEmpty(file)) {
          return;
        }

        // A missing selection, details or parent service ends the command silently, before the
        // node is marked busy.
        TreeNode workingItem = _navigationService?.SelectedItem;
        if (workingItem == null) {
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
          workingItem.IsBusy = true;

          // The node is created under the revision selected in the details view. Only an
          // IFileRemote result goes on, so a null or other result ends the run with no message.
          Tuple<INode, string> creationTuple = await Task.Run(
              async () =>
                await workingParentService.Create<IFileMeasurementRoutine>(_container.SecurityTokens,
                  workingDetails.SelectedRevision))
            ;

          if (creationTuple?.Item1 is IFileRemote remoteFile) {
            remoteFile.AddFile(file);

            // FilterIndex is 1-based and the filters list adapters in the same order. With two
            // adapters, index 2 picks applicationAdaptors[1], while index 3, the all-files entry,
            // falls through to the resolver, whose task is waited on with .Result.
            IApplicationMeasurementRoutine selectedApplicationAdapter =
              fileBrowser.FilterIndex >= 1 && fileBrowser.FilterIndex <= applicationAdaptors.Count()
                ? applicationAdaptors[fileBrowser.FilterIndex - 1]
                : _multipleServiceResolution.ResolveAdapter<IApplicationMeasurementRoutine>(
                  applicationAdaptors,
                  remoteFile,
                  CurrentCancellationTokenSource.Token,
                  CurrentProgressHandler).Result;

            // If no adapter is resolved, the created node is not passed to Update.
            if (selectedApplicationAdapter == null) {
              return;
            }

            // The default name is the file name without its extension, e.g. "Part1" for
            // "C:\data\Part1.prg", unless the adapter can detect a name from the file.
            string defaultName = Path.GetFileNameWithoutExtension(file);

            if (selectedApplicationAdapter is IApplicationAuxiliaryName auxName) {
              defaultName = await auxName.DetectName(remoteFile);
            }

            var inpBox = new InputBox();
            // Cancelling the name prompt ends the run before anything is saved.
            if (!inpBox.ShowDialog(Resources.ViewBackstage_NameRoutineDialog_Title, defaultName)) {
              return;
            }

            remoteFile.Name = inpBox.Response;

            // Adapters that know companion files add them here, so they are sent in the same
            // Update.
            if (selectedApplicationAdapter is IApplicationAuxiliaryFiles mruAdapter) {
              await mruAdapter.DetectAndAppendAuxiliaryFiles(remoteFile);
            }

            Tuple<bool, string> op = await Task.Run(
                async () => await workingParentService.Update(_container.SecurityTokens, remoteFile))
              ;
            if (op.Item1) {
              // A routine whose name matches the saved one gets the new file as a branch;
              // otherwise the file becomes a new routine entry.
              File remoteVm = workingDetails.FileMeasurementRoutines.FirstOrDefault(i_X => i_X.Current.Name == remoteFile.Name);
              if (remoteVm != null) {
                remoteVm.Branches.Add(new File(remoteFile, workingParentService));
              } else {
                workingDetails.FileMeasurementRoutines.Add(new File(remoteFile, workingParentService));
              }
            } else {
              if (!string.IsNullOrEmpty(op.Item2)) {
                _messageBoxService.ShowWarning(op.Item2);
              }
            }
          }
        }
        catch (Exception e) {
          // Only the innermost exception's message is shown, and the finally block still clears
          // the busy flag.
          _messageBoxService.ShowError(e.GetInnermostException().Message);
        }
        finally {
          workingItem.IsBusy = false;
        }
      }
    }

    /// <summary>
    /// True whenever something is selected, but a secured parent service replaces that with its
    /// Create permission check for file measurement routines.
    /// </summary>
    public bool CanExecuteCommand() {
      bool retval = _navigationService?.SelectedItem != null;

      if (_navigationService?.SelectedItem?.GetParentService() is IServiceSecurity securedService) {
        retval = securedService.IsAllowableActivity(_container.SecurityTokens,
          PermissionFactory<Create, IFileMeasurementRoutine>.Get());
      }

      return retval;
    }

    /// <summary>
    /// Stores the view model and returns a RelayCommand bound to this instance's execute and
    /// can-execute methods.
    /// </summary>
    public RelayCommand Wire(T i_Vm) {
      ViewModel = i_Vm;

      return new RelayCommand(ExecuteCommand, CanExecuteCommand);
    }

    #endregion
  }
}
