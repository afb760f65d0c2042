namespace Honeycomb.Sdk.v1_0
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Adapter.Application;
    using Adapter.Notification;
    using Adapter.Security;
    using Adapter.Service;
    using Adapter.View;
    using Adapter.View.Embedded;
    using v1_1.Adapter.Watch.EventArgs;

    /// <summary>
    /// The loaded adapters, sorted by what they provide, and the security tokens of the logged in users.
    /// </summary>
    public interface IHoneycombContainer
    {
        IList<IAdapter> Adapters { get; }
        IList<IAdapterService> Services { get; }
        IList<IAdapterApplication> Applications { get; }
        IList<IAdapterSecurity> Securities { get; }
        IList<IAdapterNotification> NotificationServices { get; }
        IList<IAdapterView> Views { get; }
        IList<ISecurityToken> SecurityTokens { get; }

        /// <summary>
        /// Calls the action for every adapter and every adapter view that is a <typeparamref name="T"/>.
        /// </summary>
        void ForEach<T>(Action<T> i_Action);

        /// <summary>
        /// Awaits the action for every adapter and every adapter view that is a <typeparamref name="T"/>.
        /// </summary>
        Task ForEachAsync<T>(Func<T, Task> i_Action);

        /// <summary>
        /// The embedded content views of the adapters that go into the container with the given id.
        /// </summary>
        IEnumerable<IEmbeddedContentView> GetEmbeddedContentViewsOfId(string i_EmbeddedContainerViewId);

        /// <summary>
        /// Hands the watch event on to the adapters that receive watch events.
        /// </summary>
        void SendToReceiveWatchAdapters(EventArgsWatchBase i_EventArgs);
    }
}
