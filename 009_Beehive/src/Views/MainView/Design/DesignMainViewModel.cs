/*
 * A subclass of MainViewModel that adds no members of its own.
 */
namespace Beehive.Views.MainView.Design
{
    public class DesignMainViewModel : MainViewModel
    {
    }
}
