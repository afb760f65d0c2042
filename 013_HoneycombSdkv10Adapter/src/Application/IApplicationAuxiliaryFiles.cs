/*
 * An application adapter contract adding one asynchronous operation on a file node, without a
 * result.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Threading.Tasks;
    using Service.Nodes;

    public interface IApplicationAuxiliaryFiles : IAdapterApplication, IAdapter
    {
        Task DetectAndAppendAuxiliaryFiles(IFile i_File);
    }
}
