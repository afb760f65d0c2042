/*
 * Orders package view models with a fixed comparison delegate. The constructor is private, so only
 * the static instances exist, here the SemanticVersion ordering. Compare handles nulls itself, so
 * the delegate always receives two non-null models.
 */
using System;
using System.Collections.Generic;

namespace Beehive.Views.BackstageViews.AdaptersView.Models
{
    public class PackageViewModelComparer : IComparer<PackageViewModel>
    {
        private readonly Func<PackageViewModel, PackageViewModel, int> _compareTo;

        private PackageViewModelComparer(Func<PackageViewModel, PackageViewModel, int> i_CompareTo)
        {
            _compareTo = i_CompareTo;
        }

        public static readonly PackageViewModelComparer Version =
            new PackageViewModelComparer((i_X, i_Y) => i_X.Version.CompareTo(i_Y.Version));

        #region IComparer<PackageViewModel> Members

        /// <summary>
        /// Nulls sort before any package and two nulls are equal; e.g. comparing null with a
        /// package returns -1.
        /// </summary>
        public int Compare(PackageViewModel i_X, PackageViewModel i_Y)
        {
            if (i_X == null && i_Y == null)
            {
                return 0;
            }
            if (i_X == null)
            {
                return -1;
            }
            if (i_Y == null)
            {
                return 1;
            }
            return _compareTo.Invoke(i_X, i_Y);
        }

        #endregion
    }
}
