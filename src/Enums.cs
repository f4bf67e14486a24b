namespace WelraRel
{
    /// <summary>
    /// Values run in a fixed order, 0 to 12, matching the order of steps in a run. Keep the
    /// numbering contiguous when inserting.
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
    /// There is no value 3. Existing values must not be renumbered because they may be stored or
    /// compared as integers.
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
    /// Each value selects a constant list. The numbers are used as identifiers, so new entries go
    /// at the end.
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
    }

    public enum AOLContextTypeEnum
    {
        All             = 0,
        Flowsheet       = 1,
        Properties      = 2,
        Analysis        = 3,
    }

    public enum AOLCxsNodeStatusEnum
    {
        Created             = 1,
        ReadyToBeSavedToDB  = 2,
        SavedToDB           = 3,
    }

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

    public enum AOLDriveType
    {
        Local           = 0,
    }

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
    /// The values are sparse (0, 2, 12). They are fixed codes, not positions.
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

    public enum AOLMessageTypeEnum
    {
        Information     = 0,
        Error           = 1,
        Successful      = 2,
    }

    /// <summary>
    /// UnitOps and Blocks share 2. Converting 2 back to a name gives only one of them, so do not
    /// switch on both.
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
    /// -1 means the status is not known. The other values pair account type with service state and
    /// SQL Express state.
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
    /// All is 9999, outside the normal range. Input/Fixed share 8 and Output/Free share 9, so they
    /// are aliases for each other.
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
    /// Unknown is 9999 so that it stays clear of any status added later in sequence.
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

    public enum APlusRunType
    {
        UNDEF           = 0,
        SM              = 1,
        EO              = 2,
    }

    public enum AcmFileStatusEnum
    {
        Unknown         = 9999,
        OpenSuccess     = 0,
        OpenFail        = 1,
    }

    public enum AcmRunStatusEnum
    {
        OnSuccess       = 0,
        OnFail          = 1,
        OnRunning       = 2,
    }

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

    public enum AutoFilterValueTypeEnum
    {
        Int             = 1,
        Double          = 2,
        String          = 3,
        DateTime        = 4,
    }

    /// <summary>
    /// The thousands digit groups sections, for example 2xxx for tags and 4xxx for variables. Keep
    /// new IDs within their section's block.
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

    public enum ConnectToProjectErrorEnum
    {
        None                    = 0,
        AOLProjectIsNull        = 1,
        CannotIdentifyServer    = 2,
    }

    public enum ConvergenceStatusEnum
    {
        Converged               = 0,
        CompleteWithWarning     = 1,
        CompleteWithError       = 2,
        Unknown                 = 9999,
    }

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

    public enum DCRunStatusEnum
    {
        Unknown             = 9999,
        Started             = 0,
        ErrorEncountered    = 1,
        Completed           = 2,
    }

    public enum DataOperationTypeEnum
    {
        Add             = 1,
        Delete          = 2,
        Modify          = 3,
        Refresh         = 4,
    }

    public enum DataPointTypeEnum
    {
        Core            = 1,
        Border          = 2,
        Outlier         = 3,
        Undefined       = 4,
    }

    public enum DataSliceOptionEnum
    {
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

    public enum DummyItem
    {
        No              = 0,
        Yes             = 1,
    }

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
}
