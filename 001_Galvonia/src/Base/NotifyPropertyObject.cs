using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Galvonia.Base
{
    /// <summary>
    /// An object that tells bindings when its properties change.
    /// </summary>
    public class NotifyPropertyObject : INotifyPropertyChanged
    {
        #region Fields

        private static bool? _isInDesignMode;
        private readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Whether the code runs in a designer.
        /// </summary>
        public static bool IsInDesignModeStatic
        {
            get
            {
                if (!_isInDesignMode.HasValue)
                {
                    try
                    {
                        _isInDesignMode = IsDesignerRunning();
                    }
                    catch (Exception)
                    {
                        // No designer runs where PresentationFramework cannot load.
                        _isInDesignMode = false;
                    }
                }

                return _isInDesignMode.Value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property.
        /// </summary>
        public virtual void RaisePropertyChanged([CallerMemberName] string i_propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(i_propertyName));
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property that the expression names.
        /// </summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> i_expression)
        {
            RaisePropertyChanged(((MemberExpression)i_expression.Body).Member.Name);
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
        /// Keeps the value of the property in the property bag.
        /// </summary>
        /// <returns>Whether it differs from the value kept before</returns>
        protected bool Store(string i_propertyName, object i_value)
        {
            bool changed = !(_values.TryGetValue(i_propertyName, out object current) && Equals(current, i_value));
            _values[i_propertyName] = i_value;
            return changed;
        }

        #endregion

        #region Non-public methods

        private static bool IsDesignerRunning()
        {
            return (bool)DependencyPropertyDescriptor
                .FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement))
                .Metadata.DefaultValue;
        }

        #endregion
    }
}
