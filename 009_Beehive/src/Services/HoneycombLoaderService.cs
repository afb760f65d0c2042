using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Beehive.Properties;
using Beehive.Utilities;
using Beehive.Views.DynamicSplashScreenWindow.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Galvonia.UniversalSettings;
using Honeycomb.Core;
using Honeycomb.Core.Registration;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;
using Unity;
using NLog;

namespace Beehive.Services;

/// <summary>
///     Service for loading applications from Honeycomb.
/// </summary>
public class HoneycombLoaderService
{
    #region Fields

    /// <summary>
    ///     Path to which pending adapter should be when installed.
    /// </summary>
    private readonly string _adapterPendingPath;

    /// <summary>
    ///     Path where active adapters are located.
    /// </summary>
    private readonly string _adapterActivePath;

    /// <summary>
    ///     Path of the repository holding the preinstalled adapters.
    /// </summary>
    private readonly string _adapterPreinstalledPath;

    /// <summary>
    ///     Feed sources from which adapters can be installed.
    /// </summary>
    private readonly string _adapterFeedPath;

    /// <summary>
    ///     Path to which active adapters will be moved.
    /// </summary>
    private readonly string _adapterPreviousPath;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    ///     Instance of the <see cref="ISplashScreen" /> interface.
    /// </summary>
    private readonly ISplashScreen _splashScreen;

    #endregion

    #region Constructor

