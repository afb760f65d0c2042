using System;
using System.Collections.Generic;

namespace Galvonia.Base
{
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item.
        /// </summary>
        public static void Each<T>(this IEnumerable<T> i_items, Action<T> i_action)
        {
            foreach (T item in i_items)
            {
                i_action(item);
            }
        }
    }
}
