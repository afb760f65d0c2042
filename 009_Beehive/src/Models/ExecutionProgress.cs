/*
 * Holds progress state behind the Honeycomb progress interfaces: status, percentage, current
 * feature name and position, total features, title and message. These are plain settable values,
 * and setting one never changes another.
 */
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;

namespace Beehive.Models
{
    public class ExecutionProgress : IProgressStatus, IProgressPercentage, IProgressReporting, IProgressMessage
    {
        public ProgressStatus Status { get; set; }
        public int Percentage { get; set; }
        public string CurrentFeatureName { get; set; }
        public int CurrentFeatureIndex { get; set; }
        public int TotalFeatures { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
