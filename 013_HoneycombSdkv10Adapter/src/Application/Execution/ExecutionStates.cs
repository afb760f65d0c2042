/*
 * Lists the states an execution can be in. Values are implicit, so StartExecution is 0 and
 * ManualRemeasure is 5, and reordering members changes every stored number.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Execution
{
    public enum ExecutionStates
    {
        StartExecution,
        CancelExecution,
        EndExecution,
        ErrorExecution,
        ExecutionNotStarted,
        ManualRemeasure
    }
}
