/*
 * Designer view model holding one package with no underlying NuGet package, so every text property
 * of PackageViewModel falls back to its built-in sample text.
 */
using System.Collections.ObjectModel;

namespace Beehive.Views.BackstageViews.AdaptersView.Design
{
    public class DesignAdaptersViewModel : AdaptersViewModel
    {
        #region Constructors

        public DesignAdaptersViewModel()
        {
            Packages = new ObservableCollection<Models.PackageViewModel>
            {
                new Models.PackageViewModel(null)
            };
        }

        #endregion
    }
}
