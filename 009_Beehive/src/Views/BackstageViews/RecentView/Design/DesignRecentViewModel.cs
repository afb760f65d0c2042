/*
 * Fills a RecentViewModel with fixed sample entries: a RecentExecutedFiles with no container,
 * holding one routine item and one playlist of three routine sets, plus a separately selected
 * routine item. Every timestamp is taken when the constructor runs, and the constructor loads
 * nothing from a service.
 */
namespace Beehive.Views.BackstageViews.RecentView.Design
{
    using System;
    using Honeycomb.Sdk.v1_0.Adapter.Application;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
    using Galvonia.UniversalSettings;
    using Galvonia.Base;
    using Beehive.Models;
    using Galvonia.Threading;
    using Galvonia;

    public class DesignRecentViewModel : RecentViewModel
    {
        public DesignRecentViewModel()
        {
            // The cast gives the null argument the container type for overload resolution.
            RecentExecutedFiles = new RecentExecutedFiles((Honeycomb.Sdk.v1_0.IHoneycombContainer)null);

            RecentExecutedFiles.RecentExecutedItems = new Models.SortableCollectionComponent.SortableObservableCollection<RecentExecutedItem>
            {
                new RecentExecutedItem(null)
                {
                    Type = RecentExecutedItem.RecentExecutedType.Routine,
                    Name = "CarBody",
                    RoutineId = "7E81EEFC-219A-49A6-A6DF-8C6D70F69A6B",
                    LastExecutedTime = DateTime.Now
                },
                new RecentExecutedItem(null)
                {
                    Type = RecentExecutedItem.RecentExecutedType.PlayList,
                    Name = "MyPlayList",
                    LastExecutedTime= DateTime.Now,
                    SelectedRoutines = new Models.SortableCollectionComponent.SortableObservableCollection<RoutineSet>
                    {
                        new RoutineSet(){ Name = "CarDoor" },
                        new RoutineSet(){ Name = "Engine"},
                        new RoutineSet(){Name="CarBody" }
                    }
                }
            };
            // The selection is a new instance rather than one of the list entries above.
            SelectedRecentExecuted = new RecentExecutedItem(null)
            {
                Type = RecentExecutedItem.RecentExecutedType.Routine,
                LastExecutedTime = DateTime.Now,
                Name = "CarBody"
            };
        }
    }
}
