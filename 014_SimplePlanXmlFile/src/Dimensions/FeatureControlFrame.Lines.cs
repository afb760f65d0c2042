using PCDLRN;
using System;
using System.Globalization;

namespace SimplePlanXmlFile.Dimensions
{
    public partial class FeatureControlFrame
    {
        /// <summary>
        /// Write the second line (tolerance zone) tolerance.
        /// </summary>
        private void WriteSecondLineTolerances()
        {
            WriteFieldValue("SecondLineTol", ENUM_FIELD_TYPES.PLUS_TOL, 1);
        }

        /// <summary>
        /// Write the datums of the second line with their material modifiers.
        /// </summary>
        private void WriteDatums()
        {
            int count = Visitable.get_GetDataTypeCount(ENUM_FIELD_TYPES.DATUM_ID);
            for (int index = 0; index < count; index++)
            {
                Writer.WriteStartElement("datum");
                Writer.WriteAttributeString("value", Convert.ToString(Visitable[ENUM_FIELD_TYPES.DATUM_ID, index], CultureInfo.InvariantCulture));
                WriteMaterialModifier(GetLine2DatumModifier(index));
                Writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Write the first line (size) nominal value.
        /// </summary>
        private void WriteFirstLineNominalValue()
        {
            WriteFieldValue("FirstLineNominal", ENUM_FIELD_TYPES.NOMINAL, 0);
        }

        /// <summary>
        /// Write the first line (size) plus and minus tolerances.
        /// </summary>
        private void WriteFirstLineTolerances()
        {
            WriteFieldValue("FirstLinePTol", ENUM_FIELD_TYPES.PLUS_TOL, 0);
            WriteFieldValue("FirstLineMTol", ENUM_FIELD_TYPES.MINUS_TOL, 0);
        }

        /// <summary>
        /// Write a field value of the given line, in the units of the part program.
        /// </summary>
        private void WriteFieldValue(string i_ElementName, ENUM_FIELD_TYPES i_FieldType, int i_LineIndex)
        {
            Writer.WriteStartElement(i_ElementName);
            Writer.WriteAttributeString("value", Convert.ToString(Visitable[i_FieldType, i_LineIndex], CultureInfo.InvariantCulture));
            WriteTolUnitsAttribute();
            Writer.WriteEndElement();
        }
    }
}
