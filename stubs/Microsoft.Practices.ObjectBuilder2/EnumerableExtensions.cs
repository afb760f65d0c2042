// Stand-in for the ForEach extension of Microsoft.Practices.ObjectBuilder2 (Unity 4), which no served
// package has: Unity 5 dropped it.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
    /// <summary>
    /// Extensions of sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item of the sequence.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> i_sequence, Action<T> i_action)
        {
            foreach (T item in i_sequence)
            {
                i_action(item);
            }
        }
    }
}
