/*
 * Code-behind for the reports view that gives the base class ReportsViewModel as its view model
 * type and turns two selection-change events into calls on that view model's commands, with no
 * logic of its own.
 */
using System.Windows.Controls;
using Galvonia.Base;
using ViewBase = Galvonia.Base.ViewBase;

namespace Beehive.Views.BackstageViews.ReportsView
{
    public partial class ReportsView : ViewBase
    {
        public ReportsView()
        {
            InitializeComponent();
        }

        protected override System.Type GetViewModelType()
        {
            return typeof(ReportsViewModel);
        }

        /// <summary>
        /// Both handlers reach the view model through an `as` cast with `?.`, so they do nothing
        /// while DataContext is not a ReportsViewModel.
        /// </summary>
        private void OnStartDateChanged(object i_Sender, SelectionChangedEventArgs i_E)
        {
            (DataContext as ReportsViewModel)?.RefreshCommand.Execute(null);
        }

        private void OnRangeChanged(object i_Sender, SelectionChangedEventArgs i_E)
        {
            (DataContext as ReportsViewModel)?.ChangeDateRangeCommand.Execute(null);
        }
    }
}
