using System;
using System.Windows;
using Galvonia.Base;
using Galvonia.Services;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.LookupDetailsWindow
{
    /// <summary>
    /// Interaction logic for LookupDetailsWindow.xaml
    /// </summary>
    public partial class LookupDetailsWindow : WindowViewBase
    {
        private static LookupDetailsWindow _handle;

        /// <summary>
        /// Define all attributes
        /// </summary>
        public LookupDetailsWindow() : base(false)
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Set the window to not found.
        /// </summary>
        public static void SetNotFound()
        {
            // Does nothing when no window is open or its DataContext is not a
            // LookupDetailsWindowViewModel.
            if (_handle?.DataContext is LookupDetailsWindowViewModel viewModel)
            {
                viewModel.LookupState = LookupDetailsWindowViewModel.LookupStates.NotFound;
            }
        }

        /// <inheritdoc />
        protected override Type GetViewModelType()
        {
            return typeof(LookupDetailsWindowViewModel);
        }

        private void LookupDetailsWindow_OnClosed(object i_Sender, EventArgs i_E)
        {
            // Clearing the handle lets the next ShowSingle build a new window instead of reusing a
            // closed one.
            _handle = null;
        }

        /// <summary>
        /// Close the dialog window
        /// </summary>
        public static void CloseSingle()
        {
            _handle?.Close();
        }

        /// <summary>
        /// Show the dialog view window
        /// </summary>
        public static void ShowSingle()
        {
            if (_handle != null)
            {
                // While one window is open, ShowSingle reuses it, so this path never opens a
                // second window.
                _handle.BringIntoView();

                return;
            }

            // Owning the window to the main window centres it over the main window and ties it to
            // that window.
            _handle = new LookupDetailsWindow()
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            _handle.Show();
        }

        /// <summary>
        /// Show the dialog view window as a modal window
        /// </summary>
        public static void ShowModal()
        {
            // ShowDialog blocks the caller until the window closes. The handle is assigned first,
            // so SetNotFound and CloseSingle can reach the window while it is open.
            _handle = new LookupDetailsWindow()
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            _handle.ShowDialog();
        }
    }
}
