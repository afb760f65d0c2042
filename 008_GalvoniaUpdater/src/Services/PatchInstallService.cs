/*
 * Runs a downloaded update's installer command. Install splits LocalRunCommand into an executable
 * and arguments and replaces the ::target:: token with the local update file path. If no process
 * with the configured name is running, it starts the installer right away; otherwise it first
 * closes or kills each such process and waits for it to exit. Status becomes UpdateInstalling
 * before any process is touched, and UpdateInstalled once the installer has started, not when it
 * finishes.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Properties;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;
using Galvonia.Updater.Views;
using Galvonia.Updater.Views.TerminateHostAppWindow;

namespace Galvonia.Updater.Services
{
    public class PatchInstallService : IPatchInstallService
    {
        private readonly Infrastructure.Logger.ILogger _logger;
        private readonly IProcessService _processService;
        private readonly ICoreSettings _settings;

        public PatchInstallService(Infrastructure.Logger.ILogger i_Logger,
                                   IProcessService i_ProcessService,
                                   ICoreSettings i_Settings)
        {
            _logger = i_Logger;
            _processService = i_ProcessService;
            _settings = i_Settings;
        }

        public async Task Install(UpdateFileViewModel i_UpdateFileViewModel)
        {
            var fileName = MPath.FileStripArguments(i_UpdateFileViewModel.LocalRunCommand);
            // String.Replace removes every occurrence of the executable text, not only the leading
            // one.
            var arguments = i_UpdateFileViewModel.LocalRunCommand.Replace(fileName, "");

    
            // Both parts are lowercased before the token is replaced, so any casing of ::target::
            // matches, but argument values lose their case; the inserted path keeps its own. For
            // example, "/I ::Target::" becomes "/i " followed by the path.
            arguments = arguments.ToLower().Replace("::target::", i_UpdateFileViewModel.LocalUpdateFullFilename);
            fileName = fileName.ToLower().Replace("::target::", i_UpdateFileViewModel.LocalUpdateFullFilename);

            var pInfo = new ProcessStartInfo
                        {
                            FileName = fileName, 
                            Arguments = arguments
                        };

            var p = new Process {StartInfo = pInfo};

            i_UpdateFileViewModel.Status = UpdateFileModel.StatusTypes.UpdateInstalling;

            // An empty process name, or no running process with that name, goes straight to the
            // installer.
            if (string.IsNullOrEmpty(i_UpdateFileViewModel.UpdateObject.Settings.ProcessName) ||
                Process.GetProcessesByName(i_UpdateFileViewModel.UpdateObject.Settings.ProcessName).Length == 0)
            {
                // NO Processes, just install...
                AnalyticService.Client.TrackEvent("UpdateInstalled Initiated", i_UpdateFileViewModel.ToApplicationInsightsProperties(), null);
                StartProcess(i_UpdateFileViewModel, p);
                _logger.Trace("Sending close & terminate");
            }
            else
            {
                _logger.Trace("Looking for all processes named:" + i_UpdateFileViewModel.UpdateObject.Settings.ProcessName);
                var processes = Process.GetProcessesByName(i_UpdateFileViewModel.UpdateObject.Settings.ProcessName);
                // Each matching process is handled in turn, with a termination window owned by the
                // main window shown meanwhile. TargetAppToUpdate ends up holding the last one
                // handled.
                foreach (var process in processes)
                {
                    _logger.Trace("Saving process:" + process.ProcessName);
                    _processService.TargetAppToUpdate = process;

                    var win = WindowService.GetMainWindow();
                    var terminationWindow = new TerminateHostAppWindow {Owner = win};
                    terminationWindow.Show();
                    try
                    {
                        // Kill ends the process at once, while CloseMainWindow only asks it to
                        // close. Either way, the loop below polls every 500 ms until the process
                        // exits, with no time limit.
                        if (_settings.AlwaysForceTerminateProccess)
                        {
                            _logger.Trace("Attempting to Kill process:" + process.ProcessName);
                            process.Kill();
                        }
                        else
                        {
                            _logger.Trace("Attempting to Close process:" + process.ProcessName);
                            process.CloseMainWindow();
                        }

                        if (!process.HasExited)
                        {
                            _logger.Trace("Host has not closed...");
                            while (!process.HasExited)
                                await Task.Delay(500);

                            _logger.Trace("Host has closed...");
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception, such as Kill on a process that has already exited, is
                        // written to the console, and the window is still closed before the next
                        // process is handled.
                        Console.WriteLine(e);
                    }
                    terminationWindow.Close();
                }

                // The installer starts only after every matching process has been dealt with.
                AnalyticService.Client.TrackEvent("UpdateInstall Initiated", i_UpdateFileViewModel.ToApplicationInsightsProperties(), null);
                StartProcess(i_UpdateFileViewModel, p);
            }
        }

        /// <summary>
        /// If Start throws, the status stays UpdateInstalling and the exception reaches the caller
        /// of Install.
        /// </summary>
        private void StartProcess(UpdateFileViewModel i_UpdateFile, Process i_Process)
        {
            _logger.Trace("Spawning wix update thread...");
            i_Process.Start();

            _logger.Trace("Sending update installed event...");
            i_UpdateFile.Status = UpdateFileModel.StatusTypes.UpdateInstalled;
        }
    }
}
