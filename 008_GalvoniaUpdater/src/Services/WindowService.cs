/*
 * Static helpers over the WPF application's windows: close every open window of one exact type, or
 * return the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Galvonia.Updater.Services
{
    public static class WindowService
    {
        public static void CloseWindow(Type i_WindowType)
        {
            // Matches the exact runtime type, so windows of derived types stay open. The matches
            // are copied into a list before closing, so the window collection is not enumerated
            // while it changes.
            var windows = (from Window item in Application.Current.Windows where (item.GetType() == i_WindowType) select item);
            var foundWindows = windows as IList<Window> ?? windows.ToList();
            if (foundWindows.Any())
            {
                foreach (var foundWindow in foundWindows)
                {
                    foundWindow.Close();
                }
            }
        }

        public static Window GetMainWindow()
        {
            return System.Windows.Application.Current.MainWindow;
        }
    }
}
