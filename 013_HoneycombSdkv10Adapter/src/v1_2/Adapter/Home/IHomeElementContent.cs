/*
 * Marker interface deriving from IHomeElement; it declares no members of its own.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Home
{
    public interface IHomeElementContent : IHomeElement
    {
    }
}
