namespace Honeycomb.Sdk.v1_0.Adapter.Service.Events
{
    /// <summary>
    /// An event about an asset that a service records; the service creates it (IServiceAssetEvents.GetAssetEvent).
    /// </summary>
    public abstract class AssetEventBase
    {
    }
}
