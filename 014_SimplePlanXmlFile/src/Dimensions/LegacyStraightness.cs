/*
 * Writes a legacy straightness dimension as one plan XML element carrying the first feature id,
 * the plus tolerance with units, and a guid.
 */
using PCDLRN;
using System.Xml;
using System.Globalization;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacyStraightness : Dimension
    {
        public LegacyStraightness(Command i_Visitable, XmlWriter i_XmlWriter)
            :base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            WriteDimensionStartElement("straightness");

            Writer.WriteStartElement("featureId");
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Feat1);
            Writer.WriteEndElement();

            Writer.WriteStartElement("PTol");
            // Invariant culture gives a period decimal separator, so 0.01 stays "0.01" under any
            // locale.
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
            // Must come before WriteEndElement so the units belong to PTol.
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            WriteGuid();
            Writer.WriteEndElement();
        }
    }
}
