using System.Collections.ObjectModel;
using Beehive.Views.BackstageViews.SelectRoutineWindow;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.Services;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.SelectRoutineWindow
{
    /// <summary>
    /// Represents the view model of the select routine window.
    /// </summary>
    public class SelectRoutineWindowViewModel : DynamicStatusViewModelBase
    {
        /// <summary>
        /// Gets or sets the file measurements routines.
        /// </summary>
        public ObservableCollection<IFileMeasurementRoutine> FileMeasurementRoutines
        {
            // Backed by the base class store under a string key; renaming the property without the
            // key leaves them out of step.
            get { return Get<ObservableCollection<IFileMeasurementRoutine>>("FileMeasurementRoutines"); }
            set { Set(value, "FileMeasurementRoutines"); }
        }

        /// <summary>
        /// Gets or sets the current routine.
        /// </summary>
        public IFileMeasurementRoutine CurrentRoutine
        {
            get { return Get<IFileMeasurementRoutine>("CurrentRoutine"); }
            set { Set(value, "CurrentRoutine"); }
        }

        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        public RelayCommand CloseCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectRoutineWindowViewModel"/> class.
        /// </summary>
        public SelectRoutineWindowViewModel()
        {
            // Closing always reports a true dialog result; this command has no cancel path. The
            // chosen routine is read from CurrentRoutine.
            CloseCommand = new RelayCommand(() =>
                {
                    (WindowService.GetOwnerWindow(null)).DialogResult = true;
                    // Closes by window type, so it targets SelectRoutineWindow rather than a
                    // specific instance.
                    WindowService.CloseWindow(typeof(SelectRoutineWindow));
                });
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public override void Load()
        {
        }

        /// <summary>
        /// Uns the load.
        /// </summary>
        public override void UnLoad()
        {
        }
    }
}
