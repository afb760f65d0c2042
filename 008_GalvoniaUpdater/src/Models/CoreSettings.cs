/*
 * Mutable settings bag behind ICoreSettings, with no validation, so each value is whatever the
 * creator assigns.
 */
using System;
using System.Collections.Generic;

namespace Galvonia.Updater.Models
{
    /// <summary>
    /// The settings of the updater: the server, the folders to look for updates in and the host program.
    /// </summary>
    public class CoreSettings : ICoreSettings
    {
        public string BuildBitString { get; set; }

        public string CultureLanguage { get; set; }

        public string CustomAnalyticsFile { get; set; }

        public DateTime CutoffDate { get; set; }

        public bool IsEmbeddedUi { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsShowOnlyIfUpdateAvailable { get; set; }

        public bool IsTopMost { get; set; }

        /// <summary>
        /// Kept as a plain string and sent with Username as network credentials whenever Username
        /// is set.
        /// </summary>
        public string Password { get; set; }

        public string ProcessName { get; set; }

        public bool AlwaysForceTerminateProccess { get; set; }

        /// <summary>
        /// Starts as an empty list, so collection initializers can add folders without assigning
        /// one, and readers see null only if a caller sets it.
        /// </summary>
        public List<IUpdateObject> RemoteUpdateFolders { get; set; } = new List<IUpdateObject>();

        public string Server { get; set; }

        public bool ShutdownAfterInstall { get; set; }

        public string Skin { get; set; }

        public string Username { get; set; }
    }
}
