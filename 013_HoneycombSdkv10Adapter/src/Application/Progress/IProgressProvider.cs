/*
 * An empty interface; IExecutionProgressSource reports progress values of this type.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress
{
    public interface IProgressProvider
    {
    }
}
