/*
 * Marker interface deriving from IEmbeddedTileItem; it adds no members of its own.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.View.Embedded
{
    public interface IEmbeddedTileActionItem : IEmbeddedTileItem
    {
    }
}
