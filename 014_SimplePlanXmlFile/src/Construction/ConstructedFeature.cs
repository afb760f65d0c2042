/*
 * Writes one constructed feature of a measurement program into plan XML through the shared
 * XmlWriter. ToPlanXml opens a "feature" element carrying the command's id and type, adds
 * reference ids, then the command guid, and closes the element. Subclasses that only override
 * GetXmlType change just the type attribute; any that override ToPlanXml must open and close the
 * element themselves.
 */
using System.Globalization;
using System.Xml;
using PCDLRN;
using SimplePlanXmlFile.Exporters;

namespace SimplePlanXmlFile.Construction {
	public partial class ConstructedFeature : XmlObject {
		public PCDLRN.Command Visitable { get; set; }

		public ConstructedFeature(PCDLRN.Command i_Visitable, XmlWriter i_XmlWriter) : base(i_XmlWriter) {
			Visitable = i_Visitable;
		}

		public override void ToPlanXml() {
			WriteCommonHeader();
			WriteGuid();
			Writer.WriteEndElement();
		}

		/// <summary>
		/// Leaves the feature element open, so the caller must write any children and then call
		/// WriteEndElement to keep the XML balanced.
		/// </summary>
		public void WriteCommonHeader() {
			Writer.WriteStartElement("feature");
			Writer.WriteAttributeString("id", Visitable.ID);
			Writer.WriteAttributeString("type", GetXmlType());
			WriteRefIds();
		}

		/// <summary>
		/// Fallback type written for a feature whose class does not override this method.
		/// </summary>
		public virtual string GetXmlType() {
			return "none";
		}

		/// <summary>
		/// Attributes go out as k, j, i in that order, each with invariant culture so 0.5 is
		/// written "0.5" on every locale; a null or empty i_Type omits the type attribute.
		/// </summary>
		public void WriteVector(double i_I, double i_J, double i_K, string i_Type) {
			Writer.WriteStartElement("vector");
			if (!string.IsNullOrEmpty(i_Type)) {
				Writer.WriteAttributeString("type", i_Type);
			}
			Writer.WriteAttributeString("k", i_K.ToString(CultureInfo.InvariantCulture));
			Writer.WriteAttributeString("j", i_J.ToString(CultureInfo.InvariantCulture));
			Writer.WriteAttributeString("i", i_I.ToString(CultureInfo.InvariantCulture));
			Writer.WriteEndElement(); // vector
		}

		public void WriteGuid() {
			// With no command there is nothing to take a guid from, so no guid is written.
			if (Visitable == null) {
				return;
			}
			WriteGuid(Utility.GetCommandGuid(Visitable));
		}
	}
}
