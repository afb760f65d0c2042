/*
 * Loads images for a list of security tokens, given an IHasThumbnail node, and resolves to a
 * Boolean. It extends no other interface.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;
    using Service.Nodes;

    public interface ISecurityTokenImageLoad
    {
        Task<Boolean> TokenImageLoad(IList<ISecurityToken> i_SecurityTokens, IHasThumbnail i_Node, CancellationToken? i_CancellationToken=null, IProgress<IProgressProvider> i_Progress=null);
    }
}
