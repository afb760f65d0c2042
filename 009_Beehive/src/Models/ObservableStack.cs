using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Beehive.Models
{
    /// <summary>
    /// Represents a variable size last-in-first-out (LIFO) ObservableCollection of instance objects.
    /// Based on .NET generic Stack class and modified to implement INotifyPropertyChanged and INotifyCollectionChanged
    /// </summary>
    /// <typeparam name="T">Specifies the type of elements in the stack</typeparam>
    public class ObservableStack<T> : Stack<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Constructor and Base Collection Class related overrides

        /// <summary>
        /// Creates an empty Stack.
        /// </summary>
        public ObservableStack() : base() { }

        /// <summary>
        /// Creates a Stack filled with the copy of the collection.  Items are pushed onto the stack in the order they are read.
        /// </summary>
        public ObservableStack(IEnumerable<T> collection) : base()
        {
            // Items are pushed in reading order, so the last one read ends on top: reading 1, 2, 3
            // makes Pop return 3 first. No events are raised here.
            foreach (T item in collection)
                base.Push(item);
        }

        /// <summary>
        /// Creates a Stack filled with the copy of the list.  Items are pushed onto the stack in the order they are read.
        /// </summary>
        public ObservableStack(List<T> list) : base()
        {
            foreach (T item in list)
                base.Push(item);
        }

        /// <summary>
        /// Removes all objects from the Stack.
        /// </summary>
        public virtual new void Clear()
        {
            // Clear, Pop and Push hide the Stack<T> members instead of overriding them. Calls made
            // through a Stack<T> reference change the stack without raising any event.
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Removes and returns the object at the top of the Stack.
        /// </summary>
        public virtual new T Pop()
        {
            T item = base.Pop();
            // Index 0 is used because enumerating a Stack<T> yields the top item first.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, 0));
            return item;
        }

        /// <summary>
        /// Inserts an object at the top of the Stack.
        /// </summary>
        public virtual new void Push(T item)
        {
            base.Push(item);
            // The Add event carries no index, although the item becomes the first one enumerated.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        #endregion

        //------------------------------------------------------
        //
        //  INotifyCollectionChanged Members
        //
        //------------------------------------------------------

        #region INotifyCollectionChanged Members

        /// <summary>
        /// CollectionChanged event (per INotifyCollectionChanged).
        /// </summary>
        public virtual event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        //------------------------------------------------------
        //
        //  Protected Methods
        //
        //------------------------------------------------------

        #region Protected Methods
        /// <summary>
        /// Called by Clear, Pop and Push after the stack has changed
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Single hook for subclasses. Listeners run synchronously on the thread that changed
            // the stack.
            RaiseCollectionChanged(e);
        }

        /// <summary>
        /// PropertyChanged event (per INotifyPropertyChanged).
        /// </summary>
        protected virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // PropertyChanged fires only when a subclass calls this method. Clear, Pop and Push
            // never do.
            RaisePropertyChanged(e);
        }
        #endregion

        //------------------------------------------------------
        //
        //  Private Methods
        //
        //------------------------------------------------------

        #region Private Methods

        /// <summary>
        /// Helper to raise a PropertyChanged event to any listeners
        /// </summary>
        private void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Helper to raise CollectionChanged event to any listeners
        /// </summary>
        private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The explicit implementation routes outside subscriptions made through
        /// INotifyPropertyChanged to the protected event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }

            remove
            {
                PropertyChanged -= value;
            }
        }
        #endregion
        #endregion

    }
}
