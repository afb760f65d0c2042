using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;
using Unity;
using Unity.Lifetime;
using CommonServiceLocator;
using System;
using System.Runtime.CompilerServices;
using Galvonia.Base;
using Galvonia.UnityBootstrap;

namespace Galvonia.Unity
{
    public sealed class UnityCore : Core<UnityIoC>
    {
        #region Fields

        /// <summary>
        /// Current singleton
        /// </summary>
        private static UnityCore _current = null;

        #endregion

        #region Properties

        private IUnityContainer Container
        {
            // The cast assumes IoC.Current is a UnityIoC; for any other IoC, "as" yields null and
            // this getter throws NullReferenceException.
            get { return (IoC.Current as UnityIoC).UnityContainer; }
        }

        #endregion

        #region Constructors

        protected UnityCore() : base()
        {
            
        }

        protected UnityCore(CoreSettings settings) : base(settings)
        {
            
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Initializes the framework to be prepared for use
        /// </summary>
        public static UnityCore Initialize(CoreSettings settings = null)
        {
            // If Current isn't null, then we shouldn't continue
            if (_current != null)
            {
                // Repeat calls return the first instance, so settings passed to later calls are
                // ignored.
                return _current;
            }

            // Null settings fall back to a default CoreSettings, so _settings is never null
            // afterwards.
            _current = new UnityCore(settings ?? new CoreSettings());

            return _current;
        }

        #endregion

        #region Protected Methods

        protected override void Initialize()
        {
            base.Initialize();

            //Set up the unity bootstrapper
            Container.RegisterInstance<ICoreSettings>(_settings);
            Container.RegisterInstance<IUnityContainer>(Container);
            // Reading IoC.Current.Container creates the UnityServiceLocator on first access and
            // installs it as the global ServiceLocator provider.
            Container.RegisterInstance<IServiceLocator>(IoC.Current.Container);
            // Container-controlled lifetime makes every resolve of IEventAggregator share one
            // aggregator.
            Container.RegisterType(typeof(IEventAggregator), typeof(EventAggregator), new ContainerControlledLifetimeManager());

            // Auto-register
            if (!string.IsNullOrEmpty(_settings.DefaultPath))
            {
                // A non-empty DefaultPath scans that path; otherwise only the assembly containing
                // SimpleViewModelBase is registered.
                Bootstrap.AutoRegister(Container, _settings.DefaultPath);
            }
            else
            {
                //spin through the core system and register all types.
                var models = typeof(SimpleViewModelBase).Assembly.GetTypes().ToList();
                Bootstrap.RegisterUnityTypes(Container, models);
            }
        }

        #endregion
        #region Public Static Methods

        /// <summary>
        /// Reinitializes the singletons registered in the given container
        /// </summary>
        /// <param name="i_UnityContainer">the container that holds the registered singletons</param>
        /// <param name="i_ClearProtected">Clear protected singletons as well</param>
        public static void ReinitializeRegisteredSingletons(IUnityContainer i_UnityContainer, bool i_ClearProtected = false)
        {
            Bootstrap.ReinitializeRegisteredSingletons(i_UnityContainer, i_ClearProtected);
        }

        /// <summary>
        /// Removes all references to the registration including the IRegistration and all IRegistrationDependencies
        /// </summary>
        public static void RemoveRegistration(UnityContainer i_UnityContainer, bool i_ClearProtected, Type i_Registration)
        {
            Bootstrap.RemoveRegistration(i_UnityContainer, i_ClearProtected, i_Registration);
        }
        #endregion
    }
}
