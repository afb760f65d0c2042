using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using Galvonia.Infrastructure.Logger;
using Galvonia.Interfaces;
using Galvonia.Threading.Dispatcher;
using Galvonia.Threading.Mediator;

namespace Galvonia.Base
{
    /// <summary>
    /// A view model whose properties keep their values in a property bag; members marked
    /// <see cref="DependsUponAttribute"/> follow the properties they depend upon.
    /// </summary>
    public class DynamicViewModelBase : NotifyPropertyObject, ISupportDependsUpon
    {
        #region Fields

        private static IMediator _mediator;
        private static IDispatcherHelper _dispatcher;
        private static ILogger _logger;

        /// <summary>
        /// Holds the bindings that follow the complex [DependsUpon] paths.
        /// </summary>
        private readonly DependencyObject _dependsUponNotifier;

        #endregion

        #region Constructors

        public DynamicViewModelBase()
        {
            _dependsUponNotifier = DependsUponAttribute.MapDependencies(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The mediator of the container, or one of the framework's own.
        /// </summary>
        public static IMediator Mediator
        {
            get { return _mediator ?? (_mediator = GetInstance<IMediator>(() => new Threading.Mediator.Mediator(Dispatcher, Logger))); }
        }

        /// <summary>
        /// The dispatcher helper of the container, or one of the calling thread.
        /// </summary>
        protected static IDispatcherHelper Dispatcher
        {
            get { return _dispatcher ?? (_dispatcher = GetInstance<IDispatcherHelper>(() => new DispatcherHelper(Logger))); }
        }

        /// <summary>
        /// The logger of the container, or one that logs nothing.
        /// </summary>
        protected static ILogger Logger
        {
            get { return _logger ?? (_logger = GetInstance<ILogger>(() => new DummyLogger())); }
        }

        /// <summary>
        /// Whether the view model runs in a designer.
        /// </summary>
        public bool IsInDesignMode
        {
            get { return IsInDesignModeStatic; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises PropertyChanged for the property, then for what depends upon it.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName] string i_propertyName = null)
        {
            base.RaisePropertyChanged(i_propertyName);
            DependsUponAttribute.RaiseDependencies(this, i_propertyName);
        }

        /// <summary>
        /// Tells the command held by the property <paramref name="i_canExecuteName"/> (the name of a
        /// "CanExecute_" method without the prefix) to ask its can-execute again.
        /// </summary>
        public void RaiseCanExecuteChangedEvent(string i_canExecuteName)
        {
            object command = GetType().GetProperty(i_canExecuteName)?.GetValue(this);
            command?.GetType().GetMethod(nameof(Commands.RelayCommand.RaiseCanExecuteChanged))?.Invoke(command, null);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Sets the value of the property and, when it changed, raises PropertyChanged for it and what depends upon it.
        /// </summary>
        /// <param name="i_value">The new value</param>
        /// <param name="i_propertyName">The property</param>
        /// <param name="persistChange">False for transient view state (busy flags, messages); the value is kept either way</param>
        /// <param name="sendChange">Raise PropertyChanged even when the value is the same</param>
        /// <returns>Whether the value changed</returns>
        protected bool Set<T>(T i_value, [CallerMemberName] string i_propertyName = null, bool persistChange = true, bool sendChange = false)
        {
            bool changed = Store(i_propertyName, i_value);
            if (changed || sendChange)
            {
                RaisePropertyChanged(i_propertyName);
            }

            return changed;
        }

        /// <summary>
        /// Sets the value of the property that the expression names.
        /// </summary>
        protected bool Set<T>(Expression<Func<T>> i_expression, T i_value)
        {
            return Set(i_value, ((MemberExpression)i_expression.Body).Member.Name);
        }

        /// <summary>
        /// Releases what the view model holds; derived view models add their own clean-up.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
        }

        #endregion

        #region Non-public methods

        private static T GetInstance<T>(Func<T> i_fallback)
        {
            try
            {
                return IoC.Current.Container.GetInstance<T>();
            }
            catch
            {
                return i_fallback();
            }
        }

        #endregion
    }
}
