// Stand-in for the nodes of an outside Honeycomb adapter (FolderExplorer): the folders and files on this machine's disk,
// the root folder being the adapter's store; a file is downloaded to and purged from the work folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// A folder or file; <see cref="Save"/> gives it its name on disk. Names that start with a dot are the adapter's own
    /// (revisions, thumbnails) and are not listed.
    /// </summary>
    public abstract class FileSystemNode : IParentService, IHasThumbnail
    {
        private string _path;

        public IServiceCRUDable ParentService { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The path on disk.
        /// </summary>
        public string UID => _path ?? Target;

        /// <summary>
        /// The thumbnail image, once loaded.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The thumbnail's image file: hidden beside the node.
        /// </summary>
        internal string ThumbnailFile => Path.Combine(Folder, "." + Name + Extension + ".thumbnail");

        /// <summary>
        /// The folder that holds the node.
        /// </summary>
        internal string Folder { get; private set; }

        internal string Extension { get; set; }

        /// <summary>
        /// The path that the node's name gives it.
        /// </summary>
        protected string Target => Path.Combine(Folder, Name + Extension);

        internal FileSystemNode Place(IServiceCRUDable i_Service, string i_Folder, string i_Name, string i_Extension, bool i_IsOnDisk)
        {
            ParentService = i_Service;
            Folder = i_Folder;
            Name = i_Name;
            Extension = i_Extension;
            _path = i_IsOnDisk ? Target : null;
            return this;
        }

        /// <summary>
        /// Creates the node on disk, or renames it to its name.
        /// </summary>
        internal void Save()
        {
            Write(_path);
            _path = Target;
        }

        internal void Delete()
        {
            Remove(UID);
        }

        /// <summary>
        /// Writes the node at <see cref="Target"/>: from <paramref name="i_From"/>, or new when that is null.
        /// </summary>
        protected abstract void Write(string i_From);

        protected abstract void Remove(string i_Path);

        internal static bool IsHidden(string i_Path)
        {
            return Path.GetFileName(i_Path).StartsWith(".");
        }
    }

    /// <summary>
    /// A folder: a part, and one of its revisions.
    /// </summary>
    public class FolderNode : FileSystemNode, IContainer, IProduct, IBranchable
    {
        public FolderNode(IServiceCRUDable i_Service, string i_Path, bool i_IsOnDisk = true)
        {
            Place(i_Service, Path.GetDirectoryName(i_Path), Path.GetFileName(i_Path), string.Empty, i_IsOnDisk);
            HasChildren = i_IsOnDisk && Directory.EnumerateFileSystemEntries(i_Path).Any(i_X => !IsHidden(i_X));
        }

        public bool HasChildren { get; set; }

        /// <summary>
        /// The revision this folder is, when it was read as one.
        /// </summary>
        public IBranch Branch { get; set; }

        protected override void Write(string i_From)
        {
            if (i_From == null)
            {
                Directory.CreateDirectory(Target);
            }
            else if (i_From != Target)
            {
                Directory.Move(i_From, Target);
            }
        }

        protected override void Remove(string i_Path)
        {
            Directory.Delete(i_Path, true);
        }
    }

    /// <summary>
    /// A file: a measurement routine, CAD model, inspection plan or other file by its extension.
    /// </summary>
    public abstract class FileNode : FileSystemNode, IFileRemoteCleanable
    {
        internal static readonly string[] CadExtensions = { ".igs", ".iges", ".stp", ".step", ".sat", ".x_t", ".dxf" };

        private readonly List<string> _sources = new List<string>();

        /// <summary>
        /// The file's local copy, in <see cref="FilePath"/>.
        /// </summary>
        public IList<string> FileNames => new List<string> { Path.Combine(FilePath, Name + Extension) };

        /// <summary>
        /// The folder of the local copy: the store's folder, drive and all, under the work folder.
        /// </summary>
        public string FilePath => Path.Combine(FolderExplorerService.WorkFolder, Folder.Replace(":", string.Empty).TrimStart('\\', '/'));

        /// <summary>
        /// Takes a file that a new node is created from: the first gives the node its extension, each is stored under the
        /// node's name with its own extension.
        /// </summary>
        public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            if (!_sources.Any())
            {
                Extension = Path.GetExtension(i_FilePath);
            }
            _sources.Add(i_FilePath);
        }

        /// <summary>
        /// Copies the file from the store to its local copy.
        /// </summary>
        public Task<bool> Download(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            Directory.CreateDirectory(FilePath);
            File.Copy(UID, FileNames[0], true);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Deletes the local copy, with its changes.
        /// </summary>
        public Task<bool> Purge(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            File.Delete(FileNames[0]);
            return Task.FromResult(true);
        }

        /// <summary>
        /// The file at <paramref name="i_Path"/>.
        /// </summary>
        internal static FileNode Of(IServiceCRUDable i_Service, string i_Path)
        {
            string extension = Path.GetExtension(i_Path).ToLowerInvariant();
            Type kind = extension == ".prg" ? typeof(IFileMeasurementRoutine)
                : CadExtensions.Contains(extension) ? typeof(IFileCAD)
                : extension == ".xml" ? typeof(IFileInspectionPlan) : typeof(IFileOther);
            return New(kind, i_Service, Path.GetDirectoryName(i_Path), Path.GetFileNameWithoutExtension(i_Path), Path.GetExtension(i_Path), true);
        }

        /// <summary>
        /// A file of the kind <paramref name="i_Kind"/> (one of the IFile interfaces).
        /// </summary>
        internal static FileNode New(Type i_Kind, IServiceCRUDable i_Service, string i_Folder, string i_Name, string i_Extension, bool i_IsOnDisk)
        {
            FileNode node = i_Kind == typeof(IFileMeasurementRoutine) ? new MeasurementRoutineFile()
                : i_Kind == typeof(IFileCAD) ? new CadFile()
                : i_Kind == typeof(IFileInspectionPlan) ? new InspectionPlanFile() : (FileNode)new OtherFile();
            node.Place(i_Service, i_Folder, i_Name, i_Extension, i_IsOnDisk);
            return node;
        }

        protected override void Write(string i_From)
        {
            if (i_From == null && !_sources.Any())
            {
                File.Create(Target).Dispose();
            }
            else if (i_From == null)
            {
                // A file of the same name is replaced: its new version.
                _sources.ForEach(i_X => File.Copy(i_X, Path.Combine(Folder, Name + Path.GetExtension(i_X)), true));
            }
            else if (i_From != Target)
            {
                File.Move(i_From, Target);
            }
        }

        protected override void Remove(string i_Path)
        {
            File.Delete(i_Path);
        }
    }

    public class MeasurementRoutineFile : FileNode, IFileMeasurementRoutine
    {
        public string RevisionUid { get; set; }
    }

    public class CadFile : FileNode, IFileCAD
    {
    }

    public class InspectionPlanFile : FileNode, IFileInspectionPlan
    {
    }

    public class OtherFile : FileNode, IFileOther
    {
    }

    /// <summary>
    /// A revision of a part: its number.
    /// </summary>
    public class Revision : IBranch
    {
        public Revision(int i_Number, string i_Path)
        {
            Name = i_Number.ToString();
            UID = i_Path;
        }

        public string Name { get; set; }

        public string UID { get; }
    }
}
