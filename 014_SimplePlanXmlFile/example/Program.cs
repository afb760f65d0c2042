/*
 * Builds a millimetre part program holding a best-fit circle, a location dimension, a flatness
 * dimension and a feature control frame, then writes each one's plan XML to the console under one
 * root element.
 */
using System;
using System.Xml;
using PCDLRN;
using SimplePlanXmlFile.Construction;
using SimplePlanXmlFile.Dimensions;

namespace SimplePlanXmlFile.Example
{
    /// <summary>
    /// Builds a small part program on the PC-DMIS stand-in and writes its simple-plan XML to the console.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // WriteTolUnitsAttribute reads this unit type through the command's Parent.Parent, so
            // it decides the units attribute of tolerance elements.
            var program = new PartProgramClass(UNITTYPE.MM);

            CommandClass circle = program.Add(OBTYPE.CONST_BF_CIRCLE, "CIR1");
            circle.SetField(ENUM_FIELD_TYPES.REF_ID, 0, "PNT1");
            circle.SetField(ENUM_FIELD_TYPES.REF_ID, 1, "PNT2");
            circle.SetField(ENUM_FIELD_TYPES.REF_ID, 2, "PNT3");

            // A location is a run of commands: a start referring to CIR1, unnamed X and D axis
            // commands, then an end.
            CommandClass location = program.Add(OBTYPE.DIMENSION_START_LOCATION, "LOC1");
            location.SetField(ENUM_FIELD_TYPES.REF_ID, 0, "CIR1");
            program.Add(OBTYPE.DIMENSION_X_LOCATION, "").DimensionCommand.Plus = 0.1;
            program.Add(OBTYPE.DIMENSION_D_LOCATION, "").DimensionCommand.Minus = 0.05;
            program.Add(OBTYPE.DIMENSION_END_LOCATION, "");

            CommandClass flatness = program.Add(OBTYPE.DIMENSION_FLATNESS, "FLAT1");
            flatness.DimensionCommand.Feat1 = "PLN1";
            flatness.DimensionCommand.Plus = 0.02;

            // FeatureControlFrame reads PLUS_TOL at index 1 as the second-line tolerance and
            // NOMINAL, PLUS_TOL and MINUS_TOL at index 0 as the first line, so these indexes must
            // agree.
            CommandClass fcf = program.Add(OBTYPE.FEATURE_CONTROL_FRAME, "FCF1");
            fcf.SetField(ENUM_FIELD_TYPES.REF_ID, 0, "CIR1");
            fcf.SetField(ENUM_FIELD_TYPES.GDT_SYMBOL, 0, 2);          // position
            fcf.SetField(ENUM_FIELD_TYPES.FCF_TOL_ZONE_TYPE, 1, 1);   // diameter zone
            fcf.SetField(ENUM_FIELD_TYPES.PLUS_TOL, 1, 0.1);
            fcf.SetField(ENUM_FIELD_TYPES.TP_MODIFIER, 1, 1);         // MMC
            fcf.SetField(ENUM_FIELD_TYPES.DATUM_ID, 0, "A");
            fcf.SetField(ENUM_FIELD_TYPES.NOMINAL, 0, 10.0);
            fcf.SetField(ENUM_FIELD_TYPES.PLUS_TOL, 0, 0.05);
            fcf.SetField(ENUM_FIELD_TYPES.MINUS_TOL, 0, 0.05);

            using (XmlWriter writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { Indent = true }))
            {
                // The four elements below are written inside this root, in this order.
                writer.WriteStartElement(Attributes.Values.InspectionPlan);
                new BestFitCircle(circle, writer).ToPlanXml();
                new Location(location, writer).ToPlanXml();
                new LegacyFlatness(flatness, writer).ToPlanXml();
                new FeatureControlFrame(fcf, writer).ToPlanXml();
                writer.WriteEndElement();
            }
            // Ends the console line after the last XML output.
            Console.WriteLine();
        }
    }
}
