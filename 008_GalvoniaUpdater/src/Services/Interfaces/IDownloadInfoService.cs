/*
 * Asynchronously builds the XmlDownloadInfo for one XmlUpdate entry, given its originating update
 * object.
 */
using Galvonia.UnityBootstrap;
using Galvonia.Updater.Models;
using Galvonia.Updater.Models.XmlSerialize;
using System.Threading.Tasks;

namespace Galvonia.Updater.Services.Interfaces
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IDownloadInfoService
    {
        Task<XmlDownloadInfo> Get(XmlUpdate i_UpdateFile, IUpdateObject i_OriginatingUpdateObject);
    }
}
