using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Controls
{
    /// <summary>
    /// Interaction logic for MultiTagControl.xaml
    /// </summary>
    public partial class MultiTagControl
    {  

        /// <summary>
        /// Available items label
        /// </summary>
        public static readonly DependencyProperty AvailableItemsLabelProperty =
            DependencyProperty.Register("AvailableItemsLabel", typeof(string), typeof(MultiTagControl),
                new PropertyMetadata(string.Empty));

       /// <summary>
       /// Gets or sets the remove button command.
       /// </summary>
       /// <value>
       /// The remove button.
       /// </value>
        public ButtonCommand<string> RemoveButton { get; set; }

        /// <summary>
        /// Gets or sets the Available Items label.
        /// </summary>
        public String AvailableItemsLabel
        {
            get { return (string)GetValue(AvailableItemsLabelProperty); }
            set
            {
                SetValue(AvailableItemsLabelProperty, value);
            }
        }

        /// <summary>
        /// Selection changed
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty =
            DependencyProperty.Register("SelectionChanged", typeof(bool), typeof(MultiTagControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether [selection changed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [selection changed]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectionChanged
        {
            get => (bool)GetValue(SelectionChangedProperty);
            set
            {
                SetValue(SelectionChangedProperty, value);
            }
        }

        /// <summary>
        /// Items source
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<string>), typeof(MultiTagControl),
                new PropertyMetadata(new ObservableCollection<string>(), ItemsSourceChanged));

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>
        /// The items source.
        /// </value>
        public ObservableCollection<string> ItemsSource
        {
            get { return (ObservableCollection<string>)GetValue(ItemsSourceProperty); }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// This runs only when ItemsSource is replaced, not when items are added to the existing
        /// collection.
        /// </summary>
        private static void ItemsSourceChanged(DependencyObject i_DependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (i_DependencyObject is MultiTagControl tagCtlBase)
            {
                tagCtlBase.PopulateAvailableItems();
            }
        }

        /// <summary>
        /// Gets or sets the available items.
        /// </summary>
        /// <value>
        /// The available items.
        /// </value>
        public ObservableCollection<string> AvailableItems { get; set; }

        /// <summary>
        /// The selected item
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(string), typeof(MultiTagControl),
                new PropertyMetadata(string.Empty, null));

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public string SelectedItem
        {
            get { return (string)GetValue(SelectedItemProperty); }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// Max selections
        /// </summary>
        public static readonly DependencyProperty MaxSelectionsProperty =
            DependencyProperty.Register("MaxSelections", typeof(int), typeof(MultiTagControl),
                new PropertyMetadata(1000));

        /// <summary>
        /// Gets or sets the maximum selections.
        /// </summary>
        /// <value>
        /// The maximum selections.
        /// </value>
        public int MaxSelections
        {
            get { return (int)GetValue(MaxSelectionsProperty); }
            set
            {
                SetValue(MaxSelectionsProperty, value);
            }
        }
        /// <summary>
        /// Selected items
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(ObservableCollection<string>), typeof(MultiTagControl),
                new PropertyMetadata(new ObservableCollection<string>(), SelectedItemsChanged));

        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        /// <value>
        /// The selected items.
        /// </value>
        public ObservableCollection<string> SelectedItems
        {
            get { return (ObservableCollection<string>)GetValue(SelectedItemsProperty); }
            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }
        /// <summary>
        /// The field is static, so one guard is shared by every MultiTagControl instance.
        /// </summary>
        private static bool _isSelecting;

        private static void SelectedItemsChanged(DependencyObject i_DependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (i_DependencyObject is MultiTagControl tagCtlBase)
            {
                tagCtlBase.SelectedItemsChangedAction();
            }
        }

        private void SelectedItemsChangedAction()
        {
            if (SelectedItems == null)
            {
                return;
            }

            if (ItemsSource == null)
            {
                return;
            }

            // Re-entrant calls made during the rebuild return at once.
            if (_isSelecting)
            {
                return;
            }
            _isSelecting = true;
            // AvailableItems is rebuilt as ItemsSource minus SelectedItems, keeping ItemsSource
            // order. For example, ItemsSource [A,B,C] with [B] selected gives [A,C].
            AvailableItems.Clear();
            foreach (var item in ItemsSource)
            {
                if (!SelectedItems.Contains(item))
                {
                    AvailableItems.Add(item);
                }
            }
            // SelectionChanged is only ever set to true here and is never reset.
            SelectionChanged = true;
            RemoveButton?.RaiseCanExecuteChanged();

            _isSelecting = false;
        }

        /// <summary>
        /// Populates available items.
        /// </summary>
        public void PopulateAvailableItems()
        {
            if (ItemsSource == null)
            {
                return;
            }
            // Items are appended to AvailableItems as it stands. Clearing SelectedItems afterwards
            // changes only its contents, so SelectedItemsChanged does not fire.
            foreach (var itemName in ItemsSource)
            {
                AvailableItems.Add(itemName);
            }
            SelectedItems?.Clear();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiTagControl"/> class
        /// </summary>
        public MultiTagControl()
        {
            // Each instance needs its own collections, because the metadata defaults are single
            // instances shared by every control. AvailableItems must exist first, since setting
            // ItemsSource and SelectedItems runs callbacks that use it.
            AvailableItems = new ObservableCollection<string>();
            SelectedItems = new ObservableCollection<string>();
            ItemsSource = new ObservableCollection<string>();
            // The remove command is always enabled, and its parameter is the item text.
            RemoveButton = new ButtonCommand<string>(OnRemove, s => true);
            InitializeComponent();
            // The handler is attached after InitializeComponent, because AvailableItemsListBox
            // exists only from then on.
            AvailableItemsListBox.MouseLeftButtonUp += OnSelectedMouseLeftButtonUp;
        }

        private void OnSelectedMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem defaults to an empty string rather than null. An empty value is
            // rejected by the lookup below instead.
            if (SelectedItem == null)
            {
                return;
            }
            var addItem = true;
            // MaxSelections of zero or less means no limit, and the default is 1000. For example,
            // with a maximum of 3 and 3 items selected, a click is ignored.
            if (MaxSelections > 0)
            {
                addItem = SelectedItems.Count < MaxSelections;
            }

            if (addItem)
            {
                // Only items currently available can be added, so an item already selected is
                // never added twice.
                var itemToAdd = AvailableItems.FirstOrDefault(i_Item => i_Item.Equals(SelectedItem));
                if (itemToAdd == null)
                {
                    return;
                }
                SelectedItems.Add(itemToAdd);
                // Adding to the collection does not replace the property, so the property callback
                // will not run and the rebuild must be called here.
                SelectedItemsChangedAction();
            }
        }

        private void OnRemove(string i_Item)
        {
            // Only the first matching entry is removed. An item that is not selected leaves
            // everything unchanged.
            var itemToRemove = SelectedItems?.FirstOrDefault(i_X => i_X.Equals(i_Item));

            if (itemToRemove == null)
            {
                return;
            }

            SelectedItems.Remove(itemToRemove);
            SelectedItemsChangedAction();
        }
    }
}
