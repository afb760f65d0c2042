/*
 * Watch event arguments with no members beyond the base timestamp and duration.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    public class EventArgsWatchResource : EventArgsWatchBase
    {
    }
}
