// Stand-in for the service of an outside Honeycomb adapter (FolderExplorer): serves the folder tree under the
// RootFolder setting from this machine's disk; create, rename and delete act on disk.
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
    public partial class FolderExplorerService : IServiceCRUDable, IServiceSecurity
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
        /// Creates a folder named "New Folder" in the parent folder; a file of kind <typeparamref name="T"/> is created on
        /// disk when it is updated after a file was added to it.
        /// </summary>
        public Task<Tuple<INode, string>> Create<T>(IList<ISecurityToken> i_SecurityTokens, INode i_Parent, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : INode
        {
            string folder = (i_Parent as FolderNode)?.UID ?? RootFolder;
            if (typeof(IFile).IsAssignableFrom(typeof(T)))
            {
                return Task.FromResult(Tuple.Create((INode)FileNode.New(typeof(T), this, folder, string.Empty, string.Empty, false), (string)null));
            }

            string name = "New Folder";
            for (int x = 2; Directory.Exists(Path.Combine(folder, name)); x++)
            {
                name = $"New Folder ({x})";
            }
            var node = new FolderNode(this, Path.Combine(folder, name), false);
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

            IList<INode> nodes = Directory.GetDirectories(folder).Select(i_X => (INode)new FolderNode(this, i_X))
                .Concat(Directory.GetFiles(folder).Select(i_X => FileNode.Of(this, i_X))).ToList();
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

        #region Private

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
