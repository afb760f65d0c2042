using System;
using System.Linq;
using System.Windows;

namespace Galvonia.Services.Services
{
    /// <summary>
    /// Finds, closes and works with the application's windows.
    /// </summary>
    public static class WindowService
    {
        #region Public Methods

        /// <summary>
        /// Gets the window a new dialog belongs to: the active window, else the given one, else the main window.
        /// </summary>
        public static Window GetOwnerWindow(Window i_Fallback = null)
        {
            Application application = Application.Current;
            return application?.Windows.OfType<Window>().FirstOrDefault(i_Window => i_Window.IsActive) ?? i_Fallback ?? application?.MainWindow;
        }

        /// <summary>
        /// Closes every open window of the given type.
        /// </summary>
        public static void CloseWindow(Type i_WindowType)
        {
            foreach (Window window in Application.Current.Windows.OfType<Window>().Where(i_Window => i_Window.GetType() == i_WindowType).ToList())
            {
                window.Close();
            }
        }

        /// <summary>
        /// Runs a function on the UI thread and returns its result (for an async function, its task).
        /// </summary>
        public static T RunOnUi<T>(Func<T> i_Function)
        {
            System.Windows.Threading.Dispatcher dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? i_Function() : dispatcher.Invoke(i_Function);
        }

        #endregion
    }
}
