namespace WelraRel
{
    /// <summary>
    /// Plain constants of the engine-side code: text separators, the missing-real marker, the
    /// numeric data qualities and the CIM-IO qualities they are mapped from, and the host field
    /// types of the bulk-copy format files.
    /// </summary>
    public static class Constants
    {
        public const string cCrLf = "\r\n";
        public const string cTab = "\t";
        public const string cColon = ":";

        /// <summary>
        /// Missing real value; NumericalUtils.EqualsToRMiss tests for it.
        /// </summary>
        public const double RMiss = 1.0E35;

        /// <summary>
        /// Numeric data quality of a tag value (ValQual, AvgQual). The numbers are stored and
        /// compared as literals (0 good, 1 bad, 2 clamped, 3 out of limits, 4 frozen, 8 overridden)
        /// and follow the letter codes G, B, C, V, F, N, A, D, O of QualUtils.
        /// </summary>
        public enum AOLQualConstants
        {
            AOLQual_Good = 0,
            AOLQual_Bad = 1,
            AOLQual_Clamped = 2,
            AOLQual_ExceedsValLimit = 3,
            AOLQual_Static = 4,
            AOLQual_NeverSet = 5,
            AOLQual_Alternate = 6,
            AOLQual_ClampedAlternateUpper = 7,
            AOLQual_Overridden = 8
        }

        // Qualities reported by the CIM-IO / historian status of a value.
        public const short CIMQual_Good = 0;
        public const short CIMQual_Bad = 1;
        public const short CIMQual_Suspected = 2;
        public const short CIMQual_ValueUnavailable = 3;
        public const short CIMQual_Constant = 4;
        public const short CIMQual_Average = 5;
        public const short CIMQual_Minimum = 6;

        // Host field types of a format-file column (SQLDBUtils bulk copy). The builders switch on
        // the schema's DataTypeID (AOLDataTypeEnum), so each is the id it stands for: 1 smallint
        // (14 bytes), 2 real and 8 double (text only), 3-5 strings, 6 long text (unbounded),
        // 7 long integer (24 bytes, or its text when StringInText), 9 bit (one character).
        public const int FieldType_INT32 = 1;
        public const int FieldType_DOUBLE = 2;
        public const int FieldType_STRING = 3;
        public const int FieldType_BLOB = 4;
        public const int FieldType_ENUM_STRING = 5;
        public const int FieldType_RAWSTRING = 6;
        public const int FieldType_DATETIME = 7;
        public const int FieldType_NONE = 8;
        public const int FieldType_USHORT = 9;
    }
}
