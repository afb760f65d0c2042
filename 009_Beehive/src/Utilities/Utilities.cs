using System.Security.Principal;

namespace Beehive.Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// Whether this process runs with administrator rights (elevated).
        /// </summary>
        public static bool IsRunAsAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
