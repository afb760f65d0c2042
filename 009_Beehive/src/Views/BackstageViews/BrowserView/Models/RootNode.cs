/*
 * Root tree node built from a service: its name and UID come from the service's Name and Identity,
 * and HasChildren starts true before any child is read.
 */
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class RootNode : IRootNode
    {
        public RootNode(IServiceCRUDable i_ParentService)
        {
            Name = i_ParentService.Name;
            UID = i_ParentService.Identity;
            ParentService = i_ParentService;
            HasChildren = true;

        }
        public string Name { get; set; }
        public string UID { get; }
        public IServiceCRUDable ParentService { get; set; }

        public bool HasChildren { get; set; }

        public object Data { get; set; }
    }
}
