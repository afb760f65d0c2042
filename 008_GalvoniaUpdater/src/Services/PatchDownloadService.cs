/*
 * Downloads an update's patch to its local file through the shared IHttpService. It uses the
 * server paths and settings that the update's view model derives, and marks the update as
 * downloading first.
 */
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Services
{
    /// <summary>
    /// Downloads the patch of an update to its local file.
    /// </summary>
    public class PatchDownloadService : IPatchDownloadService
    {
        private readonly IHttpService _httpService;

        public PatchDownloadService(IHttpService i_HttpService)
        {
            _httpService = i_HttpService;
        }

        public async Task Download(UpdateFileViewModel i_UpdateFileViewModel)
        {
            // Set before the await, so the view shows the state during the transfer; this method
            // sets no later status, even on failure.
            i_UpdateFileViewModel.Status = UpdateFileModel.StatusTypes.UpdateDownloading;
            // With Name "App" and RemoteFilename "patch.exe", the source is "App/patch.exe" and
            // the target is LocalFilename in LocalDestinationPath.
            await _httpService.DownloadFileAsync(i_UpdateFileViewModel.UpdateObject.Settings,
                                                 i_UpdateFileViewModel.RemoteRelativeFilename,
                                                 i_UpdateFileViewModel.LocalUpdateFullFilename,
                                                 i_UpdateFileViewModel);
        }
    }
}
