/*
 * View adapter exposing its views as a list property with only a getter.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View
{
    using System.Collections.Generic;

    public interface IAdapterView : IAdapter
    {
        IList<IView> Views { get; }
    }
}
