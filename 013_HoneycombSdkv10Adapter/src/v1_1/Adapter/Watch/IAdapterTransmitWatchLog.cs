/*
 * A transmitting watch adapter that also raises a log event with messages.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using System;
    using EventArgs;

    public interface IAdapterTransmitWatchLog : IAdapterTransmitWatch
    {
        event EventHandler<EventArgsWatchLog> WatchLogged;
    }
}
