/*
 * An adapter contract with one parameterless method that returns a plain task.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Threading.Tasks;

    public interface IAdapterTerminate : IAdapter
    {
        Task Terminate();
    }
}
