/*
 * A list item container that reports hover changes to its owning TileViewControl. MouseEnter and
 * MouseLeave fire the owner's event with this item or with null. Both are ignored while the owner
 * has any selected items or while a submenu is open. Handlers for submenu open and close are
 * attached to the top-level menu items inside the item on enter and detached on leave.
 */
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Beehive.Views.BackstageViews.BrowserView.Helpers;

namespace Beehive.Views.BackstageViews.BrowserView.Controls
{
    public class TileViewItemControl : ListBoxItem
    {
        private TileViewControl TileView { get; }
        private TileViewItemControl TileViewItem { get; set; }
        /// <summary>
        /// Remembers whether enter has already been reported, so the owner's event fires once on
        /// each transition rather than on every repeated enter or leave.
        /// </summary>
        private bool IsMouseOverState { get; set; }
        /// <summary>
        /// Because this is static, one open submenu in any item suppresses hover handling in every
        /// item.
        /// </summary>
        private static bool IsMenuOpened { get; set; }
        public TileViewItemControl(TileViewControl i_TileViewControl)
        {
            TileView = i_TileViewControl;
            TileViewItem = this;

            TileViewItem.MouseEnter += TheItem_MouseEnter;
            TileViewItem.MouseLeave += TheItem_MouseLeave;

            IsSelected = false;
        }

        private void TheItem_MouseLeave(object i_Sender, MouseEventArgs i_EventArgs)
        {
            if (IsMenuOpened)
            {
                return;
            }
            if (TileView.SelectedItems.Count != 0)
            {
                return;
            }
            // Also requires that the pointer is really outside the item (IsMouseOver false) before
            // it clears the hover and detaches the menu handlers.
            if (IsMouseOverState && !IsMouseOver)
            {
                IsMouseOverState = false;
                TileView.FireOnMouseOverEvent(null);
                RemoveMenuHandlers();
            }
        }

        private void TheItem_MouseEnter(object i_Sender, MouseEventArgs i_EventArgs)
        {
            if (IsMenuOpened)
            {
                return;
            }
            if (TileView.SelectedItems.Count != 0)
            {
                return;
            }
            
            if (!IsMouseOverState && IsMouseOver)
            {
                IsMouseOverState = true;
                TileView.FireOnMouseOverEvent(TileViewItem);
                AddMenuHandlers();
            }
        }

        /// <summary>
        /// Only the direct MenuItem children of each Menu found in the visual tree get handlers;
        /// nested submenu items and entries that are not MenuItem are skipped.
        /// </summary>
        private void AddMenuHandlers()
        {
            var menus = WpfTreeHelper.FindVisualChildren<Menu>(TileViewItem);
            if (!menus.Any())
                return;
            foreach (var menu in menus)
            {
                foreach (var item in menu.Items)
                {
                    if (item is MenuItem menuItem)
                    {
                        menuItem.SubmenuOpened += SubMenuItemOpened;
                        menuItem.SubmenuClosed += SubMenuItemClosed;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the search done by AddMenuHandlers, so it detaches from the same items as long
        /// as the visual tree has not changed in between.
        /// </summary>
        private void RemoveMenuHandlers()
        {
            var menus = WpfTreeHelper.FindVisualChildren<Menu>(TileViewItem);
            if (!menus.Any())
                return;

            foreach (var menu in menus)
            {
                foreach (var item in menu.Items)
                {
                    if (item is MenuItem menuItem)
                    {
                        menuItem.SubmenuOpened -= SubMenuItemOpened;
                        menuItem.SubmenuClosed -= SubMenuItemClosed;
                    }
                }
            }
        }

        private void SubMenuItemOpened(object i_Sender, RoutedEventArgs i_E)
        {
            IsMenuOpened = true;
        }

        private void SubMenuItemClosed(object i_Sender, RoutedEventArgs i_E)
        {
            IsMenuOpened = false;
        }
    }
}
