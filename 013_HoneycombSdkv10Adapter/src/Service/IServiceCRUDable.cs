/*
 * Generic create, read, update and delete service over nodes, with every call taking the security
 * tokens. Create and Read are generic over a node type T that must implement INode, so the kind of
 * node comes from T rather than from an argument. Results pair the outcome with a string, except
 * ReadFromUniqueIdentifier, which resolves directly to an INode.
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

    public interface IServiceCRUDable : IAdapterService, IAdapter
    {
        Task<Tuple<INode, String>> Create<T>(IList<ISecurityToken> i_SecurityTokens, INode i_Parent, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : INode;
        Task<Tuple<Boolean, String>> Update(IList<ISecurityToken> i_SecurityTokens, INode i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        /// <summary>
        /// Unlike Create, i_Parent defaults to null here, so Read can be called without a parent.
        /// </summary>
        Task<Tuple<IList<INode>, String>> Read<T>(IList<ISecurityToken> i_SecurityTokens, INode i_Parent = null, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : INode;
        Task<Tuple<Boolean, String>> Delete(IList<ISecurityToken> i_SecurityTokens, INode i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<INode> ReadFromUniqueIdentifier(IList<ISecurityToken> i_SecurityTokens, string i_UniqueIdentifier, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
