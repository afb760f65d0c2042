/*
 * Turns a feature control frame command into one plan XML dimension element by reading its toggle
 * values and writing child elements in a fixed order. ToPlanXml drives the sequence, and each
 * private helper reads one toggle from Visitable and writes one element. The two private enums
 * give names to the integer toggle states. Toggle values the code does not expect fall back to
 * defaults instead of failing: a symbol with no case gets a resource text, an unknown modifier
 * counts as RFS, and an out-of-range result symbol becomes 0.
 */
using PCDLRN;
using System;
using System.Xml;

namespace SimplePlanXmlFile.Dimensions
{
    public partial class FeatureControlFrame : Dimension
    {
        public FeatureControlFrame(Command i_Visitable, XmlWriter i_XmlWriter)
            : base(i_Visitable, i_XmlWriter)
        {
            // Holds the command whose toggles every helper below reads.
            Visitable = i_Visitable;
        }

        /// <summary>
        /// Write the feature control frame dimension to the plan xml.
        /// </summary>
        public override void ToPlanXml()
        {
            // The type string from the GDT symbol toggle names the dimension, and the final
            // WriteEndElement closes what this call leaves open, so every write between them lands
            // inside this dimension.
            WriteDimensionStartElement(GetDimensionTypeString());

            // Each helper writes complete child elements, so the order of these calls is the order
            // of the sibling elements in the output.
            WriteRefIds();
            WriteSecondLineDiamSymbol();
            WriteSecondLineTolerances();
            WriteMaterialModifier();

            WriteDatums();
            WriteFirstLineResSymbol();

            WriteFirstLineNominalValue();
            WriteFirstLineTolerances();
            WriteGuid();

            Writer.WriteEndElement();
        }

        /// <summary>
        /// Get the dimension type string from the fcf toggle
        /// </summary>
        /// <returns> Dimension type string.</returns>
        private string GetDimensionTypeString()
        {
            // Reads the GDT symbol toggle at index 0 and compares it with the FCFDimensionToggle
            // values; for example, a toggle value of 11 returns "perpendicularity".
            switch (Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.GDT_SYMBOL, 0))
            {
                case (int)FCFDimensionToggle.Position:
                    return "position";
                case (int)FCFDimensionToggle.Concentricity:
                    return "concentricity";
                case (int)FCFDimensionToggle.Coaxiality:
                    return "coaxiality";
                case (int)FCFDimensionToggle.Circularity:
                    return "circularity";
                case (int)FCFDimensionToggle.Cylindricity:
                    return "cylindricity";
                case (int)FCFDimensionToggle.Straightness:
                    return "straightness";
                case (int)FCFDimensionToggle.Flatness:
                    return "flatness";
                case (int)FCFDimensionToggle.Perpendicularity:
                    return "perpendicularity";
                case (int)FCFDimensionToggle.Parallelism:
                    return "parallelism";
                case (int)FCFDimensionToggle.TotalRunout:
                    return "totalRunout";
                case (int)FCFDimensionToggle.CircularRunout:
                    return "circularRunout";
                case (int)FCFDimensionToggle.SurfaceProfile:
                    return "surfaceProfile";
                case (int)FCFDimensionToggle.LineProfile:
                    return "lineProfile";
                case (int)FCFDimensionToggle.Angularity:
                    return "angularity";
                case (int)FCFDimensionToggle.Symmetry:
                    return "symmetry";
                // Location, Distance, AngleBetween and any value outside 1 to 18 have no case
                // here, so the caller receives the resource message text in place of a type name.
                default:
                    return Properties.Resources.SimplePlanFile_UnsupportedFCFType_Message;
            }
        }

        // Toggle state values for the datum modifier toggle.
        private enum DatumModifier { MMC = 1, RFS, LMC }

        // Toggle state values for the feature control frame symbol toggle.
        private enum FCFDimensionToggle
        {
            /// <summary>
            /// GetDimensionTypeString has a case for Position and for every member from
            /// Concentricity through Symmetry, but not for Location, Distance or AngleBetween.
            /// </summary>
            Location = 1,
            Position = 2,
            Distance = 3,
            AngleBetween = 4,
            Concentricity = 5,
            Coaxiality = 6,
            Circularity = 7,
            Cylindricity = 8,
            Straightness = 9,
            Flatness = 10,
            Perpendicularity = 11,
            Parallelism = 12,
            TotalRunout = 13,
            CircularRunout = 14,
            SurfaceProfile = 15,
            LineProfile = 16,
            Angularity = 17,
            Symmetry = 18
        }

