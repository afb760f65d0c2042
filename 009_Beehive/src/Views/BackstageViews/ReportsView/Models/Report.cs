using System;
using System.Collections.Generic;
using Honeycomb.Sdk.v1_0.Adapter.Application;

namespace Beehive.Views.BackstageViews.ReportsView.Models
{
    /// <summary>
    /// An execution result in the reports folder: its name, date and report files.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// The name of the executed routine.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// When it was executed.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The report files.
        /// </summary>
        public IList<string> ReportFilePaths { get; set; } = new List<string>();

        /// <summary>
        /// Whether it was made of an execution result.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// The report of the execution result; not valid for none.
        /// </summary>
        public Report FromExecutionResult(IExecutionResult i_ExecutionResult)
        {
            return i_ExecutionResult == null ? new Report() : new Report
            {
                Name = i_ExecutionResult.Name,
                DateTime = i_ExecutionResult.DateTime,
                ReportFilePaths = i_ExecutionResult.ReportFilePaths,
                IsValid = true
            };
        }

        /// <summary>
        /// The report of the execution result archived in the folder, whose name encodes it; not valid for another folder.
        /// </summary>
        public Report FromEncodedExecutionResultFilename(string i_Folder)
        {
            return FromExecutionResult(new ExecutionResult().Load(i_Folder));
        }
    }
}
