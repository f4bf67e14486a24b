/*
 * Declares the named integer codes used across the program: stage markers, app and service states,
 * list identifiers, data and field types, grid and filter kinds, and positions into arrays, tables
 * and external enums. Many members share a value with another member or take it from a constant in
 * AOLConstants, AOLDataTypeEnum or AOLDealMethodConst, so their numbers follow those sources.
 * Several enums have no member at 0, so a zeroed or default field of such a type holds an unnamed
 * value. Unknown or All members at 9999 or -1 sit apart from the ordinary runs of numbers.
 */
namespace WelraRel
{
    /// <summary>
    /// The thirteen values run from 0 to 12 with no gap, in declaration order, so each member's
    /// number is also its position in the list; inserting a member in the middle renumbers every
    /// later one.
    /// </summary>
    public enum AMFilePrefixEnum
    {
        BeforeRunSS             = 0,
        BeforePostSim           = 1,
        BeforePreRecon          = 2,
        AfterPreRecon           = 3,
        BeforeRunEst            = 4,
        AfterRunEst             = 5,
        AfterValueMove          = 6,
        BeforePostRecon         = 7,
        BeforePreOpt            = 8,
        BeforeCreateOptInput    = 9,
        BeforeOnlineOptimise    = 10,
        BeforePostOpt           = 11,
        AfterPostOpt            = 12,
    }

    /// <summary>
    /// Numbering starts at 1 and skips 3, so neither 0 nor 3 has a name: a zeroed field of this
    /// type, or a cast of 3, prints as the bare number. Unknown is the highest value, 13.
    /// </summary>
    public enum AOLAppTypeEnum
    {
        ProjectManager          = 1,
        StandaloneClient        = 2,
        ConfigurationApp        = 4,
        EngineApp               = 5,
        DataServerApp           = 6,
        WatchDogApp             = 7,
        AOLService              = 8,
        AOLServiceInteractive   = 9,
        Off2OnApp               = 10,
        InAspenPlus             = 11,
        InHYSYS                 = 12,
        Unknown                 = 13,
    }

    /// <summary>
    /// Values run from 0 to 72 with no gap, one per list. Names such as TAGTYPEENUS and
    /// COMPAIRSONOPERATORTYPE are the identifiers themselves, so a lookup by name must spell them
    /// exactly this way.
    /// </summary>
    public enum AOLConstListEnum
    {
        TAGTYPE                     = 0,
        QUALITY                     = 1,
        MESSAGELEVEL                = 2,
        SSDOUTPUTTYPE               = 3,
        STEPABSOLUTE                = 4,
        FLAGTIMESTAMP               = 5,
        APRUNTYPE                   = 6,
        ACMRUNTYPE                  = 7,
        SOLMODE                     = 8,
        ACMWEIGHTTYPE               = 9,
        FLOATSTRING                 = 10,
        BADDATAFLAG                 = 11,
        OVERRIDEFLAG                = 12,
        PARAMFLAG                   = 13,
        BOUNDFLAG                   = 14,
        INDICATOR                   = 15,
        ACTION                      = 16,
        SPCHANGEOPTION              = 17,
        SSMETHOD                    = 18,
        PARAMDATATYPE               = 19,
        SSTYPE                      = 20,
        PARAMONBADINPUT             = 21,
        PARAMONNOLASTGOODVALUE      = 22,
        GOODBAD                     = 23,
        YESNOALWAYS                 = 24,
        IOFLAG                      = 25,
        STARTCYCDATASOURCE          = 26,
        READSUPPINPUT               = 27,
        VALIDATIONSTATUS            = 28,
        NOYES                       = 29,
        IFTAGNOTGOOD                = 30,
        SCALETYPE                   = 31,
        SOURCETAGTYPE               = 32,
        SNAPSHOTTYPE                = 33,
        RESULTSETSTATUS             = 34,
        MAPOPTION                   = 35,
        SSDTAGINDICATOR             = 36,
        QUALITYSYMBOL               = 37,
        REINITIALIZATIONOPTION      = 38,
        AGEUNITS                    = 39,
        RUNSEQUENCEINTERVALUNITS    = 40,
        POSTRUNWAITUNITS            = 41,
        TAGTYPEENUS                 = 42,
        SOLMODEFORAM                = 43,
        COMPAIRSONOPERATORTYPE      = 44,
        DATAOPTIONS                 = 45,
        DATATOINCLUDE               = 46,
        MATCHEDDATAOPTION           = 47,
        OUTLIERDETECTIONFILTER      = 48,
        SMARTSAMPLINGFILTER         = 49,
        ACTIVATIONFUNCTIONS         = 50,
        TRAININGMETHODS             = 51,
        TRAININGFITTYPES            = 52,
        // The lists below are built by AOLLists.Initialize under these names; no stored value
        // names them, so they follow in declaration order.
        ALGORITHM                   = 53,
        GAIN                        = 54,
        INDICATOR2                  = 55,
        INITTYPE                    = 56,
        MILLISECTIME                = 57,
        RECLASSIFYRESULTS           = 58,
        RECLASSIFYRESULTS2          = 59,
        RECSTATUS                   = 60,
        ROWQUERYOPERATOR            = 61,
        SCRIPTCALLER                = 62,
        SCRIPTEXECSTATUS            = 63,
        SECTIME                     = 64,
        SIMMODE                     = 65,
        SIMTYPE                     = 66,
        SOLUTIONRESULT              = 67,
        TRIGGERMODE                 = 68,
        UPDATESTATUS                = 69,
        VALMODE                     = 70,
        VALTYPE                     = 71,
        /// <summary>
        /// YESNOONBAD, at 72, is the highest value; a new list added after it leaves every existing
        /// number unchanged, while one inserted earlier shifts all later members.
        /// </summary>
        YESNOONBAD                  = 72,
    }

