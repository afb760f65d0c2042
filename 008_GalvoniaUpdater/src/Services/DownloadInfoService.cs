/*
 * Fetches an update's download-info XML from the server folder named by the originating update
 * object and saves it in that object's local destination folder. It then reads the file back and
 * fills in the patch size by asking the server. Every transfer goes through the injected
 * IHttpService with the update object's Settings.
 */
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Models.XmlSerialize;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Services
{
    /// <summary>
    /// Downloads and reads the download info of an update from the update folder on the server.
    /// </summary>
    public class DownloadInfoService : IDownloadInfoService
    {
        private readonly IHttpService _httpService;

        public DownloadInfoService(IHttpService i_HttpService)
        {
            _httpService = i_HttpService;
        }

        public async Task<XmlDownloadInfo> Get(XmlUpdate i_UpdateFile, IUpdateObject i_OriginatingUpdateObject)
        {
            var settings = i_OriginatingUpdateObject.Settings;
            // The local copy keeps the remote file name inside the update folder's local path.
            var localFilename = MPath.PathCombine(i_OriginatingUpdateObject.LocalDestinationPath, i_UpdateFile.RemoteDownloadInfoFilename);

            // i_UpdateFile is passed as user data; the value it comes back as is not used here.
            await _httpService.DownloadFileAsync(settings,
                                                 $"{i_OriginatingUpdateObject.Name}/{i_UpdateFile.RemoteDownloadInfoFilename}",
                                                 localFilename,
                                                 i_UpdateFile);

            // Reading happens only after the awaited download has finished writing the file.
            var downloadInfo = XmlService.Deserialize<XmlDownloadInfo>(localFilename);
            // The size comes from the server, not from the XML, and replaces any value read. For
            // example, Name "App" and RemoteFilename "patch.exe" query "App/patch.exe".
            downloadInfo.RemoteSizeBytes = await _httpService.GetFileSize(settings, $"{i_OriginatingUpdateObject.Name}/{downloadInfo.RemoteFilename}");
            return downloadInfo;
        }
    }
}
