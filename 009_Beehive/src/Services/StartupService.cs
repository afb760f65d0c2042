using System;
using System.IO;
using System.Reflection;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Views.BackstageViews.AdaptersView;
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
        /// user's folder of Settings.xml, and "SystemPath", the machine's. Adds the settings access provider, and loads
        /// the settings from the folder of the chosen settings scope.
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

            // What an administrator lets other users change (CommonUtilities), where the settings access view keeps it.
            Settings.AddProvider(new XmlSettingsProvider { Name = "SettingsAccess", Repository = new LocalRepository(company, product, "SettingsAccess.xml", Scope.User), LoadSafety = XmlSettingsProvider.LoadSafeties.Save });

            // The settings load from the folder of the scope chosen in the general options; the user's file keeps the
            // choice, and the user's and the machine's folders stay this user's.
            string scopePath = Settings.Get<string>("SettingsScope", "ScopeSettingsPath", null);
            LocalRepository user = Settings.GetProvider(Settings.DefaultSection).Repository;
            if (!string.IsNullOrEmpty(scopePath) && !string.Equals(Path.Combine(scopePath, "Settings.xml"), user.FilePath, StringComparison.OrdinalIgnoreCase))
            {
                string settingsPath = Settings.Get<string>("SettingsPath");
                string systemPath = Settings.Get<string>("SystemPath");
                Settings.AddProvider(new XmlSettingsProvider { Name = "SettingsScope", Repository = user });
                Settings.AddProvider(new XmlSettingsProvider { Name = Settings.DefaultSection, Repository = new LocalRepository(scopePath, string.Empty, "Settings.xml", Scope.User) });
                Settings.Set("SettingsPath", settingsPath);
                Settings.Set("SystemPath", systemPath);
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
            // One add-ons view model installs for the page, the first-run window and the restore of a backup.
            container.RegisterSingleton<AdaptersViewModel>();

            return container;
        }

        #endregion
    }
}
