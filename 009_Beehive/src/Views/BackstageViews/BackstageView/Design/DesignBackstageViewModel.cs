/*
 * Subclass that adds nothing and runs the base's empty constructor.
 */
#region


#endregion

namespace Beehive.Views.BackstageViews.BackstageView.Design
{
  public class DesignBackstageViewModel : BackstageViewModel
  {
    public DesignBackstageViewModel()
    {}
  }
}
