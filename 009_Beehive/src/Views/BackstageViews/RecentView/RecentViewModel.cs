/*
 * Exposes the recent executed files and the current selection to the view, runs a selected entry
 * through the wired execute command, and drops entries when a measurement routine is deleted. The
 * injecting constructor wires the command to this view model, stores the given RecentExecutedFiles
 * and subscribes to the mediator's MeasurementRoutineDeleted message; Load then fills the
 * collection through LoadAll.
 */
namespace Beehive.Views.BackstageViews.RecentView
{
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Galvonia.Base;
    using Beehive.Models;
    using System.Linq.Expressions;
    using Galvonia.Commands;
    using Beehive.Views.BackstageViews.DetailsView.Commands;
    using Beehive.Interfaces;

    public class RecentViewModel : DynamicStatusViewModelBase
    {
        public RelayCommand<object> ExecuteRecentCommand { get; set; }

        /// <summary>
        /// Both properties live in the base class's keyed store, so getter and setter must use the
        /// same key string.
        /// </summary>
        public RecentExecutedFiles RecentExecutedFiles
        {
            get
            {
                return this.Get<RecentExecutedFiles>("RecentExecutedFiles");
            }

            set
            {
                this.Set<RecentExecutedFiles>(value, "RecentExecutedFiles");
            }
        }

        public RecentExecutedItem SelectedRecentExecuted
        {
            get
            {
                return this.Get<RecentExecutedItem>("SelectedRecentExecuted");
            }

            set
            {
                this.Set<RecentExecutedItem>(value, "SelectedRecentExecuted");
            }
        }

        /// <summary>
        /// This constructor wires no command and subscribes to nothing.
        /// </summary>
        public RecentViewModel()
        {
        }

        public RecentViewModel(IExecuteItemCommand i_ExecuteItem, RecentExecutedFiles i_RecentExecutedFiles)
        {
            this.ExecuteRecentCommand = i_ExecuteItem.Wire(this);
            RecentExecutedFiles = i_RecentExecutedFiles;
            Mediator.Register<MediatorMessages>(MediatorMessages.MeasurementRoutineDeleted, this.OnMeasurementRoutineDeleted);
        }

        /// <summary>
        /// The payload may be a string, removed through RecentExecutedFiles.Remove, or a
        /// RecentExecutedItem, removed directly from RecentExecutedItems; any other payload removes
        /// nothing, yet the change notification below still fires.
        /// </summary>
        private void OnMeasurementRoutineDeleted(object i_ItemDeleted)
        {
            string fileToRemove = i_ItemDeleted as string;
            if (fileToRemove != null)
            {
                this.RecentExecutedFiles.Remove(fileToRemove);
            }

            RecentExecutedItem recentExecutedItemRoutine = i_ItemDeleted as RecentExecutedItem;
            if (recentExecutedItemRoutine != null)
            {
                this.RecentExecutedFiles.RecentExecutedItems.Remove(recentExecutedItemRoutine);
            }

            RaisePropertyChanged(() => RecentExecutedFiles);
        }

        public override void Load()
        {
            this.RecentExecutedFiles.LoadAll();
        }

        public override void UnLoad()
        {
        }
    }
}