    /// <summary>
    ///     Initializes a new instance of the <see cref="HoneycombLoaderService" /> class.
    /// </summary>
    /// <param name="i_SplashScreen">The splash screen showing the load progress; null for none.</param>
    public HoneycombLoaderService(ISplashScreen i_SplashScreen)
    {
        _splashScreen = i_SplashScreen;
        var version = Assembly.GetExecutingAssembly().GetName().Version;
        // Keyed by major.minor only, so builds 3.2.0 and 3.2.7 share one set of adapter folders
        // under "3.2".
        var adapterPath = GetAdaptersFolder($"{version.Major}.{version.Minor}");
        _adapterPendingPath = Path.Combine(adapterPath, "PendingAdapters");
        _adapterActivePath = Path.Combine(adapterPath, "ActiveAdapters");
        _adapterPreinstalledPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdaptersRepository");
        // The stored setting wins when present. The default is a comma-separated list: the
        // preinstalled repository as a file URL, then the remote feed.
        _adapterFeedPath = Galvonia.UniversalSettings.Settings.Get("Adapters", "AdapterFeedUrl", FilePathToFileUrl(_adapterPreinstalledPath) + ",https://nuget.example/NugetGallery/api/v2/curated-feeds/HoneycombAdapters");
        _adapterPreviousPath = Path.Combine(adapterPath, "PreviousAdapters");

        _logger.Trace("AdapterPath = " + adapterPath);
        _logger.Trace("AdapterPendingPath = " + _adapterPendingPath);
        _logger.Trace("AdapterActivePath = " + _adapterActivePath);
        _logger.Trace("AdapterPreinstalledPath = " + _adapterPreinstalledPath);
        _logger.Trace("AdapterFeedPath = " + _adapterFeedPath);
        _logger.Trace("AdapterPreviousPath = " + _adapterPreviousPath);

        // Writes the resolved paths back to settings so other code can read them.
        Galvonia.UniversalSettings.Settings.Set<string>("Adapters", "adapterPendingPath", _adapterPendingPath);
        Galvonia.UniversalSettings.Settings.Set<string>("adapterActivePath", _adapterActivePath);
        Galvonia.UniversalSettings.Settings.Set<string>("AdapterPreinstalledPath", _adapterPreinstalledPath);
        Galvonia.UniversalSettings.Settings.Set<string>("Adapters", "AdapterFeedUrl", _adapterFeedPath);
        Galvonia.UniversalSettings.Settings.Set<string>("Adapters", "adapterPreviousPath", _adapterPreviousPath);
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///     Gets or sets whether or not this loader has active adapters
    /// </summary>
    public bool HasActiveAdapters { get; set; }
    #endregion

    #region Public Methods

    /// <summary>
    ///     The folder of a version's adapter folders (PendingAdapters, ActiveAdapters, PreviousAdapters) in the machine's
    ///     program data: the loader keeps them there, /resetaddons clears it.
    /// </summary>
    /// <param name="i_Version">The version, major.minor.</param>
    public static string GetAdaptersFolder(string i_Version)
    {
        // Under the machine-wide program data folder, for example ...\Garrolor\Inspect\3.2 for
        // version "3.2".
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Garrolor\\Inspect\\" + i_Version);
    }

    /// <summary>
    ///     Helper method which converts between a file path and a single URL string. Convenient for building a Uri that
    ///     references an absolute file path.
    /// </summary>
    public static string FilePathToFileUrl(string i_FilePath)
    {
        var uri = new StringBuilder();
        // Characters in 0x20-0x7E outside the allowed set, and those in 0x80-0xFF, become %XX of
        // their code value, not of UTF-8 bytes: a space gives %20 and 'é' gives %E9. Characters
        // above 0xFF pass through unescaped.
        foreach (var v in i_FilePath)
            if (v >= 'a' && v <= 'z' ||
                v >= 'A' && v <= 'Z' ||
                v >= '0' && v <= '9' ||
                v == '+'
                || v == '/'
                || v == ':'
                || v == '.'
                || v == '-'
                || v == '_'
                || v == '~' ||
                v > '\xFF')
            {
                uri.Append(v);
            }
            else if (v == Path.DirectorySeparatorChar ||
                     v == Path.AltDirectorySeparatorChar)
            {
                uri.Append('/');
            }
            else
            {
                uri.Append($"%{(int)v:X2}");
            }

        if (uri.Length >= 2 && uri[0] == '/' && uri[1] == '/')
            // UNC path
            uri.Insert(0, "file:");
        else
            uri.Insert(0, "file:///");

        return uri.ToString();
    }

    /// <summary>
    ///     Initializes the application, loading its targeted Honeycomb extensions.
    /// </summary>
    /// <param name="i_Container">
    ///     The <see cref="IUnityContainer" /> to which Honeycomb objects are to be automatically
    ///     registered.
    /// </param>
    /// <param name="i_CompositionAction">
    ///     Post-composition, pre-build-up <see cref="Action" />
    ///     that must be executed against the composed container if one is not automatically provided on the targeted container.
    /// </param>
    public void Initialize(IUnityContainer i_Container, Action<string> i_CompositionAction)
    {
        // The loop repeats only after Restore has moved the previous adapters back. Every other
        // path ends it, either by completing or by throwing.
        var successfulBuildup = false;
        do
        {
            try
            {
                Load(i_Container, i_CompositionAction);
                successfulBuildup = true;
            }
            catch (AdapterLoadException e)
            {
                _logger.Error(e, e.Message + "\n" + e.Details);

                _splashScreen?.LoadComplete(false);
                new MessageBoxService().ShowError(e.Message);

                // Set even though loading failed, so an adapter load error is reported once and
                // startup continues rather than retrying.
                successfulBuildup = true;
            }
            catch (Exception exception)
            {
                _logger.Fatal(exception);

                Console.WriteLine(exception);
                _splashScreen?.LoadComplete(false);
                new MessageBoxService().Show(exception.Message);
                // Without a previous folder, or if the user declines, nothing can be restored, so
                // Initialize ends by throwing. After one restore the previous folder is gone, so a
                // second failure also ends here.
                if (Directory.Exists(_adapterPreviousPath)
                    && new MessageBoxService().ShowYesNo(Resources.App_OnStartup_Would_you_like_to_restore_to_your_last_running_state, Resources.ViewBackstage_AboutView_Inspect_Text, DialogIcons.None) == DialogResults.Yes)
                {
                    Restore();
                }
                else
                {
                    throw new Exception(Resources.HoneycombLoaderService_Initialize_Your_application_needs_to_be_repaired_or_reinstalled);
                }
            }
        } while (successfulBuildup == false);
    }
    #endregion

    #region Private Methods

    /// <summary>
    ///     Loads all extensions into the given container, allowing the specified composers to perform composition.
    /// </summary>
    private void Load(IUnityContainer i_Container, Action<string> i_CompositionAction)
    {
        // Verify directories
        if (VerifyDirectories() == false)
        {
            _splashScreen?.LoadComplete(false);
            new MessageBoxService().ShowError(Resources.HoneycombLoaderService_Load_Administration_mode_required);
            WindowService.CloseApplication();
            // Returning normally lets Initialize treat the load as finished, so the restore prompt
            // is not offered.
            return;
        }

        var customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        if (customAttributes.Length > 0)
        {
            var attribute = (AssemblyCopyrightAttribute)customAttributes[0];
            _splashScreen?.UpdateCopyright(attribute.Copyright);
        }

        // Replace anything in the adapter path if necessary
        if (Directory.Exists(_adapterPendingPath))
        {
            // Promoting pending adapters moves and deletes folders under the machine-wide program
            // data, so it requires elevation.
            if (Utilities.Utilities.IsRunAsAdmin() == false)
            {
                _splashScreen?.LoadComplete(false);
                if (new MessageBoxService().ShowYesNo(Resources.HoneycombLoaderService_Load_Pending_Add_ons_can_only_be_installed_when_running_in_Administration_mode__Restart_in_Administration_mode_and_try_again_, Resources.HoneycombLoaderService_Load_Administration_mode_required, DialogIcons.Warning) == DialogResults.Yes)
                {
                    WindowService.RestartApplication(true);
                    return;
                }

                WindowService.CloseApplication();
                return;
            }

            // index counts attempts spaced 100 ms apart. A failed pending move gives up once index
            // reaches 20 (about 2 s), and a failed backup once it reaches 50 (about 5 s).
            var index = 0;
            var movedDirectories = false;

            while (movedDirectories == false)
            {
                try
                {
                    // Directory.Move fails when its destination exists, so the old backup is
                    // deleted first. On a retry after the backup succeeded, the active folder no
                    // longer exists and the backup is left alone.
                    if (Directory.Exists(_adapterActivePath))
                    {
                        // Are we replacing an existing backup?
                        if (Directory.Exists(_adapterPreviousPath))
                            Directory.Delete(_adapterPreviousPath, true);

                        // Move current adapters to the backup directory
                        Directory.Move(_adapterActivePath, _adapterPreviousPath);
                    }

                    // Move pending adapters to the current adapter directory.
                    try
                    {
                        // The destination is free here, because the active folder was either moved
                        // away above or never existed.
                        Directory.Move(_adapterPendingPath, _adapterActivePath);
                        movedDirectories = true;
                    }
                    catch (Exception exception)
                    {
                        _logger.Error(exception, Resources.HoneycombLoaderService_Initialize_The_system_could_not_properly_update_adapters_);
                        if (index >= 20)
                        {
                            _splashScreen?.LoadComplete(false);
                            new MessageBoxService().Show(Resources.HoneycombLoaderService_Initialize_The_system_could_not_properly_update_adapters_);
                            WindowService.CloseApplication();
                            return;
                        }
                    }
                }
                catch (Exception exception)
                {
                    _logger.Error(exception, Resources.HoneycombLoaderService_Initialize_The_system_could_not_properly_backup_previous_adapters_);
                    if (index >= 50)
                    {
                        _splashScreen?.LoadComplete(false);
                        new MessageBoxService().Show(Resources.HoneycombLoaderService_Initialize_The_system_could_not_properly_backup_previous_adapters_);
                        WindowService.CloseApplication();
                        return;
                    }
                }

                index++;
                Thread.Sleep(100);
            }
        }

        // Is there an Adapters installed because of the installer
        string adapterPath = null;

        // Set the directory we need to look at adapters
        var workingActiveAdapterPath = new DirectoryInfo(_adapterActivePath);
        // If the active folder does not exist, adapterPath stays null and no adapters are
        // registered.
        if (workingActiveAdapterPath.Exists)
        {
            adapterPath = _adapterActivePath;

            // Do we have any adapter installed
            if (workingActiveAdapterPath.GetDirectories().Any()) HasActiveAdapters = true;
        }

        // Auto register our shared objects into dependency injection
        var progress = new Progress<IProgressProvider>();
        // Progress<T> captures the SynchronizationContext current at construction and posts
        // reports to it. Built on the UI thread, the splash screen is therefore updated on that
        // thread.
        progress.ProgressChanged += Progress_ProgressChanged;
        try
        {
            if (adapterPath != null)
            {
                AnalyticsReportAdapters(adapterPath);
                // Loads only files matching Adapter.*.dll from the active folder.
                Honeycomb.Core.Core.AutoRegister(i_Container, i_CompositionAction, adapterPath, "Adapter.*.dll", progress);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            throw;
        }

        progress.ProgressChanged -= Progress_ProgressChanged;
    }

    private void AnalyticsReportAdapters(string i_AdapterActivePath)
    {
        AnalyticsService.TrackAsync(async () =>
            {
                // Searches subfolders too, and skips satellite resource assemblies so each adapter
                // is reported once.
                foreach (var adapterPath in Directory.GetFiles(i_AdapterActivePath, "Adapter.*.dll", SearchOption.AllDirectories).
                                                      Where(i_Name => i_Name.EndsWith("resources.dll") == false))
                {
                    _logger.Trace("Loading " + adapterPath);
                    AnalyticsService.Client.TrackEvent("Add-on Loaded",
                                                       new Dictionary<string, string>
                                                           {
                                                               { "Adapter", Path.GetFileName(adapterPath) },
                                                               { "AdapterVersion", FileVersionInfo.GetVersionInfo(adapterPath).FileVersion }
                                                           });

                    // Spaces the events 250 ms apart instead of sending them all at once.
                    await Task.Delay(250);
                }
            });
    }

    /// <summary>
    ///     Handles the progress changed event of the Honeycomb Adapters
    /// </summary>
    /// <param name="i_Sender"></param>
    /// <param name="i_ProgressProvider"></param>
    private void Progress_ProgressChanged(object i_Sender, IProgressProvider i_ProgressProvider)
    {
        // Only percentage reports move the splash screen; other progress providers are ignored.
        if (i_ProgressProvider is IProgressPercentage progressPercentage)
        {
            _splashScreen?.UpdatePercentage(progressPercentage.Percentage);
        }
    }

    /// <summary>
    ///     Verify the directories exist and other checks
    /// </summary>
    /// <returns>Whether there are any issue loading adapters</returns>
    private bool VerifyDirectories()
    {
        // Create the repository folder if it doesn't exist
        if (!Directory.Exists(_adapterActivePath))
        {
            if (Utilities.Utilities.IsRunAsAdmin() == false)
            {
                return false;
            }

            // Reached only when elevated. Access is granted on the new folder for later runs.
            Directory.CreateDirectory(_adapterActivePath);
            AdapterService.GrantAccess(_adapterActivePath);
        }

        return true;
    }

    /// <summary>
    ///     Restore to the last good set of Adapters that were running
    /// </summary>
    private void Restore()
    {
        // Order matters. Pending adapters are removed so the next Load does not promote them over
        // the restored set. The active folder is removed so the move back has a free destination.
        if (Directory.Exists(_adapterPreviousPath))
        {
            try
            {
                //Make sure to remove any shared objects and or broken folders
                //  that may have been installed at the previous run of the application.
                if (Directory.Exists(_adapterPendingPath))
                    Directory.Delete(_adapterPendingPath, true);

                // Remove the current active adapters if there are any
                if (Directory.Exists(_adapterActivePath))
                    Directory.Delete(_adapterActivePath, true);

                // Move the previous adapters back to the active adapter directory
                Directory.Move(_adapterPreviousPath, _adapterActivePath);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // Called from Initialize's catch block, so this exception propagates out of
                // Initialize.
                throw new Exception(Resources.HoneycombLoaderService_Restore_Could_not_restore_previous_adapters, ex);
            }
        }
    }
    #endregion

    public struct LocalPackage
    {
        public NuGet.IPackage Package { get; set; }

        public string PackageFolder { get; set; }
    }
}
