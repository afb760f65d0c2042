/*
 * An adapter contract that adds no members of its own to IAdapter.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View
{
    public interface IAdapterExecutionView : IAdapter
    {
    }
}
