/*
 * Loads thumbnail data for an IHasThumbnail node using the caller's security tokens, resolving to
 * a Boolean. It extends no other interface.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;
    using Nodes;
    using Security;

    public interface IServiceThumbnailLoad
    {
        Task<Boolean> ThumbnailLoad(IList<ISecurityToken> i_SecurityTokens, IHasThumbnail i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
