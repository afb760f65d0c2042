using Honeycomb.Sdk.v1_0;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using NuGet;
using System.IO;
using WpfWebUpdaterMVVM.Utility;
using Beehive.Models;

namespace Beehive.Services
{
    /// <summary>
    /// Utility class for processing Adapters/Add-ons.
    /// </summary>
    public static class AdapterService
    {
        /// <summary>
        /// Grants the machine's users read and execute access to the specified path (the add-ons they load); only
        /// administrators change it.
        /// </summary>
        /// <param name="i_FullPath">Complete directory Path.</param>
        public static void GrantAccess(string i_FullPath)
        {
            // The rule is added to the directory's existing access list. Nothing changes on disk
            // until SetAccessControl below.
            var directoryInfo = new DirectoryInfo(i_FullPath);
            var directorySecurity = directoryInfo.GetAccessControl();

            // With NoPropagateInherit, the rule reaches the folder's direct files and subfolders
            // but not their children.
            directorySecurity.AddAccessRule(
                new FileSystemAccessRule(
                    new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    FileSystemRights.ReadAndExecute,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.NoPropagateInherit,
                    AccessControlType.Allow));

            directoryInfo.SetAccessControl(directorySecurity);
        }

        /// <summary>
        /// Gets the package from a path.
        /// </summary>
        /// <param name="i_AdapterFilename">The adapter filename.</param>
        /// <returns>The package</returns>
        public static IPackage GetPackageFromPath(string i_AdapterFilename)
        {
            // Only the top level of the folder is searched. If several .nupkg files exist, the
            // first one returned is used, and GetFiles does not guarantee an order.
            var pathToPackage = Directory.GetFiles(i_AdapterFilename, "*.nupkg").FirstOrDefault();
            if (pathToPackage == null)
            {
                throw new Exception("Add-on not valid");
            }

            return new ZipPackage(pathToPackage);
        }   

        /// <summary>
        /// Moves the adapter folder.
        /// </summary>
        /// <param name="i_PackageFolder">The package folder.</param>
        /// <param name="i_TempFolder">The temporary folder.</param>
        public static void MoveAdapterFolder(string i_PackageFolder, string i_TempFolder)
        {
            //if the directory doesn't exist, we create it
            if (!Directory.Exists(i_TempFolder))
            {
                Directory.CreateDirectory(i_TempFolder);
                // Access is granted only to folders created here, including subfolders created by
                // the recursive calls. A destination that already exists keeps its current access
                // list.
                GrantAccess(i_TempFolder);
            }
            //Get filenames from folder
            foreach (var filename in Directory.GetFiles(i_PackageFolder))
            {
                var fileName = Path.GetFileName(filename);
                var newFilename = Path.Combine(i_TempFolder, fileName);
                //if it doesn't exist, we copy and we overwrite if it exists
                File.Copy(filename, newFilename, true);
            }

            //recursively move all the folders to the repository
            foreach (var directory in Directory.GetDirectories(i_PackageFolder))
            {
                var directoryName = Path.GetFileName(directory);
                var newDirectory = Path.Combine(i_TempFolder, directoryName);
                MoveAdapterFolder(directory, newDirectory);
            }

            // The source is deleted only after every file and subfolder has been copied, so a
            // failed copy leaves it in place.
            Directory.Delete(i_PackageFolder, true);
        }

        /// <summary>
        /// Creates the repo from a path
        /// </summary>
        public static List<IPackageRepository> CreatePackageRepositories(
                string i_Path)
        {
            // The split is on each comma and space separately, so "a, b" yields "a", "" and "b",
            // and the empty entry is dropped. A path containing a space becomes two entries.
            var aggRepo = new List<IPackageRepository>(i_Path
                .Split(", ".ToCharArray())
                .Where(repoPath => !repoPath.IsNullOrEmpty())
                .Select(repoPath => PackageRepositoryFactory.Default.CreateRepository(repoPath))
                .ToList());
            // The loop runs over a copy so that removing entries does not break the enumeration.
            foreach (var repo in aggRepo.ToList())
            {
                try
                {
                    // Reading Source serves only as a probe, and its value is discarded. Any
                    // repository whose Source throws is removed.
                    var test = repo.Source.IsNullOrEmpty();
                }
                catch
                {
                    aggRepo.Remove(repo);
                }
            }
            return aggRepo;
        }

        /// <summary>
        /// Creates the complex repository. composed by all the repositories that
        /// could be a valid link for the Adapter searching.
        /// </summary>
        /// <returns>
        /// Package repository.
        /// </returns>
        public static AggregateRepository CreateComplexRepository(string i_Path)
        {
            // IgnoreFailingRepositories lets the aggregate skip a repository that fails during a
            // query instead of throwing.
            var aggRepo = new AggregateRepository(CreatePackageRepositories(i_Path))
            {
                IgnoreFailingRepositories = true
            };
            aggRepo.Logger = new NuGetLogger();
            return aggRepo;
        }
	}
}
