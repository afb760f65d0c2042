/*
 * Progress report extension giving the current feature's name and index, and the total feature
 * count.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressReporting : IProgressProvider
    {
        string CurrentFeatureName { get; set; }
        int CurrentFeatureIndex { get; set; }
        int TotalFeatures { get; set; }
    }
}
