/*
 * Serves as the WPF entry point: Main handles command-line switches, lets only the first instance
 * build and run the App, and sends later instances to restore or restart the running one. The
 * /resetaddons switch deletes per-user data and add-on folders, keeping the adapters repository.
 * If the process is not elevated, it first relaunches itself elevated. A static resolver finds
 * assemblies by file name in the entry folder, then the requester's folder, then recently seen
 * folders, with culture subfolders for resource assemblies. ShowSplash shows the splash window on
 * its calling thread and signals a ManualResetEvent once it exists.
 */
using Galvonia;
using Galvonia.Interfaces;
using Galvonia.Interfaces.Utilities;
using Galvonia.NavigationBar;
using Galvonia.NavigationBar.Interfaces;
using Galvonia.NavigationBar.Structures;
using Galvonia.Services;
using Galvonia.Services.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Galvonia.Services.Models;
using Galvonia.Threading.Mediator;
using Galvonia.UnityBootstrap;
using Galvonia.UniversalSettings;
using CommonUtility;
using Honeycomb.Core.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Shared.Interfaces;
using Inspect.AuditTrail.Interfaces;
using Unity;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WpfWebUpdaterMVVM.Utility;
using Beehive.Collections.Importer;
using Beehive.Core;
using Beehive.Models;
using Beehive.Models.Microsoft.Shell;
using Beehive.Plugins;
using Beehive.Services;
using Beehive.Utilities;
using Beehive.Views.DiagnosticsView;
using Beehive.Views.DynamicSplashScreenWindow.Interfaces;
using Beehive.Views.MainView;
using Beehive.Views.OptionsView;
using IoC = Galvonia.IoC;
using Timer = System.Threading.Timer;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;
using UIOption = Microsoft.VisualBasic.FileIO.UIOption;
using RecycleOption = Microsoft.VisualBasic.FileIO.RecycleOption;
using Application = System.Windows.Application;

#pragma warning disable 1998

namespace Beehive
{
    /// <summary>
    /// Interaktionslogik für App.xaml
    /// </summary>
    #region

    /// <summary>
    /// Application object, exists for the entire time that the application is run. 
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        /// <summary>
        /// Name handed to SingleInstance&lt;App&gt;.InitializeAsFirstInstance; every instance
        /// passes the same value, which is how a later instance sees that one is already running.
        /// </summary>
        private const string Unique = "Unique_INSPECT_Application";
        /// <summary>
        /// Folders of assemblies that asked for resolution, most recent first and without
        /// duplicates; ResolveEventHandler probes them in this order as its last resort.
        /// </summary>
        private readonly static List<string> KnownAssemblyLocations = new List<string>();
        private readonly static Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set by ShowSplash once the splash window has been created and shown, so a thread waiting
        /// on it can then use SplashScreenWindow.SplashWindow.
        /// </summary>
        private ManualResetEvent _resetSplashCreated;
        private Thread _splashThread;

        /// <summary>
        /// Passing -1 attaches to the console of the parent process, so DisplayHelp output appears
        /// in the shell that started the program.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool AttachConsole( int i_ProccessId );

        private ISplashScreen SplashScreenWindow { get; set; }

        public static bool IsMigrationNeeded { get; set; }

        public static bool IsRestarting { get; set; }

        public HostApplication HostApp { get; set; }

        /// <summary>
        /// Get value of a property of the current assembly.
        /// </summary>
        /// <typeparam name="T">Attribute (System.Reflection) type to get.</typeparam>
        /// <param name="value">A reference to a method that can find the value in the current assembly.</param>
        /// <returns></returns>
        private string GetAssemblyAttribute<T>( Func<T, string> value ) where T : Attribute
        {
            // If the entry assembly lacks attribute T, the cast yields null and the selector
            // receives null.
            var attributes = (T)Attribute.GetCustomAttribute( Assembly.GetEntryAssembly(), typeof( T ) );
            return value.Invoke( attributes );
        }

