/*
 * Empty marker interface; it declares no members for implementers to provide.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Schedule
{
    public interface ISupportScheduling
    {
    }
}
