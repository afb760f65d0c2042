/*
 * Discards local changes to a file. It purges the file's remote-cleanable data on a background
 * task, then clears the file's modified and downloaded flags and has the view model refresh its
 * version buttons. It exposes a progress handler and a cancellation source for progress reporting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.Controls.StatusBarControl;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Honeycomb.Shared.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using NLog;

// ReSharper disable UnusedVariable

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
  public class DiscardChangesCommand : IRelayCanExecuteParamCommand<object>, IDiscardChangesCommand, IExecutionProgressSource
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly IHoneycombContainer _container;
    private readonly INavigationService _navigationService;
    private readonly MessageBoxService _messageBoxService;
    public DetailsViewModel ViewModel { get; set; }

    /// <summary>
    /// The progress handler is created once in the constructor.
    /// </summary>
    public Progress<IProgressProvider> CurrentProgressHandler { get; private set; }
    /// <summary>
    /// The cancellation source is replaced each time the command executes, so readers see the
    /// source for the latest run.
    /// </summary>
    public CancellationTokenSource CurrentCancellationTokenSource { get; private set; }

    public DiscardChangesCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
    {
      _container = i_Container;
      _navigationService = i_NavigationService;
      _messageBoxService = i_MessageBoxService;
      CurrentProgressHandler = new Progress<IProgressProvider>();
      CurrentCancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Exceptions inside the try are logged and shown, and the item's busy flag is always cleared
    /// afterwards.
    /// </summary>
    public async void ExecuteCommand(object i_Obj)
    {
      if (!(i_Obj is File file))
      {
        return;
      }

      CurrentCancellationTokenSource = new CancellationTokenSource();

      var workingItem = _navigationService?.SelectedItem;
      if ( workingItem?.GetParentService() == null )
      {
        return;
      }

      workingItem.IsBusy = true;
      try
      {
        // Purge is called only for files whose Current implements IFileRemoteCleanable. Other
        // files skip straight to the flag reset.
        if( file.Current is IFileRemoteCleanable deletable )
        {
          await Task.Run(async () =>
                         {
                           return await deletable.Purge().ConfigureAwait( true );
                         } ).ConfigureAwait( true );
        }

        // Both flags are reset after a successful purge, or when no purge is needed.
        // CanExecuteCommand then reports false for this file.
        file.IsFileModified = false;
        file.IsFileDownloaded = false;

        // ViewModel must have been set through Wire with a DetailsViewModel. Otherwise this line
        // throws, and the catch below reports the error.
        ViewModel.RaiseCanExecuteChangeOnVersionButtons();
      }
      catch( Exception e )
      {
        Logger.Error( e );
        _messageBoxService.ShowError( Utility.GetInnermostException( e ).Message );
      }
      finally
      {
        workingItem.IsBusy = false;
      }
    }

    public bool CanExecuteCommand(object i_Obj)
    {
      var isComEnabled = _navigationService?.SelectedItem != null;

      var file = i_Obj as File;
      if (file == null)
      {
        isComEnabled = false;
      }

      var isRemote = ( file?.Current is IFileRemoteCleanable );

      // With a security-aware parent service, the command is enabled only for a downloaded,
      // modified, remote-cleanable file, and only when the Update permission is allowed. Without
      // one, a selected item and a File argument are enough.
      if (_navigationService?.SelectedItem?.GetParentService() is IServiceSecurity serviceSecurity && file != null)
      {
        isComEnabled = (file.IsFileDownloaded && isRemote && file.IsFileModified)
                       && serviceSecurity.IsAllowableActivity(_container.SecurityTokens, PermissionFactory<Update, IFileMeasurementRoutine>.Get(), null, null);
      }

      return isComEnabled;
    }

    public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
    {
      ViewModel = i_Vm as DetailsViewModel;
      return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
    }
  }
}
