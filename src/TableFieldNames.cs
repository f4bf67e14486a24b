/*
 * Gives the column names of the Variables and Tags tables as string constants, and the position of
 * each column in the change-flag arrays as enum values. VariablesTable and Variables_Column list
 * the same 84 Variables columns in the same order, so a column's string and its index pair up by
 * member name; Variables_Column adds two slots after them that are not columns. The UserEntered
 * strings have no index at all. TrainingObjTagsGroupFieldNames and enuPatternFields number their
 * members implicitly from 0, so their order is their index. AOLDefinedTables and
 * AOLDefinedFieldsTags name one table and some Tags columns.
 */
using System;

namespace WelraRel
{
    /// <summary>
    /// Column names of the Variables table, as VarGroup.SetVariables reads them from the rows (the
    /// same literal names the other Variables loaders and AOLSystemHelper use).
    /// </summary>
    public static class VariablesTable
    {
        /// <summary>
        /// Each value is a column key, so the string text, not the member name, has to match the
        /// table's column; the member names here line up one for one, in the same order, with
        /// Variables_Column 0 to 83.
        /// </summary>
        public const string Name = "Name";
        /// <summary>
        /// MID has no UserEntered form below. Neither do PhysicalTypeDisplayName, UnitsInModel,
        /// UnitsTypeInModel, ObjectType, SpecType, VariableType, XID, Idummy, Sdummy and VarID.
        /// </summary>
        public const string MID = "MID";
        public const string Description = "Description";
        public const string SourceTag = "SourceTag";
        public const string SourceTagType = "SourceTagType";
        public const string TargetTag = "TargetTag";
        public const string LookAheadResult = "LookAheadResult";
        public const string BadDataFlag = "BadDataFlag";
        public const string Critical = "Critical";
        public const string TestFrozenValues = "TestFrozenValues";
        public const string DefaultValue = "DefaultValue";
        public const string DefaultCharVal = "DefaultCharVal";
        public const string VarUnitsType = "VarUnitsType";
        /// <summary>
        /// PhysicalTypeDisplayName sits between VarUnitsType and VariableUnits here and at index 13
        /// of Variables_Column, so both lists keep it in the same place.
        /// </summary>
        public const string PhysicalTypeDisplayName = "PhysicalTypeDisplayName";
        public const string VariableUnits = "VariableUnits";
        public const string UnitsInModel = "UnitsInModel";
        public const string UnitsTypeInModel = "UnitsTypeInModel";
        public const string ObjectType = "ObjectType";
        public const string SpecType = "SpecType";
        public const string ParameterPair = "ParameterPair";
        public const string PairedTo = "PairedTo";
        public const string SecMeas = "SecMeas";
        public const string AlternateTo = "AlternateTo";
        public const string OverrideValue = "OverrideValue";
        public const string OverrideFlag = "OverrideFlag";
        public const string ParamValue = "ParamValue";
        public const string ParamFlag = "ParamFlag";
        /// <summary>
        /// The bound columns come as four tags and then four flags, each group in the order Upper1,
        /// Upper2, Lower1, Lower2; Variables_Column keeps this grouping at 27 to 30 and 31 to 34.
        /// </summary>
        public const string BoundsUpper1Tag = "BoundsUpper1Tag";
        public const string BoundsUpper2Tag = "BoundsUpper2Tag";
        public const string BoundsLower1Tag = "BoundsLower1Tag";
        public const string BoundsLower2Tag = "BoundsLower2Tag";
        public const string BoundsUpper1Flag = "BoundsUpper1Flag";
        public const string BoundsUpper2Flag = "BoundsUpper2Flag";
        public const string BoundsLower1Flag = "BoundsLower1Flag";
        public const string BoundsLower2Flag = "BoundsLower2Flag";
        public const string OptCaseValidityUpperLimit = "OptCaseValidityUpperLimit";
        public const string OptCaseValidityLowerLimit = "OptCaseValidityLowerLimit";
        public const string Step = "Step";
        public const string StepCase = "StepCase";
        public const string StartPosition = "StartPosition";
        public const string OptDV = "OptDV";
        /// <summary>
        /// OptDV and CtrlDV1 to CtrlDV3 are listed first and their four Flag columns after them,
        /// which is why Variables_Column gives the values 40 to 43 and the flags 44 to 47.
        /// </summary>
        public const string CtrlDV1 = "CtrlDV1";
        public const string CtrlDV2 = "CtrlDV2";
        public const string CtrlDV3 = "CtrlDV3";
        public const string OptDVFlag = "OptDVFlag";
        public const string CtrlDV1Flag = "CtrlDV1Flag";
        public const string CtrlDV2Flag = "CtrlDV2Flag";
        public const string CtrlDV3Flag = "CtrlDV3Flag";
        public const string ActionForOffOptOnCtrl = "ActionForOffOptOnCtrl";
        public const string ActionForOffOptOffCtrl = "ActionForOffOptOffCtrl";
        public const string ControlledPair = "ControlledPair";
        public const string ManipulatedPair = "ManipulatedPair";
        public const string RTOResultsValue = "RTOResultsValue";
        public const string RTOResultsMove = "RTOResultsMove";
        public const string ImplementationPeriod = "ImplementationPeriod";
        public const string ImplementationDelay = "ImplementationDelay";
        public const string DMCHigh = "DMCHigh";
        public const string DMCLow = "DMCLow";
        public const string SetPoint = "SetPoint";
        public const string DMCHighActive = "DMCHighActive";
        public const string DMCLowActive = "DMCLowActive";
        public const string SetPointChangeOption = "SetPointChangeOption";
        public const string ImplementTarget = "ImplementTarget";
        public const string ImplementMove = "ImplementMove";
        public const string ImplementFlag = "ImplementFlag";
        public const string ObeyStepBoundOnImpl = "ObeyStepBoundOnImpl";
        public const string DMCCritical = "DMCCritical";
        /// <summary>
        /// The run and update times come in pairs numbered 1 and 2, at indices 67 to 70 in
        /// Variables_Column.
        /// </summary>
        public const string CtrlLastRunTime1 = "CtrlLastRunTime1";
        public const string CtrlLastRunTime2 = "CtrlLastRunTime2";
        public const string CtrlLastUpdateTime1 = "CtrlLastUpdateTime1";
        public const string CtrlLastUpdateTime2 = "CtrlLastUpdateTime2";
        public const string DMCPUpdateFlag = "DMCPUpdateFlag";
        public const string ActiveConstraint = "ActiveConstraint";
        public const string ShadowPrice = "ShadowPrice";
        public const string MeasProcFlag = "MeasProcFlag";
        public const string FullCaseOutTag = "FullCaseOutTag";
        public const string AltSourceTag = "AltSourceTag";
        public const string VariableType = "VariableType";
        public const string XID = "XID";
        public const string WeightTag = "WeightTag";
        public const string Miscellaneous = "Miscellaneous";
        /// <summary>
        /// Idummy and Sdummy are used as they stand. They still hold slots 81 and 82 of
        /// Variables_Column, so removing either would move VarID to a different index.
        /// </summary>
        public const string Idummy = "Idummy";
        public const string Sdummy = "Sdummy";
        /// <summary>
        /// VarID is the last real column; its index 83 is the slot just before the two extra slots.
        /// </summary>
        public const string VarID = "VarID";
        /// <summary>
        /// From here on, each constant is a plain column name with the suffix UserEntered, in the
        /// same relative order as above. None of them has an index in Variables_Column.
        /// </summary>
        public const string NameUserEntered = "NameUserEntered";
        public const string DescriptionUserEntered = "DescriptionUserEntered";
        public const string SourceTagUserEntered = "SourceTagUserEntered";
        public const string SourceTagTypeUserEntered = "SourceTagTypeUserEntered";
        public const string TargetTagUserEntered = "TargetTagUserEntered";
        public const string LookAheadResultUserEntered = "LookAheadResultUserEntered";
        public const string BadDataFlagUserEntered = "BadDataFlagUserEntered";
        public const string CriticalUserEntered = "CriticalUserEntered";
        public const string TestFrozenValuesUserEntered = "TestFrozenValuesUserEntered";
        public const string DefaultValueUserEntered = "DefaultValueUserEntered";
        public const string DefaultCharValUserEntered = "DefaultCharValUserEntered";
        public const string VarUnitsTypeUserEntered = "VarUnitsTypeUserEntered";
        public const string VariableUnitsUserEntered = "VariableUnitsUserEntered";
        public const string ParameterPairUserEntered = "ParameterPairUserEntered";
        public const string PairedToUserEntered = "PairedToUserEntered";
        public const string SecMeasUserEntered = "SecMeasUserEntered";
        public const string AlternateToUserEntered = "AlternateToUserEntered";
        public const string OverrideValueUserEntered = "OverrideValueUserEntered";
        public const string OverrideFlagUserEntered = "OverrideFlagUserEntered";
        public const string ParamValueUserEntered = "ParamValueUserEntered";
        public const string ParamFlagUserEntered = "ParamFlagUserEntered";
        public const string BoundsUpper1TagUserEntered = "BoundsUpper1TagUserEntered";
        public const string BoundsUpper2TagUserEntered = "BoundsUpper2TagUserEntered";
        public const string BoundsLower1TagUserEntered = "BoundsLower1TagUserEntered";
        public const string BoundsLower2TagUserEntered = "BoundsLower2TagUserEntered";
        public const string BoundsUpper1FlagUserEntered = "BoundsUpper1FlagUserEntered";
        public const string BoundsUpper2FlagUserEntered = "BoundsUpper2FlagUserEntered";
        public const string BoundsLower1FlagUserEntered = "BoundsLower1FlagUserEntered";
        public const string BoundsLower2FlagUserEntered = "BoundsLower2FlagUserEntered";
        public const string OptCaseValidityUpperLimitUserEntered = "OptCaseValidityUpperLimitUserEntered";
        public const string OptCaseValidityLowerLimitUserEntered = "OptCaseValidityLowerLimitUserEntered";
        public const string StepUserEntered = "StepUserEntered";
        public const string StepCaseUserEntered = "StepCaseUserEntered";
        public const string StartPositionUserEntered = "StartPositionUserEntered";
        public const string OptDVUserEntered = "OptDVUserEntered";
        public const string CtrlDV1UserEntered = "CtrlDV1UserEntered";
        public const string CtrlDV2UserEntered = "CtrlDV2UserEntered";
        public const string CtrlDV3UserEntered = "CtrlDV3UserEntered";
        public const string OptDVFlagUserEntered = "OptDVFlagUserEntered";
        public const string CtrlDV1FlagUserEntered = "CtrlDV1FlagUserEntered";
        public const string CtrlDV2FlagUserEntered = "CtrlDV2FlagUserEntered";
        public const string CtrlDV3FlagUserEntered = "CtrlDV3FlagUserEntered";
        public const string ActionForOffOptOnCtrlUserEntered = "ActionForOffOptOnCtrlUserEntered";
        public const string ActionForOffOptOffCtrlUserEntered = "ActionForOffOptOffCtrlUserEntered";
        public const string ControlledPairUserEntered = "ControlledPairUserEntered";
        public const string ManipulatedPairUserEntered = "ManipulatedPairUserEntered";
        public const string RTOResultsValueUserEntered = "RTOResultsValueUserEntered";
        public const string RTOResultsMoveUserEntered = "RTOResultsMoveUserEntered";
        public const string ImplementationPeriodUserEntered = "ImplementationPeriodUserEntered";
        public const string ImplementationDelayUserEntered = "ImplementationDelayUserEntered";
        public const string DMCHighUserEntered = "DMCHighUserEntered";
        public const string DMCLowUserEntered = "DMCLowUserEntered";
        public const string SetPointUserEntered = "SetPointUserEntered";
        public const string DMCHighActiveUserEntered = "DMCHighActiveUserEntered";
        public const string DMCLowActiveUserEntered = "DMCLowActiveUserEntered";
        public const string SetPointChangeOptionUserEntered = "SetPointChangeOptionUserEntered";
        public const string ImplementTargetUserEntered = "ImplementTargetUserEntered";
        public const string ImplementMoveUserEntered = "ImplementMoveUserEntered";
        public const string ImplementFlagUserEntered = "ImplementFlagUserEntered";
        public const string ObeyStepBoundOnImplUserEntered = "ObeyStepBoundOnImplUserEntered";
        public const string DMCCriticalUserEntered = "DMCCriticalUserEntered";
        public const string CtrlLastRunTime1UserEntered = "CtrlLastRunTime1UserEntered";
        public const string CtrlLastRunTime2UserEntered = "CtrlLastRunTime2UserEntered";
        public const string CtrlLastUpdateTime1UserEntered = "CtrlLastUpdateTime1UserEntered";
        public const string CtrlLastUpdateTime2UserEntered = "CtrlLastUpdateTime2UserEntered";
        public const string DMCPUpdateFlagUserEntered = "DMCPUpdateFlagUserEntered";
        public const string ActiveConstraintUserEntered = "ActiveConstraintUserEntered";
        public const string ShadowPriceUserEntered = "ShadowPriceUserEntered";
        public const string MeasProcFlagUserEntered = "MeasProcFlagUserEntered";
        public const string FullCaseOutTagUserEntered = "FullCaseOutTagUserEntered";
        public const string AltSourceTagUserEntered = "AltSourceTagUserEntered";
        /// <summary>
        /// VariableType and XID have no UserEntered form, so WeightTagUserEntered follows
        /// AltSourceTagUserEntered directly.
        /// </summary>
        public const string WeightTagUserEntered = "WeightTagUserEntered";
        /// <summary>
        /// MiscellaneousUserEntered ends the list. Idummy, Sdummy and VarID have no UserEntered
        /// counterpart.
        /// </summary>
        public const string MiscellaneousUserEntered = "MiscellaneousUserEntered";
    }

