/*
 * Treats package view models as equal when their Id strings match, ignoring version;
 * LoadAvailablePackages uses it to drop every version of an installed Id.
 */
using System.Collections.Generic;

namespace Beehive.Views.BackstageViews.AdaptersView.Models
{
    public class PackageViewModelIdComparer : IEqualityComparer<PackageViewModel>
    {
        #region Public Methods and Operators

        public bool Equals(PackageViewModel i_X, PackageViewModel i_Y)
        {
            return i_X.Id == i_Y.Id;
        }

        public int GetHashCode(PackageViewModel i_Obj)
        {
            return i_Obj.Id.GetHashCode();
        }

        #endregion
    }
}
