/*
 * A file node whose content can be fetched with Download, which resolves to a Boolean and takes an
 * optional cancellation token and progress sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;

    public interface IFileRemote : IFile, INode
    {
        Task<Boolean> Download(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
