/*
 * Holds the program's shared constants, lookup arrays and a few process-wide settings as static
 * members of one class, plus a small set of static methods that fill or read the lookup arrays.
 * Most members are compile-time constants. The static fields that are not const are set in textual
 * order when the type is first used, so fields built from earlier ones (the data-slot index chain,
 * path lengths, localized messages) get their values then. The text arrays gApoStTxt,
 * garrVTLinkFldName, garrTTLinkFldName and garrMTLinkFldName hold only nulls until SetApoStTxt or
 * InitTTVTMTLinkFldName runs, and gImpFlgTxt holds nulls until SetImpFlgTxt runs; GetImpFlagText
 * reads that last array. The Init and Set methods and GetConstantValueByName catch their own
 * exceptions and return a diagnostic string that ends in a Routine= line, with an empty string
 * meaning success.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace WelraRel
{
    /// <summary>
    ///   This class idefines needed constant that will be passed from UI to Process and vice versa (from Process to UI).
    ///   The original design of Aspen Watch UI and Process has the constant defined in both as an independent copy.
    ///   Now these constants are shared.
    /// </summary>
    public class AOLConstants
    {
        //-------- Constants
        public const string FieldName_LineOutEnd = "LineOutEnd";
        public const string FieldName_DBChange = "DBChange";
        /// <summary>
        /// This field is static rather than const, unlike the fields around it. A const is copied
        /// into every assembly that reads it when that assembly is compiled, so changing a const
        /// means recompiling its readers. This field is read at run time, so it can be reassigned
        /// and a change here reaches every caller. Its text is SlashVisibleColon followed by "0".
        /// </summary>
        public static string SlashVisibleColonZero = "/Visible:0";
        public const string ATAOL = "ATAOL";
        public const string CIMIORTO = "CIMIORTO";
        /// <summary>
        /// This schema limit is a mutable static set to 1000, twice the const Max_VarNameLength
        /// (500) further down. The two are separate values, and code may reassign this one at run
        /// time, so the 500 and 1000 limits need not stay in that ratio.
        /// </summary>
        public static int Max_VarNameLengthForSchema = 1000;
        public const string PROTECTEDColon = "PROTECTED:";
        public const string OutputTagNotLinkedToOutputVariable = "OutputTagNotLinkedToOutputVariable";

        public const double MaxSlope = 600;
        public const int MinNumberOfPointsBD = 10;
        /// <summary>
        /// These point labels are one-letter strings, not chars. Comparing with string == is
        /// ordinal and case-sensitive, so "u" does not match Unknown. A char taken from the text
        /// must be turned into a string before it can be compared with these.
        /// </summary>
        public const string Unknown = "U";
        public const string Outlier = "O";
        public const string BorderPoint = "B";
        public const string Core = "C";
        public const string Included = "I";
        public const string Excluded = "E";
        /// <summary>
        /// The same two items have different names for the _HYSYS and _APlus variants:
        /// VariableRangeStatus and ModelBuildInformation on one side, STATUSRANGE and AOLVARLIST on
        /// the other. Code that looks them up has to choose the pair that matches the model type,
        /// because the names never match across variants.
        /// </summary>
        public const string VariableRangeStatus_HYSYS = "VariableRangeStatus";
        public const string Ext_DataDrivenModel = "Ext.DataDrivenModel";
        public const string ModelBuildInformation_HYSYS = "ModelBuildInformation";
        public const string VariableRangeStatus_APlus = "STATUSRANGE";
        public const string ModelBuildInformation_APlus = "AOLVARLIST";
        public const string Extension_Name = "Extension Name";
        public const string BuildNumber = "BuildNumber";
        public const string SlashVisibleColon = "/Visible:";
        public const string InitTagDescription = "InitTagDescription";
        /// <summary>
        /// This is the upper-case copy of InitTagDescription. An ordinal comparison only matches
        /// text in the same case, so the caller must use the copy whose case matches the text it
        /// compares. The other choice is to compare either copy with
        /// StringComparison.OrdinalIgnoreCase.
        /// </summary>
        public const string InitTagDescriptionU = "INITTAGDESCRIPTION";
        public const int WaitingCountForSimulatorLaunch = 90;
        public const double TenToMinus300 = 1.0E-300;
        /// <summary>
        /// The f suffix makes this a float literal, and it is then widened into a double. Because
        /// 1e-6 cannot be stored exactly in a float, this value is about 9.99999997e-7 and not
        /// equal to TenToMinus6Double. TenToMinus12Float is built the same way, so each pair gives
        /// two slightly different tolerances.
        /// </summary>
        public const double TenToMinus6Float = 1.0E-06f;
        public const double TenToMinus6Double = 1.0E-06;
        public const double TenToMinus12Float = 1.0E-12f;
        public const double TenToMinus12Double = 1.0E-12;

        public const string GridView_TagViews = "TagViews";
        public const string GridView_VarViews = "VariableViews";
        public const string GridView_RawDataView = "RawDataView";
        public const string GridView_DCRunResultViews = "DCRunResultViews";
        public const string GridView_SnapshotView = "SnapshotView";
        public const string GridView_RunSequenceDetailViews = "RunSequenceDetailViews";
        public const string GridView_BadDataSliceView = "BadDataSliceView";
        public const string GridView_PatternMatchView = "PatternMatchView";
        public const string GridView_ModelVarViews = "ModelVarViews";

        /// <summary>
        /// "(default)" is shared by BuiltInTagView_Default, BuiltInVarView_Default and
        /// DefaultView_RawData. A view name alone therefore does not show which grid it belongs to;
        /// the grid key (the GridView_ names above) is needed alongside it.
        /// </summary>
        public const string BuiltInTagView_Default = "(default)";
        public const string BuiltInTagView_Formula = "Formula";
        public const string BuiltInTagView_CIM_IO = "CIM-IO";
        public const string BuiltInTagView_Data_Validation = "Data Validation";
        public const string BuiltInTagView_State_State_Detection = "State-State Detection";
        public const string BuiltInTagView_Initialization = "Initialization";
        public const string BuiltInTagView_Average = "Average";
        public const string BuiltInTagView_Manual = "Manual";
        public const string BuiltInTagView_DCRunInput = "DCRunInput";

        public const string BuiltInVarView_Default = "(default)";
        public const string BuiltInVarView_Backup_Data = "Backup Data";
        public const string BuiltInVarView_Optimization_Bounds = "Optimization_Bounds";
        public const string BuiltInVarView_Optimization_Inputs = "Optimization_Inputs";
        public const string BuiltInVarView_Optimization_Outputs = "Optimization_Outputs";
        public const string BuiltInVarView_Ramp_Target_Implementation_Specification = "Ramp_Target_Implementation_Specification";
        public const string BuiltInVarView_Ramp_Ramp_DMCPlus_Specification = "Ramp_DMCPlus_Specification";

        public const string DefaultView_RawData = "(default)";
        public const string TransposeView_RawData = "Transpose_RawData";

        public const int TagNameColumnWidthDefault = 200;
        public const int TagDescriptionColumnWidthDefault = 230;
        public const int TagDcsImsUnitsColumnWidthDefault = 121;
        public const int DataSourceColumnWidthDefault = 167;

        /// <summary>
        /// Each pattern is a single character class, so Regex.IsMatch succeeds when any one
        /// character of the input matches. Testing a whole string needs anchors and a quantifier,
        /// as in ^[a-zA-Z]+$. The ranges are ASCII only, so accented letters and digits from other
        /// scripts do not match.
        /// </summary>
        public const string PatternLetters = "[a-zA-Z]";
        public const string PatternLettersAndNumbers = "[a-zA-Z0-9]";
        public const string PatternNumbers = "[0-9]";

        /// <summary>
        /// Both prefixes end in their colon, so a value can be appended directly: "IntervalInDays:"
        /// + "7" gives "IntervalInDays:7". To read the value back, strip the whole prefix, colon
        /// included.
        /// </summary>
        public const string AveragePeriodInHoursColon = "AveragePeriodInHours:";
        public const string IntervalInDaysColon = "IntervalInDays:";
        public const int ThresholdForDynamicGridBinding = 30;
        public const int MaxWaitDuringColumnSort = 12;
        public const int MiniSecondsToWaitBeforeSortColumn = 300;
        public const int Max_AccessTable_FieldWidth = 255;
        public const double TwoTimesTenToMinus9 = 2.0E-09;

        public const string NotInstalled = "NotInstalled";
        public const string NotConfigured = "NotConfigured";
        public const string Configured = "Configured";

        /// <summary>
        /// Window titles and variable names share a limit of 500 characters.
        /// Max_VarNameLengthForSchema above is a separate, larger limit that can be changed at run
        /// time.
        /// </summary>
        public const int Max_WindowTitleLength = 500;
        public const int Max_VarNameLength = 500;
        public const int Max_Number_of_Vars_Allowed_For_Pasting = 5000;
        public const string CLSID = "CLSID";
        public const double DefaultMaxSimulatorMemGrowth = 3;
        /// <summary>
        /// Length_CxsAMVarPrefix is the hand-counted length of this prefix: 4 for "Top.", 9 for
        /// "appModel." and 10 for "Flowsheet.", giving 23. Substring(23) of
        /// "Top.appModel.Flowsheet.B1" gives "B1". The count is not derived from the string, so it
        /// must be edited together with the prefix.
        /// </summary>
        public const string CxsAMVarPrefix = "Top.appModel.Flowsheet.";
        public const int Length_CxsAMVarPrefix = 23;
        public const string CxsAPStatusCode = "status_code";
        public const string DSForPlantDataRuns = "DSForPlantDataRuns";
        /// <summary>
        /// There are three key options. APRTOKeyDefaultOption further down starts at 1, the first
        /// of them.
        /// </summary>
        public const int NumberOfAPRTOKeyOptions = 3;

        /// <summary>
        /// HEORunMode_Simulation has the same text as the static field Simulation further down. A
        /// run-mode string equal to one of them also equals the other.
        /// </summary>
        public const string HEORunMode_Simulation = "Simulation";
        public const string HEORunMode_Optimization = "Optimization";
        public const string HEORunMode_Data_Reconciliation = "Data Reconciliation";
        public const string HEORunMode_Parameter_Estimation = "Parameter Estimation";

        /// <summary>
        /// 128 is the longest identifier that SQL object names allow, so a database name longer
        /// than this is rejected when it is used in SMO or T-SQL.
        /// </summary>
        public const int MaxLength_SQLDBName = 128;
        public const int MaxLength_DataFileFullName = 255;
        public const int MaxLength_DataFileFolder = 227;
        public const int MaxLength_DataFileFolderMicrosoft = 248;
        public const string _DynamicModelBaseline_txt = "_DynamicModelBaseline.txt";
        public const string BelneLiaShared = "BelneLia Shared";

        /// <summary>
        /// The \" escape is a single double-quote character, so this value is the three characters
        /// .x followed by ". It is meant for matching text that contains a quoted name.
        /// </summary>
        public const string Dot_XDoubleQuote = ".x\"";
        public const string DotVariablesDotEO_VariableDot = ".Variables.EO Variable.";
        public const string EO_Variable_Active_Bound = "EO Variable Active Bound";
        public const string EO_Variable_Bound_Type = "EO Variable Bound Type";
        public const string EO_Variable_Lower_Bound = "EO Variable Lower Bound";
        public const string EO_Variable = "EO Variable";
        public const string EO_Variable_Name = "EO Variable Name";
        public const string EO_Variable_Quality = "EO Variable Quality";
        public const string EO_Variable_Scale = "EO Variable Scale";
        public const string EO_Variable_Shadow_Price = "EO Variable Shadow Price";
        public const string EO_Variable_Spec_Type = "EO Variable Spec Type";
        public const string DotVariablesDotEO_Variable_Spec_TypeDot = ".Variables.EO Variable Spec Type.";
        public const string EO_Variable_Step_Bound = "EO Variable Step Bound";
        public const string EO_Variable_Step_Bound_Weight = "EO Variable Step Bound Weight";
        public const string EO_Variable_Threshold = "EO Variable Threshold";
        public const string EO_Variable_Upper_Bound = "EO Variable Upper Bound";
        public const string EO_Variable_XID = "EO Variable XID";
        public const string DotVariablesDotEO_Variable_XIDDot = ".Variables.EO Variable XID.";
        public const string DotVariables_Flowsheet_Solver_Is_EO_mode = ".Variables.Flowsheet Solver.Is EO mode";
        public const string EO_Block_Status = "EO Block Status";
        public const string EO_Block_Status_Index = "EO Block Status Index";

        public const string UnitOps = "UnitOps";
        /// <summary>
        /// DotUnitOpsU and DotStreamsU are upper-case forms with a leading dot. They match only
        /// text that has already been upper-cased, for example with ToUpperInvariant, and only at a
        /// point where a dot comes before the word.
        /// </summary>
        public const string DotUnitOpsU = ".UNITOPS";
        public const string Streams = "Streams";
        public const string DotStreamsU = ".STREAMS";
        public const string PathToAspenPlusEOMode = "Top.appModel.EO Configuration.Solve-Options.Input.MODE";

        public const int MaxWaitForCopyDeleteSQLDBFiles = 500;
        public const int DefaultStringLength = 50;
        /// <summary>
        /// The pattern has 20 characters: MMM 3, dash 1, dd 2, dash 1, yyyy 4, space 1, HH 2, colon
        /// 1, mm 2, colon 1, ss 2. The formatted text has that length only when the culture's
        /// abbreviated month names have three letters, as in en-US. The .fff form adds four more
        /// characters for 24.
        /// </summary>
        public const string MMM_dd_yyyy_HH_mm_ss = "MMM-dd-yyyy HH:mm:ss";
        public const int Length_Of_MMM_dd_yyyy_HH_mm_ss = 20;
        public const string MMM_dd_yyyy_HH_mm_ss_fff = "MMM-dd-yyyy HH:mm:ss.fff";
        public const int Length_Of_MMM_dd_yyyy_HH_mm_ss_fff = 24;
        public const string Failed = "Failed";
        public const string Successful = "Successful";
        /// <summary>
        /// "(A+)" is appended to a units-of-measure label, so a label that already ends with it
        /// should not get it a second time.
        /// </summary>
        public const string UOMSuffix = "(A+)";

        /// <summary>
        /// Each maximum is 100 times its starting size: 10240 to 1024000 for the data file and 5120
        /// to 512000 for the log file. The data figures are twice the log figures.
        /// </summary>
        public const double DatabaseFileSize = 10240;
        public const double DatabaseFileMaxSize = 1024000;
        public const double DatabaseLogFileSize = 5120;
        public const double DatabaseLogFileMaxSize = 512000;
        /// <summary>
        /// These limits are long constants because 1,800,000,000 comes close to int.MaxValue
        /// (2,147,483,647). Sums such as MaximumAccessDBSize + DeltaDBSizeForPacking
        /// (2,000,000,000) still fit in an int, but stay in long when comparing against file
        /// lengths.
        /// </summary>
        public const long MaximumAccessDBSize = 1800000000;
        public const long DeltaDBSizeForPacking = 200000000;

        public const string IncludeSPECWhenLoadXFileForFullCase = "IncludeSPECWhenLoadXFileForFullCase";
        public const int DefaultNumberOfIntervalsForPlot = 8;
        public const int MaxNumberOfTagsOnStandalonePlot = 10;
        public const int TimeRequiredToConfirmCompletionDefault = 2000;
        public const int MaxSolverRunningTimeInSecondsForHYSYSInPlantData = 3;
        public const int MaxSolverRunningTimeInSecondsForHYSYSInStandalone = 3600000;

        /// <summary>
        /// Each prefix comes with a hand-written length: "Root." is 5, "Top.appModel." is 13, and
        /// "Top.appModel.EO Flowsheet.appModel." is 13 + 13 + 9 = 35. VNPrefix_STD is itself a
        /// prefix of VNPrefix_APEO_for_AOM, so a StartsWith test against the shorter one also
        /// accepts names with the longer one. Test the 35-character prefix first. For example,
        /// Substring(35) of "Top.appModel.EO Flowsheet.appModel.B1" gives "B1", while stripping
        /// only 13 characters would leave "EO Flowsheet.appModel.B1".
        /// </summary>
        public const string VNPrefix_RootDot = "Root.";
        public const int VNPrefix_RootDot_Length = 5;
        public const string VNPrefix_APEO_for_AOM = "Top.appModel.EO Flowsheet.appModel.";
        public const int VNPrefix_APEO_for_AOM_Length = 35;
        public const string VNPrefix_STD = "Top.appModel.";
        public const int VNPrefix_STD_Length = 13;

        public const string DeleteFilesCommand = "DeleteFiles";
        public const string BatchProcess = "BatchProcess";
        public const string EO_Sub_Flowsheet = "EO Sub-Flowsheet";
        /// <summary>
        /// The suffix is EO_Sub_Flowsheet in parentheses after a space, 19 characters in all: 1
        /// space + 1 bracket + 16 + 1 bracket. Removing the last 19 characters of "B1 (EO
        /// Sub-Flowsheet)" gives back "B1".
        /// </summary>
        public const string EO_Sub_Flowsheet_Suffix = " (EO Sub-Flowsheet)";
        public const string DotVariables_EO_Run_Mode = ".Variables.EO Run Mode";
        public const string DotVariables_Flowsheet_Solver_Solution_Mode = ".Variables.Flowsheet Solver.Solution Mode";
        public const string HysysEOTemplateOpObject = "HysysEOTemplateOpObject";
        public const string Data_Fits = "Data Fits";
        public const string DummyText = "Dummy";
        public const int LengthOfTimeStampOfConditionedDataset = 16;
        public const int NumberOfHeadingLinesInRawDataFile = 5;
        public const string DoesNotExist = "Does not exist";
        /// <summary>
        /// 336 hours is 14 days, or 14 × 24.
        /// </summary>
        public const int MaxDatasetIntervalHourFromExcel = 336;

        /// <summary>
        /// LowLimit and UpperLimit are ±1e20, the same size as DINFINITY further down. OneTo30 and
        /// MinusOneTo30 reach further, to ±1e30. Both pairs fit in a float.
        /// </summary>
        public const double LowLimit = -1.0E+20;
        public const double UpperLimit = 1.0E+20;
        public const double OneTo30 = 1.0E+30;
        public const double MinusOneTo30 = -1.0E+30;
        /// <summary>
        /// 3.6e38 is larger than float.MaxValue (about 3.4028e38). Converting this value to float
        /// therefore gives positive infinity, not a finite number, while it stays finite as a
        /// double.
        /// </summary>
        public const double ThreeTo38 = 3.6E+38;
        public const short Minus1 = -1;
        public const int MaxAPEOBuffer = 100000;
        public const int MaximumNumberOfBlocksStreamsForAU = 2000;

        /// <summary>
        /// These three action codes run 0, 1, 2. The ONOFF_ codes further down use a different
        /// numbering (0 to 4) for similar words, so the two sets cannot be cast into each other by
        /// value.
        /// </summary>
        public const short Action_NoAction = 0;
        public const short Action_Pinch = 1;
        public const short Action_Spread = 2;

        /// <summary>
        /// 89280 minutes is 62 days × 1440 minutes per day.
        /// </summary>
        public const int MaximumNumberOfMinutesInTwoMonths = 89280;
        public const int MaximunNumberOfSolutionsInStatistics = 3000;

        /// <summary>
        /// The bound-status codes are whole numbers stored as float. Every value from 0 to 17 is
        /// exact in a float, so == comparisons and (int) casts return exactly these numbers.
        /// </summary>
        public const float aolACBND_NOT_AT_BOUNDS = 0f;
        public const float aolACBND_UPPER = 1f;
        public const float aolACBND_LOWER = 2f;
        public const float aolACBND_STEP_LOWER = 3f;
        public const float aolACBND_STEP_UPPER = 4f;
        public const float aolACBND_RELAXED_UPPER = 5f;
        public const float aolACBND_RELAXED_LOWER = 6f;
        public const float aolACBND_EXCEEDED_UPPER = 7f;
        public const float aolACBND_EXCEEDED_LOWER = 8f;
        public const float aolACBND_EXCEEDED_STEP_LOWER = 9f;
        public const float aolACBND_EXCEEDED_STEP_UPPER = 10f;
        public const float aolACBND_SOFT_LOWER = 11f;
        public const float aolACBND_SOFT_UPPER = 12f;
        public const float aolACBND_EXCEEDED_SOFT_LOWER = 13f;
        public const float aolACBND_EXCEEDED_SOFT_UPPER = 14f;
        public const float aolACBND_EXCEEDED_RELAXED_LOWER = 15f;
        public const float aolACBND_EXCEEDED_RELAXED_UPPER = 16f;
        public const float aolACBND_PINCHED = 17f;

        /// <summary>
        /// The masks are the powers of two from 1 to 65536, one bit each, so they can be combined
        /// with | and tested with &amp;. For example, ATTR_MASK_LOWER | ATTR_MASK_UPPER is 2 | 8 =
        /// 10, and (10 &amp; ATTR_MASK_VALUE) is 0, so the value bit is not set.
        /// </summary>
        public const int ATTR_MASK_PHYSICAL_TYPE = 1;
        public const int ATTR_MASK_LOWER = 2;
        public const int ATTR_MASK_VALUE = 4;
        public const int ATTR_MASK_UPPER = 8;
        public const int ATTR_MASK_SCALE = 16;
        public const int ATTR_MASK_UOM = 32;
        public const int ATTR_MASK_CODE = 64;
        public const int ATTR_MASK_STEP = 128;
        public const int ATTR_MASK_SBWEIGHT = 256;
        public const int ATTR_MASK_SHADOW = 512;
        public const int ATTR_MASK_ACTIVE_BOUND = 1024;
        public const int ATTR_MASK_INIT = 2048;
        public const int ATTR_MASK_CHANGE = 4096;
        public const int ATTR_MASK_SSPEC = 8192;
        public const int ATTR_MASK_RLOWER = 16384;
        public const int ATTR_MASK_RUPPER = 32768;
        public const int ATTR_MASK_BOUND_TYPE = 65536;

        public const string DummyTagName = "...................      ";
        public const int NumberOfXFiles = 15;
        public const int DefaultWaitAfterOpenMin = 3;
        public const int DefaultWaitAfterOpenMax = 50;
        /// <summary>
        /// Both tolerances are 0.0001. Keeping them as separate constants lets one be changed
        /// without the other.
        /// </summary>
        public const double StandardDeviationTolerance = 0.0001;
        public const double SigmaSquaredTolerance = 0.0001;
        public const float SSDMasterTimeSpan = 60f;
        public const string ServerName_LocalHost = "LocalHost";
        public const string UserEntered = "UserEntered";
        /// <summary>
        /// 15 seconds divided by 86400 seconds per day is 0.000173611..., written out to nine
        /// decimal places. It is meant for date values counted in days.
        /// </summary>
        public const double FifteenSecondsInDays = 0.000173611;
        public const int Off2OnPerfThreshold = 10;
        public const int MaxNumberOfNodesPerBatchDefault = 500;

        /// <summary>
        /// MaxSimulatorMemGrowth starts at DefaultMaxSimulatorMemGrowth (3) but is a mutable
        /// static, so it can be changed at run time while the const default stays 3.
        /// MaxNumberOfNodesPerBatch further down follows the same pattern with its default of 500.
        /// </summary>
        public static double MaxSimulatorMemGrowth = 3;
        public static int APRTOKeyDefaultOption = 1;    //Default Option is '1 - Plant/Continuous'
        public static string Simulation     = "Simulation";
        public static string Case_Optimizer = "Case Optimizer";
        /// <summary>
        /// Variables and the const AVariables further down hold the same text, "Variables". Either
        /// one matches the same table or node name.
        /// </summary>
        public static string Variables = "Variables";
        public const string cTagVals = "TagVals";
        public static int LevelForTopHEOFlowsheet = 4;

        /// <summary>
        /// These EO names are mutable static strings, not consts. Assigning a new value to one
        /// changes it for every reader in the process from that point on.
        /// </summary>
        public static string EO_Journal_Comment = "EO Journal Comment";
        public static string EO_History_Line    = "EO History Line";
        public static string Simulation_Mode = "Simulation Mode";
        public static string Sequential_Modular = "Sequential Modular";
        public static string Equation_Oriented = "Equation Oriented";

        public static string EO_Number_of_Iterations = "EO Number of Iterations";

        public static string EO_Param_Name = "EO Param Name";
        public static string EO_UOM_String = "EO UOM String";
        public static string EO_Number_of_Inactive_Enabled_Spec_Groups = "EO Number of Inactive Enabled Spec Groups";

        public static string EO_Inactive_Enabled_Spec_Group_Names = "EO Inactive Enabled Spec Group Names";


        public static string EO_Param_Type = "EO Param Type";

        public static string EO_Int_Param_Value = "EO Int Param Value";
        public static string EO_Real_Param_Value = "EO Real Param Value";
        public static string EO_String_Param_Value = "EO String Param Value";
        public static string EO_Convergence_Summary = "EO Convergence Summary";
        public static string EO_Convergence_Status = "EO Convergence Status";
        public static string EO_ATACT_File_PATH = "EO ATACT File Path";
        public static string EO_ATSLV_File_PATH = "EO ATSLV File Path";

        public static string DotVariablesDotObject_is_Ignored_in_Calculations = ".Variables.Object is Ignored in Calculations";
        /// <summary>
        /// This length is computed at type initialization from its own copy of the text
        /// ".Variables.EO Variable.", which is 11 + 12 = 23 characters. It is not taken from the
        /// const DotVariablesDotEO_VariableDot, so editing that const does not change this value.
        /// </summary>
        public static int Length_DotVariablesDotEO_VariableDot = ".Variables.EO Variable.".Length;
        /// <summary>
        /// The last character is a double quote, so this is ".Variables.EO Variable." followed by
        /// ". It matches paths whose next part is quoted.
        /// </summary>
        public static string DotVariablesDotEO_VariableDotDoubleQuote = ".Variables.EO Variable.\"";
        /// <summary>
        /// Appending these extensions to TopNodePath gives the full node paths below.
        /// "Top.appModelV8" + ".Flowsheeting Options.Measurement" equals CommonMeasurementNodePath,
        /// and "Top.appModelV8" + ".Blocks" equals BlockNodePath.
        /// </summary>
        public static string MeasurementPathExt = ".Flowsheeting Options.Measurement";
        public static string BlockPathExt = ".Blocks";

        public static string CommonMeasurementNodePath = "Top.appModelV8.Flowsheeting Options.Measurement";
        public static string BlockNodePath = "Top.appModelV8.Blocks";
        public static string TopNodePath = "Top.appModelV8";
        
        /// <summary>
        /// The pseudo-localization prefixes contain characters outside ASCII. Text that carries
        /// them has to be written and read with an encoding that keeps those characters, such as
        /// the UTF-8 set in EncodingForLogFile, or they come back changed.
        /// </summary>
        public static string PseudoL10NChinesePrefix = "您好";
        public static string PseudoL10NJapanesePrefix = "ここ";
        public static string PseudoL10NRussianPrefix  = "я";

        public static float DefaultInitTimeOut = 2.0f;
       
        public static int MaxNodeTextLength = 255;

        public static int m_ServiceLogFileSizeLimit = 1000000;

        public static bool m_IgnoreError = false;

        static public string PathToAPlusPARADIGM = "Top.appModel.Setup.Sim-Options.Input.PARADIGM";

        /// <summary>
        /// Static field initializers run in textual order. Len_PathToUnitOpsDot therefore reads
        /// PathToUnitOpsDot only after it has been set, giving 38 characters. If it were moved
        /// above that field, the string would still be null, and reading .Length would make type
        /// initialization fail.
        /// </summary>
        static public string PathToUnitOps = "Top.appModel.FlowSheetObjects.UnitOps";
        static public string PathToUnitOpsDot = "Top.appModel.FlowSheetObjects.UnitOps.";
        static public int Len_PathToUnitOpsDot = PathToUnitOpsDot.Length;
        static public string PathToFlowSheetObjects = "Top.appModel.FlowSheetObjects";

        /// <summary>
        /// PathToUnitOps has 4 + 9 + 17 + 7 = 37 characters, so this gives 38, the same as
        /// Len_PathToUnitOpsDot. Substring(38) of "Top.appModel.FlowSheetObjects.UnitOps.B1" gives
        /// "B1".
        /// </summary>
        public static int Length_PathToUnitOpsWithDot = PathToUnitOps.Length + 1;

        /// <summary>
        /// A new DateTimeFormatInfo is writable and starts from invariant-culture settings. Only
        /// its full date/time pattern is replaced, so formatting with the "F" specifier and this
        /// provider gives the MMM-dd-yyyy HH:mm:ss layout. Other format specifiers keep their
        /// invariant patterns.
        /// </summary>
        public static System.Globalization.DateTimeFormatInfo DTFormat = new System.Globalization.DateTimeFormatInfo() { FullDateTimePattern = "MMM-dd-yyyy HH:mm:ss" };

        //Day of last clean up
        public static int DayOfLastCleanUp = 0;
		
		/// <summary>
		/// MaximumDBSizeBeforePacking is a mutable long of 1,500,000,000, below the const
		/// MaximumAccessDBSize of 1,800,000,000. Being static, it can be changed at run time.
		/// </summary>
		public static long MaximumDBSizeBeforePacking = 1500000000;

        /// <summary>
        /// A tick is 100 nanoseconds, so one day is 86,400 × 10,000,000 = 864,000,000,000 ticks and
        /// one minute is 600,000,000 ticks. Values of this size need long; they do not fit in an
        /// int.
        /// </summary>
        public static long NTicksForOneDay = TimeSpan.FromDays(1).Ticks;

        public static long NTicksForOneMinutes = TimeSpan.FromMinutes(1).Ticks;
		
        /// <summary>
        /// 100000 + 1 = 100001, one more than MaxAPEOBuffer.
        /// </summary>
        public static int MaxAPEOBufferPlusOne = MaxAPEOBuffer + 1;

        /// <summary>
        /// The table has 60 entries, 15 rows of 4, so valid indexes are 0 to 59. The first four are
        /// equal and after that the values rise. readonly only stops the field from being given
        /// another array; the elements can still be written by any caller, and that would change
        /// the table for the whole process.
        /// </summary>
        public static readonly double[] m_arrCon95 = {0.7805, 0.7805, 0.7805, 0.7805,
                            0.8204, 0.8902, 0.9359, 0.9825,
                            1.0244, 1.0623, 1.0965, 1.1276,
                            1.1558, 1.1816, 1.2053, 1.2272,
                            1.2473, 1.2660, 1.2834, 1.2996,
                            1.3148, 1.3290, 1.3425, 1.3552,
                            1.3671, 1.3785, 1.3892, 1.3994,
                            1.4091, 1.4183, 1.4270, 1.4354,
                            1.4434, 1.4511, 1.4585, 1.4656,
                            1.4726, 1.4793, 1.4858, 1.4921,
                            1.4982, 1.5041, 1.5098, 1.5154,
                            1.5206, 1.5257, 1.5305, 1.5351,
                            1.5395, 1.5437, 1.5477, 1.5518,
                            1.5557, 1.5596, 1.5634, 1.5670,
                            1.5707, 1.5743, 1.5779, 1.5814 };
        //--------
        public static string LookAheadNotAllowed_WhenLoadModelOnceIsOn = Resources.LookAheadDynamicCalculationIsNotAllowedWhenLoadModelOnceIsActiveForThisModel;

        /// <summary>
        /// Messages read from Resources at type initialization are fixed from that moment. They use
        /// the UI culture in effect when the class is first touched, and a later culture switch
        /// does not change them.
        /// </summary>
        public static string PWProtected_ExportNotAllowed = Resources.ThisProjectIsPasswordProtectedExportIsAllowedOnlyIfYouCheckOutThisProjectForEditing;

        public static int MaxNumberOfNodesPerBatch = 500;

        /// <summary>
        /// This flag is process-wide state that starts as false. Any code that sets it changes what
        /// every later reader sees.
        /// </summary>
        public static bool m_HasBatchSep = false;

        /// <summary>
        /// This is one list shared by the whole process. It starts empty, callers add and remove
        /// entries directly, and the contents stay for the life of the process unless someone
        /// clears them.
        /// </summary>
        public static List<string> m_lstVariablesToSkipDuringOff2On = new List<string>();

        // Use UTF-8 encoding by default. If the caller does not want to use this default, 
        // he/she will need to pass the encoding to use when making the constructor call.
        public static Encoding EncodingForLogFile = Encoding.UTF8;

        /// <summary>
        /// These messages are looked up once, at type initialization, in the UI culture active at
        /// that moment.
        /// </summary>
        public static string Message_MustConnectToAProjectFirst = AOLLocalization.Properties.Resources.TheUIMustBeConnectedToAnAspenOnLineProjectFirst;
        public static string Message_MustConnectToAProjectOrCreateANewOne = AOLLocalization.Properties.Resources.TheUIMustBeConnectedToAnAspenOnLineProjectFirstPleaseEitherConnectToAnExistingOneOrCreateBBB;
        public static string Message_ShouldCreateANewProject = AOLLocalization.Properties.Resources.TheUIMustBeConnectedToAnAspenOnLineProjectFirstOneApproachIsToCreateANewProject;

        /// <summary>
        /// Passing false for useUserOverride makes this culture ignore the user's own regional
        /// settings. Numbers and dates formatted or parsed with it therefore always use the
        /// standard en-US rules, whatever the machine is set to. CultureString_enUS is a const, so
        /// it is available here even though it is declared further down.
        /// </summary>
        public static CultureInfo Culture_enUS = new CultureInfo(CultureString_enUS, false);

        //--------
        // DataBlock_Inputs
        //--------
        public const int Index_DS_Data_SigScanTotal = 0;
        /// <summary>
        /// Each index is the one before it plus one. The chain starts at 0 and has no gaps:
        /// SigScanBad is 1, SigScanOvr 2, SigScanClamp 3 and SigScanAlt 4. The fields are static
        /// rather than const and are set in textual order, so each must stay below the field it is
        /// computed from. Inserting a slot in the middle moves every later index and
        /// Index_DS_Data_Count.
        /// </summary>
        public static int Index_DS_Data_SigScanBad = Index_DS_Data_SigScanTotal + 1;
        public static int Index_DS_Data_SigScanOvr = Index_DS_Data_SigScanBad + 1;
        public static int Index_DS_Data_SigScanClamp = Index_DS_Data_SigScanOvr + 1;
        public static int Index_DS_Data_SigScanAlt = Index_DS_Data_SigScanClamp + 1;
        //---------------------------
        // DataBlock  Input_2
        //----------------------------
        //      DataSlot Loop Control
        public static int Index_DS_Data_SigLoopTotal = Index_DS_Data_SigScanAlt + 1;
        /// <summary>
        /// Continuing the chain, SigLoopTotal is 5, so this is 6. The loop-control group ends with
        /// SigLoopNotOpt at 11.
        /// </summary>
        public static int Index_DS_Data_SigLoopOnCtl = Index_DS_Data_SigLoopTotal + 1;
        public static int Index_DS_Data_SigLoopOnOpt = Index_DS_Data_SigLoopOnCtl + 1;
        public static int Index_DS_Data_SigLoopOpt = Index_DS_Data_SigLoopOnOpt + 1;
        public static int Index_DS_Data_SigLoopOffCtl = Index_DS_Data_SigLoopOpt + 1;
        public static int Index_DS_Data_SigLoopOffOpt = Index_DS_Data_SigLoopOffCtl + 1;
        public static int Index_DS_Data_SigLoopNotOpt = Index_DS_Data_SigLoopOffOpt + 1;
        //----------------------------
        // DataBlock  Input_3
        //----------------------------
        //  DataSlot Solution and Implementation counters
        public static int Index_DS_Data_SigSolLast24 = Index_DS_Data_SigLoopNotOpt + 1;
        /// <summary>
        /// SigSolLast24 is 12, so this is 13. The counter group ends with SigImplLastMon at 17.
        /// </summary>
        public static int Index_DS_Data_SigSolCurMon = Index_DS_Data_SigSolLast24 + 1;
        public static int Index_DS_Data_SigSolLastMon = Index_DS_Data_SigSolCurMon + 1;
        public static int Index_DS_Data_SigImplLast24 = Index_DS_Data_SigSolLastMon + 1;
        public static int Index_DS_Data_SigImplCurMon = Index_DS_Data_SigImplLast24 + 1;
        public static int Index_DS_Data_SigImplLastMon = Index_DS_Data_SigImplCurMon + 1;
        //----------------------------
        // DataBlock  Input_4
        //----------------------------
        public static int Index_DS_Data_SigSSPrint = Index_DS_Data_SigImplLastMon + 1;
        /// <summary>
        /// SigSSPrint is 18, so these are 19, 20 and 21 for ApoWakeUp.
        /// </summary>
        public static int Index_DS_Data_SigResolveSS = Index_DS_Data_SigSSPrint + 1;
        public static int Index_DS_Data_SigForceSS = Index_DS_Data_SigResolveSS + 1;
        public static int Index_DS_Data_SigApoWakeUp = Index_DS_Data_SigForceSS + 1;
        // DataSlot Sigop
        public static int Index_DS_Data_SigReadSup = Index_DS_Data_SigApoWakeUp + 1;
        /// <summary>
        /// SigReadSup is 22, so this is 23 and SigRmpOnOff is 24.
        /// </summary>
        public static int Index_DS_Data_SigWriteSup = Index_DS_Data_SigReadSup + 1;
        // DataSlot Ramp On/Off
        public static int Index_DS_Data_SigRmpOnOff = Index_DS_Data_SigWriteSup + 1;
        //----------------------------
        // DataBlock  Input_5
        //----------------------------
        //  DataSlot SigInfor
        public static int Index_DS_Data_SigOptDate = Index_DS_Data_SigRmpOnOff + 1;
        /// <summary>
        /// SigOptDate is 25, so this is 26. The group ends with SigApoStatus at 31.
        /// </summary>
        public static int Index_DS_Data_SigOptTime = Index_DS_Data_SigOptDate + 1;
        public static int Index_DS_Data_SigFullDate = Index_DS_Data_SigOptTime + 1;
        public static int Index_DS_Data_SigFullTime = Index_DS_Data_SigFullDate + 1;
        public static int Index_DS_Data_SigRmpDate = Index_DS_Data_SigFullTime + 1;
        public static int Index_DS_Data_SigRmpTime = Index_DS_Data_SigRmpDate + 1;
        public static int Index_DS_Data_SigApoStatus = Index_DS_Data_SigRmpTime + 1;
        //----------------------------
        // DataBlock  Flags
        //----------------------------
        public static int Index_DS_Data_SteadyState = Index_DS_Data_SigApoStatus + 1;
        /// <summary>
        /// SteadyState is 32, so RampSS is 33, DoXMLForAW 34 and PDBackInUseForReading 35.
        /// </summary>
        public static int Index_DS_Data_RampSS = Index_DS_Data_SteadyState + 1;
        public static int Index_DS_Data_DoXMLForAW = Index_DS_Data_RampSS + 1;
        public static int Index_DS_Data_PDBackInUseForReading = Index_DS_Data_DoXMLForAW + 1;
        /// <summary>
        /// The count is 36, one more than the last index of 35. An array of this length has one
        /// element for every slot, and valid indexes run from 0 to 35.
        /// </summary>
        public static int Index_DS_Data_Count = Index_DS_Data_PDBackInUseForReading + 1;

        /// <summary>
        /// There is one flag slot, so the only valid flag index is 0.
        /// </summary>
        public const int Index_DS_Flag_ResolvingSSD = 0;
        public const int Index_DS_Flag_Count = 1;

        //
        // Control panel tabs
        //
        public const short Control_Panel_TAB_STATUS = 0;
        public const short Control_Panel_TAB_ENGINE = 1;
        public const short Control_Panel_TAB_RTUGUI = 2;
        public const short Control_Panel_TAB_TAGS = 3;
        public const short Control_Panel_TAB_STATISTICS = 4;
        public const short Control_Panel_TAB_HISTORY = 5;
        public const short Control_Panel_TAB_PROCESSVALUES = 6;

        /// <summary>
        /// 127 is 0x7F, the seven low bits 1 to 64 all set. 63 is 0x3F, the same without bit 64. So
        /// TagTypeFilter_AllTypes &amp; ~TagTypeFilter_AllTypesButSignal leaves only 64.
        /// </summary>
        public const short TagTypeFilter_AllTypes = 127;
        public const short TagTypeFilter_AllTypesButSignal = 63;

        public const int NumberOfUUITables = 7;

        public const string CurVer = "CurVer";
        public const string KeyForAOLWinAppContent = "AOLWinAppContent";

        #region Constants section

        //
        // Common delimiter
        // 
        public static char[] CharArrayForwardSlash = { '/' };
        /// <summary>
        /// These delimiter arrays are shared, mutable static arrays. They suit String.Split, but a
        /// caller that writes into one changes the delimiter for every other caller in the process.
        /// </summary>
        public static char[] CharArrayComma = { ',' };
        public static char[] CharArraySemicolon = { ';' };
        public static char[] CharArrayColon = { ':' };
        /// <summary>
        /// Each name gives the character's code in decimal: 181 is U+00B5, 182 is U+00B6, 188 is
        /// U+00BC, and 148 is U+0094, a control character. The String and Array forms next to them
        /// are built once from these chars at type initialization.
        /// </summary>
        public const char Char181 = 'µ';
        public static string String181 = Char181.ToString();
        public static char[] CharArray181 = { Char181 };
        public const char Char182 = '¶';
        public static string String182 = Char182.ToString();
        public const char Char148 = '\u0094';
        public static string String148 = Char148.ToString();
        public const char Char188 = '¼';
        public static char[] Char182Array = { Char182 };
        public static char[] CharTabArray = { '\t' };
        /// <summary>
        /// Split with this array splits on \r and on \n separately.
        /// "a\r\nb".Split(CharArrayNewLine) therefore gives "a", "", "b", with an empty entry,
        /// unless StringSplitOptions.RemoveEmptyEntries is passed. StringArrayNewLine below splits
        /// on the pair and gives "a", "b".
        /// </summary>
        public static char[] CharArrayNewLine  = { '\r', '\n' };
        public static char[] CharArrayNewLineWOR = { '\n' };
        public static char[] CharArrayVerticalBar = { '|' };
        public static char[] CharArrayUnderBar = { '_' };
        public static char[] CharArrayHyphen = { '-' };
        public static char[] CharArrayEqualSign = { '=' };
        public static char[] CharArrayDot = { '.' };
        /// <summary>
        /// The 15 characters include ' ', '-', '.', ',', ':', '_', '/' and '\\', which also appear
        /// in the single-character arrays above. A Split on this set breaks text at any one of
        /// them.
        /// </summary>
        public static char[] CharArraySpecialCharacters = { ' ', '$', '+', '-', '.',',', ':', '_', '\\', '/', '%', '(', ')','~', '*' };
        public static string[] StringArrayNewLine = { "\r\n" };

        public static string StringSemicolon = ";";
        public static string StringComma = ",";
        public static string StringVerticalBar = "|";
        public static string StringTab = "\t";
        public static string DBNameDelimiter = "|"; //This delimiter should not be changed; otherwise Analytics fails
        public static string StringColon = ":";
        public static string StringCRLF = "\r\n";
        // Prefix of the routine line appended to error texts ("Routine=Class.Method").
        public static string StringRoutine = "Routine=";
        // Column of the PP tables (ResultSets, ResultsPlots) whose class field carries the suffix "_Renamed".
        public const string PPFldNameStep = "Step";
        // NNLayers table and column names (NNLayersGroup reads the rows by these names).
        public const string ANNLayers = "NNLayers";
        public const string AVariables = "Variables";
        public const string AName = "Name";
        public const string AID = "ID";
        public const string ANumberOfNeurons = "NumberOfNeurons";
        /// <summary>
        /// Each companion column is its base name with UserEntered appended, the same text as the
        /// UserEntered constant further up. "NumberOfNeurons" + "UserEntered" gives
        /// ANumberOfNeuronsUserEntered, so a companion name can be built from the base name.
        /// </summary>
        public const string ANumberOfNeuronsUserEntered = "NumberOfNeuronsUserEntered";
        public const string AActivationFunction = "ActivationFunction";
        public const string AActivationFunctionUserEntered = "ActivationFunctionUserEntered";
        public const string AActivationParameter = "ActivationParameter";
        public const string AActivationParameterUserEntered = "ActivationParameterUserEntered";
        public const string ATrainingObjID = "TrainingObjID";
        public const string AMiscellaneous = "Miscellaneous";
        public const string AMiscellaneousUserEntered = "MiscellaneousUserEntered";
        public const string AAutoID = "AutoID";
        /// <summary>
        /// Index of each NNLayers column in the arrChanged flags of SetNNLayers: the order of the
        /// NNLayers timestamp slots (AOLSystemHelper m_arrNNLayersCfgTimeStampIndex), then the
        /// added (AFlag) and deleted (ADelIfUnLinked) slots.
        /// </summary>
        public enum ImportTagIndex
        {
            /// <summary>
            /// AID starts at 0 and each later member adds one, so the values run 0 to 8. An array
            /// indexed by this enum needs 9 elements.
            /// </summary>
            AID = 0, ANumberOfNeurons, AActivationFunction, AActivationParameter, ATrainingObjID,
            AMiscellaneous, AAutoID, AFlag, ADelIfUnLinked
        }
        /// <summary>
        /// Tag kinds by their TagType code (TagTypeConst).
        /// </summary>
        public enum EnumTagGroups
        {
            /// <summary>
            /// The only member takes its value from TagTypeConst.GBLFORMULA, so casting Calculated
            /// to that code's numeric type gives the same number.
            /// </summary>
            Calculated = TagTypeConst.GBLFORMULA
        }
        /// <summary>Message levels of AppContentBase.m_MessageLevel; All is the fullest (level 3).</summary>
        public enum MessageLevelEnum
        {
            All = AOLMessageLevelConst.AOLMessageLevel_3
        }
        /// <summary>EO block status of an EO variable (CxsUtils.GetBlockStatusForHEO): the values of
        /// the "EO Block Status Index" node, 1 included, -1 excluded, 0 not in EO.</summary>
        public enum BlockStatusEnum
        {
            /// <summary>
            /// 0 is NotExist, so default(BlockStatusEnum) and an unset field of this type mean
            /// NotExist, not Unknown. Unknown is 9999, outside the -1 to 1 range of the node
            /// values.
            /// </summary>
            Unknown = 9999, Included = 1, Excluded = -1, NotExist = 0
        }
        /// <summary>The status_code of an SM case (CxsUtils.GetStatusCode), as the APStatusCode values.</summary>
        public enum ConvergedStatusCodeAPSM
        {
            /// <summary>
            /// Each member equals an APStatusCode value, so a cast by value between the two enums
            /// maps them one to one. For example, (ConvergedStatusCodeAPSM)APStatusCode.Warnings is
            /// warnings.
            /// </summary>
            converged = APStatusCode.Results, warnings = APStatusCode.Warnings, errors = APStatusCode.Errors,
            incomplete_input = APStatusCode.InputIncomplete
        }
        /// <summary>AOL data type IDs of the schema (AOLFieldInfo.DataTypeID) as the text-table
        /// builder names them: Int 1, Float 2, the text types above Float and below Tag, Tag 10 (a
        /// text column in the text tables), Dbl and Edt 8, Bool 9, NType 11 (auto number); Void is
        /// no data type and gets no column. Tag is not 7: a long integer kept as text (StringInText)
        /// keeps its typed <Field>2 column there (VarNavigator and textTags formats, CondDisp TID2).</summary>
        public enum AOLDataType : short
        {
            /// <summary>
            /// Dbl and Edt share one value, so no switch or parse can tell them apart, and
            /// Enum.ToString for that value may return either name. Void is 0, which is also
            /// default(AOLDataType).
            /// </summary>
            Void = 0, Int = AOLDataTypeEnum.AOL_INTEGER, Float = AOLDataTypeEnum.AOL_REAL, Str = AOLDataTypeEnum.AOL_STRING,
            Tag = AOLDataTypeEnum.AOL_DATETIME, Dbl = AOLDataTypeEnum.AOL_DOUBLE, Edt = AOLDataTypeEnum.AOL_DOUBLE,
            Bool = AOLDataTypeEnum.AOL_BOOLEAN, NType = AOLDataTypeEnum.AOL_AUTONUMBER
        }
        /// <summary>SMO column types the text-table builder compares against: the text types of the
        /// AOL-to-SQL map (SQLDBUtils.InitializeDataTypeMap) are NVarChar.</summary>
        public enum SQLDataType
        {
            /// <summary>
            /// The single member holds the SMO value for NVarChar. Comparing an SMO SqlDataType
            /// with (SqlDataType)SQLDataType.VarChar therefore matches NVarChar columns and no
            /// other type.
            /// </summary>
            VarChar = Microsoft.SqlServer.Management.Smo.SqlDataType.NVarChar
        }
        /// <summary>The text copy of the Tags table and its Bool field that keeps the point type.</summary>
        public const string TextTagTableName = "textTags";
        public const string PointTyping = "PointTyping";
        public static string StringEmpty = "";
        public static string StringDot = ".";
        public static string StringSpace = " ";
        public static char[] CharArrayBlank = { ' ' };
        // Type entries of the '|'-separated folder listings (FileFolderUtils): "1" a folder, "0" a file.
        public const string StringARRAY_01_T = "1";
        public const string StringARRAY_01_F = "0";
        // Folders and files under the project folder that the raw-data import (Excel, Python) shares.
        public const string RawDataFolder = "RawData";
        public const string TagValuesSubFolderUsedByExcel = "TagValues";
        public const string TimeStampsOnplotTxtFileName = "TimeStampsOnplot.txt";
        public const string RawDataFromExcel_and_NoSSD_txtFileName = "RawDataFromExcel_and_NoSSD.txt";
        public const string MaximumTagNameLengthFileNameSharedWith_Python = "MaximumTagNameLength.txt";
        public const string SecondsToWaitForImportingTagValueToTableFileNameSharedWith_Python = "SecondsToWaitForImportingTagValueToTable.txt";
        public const string OutputToFilesFolderName = "OutputToFiles";
        // Degree Fahrenheit as read with the Default code page from an ANSI file (correct) and from a UTF-8 file (incorrect).
        public const string CorrectFEDEncodedStr = "\u00B0F";
        public const string IncorrectFEDEncodedStr = "\u00C2\u00B0F";
        /// <summary>
        /// "\\t" is two characters, a backslash and a t, not a tab. It is the written escape of a
        /// tab, unlike StringTab, which holds a real tab character.
        /// </summary>
        public static string StringTabForBCP = "\\t";

        /// <summary>
        /// The vertical bar also appears as StringVerticalBar, DBNameDelimiter, DELIMITER_PIPE and
        /// CharArrayVerticalBar[0]. They are separate members holding the same character.
        /// </summary>
        public const char m_chrVerticalBar = '|';
        /// <summary>
        /// ObsoleteDelimiter is copied from String182 at type initialization. String182 is declared
        /// earlier, so it is already set to the single character U+00B6.
        /// </summary>
        public static string ObsoleteDelimiter = String182;   // 182 was used to be replaced by 143/AsterismReplacement
        public static string BlankReplacement = "__bk__";
        public static string DoubleQuote = "\"";
        public static string DoubleQuoteReplacement = "_dq_";
        public static string SemicolonReplacement = "_sc_";
        /// <summary>
        /// SemicolonReplacement and SemicolonReplacementEx differ only in how many underscores they
        /// have, and the shorter one occurs inside the longer one. So "a__sc__b".Replace("_sc_",
        /// ";") gives "a_;_b". Any restore step has to replace the longer token first.
        /// </summary>
        public static string SemicolonReplacementEx = "__sc__";
        public static string GenericDelimiterReplacement = "__gd__";
        public static string ColonReplacement = "__cln__";
        public static string AsteriskReplacement = "__ast__";
        public static string CommaReplacement = "_cm_";
        public static string VerticalBarReplacement = "__vtb__";
        public static string ForwardSlashReplacement = "__fws__";
        public static string DotReplacement = "_dot_";
        public static string NewLineReplacement = "__nl__";
        /// <summary>
        /// Each token stands in for one character or case while text passes through delimited
        /// storage. Text changed with one token can only be restored with the same token.
        /// </summary>
        public static string EmptyReplacement = "__mp__";

        //
        // USed for Data Import and Export purpose
        //
        public static string DefaultDelimiterReplacement = "__dfd__";
        public static string ObliqueReplacement = "_ob_";
        public static string ReverseOliqueReplacement = "_rob_";
        public static string PipeReplacement = "_pp_";
        public static string BackwardSlashReplacement = "__bws__";

        /// <summary>
        /// This one-element array lets String.Split(string[], StringSplitOptions) break text at
        /// every "__nl__" token, the same way StringArrayNewLine breaks it at real line ends.
        /// </summary>
        public static string[] StringArrayNewLineReplacement = { NewLineReplacement };

        /// <summary>
        /// These are two marker lines that bound a block of text. A plain search for EndingWord
        /// finds the first "#endregion" after the start, which may belong to a nested region.
        /// </summary>
        public const string StartingWord = "#region Auto-Generated code";
        public const string EndingWord = "#endregion";

        // 
        // TList
        //
        public const short HEAD_LENGTH = 20;
        /// <summary>
        /// The upper-case variant allows 500 more lines than MAX_LINES_IN_PANEL: 5500 against 5000.
        /// </summary>
        public const short MAX_LINES_IN_PANEL = 5000;
        public const short MAX_LINES_IN_PANEL_U = 5500;

        //
        //  Constants used in APO Dialog and/or APO report
        //
        public const double RMiss = 1.0E+35;
        public const double RMin = 1.0E-15;
        public const double RTolerance = 1.0E-08;
        public const int IMiss = 9999;
        /// <summary>
        /// MSG_TITLE copies the reference held by MessageBoxCaption at type initialization.
        /// Assigning a new string to MessageBoxCaption later does not change MSG_TITLE.
        /// </summary>
        public static string MessageBoxCaption = AOLLocalization.Properties.Resources.AspenOnLineMessage;
        public static string DELIMITER_PIPE = "|";
        public static string MSG_TITLE = MessageBoxCaption;
        public static string MSG_NO_EDITING = AOLLocalization.Properties.Resources.ProjectHasNotBeenCheckedOutForEditingEditingIsNotAllowed;
        public static string MSG_INVALID_TAGNAME = AOLLocalization.Properties.Resources.TagNotInTheListItMustBeAddedBeforeItCanBeReferenced;
        public static string MSG_INVALID_SECNAME = AOLLocalization.Properties.Resources.SectionNameNotInTheListItMustBeAddedBeforeItCanBeReferenced;
        /// <summary>
        /// Clipboard formats are identified by their exact name text. Whoever places data on the
        /// clipboard and whoever reads it must use the same four strings.
        /// </summary>
        public const string AsiClipFormat = "ASI Format";
        public const string AsiUnicodeClipFormat = "ASI UNICODE Format";
        public const string AsiFileClipFormat = "ASI File Format";
        public const string AsiUnicodeFileClipFormat = "ASI File UNICODE Format";
        public const string CultureString_enUS = "en-US";

        /// <summary>
        /// The file-dialog filter is a sequence of description|pattern pairs separated by '|', with
        /// the patterns inside a pair separated by ';'. The "All" pair comes first, so a dialog
        /// left at its default FilterIndex of 1 shows every listed extension. A new type has to be
        /// added as a pair and also to the "All" pattern list.
        /// </summary>
        public const string m_FilterForModelFileDialog = "All (*.bkp;*.apw;*.apwz;*.hsc;*.hscz;*.dynf;*.acmf;*.amrf;*.auf;*.EDR)|*.bkp;*.apw;*.apwz;*.hsc;*.hscz;*.dynf;*.acmf;*.amrf;*.auf;*.EDR|Aspen Plus Files (*.bkp;*.apw;*.apwz)|*.bkp;*.apw;*.apwz|HYSYS Simulations Cases (*.hsc;*.hscz)|*.hsc;*.hscz|Aspen Plus Dynamics Files (*.dynf)|*.dynf|Aspen Custom Modeler Files (*.acmf)|*.acmf|Aspen Model Runner Files (*.amrf)|*.amrf|Aspen Utilities Files (*.auf)|*.auf|Aspen Exchanger Design and Rating Files (*.EDR)|*.EDR";

        /// <summary>
        /// Because this is a const false, the compiler treats any branch guarded by it as constant
        /// in every assembly that reads it, and changing it needs a rebuild of those readers.
        /// </summary>
        public const bool m_ContrlRoomCli = false;

        /// <summary>
        /// The range 1025 to 65534 leaves out ports 0 to 1024 and 65535. A port entered by the user
        /// should be checked against both ends.
        /// </summary>
        public const int TcpPort_Min = 1025;
        public const int TcpPort_Max = 65534;

        /*
         * Import file types
         */
        public const short Import_FileType_Tags = 1;
        public const short Import_FileType_Vars = 2;
        public const short Import_FileType_VMLinks = 3;
        public const short Import_FileType_VTLinks = 4;
        public const short Import_FileType_VPLinks = 5;

        /// <summary>
        /// The length 45 covers every status code from LOW_APOSTAT (-4) to HI_APOSTAT (40): 40 −
        /// (−4) + 1. SetApoStTxt stores each code's text at (code − LOW_APOSTAT), so -4 is at index
        /// 0 and 40 at index 44.
        /// </summary>
        public static string[] gApoStTxt = new string[45];
        /// <summary>
        /// This flag makes SetApoStTxt fill gApoStTxt once per process. It becomes true only after
        /// every assignment in that method has succeeded.
        /// </summary>
        private static bool m_AOLStatusTextInitialized = false;
        /// <summary>
        /// The length 22 covers the flag codes from LOW_IMPFLG (-17) to HI_IMPFLG (4): 4 − (−17) +
        /// 1. GetImpFlagText reads the text for code c at index c + 17.
        /// </summary>
        public static string[] gImpFlgTxt = new string[22];
        /// <summary>
        /// Indexed directly by the XTLNK_ link codes 1 to 31, so the length 32 leaves index 0
        /// unused. Every element is null until InitVTLinkFldName runs.
        /// </summary>
        public static string[] garrVTLinkFldName = new string[32];
        /// <summary>
        /// This flag lets InitTTVTMTLinkFldName do its work once. It becomes true only after all
        /// three field-name arrays have been filled without error.
        /// </summary>
        private static bool m_TTVTMTLinkFldNameInitialized = false;
        /// <summary>
        /// garrTTLinkFldName is indexed by TTLNK_ codes 1 to 4 and garrMTLinkFldName by MTLNK_
        /// codes 1 to 7, giving lengths 5 and 8. Index 0 of each stays null.
        /// </summary>
        public static string[] garrTTLinkFldName = new string[5];
        public static string[] garrMTLinkFldName = new string[8];
        
        /*********************************
        *
        *   AOL Messages Constants
        ********************************/


        public const string UNTYPED = "UNTYPED";
        public const string Dimensionles = "Dimensionles";
        public const string Unitless = "Unitless";

        
        public const string ANALYTICS_FOLDERNAME_BUBBLEPOINT = "ATSTBubblePoint";
        public const string ANALYTICS_FOLDERNAME_COMPRESSOR = "ATSTCompressor";
        public const string ANALYTICS_FOLDERNAME_CUSTOMMODEL = "ATSTCustomModels";
        public const string ANALYTICS_FOLDERNAME_COLUMN = "ATSTDistillationColumn";
        public const string ANALYTICS_FOLDERNAME_ENTHALPY = "ATSTEnthalpy";
        public const string ANALYTICS_FOLDERNAME_HEATEXCHANGER = "ATSTHeatExchanger";
        public const string ANALYTICS_FOLDERNAME_ENVELOPE = "ATSTPTEnvelope";
        public const string ANALYTICS_FOLDERNAME_PUMP = "ATSTPump";


        /**********************************
        * PID File
        **********************************/
        public const string ANALYTICS_FILENAME_PIDTXT = "PID.txt";


        
        //Every changed to HX Cleanup Schedule module should change the following constants.
        public const string ANALYTICS_FILENAME_HXDataFit_TemplateWOExt = "HXDataFitting";
        /// <summary>
        /// The workbook name is the WOExt name plus ".xlsm", so the two constants must change
        /// together.
        /// </summary>
        public const string ANALYTICS_FILENAME_HXDataFit_Template = "HXDataFitting.xlsm";

        public const string ANALYTICS_FILENAME_HXFoulingPattern = "HXFoulingPattern.txt";
        public const string ANALYTICS_HXCleanCfgElementName = "CleaningOptimizationSettings";

        /**********************************
         * FoulingPattern Sub Folder
         **********************************/
        public const string ANALYTICS_FOLDERNAME_HXFOULINGPATTERN = "FoulingPattern";

        /**********************************
        * Optimization Sub Folder
        **********************************/
        public const string ANALYTICS_FOLDERNAME_HXOPTIMIZATION = "Optimization";


        
        /**********************************
        * Pattern Recognition Sub Folder
        **********************************/
        public const string ANALYTICS_FOLDERNAME_HXFOULINGPATTERNRECOGNITION = "PaternRecognition";


        /**********************************
        * Optimization Configuration
        **********************************/
        public const string ANALYTICS_FILENAME_HXCLEANINGCFG = "CleaningOptimizationSettings.xml";


        /**********************************
        * Pattern Recognition Configuration
        **********************************/
        public const string ANALYTICS_FILENAME_HXPRTXT = "PatternRecognition.txt";


        /**********************************
        * PE File Format constant
        **********************************/
        public const string PEFormatN = "CSV";

        /********************************
        * General constants
        ********************************/
        public const short MAX_PASSWORD_FAILURE = 5;

        public const int MAXLEN_ERRMSG_IN_ARRAY = 200;


        /***********************************************
        *   Models
        ***********************************************/
        public const short Maximum_ModelName_Length = 255;

        /// <summary>
        /// This is a double, so integer minutes divided by it give fractions of a day. For example,
        /// 10 / 1440.0 is 0.0069444..., which matches KEEP_IN_MIND to about nine significant
        /// digits.
        /// </summary>
        public const double NumberOfMinutesInADay = 1440.0;


        /**********************************************/
        /*
         * General AOL Constants
         */
        public const int MAX_WINDOW_LEN = 20160;



        /*
          * Watch Constants
          */

        public const short MAX_TREND_POINTS = 1440;



        /*
         * Default CVTB field length
         */
        public const short LEN_EUNIT = 16;  //Engineering unit
        public const short LEN_TAG = 48;
        /// <summary>
        /// A new-style tag may be up to 254 characters, well beyond the 48 of LEN_TAG. Storage
        /// sized from LEN_TAG cannot hold every name that this longer limit allows.
        /// </summary>
        public const short MAX_LEN_TAG_NEW = 254;
        public const short LEN_TDESC = 45;  //Tag description
        public const short LEN_SPEC = 16;
        public const short LEN_CONF1 = 32;  //For confidential fields
        public const short LEN_CONF2 = 32;  //For confidential fields
        public const short LEN_CONF3 = 32;  //For confidential fields
        public const short LEN_CONF4 = 32;  //For confidential fields
        public const short LEN_CONADD = 128;  //For confidential fields
        public const short LEN_CHRVAL = 80;    //Maximum length of a character input

        public const short MAX_CDVS = 3;
        public const short MAX_CHRVAL = 500;

        public const short MAM_MSG_LEN_FOR_RTOWATCH = 2500;


        /*
         * Constants used by SIGOP
         */
        public const short SIGOP_READ = 1;
        public const short SIGOP_WRITE = 2;

        /// <summary>
        /// The SIGV values are small whole numbers stored as float and are all exact, so ==
        /// comparisons and (int) casts return the listed numbers. SetApoStTxt depends on those
        /// casts when it builds indexes.
        /// </summary>
        public const float SIGV_TRUE = 1.0F;
        public const float SIGV_FALSE = 0.0F;

        /// <summary>
        /// The status codes run from -4 to 40. The only value in that range without a SIGV name is
        /// -2, and SetApoStTxt fills that slot with a separate text.
        /// </summary>
        public const float SIGV_SSDABORT = -4.0F;    //Steady State Detector abort
        public const float SIGV_APOABORT = -3.0F;    //AOL requesting abort
        public const float SIGV_SHUTDOWN = -1.0F;    //Aspen OnLine Shut down
        public const float SIGV_START = 0.0F;    //Aspen OnLine starting
        public const float SIGV_STARTUP = 1.0F;    //Aspen OnLine Startup
        public const float SIGV_SSDWAIT = 2.0F;    //Determine if plant is in steady state
        public const float SIGV_APOOFF = 3.0F;    //Wait until AOL is turned back on
        public const float SIGV_WAITPLT = 4.0F;    //Waiting for other optimization cases for this model/plant to finish
        public const float SIGV_RAMPINIT = 5.0F;    //Initializing RTO RAMP
        public const float SIGV_PARMGETINP = 6.0F;    //Get input from the distributed control system for the parameter case
        public const float SIGV_PARMCASE = 7.0F;    //Performing the parameter case
        public const float SIGV_PARMPUT = 8.0F;    //Outputting result of the parameter case into the distributed control system
        public const float SIGV_OPTGETBND = 9.0F;    //Get input from the distributed control system for the optimization case
        public const float SIGV_OPTCASE = 10.0F;   //Performing the optimization case
        public const float SIGV_OPTPUTTRG = 11.0F;   //Do implementation
        public const float SIGV_RAMP = 12.0F;   //Implementation Ramp
        public const float SIGV_FOPGET = 13.0F;   //Full optimization case fetch
        public const float SIGV_FOPCASE = 14.0F;   //Full optimization case
        public const float SIGV_FOPPUT = 15.0F;   //Full optimization case put
        public const float SIGV_LINEWAIT = 16.0F;   //Waiting for LineOut
        public const float SIGV_MEXECSTART = 17.0F;   //Model Execution start
        public const float SIGV_OUTPUTTOIMS = 18.0F;   //Outputing Data to IMS
        public const float SIGV_MEXECEND = 19.0F;   //Model Execution End
        public const float SIGV_OPTCLEAN = 20.0F;   //Optimization clean up
        public const float SIGV_RAMPOPTCLEAN = 21.0F;   //Optimization clean up
        public const float SIGV_RAMPFOPGET = 22.0F;   //Implementation full testing fetch
        public const float SIGV_RAMPFOPCASE = 23.0F;   //Implementation full testing
        public const float SIGV_FOPCLEAN = 24.0F;   //Full optimization case clean up
        public const float SIGV_RTDCLEAN = 25.0F;   //RTD File clean up
        public const float SIGV_NORAMPWAIT = 26.0F;   //Waiting for no implementation delay
        public const float SIGV_RAMPBADDATA = 27.0F;   //Implementation senses bad data
        public const float SIGV_RAMPABORT = 28.0F;   //Implementation failed. Aborting.
        public const float SIGV_GPDBADDATA = 29.0F;   //Get/put senses bad data
        public const float SIGV_GPDABORT = 30.0F;   //Failed to commnunicate with distributed data base (Aborting).
        public const float SIGV_PARMFAIL = 31.0F;   //The parameter case did not solve
        public const float SIGV_PARMABORT = 32.0F;   //The parameter case did not solve - aborting
        public const float SIGV_OPTFAIL = 33.0F;   //The optimization case did not solve
        public const float SIGV_OPTABORT = 34.0F;   //The optimization case did not solve - aborting
        public const float SIGV_FOPFAIL = 35.0F;   //The full optimization case did not solve
        public const float SIGV_FOPABORT = 36.0F;   //The full optimization case did not solve - aborting
        public const float SIGV_APOTIMEOUT = 37.0F;   //AOL had a timeout
        public const float SIGV_APOPROCFAIL = 38.0F;   //AOL computer issue
        public const float SIGV_UNERR = 39.0F;   //Unknown AOL error but not fatal
        public const float SIGV_FATUNERR = 40.0F;   //Unknown AOL error and it is fatal

        /*Constants used to notify AW/AV  of the DCS accept/reject values*/
        public const float SIGV_UNKNOWN = 0.0F;
        public const float SIGV_ACCEPT = 1.0F;
        public const float SIGV_REJECT = -1.0F;

        /*Output to Distributed Control System constants*/
        public const float SIGV_AUTOACCEPT = 0.0F;    //Got Initial Values
        public const float SIGV_AUTOREJECT = -1.0F;    //Auto Reject
        public const float SIGV_SOLACCEPTED = 2.0F;    //If solution is accepted and not output
        public const float SIGV_SOLAUTOACCEPTED = 1.0F;    //If AW output solution due to Auto Accept
        public const float SIGV_SOLAUTOREJECTED = -1.0F;   //If AW rejected solution due to Auto Reject
        public const float SIGV_SOLREJECTED = -2.0F;   //If solution is not sent to AW/AE when not Auto Accepted/Rejected
        public const float SIGV_RAMPOFF = -3.0F;   //Implementation Ramp is off
        public const float SIGV_MAINAPOOFF = -4.0F;   //Main AOL switch is off
        public const float SIGV_PLANTNOTSTEADY = -5.0F;   //Plant is unsteady
        public const float SIGV_NOSETPOINTS = -6.0F;   //No setpoints to move (either all targets was at its setpoints or all moves had bad quality)
        public const float SIGV_ALLLOOPSOFF = -7.0F;   //All Loops are off
        public const float SIGV_CRITVAROFF = -8.0F;   //Critcal Set Point is offf
        public const float SIGV_RAMPINITERROR = -12.0F;   //An implementation initialization error has occurred
        public const float SIGV_RAMPFETCHERROR = -13.0F;   //An implementation fetch error has occurred
        public const float SIGV_RAMPOUTPUTERROR = -14.0F;  //An implementation output error has occurred
        public const float SIGV_SOLWRITESUP = -16.0F;  //Write error to the status bit

        public const float SIGV_SIGNALIOERROR = -17.0F;  //Get/Put signals error. Check and loop time out status.

        public const float SIGV_TIMERERROR = -18.0F;  //Timer error  Check and loop time out status.

        /*Constants used by cvt and user interfaces*/
        public const short NOTETYPE_LEAF = 0;
        public const short NOTETYPE_NOCHILD = 1;
        public const short NOTETYPE_HASCHILD = 2;
        public const short NOTETYPE_Bad = 3;

        /* Constants used for order indices*/
        public const short Order_Tags_InitTag_Desc = 1001;

        public const string APO_DEFAULT_FONTNAME = "MS Sans Serif";


        /*
         * Common constants used by Watch/View
         */
        public const short APO_SIGNALID_TRUESIGNAL = 0;
        public const short APO_SIGNALID_DOXMLDUMPFORAW = 1;

        public const short APO_FATAL = 1;
        public const short APO_NOTFATAL = 0;

        public const short AOL_GOTO_FATAL = -1;
        public const short AOL_GOTO_LINE_OUT = 1;
        public const short AOL_GOTO_OK = 0;

        public const short USERPHASE_INIT = 0;
        public const short USERPHASE_PARM = 1;
        public const short USERPHASE_OPT = 2;
        public const short USERPHASE_FOPT = 3;

        public const short RTOINITTYPE_UNDEF = 0;
        public const short RTOINITTYPE_INITONCE = 1;

        /*
         * SolMode ("Simulation" Modes)
         */
        public const short SOLMODE_UNDEF = -1;
        public const short SOLMODE_SIM = 0;
        public const short SOLMODE_PAR = 1;
        public const short SOLMODE_REC = 2;
        public const short SOLMODE_OPT = 3;

        /* CasFlag constants */
        public const short CASFLAG_UNDEF = 0;
        public const short CASFLAG_SOLUTION = 1;
        public const short CASFLAG_FULLOPT = 2;

        public const short HSOLMODE_SIM = 0;
        public const short HSOLMODE_PAR = 3;
        public const short HSOLMODE_REC = 2;
        public const short HSOLMODE_OPT = 1;

        /*
         * RampType constants
         */
        public const short RAMPTYPE_UNKNOWN = 0;
        public const short RAMPTYPE_SINGLESETPOINT = 1;
        public const short RAMPTYPE_RAMPTOUSETPOINT = 2;
        public const short RAMPTYPE_RAMPTOLSETPOINT = 3;
        public const short RAMPTYPE_BOTH = 4;

        public const short MAX_RAMP_TIME = 30;                                   //Max ramp time


        /// <summary>
        /// The tolerance is a float, 0.0005. Comparing it with double differences widens it to
        /// about 0.000500000024 rather than exactly 0.0005.
        /// </summary>
        public const float SPPercentTol = 0.0005f;    //Some tolerance use to tell if it's a move

        /*
         * MoveFlag constants
         */
        public const short MOVEFLAG_DIRECTPOSITIVE = 1;
        public const short MOVEFLAG_NOMOVE = 0;
        public const short MOVEFLAG_DIRECTNEGATIVE = -1;

        /* Miscellaneous function constants
         */
        public const float R_FALSE = 0.0F;
        public const float R_TRUE = 1.0F;

        /* CasPhase constants
         */
        public const short CASPHASE_UNDEF = 0;
        public const short CASPHASE_INICYCLE = 1;
        public const short CASPHASE_SETUP = 2;
        public const short CASPHASE_DCSLOAD = 3;
        public const short CASPHASE_DCSMAP = 4;
        public const short CASPHASE_VC = 5;
        public const short CASPHASE_DCSOUT = 6;
        public const short CASPHASE_PREVC = 7;
        public const short CASPHASE_POSTDCS = 8;
        public const short CASPHASE_SOL = 9;
        public const short CASPHASE_POSTSOL = 10;
        public const short CASPHASE_FAIL = 11;
        public const short CASPHASE_IMPINI = 12;
        public const short CASPHASE_IMPPUT = 13;
        public const short CASPHASE_ENDCYCLE = 14;
        public const short CASPHASE_PRESETUP = 15;

        /*
         *  XParam constants
         */
        public const short APOPARAM_UNDEFINED = 0;
        public const short APOPARAM_UNKNOWN = 1;
        public const short APOPARAM_STRING = 2;
        public const short APOPARAM_REAL = 3;
        public const short APOPARAM_INTEGER = 4;

        /*
         * APOSPec constants (same as XSpec)
         */
        public const short APOSPEC_UNKNOWN = -1;
        public const short APOSPEC_CALC = 0;
        public const short APOSPEC_CONSTANT = 1;
        public const short APOSPEC_INDEP = 2;
        public const short APOSPEC_MEAS = 3;
        public const short APOSPEC_PARAM = 4;
        public const short APOSPEC_OPTIM = 5;
        public const short APOSPEC_RECON = 6;
        public const short APOSPEC_INITIAL = 7;

        /*
         * APOBlock(Block Availablility) constants (same as XBlock)
         */
        public const short APOBLOCK_NONEXISTENT = 0;
        public const short APOBLOCK_EXCLUDED = 1;
        public const short APOBLOCK_INCLUDED = 2;

        /*
         * Constans for ctbvt() lock mode access
         */
        public const short CVTB_ACCESS_FULL = 1;
        public const short CVTB_ACCESS_READONLY = 2;

        public const short LOCK_GRANTED = 1;
        public const short LOCK_NOTGRANTED = 2;

        /*
         * APO milliseconds timer function type
         */
        public const short APOTIMER_WAITIMM = 1;
        public const short APOTIMER_START = 2;
        public const short APOTIMER_WAITEXP = 3;
        public const short APOTIMER_WAITOFF = 4;
        public const short APOTIMER_CANCEL = 5;

        /*
         * APO milliseconds timer timer ID
         */
        public const short APOTIMER_ID_GUITMO = 1;

        /*
         * Constansts for msg print destiny
         */
        public const short MSG_LOCAL = 1;
        public const short MSG_SYSTEM = 2;

        /*
         * message levels
         */
        public const short MSG_SUMMARY = 1;
        public const short MSG_DETAIL = 2;
        public const short MSG_DEBUG = 3;

        /// <summary>
        /// The message codes are the strings "1" to "9", not numbers, so they are compared as text.
        /// MSG_CURSUM is "1", while the short constant MSG_SUMMARY is the number 1.
        /// </summary>
        public const string MSG_CURSUM = "1";              // Current run is a summary record
        public const string MSG_CURDET = "2";              // Current run is a detail record
        public const string MSG_CURDEB = "3";              // Current run is a debug record
        public const string MSG_SYSSUM = "4";              // System summary message bit
        public const string MSG_SYSDET = "5";              // System detailed message bit
        public const string MSG_SYSDEB = "6";              // System debug message bit
        public const string MSG_LOCSUM = "7";              // Local summary message bit
        public const string MSG_LOCDET = "8";              // Local detailed message bit
        public const string MSG_LOCDEB = "9";              // Local debug message bit

        /* Constants for bad input options */
        public const short FULLOPT_YES = 1;
        public const short FULLOPT_NO = 2;
        public const short FULLOPT_ALWAYS = 3;

        /*
         * Host OS constants
         */
        public const short HOST_UNKNOWN = 0;                    //Unknown AOL host OS
        public const short HOST_VMS = 1;                        //Both AOL and HYSIS are running on VMS
        public const short HOST_AIX = 2;                        //Both AOL and HYSIS are running on AIX
        public const short HOST_HPUX = 3;                       //Both AOL and HYSIS are running on HP-UX
        public const short HOST_NTI = 4;

        /*
            * Possible AOL STATUS sent to remote station
        */
        public const short STAT_INVPASS = 1000;                 //Invalid AOL Password
        public const short STAT_INVPLANT = 1001;                 //Invalid AOL Plant
        public const short STAT_FILLOCK = 1002;                 //File locked
        public const short STAT_NOPRIV = 1003;                 //No Privilege
        public const short STAT_FILNF = 1004;                 //File Not Found
        public const short STAT_CVTBNF = 1005;                 //CVTB not found
        public const short STAT_NORESOURCE = 1006;                 //No resources available
        public const short STAT_NOTDCSTAG = 1007;                 //Not a distributed control system tag
        public const short STAT_HISTDIRNA = 1008;                 //Historical files Dir is not available
        public const short STAT_SSDNOTACT = 1009;                 //SSD is not active
        public const short STAT_READ_ERROR = 1010;                 // Read Error
        public const short STAT_WRITE_ERROR = 1011;                 // Write Error
        public const short STAT_TAGBACK_FULL = 1012;                 //Tag back up full
        public const short STAT_DIRNOWRACC = 1013;               //Directory no write access
        public const short STAT_DIRNORDACC = 1014;               //Directory no read access
        public const short STAT_APOCONTROLNA = 1015;                 //Control center unavailable
        public const short STAT_INVTAGS = 1016;                 //CVTB tag info conversion problem
        public const short STAT_CIMIOFAIL = 1017;                 //CIMIO get/put failed

        public const short STAT_VALID_ERROR = 1018;                 //Validation found error
        public const short STAT_SSDNOTSTATE = 1019;               // SSD report state not valid
        public const short STAT_USERABORT = 1020;                 //User Aborted
        public const short STAT_SETUPLOADED = 1021;              // User removed setup (all data was downloaded, cvtb purged, etc
        public const short STAT_USERKILL = -1021;             // offline user killed process
        public const int STAT_UNKNOWNCYCLEERROR = 1040;

        /*
         * AOL File Types
         */
        public const short FILE_NONE = 0;
        public const short FILE_SYSLOG = 1;
        public const short FILE_PLANTCRT = 2;
        public const short FILE_SOLVELOG = 3;
        public const short FILE_PARAMLOG = 4;
        public const short FILE_OPTLOG = 5;
        public const short FILE_SSDTXT = 6;
        public const short FILE_RMPPRT = 7;
        public const short FILE_SSDLOG = 8;
        public const short FILE_WDGLOG = 9;
        public const short FILE_INFINI = 10;
        public const short FILE_MOVRPT = 11;
        public const short FILE_FULLMOVRPT = 12;
        public const short FILE_PRMGVCLOG = 13;
        public const short FILE_OPTGVCLOG = 14;
        public const short FILE_USERFILE = 15;
        /*For CIMIO File Type */
        public const short FILE_FOPLOG = 16;
        public const short FILE_LSTIOLOG = 17;
        public const short EXIT_OK = 0;
        public const short EXIT_FAIL = 1;

        /*
         * ImpStep constants
         */
        public const short IMPL_HONSTEP = 1;
        public const short IMPL_HONABS = 2;

        /*
         * Constants for source of std_t use
         */
        public const short STDT_PARAMETER = 1;
        public const short STDT_DEFAULT = 2;

        /*
         * Constansts for APO SetupInfo record and/or APODSM_SetupInfo
         */

        public const short PRM_PLTNAM = 1;
        public const short PRM_WAITPLT = 2;
        public const short PRM_OPTTYP = 3;
        public const short PRM_NETTYP = 4;
        public const short PRM_OPTNOD = 5;
        public const short PRM_CMDCAS1 = 6;
        public const short PRM_CMDCAS2 = 7;
        public const short PRM_CMDFULL = 8;
        public const short PRM_PASSWORD = 9;
        public const short PRM_DINFINITY = 12;
        public const short PRM_SIZCHGLOG = 13;
        public const short PRM_FAILWAIT = 14;
        public const short PRM_RAMPTMO = 15;
        public const short PRM_APOITMO = 16;
        public const short PRM_APOPTMO = 17;
        public const short PRM_APOOTMO = 18;
        public const short PRM_APOCTMO = 19;
        public const short PRM_XFILEWRT = 20;
        public const short PRM_SSCOLFR = 21;
        public const short PRM_SSCALFR = 22;
        public const short PRM_SSRESFR = 23;
        public const short PRM_SSMAXBV = 24;
        public const short PRM_SSMAXBT = 25;
        public const short PRM_SSCYCTL = 26;
        public const short PRM_SSCOLSP = 27;
        public const short PRM_SSOFFSET = 28;
        public const short PRM_PRMSOLIWR = 29;
        public const short PRM_RMPDEL = 30;
        public const short PRM_SOLMODE1 = 31;
        public const short PRM_SOLMODE2 = 32;
        public const short PRM_FULLCAS = 33;
        public const short PRM_LINEOUT = 34;
        public const short PRM_NORWAIT = 35;
        public const short PRM_RMPOWDRS = 36;
        public const short PRM_ONLWDRS = 37;
        public const short PRM_WDGFR = 38;
        public const short PRM_WDGOFFSET = 39;
        public const short PRM_SAVFR = 40;
        public const short PRM_RMPFR = 41;
        public const short PRM_RMPOFFSET = 42;
        public const short PRM_FFVWSIZE = 43;
        public const short PRM_SSDDEVFLG = 44;
        public const short PRM_IMPLBNDFLG = 45;
        public const short PRM_STDTSOURCE = 46;
        public const short PRM_FILPLTDIR = 47;
        public const short PRM_FILPLTLOGDIR = 48;
        public const short PRM_FILPLTAPODIR = 49;
        public const short PRM_FILAPODIR = 50;
        public const short PRM_FILEXEDIR = 51;
        public const short PRM_FILCOMDIR = 52;
        public const short PRM_FILPLT = 53;
        public const short PRM_FILDBS = 54;
        public const short PRM_FILRTD = 55;
        public const short PRM_FILMSV = 56;
        public const short PRM_FILCHGLOGDAT = 57;
        public const short PRM_FILOPTLOG = 58;
        public const short PRM_FILSSDLOG = 59;
        public const short PRM_FILSSDPRT = 60;
        public const short PRM_FILWDGLOG = 61;
        public const short PRM_FILSYSLOG = 62;
        public const short PRM_FILPRMGVCLOG = 63;
        public const short PRM_FILOPTGVCLOG = 64;
        public const short PRM_FILPRCVAL = 66;
        public const short PRM_FILDBXINI = 67;
        public const short PRM_NOHISTDIR = 68;
        public const short PRM_FILPLTHISTDIR = 69;
        public const short PRM_NOHISTFILE = 71;
        public const short PRM_HISTFILE = 72;
        public const short PRM_NOWKHISTFILE = 73;
        public const short PRM_WKHISTFILE = 74;
        public const short PRM_FILINIJOU = 75;
        public const short PRM_FILCASE1JOU = 76;
        public const short PRM_FILCASE2JOU = 77;
        public const short PRM_RTOFILUPD = 78;
        public const short PRM_JOULEVEL = 79;
        public const short PRM_FULREQ = 80;
        public const short PRM_SOLMODE3 = 81;
        public const short PRM_FILCASE3JOU = 82;
        public const short PRM_CONLSTSIZE = 83;
        public const short PRM_STDOUT = 84;
        public const short PRM_FILPLTRPTDIR = 85;
        public const short PRM_FILPLTDMPDIR = 86;
        public const short PRM_MINHISTFAIL = 87;
        public const short PRM_MINHISTSOLVE = 88;
        public const short PRM_DISCIMIO = 89;
        public const short PRM_STEPZERO = 90;
        public const short PRM_SCR_MDB = 91;
        public const short PRM_SCR_INI = 92;
        public const short PRM_SCR_SETUP = 93;
        public const short PRM_SCR_POSTDCS = 94;
        public const short PRM_SCR_POSTSOL = 95;
        public const short PRM_SCR_FAIL = 96;
        public const short PRM_SCRPRM_SETUP = 97;
        public const short PRM_SCRPRM_POSTDCS = 98;
        public const short PRM_SCRPRM_POSTSOL = 99;
        public const short PRM_SCRPRM_FAIL = 100;
        public const short PRM_SCROPT_SETUP = 101;
        public const short PRM_SCROPT_POSTDCS = 102;
        public const short PRM_SCROPT_POSTSOL = 103;
        public const short PRM_SCROPT_FAIL = 104;
        public const short PRM_SCRFOP_SETUP = 105;
        public const short PRM_SCRFOP_POSTDCS = 106;
        public const short PRM_SCRFOP_POSTSOL = 107;
        public const short PRM_SCRFOP_FAIL = 108;
        public const short PRM_CMDENDCYCLE = 109;
        public const short PRM_SCR_ENDCYCLE = 110;
        public const short PRM_FILCASE1DCSJOU = 111;
        public const short PRM_FILCASE1DCSJOUP = 112;
        public const short PRM_FILCASE2DCSJOU = 113;
        public const short PRM_FILCASE2DCSJOUP = 114;
        public const short PRM_FILCASE1RPJOU = 115;
        public const short PRM_FILCASE2RPJOU = 116;
        public const short PRM_FILCASE3RPJOU = 117;
        public const short PRM_CVTB_ACCESS = 118;
        public const short PRM_RUNTYPE = 119;
        public const short PRM_XFILE_ACCESS = 120;
        public const short PRM_HIST_ACCESS = 121;
        public const short PRM_MSG_ACCESS = 122;
        public const short PRM_RWSUP = 123;
        public const short PRM_RWSUP_INPUT = 124;
        public const short PRM_SCRPRM_RWSUP = 125;
        public const short PRM_SCRPRM_RWSUPP = 126;
        public const short PRM_SCROPT_RWSUP = 127;
        public const short PRM_SCROPT_RWSUPP = 128;
        public const short PRM_GUITMO = 129;
        public const short PRM_RESTINI = 130;
        public const short PRM_MAXGUIFSZ = 131;
        public const short PRM_IMPSTART = 132;

        /* Earliest Run Time Type constants */
        public const short ETTYPE_DATTIM = 0;
        public const short ETTYPE_FLAG = 1;
        public const short PRM_ETTYPE = 133;
        /* End of Run Time Type */

        public const short PRM_SCR_PREVC = 134;
        public const short PRM_SCRPRM_PREVC = 135;
        public const short PRM_SCROPT_PREVC = 136;
        public const short PRM_SCRFOP_PREVC = 137;
        public const short PRM_SCRPRM_RWSUPV = 138;
        public const short PRM_SCROPT_RWSUPV = 139;
        public const short PRM_FILCASE1DCSJOUV = 140;
        public const short PRM_FILCASE2DCSJOUV = 141;

        /* LookAhead Bound_Flag constants */
        public const short DEFLOOPST_NONE = 0;
        public const short DEFLOOPST_SP = 1;
        /* end of DefLoopSt */

        /* RTOPT Disable constant */
        public const short PRM_DISRTOPT = 142;

        public const short PRM_FILPLTOFLDIR = 143;

        public const short PRM_CIMIOSMDESC = 144;
        public const short PRM_CIMIOSMEU = 145;
        public const short PRM_CIMIOAGDESC = 146;
        public const short PRM_CIMIOAGEU = 147;

        /* MeasPrc constants */
        public const short MEASPRC_CHGONBAD = 0;
        public const short MEASPRC_IGNONBAD = 1;

        public const short MEASPRC_APOOFF = 0;
        public const short MEASPRC_APOON = 1;

        public const short PRM_DEBUGPRT = 148;
        public const short PRM_RESRMPCALOUT = 149;
        public const short PRM_SYSLOGRESET = 150;
        public const short PRM_VARPRTLEN = 151;
        public const short PRM_SSDWDRS = 152;
        public const short PRM_ALNONCRITWFAIL = 153;
        public const short PRM_DISREPJOU = 154;
        public const short PRM_NOCOPYONFIL = 155;
        public const short PRM_COPYONFIL = 156;
        public const short PRM_CMDCOPYON = 157;
        public const short PRM_WDGKILLTMO = 158;
        public const short PRM_WDGPROCPRI = 159;
        public const short PRM_SSDPROCPRI = 160;
        public const short PRM_RTOPROCPRI = 161;

        public const short PRM_DEFLOOPST = 162;
        public const short PRM_MSGPRMFLAG = 163;
        public const short PRM_MSGPRMTEXT = 164;

        public const short PRM_MEASPRC = 165;
        public const short PRM_SOLTYPE = 166;
        public const short PRM_CASFLAG1 = 167;
        public const short PRM_CASFLAG2 = 168;
        public const short PRM_CASFLAG3 = 169;
        public const short PRM_MSGLEVEL = 170;
        public const short PRM_TAGPRTSTC = 171; //Constants indicating
        public const short PRM_TAGPRTLEN = 172; //TAG print stance & length
        public const short PRM_TREATSUSPECTEDASGOOD = 173;

        /* Constants to indicate whether to perform read and/or write */
        public const short RWSUP_NONE = 1;
        public const short RWSUP_WRITE = 2;
        public const short RWSUP_READ = 3;

        public const short RWSUP_INPUT_SCRIPT = 1;
        public const short RWSUP_INPUT_VALFIL = 2;
        public const short RWSUP_INPUT_NONE = 3;

        /* Offsets */
        public const short TTLNK_AVGOUT = 1;
        public const short TTLNK_SSDOUT = 2;


        /*
         * APO LIST Constants type constants (last char of the constants)
         */
        public const int LST_ST = 1;
        public const int LST_SL = 2;
        public const int LST_AI = 3;
        public const int LST_RL = 4;
        public const int LST_GL = 5;
        public const int LST_PL = 6;
        public const int LST_EN = 7;
        public const int LST_SSDRD = 1;
        public const int LST_SSDWR = 2;
        public const int LST_EXIORDEO = 1;
        public const int LST_EXIOWREO = 2;
        public const int LST_IMPLRD = 3;
        public const int LST_IMPLWR = 4;
        public const int LST_SIGRD = 5;
        public const int LST_SIGWR = 6;
        public const int LST_EXIORDSM = 7;
        public const int LST_EXIOWRSM = 8;

        /*
         * Constants for variable Pair type
         */
        public const short PAIR_MEASPARM = 1;
        public const short PAIR_CTLMAN = 2;
        public const short PAIR_MEASSECON = 3;

        public const short JOURNAL_FILE_FULL = 1;
        public const short JOURNAL_FILE_REPLAY = 2;
        public const short JOURNAL_FILE_DCS = 3;
        public const short JOURNAL_FILE_PARAM = 4;
        public const short JOURNAL_FILE_VC = 5;

        public const short HIST_ACCESS_FULL = 1;
        public const short HIST_ACCESS_READONLY = 2;
        public const short MSG_ACCESS_FULL = 1;
        public const short MSG_ACCESS_STDOUTONLY = 2;

        public const short MODE_SPEC_UNKNOWN = 0;
        public const short MODE_SPEC_ISFIXED = 1;
        public const short MODE_SPEC_ISFREE = 2;

        /// <summary>
        /// PARAM_FLOAT and PARAM_FAILRUN are both "F", so a single letter does not identify a
        /// meaning without knowing which field it came from. PARAM_UNDEF is one space, not an empty
        /// string.
        /// </summary>
        public const string PARAM_UNDEF = " ";
        public const string PARAM_USEDCSUN = "Y";
        public const string PARAM_FLOAT = "F";
        public const string PARAM_INT = "I";
        public const string PARAM_CHAR = "C";
        public const string PARAM_FAILRUN = "F";
        public const string PARAM_USEDEF = "D";
        public const string PARAM_USELAST = "L";

        /*
         * Constants for distonBad
         */
        public const short RTOPT_VERUNK = 0;
        public const short RTOPT_VER1 = 1;
        public const short RTOPT_VER2 = 2;
        public const short RTOPT_VER3 = 3;

        /*
         * Constants for solution type (scan solution type)
         */
        public const short SSTYPE_BOTH = 0;
        public const short SSTYPE_OPTIMIZE = 1;
        public const short SSTYPE_RAMP = 2;
        public const short SSTYPE_NONE = 3;

        /*
         * Z Original constants
         */
        public const short SSMETH_HEURISTIC = 0;
        public const short SSMETH_STATICTICAL = 1;

        public const short FROZBAD_NO = 0;
        public const short FROZBAD_YES = 1;

        /// <summary>
        /// The PRMDTYP codes are numbers from 0 to 2, while the PARAM_ codes above use letters for
        /// data types. The two sets are kept apart and have to be matched explicitly.
        /// </summary>
        public const short PRMDTYP_FLOAT = 0;
        public const short PRMDTYP_INT = 1;
        public const short PRMDTYP_CHAR = 2;

        public const short PRMONBAD_FAIL = 0;
        public const short PRMONBAD_DEFAULT = 1;
        public const short PRMONBAD_LAST = 2;

        public const short PRMONBADL_FAIL = 0;

        public const short PRMONBADL_DEFAULT = 1;

        public const short OVR_NO = 0;
        public const short OVR_YES = 1;
        public const short OVR_ONBAD = 2;

        public const short POVR_NO = 0;
        public const short POVR_YES = 1;

        public const short ONOFF_PINCONT = 0;
        public const short ONOFF_PINMANI = 1;
        public const short ONOFF_SPRCONT = 2;
        public const short ONOFF_SPRMANI = 3;
        public const short ONOFF_NOACTION = 4;

        public const short SPACT_NO = 0;
        public const short SPACT_YES = 1;

        public const short IMPSTP_NO = 0;
        public const short IMPSTP_YES = 1;

        /// <summary>
        /// -9999 is exact in a float, so a value read back as BADVAL compares equal with ==.
        /// </summary>
        public const float BADVAL = -9999.0F;

        public const short APO_IMISS = 9999;
        /*
         * MAXIMUM file name length
         */
        public const short APO_MAX_FN_LEN = 500;

        /*
         * MAXIMUM Form Name Size
         */
        public const short MAX_FORM_NAME_LEN = 49;

        /*Maximum Unit Set name length*/
        public const short MAX_UNIT_NAME_LEN = 49;

        /*
         * MAXIMUM Model Name Size
         */
        public const short MAX_MODEL_NAME_LEN = 255;


        /*
         * Constants for variable link types
         */
        /* VVPair constants */
        public const short XTLNK_SRC = 1;
        public const short XTLNK_POLNK = 2;
        public const short XTLNK_OOLNK = 3;
        public const short XTLNK_FOLNK = 4;
        public const short XTLNK_LB1LNK = 5;
        public const short XTLNK_LB2LNK = 6;
        public const short XTLNK_UB1LNK = 7;
        public const short XTLNK_UB2LNK = 8;
        public const short XTLNK_SBLNK = 9;
        public const short XTLNK_LOOKAHEADRESULT = 10;
        public const short XTLNK_SPLNK = 11;
        public const short XTLNK_ACLNK = 12;
        public const short XTLNK_MOVPV = 13;
        public const short XTLNK_SPPV = 14;
        public const short XTLNK_HSPPV = 15;
        public const short XTLNK_LSPPV = 16;
        public const short XTLNK_OPTDV = 17;
        public const short XTLNK_CTLDV1 = 18;
        public const short XTLNK_CTLDV2 = 19;
        public const short XTLNK_CTLDV3 = 20;
        public const short XTLNK_RMPFLG = 21;
        public const short XTLNK_RMPMOV = 22;
        public const short XTLNK_RMPTRG = 23;
        public const short XTLNK_SPSPV = 24;
        public const short XTLNK_CTLRT1 = 25;
        public const short XTLNK_CTLRT2 = 26;
        public const short XTLNK_CTLUT1 = 27;
        public const short XTLNK_CTLUT2 = 28;
        public const short XTLNK_ETFLAG = 29;
        public const short XTLNK_ALT = 30;
        public const short XTLNK_WEIGHTTAG = 31;
        public const short XTLNK_MAX = 31;     // Max number in XTLNK_Variables. Necessary for AW sorting.

        public const short SS_STEADY = 0;
        public const short SS_NOTSTEADY = 1;
        public const short SS_NOTCHECKED = 2;
        public const short SS_BADDATA = 3;
        public const short SS_NOTACTIVE = 4;

        /*
         * Constants for determine what causes a tag to be marked as bad
         */
        public const short BADDATFLAG_ULGUDF = 0;
        public const short BADDATFLAG_ULG = 1;
        public const short BADDATFLAG_UDF = 2;

        /*
         * Constants for Web Callable Cases
         */
        public const short REMOVESTATE_NO = 0;
        public const short REMOVESTATE_YES = 1;
        public const short REMOVESTATE_AFTERRUN = 2;
        public const short MAX_CASES = 3;

        public const short MAX_ERROR_COUNT = 10;

        /// <summary>
        /// UNSTEADY, STEADY and RESOLVING use 0, 1 and 2. SS_STEADY further up is 0, so the two
        /// state sets are numbered differently.
        /// </summary>
        public const short UNSTEADY = 0;
        public const short STEADY = 1;
        public const short RESOLVING = 2;


        /***********************************************/
        /*
         * Cleaning/oppurtunity cleanup related sql constants    
         */
        /*
         *  Schedule Type Constants
         */
        public const short SCHEDULETYPE_FIXINT = 1;
        public const short SCHEDULETYPE_FIXTIME = 2;
        public const short SCHEDULETYPE_ONSS = 1;

        public const double KEEP_IN_MIND = 0.00694444446708076;  // 1 record per day sampled every 10 min


        /*
         * Constants for Saving Mode
         */
        public const short NOT_SAVE = 0;
        public const short SAVE_AFTER_RUN = 1;
        public const short SAVE_WHEN_ERROR = 2;

        /**********************************************/
        /*
        * Validation Phases
        */
        public const short TAGTYPE_INPUTTYPE = 15;
        public const short TAGTYPE_OUTPUTTYPE = 240;
        public const short OUTPUTTYPE_YES = 16;
        public const short OUTPUTTYPE_NO = 0;
        public const double DINFINITY = 1.0E+20;


        /*
         * TagVar Link constants
         */
        public const string TagVarLinks = "[SOURCETAG][TARGETTAG][LOOKAHEADRESULT][BOUNDSUPPER1TAG][BOUNDSUPPER2TAG][BOUNDSLOWER1TAG][BOUNDSLOWER2TAG][STEP][STARTPOSITION][OPTDV][CTRLDV1][CTRLDV2][CTRLDV3][RTORESULTSVALUE][RTORESULTSMOVE][DMCHIGH][DMCLOW][SETPOINT][IMPLEMENTTARGET][IMPLEMENTMOVE][IMPLEMENTFLAG][DMCPUPDATEFLAG][ACTIVECONSTRAINT][SHADOWPRICE][FULLCASEOUTTAG][ALTSOURCETAG][CTRLLASTRUNTIME1][CTRLLASTRUNTIME2][CTRLLASTUPDATETIME1][CTRLLASTUPDATETIME2][WEIGHTTAG]";
        public const string VarVarLinks = "[PARAMETERPAIR][SECMEAS][CONTROLLEDPAIR][PAIREDTO][MANIPULATEDPAIR][ALTERNATETO]";
        public const string TagTagLinks = "[INITTAG][AVERAGETAG][SSOUTPUTTAG][OVERRIDETAG]";

        /*
         * Constants for offsets into APOVar field source
         */

        public const int APOVMASK_NAME = 0;
        public const int APOVMASK_PHYSICAL_TYPE = 1;
        public const int APOVMASK_LOWER = 2;
        public const int APOVMASK_VALUE = 3;
        public const int APOVMASK_UPPER = 4;
        public const int APOVMASK_SCALE = 5;
        public const int APOVMASK_UOM = 6;
        public const int APOVMASK_SPEC = 7;
        public const int APOVMASK_STEP = 8;
        public const int APOVMASK_SBWEIGHT = 9;
        public const int APOVMASK_SHADOW_PRICE = 10;
        public const int APOVMASK_ACTIVE_BOUND = 11;
        public const int APOVMASK_BASEUOM = 12;
        public const int APOVMASK_QUALITY = 13;
        public const int APOSIZEOF_VMASK = 14;
        public const int APOSIZEOF_OOMFVMASK = 25;

        public const short FILETYPE_SSD = 1;
        public const short FILETYPE_SVR = 2;
        public const short FILETYPE_ENG = 3;

        /// <summary>
        /// The report types run 0 to 12 with no gaps.
        /// </summary>
        public const short RptType_AvgSSDTags = 0;
        public const short RptType_XPairing = 1;
        public const short RptType_XInOutLinks = 2;
        public const short RptType_XBoundLinks = 3;
        public const short RptType_XFileDiff = 4;
        public const short RptType_ChangeLog = 5;
        public const short RptType_MeasParamInTags = 6;
        public const short RptType_SolImplConfig = 7;
        public const short RptType_AllOutputTags = 8;
        public const short RptType_AllUnlinkedTags = 9;
        public const short RptType_AllUnlinkedVars = 10;
        public const short RptType_AllXVarTagLinks = 11;
        public const short RptType_AllTagAPParamLinks = 12;

        public const short TIME_STAMP_OPT = 2;
        public const short TIME_STAMP_FULL = 3;
        public const short TIME_STAMP_RAMP = 1;

        /*Weight type*/
        public const short WEIGHT_TYPE_ABSOLUTE = 1;
        public const short WEIGHT_TYPE_RELATIVE = 2;


        /*
        * Data Block Offsets
        */
        public short iDummy;
        public short lDummy;

        /* MAXIMUM Password Size */
        public const short MAX_PASSWORD_LEN = 20;
        public const short APO_CF_TEXT = 1;

        /* ORDER BY INDEXES */
        public const short Order_TList_All = 0;
        public const short Order_TList_SSD = 1;
        public const short Order_TList_Init = 0;
        public const short Order_TList_Average = 2;

        // CVT FILE BIT USED
        // CONSTANTS TO DETERMINE RESULTANT STATES FOR BIT INTERPRETATION
        public const short Bit_TagVal = 1;                       // TAG VALUE  BIT
        public const short Bit_Quality = 2;                       // TAG QUALITY  BIT
        public const short Bit_AvgVal = 4;                       // AVERAGE VALUE  BIT
        public const short Bit_AvgQual = 8;                       // AVERAGE QUALITY  BIT
        public const short Bit_SSDev = 16;                      // SS DEVIATION  BIT
        public const short Bit_SSIndicator = 32;                      // SS INDICATOR  BIT
        public const short Bit_SSQual = 64;                      // SS QUALITY  BIT
        public const short Bit_CharVal = 128;                     // CHAR VALUE BIT

        /* Constants for Internal Cross Check */
        public const short N_CC = 11;

        public const short CC_DANGLING_VAR = 0;
        public const short CC_FORMULA = 1;
        public const short CC_DANGLING_VARREF = 2;
        public const short CC_DANGLING_TAGREF_BYVAR = 3;
        public const short CC_DANGLING_TAGREF_BYTAG = 4;
        public const short CC_DANGLING_TAGREF_BYMODEL = 5;
        public const short CC_DANGLING_MODELREF_BYSETUP = 6;
        public const short CC_VAR_WITHOUT_LINK = 7;
        public const short CC_UNIT_MISMATCH = 8;
        public const short CC_VVPAIR = 9;
        public const short CC_CIMIO_INFO = 10;
        public const short CC_MORE_THAN_ONE_RTO_MODEL = 11;

        /*
         *   ProcVarlis Constants
         */

        public const short PROCVALS_GET = 1;
        public const short PROCVALS_DUMP = 2;
        public const short PROCVALS_LOAD = 3;
        public const short PROCVALS_CREATE = 4;
        public const short PROCVALS_DELETE = 5;

        /// <summary>
        /// SSD_STATE and SSD_STEADY are both 1. A value of 1 has the meaning of whichever of the
        /// two the reading code expects.
        /// </summary>
        public const short SSD_VALUE = 0;
        public const short SSD_STATE = 1;
        public const short SSD_STEADY = 1;
        public const short SSD_NSSTATS = 2;
        public const short SSD_NSHEURDEV = 3;
        public const short SSD_NSHEURRMP = 4;
        public const short SSD_NSHEURALL = 5;
        public const short SSD_BADQUALITY = 6;

        /*
         * AOL quality constants to update CVTB
         */
        public const short AOLQUAL_GOOD = 0;
        public const short AOLQUAL_BAD = 1;
        public const short AOLQUAL_OVERRIDE = 2;
        public const short AOLQUAL_BADIGNORE = 3;

        /*
         * Values to be passed by quality argument
         */
        public const short QUAL_GOOD = 0;
        public const short QUAL_BAD = 1;
        public const short QUAL_CLAMPED = 2;
        public const short QUAL_EXVAL = 3;
        public const short QUAL_FROZEN = 4;
        public const short QUAL_NEVERSET = 5;
        public const short QUAL_ALTSRC = 6;
        public const short QUAL_CLAMPALT = 7;
        public const short QUAL_OVERRIDEN = 8;

        /*
         * Defines for STATUS bit map
         */
        public const short STATUS_GOOD = 0;
        public const short STATUS_CLAMPED = 2;
        public const short STATUS_CLAMPALT = 7;
        public const short STATUS_EXVALID = 3;
        public const short STATUS_BAD = 1;
        public const short STATUS_ALTSRC = 6;
        public const short STATUS_REPLACE = 8;

        /*
         * Defines for CIMIO status written to cvtb by iputio instead of status bit map
         */

        public const short CIMIO_STATUS_GOOD = -1;
        public const short CIMIO_STATUS_CLAMPED_HIGH = -4;
        public const short CIMIO_STATUS_CLAMPED_LOW = -5;
        public const short CIMIO_STATUS_CLAMPED = -23;
        public const short CIMIO_STATUS_BAD = -6;
        public const short CIMIO_STATUS_SUSPECT = -3;
        public const short CIMIO_STATUS_BAD_TAG = -13;

        /* Constants for tags linked to tag*/
        public const short TTLNK_SSOutputTag = 1;
        public const short TTLNK_AverageTag = 2;
        public const short TTLNK_InitTag = 3;
        public const short TTLNK_OverrideTag = 4;
        public const short TTLNK_Max = TTLNK_OverrideTag;

        /* Constants for Model Tag links */
        public const short MTLNK_WatchDog = 1;
        public const short MTLNK_PreRunCondition = 2;
        public const short MTLNK_NumConsecutiveSuccRuns = 3;
        public const short MTLNK_DateOfLastSuccessfulRun = 4;
        public const short MTLNK_TimeOfLastSuccessfulRun = 5;
        public const short MTLNK_TagToResetAfterSuccRun = 6;
        public const short MTLNK_ModelRunStatus = 7;
        public const short MTLNK_Max = MTLNK_ModelRunStatus;

        /**********************************************/
        /*
        *   Constants for XFILE types
        */
        public const short XFILE_BASE = 1;
        public const short XFILE_BASEHST = 2;
        public const short XFILE_PRMDCS = 3;
        public const short XFILE_PRMVC = 4;
        public const short XFILE_PRMPRE = 5;
        public const short XFILE_PRMRES = 6;
        public const short XFILE_OPTDCS = 7;
        public const short XFILE_OPTVC = 8;
        public const short XFILE_OPTPRE = 9;
        public const short XFILE_OPTRES = 10;
        public const short XFILE_BASEREF = 11;
        public const short XFILE_FOPDCS = 12;
        public const short XFILE_FOPVC = 13;
        public const short XFILE_FOPPRE = 14;
        public const short XFILE_FOPRES = 15;



        /*
         * ACCESS MODE Definition
         */
        public const short XFILE_ACCESS_FULL = 1;
        public const short XFILE_ACCESS_READONLY = 2;


        /**********************************************/
        /*
        *  APO StatusImpFlag Definition
        */
        public const short LOW_APOSTAT = -4;
        public const short HI_APOSTAT = 40;

        public const short LOW_IMPFLG = -17;
        public const short HI_IMPFLG = 4;

        /*
       * Constants for Units
       */
        public const int UNITROW_DIMENSIONLESS = 44;
        public const int UNITCOL_UNITLESS = 554;
        public const int UNITTYPE_BUILDIN = 257;
        public const int UNITS_BUILDIN = 2299;


        //AOL CFG Files/Tables;
        public const int NumberOfOrderIndicesForModels = 103;
        public const int NumberOfOrderIndicesForRunSequences = 7;
        public const int NumberOfOrderIndicesForModelRunInputs = 2;
        public const int NumberOfOrderIndicesForResultSets = 16;
        public const int NumberOfOrderIndicesForDCRuns = 26;
        public const int NumberOfOrderIndicesForTrainingObjects = 38;
        public const int NumberOfOrderIndicesForSnapshots = 8;
        public const int NumberOfOrderIndicesForTags = 86;
        public const int NumberOfOrderIndicesForBadDataSlices = 7;
        public const int NumberOfOrderIndicesForBadDataSliceTags = 5;
        public const int NumberOfOrderIndicesForPatterns = 6;
        public const int NumberOfOrderIndicesForPatternTags = 18;
        public const int NumberOfOrderIndicesForPatternMatchs = 13;
        public const int NumberOfOrderIndicesForSigTIDs = 5;
        public const int NumberOfOrderIndicesForSigTIDMIDs = 7;
        public const int NumberOfOrderIndicesForVariables = 84;
        public const int NumberOfOrderIndicesForTrainingObjTags = 14;
        public const int NumberOfOrderIndicesForTrainedVars = 12;
        public const int NumberOfOrderIndicesForTrainingResults = 8;
        public const int NumberOfOrderIndicesForNNLayers = 7;
        public const int NumberOfOrderIndicesForUnits = 11;
        public const int NumberOfOrderIndicesForAllUnits = 12;
        public const int NumberOfOrderIndicesForForms = 9;
        public const int NumberOfOrderIndicesForCleanupSpecs = 6;
        public const int NumberOfOrderIndicesForResultsPlots = 14;

