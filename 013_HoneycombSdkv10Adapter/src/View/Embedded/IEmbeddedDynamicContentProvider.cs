/*
 * Source of embedded views created at runtime. Its add and remove events pass the provider, the
 * target container view id and the view.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    public delegate void EmbeddedViewAvailableEvent(IEmbeddedDynamicContentProvider i_Sender, string i_EmbeddedContainerViewId, IEmbeddedDynamicContentView i_View);

    public interface IEmbeddedDynamicContentProvider
    {
        event EmbeddedViewAvailableEvent AddDynamicEmbeddedView;
        event EmbeddedViewAvailableEvent RemoveDynamicEmbeddedView;
    }
}
