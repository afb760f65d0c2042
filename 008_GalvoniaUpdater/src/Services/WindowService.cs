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
            var window = (from Window item in Application.Current.Windows where (item.GetType() == i_WindowType) select item);
            var enumerable = window as IList<Window> ?? window.ToList();
            if (enumerable.Any())
            {
                foreach (var foundWindow in enumerable)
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
