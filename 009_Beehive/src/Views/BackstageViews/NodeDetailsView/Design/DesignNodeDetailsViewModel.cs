/*
 * Subclass of NodeDetailsViewModel whose parameterless constructor adds nothing to the base.
 */
namespace Beehive.Views.BackstageViews.NodeDetailsView.Design
{
    using Honeycomb.Sdk.v1_0;
    using Honeycomb.Sdk.v1_0.Adapter.Service;

    public class DesignNodeDetailsViewModel : NodeDetailsViewModel
    {
        public DesignNodeDetailsViewModel()
        {
        }
    }
}
