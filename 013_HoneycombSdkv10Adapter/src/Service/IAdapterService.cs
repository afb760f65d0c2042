/*
 * Base contract for a service adapter, exposing a read-only name.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    public interface IAdapterService : IAdapter
    {
        string Name { get; }
    }
}
