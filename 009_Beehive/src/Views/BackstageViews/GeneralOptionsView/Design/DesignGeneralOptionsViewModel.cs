
/*
 * Subclasses GeneralOptionsViewModel unchanged; its empty constructor only runs the base
 * constructor.
 */
namespace Beehive.Views.BackstageViews.GeneralOptionsView.Design
{
	public class DesignGeneralOptionsViewModel : GeneralOptionsViewModel
	{
		public DesignGeneralOptionsViewModel()
		{
		}
	}
}
