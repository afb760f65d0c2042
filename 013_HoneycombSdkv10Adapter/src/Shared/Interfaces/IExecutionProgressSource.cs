/*
 * Exposes a current Progress of IProgressProvider values and a current CancellationTokenSource,
 * each as a get-only property.
 */
namespace Honeycomb.Shared.Interfaces
{
    using System;
    using System.Threading;
    using Sdk.v1_0.Adapter.Application.Progress;

    public interface IExecutionProgressSource
    {
        Progress<IProgressProvider> CurrentProgressHandler { get; }
        CancellationTokenSource CurrentCancellationTokenSource { get; }
    }
}
