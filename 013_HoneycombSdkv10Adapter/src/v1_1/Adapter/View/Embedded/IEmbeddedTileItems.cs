/*
 * An adapter that exposes a list of embedded tile items.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.View.Embedded
{
    using System.Collections.Generic;
    using v1_0;

    public interface IEmbeddedTileItems : IAdapter
    {
        IList<IEmbeddedTileItem> Items { get; }
    }
}
