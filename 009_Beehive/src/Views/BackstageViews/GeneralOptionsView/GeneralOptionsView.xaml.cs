/*
 * Code-behind for a general options view that loads its XAML layout and reports
 * GeneralOptionsViewModel as the view model type it expects.
 */
using System;
using System.Windows;
using Beehive.BackstageViewModels.BackstageOptionsSettings;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.BackstageViews.GeneralOptionsView
{
    public partial class GeneralOptionsView : ViewBase, IOptionsView, IView
    {
        public GeneralOptionsView()
        {
            // InitializeComponent builds the XAML-declared elements, so it must run before any
            // code touches named controls.
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof (GeneralOptionsViewModel);
        }
    }
}
