/*
 * Length units with fixed values: inch is zero, millimeter is one.
 */
namespace Honeycomb.Sdk.v1_1.ExecutionOptions
{
    public enum MeasureUnitType
    {
        Inch = 0,
        Millimeter = 1
    }
}
