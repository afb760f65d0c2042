/*
 * Declares a filter that takes nodes and embedded content views and returns an enumerable of
 * views.
 */
namespace Honeycomb.Sdk.v1_1.Adapter
{
    using System.Collections.Generic;
    using v1_0.Adapter.Service.Nodes;
    using v1_0.Adapter.View.Embedded;

    public interface IValidateViews
    {
        IEnumerable<IEmbeddedContentView> ValidateViews(IList<INode> i_Nodes, IList<IEmbeddedContentView> i_Views);
    }
}
