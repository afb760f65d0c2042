/*
 * Named integer dimension type codes. Because they are const, each value is compiled into every
 * caller, so consumers must be rebuilt after a value changes.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Execution
{
    public static class DimensionTypeCodes
    {
        public const int DimensionLocation = 1000;
    }
}
