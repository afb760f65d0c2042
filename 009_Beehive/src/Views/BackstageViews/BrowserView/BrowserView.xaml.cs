using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using ViewBase = Galvonia.Base.ViewBase;

namespace Beehive.Views.BackstageViews.BrowserView
{
    /// <summary>
    /// The browser of a service's nodes: the tree, the tiles and the details of the selected nodes.
    /// </summary>
    public partial class BrowserView : ViewBase
    {
        public BrowserView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(BrowserViewModel);
        }

        private void OnItemExpanded(object i_Sender, RoutedEventArgs i_E)
        {
            (DataContext as BrowserViewModel)?.ItemExpanded.Execute((i_E.OriginalSource as FrameworkElement)?.DataContext as TreeNode);
        }

        /// <summary>
        /// Opens the double-clicked node. The item containers handle the mouse-down, so a MouseBinding never hears it.
        /// </summary>
        private void OnItemDoubleClick(object i_Sender, MouseButtonEventArgs i_E)
        {
            (DataContext as BrowserViewModel)?.NavigateItemCommand.Execute((i_E.OriginalSource as FrameworkElement)?.DataContext as TreeNode);
        }

        private void OnSelectionChanged(object i_Sender, SelectionChangedEventArgs i_E)
        {
            if ((DataContext as BrowserViewModel)?.NavigationService is NavigationService navigationService)
            {
                navigationService.SelectedItemsList = Tiles.SelectedItems;
            }
        }
    }
}
