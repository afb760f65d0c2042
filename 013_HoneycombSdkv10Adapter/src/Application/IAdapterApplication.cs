/*
 * Application adapter with a name and file types; MultipleServiceResolution matches extensions
 * against them.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Collections.Generic;

    public interface IAdapterApplication : IAdapter
    {
        string Name { get; }
        IList<string> SupportedFileTypes { get; }
    }
}
