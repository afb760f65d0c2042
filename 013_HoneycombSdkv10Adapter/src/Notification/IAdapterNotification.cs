/*
 * Base contract for a notification adapter, exposing a read-only name.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    public interface IAdapterNotification : IAdapter
    {
        string Name { get; }
    }
}
