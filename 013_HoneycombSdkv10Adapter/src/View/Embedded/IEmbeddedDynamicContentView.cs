/*
 * A view contract that adds no members of its own to IView.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    public interface IEmbeddedDynamicContentView : IView
    {
    }
}
