/*
 * Security adapter with a read-only name that authenticates a user name and password and resolves
 * to an ISecurityToken.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Application.Progress;

    public interface IAdapterSecurity : IAdapter
    {
        string Name { get; }
        Task<ISecurityToken> Authenticate(String i_UserName, String i_Password, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
