/*
 * Carries one home page entry, an adapter identity and a display name, serialized as the XML
 * elements Identity and Name.
 */
namespace Beehive.Models
{
    public class HomePageItem
    {
        #region Public Properties

        [System.Xml.Serialization.XmlElement(ElementName = "Identity")]
        public string Identity { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        #endregion
    }
}
