namespace Honeycomb.Sdk.v1_2.Adapter.Application
{
    using System.Collections.Generic;
    using v1_0;
    using v1_0.Adapter.Application;

    /// <summary>
    /// An application installed in several versions; each version is such an application too.
    /// </summary>
    public interface IAdapterApplicationSupportsMultipleVersions : IAdapterApplication, IAdapter
    {
        IList<IAdapterApplicationSupportsMultipleVersions> Versions { get; }
        bool IsActive { get; }
    }
}