    /// <summary>
    /// All takes 0, so a default or zeroed value of this type means All.
    /// </summary>
    public enum AOLContextTypeEnum
    {
        All             = 0,
        Flowsheet       = 1,
        Properties      = 2,
        Analysis        = 3,
    }

    /// <summary>
    /// No member has 0, so a zeroed status has no name. Initialized and ReadyToBeSavedToDB are the
    /// same value, 2, so a comparison against one matches the other, and ToString may print either
    /// name.
    /// </summary>
    public enum AOLCxsNodeStatusEnum
    {
        Created             = 1,
        ReadyToBeSavedToDB  = 2,
        SavedToDB           = 3,
        Initialized         = ReadyToBeSavedToDB, // in memory only: a node gets ReadyToBeSavedToDB once its attributes are in
    }

    /// <summary>
    /// Values run from 1 to 14 with no gap; 0 has no name, so a zeroed column type is unnamed.
    /// </summary>
    public enum AOLDataGridColumnTypeEnum
    {
        TextBoxColumn           = 1,
        CheckBoxColumn          = 2,
        ComboBoxColumn          = 3,
        TagVarColumn            = 4,
        SpinColumn              = 5,
        LinkLabelColumn         = 6,
        TextWithIconColumn      = 7,
        StatusLinkColumn        = 8,
        DetailedInfoColumn      = 9,
        LegendColorColumn       = 10,
        CaseScriptColumn        = 11,
        ImageColumn             = 12,
        RadioButtonColumn       = 13,
        AIVariableNameColumn    = 14,
    }

    /// <summary>
    /// The twelve storage types take 1 to 12; 0 has no name here, which is the value
    /// DataTypes.badDataTypes uses. TagQuality takes its number from AOLDealMethodConst, so if that
    /// constant equals one of 1 to 12 it becomes an alias of that type.
    /// </summary>
    public enum AOLDataTypeEnum
    {
        AOL_INTEGER         = 1,
        AOL_REAL            = 2,
        AOL_STRING_ID       = 3,
        AOL_STRING_LIST     = 4,
        AOL_STRING          = 5,
        AOL_LONG_STRING     = 6,
        AOL_LONG_INTEGER    = 7,
        AOL_DOUBLE          = 8,
        AOL_BOOLEAN         = 9,
        AOL_DATETIME        = 10,
        AOL_AUTONUMBER      = 11,
        AOL_OLE_OBJECT      = 12,
        /// <summary>Task ID of a tag value/quality published to the data server (AOLDealMethodConst.AOLDealMethod_AOLTagValue).</summary>
        TagQuality          = AOLDealMethodConst.AOLDealMethod_AOLTagValue,
    }

