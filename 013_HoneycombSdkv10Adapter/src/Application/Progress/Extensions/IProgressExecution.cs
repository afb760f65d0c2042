/*
 * Progress report extension with paused and executing flags. The two booleans are independent, so
 * nothing here stops both being true.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressExecution : IProgressProvider
    {
        bool IsPaused { get; set; }
        bool IsExecuting { get; set; }
    }
}
