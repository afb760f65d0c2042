/*
 * Writes a legacy cylindricity dimension as one plan XML element with the first feature id, the
 * plus tolerance and its units, and a guid.
 */
using PCDLRN;
using System.Globalization;
using System.Xml;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacyCylindricity : Dimension
    {
        public LegacyCylindricity(Command i_Visitable, XmlWriter i_XmlWriter)
            : base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            WriteDimensionStartElement("cylindricity");

            Writer.WriteStartElement("featureId");
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Feat1);
            Writer.WriteEndElement();

            Writer.WriteStartElement("PTol");
            // Invariant culture formatting keeps the decimal point a period, so 0.03 is written as
            // "0.03" under any locale.
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
            // Must run while PTol is open so the units attach to it.
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            WriteGuid();
            Writer.WriteEndElement();
        }
    }
}
