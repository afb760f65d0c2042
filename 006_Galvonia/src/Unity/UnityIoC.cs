/*
 * Holds a lazily created UnityContainer for the IoC base, exposing it directly and wrapped as a
 * service locator that is also set as the global ServiceLocator provider. Reset disposes the
 * container and clears both fields, so the next access rebuilds them.
 */
using System;
using CommonServiceLocator;
using Unity;
using Unity.Lifetime;
using Unity.ServiceLocation;

namespace Galvonia.Unity
{
    public sealed class UnityIoC : IoC
    {
        private IServiceLocator _container;
        private UnityContainer _unityContainer;
        public override IServiceLocator Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new UnityServiceLocator(UnityContainer);
                    ServiceLocator.SetLocatorProvider(() => _container);
                }

                return _container;
            }
        }

        public IUnityContainer UnityContainer
        {
            get { return _unityContainer ?? (_unityContainer = new UnityContainer()); }
        }

        public override void Reset()
        {
            if (_unityContainer == null) return;
            _unityContainer.Dispose();
            _unityContainer = null;
            _container = null;
        }

        public override object EnsureGetInstance(Type i_type, string i_name)
        {
            // Unregistered type and name pairs are registered to themselves as
            // container-controlled singletons, so repeated calls return the same instance.
            if (!UnityContainer.IsRegistered(i_type, i_name))
            {
                UnityContainer.RegisterType(i_type, i_name, new ContainerControlledLifetimeManager());
            }

            return Container.GetInstance(i_type, i_name);
        }
    }
}
