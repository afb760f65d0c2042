/*
 * View model that only holds the navigation service passed to its constructor; Load and UnLoad do
 * nothing, and the parameterless constructor leaves NavigationService null.
 */
namespace Beehive.Views.BackstageViews.NodeDetailsView
{
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Service;
    using Galvonia.Base;
    using Beehive.Interfaces;

    public class NodeDetailsViewModel : DynamicStatusViewModelBase
    {
        public INavigationService NavigationService { get; set; }

        public NodeDetailsViewModel(INavigationService i_NavigationService)
        {
            this.NavigationService = i_NavigationService;
        }

        public NodeDetailsViewModel()
        {
        }

        public override void Load()
        {
        }

        public override void UnLoad()
        {
        }
    }
}
