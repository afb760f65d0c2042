using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class Detail : SimpleModelBase
    {
        /// <summary>
        /// Reads a revision's files into the lists, once <see cref="Load"/> read a container node.
        /// </summary>
        private Func<INode, Task> _readFiles;

        /// <summary>
        /// Selects the first revision when the selected one is removed (deleted).
        /// </summary>
        public Detail()
        {
            // This runs on every change, Clear included. If the list is emptied, the selection
            // becomes null, and a null selection reads no files.
            Revisions.CollectionChanged += (i_Sender, i_E) =>
            {
                if (SelectedRevision != null && !Revisions.Contains(SelectedRevision))
                {
                    SelectedRevision = Revisions.FirstOrDefault();
                }
            };
        }

        public string Message
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The CAD files of the selected item.
        /// </summary>
        public ObservableCollection<File> FileCads { get; } = new ObservableCollection<File>();

        /// <summary>
        /// The inspection plans of the selected item.
        /// </summary>
        public ObservableCollection<File> FileInspectionPlans { get; } = new ObservableCollection<File>();

        /// <summary>
        /// The measurement routines of the selected item.
        /// </summary>
        public ObservableCollection<File> FileMeasurementRoutines { get; } = new ObservableCollection<File>();

        /// <summary>
        /// The other files of the selected item.
        /// </summary>
        public ObservableCollection<File> FileOthers { get; } = new ObservableCollection<File>();

        /// <summary>
        /// The revisions of the selected item.
        /// </summary>
        public ObservableCollection<IBranchable> Revisions { get; } = new ObservableCollection<IBranchable>();

        /// <summary>
        /// The revision that new files go to, and whose files the lists show.
        /// </summary>
        public IBranchable SelectedRevision
        {
            get => Get<IBranchable>();
            set
            {
                // Files are read only when Set returns true and the value is non-null. Setting
                // null leaves the lists as they are.
                if (Set(value) && value != null)
                {
                    _readFiles?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Reads the revisions of the node and the files of a container node (of its first revision, if it has any).
        /// </summary>
        public async Task Load(IList<ISecurityToken> i_SecurityTokens, IServiceCRUDable i_Service, INode i_Node)
        {
            if (i_Service is IServiceBranchable branchable && i_Node is IBranchable node)
            {
                ((await branchable.ReadAll(i_SecurityTokens, node)).Item1 ?? new List<IBranchable>()).ToList().ForEach(Revisions.Add);
                // _readFiles is still unset here, so this selection does not start a read of its
                // own.
                SelectedRevision = Revisions.FirstOrDefault();
            }

            if (i_Node is IContainer)
            {
                // The reader is assigned only after the selection above. The single read below
                // therefore loads the first revision's files.
                _readFiles = i_Revision => ReadFiles(i_SecurityTokens, i_Service, i_Revision);
                // A container with no revisions has its files read from the node itself.
                await ReadFiles(i_SecurityTokens, i_Service, SelectedRevision ?? i_Node);
            }
        }

        /// <summary>
        /// Reads the files of the revision (or node) into the lists, in place of those listed, unless another revision
        /// was selected meanwhile.
        /// </summary>
        private async Task ReadFiles(IList<ISecurityToken> i_SecurityTokens, IServiceCRUDable i_Service, INode i_Revision)
        {
            // A null result counts as no files, and entries that are not IFile are dropped.
            var files = ((await i_Service.Read<IFile>(i_SecurityTokens, i_Revision)).Item1 ?? new List<INode>()).OfType<IFile>();
            // Another revision was selected while this one was read: its files are listed by its own read.
            if (SelectedRevision != null && SelectedRevision != i_Revision)
            {
                return;
            }
            // All four lists are cleared together, so no files from an earlier revision remain.
            new[] { FileCads, FileInspectionPlans, FileMeasurementRoutines, FileOthers }.ToList().ForEach(i_X => i_X.Clear());
            foreach (var file in files)
            {
                (file is IFileCAD ? FileCads : file is IFileInspectionPlan ? FileInspectionPlans : file is IFileMeasurementRoutine ? FileMeasurementRoutines : FileOthers).Add(new File(file, i_Service));
            }
        }
    }
}
