using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Beehive.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Shared;
using Honeycomb.Shared.Store;
using INode = Honeycomb.Sdk.v1_0.Adapter.Service.Nodes.INode;

namespace Beehive.Views.BackstageViews.DetailsView.Commands {
  using Galvonia.UnityBootstrap;
  /// <summary>
  ///   Contains the ICreateNewVersionCommand implementation. This command is responsable of a new Revision in this Cad.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface ICreateNewVersionCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  Creates the revision in the backend.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   Only works if the Cad is selected and not busy processing something eles else.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    ///   Sets this object as the command ViewModel's CreateNewVersionCommand.
    /// </summary>
    /// <param name="i_Vm"> Target object for this command</param>
    /// <returns> This RelayCommand Object</returns>
    RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IDeleteFileCommand implementation. This command is responsable of deleting an executable from the
  ///   queue.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IDeleteItemCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  Removes the selected file from the queue.
    /// </summary>
    /// <param name="i_Obj"> A  object. Not Used</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   Only works if the item is Cad or an Executable.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's DeleteItemCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IDiscardChangesCommand implementation. This command is responsable of removing from the backend the
  ///   lastest changes.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IDiscardChangesCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Discard the changes made the backend for the selected Cad.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not Used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the backend is not busy processing or there is something pending to be saved.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not Used</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's DiscardChangesCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IDownloadCommand implementation. This command is responsable of downloading the .rst archive of the
  ///   Cad.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IDownloadCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Downloads the selected Revision of the Cad.
    /// </summary>
    /// <param name="i_Obj"> The selected Instance</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   Only works if the Cad is selected,at least a Revision is checked, the backend has no changes pending and the backend
    ///   or service are not busy processing anything.
    /// </summary>
    /// <param name="i_Obj"> The selected Instance</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's DownloadCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IEditInspectionPlanCommand implementation. This command is responsable of opening the Inspection Plan
  ///   Editor window.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IEditInspectionPlanCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Opens the Inspection Plan edition window to edit the selected Inspection Plan.
    /// </summary>
    /// <param name="i_Obj"> The InspectionPlan selected.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the service or the backend are not busy processing and there is at least one Inspection
    ///   Plan selected.
    /// </summary>
    /// <param name="i_Obj"> A InspectionPlan object.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's EditInspectionPlanCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IEditMeasurementRoutineCommand implementation. This command is responsable of opening the
  ///   Measurement Settings window.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IEditMeasurementRoutineCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Opens the Measurement Settings window to edit the selected Measurement Routine.
    /// </summary>
    /// <param name="i_Obj"> The Measurment Routine selected.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the service or the backend are not busy processing and there is a Measurement Routine
    ///   loaded in the queue.
    /// </summary>
    /// <param name="i_Obj"> A  object.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's EditMeasurementRoutineCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IInitiateWorkflowCommand implementation. This command is responsable of upstreaming the pending
  ///   changes to the Cloud or Host service and starting the measure workflow.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IInitiateWorkflowCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Upstreams and Initiate the Workflow for the service to start measuring.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   <para>
    ///   This command only works if the queue is not empty, the service or backend are not Busy processing, and the
    ///   Queue is not
    ///   overwriting soon. Also,it depends on the service.
    ///   </para>To start a measurement with Inspect the queue has to meet the following requirements:
    ///   <remarks>1. It has to have at least ONE element.</remarks>
    ///   <remarks>2. All files in the queue shoud have same name.</remarks>
    ///   <remarks>
    ///   If the Backend is Cloud: A measurement queue should have cad files but only ONE Inspection Plan and no
    ///   measurement
    ///   routines.
    ///   </remarks>
    ///   <remarks>
    ///   If the Backend is Host: A measurement queue can contain Cad files. This Cad files should be in a READY mode
    ///   (Started is not ready).
    ///   This queue can only Contain EITHER Inspection Plans or Measurement Routines.
    ///   <para>If it contains Inspection Plans it should have only ONE Inspection Plan.</para>
    ///   <para> If it contains Measurement Routines it should contain at least one but no Cad files or Inspection Plans.
    ///   </para>
    ///   </remarks>
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's InitiateWorkflowCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the INewInpectionPlanFromPlanCommand implementation. This command is responsable of creating a new Inspection
  ///   Plan from the selected Cad or a Revision and adds it to the queue.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewInpectionPlanFromPlanCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  Creates the Inspection Plan item in the backend and adds it to the queue.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the backend is not busy processing, the queue is not being overwritten and the
    ///   selected
    ///   item is a Revision or a Cad.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's NewInpectionPlanFromPlanCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the INewInspectionPlanFromCadCommand implementation. This command is responsable of creating a new
  ///   Inspection Plan from the selected Cad and adds it to the queue.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewInspectionPlanFromCadCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  Creates the Inspection Plan item in the backend and adds it to the queue.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the backend is not busy processing, the queue is not being overwritten and the
    ///   selected
    ///   item is a Cad.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's NewInspectionPlanFromCadCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the INewRevisionCommand implementation. This command is responsable of creating a new Revision
  ///   in the selected Cad of the tree.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewRevisionCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Creates a new Revision in the selected Cad.
    /// </summary>
    void ExecuteCommand();

