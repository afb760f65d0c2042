namespace Beehive.Views.BackstageViews.BrowserView
{
    using System;
    using System.Windows;
    using Galvonia.Base;
    using Honeycomb.Sdk.v1_0.Adapter.Service;

    /// <summary>
    ///     Interaction logic for HomeElementContentBrowserView.xaml
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class HomeBrowserView : ViewBase
    {
        /// <summary>
        ///     Holds the ViewModel of this View.
        /// </summary>
        private readonly HomeElementContentBrowserViewModel _viewModel;

        /// <summary>
        ///     This is the value of the <see cref="ServiceCRUDable" /> being displayed by the browser view.
        ///     This dependency property can be set as the data context, but is explicitly kept out of the dataContext to avoid sloppy code or race conditions
        ///     related to view selectors. This keeps things neat, and allows us to use the app's navigation services as a kind of boss/god, where the
        ///     serviceable selected in the navigation service cannot be a mistake.
        /// </summary>
        public static readonly DependencyProperty ServiceCRUDableProperty = DependencyProperty.Register(
            nameof(ServiceCRUDable),
            typeof(IServiceCRUDable),
            typeof(HomeBrowserView),
            new PropertyMetadata(default(IServiceCRUDable), OnServiceCrudableChanged));

        /// <summary>
        /// Defaults to false, which means the regular browser view.
        /// </summary>
        public static readonly DependencyProperty IsStartViewProperty = DependencyProperty.Register(
            nameof(IsStartView),
            typeof(bool),
            typeof(HomeBrowserView),
            new UIPropertyMetadata(false));

        /// <summary>
        ///     Initializes a new instance of the <see cref="HomeBrowserView" /> class.
        /// </summary>
        public HomeBrowserView()
        {
            InitializeComponent();

            // The view model is read from the DataContext only once, right after
            // InitializeComponent. If it is not a HomeElementContentBrowserViewModel at that
            // point, _viewModel stays null for the view's lifetime, and the property callback and
            // both event handlers do nothing.
            _viewModel = DataContext as HomeElementContentBrowserViewModel;
        }

        /// <summary>
        ///     Gets or sets the current <see cref="IServiceCRUDable" />. The value of the dependency property is displayed.
        /// </summary>
        public IServiceCRUDable ServiceCRUDable
        {
            get
            {
                return (IServiceCRUDable)GetValue(ServiceCRUDableProperty);
            }

            set
            {
                SetValue(ServiceCRUDableProperty, value);
            }
        }

        /// <summary>
        /// Dependency property callbacks must be static, so the instance is recovered from i_D. The
        /// method is async void, so nothing is awaiting SwapTabView.
        /// </summary>
        private static async void OnServiceCrudableChanged(DependencyObject i_D, DependencyPropertyChangedEventArgs i_E)
        {
            var browserView = i_D as HomeBrowserView;
            // A change that arrives while _viewModel is null is dropped and is not replayed later.
            if (browserView?._viewModel != null)
            {
                await browserView._viewModel.SwapTabView(i_E.NewValue as IServiceCRUDable);
            }
        }

        /// <summary>
        ///     Gets or sets a value to indicate if this view should load as a Homepage or as a regular Browser view (i.e. Tile View).
        /// </summary>
        public bool IsStartView
        {
            get
            {
                return (bool)GetValue(IsStartViewProperty);
            }

            set
            {
                SetValue(IsStartViewProperty, value);
            }
        }

        /// <summary>
        ///     Overridable method to get back the type of the view model of this view.
        /// </summary>
        /// <returns>The Type of ViewModel.</returns>
        protected override Type GetViewModelType()
        {
            return typeof(HomeElementContentBrowserViewModel);
        }

        /// <summary>
        ///     Opens the double-clicked node. The item containers handle the mouse-down, so a MouseBinding never hears it.
        /// </summary>
        private void OnItemDoubleClick(object i_Sender, System.Windows.Input.MouseButtonEventArgs i_E)
        {
            // If the clicked element's DataContext is not a TreeNode, the command is executed with
            // null.
            _viewModel?.NavigateItemCommand.Execute((i_E.OriginalSource as FrameworkElement)?.DataContext as Models.TreeNode);
        }

        private void OnSelectionChanged(object i_Sender, System.Windows.Controls.SelectionChangedEventArgs i_E)
        {
            if (_viewModel?.NavigationService is Beehive.Services.NavigationService navigationService)
            {
                // The selection is only passed on when the service is the concrete Beehive
                // NavigationService. Other INavigationService implementations never receive it.
                navigationService.SelectedItemsList = tileViewControl.SelectedItems;
            }
        }
    }
}
