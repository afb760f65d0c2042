using System;
using Galvonia.UnityBootstrap;

namespace Galvonia.Threading.Dispatcher
{
    /// <summary>
    /// Runs actions on the thread of the user interface.
    /// </summary>
    [UnityBootstrap.Unity(Type = UnityType.Interface)]
    public interface IDispatcherHelper
    {
        /// <summary>
        /// Runs the action on the user interface thread and waits for it.
        /// </summary>
        void Invoke(Action i_action);

        /// <summary>
        /// Queues the action on the user interface thread and returns at once.
        /// </summary>
        void BeginInvoke(Action i_action);

        /// <summary>
        /// Tells whether the calling thread is the user interface thread.
        /// </summary>
        bool CheckAccess();
    }
}
