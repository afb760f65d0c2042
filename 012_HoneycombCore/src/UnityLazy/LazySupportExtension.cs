using System;
using System.Collections.Generic;
using Unity.Builder;
using Unity.Extension;
using Unity.Strategies;

namespace Honeycomb.Core.UnityLazy {
  /// <summary>
  /// Makes the container resolve <c>IEnumerable&lt;Lazy&lt;T&gt;&gt;</c> to a lazy instance of every named registration
  /// of T. Unity resolves that for an array of lazies only; this extension hands the enumerable on to it.
  /// </summary>
  public class LazySupportExtension : UnityContainerExtension {
    protected override void Initialize() {
      Context.Strategies.Add(new LazyEnumerableStrategy(), UnityBuildStage.PreCreation);
    }

    private class LazyEnumerableStrategy : BuilderStrategy {
      public override void PreBuildUp(ref BuilderContext i_Context) {
        Type type = i_Context.Type;
        if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(IEnumerable<>)) return;

        Type item = type.GetGenericArguments()[0];
        if (!item.IsGenericType || item.GetGenericTypeDefinition() != typeof(Lazy<>)) return;

        i_Context.Existing = i_Context.Resolve(item.MakeArrayType(), null);
        i_Context.BuildComplete = true;
      }
    }
  }
}
