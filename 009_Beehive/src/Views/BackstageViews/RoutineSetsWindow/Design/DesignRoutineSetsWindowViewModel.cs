/*
 * Builds a fixed routine-set tree with two expanded root sets, adds it to the saved playlists and
 * derives the selected routines from the checked entries. Under "Exhaust Manifold" sit "Cylinder"
 * (checked) and "Engine Head" (unchecked); under "Head Gasket" sits the checked "Auxiliary
 * Manifold".
 */
namespace Beehive.Views.BackstageViews.RoutineSetsWindow.Design
{
    public class DesignRoutineSetsWindowViewModel : RoutineSetsWindowViewModel
    {
        public DesignRoutineSetsWindowViewModel()
        {
            RoutineSets = new Models.RoutineSets()
            {
                Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>
                {
                    new Models.RoutineSet
                    {
                        // Roots are marked IsRoot and expanded; only the children carry IsChecked
                        // values.
                        IsExpanded = true,
                        IsRoot = true,
                        Name = "Exhaust Manifold",
                        Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>
                        {
                            new Models.RoutineSet
                            {
                                // Leaves get empty, non-null child collections rather than null.
                                IsChecked = true,
                                Name = "Cylinder",
                                Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>()
                            },

                            new Models.RoutineSet
                            {
                                IsChecked = false,
                                Name = "Engine Head",
                                Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>()
                            }
                        }
                    },

                    new Models.RoutineSet
                    {
                        IsExpanded = true,
                        IsRoot = true,
                        Name = "Head Gasket",
                        Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>
                        {
                            new Models.RoutineSet
                            {
                                IsChecked = true,
                                Name = "Auxiliary Manifold",
                                Routines = new System.Collections.ObjectModel.ObservableCollection<Models.RoutineSet>()
                            }
                        }
                    }
                }
            };

            // The tree is added to the base's SavedPlayLists, which this constructor reads but
            // never assigns.
            SavedPlayLists.Add(RoutineSets);
            // Selection is computed after the tree is complete, so it reflects the IsChecked
            // values set above; changing a child's flag changes what starts selected.
            SelectedRoutines = RoutineSets.FindAllCheckedRoutines();
        }
    }
}
