/*
 * Gives an event object a read-only identity string.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Events
{
    public interface IEventObject
    {
        string Identity { get; }
    }
}
