using System.Collections.Generic;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Core
{
    /// <summary>
    /// The sign-in of one security adapter: its login views and the token it handed out.
    /// </summary>
    public class Login
    {
        /// <summary>
        /// The adapter that signs the user in.
        /// </summary>
        public IAdapterSecurity AdapterSecurity { get; set; }

        /// <summary>
        /// The adapter's login views.
        /// </summary>
        public IEnumerable<ILoginOptionsView> Views { get; set; }

        /// <summary>
        /// The token of the signed-in user; null when signed out.
        /// </summary>
        public ISecurityToken SecurityToken { get; set; }

        /// <summary>
        /// Whether the user is signed in through this adapter.
        /// </summary>
        public bool IsLoggedIn => SecurityToken != null;
    }
}
