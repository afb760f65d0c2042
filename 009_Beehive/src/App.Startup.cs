using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using Beehive.Models;
using Beehive.Services;
using Beehive.Views.DynamicSplashScreenWindow.Interfaces;
using Galvonia.Threading.Mediator;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Unity;
using LoginService = Beehive.Views.MainView.Services.LoginService;

namespace Beehive
{
    /// <summary>
    /// The start and the end of the program.
    /// </summary>
    public partial class App
    {
        #region Fields

        private MonitorService _monitorService;

        #endregion

        #region Start and Exit

        /// <summary>
        /// Starts the program: settings, migration and culture, the container, the adapters (under the splash), the
        /// first-run window when no adapter is active, the logins, the main window and the system tray; the monitor
        /// starts once the user is logged in.
        /// </summary>
        protected override void OnStartup(StartupEventArgs i_E)
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveEventHandler;

            // Until the main window shows, closing a window (the first-run window) does not end the program.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            base.OnStartup(i_E);

            IsMigrationNeeded = StartupService.InitializeSettings();
            if (IsMigrationNeeded)
            {
                // The previous version's settings take the place of these; what they lack is set again.
                MigrateSettings.Migrate();
                StartupService.InitializeSettings();
            }

            GetCulture();
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture;

            IUnityContainer container = StartupService.InitializeContainer();

            SplashScreenWindow = container.Resolve<ISplashScreen>();
            _resetSplashCreated = new ManualResetEvent(false);
            _splashThread = new Thread(ShowSplash) { IsBackground = true };
            _splashThread.SetApartmentState(ApartmentState.STA);
            _splashThread.Start();
            _resetSplashCreated.WaitOne();

            var loader = new HoneycombLoaderService(SplashScreenWindow);
            loader.Initialize(container, KnownAssemblyLocations.Add);
            SplashScreenWindow.LoadComplete();

            // Nothing was loaded: the loader closes the program (or restarts it as administrator).
            if (!container.IsRegistered<IHoneycombContainer>())
            {
                Shutdown();
                return;
            }

            if (!loader.HasActiveAdapters)
            {
                new Views.FirstRunWindow.FirstRunWindow().ShowDialog();

                // Installing add-ons there restarts the program.
                if (IsRestarting)
                {
                    return;
                }
            }

            var honeycombContainer = container.Resolve<IHoneycombContainer>();
            LoginService.InializeLogins(honeycombContainer);

            MainWindow = new Views.MainView.MainView();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
            SystemTrayService.ShowSystemTray(this);

            var mediator = container.Resolve<IMediator>();
            _monitorService = new MonitorService(honeycombContainer, mediator);
            mediator.Register(Core.MediatorMessages.LoggedIn, i_IsLoggedIn =>
            {
                if ((bool)i_IsLoggedIn && !_monitorService.IsRunning)
                {
                    _monitorService.Start();
                }
            });
        }

        /// <summary>
        /// Ends the program: the monitor stops, the tray icon goes, the settings are saved unless the program restarts
        /// (as the main window does).
        /// </summary>
        protected override void OnExit(ExitEventArgs i_E)
        {
            if (_monitorService != null)
            {
                // The watches are told to stop; the program does not wait for them to end.
                _ = _monitorService.Stop();
                SystemTrayService.HideSystemTray();
            }

            if (!IsRestarting)
            {
                Settings.Save();
            }

            base.OnExit(i_E);
        }

        #endregion
    }
}
