/*
 * Holds the running process that PatchInstallService most recently chose to close before
 * installing.
 */
using System.Diagnostics;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Services
{
    public class ProcessService : IProcessService
    {
        public Process TargetAppToUpdate { get; set; }
    }
}
