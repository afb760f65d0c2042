using System.Security.Principal;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.Services;

namespace Beehive.Views.SystemTrayLoginWindow
{
    /// <summary>
    /// Holds no state; Load and UnLoad are empty, so the window shows only what its markup defines.
    /// </summary>
    public class SystemTrayLoginWindowViewModel : DynamicStatusViewModelBase
    {

        public SystemTrayLoginWindowViewModel()
        {
        }
        
        /// <summary>
        /// Dummy.
        /// </summary>
        public override void Load()
        {
            // Do nothing for the system tray login window.
        }

        public override void UnLoad()
        {
            // Do nothing for the system tray login window
        }
    }
}
