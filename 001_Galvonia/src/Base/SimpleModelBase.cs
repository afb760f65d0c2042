using System;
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
        /// Sets the value of the property and, when it changed and <paramref name="i_raisePropertyChanged"/> is set, raises PropertyChanged.
        /// </summary>
        /// <returns>Whether the value changed</returns>
        protected bool Set<T>(T i_value, bool i_raisePropertyChanged = true, [CallerMemberName] string i_propertyName = null)
        {
            if (!Store(i_propertyName, i_value))
            {
                return false;
            }

            if (i_raisePropertyChanged)
            {
                RaisePropertyChanged(i_propertyName);
            }

            return true;
        }

        #endregion
    }
}
