using System;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services;

namespace WpfWebUpdaterMVVM.Model
{
    /// <summary>
    /// The updater settings of a program in a form that is written to a file and handed to the updater host.
    /// </summary>
    public class SerializableSettings
    {
        /// <summary>The address of the update server: http(s), file:// or a folder.</summary>
        public string Server { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public DateTime CutoffDate { get; set; }

        /// <summary>The process that is closed before an update is installed.</summary>
        public string ProcessName { get; set; }

        public bool IsEmbeddedUi { get; set; }

        public bool IsTopMost { get; set; }

        /// <summary>The folder on the server that holds the update list of the program.</summary>
        public string UpdateFolderName { get; set; }

        /// <summary>The installed version of the program.</summary>
        public string UpdateFolderCurrentVersion { get; set; }

        public string Skin { get; set; }

        /// <summary>The updater host program that shows the updates.</summary>
        public string WebUpdaterHostFilename { get; set; }

        public string BuildBitString { get; set; }

        public string CultureLanguage { get; set; }

        /// <summary>
        /// The settings the updater works with, with the update folder stored below the local application data.
        /// </summary>
        public ICoreSettings ToCoreSettings()
        {
            return new CoreSettings
                   {
                       Server = Server,
                       Username = Username,
                       Password = Password,
                       CutoffDate = CutoffDate,
                       ProcessName = ProcessName,
                       IsEmbeddedUi = IsEmbeddedUi,
                       IsTopMost = IsTopMost,
                       Skin = Skin,
                       BuildBitString = BuildBitString,
                       CultureLanguage = CultureLanguage,
                       RemoteUpdateFolders =
                       {
                           new UpdateObject
                           {
                               Name = UpdateFolderName,
                               CurrentVersion = new Version(UpdateFolderCurrentVersion),
                               LocalDestinationPath = LocalStorageService.GetLocalPathForFile(null, UpdateFolderName)
                           }
                       }
                   };
        }
    }
}
