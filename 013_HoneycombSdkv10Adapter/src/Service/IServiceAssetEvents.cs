/*
 * Service that returns an asset event of type T, which must derive from AssetEventBase, for the
 * given security tokens. The call is synchronous and returns T directly, not a Task.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Application.Progress;
    using Events;
    using Security;

    public interface IServiceAssetEvents : IAdapterService, IAdapter
    {
        T GetAssetEvent<T>(IList<ISecurityToken> i_SecurityTokens, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : AssetEventBase;
    }
}
