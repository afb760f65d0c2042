namespace Honeycomb.Shared.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Sdk.v1_0.Adapter.Application;
    using Sdk.v1_0.Adapter.Application.Progress;
    using Sdk.v1_0.Adapter.Service.Nodes;

    /// <summary>
    /// Chooses, among several application adapters, the one for a file.
    /// </summary>
    public interface IMultipleServiceResolution
    {
        Task<T> ResolveAdapter<T>(IList<T> i_Adapters, IFile i_File, CancellationToken i_CancellationToken, IProgress<IProgressProvider> i_Progress) where T : IAdapterApplication;
    }
}
