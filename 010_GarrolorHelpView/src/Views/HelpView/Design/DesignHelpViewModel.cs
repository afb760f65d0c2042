/*
 * HelpViewModel subclass that presets sample title and body text and ViewHelpContent mode,
 * replacing the None mode the base constructor sets.
 */
namespace Garrolor.Help.View.Views.HelpView.Design
{
    public class DesignHelpViewModel : HelpViewModel
    {
        public DesignHelpViewModel()
        {
            this.HelpTitleText = "This is the Help Title";
            this.HelpBodyText = "This is the Hel Body";
            this.HelpMode = ViewHelpModes.ViewHelpContent;
            this.Title = "Help View";
        }
    }
}
