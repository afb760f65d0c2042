using System;
using Galvonia.Updater.Utilities;

namespace Galvonia.Updater.Models
{
    /// <summary>
    /// A folder on the update server with its update list, and the installed version it updates.
    /// </summary>
    public class UpdateObject : IUpdateObject
    {
        /// <summary>
        /// The name of the update list in the folder.
        /// </summary>
        public const string UpdatesFilename = "Updates.xml";

        public Version CurrentVersion { get; set; }

        public string LocalDestinationPath { get; set; }

        public string LocalFullFilename => MPath.PathCombine(LocalDestinationPath, UpdatesFilename);

        public string Name { get; set; }

        public string RemoteFullFilename => $"{Name}/{UpdatesFilename}";

        public ICoreSettings Settings { get; set; }
    }
}
