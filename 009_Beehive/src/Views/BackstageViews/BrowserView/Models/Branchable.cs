/*
 * IBranchable data holder with a settable name and branch, and a read-only UID.
 */
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    internal class Branchable : IBranchable
    {
        public string Name { get; set; }
        public string UID { get; }
        public IBranch Branch { get; set; }

    }
}
