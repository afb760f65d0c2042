using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.HomeElementContentView.Design
{
    /// <summary>
    /// Design time view model for <see cref="HomeElementContentViewModel"/>
    /// </summary>
    public class DesignHomeElementContentViewModel : HomeElementContentViewModel
    {
        /// <summary>
        /// Create a new instance of the <see cref="DesignHomeElementContentViewModel"/> class.
        /// </summary>
        [UsedImplicitly]
        public DesignHomeElementContentViewModel()
        {
        }
    }
}
