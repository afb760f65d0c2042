/*
 * Stores callbacks per message key and delivers a message's arguments to them. Register adds a
 * Colleague to the key's list under a lock, and the UnRegister methods remove them.
 * TriggerColleagues snapshots the list under that lock and calls each callback outside it, either
 * directly or through the dispatcher helper. NotifyColleagues does the same on a thread-pool task.
 * A colleague holds its callback either strongly or through a weak reference to the callback's
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Galvonia.Infrastructure.Logger;
using Galvonia.Threading.Dispatcher;

namespace Galvonia.Threading.Mediator
{
    /// <summary>
    /// Keeps the callbacks registered for each message and delivers messages to them,
    /// through the dispatcher of the user interface unless the sender says otherwise.
    /// </summary>
    public class Mediator : IMediator
    {
        #region Fields

        private readonly IDispatcherHelper _dispatcher;
        private readonly Dictionary<object, List<Colleague>> _colleagues = new Dictionary<object, List<Colleague>>();
        private readonly object _locker = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a mediator; without a dispatcher helper it uses one of the calling thread.
        /// </summary>
        public Mediator(IDispatcherHelper i_dispatcher, ILogger i_logger)
        {
            // A default DispatcherHelper captures a dispatcher only when this constructor runs on
            // a thread with a dispatcher context. Otherwise dispatched callbacks run on the
            // calling thread.
            _dispatcher = i_dispatcher ?? new DispatcherHelper(i_logger ?? new DummyLogger());
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public void Register<TMessage>(TMessage i_message, Action<object> i_callback, Options i_options = Options.StrongReference)
        {
            lock (_locker)
            {
                // Keys use the dictionary's default equality, so equal message values share one
                // list.
                if (!_colleagues.TryGetValue(i_message, out List<Colleague> list))
                {
                    _colleagues[i_message] = list = new List<Colleague>();
                }
                list.Add(new Colleague(i_callback, i_options));
            }
        }

        /// <inheritdoc />
        public Task NotifyColleagues<TMessage>(TMessage i_message, object i_args = null, bool i_useDispatcher = true)
        {
            // Returns at once; callbacks run on a pool thread, and with i_useDispatcher each one
            // is marshalled back to the dispatcher.
            return Task.Run(() => TriggerColleagues(i_message, i_args, i_useDispatcher));
        }

        /// <inheritdoc />
        public void TriggerColleagues<TMessage>(TMessage i_message, object i_args = null, bool i_useDispatcher = true)
        {
            List<Colleague> colleagues;
            lock (_locker)
            {
                if (!_colleagues.TryGetValue(i_message, out List<Colleague> list))
                {
                    // A message nobody registered for is ignored.
                    return;
                }
                // Collected weak colleagues are dropped here, so lists shrink only when their
                // message is triggered.
                list.RemoveAll(i_colleague => !i_colleague.IsAlive);
                // The copy lets callbacks register or unregister without deadlocking or changing
                // the list being iterated.
                colleagues = list.ToList();
            }

            foreach (Colleague colleague in colleagues)
            {
                if (i_useDispatcher)
                {
                    _dispatcher.Invoke(() => colleague.Invoke(i_args));
                }
                else
                {
                    // Here a thrown exception stops the remaining colleagues. The default
                    // DispatcherHelper instead logs it and continues.
                    colleague.Invoke(i_args);
                }
            }
        }

        /// <inheritdoc />
        public void UnRegister()
        {
            lock (_locker)
            {
                _colleagues.Clear();
            }
        }

        /// <inheritdoc />
        public void UnRegisterInstance(object i_instance)
        {
            lock (_locker)
            {
                foreach (List<Colleague> list in _colleagues.Values)
                {
                    // This compares references, and it leaves emptied lists in place.
                    list.RemoveAll(i_colleague => i_colleague.Target == i_instance);
                }
            }
        }

        #endregion

        #region Colleague

        /// <summary>
        /// A registered callback, holding its target strongly or weakly.
        /// </summary>
        private sealed class Colleague
        {
            private readonly Action<object> _callback;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public Colleague(Action<object> i_callback, Options i_options)
            {
                // A callback without a target, such as a static method, is always held strongly.
                if (i_options == Options.WeakReference && i_callback.Target != null)
                {
                    // Only the target and method are kept, so the registration does not keep the
                    // target alive.
                    _target = new WeakReference(i_callback.Target);
                    _method = i_callback.Method;
                }
                else
                {
                    _callback = i_callback;
                }
            }

            public object Target => _callback != null ? _callback.Target : _target.Target;

            public bool IsAlive => _callback != null || _target.IsAlive;

            public void Invoke(object i_args)
            {
                if (_callback != null)
                {
                    _callback(i_args);
                    return;
                }

                object target = _target.Target;
                if (target != null)
                {
                    // The target may be collected after IsAlive was checked; that case is skipped
                    // here. Reflection wraps a callback's exception in TargetInvocationException.
                    _method.Invoke(target, new[] { i_args });
                }
            }
        }

        #endregion
    }
}
