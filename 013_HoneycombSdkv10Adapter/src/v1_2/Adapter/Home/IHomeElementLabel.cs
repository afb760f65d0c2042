/*
 * An adapter that supplies a text label for a home element.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Home
{
    using v1_0;

    public interface IHomeElementLabel : IAdapter
    {
        string HomeElementLabel { get; }
    }
}
