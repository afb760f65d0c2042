using System;
using System.IO;
using System.Reflection;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Views.BackstageViews.BreadcrumbView;
using Beehive.Views.BackstageViews.BrowserView;
using Beehive.Views.BackstageViews.LookupDetailsView;
using Beehive.Views.BackstageViews.RoutineSetsWindow;
using Beehive.Views.MainView;
using Galvonia;
using Galvonia.Base;
using Galvonia.Infrastructure.Logger;
using Galvonia.Threading.Dispatcher;
using Galvonia.Threading.Mediator;
using Galvonia.Unity;
using Galvonia.UniversalSettings;
using Honeycomb.Shared;
using Honeycomb.Shared.Interfaces;
using Unity;

namespace Beehive.Services
{
    /// <summary>
    /// The steps of the program's start that need no window (App.OnStartup runs them): the settings, and the
    /// container with what no [Unity] attribute registers.
    /// </summary>
    public static class StartupService
    {
        #region Public Methods

        /// <summary>
        /// Sets the folders where the program keeps its other files, when they are not set yet: "SettingsPath", the
        /// user's folder of Settings.xml, and "SystemPath", the machine's.
        /// </summary>
        /// <returns>Whether this is the first start of these settings (the previous version's are to be migrated).</returns>
        public static bool InitializeSettings()
        {
            Assembly assembly = typeof(StartupService).Assembly;
            string company = assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            string product = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            bool isFirstStart = Settings.Get<string>("SettingsPath") == null;

            if (isFirstStart)
            {
                Settings.Set("SettingsPath", Path.GetDirectoryName(new LocalRepository(company, product, "Settings.xml", Scope.User).FilePath));
            }

            if (Settings.Get<string>("SystemPath") == null)
            {
                Settings.Set("SystemPath", Path.GetDirectoryName(new LocalRepository(company, product, "Settings.xml", Scope.System).FilePath));
            }

            return isFirstStart;
        }

        /// <summary>
        /// Sets up the framework over the program's folder (the [Unity] types of its assemblies) and registers the
        /// program's services that no [Unity] attribute gives. View models are lazy until the user logs in.
        /// </summary>
        /// <returns>The program's container.</returns>
        public static IUnityContainer InitializeContainer()
        {
            UnityCore.Initialize(new CoreSettings { DefaultPath = AppDomain.CurrentDomain.BaseDirectory, IsLazyViewModelLoading = true });
            IUnityContainer container = ((UnityIoC)IoC.Current).UnityContainer;

            container.RegisterInstance<ILogger>(NLoggerAdapter.Current);
            container.RegisterInstance<IDispatcherHelper>(new DispatcherHelper(NLoggerAdapter.Current));
            container.RegisterSingleton<IMediator, Mediator>();

            // One service tells the main window both that it is busy and what to wait for.
            container.RegisterSingleton<MainWindowBusyService>();
            container.RegisterType<IMainWindowBusyService, MainWindowBusyService>();
            container.RegisterType<IMainWindowPleaseWaitService, MainWindowBusyService>();
            container.RegisterType<IUpdateService, UpdateService>();

            // The browser's navigation, shared by its views and commands.
            container.RegisterSingleton<NavigationManager>();
            container.RegisterType<INavigationManager, NavigationManager>();
            container.RegisterSingleton<INavigationService, NavigationService>();
            container.RegisterSingleton<RecentExecutedFiles>();
            container.RegisterSingleton<IActiveTabViewModel, ActiveTabViewModel>();
            container.RegisterType<IMultipleServiceResolution, MultipleServiceResolution>();

            // The view models that others are handed or look up.
            container.RegisterSingleton<MainViewModel>();
            container.RegisterSingleton<RoutineSetsWindowViewModel>();
            container.RegisterSingleton<BrowserViewModel>();
            container.RegisterSingleton<BreadcrumbViewModel>();
            container.RegisterSingleton<LookupDetailsViewModel>();

            return container;
        }

        #endregion
    }
}
