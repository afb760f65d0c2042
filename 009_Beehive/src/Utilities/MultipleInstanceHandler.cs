using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Beehive.Utilities
{
    /// <summary>
    /// Deals with an instance of the application that is already running when a new one starts.
    /// </summary>
    public class MultipleInstanceHandler
    {
        #region Fields

        /// <summary>
        /// Win32 values: SW_RESTORE for ShowWindow, TOKEN_QUERY access to a token, and the
        /// TokenElevation information class.
        /// </summary>
        private const int SwRestore = 9;
        private const uint TokenQuery = 0x0008;
        private const int TokenElevation = 20;

        private readonly Process _runningInstance;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr i_Handle);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr i_Handle, int i_Command);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr i_Handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr i_Process, uint i_Access, out IntPtr o_Token);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr i_Token, int i_Class, out int o_Value, int i_Length, out int o_ReturnLength);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr i_Handle);

        #endregion

        #region Constructors

        /// <summary>
        /// Looks for another instance of this application in the user's session.
        /// </summary>
        public MultipleInstanceHandler()
        {
            Process current = Process.GetCurrentProcess();

            // Same name and session but another id; with several matches the first found is taken,
            // and with none it stays null.
            _runningInstance = Process.GetProcessesByName(current.ProcessName)
                .FirstOrDefault(i_Process => i_Process.Id != current.Id && i_Process.SessionId == current.SessionId);

            if (_runningInstance == null)
            {
                return;
            }

            bool runningAsAdmin = IsElevated(_runningInstance);

            // CredentialChange stays No, the enum's default, when the rights match or no instance
            // runs.
            if (runningAsAdmin != Utilities.IsRunAsAdmin())
            {
                CredentialChange = runningAsAdmin ? DifferentCredentialTypes.AdministratorToNonAdmin : DifferentCredentialTypes.NonAdminToAdministrator;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Whether another instance is running.
        /// </summary>
        public bool IsMultipleInstance => _runningInstance != null;

        /// <summary>
        /// How the rights of this instance differ from those of the running one.
        /// </summary>
        public DifferentCredentialTypes CredentialChange { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Brings the running instance's window to the front.
        /// </summary>
        public void RestoreCurrentWindow()
        {
            // Call only when IsMultipleInstance is true, since with no running instance this
            // throws. A process without a main window gives zero.
            IntPtr handle = _runningInstance.MainWindowHandle;

            if (handle == IntPtr.Zero)
            {
                return;
            }

            // SetForegroundWindow does not undo minimizing, so the window is restored first.
            if (IsIconic(handle))
            {
                ShowWindow(handle, SwRestore);
            }

            SetForegroundWindow(handle);
        }

        /// <summary>
        /// Ends the running instance and starts the application again with this instance's rights and arguments.
        /// </summary>
        public void ApplyRestartApplication()
        {
            try
            {
                // Throws Win32Exception when this process may not end the other one, as for an
                // elevated instance.
                _runningInstance.Kill();
            }
            catch (Win32Exception)
            {
                // An instance that runs as administrator is ended only with administrator rights: ask for them.
                try
                {
                    // Process.Start may return null, hence the null check; WaitForExit waits for
                    // taskkill itself.
                    Process.Start(new ProcessStartInfo("taskkill", $"/PID {_runningInstance.Id} /F") { Verb = "runas", WindowStyle = ProcessWindowStyle.Hidden })?.WaitForExit();
                }
                catch (Win32Exception)
                {
                    // The user refused.
                    return;
                }
            }

            // Waits so that the restarted application does not find the old one as its running
            // instance.
            _runningInstance.WaitForExit();

            // Quoted as the started process splits its command line: backslashes before a quote and at the end are doubled, a quote is escaped.
            string[] args = Environment.GetCommandLineArgs().Skip(1).Select(i_Arg => "\"" + Regex.Replace(Regex.Replace(i_Arg, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"").ToArray();
            // Skip(1) drops the program path. For example, the argument a"b\ is passed as
            // "a\"b\\".
            Process.Start(Assembly.GetEntryAssembly().Location, string.Join(" ", args));
        }

        #endregion

        #region Private Methods

        private static bool IsElevated(Process i_Process)
        {
            try
            {
                // Handle throws Win32Exception when access is denied, caught below; a token that
                // cannot be opened counts as elevated too.
                if (!OpenProcessToken(i_Process.Handle, TokenQuery, out IntPtr token))
                {
                    return true;
                }

                try
                {
                    // TokenElevation yields one 4-byte flag, nonzero when elevated; a failed query
                    // counts as not elevated.
                    return GetTokenInformation(token, TokenElevation, out int elevation, sizeof(int), out int _) && elevation != 0;
                }
                finally
                {
                    CloseHandle(token);
                }
            }
            catch (Win32Exception)
            {
                // A process that is not elevated may not open an elevated one.
                return true;
            }
        }

        #endregion
    }
}
