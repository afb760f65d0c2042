/*
 * A view embedded in a container. It carries its container view id, an activation button and a
 * content view.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    public interface IEmbeddedContentView : IView
    {
        string EmbeddedContainerViewId { get; set; }
        IEmbeddedContentViewButton Button { get; set; }
        IView Content { get; set; }

    }
}
