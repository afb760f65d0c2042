/*
 * A transmitting watch adapter that also raises an event carrying EventArgsWatchExecution
 * arguments.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using System;
    using EventArgs;

    public interface IAdapterTransmitWatchExecution : IAdapterTransmitWatch
    {
        event EventHandler<EventArgsWatchExecution> WatchExecutionChanged;
    }
}
