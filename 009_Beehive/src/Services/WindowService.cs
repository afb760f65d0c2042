/*
 * Window and process helpers: one closes every open window of a given type, one restarts the
 * application, elevated by default, and one shuts it down.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Beehive.Models.Microsoft.Shell;
using static System.Environment;

namespace Beehive.Services
{
    public static class WindowService
    {
        #region Public Methods

        public static void CloseWindow(Type i_WindowType)
        {
            // The type match is exact, so windows of derived types are not closed.
            var windows = Application.Current.Windows.Cast<Window>().Where(window => window.GetType() == i_WindowType);

            foreach (var window in windows)
                window.Close();
        }

        public static void RestartApplication(bool i_RunAsAdmin = true)
        {
            // Runs before the new process starts, and is not undone if that start fails.
            SingleInstance<App>.Cleanup();

            var myProcess = new Process { StartInfo = new ProcessStartInfo(Application.ResourceAssembly.Location) };
            // The runas verb requests elevation, and it is used only on OS major version 6 or
            // higher.
            if (i_RunAsAdmin && OSVersion.Version.Major >= 6)
            {
                // Vista or higher
                myProcess.StartInfo.Verb = "runas";
            }

            try
            {
                myProcess.Start();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The user declined to run it as administrator: this instance goes on.
                return;
            }

            // Set only after the new process has started, just before this instance shuts down.
            App.IsRestarting = true;
            CloseApplication();
        }

        public static void CloseApplication()
        {
            Application.Current.Shutdown();
        }

        #endregion
    }
}
