using System;
using System.Collections.Generic;

namespace Galvonia.Updater.Utilities
{
    /// <summary>
    /// Orders version strings ("1.10.0.0" after "1.9.0.0") by their version numbers.
    /// </summary>
    public class VersionComparer : IComparer<string>
    {
        /// <summary>
        /// Compares two version strings.
        /// </summary>
        public int Compare(string i_X, string i_Y)
        {
            return new Version(i_X).CompareTo(new Version(i_Y));
        }
    }
}
