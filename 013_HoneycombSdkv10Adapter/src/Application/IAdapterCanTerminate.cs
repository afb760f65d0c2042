/*
 * An adapter contract whose single method returns a flag paired with a text.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;

    public interface IAdapterCanTerminate : IAdapter
    {
        Tuple<bool, string> CanTerminate();
    }
}
