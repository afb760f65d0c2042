using System;
using System.Windows.Media.Animation;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.BackstageViews.SettingsAccess
{
    /// <summary>
    /// Adapter `SettingsAccess` Option view.
    /// </summary>
    public partial class SettingsAccess : ViewBase, IOptionsView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAccess"/> class.
        /// </summary>
        public SettingsAccess()
        {
            // Builds the options view from its XAML before the base class attaches
            // SettingsAccessViewModel.
            this.InitializeComponent();
        }

        /// <inheritdoc />
        protected override Type GetViewModelType()
        {
            // The base class uses this type to create the DataContext, which must be
            // SettingsAccessViewModel.
            return typeof(SettingsAccessViewModel);
        }
    }
}
