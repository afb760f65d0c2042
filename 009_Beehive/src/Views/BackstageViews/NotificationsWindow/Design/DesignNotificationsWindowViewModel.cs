using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.NotificationsWindow.Design
{
    /// <summary>
    /// Design time view model for <see cref="NotificationsWindowViewModel"/>
    /// </summary>
    public class DesignNotificationsWindowViewModel : NotificationsWindowViewModel
    {
        /// <summary>
        /// Create a new instance of the DesignNotificationsWindowViewModel class.
        /// </summary>
        [UsedImplicitly]
        public DesignNotificationsWindowViewModel()
        {
        }
    }
}
