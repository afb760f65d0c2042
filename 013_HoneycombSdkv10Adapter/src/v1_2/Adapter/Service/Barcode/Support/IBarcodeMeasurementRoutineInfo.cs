/*
 * Carries the name of a measurement routine as read-only text.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Service.Barcode.Support
{
    public interface IBarcodeMeasurementRoutineInfo
    {
        string MeasurementRoutineName { get; }
    }
}
