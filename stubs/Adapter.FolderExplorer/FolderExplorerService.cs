// Stand-in for the service of an outside Honeycomb adapter (FolderExplorer): serves the folder tree under the
// RootFolder setting from this machine's disk as its store; create, rename and delete act on disk, a folder's revisions
// are hidden folders in it, thumbnails hidden image files beside their node.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// The folders and files under <see cref="RootFolder"/>: folders are containers, files are nodes by extension.
    /// </summary>
    public partial class FolderExplorerService : IServiceCRUDable, IServiceSecurity, IServiceBranchable, IServiceThumbnailLoad, IServiceThumbnailUpdate
    {
        /// <summary>
        /// The settings section of the adapter (Galvonia's Settings).
        /// </summary>
        internal const string Section = "FolderExplorer";

        public string Identity => "FolderExplorer";

        public string Name => "Folder Explorer";

        /// <summary>
        /// The folder the tree starts at: setting RootFolder of section FolderExplorer, by default the user's documents.
        /// </summary>
        public static string RootFolder => Settings.Get(Section, "RootFolder", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));

        /// <summary>
        /// The folder that files are downloaded to: setting WorkFolder of section FolderExplorer, by default FolderExplorerWork
        /// in the program's settings folder.
        /// </summary>
        public static string WorkFolder => Settings.Get<string>(Section, "WorkFolder", null) ?? Path.Combine(Settings.Get<string>("SettingsPath"), "FolderExplorerWork");

        /// <summary>
        /// The start of the names of the hidden folders in a part's folder that hold its revisions after the first, which is
        /// the part's folder itself: ".revision2", ".revision3", ...
        /// </summary>
        private const string RevisionPrefix = ".revision";

        /// <summary>
        /// Creates a folder named "New Folder", or an empty CAD file "New CAD.igs", in the parent folder (a part's
        /// revision); any other file of kind <typeparamref name="T"/> is created on disk when it is updated after a file was
        /// added to it. A file as the parent gets a new version: the new file goes beside it.
        /// </summary>
        public Task<Tuple<INode, string>> Create<T>(IList<ISecurityToken> i_SecurityTokens, INode i_Parent, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : INode
        {
            string folder = (i_Parent as FolderNode)?.UID ?? (i_Parent as FileNode)?.Folder ?? RootFolder;
            bool isCad = typeof(T) == typeof(IFileCAD);
            if (typeof(IFile).IsAssignableFrom(typeof(T)) && !isCad)
            {
                return Task.FromResult(Tuple.Create((INode)FileNode.New(typeof(T), this, folder, string.Empty, string.Empty, false), (string)null));
            }

            string first = isCad ? "New CAD" : "New Folder";
            string extension = isCad ? FileNode.CadExtensions[0] : string.Empty;
            string name = first;
            for (int x = 2; Directory.Exists(Path.Combine(folder, name + extension)) || File.Exists(Path.Combine(folder, name + extension)); x++)
            {
                name = $"{first} ({x})";
            }
            FileSystemNode node = isCad ? FileNode.New(typeof(IFileCAD), this, folder, name, extension, false) : (FileSystemNode)new FolderNode(this, Path.Combine(folder, name), false);
            var saved = Try(node.Save);
            return Task.FromResult(Tuple.Create(saved.Item1 ? (INode)node : null, saved.Item2));
        }

        /// <summary>
        /// The folders and files in the parent folder (the root folder for none); null and why when the folder is missing.
        /// </summary>
        public Task<Tuple<IList<INode>, string>> Read<T>(IList<ISecurityToken> i_SecurityTokens, INode i_Parent = null, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : INode
        {
            string folder = (i_Parent as FolderNode)?.UID ?? RootFolder;
            if (!Directory.Exists(folder))
            {
                return Task.FromResult(Tuple.Create((IList<INode>)null, $"The folder {folder} does not exist."));
            }

            IList<INode> nodes = Directory.GetDirectories(folder).Where(i_X => !FileSystemNode.IsHidden(i_X)).Select(i_X => (INode)new FolderNode(this, i_X))
                .Concat(Directory.GetFiles(folder).Where(i_X => !FileSystemNode.IsHidden(i_X)).Select(i_X => FileNode.Of(this, i_X))).ToList();
            return Task.FromResult(Tuple.Create(nodes, (string)null));
        }

        /// <summary>
        /// Renames the node on disk to its name, or writes a new file.
        /// </summary>
        public Task<Tuple<bool, string>> Update(IList<ISecurityToken> i_SecurityTokens, INode i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return Task.FromResult(Try(((FileSystemNode)i_Node).Save));
        }

        /// <summary>
        /// Deletes the node from disk, a folder with all it holds.
        /// </summary>
        public Task<Tuple<bool, string>> Delete(IList<ISecurityToken> i_SecurityTokens, INode i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return Task.FromResult(Try(((FileSystemNode)i_Node).Delete));
        }

        /// <summary>
        /// The folder or file at the path <paramref name="i_UniqueIdentifier"/>; null when there is none.
        /// </summary>
        public Task<INode> ReadFromUniqueIdentifier(IList<ISecurityToken> i_SecurityTokens, string i_UniqueIdentifier, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            INode node = Directory.Exists(i_UniqueIdentifier) ? new FolderNode(this, i_UniqueIdentifier)
                : File.Exists(i_UniqueIdentifier) ? FileNode.Of(this, i_UniqueIdentifier) : null;
            return Task.FromResult(node);
        }

        /// <summary>
        /// A logged in user may do everything.
        /// </summary>
        public bool IsAllowableActivity(IList<ISecurityToken> i_SecurityTokens, IPermission i_Permission, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return i_SecurityTokens != null && i_SecurityTokens.Any();
        }

        /// <summary>
        /// The revisions of the part whose folder, or one of whose revisions, <paramref name="i_Node"/> is: the first is the
        /// part's folder.
        /// </summary>
        public Task<Tuple<IList<IBranchable>, string>> ReadAll(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            IList<IBranchable> revisions = Revisions(PartFolder(i_Node)).Select(i_X => Revision(i_X.Item1, i_X.Item2)).ToList();
            return Task.FromResult(Tuple.Create(revisions, (string)null));
        }

        /// <summary>
        /// Creates the part's next revision, empty.
        /// </summary>
        public Task<Tuple<IBranchable, string>> CreateNext(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            string part = PartFolder(i_Node);
            int number = Revisions(part).Max(i_X => i_X.Item1) + 1;
            string path = Path.Combine(part, RevisionPrefix + number);
            var created = Try(() => Directory.CreateDirectory(path));
            return Task.FromResult(Tuple.Create(created.Item1 ? Revision(number, path) : null, created.Item2));
        }

        /// <summary>
        /// Deletes the revision with its files; the first, the part's folder, stays.
        /// </summary>
        public Task<Tuple<bool, string>> DeleteAt(IList<ISecurityToken> i_SecurityTokens, IBranchable i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            return Task.FromResult(PartFolder(i_Node) == i_Node.UID
                ? Tuple.Create(false, "The first revision of a part cannot be deleted.")
                : Try(() => Directory.Delete(i_Node.UID, true)));
        }

        /// <summary>
        /// Keeps a copy of the image as the node's thumbnail.
        /// </summary>
        public Task<bool> UpdateThumbnail(IList<ISecurityToken> i_SecurityTokens, INode i_Node, string i_ImageFullFilename, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            if (!(i_Node is FileSystemNode node))
            {
                return Task.FromResult(false);
            }

            File.Copy(i_ImageFullFilename, node.ThumbnailFile, true);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Loads the node's thumbnail into its Data; false when it has none.
        /// </summary>
        public Task<bool> ThumbnailLoad(IList<ISecurityToken> i_SecurityTokens, IHasThumbnail i_Node, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            if (!(i_Node is FileSystemNode node) || !File.Exists(node.ThumbnailFile))
            {
                return Task.FromResult(false);
            }

            node.Data = global::FolderExplorer.Views.Thumbnail.Load(node.ThumbnailFile);
            return Task.FromResult(true);
        }

        #region Private

        /// <summary>
        /// The folder of the part: the revision's part folder, or the node itself.
        /// </summary>
        private static string PartFolder(INode i_Node)
        {
            return Path.GetFileName(i_Node.UID).StartsWith(RevisionPrefix) ? Path.GetDirectoryName(i_Node.UID) : i_Node.UID;
        }

        /// <summary>
        /// The numbers and folders of the part's revisions, in order.
        /// </summary>
        private static IEnumerable<Tuple<int, string>> Revisions(string i_Part)
        {
            return new[] { Tuple.Create(1, i_Part) }.Concat(Directory.GetDirectories(i_Part, RevisionPrefix + "*")
                .Select(i_X => Tuple.Create(int.TryParse(Path.GetFileName(i_X).Substring(RevisionPrefix.Length), out int number) ? number : 0, i_X))
                .Where(i_X => i_X.Item1 > 1).OrderBy(i_X => i_X.Item1));
        }

        private IBranchable Revision(int i_Number, string i_Path)
        {
            return new FolderNode(this, i_Path) { Branch = new Revision(i_Number, i_Path) };
        }

        /// <summary>
        /// Runs the disk operation: whether it succeeded, and why not.
        /// </summary>
        private static Tuple<bool, string> Try(Action i_Operation)
        {
            try
            {
                i_Operation();
                return Tuple.Create(true, (string)null);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return Tuple.Create(false, e.Message);
            }
        }

        #endregion
    }
}
