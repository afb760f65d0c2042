/*
 * Handler signature for notification events. It returns a notification, and invoking a multicast
 * instance yields only the last handler's result.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    public delegate INotification NotificationHandler(INotification i_Notification);
}