    /// <summary>
    /// Local is the only member and is 0, so every default value of this type is Local.
    /// </summary>
    public enum AOLDriveType
    {
        Local           = 0,
    }

    /// <summary>
    /// Export and import tabs use the numbers 0 to 4 for the same names (see AOLImportTabEnum);
    /// Excel, at 5, exists only on the export side, so casting it to AOLImportTabEnum gives an
    /// unnamed value.
    /// </summary>
    public enum AOLExportTabEnum
    {
        Project         = 0,
        Tags            = 1,
        Variables       = 2,
        Links           = 3,
        Advanced        = 4,
        Excel           = 5,
    }

    public enum AOLFieldFormatEnum
    {
        None                = 0,
        AlphaThenNumeric    = 1,
    }

    /// <summary>
    /// Debug print levels compared with AppContentBase.m_DebugPrintLevel; routine start/end
    /// messages of the process-data helpers are written from level 10 on.
    /// </summary>
    public enum DebugPrintLever
    {
        Routine_Enter_Exit_Parameters = 10,
    }

    // The next enums give positions in the enums of the PME process-data assembly, which
    // AOLPMEProcessDataHelper reads by reflection: Enum.GetValues(type).GetValue((int)member).
    public enum PMEQueryType
    {
        /// <summary>
        /// Raw, TimeBased and ByPeriod are positions 0, 1 and 2, so they pick the first three
        /// members of the external enum in its declared order; if that enum were reordered, the
        /// same number would pick a different member.
        /// </summary>
        Raw             = 0,
        TimeBased       = 1,
        ByPeriod        = 2,
    }

    public enum PMEHistoryMethod
    {
        Average         = 0,
    }

    public enum PMEHistoryAnchor
    {
        TimeUTC         = 0,
    }

    public enum PMEHistoryStart
    {
        TimeBased       = 0,
    }

    public enum HistUnits
    {
        Minutes         = 0,
    }

    /// <summary>
    /// Position in the stepped enum; reads pass the same third value as a bare 2.
    /// </summary>
    public enum SvcHistSteppedOption
    {
        LinearCont      = 2,
    }

    /// <summary>
    /// Position in the query status enum; position 5 (complete) is used as a bare 5.
    /// </summary>
    public enum QueryStatus
    {
        MoreData        = 7,
    }

    /// <summary>
    /// The values 0, 2 and 12 leave gaps, so this type cannot index a dense array, and any number
    /// between them casts to an unnamed value.
    /// </summary>
    public enum AOLHistoryTypeEnum
    {
        Actual          = 0,
        BestFit         = 2,
        Average         = 12,
    }

    public enum AOLImportTabEnum
    {
        Project         = 0,
        Tags            = 1,
        Variables       = 2,
        Links           = 3,
        Advanced        = 4,
    }

    /// <summary>
    /// Information is 0, so a default message type is Information.
    /// </summary>
    public enum AOLMessageTypeEnum
    {
        Information     = 0,
        Error           = 1,
        Successful      = 2,
    }

    /// <summary>
    /// Many members share a number: Blocks equals UnitOps (2), and the second group maps Solver to
    /// All (0), OperationalModel to Streams (1), Operation to UnitOps (2), ModelObject to Hierarchy
    /// (6), DefaultNone to Others (7) and Measurement to Sensors (8). A value from either group
    /// therefore compares equal to its twin, and ToString on such a value may return any of the
    /// names sharing it; only Logicals, Custom and ColumnOps have no twin.
    /// </summary>
    public enum AOLObjectTypeEnum
    {
        All             = 0,
        Streams         = 1,
        UnitOps         = 2,
        Blocks          = 2,
        Logicals        = 3,
        Custom          = 4,
        ColumnOps       = 5,
        Hierarchy       = 6,
        Others          = 7,
        Sensors         = 8,
        // The names the simulator-automation tree walk (AOLCxsNode) gives the same kinds.
        Solver          = 0,
        DefaultNone     = 7,
        OperationalModel = 1,
        Operation       = 2,
        ModelObject     = 6,
        Measurement     = 8,
    }

    public enum AOLPMFunctionEnum
    {
        Open                = 0,
        Create              = 1,
        Register            = 2,
        Unregister          = 3,
        Delete              = 4,
        PublishPlantData    = 5,
    }

