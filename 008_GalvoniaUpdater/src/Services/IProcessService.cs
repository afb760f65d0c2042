/*
 * Unity-registered holder for the process that the updater targets.
 */
using Galvonia.UnityBootstrap;
using System.Diagnostics;

namespace Galvonia.Updater.Services
{
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IProcessService
    {
        Process TargetAppToUpdate { get; set; }
    }
}
