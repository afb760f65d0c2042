/*
 * Holds the loaded adapters and, after Init, lists of them split by the contracts they implement;
 * an adapter that implements several contracts lands in each matching list. ForEach, ForEachAsync,
 * GetEmbeddedContentViewsOfId and SendToReceiveWatchAdapters all go through AdaptersAndViews,
 * which searches the adapters together with the views that view adapters expose. Before Init every
 * list is empty, so these calls find nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_1.Adapter.Watch;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;
using Microsoft.Practices.ObjectBuilder2;

namespace Honeycomb.Core {
  /// <summary>
  /// The loaded adapters, sorted by what they provide, and the security tokens of the logged in users.
  /// </summary>
  public class HoneycombContainer : IHoneycombContainer {
    #region Properties

    public IList<IAdapter> Adapters { get; private set; } = new List<IAdapter>();
    public IList<IAdapterService> Services { get; private set; } = new List<IAdapterService>();
    public IList<IAdapterApplication> Applications { get; private set; } = new List<IAdapterApplication>();
    public IList<IAdapterSecurity> Securities { get; private set; } = new List<IAdapterSecurity>();
    public IList<IAdapterNotification> NotificationServices { get; private set; } = new List<IAdapterNotification>();
    public IList<IAdapterView> Views { get; private set; } = new List<IAdapterView>();
    /// <summary>
    /// Has no setter and Init leaves it alone, so tokens added here outlive a later Init.
    /// </summary>
    public IList<ISecurityToken> SecurityTokens { get; } = new List<ISecurityToken>();

    #endregion

    #region Public

    /// <summary>
    /// Takes the built adapters.
    /// </summary>
    public void Init(List<IAdapter> i_Adapters) {
      Adapters = i_Adapters;
      // Each ToList is a copy filtered once: adapters added to the caller's list afterwards show
      // in Adapters but in none of these lists.
      Services = i_Adapters.OfType<IAdapterService>().ToList();
      Applications = i_Adapters.OfType<IAdapterApplication>().ToList();
      Securities = i_Adapters.OfType<IAdapterSecurity>().ToList();
      NotificationServices = i_Adapters.OfType<IAdapterNotification>().ToList();
      Views = i_Adapters.OfType<IAdapterView>().ToList();
    }

    public void ForEach<T>(Action<T> i_Action) {
      AdaptersAndViews<T>().ForEach(i_Action);
    }

    public Task ForEachAsync<T>(Func<T, Task> i_Action) {
      return AdaptersAndViews<T>().ForEachAsync(i_Action);
    }

    public IEnumerable<IEmbeddedContentView> GetEmbeddedContentViewsOfId(string i_EmbeddedContainerViewId) {
      return AdaptersAndViews<IEmbeddedContentView>().Where(i_X => i_X.EmbeddedContainerViewId == i_EmbeddedContainerViewId);
    }

    public void SendToReceiveWatchAdapters(EventArgsWatchBase i_EventArgs) {
      ForEach<IAdapterReceiveWatch>(i_X => i_X.ReceiveWatch(i_EventArgs));
    }

    #endregion

    #region Private

    private IEnumerable<T> AdaptersAndViews<T>() {
      // Casting to object lets adapters and views form one sequence before OfType picks the T
      // items. The query is lazy, so each call sees the lists as they stand then. An object that
      // is both an adapter and one of the views is visited twice.
      return Adapters.Cast<object>().Concat(Views.SelectMany(i_X => i_X.Views)).OfType<T>();
    }

    #endregion
  }
}
