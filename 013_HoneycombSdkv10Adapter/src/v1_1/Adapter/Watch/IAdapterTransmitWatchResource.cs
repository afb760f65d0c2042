/*
 * A transmitting watch adapter that also raises an event carrying EventArgsWatchResource
 * arguments.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using System;
    using EventArgs;

    public interface IAdapterTransmitWatchResource : IAdapterTransmitWatch
    {
        event EventHandler<EventArgsWatchResource> WatchResourceChanged;
    }
}
