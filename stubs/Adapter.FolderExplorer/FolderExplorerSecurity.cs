// Stand-in for the sign-in service of an outside Honeycomb adapter: any user name signs in, with any password.
using System;
using System.Threading;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// Logs users in.
    /// </summary>
    public class FolderExplorerSecurity : IAdapterSecurity
    {
        public string Identity => "FolderExplorerSecurity";

        public string Name => "Folder Explorer";

        /// <summary>
        /// The token of the user; null for an empty user name.
        /// </summary>
        public Task<ISecurityToken> Authenticate(string i_UserName, string i_Password, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return Task.FromResult(string.IsNullOrWhiteSpace(i_UserName) ? null : (ISecurityToken)new SecurityToken { Username = i_UserName });
        }
    }

    /// <summary>
    /// A logged in user.
    /// </summary>
    public class SecurityToken : ISecurityToken
    {
        public string Username { get; set; }

        public string Email { get; set; }

        public void Release(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
        }
    }
}
