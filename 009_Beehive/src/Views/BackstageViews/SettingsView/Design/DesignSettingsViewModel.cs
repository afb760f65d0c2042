/*
 * Subclass of SettingsViewModel that adds nothing and chains to the parameterless base
 * constructor, so no container is set.
 */
namespace Beehive.Views.BackstageViews.SettingsView.Design
{
    public class DesignSettingsViewModel : SettingsViewModel
    {
        public DesignSettingsViewModel()
        {

        }
    }

}
