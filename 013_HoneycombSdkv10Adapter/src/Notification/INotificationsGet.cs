/*
 * Notification adapter that fetches notifications for a list of security tokens, resolving to the
 * list paired with a string. Its NotificationAdded event uses handlers that return a notification;
 * with several subscribers, the invoker sees only the last handler's return value.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;
    using Security;

    public interface INotificationsGet : IAdapterNotification, IAdapter
    {
        Task<Tuple<IList<INotification>, string>> Get(IList<ISecurityToken> i_SecurityTokens, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        event NotificationHandler NotificationAdded;
    }
}
