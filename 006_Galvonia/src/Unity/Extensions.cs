/*
 * Maps the Lifetime value of a Galvonia.UnityBootstrap.Unity attribute to a newly created Unity
 * lifetime manager, a fresh one on every call.
 */
using Unity.Lifetime;
using Galvonia.UnityBootstrap;

namespace Galvonia.Unity
{
    public static class Extensions
    {
        /// <summary>
        /// Returns the proper LifetimeManager for this attribute
        /// </summary>
        public static LifetimeManager GetLifetimeManager(this Galvonia.UnityBootstrap.Unity attribute)
        {
            LifetimeManager mgr = null;
            switch (attribute.Lifetime)
            {
                case UnityLifetime.Transient:
                    mgr = new TransientLifetimeManager();
                    break;
                case UnityLifetime.PerResolve:
                    mgr = new PerResolveLifetimeManager();
                    break;
                // Singleton uses a container-controlled manager, so the container holds one
                // instance per registration.
                case UnityLifetime.Singleton:
                    mgr = new ContainerControlledLifetimeManager();
                    break;
            }
            // Unhandled Lifetime values leave mgr null and return null.
            return mgr;
        }
    }
}
