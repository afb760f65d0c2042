/*
 * Subclass of the first-run view model that adds nothing and uses the parameterless constructor.
 */
using Beehive.Services;
using Beehive.Views.BackstageViews.AdaptersView;

namespace Beehive.Views.FirstRunWindow.Design
{
    public class DesignFirstRunWindowViewModel : FirstRunWindowViewModel
    {
        public DesignFirstRunWindowViewModel()
        {
        }
    }
}
