using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Galvonia.Base;

namespace Beehive.Models
{
    /// <summary>
    /// Property values live in a dictionary keyed by name, created on first use.
    /// </summary>
    public class SuperSimpleModelBase : NotifyPropertyObject
    {
        private Dictionary<string, object> _container;

        private Dictionary<string, object> Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new Dictionary<string, object>();
                }

                return _container;
            }
        }

        /// <summary>
        /// <see cref="Get&lt;T&gt;(P:System.Linq.Expressions.Expression&lt;System.Func&lt;T&gt;&gt;"/>
        /// </summary>
        protected T Get<T>([CallerMemberName] string i_ParamName = null)
        {
            // An unset or null name returns default(T), for example 0 for int. A stored value of
            // another type makes the cast throw.
            if (i_ParamName != null && Container.ContainsKey(i_ParamName))
            {
                return (T)Container[i_ParamName];
            }

            return default(T);
        }

        /// <summary>
        /// Container for all of the methods that wrap getting and setting 'magic' values
        /// via an expression on a value rather than a string
        /// </summary>
        /// <param name="i_Expression">The value property</param>
        protected T Get<T>(Expression<Func<T>> i_Expression)
        {
            return Get<T>(PropertyName(i_Expression));
        }

        /// <summary>
        /// <see cref="Set&lt;T&gt;(System.Linq.Expressions.Expression&lt;System.Func&lt;T&gt;&gt;,T)"/>
        /// </summary>
        protected bool Set<T>(T i_Value, bool i_RaisePropChanged = true, [CallerMemberName] string i_PropName = null)
        {
            // Called from a property setter, the name defaults to that property's name.
            return Set<T>(i_PropName, i_Value, i_RaisePropChanged);
        }

        /// <summary>
        /// Container for all of the methods that wrap getting and setting 'magic' values
        /// via a string rather than via an expression
        ///
        /// </summary>
        /// <param name="i_ParamName">The magic value string</param>
        /// <param name="i_Value">The value to use when setting the magic value</param>
        protected virtual bool Set<T>(string i_ParamName, T i_Value, bool i_RaisePropertyChanged)
        {
            // An equal value (by Equals, or both null) stores nothing, raises nothing and returns
            // false. A first assignment always stores and raises, even for default(T).
            if (Container.ContainsKey(i_ParamName))
            {
                object currentValue = Container[i_ParamName];
                if ((currentValue == null && i_Value == null) ||
                    (currentValue != null && currentValue.Equals(i_Value)))
                {
                    return false;
                }

                Container[i_ParamName] = i_Value;
            }
            else
            {
                Container.Add(i_ParamName, i_Value);
            }

            // Raising can be suppressed while still storing. The return value reports only whether
            // the stored value changed.
            if (i_RaisePropertyChanged)
            {
                RaisePropertyChanged(i_ParamName);
            }

            return true;
        }

        /// <summary>
        /// <see cref="Set&lt;T&gt;(String,T)"/>
        /// </summary>
        protected bool Set<T>(Expression<Func<T>> i_Expression, T i_Value, bool i_RaisePropChanged = true)
        {
            return Set(PropertyName(i_Expression), i_Value, i_RaisePropChanged);
        }

        /// <summary>
        /// Returns a string that represents a property within a user defined element.
        /// e.g. if a method is called with Get( ()-> Property ) this method will 
        /// return a string "Property" which can be used to access a hashtable 
        /// within the element (See Set and Get functions).
        /// </summary>
        /// <param name="i_Expression">The expression through which the property name is derived from</param>
        /// <returns>The 'magic' string representation of the property name</returns>
        protected static string PropertyName<T>(Expression<Func<T>> i_Expression)
        {
            // A null name makes Get return default(T). Set throws ArgumentNullException from the
            // dictionary lookup.
            if (i_Expression == null)
            {
                return null;
            }

            // The body must be a member access: () => Name gives "Name". Only the last member
            // counts, so () => Owner.Name also gives "Name".
            MemberExpression memberExpression = i_Expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("expression must be a property expression");
            }

            return memberExpression.Member.Name;
        }
    }
}
