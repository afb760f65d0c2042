namespace Beehive.Views.BackstageViews.BreadcrumbView
{
    using System;

    using Beehive.Base;
    using Beehive.Interfaces;

    /// <summary>
    /// The breadcrumb trail shows the user the path to the current location from previous locations.
    /// </summary>
    public partial class BreadcrumbView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BreadcrumbView"/> class.
        /// </summary>
        public BreadcrumbView()
        {
            // Builds the controls declared in the XAML; the view model type is reported separately
            // through GetViewModelType.
            InitializeComponent();
        }

        /// <summary>
        /// Obtains the type of the view model.
        /// </summary>
        /// <returns>The type of the view model.</returns>
        protected override Type GetViewModelType() => typeof(BreadcrumbViewModel);
    }
}
