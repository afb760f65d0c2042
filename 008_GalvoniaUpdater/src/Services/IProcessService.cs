using System.Diagnostics;

namespace Galvonia.Updater.Services
{
    public interface IProcessService
    {
        Process TargetAppToUpdate { get; set; }
    }
}
