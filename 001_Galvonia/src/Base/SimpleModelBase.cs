using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Galvonia.Infrastructure.Logger;
using Galvonia.Threading.Dispatcher;

namespace Galvonia.Base
{
    /// <summary>
    /// A model whose properties keep their values in a property bag.
    /// </summary>
    public class SimpleModelBase : NotifyPropertyObject
    {
        #region Fields

        private static IDispatcherHelper _dispatcher;
        private readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

        #endregion

        #region Properties

        /// <summary>
        /// The dispatcher helper of the container, or one of the calling thread.
        /// </summary>
        protected static IDispatcherHelper Dispatcher
        {
            get
            {
                if (_dispatcher == null)
                {
                    try
                    {
                        _dispatcher = IoC.Current.Container.GetInstance<IDispatcherHelper>();
                    }
                    catch
                    {
                        _dispatcher = new DispatcherHelper(new DummyLogger());
                    }
                }

                return _dispatcher;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns the value of the property (the default of <typeparamref name="T"/> until it is set).
        /// </summary>
        protected T Get<T>([CallerMemberName] string i_propertyName = null)
        {
            return _values.TryGetValue(i_propertyName, out object value) ? (T)value : default(T);
        }

        /// <summary>
        /// Returns the value of the property that the expression names.
        /// </summary>
        protected T Get<T>(Expression<Func<T>> i_expression)
        {
            return Get<T>(((MemberExpression)i_expression.Body).Member.Name);
        }

        /// <summary>
        /// Sets the value of the property and, when it changed and <paramref name="i_raisePropertyChanged"/> is set, raises PropertyChanged.
        /// </summary>
        /// <returns>Whether the value changed</returns>
        protected bool Set<T>(T i_value, bool i_raisePropertyChanged = true, [CallerMemberName] string i_propertyName = null)
        {
            if (_values.TryGetValue(i_propertyName, out object current) && Equals(current, i_value))
            {
                return false;
            }

            _values[i_propertyName] = i_value;
            if (i_raisePropertyChanged)
            {
                RaisePropertyChanged(i_propertyName);
            }

            return true;
        }

        #endregion
    }
}
