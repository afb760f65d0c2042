/*
 * Subclass of the tray login view model that adds no behavior.
 */
namespace Beehive.Views.SystemTrayLoginWindow.Design
{
    public class DesignSystemTrayLoginWindowViewModel : SystemTrayLoginWindowViewModel
    {
        public DesignSystemTrayLoginWindowViewModel()
        {
        }
    }
} 
