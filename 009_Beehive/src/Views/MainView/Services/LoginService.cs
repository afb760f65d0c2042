/*
 * Keeps the application-wide login state as a static list of per-adapter login entries, along with
 * the steps for logging in, switching user and logging out. InializeLogins builds the list from
 * the container's adapters. Login puts the tab, options and about views into the normal state and
 * begins the user-login asset event. ChangeLogin and Logout end that event and release the
 * security tokens on a background task while the main-window busy flag is set. Logout also
 * rebuilds the list and moves the views to the logged-out state through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Galvonia;
using Galvonia.Threading.Dispatcher;
using Galvonia.UniversalSettings;
using Beehive.Core;
using Beehive.Services;
using Honeycomb.Core.UI;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Events;
using Microsoft.Practices.ObjectBuilder2;
using NLog;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Beehive.Interfaces;
using Beehive.Models;
namespace Beehive.Views.MainView.Services
{
    using Enums = Galvonia.Interfaces.Enums;
    public static class LoginService
    {
        #region constants

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds one entry per adapter that implements IAdapterSecurity and is filled by
        /// InializeLogins; ChangeLogin clears each entry's SecurityToken.
        /// </summary>
        public static readonly List<Login> Logins = new List<Login>();
        #endregion

        #region Dispatcher

        public static IDispatcherHelper Dispatcher;

        #endregion

        #region IsLoggedIn

        /// <summary>
        /// True when at least one entry reports IsLoggedIn, and false for an empty list.
        /// </summary>
        public static bool IsLoggedIn => Logins.Any(i_X => i_X.IsLoggedIn);

        #endregion

        #region Busy

        private static IMainWindowBusyService BusyService;

        #endregion

        #region Backup/Restore

        private static BackupRestoreService BackupRestoreService;

        /// <summary>
        /// A scratch folder under the user's temp path that holds the backup taken while recovering
        /// from a failed login.
        /// </summary>
        private static readonly string DefaultTempBackupLocation = Path.Combine(Path.GetTempPath(), @"Contoso\Inspect", "TempBackup");
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before the first member access, so the IoC container must already hold these
        /// services. If a lookup throws here, the type stays unusable for the rest of the process.
        /// </summary>
        static LoginService()
        {
            Dispatcher = IoC.Current.Container.GetInstance<IDispatcherHelper>();
            BusyService = IoC.Current.Container.GetInstance<IMainWindowBusyService>();
            BackupRestoreService = IoC.Current.Container.GetInstance<BackupRestoreService>();
        }
        #endregion

        public static void InializeLogins(IHoneycombContainer i_Container)
        {
            // The list is rebuilt from scratch on each call, so entries and their tokens from an
            // earlier session are dropped.
            Logins.Clear();
            foreach (IAdapter adapter in i_Container.Adapters)
            {
                Login login = new Login();

                if (adapter is Honeycomb.Sdk.v1_0.Adapter.Security.IAdapterSecurity)
                {
                    login.AdapterSecurity = adapter as Honeycomb.Sdk.v1_0.Adapter.Security.IAdapterSecurity;
                }

                if (adapter is IAdapterView)
                {
                    // Only ILoginOptionsView views are kept, and the LINQ sequence is deferred, so
                    // it is evaluated whenever Views is enumerated.
                    login.Views = (adapter as IAdapterView).Views.OfType<ILoginOptionsView>();
                }

                // Adapters without the security interface are skipped even if they provide views.
                if (login.AdapterSecurity != null)
                {
                    Logins.Add(login);
                }
            }
        }

        #region Login and Logout

        /// <summary>
        /// Because this is async void it cannot be awaited, and the caller continues as soon as the
        /// first await yields.
        /// </summary>
        public static async void Login(MainViewModel i_MainViewModel)
        {
            // The first security token becomes the user; with no tokens, User is null and the
            // image load below is skipped.
            i_MainViewModel.User = i_MainViewModel.Container.SecurityTokens.FirstOrDefault();
            try
            {
                Ui.InitializeTabViews(i_MainViewModel.Container, i_MainViewModel.TabViews);
                Ui.ViewsSetState(i_MainViewModel.TabViews.Select(i_Tab => i_Tab.View), i_Base =>
                                                                                       {
                                                                                           i_Base.State = Enums.States.Normal;
                                                                                           i_Base.Visibility = System.Windows.Visibility.Visible;
                                                                                       });

                i_MainViewModel.Container.ForEach<IOptionsView>(i_Y =>
                {
                    var view = i_Y as Galvonia.Base.ViewBase;
                    if (view != null)
                    {
                        view.State = Enums.States.Normal;
                    }
                });
                i_MainViewModel.Container.ForEach<IAboutView>(i_Y =>
                {
                    var view = i_Y as Galvonia.Base.ViewBase;
                    if (view != null)
                    {
                        view.State = Enums.States.Normal;
                    }
                });

                i_MainViewModel.SelectedTabIndex = 0;
                // The login event is begun off the UI thread for every asset-event service, using
                // the adapter name from AdapterAssemblyInfo.
                await Task.Run(() =>
                {
                    i_MainViewModel.Container.Services.OfType<IServiceAssetEvents>().ForEach(i_ServiceAssetEvents =>
                    {
                        i_ServiceAssetEvents.GetAssetEvent<UserLoginEvent>(i_MainViewModel.Container
                                .SecurityTokens)
                            .Begin(AdapterAssemblyInfo.AssemblyInfo.AdapterName);
                    });
                });


                var imageSecurityToken = i_MainViewModel.User as ISecurityTokenImageLoad;
                if (imageSecurityToken != null)
                {
                    // The token image loads in the background, and RefreshUser runs only once that
                    // load has finished.
                    await Task.Run(() => imageSecurityToken.TokenImageLoad(i_MainViewModel.Container.SecurityTokens, null));
                    i_MainViewModel.RefreshUser();
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e);
                try
                {
                    // Recovery from any failure above: back up to the temp folder, delete every
                    // subdirectory of the adapterActivePath setting, then restore. Taking the
                    // backup first keeps the deleted content recoverable, and errors during
                    // recovery are only logged.
                    BackupRestoreService.Backup(DefaultTempBackupLocation);
                    Directory.GetDirectories(Settings.Get<string>("adapterActivePath")).ForEach(i_Dir => Directory.Delete(i_Dir, true));
                    BackupRestoreService.Restore(DefaultTempBackupLocation);
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee);
                    Logger.Fatal(ee);
                }
            }
            // Reached whether the login succeeded or not, so lazy view-model loading is switched
            // off in both cases.
            i_MainViewModel.CoreSettings.IsLazyViewModelLoading = false;

            // The notifications are loaded from the first log-in on (the window only shows them): each new one shows in
            // the tray. A later log-in reads them for its user.
            try
            {
                NotificationCollection notifications = NotificationCollection.GetInstance();
                // The first call loads the collection while Items is still null, and later calls
                // refresh it.
                await (notifications.Items == null ? notifications.Load() : notifications.Refresh());
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Follows InnerException down to the innermost exception and returns its Source, so a
        /// wrapper around an inner exception yields the inner one's Source.
        /// </summary>
        private static string GetAdapterName(Exception i_Exception)
        {
            if (i_Exception.InnerException != null)
            {
                return GetAdapterName(i_Exception.InnerException);
            }
            return i_Exception.Source;
        }

        /// <summary>
        /// Ends the login event and releases every token but keeps the Logins list, clearing only
        /// each entry's token, so a new user can log in without a rebuild.
        /// </summary>
        public static async Task ChangeLogin(IHoneycombContainer i_Container)
        {
            try
            {
                BusyService.IsBusy = true;
                // All token work runs on a thread-pool thread, and the finally resets the busy
                // flag even when that task throws.
                await Task.Run(() =>
                {
                    try
                    {
                        // The null-conditional call skips services that return no event. A throw
                        // stops the loop for the remaining services but is logged.
                        foreach (var adp in i_Container.Services.OfType<IServiceAssetEvents>())
                        {
                            adp.GetAssetEvent<UserLoginEvent>(i_Container.SecurityTokens)?.End();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    if (i_Container.SecurityTokens.Any())
                    {
                        foreach (ISecurityToken securityToken in i_Container.SecurityTokens)
                        {
                            // Each Release is guarded separately, so one failing token does not
                            // stop the others from being released.
                            try
                            {
                                securityToken.Release();
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                            }
                        }
                    }
                    foreach (Login login in Logins)
                    {
                        login.SecurityToken = null;
                    }
                    i_Container.SecurityTokens.Clear();
                });

            }
            finally
            {
                BusyService.IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike ChangeLogin, this also terminates the application adapters, rebuilds Logins and
        /// hides the tab views.
        /// </summary>
        public static async Task Logout(MainViewModel i_MainViewModel)
        {
            try
            {
                BusyService.IsBusy = true;
                await Task.Run(async () =>
                {
                    try
                    {
                        i_MainViewModel.Container.Services.OfType<IServiceAssetEvents>().ForEach(i_ServiceAssetEvents =>
                        {
                            i_ServiceAssetEvents.GetAssetEvent<UserLoginEvent>(i_MainViewModel.Container
                                    .SecurityTokens)
                                ?.End();
                        });
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }

                    try
                    {
                        // A failure while terminating adapters is logged, and logout carries on
                        // with releasing the tokens.
                        await i_MainViewModel.TerminateApplicationAdapters();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    if (i_MainViewModel.Container.SecurityTokens.Any())
                    {
                        foreach (ISecurityToken securityToken in i_MainViewModel.Container.SecurityTokens)
                        {
                            try
                            {
                                securityToken.Release();
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                            }
                        }
                    }
                    // Rebuilt from the same adapters, giving fresh entries that hold no tokens.
                    InializeLogins(i_MainViewModel.Container);
                    // This lambda runs on a thread-pool thread, so view state and visibility are
                    // changed through Dispatcher.Invoke.
                    Dispatcher.Invoke(() =>
                    {
                        Ui.ViewsSetState(i_MainViewModel.TabViews.Select(i_Tab => i_Tab.View), i_Base =>
                        {
                            i_Base.State = Enums.States.Loggedout;
                            i_Base.Visibility = System.Windows.Visibility.Hidden;
                        });
                    });

                    i_MainViewModel.Container.ForEach<IOptionsView>(i_Y =>
                    {
                        var view = i_Y as Galvonia.Base.ViewBase;
                        if (view != null)
                        {
                            Dispatcher.Invoke(() => { view.State = Enums.States.Loggedout; });
                        }
                    });
                    i_MainViewModel.Container.ForEach<IAboutView>(i_Y =>
                    {
                        var view = i_Y as Galvonia.Base.ViewBase;
                        if (view != null)
                        {
                            Dispatcher.Invoke(() => { view.State = Enums.States.Loggedout; });
                        }
                    });
                    // These view-model flags are set directly on the background thread, unlike the
                    // view states above.
                    i_MainViewModel.TabViews.ForEach(i_X => i_X.IsHidden = true);
                    i_MainViewModel.IsInBackStage = false;
                    i_MainViewModel.IsLoggedOut = true;
                    i_MainViewModel.Container.SecurityTokens.Clear();

                });

            }
            finally
            {
                BusyService.IsBusy = false;
            }
        }
        #endregion
    }
}
