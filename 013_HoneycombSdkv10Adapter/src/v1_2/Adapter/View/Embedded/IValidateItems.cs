namespace Honeycomb.Sdk.v1_2.Adapter.View.Embedded
{
    using System.Collections.Generic;
    using v1_0.Adapter.Service.Nodes;

    /// <summary>
    /// An embedded content view that shows only for the nodes it validates.
    /// </summary>
    public interface IValidateItems
    {
        bool ValidateItems(IList<INode> i_Nodes);
    }
}
