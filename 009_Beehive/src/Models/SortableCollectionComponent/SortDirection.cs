/*
 * The two orders a sortable collection can put its items in.
 */
namespace Beehive.Models.SortableCollectionComponent
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
