/*
 * A file node contract that adds no members to IFile or INode.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface IFileInspectionPlan : IFile, INode
    {
    }
}
