/*
 * Adds a settable automatic report submission flag to an execution payload.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    public interface IExecutionPayloadReporting : IExecutionPayload
    {
        bool AutoSubmitReport { get; set; }
    }
}
