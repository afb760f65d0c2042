/*
 * Deletes one revision (branch) of the selected item after a yes/no confirmation. DeleteAt on the
 * parent service runs on a background task. A successful delete removes the branch from the
 * details' revision list, and failures are logged and shown in a message box. The item is marked
 * busy during the call.
 */
using System;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.Controls.StatusBarControl;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using NLog;

// ReSharper disable UnusedVariable
namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
  public class DeleteRevisionCommand : IRelayCanExecuteParamCommand<IBranchable>, IDeleteRevisionCommand
  {
    private readonly IHoneycombContainer _container;
    private readonly INavigationService _navigationService;
    private readonly MessageBoxService _messageBoxService;

    public DetailsViewModel ViewModel { get; set; }

    readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public DeleteRevisionCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService)
    {
      _container = i_Container;
      _navigationService = i_NavigationService;
      _messageBoxService = i_MessageBoxService;
    }

    /// <summary>
    /// Does nothing unless a branch is passed and the selection has details and a parent service
    /// that implements IServiceBranchable.
    /// </summary>
    public async void ExecuteCommand(IBranchable i_SelectedBranch)
    {
      if ( i_SelectedBranch == null )
      {
        return;
      }

      var workingItem = _navigationService?.SelectedItem;
      if ( workingItem?.GetParentService() == null )
      {
        return;
      }

      var workingDetails = _navigationService?.SelectedDetails;
      if ( workingDetails == null )
      {
        return;
      }

      var workingParentService = _navigationService?.SelectedItem?.GetParentService() as IServiceBranchable;
      if ( workingParentService == null )
      {
        return;
      }

      // A branch with a blank name is reported as no revision selected, and no deletion is
      // attempted.
      if ( string.IsNullOrWhiteSpace( i_SelectedBranch.Branch.Name ) )

      {
        _messageBoxService.ShowError( Resources.ViewBackstage_RevisionNotSelected_Error ); // message, caption, icon, owner
      }
      else
      {
        var userResponse = _messageBoxService.ShowYesNo( string.Format( Resources.ViewBackstage_DeleteRevisionGeneric_Text, workingItem.Name, i_SelectedBranch.Branch.Name) ); // message, caption, icon, owner
        if ( userResponse == DialogResults.Yes )
        {
          // IsBusy is cleared in finally on every path after the confirmation, including thrown
          // errors.
          workingItem.IsBusy = true;
          try
          {
            var result = await Task.Run( async () =>
                                         {
                                           return await workingParentService.DeleteAt( _container.SecurityTokens, i_SelectedBranch, null, null ).ConfigureAwait( false );
                                         } ).ConfigureAwait( true );
            if( result.Item1 )
            {
              // The revision list is changed only when it does not hold exactly one entry. A list
              // of one keeps its entry after a successful delete.
              if ( workingDetails.Revisions.Count != 1 )
              {
                workingDetails.Revisions.Remove( i_SelectedBranch );
              }
            }
            else
            {
              // A failure with an empty message ends silently. A non-empty message is thrown so
              // that the catch below logs it and shows it.
              if ( !string.IsNullOrEmpty( result.Item2 ) )
              {
                throw new Exception( result.Item2 );
              }
            }

          }
          catch( Exception e )
          {
            _logger.Error( e );
            _messageBoxService.ShowError( e.Message ); // message, title, image, owner
          }
          finally
          {
            workingItem.IsBusy = false;
          }
        }
      }
    }

    /// <summary>
    /// Enabled when an item is selected, unless the parent service implements IServiceSecurity. In
    /// that case the permission answer from the service alone decides.
    /// </summary>
    public bool CanExecuteCommand( IBranchable i_SelectedBranch )
    {
      var isComEnabled = _navigationService?.SelectedItem != null;

      if( _navigationService?.SelectedItem?.GetParentService() is IServiceSecurity serviceSecurity )
      {
        isComEnabled = ( serviceSecurity ).IsAllowableActivity( _container.SecurityTokens, PermissionFactory<Create, IFileMeasurementRoutine>.Get(), null, null );
      }

      return isComEnabled;
    }

    /// <summary>
    /// The as cast leaves ViewModel null when the view model passed in is not a DetailsViewModel.
    /// </summary>
    public RelayCommand<IBranchable> Wire(DynamicViewModelBase i_Vm )
    {
      ViewModel = i_Vm as DetailsViewModel;
      return new RelayCommand<IBranchable>( ExecuteCommand, CanExecuteCommand );
    }
  }
}
