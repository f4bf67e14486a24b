/*
 * Each public method rebuilds one ColumnFilter's HsFilteredID set for a single tag column by
 * walking every Tag in dicTag. A tag is first tested against the iTagTypes bit mask using its
 * TagType2. Tags that fail go into the caller's hsExcludedTIDDueTagType set instead of being
 * matched. For a tag that passes, the value compared is the pending entry from PChangeGroup under
 * the key TAGS_<FieldNameU>_<TID> if there is one, otherwise the tag's own stored property. The
 * comparison is by upper-cased string, integer, formatted double or selected Boolean, depending on
 * the column, and failures come back only through the returned string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Matches each tag's DataSource text against the filter, preferring a pending edit over
        /// the stored value. The return value is empty on success, or the exception text followed
        /// by the routine name on failure.
        /// </summary>
        public string GetFilteredTIDsForDataSource(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            // An empty string is the success signal; any other value is an error report built in
            // the catch block and extended below.
            string sReturnInfo = "";
            try
            {
                // Clearing before the guard below means that when no filtering is needed, the sets
                // come back empty rather than holding the result of an earlier call.
                xColumnFilter.HsFilteredID.Clear();
                // The excluded set belongs to the caller and is overwritten in place, so anything
                // it held before this call is discarded.
                hsExcludedTIDDueTagType.Clear();

                // Work is done only when the column has an active filter or the type mask differs
                // from 127. With no filter and a mask of exactly 127, the loop is skipped and both
                // sets stay empty.
                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    string strVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        // The TID is turned into text once per tag because both sets and the
                        // change-group key use its string form.
                        strTID = xTag.TID.ToString();

                        // Bitwise test: a tag is kept when it shares at least one bit with the
                        // mask. For example, iTagTypes 3 with TagType2 4 gives 3 & 4 = 0, so the
                        // tag is excluded; TagType2 2 gives 2, and the tag goes on to value
                        // matching.
                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            // An excluded tag is recorded here and never reaches HsFilteredID,
                            // even if its value would have matched the filter.
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }
                        // Pending edits take priority over stored values, so the filter sees the
                        // value as currently edited. If FieldNameU were DATASOURCE and the TID 42,
                        // the key would be TAGS_DATASOURCE_42.
                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        // DBNull.Value marks the absence of a pending value; any other object is
                        // used in place of the stored property.
                        if (oVal == DBNull.Value)
                        {
                            strVal = xTag.DataSource.GetStringValue();
                        }
                        else
                        {
                            strVal = oVal.ToString();
                        }
                        // The candidate is upper-cased before ContainsStringU, so the casing of
                        // the stored or pending text does not affect which tags are kept.
                        if (xColumnFilter.ContainsStringU(strVal.ToUpper()))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                // Any exception thrown inside the loop ends the whole call here. HsFilteredID then
                // holds only the tags matched before the failure.
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                // Runs only on failure. The appended text is the declaring type name followed by
                // the MethodBase string, which gives the method signature with its return and
                // parameter types.
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }


        /// <summary>
        /// Same flow as the DataSource filter, but compares the UseDSForOnline flag as a Boolean
        /// against the filter's selected Boolean values.
        /// </summary>
        public string GetFilteredTIDsForUseDSForOnline(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                // As in every method here, a mask of 127 with no active filter skips all work and
                // leaves both sets empty.
                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Boolean bFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            // With no pending edit, the flag comes from the tag's stored
                            // UseDSForOnline value.
                            bFilterVal = xTag.UseDSForOnline.GetBoolValue();
                        }
                        else
                        {
                            // Convert.ToBoolean accepts a bool, a nonzero or zero number, or the
                            // text True or False in any case. Any other text throws
                            // FormatException, which aborts the whole call through the catch
                            // block.
                            bFilterVal = Convert.ToBoolean(oVal);
                        }
                        // A tag matches when its flag is one of the selected values. With both
                        // true and false selected, every tag that passed the mask is added; with
                        // neither selected, none is.
                        if (xColumnFilter.HsSelectedBoolean.Contains(bFilterVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }


        /// <summary>
        /// Filters by the MeasDelay integer, taking a pending edit when present, otherwise the
        /// stored value.
        /// </summary>
        public string GetFilteredTIDsForMeasDelay(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Int32 iFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            iFilterVal = xTag.MeasDelay.GetIntValue();
                        }
                        else
                        {
                            // Convert.ToInt32 rounds a pending floating value to the nearest
                            // integer, sending halves to the even neighbour, so 2.5 gives 2 and
                            // 3.5 gives 4. Non-numeric text throws and ends the call.
                            iFilterVal = Convert.ToInt32(oVal);
                        }
                        // The integer itself, not its text, is what is handed to ContainsInteger
                        // here.
                        if (xColumnFilter.ContainsInteger(iFilterVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }


        /// <summary>
        /// String filter over ParamDefaultCharValue, with the same pending-first lookup and
        /// upper-case matching as the DataSource column.
        /// </summary>
        public string GetFilteredTIDsForParamDefaultCharValue(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    string strVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            // The stored character value is read as text, so the same
                            // ContainsStringU path serves this column.
                            strVal = xTag.ParamDefaultCharValue.GetStringValue();
                        }
                        else
                        {
                            strVal = oVal.ToString();
                        }
                        // Upper-casing here keeps the match independent of case, just as for the
                        // other string columns.
                        if (xColumnFilter.ContainsStringU(strVal.ToUpper()))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Integer filter over TagFlags; the whole flag value is passed to ContainsInteger as one
        /// number.
        /// </summary>
        public string GetFilteredTIDsForTagFlags(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Int32 iVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            iVal = xTag.TagFlags.GetIntValue();
                        }
                        else
                        {
                            // A pending value that is a string such as 12 is parsed. One that is
                            // not a number, or that lies outside the Int32 range, throws and is
                            // reported through the returned string.
                            iVal = Convert.ToInt32(oVal);
                        }
                        if (xColumnFilter.ContainsInteger(iVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Filters by DCSReadIgnore, read as a 16-bit integer from either the pending edit or the
        /// stored property.
        /// </summary>
        public string GetFilteredTIDsForDCSReadIgnore(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Int16 shFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            shFilterVal = xTag.DCSReadIgnore.GetShortValue();
                        }
                        else
                        {
                            // Convert.ToInt16 throws OverflowException for any pending value
                            // outside -32768 to 32767. The catch below turns that into the
                            // returned error text, and HsFilteredID stays partly filled.
                            shFilterVal = Convert.ToInt16(oVal);
                        }
                        // The 16-bit value is passed to the same ContainsInteger used by the other
                        // integer columns.
                        if (xColumnFilter.ContainsInteger(shFilterVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Boolean filter over TrendOn. The choice between pending and stored value and the
        /// selected-value test match the UseDSForOnline filter.
        /// </summary>
        public string GetFilteredTIDsForTrendOn(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Boolean bFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            bFilterVal = xTag.TrendOn.GetBoolValue();
                        }
                        else
                        {
                            bFilterVal = Convert.ToBoolean(oVal);
                        }
                        // Membership in HsSelectedBoolean is the only test, so the filter's text
                        // or range settings play no part for this column.
                        if (xColumnFilter.HsSelectedBoolean.Contains(bFilterVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Filters Tolerance by its formatted text rather than by numeric comparison.
        /// </summary>
        public string GetFilteredTIDsForTolerance(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Double dFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            dFilterVal = xTag.Tolerance.GetDoubleValue();
                        }
                        else
                        {
                            dFilterVal = Convert.ToDouble(oVal);
                        }
                        // Both pending and stored doubles are formatted with
                        // StringUtils.DigitalFormat before matching. Two values that format to the
                        // same text are treated alike, even if they differ in the digits the
                        // format drops.
                        if (xColumnFilter.ContainsDouble(dFilterVal.ToString(StringUtils.DigitalFormat)))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Same formatted-double matching as Tolerance, applied to the TrendTolerance property.
        /// </summary>
        public string GetFilteredTIDsForTrendTolerance(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Double dFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            dFilterVal = xTag.TrendTolerance.GetDoubleValue();
                        }
                        else
                        {
                            dFilterVal = Convert.ToDouble(oVal);
                        }
                        // Formatting with the shared DigitalFormat keeps this column's matching
                        // consistent with Tolerance.
                        if (xColumnFilter.ContainsDouble(dFilterVal.ToString(StringUtils.DigitalFormat)))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// Boolean filter over IncludeForDCRun, using selected-value membership as in the other
        /// flag columns.
        /// </summary>
        public string GetFilteredTIDsForIncludeForDCRun(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    Boolean bFilterVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }

                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            bFilterVal = xTag.IncludeForDCRun.GetBoolValue();
                        }
                        else
                        {
                            // A pending value that cannot be read as a Boolean ends the call
                            // through the catch block, and no further tags are examined.
                            bFilterVal = Convert.ToBoolean(oVal);
                        }
                        if (xColumnFilter.HsSelectedBoolean.Contains(bFilterVal))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sReturnInfo;
        }

        /// <summary>
        /// String filter over the Miscellaneous text, with the pending-first lookup and upper-case
        /// matching.
        /// </summary>
        public string GetFilteredTIDsForMiscellaneous(ColumnFilter xColumnFilter, Int16 iTagTypes, HashSet<string> hsExcludedTIDDueTagType, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup)
        {
            string sReturnInfo = "";
            try
            {
                xColumnFilter.HsFilteredID.Clear();
                hsExcludedTIDDueTagType.Clear();

                if (xColumnFilter.HasFilter || iTagTypes != 127)
                {
                    object oVal;
                    string strTID;
                    string strVal;
                    foreach (Tag xTag in dicTag.Values)
                    {
                        strTID = xTag.TID.ToString();

                        if ((iTagTypes & xTag.TagType2) == 0)
                        {
                            hsExcludedTIDDueTagType.Add(strTID);
                            continue;
                        }
                        oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + strTID);
                        if (oVal == DBNull.Value)
                        {
                            strVal = xTag.Miscellaneous.GetStringValue();
                        }
                        else
                        {
                            strVal = oVal.ToString();
                        }
                        // Only tags that passed the type mask and whose upper-cased text satisfies
                        // ContainsStringU are added.
                        if (xColumnFilter.ContainsStringU(strVal.ToUpper()))
                        { xColumnFilter.HsFilteredID.Add(strTID); }
                    }
                }
            }
            catch (Exception xException)
            {
                // As elsewhere, the message and stack trace are kept so the caller can show where
                // the failure happened.
                sReturnInfo = xException.Message + "\r\n" + xException.StackTrace;
            }

            if (sReturnInfo != "")
            {
                sReturnInfo = sReturnInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // An empty return means HsFilteredID and the excluded set are complete for this call.
            return sReturnInfo;
        }

    }
}
