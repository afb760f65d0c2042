/*
 * Serializable pair of a property path and a direction; BuildSorts reads both to order a sequence.
 */
using System;

namespace Beehive.Models.SortableCollectionComponent
{
    [Serializable]
    public class SortDescription
    {
        public string PropertyName
        {
            get;
            set;
        }
        public SortDirection Direction
        {
            get;
            set;
        }
    }
}
