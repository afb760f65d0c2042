/*
 * Lets an application say synchronously whether it can handle a given IFile.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using Service.Nodes;

    public interface IApplicationFileSupported : IAdapterApplication, IAdapter
    {
        bool IsFileTypeSupported(IFile i_File);
    }
}
