/*
 * A node exposing a read-only last modification date.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System;

    public interface IModificationDetails : INode
    {
        DateTime LastModificationDate { get; }
    }
}
