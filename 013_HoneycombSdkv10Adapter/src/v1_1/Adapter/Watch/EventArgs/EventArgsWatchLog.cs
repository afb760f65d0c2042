/*
 * Watch event arguments that add a text message to the base timestamp and duration.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    public class EventArgsWatchLog : EventArgsWatchBase
    {
        public string Message { get; set; }
    }
}
