/*
 * Writes an offset-point feature: id and type attributes, a single reference id instead of the
 * reference-id list, the offset, then the guid, closing the element itself.
 */
using System.Xml;

namespace SimplePlanXmlFile.Construction {
	public partial class OffsetPoint : ConstructedFeature {
		public OffsetPoint(PCDLRN.Command i_Visitable, XmlWriter i_XmlWriter) : base(i_Visitable, i_XmlWriter) {
			Visitable = i_Visitable;
		}

		public override void ToPlanXml() {
			Writer.WriteStartElement("feature");
			Writer.WriteAttributeString("id", Visitable.ID);
			Writer.WriteAttributeString("type", GetXmlType());
			WriteRefId();
			WriteOffset();
			WriteGuid();
			Writer.WriteEndElement();
		}

		public override string GetXmlType() {
			return "offsetPoint";
		}
	}
}
