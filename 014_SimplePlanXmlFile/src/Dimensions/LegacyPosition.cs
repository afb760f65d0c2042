/*
 * Writes a legacy position dimension as one plan XML element with its reference ids and a guid.
 * Between them it walks the axis commands that follow the position command in the program. The
 * walk steps a command returned by Utility.CloneCommand, and the order of reference ids, axis walk
 * and guid is fixed by ToPlanXml.
 */
using PCDLRN;
using System;
using System.Xml;

namespace SimplePlanXmlFile.Dimensions
{
    public class LegacyPosition : Dimension
    {
        public LegacyPosition(Command i_Visitable, XmlWriter i_XmlWriter)
            :base(i_Visitable, i_XmlWriter)
        {
            Visitable = i_Visitable;
        }

        public override void ToPlanXml()
        {
            WriteDimensionStartElement("position");

            // Reference ids come before the axis walk and the guid, which sets their order among
            // the children.
            WriteRefIds();
            ExportAxes();

            WriteGuid();

            Writer.WriteEndElement();
        }

        /// <summary>
        /// Walks the axis commands that follow the position dimension.
        /// </summary>
        private void ExportAxes()
        {
            // Next is called only on the command returned here, never on Visitable itself.
            var cloneVisitable = Utility.CloneCommand(Visitable);

            // The loop stops when Next returns false or when the command it reaches is not a
            // dimension. For example, a position followed by X and Y axis commands and then a
            // feature command stops at the feature command.
            while (cloneVisitable.Next() && cloneVisitable.IsDimension)
            {
                // Returns as soon as the end-position command is reached, so the walk covers only
                // the commands up to it.
                if (cloneVisitable.Type == OBTYPE.DIMENSION_TRUE_END_POSITION)
                {
                    return;
                }

                // Every listed axis type, and any other type, leaves only the switch. The loop
                // then goes on to the next command.
                switch (cloneVisitable.Type)
                {
                    case OBTYPE.DIMENSION_TRUE_END_POSITION:
                        return;
                    case OBTYPE.DIMENSION_T_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_X_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_Y_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_Z_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_DD_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_DF_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_PR_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_PA_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_DIAM_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_LD_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_WD_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_LF_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_WF_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_D1_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_D2_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_D3_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_FLATNESS_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_ROUNDNESS_LOCATION:
                        break;
                    case OBTYPE.DIMENSION_TRUE_STRAIGHTNESS_LOCATION:
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
