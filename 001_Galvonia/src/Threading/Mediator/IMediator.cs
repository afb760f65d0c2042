using System;
using System.Threading.Tasks;
using Galvonia.UnityBootstrap;

namespace Galvonia.Threading.Mediator
{
    /// <summary>
    /// Passes messages between colleagues that do not know each other.
    /// </summary>
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IMediator
    {
        /// <summary>
        /// Registers a callback for a message.
        /// </summary>
        void Register<TMessage>(TMessage i_message, Action<object> i_callback, Options i_options = Options.StrongReference);

        /// <summary>
        /// Delivers the message to its colleagues in the background.
        /// </summary>
        Task NotifyColleagues<TMessage>(TMessage i_message, object i_args = null, bool i_useDispatcher = true);

        /// <summary>
        /// Delivers the message to its colleagues before it returns.
        /// </summary>
        void TriggerColleagues<TMessage>(TMessage i_message, object i_args = null, bool i_useDispatcher = true);

        /// <summary>
        /// Removes every registration.
        /// </summary>
        void UnRegister();

        /// <summary>
        /// Removes the registrations whose callbacks belong to the instance.
        /// </summary>
        void UnRegisterInstance(object i_instance);
    }
}
