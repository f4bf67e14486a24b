/*
 * Caches bad-data-slice records in a dictionary keyed by the AutoID string and keeps, in the
 * inherited order array, a semicolon-separated list of their IDs. SetBadDataSliceTags is the load
 * path: a column-changed flag array decides which fields are copied from each DataTable row and
 * which order slots are reset. When flag 6 is set, the load first clears every Updated flag
 * through InitUpdateFlag and afterwards removes records no row touched. GetOrderEx narrows a
 * stored order to IDs whose SliceID_TID name matches a filter. GetProp, SetProp and
 * GetProjectDataRecord look up one record by key and delegate to it, and CollectInfoForDCRun
 * groups active records' SliceIDs by TID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class BadDataSliceTagsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Holds every record. Keys are the AutoID column's string form, which the order strings
        /// and the lookup methods also use.
        /// </summary>
        public Dictionary<string, BadDataSliceTag> dicBadDataSliceTag; // key - AutoID string
        /// <summary>
        /// Emptied together with the main dictionary; dangling-record removal looks names up in
        /// upper case.
        /// </summary>
        public Dictionary<string, string> dicBadDataSliceTagByName;

        private bool m_Disposed;

        //++MRC
        public string SetBadDataSliceTags(DataTable rs, bool[] arrChanged)
        {
            string sErrorMessage = "";
            BadDataSliceTag xBadDataSliceTag;
            string sIDIndex;
            short iIDIndex;
            List<string> lstID = new List<string>();

            try
            {
                // Flags 0 to 4 match TID, Active, SliceID, Miscellaneous and AutoID in the loop
                // below. Flags 5 and 6 only invalidate the order here, and 6 also starts the
                // update sweep. arrChanged needs at least seven entries, or the access throws and
                // is returned as an error.
                if (arrChanged[5] || arrChanged[6])
                {
                    InvalidateOrder();
                }
                if (arrChanged[6])
                {
                    // Clearing every Updated flag before the rows are read is what lets
                    // DelDanglingBadDataSliceTags find records absent from rs afterwards.
                    InitUpdateFlag();
                }

                // With no rows and flag 6 set, every flag is still false after InitUpdateFlag, so
                // all records are removed. The jump skips the order rebuild below, leaving the
                // AutoID slot untouched by this method.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[6])
                    {
                        DelDanglingBadDataSliceTags();
                    }
                    goto UseUpdatedPropertyOrderRatherThanIncomingPropertyOrder;
                }

                // Each changed column's order slot is emptied so a stale order for that column is
                // not reused; the AutoID slot is rebuilt below in any case.
                if (arrChanged[0])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "TID")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "Active")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "SliceID")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "Miscellaneous")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "AutoID")] = "";
                }

                foreach (DataRow xDataRow in rs.Rows)
                {
                    sIDIndex = xDataRow["AutoID"].ToString();
                    // An AutoID already present updates the existing record in place; a new one
                    // creates a record and adds it.
                    if (dicBadDataSliceTag.ContainsKey(sIDIndex))
                    {
                        xBadDataSliceTag = dicBadDataSliceTag[sIDIndex];
                    }
                    else
                    {
                        xBadDataSliceTag = new BadDataSliceTag();
                        dicBadDataSliceTag.Add(sIDIndex, xBadDataSliceTag);
                    }
                    // Marks the record as seen in this load whatever the flags are, so the sweep
                    // keeps it.
                    xBadDataSliceTag.Updated = true;
                    if (arrChanged[0])
                    {
                        // Int32.Parse of the text form throws FormatException for DBNull, which
                        // gives an empty string. The error ends the loop and is returned.
                        xBadDataSliceTag.TID = Int32.Parse(xDataRow["TID"].ToString());
                    }
                    if (arrChanged[1])
                    {
                        xBadDataSliceTag.Active.TheValue = xDataRow["Active"];
                        // The companion column must hold a boolean; the direct cast throws
                        // InvalidCastException for DBNull or any other type.
                        xBadDataSliceTag.Active.IsUserEntered = (bool)xDataRow["ActiveUserEntered"];
                    }
                    if (arrChanged[2])
                    {
                        xBadDataSliceTag.SliceID = Int32.Parse(xDataRow["SliceID"].ToString());
                    }
                    if (arrChanged[3])
                    {
                        xBadDataSliceTag.Miscellaneous.TheValue = xDataRow["Miscellaneous"];
                        xBadDataSliceTag.Miscellaneous.IsUserEntered = (bool)xDataRow["MiscellaneousUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        xBadDataSliceTag.AutoID = Int32.Parse(xDataRow["AutoID"].ToString());
                    }
                    // IDs are kept in row order, so the rebuilt order string follows rs.
                    lstID.Add(sIDIndex);
                }
                iIDIndex = AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "AutoID");
                if (lstID.Count > 0)
                {
                    // For rows with AutoID 7 and then 3, the slot becomes "7;3", joined with the
                    // project's semicolon constant.
                    m_arrOrder[iIDIndex] = string.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    m_arrOrder[iIDIndex] = "";
                }
                if (arrChanged[6])
                {
                    // Runs after all rows are marked, so only records missing from rs are removed.
                    DelDanglingBadDataSliceTags();
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            //Manage Memory
            UseUpdatedPropertyOrderRatherThanIncomingPropertyOrder:
            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }
            //End Memory Management
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        public BadDataSliceTagsGroup()
        {
            // The order array is sized here, before InvalidateOrder is called.
            m_arrOrder = new string[84];
            InvalidateOrder();
            dicBadDataSliceTag = new Dictionary<string, BadDataSliceTag>();
            dicBadDataSliceTagByName = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            string sErrorMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }


        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            // Only Dispose() clears the dictionaries; the finalizer path only sets the flag.
            if (bIsdisposing)
            {
                dicBadDataSliceTag.Clear();
                dicBadDataSliceTagByName.Clear();
            }
            m_Disposed = true;
        }

        ~BadDataSliceTagsGroup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Throws the wrapped error instead of returning it, unlike most methods here.
        /// </summary>
        public void ClearDictionary()
        {
            string sErrorMessage = "";

            try
            {
                dicBadDataSliceTag.Clear();
                dicBadDataSliceTagByName.Clear();
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }
        }


        public void ClearCache()
        {
            // Resets both the order and the records, so the next load starts from an empty cache.
            InvalidateOrder();
            ClearDictionary();
        }

        //Filtered Order
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string sErrorMessage = "";
            string sFilterPattern;
            string[] sIDArray;
            List<string> lstID = null;

            sIDs = "";
            try
            {
                // StringUtils.FilterToPattern turns the filter into a regular expression; a
                // non-empty result ends the call with sIDs empty.
                sErrorMessage = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sErrorMessage.Length > 0)
                {
                    goto EndGetFilteredIDs;
                }

                // An empty stored order is reported as an error, not as an empty result.
                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    sErrorMessage = Resources.VariableListNotFound;
                    goto EndGetFilteredIDs;
                }
                sIDArray = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstID = new List<string>();
                for (int i = 0; i < sIDArray.Length; i++)
                {
                    // The dictionary indexer throws KeyNotFoundException for an ID that is in the
                    // order but not in the cache. That comes back as an error, with sIDs still
                    // holding the unfiltered order.
                    var x = dicBadDataSliceTag[sIDArray[i]];
                    // Matching is against the SliceID_TID name, ignoring case, and the original
                    // order is kept. With pattern "^12_", the IDs of records named "12_5" and
                    // "12_9" pass and "3_5" does not.
                    if (Regex.IsMatch(x.GetVarFullName(), sFilterPattern, RegexOptions.IgnoreCase))
                    {
                        lstID.Add(sIDArray[i]);
                    }
                }
                if (lstID.Count > 0)
                {
                    sIDs = string.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    // No match gives an empty sIDs and no error message, unlike the empty-order
                    // case.
                    sIDs = "";
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            //Manage Dynamic Variables
            EndGetFilteredIDs:
            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }
            //End Dynamic Variable Management
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sErrorMessage = "";

            xObj = null;
            try
            {
                // A missing ID returns a localized IDNotRecognized message with xObj left null;
                // otherwise the record's own GetProp resolves the column.
                if (!dicBadDataSliceTag.ContainsKey(sID))
                {
                    sErrorMessage = string.Format(Resources.IDNotRecognized, sID);
                    goto EndGetProp;
                }
                sErrorMessage = dicBadDataSliceTag[sID].GetProp(sPropertyName, out xObj);
                if (sErrorMessage.Length > 0)
                {
                    goto EndGetProp;
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetProp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sErrorMessage = "";

            try
            {
                // Uses the same lookup rule as GetProp. The record's SetProp chooses between
                // setting an AOLFieldValue's TheValue and setting the field directly.
                if (!dicBadDataSliceTag.ContainsKey(sID))
                {
                    sErrorMessage = string.Format(Resources.IDNotRecognized, sID);
                    goto EndSetProp;
                }
                sErrorMessage = dicBadDataSliceTag[sID].SetProp(sPropertyName, xObj);
                if (sErrorMessage.Length > 0)
                {
                    goto EndSetProp;
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndSetProp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Removes every record whose Updated flag is false. Keys are collected first because
        /// removing while enumerating the dictionary would throw.
        /// </summary>
        private void DelDanglingBadDataSliceTags()
        {
            string sErrorMessage = "";
            List<string> lstIDDangle = null;
            List<string> lstDanglingName = null;

            try
            {
                // An empty cache skips the sweep; the lists stay null, and the cleanup below
                // checks for that.
                if (dicBadDataSliceTag.Count == 0)
                {
                    goto EndDelDanglingBadDataSliceTags;
                }
                lstIDDangle = new List<string>();
                lstDanglingName = new List<string>();

                foreach (KeyValuePair<string, BadDataSliceTag> kv in dicBadDataSliceTag)
                {
                    if (!kv.Value.Updated)
                    {
                        lstIDDangle.Add(kv.Key);

                    }
                }
                foreach (string sID in lstIDDangle)
                {
                    dicBadDataSliceTag.Remove(sID);
                }

                foreach (string sTagName in lstDanglingName)
                {
                    dicBadDataSliceTagByName.Remove(sTagName.ToUpper());
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndDelDanglingBadDataSliceTags:
            if (lstIDDangle != null)
            {
                lstIDDangle.Clear();
                lstIDDangle = null;
            }
            if (lstDanglingName != null)
            {
                lstDanglingName.Clear();
                lstDanglingName = null;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Throws instead of returning, so a failure inside SetBadDataSliceTags lands in
                // that method's catch and comes back wrapped twice.
                throw new Exception(sErrorMessage);
            }
        }

        /// <summary>
        /// Records whose flag stays false are removed by the next load with flag 6 set.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sErrorMessage = "";

            try
            {
                foreach (BadDataSliceTag xTag in dicBadDataSliceTag.Values)
                {
                    xTag.Updated = false;
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }
        }

        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sErrorMessage = "";

            xPDR = null;
            try
            {
                // Keys are the AutoID strings. A miss returns KeyNotRecognized with xPDR left
                // null.
                if (!dicBadDataSliceTag.ContainsKey(sKey))
                {
                    sErrorMessage = string.Format(Resources.KeyNotRecognized, sKey);
                    goto EndGetProjectDataRecord;
                }
                xPDR = dicBadDataSliceTag[sKey];
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetProjectDataRecord:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        //Make a TID-Slice ID Table for each DC runs//Bad Data Slice
        public string CollectInfoForDCRun(out Dictionary<int, List<int>> dicTIDSliceIDList)
        {
            string sErrorMessage = "";
            int iTID;

            // The output dictionary is created before the try, so callers always get a non-null
            // result, which may be partial if an error is returned.
            dicTIDSliceIDList = new Dictionary<int, List<int>>();
            try
            {
                foreach (BadDataSliceTag xTag in dicBadDataSliceTag.Values)
                {
                    // Inactive records are skipped. Active ones are grouped by TID in dictionary
                    // enumeration order, keeping duplicates, so active records (TID 1, slice 4),
                    // (1, 9) and (2, 4) give {1: [4, 9], 2: [4]}.
                    if (xTag.Active.GetBoolValue())
                    {
                        iTID = xTag.TID;
                        if (!dicTIDSliceIDList.ContainsKey(iTID))
                        {
                            dicTIDSliceIDList.Add(iTID, new List<int>());
                        }
                        dicTIDSliceIDList[iTID].Add(xTag.SliceID);
                    }
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage != "")
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
        //~Make a TID-Slice ID Table for each DC runs//Bad Data Slice

    }
}
