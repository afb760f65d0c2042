/*
 * A node with a settable last execution date and last executing user.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System;

    public interface IExecutionDetails : INode
    {
        DateTime LastExecutionDate { get; set; }
        string LastExecutedBy { get; set; }
    }
}
