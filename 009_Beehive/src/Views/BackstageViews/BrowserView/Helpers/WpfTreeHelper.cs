/*
 * Collects the visual descendants of a given type by walking the WPF visual tree depth-first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Helpers
{
    public static class WpfTreeHelper
    {
        /// <summary>
        /// Returns an empty list for null. Each child is added before its own matching descendants,
        /// in child-index order, so matches nested inside other matches are included. The starting
        /// object itself is never added.
        /// </summary>
        public static List<T> FindVisualChildren<T>(DependencyObject i_DepObj) where T : DependencyObject
        {
            var list = new List<T>();
            if (i_DepObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_DepObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(i_DepObj, i);
                    if (child is T item)
                        list.Add(item);
                    var childItems = FindVisualChildren<T>(child);
                    if (childItems != null && childItems.Any())
                        foreach (T childItem in childItems)
                            list.Add(childItem);
                }
            }
            return list;
        }
    }
}
