using System;
using System.Globalization;
using PCDLRN;

namespace SimplePlanXmlFile.Construction {
	public partial class OffsetPoint {
		/// <summary>
		/// Writes the id of the feature the point is offset from.
		/// </summary>
		public void WriteRefId() {
			WriteRefId(Convert.ToString(Visitable[ENUM_FIELD_TYPES.REF_ID, 0], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes the x, y and z offset of the point from that feature.
		/// </summary>
		public void WriteOffset() {
			Writer.WriteStartElement(Attributes.Names.Offset);
			Writer.WriteAttributeString(Attributes.Names.X, Convert.ToString(Visitable[ENUM_FIELD_TYPES.OFFSET, 0], CultureInfo.InvariantCulture));
			Writer.WriteAttributeString(Attributes.Names.Y, Convert.ToString(Visitable[ENUM_FIELD_TYPES.OFFSET, 1], CultureInfo.InvariantCulture));
			Writer.WriteAttributeString(Attributes.Names.Z, Convert.ToString(Visitable[ENUM_FIELD_TYPES.OFFSET, 2], CultureInfo.InvariantCulture));
			Writer.WriteEndElement();
		}
	}
}
