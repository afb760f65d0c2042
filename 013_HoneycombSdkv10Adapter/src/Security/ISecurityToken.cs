/*
 * Security token carrying a username and an email. Release takes the optional cancellation token
 * and progress sink, runs synchronously and returns nothing.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    using System;
    using System.Threading;
    using Application.Progress;

    public interface ISecurityToken
    {
        String Username { get; set; }
        String Email { get; set; }
        void Release(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
