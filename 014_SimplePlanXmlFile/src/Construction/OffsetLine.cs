/*
 * Writes an offset-line feature with its own element layout: id and type attributes, then the
 * theoretical surface vector as a child, then reference ids and the guid, closing the element at
 * the end.
 */
using System.Xml;

namespace SimplePlanXmlFile.Construction {
	public class OffsetLine : ConstructedFeature {
		public OffsetLine(PCDLRN.Command i_Visitable, XmlWriter i_XmlWriter) : base(i_Visitable, i_XmlWriter) {
			Visitable = i_Visitable;
		}

		public override void ToPlanXml() {
			Writer.WriteStartElement("feature");
			Writer.WriteAttributeString("id", Visitable.ID);
			Writer.WriteAttributeString("type", GetXmlType());
			// Zero defaults are needed because GetVector fills these three values by ref.
			double xNormal = 0, yNormal = 0, zNormal = 0;
			// Reads the theoretical, not measured, surface vector of the feature command.
			Visitable.FeatureCommand.GetVector(PCDLRN.FVECTOR_TYPES.FVECTOR_SURFACE_VECTOR
			                              , PCDLRN.FDATA_DATASET.FDATA_THEO
			                              , ref xNormal
			                              , ref yNormal
			                              , ref zNormal);
			// The vector child comes before the reference ids, so this element's child order
			// differs from the base layout.
			WriteVector(xNormal, yNormal, zNormal, "surface");
			WriteRefIds();
			WriteGuid();
			Writer.WriteEndElement(); //Feature
		}

		public override string GetXmlType() {
			return "offsetLine";
		}
	}
}
