/*
 * Typed publish and subscribe channel in which event data travels as a Task, so handlers receive
 * the pending task and await it themselves. Subscribe registers, per event type and sender, a
 * factory that turns the data task into a handler task. Publish returns nothing to await, while
 * PublishAsync resolves to an array of tasks the caller can await.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Events
{
    using System;
    using System.Threading.Tasks;

    public interface IEventChannel
    {
        void Publish<TEvent>(object i_Sender, Task<TEvent> i_EventDataTask);
        Task <Task[]> PublishAsync<TEvent>(object i_Sender, Task<TEvent> i_EventDataTask);
        void Subscribe<TEvent>(object i_Sender, Func<Task<TEvent>, Task> i_EventHandlerTaskFactory);
        void Unsubscribe();
        /// <summary>
        /// This overload targets one event type and sender, while the parameterless overload above
        /// takes no filter.
        /// </summary>
        void Unsubscribe<TEvent>(object i_Sender);
        Type GetChannelType();
    }

    /// <summary>
    /// Gives a publisher read-only access to its ChannelProvider.
    /// </summary>
    public interface IEventChannelPublisher
    {
        ChannelProvider ChannelProvider { get; }
    }
}
