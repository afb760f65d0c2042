/*
 * A safe position given as decimal X, Y and Z coordinates.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.SafePosition
{
    public interface ISafePositionCoordinate : ISafePosition
    {
        decimal X { get; set; }
        decimal Y { get; set; }
        decimal Z { get; set; }
    }
}
