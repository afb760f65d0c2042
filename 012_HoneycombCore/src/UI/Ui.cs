/*
 * Extension helpers that fill view-model lists from a HoneycombContainer's adapters.
 * HoneycombLoadTabViews creates one hidden item per ITabView, ordered by TabOrder.
 * InitializeTabViews later attaches a view to the item whose ID matches its TabName and unhides
 * it. Tab items must therefore be loaded first, because the matching lookup throws when no ID
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_0.Util;
using Microsoft.Practices.ObjectBuilder2;

namespace Honeycomb.Core.UI {
  public static class Ui {
    /// <summary>
    /// Loads non-tab views. Injection order is determined by the dependency injection container
    /// </summary>
    /// <param name="i_Views">A list of views to load</param>
    /// <param name="i_Container">The honeycomb container</param>
    public static void HoneycombLoadViews(this IList<IView> i_Views, IHoneycombContainer i_Container) {
      // Nothing is copied unless at least one adapter implements IAdapterView. The views
      // themselves come from i_Container.Views.
      if (i_Container.Adapters == null || !i_Container.Adapters.Any() || !i_Container.Adapters.OfType<IAdapterView>().Any()) return;

      i_Container.Views.ForEach(i_X => i_X.Views.ForEach(i_Views.Add));
    }
    public static void HoneycombLoadTabViews<T>(this IList<T> i_Views, IHoneycombContainer i_Container) where T : INavigationItemViewModel, new() {
      if (i_Container.Adapters == null || !i_Container.Adapters.Any()) return;

      NodeList<T> list = new NodeList<T>();
      i_Container.Adapters.OfType<IAdapterView>().ForEach(i_X =>

        i_X.Views.OfType<ITabView>().ForEach(i_Y => {
          // Every item starts hidden with no View. InitializeTabViews sets both later.
          T item = new T {
            ID = i_Y.TabName,
            ShouldHideOtherNavigationItems = i_Y.ShouldHideOtherNavigationTabs,
            IsHidden = true
          };

          try {
            // Equal TabOrder values share one bucket. For example, orders 2, 0, 2 produce the item
            // with order 0 first, then the two order-2 items in the order they were added.
            list.Add(i_Y.TabOrder, item);
          }
          catch (Exception e) {
            throw new Exception("Could not add TabView in the order specified in TabOrder", e);
          }
        }
      ));

      list.ForEach(i_X => i_X.Value.ForEach(i_Views.Add));
    }

    public static int HoneycombFirstVisible<T>(this IList<T> i_List) where T : INavigationItemViewModel {
      // Index 0 is skipped, so this returns the index of the first visible item after it. First
      // throws when there is none.
      return i_List.IndexOf(i_List.Skip(1).First(i_X => i_X.IsHidden == false));
    }

    private class NodeList<T> : SortedList<int, List<T>> where T : INavigationItemViewModel, new() {
      /// <summary>
      /// The List&lt;T&gt; argument below resolves to SortedList's own Add, which creates the
      /// bucket for a new key.
      /// </summary>
      public void Add(int i_Key, T i_Info) {
        if (Keys.Contains(i_Key)) {
          this[i_Key].Add(i_Info);
        }
        else
          Add(i_Key, new List<T> { i_Info });
      }
    }

    public static void InitializeTabViews(IHoneycombContainer i_Container, IEnumerable<INavigationItemViewModel> i_TabsItemViewModels) {
      Core.InitializePermisionBasedTabs(i_Container, i_View => {
        // First throws if no view model has this TabName as its ID.
        var tab = i_TabsItemViewModels.First(i_Y => i_Y.ID == i_View.TabName);
        tab.View = i_View;

        tab.IsHidden = false;
      });
    }

    public static void ViewsSetState(IEnumerable<IView> i_TabViews, System.Action<Galvonia.Base.ViewBase> i_Action) {
      // Only views that derive from ViewBase receive the action; the others are skipped.
      i_TabViews.OfType<Galvonia.Base.ViewBase>().ForEach(i_Action);
    }
  }
}
