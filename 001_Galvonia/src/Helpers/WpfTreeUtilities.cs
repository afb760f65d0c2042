using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Galvonia.Helpers
{
    /// <summary>
    /// Searches the visual tree.
    /// </summary>
    public static class WpfTreeUtilities
    {
        /// <summary>
        /// Returns every descendant of <paramref name="i_depObj"/> in the visual tree that is a <typeparamref name="T"/>.
        /// </summary>
        public static List<T> FindVisualChildren<T>(this DependencyObject i_depObj) where T : DependencyObject
        {
            var list = new List<T>();
            if (i_depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(i_depObj, i);
                    if (child is T item)
                        list.Add(item);
                    list.AddRange(FindVisualChildren<T>(child));
                }
            }
            return list;
        }
    }
}
