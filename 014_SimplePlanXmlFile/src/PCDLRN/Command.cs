namespace PCDLRN
{
    using System.Collections;
    using System.Runtime.InteropServices;

    // The PC-DMIS automation types that this library reads, declared beside the ones in PCDMIS.cs and
    // PCDLRN.cs with only the members it calls. Command shares the interface id of ICommand; the ids of the
    // other interfaces are not known here, so they are declared by name only. The types that a caller names
    // carry no TypeIdentifier: with it, no other assembly (the PC-DMIS stand-in, the example) could use them.

    /// <summary>
    /// The data types of the fields of a command (GetFieldValue, GetToggleValue, GetDataTypeCount).
    /// </summary>
    public enum ENUM_FIELD_TYPES
    {
        REF_ID,
        OFFSET,
        GDT_SYMBOL,
        SIZE_SYMBOL,
        FCF_TOL_ZONE_TYPE,
        TP_MODIFIER,
        DATUM_ID,
        DATUM1_MODIFIER,
        DATUM2_MODIFIER,
        DATUM3_MODIFIER,
        NOMINAL,
        PLUS_TOL,
        MINUS_TOL
    }

    /// <summary>
    /// Feature types (only named by ICommand.Feature).
    /// </summary>
    public enum ENUM_FEATURE_TYPES
    {
    }

    /// <summary>
    /// A command of a part program. Next() moves this object to the following command.
    /// </summary>
    [Guid("FCCF1AEB-FA24-11D1-94DC-0060084043B5")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Command : ICommand
    {
    }

    /// <summary>
    /// The commands of a part program.
    /// </summary>
    public interface Commands : IEnumerable
    {
        /// <summary>
        /// The part program the commands belong to.
        /// </summary>
        PartProgram Parent { get; }
    }

    /// <summary>
    /// A part program.
    /// </summary>
    public interface PartProgram
    {
        /// <summary>
        /// Measurement units of the part program.
        /// </summary>
        UNITTYPE UnitType { get; }
    }

    /// <summary>
    /// The dimension side of a dimension command.
    /// </summary>
    public interface DimensionCmd
    {
        /// <summary>
        /// ID of the first feature of the dimension.
        /// </summary>
        string Feat1 { get; set; }
        /// <summary>
        /// ID of the second feature of the dimension.
        /// </summary>
        string Feat2 { get; set; }
        /// <summary>
        /// Plus tolerance.
        /// </summary>
        double Plus { get; set; }
        /// <summary>
        /// Minus tolerance.
        /// </summary>
        double Minus { get; set; }
    }

    /// <summary>
    /// The feature side of a feature command.
    /// </summary>
    public interface FeatCmd
    {
        /// <summary>
        /// Gets a vector of the feature.
        /// </summary>
        /// <returns>true if the feature has the vector</returns>
        bool GetVector(FVECTOR_TYPES VectorType, FDATA_DATASET DataSet, ref double I, ref double J, ref double K);
    }

    /// <summary>
    /// An alignment command (only named by ICommand.AlignmentCommand).
    /// </summary>
    public interface AlignCmnd
    {
    }

    /// <summary>
    /// A variable (only named by ICommand.SolveExpression).
    /// </summary>
    public interface Variable
    {
    }
}
