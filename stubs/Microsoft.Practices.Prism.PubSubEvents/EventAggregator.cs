// Stand-in for Prism.PubSubEvents (Microsoft.Practices.Prism.PubSubEvents), which no package registry serves.
// The tree only registers the event aggregator in the container and calls none of its members.
namespace Microsoft.Practices.Prism.PubSubEvents
{
    /// <summary>
    /// The event aggregator that the framework registers in its container.
    /// </summary>
    public interface IEventAggregator
    {
    }

    /// <summary>
    /// The event aggregator that the framework registers as a single instance.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
    }
}
