/*
 * An application adapter contract adding an asynchronous method from a file node to a text.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Threading.Tasks;
    using Service.Nodes;

    public interface IApplicationAuxiliaryName : IAdapterApplication, IAdapter
    {
        Task<string> DetectName(IFile i_File);
    }
}
