/*
 * Collects the types of every top-level DLL in a directory plus the running entry assembly, and
 * registers with a Unity container each type that carries the Unity attribute, as the attribute's
 * behavior, kind and lifetime say. AutoRegister builds one type list and hands all of it to
 * RegisterUnityTypes, which uses that same list both to find marked types and to find concrete
 * implementers for marked interfaces. Lifetime managers come from the GetLifetimeManager
 * extension. The removal methods clear held instances of marked registrations, leaving
 * AutoRegisterProtected ones alone unless told otherwise.
 */
#region Namespace Imports

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity;
using Unity.Lifetime;

#endregion

namespace Galvonia.UnityBootstrap {
    #region Other Types

    /// <summary>
    /// AutoRegister and AutoRegisterProtected are both registered; they differ only at removal,
    /// where protected values survive unless i_clearProtected is true. Ignored types are skipped by
    /// RegisterUnityTypes.
    /// </summary>
    public enum UnityBehavior {
        AutoRegister,
        AutoRegisterProtected,
        Ignored
    }

    /// <summary>
    /// Mapped by GetLifetimeManager: Singleton to ContainerControlledLifetimeManager, Transient to
    /// TransientLifetimeManager, PerResolve to PerResolveLifetimeManager.
    /// </summary>
    public enum UnityLifetime {
        Singleton,
        Transient,
        PerResolve
    }

    /// <summary>
    /// Class registers the type as itself; Interface maps the type to each concrete class in the
    /// scanned list that implements it.
    /// </summary>
    public enum UnityType {
        Class,
        Interface,
        /// <summary>Registered as a class or as an interface, as the type is; with the attribute's lifetime.</summary>
        Auto,
        /// <summary>An interface whose implementations are registered as singletons.</summary>
        Singletone
    }

    /// <summary>
    /// The defaults mean a bare [Unity] registers the class itself as a container singleton. No
    /// AttributeUsage is declared, so the attribute is inherited and a subclass of a marked class
    /// counts as marked too.
    /// </summary>
    public class Unity : Attribute {
        #region Constructors

        public Unity(UnityBehavior i_Behavior = UnityBehavior.AutoRegister, UnityType i_Type = UnityType.Class,
            UnityLifetime i_Lifetime = UnityLifetime.Singleton) {
            Behavior = i_Behavior;
            Type = i_Type;
            Lifetime = i_Lifetime;
        }

        #endregion

        #region Properties

        public UnityBehavior Behavior { get; set; }

        public UnityType Type { get; set; }

        public UnityLifetime Lifetime { get; set; }

        #endregion
    }

    #endregion

    #region Classes

    public class Bootstrap {
        #region Methods: public

        /// <summary>
        /// A null or empty path falls back to the process's current directory. Only the top level
        /// is searched, and Directory.GetFiles sits outside any try, so a missing directory throws
        /// to the caller.
        /// </summary>
        public static void AutoRegister(IUnityContainer i_container, string i_defaultPath = "") {
            if (string.IsNullOrEmpty(i_defaultPath)) {
                i_defaultPath = Environment.CurrentDirectory;
            }

            Trace.WriteLine(string.Format("UnityInitialize Scanning Directory: {0}", i_defaultPath));

            List<Type> types = new List<Type>();

            string[] files = Directory.GetFiles(i_defaultPath, "*.dll");

            foreach (string path in files) {
                string fileName = Path.GetFileName(path);

                try {
                    // Load the DLL
                    Assembly fileAssembly = Assembly.LoadFrom(path);

                    Trace.WriteLine(string.Format("UnityInitialize Scanning DLL: {0}", fileName));

                    // Add the Types
                    types.AddRange(fileAssembly.GetTypes());
                } catch (ReflectionTypeLoadException e) {
                    // GetTypes throws this when any one type cannot load, so none of that DLL's
                    // types are added.
                    Trace.TraceError("Skipped DLL: {0} ({1})\n{2}", fileName, e.Message, e);
                    // Each loader exception is logged on its own line, which names the dependency
                    // that failed to load.
                    foreach (var loaderException in e.LoaderExceptions) {
                        Trace.TraceError("Inner exception: {0}", loaderException.Message);
                    }
                } catch (Exception e) {
                    // Skip the file
                    Trace.TraceError("Skipped DLL: {0} ({1})\n{2}", fileName, e.Message, e);
                }
            }

            // Scan the EXE
            if (Assembly.GetEntryAssembly() != null) {
                // GetEntryAssembly can be null when managed code is started by an unmanaged host,
                // so the EXE scan is then skipped.
                string fileName = Assembly.GetEntryAssembly().Location;
                try {
                    // The running EXE
                    Assembly fileAssembly = Assembly.GetEntryAssembly();

                    Trace.WriteLine(string.Format("UnityInitialize Scanning EXE: {0}", fileName));

                    // Add the Types
                    types.AddRange(fileAssembly.GetTypes());
                } catch (Exception e) {
                    // Skip the file
                    Trace.TraceError("UnityInitialize Skipped EXE: {0} ({1})\n{2}", fileName, e.Message, e);
                }
            }

            // Because the full list is also the pool for interface implementers, a class outside
            // the scanned assemblies is never mapped to a marked interface.
            RegisterUnityTypes(i_container, types);
        }

