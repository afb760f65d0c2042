/*
 * Menu item that also carries the service its command navigates to.
 */
#region

using Honeycomb.Sdk.v1_0.Adapter.Service;

#endregion

namespace Beehive.Views.BackstageViews.BackstageView.Models
{
  public class BackstageMenuCommand : BackstageMenuItem
  {
    public IServiceCRUDable Service { get; set; }
  }
}
