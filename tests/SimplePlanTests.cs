/*
 * Tests that the plan exporters turn commands built in a part program into exact XML fragments.
 * Each test creates commands through Add, which gives every command a GUID string built from its
 * id and stores its reference ids in order. ToPlanXml then hands one shared writer to each
 * exporter factory and joins their output into a single string, which is compared with a literal.
 * For location and position dimensions, the order of the Add calls matters, because the commands
 * that follow a start command are written as its axes.
 */
using System;
using System.Text;
using System.Xml;
using PCDLRN;
using SimplePlanXmlFile.Construction;
using SimplePlanXmlFile.Dimensions;
using SimplePlanXmlFile.Exporters;
using Xunit;

namespace Inspect.Tests
{
    public class SimplePlanTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts with an
        /// empty program. Inch units are why every tolerance in the expected output carries
        /// units="in".
        /// </summary>
        private readonly PartProgramClass _program = new PartProgramClass(UNITTYPE.INCH);

        /// <summary>
        /// Sets the GUID to "G-" plus the id so the expected guid element can be predicted, for
        /// example "CIR1" gives "G-CIR1". Reference ids go into the REF_ID field at positions 0, 1
        /// and so on, and they come out in that order as refId elements.
        /// </summary>
        private CommandClass Add(OBTYPE i_Type, string i_Id, params string[] i_RefIds)
        {
            CommandClass command = _program.Add(i_Type, i_Id);
            command.CommandGUIDString = "G-" + i_Id;
            for (int index = 0; index < i_RefIds.Length; index++)
            {
                command.SetField(ENUM_FIELD_TYPES.REF_ID, index, i_RefIds[index]);
            }
            return command;
        }