        /// <summary>
        /// UnityClass Injection
        /// </summary>
        public static void RegisterUnityTypes(IUnityContainer i_unityContainer, List<Type> i_types) {
            foreach (Type type in i_types) {
                // The try is per type, so one type that fails to inspect or register is logged and
                // the loop goes on with the rest.
                try {
                    Type localType = type;
                    object[] attributes = localType.GetCustomAttributes(typeof (Unity), true);
                    // Skip if the type has no Unity Attribute

                    if (attributes.Length == 0) {
                        continue;
                    }

                    // Only the first attribute found is used, so a marked class inheriting from
                    // another marked class takes its own or the nearest one.
                    Unity unityClass = attributes[0] as Unity;

                    // Skip if the Attribute doesn't inherit the Unity Attribute
                    if (unityClass == null) {
                        continue;
                    }

                    // Skip if the type shouldn't be registered
                    if (unityClass.Behavior == UnityBehavior.Ignored) {
                        continue;
                    }

                    UnityType unityType = unityClass.Type;
                    if (unityType == UnityType.Auto) {
                        // Auto picks by kind: a marked interface becomes Interface, anything else,
                        // abstract classes included, becomes Class.
                        unityType = localType.IsInterface ? UnityType.Interface : UnityType.Class;
                    }

                    switch (unityType) {
                        case UnityType.Class:
                            try {
                                i_unityContainer.RegisterType(localType, unityClass.GetLifetimeManager());
                                Trace.WriteLine(string.Format("Registered UnityClass: {0}", localType.Name));
                            } catch (Exception e) {
                                Trace.TraceError(string.Format("FAILED to register UnityClass: {0}\n{1}",
                                    localType.Name, e));
                            }
                            break;
                        case UnityType.Interface:
                        case UnityType.Singletone:
                            // Implementers are closed matches by IsAssignableFrom or, when the
                            // marked type is an open generic definition such as IRepo<>, classes
                            // reaching it through IsAssignableToGenericType, such as UserRepo :
                            // IRepo<User>. The marked type itself and abstract or non-class types
                            // are excluded.
                            IEnumerable<Type> relatedTypes = i_types.Where(
                                i_type =>
                                    (localType.IsAssignableFrom(i_type) || IsAssignableToGenericType(i_type, localType)) &&
                                    i_type != localType && i_type.IsClass && !i_type.IsAbstract);

                            foreach (Type relatedType in relatedTypes) {
                                try {
                                    // Each call is unnamed, so in Unity a later implementer's
                                    // mapping replaces the earlier one and the last in list order
                                    // is the one Resolve returns. Singletone forces a container
                                    // singleton whatever Lifetime says; each registration gets its
                                    // own new manager.
                                    i_unityContainer.RegisterType(
                                        localType,
                                        relatedType,
                                        unityType == UnityType.Singletone
                                            ? new ContainerControlledLifetimeManager()
                                            : unityClass.GetLifetimeManager());
                                    Trace.WriteLine(string.Format("Registered UnityInterface: {0} => {1}",
                                        localType.Name, relatedType.Name));
                                } catch (Exception e) {
                                    Trace.TraceError(string.Format("FAILED to register UnityInterface: {0} => {1}\n{2}",
                                        localType.Name, relatedType.Name, e));
                                }
                            }
                            break;
                    }
                } catch (ReflectionTypeLoadException e) {
                    Trace.TraceError(string.Format("Unable to register type '{0}'", type.Name));

                    foreach (Exception loaderException in e.LoaderExceptions) {
                        Trace.TraceError(string.Format("Inner exception: {0}", loaderException));
                    }
                } catch (Exception e) {
                    Trace.TraceError(string.Format("Skipped loading type '{0}'\n{1} ", type.Name, e));
                }
            }
        }

