namespace PCDLRN
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Identifies the data set that the FEATURE should have its data collected
    /// from
    /// </summary>
    public enum FDATA_DATASET
    {
        /// <summary>
        /// The host receives these as plain integers and matches them to its own data sets, so each
        /// value must stay exactly as listed. There is no member for 0, so default(FDATA_DATASET)
        /// and any unset field hold an unnamed value.
        /// </summary>
        FDATA_THEO = 2,
        FDATA_MEAS = 3,
        FDATA_TARG = 27,
        /// <summary>
        /// 0x64 is 100. It is a separate code, not a bitwise union of the values above (2 | 3 | 27
        /// is 27), and the enum has no [Flags]. Do not OR data sets together to mean "all".
        /// </summary>
        FDATA_ALL = 0x64
    }


    /// <summary>
    /// The types of points PC-DMIS can analyze
    /// </summary>
    [TypeIdentifier("7B1E293F-219C-4F48-81FC-1DB24F7DC527", "PCDLRN.FPOINT_TYPES")]
    public enum FPOINT_TYPES
    {
        /// <summary>
        /// TypeIdentifier ties this local enum to "PCDLRN.FPOINT_TYPES" under the given GUID for
        /// type equivalence. Renaming the enum, moving its namespace or changing the attribute
        /// breaks that link. 0 is the only member the default value maps to.
        /// </summary>
        FPOINT_CENTROID = 0,
        FPOINT_STARTPOINT = 7,
        FPOINT_MIDPOINT = 8,
        FPOINT_ENDPOINT = 9,
        FPOINT_BALLCENTER = 12,
        /// <summary>
        /// 0x2d is 45. The numbering skips ranges, so do not treat these values as contiguous
        /// indexes or loop over a range of them.
        /// </summary>
        FPOINT_SNAP_CENTROID = 0x2d
    }


    /// <summary>
    /// The types of vectors PC-DMIS can analyze
    /// </summary>
    public enum FVECTOR_TYPES
    {
        /// <summary>
        /// These values are sent to the host as integers and are sparse. For example, 0x13 is 19,
        /// 0x1d is 29 and 0x7d2 is 2002. Adding, reordering or renumbering members changes what the
        /// host receives. There is no member for 0, so an unset FVECTOR_TYPES value is unnamed.
        /// </summary>
        FVECTOR_VECTOR = 1,
        FVECTOR_SURFACE_VECTOR = 0x13,
        FVECTOR_ANGLE_VECTOR = 0x1d,
        FVECTOR_PUNCH_VECTOR = 0x1f,
        FVECTOR_PIN_VECTOR = 0x21,
        FVECTOR_REPORT_VECTOR = 0x24,
        FVECTOR_REPORT_SURF_VECTOR = 0x26,
        FVECTOR_MEASURE_VECTOR = 0x29,
        FVECTOR_UPDATE_VECTOR = 0x2b,
        FVECTOR_ORG_HIT_VECTOR = 0x31,
        FVECTOR_CORNER_VECTOR2 = 0x3a,
        /// <summary>
        /// 60 is written in decimal among hex neighbours. It equals 0x3c, which falls between 0x3a
        /// and 0x7d2.
        /// </summary>
        FVECTOR_CORNER_VECTOR3 = 60,
        /// <summary>
        /// 0x7d2 is 2002, far outside the range of the other members. Any lookup table sized by the
        /// largest value would need 2003 entries.
        /// </summary>
        FVECTOR_SLOT_VECTOR = 0x7d2
    }

    /// <summary>
    /// Host command interface. This interface is what you use to access a
    /// COMMAND that belongs to a PART PROGRAM running in PC-DMIS 4.0 or later.
    /// Different COMMANDs expose different methods and properties but all
    /// COMMANDs implement this interface.
    /// </summary>
    [Guid("FCCF1AEB-FA24-11D1-94DC-0060084043B5")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICommand
    {
        /// <summary>
        /// Move to the next command in the sequence
        /// </summary>
        /// <returns>true or false depending on whether the next command exists</returns>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        bool Next();
        /// <summary>
        /// friendly name of the command
        /// </summary>
        [DispId(0)]
        string _ID { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Feature type of the command
        /// </summary>
        [DispId(2)]
        ENUM_FEATURE_TYPES Feature { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] set; }
        /// <summary>
        /// Friendly name of the command
        /// </summary>
        [DispId(3)]
        string ID { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// group of commands the current command belongs to
        /// </summary>
        [DispId(5)]
        Commands Parent { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(5)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// COMMAND type
        /// </summary>
        [DispId(6)]
        OBTYPE Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] set; }
        /// <summary>
        /// if the command is an alignment command, this will return the alignment command
        /// </summary>
        [DispId(7)]
        AlignCmnd AlignmentCommand { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// if the command is a dimension command, this will return the dimension command
        /// </summary>
        [DispId(8)]
        DimensionCmd DimensionCommand { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// if the command is an feature command, this will return the feature command
        /// </summary>
        [DispId(9)]
        FeatCmd FeatureCommand { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(9)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// return true if command is an alignment command
        /// </summary>
        [DispId(14)]
        bool IsAlignment { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(14)] set; }
        /// <summary>
        /// return true if command is a feature command
        /// </summary>
        [DispId(15)]
        bool IsFeature { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(15)] set; }
        /// <summary>
        /// return true if command is a dimension command
        /// </summary>
        [DispId(17)]
        bool IsDimension { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(17)] set; }
        /// <summary>
        /// return true if the command is a move command
        /// </summary>
        [DispId(20)]
        bool IsMove { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(20)] set; }
        /// <summary>
        /// return true if the command is a hit command
        /// </summary>
        [DispId(0x47)]
        bool IsHit { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x47)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x47)] set; }
        /// <summary>
        /// if the command is a feature command, IsConstructedFeature will tell you whether or not the command is a constructed feature
        /// </summary>
        [DispId(0x49)]
        bool IsConstructedFeature { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x49)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x49)] set; }
        /// <summary>
        /// returns a basic command name short for Feature, Dimension, Alignment, Command, GDT, etc...
        /// </summary>
        [DispId(0x4e)]
        string TypeDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x4e)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x4e)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// The interface is IDispatch-only, so calls are bound by DispId, not by declaration order.
        /// 130 is decimal here and equals 0x82, between 0x4e and 0x85 used nearby. Changing the
        /// number points the property at a different host member.
        /// </summary>
        [DispId(130)]
        bool IsFCFCommand { [MethodImpl(MethodImplOptions.InternalCall), DispId(130)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(130)] set; }
        /// <summary>
        /// Returns the command GUID in string format.
        /// </summary>
        [DispId(0x85)]
        string CommandGUIDString { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x85)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x85)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Retrieves unique ID of command in form of major minor
        /// </summary>
        /// <param name="HiPart"></param>
        /// <param name="LoPart"></param>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x53)]
        void GetUniqueID(ref int HiPart, ref int LoPart);
        /// <summary>
        /// Evaluates an expression to a value
        /// </summary>
        /// <param name="Expression"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x55)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Variable SolveExpression([MarshalAs(UnmanagedType.BStr)] string Expression);

        /// <summary>
        /// given a enumerated type and an enumerated type index this returns the field value
        /// </summary>
        /// <returns></returns>
        [DispId(0x66), IndexerName("GetFieldValue")]
        object this[ENUM_FIELD_TYPES DataType, int TypeIndex] { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x66)] get; }
        /// <summary>
        /// gets the toggle switch value for the specified item
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x68)]
        [SpecialName]
        int get_GetToggleValue(ENUM_FIELD_TYPES DataType, int TypeIndex);
        /// <summary>
        /// return the number of items per data type
        /// </summary>
        /// <param name="DataType"></param>
        /// <returns></returns>
        [DispId(0x6a), SpecialName, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int get_GetDataTypeCount(ENUM_FIELD_TYPES DataType);
    }
}
