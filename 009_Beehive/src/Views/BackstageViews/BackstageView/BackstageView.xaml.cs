/*
 * Code-behind of the backstage tab. It checks Home at start, lets a GotoBackstageMenuItem message
 * check a menu item by name, and, when a menu item is checked, shows only the page named by that
 * item's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Beehive.Core;
using Galvonia;
using Galvonia.Base;
using ViewBase = Galvonia.Base.ViewBase;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.BackstageViews.BackstageView
{
    /// <summary>
    /// The backstage tab: the menu of <see cref="BackstageViewModel"/> and the page of each menu item.
    /// </summary>
    public partial class BackstageView : ViewBase, ITabView
    {
        public BackstageView()
        {
            InitializeComponent();
            // Set before the designer check, so the designer also shows Home as checked.
            Home.IsChecked = true;

            // The designer skips the registration below, which resolves the mediator from the
            // container.
            if (DynamicViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            // GotoBackstageMenuItem names the menu item to check.
            IoC.Current.Container.GetInstance<IMediator>().Register(MediatorMessages.GotoBackstageMenuItem,
                i_Name => Dispatcher.Invoke(() =>
                {
                    // Runs through the view's dispatcher; a payload that is not a string, or that
                    // names nothing that is a RadioButton, is ignored.
                    if (i_Name is string name && FindName(name) is RadioButton menuItem)
                    {
                        menuItem.IsChecked = true;
                    }
                }), Options.WeakReference);
        }

        public string TabName { get; set; }

        public int TabOrder { get; set; }

        public bool ShouldHideOtherNavigationTabs { get; set; }

        protected override Type GetViewModelType()
        {
            return typeof(BackstageViewModel);
        }

        private void OnMenuItemChecked(object i_Sender, RoutedEventArgs i_E)
        {
            // An item with no string Tag gives null, which matches no page name, so every page
            // collapses.
            var page = (i_E.OriginalSource as FrameworkElement)?.Tag as string;
            foreach (FrameworkElement child in Pages.Children)
            {
                child.Visibility = child.Name == page ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
