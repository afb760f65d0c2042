/*
 * Progress report extension carrying an exception message and an integer exception id.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressExecutionException : IProgressProvider
    {
        string ExceptionMessage { get; set; }
        int ExceptionId { get; set; }
    }
}
