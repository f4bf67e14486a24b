/*
 * Caches PatternTag records loaded from DataTable rows, keyed by AutoID string. Alongside the
 * cache it keeps a name index from upper-cased name to AutoID and a set of per-column order
 * strings inherited from GroupWithOrder. SetPatternTags is the load path: a bool array says which
 * columns changed, each changed column blanks its order string, rows update or create cached tags,
 * and the AutoID order is rebuilt from the rows read. With the full-reload flag set,
 * InitUpdateFlag first clears every Updated flag and DelDanglingPatternTags afterwards drops tags
 * no row marked, so the cache ends up matching the table. The other members read through these
 * caches for lookups by ID or name, filtered order lists, property access, grouping of PatternIDs
 * by TID and new default names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Data;
using System.Text.RegularExpressions;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// Cache of PatternTag objects keyed by their AutoID as a string. The order strings in
    /// m_arrOrder list those keys in the row order of the last load. dicPatternTagByName is keyed
    /// by the upper-cased name (pattern tags belong to no model).
    /// </summary>
    public class PatternTagsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Primary store; every other lookup in this class, including the name index, resolves to a
        /// key of this dictionary.
        /// </summary>
        public Dictionary<string, PatternTag> dicPatternTag;
        /// <summary>
        /// Maps an upper-cased Name to the AutoID key of dicPatternTag, so name lookups here ignore
        /// case.
        /// </summary>
        public Dictionary<string, string> dicPatternTagByName;
        private bool m_Disposed;

        /// <summary>
        /// Entries 0 to 17 of arrChanged stand for the columns in the order they are tested below.
        /// Entry 18 only forces the order strings to be invalidated. Entry 19 means the rows are
        /// the complete set, so cached tags missing from them are removed. The array needs at least
        /// 20 entries; a shorter one throws, and that exception comes back as the error string.
        /// Returns an empty string on success.
        /// </summary>
        public string SetPatternTags(DataTable rs, bool[] arrChanged)
        {
            string sError = "";
            PatternTag oPatternTag;
            string sAutoID;
            short iOrderIndex;
            var lstAutoID = new List<string>();
            try
            {
                // Both flags invalidate the cached orders before any row is read.
                if (arrChanged[18] || arrChanged[19])
                    InvalidateOrder();
                // Clearing every Updated flag first is what lets DelDanglingPatternTags tell which
                // cached tags did not appear in this load.
                if (arrChanged[19])
                    InitUpdateFlag();
                // An empty table with entry 19 set empties the cache, because every tag still has
                // Updated false.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[19])
                        DelDanglingPatternTags();
                }
                else
                {
                    // A changed column makes any order string sorted by that column stale, so each
                    // one is blanked before the rows are applied.
                    if (arrChanged[0])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "Name")] = "";
                    if (arrChanged[1])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "TID")] = "";
                    if (arrChanged[2])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "PatternID")] = "";
                    if (arrChanged[3])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "LinearizationTolerance")] = "";
                    if (arrChanged[4])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "SinglePointTolerance")] = "";
                    if (arrChanged[5])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "PatternPaddingFlexibility")] = "";
                    if (arrChanged[6])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MaximumTimeRange")] = "";
                    if (arrChanged[7])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MinHorizontalScaleSimilarity")] = "";
                    if (arrChanged[8])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MinVerticalScaleSimilarity")] = "";
                    if (arrChanged[9])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MinQualitativeSimilarity")] = "";
                    if (arrChanged[10])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MinQuantitativeSimilarity")] = "";
                    if (arrChanged[11])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "MinOverall")] = "";
                    if (arrChanged[12])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "WeightHorizontalScale")] = "";
                    if (arrChanged[13])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "WeightVerticalScale")] = "";
                    if (arrChanged[14])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "WeightShapeQualitative")] = "";
                    if (arrChanged[15])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "WeightShapeQuantitative")] = "";
                    if (arrChanged[16])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "Miscellaneous")] = "";
                    if (arrChanged[17])
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternTags", "AutoID")] = "";

                    // Rows whose AutoID is already cached update the existing object in place, so
                    // references held elsewhere see the new values. New AutoIDs get a new
                    // PatternTag. Only the columns flagged in arrChanged are copied.
                    foreach (DataRow oRow in rs.Rows)
                    {
                        sAutoID = oRow["AutoID"].ToString();
                        if (dicPatternTag.ContainsKey(sAutoID))
                        {
                            oPatternTag = dicPatternTag[sAutoID];
                        }
                        else
                        {
                            oPatternTag = new PatternTag();
                            dicPatternTag.Add(sAutoID, oPatternTag);
                        }

                        oPatternTag.Updated = true;
                        if (arrChanged[0])
                        {
                            if (oRow["Name"] == null)
                            {
                                oPatternTag.Name = "";
                            }
                            else
                            {
                                oPatternTag.Name = oRow["Name"].ToString();
                            }
                        }

                        // int.Parse throws on an empty or non-numeric value, and the bool casts
                        // below throw on a null database value. Either one ends the loop; rows
                        // already applied stay changed, and the message is returned.
                        if (arrChanged[1])
                            oPatternTag.TID = int.Parse(oRow["TID"].ToString());
                        if (arrChanged[2])
                            oPatternTag.PatternID = int.Parse(oRow["PatternID"].ToString());
                        if (arrChanged[3])
                        {
                            oPatternTag.LinearizationTolerance.TheValue = oRow["LinearizationTolerance"];
                            oPatternTag.LinearizationTolerance.IsUserEntered = (bool)oRow["LinearizationToleranceUserEntered"];
                        }

                        if (arrChanged[4])
                        {
                            oPatternTag.SinglePointTolerance.TheValue = oRow["SinglePointTolerance"];
                            oPatternTag.SinglePointTolerance.IsUserEntered = (bool)oRow["SinglePointToleranceUserEntered"];
                        }

                        if (arrChanged[5])
                        {
                            oPatternTag.PatternPaddingFlexibility.TheValue = oRow["PatternPaddingFlexibility"];
                            oPatternTag.PatternPaddingFlexibility.IsUserEntered = (bool)oRow["PatternPaddingFlexibilityUserEntered"];
                        }

                        if (arrChanged[6])
                        {
                            oPatternTag.MaximumTimeRange.TheValue = oRow["MaximumTimeRange"];
                            oPatternTag.MaximumTimeRange.IsUserEntered = (bool)oRow["MaximumTimeRangeUserEntered"];
                        }

                        if (arrChanged[7])
                        {
                            oPatternTag.MinHorizontalScaleSimilarity.TheValue = oRow["MinHorizontalScaleSimilarity"];
                            oPatternTag.MinHorizontalScaleSimilarity.IsUserEntered = (bool)oRow["MinHorizontalScaleSimilarityUserEntered"];
                        }

                        if (arrChanged[8])
                        {
                            oPatternTag.MinVerticalScaleSimilarity.TheValue = oRow["MinVerticalScaleSimilarity"];
                            oPatternTag.MinVerticalScaleSimilarity.IsUserEntered = (bool)oRow["MinVerticalScaleSimilarityUserEntered"];
                        }

                        if (arrChanged[9])
                        {
                            oPatternTag.MinQualitativeSimilarity.TheValue = oRow["MinQualitativeSimilarity"];
                            oPatternTag.MinQualitativeSimilarity.IsUserEntered = (bool)oRow["MinQualitativeSimilarityUserEntered"];
                        }

                        if (arrChanged[10])
                        {
                            oPatternTag.MinQuantitativeSimilarity.TheValue = oRow["MinQuantitativeSimilarity"];
                            oPatternTag.MinQuantitativeSimilarity.IsUserEntered = (bool)oRow["MinQuantitativeSimilarityUserEntered"];
                        }

                        if (arrChanged[11])
                        {
                            oPatternTag.MinOverall.TheValue = oRow["MinOverall"];
                            oPatternTag.MinOverall.IsUserEntered = (bool)oRow["MinOverallUserEntered"];
                        }

                        if (arrChanged[12])
                        {
                            oPatternTag.WeightHorizontalScale.TheValue = oRow["WeightHorizontalScale"];
                            oPatternTag.WeightHorizontalScale.IsUserEntered = (bool)oRow["WeightHorizontalScaleUserEntered"];
                        }

                        if (arrChanged[13])
                        {
                            oPatternTag.WeightVerticalScale.TheValue = oRow["WeightVerticalScale"];
                            oPatternTag.WeightVerticalScale.IsUserEntered = (bool)oRow["WeightVerticalScaleUserEntered"];
                        }

                        if (arrChanged[14])
                        {
                            oPatternTag.WeightShapeQualitative.TheValue = oRow["WeightShapeQualitative"];
                            oPatternTag.WeightShapeQualitative.IsUserEntered = (bool)oRow["WeightShapeQualitativeUserEntered"];
                        }

                        if (arrChanged[15])
                        {
                            oPatternTag.WeightShapeQuantitative.TheValue = oRow["WeightShapeQuantitative"];
                            oPatternTag.WeightShapeQuantitative.IsUserEntered = (bool)oRow["WeightShapeQuantitativeUserEntered"];
                        }

                        if (arrChanged[16])
                        {
                            oPatternTag.Miscellaneous.TheValue = oRow["Miscellaneous"];
                            oPatternTag.Miscellaneous.IsUserEntered = (bool)oRow["MiscellaneousUserEntered"];
                        }

                        if (arrChanged[17])
                            oPatternTag.AutoID = int.Parse(oRow["AutoID"].ToString());
                        // The AutoID is recorded for every row, even when column 17 is not
                        // flagged, so the order string below always covers all rows read.
                        lstAutoID.Add(sAutoID);
                        // Name index: upper-case name -> AutoID (pattern tags have no model ID).
                        if (arrChanged[0]) dicPatternTagByName[oPatternTag.Name.ToUpper()] = sAutoID;
                    }

                    // For example, rows with AutoID 5, 2 and 9 in that order give the
                    // semicolon-joined order string "5;2;9".
                    iOrderIndex = AOLSystemHelper.GetOrderIndex("PatternTags", "AutoID");
                    if (lstAutoID.Count > 0)
                    {
                        m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstAutoID);
                    }
                    else
                    {
                        m_arrOrder[iOrderIndex] = "";
                    }

                    if (arrChanged[19])
                        DelDanglingPatternTags();
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The temporary list is emptied whether or not the load failed.
            if (lstAutoID != null)
            {
                lstAutoID.Clear();
                lstAutoID = null;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Allocates 84 order slots, one per index that AOLSystemHelper.GetOrderIndex can return.
        /// They are invalidated before any load.
        /// </summary>
        public PatternTagsGroup()
        {
            m_arrOrder = new string[84];
            InvalidateOrder();
            dicPatternTag = new Dictionary<string, PatternTag>();
            dicPatternTagByName = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            string sError = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Managed dictionaries are cleared only on an explicit Dispose; from the finalizer they
        /// may already be collected, so they are left alone.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            if (bIsdisposing)
            {
                dicPatternTag.Clear();
                dicPatternTagByName.Clear();
            }
            m_Disposed = true;
        }

        ~PatternTagsGroup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Empties both dictionaries together, so the name index never points to AutoIDs that are
        /// no longer cached. Failures are thrown, not returned.
        /// </summary>
        public void ClearDictionary()
        {
            string sError = "";
            try
            {
                dicPatternTag.Clear();
                dicPatternTagByName.Clear();
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }

        /// <summary>
        /// Invalidates the order strings as well as emptying the dictionaries, so no stale order
        /// string lists removed AutoIDs.
        /// </summary>
        public void ClearCache()
        {
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Splits the stored order string for iOrderIndex and keeps, in the same order, only the
        /// IDs whose Name matches the regex built from sFilter, ignoring case. For example, order
        /// "5;2;9" with names "PTG-1", "Pump" and "PTG-3" and a pattern that matches names starting
        /// with "PTG" gives "5;9". An empty stored order is an error, but a filter that matches
        /// nothing returns an empty sIDs with no error.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string sError = "";
            string sFilterPattern;
            string[] arrIDs;
            var lstIDs = default(List<string>);
            sIDs = "";
            try
            {
                sError = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sError.Length == 0)
                {
                    sIDs = GetOrder(iOrderIndex);
                    if (sIDs.Length == 0)
                    {
                        sError = Resources.VariableListNotFound;
                    }
                    else
                    {
                        arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                        lstIDs = new List<string>();
                        for (int i = 0, loopTo = arrIDs.Length - 1; i <= loopTo; i++)
                        {
                            // An ID in the order string that is not in dicPatternTag throws, and
                            // the error is returned. In that case sIDs still holds the unfiltered
                            // order string.
                            var oPatternTag = dicPatternTag[arrIDs[i]];
                            if (Regex.IsMatch(oPatternTag.Name, sFilterPattern, RegexOptions.IgnoreCase))
                                lstIDs.Add(arrIDs[i]);
                        }

                        if (lstIDs.Count > 0)
                        {
                            sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
                        }
                        else
                        {
                            sIDs = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// sID is the AutoID key. An unknown key returns a localized error and leaves xObj null;
        /// otherwise the tag resolves the property itself.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sError = "";
            xObj = null;
            try
            {
                if (!dicPatternTag.ContainsKey(sID))
                {
                    sError = string.Format(Resources.IDNotRecognized, sID);
                }
                else
                {
                    sError = dicPatternTag[sID].GetProp(sPropertyName, out xObj);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Looks up the tag by its AutoID key and passes the write to PatternTag.SetProp, returning
        /// its error text. An unknown key returns an error without changing anything.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sError = "";
            try
            {
                if (!dicPatternTag.ContainsKey(sID))
                {
                    sError = string.Format(Resources.IDNotRecognized, sID);
                }
                else
                {
                    sError = dicPatternTag[sID].SetProp(sPropertyName, xObj);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// On success sNameOut holds the stored spelling of the name, with the double-quote
        /// replacement turned back into double quotes. For example, input "pump" can return "Pump".
        /// </summary>
        public string ValidateVarName(int iMID, string sName, out string sNameOut)
        {
            string sError = "";
            sNameOut = "";
            try
            {
                string sKey;
                string sNameModified;
                // Double quotes are replaced and the name upper-cased before the key is built, so
                // lookup ignores case. For example, "Ab" and "AB" give the same key.
                sNameModified = sName.Replace(@"""", AOLConstants.DoubleQuoteReplacement);
                sKey = sNameModified.ToUpper();
                if (!dicPatternTagByName.ContainsKey(sKey))
                {
                    sError = string.Format(Resources.VariableNameIsInvalid, sName);
                }
                else
                {
                    // The name index holds an AutoID, and the tag is then fetched from
                    // dicPatternTag to read its stored Name.
                    var oPatternTag = dicPatternTagByName[sKey];
                    sNameOut = dicPatternTag[oPatternTag].Name.Replace(AOLConstants.DoubleQuoteReplacement, @"""");
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Removals are gathered into lists first and applied after the loop, because removing from
        /// a Dictionary while enumerating it throws. Names are upper-cased on removal to match the
        /// keys of dicPatternTagByName.
        /// </summary>
        private void DelDanglingPatternTags()
        {
            string sError = "";
            var lstDanglingAutoID = default(List<string>);
            var lstDanglingKey = default(List<string>);
            try
            {
                if (dicPatternTag.Count > 0)
                {
                    lstDanglingAutoID = new List<string>();
                    lstDanglingKey = new List<string>();
                    foreach (var kv in dicPatternTag)
                    {
                        var oPatternTag = kv.Value;
                        if (!oPatternTag.Updated)
                        {
                            lstDanglingAutoID.Add(kv.Key);
                            if (oPatternTag.Name != null) lstDanglingKey.Add(oPatternTag.Name);
                        }
                    }

                    foreach (string item in lstDanglingAutoID)
                        dicPatternTag.Remove(item);
                    foreach (string item1 in lstDanglingKey)
                        dicPatternTagByName.Remove(item1.ToUpper());
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (lstDanglingAutoID != null)
            {
                lstDanglingAutoID.Clear();
                lstDanglingAutoID = null;
            }

            if (lstDanglingKey != null)
            {
                lstDanglingKey.Clear();
                lstDanglingKey = null;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }

        /// <summary>
        /// Must run before the rows of a full reload are applied. SetPatternTags sets Updated back
        /// to true for each row it reads.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sError = "";
            try
            {
                foreach (var oPatternTag in dicPatternTag.Values)
                    oPatternTag.Updated = false;
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }


        /// <summary>
        /// The key is the AutoID string. The tag is returned as its IProjectDataRecord interface,
        /// or a localized error comes back if the key is not cached.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sError = "";
            xPDR = null;
            try
            {
                if (!dicPatternTag.ContainsKey(sKey))
                {
                    sError = string.Format(Resources.KeyNotRecognized, sKey);
                }
                else
                {
                    xPDR = dicPatternTag[sKey];
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Groups PatternIDs by TID over every cached tag. For example, tags (TID 3, PatternID 7),
        /// (3, 8) and (4, 7) give {3: [7, 8], 4: [7]}. Repeated PatternIDs under one TID are kept,
        /// and list order follows the dictionary's enumeration.
        /// </summary>
        public string CollectInfoForDCRun(out Dictionary<int, List<int>> dicTIDSliceIDList)
        {
            string sError = "";
            dicTIDSliceIDList = new Dictionary<int, List<int>>();
            try
            {
                int iTID;
                foreach (PatternTag oPatternTag in dicPatternTag.Values)
                {
                    iTID = oPatternTag.TID;
                    if (!dicTIDSliceIDList.ContainsKey(iTID))
                        dicTIDSliceIDList.Add(iTID, new List<int>());
                    dicTIDSliceIDList[iTID].Add(oPatternTag.PatternID);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError != "")
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }

        /// <summary>
        /// Starts from the upper-cased names in the name index and asks NameUtils.GetDefaultName
        /// for a "PTG-" name not yet in the list. Each new name is added to the list, so the nCount
        /// results differ from each other too. The loop stops at the first error and returns it
        /// along with the names made so far. An nCount of 0 or less returns an empty list.
        /// </summary>
        public string GetDefaultName(int nCount, out List<string> lstDefaultName)
        {
            string sError = "";
            lstDefaultName = new List<string>();
            try
            {
                string sDefaultName;
                var lstVariableName = dicPatternTagByName.Keys.ToList();
                for (int i = 0; i <= nCount - 1; i++)
                {
                    sError = NameUtils.GetDefaultName(lstVariableName, "PTG-", out sDefaultName);
                    if (sError.Length > 0)
                        break;
                    lstDefaultName.Add(sDefaultName);
                    lstVariableName.Add(sDefaultName);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError != "")
                sError = sError + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sError;
        }
    }
}
