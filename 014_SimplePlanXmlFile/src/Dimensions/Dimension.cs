using System;
using System.Globalization;
using System.Xml;
using PCDLRN;
using SimplePlanXmlFile.Exporters;

namespace SimplePlanXmlFile.Dimensions
{
    /// <summary>
    /// A dimension command of a part program, written as one dimension element of the plan.
    /// </summary>
    public abstract class Dimension : XmlObject
    {
        /// <summary>
        /// The dimension command.
        /// </summary>
        public Command Visitable { get; set; }

        protected Dimension(Command i_Visitable, XmlWriter i_XmlWriter)
            : base(i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        /// <summary>
        /// Starts the dimension element with the command's id and the given dimension type.
        /// </summary>
        public void WriteDimensionStartElement(string i_Type)
        {
            Writer.WriteStartElement("dimension");
            Writer.WriteAttributeString(Attributes.Names.Id, Visitable.ID);
            Writer.WriteAttributeString(Attributes.Names.Type, i_Type);
        }

        /// <summary>
        /// Writes the ids of the features the dimension refers to.
        /// </summary>
        public void WriteRefIds()
        {
            int count = Visitable.get_GetDataTypeCount(ENUM_FIELD_TYPES.REF_ID);
            for (int index = 0; index < count; index++)
            {
                WriteRefId(Convert.ToString(Visitable[ENUM_FIELD_TYPES.REF_ID, index], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes the guid of the dimension command.
        /// </summary>
        public void WriteGuid()
        {
            WriteGuid(Utility.GetCommandGuid(Visitable));
        }

        /// <summary>
        /// Writes the units of the part program as an attribute of the open tolerance element.
        /// </summary>
        public void WriteTolUnitsAttribute()
        {
            bool isMM = Visitable.Parent.Parent.UnitType == UNITTYPE.MM;
            Writer.WriteAttributeString(Attributes.Names.Units, isMM ? Attributes.Values.MM : Attributes.Values.Inch);
        }

        /// <summary>
        /// Writes the datum feature (the second feature) of a legacy dimension.
        /// </summary>
        public void WriteLegacyDatum()
        {
            Writer.WriteStartElement("datum");
            Writer.WriteAttributeString(Attributes.Names.Value, Visitable.DimensionCommand.Feat2);
            Writer.WriteEndElement();
        }
    }
}
