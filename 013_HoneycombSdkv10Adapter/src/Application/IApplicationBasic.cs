/*
 * Contract for an adapter application that opens a file, optionally with an IFileCAD, and later
 * closes it, raising Closed. Open resolves to a flag paired with a string. Both calls take an
 * optional nullable cancellation token and progress sink, so callers may pass only the file.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Service.Nodes;
    using Progress;

    public interface IApplicationBasic : IAdapterApplication, IAdapter
    {
        Task<Tuple<bool, string>> Open(IFile i_File, IFileCAD i_CADFile = null, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task Close(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);

        event AdapterFileHandler Closed;
    }
}
