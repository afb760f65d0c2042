/*
 * One Update element: a version string and the name of its download-info file.
 */
using System;
using System.Xml.Serialization;

namespace Galvonia.Updater.Models.XmlSerialize
{
    [Serializable]
    public class XmlUpdate
    {
        #region Public Properties

        [XmlElement]
        public string RemoteDownloadInfoFilename { get; set; }

        [XmlElement("Version")]
        public string StringVersion { get; set; }

        /// <summary>
        /// Parsed again on each read; a null StringVersion throws ArgumentNullException, malformed
        /// text throws too.
        /// </summary>
        public Version Version { get { return new Version(StringVersion); } }

        public override string ToString()
        {
            return $"{StringVersion} : {RemoteDownloadInfoFilename}";
        }

        #endregion Public Properties
    }
}
