using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Honeycomb.Sdk.v1_0.Adapter.Events {
    public static class EventChannelExtensions {
        /// <summary>
        /// A task of the factory that has failed with the given exception.
        /// </summary>
        public static Task<T> FromException<T>(this TaskFactory i_Factory, Exception i_Exception) {
            return i_Factory.StartNew<T>(() => throw i_Exception);
        }

        /// <summary>
        /// The value as a completed task, the form in which event data is published.
        /// </summary>
        public static Task<T> AsTask<T>(this T i_Value) {
            return Task.FromResult(i_Value);
        }

        /// <summary>
        /// Registers the callback for channel creation with every adapter that publishes <typeparamref name="T"/>.
        /// </summary>
        public static void RegisterBeginBroadcast<T>(this IEnumerable<IAdapter> i_Adapters, Action<IEventObject, IEventChannel> i_Registration) where T : IEventChannelPublisher {
            foreach (var publisher in i_Adapters.OfType<T>()) {
                publisher.ChannelProvider.RegisterBeginBroadcast<T>(i_Registration);
            }
        }

        /// <summary>
        /// Registers the callback for channel disposal with every adapter that publishes <typeparamref name="T"/>.
        /// </summary>
        public static void RegisterEndBroadcast<T>(this IEnumerable<IAdapter> i_Adapters, Action<IEventObject, IEventChannel> i_Registration) where T : IEventChannelPublisher {
            foreach (var publisher in i_Adapters.OfType<T>()) {
                publisher.ChannelProvider.RegisterEndBroadcast<T>(i_Registration);
            }
        }
    }
}
