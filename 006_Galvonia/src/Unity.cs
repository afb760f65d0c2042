/*
 * Sets up a Unity dependency-injection container for the MVVM core and fills it from types marked
 * with the WaiMvvmIoc attribute. UnityCore.Initialize creates one shared instance, and its
 * overridden Initialize registers the settings, the container itself and an event aggregator. It
 * then collects candidate types, either from the DLLs in the configured default path plus the WPF
 * resource assembly, or from the assembly of SimpleViewModelBase alone. RegisterWaiMvvmIocTypes
 * maps each marked class or interface with a lifetime manager built from its attribute, and the
 * removal methods drop held instances unless they are protected. UnityIoC lazily builds the
 * container and a service locator over it, and installs that locator as the global provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Galvonia.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using Microsoft.Practices.ServiceLocation;

namespace Galvonia
{
    public sealed class UnityCore : WaiMvvmCore<UnityIoC>
    {
        /// <summary>
        /// Reads the container through IoC.Current, so IoC.Current must already be a UnityIoC;
        /// otherwise the cast yields null and the member access throws.
        /// </summary>
        private IUnityContainer Container
        {
            get { return (IoC.Current as UnityIoC).UnityContainer; }
        }

        protected UnityCore() { }
        protected UnityCore(WaiMvvmCoreSettings settings) : base(settings) { }

        private static UnityCore _current;

        /// <summary>
        /// Only the first call builds an instance, so settings passed to later calls are ignored. A
        /// null settings argument becomes a default WaiMvvmCoreSettings.
        /// </summary>
        public static UnityCore Initialize(WaiMvvmCoreSettings settings = null)
        {
            return _current = _current ?? new UnityCore(settings ?? new WaiMvvmCoreSettings());
        }

        protected override void Initialize()
        {
            base.Initialize();

            // register the settings and container for DI
            Container.RegisterInstance<IWaiMvvmCoreSettings>(_settings);
            // Registering the container as its own instance lets resolved types take
            // IUnityContainer as a constructor dependency.
            Container.RegisterInstance<IUnityContainer>(Container);
            // The container-controlled lifetime makes every resolve of IEventAggregator return the
            // same EventAggregator, so publishers and subscribers share one aggregator.
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());

            if (!string.IsNullOrEmpty(_settings.DefaultPath))
            {
                // Scan the path to determine all the types stored above
                RegisterWithUnity();
            }
            else
            {
                RegisterWaiMvvmIocTypes(Container, typeof (Galvonia.Base.SimpleViewModelBase).Assembly.GetTypes().ToList());
            }
        }

        private void RegisterWithUnity()
        {
            Trace.WriteLine($"MvvmIocInitialize Scanning Directory: {_settings.DefaultPath}");
            var types = new List<Type>();
            // Only the top level of the directory is searched. A file that fails to load adds no
            // types, and the loop moves on to the next file.
            foreach (var i_file in Directory.GetFiles(_settings.DefaultPath, "*.dll"))
            {
                var filename = Path.GetFileName(i_file);
                try
                {
                    var assembly = Assembly.LoadFrom(i_file);
                    Trace.WriteLine($"MvvmIocInitialize Scanning DLL: {filename}");
                    types.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException rEx)
                {
                    Trace.TraceError("Skipped DLL: {0} ({1})\n{2}", filename, rEx.Message, rEx);
                    // The loader exceptions are logged one by one because they carry the per-type
                    // reasons that the outer message does not.
                    foreach (var i_loaderEx in rEx.LoaderExceptions)
                    {
                        Trace.TraceError("Inner exception: {0}", i_loaderEx);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Skipped DLL: {0} ({1})\n{2}", filename, ex.Message, ex);
                }
            }

            // When ResourceAssembly is null, the executable's types are not scanned and only the
            // DLL types are registered.
            if (Application.ResourceAssembly != null)
            {
                var location = Application.ResourceAssembly.Location;
                try
                {
                    var rsrcAssembly = Application.ResourceAssembly;
                    Trace.WriteLine($"MvvmIocInitialize Scanning EXE: {location}");
                    types.AddRange(rsrcAssembly.GetTypes());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("MvvmIocInitialize Skipped EXE: {0} ({1})\n{2}", location, ex.Message, ex);
                }
            }

            RegisterWaiMvvmIocTypes((IoC.Current as UnityIoC).UnityContainer, types);
        }

        /// <summary>
        /// Each type is checked on its own, and a failure on one type is logged without stopping
        /// the rest. The full list is also searched again to find implementations for
        /// interface-marked types.
        /// </summary>
        public static void RegisterWaiMvvmIocTypes(IUnityContainer i_UnityContainer, List<Type> i_Types)
        {
            foreach (var type in i_Types)
            {
                try
                {
                    // Passing true for inherit means an attribute on a base type also counts. Only
                    // the first attribute found is used.
                    var iocAttributes = type.GetCustomAttributes(typeof (WaiMvvmIoc), true);
                    if (!iocAttributes.Any()) continue;

                    var wpfcAttribute = iocAttributes[0] as WaiMvvmIoc;
                    if (wpfcAttribute == null) continue;

                    // Types marked NonIntializable carry the attribute but are left out of the
                    // container entirely.
                    if (wpfcAttribute.Behavior == WaiMvvmIocBehavior.NonIntializable)
                        continue;

                    switch (wpfcAttribute.Type)
                    {
                        case WaiMvvmIocType.Class:
                            try
                            {
                                // The concrete type is registered to itself, so resolving it
                                // applies the lifetime chosen by the attribute.
                                i_UnityContainer.RegisterType(type, Unity.Extensions.GetLifetimeManager(wpfcAttribute));
                                Trace.WriteLine($"Registered MvvmIocClass: {type.Name}");
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError($"FAILED to register MvvmIocClass: {type.Name}\n{ex}");
                            }
                            break;

                        case WaiMvvmIocType.Interface:
                            // Each non-abstract class in the same list that is assignable to the
                            // marked type is mapped to it, so the marked type can also be a base
                            // class. These registrations have no name, so a later mapping replaces
                            // an earlier one. For example, with implementations A then B in list
                            // order, resolving the marked type yields B.
                            foreach (var i_type in i_Types.Where(i_type => type.IsAssignableFrom(i_type) && i_type != type && i_type.IsClass && !i_type.IsAbstract))
                            {
                                try
                                {
                                    i_UnityContainer.RegisterType(type, i_type, Unity.Extensions.GetLifetimeManager(wpfcAttribute));
                                    Trace.WriteLine($"Registered MvvmIocInterface: {type.Name} => {i_type.Name}");
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError($"FAILED to register MvvmIocInterface: {type.Name} => {i_type.Name}\n{ex}");
                                }
                            }
                            break;
                    }
                }
                catch (ReflectionTypeLoadException ex)
                {
                    Trace.TraceError($"Unable to register type '{type.Name}'");
                    foreach (var e in ex.LoaderExceptions)
                    {
                        Trace.TraceError($"Inner exception: {e}");
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"Skipped loading type '{type.Name}'\n{ex} ");   
                }
            }
        }

        /// <summary>
        /// Walks every registration and clears its held instance. Registrations whose type has no
        /// WaiMvvmIoc attribute are left alone, so the next resolve of a cleared singleton builds a
        /// new object.
        /// </summary>
        public static void ReinitializeRegisteredSingletons(IUnityContainer i_UnityContainer, bool i_ClearProtected = false)
        {
            foreach (var registration in i_UnityContainer.Registrations)
            {
                RemoveRegistration(registration, i_ClearProtected);
            }
        }
        public static void RemoveRegistration(UnityContainer i_UnityContainer, bool i_ClearProtected, Type i_Registration)
        {
            // If the type has no registration, FirstOrDefault gives null and the private overload
            // does nothing.
            var registration = i_UnityContainer.Registrations.FirstOrDefault(x => x.RegisteredType == i_Registration);
            RemoveRegistration(registration, i_ClearProtected);
        }
        private static void RemoveRegistration(ContainerRegistration i_Registration, bool i_ClearProtected)
        {
            if (i_Registration != null)
            {
                try
                {
                    var type = i_Registration.RegisteredType;
                    var iocAttributes = type.GetCustomAttributes(typeof(WaiMvvmIoc), true);
                    if (!iocAttributes.Any()) return;

                    var wpfcAttribute = iocAttributes[0] as WaiMvvmIoc;
                    if (wpfcAttribute == null) return;

                    // Protected registrations keep their instance unless the caller sets
                    // i_ClearProtected.
                    if (!i_ClearProtected && wpfcAttribute.Behavior == WaiMvvmIocBehavior.Protected)
                        return;

                    // Only the stored value is dropped; the registration itself stays in the
                    // container.
                    i_Registration.LifetimeManager.RemoveValue();
                    Trace.WriteLine($"WaiMvvmIoc Removed Value: {i_Registration.Name} - {i_Registration.RegisteredType} => {i_Registration.MappedToType}");
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"FAILED to Remove Value: {i_Registration.Name} - {i_Registration.RegisteredType} => {i_Registration.MappedToType}\n{ex}");
                }
            }
        }
    }

    public sealed class UnityIoC : IoC
    {
        private IServiceLocator _container;
        /// <summary>
        /// The first access creates the locator and, as a side effect, sets it as the global
        /// ServiceLocator provider. The provider lambda reads the field at call time, so after
        /// Reset it returns null until Container is read again.
        /// </summary>
        public override IServiceLocator Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new UnityServiceLocator(UnityContainer);
                    var provider = new ServiceLocatorProvider(() => _container);
                    ServiceLocator.SetLocatorProvider(provider);
                }

                return _container;
            }
        }

        private UnityContainer _unityContainer;
        public IUnityContainer UnityContainer
        {
            get { return _unityContainer ?? (_unityContainer = new UnityContainer()); }
        }

        /// <summary>
        /// Disposing and clearing both fields makes the next access build a fresh container and
        /// locator. If no container was ever created, nothing happens.
        /// </summary>
        public override void Reset()
        {
            if (_unityContainer != null)
            {
                _unityContainer.Dispose();
                _unityContainer = null;
                _container = null;
            }
        }

        /// <summary>
        /// An unregistered type and name pair is first registered as a container-controlled
        /// singleton. Resolving then goes through the service locator, so repeated calls with the
        /// same pair return the same object.
        /// </summary>
        public override object EnsureGetInstance(Type i_type, string i_name)
        {
            if (!UnityContainer.IsRegistered(i_type, i_name))
            {
                UnityContainer.RegisterType(i_type, i_name, new ContainerControlledLifetimeManager());
            }
            return Container.GetInstance(i_type, i_name);
        }
    }
}
