/*
 * Code-behind for a window that passes false to its base constructor, loads its XAML, and reports
 * RoutineSetsWindowViewModel as its view model type.
 */
using System;
using Galvonia.Base;

namespace Beehive.Views.BackstageViews.RoutineSetsWindow
{
    /// <summary>
    /// Interaction logic for RoutineSetsWindow.xaml
    /// </summary>
    public partial class RoutineSetsWindow : WindowViewBase
    {
        public RoutineSetsWindow() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(RoutineSetsWindowViewModel);
        }
    }
}
