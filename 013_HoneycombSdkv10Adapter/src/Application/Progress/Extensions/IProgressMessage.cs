/*
 * Progress report extension carrying a title and message text.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressMessage : IProgressProvider
    {
        string Title { get; set; }
        string Message { get; set; }
    }
}
