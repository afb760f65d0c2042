/*
 * An adapter that returns barcode measurement routine info when asked.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Service.Barcode.Support
{
    using v1_0;

    public interface ISupportsBarcodeInfo : IAdapter
    {
        IBarcodeMeasurementRoutineInfo GetBarcodeMeasurementRoutineInfo();
    }
}
