/*
 * Extends an execution payload with several files. The list has only a getter, so files are added
 * one at a time through AddPayloadFile.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Collections.Generic;
    using Service.Nodes;

    public interface IExecutionPayloads : IExecutionPayload
    {
        IList<IFile> Files { get; }
        void AddPayloadFile(IFile i_File);
    }
}
