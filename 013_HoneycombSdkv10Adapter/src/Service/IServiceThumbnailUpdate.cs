/*
 * Updates a node's thumbnail from an image file given by its full file name, using the caller's
 * security tokens and resolving to a Boolean. It extends no other interface.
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

    public interface IServiceThumbnailUpdate
    {
        Task<Boolean> UpdateThumbnail(IList<ISecurityToken> i_SecurityTokens, INode i_Node, String i_ImageFullFilename, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
