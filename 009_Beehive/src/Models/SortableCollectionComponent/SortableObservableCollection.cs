/*
 * ObservableCollection that keeps itself ordered by SortDescription. Each insert triggers
 * RefreshSort, which turns notifications off through ExecuteNotifyCollectionChanged, rebuilds the
 * list in sorted order and then raises a single Reset. AddRange adds its items silently, raises
 * one multi-item Add and then re-sorts. The class declares its own CollectionChanged event, which
 * OnCollectionChanged raises after calling the base method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Beehive.Models.SortableCollectionComponent
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection()
        {
            // Notifications start on; the flag is turned off only during bulk rebuilds and adds.
            ExecuteNotifyCollectionChanged = true;
        }

        public SortDescription SortDescription { get; set; }

        protected bool ExecuteNotifyCollectionChanged { get; set; }

        /// <summary>
        /// Overrides the base event with this class's own delegate, which both raising methods
        /// below invoke directly.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;
        
        protected virtual void OnCollectionChangedMultiItem(NotifyCollectionChangedEventArgs i_E)
        {
            NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
            if (eventHandler != null)
            {
                foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    // A WPF CollectionView does not accept multi-item change arguments, so such a
                    // listener is refreshed instead.
                    if (handler.Target is System.Windows.Data.CollectionView cView)
                    {
                        cView.Refresh();
                    }
                    else
                    {
                        handler(this, i_E);
                    }
                }
            }
        }

        public void RefreshSort()
        {
            IEnumerable<T> sorted = this.BuildSorts(SortDescription);

            if (sorted != null)
            {
                // Copied first because the sorted sequence is lazy over this collection, and Clear
                // would otherwise empty its source.
                List<T> items = sorted.ToList();

                ExecuteNotifyCollectionChanged = false;
                // With the flag off, Clear raises nothing, and base.Add reaches InsertItem, which
                // returns before RefreshSort, so the rebuild does not recurse.
                Clear();
                foreach (T item in items)
                {
                    base.Add(item);
                }

                ExecuteNotifyCollectionChanged = true;
                // A single Reset tells listeners to reread the whole list.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
        
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs i_E)
        {
            // Changes made while suppressed are dropped, not queued.
            if (!ExecuteNotifyCollectionChanged)
            { return; }

            base.OnCollectionChanged(i_E);

            // ReSharper disable once MergeConditionalExpression
            CollectionChanged?.Invoke(this, i_E);
        }

        protected override void InsertItem(int i_Index, T i_Item)
        {
            // The base raises an Add at the given index, and the re-sort then raises a Reset. For
            // example, adding 3 to ascending [1,5] gives [1,5,3], which is then rebuilt as
            // [1,3,5].
            base.InsertItem(i_Index, i_Item);

            if (!ExecuteNotifyCollectionChanged)
            { return; }

            RefreshSort();
        }

        public void AddRange(IEnumerable<T> i_List)
        {
            if (i_List == null)
            {
                // Rejects a null list before anything changes.
                throw new ArgumentNullException("i_List");
            }

            // Copied once so the input is enumerated only once and the same items go into the
            // event arguments.
            List<T> items = i_List.ToList();
            ExecuteNotifyCollectionChanged = false;
            foreach (T item in items)
            {
                base.Add(item);
            }

            ExecuteNotifyCollectionChanged = true;
            // Listeners first get the multi-item Add, then the Reset from RefreshSort.
            OnCollectionChangedMultiItem(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items));
            RefreshSort();
        }
    }
}