    /// <summary>
    /// NORMAL is 1, not 0, so a zeroed run type has no name.
    /// </summary>
    public enum AOLRunTypeEnum
    {
        NORMAL          = 1,
        JOURNALDCS      = 2,
    }

    public enum AOLServiceRunnerEnum
    {
        None                    = 0,
        RealService             = 1,
        VisibleInteractive      = 2,
        InvisibleInteractive    = 3,
    }

    /// <summary>
    /// Unknown is -1, below every real status. The LocalSystem entries come in NotStarted/Started
    /// pairs per SQL Express state, NotStarted even and Started odd (2/3, 4/5, 6/7), while the
    /// SpecificUser pair runs the other way round, Started at 0 and NotStarted at 1, so parity
    /// alone does not tell whether the service started.
    /// </summary>
    public enum AOLServiceStatusEnum
    {
        Unknown                                             = -1,
        SpecificUser_Started                                = 0,
        SpecificUser_NotStarted                             = 1,
        LocalSystem_NotStarted_SQLExpressNotInstalled       = 2,
        LocalSystem_Started_SQLExpressNotInstalled          = 3,
        LocalSystem_NotStarted_SQLExpressNotConfigured      = 4,
        LocalSystem_Started_SQLExpressNotConfigured         = 5,
        LocalSystem_NotStarted_SQLExpressConfigured         = 6,
        LocalSystem_Started_SQLExpressConfigured            = 7,
    }

    /// <summary>
    /// All is 9999, far above the spec codes 0 to 21, so it falls outside any range check over
    /// those codes. Input and Fixed are both 8, and Output and Free are both 9, so these pairs
    /// cannot be told apart once stored, and ToString may give either name.
    /// </summary>
    public enum AOLSpecEnum
    {
        All                             = 9999,
        Calculated                      = 0,
        Constant                        = 1,
        Independent                     = 2,
        Measured                        = 3,
        Parameterized                   = 4,
        Optimized                       = 5,
        Reconciled                      = 6,
        Initial                         = 7,
        Input                           = 8,
        Fixed                           = 8,
        Output                          = 9,
        Free                            = 9,
        Blank                           = 10,
        Missing                         = 11,
        Default                         = 12,
        Idle                            = 13,
        RateInitial                     = 14,
        RunPending                      = 15,
        NotApplicable                   = 16,
        Active                          = 17,
        ResultsNotAvailableEODisabled   = 18,
        NotCalculated                   = 19,
        ResultsNotAvailable             = 20,
        Inactive                        = 21,
    }

    public enum AOLSpecialFieldEnum
    {
        None                    = 0,
        ContainMultipleLines    = 1,
        RequireEncryption       = 2,
        InitTagDescription      = 3,
        Formula                 = 4,
    }

    /// <summary>
    /// Values run from 1 to 7; 0 has no name.
    /// </summary>
    public enum AOL_VALCAT
    {
        AOL_SETUP           = 1,
        AOL_SIGNAL          = 2,
        AOL_TAGCFGINFO      = 3,
        AOL_TAGRTINFO       = 4,
        AOL_FILENAME        = 5,
        AOL_CIMIO_MSG       = 6,
        AOL_LSTIO_MSG       = 7,
    }

    /// <summary>
    /// Unknown is 9999 here as in APStatusCode, but the other numbers differ: InputChanged is 1
    /// here and 3 there, and RequiredInputComplete is 0 while InputComplete is 5, so a cast between
    /// the two enums does not keep the meaning.
    /// </summary>
    public enum APSMInputCompletionStatusEnum
    {
        RequiredInputComplete       = 0,
        InputChanged                = 1,
        RequiredInputIncomplete     = 2,
        Unknown                     = 9999,
    }

    public enum APStatusCode
    {
        Warnings            = 0,
        Errors              = 1,
        Results             = 2,
        InputChanged        = 3,
        InputIncomplete     = 4,
        InputComplete       = 5,
        Unknown             = 9999,
    }

    /// <summary>
    /// UNDEF is 0, so a default run type reads as UNDEF.
    /// </summary>
    public enum APlusRunType
    {
        UNDEF           = 0,
        SM              = 1,
        EO              = 2,
    }

    /// <summary>
    /// Unknown (9999) is declared first but is not 0; a zeroed status reads as OpenSuccess, not
    /// Unknown.
    /// </summary>
    public enum AcmFileStatusEnum
    {
        Unknown         = 9999,
        OpenSuccess     = 0,
        OpenFail        = 1,
    }

