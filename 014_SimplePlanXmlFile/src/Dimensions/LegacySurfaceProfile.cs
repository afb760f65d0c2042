/*
 * Writes a legacy surface profile dimension as one plan XML element with the first feature id,
 * separate plus and minus tolerances each with units, and a guid.
 */
using System.Globalization;
using System.Xml;
using PCDLRN;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacySurfaceProfile : Dimension
    {
        public LegacySurfaceProfile(Command i_Visitable, XmlWriter i_XmlWriter)
            :base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            WriteDimensionStartElement("surfaceProfile");

            Writer.WriteStartElement("featureId");
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Feat1);
            Writer.WriteEndElement();

            Writer.WriteStartElement("PTol");
            // Invariant culture keeps the period separator, so 0.25 is written as "0.25".
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            // Minus is written in its own element, so a profile with plus 0.2 and minus 0.1 keeps
            // both values.
            Writer.WriteStartElement("MTol");
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Minus.ToString(CultureInfo.InvariantCulture));
            // Repeated because each tolerance element needs its own units attribute before it
            // closes.
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            WriteGuid();
            Writer.WriteEndElement();
        }
    }
}
