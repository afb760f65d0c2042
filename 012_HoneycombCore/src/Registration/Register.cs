/*
 * Registers each concrete implementation of an interface found in an assembly into a Unity
 * container. It then builds a HoneycombContainer from every IAdapter the container can resolve.
 * Load has to run for IAdapter before InitializeContainer, or nothing resolves and null is
 * returned. Adapters that fail to construct are recorded in the caller's failure list instead of
 * stopping the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Honeycomb.Core.UnityLazy;
using Honeycomb.Sdk.v1_0;
using Unity;

namespace Honeycomb.Core.Registration {
  internal static class Register {
    #region Public

    /// <summary>
    /// Load an interface into the unity container from a given assembly
    /// </summary>
    /// <param name="i_UnityContainer">The container to compose</param>
    /// <param name="i_Assembly">Assembly</param>
    public static void Load<T>(IUnityContainer i_UnityContainer, Assembly i_Assembly, Action<string> i_CompositionAction = null) {
      IList<Type> types = GetImplementationsOfInterface(i_Assembly, typeof(T));
      if (types.Count > 0) {
        foreach (var t in types.ToList()) {
          // The type name is used as the registration name, so several implementations of T can be
          // registered side by side and resolved together later.
          i_UnityContainer.RegisterType(typeof(T), t, t.Name);
        }
        // The action runs only when at least one implementation was found, and it receives the
        // directory that holds the assembly.
        if (i_CompositionAction == null) return;
        i_CompositionAction(Path.GetDirectoryName(i_Assembly.Location));
      }
    }

    public static IHoneycombContainer InitializeContainer(IUnityContainer i_UnityContainer, List<ExceptionContainer> i_Failures) {
      HoneycombContainer honeycombContainer = new HoneycombContainer();
      // The container instance is registered before any adapter is resolved, so adapters can take
      // IHoneycombContainer as a dependency.
      i_UnityContainer.RegisterInstance(typeof(IHoneycombContainer), honeycombContainer);
      i_UnityContainer.AddNewExtension<LazySupportExtension>();
      var adapters = i_UnityContainer.Resolve<IEnumerable<Lazy<IAdapter>>>();
      if (!adapters.Any()) {
        return null;
      }
      List<IAdapter> list = new List<IAdapter>();
      foreach (Lazy<IAdapter> lazy in adapters) {
        try {
          // Reading Value is what constructs the adapter. A failure here is recorded and the loop
          // moves on, so one bad adapter does not block the others.
          list.Add(lazy.Value);
        }
        catch (ResolutionFailedException e) {
          i_Failures.Add(new ExceptionContainer { Message = e.Message, Exception = e });
          continue;
        }
        catch (Exception e) {
          i_Failures.Add(new ExceptionContainer { Message = e.Message, Exception = e });
          continue;
        }
      }

      // If every adapter failed, Init still runs, with an empty list.
      honeycombContainer.Init(list);
      return honeycombContainer;
    }

    #endregion



    #region Private
    /// <summary>
    /// Get all implementors of given interface from the given assembly
    /// </summary>
    private static IList<Type> GetImplementationsOfInterface(Assembly i_Assembly, Type i_InterfaceType) {
      List<Type> list = new List<Type>();
      // Interfaces and abstract types are excluded so that only types the container can
      // instantiate are returned.
      IEnumerable<Type> types = i_Assembly.GetTypes().Where(t => !t.IsInterface && !t.IsAbstract && i_InterfaceType.IsAssignableFrom(t));
      types.ToList().ForEach(list.Add);

      return list;
    }

    #endregion
  }
}
