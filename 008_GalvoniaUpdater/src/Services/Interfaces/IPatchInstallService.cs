using System.Threading.Tasks;
using Galvonia.Updater.Models;

namespace Galvonia.Updater.Services.Interfaces
{
    public interface IPatchInstallService
    {
        Task Install(UpdateFileViewModel i_UpdateFileViewModel);
    }
}
