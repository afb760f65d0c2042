/*
 * Carries a file node, its service and an execution state, and checks the node's local copies on
 * disk under its FilePath. A node without file items counts as modified whenever all of its files
 * exist locally. A node with file items instead compares each item's creation date with the local
 * file's last write time.
 */
using System;
using System.IO;
using System.Linq;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.Execution;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class ExecutionPayload : IExecutionPayload
    {
        public IFile File { get; set; }

        private bool IsFileDownloaded
        {
            get
            {
                // All returns true on an empty FileNames list, so a node with no names counts as
                // downloaded.
                return File.FileNames.All(i_X => System.IO.File.Exists(Path.Combine(File.FilePath, i_X)));
            }
        }

        public bool IsFileModified
        {
            get
            {
                try
                {
                    var fileItems = File as IFileItems;
                    if (fileItems == null)
                    {
                        if (IsFileDownloaded)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        foreach (var fileItem in fileItems.FileItems)
                        {
                            if (!System.IO.File.Exists(Path.Combine(File.FilePath, fileItem.Name)))
                            {
                                // The first missing item ends the check with false, even if a
                                // later item's dates differ.
                                return false;
                            }

                            var localFileInfo = new FileInfo(Path.Combine(File.FilePath, fileItem.Name));
                            if ((fileItem as ICreationDetails).CreationDate != localFileInfo.LastWriteTime)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                catch (Exception)
                {
                    // Any exception from the node or the file system reports unmodified instead of
                    // propagating.
                    return false;
                }
            }
        }

        public IAdapterService Service { get; set; }

        public ExecutionStates ExecutionState { get; set; }
    }
}
