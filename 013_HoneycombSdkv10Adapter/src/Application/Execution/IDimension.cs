/*
 * Describes a named dimension with an id and a description, carrying a list of data entries. Each
 * entry holds a text value, a numeric value, a code and an index.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application.Execution
{
    using System.Collections.Generic;

    public interface IDimension
    {
        string Name { get; set; }
        string Id { get; set; }
        string Description { get; set; }
        IList<IDimensionData> Data { get; set; }
    }
}
