/*
 * A node backed by one or more files. FileNames has only a getter, and files are added through
 * AddFile, which takes the optional cancellation token and progress sink; FilePath gives a single
 * read-only path.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Service.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Application.Progress;

    public interface IFile : INode
    {
        IList<string> FileNames { get; }
        void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        string FilePath { get; }
    }
}
