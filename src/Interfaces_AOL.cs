/*
 * Declares the program's shared vocabulary: numeric enums for run, status, tag, tab and grid
 * codes, COM-visible interfaces, a Win32 interop struct, data and model interfaces, and delegate
 * types. It has no executable logic of its own. Several enums give two names the same number, so
 * comparisons and switches treat those names as one value. IEngModel is the largest contract:
 * RunModel receives an IModelRunCallBackAgent whose SendMessage carries messages back, and its
 * properties hold per-case scripts, journals, timing values and tag-ID sets. Renumbering any
 * member changes the meaning of every integer cast to or from that enum.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace WelraRel
{
	/// <summary>
	/// Zero is OverrideOnBadLastGoodValue, so a default-initialized field of this type selects that
	/// behavior.
	/// </summary>
	public enum IfTagNotGoodEnum
	{
		OverrideOnBadLastGoodValue = 0,
		CriticalAbortExecution = 1,
		OverrideOnBad = 2,
		OverrideAlways = 3,
		LastGoodValue = 4
		//Note: the above list determines the tag value that is used for AOL-Job in case of a val read failure
	}

	/// <summary>
	/// Neither is 0, so an unset field reads as Neither.
	/// </summary>
	public enum LocationInAOLProjectEnum
	{
		Neither = 0,
		Offline = 1,
		OnLine = 2
	}

    /// <summary>
    /// Numbering starts at 2 and skips 6. Casting 0, 1 or 6 gives a value with no name, which
    /// Enum.IsDefined reports as false and ToString prints as the bare number.
    /// </summary>
    public enum OverrideSourceEnum
	{
		OverrideTagValue = 2,
		OverrideTagAverageValue = 3,
		OverrideValue = 4,
		OverrideValueString = 5,
		NotAvailable = 7,
	}

	/// <summary>
	/// Each Auto member sits four above its plain counterpart: ParamID_SsdLoaded 1 pairs with
	/// ParamID_AutoSSDLoad 5, and ParamID_EngStarted 4 pairs with ParamID_AutoEng 8. No member is
	/// 0.
	/// </summary>
	public enum ParamIDEnum
	{
		ParamID_SsdLoaded =  1,
		ParamID_SsdStarted = 2,
		ParamID_EngLoaded = 3,
		ParamID_EngStarted = 4,
		ParamID_AutoSSDLoad = 5,
		ParamID_AutoSSD = 6,
		ParamID_AutoEngLoad = 7,
		ParamID_AutoEng = 8
	}
	/// <summary>
	/// Units count from day at 0 to sec at 3. PostRunWaitUnitsEnum uses the same names with
	/// different numbers (hr is 1 here but 0 there), so converting between the two must go by name,
	/// never by int cast.
	/// </summary>
	public enum RunSequenceIntervalUnitsEnum
	{
		day = 0,
		hr = 1,
		min = 2,
		sec = 3
	}


   /// <summary>
   /// None is 3, not 0, so a default-initialized field means RunAll.
   /// </summary>
   public enum PlantDataRunTypeEnum
	{
		RunAll = 0, 
		RunASequence = 1,
		RunADataset = 2,
		None = 3,
	}


	/// <summary>
	/// Starts at hr and has no day unit; the numbering is shifted by one against
	/// RunSequenceIntervalUnitsEnum.
	/// </summary>
	public enum PostRunWaitUnitsEnum
	{
		hr = 0, 
		min = 1,
		sec = 2
	}


	/// <summary>
	/// The sign encodes the class: negative members are F codes (-1 and -1021), 0 is success, and E
	/// codes run from 1000 to 1022 without gaps. RTNSTAT_F_USERKILL is written as 0 - 1021, the
	/// negation of RTNSTAT_E_NOCONV, so taking the absolute value of a code would merge the two.
	/// </summary>
	public enum RtnStatEnum
	{
		RTNSTAT_F_USERKILL = 0 - 1021,
		RTNSTAT_F_FAIL = 0 - 1, 
		RTNSTAT_S_OK = 0, 
		RTNSTAT_E_INVPASS = 1000,
		RTNSTAT_E_INVPLANT = 1001,
		RTNSTAT_E_FILLOCK = 1002,
		RTNSTAT_E_NOPRIV = 1003,
		RTNSTAT_E_FILNF = 1004,
		RTNSTAT_E_CVTBNF = 1005, 
		RTNSTAT_E_NORESOURCE = 1006,
		RTNSTAT_E_NOTDCSTAG = 1007,
		RTNSTAT_E_HISTDIRNA = 1008,
		RTNSTAT_E_SSDNOTACT = 1009,
		RTNSTAT_E_READ_ERROR = 1010,
		RTNSTAT_E_WRITE_ERROR = 1011,
		RTNSTAT_E_TAGBACK_FULL = 1012,
		RTNSTAT_E_DIRNOWRACC = 1013,
		RTNSTAT_E_DIRNORDACC = 1014,
		RTNSTAT_E_AOLCONTROLNA = 1015,
		RTNSTAT_E_INVTAGS = 1016, 
		RTNSTAT_E_CIMIOFAIL = 1017, 
		RTNSTAT_E_VALID_ERROR = 1018,
		RTNSTAT_E_SSDNOTSTATE = 1019,
		RTNSTAT_E_USERABORT = 1020,
		RTNSTAT_E_NOCONV = 1021,
		RTNSTAT_E_EXMAXCASE = 1022
	}
	
	/// <summary>
	/// Zero is OutlierDetection, the value of an unset field.
	/// </summary>
	public enum NormalizationPurposeEnum
	{
		OutlierDetection = 0, 
		SmartSampling = 1, 
		PatternSearch = 2
	}
	/// <summary>
	/// All is 0 here and in OutlierDetectionFilterEnum, so an unset filter of either type equals
	/// All.
	/// </summary>
	public enum SmartSamplingFilterEnum
	{
		All = 0, 
		Included = 1, 
		Excluded = 2
	}

	public enum OutlierDetectionFilterEnum
	{
		All = 0, 
		CoreAndBorder = 1, 
		CorePoints = 2, 
		BorderPoints = 3, 
		OutlierPoints = 4
	}
	
	
	/// <summary>
	/// Unknown is 0 and the other IDs run from 1 to 21 without gaps, so a new report would take 22
	/// unless an existing number is reused.
	/// </summary>
	public enum ReportIDEnum
	{
		Unknown = 0,
		ChangeLog = 1,
		TagWithMissingCimioInfo = 2,
		SSDPointSummary = 3,
		AverageProblem = 4,
		HeuristicDeviation = 5,
		HeuristicTrend = 6,
		StatisticalDeviation = 7,
		SSD_OverallInputs = 8,
		SSD_OverallOutputs = 9,
		SSD_OverallStatus = 10, 
		SSD_SecInputs = 11,
		SSD_SecOutputs = 12,
		SSD_SecStatus = 13,
		TagValidation_Res = 14,
		ServiceLog = 15,
		PendingChanges = 16,
		MoveReport = 17,
		RawData = 18,
		CompareResultsets = 19,
		TagsWithMissingCimioAndDSInfo = 20,
		TagsWithMissingDSInfo = 21
	}




    /// <summary>
    /// The names and numbers match the first seven members of ModelRunStatusEnum, so a value can
    /// pass between the two by int cast. The look-ahead codes 7 to 13 have no name here.
    /// </summary>
    public enum ResultSetStatusEnum
	{
		CompletedSuccessfully = 0,
		CompletedWithWarning = 1,
		CompletedWithError = 2,
		FailedToConverge = 3,
		InputError = 4,
		NotRun = 5,
		InputIncomplete = 6
	}

	/// <summary>
	/// RelativeComplement and Minus share 5, so ToString on 5 may print either name. Distinct (32)
	/// and Initialize (64) are single bits above the 1–6 operation codes, so OR-ing one onto an
	/// operation keeps both parts: Diff | Distinct is 38, and 38 &amp; 31 gives back 6. There is no
	/// Flags attribute, so ToString prints combined values as numbers.
	/// </summary>
	public enum SetOperationEnum
	{
		Select = 1,
		Intersection = 2,
		Union = 3,
		Complement = 4,
		RelativeComplement = 5,
		Minus = 5,
		Diff = 6,
		Distinct = 32,
		Initialize = 64
	}
	
	/// <summary>
	/// Zero is Deletion, so an unset purpose means Deletion.
	/// </summary>
	public enum PurposeOfTagIdentificationEnum
	{
		Deletion = 0,
		Validation = 1,
		DCRun = 2,
		Publishing = 3
	}
	
	public enum SourceTagTypeEnum
	{
		AsInput = 0,
		ForComparison = 1
	}
	

	public enum SourceTagProcessingEnum
	{
		ProcessSourceTag = 0, //also used to identify normal tags
		UseSourceTagToCreateSSExpt = 1,
		DoNotProcessSourceTag = 2
	}

		
	/// <summary>
	/// Each area has its own thousands digit: 1 for setup, 2 for sections and tags, 3 for models, 4
	/// for variables and 6 for user GUI. That digit matches the ParentIDEnum value for the same
	/// area. Several names share a number, such as TAGS_SPECIF_FORMULA and TAGS_SPECIF_CIMIO at
	/// 2201 and four variables names at 4102. Those names cannot be told apart once held as an int,
	/// and ToString returns only one of them.
	/// </summary>
	public enum TabIDEnum
	{
		Unknown = 0,
		SETUP_SPECIF_GENERAL = 1100,
		SETUP_SPECIF_CIMIO = 1101,
		SETUP_SPECIF_SSD = 1102,
		SETUP_SPECIF_HISTORY = 1103,
		SETUP_SPECIF_REPORT = 1104,
		SETUP_SPECIF_SIGNAL = 1105,

		SETUP_OPTION_SCRIPT = 1200,
		SETUP_OPTION_COMMAND = 1201,
		SETUP_OPTION_JOURNAL = 1202,
		SETUP_OPTION_XFILE = 1203,
		SETUP_OPTION_READSUP = 1204,
		SETUP_OPTION_RAMP = 1205,
		SETUP_OPTION_MISC = 1206,
		SETUP_OPTION_WM = 1207,
		SETUP_UNITS_SPEC = 1300,
		SETUP_UNITS_ALLUNITS = 1301,

		SECTIONS_SECTIONS = 2100,
		SECTIONS_SUMMARY = 2101,
		
		TAGS_SPECIF_SPEC = 2200,
		TAGS_SPECIF_FORMULA = 2201,
		TAGS_SPECIF_CIMIO = 2201,
		TAGS_SPECIF_VALIDATION = 2202,
		TAGS_SPECIF_SSD = 2203,
		TAGS_SPECIF_AVERAGE = 2204,
		TAGS_SPECIF_PARAMETER = 2205,
		TAGS_SPECIF_LINKS = 2206,

		/// <summary>
		/// The grid view IDs do not follow declaration order: FORMULA is 2301 and CIMIO is 2302,
		/// which matches the Formula-before-CIMIO order of TableGridViewTypeEnum.
		/// </summary>
		TAGS_GRIDVIEW_TAGDEF = 2300,
		TAGS_GRIDVIEW_CIMIO = 2302,
		TAGS_GRIDVIEW_FORMULA = 2301,
		TAGS_GRIDVIEW_VALIDATION = 2303,
		TAGS_GRIDVIEW_SSD = 2304,
		TAGS_GRIDVIEW_INIT = 2305,
		TAGS_GRIDVIEW_AVERAGE = 2306,
		TAGS_GRIDVIEW_MANUAL = 2307,
		TAGS_GRIDVIEW_WM = 2308,


		MODELI_SPEC = 3200,
		MODELI_SCHEDULE = 3201,
		MODELI_MAP = 3202,
		MODELI_RTOPT = 3203,
		MODELI_VARLIST = 3204,
		MODELI_DATA = 3205,
		MODELS_MANAGER = 3100,
		MODELS_MAPSUM = 3101,


		VARIABLES_GRIDVIEW_SPEC = 4200,
		VARIABLES_GRIDVIEW_BACKUPDATA = 4201,
		VARIABLES_GRIDVIEW_BOUNDS = 4202,
		VARIABLES_GRIDVIEW_OPT_IN = 4202,
		VARIABLES_GRIDVIEW_OPT_OUT = 4202,
		VARIABLES_GRIDVIEW_TARGETIMPLEMENTATION_OUT = 4203,
		VARIABLES_GRIDVIEW_RAMP_DMCPSPEC = 4203,
		
		VARIABLES_SPECIF_SPEC = 4100,
		VARIABLES_SPECIF_BACKUPDATA = 4101,
		VARIABLES_SPECIF_OPTIMIZATION = 4102,
		VARIABLES_SPECIF_BOUNDS = 4102,
		VARIABLES_SPECIF_OPT_IN = 4102,
		VARIABLES_SPECIF_OPT_OUT = 4102,
		VARIABLES_SPECIF_RAMP = 4103,
		VARIABLES_SPECIF_DATA = 4104,

		USERGUI_SPEC = 6000

	}

	/// <summary>
	/// Tag_ and Var_ members reuse the numbers 1 to 6 (Var_Backup_Data equals Tag_Formula), so the
	/// number alone does not tell a tag view from a variable view. Adding 31 to a Tag_ value gives
	/// the matching TagGridNameEnum value; for example, Tag_CIM_IO 2 becomes adgCIMIOTags 33.
	/// Custom at 9999 stays well above the built-in range, which ends at Last_BuildInView 7.
	/// </summary>
	public enum TableGridViewTypeEnum
	{
		Default = 0,
		Tag_Formula = 1, //Tags with val, formula, issn
		Tag_CIM_IO = 2, //Tags with val, cimio, issn
		Tag_Data_Validation = 3, //Tags with val, general_val, spec_valid, lastuncor_state, issn
		Tag_State_State_Detection = 4, //Tags with val, spec_ss, state, lastss_state, issn
		Tag_Initialization = 5, //Tags with val, spec_init, issn
		Tag_Average = 6, //Tags with val, average, issn
		Tag_Manual = 7, //Tags with val


		Var_Backup_Data = 1, //VarGridView with issn
		Var_Optimization_Bounds = 2, //VarGridView with issn
		Var_Optimization_Inputs = 3, //VarGridView - inputs only with issn
		Var_Optimization_Outputs = 4, //VarGridView - outputs only with issn
		Var_Target_Implementation_Specification = 5, //VarGridView - displays Target, Imp, the Spec and spec limits
		Var_Ramp_DMCPlus_Specification = 6, //VarGridView - displays spec, range, move limits, tuning, cost and qual related p/ups

		Last_BuildInView = 7,
		Custom = 9999, //user-specified grid (grid file name)

	}

	/// <summary>
	/// Numbering starts at 1, so a default-initialized field holds 0, which names no member.
	/// </summary>
	public enum TableViewTypeEnum
	{
		Tags = 1, //tags___viewtype_...
		Vars = 2, //vars____viewtype_...
		DCRun = 3, //dc_____viewtype_... - resultset ids
		RawData = 4, //rawdata viewtype_... - raw data tids
		Snapshots = 5, //snapshots___viewtype_...
		Resultsets = 6, //res____viewtype_..., freeform sql e.g. select * from adgResultSet, dynamic columns
		ModelVars = 7, //MV
		ResultsetsVars = 8,
		ResultsetsTags = 9,
		CompareResultSets = 10,
		BadDataSliceTags = 11,
		PatternMatchs = 12
	}

	/// <summary>
	/// No member is 0, so default(TagDataType) is an unnamed value.
	/// </summary>
	public enum TagDataType
	{
		DataType_Int = 1,
		DataType_Single = 2,
		DataType_Double = 3,
		DataType_Char = 4
	}

    /// <summary>
    /// Values run from 31 to 38 in the same order as the tag views of TableGridViewTypeEnum, with
    /// adgTagDefTags at 31 for Default. TagListEnum lists CimIO before Formula, so offsetting a
    /// TagListEnum value by 31 would swap those two grids.
    /// </summary>
    public enum TagGridNameEnum
	{
		adgTagDefTags = 31,
		adgFormulaTags = 32,
		adgCIMIOTags = 33,
		adgValidationTags = 34,
		adgSSDTags = 35,
		adgInitTags = 36,
		adgAverageTags = 37,
		adgManualTags = 38


	}
	
	/// <summary>
	/// Holds two pairs of aliases: All and TagDef at 0, and Init and Local at 5. Var sits at -1,
	/// and the Foreign_ entries run from 101 to 107, outside the 0–8 range of the tag lists.
	/// </summary>
	public enum TagListEnum
	{
		Var = -1,
		Foreign_ModelWatchDog = 101,
		Foreign_SSD = 102,
		Foreign_Average = 103,
		Foreign_Init = 104,
		Foreign_VarLink = 105,
		Foreign_Sig = 106,
		Foreign_LocalGUI = 107,
		All = 0,
		TagDef = 0,
		CimIO = 1,
		Formula = 2,
		Valid = 3,
		SSD = 4,
		Init = 5,
		Local = 5,
		Average = 6,
		Manual = 7,
		AllInSimulator = 8
	}
	
	public enum SnapshotTypeEnum
	{
		User = 0,
		PreRun = 1,
		PostRun = 2

	}

	/// <summary>
	/// UNKNOWN is 0. IEngModel exposes ModelType as a short, so comparing it with these members
	/// needs a cast.
	/// </summary>
	public enum ModelTypeEnum
	{
		UNKNOWN = 0,
		BKP = 1,
		APW = 2,
		ACMF = 3,
		AUF = 4,
		HSC = 5,
		AMRF = 6, //Model now MR, but model file is still AMR not MR	
		EDR = 7, //Special case
		DYNF = 8, //a 3-char extension for tag stream files has been used
		APWZ = 9, //zipped Simulator
		HSCZ = 10, //zipped Simulator
		RF = 11, //the modeler family (ACMF, AUF, AMRF, DYNF) in process lists
		EQFlw = 12,
		MBody = 13
	}

	/// <summary>
	/// The values match the thousands digit of the TabIDEnum areas: PID_TAGS 2 covers tab IDs from
	/// 2200 and PID_VARS 4 covers those from 4100. The value 5 is skipped, and UNKNOWN sits at
	/// 9999.
	/// </summary>
	public enum ParentIDEnum
	{
		NA = 0,
		PID_SETUP = 1,
		PID_TAGS = 2,
		PID_MODELS = 3,
		PID_VARS = 4,
		PID_USERGUI = 6,
		UNKNOWN = 9999
	}
    
    /// <summary>
    /// Severity rises from 1 to 5, but Unknown is 9999, so a check such as level &gt;= Error also
    /// catches Unknown.
    /// </summary>
    public enum MessageLevelEnum
	{
		Informational = 1,
		Warning = 2,
		Error = 3,
		SevereError = 4,
		TerminalError = 5,
		Unknown = 9999
	}

	/// <summary>
	/// The first member is -1 and Unknown is 8. No member is 0, so default(SimulatorType) has no
	/// name.
	/// </summary>
	public enum SimulatorType
	{
		AspenOnLine = -1,
		AspenPlus = 1,
		AspenCustomModeler = 2,
		AspenHysys = 3,
		AspenEDR = 4,
		AspenModelRunner = 5,
		AspenPlusDynamics = 6,
		AspenUtility = 7,
		Unknown = 8
	}

	public enum RedundantHeaderNameEnum
	{
		Physicaltype = 1,
		TagName = 2,
		Flag = 3,
		Description = 4,
		adgOptInputsVariables = 5,
		adgOptOutputsVariables = 6,
		adgTargetImpleVarbles = 7,
		adgDMCSpecVariables = 8
	}

	/// <summary>
	/// Unknown sits at 9999, far above the two known files.
	/// </summary>
	public enum SystemFileNameEnum
	{
		SystemFile_Services = 1,
		SystemFile_CIMIO_Logical_Devices = 2,
		SystemFile_Unknown = 9999
	}

	/// <summary>
	/// No member is 0, so a zero flag has no name.
	/// </summary>
	public enum StatisticsUpdateFlagEnum
	{
		Refresh_and_Initialize_If_Required = 1,
		New_Solution_Written = 2,
		New_Solution_Implemented = 3,
		SS_Check_Done_Not_Steady = 4,
		SS_Check_Done_Steady = 5
	}

	/// <summary>
	/// The options rise from no reinitialization at 0 to always at 2, and 0 is the default.
	/// </summary>
	public enum ReinitializationOptionEnum
	{
		NoReinitialization = 0,
		ReinitializeOnFailure = 1,
		AlwaysReinitialize = 2
	}

    public enum PETypeEnum
	{
		Standard = 1,
		Advanced = 2
	}

    /// <summary>
    /// Members run from 0 to 4, from exact toward fuzzy matching, with NotFound last.
    /// </summary>
    public enum MatchTypeEnum
	{
		ExactMatch = 0, //match exact and common cases
		MatchByIgnoreCase = 1, 
		MatchByIgnoreHyphenAndBlank = 2, 
		ClosestFuzzyMatch = 3,
		NotFound = 4
	}

    public enum MatchedDataOptionEnum
	{
		MatchedDataAsBad = 0, 
		OnlyMatchedDataAsGood = 1
	}

    public enum PDBackupStatusEnum
	{
		NotInitialized = 0, //unknown status
		NoNeedForBackup = 1, //there is no pd configured for this variable
		InsufficentInfo = 2, //no previous info is available
		Ready = 3
	}



    public enum ProjectExportTypeEnum
	{
		EntireProjectFromCurrentVersion = 0,
		EntireProjectForAutomigration = 1,
		DataConditioningRunInput = 2,
		ModelRunInput = 3
	}

	

	 /// <summary>
	 /// Sequential layout marshals the fields in declared order, matching the Win32 SHFILEINFO
	 /// layout. CharSet.Auto marshals the strings as Unicode on current Windows.
	 /// </summary>
	 [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	 public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// szDisplayName is marshaled as an inline buffer of 260 characters and szTypeName as
            /// one of 80. Longer strings are truncated when passed to native code.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };
	public enum RunningServiceEnum
	{
		None = 0,			// running in project explorer, not as service
		AOLService = 1,		// running as windows service
		AOLServiceInteractive = 2, // running as a windows service, interactive mode
		AOLServiceInteractiveCMD = 3 // running as a windows service, interactive mode
	}

	/// <summary>
	/// NotAList is 0, the value of an unset field.
	/// </summary>
	public enum ListTypeEnum
	{
		NotAList = 0,
		ConstantList = 1,
		VariantList = 2,
		Formula = 3,
		UnitType = 4,
		Units = 5,
		CimIODevice = 6,
		TagSection = 7,
		Model = 8,
		DeleteButton = 9,
		ViewButton = 10,
		CommandButton = 11,
		DataSource = 12,
		CheckBox = 13,
		AIVariableType = 14,
		HiddenLayerActivation = 15,
		OutputLayerActivation = 16
	};


	/// <summary>
	/// GetVal reads one value keyed by table name, field name and two IDs.
	/// IWinAppContent.CommitChangeToDB writes with the same key shape.
	/// </summary>
	public interface IPChangeGroup
	{
		object GetVal(string sTableName, string sFieldName, string sID, string sID2);
	}

	public interface IProjectDataRecordGroup
	{
		/// <summary>
		/// Looks the record up by sKey, returns a string and hands the record out through
		/// xProjectDataRecord.
		/// </summary>
		string GetProjectDataRecord(string sKey, out IProjectDataRecord xProjectDataRecord);
	}
	public interface IProjectDataRecord
	{
		/// <summary>
		/// Returns a string and passes the property value out through xObj.
		/// </summary>
		string GetProp(string sPropertyName, out object xObj);
	}

	/// <summary>
	/// Describes one tag: its identity, current value and quality, data-source fields, limits with
	/// clamp flags, and a group of average and steady-state fields. ReInit takes the tag ID as a
	/// string, the same type as TID.
	/// </summary>
	public interface ITagInfo
	{
		string TID {get; set;}
		string Description {get; set;}
		float FValue {get; set;}
		short Qual {get; set;}
		string SsdQual {get; set;}
		TagTypeConst TagType {get; set;}
		bool RequireCfgInfo {get; set;}
		string CIMIODevice {get; set;}
		string CIMIOSource {get; set;}
		string CIMIOUnit {get; set;}
		string CIMIOFormat {get; set;}
		string DataSource {get; set;}
		bool UseDSForOnline {get; set;}


		/// <summary>
		/// The clamp flags are shorts, not bools. LLimitClampFlag pairs with LowLimit and
		/// ULimitClampFlag with UpperLimit.
		/// </summary>
		double LowLimit{get; set;}
		double UpperLimit {get; set;}
		short LLimitClampFlag {get; set;}
		short ULimitClampFlag {get; set;}

		//Internal use only
		short ValueDataType {get; set;}
		string CharVal {get; set;}
		
		//Not stored in the DB
		float Average {get; set;}
		short AvgQual {get; set;}
		int  AveragePeriod {get; set;}
		float SSDev {get; set;}
		float SsdIndicator {get; set;}
		short SSType {get; set;}
		int SSTimeSpan {get; set;}
		short SSDevStatFlag {get; set;}

		void ReInit(string sTid);
		
	}

	/// <summary>
	/// The Guid fixes this interface's COM identity. Changing it or reordering members breaks
	/// early-bound COM clients built against the old vtable.
	/// </summary>
	[Guid("99BDA511-2AFB-4E10-900E-760FAD942425"), ComVisible(true)]

    public interface ITheAOLCtrlClass
	{
		/// <summary>
		/// Arrays cross COM as object, so callers pass and receive variants. The ref parameters
		/// carry outputs back, including sMessage.
		/// </summary>
		string ParseDataToTemplate(string sInputFilePathName, string sOutputFilePathName,short iInputOrientation, 
			                     short iOutputOrientation,
			                     object xarrMiscInputKeys, object xarrMiscInputValues,
								 ref object xarrMiscOutputKeys, ref object xarrMiscOutputValues, ref string sMessage);

		/// <summary>
		/// Times are doubles, and tag names and data sources arrive as object arrays. The seven ref
		/// result arrays and sMessage carry the results back.
		/// </summary>
		string GetTagAverageValues(object xarrTagName, object xarrDataSource,
			                             double dStartDateTime, double dEndDateTime,
										 int iAveragePeriod, int iInterval,
			                             object xarrMiscInputKeys, object xarrMiscInputValues,
										 ref object xarrDescription, ref object xarrUOM,
										 ref object xarrType, ref object xarrTimeStamp, ref object xarrValue, ref object xarrQuality,
			                             ref object xarrMiscOutputKeys, ref object xarrMiscOutputValues, ref string sMessage);

	}

	/// <summary>
	/// The same COM identity rule applies: this Guid and the member order must stay fixed for
	/// existing clients.
	/// </summary>
	[Guid("BBF23377-5577-4665-AD05-0887D5EDDBEB"), ComVisible(true)]
    public interface ITheAOLComClass
	{
		string AUOffToOn(Object xAUObj, string sInputs);
	}

	/// <summary>
	/// Event source interface of TheAOLComClass (ComSourceInterfaces); the class raises no events.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
	public interface TheAOLComEvents
	{
	}

	/// <summary>
	/// Event source interface of TheAOLCtrlClass (ComSourceInterfaces); the class raises no events.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
	public interface TheAOLCtrlEvents
	{
	}

	public interface IEngModel
	{
		/// <summary>
		/// Takes the callback agent by ref and fills ErrMsg through a ref string. The lifecycle
		/// members around a run are OnSuccessfulModelOpen, PreRunActions,
		/// SetModelRunStatusToSuccessful, PostFailedRunActions and OnRunnerExit.
		/// </summary>
		void RunModel(string sClientID, ref IModelRunCallBackAgent xNotifiedObject, ref string ErrMsg);
		string ModelName {get; set;}
		int ModelID {get; set;}
		string ModelFolder { get; }

		string ObjectToRun { get; set; } //If it's not CMA run, the object to run in AMFile (e.g. Simwb:A.B.C.D_Run or _RunDR)
		string PathToAIBlocks {get; set;} //backwards compatibility 
		List<string> PathToAIBlockList {get;}
		string ObjectList {get; set;} //If it's not CMA run, the list of Custom Objects to run.
		string OnLinePath {get; set;}
		string HistoryRoot { get; set; }
		string OnDirModelFolder {get;}

        bool LoadOnce { get; set; }
		bool RunModelInRTOMode { get; set; }
		short ModelType { get; }
		bool IsAPlusModel { get; }
		bool IsACMAMRModel { get; }
		bool IsAUModel { get; }
		bool NeedToAttachCxsToCase  { get; }
		int WatchDog {get; set;}
		short AcmRunType { get; set;}
		short WeightType {get; set;}
		short NumberOfCases {get; set;}
		short ApRunType {get; set;}
		float InitTimeOut {get; set;}
		float Case1MaxExecTime {get; set;}
		int WaitAfterModelOpen {get; set;}
		bool WaitAfterModelOpenUserEnteredFlag { get; set; } //not persisted
		int WaitPostSimulation {get; set;}
		int WaitBeforeClose {get; set;}
		int PID { get; set;}
		BelneLia.AspenCxs.CxsCase CxsCase { get; set; }
        bool IsDynamicCase{ get; set; }
        double LookAheadInterval{ get; set; } //Hours
		void OnSuccessfulModelOpen();
		void OnRunnerExit(string sClientID);
		bool SaveModelAfterSuccRun { get; set;}
		int TimeRequiredToConfirmCompletion {get; set;} //seconds
		bool TerminateModelOnErrorEvenIfLoadOnceIsOn { get; set; }
		List<string> HEOSubflowsheetList { get; }
		List<string> HEOTopLevelSubflowsheetList { get; }
		HashSet<string> HEOTopLevelSubflowsheetUHashSet { get; }

		/// <summary>
		/// These are HashSets of int tag IDs, so adding an ID twice has no effect and membership
		/// checks are constant time on average.
		/// </summary>
		HashSet<int> HsLookaheadResultTID { get; }
		HashSet<int> HsResultTID { get; }
		HashSet<int> HsPreRunIndicatorTID { get; }
		HashSet<int> HsPostRunIndicatorTID { get; }
		string SetHEOBlockNameMapping();
		string GetUnitOpOrStreamNameFromOOMFName(string sParentPath, string sOOMFBlockOrStreamName,
			                                  out string sHUnitOpOrStreamName, out bool bIsBlockName);

		//AIMS block specific - needed for garbage collection
		object AMFlowsheet  { get; set;}
		AspenCustomModelerLibrary.AspenUtilities AMObj {get; set;}

		//AIMS and AU block specific - needed for getting block entry in AU hierarchy
		List<string> AUHierarchyPathListWithDot {get;}

		double InitialPrivateMem { get; set; }
		double CurrentPrivateMem { get; set; }
		double InitialWorkingSet { get; set; }
		double CurrentWorkingSet { get; set; }
		string CheckMemoryUsage(out bool bShouldUnload);

		string PreRunActions();
		string SetModelRunStatusToSuccessful(ConvergenceStatusEnum iConvergenceStatus);
		string PostSuccessfulRunIndicatorsToTagValues();
		/// <summary>
		/// Takes the failing status and the case number, given as a short.
		/// </summary>
		string PostFailedRunActions(ModelRunStatusEnum iModelRunStatus, short iCase);
		string WaitAfterSuccesfulRun();

        /// <summary>
        /// The TID properties hold tag IDs as ints while ITagInfo.TID is a string, so linking the
        /// two needs a conversion.
        /// </summary>
        int PreRunConditionTID {get; set;}
		int NumConsecutiveSuccRuns {get; set;}
		int NumConsecutiveSuccRunsTID {get; set;}
		int DateOfLastSuccessfulRunTID {get; set;}
		int TimeOfLastSuccessfulRunTID {get; set;}
		/// <summary>
		/// The date and time of the last successful run are floats, each paired with a matching TID
		/// property.
		/// </summary>
		float DateOfLastSuccessfulRun {get; set;}
		float TimeOfLastSuccessfulRun {get; set;}
		ModelRunStatusEnum ModelRunStatus {get; set;}
		int ModelRunStatusTID {get; set;}
		int TagToResetAfterSuccRunTID {get; set;}


		/// <summary>
		/// Ten output sets in five pairs: Case1, Case2, FullCase, Ramp and RampActual, each with a
		/// Formula twin.
		/// </summary>
		HashSet<int> HsCase1OutputTID { get; }
		HashSet<int> HsCase2OutputTID { get; }
		HashSet<int> HsFullCaseOutputTID { get; }
		HashSet<int> HsCase1FormulaOutputTID { get; }
		HashSet<int> HsCase2FormulaOutputTID { get; }
		HashSet<int> HsFullCaseFormulaOutputTID { get; }
		HashSet<int> HsRampOutputTID { get; }
		HashSet<int> HsRampFormulaOutputTID { get; }
		HashSet<int> HsRampActualOutputTID { get; }
		HashSet<int> HsRampActualFormulaOutputTID { get; }
		string ClearEOOutputTIDHashSets();

		string ScrVarList {get; set;}
		string ScrInit {get; set;}
		string ScrResetBaseSpec {get; set;}
		string ScrEndCycle {get; set;}
		
		string Case1Command { get; set; } // As ICommand
		string Case2Command { get; set; }
		string FullCaseCommand { get; set; } // As ICommand
		string EndCycleCommand { get; set; }
		string UpdateOnlineCmd { get; set; }
		string UpdateOnlineFiles { get; set; }
		short JournalLevel {get; set;}
		string JouInit {get; set;}
		short DisableReplayJou { get; set; }

		//XFilePanel
		short XFileBaseRefWrf { get; set; }
		short ReadSuppInput {get; set;} //As SolverBoolean
		float RampTimeOut { get; set; }
		float SolutionLineout { get; set; }
		float RampOffset { get; set; }
		float RampDelay { get; set; }
		float NonRampWait { get; set; }
		float RmpOutReset { get; set; }
		short ImplBoundsHonored {get; set;}
		short ExtTargetType { get; set; }
		short DefLoopStart { get; set; }
		short ImplSPFromStart { get; set; }
		short ResRampPVCals {get; set;}
		double ZeroStepBound {get; set;} //BNH 
		string MsgFlagParamName { get; set; }
		string MsgTextParamName { get; set; }

        float OnlOutReset {get; set;}


		float FailWaitTime {get; set;}
		short StartCycDataSource {get; set;}
		bool FailIfInactiveSpecGroups {get; set;}
		short WaitOtherPlant {get; set;} //0-wait for the last started plant to complete; 1-do not wait for the last starte plant
		bool NonRampVarBoundsGVC { get; set; }

		/// <summary>
		/// The scripts form a grid of four scopes (Default, Case1, Case2, Full) by six phases
		/// (PreSetup, Setup, PreVC, PostDCS, PostSolution, Fail), 24 properties in all.
		/// </summary>
		string ScrDefaultPreSetup { get; set; }
		string ScrDefaultSetup { get; set; }
		string ScrDefaultPreVC { get; set; }
		string ScrDefaultPostDCS { get; set; }
		string ScrDefaultPostSolution { get; set; }
		string ScrDefaultFail { get; set; }

		string ScrCase1PreSetup { get; set; }
		string ScrCase1Setup { get; set; }
		string ScrCase1PreVC { get; set; }
		string ScrCase1PostDCS { get; set; }
		string ScrCase1PostSolution { get; set; }
		string ScrCase1Fail { get; set; }

		string ScrCase2PreSetup { get; set; }
		string ScrCase2Setup { get; set; }
		string ScrCase2PreVC { get; set; }
		string ScrCase2PostDCS { get; set; }
		string ScrCase2PostSolution { get; set; }
		string ScrCase2Fail { get; set; }
		
		string ScrFullPreSetup { get; set; }
		string ScrFullSetup { get; set; }
		string ScrFullPreVC { get; set; }
		string ScrFullPostDCS { get; set; }
		string ScrFullPostSolution { get; set; }
		string ScrFullFail { get; set; }

		/// <summary>
		/// Read-sup scripts exist only for Case1 and Case2, three each; there is no Default or Full
		/// version.
		/// </summary>
		string ScrCase1ReadSup { get; set; }
		string ScrCase1ParamReadSup { get; set; }
		string ScrCase1VCReadSup { get; set; }
		string ScrCase2ReadSup { get; set; }
		string ScrCase2ParamReadSup { get; set; }
		string ScrCase2VCReadSup { get; set; }

		/// <summary>
		/// Case1 and Case2 each have a whole-case journal plus DCS, Param and VC journals, while
		/// Full has only the whole-case one. The replay journals follow below.
		/// </summary>
		string JouCase1 { get; set; }
		string JouCase2 { get; set; }
		string JouFull { get; set; }
		string JouCase1DCS { get; set; }
		string JouCase1Param { get; set; }
		string JouCase1VC { get; set; }
		string JouCase2DCS { get; set; }
		string JouCase2Param { get; set; }
		string JouCase2VC { get; set; }

		string JouCase1Replay { get; set; }
		string JouCase2Replay { get; set; }
		string JouFullReplay { get; set; }
		
		/// <summary>
		/// The Wrf flags are shorts. Case1 and Case2 each have DCS, VC, Inp and Res flags; Full
		/// lacks DCS, and XFileBaseRefWrf is declared earlier.
		/// </summary>
		short XFileCase1DCSWrf { get; set; }
		short XFileCase1VCWrf { get; set; }
		short XFileCase1InpWrf { get; set; }
		short XFileCase1ResWrf { get; set; }
		short XFileCase2DCSWrf { get; set; }
		short XFileCase2VCWrf { get; set; }
		short XFileCase2InpWrf { get; set; }
		short XFileCase2ResWrf { get; set; } 
		short XFileFullVCWrf { get; set; } 
		short XFileFullInpWrf { get; set; } 
		short XFileFullResWrf { get; set; }

		string GetTIDBySigName(string sSigName, out int iTID);

		APConnect.APEngConnect APEOCom {get; set; } //AOL holds one instance of the APEOCom object
		ASCClassLib380.ASCSimulation SimEng {get; set; }
		APSERVERDLLLib.IAPServerRte APServer { get; set; }
		void FreeUpAPEO();
		
		ModelHistory MHistory {get;}
		/// <summary>
		/// These use the VisualBasic Collection type, whose index starts at 1. EOHistCol can be
		/// replaced through its setter, while RmpCol and RTOCaseCol expose only getters.
		/// </summary>
		Microsoft.VisualBasic.Collection EOHistCol { get; set; }
		Microsoft.VisualBasic.Collection RmpCol { get; }
		Microsoft.VisualBasic.Collection RTOCaseCol { get; }
		short FullCase{ get; set; }
		short FulReq { get; set; }
		/// <summary>
		/// Reports through out parameters whether the run succeeded and which case ran, as a short.
		/// </summary>
		string IsRTORunSucessful(out bool bSucessful, out short iCase);
		void TerminateApp();
		bool RunsInRTOMode();

		bool IncludeSPECWhenLoadXFileForFullCase { get; set; }

		string CloseAndThenKillHYSYSCase();
		bool ModelWillRun { get; set; }
		bool RTOInitialized { get; set; }
	}

	public interface IModelRunCallBackAgent
	{
		/// <summary>
		/// Takes the model name, the text and an int code, and returns a string. IEngModel.RunModel
		/// receives the agent by ref.
		/// </summary>
		string SendMessage(string sModelName, string sMsg, int iCode);
	}

	public interface IWaitForCompletion
	{
		/// <summary>
		/// Read-only, so only the implementer decides when it turns true. With no event declared,
		/// waiters can only poll it.
		/// </summary>
		bool OperationComplete { get; } 
	}


	/// <summary>The application content that AppContentBase implements; the window application's content extends it.</summary>
	public interface IAppContentBase
	{
	}

	/// <summary>
	/// Adds server, edit and config members to IAppContentBase. CommitChangeToDB takes the same
	/// table, field and two-ID key as IPChangeGroup.GetVal, plus the two ID field names and the
	/// value.
	/// </summary>
	public interface IWinAppContent: IAppContentBase
	{
		bool ContinueAfterStartupWindow { get; set; }
		string ClearChangeLog();
		string AOLServerName { get; set; }
		bool IsLocalServer {get;}
		bool ProjectCanBeEdited { get; set; }
		string Pw { get; set; }
		object GetConfigInfo(string sKey, string sSQL);
		string GetTTLinks(short iOrderIndex, short TagTypes, string sFilter, out string sTIDs);
		string CommitChangeToDB(string sTableName, string sFieldName, string sID, string sID2, string sIDFldName, string sIDFldName2, object xObj);

	}

	/// <summary>
	/// Zero is ReadyToRun, the state of a default-initialized field.
	/// </summary>
	public enum ModelRunTimerStatusEnum
	{
		ReadyToRun = 0, 
		WaitForRunToComlete = 1, 
		ReadyForPostRunActivities = 2, 
	}
	
    /// <summary>
    /// The first seven members repeat ResultSetStatusEnum, and each LookAhead member is its plain
    /// counterpart plus 7. For example, CompletedWithError 2 becomes LookAheadCompletedWithError 9.
    /// So value % 7 maps any member back to its plain status, and value &gt;= 7 marks a look-ahead
    /// result.
    /// </summary>
    public enum ModelRunStatusEnum
	{
		CompletedSuccessfully = 0,
		CompletedWithWarning = 1,
		CompletedWithError = 2,
		FailedToConverge = 3,
		InputError = 4,
		NotRun = 5,
		InputIncomplete = 6,
		LookAheadCompletedSuccessfully = 7,
        LookAheadCompletedWithWarning = 8,
		LookAheadCompletedWithError = 9,
		LookAheadFailedToConverge = 10,
		LookAheadInputError = 11,
		LookAheadNotRun = 12,
		LookAheadInputIncomplete = 13
	}

    /// <summary>
    /// Large is 0 and Small is 1 by implicit numbering.
    /// </summary>
    public enum IconSize
    {
        Large, 
        Small
    }
#region Delegates and FuntionPointers
	/// <summary>
	/// These delegate types return string; OnCfgInfoChangeDelegate below is the only void one.
	/// </summary>
	public delegate string ShowLoadDataSourceDialogDelegate();
	
	public delegate string SetInputChangedFlagDelegate();
	
	public delegate string SendTextToParentDelegate(string sText);
	
	public delegate string OnTextChangedByProgramDelegate(string sNewText);
	/// <summary>
	/// The parameters mirror ITagInfo's configuration properties, but the upper limit and its clamp
	/// flag come before the low ones, the reverse of ITagInfo's order. Positional calls must keep
	/// dUpperLimit first.
	/// </summary>
	public delegate void OnCfgInfoChangeDelegate(short iTagType, bool bCleanUp, short iValueDataType, 
		                                         string sCimIODevice, 
		                                         string sCimIOUnit, 
		                                         string sCimIOSource,
		                                         string sCimIOFormat,
		                                         double dUpperLimit, double dLowLimit,
		                                         short iULimitClampFlag, short iLLimitClampFlag);
#endregion
}
