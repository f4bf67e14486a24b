/*
 * Builds the per-column filter results for a tag table view. GetTagPropExec walks the tags in this
 * group's dicTag and first drops any whose TagType2 bits share nothing with the view's TagTypes
 * mask. Each remaining tag is then tested against every active ColumnFilter. The value tested is
 * the pending edit from the PChangeGroup when one exists, otherwise the tag's stored value;
 * references to other tags, sections and units are turned into display names before matching.
 * Results are written into shared sets: the view's HsExcludedTIDDueTagType and each filter's
 * HsFilteredID, both emptied at the start of every call and refilled with tag IDs as strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security;
using System.Windows.Forms;

using Microsoft.Win32;


using AOLLocalization;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Fills the view's filter sets for the current tags and returns an error text, which is
        /// empty when every tag was processed. Only the UnitType and SourceUnits columns use
        /// xUnitsGroup, and only Section uses xSectionsGroup. xPChangeGroup is consulted for nearly
        /// every column value, so pending values take precedence over stored ones. The work grows
        /// as tags times active columns. An early exit through FunctionReturn leaves the sets
        /// filled only for the tags and columns already visited.
        /// </summary>
        public string GetTagPropExec(TagTableView xTableView, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            // Msg is also the result. It stays empty unless a helper call or the catch block sets
            // it. Every helper that returns a message is checked right after the call, and a
            // non-empty value jumps straight to FunctionReturn.
            string Msg = "";
            try
            {
                // iTagTypes is a bit mask tested against each tag's TagType2 further down. The
                // value 127 is also the one mask for which columns without a filter of their own
                // stay inactive.
                int iTagTypes = xTableView.TagTypes;

                // The set is the view's own object, not a local copy. Clearing and filling it here
                // therefore changes state on the view that is read after this call returns.
                HashSet<string> HsExcludedTIDDueTagType = xTableView.HsExcludedTIDDueTagType;
                // Clearing first keeps IDs from an earlier call from surviving after the mask or a
                // tag's type has changed.
                HsExcludedTIDDueTagType.Clear();

                // HsActiveColumn holds the FieldNameU keys of the columns that will be evaluated.
                // The tag loop checks membership here instead of repeating the HasFilter and mask
                // test for every tag.
                HashSet<string> HsActiveColumn = new HashSet<string>();
                foreach (ColumnFilter colFilter in xTableView.DicFieldNameUFilter.Values)
                {
                    // Every filter's result set is emptied, including those of columns that stay
                    // inactive. An inactive column therefore ends the call with an empty
                    // HsFilteredID, so an empty set alone does not show that the column rejected
                    // every tag.
                    colFilter.HsFilteredID.Clear();
                    // A column is active when it has a filter of its own. When the mask is
                    // anything other than 127, every column is active; for example, a mask of 3
                    // activates all columns even if none has HasFilter set.
                    if (colFilter.HasFilter || iTagTypes != 127)
                    {
                        HsActiveColumn.Add(colFilter.FieldNameU);
                    }
                }

                // Tags are visited in dicTag's enumeration order. The results go into sets, so
                // that order does not change the outcome; it only decides which tags were already
                // covered if the loop stops early.
                foreach (Tag xTag in this.dicTag.Values)
                {
                    // The ID is converted to a string once per tag, because both the result sets
                    // and the pending-change keys use the string form.
                    string sTID = xTag.TID.ToString();
                    // A tag is kept when its TagType2 shares at least one bit with the mask. With
                    // mask 5 (binary 101) and TagType2 2 (binary 010), 5 & 2 = 0, so the tag is
                    // excluded. TagType2 4 gives 5 & 4 = 4, so that tag goes on to the column
                    // tests.
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        // An excluded tag is recorded here and skips all column tests, so its ID
                        // never appears in any filter's HsFilteredID.
                        HsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    // This inner loop runs over the same filter collection as before. Inside the
                    // switch below, continue moves to the next column without recording the tag.
                    // break leaves the switch after the ID has been added, so both paths end at
                    // the next column.
                    foreach (ColumnFilter colFilter in xTableView.DicFieldNameUFilter.Values)
                    {
                        // Columns outside HsActiveColumn are skipped, which leaves their result
                        // sets empty for this tag.
                        if (HsActiveColumn.Contains(colFilter.FieldNameU) == false)
                        {
                            continue;
                        }

                        // The switch dispatches on FieldName, while HsActiveColumn and the
                        // pending-change keys use FieldNameU. A FieldName with no case of its own
                        // falls to the default branch, which either reads a runtime attribute or
                        // stops with an error.
                        string sFieldName = colFilter.FieldName;
                        switch (sFieldName)
                        {
                            // Most cases below follow this pattern. The key "TAGS_" + FieldNameU +
                            // "_" + tag ID is looked up among pending changes, and a DBNull.Value
                            // answer means no pending edit, so the stored property is used. For a
                            // filter whose FieldNameU is TAGNAME and tag ID 42, the key is
                            // TAGS_TAGNAME_42.
                            case "TagName":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    // Only DBNull.Value selects the stored value. Any other
                                    // returned object, an empty string included, is taken as the
                                    // pending value through ToString.
                                    string sTagName = va == DBNull.Value ? xTag.TagName.GetStringValue() : va.ToString();
                                    // Text reaches ContainsStringU upper-cased with the current
                                    // culture. A mismatch takes continue, leaving the tag out of
                                    // this column's set.
                                    if (false == colFilter.ContainsStringU(sTagName.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Description uses the same lookup and upper-cased text match as
                            // TagName.
                            case "Description":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sDescription = va == DBNull.Value ? xTag.Description.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sDescription.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // DcsImsUnits is matched as plain text from the tag itself, unlike the
                            // SourceUnits column further down, which resolves a unit ID through
                            // xUnitsGroup.
                            case "DcsImsUnits":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sDcsImsUnits = va == DBNull.Value ? xTag.DcsImsUnits.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sDcsImsUnits.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Short-valued columns like this one convert a pending value with
                            // Convert.ToInt16. A pending value outside the short range, or text
                            // that is not a number, throws and is reported through the catch block
                            // rather than skipped.
                            case "TagType":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short iTagType = va == DBNull.Value ? xTag.TagType.GetShortValue() : Convert.ToInt16(va);
                                    // ContainsInteger receives the number itself, not formatted
                                    // text as the floating-point columns further down do.
                                    if (false == colFilter.ContainsInteger(iTagType))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Formula is the one text column whose stored value is transformed
                            // before matching. ConvertFormu is called with "I2S" to produce the
                            // compared text, while a pending value is compared as it is.
                            case "Formula":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sFormula, sFormulaOut = string.Empty;
                                    if (va == DBNull.Value)
                                    {
                                        sFormula = xTag.Formula.GetStringValue();
                                        // A non-empty message from the conversion aborts the whole
                                        // method. The result sets then hold only the tags and
                                        // columns handled so far.
                                        Msg = this.ConvertFormu("I2S", sFormula, out sFormulaOut, true);
                                        if (Msg.Length > 0) { goto FunctionReturn; }
                                        sFormula = sFormulaOut;
                                    }
                                    else
                                    {
                                        // A pending formula skips the conversion entirely, so it
                                        // is matched in whatever form the pending-change store
                                        // holds.
                                        sFormula = va.ToString();
                                    }
                                    if (false == colFilter.ContainsStringU(sFormula.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Int-typed columns use GetIntValue and Convert.ToInt32, so a pending
                            // value may use the full int range. Short columns such as TagType
                            // overflow above 32767.
                            case "OutPutToIMD":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int iOutPutToIMD = va == DBNull.Value ? xTag.OutPutToIMD.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(iOutPutToIMD))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ValueDataType is a short column matched as an integer like TagType.
                            case "ValueDataType":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short iValueDataType = va == DBNull.Value ? xTag.ValueDataType.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(iValueDataType))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The two weight columns are float. A pending value is parsed from its
                            // text with NumberStyles.Any and the en-US culture, so a pending
                            // "0.25" becomes 0.25f whatever the machine's culture. The value is
                            // then formatted with StringUtils.DigitalFormat, and that text is what
                            // ContainsDouble receives.
                            case "WeightGood":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    float WeightGood = va == DBNull.Value ? xTag.WeightGood.GetFloatValue() : float.Parse(va.ToString(), NumberStyles.Any, AOLConstants.Culture_enUS);
                                    // Floating-point values are compared as formatted text, so two
                                    // values that format to the same string count as the same
                                    // value for the filter.
                                    if (false == colFilter.ContainsDouble(WeightGood.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // WeightBad mirrors WeightGood, including the en-US parse of a pending
                            // value.
                            case "WeightBad":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    float WeightBad = va == DBNull.Value ? xTag.WeightBad.GetFloatValue() : float.Parse(va.ToString(), NumberStyles.Any, AOLConstants.Culture_enUS);
                                    if (false == colFilter.ContainsDouble(WeightBad.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "LowLimit":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double LowLimit = va == DBNull.Value ? xTag.LowLimit.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(LowLimit.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The clamp flag is a short matched through ContainsInteger, separate
                            // from the double LowLimit it sits next to.
                            case "LowLimitClampFlag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short LowLimitClampFlag = va == DBNull.Value ? xTag.LowLimitClampFlag.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(LowLimitClampFlag))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // UpperLimit is treated like LowLimit: double, formatted with
                            // DigitalFormat, then matched as text.
                            case "UpperLimit":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double UpperLimit = va == DBNull.Value ? xTag.UpperLimit.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(UpperLimit.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // UpperLimitClampFlag is a short, matched as an integer like
                            // LowLimitClampFlag.
                            case "UpperLimitClampFlag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short UpperLimitClampFlag = va == DBNull.Value ? xTag.UpperLimitClampFlag.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(UpperLimitClampFlag))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The optimisation limits follow the same double-to-formatted-text
                            // comparison as the plain limits.
                            case "OptLowLimit":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double OptLowLimit = va == DBNull.Value ? xTag.OptLowLimit.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(OptLowLimit.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OptUpperLimit":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double OptUpperLimit = va == DBNull.Value ? xTag.OptUpperLimit.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(OptUpperLimit.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The four CIMIO columns are plain text matches on the pending or
                            // stored value, each upper-cased before the test.
                            case "CIMIODevice":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sCIMIODevice = va == DBNull.Value ? xTag.CIMIODevice.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sCIMIODevice.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "CIMIOSource":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sCIMIOSource = va == DBNull.Value ? xTag.CIMIOSource.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sCIMIOSource.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "CIMIOUnit":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sCIMIOUnit = va == DBNull.Value ? xTag.CIMIOUnit.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sCIMIOUnit.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "CIMIOFormat":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sCIMIOFormat = va == DBNull.Value ? xTag.CIMIOFormat.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sCIMIOFormat.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Validated is read as a short.
                            case "Validated":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short Validated = va == DBNull.Value ? xTag.Validated.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(Validated))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ADSAValidated is read as an int rather than a short, so
                            // Convert.ToInt32 sets the range accepted for a pending value.
                            case "ADSAValidated":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int ADSAValidated = va == DBNull.Value ? xTag.ADSAValidated.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(ADSAValidated))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ValidationOption is a short matched as an integer.
                            case "ValidationOption":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short ValidationOption = va == DBNull.Value ? xTag.ValidationOption.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(ValidationOption))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // UserAttribute is free text matched after upper-casing.
                            case "UserAttribute":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sUserAttribute = va == DBNull.Value ? xTag.UserAttribute.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sUserAttribute.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Tag-reference columns store another tag's ID. 0 means no reference
                            // and matches as an empty string. Any other ID is looked up in this
                            // group's dicTag, and the match uses that tag's name; a value of 17,
                            // for example, compares the upper-cased TagName of dicTag["17"].
                            case "SSOutputTag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int iRefTID = va == DBNull.Value ? xTag.SSOutputTag.GetIntValue() : Convert.ToInt32(va);
                                    // The referenced name comes from the other tag's stored
                                    // TagName, not from any pending rename of it. An exception
                                    // from this lookup ends up in the catch block and becomes the
                                    // returned message.
                                    string sRefTagName = iRefTID == 0 ? "" : this.dicTag[iRefTID.ToString()].TagName.GetStringValue().ToUpper();
                                    if (false == colFilter.ContainsStringU(sRefTagName))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // AverageTag uses the same reference resolution as SSOutputTag.
                            case "AverageTag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int iRefTID = va == DBNull.Value ? xTag.AverageTag.GetIntValue() : Convert.ToInt32(va);
                                    string sRefTagName = iRefTID == 0 ? "" : this.dicTag[iRefTID.ToString()].TagName.GetStringValue().ToUpper();
                                    if (false == colFilter.ContainsStringU(sRefTagName))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // SSTimeSpan is an int column, so a pending value goes through
                            // Convert.ToInt32.
                            case "SSTimeSpan":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int SSTimeSpan = va == DBNull.Value ? xTag.SSTimeSpan.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(SSTimeSpan))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ManualInputValue is a double compared as DigitalFormat text.
                            case "ManualInputValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double ManualInputValue = va == DBNull.Value ? xTag.ManualInputValue.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(ManualInputValue.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ManualInputValueString is its text counterpart and is matched
                            // through ContainsStringU.
                            case "ManualInputValueString":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sManualInputValueString = va == DBNull.Value ? xTag.ManualInputValueString.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sManualInputValueString.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // AveragePeriod is an int matched as an integer.
                            case "AveragePeriod":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int AveragePeriod = va == DBNull.Value ? xTag.AveragePeriod.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(AveragePeriod))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // SSType and SSMethod are short columns matched through
                            // ContainsInteger.
                            case "SSType":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short SSType = va == DBNull.Value ? xTag.SSType.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(SSType))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "SSMethod":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short SSMethod = va == DBNull.Value ? xTag.SSMethod.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(SSMethod))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // LightFilter and HeavyFilter are doubles compared as formatted text.
                            case "LightFilter":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double LightFilter = va == DBNull.Value ? xTag.LightFilter.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(LightFilter.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "HeavyFilter":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double HeavyFilter = va == DBNull.Value ? xTag.HeavyFilter.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(HeavyFilter.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // BadFlagFrozenValues and IfNotGood are short columns matched as
                            // integers.
                            case "BadFlagFrozenValues":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short BadFlagFrozenValues = va == DBNull.Value ? xTag.BadFlagFrozenValues.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(BadFlagFrozenValues))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "IfNotGood":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short IfNotGood = va == DBNull.Value ? xTag.IfNotGood.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(IfNotGood))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // OverrideTag is another tag reference: 0 gives empty text, and any
                            // other ID gives the referenced tag's upper-cased stored name.
                            case "OverrideTag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int iRefTID = va == DBNull.Value ? xTag.OverrideTag.GetIntValue() : Convert.ToInt32(va);
                                    string sRefTagName = iRefTID == 0 ? "" : this.dicTag[iRefTID.ToString()].TagName.GetStringValue().ToUpper();
                                    if (false == colFilter.ContainsStringU(sRefTagName))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // OverrideValue is matched as DigitalFormat text, and
                            // OverrideValueString after it as upper-cased text.
                            case "OverrideValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double OverrideValue = va == DBNull.Value ? xTag.OverrideValue.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(OverrideValue.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OverrideValueString":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sOverrideValueString = va == DBNull.Value ? xTag.OverrideValueString.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sOverrideValueString.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // InitTag resolves the referenced tag's name the same way. The
                            // InitTagDescription column below gets its text from a separate
                            // helper.
                            case "InitTag":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int iRefTID = va == DBNull.Value ? xTag.InitTag.GetIntValue() : Convert.ToInt32(va);
                                    string sRefTagName = iRefTID == 0 ? "" : this.dicTag[iRefTID.ToString()].TagName.GetStringValue().ToUpper();
                                    if (false == colFilter.ContainsStringU(sRefTagName))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ParameterName and ParamUnits are plain text columns.
                            case "ParameterName":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sParameterName = va == DBNull.Value ? xTag.ParameterName.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sParameterName.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "ParamUnits":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sParamUnits = va == DBNull.Value ? xTag.ParamUnits.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sParamUnits.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Boolean columns test membership in HsSelectedBoolean instead of
                            // calling a Contains method. A tag passes when its true or false value
                            // is among the selected ones: with both selected every tag passes, and
                            // with neither selected none does.
                            case "UseBasicTableUnits":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    // Convert.ToBoolean accepts a bool, a number (non-zero is
                                    // true) or the strings "True" and "False" in any case. Other
                                    // text throws into the catch block.
                                    bool bUseBasicTableUnits = va == DBNull.Value ? xTag.UseBasicTableUnits.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bUseBasicTableUnits))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ParamDefaultValue is the numeric default, compared as formatted
                            // double text. ParamDefaultCharValue further down holds the text form.
                            case "ParamDefaultValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double ParamDefaultValue = va == DBNull.Value ? xTag.ParamDefaultValue.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(ParamDefaultValue.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The four input/output case flags are booleans tested against
                            // HsSelectedBoolean like UseBasicTableUnits.
                            case "InputBeforeCase1":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool bInputBeforeCase1 = va == DBNull.Value ? xTag.InputBeforeCase1.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bInputBeforeCase1))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "InputBeforeCase2":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool bInputBeforeCase2 = va == DBNull.Value ? xTag.InputBeforeCase2.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bInputBeforeCase2))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OutputAfterCase1":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool bOutputAfterCase1 = va == DBNull.Value ? xTag.OutputAfterCase1.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bOutputAfterCase1))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OutputAfterCase2":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool bOutputAfterCase2 = va == DBNull.Value ? xTag.OutputAfterCase2.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bOutputAfterCase2))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OutputAfterFullCase":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool bOutputAfterFullCase = va == DBNull.Value ? xTag.OutputAfterFullCase.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(bOutputAfterFullCase))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ParamDataType, OnBadInput and OnNoLastGoodValue are short columns
                            // matched as integers.
                            case "ParamDataType":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short ParamDataType = va == DBNull.Value ? xTag.ParamDataType.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(ParamDataType))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OnBadInput":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short OnBadInput = va == DBNull.Value ? xTag.OnBadInput.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(OnBadInput))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "OnNoLastGoodValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short OnNoLastGoodValue = va == DBNull.Value ? xTag.OnNoLastGoodValue.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(OnNoLastGoodValue))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }

                            // TestValue is a double compared as formatted text. TestValueString
                            // and TestValueStatus follow as a text column and a short column.
                            case "TestValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double TestValue = va == DBNull.Value ? xTag.TestValue.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(TestValue.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "TestValueString":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sTestValueString = va == DBNull.Value ? xTag.TestValueString.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sTestValueString.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "TestValueStatus":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short TestValueStatus = va == DBNull.Value ? xTag.TestValueStatus.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(TestValueStatus))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Scale is a short matched as an integer, unlike the two plot-scale
                            // columns after it, which are doubles compared as formatted text.
                            case "Scale":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short Scale = va == DBNull.Value ? xTag.Scale.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(Scale))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "UpperPlotScale":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double UpperPlotScale = va == DBNull.Value ? xTag.UpperPlotScale.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(UpperPlotScale.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "LowerPlotScale":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double LowerPlotScale = va == DBNull.Value ? xTag.LowerPlotScale.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(LowerPlotScale.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // DataSource is plain text; UseDSForOnline after it is a boolean
                            // membership test.
                            case "DataSource":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sDataSource = va == DBNull.Value ? xTag.DataSource.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sDataSource.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "UseDSForOnline":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool UseDSForOnline = va == DBNull.Value ? xTag.UseDSForOnline.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(UseDSForOnline))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // MeasDelay is an int.
                            case "MeasDelay":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int MeasDelay = va == DBNull.Value ? xTag.MeasDelay.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(MeasDelay))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // ParamDefaultCharValue is matched as text, separately from the
                            // numeric ParamDefaultValue.
                            case "ParamDefaultCharValue":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sParamDefaultCharValue = va == DBNull.Value ? xTag.ParamDefaultCharValue.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sParamDefaultCharValue.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // TagFlags is matched as one whole integer through ContainsInteger,
                            // not bit by bit the way TagType2 is checked against the mask.
                            case "TagFlags":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    int TagFlags = va == DBNull.Value ? xTag.TagFlags.GetIntValue() : Convert.ToInt32(va);
                                    if (false == colFilter.ContainsInteger(TagFlags))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // DCSReadIgnore is a short matched as an integer.
                            case "DCSReadIgnore":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    short DCSReadIgnore = va == DBNull.Value ? xTag.DCSReadIgnore.GetShortValue() : Convert.ToInt16(va);
                                    if (false == colFilter.ContainsInteger(DCSReadIgnore))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // TrendOn and IncludeForDCRun are booleans tested against
                            // HsSelectedBoolean.
                            case "TrendOn":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool TrendOn = va == DBNull.Value ? xTag.TrendOn.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(TrendOn))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Tolerance and TrendTolerance are doubles compared as formatted text.
                            case "Tolerance":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double Tolerance = va == DBNull.Value ? xTag.Tolerance.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(Tolerance.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "TrendTolerance":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    double TrendTolerance = va == DBNull.Value ? xTag.TrendTolerance.GetDoubleValue() : Convert.ToDouble(va);
                                    if (false == colFilter.ContainsDouble(TrendTolerance.ToString(StringUtils.DigitalFormat)))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            case "IncludeForDCRun":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    bool IncludeForDCRun = va == DBNull.Value ? xTag.IncludeForDCRun.GetBoolValue() : Convert.ToBoolean(va);
                                    if (false == colFilter.HsSelectedBoolean.Contains(IncludeForDCRun))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Miscellaneous is free text matched after upper-casing.
                            case "Miscellaneous":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_" + colFilter.FieldNameU + "_" + sTID);
                                    string sMiscellaneous = va == DBNull.Value ? xTag.Miscellaneous.GetStringValue() : va.ToString();
                                    if (false == colFilter.ContainsStringU(sMiscellaneous.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // UnitType reads its pending value under the fixed key TAGS_UNITTYPE_
                            // plus the tag ID, not a key built from FieldNameU. The filter
                            // compares the physical type's display name, not the number.
                            case "UnitType":
                                {
                                    // The starting display name is the tag's
                                    // PhysicalTypeDisplayName property, which has no
                                    // pending-change lookup here.
                                    string sPhysicalTypeDisplayName = xTag.PhysicalTypeDisplayName;
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_UNITTYPE_" + xTag.TID.ToString());
                                    int UnitType = va == DBNull.Value ? xTag.UnitType_Renamed.GetIntValue() : Convert.ToInt32(va);

                                    // When the tag has no display name and the unit type is 44,
                                    // the literal "Dimensionles" is passed on instead. For any
                                    // other type a blank name is passed as it is.
                                    if (String.IsNullOrWhiteSpace(sPhysicalTypeDisplayName) && UnitType == 44)
                                    {
                                        sPhysicalTypeDisplayName = "Dimensionles";
                                    }
                                    // xUnitsGroup resolves the name and type ID into PTDN, which
                                    // is the text matched. A non-empty message from it aborts the
                                    // method.
                                    Msg = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByAOLAppType(UOMPurposeEnum.Tag, sPhysicalTypeDisplayName, UnitType.ToString(), out string PTDN);
                                    if (Msg.Length > 0) { goto FunctionReturn; }
                                    if (false == colFilter.ContainsStringU(PTDN.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // The source unit name depends on both the unit type and the unit ID.
                            // Each is read under its own pending-change key before GetUNameByIDs
                            // resolves them to PUD, so a pending edit to either one changes the
                            // matched text.
                            case "SourceUnits":
                                {
                                    object va;
                                    va = xPChangeGroup.GetValByKeyU("TAGS_UNITTYPE_" + sTID);
                                    int UnitType = va == DBNull.Value ? xTag.UnitType_Renamed.GetIntValue() : Convert.ToInt32(va);
                                    va = xPChangeGroup.GetValByKeyU("TAGS_SOURCEUNITS_" + sTID);
                                    int SourceUnits = va == DBNull.Value ? xTag.SourceUnits.GetIntValue() : Convert.ToInt32(va);

                                    Msg = xUnitsGroup.GetUNameByIDs(UOMPurposeEnum.Tag, UnitType.ToString(), SourceUnits.ToString(), out string PUD);
                                    if (Msg.Length > 0) { goto FunctionReturn; }
                                    if (false == colFilter.ContainsStringU(PUD.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // Section stores a section ID. 0 matches as an empty string, and any
                            // other ID is resolved through xSectionsGroup.dicSections to that
                            // section's upper-cased stored Name.
                            case "Section":
                                {
                                    object va = xPChangeGroup.GetValByKeyU("TAGS_SECTION_" + sTID);
                                    int SectionTID = va == DBNull.Value ? xTag.Section.GetIntValue() : Convert.ToInt32(va);
                                    string sSctionName = SectionTID == 0 ? "" : xSectionsGroup.dicSections[SectionTID.ToString()].Name.GetStringValue().ToUpper();
                                    if (false == colFilter.ContainsStringU(sSctionName))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // This column has no tag property of its own. The text comes from the
                            // static GetInitTagDescriotionByTag, which receives the tag, this
                            // group and the pending changes. Its message is checked with != ""
                            // rather than Length > 0, which behaves the same for a non-null
                            // result.
                            case "InitTagDescription":
                                {
                                    Msg = TagGroup.GetInitTagDescriotionByTag(xTag, this, xPChangeGroup, out string sDSC);
                                    if (Msg != "") { goto FunctionReturn; }
                                    if (false == colFilter.ContainsStringU(sDSC.ToUpper()))
                                    {
                                        continue;
                                    }
                                    colFilter.HsFilteredID.Add(sTID);
                                    break;
                                }
                            // A FieldName not handled above is accepted only if it appears in
                            // AOLSystemHelper.TagRunTimeAttributeList. Otherwise the method stops
                            // with an error naming the field, so a new column needs either a case
                            // here or an entry in that list.
                            default:
                                {
                                    if (AOLSystemHelper.TagRunTimeAttributeList.Contains(sFieldName) == false)
                                    {
                                        Msg = "Unexpected field name (" + sFieldName + ") for Tags table.";
                                        goto FunctionReturn;
                                    }
                                    // Attribute starts as an empty string, so a name that is in
                                    // the runtime list but has no case below is matched as empty
                                    // text.
                                    string Attribute = "";
                                    switch (sFieldName)
                                    {
                                        // Runtime values come straight from the tag object, with
                                        // no pending-change lookup.
                                        case "Value":
                                            Attribute = xTag.Value.ToString();
                                            break;
                                        case "Quality":
                                            // Quality is held as a number and converted to its
                                            // text form by QualUtils.QualInt2C before matching.
                                            Attribute = QualUtils.QualInt2C(xTag.Quality);
                                            break;
                                        case "AvgVal":
                                            Attribute = xTag.AvgVal;
                                            break;
                                        case "AvgQual":
                                            // AvgQual is held as text. It is parsed to a short
                                            // with NumberStyles.Any and the en-US culture, then
                                            // converted like Quality. A null value leaves
                                            // Attribute empty, and text that does not parse as a
                                            // short throws into the catch block.
                                            if (xTag.AvgQual != null)
                                            {
                                                Attribute = QualUtils.QualInt2C(short.Parse(xTag.AvgQual, NumberStyles.Any, AOLConstants.Culture_enUS));
                                            }
                                            break;
                                        case "SSDev":
                                            Attribute = xTag.SSDev;
                                            break;
                                        case "SSIndicator":
                                            // SSIndicator is also text. It is parsed to a float
                                            // with en-US rules and turned into display text by
                                            // SSDIndicatorF2C, while null leaves Attribute empty.
                                            if (xTag.SSIndicator != null)
                                            {
                                                Attribute = QualUtils.SSDIndicatorF2C(float.Parse(xTag.SSIndicator, NumberStyles.Any, AOLConstants.Culture_enUS));
                                            }
                                            break;
                                        case "SSQual":
                                            Attribute = xTag.SSQual;
                                            break;
                                        case "CharVal":
                                            Attribute = xTag.CharVal;
                                            break;
                                    } //switch
                                    // A null Attribute from one of the direct string assignments
                                    // becomes an empty string here, so ToUpper never runs on null.
                                    string sRole_Attribute = Attribute != null ? Attribute.ToUpper() : string.Empty;
                                    // This branch adds the ID on a match instead of skipping on a
                                    // mismatch. The outcome is the same as in the cases above.
                                    if (colFilter.ContainsStringU(sRole_Attribute))
                                    {
                                        colFilter.HsFilteredID.Add(sTID);
                                    }
                                    break;
                                }
                        } //switch (sFieldName)
                    } //foreach (ColumnFilter colFilter in xTableView.DicFieldNameUFilter.Values)
                } //foreach (Tag xTag in this.dicTag.Values)
            }
            catch (Exception ex)
            {
                // Any exception from the lookups, conversions or helpers lands here. The stack
                // trace is kept in the text so the result shows where it was thrown, and the sets
                // keep whatever was added before it.
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Every exit meets at this label: the early goto jumps, the catch block and normal
        // completion of the loops.
        FunctionReturn:
            if (Msg != "")
            {
                // Only failures get this suffix, built from the reflected class name and the
                // method's signature text, so an empty result still means success.
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            //Final End
            return Msg;
        }

    }
}
