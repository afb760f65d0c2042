/*
 * Reads nodes asynchronously from a partial product name using a list of security tokens; the
 * cancellation token and progress reporter are optional and default to null.
 */
namespace Honeycomb.Sdk.v1_3.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using v1_0.Adapter.Application.Progress;
    using v1_0.Adapter.Security;
    using v1_0.Adapter.Service.Nodes;

    public interface ISupportReadFromPartialProductName
    {
        Task<IList<INode>> ReadFromPartialProductName(IList<ISecurityToken> i_SecurityTokens, string i_PartialProductName, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
