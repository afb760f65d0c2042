using System;
using System.Linq;
using System.Xml.Serialization;
using Beehive.Models.SortableCollectionComponent;
using Galvonia.Base;
using Galvonia.Commands;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Shared;
using Microsoft.Practices.ObjectBuilder2;

namespace Beehive.Views.BackstageViews.DetailsView.Commands {
  using Galvonia.UnityBootstrap;
  /// <summary>
  ///   Contains the IAddInspectionPlanCommand implementation. This command is responsable of adding an Inspection Plan
  ///   to the Tree.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IAddInspectionPlanCommand<T> {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    T ViewModel { get; set; }

    /// <summary>
    ///  Adds the Inspection Plan to the tree.
    /// </summary>
    void ExecuteCommand();

    /// <summary>
    ///   Use this to check if the command is enabled.
    /// </summary>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand();

    /// <summary>
    ///   Sets this object as the command ViewModel's AddInspectionPlanCommand.
    /// </summary>
    /// <param name="i_Vm"> Target object for this command</param>
    /// <returns> This RelayCommand Object</returns>
    RelayCommand Wire(T i_Vm);
  }

  /// <summary>
  ///   Contains the IAddRoutineCommand implementation. This command is responsable of adding a new executable from a Cad or
  ///   a Routine to the Tree.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IAddRoutineCommand<T> {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    T ViewModel { get; set; }

    /// <summary>
    ///  This function creates a new executable item from a cad or a routine and adds it to the tree.
    /// </summary>
    void ExecuteCommand();

    /// <summary>
    ///   Use this to check if the command is enabled. It return true by default for this command.
    /// </summary>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand();

    /// <summary>
    ///   Sets this object as the command ViewModel's AddRoutineCommand.
    /// </summary>
    /// <param name="i_Vm"> Target object for this command</param>
    /// <returns> This RelayCommand Object</returns>
    RelayCommand Wire(T i_Vm);
  }
}