#endregion
        /// <summary>
        /// The CFGTableID values run 1 to 46 with no gaps. For some tables the timestamp-key count
        /// is the field count plus two (Models: 103 fields, 105 keys); for others it equals the
        /// field count (Setup: 70 and 70). A new field may need both counts changed.
        /// </summary>
        public const int CFGTableID_Setup = 1;
        public const int NumberOfFieldsForSetup = 70;
        public const int NumberOfCfgTimestampKeysForSetup = 70;

        public const int CFGTableID_Models = 2;
        public const int NumberOfFieldsForModels = 103;
        public const int NumberOfCfgTimestampKeysForModels = 105;

        public const int CFGTableID_RunSequences = 3;
        public const int NumberOfFieldsForRunSequences = 7;
        public const int NumberOfCfgTimestampKeysForRunSequences = 9;

        public const int CFGTableID_ModelRunInputs = 4;
        public const int NumberOfFieldsForModelRunInputs = 2;
        public const int NumberOfCfgTimestampKeysForModelRunInputs = 4;

        public const int CFGTableID_ResultSets = 5;
        public const int NumberOfFieldsForResultSets = 16;
        public const int NumberOfCfgTimestampKeysForResultSets = 18;

        public const int CFGTableID_DCRuns = 6;
        public const int NumberOfFieldsForDCRuns = 26;
        public const int NumberOfCfgTimestampKeysForDCRuns = 28;

        public const int CFGTableID_TrainingObjects = 7;
        public const int NumberOfFieldsForTrainingObjects = 38;
        public const int NumberOfCfgTimestampKeysForTrainingObjects = 40;

        public const int CFGTableID_Snapshots = 8;
        public const int NumberOfFieldsForSnapshots = 8;
        public const int NumberOfCfgTimestampKeysForSnapshots = 10;

        public const int CFGTableID_Tags = 9;
        public const int NumberOfFieldsForTags = 78;
        public const int NumberOfCfgTimestampKeysForTags = 80;

        public const int CFGTableID_Sections = 10;
        public const int NumberOfFieldsForSections = 7;
        public const int NumberOfCfgTimestampKeysForSections = 7;

        public const int CFGTableID_BadDataSlices = 11;
        public const int NumberOfFieldsForBadDataSlices = 7;
        public const int NumberOfCfgTimestampKeysForBadDataSlices = 9;

        public const int CFGTableID_BadDataSliceTags = 12;
        public const int NumberOfFieldsForBadDataSliceTags = 5;
        public const int NumberOfCfgTimestampKeysForBadDataSliceTags = 7;

        public const int CFGTableID_Patterns = 13;
        public const int NumberOfFieldsForPatterns = 6;
        public const int NumberOfCfgTimestampKeysForPatterns = 8;

        public const int CFGTableID_PatternTags = 14;
        public const int NumberOfFieldsForPatternTags = 18;
        public const int NumberOfCfgTimestampKeysForPatternTags = 20;

        public const int CFGTableID_PatternMatchs = 15;
        public const int NumberOfFieldsForPatternMatchs = 13;
        public const int NumberOfCfgTimestampKeysForPatternMatchs = 15;

        public const int CFGTableID_SigTIDs = 16;
        public const int NumberOfFieldsForSigTIDs = 5;
        public const int NumberOfCfgTimestampKeysForSigTIDs = 5;

        public const int CFGTableID_SigTIDMIDs = 17;
        public const int NumberOfFieldsForSigTIDMIDs = 7;
        public const int NumberOfCfgTimestampKeysForSigTIDMIDs = 7;

        public const int CFGTableID_CaseScripts = 18;
        public const int NumberOfFieldsForCaseScripts = 8;
        public const int NumberOfCfgTimestampKeysForCaseScripts = 8;

        public const int CFGTableID_ReadSupScripts = 19;
        public const int NumberOfFieldsForReadSupScripts = 6;
        public const int NumberOfCfgTimestampKeysForReadSupScripts = 6;

        public const int CFGTableID_Journals = 20;
        public const int NumberOfFieldsForJournals = 7;
        public const int NumberOfCfgTimestampKeysForJournals = 7;

        public const int CFGTableID_Xfiles = 21;
        public const int NumberOfFieldsForXfiles = 7;
        public const int NumberOfCfgTimestampKeysForXfiles = 7;

        public const int CFGTableID_Variables = 22;
        public const int NumberOfFieldsForVariables = 84;
        public const int NumberOfCfgTimestampKeysForVariables = 86;

        public const int CFGTableID_TrainingObjTags = 23;
        public const int NumberOfFieldsForTrainingObjTags = 14;
        public const int NumberOfCfgTimestampKeysForTrainingObjTags = 16;

        public const int CFGTableID_TrainedVars = 24;
        public const int NumberOfFieldsForTrainedVars = 12;
        public const int NumberOfCfgTimestampKeysForTrainedVars = 14;

        public const int CFGTableID_TrainingResults = 25;
        public const int NumberOfFieldsForTrainingResults = 8;
        public const int NumberOfCfgTimestampKeysForTrainingResults = 10;

        public const int CFGTableID_NNLayers = 26;
        public const int NumberOfFieldsForNNLayers = 7;
        public const int NumberOfCfgTimestampKeysForNNLayers = 9;

        public const int CFGTableID_UnitsTypes = 27;
        public const int NumberOfFieldsForUnitsTypes = 8;
        public const int NumberOfCfgTimestampKeysForUnitsTypes = 8;

        public const int CFGTableID_Units = 28;
        public const int NumberOfFieldsForUnits = 11;
        public const int NumberOfCfgTimestampKeysForUnits = 11;

        public const int CFGTableID_Forms = 29;
        public const int NumberOfFieldsForForms = 9;
        public const int NumberOfCfgTimestampKeysForForms = 11;

        public const int CFGTableID_ButtonCondDisp = 30;
        public const int NumberOfFieldsForButtonCondDisp = 7;
        public const int NumberOfCfgTimestampKeysForButtonCondDisp = 7;

        public const int CFGTableID_ButtonDisplay = 31;
        public const int NumberOfFieldsForButtonDisplay = 15;
        public const int NumberOfCfgTimestampKeysForButtonDisplay = 15;

        public const int CFGTableID_ButtonModel = 32;
        public const int NumberOfFieldsForButtonModel = 3;
        public const int NumberOfCfgTimestampKeysForButtonModel = 3;

        public const int CFGTableID_GridColumn = 33;
        public const int NumberOfFieldsForGridColumn = 6;
        public const int NumberOfCfgTimestampKeysForGridColumn = 6;

        public const int CFGTableID_GridCondDisp = 34;
        public const int NumberOfFieldsForGridCondDisp = 7;
        public const int NumberOfCfgTimestampKeysForGridCondDisp = 7;

        public const int CFGTableID_GridDisplay = 35;
        public const int NumberOfFieldsForGridDisplay = 39;
        public const int NumberOfCfgTimestampKeysForGridDisplay = 39;

        public const int CFGTableID_GridRow = 36;
        public const int NumberOfFieldsForGridRow = 5;
        public const int NumberOfCfgTimestampKeysForGridRow = 5;

        public const int CFGTableID_ImageCondDisp = 37;
        public const int NumberOfFieldsForImageCondDisp = 7;
        public const int NumberOfCfgTimestampKeysForImageCondDisp = 7;

        public const int CFGTableID_ImageDisplay = 38;
        public const int NumberOfFieldsForImageDisplay = 8;
        public const int NumberOfCfgTimestampKeysForImageDisplay = 8;

        public const int CFGTableID_LabelCondDisp = 39;
        public const int NumberOfFieldsForLabelCondDisp = 7;
        public const int NumberOfCfgTimestampKeysForLabelCondDisp = 7;

        public const int CFGTableID_LabelDisplay = 40;
        public const int NumberOfFieldsForLabelDisplay = 17;
        public const int NumberOfCfgTimestampKeysForLabelDisplay = 17;

        public const int CFGTableID_TagDisplay = 41;
        public const int NumberOfFieldsForTagDisplay = 40;
        public const int NumberOfCfgTimestampKeysForTagDisplay = 40;

        public const int CFGTableID_TagLabelCondDisp = 42;
        public const int NumberOfFieldsForTagLabelCondDisp = 8;
        public const int NumberOfCfgTimestampKeysForTagLabelCondDisp = 8;

        public const int CFGTableID_TagUnitsCondDisp = 43;
        public const int NumberOfFieldsForTagUnitsCondDisp = 8;
        public const int NumberOfCfgTimestampKeysForTagUnitsCondDisp = 8;

        public const int CFGTableID_TagValueCondDisp = 44;
        public const int NumberOfFieldsForTagValueCondDisp = 8;
        public const int NumberOfCfgTimestampKeysForTagValueCondDisp = 8;

        public const int CFGTableID_CleanupSpecs = 45;
        public const int NumberOfFieldsForCleanupSpecs = 6;
        public const int NumberOfCfgTimestampKeysForCleanupSpecs = 8;

        public const int CFGTableID_ResultsPlots = 46;
        public const int NumberOfFieldsForResultsPlots = 14;
        public const int NumberOfCfgTimestampKeysForResultsPlots = 16;

        public const int NumberOfTablesWithSingleTimestamp = 22;

        /// <summary>
        /// VT, TT, & MT link field name can not be used systematically because under some circumstances, a given VT link or TT link or MT link does not exist in apodictionary. In such case, exception index is out of the range is thrown. Also MT has anotherr problem. In DB setup created with older version of AO/AW, when apodictionary (in which MT links are not currently defined) is read, the structure with all the MT link field names being NULL is passed to the SQL DB setup, and thus those MT links are added to DB setup with NULL as all the field names. Consequently when ACM tries to retrieve records from sql DB with WatchDog field name being NULL, unavoidable exception is generated. Thus the link field name must be retrived before VT, TT, and MT ResultSetView is created.
        /// </summary>
        /// <returns></returns>
        public static string InitTTVTMTLinkFldName()
        {
            // An empty string means success. The calls below only continue while it stays empty.
            string sDiags = "";

            try
            {
                // After one full success the flag skips all the work, so later calls return "" at
                // once and the arrays stay as they were.
                if (!m_TTVTMTLinkFldNameInitialized)
                {
                    //VT
                    sDiags= InitVTLinkFldName();

                    //TT
                    if (sDiags == "") sDiags = InitTTLinkFldName();

                    //MT
                    if (sDiags == "") sDiags = InitMTLinkFldName();

                    // The flag is set only if all three initializers returned "". If any one
                    // failed, the next call runs the whole sequence again, including the arrays
                    // that had already succeeded.
                    if (sDiags == "") m_TTVTMTLinkFldNameInitialized = true;
                }
            }
            catch (Exception exc)
            {
                // Any exception from the calls above is caught here and turned into text, so the
                // caller never sees it thrown. The flag stays false.
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                // The diagnostic ends with the same "Routine=" prefix as StringRoutine, then the
                // class name and the method's signature. For this method that is
                // "Routine=AOLConstants.System.String InitTTVTMTLinkFldName()", because
                // MethodInfo.ToString puts the return type before the name.
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }

        /// <summary>
        /// Stores the field name of each variable-to-tag link at the array index equal to its XTLNK
        /// code. It writes the same 31 names every time it is called and returns "" on success or
        /// diagnostic text on failure.
        /// </summary>
        public static string InitVTLinkFldName()
        {
            string sDiags = "";

            try
            {
                // XTLNK_SRC is 1, so index 0 of the 32-element array stays null. Any loop over
                // link names has to start at 1.
                garrVTLinkFldName[AOLConstants.XTLNK_SRC] = "SourceTag";
                garrVTLinkFldName[AOLConstants.XTLNK_POLNK] = "TargetTag";
                garrVTLinkFldName[AOLConstants.XTLNK_OOLNK] = "RTOResultsValue";
                garrVTLinkFldName[AOLConstants.XTLNK_FOLNK] = "FullCaseOutTag";
                garrVTLinkFldName[AOLConstants.XTLNK_LB1LNK] = "BoundsLower1Tag";
                garrVTLinkFldName[AOLConstants.XTLNK_LB2LNK] = "BoundsLower2Tag";
                garrVTLinkFldName[AOLConstants.XTLNK_UB1LNK] = "BoundsUpper1Tag";
                garrVTLinkFldName[AOLConstants.XTLNK_UB2LNK] = "BoundsUpper2Tag";
                garrVTLinkFldName[AOLConstants.XTLNK_SBLNK] = "Step";
                garrVTLinkFldName[AOLConstants.XTLNK_LOOKAHEADRESULT] = "LookAheadResult";
                garrVTLinkFldName[AOLConstants.XTLNK_SPLNK] = "ShadowPrice";
                garrVTLinkFldName[AOLConstants.XTLNK_ACLNK] = "ActiveConstraint";
                garrVTLinkFldName[AOLConstants.XTLNK_MOVPV] = "RTOResultsMove";
                garrVTLinkFldName[AOLConstants.XTLNK_SPPV] = "SetPoint";
                garrVTLinkFldName[AOLConstants.XTLNK_HSPPV] = "DMCHigh";
                garrVTLinkFldName[AOLConstants.XTLNK_LSPPV] = "DMCLow";
                garrVTLinkFldName[AOLConstants.XTLNK_OPTDV] = "OptDV";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLDV1] = "CtrlDV1";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLDV2] = "CtrlDV2";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLDV3] = "CtrlDV3";
                garrVTLinkFldName[AOLConstants.XTLNK_RMPFLG] = "ImplementFlag";
                garrVTLinkFldName[AOLConstants.XTLNK_RMPMOV] = "ImplementMove";
                garrVTLinkFldName[AOLConstants.XTLNK_RMPTRG] = "ImplementTarget";
                garrVTLinkFldName[AOLConstants.XTLNK_SPSPV] = "StartPosition"; 
                garrVTLinkFldName[AOLConstants.XTLNK_CTLRT1] = "CtrlLastRunTime1";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLRT2] = "CtrlLastRunTime2";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLUT1] = "CtrlLastUpdateTime1";
                garrVTLinkFldName[AOLConstants.XTLNK_CTLUT2] = "CtrlLastUpdateTime2";
                garrVTLinkFldName[AOLConstants.XTLNK_ETFLAG] = "DMCPUpdateFlag";
                garrVTLinkFldName[AOLConstants.XTLNK_ALT]    = "AltSourceTag";
                // WeightTag uses index 31, the last valid index of the array and equal to
                // XTLNK_MAX.
                garrVTLinkFldName[AOLConstants.XTLNK_WEIGHTTAG] = "WeightTag";

            }
            catch (Exception exc)
            {
                // A code beyond 31 would throw IndexOutOfRangeException here. The names stored
                // before it stay in place, and the text returned makes InitTTVTMTLinkFldName leave
                // its flag unset.
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                // The diagnostic ends with "Routine=AOLConstants.System.String
                // InitVTLinkFldName()", which shows which initializer failed.
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }

        /// <summary>
        /// Fills indices 1 to 4 of garrTTLinkFldName by TTLNK code. These are the same four names
        /// that appear upper-cased in TagTagLinks.
        /// </summary>
        public static string InitTTLinkFldName()
        {
            string sDiags = "";

            try
            {
                // TTLNK_SSOutputTag is 1, so index 0 stays null, and OverrideTag at 4 is the last
                // slot of the five.
                garrTTLinkFldName[AOLConstants.TTLNK_SSOutputTag] = "SSOutputTag";
                garrTTLinkFldName[AOLConstants.TTLNK_AverageTag] = "AverageTag";
                garrTTLinkFldName[AOLConstants.TTLNK_InitTag] = "InitTag";
                garrTTLinkFldName[AOLConstants.TTLNK_OverrideTag] = "OverrideTag";
            }
            catch (Exception exc)
            {
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }

        /// <summary>
        /// Fills indices 1 to 7 of garrMTLinkFldName by MTLNK code. It rewrites the same names on
        /// each call and reports failure as text rather than throwing.
        /// </summary>
        public static string InitMTLinkFldName()
        {
            string sDiags = "";

            try
            {
                // MTLNK_WatchDog is 1, so index 0 stays null. ModelRunStatus at 7 fills the last
                // slot of the eight.
                garrMTLinkFldName[AOLConstants.MTLNK_WatchDog] = "WatchDog";
                garrMTLinkFldName[AOLConstants.MTLNK_PreRunCondition] = "PreRunCondition";
                garrMTLinkFldName[AOLConstants.MTLNK_NumConsecutiveSuccRuns] = "NumConsecutiveSuccRuns";
                garrMTLinkFldName[AOLConstants.MTLNK_DateOfLastSuccessfulRun] = "DateOfLastSuccessfulRun";
                garrMTLinkFldName[AOLConstants.MTLNK_TimeOfLastSuccessfulRun] = "TimeOfLastSuccessfulRun";
                garrMTLinkFldName[AOLConstants.MTLNK_TagToResetAfterSuccRun] = "TagToResetAfterSuccRun";
                garrMTLinkFldName[AOLConstants.MTLNK_ModelRunStatus] = "ModelRunStatus";
            }
            catch (Exception exc)
            {
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }

        /// <summary>
        /// This routine is used to set the string array values for file AWAPP1 and APP2. 
        /// It is very important that these twoi files stay consistent with AOLconstants.
        /// There is room to add more variable by setting an empty string.
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static string SetApoStTxt()
        {
            string sDiags = "";

            try
            {
                // The flag makes the fill happen once, so later calls return "" without reading
                // Resources again. The texts stay in the UI culture that was active at the first
                // successful call.
                if (!m_AOLStatusTextInitialized)
                {

                    // Each index is the status code minus LOW_APOSTAT (-4). SIGV_SSDABORT (-4)
                    // goes to index 0 and SIGV_APOABORT (-3) to index 1. The (int) casts are exact
                    // because every SIGV value is a whole number.
                    gApoStTxt[(int)SIGV_SSDABORT - LOW_APOSTAT] = Resources.SteadyStateAborted;   //*SSDABORT"               //index = LOW_APOSTAT
                    gApoStTxt[(int)SIGV_APOABORT - LOW_APOSTAT] = Resources.AspenOnLineAborted;   //*APOABORT"
                    // SIGV_SHUTDOWN is -1, so -1 − (−4) − 1 gives index 2, the slot for status -2,
                    // which has no SIGV name of its own. Without this line that slot would stay
                    // null.
                    gApoStTxt[(int)SIGV_SHUTDOWN - LOW_APOSTAT - 1] = Resources.Unsupported2;    //
                    gApoStTxt[(int)SIGV_SHUTDOWN - LOW_APOSTAT] = Resources.Shutdown;        //*SHUTDOWN"
                    gApoStTxt[(int)SIGV_START - LOW_APOSTAT] = Resources.Startup;      //*START"
                    gApoStTxt[(int)SIGV_STARTUP - LOW_APOSTAT] = Resources.StartupInitialization;            //*STARTUP"
                    gApoStTxt[(int)SIGV_SSDWAIT - LOW_APOSTAT] = Resources.WaitingForSteadyState;     //*SSDWAIT"
                    gApoStTxt[(int)SIGV_APOOFF - LOW_APOSTAT] = Resources.AOLOptimizationOff;      //*APOOFF"
                    gApoStTxt[(int)SIGV_WAITPLT - LOW_APOSTAT] = Resources.WaitingOnOtherPlant;     //*WAITPLT"
                    gApoStTxt[(int)SIGV_RAMPINIT - LOW_APOSTAT] = Resources.InitializingImplementation;    //*RAMPINIT"
                    gApoStTxt[(int)SIGV_PARMGETINP - LOW_APOSTAT] = Resources.GettingInputData;   //*PARMGETINP"
                    gApoStTxt[(int)SIGV_PARMCASE - LOW_APOSTAT] = Resources.CalculatingParameters;     //*PARMCASE"
                    gApoStTxt[(int)SIGV_PARMPUT - LOW_APOSTAT] = Resources.StoringParameters;    //*PARMPUT"
                    gApoStTxt[(int)SIGV_OPTGETBND - LOW_APOSTAT] = Resources.GettingOptCaseBounds;   //*OPTGETBND"
                    gApoStTxt[(int)SIGV_OPTCASE - LOW_APOSTAT] = Resources.CalculatingSetpoints;    //*OPTCASE"
                    gApoStTxt[(int)SIGV_OPTPUTTRG - LOW_APOSTAT] = Resources.StoringTargets;     //*OPTPUTTRG"
                    gApoStTxt[(int)SIGV_RAMP - LOW_APOSTAT] = Resources.ImplementingSetpoints;      //*RAMP"
                    gApoStTxt[(int)SIGV_FOPGET - LOW_APOSTAT] = Resources.FullOptCaseFetch;      //*FOPGET"
                    gApoStTxt[(int)SIGV_FOPCASE - LOW_APOSTAT] = Resources.FullOptimizeCase;     //*FOPCASE"
                    gApoStTxt[(int)SIGV_FOPPUT - LOW_APOSTAT] = Resources.FullOptCasePut;      //*FOPPUT"
                    gApoStTxt[(int)SIGV_LINEWAIT - LOW_APOSTAT] = Resources.WaitingForLineOut;    //*LINEWAIT"
                    gApoStTxt[(int)SIGV_MEXECSTART - LOW_APOSTAT] = Resources.ModelExecutionStarted;   //*MEXECSTART"
                    gApoStTxt[(int)SIGV_OUTPUTTOIMS - LOW_APOSTAT] = Resources.OutputDataToIMS;   //*OUTPUTTOIMS"
                    gApoStTxt[(int)SIGV_MEXECEND - LOW_APOSTAT] = Resources.ModelExecutionEnded;     //*MEXECEND"
                    gApoStTxt[(int)SIGV_OPTCLEAN - LOW_APOSTAT] = Resources.OptimizeCaseCleanup;    //*OPTCLEAN"
                    gApoStTxt[(int)SIGV_RAMPOPTCLEAN - LOW_APOSTAT] = Resources.ImplementingSetpointsCleanup;   //*RAMPOPTCLEAN"
                    gApoStTxt[(int)SIGV_RAMPFOPGET - LOW_APOSTAT] = Resources.ImplementingSetpointsFullFetch;   //*RAMPFOPGET"
                    gApoStTxt[(int)SIGV_RAMPFOPCASE - LOW_APOSTAT] = Resources.ImplementingSetpointsFullCase;  //*RAMPFOPCASE"
                    gApoStTxt[(int)SIGV_FOPCLEAN - LOW_APOSTAT] = Resources.FullOptimizeCaseCleanup;    //*FOPCLEAN"
                    gApoStTxt[(int)SIGV_RTDCLEAN - LOW_APOSTAT] = Resources.RTDFileCleanup;     //*RTDCLEAN"
                    gApoStTxt[(int)SIGV_NORAMPWAIT - LOW_APOSTAT] = Resources.WaitingForNonImplementationDelay;    //*NORAMPWAIT"
                    gApoStTxt[(int)SIGV_RAMPBADDATA - LOW_APOSTAT] = Resources.ImplementationDataProblem;    //*RAMPBADDATA"
                    gApoStTxt[(int)SIGV_RAMPABORT - LOW_APOSTAT] = Resources.FatalImplementationProblem;      //*RAMPABORT"
                    gApoStTxt[(int)SIGV_GPDBADDATA - LOW_APOSTAT] = Resources.GetPutDataProblem;     //*GPDBADDATA"
                    gApoStTxt[(int)SIGV_GPDABORT - LOW_APOSTAT] = Resources.FatalGetPutProblemAborting;      //*GPDABORT"
                    gApoStTxt[(int)SIGV_PARMFAIL - LOW_APOSTAT] = Resources.ParameterCaseDidNotSolve;    //*PARMFAIL"
                    gApoStTxt[(int)SIGV_PARMABORT - LOW_APOSTAT] = Resources.ParameterCaseAborting;   //*PARMABORT"
                    gApoStTxt[(int)SIGV_OPTFAIL - LOW_APOSTAT] = Resources.OptimizeCaseDidNotSolve;     //*OPTFAIL"
                    gApoStTxt[(int)SIGV_OPTABORT - LOW_APOSTAT] = Resources.OptimizeCaseABORTING;    //*OPTABORT"
                    gApoStTxt[(int)SIGV_FOPFAIL - LOW_APOSTAT] = Resources.FullOptimizeCaseDidNotSolve;     //*FOPFAIL"
                    gApoStTxt[(int)SIGV_FOPABORT - LOW_APOSTAT] = Resources.FullOptimizeCaseAborting;    //*FOPABORT"
                    gApoStTxt[(int)SIGV_APOTIMEOUT - LOW_APOSTAT] = Resources.AOLTimeOutDetected;    //*APOTIMEOUT"
                    gApoStTxt[(int)SIGV_APOPROCFAIL - LOW_APOSTAT] = Resources.AOLProcessFailureDetected;  //*APOPROCFAIL"
                    gApoStTxt[(int)SIGV_UNERR - LOW_APOSTAT] = Resources.UnknownErrorDetected;     //*UNERR"
                    // SIGV_FATUNERR (40) minus -4 gives index 44, the last element of the
                    // 45-element array. Every index from 0 to 44 is written once.
                    gApoStTxt[(int)SIGV_FATUNERR - LOW_APOSTAT] = Resources.UnknownErrorDetectedFatal;    //*FATUNERR"

                    // The flag is set only after all 45 assignments have succeeded. A failure part
                    // way through leaves it false, so the next call fills the whole array again.
                    m_AOLStatusTextInitialized = true;
                }  //End of if (!m_AOLStatusTextInitialized)
            }
            catch (Exception exc)
            {
                // The exception is turned into text and the flag stays false. Entries written
                // before the failure remain in gApoStTxt.
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }


        /// <summary>
        /// This routine is used to set the string array values for file AWAPP1 and APP2. 
        /// It is very important that these two files stay consistent with AOLconstants.
        /// There is room to add more variable by setting an empty string.
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static string SetImpFlgTxt()
        {
            string sDiags = "";
            try
            {
                // This method has no once-only flag, so each call writes all 22 entries again. The
                // texts have trailing spaces to line up, so comparing them with trimmed text needs
                // Trim first.
                gImpFlgTxt[0] = "Timer Error                      ";
                gImpFlgTxt[1] = "I/O Error                        ";  //*RMPOUTERR"
                gImpFlgTxt[2] = "Setpoints Rejected               ";  //*RMPREJECT"
                gImpFlgTxt[3] = "Plant unsteady                   ";  //*PLANTNOTSTEADY"
                gImpFlgTxt[4] = "Move away from lower bound       ";  //*AWAYLOWSTEP"
                gImpFlgTxt[5] = "Move away from upper bound       ";  //*AWAYUPSTEP"
                gImpFlgTxt[6] = "Setpoint change detected         ";  //*CHGSP"
                gImpFlgTxt[7] = "Setpoint at target               ";  //*ATTARGET"
                gImpFlgTxt[8] = "Setpoint limits crossed          ";  //*SPLIMITS"
                gImpFlgTxt[9] = "Bounds crossed                   ";  //*BOUNDS"
                gImpFlgTxt[10] = "Bad input data                   ";  //*BADINPUTDATA"
                gImpFlgTxt[11] = "Main DMO switch off              ";  //*MAINAPOOFF"
                gImpFlgTxt[12] = "Critical loop off                ";   //*CRITVAROFF"
                gImpFlgTxt[13] = "Move inconsistent with RTO move  ";   //*MOVEINCON"
                gImpFlgTxt[14] = "Loop off control                 ";  //*LOOPOFFCTRL"
                gImpFlgTxt[15] = "Loop off optimization            ";  //*LOOPOFFOPT"
                gImpFlgTxt[16] = "Main Implementation switch off   ";  //*RAMPOFF"
                gImpFlgTxt[17] = "Unconstrained move               ";  //*UNCONMOVE"
                gImpFlgTxt[18] = "Undefined 1                      ";
                gImpFlgTxt[19] = "Constrained by step bound        "; //*STEPBOUND"
                gImpFlgTxt[20] = "Constrained by lower bound       "; //*LOWERBOUND"
                gImpFlgTxt[21] = "Constrained by upper bound       "; //*UPPERBOUND"
            }
            catch (Exception exc)
            {
                sDiags = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sDiags;
        }


        /// <summary>
        /// Get ImpFlg text line 
        /// </summary>
        /// <param name="iFlag"></param>
        /// <returns></returns>
        public static string GetImpFlagText(short iFlag)
        {
            string sDiags = "";
            string sResult = "";

            try
            {
                // The index is the flag code minus LOW_IMPFLG (-17). A code of -17 reads index 0,
                // "Timer Error" with its padding, and a code of 4 reads index 21, "Constrained by
                // upper bound". If SetImpFlgTxt has not run, the entry read is null.
                sResult = gImpFlgTxt[iFlag - LOW_IMPFLG];
            }
            catch (Exception e)
            {
                // A code below -17 or above 4 makes the read throw IndexOutOfRangeException, which
                // is caught here. sResult then keeps its starting value, so the caller gets "".
                sDiags = e.Message + "\r\n" + e.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            // Only the looked-up text is returned. The diagnostic built above does not reach the
            // caller.
            return sResult;
        }


        /// <summary>
        /// Get a constant value by its name
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public static string GetConstantValueByName(string sName, out object xObj)
        {
            string sDiags = "";
            xObj = null;

            try
            {
                // Type.GetField with only a name finds public fields, static or instance, whose
                // name matches exactly, case included. For a name not found it returns null. For a
                // null sName it throws ArgumentNullException, which the catch turns into text.
                FieldInfo fld = typeof(AOLConstants).GetField(sName);
                // With a null target this reads static fields and consts. For a const, the boxed
                // literal value is returned, so "TcpPort_Min" gives the int 1025 in xObj. For an
                // unknown name, fld is null and the call throws, and for the instance fields
                // iDummy and lDummy GetValue(null) throws too. In each of these cases xObj stays
                // null.
                xObj = fld.GetValue(null);
            }
            catch (Exception e)
            {
                // Every failure, whether an unknown name, an instance field or a null argument,
                // ends here as text. xObj keeps the null it was set to before the try.
                sDiags = e.Message + "\r\n" + e.StackTrace;
            }

            if (sDiags.Length > 0)
            {
                sDiags = sDiags + "\r\n" +
                   "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            // The return value only reports success or failure: "" on success, text on failure.
            // The value found is passed back through xObj.
            return sDiags;
        }
    }
}
