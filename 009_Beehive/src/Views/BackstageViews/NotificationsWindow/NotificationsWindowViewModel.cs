using System.Windows.Threading;
using Galvonia.Commands;
using Galvonia.Services;
using Beehive.Common;
using Beehive.Models;
using Galvonia.v4_0.Base;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.NotificationsWindow
{
    /// <summary>
    /// The view model for the NotificationsWindow
    /// </summary>
    public class NotificationsWindowViewModel : DynamicStatusViewModelBase
    {
        /// <summary>
        /// Gets the close command
        /// </summary>
        public RelayCommand CloseCommand { get; set; }

        /// <summary>
        /// Gets or sets the notifications collection
        /// </summary>
        public NotificationCollection Notifications
        {
            get => this.Get<NotificationCollection>();
            set => this.Set(value);
        }

        /// <summary>
        /// Create a new instance of the NotificationsWindowViewModel class.
        /// </summary>
        public NotificationsWindowViewModel()
        {
            // Close goes through the window's static CloseSingle, which closes the single instance
            // if one is open.
            this.CloseCommand = new RelayCommand(this.CloseWindow);
        }

        /// <summary>
        /// Shows the notifications, which are loaded from the log-in on.
        /// </summary>
        public override void Load()
        {
            // Reads the shared NotificationCollection instance on every Load, so reopening the
            // window shows the current notifications.
            this.Notifications = NotificationCollection.GetInstance();
        }

        /// <inheritdoc />
        public override void UnLoad()
        {
        }

        /// <summary>
        /// Close the dialog view
        /// </summary>
        private void CloseWindow()
        {
            // Does nothing if no window is open.
            NotificationsWindow.CloseSingle();
        }
    }
}