    /// <summary>
    /// OnSuccess is 0, so a zeroed run status reads as success.
    /// </summary>
    public enum AcmRunStatusEnum
    {
        OnSuccess       = 0,
        OnFail          = 1,
        OnRunning       = 2,
    }

    /// <summary>
    /// Unknown is 0 here, so a default run type is Unknown; the real run types take 1 to 6.
    /// </summary>
    public enum AcmRunTypeEnum
    {
        Unknown         = 0,
        SS              = 1,
        Est             = 2,
        Init            = 3,
        Dyn             = 4,
        Opt             = 5,
        MILPOpt         = 6,
    }

    public enum AgeUnitsEnum
    {
        day             = 0,
        hr              = 1,
    }

    public enum AspenPlusRTOLicense
    {
        ENGPool         = 0,
        MSCPool         = 1,
    }

    /// <summary>
    /// Its numbers differ from FilterValueTypeEnum: 1 is Int here but StringValue there, and 3 is
    /// String here but BooleanValue there, so values must not be cast between the two.
    /// </summary>
    public enum AutoFilterValueTypeEnum
    {
        Int             = 1,
        Double          = 2,
        String          = 3,
        DateTime        = 4,
    }

    /// <summary>
    /// IDs are grouped by thousands, with SETUP at 1001 to 1003, TAGS at 2001 to 2003, MODELS at
    /// 3001 to 3002 and VARS at 4001 to 4002; VARS is declared before MODELS, so declaration order
    /// is not numeric order. NA (0) and UNKNOWN (9999) sit outside every group.
    /// </summary>
    public enum ChildIDEnum
    {
        NA              = 0,
        SETUP_SPEC      = 1001,
        SETUP_OPTION    = 1002,
        SETUP_UNITS     = 1003,
        TAGS_SECT       = 2001,
        TAGS_SPEC       = 2002,
        TAGS_GRID       = 2003,
        VARS_SPEC       = 4001,
        VARS_GRID       = 4002,
        MODELS_MODELS   = 3001,
        MODELS_MODELI   = 3002,
        UNKNOWN         = 9999,
    }

    /// <summary>
    /// Values run from 1 to 8 with no gap; 0 has no name.
    /// </summary>
    public enum ColumnFilterTypeEnum
    {
        NativeString        = 1,
        NativeInteger       = 2,
        NativeDecimal       = 3,
        NativeBoolean       = 4,
        FixedList           = 5,
        IntegerCheckBox     = 6,
        DynamicList         = 7,
        NativeDateTime      = 8,
    }

    public enum ComboSpecialEnum
    {
        None            = 0,
        UnitType        = 1,
        UOM             = 2,
    }

    /// <summary>
    /// Equals/DoesNotEqual and the string tests pair a test on an odd value with its negation on
    /// the next even one (1/2, 7/8, 9/10, 11/12); the four ordering tests, 3 to 6, do not follow
    /// that pattern.
    /// </summary>
    public enum ComparisonOperatorTypeEnum
    {
        Equals                  = 1,
        DoesNotEqual            = 2,
        GreaterThan             = 3,
        GreaterThanOrEqualTo    = 4,
        LessThan                = 5,
        LessThanOrEqualTo       = 6,
        BeginsWith              = 7,
        DoesNotBeginsWith       = 8,
        EndsWith                = 9,
        DoesNotEndWith          = 10,
        Contains                = 11,
        DoesNotContain          = 12,
    }

    /// <summary>
    /// None is 0, so a default error value means no error.
    /// </summary>
    public enum ConnectToProjectErrorEnum
    {
        None                    = 0,
        AOLProjectIsNull        = 1,
        CannotIdentifyServer    = 2,
    }

    /// <summary>
    /// Unknown is 9999 while Converged is 0, so a zeroed status reads as Converged, not Unknown.
    /// </summary>
    public enum ConvergenceStatusEnum
    {
        Converged               = 0,
        CompleteWithWarning     = 1,
        CompleteWithError       = 2,
        Unknown                 = 9999,
    }

