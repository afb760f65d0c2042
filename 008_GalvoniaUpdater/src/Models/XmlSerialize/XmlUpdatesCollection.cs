/*
 * Root of an Updates XML document: baseline attributes plus one XmlUpdate per Update element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galvonia.Updater.Models.XmlSerialize
{
    [XmlRoot("Updates")]
    [System.Serializable]
    public class XmlUpdatesCollection
    {
        #region Public Properties

        [XmlAttribute]
        public int BaseLineVersion { get; set; }

        [XmlAttribute]
        public string BaseLineInfoFilename { get; set; }

        [XmlElement]
        public List<XmlUpdate> Update { get; set; }

        /// <summary>
        /// Never read from XML; code assigns it after deserializing.
        /// </summary>
        [XmlIgnore]
        public IUpdateObject OriginatingUpdateObject { get; set; }

        #endregion Public Properties
    }
}
