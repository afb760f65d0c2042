/*
 * Tab view with a name, an integer order and a flag for hiding the other navigation tabs.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View
{
    public interface ITabView : IView
    {
        string TabName { get; set; }
        int TabOrder { get; set; }
        bool ShouldHideOtherNavigationTabs { get; set; }
    }
}
