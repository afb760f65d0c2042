/*
 * The root adapter contract: it makes every adapter an IEventObject and adds nothing more.
 */
namespace Honeycomb.Sdk.v1_0
{
    using Adapter.Events;

    public interface IAdapter : IEventObject
    {
    }
}