        /// <summary>
        /// Every factory gets the same writer, so the exporters write one after another in the
        /// order given. Fragment conformance lets several root elements follow each other, and
        /// leaving out the declaration makes the string start at the first element.
        /// </summary>
        private static string ToPlanXml(params Func<XmlWriter, XmlObject>[] i_Objects)
        {
            var text = new StringBuilder();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                foreach (var create in i_Objects)
                {
                    create(writer).ToPlanXml();
                }
            }
            // The text is read only after the using block, because disposing the writer flushes
            // its buffered output into the builder.
            return text.ToString();
        }

        [Fact]
        public void ConstructedFeatures_WriteTypeRefIdsAndGuid_OffsetLineItsVector_OffsetPointItsOffset()
        {
            CommandClass circle = Add(OBTYPE.CONST_BF_CIRCLE, "CIR1", "P1", "P2");
            // The offset line writes its vector before its refIds, with components in k, j, i
            // order. The circle and the point write their refIds first.
            CommandClass line = Add(OBTYPE.CONST_OFF_LINE, "LIN1", "P1", "P2");
            ((FeatCmdClass)line.FeatureCommand).SetVector(FVECTOR_TYPES.FVECTOR_SURFACE_VECTOR, FDATA_DATASET.FDATA_THEO, 0, 0.5, 1);
            CommandClass point = Add(OBTYPE.CONST_OFF_POINT, "PNT9", "P1");
            // Offset indexes 0, 1 and 2 come out as the x, y and z attributes of the offset
            // element: 1, 0 and -2.5.
            point.SetField(ENUM_FIELD_TYPES.OFFSET, 0, 1.0);
            point.SetField(ENUM_FIELD_TYPES.OFFSET, 1, 0.0);
            point.SetField(ENUM_FIELD_TYPES.OFFSET, 2, -2.5);

            Assert.Equal(
                "<feature id=\"CIR1\" type=\"bfCircle\"><refId value=\"P1\" /><refId value=\"P2\" /><guid value=\"G-CIR1\" /></feature>" +
                "<feature id=\"LIN1\" type=\"offsetLine\"><vector type=\"surface\" k=\"1\" j=\"0.5\" i=\"0\" /><refId value=\"P1\" /><refId value=\"P2\" /><guid value=\"G-LIN1\" /></feature>" +
                "<feature id=\"PNT9\" type=\"offsetPoint\"><refId value=\"P1\" /><offset x=\"1\" y=\"0\" z=\"-2.5\" /><guid value=\"G-PNT9\" /></feature>",
                ToPlanXml(w => new BestFitCircle(circle, w), w => new OffsetLine(line, w), w => new OffsetPoint(point, w)));
        }

        [Fact]
        public void Location_WritesEachAxisUpToEndLocation_AnUnnamedAxisAsOutOfRange()
        {
            // The commands added after the start command are taken as its axes, in program order,
            // up to the end command.
            CommandClass location = Add(OBTYPE.DIMENSION_START_LOCATION, "LOC1", "CIR1");
            // Plus becomes PTol and Minus becomes MTol, so the X axis gives 0.1 and 0.2.
            DimensionCmd x = Add(OBTYPE.DIMENSION_X_LOCATION, "").DimensionCommand;
            x.Plus = 0.1;
            x.Minus = 0.2;
            // This axis has no axis name, so it is written as "Axis out of range" with zero
            // tolerances.
            Add(OBTYPE.DIMENSION_STRAIGHTNESS_LOCATION, "");
            Add(OBTYPE.DIMENSION_END_LOCATION, "");
            // It comes after the end command, so the expected output has no Y axis.
            Add(OBTYPE.DIMENSION_Y_LOCATION, "");

            Assert.Equal(
                "<dimension id=\"LOC1\" type=\"location\"><refId value=\"CIR1\" />" +
                "<axis value=\"X\"><PTol value=\"0.1\" /><MTol value=\"0.2\" /></axis>" +
                "<axis value=\"Axis out of range\"><PTol value=\"0\" /><MTol value=\"0\" /></axis>" +
                "<guid value=\"G-LOC1\" /></dimension>",
                ToPlanXml(w => new Location(location, w)));
        }

        [Fact]
        public void LegacyDimensions_WriteFeatureAndTolerancesInProgramUnits_DatumOrSecondFeature()
        {
            CommandClass parallelism = Add(OBTYPE.DIMENSION_PARALLELISM, "PAR1");
            parallelism.DimensionCommand.Feat1 = "PLN1";
            // For parallelism the second feature is written as a datum element. For symmetry it is
            // written as a refId.
            parallelism.DimensionCommand.Feat2 = "PLN2";
            parallelism.DimensionCommand.Plus = 0.01;
            CommandClass profile = Add(OBTYPE.DIMENSION_PROFILE_LINE, "PRO1");
            profile.DimensionCommand.Feat1 = "LIN1";
            profile.DimensionCommand.Plus = 0.2;
            profile.DimensionCommand.Minus = 0.1;
            // No Plus is set here, so the expected PTol is 0.
            CommandClass symmetry = Add(OBTYPE.DIMENSION_SYMMETRY, "SYM1");
            symmetry.DimensionCommand.Feat1 = "PNT1";
            symmetry.DimensionCommand.Feat2 = "PLN2";
            CommandClass position = Add(OBTYPE.DIMENSION_TRUE_START_POSITION, "POS1", "CIR1");
            // The position output holds only the start command's refId and guid, with no element
            // for this axis.
            Add(OBTYPE.DIMENSION_TRUE_X_LOCATION, "");
            Add(OBTYPE.DIMENSION_TRUE_END_POSITION, "");

            Assert.Equal(
                "<dimension id=\"PAR1\" type=\"parallelism\"><featureId value=\"PLN1\" /><PTol value=\"0.01\" units=\"in\" /><datum value=\"PLN2\" /><guid value=\"G-PAR1\" /></dimension>" +
                "<dimension id=\"PRO1\" type=\"lineProfile\"><featureId value=\"LIN1\" /><PTol value=\"0.2\" units=\"in\" /><MTol value=\"0.1\" units=\"in\" /><guid value=\"G-PRO1\" /></dimension>" +
                "<dimension id=\"SYM1\" type=\"symmetry\"><featureId value=\"PNT1\" /><PTol value=\"0\" units=\"in\" /><refId value=\"PLN2\" /><guid value=\"G-SYM1\" /></dimension>" +
                "<dimension id=\"POS1\" type=\"position\"><refId value=\"CIR1\" /><guid value=\"G-POS1\" /></dimension>",
                ToPlanXml(w => new LegacyParallelism(parallelism, w), w => new LegacyLineProfile(profile, w),
                          w => new LegacySymmetry(symmetry, w), w => new LegacyPosition(position, w)));
        }

        [Fact]
        public void FeatureControlFrame_WritesBothLinesDatumsAndModifiers_AnUnsupportedSymbolAsMessage()
        {
            // Index 0 of a field is the first line of the frame, and index 1 is the second line.
            CommandClass fcf = Add(OBTYPE.FEATURE_CONTROL_FRAME, "FCF1", "CIR1");
            fcf.SetField(ENUM_FIELD_TYPES.GDT_SYMBOL, 0, 2);
            // In the expected output, this zone type on the second line gives diameterSymbol true,
            // and the second-line tolerance and modifier follow it.
            fcf.SetField(ENUM_FIELD_TYPES.FCF_TOL_ZONE_TYPE, 1, 1);
            fcf.SetField(ENUM_FIELD_TYPES.PLUS_TOL, 1, 0.1);
            fcf.SetField(ENUM_FIELD_TYPES.TP_MODIFIER, 1, 3);
            fcf.SetField(ENUM_FIELD_TYPES.DATUM_ID, 0, "A");
            fcf.SetField(ENUM_FIELD_TYPES.DATUM_ID, 1, "B");
            // Only this one datum modifier is set; datum A is expected with MMC and datum B with
            // none.
            fcf.SetField(ENUM_FIELD_TYPES.DATUM1_MODIFIER, 1, 1);
            fcf.SetField(ENUM_FIELD_TYPES.SIZE_SYMBOL, 0, 7);
            // The nominal and tolerances of the first line come out as the FirstLine elements, in
            // program units.
            fcf.SetField(ENUM_FIELD_TYPES.NOMINAL, 0, 10.0);
            fcf.SetField(ENUM_FIELD_TYPES.PLUS_TOL, 0, 0.05);
            fcf.SetField(ENUM_FIELD_TYPES.MINUS_TOL, 0, 0.02);
            CommandClass unsupported = Add(OBTYPE.FEATURE_CONTROL_FRAME, "FCF2");
            unsupported.SetField(ENUM_FIELD_TYPES.GDT_SYMBOL, 0, 1);

            Assert.Equal(
                "<dimension id=\"FCF1\" type=\"position\"><refId value=\"CIR1\" /><diameterSymbol value=\"true\" />" +
                "<SecondLineTol value=\"0.1\" units=\"in\" /><materialModifier value=\"LMC\" />" +
                "<datum value=\"A\"><materialModifier value=\"MMC\" /></datum><datum value=\"B\"><materialModifier value=\"none\" /></datum>" +
                "<FirstLineResSymbol value=\"0\" /><FirstLineNominal value=\"10\" units=\"in\" />" +
                "<FirstLinePTol value=\"0.05\" units=\"in\" /><FirstLineMTol value=\"0.02\" units=\"in\" /><guid value=\"G-FCF1\" /></dimension>",
                ToPlanXml(w => new FeatureControlFrame(fcf, w)));
            // Only the start is checked for FCF2: its type attribute carries a message in place of
            // a type name.
            Assert.StartsWith("<dimension id=\"FCF2\" type=\"Unsupported feature control frame type\">",
                ToPlanXml(w => new FeatureControlFrame(unsupported, w)));
        }
    }
}
