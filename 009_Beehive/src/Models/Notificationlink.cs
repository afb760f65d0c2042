/*
 * Settable data object behind INotificationLink, holding a keyword, a path and a command.
 */
using System.Windows.Input;
using Honeycomb.Sdk.v1_0.Adapter.Notification;

namespace Beehive.Models
{
    public class Notificationlink : INotificationLink
    {
        public string Keyword
        {
            get;set;
        }

        public string Path
        {
            get;set;
        }

        public ICommand Command
        {
            get;set;
        }
    }
}
