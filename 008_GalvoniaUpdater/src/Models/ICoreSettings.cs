/*
 * Settings for one updater run: server and credentials, target process and termination, UI flags
 * such as top-most, embedded and read-only, and the remote update folders.
 */
using Galvonia.Updater.Models.XmlSerialize;
using System;
using System.Collections.Generic;

namespace Galvonia.Updater.Models
{
    public interface ICoreSettings
    {
        string BuildBitString { get; set; }

        string CultureLanguage { get; set; }

        string CustomAnalyticsFile { get; set; }

        DateTime CutoffDate { get; set; }

        bool IsEmbeddedUi { get; set; }

        bool IsReadOnly { get; set; }

        bool IsShowOnlyIfUpdateAvailable { get; set; }

        bool IsTopMost { get; set; }

        string Password { get; set; }

        string ProcessName { get; set; }

        bool AlwaysForceTerminateProccess { get; set; }

        /// <summary>
        /// Each entry is an IUpdateObject whose Settings property is typed as this interface, so
        /// entries can point back to these settings.
        /// </summary>
        List<IUpdateObject> RemoteUpdateFolders { get; set; }

        string Server { get; set; }

        bool ShutdownAfterInstall { get; set; }

        string Skin { get; set; }

        string Username { get; set; }
    }
}
