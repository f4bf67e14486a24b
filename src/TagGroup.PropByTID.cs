/*
 * Reads single tag properties by tag ID for column filtering, and builds the set of tag IDs that
 * match a column filter on one column of the tags table. GetTagPropByTIDExec maps a field name to
 * a per-field getter that fills one string, one int and one bool output. The GetFilteredTIDsFor
 * methods walk every tag in dicTag, put tags whose TagType2 shares no bit with the requested mask
 * into a caller-supplied exclusion set, work out the column's text for each remaining tag, and add
 * matching TIDs to the filter's HsFilteredID. For most stored properties the code first asks
 * xPChangeGroup for a value under a key made of a prefix plus the TID, and falls back to the tag's
 * own field only when that lookup returns DBNull. Each public method reports failure through its
 * returned string instead of throwing: an empty string means success, and any message, including a
 * caught exception with its stack trace, gets the reflected class and method name appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, System.IDisposable
    {

        /// <summary>
        /// Dispatches on the exact column name to the matching per-field getter and passes back its
        /// error text and its three outputs unchanged; which output a getter fills is up to that
        /// getter. A name with no case falls through to the runtime attribute list, so a new stored
        /// column needs its own case here or it is reported as unexpected. Callers should test the
        /// returned string before they use sValue, iValue or bValue.
        /// </summary>
        public string GetTagPropByTIDExec(string sFieldName, string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup
                             , SectionsGroup xSectionsGroup
                             , out string sValue
                             , out int iValue
                             , out bool bValue)
        {
            // An empty string is the success signal tested at the end; any other text marks an
            // error.
            string sErrorMessage = "";

            // The outputs are set before the try so that they are assigned on every path, as C#
            // requires for out parameters. On the unknown-field path the caller gets an empty
            // string, 9999 and false. If a getter throws, they keep whatever that getter had
            // already written, because out arguments alias these variables.
            sValue = "";
            iValue = 9999;
            bValue = false;

            // Wraps the whole dispatch, so an exception from any getter or from the runtime
            // attribute list check becomes error text instead of reaching the caller.
            try
            {
                // A switch on a string uses ordinal, case-sensitive equality. For example,
                // "tagname" misses the first case and, unless the runtime attribute list accepts
                // it, comes back as an unexpected field name.
                switch (sFieldName)
                {
                    // Every case below has the same shape: the column name selects a
                    // Get<Name>ByTIDForFilter getter, which gets the TID and the three lookup
                    // groups and writes the three outputs, and its returned text becomes this
                    // method's error text. A new column needs one more case of this shape.
                    case "TagName":
                        sErrorMessage = GetTagNameByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "Description":
                        sErrorMessage = GetDescriptionByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    // The label must match the caller's text exactly, including the mixed casing
                    // of DcsImsUnits.
                    case "DcsImsUnits":
                        sErrorMessage = GetDcsImsUnitsByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    case "TagType":
                        sErrorMessage = GetTagTypeByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // Per-tag lookup for the unit type column. GetFilteredTIDsForUnitType below
                    // handles the same column for a whole filter pass, reading TAGS_UNITTYPE_ from
                    // xPChangeGroup before the tag's stored field.
                    case "UnitType":
                        sErrorMessage = GetUnitTypeByTIDForFilter(sTID
                                                                  , xPChangeGroup
                                                                  , xUnitsGroup
                                                                  , xSectionsGroup
                                                                  , out sValue
                                                                  , out iValue
                                                                  , out bValue);
                        break;

                    // Per-tag lookup for source units. The filter pass in
                    // GetFilteredTIDsForSourceUnits resolves this column from the pair of unit
                    // type and source units ID, because the name lookup there takes both.
                    case "SourceUnits":
                        sErrorMessage = GetSourceUnitsByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    case "Formula":
                        sErrorMessage = GetFormulaByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // The label keeps the exact casing OutPutToIMD, so a caller that sends
                    // OutputToIMD reaches the default branch.
                    case "OutPutToIMD":
                        sErrorMessage = GetOutPutToIMDByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    case "ValueDataType":
                        sErrorMessage = GetValueDataTypeByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "WeightGood":
                        sErrorMessage = GetWeightGoodByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "WeightBad":
                        sErrorMessage = GetWeightBadByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // The limit value and its clamp flag are separate columns, each with its own
                    // getter. The same holds for the upper limit pair that follows.
                    case "LowLimit":
                        sErrorMessage = GetLowLimitByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "LowLimitClampFlag":
                        sErrorMessage = GetLowLimitClampFlagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "UpperLimit":
                        sErrorMessage = GetUpperLimitByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "UpperLimitClampFlag":
                        sErrorMessage = GetUpperLimitClampFlagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // Optional limits are separate columns from LowLimit and UpperLimit above and
                    // go to their own getters.
                    case "OptLowLimit":
                        sErrorMessage = GetOptLowLimitByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OptUpperLimit":
                        sErrorMessage = GetOptUpperLimitByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "CIMIODevice":
                        sErrorMessage = GetCIMIODeviceByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "CIMIOSource":
                        sErrorMessage = GetCIMIOSourceByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "CIMIOUnit":
                        sErrorMessage = GetCIMIOUnitByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "CIMIOFormat":
                        sErrorMessage = GetCIMIOFormatByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // Validated and ADSAValidated are separate columns with separate getters,
                    // despite the shared word in their names.
                    case "Validated":
                        sErrorMessage = GetValidatedByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ADSAValidated":
                        sErrorMessage = GetADSAValidatedByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ValidationOption":
                        sErrorMessage = GetValidationOptionByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "UserAttribute":
                        sErrorMessage = GetUserAttributeByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "SSOutputTag":
                        sErrorMessage = GetSSOutputTagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // Per-tag lookup for the section column. In GetFilteredTIDsForSection below, a
                    // section ID of 0 gives an empty name instead of a dictionary lookup.
                    case "Section":
                        sErrorMessage = GetSectionByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "AverageTag":
                        sErrorMessage = GetAverageTagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "SSTimeSpan":
                        sErrorMessage = GetSSTimeSpanByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // The numeric form and the string form of the manual input are two columns,
                    // each with its own getter. The override and test value pairs further down
                    // follow the same split.
                    case "ManualInputValue":
                        sErrorMessage = GetManualInputValueByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ManualInputValueString":
                        sErrorMessage = GetManualInputValueStringByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "AveragePeriod":
                        sErrorMessage = GetAveragePeriodByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "SSType":
                        sErrorMessage = GetSSTypeByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "SSMethod":
                        sErrorMessage = GetSSMethodByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "LightFilter":
                        sErrorMessage = GetLightFilterByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "HeavyFilter":
                        sErrorMessage = GetHeavyFilterByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "BadFlagFrozenValues":
                        sErrorMessage = GetBadFlagFrozenValuesByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "IfNotGood":
                        sErrorMessage = GetIfNotGoodByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // OverrideTag is its own column, apart from the two override value columns
                    // that follow.
                    case "OverrideTag":
                        sErrorMessage = GetOverrideTagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OverrideValue":
                        sErrorMessage = GetOverrideValueByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OverrideValueString":
                        sErrorMessage = GetOverrideValueStringByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // InitTag is the column holding the referenced tag's ID. The text of that
                    // tag's description is the separate InitTagDescription column near the end of
                    // the switch.
                    case "InitTag":
                        sErrorMessage = GetInitTagByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ParameterName":
                        sErrorMessage = GetParameterNameByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ParamUnits":
                        sErrorMessage = GetParamUnitsByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "UseBasicTableUnits":
                        sErrorMessage = GetUseBasicTableUnitsByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ParamDefaultValue":
                        sErrorMessage = GetParamDefaultValueByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "InputBeforeCase1":
                        sErrorMessage = GetInputBeforeCase1ByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "InputBeforeCase2":
                        sErrorMessage = GetInputBeforeCase2ByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OutputAfterCase1":
                        sErrorMessage = GetOutputAfterCase1ByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OutputAfterCase2":
                        sErrorMessage = GetOutputAfterCase2ByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OutputAfterFullCase":
                        sErrorMessage = GetOutputAfterFullCaseByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "ParamDataType":
                        sErrorMessage = GetParamDataTypeByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "OnBadInput":
                        sErrorMessage = GetOnBadInputByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    case "OnNoLastGoodValue":
                        sErrorMessage = GetOnNoLastGoodValueByTIDForFilter(sTID
                                                                     , xPChangeGroup
                                                                     , xUnitsGroup
                                                                     , xSectionsGroup
                                                                     , out sValue
                                                                     , out iValue
                                                                     , out bValue);
                        break;

                    case "TestValue":
                        sErrorMessage = GetTestValueByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "TestValueString":
                        sErrorMessage = GetTestValueStringByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // TestValueStatus is a third test column next to the numeric and string test
                    // values, with its own getter.
                    case "TestValueStatus":
                        sErrorMessage = GetTestValueStatusByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "Scale":
                        sErrorMessage = GetScaleByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // The upper and lower plot scales are separate columns from Scale above.
                    case "UpperPlotScale":
                        sErrorMessage = GetUpperPlotScaleByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "LowerPlotScale":
                        sErrorMessage = GetLowerPlotScaleByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "DataSource":
                        sErrorMessage = GetDataSourceByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // The label casing UseDSForOnline must match the caller's text exactly.
                    case "UseDSForOnline":
                        sErrorMessage = GetUseDSForOnlineByTIDForFilter(sTID
                                                                        , xPChangeGroup
                                                                        , xUnitsGroup
                                                                        , xSectionsGroup
                                                                        , out sValue
                                                                        , out iValue
                                                                        , out bValue);
                        break;

                    case "MeasDelay":
                        sErrorMessage = GetMeasDelayByTIDForFilter(sTID
                                                                        , xPChangeGroup
                                                                        , xUnitsGroup
                                                                        , xSectionsGroup
                                                                        , out sValue
                                                                        , out iValue
                                                                        , out bValue);
                        break;

                    case "ParamDefaultCharValue":
                        sErrorMessage = GetParamDefaultCharValueByTIDForFilter(sTID
                                                                        , xPChangeGroup
                                                                        , xUnitsGroup
                                                                        , xSectionsGroup
                                                                        , out sValue
                                                                        , out iValue
                                                                        , out bValue);
                        break;

                    // TagFlags and DCSReadIgnore are separate columns, each dispatched to its own
                    // getter.
                    case "TagFlags":
                        sErrorMessage = GetTagFlagsByTIDForFilter(sTID
                                                                , xPChangeGroup
                                                                , xUnitsGroup
                                                                , xSectionsGroup
                                                                , out sValue
                                                                , out iValue
                                                                , out bValue);
                        break;

                    case "DCSReadIgnore":
                        sErrorMessage = GetDCSReadIgnoreByTIDForFilter(sTID
                                                                       , xPChangeGroup
                                                                       , xUnitsGroup
                                                                       , xSectionsGroup
                                                                       , out sValue
                                                                       , out iValue
                                                                       , out bValue);
                        break;

                    case "TrendOn":
                        sErrorMessage = GetTrendOnByTIDForFilter(sTID
                                                                , xPChangeGroup
                                                                , xUnitsGroup
                                                                , xSectionsGroup
                                                                , out sValue
                                                                , out iValue
                                                                , out bValue);
                        break;

                    // Tolerance and TrendTolerance are distinct columns with distinct getters.
                    case "Tolerance":
                        sErrorMessage = GetToleranceByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "TrendTolerance":
                        sErrorMessage = GetTrendToleranceByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "IncludeForDCRun":
                        sErrorMessage = GetIncludeForDCRunByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    case "Miscellaneous":
                        sErrorMessage = GetMiscellaneousByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // During filtering, GetFilteredTIDsForInitTagDescription gets this text
                    // through GetInitTagDescriotionByTag. That helper follows TAGS_INITTAG_ to the
                    // referenced tag and reads that tag's TAGS_DESCRIPTION_ value.
                    case "InitTagDescription":
                        sErrorMessage = GetInitTagDescriptionByTIDForFilter(sTID
                                                                 , xPChangeGroup
                                                                 , xUnitsGroup
                                                                 , xSectionsGroup
                                                                 , out sValue
                                                                 , out iValue
                                                                 , out bValue);
                        break;

                    // A name without a case is either a runtime attribute, served by one shared
                    // getter, or an error that names the field.
                    default:

                        // TagRunTimeAttributeList decides which extra names are accepted. The
                        // stored columns above are matched before this list is checked, so a name
                        // in both goes to its own case.
                        if (!AOLSystemHelper.TagRunTimeAttributeList.Contains(sFieldName))
                        {
                            // No getter runs on this path, so the outputs keep the values set at
                            // the top of the method.
                            sErrorMessage = "Unexpected field name (" + sFieldName + ") for Tags table.";
                        }
                        else
                        {
                            // Unlike the per-column getters, this one also takes sFieldName,
                            // because one getter serves every runtime attribute name.
                            sErrorMessage = GetRunTimeFieldsvalueByIDForFilter(sTID
                                                                                , sFieldName
                                                                                , xPChangeGroup
                                                                                , xUnitsGroup
                                                                                , xSectionsGroup
                                                                                , out sValue
                                                                                , out iValue
                                                                                , out bValue);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // The message and the stack trace are joined with CRLF into one multi-line text.
                // The outputs are not reset here.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The routine suffix is added only to non-empty text, so success stays exactly the
            // empty string.
            if (sErrorMessage != "")
            {
                // Appends the reflected class name, here TagGroup, and the signature text from
                // MethodBase.ToString, so a message passed up through several layers still shows
                // where it was raised.
                sErrorMessage += "\r\nRoutine="
                          + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name
                          + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        /// <summary>
        /// Rebuilds xColumnFilter.HsFilteredID with the TIDs whose unit type group name matches the
        /// filter. It also fills hsExcludedTIDDueTagType with the tags skipped by the mask. The
        /// match uses the group name returned by UnitsGroup, not the raw unit type number. Both
        /// sets belong to the caller and are cleared first, so entries from an earlier call do not
        /// carry over.
        /// </summary>
        public string GetFilteredTIDsForUnitType(ColumnFilter xColumnFilter
                                                 , Int16 iTagTypes
                                                 , HashSet<string> hsExcludedTIDDueTagType
                                                 , PChangeGroup xPChangeGroup
                                                 , UnitsGroup xUnitsGroup
                                                 , SectionsGroup xSectionsGroup)

        {
            // Empty means success. The loop sets this from each UnitsGroup call and stops at the
            // first non-empty result.
            string sErrorMessage = "";

            try
            {
                // Both sets are cleared before the early return below, so on that path the caller
                // sees them empty.
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // With no active filter and a mask of 127, the method returns at once with both
                // sets empty and no tag tested. With a filter, or with any other mask, every tag
                // is walked.
                if (!xColumnFilter.HasFilter
                    && iTagTypes == 127) return sErrorMessage;

                string sTID;

                // Scratch variables reused for every tag. Each one is written before it is read in
                // an iteration.
                object vTemp;
                Int32 iUnitType;
                string sUniqueGroupName;

                // Enumeration order of dicTag only decides which error is met first, because
                // results go into sets.
                foreach (Tag xTag in dicTag.Values)
                {
                    // TIDs are kept as strings because both result sets and the change-group keys
                    // are built from strings.
                    sTID = xTag.TID.ToString();

                    // The tag type test is a bit mask: a tag stays when TagType2 shares at least
                    // one bit with iTagTypes. For example, a mask of 5 keeps a tag whose TagType2
                    // is 4 (5 & 4 = 4) and excludes one whose TagType2 is 2 (5 & 2 = 0).
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        // Tags failing the mask go to their own set and skip the column test, so
                        // no TID ends up in both sets.
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // The display name comes from the tag as stored; in this pass only the unit
                    // type has a change-group override.
                    string sPhysicalTypeDisplayName = xTag.PhysicalTypeDisplayName;
                    // A value held in xPChangeGroup under TAGS_UNITTYPE_<TID> takes precedence
                    // over the tag's stored unit type. A DBNull result from the lookup means no
                    // value is held.
                    vTemp = xPChangeGroup.GetValByKey("TAGS_UNITTYPE_" + xTag.TID.ToString());

                    if (vTemp == System.DBNull.Value)
                    {
                        iUnitType = xTag.UnitType_Renamed.GetIntValue();
                    }
                    else
                    {
                        // Convert.ToInt32 turns the held value into a number. A value it cannot
                        // convert throws and ends the whole pass through the catch below.
                        iUnitType = System.Convert.ToInt32(vTemp);
                    }

                    // Only an empty or whitespace display name is replaced. A tag that already has
                    // a display name keeps it even when its unit type is 44.
                    if (string.IsNullOrWhiteSpace(sPhysicalTypeDisplayName) && iUnitType == 44)
                    {
                        // this is the legacy version of dimension name of dimensionless
                        sPhysicalTypeDisplayName = "Dimensionles";
                    }

                    // The unit type ID is passed as text along with the display name. The group
                    // name that comes back, not the unit type number, is what the filter is
                    // compared against.
                    sErrorMessage = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByAOLAppType(UOMPurposeEnum.Tag
                                                                                           , sPhysicalTypeDisplayName
                                                                                           , iUnitType.ToString()
                                                                                           , out sUniqueGroupName
                        // this is used to differentiate the units belonging to
                        // different unit categories which may share the same utid
                                                                    );
                    // The first lookup failure stops the loop. TIDs added before it stay in
                    // HsFilteredID, so after an error the set is partial and the returned message
                    // is what tells the caller.
                    if (sErrorMessage.Length > 0) break;

                    // The group name is upper-cased to match the convention used for every
                    // ContainsStringU call in this file.
                    if (xColumnFilter.ContainsStringU(sUniqueGroupName.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (System.Exception ex)
            {
                // An exception at any step ends the pass. Both sets keep whatever was added before
                // it.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                // Same routine suffix as in the dispatcher, so the message names this filter
                // method.
                sErrorMessage += "\r\nRoutine = "
                    + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Runs the same pass as GetFilteredTIDsForUnitType, but the text matched is the unit name
        /// that GetUNameByIDs resolves from the unit type and the source units ID. Each of the two
        /// IDs can be taken from xPChangeGroup.
        /// </summary>
        public string GetFilteredTIDsForSourceUnits(ColumnFilter xColumnFilter
                                                    , Int16 iTagTypes
                                                    , HashSet<string> hsExcludedTIDDueTagType
                                                    , PChangeGroup xPChangeGroup
                                                    , UnitsGroup xUnitsGroup
                                                    , SectionsGroup xSectionsGroup)

        {
            string sErrorMessage = "";

            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // Same early return as the unit type filter: no filter and a mask of 127 leave
                // both sets empty.
                if (!xColumnFilter.HasFilter
                    && iTagTypes == 127) return sErrorMessage;

                string sTID;

                object vTemp;
                Int32 iUnitType;
                Int32 iSourceUnitsID;
                string sUniqueGroupName;

                // Same walk and mask test as the unit type pass; a tag that fails the mask is
                // recorded and skipped.
                foreach (Tag xTag in dicTag.Values)
                {
                    sTID = xTag.TID.ToString();

                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // The change-group key is built from sTID, the same text that TID.ToString()
                    // gives in the unit type pass.
                    vTemp = xPChangeGroup.GetValByKey("TAGS_UNITTYPE_" + sTID);

                    if (vTemp == System.DBNull.Value)
                    {
                        iUnitType = xTag.UnitType_Renamed.GetIntValue();
                    }
                    else
                    {
                        iUnitType = System.Convert.ToInt32(vTemp);
                    }

                    // Source units have their own override key and are resolved on their own. A
                    // tag can take its unit type from xPChangeGroup and its source units from its
                    // stored field, or the other way round.
                    vTemp = xPChangeGroup.GetValByKey("TAGS_SOURCEUNITS_" + sTID);

                    if (vTemp == System.DBNull.Value)
                    {
                        iSourceUnitsID = xTag.SourceUnits.GetIntValue();
                    }
                    else
                    {
                        iSourceUnitsID = System.Convert.ToInt32(vTemp);
                    }

                    // The out parameter receives the unit name for this pair of IDs, and that name
                    // is what the filter compares against.
                    sErrorMessage = xUnitsGroup.GetUNameByIDs(UOMPurposeEnum.Tag
                                                              , iUnitType.ToString()
                                                              , iSourceUnitsID.ToString()
                                                              , out sUniqueGroupName
                                                                    );
                    // A failed name lookup stops the pass with partial results, as in the unit
                    // type filter.
                    if (sErrorMessage.Length > 0) break;

                    // Upper-cased before matching, like every other ContainsStringU call in this
                    // file.
                    if (xColumnFilter.ContainsStringU(sUniqueGroupName.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (System.Exception ex)
            {
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                sErrorMessage += "\r\nRoutine = "
                    + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Matches on the section name rather than the section ID. The ID comes from
        /// TAGS_SECTION_&lt;TID&gt; in xPChangeGroup or from the tag's stored section, and the name
        /// comes from xSectionsGroup.dicSections, keyed by the ID as a string.
        /// </summary>
        public string GetFilteredTIDsForSection(ColumnFilter xColumnFilter
                                                , Int16 iTagTypes
                                                , HashSet<string> hsExcludedTIDDueTagType
                                                , PChangeGroup xPChangeGroup
                                                , UnitsGroup xUnitsGroup
                                                , SectionsGroup xSectionsGroup)

        {
            string sErrorMessage = "";

            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // No filter and a mask of 127 return at once with both sets cleared and no tag
                // tested.
                if (!xColumnFilter.HasFilter
                    && iTagTypes == 127) return sErrorMessage;

                string sTID;

                object vTemp;
                Int32 iSectionID;
                string sSectionName;

                foreach (Tag xTag in dicTag.Values)
                {
                    sTID = xTag.TID.ToString();

                    // Same mask rule as in the other filters. For example, mask 3 with TagType2 8
                    // gives 3 & 8 = 0, so that tag is excluded.
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // A section value held for this TID in xPChangeGroup takes precedence over the
                    // stored section.
                    vTemp = xPChangeGroup.GetValByKey("TAGS_SECTION_" + sTID);

                    if (vTemp == System.DBNull.Value)
                    {
                        iSectionID = xTag.Section.GetIntValue();
                    }
                    else
                    {
                        iSectionID = System.Convert.ToInt32(vTemp);
                    }

                    // ID 0 gets an empty name without touching dicSections, so tags with section 0
                    // are tested against the filter with empty text.
                    if (iSectionID == 0)
                    {
                        sSectionName = "";
                    }
                    else
                    {
                        // Any other ID must be a key in dicSections. A missing key throws
                        // KeyNotFoundException, which the catch turns into the error message and
                        // which ends the pass. For example, a tag with section 7 when dicSections
                        // has no "7" entry stops the loop there.
                        sSectionName = xSectionsGroup.dicSections[iSectionID.ToString()].Name.GetStringValue().ToUpper();
                    }

                    // The name was already upper-cased when it was read, so no ToUpper is needed
                    // at this call.
                    if (xColumnFilter.ContainsStringU(sSectionName))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Includes the case of a missing section key; TIDs matched before it stay in
                // HsFilteredID.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                sErrorMessage += "\r\nRoutine = "
                    + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Filters on the description of each tag's initialization tag, a text that lives on
        /// another tag. GetInitTagDescriotionByTag resolves it so that both the ID link and the
        /// description come from xPChangeGroup when a value is held there.
        /// </summary>
        public string GetFilteredTIDsForInitTagDescription(ColumnFilter xColumnFilter
                                , Int16 iTagTypes
                                , HashSet<string> hsExcludedTIDDueTagType
                                , PChangeGroup xPChangeGroup
                                , UnitsGroup xUnitsGroup
                                , SectionsGroup xSectionsGroup)

        {
            string sErrorMessage = "";
        
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // Same early return as the other filters when there is no filter and the mask is
                // 127.
                if (!xColumnFilter.HasFilter
                    && iTagTypes == 127) return sErrorMessage;

                string sTID;
                string sInitTagDescription;

        
                foreach (Tag xTag in dicTag.Values)
                {
                    sTID = xTag.TID.ToString();
        
                    // A tag is kept only if TagType2 and the mask share a bit; tags that fail go
                    // to the exclusion set.
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // Passes this instance as the group, so the static helper looks up the
                    // referenced tag in this instance's dicTag.
                    sErrorMessage = GetInitTagDescriotionByTag(xTag
                                                                , this
                                                                , xPChangeGroup
                                                                , out sInitTagDescription);
                    // A referenced TID missing from dicTag comes back as a message and stops the
                    // pass, like the lookup errors in the other filters.
                    if (sErrorMessage != "") break;

                    // A tag with no initialization tag gets empty text, so it is compared as an
                    // empty description.
                    if (xColumnFilter.ContainsStringU(sInitTagDescription.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from the helper's conversions, ends the pass with
                // partial results.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                sErrorMessage += "\r\nRoutine = "
                    + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Resolves the description for a tag's initialization tag in two steps: first the
        /// referenced TID, then that tag's description. Each step reads from xPChangeGroup when it
        /// holds a value and from the stored field when the lookup returns DBNull. Being static, it
        /// works on whichever TagGroup is passed in, and the referenced tag must be in that group's
        /// dicTag. Example: for tag 12, if TAGS_INITTAG_12 holds 30, the result is
        /// TAGS_DESCRIPTION_30 if held, otherwise tag 30's stored description.
        /// </summary>
        public static string GetInitTagDescriotionByTag(Tag xTag
                                            , TagGroup xTagGroup
                                            , PChangeGroup xPChangeGroup
                                            , out string sInitTagDescription)
        {
            string sErrorMessage = "";
            // Set before the try so the out value is always assigned; on the unknown-ID path it
            // stays empty.
            sInitTagDescription = "";

            try
            {
                string sTID = xTag.TID.ToString();

                // The override for the link is checked first, so a value held for it redirects the
                // lookup to the tag it names.
                object vTemp = xPChangeGroup.GetValByKey("TAGS_INITTAG_" + sTID);
                Tag xOtherTag;
                string sOtherTID;
                Int32 iOtherTID;

                if (vTemp == System.DBNull.Value)
                {
                    iOtherTID = xTag.InitTag.GetIntValue();
                }
                else
                {
                    // A held link value is converted with Convert.ToInt32; a value that cannot be
                    // converted throws and is caught below.
                    iOtherTID = System.Convert.ToInt32(vTemp);
                }

                // An ID of 0 skips the lookup and gives an empty description with no error.
                if (iOtherTID == 0)
                {
                    sInitTagDescription = "";
                }
                else
                {
                    sOtherTID = iOtherTID.ToString();
                    // A non-zero ID that is not a key of dicTag is reported as an error naming the
                    // ID and this tag's stored name, instead of throwing on the indexer.
                    if (!xTagGroup.dicTag.ContainsKey(sOtherTID))
                    {
                        sErrorMessage = "Unknown Initialization Tag ID ("
                                        + sOtherTID
                                        + ") encountered for tag ("
                                        + xTag.TagName.GetStringValue()
                                        + ") .";
                    }
                    else
                    {
                        xOtherTag = xTagGroup.dicTag[sOtherTID];

                        // The description override is looked up under the referenced tag's TID,
                        // not this tag's, because the text belongs to the other tag.
                        vTemp = xPChangeGroup.GetValByKey("TAGS_DESCRIPTION_" + sOtherTID);

                        if (vTemp == System.DBNull.Value)
                        {
                            sInitTagDescription = xOtherTag.Description.GetStringValue();
                        }
                        else
                        {
                            // Any held value is turned into text with ToString.
                            sInitTagDescription = vTemp.ToString();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                // Adds the routine suffix only to failures, so a successful lookup returns the
                // empty string.
                sErrorMessage += "\r\nRoutine="
                          + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name
                          + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Filters on one runtime attribute named by xColumnFilter.FieldName. The current value is
        /// read straight from each Tag, with no change-group lookup. Quality fields are turned into
        /// text by QualUtils before matching, and the rest are compared as stored.
        /// </summary>
        public string GetFilteredTIDsForRuntTimeFields(ColumnFilter xColumnFilter
                                                        , Int16 iTagTypes
                                                        , HashSet<string> hsExcludedTIDDueTagType
                                                        , PChangeGroup xPChangeGroup
                                                        , UnitsGroup xUnitsGroup
                                                        , SectionsGroup xSectionsGroup)

        {
            string sErrorMessage = "";
            string sTID;
            // The field name comes from the filter itself, not from a parameter, so one call
            // handles exactly one runtime column.
            string sFieldName = "";
            string sFieldStringValue = "";

            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // No filter and a mask of 127 leave both sets empty and skip every tag.
                if (!xColumnFilter.HasFilter
                    && iTagTypes == 127) return sErrorMessage;

                foreach (Tag xTag in dicTag.Values)
                {
                    sTID = xTag.TID.ToString();

                    // Mask rule as in the other filters; a tag that fails it never reaches the
                    // field switch.
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // FieldName is the same for every tag, even though it is read again inside the
                    // loop; the switch picks how to turn that field into text.
                    sFieldName = xColumnFilter.FieldName;

                    switch (sFieldName)
                    {
                        case "Value":
                            sFieldStringValue = xTag.Value.ToString();
                            break;
                        case "Quality":
                            // Quality and AvgQual go through the same QualInt2C conversion, so
                            // both columns are matched against the same kind of quality text.
                            sFieldStringValue = QualUtils.QualInt2C(xTag.Quality);
                            break;
                        // AvgVal, SSDev, SSQual and CharVal are compared as stored, with no
                        // conversion.
                        case "AvgVal":
                            sFieldStringValue = xTag.AvgVal;
                            break;
                        case "AvgQual":
                            // AvgQual is held as text and parsed into Int16 with any number style
                            // under en-US culture before conversion. Text that does not parse,
                            // null, or a value outside the Int16 range throws and ends the pass
                            // through the catch. For example, "3" parses to 3 and then goes to
                            // QualInt2C.
                            sFieldStringValue = QualUtils.QualInt2C(System.Int16.Parse(xTag.AvgQual
                                                                                        , System.Globalization.NumberStyles.Any
                                                                                        , AOLConstants.Culture_enUS));
                            break;
                        case "SSDev":
                            sFieldStringValue = xTag.SSDev;
                            break;
                        case "SSIndicator":
                            // SSIndicator is parsed as a Single under en-US, so a dot is read as
                            // the decimal separator whatever the machine's culture, and the result
                            // is mapped to text by SSDIndicatorF2C. Text that cannot be parsed
                            // throws, as with AvgQual.
                            sFieldStringValue = QualUtils.SSDIndicatorF2C(System.Single.Parse(xTag.SSIndicator
                                                                                          , System.Globalization.NumberStyles.Any
                                                                                          , AOLConstants.Culture_enUS));
                            break;
                        case "SSQual":
                            sFieldStringValue = xTag.SSQual;
                            break;
                        case "CharVal":
                            sFieldStringValue = xTag.CharVal;
                            break;
                    }

                    // As in the other filters, the value is upper-cased before matching, since
                    // ContainsStringU expects upper-case text. A runtime value not set yet stays
                    // null.
                    if (xColumnFilter.ContainsStringU(sFieldStringValue?.ToUpper()))
                    {
                        // Only tags that pass both the tag type mask and the column filter end up
                        // in HsFilteredID.
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A parse failure on one tag ends the pass; TIDs already added stay in the set.
                sErrorMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMessage != "")
            {
                sErrorMessage += "\r\nRoutine = "
                    + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
    }
}
