/*
 * Notification adapter that updates a notification, resolving to a Boolean, and exposes a
 * NotificationUpdated event whose handlers take and return an INotification.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;

    public interface INotificationsUpdate : IAdapterNotification, IAdapter
    {
        Task< Boolean > Update( INotification i_Notification, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null );

        event NotificationHandler NotificationUpdated;
    }
}
