/*
 * Service with a settable flag that records whether it is loaded.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    public interface IServiceLoaded : IAdapterService, IAdapter
    {
        bool IsLoaded { get; set; }
    }
}
