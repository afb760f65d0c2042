using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Honeycomb.Core.Registration;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Unity;

namespace Honeycomb.Core {
  /// <summary>
  /// Loads the adapters into the dependency injection container and hands their views to the host.
  /// </summary>
  public static class Core {
    #region Public

    /// <summary>
    /// Registers the adapters of every assembly under <paramref name="i_Path"/> (sub folders included) whose file name
    /// matches <paramref name="i_Pattern"/>, then builds them into the <see cref="IHoneycombContainer"/> that the
    /// container resolves.
    /// </summary>
    /// <param name="i_Container">The container to compose</param>
    /// <param name="i_CompositionAction">Called with the folder of each assembly that holds adapters</param>
    /// <param name="i_Path">The adapters folder</param>
    /// <param name="i_Pattern">The file name pattern of adapter assemblies</param>
    /// <param name="i_Progress">Told the percentage of the assemblies loaded</param>
    /// <exception cref="AdapterLoadException">Assemblies that could not be loaded and adapters that could not be built; the others are registered.</exception>
    public static void AutoRegister(IUnityContainer i_Container, Action<string> i_CompositionAction, string i_Path, string i_Pattern, IProgress<IProgressProvider> i_Progress) {
      // Throws when the folder does not exist. With no files the loop never runs, so nothing is
      // reported and nothing is divided.
      string[] files = Directory.GetFiles(i_Path, i_Pattern, SearchOption.AllDirectories);
      List<ExceptionContainer> failures = new List<ExceptionContainer>();
      for (int x = 0; x < files.Length; x++) {
        try {
          // A failing assembly is recorded, prefixed with its path, and loading goes on with the
          // next file.
          Register.Load<IAdapter>(i_Container, Assembly.LoadFrom(files[x]), i_CompositionAction);
        }
        catch (Exception e) {
          failures.Add(new ExceptionContainer { Message = files[x] + ": " + e.GetInnermostException().Message, Exception = e });
        }
        // Integer percent of files done: with 3 files this reports 33, 66 and 100.
        i_Progress?.Report(new ProgressPercentage { Percentage = (x + 1) * 100 / files.Length });
      }

      // Built even when some loads failed, so the loaded adapters are registered. Failures is read
      // only after this call, so entries it adds are thrown too.
      Register.InitializeContainer(i_Container, failures);
      if (failures.Any()) {
        throw new AdapterLoadException("Some add-ons could not be loaded.") {
          Messages = failures.Select(i_X => i_X.Message).ToList(),
          Exceptions = failures.Select(i_X => i_X.Exception).ToList()
        };
      }
    }

    /// <summary>
    /// Hands each tab view of the adapters to <paramref name="i_Action"/>, once the user has logged in.
    /// </summary>
    public static void InitializePermisionBasedTabs(IHoneycombContainer i_Container, Action<ITabView> i_Action) {
      i_Container.ForEach(i_Action);
    }

    #endregion

    #region Private

    private class ProgressPercentage : IProgressPercentage {
      public int Percentage { get; set; }
    }

    #endregion
  }
}
