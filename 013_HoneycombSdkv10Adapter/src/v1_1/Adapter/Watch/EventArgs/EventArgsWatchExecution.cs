/*
 * Watch event arguments that add an IsExecuting flag to the base timestamp and duration.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    public class EventArgsWatchExecution : EventArgsWatchBase
    {
        public bool IsExecuting { get; set; }
    }
}
