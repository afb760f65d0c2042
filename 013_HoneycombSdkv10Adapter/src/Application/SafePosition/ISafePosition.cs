/*
 * An empty interface that declares no members and no base interfaces.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.SafePosition
{
    public interface ISafePosition
    {
    }
}
