using System;

namespace Honeycomb.Sdk.v1_0.Adapter.Events {
    /// <summary>
    /// Holds the registrations of every global channel: adapters register here to hear the channels the host opens.
    /// </summary>
    public static class GlobalEventChannel {
        public static ChannelProvider ChannelProvider { get; } = new ChannelProvider();
    }

    /// <summary>
    /// An event channel that is broadcast to the publisher's own registrations and to the global ones.
    /// </summary>
    public class GlobalEventChannel<T> : EventChannel<T>, IDisposable where T : IEventChannelPublisher {
        private readonly IEventObject _publisher;

        public GlobalEventChannel(IEventChannelPublisher i_Publisher) : base(i_Publisher) {
            _publisher = (IEventObject)i_Publisher;
            GlobalEventChannel.ChannelProvider.StartChannelBroadcast(GetChannelType(), _publisher, this);
        }

        public new void Dispose() {
            GlobalEventChannel.ChannelProvider.StopChannelBroadcast(GetChannelType(), _publisher, this);
            base.Dispose();
        }
    }
}
