/*
 * Adds Pause and Resume to an executable application. Both are awaitable and take the same
 * optional cancellation token and progress sink as StartExecute; listing the base interfaces again
 * adds no members.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Progress;

    public interface IApplicationExecutableCanPause : IApplicationExecutable, IAdapterApplication, IAdapter
    {
        Task Pause(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task Resume(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
