namespace Honeycomb.Shared
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Interfaces;
    using Sdk.v1_0.Adapter.Application;
    using Sdk.v1_0.Adapter.Application.Progress;
    using Sdk.v1_0.Adapter.Service.Nodes;

    /// <summary>
    /// Chooses the first adapter that supports the file: one that checks files itself (IApplicationFileSupported)
    /// decides, the others support the file when one of its file names has one of their file types.
    /// </summary>
    public class MultipleServiceResolution : IMultipleServiceResolution
    {
        public Task<T> ResolveAdapter<T>(IList<T> i_Adapters, IFile i_File, CancellationToken i_CancellationToken, IProgress<IProgressProvider> i_Progress) where T : IAdapterApplication
        {
            return Task.Run(() => i_Adapters.FirstOrDefault(i_Adapter => i_Adapter is IApplicationFileSupported fileSupported
                ? fileSupported.IsFileTypeSupported(i_File)
                : i_File.FileNames.Any(i_Name => i_Adapter.SupportedFileTypes.Any(i_Type => string.Equals(Path.GetExtension(i_Name), "." + i_Type.TrimStart('*', '.'), StringComparison.OrdinalIgnoreCase)))), i_CancellationToken);
        }
    }
}
