/*
 * Narrows the tags in dicTag to those that pass a column filter, with one public method per tag
 * column, all sharing one signature so a caller can pick a method by column and call it the same
 * way. Each method empties the filter's HsFilteredID and the caller's exclusion set, then walks
 * every tag. Tags whose TagType2 shares no bit with the iTagTypes mask go into the exclusion set.
 * The rest are tested on their column value and, on a match, added to HsFilteredID by TID text.
 * The returned string is empty on success or holds an error report, and the two sets carry the
 * actual result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region Filter
        /// <summary>
        /// Filters on the tag name column. After the call, matches are read from
        /// xColumnFilter.HsFilteredID and type-rejected tags from hsExcludedTIDDueTagType. Both
        /// sets are supplied by the caller and overwritten here.
        /// </summary>
        public string GetFilteredTIDsForTagName(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                // Both result sets are cleared before anything else, so nothing from an earlier
                // column or call carries over. Even the early return below leaves them empty
                // rather than stale.
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // With no active filter and a type mask of exactly 127, the method returns at
                // once, leaving both sets empty. An empty HsFilteredID can therefore mean the scan
                // was skipped, not that nothing matched. Any other mask runs the full scan even
                // when the filter is inactive.
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    // The type test is a bitwise AND. With iTagTypes = 5, a tag whose TagType2 is
                    // 2 gives 5 & 2 = 0 and is excluded; a TagType2 of 4 gives 4 and goes on to
                    // the value test. Excluded tags are never tested against the filter.
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    // The lookup key joins the upper-case field name and the TID. For example, a
                    // FieldNameU of "TAGNAME" and TID 42 give "TAGS_TAGNAME_42". When this returns
                    // DBNull.Value, the tag's own stored name is used instead.
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // If the lookup gave null rather than DBNull.Value, oValue.ToString() would
                    // throw. That would be reported through the catch below like any other error.
                    string sValue = oValue == DBNull.Value ? xTag.TagName.GetStringValue() : oValue.ToString();
                    // The candidate text is upper-cased with the current culture before it is
                    // handed to ContainsStringU.
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        // TIDs are stored in their ToString form, so callers must look them up as
                        // text. Adding a TID that is already present leaves the HashSet unchanged.
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception ends the scan at the failing tag. Entries already added to either
                // set stay there, so after an error the sets hold a partial result.
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                // Appends the declaring class name and the full method signature, so a logged
                // report shows which of the many identical-looking filter routines failed.
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Same scan as the tag name filter, but tests the Description column. Type exclusion and
        /// the change-group key rule work exactly as there.
        /// </summary>
        public string GetFilteredTIDsForDescription(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // When no change-group value exists, the fallback is the tag's stored
                    // description text.
                    string sValue = oValue == DBNull.Value ? xTag.Description.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the DcsImsUnits column as a case-folded text match.
        /// </summary>
        public string GetFilteredTIDsForDcsImsUnits(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The change-group value, when present, is turned to text with ToString.
                    // Whatever type it holds is therefore compared by its string form.
                    string sValue = oValue == DBNull.Value ? xTag.DcsImsUnits.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the TagType column as an integer rather than text. The value goes to
        /// ContainsInteger unchanged, with no upper-casing.
        /// </summary>
        public string GetFilteredTIDsForTagType(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // Convert.ToInt16 accepts numbers or numeric strings; for example, "7" becomes
                    // 7. A value outside -32768..32767 throws OverflowException, which ends the
                    // scan and comes back as the error text.
                    short iValue = oValue == DBNull.Value ? xTag.TagType.GetShortValue() : Convert.ToInt16(oValue);
                    if (xColumnFilter.ContainsInteger(iValue))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the Formula column. Unlike the other text filters, a stored formula is first
        /// converted by ConvertFormu and matched in its converted form. The loop variables are
        /// declared outside the loop and reused for each tag.
        /// </summary>
        public string GetFilteredTIDsForFormula(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            string sTID;
            string sValue;
            object oValue;
            string sFormulaForUI = string.Empty;
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    sTID = xTag.TID.ToString();

                    // Reset for every tag so the converted text of the previous tag can never be
                    // compared against the current one.
                    sFormulaForUI = string.Empty;

                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }

                    oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // Only the tag's own stored formula is converted. A change-group value is
                    // compared exactly as it is stored, without passing through ConvertFormu.
                    if (oValue == DBNull.Value)
                    {
                        sValue = xTag.Formula.GetStringValue();

                        // ConvertFormu's return value is reused as this method's error text: empty
                        // means the conversion succeeded and sFormulaForUI holds the result.
                        sResult = ConvertFormu("I2S", sValue, out sFormulaForUI, true);

                        if (sResult.Length > 0)
                        {
                            // Breaking here leaves sResult non-empty, so the routine name is
                            // appended and the error is returned. Tags after the failing one are
                            // never examined, and any matches found so far stay in HsFilteredID.
                            break; //有报错就直接跳出
                        }

                        // From here on, the converted formula text stands in for the stored one.
                        // It is upper-cased and tested the same way as the change-group text.
                        sValue = sFormulaForUI;
                    }
                    else
                    {
                        sValue = oValue.ToString();
                    }
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the OutPutToIMD column as an integer. It differs from the short-valued flag
        /// filters in reading an int.
        /// </summary>
        public string GetFilteredTIDsForOutPutToIMD(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // Convert.ToInt32 allows the full int range here. A change-group value that is
                    // not numeric throws, which is caught and returned as an error.
                    int iValue = oValue == DBNull.Value ? xTag.OutPutToIMD.GetIntValue() : Convert.ToInt32(oValue);
                    if (xColumnFilter.ContainsInteger(iValue))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the ValueDataType column, reading it as a short and matching it with
        /// ContainsInteger.
        /// </summary>
        public string GetFilteredTIDsForValueDataType(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The stored field is read with GetShortValue and a change-group value with
                    // Convert.ToInt16, so both sides reach ContainsInteger as the same type.
                    short iValue = oValue == DBNull.Value ? xTag.ValueDataType.GetShortValue() : Convert.ToInt16(oValue);
                    if (xColumnFilter.ContainsInteger(iValue))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the WeightGood column, which is read as a float and then matched as formatted
        /// text.
        /// </summary>
        public string GetFilteredTIDsForWeightGood(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // A change-group value is converted to text and parsed with NumberStyles.Any
                    // under AOLConstants.Culture_enUS, so its parsing does not depend on the
                    // machine's culture. Text that does not parse throws FormatException and ends
                    // the scan with an error.
                    float dValue = oValue == DBNull.Value ? xTag.WeightGood.GetFloatValue() : float.Parse(oValue.ToString(), System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                    // The number is formatted with StringUtils.DigitalFormat before ContainsDouble
                    // sees it. Matching therefore depends on that text form, not on the raw float,
                    // and two values that format alike match alike.
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the WeightBad column, using the same float parse and formatted-text match as
        /// the WeightGood filter.
        /// </summary>
        public string GetFilteredTIDsForWeightBad(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The parse applies the same fixed culture and NumberStyles.Any whether or not
                    // the value came from the change group. The stored-field path skips parsing
                    // entirely through GetFloatValue.
                    float dValue = oValue == DBNull.Value ? xTag.WeightBad.GetFloatValue() : float.Parse(oValue.ToString(), System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the LowLimit column, read as a double and matched through its formatted text.
        /// </summary>
        public string GetFilteredTIDsForLowLimit(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    double dValue = oValue == DBNull.Value ? xTag.LowLimit.GetDoubleValue() : Convert.ToDouble(oValue);
                    // Formatting with StringUtils.DigitalFormat happens after the value is chosen,
                    // so stored and changed values are compared in the same textual form.
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the LowLimitClampFlag column as a short integer.
        /// </summary>
        public string GetFilteredTIDsForLowLimitClampFlag(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The flag is matched by number through ContainsInteger. Both a stored flag
                    // and a changed one reach the filter as a short.
                    short iValue = oValue == DBNull.Value ? xTag.LowLimitClampFlag.GetShortValue() : Convert.ToInt16(oValue);
                    if (xColumnFilter.ContainsInteger(iValue))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the UpperLimit column, with the same double handling as the LowLimit filter.
        /// </summary>
        public string GetFilteredTIDsForUpperLimit(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The fallback reads the tag's own UpperLimit with GetDoubleValue when the
                    // change group holds DBNull.Value for this column and TID.
                    double dValue = oValue == DBNull.Value ? xTag.UpperLimit.GetDoubleValue() : Convert.ToDouble(oValue);
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the UpperLimitClampFlag column as a short integer.
        /// </summary>
        public string GetFilteredTIDsForUpperLimitClampFlag(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // A change-group value that cannot become a short, whether through overflow or
                    // bad text, throws. The exception is caught below and the scan stops with
                    // partial sets.
                    short iValue = oValue == DBNull.Value ? xTag.UpperLimitClampFlag.GetShortValue() : Convert.ToInt16(oValue);
                    if (xColumnFilter.ContainsInteger(iValue))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }
            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the OptLowLimit column, read as a double and compared as text produced by
        /// StringUtils.DigitalFormat.
        /// </summary>
        public string GetFilteredTIDsForOptLowLimit(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // Because each method rebuilds the key from FieldNameU, the change-group entry
                    // consulted here depends on the filter's field name, not on this method's
                    // name.
                    double dValue = oValue == DBNull.Value ? xTag.OptLowLimit.GetDoubleValue() : Convert.ToDouble(oValue);
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Filters on the OptUpperLimit column with the same double-to-formatted-text handling as
        /// the other limit filters.
        /// </summary>
        public string GetFilteredTIDsForOptUpperLimit(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The tag's stored OptUpperLimit is used only when the change group has
                    // DBNull.Value for this column and TID.
                    double dValue = oValue == DBNull.Value ? xTag.OptUpperLimit.GetDoubleValue() : Convert.ToDouble(oValue);
                    if (xColumnFilter.ContainsDouble(dValue.ToString(StringUtils.DigitalFormat)))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the CIMIODevice column as upper-cased text through ContainsStringU.
        /// </summary>
        public string GetFilteredTIDsForCIMIODevice(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // Either the stored device text or the change-group value is taken. A later
                    // step upper-cases it, so the original case of the value does not affect
                    // matching.
                    string sValue = oValue == DBNull.Value ? xTag.CIMIODevice.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the CIMIOSource column, with the same text path as the CIMIODevice filter.
        /// </summary>
        public string GetFilteredTIDsForCIMIOSource(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // When the change group holds a value for this column and TID, it overrides
                    // the tag's stored source text for this test.
                    string sValue = oValue == DBNull.Value ? xTag.CIMIOSource.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the CIMIOUnit column as case-folded text.
        /// </summary>
        public string GetFilteredTIDsForCIMIOUnit(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The fallback reads the tag's stored CIMIOUnit with GetStringValue when the
                    // change group has no value for this key.
                    string sValue = oValue == DBNull.Value ? xTag.CIMIOUnit.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// Filters on the CIMIOFormat column, the last of the text columns, using the same
        /// case-folded text match.
        /// </summary>
        public string GetFilteredTIDsForCIMIOFormat(ColumnFilter xColumnFilter, short iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sResult = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();
                if (!xColumnFilter.HasFilter && iTagTypes == 127)
                {
                    return sResult;
                }

                foreach (Tag xTag in dicTag.Values)
                {
                    string sTID = xTag.TID.ToString();
                    if ((iTagTypes & xTag.TagType2) == 0)
                    {
                        hsExcludedTIDDueTagType.Add(sTID);
                        continue;
                    }
                    object oValue = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
                    // The tag's stored CIMIOFormat text is used unless the change group holds a
                    // value under this column's key, in which case that value's string form is
                    // matched.
                    string sValue = oValue == DBNull.Value ? xTag.CIMIOFormat.GetStringValue() : oValue.ToString();
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper()))
                    {
                        xColumnFilter.HsFilteredID.Add(sTID);
                    }
                }

            }
            catch (Exception ex)
            {
                sResult = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sResult != "")
            {
                sResult += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }
        #endregion
    }
}