        /// <summary>
        /// reset back to default settings
        /// </summary>
        /// 
        private static void ResetToDefaults()
        {
            // Elevated path: deletes the data, then starts a new copy. The non-elevated path below
            // instead relaunches itself elevated with /resetaddons, so the reset runs in that new
            // process.
            if (Utilities.Utilities.IsRunAsAdmin())
            {
                Version assemblyversion = Assembly.GetExecutingAssembly().GetName().Version;
                string path = HoneycombLoaderService.GetAdaptersFolder(string.Format("{0}.{1}", assemblyversion.Major, assemblyversion.Minor));

                // Walks every file under the application's local-data folder recursively; each
                // file goes to the recycle bin rather than being removed outright.
                foreach (string file in Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garrolor\\Inspect\\"), "*", SearchOption.AllDirectories))
                {
                    try {
                        // Any path containing \AdaptersRepository is kept, which also spares
                        // everything nested below that folder.
                        if(file.Contains("\\AdaptersRepository"))
                            continue;
                        FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    }
                    catch( Exception exc ) {
                        MessageBox.Show(Beehive.Properties.Resources.Unable_to_delete_directory + Environment.NewLine + file);
                        Thread.CurrentThread.Abort();
                    }
                }

                // With no adapters folder for this version there are no directories to prune, so
                // the app only releases the single-instance hold and starts again.
                if( !Directory.Exists( path ) ) {
                    SingleInstance<App>.Cleanup();
                    Process.Start( ResourceAssembly.Location );
                    return;
                }

                //Delete all directories except AdaptersRepository
                foreach (string directory in Directory.GetDirectories(path)) {
                    try {
                        // Trailing backslashes are trimmed first, and the suffix test ignores
                        // case, so both "...\adaptersrepository\" and "...\AdaptersRepository" are
                        // kept.
                        if(directory.Trim(new []{'\\'}).EndsWith("\\AdaptersRepository", StringComparison.InvariantCultureIgnoreCase) )
                            continue;
                        FileSystem.DeleteDirectory(directory, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                    }
                    catch( Exception exc ) {
                        MessageBox.Show( Beehive.Properties.Resources.Unable_to_delete_directory + Environment.NewLine + directory );
                        Thread.CurrentThread.Abort();
                    }
                }
                // The single-instance hold is released before the new process starts, so the new
                // copy can become the first instance.
                SingleInstance<App>.Cleanup();
                Process.Start( ResourceAssembly.Location );
                return;
            }

            string name = System.Reflection.Assembly.GetExecutingAssembly().Location;

            // Without a file location there is nothing to relaunch, so the reset is dropped.
            if( string.IsNullOrEmpty( name ) ) { return; }

            SingleInstance<App>.Cleanup();
            
            Process p = new Process();

            p.StartInfo = new ProcessStartInfo(name);

            // On older systems the process starts without "runas" and without /resetaddons, so the
            // new copy runs normally instead of resetting.
            if (Environment.OSVersion.Version.Major >= 6) // Windows Vista or higher 
            {
                p.StartInfo.Verb = "runas";
                p.StartInfo.Arguments = "/resetaddons";
            }

            try
            {
                p.Start();
            }
            catch (Win32Exception)
            {
                // The user declined to run it as administrator: nothing is reset.
                return;
            }

            // The freshly started copy is given the reset, and the first matching process with a
            // main window title is then ended; when none has a title, nothing is killed.
            var proc = Process.GetProcesses().Where( i_Process => i_Process.ProcessName.Contains( "Inspect" ) ).ToList().FirstOrDefault( i_Proc => !string.IsNullOrEmpty( i_Proc.MainWindowTitle ) );

            proc?.Kill();
        }

        private void ShowSplash()
        {
            // The window belongs to the thread that calls this method, and only that thread's
            // dispatcher can drive it.
            SplashScreenWindow.SplashWindow = new Views.DynamicSplashScreenWindow.DynamicSplashScreenWindow();
            SplashScreenWindow.SplashWindow.Show();
            this._resetSplashCreated.Set();            
            // Runs the dispatcher loop of the calling thread and does not return until that
            // dispatcher shuts down, so the thread stays given over to the splash window.
            Dispatcher.Run();
        }

        private static Assembly ResolveEventHandler(
            object i_Sender, ResolveEventArgs i_Args )
        {
            var assemblyName = i_Args.Name.Split( ",".ToCharArray() )[0].Trim() + ".dll";
            // The culture comes from the saved language setting, not from the requested name.
            // Reading it also sets the default thread cultures.
            var culture = GetCulture();

            var assembly = ResolveAssembly( Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), assemblyName, culture );

            if (assembly != null) {
                return assembly;
            }

            // The requester's folder moves to the front of KnownAssemblyLocations, so later misses
            // check the most recently active folder first.
            if( i_Args.RequestingAssembly != null && !String.IsNullOrEmpty( i_Args.RequestingAssembly.Location ) ) {                
                var location = Path.GetDirectoryName( i_Args.RequestingAssembly.Location );

                if( KnownAssemblyLocations.Contains( location ) ) {
                    KnownAssemblyLocations.Remove( location );
                }

                KnownAssemblyLocations.Insert( 0, location );
            
                assembly = ResolveAssembly( location, assemblyName, culture );

                if( assembly != null ) {
                    return assembly;
                }
            }

            // The requester's folder, now first in the list, is probed once more here before the
            // older entries.
            foreach( var location in KnownAssemblyLocations ) {
                assembly = ResolveAssembly( location, assemblyName, culture );

                if( assembly != null ) {
                    return assembly;
                }
            }

            return null;
        }

        private static string GetCulture()
        {
            var culture = String.Empty;
            
            if( culture.IsNullOrEmpty() ) {
                // Invalid or missing "Language" settings are mapped by GetValidLanguage, with "en"
                // as the default when nothing is stored.
                var language = Galvonia.Services.Services.LanguageService.GetValidLanguage( Galvonia.UniversalSettings.Settings.Get<string>( "Language", "en" ) );

                culture = language.CultureInfo.Name;
                CultureInfo.DefaultThreadCurrentCulture = language.CultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = language.CultureInfo;
            }

            return culture;
        }

        private static Assembly ResolveAssembly( string i_Location, string i_AssemblyName, string i_Culture )
        {
            // Names such as "Foo.resources.dll" try the culture subfolder first. Every name,
            // resource or not, then falls back to the plain folder.
            if (i_AssemblyName.Contains(".resources.")) {
                var assembly = ResolveAssemblyForCulture(i_Location, i_AssemblyName, i_Culture);

                if (assembly != null)
                {
                    return assembly;
                }
            }

            return ResolveAssembly( i_Location, i_AssemblyName );
        }

        private static Assembly ResolveAssemblyForCulture(string i_Location, string i_AssemblyName, string i_Culture)
        {
            var assembly = ResolveAssembly(Path.Combine(i_Location, i_Culture), i_AssemblyName);

            if (assembly != null)
            {
                return assembly;
            }

            // Legacy and current Chinese names are treated as aliases, so a "zh-Hans" setting also
            // finds satellites in a "zh-CHS" folder and the other way round. "en" falls back to
            // the base folder. Other cultures return null here.
            switch (i_Culture)
            {
                case "en":
                {
                    assembly = ResolveAssembly(i_Location, i_AssemblyName);
                    if (assembly != null)
                    {
                        return assembly;
                    }
                    break;
                }

                case "zh-Hans":
                {
                    assembly = ResolveAssembly( Path.Combine( i_Location, "zh-CHS" ), i_AssemblyName );
                    if( assembly != null ) {
                        return assembly;
                    }
                    break;
                }

                case "zh-Hant":
                {
                    assembly = ResolveAssembly( Path.Combine( i_Location, "zh-CHT" ), i_AssemblyName );
                    if( assembly != null ) {
                        return assembly;
                    }
                    break;
                }

                case "zh-CHT":
                {
                    assembly = ResolveAssembly( Path.Combine( i_Location, "zh-Hant" ), i_AssemblyName );
                    if( assembly != null ) {
                        return assembly;
                    }
                    break;
                }

                case "zh-CHS":
                {
                    assembly = ResolveAssembly( Path.Combine( i_Location, "zh-Hans" ), i_AssemblyName );
                    if( assembly != null ) {
                        return assembly;
                    }
                    break;
                }
            }

            return null;
        }

        private static Assembly ResolveAssembly( string i_Location, string i_AssemblyName )
        {
            try
            {
                // A missing folder gives null rather than an exception, so callers can probe
                // guessed culture paths freely.
                if (!Directory.Exists(i_Location))
                {
                    return null;
                }

                // The name has no wildcards, so only files with exactly that name in this folder
                // match. Subfolders are not searched.
                var files = Directory.EnumerateFiles(i_Location, i_AssemblyName, SearchOption.TopDirectoryOnly).ToList();

                foreach (var fileFound in files)
                {
                    try
                    {
                        // Files inside a \_PrivateAssemblies\ folder are skipped and the next
                        // match is tried.
                        if (fileFound.Contains(@"\_PrivateAssemblies\"))
                        {
                            Logger.Info($"Ignoring: {fileFound}");
                            continue;
                        }
                        Logger.Info($"Loading: {fileFound}");
                        // LoadFile loads from this exact path. A failure is logged and the loop
                        // moves on to the next match rather than stopping resolution.
                        Assembly assembly = Assembly.LoadFile(fileFound);
                        Logger.Info($"Loaded: {i_AssemblyName}");
                        return assembly;
                    }
                    catch (Exception exc)
                    {
                        Console.WriteLine("Failed to load assembly!");
                        Logger.Fatal(exc);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Fatal(exc);
            }

            return null;
        }

        /// <summary>
        /// Detect multiple instnces and handle apropriatelly
        /// </summary>
        static void HandleMultipleInstances()
        {
            MultipleInstanceHandler multipleInstanceHandler = new MultipleInstanceHandler();
            if( multipleInstanceHandler.IsMultipleInstance )
            {
                string msg = string.Empty;
                // The same credentials bring the running window to the front. A change in
                // elevation either way asks whether to restart the running copy under the new
                // credentials.
                switch( multipleInstanceHandler.CredentialChange ) {

                    // Multiple instances with same credentials, restore window
                    case DifferentCredentialTypes.No:
                        multipleInstanceHandler.RestoreCurrentWindow();
                        return;

                    case DifferentCredentialTypes.AdministratorToNonAdmin:
                        msg = Beehive.Properties.Resources.App_HandleMultipleInstances_RestartAsNonAdmin_MessageBox;
                        break;

                    case DifferentCredentialTypes.NonAdminToAdministrator:
                        msg = Beehive.Properties.Resources.App_HandleMultipleInstances_RestartAsAdmin_MessageBox;
                        break;
                }

                MessageBoxResult result = MessageBox.Show( msg, "Inspect", MessageBoxButton.YesNo );

                // Declining keeps the running instance as it is and just brings its window
                // forward.
                if( result == MessageBoxResult.No )
                {
                    multipleInstanceHandler.RestoreCurrentWindow();
                    return;
                }

                multipleInstanceHandler.ApplyRestartApplication();
            }
        }

        [STAThread]
        public static void Main( string[] i_Args )
        {
            // Switches are handled before the single-instance check. Both /? and /resetaddons end
            // the process, so they work even while another instance is running.
            ParseCommandLineArguments( Environment.GetCommandLineArgs() );
            CommonUtilities.SetUserAdminRole();

            if( SingleInstance<App>.InitializeAsFirstInstance( Unique ) )
            {
                var application = new App();
                application.InitializeComponent();
                // Blocks until the application shuts down; cleanup below runs only after that.
                application.Run();

                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
            else
            {
                HandleMultipleInstances();
            }
        }

        static void ParseCommandLineArguments(IList<string> i_CommandlineArgs)
        {
            // The list includes the executable path as its first element; it is not skipped but
            // never matches a switch.
            var argumentsList = new List<string>(i_CommandlineArgs);
            if (argumentsList.Count > 0)
            {
                foreach (string argument in argumentsList)
                {
                    if (argument.IsNullOrEmpty()) continue;
                    // Either "-" or "/" introduces a switch, so "-resetaddons" and "/RESETADDONS"
                    // are treated alike, while "?" must match exactly.
                    if (argument.StartsWith("-", StringComparison.InvariantCultureIgnoreCase) || argument.StartsWith("/", StringComparison.InvariantCultureIgnoreCase))
                    {
                        string arg = argument.Substring(1);
                        if (arg.Equals("?"))
                            DisplayHelp();
                        if (arg.Equals("resetaddons", StringComparison.InvariantCultureIgnoreCase))
                        {
                            ResetToDefaults();
                            Environment.Exit(0);
                        }
                    }
                }
            }
        }

        static void DisplayHelp()
        {
            AttachConsole(-1);
            Console.WriteLine();
            Console.WriteLine("Command line arguments: ");
            Console.WriteLine("  /resetaddons (Deletes all add-ons resetting Inspect back to default settings.)");
            Console.WriteLine("<Press Enter to exit>");
            Environment.Exit(0);
        }

        /// <summary>
        /// Invoked when a further instance of the application is started.
        /// Brings the main view of the running instance to the front.
        /// </summary>
        /// <param name="i_Args"></param>
        /// <returns></returns>
        public bool SignalExternalCommandLineArgs(IList<string> i_Args)
        {
            // Before the main window exists the request is ignored, and true is still returned.
            if( Current.MainWindow != null ) {
                var mediator = IoC.Current.Container.GetInstance<IMediator>();
                // Showing the main view goes through the mediator, so the window is brought
                // forward by whichever colleague handles ShowMainView.
                mediator.TriggerColleagues( MediatorMessages.ShowMainView, null, false );
            }

            return true;
        }

        public enum Themes
        {
            Dark,
            Light
        }

        #endregion
    }
}
#pragma warning restore 1998
