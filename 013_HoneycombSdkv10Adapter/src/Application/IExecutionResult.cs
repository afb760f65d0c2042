/*
 * Holds an execution outcome: file, name, timestamp, report file paths, and passed, failed and
 * warning counts as 64-bit integers. Save writes it to an archive path and Load reads one back.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System.Collections.Generic;
    using Service.Nodes;

    public interface IExecutionResult
    {
        IFile File { get; set; }
        string Name { get; set; }
        System.DateTime DateTime { get; set; }
        long Passed { get; set; }
        long Failed { get; set; }
        long Warnings { get; set; }
        /// <summary>
        /// Has only a getter, so paths are added to the existing list instead of replacing it.
        /// </summary>
        IList<string> ReportFilePaths { get; }
        IExecutionResult Load(string i_ArchivePath);
        bool Save(string i_ArchivePath);
    }
}