    /// <summary>
    /// UNKNOWN is 9999, apart from the folder kinds 0 and 1.
    /// </summary>
    public enum CopyFolderEnum
    {
        MODELS_SPECIFICATIONS   = 0,
        CONTROL_PANEL_HISTORY   = 1,
        UNKNOWN                 = 9999,
    }

    public enum CtrlPanelStatusPanelIDEnum
    {
        Help            = 0,
        Authenticated   = 1,
        ServerTime      = 2,
    }

    /// <summary>
    /// Unknown is 9999 while Started is 0, so a zeroed status reads as Started.
    /// </summary>
    public enum DCRunStatusEnum
    {
        Unknown             = 9999,
        Started             = 0,
        ErrorEncountered    = 1,
        Completed           = 2,
    }

    /// <summary>
    /// Values run from 1 to 4; 0 has no name, so a zeroed operation is unnamed.
    /// </summary>
    public enum DataOperationTypeEnum
    {
        Add             = 1,
        Delete          = 2,
        Modify          = 3,
        Refresh         = 4,
    }

    /// <summary>
    /// Undefined is 4, not 0, so a zeroed point type has no name rather than reading as Undefined.
    /// </summary>
    public enum DataPointTypeEnum
    {
        Core            = 1,
        Border          = 2,
        Outlier         = 3,
        Undefined       = 4,
    }

    public enum DataSliceOptionEnum
    {
        /// <summary>
        /// TreatAsBad is 0, so a default option is TreatAsBad.
        /// </summary>
        TreatAsBad              = 0,
        LinearInterpolation     = 1,
    }

    public enum DataToIncludeEnum
    {
        LastGoodAtSSDPerHour    = 0,
        LastGoodAtSSDPerDay     = 1,
        AllGoodAtSSD            = 2,
    }

    public enum DoubleToDateTimeOptionEnum
    {
        RoundUpToNextMinute     = 0,
        RoundDownToNextMinute   = 1,
    }

    /// <summary>
    /// No and Yes are 0 and 1, the same numbers Convert.ToInt32 gives for false and true.
    /// </summary>
    public enum DummyItem
    {
        No              = 0,
        Yes             = 1,
    }

    /// <summary>
    /// Values run from 1 to 9 with no gap; 0 has no name.
    /// </summary>
    public enum EOFileEnum
    {
        EOFileID_APOIMP_PRT     = 1,
        EOFileID_OPTGVC_LOG     = 2,
        EOFileID_PRMGVC_LOG     = 3,
        EOFileID_IMPLOG_LOG     = 4,
        EOFileID_MOVE_RPT       = 5,
        EOFileID_FULLMOVE_RPT   = 6,
        EOFileID_PAR_ITR        = 7,
        EOFileID_OPT_ITR        = 8,
        EOFileID_FULLOPT_ITR    = 9,
    }

    public enum FilterListBoxItemTypeEnum
    {
        Data                            = 0,
        SelectAll                       = 1,
        AddCurrentSelectionToFilter     = 2,
    }

    public enum FilterValueTypeEnum
    {
        StringValue     = 1,
        IntegerValue    = 2,
        BooleanValue    = 3,
    }

    /// <summary>
    /// None is 3, not 0, so a zeroed category has no name.
    /// </summary>
    public enum FolderCategory
    {
        Create          = 1,
        Export          = 2,
        None            = 3,
    }

    public enum FolderContentTypeEnum
    {
        AFile           = 0,
        AFolder         = 1,
    }

    public enum FolderType
    {
        Closed          = 0,
        Open            = 1,
    }

    /// <summary>
    /// Values 0 to 9 follow the alphabetical order of the names; a new attribute added in
    /// alphabetical position would shift every later number.
    /// </summary>
    public enum HEOVarAttrTypeEnum
    {
        ActiveBound     = 0,
        BoundType       = 1,
        LowerBound      = 2,
        Quality         = 3,
        Scale           = 4,
        ShadowPrice     = 5,
        SpecType        = 6,
        StepBound       = 7,
        Threshold       = 8,
        UpperBound      = 9,
    }

    /// <summary>Tag types of the ASW/AOD import files; the tag lines hold the number.</summary>
    public enum AopType
    {
        AOP_INPUT       = 4,
    }

    /// <summary>Value data types of the ASW import file (the TAGS ValueDataType numbers: 2 float, 4 string).</summary>
    public enum AOL_DATATYPE_IMD
    {
        VALUE           = 2,
        STRING          = 4,
    }