    /// <summary>
    /// Index of each Variables column in the arrChanged flags handed to VarGroup.SetVariables: the
    /// order of the Variables timestamp slots (AOLSystemHelper m_arrVariablesCfgTimeStampIndex,
    /// 0 = VARIABLES_NAME ... 83 = VARIABLES_VARID), then 84 = VARIABLE_ADDED (Order) and
    /// 85 = VARIABLE_DELETED (Records), as the Tags loader uses its added/deleted slots.
    /// </summary>
    public enum Variables_Column
    {
        /// <summary>
        /// Every value is written out and the values run from 0 with no gaps, so each one is also
        /// the member's position. A flags array covering every member needs 86 entries, indices 0
        /// to 85. Inserting a column in the middle means renumbering every later member.
        /// </summary>
        Name = 0,
        MID = 1,
        Description = 2,
        SourceTag = 3,
        SourceTagType = 4,
        TargetTag = 5,
        LookAheadResult = 6,
        BadDataFlag = 7,
        Critical = 8,
        TestFrozenValues = 9,
        DefaultValue = 10,
        DefaultCharVal = 11,
        VarUnitsType = 12,
        /// <summary>
        /// Index 13 matches PhysicalTypeDisplayName's place in VariablesTable, which has no
        /// UserEntered form.
        /// </summary>
        PhysicalTypeDisplayName = 13,
        VariableUnits = 14,
        UnitsInModel = 15,
        UnitsTypeInModel = 16,
        ObjectType = 17,
        SpecType = 18,
        ParameterPair = 19,
        PairedTo = 20,
        SecMeas = 21,
        AlternateTo = 22,
        OverrideValue = 23,
        OverrideFlag = 24,
        ParamValue = 25,
        ParamFlag = 26,
        BoundsUpper1Tag = 27,
        BoundsUpper2Tag = 28,
        BoundsLower1Tag = 29,
        BoundsLower2Tag = 30,
        BoundsUpper1Flag = 31,
        BoundsUpper2Flag = 32,
        BoundsLower1Flag = 33,
        BoundsLower2Flag = 34,
        OptCaseValidityUpperLimit = 35,
        OptCaseValidityLowerLimit = 36,
        Step = 37,
        StepCase = 38,
        StartPosition = 39,
        OptDV = 40,
        CtrlDV1 = 41,
        CtrlDV2 = 42,
        CtrlDV3 = 43,
        OptDVFlag = 44,
        CtrlDV1Flag = 45,
        CtrlDV2Flag = 46,
        CtrlDV3Flag = 47,
        ActionForOffOptOnCtrl = 48,
        ActionForOffOptOffCtrl = 49,
        ControlledPair = 50,
        ManipulatedPair = 51,
        RTOResultsValue = 52,
        RTOResultsMove = 53,
        ImplementationPeriod = 54,
        ImplementationDelay = 55,
        DMCHigh = 56,
        DMCLow = 57,
        SetPoint = 58,
        DMCHighActive = 59,
        DMCLowActive = 60,
        SetPointChangeOption = 61,
        ImplementTarget = 62,
        ImplementMove = 63,
        ImplementFlag = 64,
        ObeyStepBoundOnImpl = 65,
        DMCCritical = 66,
        CtrlLastRunTime1 = 67,
        CtrlLastRunTime2 = 68,
        CtrlLastUpdateTime1 = 69,
        CtrlLastUpdateTime2 = 70,
        DMCPUpdateFlag = 71,
        ActiveConstraint = 72,
        ShadowPrice = 73,
        MeasProcFlag = 74,
        FullCaseOutTag = 75,
        AltSourceTag = 76,
        VariableType = 77,
        XID = 78,
        WeightTag = 79,
        Miscellaneous = 80,
        Idummy = 81,
        Sdummy = 82,
        /// <summary>
        /// Index 83 is the highest that maps to a VariablesTable string by member name.
        /// </summary>
        VarID = 83,
        /// <summary>
        /// Order and Records have no VariablesTable string, so only members 0 to 83 can be turned
        /// into a column name by matching member names.
        /// </summary>
        Order = 84,
        Records = 85
    }

