/*
 * Lets an application move to a safe position, resolving to a flag paired with an ExecutionResult.
 * Unlike the other application contracts, it extends neither IAdapter nor IAdapterApplication.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Threading;
    using System.Threading.Tasks;
    using Execution;
    using SafePosition;
    using Progress;
    using System;

    public interface IApplicationSafePosition
    {
        /// <summary>
        /// Every parameter is optional, and i_SafePosition defaults to null; what a null position
        /// means is left to the implementation.
        /// </summary>
        Task<Tuple<bool, ExecutionResult>> ExecuteSafePosition(ISafePosition i_SafePosition = null, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
