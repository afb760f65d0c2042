/*
 * Adds a settable display string to an execution payload.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    public interface IExecutionPayloadDescription : IExecutionPayload
    {
        string DisplayString { get; set; }
    }
}
