/*
 * Tab state used by Ui: ID matches a tab view's TabName, and IsHidden controls visibility.
 */
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Honeycomb.Core.UI {
  public interface INavigationItemViewModel {
    string ID { get; set; }
    bool ShouldHideOtherNavigationItems { get; set; }
    string Name { get; set; }
    bool IsHidden { get; set; }
    ITabView View { get; set; }
  }
}
