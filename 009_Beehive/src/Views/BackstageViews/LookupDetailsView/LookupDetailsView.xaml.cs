using System;
using Galvonia.Base;

namespace Beehive.Views.BackstageViews.LookupDetailsView
{
    /// <summary>
    /// Interaction logic for LookupDetailsView.xaml
    /// </summary>
    public partial class LookupDetailsView : ViewBase
    {
        /// <summary>Initializes a new instance of the <see cref="LookupDetailsView"/> class. 
        /// Define all attributes.</summary>
        public LookupDetailsView()
        {
            // Builds the visual tree from LookupDetailsView.xaml before the base class attaches a
            // view model.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the view model type.
        /// </summary>
        /// <returns>Type</returns>
        protected override Type GetViewModelType()
        {
            // Must name LookupDetailsViewModel, which the base class uses to supply this view's
            // DataContext.
            return typeof(LookupDetailsViewModel);
        }

    }
}
