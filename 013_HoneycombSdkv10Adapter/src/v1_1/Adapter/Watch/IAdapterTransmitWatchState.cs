/*
 * A transmitting watch adapter that also raises an event carrying EventArgsWatchState arguments.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using System;
    using EventArgs;

    public interface IAdapterTransmitWatchState : IAdapterTransmitWatch
    {
        event EventHandler<EventArgsWatchState> WatchStateChanged;
    }
}
