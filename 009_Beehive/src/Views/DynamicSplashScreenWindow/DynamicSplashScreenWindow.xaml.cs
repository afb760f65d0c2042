using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Beehive.Models;
using Beehive.Properties;

namespace Beehive.Views.DynamicSplashScreenWindow
{
    /// <summary>
    /// This is the Splash Screen window that appears when loading.
    /// </summary>
    public partial class DynamicSplashScreenWindow
    {
        /// <summary>
        /// Constructor for the splash screen window.  Also sets the product name and version on the splash screen.
        /// </summary>
        public DynamicSplashScreenWindow()
        {
            // Dragging is wired in code; any mouse button raises the handler, but only the left
            // button starts a drag.
            InitializeComponent();

            this.MouseDown += DynamicSplashScreenWindow_MouseDown;

            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            TitleBox.Text = "Inspect";

            VersionBox.Text = string.Format(Properties.Resources.SplashScreenWindow_Version,version.Major, version.Minor );
        }


        /// <summary>
        /// This method overridden to allow us to drag the splash screen window.
        /// </summary>
        /// <param name="i_Sender">The calling object.</param>
        /// <param name="i_EventArgs">Information about the clicked mouse button.</param>
        private void DynamicSplashScreenWindow_MouseDown(object i_Sender, MouseButtonEventArgs i_EventArgs)
        {
            // DragMove throws if the left button is no longer pressed when it runs, and the
            // exception is swallowed so a click never faults the splash.
            try
            {
                if (i_EventArgs.ChangedButton == MouseButton.Left)
                {
                    this.DragMove();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This closes out the Splash Screen Window on load complete.  
        /// </summary>
        /// <param name="i_Delayed">Optional parameter is true if the delay is to be used to prevent splash screen "flashing"</param>
        public void LoadComplete(bool i_Delayed = true)
        {
            if (i_Delayed)
            {
                // The sleep blocks whichever thread calls this, so the splash stays up at least
                // two more seconds before it closes.
                Thread.Sleep(2000);
            }

            // Stops this window's dispatcher and so ends its message loop.
            Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Passes the a double value between 0 and 100 that represents the percentage progress bar status.
        /// </summary>
        /// <param name="i_Value">Percentage value of double that represents the loading progress.</param>
        public void UpdatePercentage(double i_Value)
        {
            // Invoke waits for the window's thread, so a loader thread blocks until the bar has
            // changed; the bar's range coerces out-of-range values.
            Dispatcher.Invoke(() =>
            {
                ProgressBar.Value = i_Value;
            });
        }


        /// <summary>
        /// Passes the copyright string for the splash window.
        /// </summary>
        /// <param name="i_Copyright">The string for the copy right for the window.</param>
        public void UpdateCopyright(string i_Copyright)
        {
            Dispatcher.Invoke(() =>
            {
                CopyrightText.Text = i_Copyright;
            });
        }

        private void CopyrightTextOnLoaded(object i_Sender, RoutedEventArgs i_E)
        {
            InvalidateVisual();
        }
    }
}
