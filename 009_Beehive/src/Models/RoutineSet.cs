using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Beehive.Models.SortableCollectionComponent;
using Beehive.Views.BackstageViews.RoutineSetsWindow;
using Galvonia;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.UnityBootstrap;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Shared;
using Microsoft.Practices.ObjectBuilder2;

namespace Beehive.Models {
  [XmlRoot("RoutineSet")]
  public class RoutineSet : DynamicStatusViewModelBase {
    /// <summary>
    /// In design mode no view model or commands are resolved, so both stay null. Routines is always
    /// created, so HasChildren never sees null.
    /// </summary>
    public RoutineSet() {
      if(!IsInDesignMode) {
        RoutinesetsViewModel = IoC.Current.Container.GetInstance<RoutineSetsWindowViewModel>();
        MoveUpCommand = new RelayCommand(OnMoveUp, CanMoveUp);
        MoveDownCommand = new RelayCommand(OnMoveDown, CanMoveDown);
      }
      Routines = new ObservableCollection<RoutineSet>();
    }

    [XmlIgnore]
    public RelayCommand MoveUpCommand { get; set; }
    [XmlIgnore]
    public RelayCommand MoveDownCommand { get; set; }


    [XmlIgnore]
    RoutineSets RoutineSets { get; set; }

    [XmlElement]
    public string Name {
      get => Get(() => Name);
      set => Set(() => Name, value);
    }

    [XmlElement]
    public string Uid {
      get => Get(() => Uid);
      set => Set(() => Uid, value);
    }

    [XmlIgnore]
    public bool? IsChecked {
      get => Get(() => IsChecked);
      set {
        if(!IsInDesignMode) {
          // Set returns false when the value is unchanged. Stopping here ends the loop where a
          // root pushes its value to the children and each child then recomputes the root.
          if(!Set(() => IsChecked, value))
            return;
          // An indeterminate (null) root leaves its children's mixed states untouched.
          if(IsRoot && value != null) {
            Routines.ForEach(i_Routine => { i_Routine.IsChecked = value; });
          }
          UpdateThreeStateCheckBox();
          RoutinesetsViewModel.UpdateButtons();
          RoutinesetsViewModel.ResetExecutionOrder(this);
          MoveUpCommand.RaiseCanExecuteChanged();
          MoveDownCommand.RaiseCanExecuteChanged();
        }
      }
    }

    [XmlElement("IsChecked")]
    public bool XmlSerializeIsChecked {
      // Indeterminate is written as false.
      get => IsChecked.HasValue ? IsChecked.Value : false;
      set => IsChecked = value;
    }

    [XmlElement]
    public bool IsExpanded {
      get => Get(() => IsExpanded);
      set => Set(() => IsExpanded, value);
    }

    [XmlElement]
    public bool IsRoot {
      get => Get(() => IsRoot);
      set => Set(() => IsRoot, value);
    }

    [XmlElement]
    public int ExecutionIndex {
      get => Get(()     => ExecutionIndex);
      set => Set(() => ExecutionIndex, value);
    }

    [XmlIgnore]
    public bool HasChildren => Routines.Count > 0;

    [XmlElement("Routine")]
    public ObservableCollection<RoutineSet> Routines {
      get => Get(() => Routines);
      set => Set(() => Routines, value);
    }
    [XmlIgnore]
    RoutineSetsWindowViewModel RoutinesetsViewModel { get; }

    /// <summary>
    /// Returns every group, at any depth, that has a direct child whose Name equals the searched
    /// Name. Matching is by name, so same-named entries in several groups all count. Null or empty
    /// input gives null.
    /// </summary>
    List<RoutineSet> FindRecursiveRoutineSet(ObservableCollection<RoutineSet> i_RoutineSets,
      RoutineSet                                                               i_RoutineSetToSearch) {
      if(i_RoutineSets == null)
        return null;
      if(i_RoutineSets.Count == 0)
        return null;
      var routineSetsFound = new List<RoutineSet>();
      foreach(var item in i_RoutineSets) {
        if(item.HasChildren) {
          var foundItem = item.Routines.FirstOrDefault(i_RoutineSet => i_RoutineSet.Name.Equals(i_RoutineSetToSearch.Name)) !=
                          null
                            ? item
                            : null;
          if(foundItem != null)
            routineSetsFound.Add(foundItem);
          // Only reached with a non-empty collection, so the result is a list and never null.
          var subSet = FindRecursiveRoutineSet(item.Routines, i_RoutineSetToSearch);
          if(subSet.Count > 0) {
            subSet.ForEach(i_RoutineSet => { routineSetsFound.Add(i_RoutineSet); });
          }
        }
      }
      return routineSetsFound;
    }

    void UpdateThreeStateCheckBox() {
      if(IsInDesignMode)
        return;
      RoutineSets = RoutinesetsViewModel?.RoutineSets;
      if(RoutineSets?.Routines == null)
        return;
      if(RoutineSets?.Routines?.Count == 0)
        return;
      // Skipped during loading, while children are still being set one by one.
      if(RoutineSets.IsLoading)
        return;
      var foundItems = FindRecursiveRoutineSet(RoutineSets.Routines, this);
      if(foundItems == null)
        return;
      if(foundItems.Count == 0)
        return;
      foreach(var item in foundItems) {
        if(!item.IsRoot)
          continue;
        // Example: children true,true give true; false,false give false; true,false leave null
        // (indeterminate).
        bool? isChecked = null;
        if(item.Routines.All(i_Routine => i_Routine != null && i_Routine.IsChecked.HasValue && i_Routine.IsChecked.Value))
          isChecked = true;
        if(item.Routines.All(i_Routine => i_Routine != null && i_Routine.IsChecked.HasValue && i_Routine.IsChecked.Value == false))
          isChecked = false;
        item.IsChecked = isChecked;
      }
    }

    /// <summary>
    /// Searches direct children only.
    /// </summary>
    public List<RoutineSet> FindRoutineSets(Func<RoutineSet, bool> i_Condition) {
      return Routines.Where(i_Condition).ToList();
    }

    bool CanMoveDown() =>
      RoutinesetsViewModel != null && RoutinesetsViewModel.CanMoveRoutineOrderDown(Uid);

    void OnMoveDown() {
      RoutinesetsViewModel?.MoveRoutineOrderDown(Uid);
    }

    bool CanMoveUp() =>
      RoutinesetsViewModel != null && RoutinesetsViewModel.CanMoveRoutineOrderUp(Uid);

    void OnMoveUp() {
      RoutinesetsViewModel?.MoveRoutineOrderUp(Uid);
    }
  }

}
