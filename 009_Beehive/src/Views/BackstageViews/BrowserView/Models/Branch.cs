/*
 * Plain IBranch data holder with a settable name and UID.
 */
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class Branch : IBranch
    {
        public string Name { get; set; }
        public string UID { get; set; }
    }
}
