// Stand-in for the nodes of an outside Honeycomb adapter (FolderExplorer): the folders and files on this machine's disk.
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
    /// A folder or file; <see cref="Save"/> gives it its name on disk.
    /// </summary>
    public abstract class FileSystemNode : IParentService
    {
        private string _path;

        public IServiceCRUDable ParentService { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The path on disk.
        /// </summary>
        public string UID => _path ?? Target;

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
    }

    /// <summary>
    /// A folder.
    /// </summary>
    public class FolderNode : FileSystemNode, IContainer, IProduct
    {
        public FolderNode(IServiceCRUDable i_Service, string i_Path, bool i_IsOnDisk = true)
        {
            Place(i_Service, Path.GetDirectoryName(i_Path), Path.GetFileName(i_Path), string.Empty, i_IsOnDisk);
            HasChildren = i_IsOnDisk && Directory.EnumerateFileSystemEntries(i_Path).Any();
        }

        public bool HasChildren { get; set; }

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
    public abstract class FileNode : FileSystemNode, IFileRemote
    {
        private static readonly string[] CadExtensions = { ".igs", ".iges", ".stp", ".step", ".sat", ".x_t", ".dxf" };

        private string _source;

        public IList<string> FileNames => new List<string> { Name + Extension };

        public string FilePath => Folder;

        /// <summary>
        /// Takes the file that a new node is created from.
        /// </summary>
        public void AddFile(string i_FilePath, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            _source = i_FilePath;
            Extension = Path.GetExtension(i_FilePath);
        }

        /// <summary>
        /// The file is on this machine already: whether it is there.
        /// </summary>
        public Task<bool> Download(CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return Task.FromResult(File.Exists(UID));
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
            if (i_From == null)
            {
                File.Copy(_source, Target);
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
}
