/*
 * Writes a legacy angularity dimension as one plan XML element holding the first feature id, the
 * plus tolerance with its units, the datum reference and a guid.
 */
using PCDLRN;
using System.Globalization;
using System.Xml;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacyAngularity : Dimension
    {
        public LegacyAngularity(Command i_Visitable, XmlWriter i_XmlWriter)
            :base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            var dimensionCommand = Visitable.DimensionCommand;

            WriteDimensionStartElement("angularity");

            Writer.WriteStartElement("featureId");
            Writer.WriteAttributeString("value", dimensionCommand.Feat1);
            Writer.WriteEndElement();

            Writer.WriteStartElement("PTol");
            // Invariant culture keeps a period as the decimal separator, so 0.05 never becomes
            // "0,05" under a comma locale.
            Writer.WriteAttributeString("value", dimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
            // Runs before WriteEndElement, so the units land as an attribute of PTol.
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            WriteLegacyDatum();
            WriteGuid();
            Writer.WriteEndElement();
        }
    }
}
