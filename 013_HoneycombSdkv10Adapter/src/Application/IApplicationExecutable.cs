/*
 * Contract for an application that runs an execution. StartExecute resolves to a flag paired with
 * an ExecutionResult, and stopping is meant to go through the cancellation token passed to it.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Execution;
    using Progress;

    public interface IApplicationExecutable : IAdapterApplication, IAdapter
    {
        Task<Tuple<bool, ExecutionResult>> StartExecute(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);

        /// <summary>
        /// Implementations must still provide StopExecute. Callers that use it get a compiler
        /// warning rather than an error, because the attribute sets no error flag.
        /// </summary>
        [Obsolete("StopExecute is deprecated. It would be better to stop execution through the StartExecute(CancellationToken).")]
        Task StopExecute(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
