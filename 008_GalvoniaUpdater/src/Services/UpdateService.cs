/*
 * Finds and applies updates for each remote update folder in the settings. For each folder, it
 * downloads the remote XML list to a local path and deserializes it. It then picks either the
 * declared baseline update or the highest version, and turns its download info into an
 * UpdateFileViewModel. DownloadAndInstallUpdate runs the download service and then the install
 * service, in that order. IsUpdatesAvailable gives a quick yes or no by comparing build numbers
 * only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Models.XmlSerialize;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Services
{
    public class UpdateService : IUpdatesService
    {
        private readonly Infrastructure.Logger.ILogger _logger;
        private readonly IHttpService _httpService;

        private readonly IDownloadInfoService _downloadInfoService;
        private readonly IPatchDownloadService _patchDownloadService;
        private readonly IPatchInstallService _patchInstallService;

        public UpdateService(Infrastructure.Logger.ILogger i_Logger,
                             IHttpService i_HttpService,
                             IDownloadInfoService i_DownloadInfoService,
                             IPatchDownloadService i_PatchDownloadService,
                             IPatchInstallService i_PatchInstallService)
        {
            _logger = i_Logger;
            _httpService = i_HttpService;
            _downloadInfoService = i_DownloadInfoService;
            _patchDownloadService = i_PatchDownloadService;
            _patchInstallService = i_PatchInstallService;
        }

        /// <summary>
        ///     Grabs a list of available updates
        /// </summary>
        /// <param name="i_Settings"></param>
        /// <returns>List&lt;UpdateFileViewModel&gt;.</returns>
        public async Task<List<UpdateFileViewModel>> GetList(ICoreSettings i_Settings)
        {
            var updateFileViewModels = new List<UpdateFileViewModel>();

            _logger.Trace("Initiating check for updates");
            foreach (var updateFolder in i_Settings.RemoteUpdateFolders)
            {
                updateFolder.Settings = i_Settings;
                var updates = await DownloadUpdateObject(i_Settings, updateFolder);

                // A missing baseline version or file name throws, so later folders are not checked
                // and no partial list is returned.
                if (updates.BaseLineVersion == 0 || updates.BaseLineInfoFilename.IsNullOrEmpty())
                {
                    _logger.Error(string.Format("{0} with version {1} not valid for baseline {2}",
                        updateFolder.Name, updateFolder.CurrentVersion, updates.BaseLineVersion)); 

                    throw new Exception(Properties.Resources.MainWindow_BuildNotSupported);
                }

                // Builds older than the baseline are offered the baseline entry, even when newer
                // entries exist; for example, build 90 with baseline 100 gets the baseline. First
                // throws if no entry has the baseline file name.
                if (updateFolder.CurrentVersion.Build < updates.BaseLineVersion)
                {
                    var baseLineUpdate = updates.Update.First(i_X => i_X.RemoteDownloadInfoFilename == updates.BaseLineInfoFilename);
                    await AddUpdate(baseLineUpdate, updateFolder, updateFileViewModels);
                }
                else
                {
                    // Otherwise the entry with the highest string version under VersionComparer is
                    // offered, but only if its Version is greater than the current one. First
                    // throws when the Update list is empty.
                    var laterVersion = updates.Update
                                              .OrderByDescending(i_X => i_X.StringVersion, new VersionComparer())
                                              .First();

                    if (laterVersion.Version > updateFolder.CurrentVersion)
                        await AddUpdate(laterVersion, updateFolder, updateFileViewModels);
                }
            }

            return updateFileViewModels;
        }

        /// <summary>
        /// A failure while fetching download info or initialising is only logged, so that update is
        /// left out and GetList goes on with the next folder.
        /// </summary>
        private async Task AddUpdate(XmlUpdate i_Update, IUpdateObject i_UpdateFolder, List<UpdateFileViewModel> i_List)
        {
            try
            {
                _logger.Trace("Update ({0}:{1}) is newer than current ({2}) build",
                    i_Update.RemoteDownloadInfoFilename,
                    i_Update.Version,
                    i_UpdateFolder.CurrentVersion);

                // A new view model is resolved from the container for each update added.
                var newUpdateFileViewModel = IoC.Current.Container.GetInstance<UpdateFileViewModel>();

                var xmlDownloadInfo = await _downloadInfoService.Get(i_Update, i_UpdateFolder);
                _logger.Trace("Initializing and adding ({0}) to available updates", (object)xmlDownloadInfo.DisplayName);
                newUpdateFileViewModel.Initialize(i_UpdateFolder, xmlDownloadInfo);
                
                AnalyticService.Client.TrackEvent($"Check : {newUpdateFileViewModel.DisplayName}", 
                    newUpdateFileViewModel.ToApplicationInsightsProperties(), 
                    newUpdateFileViewModel.ToApplicationInsightsMeasurements());

                i_List.Add(newUpdateFileViewModel);
            }
            catch (Exception e)
            {
                _logger.Error(e.Message);
            }
        }

        /// <summary>
        /// The download must finish first, because Install runs the command against
        /// LocalUpdateFullFilename.
        /// </summary>
        public async Task DownloadAndInstallUpdate(UpdateFileViewModel i_UpdateFileViewModel)
        {
            _logger.Trace("Starting download of {0}", (object)i_UpdateFileViewModel.RemoteRelativeFilename);
            await _patchDownloadService.Download(i_UpdateFileViewModel);

            _logger.Trace("Starting install of {0}", (object)i_UpdateFileViewModel.LocalUpdateFullFilename);
            await _patchInstallService.Install(i_UpdateFileViewModel);
        }

        /// <summary>
        /// Returns true at the first folder that has an update. Any exception stops the scan and
        /// returns false, even if later folders have updates.
        /// </summary>
        public async Task<bool> IsUpdatesAvailable(ICoreSettings i_CoreSettings)
        {
            foreach (var updateObject in i_CoreSettings.RemoteUpdateFolders)
            {
                try
                {
                    updateObject.Settings = i_CoreSettings;
                    var isUpdate = await IsUpdatesAvailable(updateObject);
                    if (isUpdate) return true;
                }
                catch (Exception e)
                {
                    _logger.Error(e.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only build numbers, so a newer version with a lower build is not reported.
        /// Unlike GetList, an invalid baseline returns false instead of throwing, and an empty
        /// Update list also returns false.
        /// </summary>
        public async Task<bool> IsUpdatesAvailable(IUpdateObject i_UpdateObject)
        {
            var updates = await DownloadUpdateObject(i_UpdateObject.Settings,i_UpdateObject);

            foreach (var update in updates.Update)
            {
                if (updates.BaseLineVersion == 0 || String.IsNullOrEmpty(updates.BaseLineInfoFilename))
                {
                    return false;
                }

                if (i_UpdateObject.CurrentVersion.Build < update.Version.Build)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the local folder and resets file attributes to Normal under its parent before
        /// downloading, then deserializes the downloaded XML. Only a WebException is rewrapped,
        /// with the server and remote path added to its message; other failures, including XML
        /// errors, propagate unchanged.
        /// </summary>
        private async Task<XmlUpdatesCollection> DownloadUpdateObject(ICoreSettings i_Settings, IUpdateObject i_UpdateFolder)
        {
            try
            {
                MPath.CreateDirRecursive(i_UpdateFolder.LocalDestinationPath);
                MPath.SetAttributesRecursive(Path.GetDirectoryName(i_UpdateFolder.LocalDestinationPath), "*.*", FileAttributes.Normal);

                _logger.Trace("Downloading {0} to {1}", (object)i_UpdateFolder.RemoteFullFilename, (object)i_UpdateFolder.LocalFullFilename);

                await _httpService.DownloadFileAsync(i_Settings,
                                                     i_UpdateFolder.RemoteFullFilename,
                                                     i_UpdateFolder.LocalFullFilename,
                                                     i_UpdateFolder);
                _logger.Trace("Deserializing {0}", (object)i_UpdateFolder.LocalFullFilename);

                var updates = XmlService.Deserialize<XmlUpdatesCollection>(i_UpdateFolder.LocalFullFilename);
                updates.OriginatingUpdateObject = i_UpdateFolder;

                return updates;
            }
            catch (WebException e)
            {
                throw new WebException(
                    $"{i_Settings.Server}/{i_UpdateFolder.RemoteFullFilename} could not be downloaded. Error ({e.Message})", e);
            }
        }
    }
}
