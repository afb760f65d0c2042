/*
 * Defines the progress status values and a progress report extension that carries one. None is 0
 * and therefore the default, so an unset Status reads as None.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public enum ProgressStatus
    {
        None,
        Idle,
        Begin,
        Executing,
        Complete,
        Error
    }

    public interface IProgressStatus : IProgressProvider
    {
        ProgressStatus Status { get; set; }
    }
}
