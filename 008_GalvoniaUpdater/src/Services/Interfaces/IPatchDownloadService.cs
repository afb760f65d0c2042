/*
 * Downloads the patch for one UpdateFileViewModel; callers await the returned task.
 */
using Galvonia.UnityBootstrap;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Models.XmlSerialize;

namespace Galvonia.Updater.Services.Interfaces
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IPatchDownloadService
    {
        Task Download(UpdateFileViewModel i_UpdateFileViewModel);
    }
}
