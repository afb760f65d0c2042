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
  ///   Contains the IAddCadCommand implementation. This command is responsible of adding a new Cad to the Tree.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IAddCadCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DynamicViewModelBase ViewModel { get; set; }

    /// <summary>
    ///  This function creates a Cad object and adds it to the Tree.
    /// </summary>
    /// <param name="i_Obj"> The Cad object to be added.</param>
    void ExecuteCommand(IBranchable i_Obj);

    /// <summary>
    ///   Use this to check if the command is enabled.
    /// </summary>
    /// <param name="i_Obj"> The Model Object.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(IBranchable i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's AddCadCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<IBranchable> Wire(DynamicViewModelBase i_Vm);
  }

  /// <summary>
  ///   Contains the IDeleteRevisionCommand implementation. This command is responsable of deleting a Revision from a
  ///   Cad.
  /// </summary>
  [Unity(Type = UnityType.Singletone)]
  public interface IDeleteRevisionCommand {
    /// <summary>
    ///  Represents the ViewModel object.
    /// </summary>
    DetailsViewModel ViewModel { get; set; }

    /// <summary>
    ///  Deletes the Revision from the backend adn then from the Queue.
    /// </summary>
    /// <param name="i_Obj"> A  object. Not Used.</param>
    void ExecuteCommand(IBranchable i_Obj);

    /// <summary>
    ///   <para>Only works if the backend or service are not busy processing and the selected  item is a Revision.</para>
    ///   <remarks> The Local Cloud backend does not allow deleting the Original Revision (RevisionId =0).</remarks>
    /// </summary>
    /// <param name="i_Obj">  A  object. Not Used.</param>
    /// <returns> True if this command is available.</returns>
    Boolean CanExecuteCommand(IBranchable i_Obj);

    /// <summary>
    /// Sets this object as the command ViewModel's DeleteRevisionCommand.
    /// </summary>
    /// <param name="i_Vm">Target object for this command</param>
    /// <returns>This RelayCommand Object</returns>
    RelayCommand<IBranchable> Wire(DynamicViewModelBase i_Vm);
  }
}
