/*
 * Gives a container view a settable string id.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    public interface IEmbeddedContainerView
    {
        string EmbeddedContainerViewId { get; set; }
    }
}
