/*
 * Service that answers synchronously whether the security tokens allow an IPermission, returning a
 * bool rather than a Task.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Application.Progress;
    using Security;

    public interface IServiceSecurity : IAdapterService, IAdapter
    {
        bool IsAllowableActivity(IList<ISecurityToken> i_SecurityTokens, IPermission i_Permission, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
