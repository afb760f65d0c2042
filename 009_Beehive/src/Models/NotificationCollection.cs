/*
 * Keeps a single process-wide observable list of notifications that the notification adapters in
 * the Honeycomb container feed. Load creates the list, subscribes to each adapter's add, update
 * and delete events, and then calls Refresh. UnLoad clears the list and removes those
 * subscriptions. Refresh fetches from every INotificationsGet adapter on a background task. Every
 * change to Items is queued on the Dispatcher, so the list only changes on that thread.
 * GetInstance is the only way to get an instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Views.BackstageViews.BackstageView.Models;
using Galvonia.Base;
using Galvonia.Events.Developer.Logging;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Microsoft.Practices.ObjectBuilder2;
using Notification = Beehive.Views.BackstageViews.BackstageView.Models.Notification;

namespace Beehive.Models
{
    public class NotificationCollection :DynamicViewModelBase
    {
        /// <summary>
        /// Guards creation of the single instance in GetInstance.
        /// </summary>
        private static readonly object SingtonInstanceLocker = new object();
        private static NotificationCollection _singtonInstance;

        protected IHoneycombContainer Container { get; private set; }
        public ObservableCollection<Notification> Items
        {
            get { return Get<ObservableCollection<Notification>>("Items"); }
            set { Set(value, "Items"); }
        }

        public bool IsBusy
        {
            get { return Get<bool>("IsBusy"); }
            set { Set(value, "IsBusy"); }
        }

        CancellationTokenSource _cancellationTokenSource;

        private NotificationCollection()
        {
            // Resolved once from the IoC container; all adapter lookups and security tokens come
            // from this object.
            Container = Galvonia.IoC.Current.Container.GetInstance<IHoneycombContainer>();
        }

        public async Task Load()
        {
            // Created before subscribing because the event handlers insert into Items.
            Items = new ObservableCollection<Notification>();

            // Each call adds one more subscription per adapter and UnLoad removes one, so Load and
            // UnLoad are called in pairs.
            Container.ForEach<INotificationsGet>(i_Adapter =>
            {
                i_Adapter.NotificationAdded += OnAdapterOnNotificationAdded;
            });
            Container.ForEach<INotificationsUpdate>(i_Adapter =>
            {
                i_Adapter.NotificationUpdated += OnAdapterOnNotificationUpdated;
            });
            Container.ForEach<INotificationsDelete>(i_Adapter =>
            {
                i_Adapter.NotificationDeleted += OnAdapterOnNotificationDeleted;
            });

            await Refresh();
        }

        public void UnLoad()
        {
            // Expects Load to have run first; before that Items is unset.
            Items.Clear();
            Container.ForEach<INotificationsGet>(i_Adapter =>
            {
                i_Adapter.NotificationAdded -= OnAdapterOnNotificationAdded;
            });
            Container.ForEach<INotificationsUpdate>(i_Adapter =>
            {
                i_Adapter.NotificationUpdated -= OnAdapterOnNotificationUpdated;
            });
            Container.ForEach<INotificationsDelete>(i_Adapter =>
            {
                i_Adapter.NotificationDeleted -= OnAdapterOnNotificationDeleted;
            });
        }

        public static NotificationCollection GetInstance()
        {
            // The outer check skips the lock once the instance exists. The inner check stops two
            // threads that both passed the outer check from each creating an instance.
            if (_singtonInstance == null)
            {
                lock (SingtonInstanceLocker)
                {
                    if (_singtonInstance == null)
                    {
                        _singtonInstance = new NotificationCollection();
                    }
                }
            }

            return _singtonInstance;
        }
        
        public async Task Refresh()
        {
            try
            {
                // With no security tokens nothing is fetched and Items keeps its current contents;
                // the finally still clears IsBusy.
                if (!Container.SecurityTokens.Any())
                {
                    return;
                }

                // True only when at least one notification service supports fetching.
                IsBusy = Container.NotificationServices.OfType<INotificationsGet>().Any();
                // Cleared on the calling thread before the fetch; fetched items arrive later
                // through the Dispatcher.
                Items.Clear();

                // Moves the adapter calls off the calling thread. Item1 of each Get result holds
                // that adapter's notifications.
                await Task.Run(async () =>
                {
                    await Container.ForEachAsync<INotificationsGet>(async i_Adapter =>
                    {
                        try
                        {
                            (await i_Adapter.Get(Container.SecurityTokens)).Item1
                          .OrderByDescending(i_X => i_X.DateTime).ForEach(i_Notification =>
                          {
                              // Each add is queued with BeginInvoke, so Items can still be filling
                              // after Refresh has returned and IsBusy is false. Within one adapter
                              // the notifications are added newest first by DateTime.
                              Dispatcher.BeginInvoke(new Action(() =>
                              {
                                  Items.Add(new Notification(i_Adapter, i_Notification));
                              }));
                          });
                        }
                        catch (Exception e)
                        {
                          // A failing adapter is logged, and the other adapters still deliver
                          // their notifications.
                          Logger.Error(e);
                        }
                    });
                });
            }
            finally
            {
                // Runs even when the fetch throws, so IsBusy never stays true.
                IsBusy = false;
            }
        }

        INotification OnAdapterOnNotificationAdded(INotification i_Notification)
        {
            // Inserted at index 0 to keep newest first. Unlike in Refresh, the wrapper is built
            // with a null adapter.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Items.Insert(0, new Notification(null, i_Notification));
            }));
            // Sends the new notification as a one-item list to mediator colleagues under the key
            // "OnNotificationAdded".
            Mediator.NotifyColleagues("OnNotificationAdded", new List<INotification> { i_Notification });
            return null;
        }

        INotification OnAdapterOnNotificationUpdated(INotification i_Notification)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Found by Id; when no item matches, the null-conditional call skips the update.
                Items.FirstOrDefault(i_X => i_X.Id.Equals(i_Notification.Id))?.Update(i_Notification);
            }));
            return null;
        }

        INotification OnAdapterOnNotificationDeleted(INotification i_Notification)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // When no Id matches, FirstOrDefault yields null and Remove finds nothing to
                // remove.
                Items.Remove(Items.FirstOrDefault(i_X => i_X.Id.Equals(i_Notification.Id)));
            }));
            return null;
        }
    }
}
