namespace Beehive.Views.BackstageViews.SelectRoutineWindow
{
    /// <summary>
    /// Interaction logic for SelectRoutineWindow.xaml
    /// </summary>
    public partial class SelectRoutineWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectRoutineWindow"/> class.
        /// </summary>
        public SelectRoutineWindow()
            : base(false)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Obtains the type of the view model.
        /// </summary>
        /// <returns>The type of the view model.</returns>
        protected override System.Type GetViewModelType()
        {
            // The close command of this view model closes windows by this exact type, so the two
            // must stay paired.
            return typeof(SelectRoutineWindowViewModel);
        }
    }
}
