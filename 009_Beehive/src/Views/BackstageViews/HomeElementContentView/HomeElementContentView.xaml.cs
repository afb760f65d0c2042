using System;
using Beehive.Core;
using Galvonia.Base;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.HomeElementContentView
{
    /// <summary>
    /// Interaction logic for HomeElementContentView.xaml
    /// </summary>
    public partial class HomeElementContentView : ViewBase
    {
        /// <summary>Initializes a new instance of the <see cref="HomeElementContentView"/> class. 
        /// Define all attributes.</summary>
        public HomeElementContentView()
        {
            // Builds the visual tree declared in the XAML; it must run before any named element of
            // the view is used.
            this.InitializeComponent();
        }

        /// <inheritdoc />
        protected override Type GetViewModelType()
        {
            // The base class uses this type to supply the view's DataContext, so it must match the
            // view model paired with this view.
            return typeof(HomeElementContentViewModel);
        }
    }
}
