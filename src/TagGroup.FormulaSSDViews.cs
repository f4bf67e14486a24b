/*
 * Loads rows of a tag table view into the group's in-memory tag dictionaries, with one method per
 * view (valid, formula, steady-state, init, average), each copying only the columns its flag array
 * marks as changed. Every method takes the same path: it may reset ordering and update flags,
 * turns the name filter into a regex, blanks the cached order slot of each changed column, then
 * walks the rows. For each row it finds or creates the Tag keyed by its TID string and keeps
 * dicTagByName in step with name changes. Tags whose type bits and name both pass the filter are
 * reported through sTIDs, and the full TID list, in row order, is stored in m_arrOrder at the
 * caller's index. When arrChanged[1] is set, InitUpdateFlag runs first and DelDanglingTags last,
 * around the loop that marks each row's tag as Updated, and every failure comes back as returned
 * text rather than a thrown exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using WelraRel;

namespace WelraRel
{
    public partial class TagGroup: GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        /// <summary>
        /// Validation-view load. arrChanged is read by position: 0 and 1 are control flags, and 2
        /// through 14 map in order to TagName, Description, SourceUnits, WeightGood, WeightBad,
        /// LowLimit, LowLimitClampFlag, UpperLimit, UpperLimitClampFlag, UnitType,
        /// PhysicalTypeDisplayName, TagType and BadFlagFrozenValues. It therefore needs at least 15
        /// entries; a shorter array throws inside the try and returns as error text. The result is
        /// an empty string on success, otherwise the message with a Routine suffix naming this
        /// method.
        /// </summary>
        public string SetValid(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            // The success test at the end is sErrMsg.Length > 0, so this must start empty and stay
            // empty unless a step fails.
            string sErrMsg = "";
            string sPattern;
            // Both lists are declared null outside the try so the cleanup after the catch can tell
            // whether they were ever created.
            List<string> lstCheckedTag = null;
            List<string> lstFiltedTag = null;

            sTIDs = "";
            try
            {
                // Either control flag invalidates the group's order before any other state is
                // touched.
                if(arrChanged[0]|| arrChanged[1])
                {
                    InvalidateOrder();
                }
                // Flag 1 brackets the row loop: InitUpdateFlag runs here, before any row sets
                // Updated, and DelDanglingTags runs after the loop, so that last step sees exactly
                // the flags this call set.
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }

                // A filter that cannot be converted ends the call at once, before any column order
                // slot is cleared or any row is read. This return skips the suffix code at the
                // bottom, so the suffix is added here instead.
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    return sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                lstCheckedTag = new List<string>();
                lstFiltedTag = new List<string>();

                // Each changed column blanks its own slot in m_arrOrder, found by
                // AOLSystemHelper.GetOrderIndex for the Tags table and that column name. A cached
                // order for that column is then not reused after its values change.
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SourceUnits")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "WeightGood")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "WeightBad")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "LowLimit")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "LowLimitClampFlag")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "UpperLimit")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "UpperLimitClampFlag")] = "";
                }
                if (arrChanged[11])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "UnitType")] = "";
                }
                if (arrChanged[12])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "PhysicalTypeDisplayName")] = "";
                }
                if (arrChanged[13])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }
                if (arrChanged[14])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "BadFlagFrozenValues")] = "";
                }

                int iTID;
                string sTID;
                Tag o;
                bool isNew;

                // Rows are handled in table order, and that order is what ends up in both sTIDs
                // and m_arrOrder[iOrderIndex].
                foreach (DataRow row in rs.Rows)
                {
                    isNew = false;
                    // The cast needs the TID cell to hold a boxed int; DBNull or another numeric
                    // type throws, and the call ends in the catch with earlier rows already
                    // applied. The decimal string, for example 42 giving "42", is the dicTag key
                    // and the value stored in dicTagByName.
                    iTID = (int)(row["TID"]);
                    sTID = iTID.ToString();
                    // A known TID reuses and updates its existing Tag in place. An unknown one
                    // gets a fresh Tag, registered before its fields are filled, and isNew records
                    // this for the name index step.
                    if (dicTag.ContainsKey(sTID))
                    {
                        o = dicTag[sTID];
                    }
                    else
                    {
                        o = new Tag();
                        dicTag.Add(sTID, o);
                        isNew = true;
                    }
                    // Updated is set for every row read, new or existing, so the DelDanglingTags
                    // step can tell which tags this table held.
                    o.Updated = true;
                    o.TID = iTID;
                    // Every row's TID is collected here whatever the filter says; this list
                    // becomes the stored order.
                    lstCheckedTag.Add(sTID);

                    //assign tag properties
                    if (arrChanged[2])
                    {
                        // The old key has to be removed while o.TagName still holds the previous
                        // name, so removal comes before TheValue is overwritten. A new tag has no
                        // entry yet, so removal is skipped. Keys are upper-cased, which makes the
                        // index case-insensitive: "Flow1" and "FLOW1" share one key.
                        string NewTagName = row["TagName"].ToString();
                        if (!isNew)
                        {
                            dicTagByName.Remove(o.TagName.GetStringValue().ToUpper());
                        }
                        // Add throws if another tag already owns the same upper-cased name, for
                        // example rows named "T1" and "t1". That exception ends the call through
                        // the catch, with this tag already removed from the index. Renaming a tag
                        // to its own name works because its old key was removed just above.
                        dicTagByName.Add(NewTagName.ToUpper(), sTID);
                        o.TagName.TheValue = NewTagName;
                        // The cast needs a non-null boolean in the companion UserEntered column;
                        // each flagged field below follows the same value-plus-flag pair.
                        o.TagName.IsUserEntered = (bool)row["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        o.Description.TheValue = row["Description"];
                        o.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        o.SourceUnits.TheValue = row["SourceUnits"];
                        o.SourceUnits.IsUserEntered = (bool)row["SourceUnitsUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        o.WeightGood.TheValue = row["WeightGood"];
                        o.WeightGood.IsUserEntered = (bool)row["WeightGoodUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        o.WeightBad.TheValue = row["WeightBad"];
                        o.WeightBad.IsUserEntered = (bool)row["WeightBadUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        o.LowLimit.TheValue = row["LowLimit"];
                        o.LowLimit.IsUserEntered = (bool)row["LowLimitUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        o.LowLimitClampFlag.TheValue = row["LowLimitClampFlag"];
                        o.LowLimitClampFlag.IsUserEntered = (bool)row["LowLimitClampFlagUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        o.UpperLimit.TheValue = row["UpperLimit"];
                        o.UpperLimit.IsUserEntered = (bool)row["UpperLimitUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        o.UpperLimitClampFlag.TheValue = row["UpperLimitClampFlag"];
                        o.UpperLimitClampFlag.IsUserEntered = (bool)row["UpperLimitClampFlagUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        o.UnitType_Renamed.TheValue = row["UnitType"];
                        o.UnitType_Renamed.IsUserEntered = (bool)row["UnitTypeUserEntered"];
                    }
                    if (arrChanged[12])
                    {
                        // Unlike the other columns, this is a plain string with no user-entered
                        // flag, and ToString turns a DBNull cell into an empty string.
                        o.PhysicalTypeDisplayName = row["PhysicalTypeDisplayName"].ToString();
                    }
                    if (arrChanged[13])
                    {
                        o.TagType.TheValue = row["TagType"];
                        o.TagType.IsUserEntered = (bool)row["TagTypeUserEntered"];
                    }
                    if (arrChanged[14])
                    {
                        o.BadFlagFrozenValues.TheValue = row["BadFlagFrozenValues"];
                        o.BadFlagFrozenValues.IsUserEntered = (bool)row["BadFlagFrozenValuesUserEntered"];
                    }
                    // The filter runs after all assignments, so it tests the name just loaded.
                    // TagTypeS is a bit mask: with TagTypeS 5, a tag whose TagType2 is 4 passes
                    // the type test, but one whose TagType2 is 2 fails because 5 & 2 is 0. The
                    // regex match ignores case and is unanchored unless the pattern itself anchors
                    // it.
                    if (((TagTypeS & o.TagType2) > 0) && Regex.IsMatch(o.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstFiltedTag.Add(sTID);
                    }
                }
                // With no matching tag, sTIDs keeps its initial empty string. Matches 12 and 7
                // give "12", the AOLConstants.StringSemicolon separator, then "7".
                if (lstFiltedTag.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstFiltedTag);
                }
                // An empty table leaves m_arrOrder[iOrderIndex] as it was rather than writing an
                // empty string there.
                if (lstCheckedTag.Count > 0)
                {
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstCheckedTag);
                }
                // This runs only after every row has been marked, matching the InitUpdateFlag call
                // at the top.
                if (arrChanged[1])
                {
                    DelDanglingTags();
                }
            }
            catch (Exception ex)
            {
                // Any failure (bad cast, absent column, short flag array, duplicate name) becomes
                // message plus stack trace; changes made before it are kept.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Clearing runs after success and after a caught failure, but not after the early
            // filter-error return, which leaves before the lists exist.
            if (lstCheckedTag != null)
            {
                lstCheckedTag.Clear();
                lstCheckedTag = null;
            }
            if (lstFiltedTag != null)
            {
                lstFiltedTag.Clear();
                lstFiltedTag = null;
            }
            // The suffix names the reflected type and the method signature, for example TagGroup
            // and the full SetValid signature with its parameter types.
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Formula-view load, with the same flow as SetValid but a shorter column map: arrChanged 2
        /// is TagName, 3 Formula, 4 TagType and 5 Description, so at least 6 entries are needed.
        /// The positions differ from SetValid, where 3 is Description, so a flag array built for
        /// one view would map to different columns here.
        /// </summary>
        public string SetFormula(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sErrMsg = "";
            string sPattern;
            List<string> lstCheckedTag = null;
            List<string> lstFiltedTag = null;

            sTIDs = "";
            try
            {
                // The same control flags apply here: 0 or 1 invalidate the order, and 1 also
                // resets update flags before the loop.
                if (arrChanged[0] || arrChanged[1])
                {
                    InvalidateOrder();
                }
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }

                // A filter error returns before any order slot or tag is changed by this method.
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    return sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                lstCheckedTag = new List<string>();
                lstFiltedTag = new List<string>();

                // Only the four columns this view carries have their order slots blanked; slots of
                // other columns keep their cached values.
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Formula")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }

                int iTID;
                string sTID;
                Tag o;
                bool isNew;

                //assign tag properties
                foreach (DataRow row in rs.Rows)
                {
                    // isNew is reset for every row because it decides whether the old name is
                    // taken out of dicTagByName.
                    isNew = false;
                    iTID = (int)(row["TID"]);
                    sTID = iTID.ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        o = dicTag[sTID];
                    }
                    else
                    {
                        o = new Tag();
                        dicTag.Add(sTID, o);
                        isNew = true;
                    }
                    o.Updated = true;
                    o.TID = iTID;
                    lstCheckedTag.Add(sTID);

                    if (arrChanged[2])
                    {
                        // dicTagByName maps an upper-cased name to the TID string rather than to
                        // the Tag, so a name lookup goes through dicTag a second time.
                        string NewTagName = row["TagName"].ToString();
                        if (!isNew)
                        {
                            dicTagByName.Remove(o.TagName.GetStringValue().ToUpper());
                        }
                        dicTagByName.Add(NewTagName.ToUpper(), sTID);
                        o.TagName.TheValue = NewTagName;
                        o.TagName.IsUserEntered = (bool)row["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        // The formula cell is handed to TheValue as the raw cell object, paired
                        // with its FormulaUserEntered flag.
                        o.Formula.TheValue = row["Formula"];
                        o.Formula.IsUserEntered = (bool)row["FormulaUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        o.TagType.TheValue = row["TagType"];
                        o.TagType.IsUserEntered = (bool)row["TagTypeUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        o.Description.TheValue = row["Description"];
                        o.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
                    }
                    // The test uses the tag's current name whether or not arrChanged[2] was set,
                    // so a tag can be reported through sTIDs even when only its other columns
                    // changed.
                    if (((TagTypeS & o.TagType2) > 0) && Regex.IsMatch(o.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstFiltedTag.Add(sTID);
                    }
                }
                if (lstFiltedTag.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstFiltedTag);
                }
                if (lstCheckedTag.Count > 0)
                {
                    // The stored order lists every row's TID, filtered or not, joined with the
                    // same separator as sTIDs.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstCheckedTag);
                }
                if (arrChanged[1])
                {
                    // The dangling-tag pass runs only when flag 1 bracketed this load with
                    // InitUpdateFlag.
                    DelDanglingTags();
                }
            }
            catch (Exception ex)
            {
                // A failure mid-loop keeps the rows already applied and the order slots already
                // blanked.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (lstCheckedTag != null)
            {
                lstCheckedTag.Clear();
                lstCheckedTag = null;
            }
            if (lstFiltedTag != null)
            {
                lstFiltedTag.Clear();
                lstFiltedTag = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Steady-state view load. arrChanged 2 through 14 map in order to TagName, SSMethod,
        /// SSType, Tolerance, TrendTolerance, HeavyFilter, LightFilter, SSTimeSpan, TrendOn,
        /// SSOutputTag, Section, TagType and Description, so at least 15 entries are needed.
        /// TagType and Description sit at 13 and 14 here, not at their positions in the other
        /// views.
        /// </summary>
        public string SetSSD(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sErrMsg = "";
            string sPattern;
            List<string> lstCheckedTag = null;
            List<string> lstFiltedTag = null;

            sTIDs = "";
            try
            {
                if (arrChanged[0] || arrChanged[1])
                {
                    InvalidateOrder();
                }
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }

                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    return sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                lstCheckedTag = new List<string>();
                lstFiltedTag = new List<string>();

                // Thirteen column slots can be blanked here, one per flag from 2 to 14; unflagged
                // columns keep their cached order.
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SSMethod")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SSType")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Tolerance")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TrendTolerance")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "HeavyFilter")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "LightFilter")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SSTimeSpan")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TrendOn")] = "";
                }
                if (arrChanged[11])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SSOutputTag")] = "";
                }
                if (arrChanged[12])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Section")] = "";
                }
                if (arrChanged[13])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }
                if (arrChanged[14])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }

                int iTID;
                string sTID;
                Tag o;
                bool isNew;

                //assign tag properties
                foreach (DataRow row in rs.Rows)
                {
                    isNew = false;
                    // A TID cell that is not a boxed int throws here and ends the whole load
                    // through the catch.
                    iTID = (int)(row["TID"]);
                    sTID = iTID.ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        o = dicTag[sTID];
                    }
                    else
                    {
                        o = new Tag();
                        dicTag.Add(sTID, o);
                        isNew = true;
                    }
                    o.Updated = true;
                    o.TID = iTID;
                    lstCheckedTag.Add(sTID);

                    if (arrChanged[2])
                    {
                        // The remove-then-add order is the same as in the other views; swapping
                        // the two steps would drop the new name instead of the old one when a tag
                        // keeps its name.
                        string NewTagName = row["TagName"].ToString();
                        if (!isNew)
                        {
                            dicTagByName.Remove(o.TagName.GetStringValue().ToUpper());
                        }
                        dicTagByName.Add(NewTagName.ToUpper(), sTID);
                        o.TagName.TheValue = NewTagName;
                        o.TagName.IsUserEntered = (bool)row["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        // Each of these steady-state fields is copied as the raw cell value with
                        // its UserEntered flag, and only when its own flag is set.
                        o.SSMethod.TheValue = row["SSMethod"];
                        o.SSMethod.IsUserEntered = (bool)row["SSMethodUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        o.SSType.TheValue = row["SSType"];
                        o.SSType.IsUserEntered = (bool)row["SSTypeUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        o.Tolerance.TheValue = row["Tolerance"];
                        o.Tolerance.IsUserEntered = (bool)row["ToleranceUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        o.TrendTolerance.TheValue = row["TrendTolerance"];
                        o.TrendTolerance.IsUserEntered = (bool)row["TrendToleranceUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        o.HeavyFilter.TheValue = row["HeavyFilter"];
                        o.HeavyFilter.IsUserEntered = (bool)row["HeavyFilterUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        o.LightFilter.TheValue = row["LightFilter"];
                        o.LightFilter.IsUserEntered = (bool)row["LightFilterUserEntered"];
                    }
                    if (arrChanged[9])
                    {
                        o.SSTimeSpan.TheValue = row["SSTimeSpan"];
                        o.SSTimeSpan.IsUserEntered = (bool)row["SSTimeSpanUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        o.TrendOn.TheValue = row["TrendOn"];
                        o.TrendOn.IsUserEntered = (bool)row["TrendOnUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        o.SSOutputTag.TheValue = row["SSOutputTag"];
                        o.SSOutputTag.IsUserEntered = (bool)row["SSOutputTagUserEntered"];
                    }
                    if (arrChanged[12])
                    {
                        o.Section.TheValue = row["Section"];
                        o.Section.IsUserEntered = (bool)row["SectionUserEntered"];
                    }
                    if (arrChanged[13])
                    {
                        o.TagType.TheValue = row["TagType"];
                        o.TagType.IsUserEntered = (bool)row["TagTypeUserEntered"];
                    }
                    if (arrChanged[14])
                    {
                        o.Description.TheValue = row["Description"];
                        o.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
                    }
                    // The type mask and name pattern are the same ones used by the other views, so
                    // a tag reported here passes the same test it would pass elsewhere.
                    if (((TagTypeS & o.TagType2) > 0) && Regex.IsMatch(o.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstFiltedTag.Add(sTID);
                    }
                }
                if (lstFiltedTag.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstFiltedTag);
                }
                if (lstCheckedTag.Count > 0)
                {
                    // m_arrOrder[iOrderIndex] is written only when at least one row was read.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstCheckedTag);
                }
                if (arrChanged[1])
                {
                    // DelDanglingTags runs after the full loop, so tags from every row of this
                    // table are already marked Updated.
                    DelDanglingTags();
                }
            }
            catch (Exception ex)
            {
                // The message carries the stack trace, and the Routine suffix is added below.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (lstCheckedTag != null)
            {
                lstCheckedTag.Clear();
                lstCheckedTag = null;
            }
            if (lstFiltedTag != null)
            {
                lstFiltedTag.Clear();
                lstFiltedTag = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Init-view load. arrChanged 2 is TagName, 3 Description, 4 InitTag and 5 TagType, so at
        /// least 6 entries are needed; the flow matches the other views.
        /// </summary>
        public string SetInit(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sErrMsg = "";
            string sPattern;
            List<string> lstCheckedTag = null;
            List<string> lstFiltedTag = null;

            sTIDs = "";
            try
            {
                if (arrChanged[0] || arrChanged[1])
                {
                    InvalidateOrder();
                }
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }

                // The early return keeps the tag dictionaries untouched by the row loop when the
                // filter is invalid.
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    return sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                lstCheckedTag = new List<string>();
                lstFiltedTag = new List<string>();

                // Four slots at most are blanked, one for each column this view can change.
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "InitTag")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }

                int iTID;
                string sTID;
                Tag o;
                bool isNew;

                foreach (DataRow row in rs.Rows)
                {
                    isNew = false;
                    iTID = (int)(row["TID"]);
                    sTID = iTID.ToString();
                    // dicTag is keyed by the TID string, so an int TID 5 and a prior entry "5"
                    // refer to the same Tag.
                    if (dicTag.ContainsKey(sTID))
                    {
                        o = dicTag[sTID];
                    }
                    else
                    {
                        o = new Tag();
                        dicTag.Add(sTID, o);
                        isNew = true;
                    }
                    o.Updated = true;
                    o.TID = iTID;
                    lstCheckedTag.Add(sTID);

                    //assign tag properties
                    if (arrChanged[2])
                    {
                        // A tag first seen in this call is not in dicTagByName yet, so only Add is
                        // performed.
                        string NewTagName = row["TagName"].ToString();
                        if (!isNew)
                        {
                            dicTagByName.Remove(o.TagName.GetStringValue().ToUpper());
                        }
                        dicTagByName.Add(NewTagName.ToUpper(), sTID);
                        o.TagName.TheValue = NewTagName;
                        o.TagName.IsUserEntered = (bool)row["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        o.Description.TheValue = row["Description"];
                        o.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        // InitTag is stored as the raw cell object with its InitTagUserEntered
                        // flag.
                        o.InitTag.TheValue = row["InitTag"];
                        o.InitTag.IsUserEntered = (bool)row["InitTagUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        o.TagType.TheValue = row["TagType"];
                        o.TagType.IsUserEntered = (bool)row["TagTypeUserEntered"];
                    }

                    // Only tags passing both the type-bit test and the case-insensitive name match
                    // reach sTIDs; every row still reaches the stored order.
                    if (((TagTypeS & o.TagType2) > 0) && Regex.IsMatch(o.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstFiltedTag.Add(sTID);
                    }
                }
                if (lstFiltedTag.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstFiltedTag);
                }
                if (lstCheckedTag.Count > 0)
                {
                    // The stored list follows row order, not filter order or dictionary order.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstCheckedTag);
                }
                if (arrChanged[1])
                {
                    DelDanglingTags();
                }
            }
            catch (Exception ex)
            {
                // Rows processed before the failure stay applied, including any dicTag entries
                // created for new TIDs.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The lists are local to this call, so clearing them affects no shared state.
            if (lstCheckedTag != null)
            {
                lstCheckedTag.Clear();
                lstCheckedTag = null;
            }
            if (lstFiltedTag != null)
            {
                lstFiltedTag.Clear();
                lstFiltedTag = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Average-view load. arrChanged 2 is TagName, 3 Description, 4 AveragePeriod, 5 AverageTag
        /// and 6 TagType, so at least 7 entries are needed.
        /// </summary>
        public string SetAverage(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sErrMsg = "";
            string sPattern;
            List<string> lstCheckedTag = null;
            List<string> lstFiltedTag = null;

            sTIDs = "";
            try
            {
                if (arrChanged[0] || arrChanged[1])
                {
                    InvalidateOrder();
                }
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // The pattern produced here is reused for every row of the loop below.
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    return sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                lstCheckedTag = new List<string>();
                lstFiltedTag = new List<string>();

                // Up to five order slots are blanked, matching the five column flags this view
                // reads.
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "AveragePeriod")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "AverageTag")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }

                int iTID;
                string sTID;
                Tag o;
                bool isNew;

                foreach (DataRow row in rs.Rows)
                {
                    isNew = false;
                    iTID = (int)(row["TID"]);
                    sTID = iTID.ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        o = dicTag[sTID];
                    }
                    else
                    {
                        // A new Tag is added to dicTag before its fields are filled, so a failure
                        // later in the same row leaves a partly filled Tag registered under this
                        // TID.
                        o = new Tag();
                        dicTag.Add(sTID, o);
                        isNew = true;
                    }
                    o.Updated = true;
                    o.TID = iTID;
                    lstCheckedTag.Add(sTID);

                    //assign tag properties
                    if (arrChanged[2])
                    {
                        string NewTagName = row["TagName"].ToString();
                        if (!isNew)
                        {
                            dicTagByName.Remove(o.TagName.GetStringValue().ToUpper());
                        }
                        // Add follows the removal of the old key so a tag keeping its name is
                        // re-added without a duplicate-key error.
                        dicTagByName.Add(NewTagName.ToUpper(), sTID);
                        o.TagName.TheValue = NewTagName;
                        o.TagName.IsUserEntered = (bool)row["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        o.Description.TheValue = row["Description"];
                        o.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        // AveragePeriod and AverageTag are copied as raw cell values, each with
                        // its UserEntered flag.
                        o.AveragePeriod.TheValue = row["AveragePeriod"];
                        o.AveragePeriod.IsUserEntered = (bool)row["AveragePeriodUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        o.AverageTag.TheValue = row["AverageTag"];
                        o.AverageTag.IsUserEntered = (bool)row["AverageTagUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        o.TagType.TheValue = row["TagType"];
                        o.TagType.IsUserEntered = (bool)row["TagTypeUserEntered"];
                    }

                    // TagTypeS & o.TagType2 must have at least one common bit, for example 6 & 2
                    // gives 2, before the name is matched.
                    if (((TagTypeS & o.TagType2) > 0) && Regex.IsMatch(o.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstFiltedTag.Add(sTID);
                    }
                }
                if (lstFiltedTag.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstFiltedTag);
                }
                if (lstCheckedTag.Count > 0)
                {
                    // The stored order joins every row's TID with AOLConstants.StringSemicolon, so
                    // three rows give three entries.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstCheckedTag);
                }
                if (arrChanged[1])
                {
                    // The dangling-tag pass comes last and depends on Updated having been set for
                    // every row above.
                    DelDanglingTags();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported as text; no exception leaves this method.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (lstCheckedTag != null)
            {
                lstCheckedTag.Clear();
                lstCheckedTag = null;
            }
            if (lstFiltedTag != null)
            {
                lstFiltedTag.Clear();
                lstFiltedTag = null;
            }
            // The Routine suffix is added only to a non-empty message, so success still returns an
            // empty string.
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

    }
}
