/*
 * Writes a location dimension into plan XML as a "location" element holding reference ids, one
 * axis child per axis command, and the guid. The axis commands are read from the commands that
 * follow the location command in the program, using the cursor returned by Utility.CloneCommand,
 * until the end-location marker or a non-dimension command is reached. Each axis command's type is
 * mapped to a short axis name, and its plus and minus tolerances become PTol and MTol children.
 */
using System.Globalization;
using System.Xml;
using SimplePlanXmlFile.Exporters;
using SimplePlanXmlFile.Properties;

namespace SimplePlanXmlFile.Dimensions {
	public class Location : Dimension {
		public Location(PCDLRN.Command i_Visitable, XmlWriter i_XmlWriter) : base(i_Visitable, i_XmlWriter) {
			Visitable = i_Visitable;
		}

		/// <summary>
		/// Children are written in a fixed order: reference ids, then axes, then guid, before the
		/// location element is closed.
		/// </summary>
		public override void ToPlanXml() {
			WriteDimensionStartElement("location");
			WriteRefIds();
			ExportAxes();
			WriteGuid();
			Writer.WriteEndElement(); // location
		}

		/// <summary>
		/// Writes one axis element per dimension command that follows the location command, for
		/// example an X axis with Plus 0.1 and Minus 0.05 gives axis value "X" with PTol "0.1" and
		/// MTol "0.05".
		/// </summary>
		private void ExportAxes() {
			PCDLRN.Command dimensionCommand = Utility.CloneCommand(Visitable);
			// The loop ends when there is no next command or the next one is not a dimension, so a
			// location with no axis commands writes no axis elements.
			while (dimensionCommand.Next() && dimensionCommand.IsDimension) {
				// The end-location command closes this dimension's axis list; it gets no axis
				// element and ends the walk at once.
				if (dimensionCommand.Type == PCDLRN.OBTYPE.DIMENSION_END_LOCATION) {
					return;
				}

				Writer.WriteStartElement("axis");
				Writer.WriteAttributeString("value", GetAxisString(dimensionCommand.Type));
				Writer.WriteStartElement("PTol");
				// Invariant culture keeps the decimal point as "." whatever the machine's locale,
				// so the values parse the same everywhere.
				Writer.WriteAttributeString("value", dimensionCommand.DimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
				Writer.WriteEndElement(); // PTol
				Writer.WriteStartElement("MTol");
				Writer.WriteAttributeString("value", dimensionCommand.DimensionCommand.Minus.ToString(CultureInfo.InvariantCulture));
				Writer.WriteEndElement(); // MTol
				Writer.WriteEndElement(); // axis
			}
		}

		/// <summary>
		/// Maps each location axis command type to the short name written in the axis value
		/// attribute.
		/// </summary>
		private string GetAxisString(PCDLRN.OBTYPE i_Type) {
			switch (i_Type) {
				case PCDLRN.OBTYPE.DIMENSION_A_LOCATION:          return "A";
				case PCDLRN.OBTYPE.DIMENSION_D_LOCATION:          return "D";
				case PCDLRN.OBTYPE.DIMENSION_FLATNESS_LOCATION:   return "flatness";
				case PCDLRN.OBTYPE.DIMENSION_H_LOCATION:          return "H";
				case PCDLRN.OBTYPE.DIMENSION_L_LOCATION:          return "L";
				case PCDLRN.OBTYPE.DIMENSION_PA_LOCATION:         return "PA";
				case PCDLRN.OBTYPE.DIMENSION_PD_LOCATION:         return "PD";
				case PCDLRN.OBTYPE.DIMENSION_PR_LOCATION:         return "PR";
				case PCDLRN.OBTYPE.DIMENSION_R_LOCATION:          return "R";
				case PCDLRN.OBTYPE.DIMENSION_ROUNDNESS_LOCATION:  return "roundness";
				case PCDLRN.OBTYPE.DIMENSION_RS_LOCATION:         return "RS";
				case PCDLRN.OBTYPE.DIMENSION_RT_LOCATION:         return "RT";
				case PCDLRN.OBTYPE.DIMENSION_S_LOCATION:          return "S";
				case PCDLRN.OBTYPE.DIMENSION_T_LOCATION:          return "T";
				case PCDLRN.OBTYPE.DIMENSION_V_LOCATION:          return "V";
				case PCDLRN.OBTYPE.DIMENSION_X_LOCATION:          return "X";
				case PCDLRN.OBTYPE.DIMENSION_Y_LOCATION:          return "Y";
				case PCDLRN.OBTYPE.DIMENSION_Z_LOCATION:          return "Z";
				// Any unmapped command type writes this resource text as the axis value instead of
				// throwing, so the export still completes.
				default:                                          return Resources.SimplePlanFile_AxisOutOfRange_Message;
			}
		}
	}
}
