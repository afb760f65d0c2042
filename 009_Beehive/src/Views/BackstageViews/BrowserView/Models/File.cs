/*
 * Wraps a file node and its service so the browser view can bind to them. It adds flags computed
 * from the local disk and from the node's dates. IsFileDownloaded and IsFileModified recompute on
 * every read; their setters ignore the value and only raise a change notification. Assigning any
 * value therefore makes bound views query the disk again. The parameterized constructor also
 * creates a Branches collection sorted by branch name in descending order.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Beehive.Models.SortableCollectionComponent;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using WpfWebUpdaterMVVM.Utility;
namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class File : NotifyPropertyObject
    {
        public File Parent { get; set; }

        public IFile Current { get; set; }

        public SortableObservableCollection<File> Branches { get; set; }

        public IServiceCRUDable ParentService { get; private set; }

        public bool IsFileDownloaded
        {
            get
            {
                // Only the file-name part of each entry is joined with FilePath; for example, an
                // entry "sub\a.cad" is looked up as FilePath\a.cad.
                return Current.FileNames.All(i_X => System.IO.File.Exists(Path.Combine(Current.FilePath, Path.GetFileName(i_X))));
            }
            set
            {
                RaisePropertyChanged(() => IsFileDownloaded);
            }
        }
        public bool HasCreationDetails
        {
            get
            {
                var creationDetails = Current as ICreationDetails;
                // default(DateTime) is DateTime.MinValue, so a date that was never set counts as
                // no creation details; the execution check below uses the same rule.
                return creationDetails != null && creationDetails.CreationDate > default(DateTime);
            }
        }

        public bool HasExecutionDetails
        {
            get
            {
                var executionDetails = Current as IExecutionDetails;
                return executionDetails != null && executionDetails.LastExecutionDate > default(DateTime);
            }
        }
        public bool IsFileModified
        {
            get
            {
                try
                {
                    var fileItems = Current as IFileItems;
                    if (fileItems == null)
                    {
                        // Without file items, a node whose files are all present locally reports
                        // modified.
                        if (IsFileDownloaded)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        foreach (var fileItem in fileItems.FileItems)
                        {
                            // An item may own several names, and each one is checked; the first
                            // missing file returns false.
                            foreach (var fileName in fileItem.FileNames)
                            {
                                if (!System.IO.File.Exists(Path.Combine(Current.FilePath, fileName)))
                                {
                                    return false;
                                }

                                var localFileInfo = new FileInfo(Path.Combine(Current.FilePath, fileName));
                                // This is an exact DateTime comparison, so any difference in last
                                // write time, even a sub-second one, counts as modified.
                                if ((fileItem as ICreationDetails).CreationDate != localFileInfo.LastWriteTime)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            set
            {
                RaisePropertyChanged(() => IsFileModified);
            }
        }

        /// <summary>
        /// This constructor leaves Current, ParentService and Branches null, so Current must be set
        /// before the computed flags are read.
        /// </summary>
        public File()
        {
        }
        public File(IFile i_Node
                  , IServiceCRUDable i_ParentService, File i_Parent = null)
        {
            Parent        = i_Parent;
            ParentService = i_ParentService;
            // The sort key is a property-path string, which the compiler does not check.
            Branches = new SortableObservableCollection<File>
            {
                SortDescription = new SortDescription
                {
                    PropertyName = "NavigatedNode.Branch.Name", Direction = SortDirection.Descending
                }
            };
            Current = i_Node;
        }
        private bool IsValid()
        {         
            return !Current.UID.IsNullOrEmpty() && !Current.FilePath.IsNullOrEmpty() && !Current.Name.IsNullOrEmpty();
        }
    }
}
