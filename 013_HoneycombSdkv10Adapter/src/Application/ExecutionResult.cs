/*
 * Maps an execution result to and from an archive folder whose name joins, with underscores, the
 * result's name, a yyyyMMddHHmmss timestamp and the passed, failed and warning counts. Save writes
 * such a folder and copies the report files into it; Load parses a folder name back and lists the
 * files inside.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Service.Nodes;

    /// <summary>
    /// The result of an execution. It is archived as a folder named "name_date_passed_failed_warnings"
    /// that holds the report files.
    /// </summary>
    public class ExecutionResult : IExecutionResult
    {
        private const string DateFormat = "yyyyMMddHHmmss";
        private const char Separator = '_';

        public IFile File { get; set; }
        public string Name { get; set; }
        public DateTime DateTime { get; set; }
        public long Passed { get; set; }
        public long Failed { get; set; }
        public long Warnings { get; set; }
        public IList<string> ReportFilePaths { get; } = new List<string>();

        /// <summary>
        /// Loads the result archived in the folder <paramref name="i_ArchivePath"/>; null when the folder is no archived result.
        /// </summary>
        public IExecutionResult Load(string i_ArchivePath)
        {
            // TrimEnd stops a trailing separator from yielding an empty folder name. The counts
            // are read from the end, so the name may hold underscores:
            // "Smoke_Test_<timestamp>_12_3_0" splits into six parts, giving Name "Smoke_Test",
            // Passed 12, Failed 3 and Warnings 0.
            var parts = Path.GetFileName(i_ArchivePath.TrimEnd(Path.DirectorySeparatorChar)).Split(Separator);
            int count = parts.Length;
            if (count < 5
                || !DateTime.TryParseExact(parts[count - 4], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime)
                || !long.TryParse(parts[count - 3], out var passed)
                || !long.TryParse(parts[count - 2], out var failed)
                || !long.TryParse(parts[count - 1], out var warnings))
            {
                return null;
            }

            var result = new ExecutionResult
            {
                Name = string.Join(Separator.ToString(), parts.Take(count - 4)),
                DateTime = dateTime,
                Passed = passed,
                Failed = failed,
                Warnings = warnings
            };
            // Only files directly in the folder are listed; File stays unset.
            foreach (var reportFilePath in Directory.GetFiles(i_ArchivePath))
            {
                result.ReportFilePaths.Add(reportFilePath);
            }
            return result;
        }

        /// <summary>
        /// Archives the result and copies of its report files in a new folder under <paramref name="i_ArchivePath"/>.
        /// </summary>
        public bool Save(string i_ArchivePath)
        {
            var invalid = Path.GetInvalidFileNameChars();
            // Characters not allowed in file names become '-', and a null Name becomes empty;
            // underscores stay, and Load rejoins them into the name.
            var name = new string((Name ?? string.Empty).Select(i_C => invalid.Contains(i_C) ? '-' : i_C).ToArray());
            var folder = Path.Combine(i_ArchivePath, string.Join(Separator.ToString(), name, DateTime.ToString(DateFormat, CultureInfo.InvariantCulture), Passed, Failed, Warnings));
            try
            {
                Directory.CreateDirectory(folder);
                foreach (var reportFilePath in ReportFilePaths)
                {
                    // Each report keeps its own file name and overwrite is on, so two reports with
                    // the same name leave only the later one, and saving again replaces the
                    // copies.
                    System.IO.File.Copy(reportFilePath, Path.Combine(folder, Path.GetFileName(reportFilePath)), true);
                }
                return true;
            }
            catch (IOException)
            {
                // A failure part way through leaves the folder and the files already copied in
                // place.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
