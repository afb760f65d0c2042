/*
 * A file node that also carries a settable RevisionUid string.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    public interface IFileMeasurementRoutine : IFile, INode
    {
        string RevisionUid { get; set; }
    }
}
