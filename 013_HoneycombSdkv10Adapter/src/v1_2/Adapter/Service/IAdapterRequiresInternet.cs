/*
 * Exposes a read-only flag telling whether a connection is present.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Service
{
    public interface IAdapterRequiresInternet
    {
        bool IsConnected { get; }
    }
}
