/*
 * Implements a typed publish/subscribe hub where subscriber objects register handler factories per
 * event type, kept in _hub as event type, then subscriber, then a bag of factories. Creating a
 * channel fires the owning publisher's ChannelProvider start callbacks for T. Dispose waits for
 * queued publishes, fires the end callbacks and then clears every subscription. PublishAsync hands
 * the handler tasks back once all have finished, while Publish queues a blocking dispatch in
 * _backgroundTasks. Every dispatch skips the sender, so an object never receives events it
 * publishes itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Honeycomb.Sdk.v1_0.Adapter.Events {
    /// <summary>
    /// T only keys the ChannelProvider callbacks through GetChannelType; the event types passed to
    /// Subscribe and Publish are independent of it and are chosen per call.
    /// </summary>
    public class EventChannel<T> : IDisposable, IEventChannel where T : IEventChannelPublisher {
        /// <summary>
        /// Besides supplying ChannelProvider, the publisher must also implement IEventObject,
        /// because the constructor and Dispose cast it to that interface and the cast throws
        /// InvalidCastException otherwise.
        /// </summary>
        private readonly IEventChannelPublisher _adapter;

        /// <summary>
        /// These texts become the message of plain Exceptions thrown by Subscribe and Unsubscribe,
        /// or of faulted tasks produced during dispatch.
        /// </summary>
        const String FailedToAddSubscribersExceptionMessage = "EventChannel: Failed to add subscribers!";
        const String FailedToGetSubscribersExceptionMessage = "EventChannel: Failed to get subscribers!";
        const String FailedToRemoveEventHandlerTaskFactories = "EventChannel: Failed to remove event handler task factories!";
        const String FailedToAddEventHandlerTaskFactoriesExceptionMessage = "EventChannel: Failed to add event handler task factories!";
        const String FailedToGetEventHandlerTaskFactoriesExceptionMessage = "EventChannel: Failed to get event handler task factories!";

        /// <summary>
        /// i_PreAction runs before the start callbacks, so any setup it does is already visible to
        /// them; passing null skips it.
        /// </summary>
        public EventChannel(IEventChannelPublisher i_Adapter, Action i_PreAction = null) {
            _adapter = i_Adapter;
            i_PreAction?.Invoke();

            // Field initializers have already created _hub and _factory, so start callbacks, which
            // run synchronously here and receive this channel, may subscribe straight away.
            _adapter.ChannelProvider.StartChannelBroadcast(GetChannelType(), (IEventObject)_adapter, this);
        }

        public System.Type GetChannelType() {
            return typeof(T);
        }


        /// <summary>
        /// Publishes the event to all subscribers except the sender; the returned task yields the handler tasks.
        /// </summary>
        public Task<Task[]> PublishAsync<TEvent>(object i_Sender, Task<TEvent> i_EventDataTask)
        {
            // Completes with the array of handler tasks, or with null when no handler other than
            // the sender's was found.
            var tsc = new TaskCompletionSource<Task[]>();

            // StartNew returns at once; the caller only gets tsc.Task, which completes later from
            // inside this work item.
            _factory.StartNew(() =>
            {
                var eventType = typeof(TEvent);

                // The entry for the event type can disappear between ContainsKey and TryGetValue
                // if Unsubscribe clears the hub meanwhile; each miss leads to a null result.
                if (_hub.ContainsKey(eventType))
                {
                    ConcurrentDictionary<object, ConcurrentBag<object>> subscribers;

                    if (_hub.TryGetValue(eventType, out subscribers))
                    {
                        if (subscribers.Count > 0)
                        {
                            // Takes a snapshot of the subscriber keys, drops the sender by
                            // reference, then calls every factory of each remaining subscriber
                            // immediately with the event data task. Example: subscriber A holds
                            // two factories and B holds one; if A publishes, one task results, and
                            // if an unrelated object publishes, three tasks result.
                            var tasks =
                                new ConcurrentBag<Task>(
                                    new ConcurrentBag<object>(subscribers.Keys)
                                        .Where(p => p != i_Sender && subscribers.ContainsKey(p))
                                        .Select(p =>
                                        {
                                            // The subscriber can still be removed between the
                                            // ContainsKey filter and this lookup; that case turns
                                            // into a faulted task instead of breaking the
                                            // dispatch.
                                            var failed = !subscribers.TryGetValue(p, out var eventHandlerTaskFactories);
                                            return new { IsFailed = failed, EventHandlerTaskFactories = eventHandlerTaskFactories };
                                        })
                                        .SelectMany(p =>
                                        {
                                            if (p.IsFailed)
                                            {
                                                var failedSource = new TaskCompletionSource<Task>();
                                                failedSource.SetException(new Exception(FailedToGetEventHandlerTaskFactoriesExceptionMessage));
                                                return new ConcurrentBag<Task>(new[] { failedSource.Task });
                                            }
                                            return new ConcurrentBag<Task>(
                                                p.EventHandlerTaskFactories.Select(q =>
                                                {
                                                    try
                                                    {
                                                        // Factories are stored as object, but
                                                        // Subscribe<TEvent> only files Func<Task<TEvent>,
                                                        // Task> under typeof(TEvent), so this cast matches;
                                                        // any exception the factory throws synchronously is
                                                        // caught below.
                                                        return ((Func<Task<TEvent>, Task>)q)(i_EventDataTask);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // The exception goes to
                                                        // EventChannelExtensions.FromException, so one
                                                        // failing handler still yields a task and the other
                                                        // handlers keep running.
                                                        return EventChannelExtensions.FromException<object>(_factory, e);
                                                    }
                                                }));
                                        })
                                    ).ToArray();

                            if (tasks.Length > 0)
                            {
                                // ContinueWhenAll passes the finished task array to SetResult, so
                                // faulted handlers appear inside the array instead of faulting the
                                // returned task; callers must inspect each task themselves.
                                _factory.ContinueWhenAll(tasks, tsc.SetResult);
                            }
                            else
                            {
                                // Reached when the sender was the only subscriber or no factories
                                // remained after filtering.
                                Log(i_Sender, "No known subscribers", eventType);
                                tsc.SetResult(null);
                            }
                        }
                        else
                        {
                            Log(i_Sender, "No known subscribers", eventType);
                            tsc.SetResult(null);
                        }
                    }
                    else
                    {
                        Log(i_Sender, "No known subscribers", eventType);
                        tsc.SetResult(null);
                    }
                }
                else
                {
                    Log(i_Sender, "No known subscribers", eventType);
                    tsc.SetResult(null);
                }
            }
            );

            return tsc.Task;
        }

        /// <summary>
        /// Fire-and-forget dispatch: the lock is needed because Dispose snapshots the same list.
        /// Pruning completed tasks keeps the list small; with three entries of which two are done,
        /// two remain after the new task is added.
        /// </summary>
        public void Publish<TEvent>
            (object i_Sender, Task<TEvent> i_EventDataTask)
        {
            lock (_backgroundTasks)
            {
                _backgroundTasks.RemoveAll(i_X => i_X.IsCompleted);
                _backgroundTasks.Add(Task.Run(() => ProcessSynchronous(i_Sender, i_EventDataTask)));
            }
        }

        /// <summary>
        /// Uses the same selection as PublishAsync but blocks its background worker until every
        /// handler finishes.
        /// </summary>
        private void ProcessSynchronous<TEvent>(object i_Sender, Task<TEvent> i_EventDataTask)
        {
            var eventType = typeof(TEvent);

            if (_hub.ContainsKey(eventType))
            {
                if (_hub.TryGetValue(eventType, out var subscribers))
                {
                    if (subscribers.Count > 0)
                    {
                        var tasks =
                            new ConcurrentBag<Task>(
                                new ConcurrentBag<object>(subscribers.Keys)
                                    .Where(p => p != i_Sender && subscribers.ContainsKey(p))
                                    .Select(p =>
                                    {
                                        var failed = !subscribers.TryGetValue(p, out var eventHandlerTaskFactories);
                                        return new { IsFailed = failed, EventHandlerTaskFactories = eventHandlerTaskFactories };
                                    })
                                    .SelectMany(p =>
                                    {
                                        if (p.IsFailed)
                                        {
                                            var failedSource = new TaskCompletionSource<Task>();
                                            failedSource.SetException(new Exception(FailedToGetEventHandlerTaskFactoriesExceptionMessage));
                                            return new ConcurrentBag<Task>(new[] { failedSource.Task });
                                        }
                                        return new ConcurrentBag<Task>(
                                            p.EventHandlerTaskFactories.Select(q =>
                                            {
                                                try
                                                {
                                                    return ((Func<Task<TEvent>, Task>)q)(i_EventDataTask);
                                                }
                                                catch (Exception e)
                                                {
                                                    return EventChannelExtensions.FromException<object>(_factory, e);
                                                }
                                            }));
                                    })
                                ).ToArray();


                        if (!tasks.Any())
                        {
                            Log(i_Sender, "No known subscribers", eventType);
                        }

                        // A faulted handler makes WaitAll throw an AggregateException, which
                        // faults the background task; Dispose catches and logs that. An empty
                        // array returns at once.
                        Task.WaitAll(tasks);
                    }
                    else
                    {
                        Log(i_Sender, "No known subscribers", eventType);
                    }
                }
                else
                {
                    Log(i_Sender, "No known subscribers", eventType);
                }
            }
            else
            {
                // This message differs from the others, so a missing event type can be told apart
                // from an empty subscriber set.
                Log(i_Sender, "Subscribers not found", eventType);
            }
        }

        private Action Process<TEvent>
            (object i_Sender, TaskCompletionSource<Task[]> i_TaskCompletionSource, Task<TEvent> i_EventDataTask)
        {
            var eventType = typeof(TEvent);

            if (_hub.ContainsKey(eventType))
            {
                if (_hub.TryGetValue(eventType, out var subscribers))
                {
                    if (subscribers.Count > 0)
                    {
                        var tasks =
                            new ConcurrentBag<Task>(
                                new ConcurrentBag<object>(subscribers.Keys)
                                    .Where(p => p != i_Sender && subscribers.ContainsKey(p))
                                    .Select(p =>
                                    {
                                        var failed = !subscribers.TryGetValue(p, out var eventHandlerTaskFactories);
                                        return new { IsFailed = failed, EventHandlerTaskFactories = eventHandlerTaskFactories };
                                    })
                                    .SelectMany(p =>
                                    {
                                        if (p.IsFailed)
                                        {
                                            var failedSource = new TaskCompletionSource<Task>();
                                            failedSource.SetException(new Exception(FailedToGetEventHandlerTaskFactoriesExceptionMessage));
                                            return new ConcurrentBag<Task>(new[] { failedSource.Task });
                                        }
                                        return new ConcurrentBag<Task>(
                                            p.EventHandlerTaskFactories.Select(q =>
                                            {
                                                try
                                                {
                                                    return ((Func<Task<TEvent>, Task>)q)(i_EventDataTask);
                                                }
                                                catch (Exception e)
                                                {
                                                    return EventChannelExtensions.FromException<object>(_factory, e);
                                                }
                                            }));
                                    })
                                ).ToArray();


                        if (!tasks.Any())
                        {
                            Log(i_Sender, "No known subscribers", eventType);
                        }
                        _factory.ContinueWhenAll(tasks, i_TaskCompletionSource.SetResult);
                    }
                    else
                    {
                        Log(i_Sender, "No known subscribers", eventType);
                    }
                }
                else
                {
                    Log(i_Sender, "No known subscribers", eventType);
                }
            }
            else
            {
                Log(i_Sender, "Subscribers not found", eventType);
            }
            i_TaskCompletionSource.SetResult(null);
            return default(Action);
        }


        /// <summary>
        /// i_Sender is the identity key used both to skip self-delivery and to unsubscribe.
        /// Repeated calls add more factories, and the bag keeps duplicates, so the same delegate
        /// registered twice runs twice per publish.
        /// </summary>
        public void Subscribe<TEvent>(object i_Sender, Func<Task<TEvent>, Task> i_EventHandlerTaskFactory)
        {
            var eventType = typeof(TEvent);
            if (_hub.ContainsKey(eventType))
            {
                if (_hub.TryGetValue(eventType, out var subscribers))
                {
                    if (subscribers.ContainsKey(i_Sender))
                    {
                        if (subscribers.TryGetValue(i_Sender, out var eventHandlerTaskFactories))
                        {
                            eventHandlerTaskFactories.Add(i_EventHandlerTaskFactory);
                        }
                        else
                        {
                            throw new Exception(FailedToGetEventHandlerTaskFactoriesExceptionMessage);
                        }
                    }
                    else
                    {
                        // TryAdd fails only if another thread added the same sender for this event
                        // type in the meantime, which is reported as an exception rather than
                        // retried.
                        var eventHandlerTaskFactories = new ConcurrentBag<object>();

                        if (subscribers.TryAdd(i_Sender, eventHandlerTaskFactories))
                        {
                            eventHandlerTaskFactories.Add(i_EventHandlerTaskFactory);
                        }
                        else
                        {
                            throw new Exception(FailedToAddEventHandlerTaskFactoriesExceptionMessage);
                        }
                    }
                }
                else
                {
                    throw new Exception(FailedToGetSubscribersExceptionMessage);
                }
            }
            else
            {
                var subscribers = new ConcurrentDictionary<object, ConcurrentBag<object>>();

                // If another thread wins the race to add this event type, the recursive call below
                // takes the existing-type branch and joins that thread's dictionary.
                if (_hub.TryAdd(eventType, subscribers))
                {
                    var eventHandlerTaskFactories = new ConcurrentBag<object>();

                    // The dictionary was just created and not yet shared, so this add is expected
                    // to succeed.
                    if (subscribers.TryAdd(i_Sender, eventHandlerTaskFactories))
                    {
                        eventHandlerTaskFactories.Add(i_EventHandlerTaskFactory);
                    }
                    else
                    {
                        throw new Exception(FailedToAddEventHandlerTaskFactoriesExceptionMessage);
                    }
                }
                else
                {
                    // Another thread has just added the event type: subscribe to it as it is now.
                    Subscribe(i_Sender, i_EventHandlerTaskFactory);
                }
            }
        }

        /// <summary>
        /// Unsubscribe all.
        /// </summary>
        public void Unsubscribe()
        {
            // The count is the number of event types cleared, not the number of subscriber
            // objects.
            var count = _hub.Count;
            _hub.Clear();
            Log(_adapter, $"Unsubscribed ({count}) subscribers", GetChannelType());
        }

        /// <summary>
        /// A default TaskFactory, used to start PublishAsync dispatches and to join handler tasks.
        /// </summary>
        private readonly TaskFactory _factory = new TaskFactory();

        /// <summary>
        /// Event type, then subscriber object, then that subscriber's handler factories stored as
        /// object.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ConcurrentDictionary<object, ConcurrentBag<object>>>
             _hub = new ConcurrentDictionary<Type, ConcurrentDictionary<object, ConcurrentBag<object>>>();

        /// <summary>
        /// Holds the tasks started by Publish so that Dispose can wait for them; it is always
        /// accessed under a lock on itself.
        /// </summary>
        private readonly List<Task> _backgroundTasks = new List<Task>();

        /// <summary>
        /// Pending publishes are waited for first, so queued dispatches still find their
        /// subscriptions; subscriptions are cleared only after the end callbacks have run.
        /// </summary>
        public void Dispose()
        {
            Log(_adapter, "Disposing", GetChannelType());
            Task[] backgroundTasks;
            // The snapshot is taken under the lock and the wait happens outside it, so Publish
            // calls made during the wait do not block but are not waited for either.
            lock (_backgroundTasks) backgroundTasks = _backgroundTasks.ToArray();
            var activeTasks = backgroundTasks.Count(i_X => !i_X.IsCompleted);
            if (activeTasks != 0)
            {
                Log(_adapter, $"Waiting for {activeTasks} episodes to complete", GetChannelType());
                try
                {
                    // Waits for every snapshotted task, including ones that are already done; the
                    // AggregateException from failed handlers is caught so disposal continues.
                    Task.WaitAll(backgroundTasks);
                }
                catch (AggregateException e)
                {
                    Log(_adapter, e.Message, GetChannelType());
                }
                Log(_adapter, "Episodes are complete", GetChannelType());
            }

            // StopChannelBroadcast runs the end callbacks in parallel and waits for all of them,
            // while this channel's subscriptions are still in place.
            _adapter.ChannelProvider.StopChannelBroadcast(GetChannelType(), (IEventObject)_adapter, this);
            Unsubscribe();
        }

        /// <summary>
        /// Removes all factories the sender registered for TEvent at once. An unknown sender
        /// throws, whereas an unknown event type is only logged; the event type entry stays, even
        /// when it becomes empty.
        /// </summary>
        public void Unsubscribe<TEvent>(object i_Sender)
        {
            var eventType = typeof(TEvent);
            if (_hub.ContainsKey(eventType))
            {
                if (_hub.TryGetValue(eventType, out var recipients))
                {
                    if (recipients == null)
                    {
                        throw new Exception(FailedToGetSubscribersExceptionMessage);
                    }

                    if (recipients.ContainsKey(i_Sender))
                    {
                        // TryRemove can fail if another thread removed the same sender after the
                        // ContainsKey check.
                        if (!recipients.TryRemove(i_Sender, out var eventHandlerTaskFactories))
                        {
                            throw new Exception(FailedToRemoveEventHandlerTaskFactories);
                        }
                    }
                    else
                    {
                        throw new Exception(FailedToGetEventHandlerTaskFactoriesExceptionMessage);
                    }
                }
                else
                {
                    throw new Exception(FailedToGetSubscribersExceptionMessage);
                }
            }
            else
            {
                Log(i_Sender, "UnSubscribers not found", eventType);
            }
        }

        private void Log(object i_Sender, string i_Message, Type i_EventType) {
        }
    }
}
