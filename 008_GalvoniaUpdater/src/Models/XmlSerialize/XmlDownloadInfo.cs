/*
 * Maps a DownloadInfo XML element to properties. The date and version arrive as strings and are
 * parsed on each read by XmlIgnore properties.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Galvonia.Updater.Models.XmlSerialize
{

    [XmlRoot("DownloadInfo")]
    public class XmlDownloadInfo
    {
        
        #region Public Properties

        [XmlElement]
        public string DisplayName { get; set; }

        [XmlElement("RemoteLocation")]
        public string RemoteFilename { get; set; }

        [XmlElement]
        public string LocalFilename { get; set; }

        [XmlElement]
        public string RemoteDate { get; set; }

        /// <summary>
        /// An empty RemoteDate gives DateTime.MinValue. Other text must match this
        /// invariant-culture 12-hour pattern with AM/PM exactly, or ParseExact throws
        /// FormatException.
        /// </summary>
        [XmlIgnore]
        public DateTime DateTime { get { return string.IsNullOrEmpty(RemoteDate) ? new DateTime() : DateTime.ParseExact(RemoteDate, "M/d/yyyy h:m:s tt", CultureInfo.InvariantCulture); } }

        [XmlElement]
        public string RemoteVersion { get; set; }

        /// <summary>
        /// An empty RemoteVersion gives 0.0; "1.2.3" gives 1.2.3, and malformed text throws.
        /// </summary>
        [XmlIgnore]
        public Version Version { get { return string.IsNullOrEmpty(RemoteVersion) ? new Version() : new Version(RemoteVersion); } }

        /// <summary>
        /// Both size properties are XmlIgnore, so code must set them after deserialization.
        /// </summary>
        [XmlIgnore]
        public double RemoteSize { get; set; }

        [XmlElement]
        public string LocalRunCommand { get; set; }

        [XmlElement]
        public string RemoteReleaseNotes { get; set; }

        [XmlIgnore]
        public long RemoteSizeBytes { get; set; }

        #endregion Public Properties

    }


}
