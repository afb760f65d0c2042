/*
 * Progress report extension flagging whether the device is computer controlled.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressDeviceComputerControlled : IProgressProvider
    {
        bool IsDeviceComputerControlled { get; set; }
    }
}
