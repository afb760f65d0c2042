/*
 * A list box that picks its items source from two bound collections and tracks the data item under
 * the mouse. Each container it creates gets a reference back to this control and calls
 * FireOnMouseOverEvent when its hover state changes. The control's own handler then copies the
 * hovered container's DataContext into MouseOverItem for binding.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Beehive.Views.BackstageViews.BrowserView.Controls
{
    public class TileViewControl: ListBox, ITileViewControlEvents
    {
        public static readonly DependencyProperty SortedItemsSourceProperty = DependencyProperty.Register(nameof(SortedItemsSource), typeof(IEnumerable), typeof(TileViewControl), new UIPropertyMetadata(UpdateItemsSource));
        public IEnumerable SortedItemsSource
        {
            get { return (IEnumerable)GetValue(SortedItemsSourceProperty); }
            set { SetValue(SortedItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty UnsortedItemsSourceProperty = DependencyProperty.Register(nameof(UnsortedItemsSource), typeof(IEnumerable), typeof(TileViewControl), new UIPropertyMetadata(UpdateItemsSource));
        public IEnumerable UnsortedItemsSource
        {
            get { return (IEnumerable)GetValue(UnsortedItemsSourceProperty); }
            set { SetValue(UnsortedItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty UseSortedSourceProperty = DependencyProperty.Register(nameof(UseSortedSource),typeof(bool), typeof(TileViewControl), new UIPropertyMetadata(UpdateItemsSource));
        public bool UseSortedSource
        {
            get { return (bool)GetValue(UseSortedSourceProperty); }
            set { SetValue(UseSortedSourceProperty, value); }
        }

        /// <summary>
        /// This is the shared change callback of all three properties, so any change re-evaluates
        /// the choice. ItemsSource becomes the sorted source when UseSortedSource is true and the
        /// unsorted source otherwise, which is the default because the flag starts false.
        /// </summary>
        private static void UpdateItemsSource(DependencyObject i_D, DependencyPropertyChangedEventArgs i_E)
        {
            if (i_D is TileViewControl tcv)
            {
                tcv.ItemsSource = tcv.UseSortedSource ? tcv.SortedItemsSource : tcv.UnsortedItemsSource;
            }
            
        }

        public TileViewControl()
        {
            OnMouseOverEvent += TileViewControl_OnMouseOverEvent;
        }

        /// <summary>
        /// A null container, sent when the pointer leaves an item, clears MouseOverItem.
        /// </summary>
        private void TileViewControl_OnMouseOverEvent(object i_Sender, TileViewItemControl i_E)
        {
            MouseOverItem = i_E?.DataContext;
        }

        public event MouseOverEvent OnMouseOverEvent;

        public void FireOnMouseOverEvent(TileViewItemControl i_TviItemControl)
        {
            OnMouseOverEvent?.Invoke(this, i_TviItemControl);
        }

        public static readonly DependencyProperty MouseOverItemProperty = DependencyProperty.Register("MouseOverItem", typeof(object), typeof(TileViewControl), new PropertyMetadata(default(object)));
        public object MouseOverItem
        {
            get { return GetValue(MouseOverItemProperty); }
            set { SetValue(MouseOverItemProperty, value); }
        }

        /// <summary>
        /// Items that are already TileViewItemControl instances are shown as they are; any other
        /// item gets a container from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object i_Item)
        {
            return i_Item is TileViewItemControl;
        }

        /// <summary>
        /// Passes this control so the container can read SelectedItems and raise the hover event.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TileViewItemControl(this);
        }
    }
}
