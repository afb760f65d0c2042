/*
 * Service for branchable nodes. CreateNext, ReadAll and DeleteAt each take the caller's security
 * tokens and a branchable node, plus an optional cancellation token and progress sink. Each
 * resolves to a tuple pairing its outcome with a string: the new node, all branch nodes, or a
 * Boolean.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Nodes;
    using Security;
    using Application.Progress;

    public interface IServiceBranchable : IAdapterService, IAdapter
    {
        Task<Tuple<IBranchable, String>> CreateNext(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<IList<IBranchable>, String>> ReadAll(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<Boolean, String>> DeleteAt(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