        /// <summary>
        /// Checks the given type's interfaces, then the type itself, then recurses up its base
        /// classes. A match requires i_GenericType to be an open generic definition: for UserRepo :
        /// BaseRepo&lt;User&gt; and BaseRepo&lt;&gt;, UserRepo is not generic, so the recursion
        /// reaches BaseRepo&lt;User&gt;, whose definition matches and returns true.
        /// </summary>
        public static bool IsAssignableToGenericType(Type i_GivenType, Type i_GenericType) {
            // GetInterfaces also returns interfaces inherited from base classes, so this loop
            // alone catches them at the first level.
            Type[] interfaceTypes = i_GivenType.GetInterfaces();

            // Look in interfaces
            foreach (Type it in interfaceTypes) {
                // Supports generic type definitions ONLY
                if (it.IsGenericType && (it.GetGenericTypeDefinition() == i_GenericType)) {
                    return true;
                }
            }

            // Support generic types also
            if (i_GivenType.IsGenericType && (i_GivenType.GetGenericTypeDefinition() == i_GenericType)) {
                return true;
            }

            // Look in base class hierarchies to find generic types
            Type baseType = i_GivenType.BaseType;
            // The walk ends at object or at an interface, whose BaseType is null.
            if (baseType == null) {
                return false;
            }

            return IsAssignableToGenericType(baseType, i_GenericType);
        }

        /// <summary>
        /// Re-initializes all Singletons registered with Unity
        /// Singletons holding Connections or State will be cleared
        /// </summary>
        public static void ReinitializeRegisteredSingletons(IUnityContainer i_unityContainer,
            bool i_clearProtected = false) {
            // Registrations whose registered type has no Unity attribute are skipped inside
            // RemoveRegistration. The Ignored behavior is not checked here.
            foreach (IContainerRegistration registration in i_unityContainer.Registrations) {
                RemoveRegistration(registration, i_clearProtected);
            }
        }

        /// <summary>
        /// Only the first registration whose RegisteredType matches is handled; if none matches,
        /// registration is null and nothing happens.
        /// </summary>
        public static void RemoveRegistration(UnityContainer i_unityContainer, bool i_clearProtected,
            Type i_registration) {
            IContainerRegistration registration =
                i_unityContainer.Registrations.FirstOrDefault(x => x.RegisteredType == i_registration);
            RemoveRegistration(registration, i_clearProtected);
        }

        #endregion

        private static void RemoveRegistration(IContainerRegistration i_registration, bool i_clearProtected) {
            if (i_registration != null) {
                try {
                    Type type = i_registration.RegisteredType;
                    // For an interface mapping, RegisteredType is the interface, so the
                    // interface's attribute decides, not the implementer's.
                    object[] attributes = type.GetCustomAttributes(typeof (Unity), true);
                    // Skip if the type has no Unity Attribute
                    if (attributes.Length == 0) {
                        return;
                    }

                    Unity unityClass = attributes[0] as Unity;

                    if (unityClass == null) {
                        return;
                    }
                    // Protected registrations keep their instance unless the caller explicitly
                    // passes i_clearProtected as true.
                    if ((!i_clearProtected) && unityClass.Behavior == UnityBehavior.AutoRegisterProtected) {
                        return;
                    }
                    // Dropping the held value makes the next Resolve build a fresh instance for a
                    // singleton registration.
                    i_registration.LifetimeManager.RemoveValue();

                    Trace.WriteLine(string.Format("Unity Removed Value: {0} - {1} => {2}", i_registration.Name,
                        i_registration.RegisteredType, i_registration.MappedToType));
                } catch (Exception e) {
                    Trace.TraceError(string.Format("FAILED to Remove Value: {0} - {1} => {2}\n{3}",
                        i_registration.Name,
                        i_registration.RegisteredType, i_registration.MappedToType, e));
                }
            }
        }
    }

    public static class Extensions {
        /// <summary>
        /// A new manager is created on each call, and a Lifetime value outside the three named ones
        /// leaves it null.
        /// </summary>
        public static ITypeLifetimeManager GetLifetimeManager(this Unity attribute) {
            ITypeLifetimeManager lifetimeManager = null;
            switch (attribute.Lifetime) {
                case UnityLifetime.Transient:
                    lifetimeManager = new TransientLifetimeManager();
                    break;
                case UnityLifetime.Singleton:
                    lifetimeManager = new ContainerControlledLifetimeManager();
                    break;
                case UnityLifetime.PerResolve:
                    lifetimeManager = new PerResolveLifetimeManager();
                    break;
            }
            return lifetimeManager;
        }
    }

    #endregion
}
