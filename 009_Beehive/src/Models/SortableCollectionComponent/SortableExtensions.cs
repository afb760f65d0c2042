/*
 * Sorts sequences by reflection. GetPropValue follows a dotted property path on an object, and
 * BuildSorts orders a sequence by that value, ascending or descending as the SortDescription says.
 * When there is no description, BuildSorts orders by each item's string form, ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Beehive.Models.SortableCollectionComponent
{
    public static class SortableExtensions
    {
        public static object GetPropValue(string i_PropertyName, object i_Obj)
        {
            foreach (string part in i_PropertyName.Split('.'))
            {
                // A null part-way through the path ends the walk with null; for example,
                // "Owner.Name" on an item whose Owner is null yields null.
                if (i_Obj == null) { return null; }

                PropertyInfo info = i_Obj.GetType().GetProperty(part);
                // An unknown property name also yields null rather than throwing.
                if (info == null) { return null; }

                i_Obj = info.GetValue(i_Obj, null);
            }

            return i_Obj;
        }           
        
        public static IEnumerable<TSource> BuildSorts<TSource>(
            this IEnumerable<TSource> i_Source, 
            SortDescription i_SortDescription)
        {
            IOrderedEnumerable<TSource> sortedEnumerable = null;

            if (i_SortDescription == null)
            {
                // Without a description, items sort by ToString using the current culture and
                // ignoring case, with null items given a null key. A null source returns null, and
                // RefreshSort treats that as nothing to sort.
                return i_Source == null ? null : i_Source.OrderBy(s => s?.ToString(), System.StringComparer.CurrentCultureIgnoreCase).AsEnumerable();
            }

            // Keys are compared as objects by the default comparer. The ordering is deferred and
            // runs only when the result is enumerated.
            sortedEnumerable = i_SortDescription.Direction == SortDirection.Ascending ? 
                i_Source.OrderBy(i_Item => GetPropValue(i_SortDescription.PropertyName, i_Item)) : 
                i_Source.OrderByDescending(i_Item => GetPropValue(i_SortDescription.PropertyName, i_Item));

            return sortedEnumerable == null ? i_Source : sortedEnumerable.AsEnumerable();
        }
    }
}
