/*
 * Code-behind for the About backstage view: it loads its XAML content and returns AboutViewModel
 * as the view model type its base class pairs with the view.
 */
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.BackstageViews.AboutView
{
    public partial class AboutView : ViewBase, IAboutView, IView
    {
        #region Constructors

        public AboutView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        protected override System.Type GetViewModelType()
        {
            return typeof(AboutViewModel);
        }

        #endregion
    }
}
