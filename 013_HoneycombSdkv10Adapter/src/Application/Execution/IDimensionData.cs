/*
 * One data entry of a dimension, holding both a string and a double value plus an integer code and
 * index. Nothing here ties Index to the entry's position in IDimension.Data.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Execution
{
    public interface IDimensionData
    {
        string Description { get; set; }
        string ValueString { get; set; }
        double ValueNumerical { get; set; }
        int Code { get; set; }
        int Index { get; set; }
    }
}
