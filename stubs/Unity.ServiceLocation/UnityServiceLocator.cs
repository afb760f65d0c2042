// Stand-in for UnityServiceLocator of Unity.ServiceLocation (Unity 5), which no package registry serves.
// A common service locator over a Unity container: it hands each request on to the container.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Unity.ServiceLocation
{
    /// <summary>
    /// Resolves the service locator's requests through a Unity container.
    /// </summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Unity's own UnityServiceLocator also registers itself in the container as
        /// IServiceLocator; this stub only keeps the container.
        /// </summary>
        public UnityServiceLocator(IUnityContainer i_container)
        {
            _container = i_container;
        }

        protected override object DoGetInstance(Type i_serviceType, string i_key)
        {
            return _container.Resolve(i_serviceType, i_key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type i_serviceType)
        {
            return _container.ResolveAll(i_serviceType);
        }
    }
}
