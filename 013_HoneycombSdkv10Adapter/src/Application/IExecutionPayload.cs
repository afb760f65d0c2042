/*
 * Carries the input of an execution: a file, an adapter service and the current ExecutionStates
 * value, all settable.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using Service;
    using Service.Nodes;
    using Execution;

    public interface IExecutionPayload
    {
        IFile File { get; set; }
        IAdapterService Service { get; set; }
        ExecutionStates ExecutionState { get; set; }
    }
}
