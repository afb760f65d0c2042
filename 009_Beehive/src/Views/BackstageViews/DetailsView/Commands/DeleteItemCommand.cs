/*
 * Deletes a file shown in the details view after the user confirms, then updates the matching file
 * group in the selected details. The deletion runs on a background task through the parent service
 * of the item selected in the navigation service, and the item is marked busy while it runs. Four
 * kinds of file are handled the same way: measurement routines, inspection plans, CAD files and
 * other files. Measurement routine deletions are also announced through the mediator.
 * CanExecuteCommand asks the parent service for the Delete permission that fits the file's kind.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Beehive.Interfaces;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.Controls.StatusBarControl;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Beehive.Properties;

// ReSharper disable UnusedVariable
// ReSharper disable TooManyChainedReferences
// ReSharper disable EntityNameCapturedOnly.Local

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
  public class DeleteItemCommand : IRelayCanExecuteParamCommand<object>, IDeleteItemCommand
  {
    private readonly IHoneycombContainer _container;
    private readonly INavigationService _navigationService;
    private readonly MessageBoxService _messageBoxService;
    private readonly IMediator _mediator;

    public DynamicViewModelBase ViewModel { get; set; }
    public DeleteItemCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService, IMediator i_Mediator)
    {
      _container = i_Container;
      _navigationService = i_NavigationService;
      _messageBoxService = i_MessageBoxService;
      _mediator = i_Mediator;
    }

    /// <summary>
    /// Reads the current selection from the navigation service rather than from the bound view
    /// model, so it acts on whatever item and details are selected when it runs.
    /// </summary>
    public async void ExecuteCommand(object i_Obj)
    {
      // Any argument that is not a File ends the command with no message.
      if ( !( i_Obj is File node ) )
      {
        return;
      }

      // A selected item without a parent service cannot perform the deletion, so the command stops
      // before any confirmation is shown.
      var workingNode = _navigationService?.SelectedItem;
      if ( workingNode?.GetParentService() == null )
      {
        return;
      }

      var workingDetails = _navigationService?.SelectedDetails;
      if ( workingDetails == null )
      {
        return;
      }

      var workingParentService = _navigationService?.SelectedItem?.GetParentService();
      if ( workingParentService == null )
      {
        return;
      }

      // Each file kind is handled in its own block, and answering anything but Yes to the
      // confirmation returns from the whole method.
      if ( node.Current is IFileMeasurementRoutine )
      {
        var branch = node.Current as IBranchable;
        // For routines the confirmation text also carries the branch name, padded with spaces; if
        // the object is not IBranchable, the null branch gives an empty name.
        if ( ConfirmCancelDelete( Resources.ViewBacktage_ConfirmCancelDelete_Routine, " " + node.Current.Name + " " + branch?.Branch.Name ) )
        {
          return;
        }

        // IsBusy is set before the await and cleared in finally, so the item's busy state is reset
        // even when the delete throws.
        workingNode.IsBusy = true;
        try
        {
          // The service call runs on the thread pool, and ConfigureAwait(true) brings the rest of
          // the method back to the captured context, so the collection updates and IsBusy changes
          // below run there.
          var result = await Task.Run( async () =>
                                       {
                                         return await workingParentService.Delete( _container.SecurityTokens, node.Current, null, null ).ConfigureAwait( false );
                                       } ).ConfigureAwait( true );


          // Item1 of the returned tuple reports success. For this kind, a failed result without an
          // exception leaves the view unchanged and shows nothing.
          if ( result.Item1 )
          {
            // Only routine deletions notify other colleagues, sending the deleted object's UID
            // with the message.
            await _mediator.NotifyColleagues( MediatorMessages.MeasurementRoutineDeleted, node.Current?.UID );

            // Groups are matched by comparing Current with ==, which on these interface types is a
            // reference comparison. For example, a group holding two branches keeps one after the
            // first delete and is removed after the second.
            var fileMeasurementRoutine = workingDetails.FileMeasurementRoutines.FirstOrDefault( i_X => i_X.Current == node.Current );
            if ( fileMeasurementRoutine != null )
            {
              fileMeasurementRoutine.Branches.Remove( node );
              if ( fileMeasurementRoutine.Branches.Count == 0 )
              {
                workingDetails.FileMeasurementRoutines.Remove( fileMeasurementRoutine );
              }
            }
          }
        }
        catch ( Exception e )
        {
          // The innermost exception's message is shown, so wrapped exceptions from the task
          // surface their root cause.
          _messageBoxService.ShowError( e.GetInnermostException().Message );
        }
        finally
        {
          workingNode.IsBusy = false;
        }
      }

      if ( node.Current is IFileInspectionPlan )
      {
        if ( ConfirmCancelDelete( Resources.ViewBacktage_ConfirmCancelDelete_InspectionPlane, node.Current.Name ) )
        {
          return;
        }

        workingNode.IsBusy = true;
        try
        {
          var result = await Task.Run( async () =>
                                       {
                                         return await workingParentService.Delete( _container.SecurityTokens, node.Current, null, null ).ConfigureAwait( false );
                                       } ).ConfigureAwait( true );
          if ( result.Item1 )
          {
            var fileInspectionPlan = workingDetails.FileInspectionPlans.FirstOrDefault( i_X => i_X.Current == node.Current );
            if ( fileInspectionPlan != null )
            {
              fileInspectionPlan.Branches.Remove( node );
              if ( fileInspectionPlan.Branches.Count == 0 )
              {
                workingDetails.FileInspectionPlans.Remove( fileInspectionPlan );
              }
            }
          }
        }
        catch ( Exception e )
        {
          _messageBoxService.ShowError( e.GetInnermostException().Message );
        }
        finally
        {
          workingNode.IsBusy = false;
        }
      }

      if ( node.Current is IFileCAD )
      {
        if ( ConfirmCancelDelete( Resources.ViewBacktage_ConfirmCancelDelete_Cad, node.Current.Name ) )
        {
          return;
        }

        workingNode.IsBusy = true;
        try
        {
          var result = await Task.Run( async () =>
                                       {
                                         return await workingParentService.Delete( _container.SecurityTokens, node.Current, null, null ).ConfigureAwait( false );
                                       } ).ConfigureAwait( true );

          // Unlike the routine and inspection plan blocks, a failed CAD delete passes Item2 of the
          // result to a warning box.
          if ( result.Item1 )
          {
            var fileCAD = workingDetails.FileCads.FirstOrDefault( i_X => i_X.Current == node.Current );
            if ( fileCAD != null )
            {
              fileCAD.Branches.Remove( node );
              if ( fileCAD.Branches.Count == 0 )
              {
                workingDetails.FileCads.Remove( fileCAD );
              }
            }
          }
          else
          {
            _messageBoxService.ShowWarning( result.Item2 );
          }
        }
        catch ( Exception e )
        {
          _messageBoxService.ShowError( e.GetInnermostException().Message );
        }
        finally
        {
          workingNode.IsBusy = false;
        }
      }

      if ( node.Current is IFileOther )
      {
        if ( ConfirmCancelDelete( Resources.ViewBacktage_ConfirmCancelDelete_OtherFile, node.Current.Name ) )
        {
          return;
        }

        workingNode.IsBusy = true;
        try
        {
          var result = await Task.Run( async () =>
                                       {
                                         return await workingParentService.Delete( _container.SecurityTokens, node.Current, null, null ).ConfigureAwait( false );
                                       } ).ConfigureAwait( true );
          if ( result.Item1 )
          {
            var fileOther = workingDetails.FileOthers.FirstOrDefault( i_X => i_X.Current == node.Current );
            if ( fileOther != null )
            {
              fileOther.Branches.Remove( node );
              if ( fileOther.Branches.Count == 0 )
              {
                workingDetails.FileOthers.Remove( fileOther );
              }
            }
          }
        }
        catch ( Exception e )
        {
          _messageBoxService.ShowError( e.GetInnermostException().Message );
        }
        finally
        {
          workingNode.IsBusy = false;
        }
      }
    }

    /// <summary>
    /// Returns false for non-File arguments. Otherwise it starts from whether an item is selected
    /// and has a parent service.
    /// </summary>
    public bool CanExecuteCommand( object i_Obj )
    {
      if ( !( i_Obj is File node ) )
      {
        return false;
      }

      var isComEnabled = _navigationService?.SelectedItem != null;

      var selectedItem = _navigationService?.SelectedItem;
      if( selectedItem?.GetParentService() == null )
      {
        isComEnabled = false;
      }

      // If the parent service implements IServiceSecurity, its answer for the file kind's Delete
      // permission replaces the selection check. Without it, the selection check alone decides.
      var serviceSecurity = _navigationService?.SelectedItem?.GetParentService() as IServiceSecurity;
      if( ( node.Current is IFileMeasurementRoutine ) && serviceSecurity != null )
      {
        isComEnabled = ( serviceSecurity ).IsAllowableActivity( _container.SecurityTokens, PermissionFactory<Delete, IFileMeasurementRoutine>.Get(), null, null );
      }

      if( ( node.Current is IFileInspectionPlan ) && serviceSecurity != null )
      {
        isComEnabled = ( serviceSecurity ).IsAllowableActivity( _container.SecurityTokens, PermissionFactory<Delete, IFileInspectionPlan>.Get(), null, null );
      }

      if( ( node.Current is IFileCAD ) && serviceSecurity != null )
      {
        isComEnabled = ( serviceSecurity ).IsAllowableActivity( _container.SecurityTokens, PermissionFactory<Delete, IFileCAD>.Get(), null, null );
      }

      if( ( node.Current is IFileOther ) && serviceSecurity != null )
      {
        isComEnabled = ( serviceSecurity ).IsAllowableActivity( _container.SecurityTokens, PermissionFactory<Delete, IFileOther>.Get(), null, null );
      }

      return isComEnabled;
    }

    /// <summary>
    /// Stores the view model and returns a relay command bound to this object's execute and
    /// can-execute methods.
    /// </summary>
    public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
    {
      ViewModel = i_Vm;

      return new RelayCommand<object>( ExecuteCommand, CanExecuteCommand );
    }

    /// <summary>
    /// Returns true when the user did not choose Yes, meaning the delete should be cancelled. The
    /// generic resource is formatted with the kind-specific message as its first argument and the
    /// file name as its second.
    /// </summary>
    private bool ConfirmCancelDelete( string i_DeleteConfirmMessage, string i_DeleteFileName )
    {
      var result = _messageBoxService.ShowYesNo( string.Format( Resources.ViewBacktage_ConfirmCancelDelete_Generic, i_DeleteConfirmMessage, i_DeleteFileName ) ); // message, caption, icon, owner
      return result != DialogResults.Yes;
    }
  }
}
