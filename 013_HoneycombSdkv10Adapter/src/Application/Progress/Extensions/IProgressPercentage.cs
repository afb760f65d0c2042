/*
 * Progress report extension carrying an integer percentage. The interface puts no limit on its
 * range.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressPercentage : IProgressProvider
    {
        int Percentage { get; set; }
    }
}
