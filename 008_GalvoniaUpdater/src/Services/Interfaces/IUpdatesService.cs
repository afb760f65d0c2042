/*
 * Update operations driven by core settings. They list updates as view models, report whether any
 * are available, and download then install a chosen entry.
 */
using Galvonia.UnityBootstrap;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Galvonia.Updater.Models;
using Galvonia.Updater.Models.XmlSerialize;
using System.Collections.Generic;

namespace Galvonia.Updater.Services.Interfaces
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IUpdatesService
    {
        Task<List<UpdateFileViewModel>> GetList(ICoreSettings i_Settings);

        Task DownloadAndInstallUpdate(UpdateFileViewModel i_UpdateFileViewModel);

        Task<bool> IsUpdatesAvailable(ICoreSettings i_CoreSettings);
    }
}
