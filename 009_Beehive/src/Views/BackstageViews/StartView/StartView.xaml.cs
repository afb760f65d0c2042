namespace Beehive.Views.BackstageViews.StartView
{
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartView"/> class.
        /// </summary>
        public StartView()
        {
            // Builds the controls declared in the XAML; StartViewModel is the type reported
            // through GetViewModelType.
            InitializeComponent();
        }
    
        /// <summary>
        /// Obtains the type of the view model.
        /// </summary>
        /// <returns>The type of the view model.</returns>
        protected override System.Type GetViewModelType() => typeof(StartViewModel);
    }
}
