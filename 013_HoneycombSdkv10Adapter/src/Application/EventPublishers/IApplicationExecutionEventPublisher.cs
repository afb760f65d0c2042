/*
 * Combines the event channel publisher and event object contracts, adding no members.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers
{
    using Events;

    public interface IApplicationExecutionEventPublisher : IEventChannelPublisher, IEventObject
    {
    }
}
