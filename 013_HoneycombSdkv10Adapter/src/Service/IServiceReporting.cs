/*
 * A service adapter contract that adds no members to IAdapterService.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    public interface IServiceReporting : IAdapterService, IAdapter
    {
    }
}
