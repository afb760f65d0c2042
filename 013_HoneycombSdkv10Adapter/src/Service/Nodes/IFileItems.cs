/*
 * A node contract that exposes the file nodes it holds as a list.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System.Collections.Generic;

    public interface IFileItems : INode
    {
        IList<IFile> FileItems { get; }
    }
}
