/*
 * Keeps one non-modal notifications window through a static handle: ShowSingle creates it owned by
 * the main window or, if the handle is set, calls BringIntoView instead. The Closed handler clears
 * the handle, so the next ShowSingle builds a fresh window.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Galvonia.Messaging;
using Galvonia.Messaging.Interfaces;
using Galvonia.v4_0.Base;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.NotificationsWindow
{
    /// <summary>
    /// Interaction logic for NotificationsWindow.xaml
    /// </summary>
    public partial class NotificationsWindow : WindowViewBase
    {
        private static NotificationsWindow _handle;

        /// <summary>
        /// Define all attributes
        /// </summary>
        public NotificationsWindow() : base(false)
        {
            this.InitializeComponent();
        }

        /// <inheritdoc />
        public override Type GetViewModelType()
        {
            return typeof(NotificationsWindowViewModel);
        }

        private void NotificationsWindow_OnClosed(object i_Sender, EventArgs i_E)
        {
            _handle = null;
        }

        /// <summary>
        /// Close the dialog window
        /// </summary>
        public static void CloseSingle()
        {
            // Does nothing when no window is held.
            _handle?.Close();
        }

        /// <summary>
        /// Show the dialog view window
        /// </summary>
        public static void ShowSingle()
        {
            if (_handle != null)
            {
                _handle.BringIntoView();
                
                return;
            }

            // Unlike the lookup window, no startup location is set, so WPF's default placement
            // applies.
            _handle = new NotificationsWindow() { Owner = Application.Current.MainWindow };
            _handle.Show();
        }
    }
}
