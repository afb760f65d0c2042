/*
 * An IServiceCRUDable adapter that exposes named contexts and a method selecting one by its index
 * in that list.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Service
{
    using System.Collections.Generic;
    using v1_0;
    using v1_0.Adapter.Service;

    public interface IServiceCRUDableContextSwitcher : IServiceCRUDable, IAdapterService, IAdapter
    {
        IList<string> Contexts { get; }
        void SelectedContext(int i_Index);
    }
}
