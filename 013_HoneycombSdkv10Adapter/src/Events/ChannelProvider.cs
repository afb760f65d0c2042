using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Honeycomb.Sdk.v1_0.Adapter.Events {
    /// <summary>
    /// Keeps, per publisher type, the callbacks run when an event channel of that type is created
    /// and those run when it is disposed. Start and end callbacks live in separate maps.
    /// </summary>
    public class ChannelProvider : IDisposable {
        private readonly Dictionary<Type, List<Action<IEventObject, IEventChannel>>> _startEventChannels = new Dictionary<Type, List<Action<IEventObject, IEventChannel>>>();
        private readonly Dictionary<Type, List<Action<IEventObject, IEventChannel>>>_endEventChannels = new Dictionary<Type, List<Action<IEventObject, IEventChannel>>>();

        /// <summary>
        /// Registration of callback starting a chat in this service.
        /// </summary>
        /// <param name="i_Registration"></param>
        public void RegisterBeginBroadcast<T>(Action<IEventObject, IEventChannel> i_Registration) where T : IEventChannelPublisher {
            RegisterBeginBroadcast(typeof(T), i_Registration);

        }

        /// <summary>
        /// Register a callback for channel creation.
        /// </summary>
        /// <param name="i_Type"></param>
        /// <param name="i_Registration"></param>
        public void RegisterBeginBroadcast(Type i_Type, Action<IEventObject, IEventChannel> i_Registration) {
            // Registering the same type again appends to its list, so a delegate added twice is
            // called twice.
            if (_startEventChannels.ContainsKey(i_Type)) {
                var callbacks = _startEventChannels[i_Type];
                callbacks.Add(i_Registration);
            } else {
                _startEventChannels.Add(i_Type, new List<Action<IEventObject, IEventChannel>> { i_Registration });
            }
        }

        /// <summary>
        /// Registration of callback for ending chats in this service., i.e. when the new event channel disposes.
        /// </summary>
        /// <param name="i_Registration"></param>
        public void RegisterEndBroadcast<T>(Action<IEventObject, IEventChannel> i_Registration) where T : IEventChannelPublisher {
            RegisterEndBroadcast(typeof(T), i_Registration);
        }

        /// <summary>
        /// Register a callback for channel disposal.
        /// </summary>
        /// <param name="i_Type"></param>
        /// <param name="i_Registration"></param>
        public void RegisterEndBroadcast(Type i_Type, Action<IEventObject, IEventChannel> i_Registration) {
            if (_endEventChannels.ContainsKey(i_Type)) {
                var callbacks = _endEventChannels[i_Type];
                callbacks.Add(i_Registration);
            } else {
                _endEventChannels.Add(i_Type, new List<Action<IEventObject, IEventChannel>> { i_Registration });
            }
        }

        /// <summary>
        /// UnRegistration of callback starting a chat in this service.
        /// </summary>
        public void UnRegisterBeginBroadcast<T>() where T : IEventChannelPublisher {
            // Drops every start callback for T, not a single one. Nothing happens if T was never
            // registered.
            if (_startEventChannels.ContainsKey(typeof(T))) {
                _startEventChannels.Remove(typeof(T));
            }

        }

        /// <summary>
        /// UnRegistration of callback for ending chats in this service.
        /// </summary>
        public void UnRegisterEndBroadacast<T>() where T : IEventChannelPublisher {
            if (_endEventChannels.ContainsKey(typeof(T))) {
                _endEventChannels.Remove(typeof(T));
            }
        }

        internal void StartChannelBroadcast(Type i_Type, IEventObject i_Adapter, IEventChannel i_EventChannel) {
            if (_startEventChannels.ContainsKey(i_Type)) {
                var callbacks = _startEventChannels[i_Type];
                // Start callbacks run one after another on the calling thread, in registration
                // order. If one throws, the rest are skipped and the exception leaves the
                // EventChannel constructor.
                foreach (var chanNotify in callbacks) {
                    chanNotify(i_Adapter, i_EventChannel);
                }
            }
        }

        internal void StopChannelBroadcast(Type i_Type, IEventObject i_Adapter, IEventChannel i_EventChannel) {
            if (_endEventChannels.ContainsKey(i_Type)) {
                var callbacks = _endEventChannels[i_Type];
                // End callbacks all run at once on the thread pool, and this call blocks until
                // every one has finished. If any fail, one AggregateException is thrown after all
                // are done.
                Task.WaitAll(callbacks.Select(i_Channel => Task.Run(() => i_Channel(i_Adapter, i_EventChannel))).ToArray());
            }
        }

        /// <summary>
        /// Only clears registrations. No channel is told, and later broadcasts find nothing to run.
        /// </summary>
        public void Dispose() {
            _startEventChannels.Clear();
            _endEventChannels.Clear();
        }
    }
}