    /// <summary>
    ///   This command only works if the service or the backend are not busy procesing, the queue is not being overwriten and
    ///   the selected items are only Cads.
    /// </summary>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand();

    /// <summary>
    /// Sets this object as the command ViewModel's NewRevisionCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand Wire(Object i_Vm);
  }

  /// <summary>
  ///   Contains the INewRoutineFromCadCommand implementation. This command is responsable of creating a new Measurement
  ///   Routine from the selected Cad.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewRoutineFromCadCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  When Confirmed shows  the Measurement Settings window for editing the Routine creation.
    /// </summary>
    /// <param name="i_Obj"> A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This commnad only works if the backend is not busy processing, the queue is not being overwritten and the
    ///   selected
    ///   item is a Cad.
    /// </summary>
    /// <param name="i_Obj"> A  object. Not used.</param>
    /// <returns> True if this command can be executed.</returns>
    Boolean CanExecuteCommand(Object i_Obj);


    /// <summary>
    /// Sets this object as the command ViewModel's NewRoutineFromCadCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the INewRoutineFromPlanCommand implementation. This command is responsable of creating a new Measurement
  ///   Routine from the selected Inspection Plan and adds it to the queue.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewRoutineFromPlanCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  Creates the Measurement Routine in the backend.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works if the backend is not busy processing and the queue is not being overwritten.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's NewRoutineFromPlanCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the INewRoutineFromRoutineCommand implementation. This command is responsable of cloning the Selected
  ///   Routine
  ///   and adding it to the Queue.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface INewRoutineFromRoutineCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  When Confirmed opens the Measurement Settings Window for editing the new Measurement Routine.Clones the selected
    ///  Routine in the backend.
    /// </summary>
    /// <param name="i_Obj"> A  object. Not used.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This commnad only works if the backend is not busy processing, the queue is not being overwritten and the
    ///   selected
    ///   item is a Measurement Routine.
    /// </summary>
    /// <param name="i_Obj">  A  object. Not used.</param>
    /// <returns> True if this command can be executed.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's NewRoutineFromRoutineCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IOpenCadCommand implementation. This command is responsable of creating a new Instance of the IOpenCad
  ///   interface to open the .rst file.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IOpenCadCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  This function opens the given .rst archive in a new Instance of Inspect.
    /// </summary>
    /// <param name="i_Obj"> The path to the .rst file.</param>
    void ExecuteCommand(Object i_Obj);

    /// <summary>
    ///   This command only works with .rst files.
    /// </summary>
    /// <param name="i_Obj"> The path to the .rst file.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(Object i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's OpenCadCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<Object> Wire(DynamicViewModelBase i_Vm);
  }
}