    /// <summary>Steady-state methods of the AOD import file (0 tracking, 1 linear regression, 2 filtered, 4 iterative).</summary>
    public enum SSMethodEnum
    {
        TRACKING        = 0,
    }

    /// <summary>NodeType column of the variable list (the NOTETYPE_ constants of AOLConstants).</summary>
    public enum NodeTypeEnum
    {
        SaveAsLeaf          = AOLConstants.NOTETYPE_LEAF,
        SaveAsLinkToParent  = AOLConstants.NOTETYPE_NOCHILD,
        SaveAsParent        = AOLConstants.NOTETYPE_HASCHILD,
    }

    /// <summary>Field order of the EO variable-list rows: the order of the bulk-insert format file
    /// (SQLDBUtils.GetSQLSchemaForVarListBulkInsertForAPEO); Max is the field count.</summary>
    public enum VINodeTableColEnum
    {
        /// <summary>
        /// Values are implicit, starting with ID at 0, so Spec is 13, StepBound 16 and Max 17;
        /// adding a field anywhere before Max shifts every later position and the count, and the
        /// format file order has to move with it.
        /// </summary>
        ID, ParentID, NodeType, NodeText, Value, UnitsType, Units, UnitRow, UnitCol, ObjectType, XID,
        LongName, BoundType, Spec, UpperBound, LowerBound, StepBound, Max
    }

    /// <summary>BoundType column of an EO variable row (block rows hold -1, no bounds).</summary>
    public enum AOLVarBoundTypeEnum
    {
        SPECIFIED   = 1,
    }

    /// <summary>Field types beside Constants.FieldType_* in the bulk-insert format builders
    /// (SQLDBUtils): the schema data type ids (AOLDataTypeEnum) of the UID/AUTOID label fields
    /// (autonumber) and of the date fields kept as text in a text table.</summary>
    public enum DSTagFieldTypes
    {
        /// <summary>
        /// Traced through AOLDataTypeEnum, DSTagFieldType_Char is 10 and DSTagFieldType_Label is
        /// 11.
        /// </summary>
        DSTagFieldType_Char     = AOLDataTypeEnum.AOL_DATETIME,
        DSTagFieldType_Label    = AOLDataTypeEnum.AOL_AUTONUMBER,
    }

    /// <summary>The ranges FileFolderUtils.GetAllXFilePrefixes walks through XFileName: the x-file
    /// ids 1..AOLConstants.NumberOfXFiles, and the solution modes 0 (sim) .. 3 (opt) of the cases.</summary>
    public enum XFileNameFormatEnum
    {
        TableNo             = 1,
        CategoryTypeStatus  = AOLConstants.NumberOfXFiles,
    }

    /// <summary>
    /// FUNCTIONS and MV are 0 and 3; 1 and 2 have no name here, so those numbers cast to unnamed
    /// values.
    /// </summary>
    public enum XFileCategoryEnum
    {
        FUNCTIONS   = 0,
        MV          = 3,
    }

    /// <summary>
    /// BLOCK and VECTOR are 0 and 3; 1 and 2 have no name here.
    /// </summary>
    public enum XFileTypeEnum
    {
        BLOCK       = 0,
        VECTOR      = 3,
    }

    public enum XFileStatusEnum
    {
        INSERVICE   = 3,
    }

