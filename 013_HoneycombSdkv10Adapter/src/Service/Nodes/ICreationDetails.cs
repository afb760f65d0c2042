/*
 * A node exposing a read-only creation date and creation user.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System;

    public interface ICreationDetails : INode
    {
        DateTime CreationDate { get; }
        string CreationUser { get; }
    }
}
