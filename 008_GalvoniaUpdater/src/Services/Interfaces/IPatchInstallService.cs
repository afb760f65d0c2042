/*
 * Installs one UpdateFileViewModel's patch, awaited through the returned task.
 */
using Galvonia.UnityBootstrap;
using System.Threading.Tasks;
using Galvonia.Updater.Models;

namespace Galvonia.Updater.Services.Interfaces
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IPatchInstallService
    {
        Task Install(UpdateFileViewModel i_UpdateFileViewModel);
    }
}
