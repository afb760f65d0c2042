/*
 * Writes a legacy symmetry dimension as one plan XML element with the first feature id, the plus
 * tolerance with units, an optional second feature reference and a guid.
 */
using System.Globalization;
using PCDLRN;
using System.Xml;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacySymmetry : Dimension
    {
        public LegacySymmetry(Command i_Visitable, XmlWriter i_XmlWriter)
            :base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            WriteDimensionStartElement("symmetry");

            Writer.WriteStartElement("featureId");
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Feat1);
            Writer.WriteEndElement();

            Writer.WriteStartElement("PTol");
            // Invariant culture formatting keeps "0.05" from becoming "0,05" under a comma locale.
            Writer.WriteAttributeString("value", Visitable.DimensionCommand.Plus.ToString(CultureInfo.InvariantCulture));
            // Runs while PTol is open so the units attach to it.
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();

            // The second feature is written only when Feat2 is neither null nor empty, so a
            // symmetry with one feature has no WriteRefId output.
            if (!string.IsNullOrEmpty(Visitable.DimensionCommand.Feat2))
            {
                WriteRefId(Visitable.DimensionCommand.Feat2);
            }

            WriteGuid();
            Writer.WriteEndElement();
        }
    }
}
