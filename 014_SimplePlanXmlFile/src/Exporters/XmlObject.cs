using System.Xml;

namespace SimplePlanXmlFile.Exporters {
	/// <summary>
	/// An object of a part program that writes itself as one element of a simple-plan XML file.
	/// </summary>
	public abstract class XmlObject {
		/// <summary>
		/// The writer of the plan file.
		/// </summary>
		public XmlWriter Writer { get; set; }

		protected XmlObject(XmlWriter i_XmlWriter) {
			Writer = i_XmlWriter;
		}

		/// <summary>
		/// Writes the object's element to the plan.
		/// </summary>
		public abstract void ToPlanXml();

		/// <summary>
		/// Writes the guid of the command.
		/// </summary>
		public void WriteGuid(string i_Guid) {
			Writer.WriteStartElement("guid");
			Writer.WriteAttributeString(Attributes.Names.Value, i_Guid);
			Writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the id of a feature that the object refers to.
		/// </summary>
		public void WriteRefId(string i_Id) {
			Writer.WriteStartElement("refId");
			Writer.WriteAttributeString(Attributes.Names.Value, i_Id);
			Writer.WriteEndElement();
		}
	}
}
