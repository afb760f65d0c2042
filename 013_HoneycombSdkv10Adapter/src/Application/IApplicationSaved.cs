/*
 * Marks an application that exposes a Saved event of type AdapterFileHandler.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    public interface IApplicationSaved : IAdapterApplication, IAdapter
    {
        event AdapterFileHandler Saved;
    }
}
