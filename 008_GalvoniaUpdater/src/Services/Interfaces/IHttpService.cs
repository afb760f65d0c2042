/*
 * Remote file operations, all taking the core settings. The async operations download a file with
 * an optional progress handler, check existence and get a size. A synchronous check reports
 * whether the network is likely available.
 */
using Galvonia.UnityBootstrap;
using System.Net;
using System.Threading.Tasks;
using Galvonia.Updater.Models;

namespace Galvonia.Updater.Services.Interfaces
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IHttpService
    {
        Task<object> DownloadFileAsync(ICoreSettings i_CoreSettings, string i_RemoteFullFilename, string i_ILocalFullFilename, object i_UserData, DownloadProgressChangedEventHandler i_Progress = null);

        Task<bool> RemoteFileExist(ICoreSettings i_Settings, string i_RemoteFilename);

        Task<long> GetFileSize(ICoreSettings i_Settings, string i_RemoteFilename);

        bool IsNetworkLikelyAvailable();
    }

}
