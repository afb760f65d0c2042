using System;
using System.Threading;
using System.Windows.Threading;
using Galvonia.Infrastructure.Logger;

namespace Galvonia.Threading.Dispatcher
{
    /// <summary>
    /// Runs actions through the dispatcher of the thread that created it, when that thread runs a
    /// dispatcher (the user interface thread); elsewhere the actions run on the calling thread.
    /// Failures of the actions are logged.
    /// </summary>
    public class DispatcherHelper : IDispatcherHelper
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the helper for the dispatcher of the calling thread.
        /// </summary>
        /// <param name="i_logger">Where failures of the actions are logged</param>
        public DispatcherHelper(ILogger i_logger)
        {
            _logger = i_logger ?? new DummyLogger();
            if (SynchronizationContext.Current is DispatcherSynchronizationContext)
            {
                _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            }
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public bool CheckAccess()
        {
            return _dispatcher == null || _dispatcher.CheckAccess();
        }

        /// <inheritdoc />
        public void Invoke(Action i_action)
        {
            if (CheckAccess())
            {
                Run(i_action);
            }
            else
            {
                _dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => Run(i_action)));
            }
        }

        /// <inheritdoc />
        public void BeginInvoke(Action i_action)
        {
            if (_dispatcher == null)
            {
                Run(i_action);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => Run(i_action)));
            }
        }

        #endregion

        #region Non-public methods

        private void Run(Action i_action)
        {
            try
            {
                i_action();
            }
            catch (Exception e)
            {
                _logger.Error("Dispatched action failed", e);
            }
        }

        #endregion
    }
}
