/*
 * Keeps a named group of routine entries, serialized to XML, that is tied to an adapter service
 * through that service's identity, along with run options such as repeat count. The service object
 * is not serialized, only ServiceId; InitService later finds the matching service among the
 * available ones and records whether it supports reporting. FindRoutines returns matching entries
 * in a collection set to sort by ExecutionIndex in ascending order. The apply and delete commands
 * pass their work to a window view model that is fetched from the container.
 */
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
  public class RoutineSets : DynamicStatusViewModelBase {
    IAdapterService          _parentService;
    RoutineSetsWindowViewModel _viewModel;

    public RoutineSets() {
      RepeatCount = 1;
      Routines = new ObservableCollection<RoutineSet>();
      // Commands are created only outside design mode, so in a designer both command properties
      // stay null.
      if(!IsInDesignMode) {
        ApplyRoutineSetCommand = new RelayCommand(OnApplyRoutineSet);
        DeleteRoutineSetCommand = new RelayCommand<string>(OnDeleteRoutineSet);
      }
    }

    public RoutineSets(IAdapterService i_HostingService) : this() {
      ParentService = i_HostingService;
    }


    /// <summary>
    /// The view model is resolved on first use and cached in _viewModel, so every later call reuses
    /// the same instance.
    /// </summary>
    RoutineSetsWindowViewModel ViewModel =>
      _viewModel ?? (_viewModel = IoC.Current.Container.GetInstance<RoutineSetsWindowViewModel>());


    [XmlIgnore]
    public RelayCommand ApplyRoutineSetCommand { get; set; }

    [XmlIgnore]
    public RelayCommand<string> DeleteRoutineSetCommand { get; set; }

    [XmlIgnore]
    public bool IsLoading { get; set; }

    [XmlIgnore]
    public bool IsServiceReportable {
      get => Get(()             => IsServiceReportable);
      set => Set(() => IsServiceReportable, value);
    }


    [XmlElement]
    public string Name {
      get {
        return Get(() => Name);
      }
      set {
        Set(() => Name, value);
      }
    }

    [XmlElement("Routines")]
    public ObservableCollection<RoutineSet> Routines {
      get {
        return Get(() => Routines);
      }
      set {
        Set(() => Routines, value);
      }
    }

    [XmlElement]
    public string ServiceId { get; set; }

    [XmlIgnore]
    public IAdapterService ParentService {
      get => _parentService;
      // Assigning a service also overwrites ServiceId, so assigning null clears the identity that
      // InitService matches on.
      set {
        _parentService = value;
        ServiceId      = value?.Identity;
      }
    }

    [XmlElement]
    public bool PromptBeforeStart {
      get => Get(() => PromptBeforeStart);
      set => Set(() => PromptBeforeStart, value);
    }

    [XmlElement]
    public bool AutoSubmitReport {
      get => Get(()     => AutoSubmitReport);
      set => Set(() => AutoSubmitReport, value);
    }

    [XmlElement]
    public bool ReMeasure {
      get => Get(()     => ReMeasure);
      set => Set(() => ReMeasure, value);
    }

    [XmlElement]
    public int RepeatCount {
      get => Get(() => RepeatCount);
      set {
        // When Set reports true, a value below 1 is replaced by a second assignment, so 0 or -5
        // ends up as 1.
        if(Set(() => RepeatCount, value)) {
          if(value < 1)
            RepeatCount = 1;
        }
      }
    }


    public List<RoutineSet> FindRoutineSets(Func<RoutineSet, bool> i_Condition) {
      return Routines.Where(i_Condition).ToList();
    }

    public SortableObservableCollection<RoutineSet> FindRoutines(Func<RoutineSet, bool> i_Condition) {
      // Null Routines gives null rather than an empty collection, so callers must check for it.
      if(Routines == null)
        return null;

      var retList = new SortableObservableCollection<RoutineSet> {
        SortDescription = new SortDescription
                            {PropertyName = nameof(RoutineSet.ExecutionIndex), Direction = SortDirection.Ascending}
      };
      Routines.ForEach(
        i_Routine => {
          // An entry that has children is not tested itself; only the results of its own
          // FindRoutineSets search are added.
          if(i_Routine.HasChildren) {
            i_Routine.FindRoutineSets(i_Condition).ForEach(i_Rt => retList.Add(i_Rt));
          } else {
            if(i_Condition(i_Routine))
              retList.Add(i_Routine);
          }
        });
      return retList;
    }

    public SortableObservableCollection<RoutineSet> FindAllCheckedRoutines() {
      // Root entries are excluded, and an IsChecked value of null counts as unchecked.
      return FindRoutines(i_X => !i_X.IsRoot && (i_X.IsChecked ?? false));
    }

    public Boolean InitService(IEnumerable<IAdapterService> i_AdapterServices) {
      // The first service whose Identity matches is used. If none matches, ParentService becomes
      // null, which also sets ServiceId to null, and the method returns false.
      ParentService     = i_AdapterServices.FirstOrDefault(i_X => i_X.Identity == ServiceId);
      IsServiceReportable = ParentService is IServiceReporting;

      return ParentService != null;
    }


    void OnApplyRoutineSet() {
      ViewModel?.OnApplyRoutineSet(this);
    }

    void OnDeleteRoutineSet(string i_RoutineSetName) {
      ViewModel.OnDeleteRoutineSet(i_RoutineSetName);
    }
  }
}
