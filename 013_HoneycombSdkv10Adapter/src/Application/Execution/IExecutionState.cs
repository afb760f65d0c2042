/*
 * Exposes the current execution state as a settable ExecutionStates value.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Execution
{
    public interface IExecutionState
    {
        ExecutionStates Current { get; set; }
    }
}
