/*
 * A downloadable file node that can also be purged, with Purge resolving to a Boolean and taking
 * the same optional token and progress sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
    using Application.Progress;

    public interface IFileRemoteCleanable : IFileRemote, IFile, INode
	{
		Task<Boolean> Purge(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
	}
}
