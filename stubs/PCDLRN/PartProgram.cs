// Stand-in for PC-DMIS (the host program that hands out PCDLRN commands): an in-memory part program whose
// commands a caller builds, and the command, dimension and feature objects over them. Not PC-DMIS code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PCDLRN
{
    /// <summary>
    /// An in-memory part program: its units and its list of commands.
    /// </summary>
    public class PartProgramClass : PartProgram, Commands
    {
        internal readonly List<CommandData> _commands = new List<CommandData>();

        public PartProgramClass(UNITTYPE i_UnitType)
        {
            UnitType = i_UnitType;
        }

        /// <inheritdoc />
        public UNITTYPE UnitType { get; }

        /// <inheritdoc />
        public PartProgram Parent => this;

        /// <summary>
        /// Appends a command of the given type and returns a command object on it.
        /// Dimension types get a dimension command, the other types a feature command.
        /// </summary>
        public CommandClass Add(OBTYPE i_Type, string i_Id)
        {
            bool isDimension = i_Type >= OBTYPE.DIMENSION_START_LOCATION && i_Type <= OBTYPE.DIMENSION_TRUE_STRAIGHTNESS_LOCATION;
            _commands.Add(new CommandData
            {
                Type = i_Type,
                Id = i_Id,
                Guid = System.Guid.NewGuid().ToString(),
                Dimension = isDimension ? new DimensionCmdClass() : null,
                Feature = isDimension ? null : new FeatCmdClass()
            });
            return new CommandClass(this, _commands.Count - 1);
        }

        /// <summary>
        /// Gets a new command object on each command, in program order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int index = 0; index < _commands.Count; index++)
            {
                yield return new CommandClass(this, index);
            }
        }
    }

    /// <summary>
    /// What the part program holds of one command.
    /// </summary>
    internal class CommandData
    {
        public OBTYPE Type;
        public string Id;
        public string Guid;
        public DimensionCmdClass Dimension;
        public FeatCmdClass Feature;
        public readonly Dictionary<(ENUM_FIELD_TYPES, int), object> Fields = new Dictionary<(ENUM_FIELD_TYPES, int), object>();
    }

    /// <summary>
    /// A command object: it stands on one command of the program and Next() moves it to the following one.
    /// </summary>
    public class CommandClass : Command
    {
        private readonly PartProgramClass _program;
        private int _index;

        internal CommandClass(PartProgramClass i_Program, int i_Index)
        {
            _program = i_Program;
            _index = i_Index;
        }

        private CommandData Data => _program._commands[_index];

        public bool Next()
        {
            if (_index + 1 >= _program._commands.Count)
            {
                return false;
            }
            _index++;
            return true;
        }

        public string ID { get => Data.Id; set => Data.Id = value; }
        public OBTYPE Type { get => Data.Type; set => Data.Type = value; }
        public string CommandGUIDString { get => Data.Guid; set => Data.Guid = value; }
        public Commands Parent { get => _program; set => throw NotSupported(); }
        public DimensionCmd DimensionCommand { get => Data.Dimension; set => throw NotSupported(); }
        public FeatCmd FeatureCommand { get => Data.Feature; set => throw NotSupported(); }
        public bool IsDimension { get => Data.Dimension != null; set => throw NotSupported(); }

        public void GetUniqueID(ref int HiPart, ref int LoPart)
        {
            HiPart = 0;
            LoPart = _index;
        }

        public object this[ENUM_FIELD_TYPES DataType, int TypeIndex] => Data.Fields.TryGetValue((DataType, TypeIndex), out object value) ? value : null;

        public int get_GetToggleValue(ENUM_FIELD_TYPES DataType, int TypeIndex) => Convert.ToInt32(this[DataType, TypeIndex]);

        public int get_GetDataTypeCount(ENUM_FIELD_TYPES DataType) => Data.Fields.Keys.Count(key => key.Item1 == DataType);

        /// <summary>
        /// Sets a field (or toggle) value of the command.
        /// </summary>
        public void SetField(ENUM_FIELD_TYPES i_DataType, int i_TypeIndex, object i_Value)
        {
            Data.Fields[(i_DataType, i_TypeIndex)] = i_Value;
        }

        // Members of ICommand that SimplePlanXmlFile does not call.
        public string _ID { get => throw NotSupported(); set => throw NotSupported(); }
        public ENUM_FEATURE_TYPES Feature { get => throw NotSupported(); set => throw NotSupported(); }
        public AlignCmnd AlignmentCommand { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsAlignment { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsFeature { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsMove { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsHit { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsConstructedFeature { get => throw NotSupported(); set => throw NotSupported(); }
        public string TypeDescription { get => throw NotSupported(); set => throw NotSupported(); }
        public bool IsFCFCommand { get => throw NotSupported(); set => throw NotSupported(); }
        public Variable SolveExpression(string Expression) => throw NotSupported();

        private static NotSupportedException NotSupported() => new NotSupportedException("Not part of the PC-DMIS stand-in.");
    }

    /// <summary>
    /// The dimension side of a dimension command.
    /// </summary>
    public class DimensionCmdClass : DimensionCmd
    {
        public string Feat1 { get; set; }
        public string Feat2 { get; set; }
        public double Plus { get; set; }
        public double Minus { get; set; }
    }

    /// <summary>
    /// The feature side of a feature command: its vectors by type and data set.
    /// </summary>
    public class FeatCmdClass : FeatCmd
    {
        private readonly Dictionary<(FVECTOR_TYPES, FDATA_DATASET), double[]> _vectors = new Dictionary<(FVECTOR_TYPES, FDATA_DATASET), double[]>();

        public bool GetVector(FVECTOR_TYPES VectorType, FDATA_DATASET DataSet, ref double I, ref double J, ref double K)
        {
            if (!_vectors.TryGetValue((VectorType, DataSet), out double[] vector))
            {
                return false;
            }
            I = vector[0];
            J = vector[1];
            K = vector[2];
            return true;
        }

        /// <summary>
        /// Sets a vector of the feature.
        /// </summary>
        public void SetVector(FVECTOR_TYPES i_VectorType, FDATA_DATASET i_DataSet, double i_I, double i_J, double i_K)
        {
            _vectors[(i_VectorType, i_DataSet)] = new[] { i_I, i_J, i_K };
        }
    }
}