        /// <summary>
        /// Maps a raw modifier toggle value to DatumModifier: 1 gives MMC and 3 gives LMC. The
        /// value 2, and any other value such as 0 or 7, gives RFS.
        /// </summary>
        private DatumModifier GetDatumModifier(int i_ToggleValue)
        {
            switch (i_ToggleValue)
            {
                case (int)DatumModifier.MMC:
                    return DatumModifier.MMC;
                case (int)DatumModifier.LMC:
                    return DatumModifier.LMC;
                case (int)DatumModifier.RFS:
                default:
                    return DatumModifier.RFS;
            }
        }

        /// <summary>
        /// Reads the modifier toggle for the first, second or third datum, chosen by the zero-based
        /// index 0, 1 or 2, at toggle index 1. Any other index, for example 3 or -1, returns RFS
        /// without reading a toggle.
        /// </summary>
        private DatumModifier GetLine2DatumModifier(int i_DatumIndex)
        {
            int toggleValue;

            if (i_DatumIndex == 0)
            {
                toggleValue = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.DATUM1_MODIFIER, 1);
                return GetDatumModifier(toggleValue);
            }

            if (i_DatumIndex == 1)
            {
                toggleValue = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.DATUM2_MODIFIER, 1);
                return GetDatumModifier(toggleValue);
            }

            if (i_DatumIndex == 2)
            {
                toggleValue = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.DATUM3_MODIFIER, 1);
                return GetDatumModifier(toggleValue);
            }

            return DatumModifier.RFS;
        }

        /// <summary>
        /// Toggle value index to wite to xml file.
        /// </summary>
        private void WriteMaterialModifier()
        {
            // The tolerance modifier toggle goes through the same mapping as the datum modifiers,
            // so an unknown value is written as RFS.
            int toggleValue = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.TP_MODIFIER, 1);
            WriteMaterialModifier(GetDatumModifier(toggleValue));
        }

        /// <summary>
        /// Write the material modifier/pt modifier value and state string.
        /// </summary>
        private void WriteMaterialModifier(DatumModifier i_Modifier)
        {
            // Each named case writes one empty materialModifier element, and RFS is written with
            // the value "none". The default branch writes nothing, but GetDatumModifier only
            // yields the three named states.
            switch (i_Modifier)
            {
                case DatumModifier.MMC:
                    Writer.WriteStartElement("materialModifier");
                    Writer.WriteAttributeString("value", "MMC");
                    Writer.WriteEndElement();
                    break;
                case DatumModifier.RFS:
                    Writer.WriteStartElement("materialModifier");
                    Writer.WriteAttributeString("value", "none");
                    Writer.WriteEndElement();
                    break;
                case DatumModifier.LMC:
                    Writer.WriteStartElement("materialModifier");
                    Writer.WriteAttributeString("value", "LMC");
                    Writer.WriteEndElement();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Write the first line result type/symbol value.
        /// </summary>
        private void WriteFirstLineResSymbol()
        {
            // Reads the size symbol toggle at index 0 and writes it as a number, not as a name.
            int index = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.SIZE_SYMBOL, 0);

            // Values outside 0 to 2 are forced to 0, so a toggle value of 5 is written as "0"
            // while 2 stays "2".
            if (index < 0 || index > 2)
            {
                index = 0;
            }

            Writer.WriteStartElement("FirstLineResSymbol");
            Writer.WriteAttributeString("value", index.ToString());
            Writer.WriteEndElement();
        }

        /// <summary>
        /// Write the second line diameter symbol boolean value.
        /// </summary>
        private void WriteSecondLineDiamSymbol()
        {
            // toggleValue is a toggle index 0: none value: , 1: diam value: ?
            int toggleValue = Visitable.get_GetToggleValue(ENUM_FIELD_TYPES.FCF_TOL_ZONE_TYPE, 1);

            // Only toggle value 1 counts as a diameter zone; 0 or any other value writes false.
            bool diameterSymbolIsPresent = toggleValue == 1;

            Writer.WriteStartElement("diameterSymbol");
            // bool.ToString gives "True" or "False", so ToLower yields the lowercase form that XML
            // booleans use.
            Writer.WriteAttributeString("value", diameterSymbolIsPresent.ToString().ToLower());
            Writer.WriteEndElement();
        }
    }
}
