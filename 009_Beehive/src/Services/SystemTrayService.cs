/*
 * Owns the application's single notification-area icon and its context menu. The static
 * constructor resolves the mediator and the container and subscribes to watch-state and
 * notification messages; these change the icon image or show a balloon. ShowSystemTray creates the
 * icon and sets _notifyIcon and _menuOpen, which the handlers use directly. HideSystemTray
 * disposes the icon so that a later ShowSystemTray can build a new one. Menu commands open or hide
 * the main window, show notifications, change the automatic login, or quit once the main view
 * model agrees.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Beehive.Views.BackstageViews.NotificationsWindow;
using Beehive.Views.SystemTrayLoginWindow;
using Galvonia.Interfaces.Enums;
using Galvonia.Services.MessageBox;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;
using Beehive.Core;
using Beehive.Properties;
using Application = System.Windows.Application;

namespace Beehive.Services
{
    public static class SystemTrayService
    {
        #region Fields

        private static NotifyIcon _notifyIcon;
        private static readonly IMediator Mediator;
        private static readonly IHoneycombContainer Container;
        /// <summary>
        /// Kept so that its text can switch between Open and Hide as the main window is shown or
        /// hidden.
        /// </summary>
        private static MenuItem _menuOpen;

        /// <summary>
        /// These Win32 calls let ApplicationIsActivated compare the process that owns the
        /// foreground window with this process.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern int GetWindowThreadProcessId(IntPtr i_Handle, out int i_ProcessId);

        #endregion

        #region Constructors

        static SystemTrayService()
        {
            Mediator = Galvonia.IoC.Current.Container.GetInstance<IMediator>();
            Container = Galvonia.IoC.Current.Container.GetInstance<IHoneycombContainer>();
            Mediator.Register<string>("OnWatchStateChanged", (Action<object>)OnUpdateIcon);
            Mediator.Register<string>("OnNotificationAdded", (Action<object>)OnNotificationAdded);
        }
        #endregion

        #region Private Methods 

        /// <summary>
        /// Maps each known WatchState to its icon, and any other state shows the idle icon. A
        /// payload that is not a WatchState is ignored.
        /// </summary>
        private static void OnUpdateIcon(object i_Obj)
        {
            WatchState state = i_Obj as WatchState;

            if (state != null)
            {
                if (state == WatchState.Offline)
                    _notifyIcon.Icon = Resources.InspectOffline;
                else if (state == WatchState.Idle)
                    _notifyIcon.Icon = Resources.InspectIdle;
                else if (state == WatchState.Busy)
                    _notifyIcon.Icon = Resources.InspectBusy;
                else if (state == WatchState.ExceptionOn)
                    _notifyIcon.Icon = Resources.InspectException;
                else
                    _notifyIcon.Icon = Resources.InspectIdle;
            }
        }

        /// <summary>
        /// Shows a balloon with the count of newly added notifications. A payload that is not a
        /// List&lt;INotification&gt;, or is empty, shows nothing.
        /// </summary>
        private static void OnNotificationAdded(object i_Obj)
        {
            List<INotification> items;

            if ((items = i_Obj as List<INotification>) == null || !items.Any())
                return;

            string header = Resources.SystemTrayService_OnNotificationAdded_New_Notifications;
            string body = string.Format(Resources.SystemTrayService_OnNotificationAdded_You_have_received__0__notifications, items.Count);

            // Show the baloon tooltip
            _notifyIcon.ShowBalloonTip(int.MaxValue, header, body, ToolTipIcon.Info);
        }

        /// <summary>
        /// Builds the menu in this order: open/hide, separator, notifications, change login,
        /// separator, exit. The open item starts with the Hide text.
        /// </summary>
        private static ContextMenu CreateContextMenu()
        {
            _menuOpen = new MenuItem { DefaultItem = true, Text = Resources.SystemTrayIcon_MenuItem_Hide };
            _menuOpen.Click += (i_Sender, i_Args) => OnShowUiCommand();

            var menuNotifications = new MenuItem(Resources.SystemTrayIcon_MenuItem_Notifications);
            menuNotifications.Click += (i_Sender, i_Args) => OnNotificationsCommand();

            var menuChangeUser = new MenuItem(Resources.SystemTrayService_CreateContextMenu_Change_Auto_Login);
            menuChangeUser.Click += (i_Sender, i_Args) => OnChangeLoginCommand();

            var menuQuit = new MenuItem(Resources.SystemTrayIcon_MenuItem_Exit);
            menuQuit.Click += (i_Sender, i_Args) => OnQuitCommand();

            var seperator1 = new MenuItem("-");
            var seperator2 = new MenuItem("-");

            var menuContextMenu = new ContextMenu
            {
                MenuItems =
                {
                   _menuOpen,
                   seperator1,
                   menuNotifications,
                   menuChangeUser,
                   seperator2,
                   menuQuit,
                }
            };

            // Checked each time the menu opens. Notifications, change login and the second
            // separator show only while at least one security token exists. With no token, the
            // menu shows just open/hide, one separator and exit.
            menuContextMenu.Popup += (i_Sender, i_E) =>
             {
                 menuNotifications.Visible = Container.SecurityTokens.Any();
                 menuChangeUser.Visible = Container.SecurityTokens.Any();
                 seperator2.Visible = Container.SecurityTokens.Any();
             };
            return menuContextMenu;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Repeated calls return early until HideSystemTray clears the field.
        /// </summary>
        public static void ShowSystemTray(App i_App)
        {
            // The NotifyIcon was allready created just exit, this method can only execute "once"
            if (_notifyIcon != null)
                return;

            _notifyIcon = new NotifyIcon
            {
                Icon = Resources.TrayIcon,
                ContextMenu = CreateContextMenu(),
                Visible = true,
                Text = Resources.SystemTrayIcon_ToolTip
            };
            _notifyIcon.DoubleClick += (i_Sender, i_Args) => OnShowUiCommand();
            _notifyIcon.BalloonTipClicked += (i_Sender, i_Args) => OnNotificationsCommand();

            // Replaces the tray icon set just above with the offline image, which stays until the
            // first watch-state message arrives.
            _notifyIcon.Icon = Resources.InspectOffline;

            // Hooks the main view only when nothing else is hooked and the main window is already
            // a MainView. The handler reads Application.Current.MainWindow when it runs, so the
            // open item's text follows minimizing, hiding and restoring.
            if (Application.Current.MainWindow is Views.MainView.MainView mainView && mainView.WindowStateChanged == null)
            {
                mainView.WindowStateChanged = () =>
                {
                    if (Application.Current.MainWindow.WindowState == WindowState.Minimized ||
                        Application.Current.MainWindow.Visibility != Visibility.Visible)
                        _menuOpen.Text = Resources.SystemTrayIcon_MenuItem_Open;
                    else
                        _menuOpen.Text = Resources.SystemTrayIcon_MenuItem_Hide;
                };
            }
        }

        /// <summary>
        /// Removes the icon from the system tray.
        /// </summary>
        public static void HideSystemTray()
        {
            _notifyIcon?.Dispose();
            // Clearing the field lets ShowSystemTray create a new icon later.
            _notifyIcon = null;
        }

        /// <summary>
        /// Quitting is vetoed only when the main view model says the adapters cannot be terminated.
        /// Otherwise it logs out if logged in, or else terminates the adapters. With no main view
        /// model, only the logout step can run. The finally block shuts the application down even
        /// if those steps throw.
        /// </summary>
        private static async void OnQuitCommand()
        {
            bool canQuit = true;
            try
            {
                // Check if any "potential" babbles are going to be saved on Exit()
                Views.MainView.MainViewModel mainViewModel = Application.Current.MainWindow?.DataContext as Views.MainView.MainViewModel;
                if (mainViewModel != null)
                {
                    canQuit = mainViewModel.CanTerminateApplicationAdapter(); ;
                }

                if (!canQuit)
                    return;

                if(Views.MainView.Services.LoginService.IsLoggedIn)
                {
                    await Views.MainView.Services.LoginService.Logout(mainViewModel);
                }
                else
                {
                    if (mainViewModel != null)
                        await mainViewModel.TerminateApplicationAdapters();
                }
            }
            finally
            {
                if(canQuit)
                    Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Returns false when no window is in the foreground, and otherwise whether this process
        /// owns the foreground window.
        /// </summary>
        public static bool ApplicationIsActivated()
        {
            IntPtr activatedHandle = GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
            {
                return false;       // No window is currently activated
            }

            int procId = Process.GetCurrentProcess().Id;
            int activeProcId;
            GetWindowThreadProcessId(activatedHandle, out activeProcId);

            return activeProcId == procId;
        }

        /// <summary>
        /// Toggles the main window, creating one first if none exists. A visible window behind
        /// other applications is brought forward, and a visible active window is hidden with the
        /// menu text set to Open. A hidden window is shown through the ShowMainView mediator
        /// message.
        /// </summary>
        private static void OnShowUiCommand()
        {
            if (Application.Current.MainWindow == null)
            {
                Application.Current.MainWindow = new Views.MainView.MainView();
            }

            if (Application.Current.MainWindow.Visibility == Visibility.Visible &&
                !ApplicationIsActivated())
            {
                Application.Current.MainWindow.Activate();
                return;
            }

            if (Application.Current.MainWindow.Visibility == Visibility.Visible)
            {
                _menuOpen.Text = Resources.SystemTrayIcon_MenuItem_Open;
                Application.Current.MainWindow.Visibility = Visibility.Hidden;
            }
            else
            {
                Mediator.TriggerColleagues(MediatorMessages.ShowMainView, null);
            }
        }

        /// <summary>
        /// Shows an error when no security adapters exist. Otherwise it opens the login window
        /// modally in its Login state.
        /// </summary>
        private static void OnChangeLoginCommand()
        {
            // If there are no adapters that require logins...
            if (!Container.Securities.Any())
            {
                var messageBoxService = new MessageBoxService();
                messageBoxService.ShowError(Resources.SystemTrayService_OnChangeLoginCommand_There_are_no_Add_ins_that_require_logins, owner: null);
                return;
            }

            var win = new SystemTrayLoginWindow
            {
                State = States.Login
            };
            win.ShowDialog();
        }

        private static void OnNotificationsCommand()
        {
            NotificationsWindow.ShowSingle();
        }

        #endregion
    }
}
