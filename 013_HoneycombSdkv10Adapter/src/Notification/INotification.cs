/*
 * Defines a notification with id, title, body, timestamps, creator, type, an optional tile view,
 * an opaque token and a busy flag. NotificationType has only Sticky, which is 0 and therefore the
 * default.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    using System;
    using View;

    public enum NotificationType
    {
        Sticky
    }

    public interface INotification
    {
        string Id { get; }
        string Title { get; set; }
        string Body { get; set; }
        DateTime DateTime { get; set; }
        string CreatedBy { get; set; }
        NotificationType NotificationType { get; set; }
        DateTime ExpirationTime { get; set; }
        IView Tile { get; set; }
        /// <summary>
        /// Typed as object, so consumers must cast Token to whatever the implementation stores.
        /// </summary>
        object Token{ get; set; }
        bool IsBusy { get; set; }
    }
}
