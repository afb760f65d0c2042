/*
 * Adds Back, Next and Skip step commands to an executable application. Each returns a plain Task
 * with no result value, so outcomes surface only through completion, exceptions or the progress
 * sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Progress;

    public interface IApplicationExecutableExtendedControl : IApplicationExecutable, IAdapterApplication, IAdapter
    {
        Task Back(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task Next(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task Skip(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
