namespace WelraRel
{
    /// <summary>
    /// Qualities of a conditioned tag value as the data-conditioning code tests them; the same
    /// numbers as Constants.AOLQualConstants (0, 2 and 8 are the usable ones).
    /// </summary>
    public enum TagQualityType
    {
        Good = Constants.AOLQualConstants.AOLQual_Good,
        Unavailable = Constants.AOLQualConstants.AOLQual_Bad,
        ContainsRecentChanges = Constants.AOLQualConstants.AOLQual_Clamped,
        ManuallyEntered = Constants.AOLQualConstants.AOLQual_Overridden
    }

    /// <summary>
    /// Task IDs of AppContentBase.GetAValueForDataServer (the numbers in its comments).
    /// </summary>
    public static class AOLDealMethodConst
    {
        public const int AOLDealMethod_SetupCfg_Get = 1;
        public const int AOLDealMethod_TagSetCfg_Get = 3;
        public const int AOLDealMethod_AOLTagValue = 4;
        public const int AOLDealMethod_AOLFileName_IOLogging = 5;
        public const int AOLDealMethod_WriteLog = 6;
        public const int AOLDealMethod_WriteLstIO = 7;
    }

    /// <summary>
    /// Attribute IDs of a tag value published to the data server (AOLDealMethod_AOLTagValue): the
    /// raw quality goes to the quality attribute, the raw number to the value and the raw text to
    /// the character value (TaskIDEnum numbers).
    /// </summary>
    public enum DataServerDataTypeEnumConst
    {
        RawCharValue = TaskIDEnum.TAID_CHARVAL,
        RawValue = TaskIDEnum.TAID_VALQUAL,
        RawPublished = TaskIDEnum.TAID_VALUE
    }

    /// <summary>
    /// Type code of the value handed back to the data server (variant type numbers).
    /// </summary>
    public static class AOLDataTypeConst
    {
        public const short AOLDataTypeShort = 2;
        public const short AOLDataTypeFloat = 4;
        public const short AOLDataTypeString = 8;
    }

    public static class AOLMessageLevelConst
    {
        public const short AOLMessageLevel_3 = 3;
    }

    /// <summary>
    /// Tag type filter of the tag views: the single types are TagTypeConst codes, All is the mask
    /// of every TagTypeBit (Tag.TagType2).
    /// </summary>
    public enum TagTypeEnum
    {
        All = TagTypeBit.Bit_GBLDCS | TagTypeBit.Bit_GBLMANUAL | TagTypeBit.Bit_GBLFORMULA | TagTypeBit.Bit_LOCAL
            | TagTypeBit.Bit_GBLAVERAGE | TagTypeBit.Bit_GBLSSD | TagTypeBit.Bit_SIGNAL
    }

    /// <summary>
    /// DataOption of a bad-data slice (BADDATAOPTION list: 0 treat as bad, 1 linear interpolation).
    /// </summary>
    public enum AnalysisStartTimeOption
    {
        BasDataUse = 1
    }

    /// <summary>
    /// Configuration consistency checks (ClientAppContent.ConfigDBConsistencyCheck). The number is
    /// the check ID passed to IAOLConfig.CC / SQLDBUtils.CC (its switch: 0 dangling variables,
    /// 2 dangling variable references, 3-5 dangling tag references by variable, tag and model,
    /// 7 variables with no link, 8 unit mismatch); the checks made by the client itself have
    /// the IDs that the server leaves empty. NumberOfTypes sizes the selection array.
    /// </summary>
    public enum CC2TypeEnum
    {
        AllMissingTags = 0,
        VarRefInValidityExprAndVVParis = 1,
        DanglingTagReference = 4,
        RTMissingDS = 6,
        FormulaTag = 9,
        CyclicReferenceInFormulaTag = 10,
        CimIOSSDMissingDS = 11,
        RampVariable = 12,
        NumberOfTypes = 13
    }
}