    /// <summary>
    /// Index of each TrainingObjTags column in the arrChanged flags of
    /// TrainingObjTagsGroup.SetTrainingObjTags: the order of the TrainingObjTags timestamp slots,
    /// then TRAININGOBJTAG_ADDED (Order) and TRAININGOBJTAG_DELETED (CreateDelete).
    /// </summary>
    public enum TrainingObjTagsGroupFieldNames
    {
        /// <summary>
        /// Only Name is given a number and the rest count up from it: TID is 2, AutoID 13, Order 14
        /// and CreateDelete 15, so a flags array for all members has 16 entries. Inserting a member
        /// anywhere shifts every index after it.
        /// </summary>
        Name = 0, Description, TID, Include, VID, IsIndependent, CustomVarName, CustomVarUnitType,
        CustomVarPhysicalTypeDisplayName, CustomVarUnits, IsCustomVar, TrainingObjID, Miscellaneous,
        /// <summary>
        /// AutoID is the last column slot; Order and CreateDelete follow it, and no string
        /// constants for these columns are given in this file.
        /// </summary>
        AutoID, Order, CreateDelete
    }

    /// <summary>
    /// Index of each Patterns column in the arrChanged flags of PatternsGroup.SetPatterns: the
    /// order of the Patterns timestamp slots, then PATTERN_ADDED (Order) and PATTERN_DELETED
    /// (Records).
    /// </summary>
    public enum enuPatternFields
    {
        /// <summary>
        /// With implicit numbering, StartTime is 2, EndTime 3, Miscellaneous 4, AutoID 5, Order 6
        /// and Records 7. That gives an eight-entry flags array, and the pattern columns take only
        /// slots 0 to 5.
        /// </summary>
        Name = 0, Description, StartTime, EndTime, Miscellaneous, AutoID, Order, Records
    }

    /// <summary>Names of the project tables as GetOrderIndex takes them.</summary>
    public static class AOLDefinedTables
    {
        /// <summary>
        /// Only the Tags table is named in this class.
        /// </summary>
        public const string Tags = "Tags";
    }

    /// <summary>Column names of the Tags table as GetOrderIndex takes them.</summary>
    public static class AOLDefinedFieldsTags
    {
        /// <summary>
        /// Each value is the column name as it is passed on, so changing the text changes which
        /// column is asked for; the member name plays no part.
        /// </summary>
        public const string TagName = "TagName";
        public const string AverageTag = "AverageTag";
        public const string SSOutputTag = "SSOutputTag";
        public const string TagType = "TagType";
        /// <summary>
        /// The name TID is also a member of TrainingObjTagsGroupFieldNames, where it is the index 2
        /// rather than a column string.
        /// </summary>
        public const string TID = "TID";
    }
}