    /// <summary>CFG table IDs (AOLConstants.CFGTableID_*) of the tables whose fields each keep a
    /// timestamp slot; AOLSystemHelper.GetCfgTimeStampIndex(int, short, out short) switches on them.</summary>
    public enum CFGTablesEnum
    {
        xvModels            = AOLConstants.CFGTableID_Models,
        xvRunSequences      = AOLConstants.CFGTableID_RunSequences,
        xvModelRunInputs    = AOLConstants.CFGTableID_ModelRunInputs,
        xvResultSets        = AOLConstants.CFGTableID_ResultSets,
        xvDCRuns            = AOLConstants.CFGTableID_DCRuns,
        xvTrainingObjects   = AOLConstants.CFGTableID_TrainingObjects,
        xvSnapshots         = AOLConstants.CFGTableID_Snapshots,
        xvTags              = AOLConstants.CFGTableID_Tags,
        xvBadDataSlices     = AOLConstants.CFGTableID_BadDataSlices,
        xvBadDataSliceTags  = AOLConstants.CFGTableID_BadDataSliceTags,
        xvPatterns          = AOLConstants.CFGTableID_Patterns,
        xvPatternTags       = AOLConstants.CFGTableID_PatternTags,
        xvPatternMatchs     = AOLConstants.CFGTableID_PatternMatchs,
        xvVariables         = AOLConstants.CFGTableID_Variables,
        xvTrainingObjTags   = AOLConstants.CFGTableID_TrainingObjTags,
        xvTrainedVars       = AOLConstants.CFGTableID_TrainedVars,
        xvTrainingResults   = AOLConstants.CFGTableID_TrainingResults,
        xvNNLayers          = AOLConstants.CFGTableID_NNLayers,
        xvForms             = AOLConstants.CFGTableID_Forms,
        xvCleanupSpecs      = AOLConstants.CFGTableID_CleanupSpecs,
        xvResultsPlots      = AOLConstants.CFGTableID_ResultsPlots,
    }

    /// <summary>Positions in the key array of AOLSystemHelper.GetTimeStampKeysForModelList;
    /// Models_PathToAIBlockCfgXML stays the highest.</summary>
    public enum ModelKeysForModelList
    {
        Model_Added                 = 0,
        Model_Deleted               = 1,
        Models_ModelName            = 2,
        Models_Description          = 3,
        Models_APRunType            = 4,
        Models_ACMRunType           = 5,
        Models_ObjectToRun          = 6,
        Models_ObjectList           = 7,
        Models_RunModelInRTOMode    = 8,
        Models_InOnlineMode         = 9,
        Models_PathToAIBlockCfgXML  = 10,
    }

    /// <summary>Positions of the 17 fields of AOLSystemHelper.GetVMLinkArrays.</summary>
    public enum ModelVMLinkArray
    {
        ModelName       = 0,
        Name            = 1,
        TagName         = 2,
        AveragePeriod   = 3,
        CIMIODevice     = 4,
        CIMIOSource     = 5,
        CIMIOUnit       = 6,
        CIMIOFormat     = 7,
        UpperLimit      = 8,
        LowLimit        = 9,
        SSMethod        = 10,
        SSTimeSpan      = 11,
        SSType          = 12,
        TrendTolerance  = 13,
        Tolerance       = 14,
        LightFilter     = 15,
        HeavyFilter     = 16,
    }

    /// <summary>The AOL data type IDs (AOLFieldInfo.DataTypeID) as SchemaUtils.ValidateEntry names
    /// them; a tag reference is stored as its TID, an integer.</summary>
    public enum AOLFieldEnum
    {
        /// <summary>
        /// Traced through AOLDataTypeEnum these run from 1 to 11: SHORT is 1, TEXT80 4, DATE_TIME
        /// 10 and TAGNAME 11; AOL_OLE_OBJECT (12) has no name here, so a field of that type casts
        /// to an unnamed value.
        /// </summary>
        SHORT       = AOLDataTypeEnum.AOL_INTEGER,
        FLOAT       = AOLDataTypeEnum.AOL_REAL,
        TEXT8       = AOLDataTypeEnum.AOL_STRING_ID,
        TEXT80      = AOLDataTypeEnum.AOL_STRING_LIST,
        TEXT255     = AOLDataTypeEnum.AOL_STRING,
        NOTEXT      = AOLDataTypeEnum.AOL_LONG_STRING,
        INT32       = AOLDataTypeEnum.AOL_LONG_INTEGER,
        DOUBLE      = AOLDataTypeEnum.AOL_DOUBLE,
        BOOL        = AOLDataTypeEnum.AOL_BOOLEAN,
        DATE_TIME   = AOLDataTypeEnum.AOL_DATETIME,
        TAGNAME     = AOLDataTypeEnum.AOL_AUTONUMBER,
    }

    /// <summary>SchemaUtils.GetTagFldType: 0 for a plain tag field, else the kind of calculation
    /// the field takes part in.</summary>
    public enum TagFldTypeEnum
    {
        INITTAG_TYPE    = 1,
        FORMULA_TYPE    = 2,
    }

    /// <summary>The data type an unresolved field reports (no AOL data type has ID 0).</summary>
    public enum DataTypes
    {
        badDataTypes    = 0,
    }
}
