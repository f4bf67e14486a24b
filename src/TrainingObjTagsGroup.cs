/*
 * Keeps an in-memory cache of TrainingObjTag objects keyed by AutoID text, with a second index
 * from upper-cased full name to AutoID, and keeps the inherited sort-order strings in step with
 * that cache. SetTrainingObjTags is the main entry point. It takes a DataTable of rows plus
 * per-field change flags, clears the affected order slots, copies only the flagged columns into
 * cached objects, re-indexes names and then drops cached tags that no row touched. The Updated
 * flag on each tag is state shared by InitUpdateFlag, the row loop and DelDanglingTrainingObjTags,
 * so within one call those three must run in that order. Lookups such as GetProp, SetProp,
 * GetOrderEx and GetProjectDataRecord report failure as returned error text, while the clear and
 * flag helpers throw instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    // =======================================================================================================================================
    /// <summary>
    ///   Class handles Request to Dictionary of TrainingObjTag objects
    /// </summary>
    // =======================================================================================================================================
    public class TrainingObjTagsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        // Public Data
        // '''''''''''
        public Dictionary<string, TrainingObjTag> dicTrainingObjTag;	// Key = AutoID, Value = TrainingObjTag object
        /// <summary>
        /// Each key is GetVarFullName() upper-cased, so a lookup must upper-case its name the same
        /// way, and each value is a key of dicTrainingObjTag. The two dictionaries have to be
        /// changed together, as SetTrainingObjTags and DelDanglingTrainingObjTags do, or a name can
        /// point at a missing tag.
        /// </summary>
        public Dictionary<string, string> dicTrainingObjTagByName;		// Key = Full Name, Value = AutoID

        // Private Data
        // ''''''''''''
        private bool m_Disposed;

        // =======================================================================================================================================
        /// <summary>
        ///   Sets the training object tags based on the rows and change flags passed in
        /// </summary>
        // =======================================================================================================================================
        public string SetTrainingObjTags(DataTable rs, bool[] arrChanged)
        {
            // Error text to return, where an empty string means success; every failure, including
            // exceptions thrown by the helpers called below, ends up here rather than leaving the
            // method.
            string sRoutine = "";
            TrainingObjTag xTrainingObjTag;
            string sAutoID;
            bool bIsNew;
            short iIdx;
            // AutoIDs of the incoming rows in DataTable order; after the loop they are written out
            // as one order string.
            List<string> lstID = new List<string>();

            try
            {
                // Invalidate all Orders if there is an ORDER or a CREATE or DELETE change
                // Also init updated flags
                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Order] || arrChanged[(int)TrainingObjTagsGroupFieldNames.CreateDelete])
                    InvalidateOrder();

                // Resetting every Updated flag to false before the row loop is what lets
                // DelDanglingTrainingObjTags find deleted tags: each row sets its tag back to
                // true, and any tag still false afterwards had no row. Without the CreateDelete
                // flag neither the reset nor the removal runs, so nothing is deleted.
                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CreateDelete])
                    InitUpdateFlag();

                // If there are no records, we may have deleted ALL records for the case, invalidate the related orders
                // Delete any dangling TrainingObjTags
                if (rs.Rows.Count == 0)
                {
                    // This runs whatever flags are set, so an empty DataTable always leaves the
                    // orders invalidated.
                    InvalidateOrder();

                    // Worked case: with CreateDelete set and zero rows, InitUpdateFlag has just
                    // cleared every flag and no row sets one back, so every cached tag and its
                    // name entry are removed.
                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CreateDelete])
                        DelDanglingTrainingObjTags();

                    // Jumping to ExitProc skips the row loop and the write of the order string
                    // after it, so that slot keeps whatever InvalidateOrder left in it.
                    goto ExitProc;
                }

                // Invalidate all relevant sorted orders if there is a field level change
                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Name])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "Name")] = "";

                // Each changed column blanks only the order slot that GetOrderIndex returns for
                // that column, so orders sorted by untouched columns stay cached; every index used
                // here must fall inside the 84 slots allocated in the constructor.
                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Description])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "Description")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.TID])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "TID")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Include])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "Include")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.VID])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "VID")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.IsIndependent])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "IsIndependent")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarName])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "CustomVarName")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarUnitType])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "CustomVarUnitType")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarPhysicalTypeDisplayName])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "CustomVarPhysicalTypeDisplayName")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarUnits])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "CustomVarUnits")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.IsCustomVar])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "IsCustomVar")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.TrainingObjID])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "TrainingObjID")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Miscellaneous])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "Miscellaneous")] = "";

                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.AutoID])  // Should NEVER happen.. AutoIDs can be created but never changed
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("TrainingObjTags", "AutoID")] = "";
                //-------------------------------------------------------------------------------------------
                // Update all TrainingObjTags
                //-------------------------------------------------------------------------------------------
                foreach (DataRow dr in rs.Rows)
                {
                    // bIsNew decides below whether the tag gets a fresh name-index entry or has
                    // its existing entry replaced.
                    bIsNew = false;
                    // The AutoID cell is read as text because both dictionaries key and point by
                    // string; an AutoID of 7 becomes the key "7".
                    sAutoID = dr["AutoID"].ToString();

                    // Get *reference* to the TrainingObjTag Object in the Dictionary
                    // If that TrainingObjTag is NEW, create one and add to the dictionary
                    if (dicTrainingObjTag.ContainsKey(sAutoID))
                    {
                        // The cached object is changed in place, so a caller already holding this
                        // reference sees the new field values.
                        xTrainingObjTag = dicTrainingObjTag[sAutoID];
                    }
                    else
                    {
                        // A new tag starts with its constructor defaults, and only the columns
                        // flagged in arrChanged are copied into it below, so the unflagged fields
                        // of a new tag keep those defaults.
                        xTrainingObjTag = new TrainingObjTag();
                        dicTrainingObjTag.Add(sAutoID, xTrainingObjTag);
                        bIsNew = true;	// mark this TrainingObjTag as new, to update related dictionaries
                    }

                    // Update the Updated flag, this is used to overwrite an existing object during updated
                    xTrainingObjTag.Updated = true;

                    // -------------------------------------
                    // Set all TrainingObjTag fields
                    // -------------------------------------
                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Name])
                    {
                        // Each flagged field copies the raw cell into TheValue and the matching
                        // ...UserEntered column into IsUserEntered. That column must hold a bool:
                        // a DBNull cell makes the cast throw, and the whole call then returns
                        // error text with the later rows unprocessed.
                        xTrainingObjTag.Name.TheValue = dr["Name"];
                        xTrainingObjTag.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Description])
                    {
                        xTrainingObjTag.Description.TheValue = dr["Description"];
                        xTrainingObjTag.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.TID])
                    {
                        xTrainingObjTag.TID.TheValue = dr["TID"];
                        xTrainingObjTag.TID.IsUserEntered = (bool)dr["TIDUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Include])
                    {
                        xTrainingObjTag.Include.TheValue = dr["Include"];
                        xTrainingObjTag.Include.IsUserEntered = (bool)dr["IncludeUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.VID])
                    {
                        xTrainingObjTag.VID.TheValue = dr["VID"];
                        xTrainingObjTag.VID.IsUserEntered = (bool)dr["VIDUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.IsIndependent])
                    {
                        xTrainingObjTag.IsIndependent.TheValue = dr["IsIndependent"];
                        xTrainingObjTag.IsIndependent.IsUserEntered = (bool)dr["IsIndependentUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarName])
                    {
                        xTrainingObjTag.CustomVarName.TheValue = dr["CustomVarName"];
                        xTrainingObjTag.CustomVarName.IsUserEntered = (bool)dr["CustomVarNameUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarUnitType])
                    {
                        xTrainingObjTag.CustomVarUnitType.TheValue = dr["CustomVarUnitType"];
                        xTrainingObjTag.CustomVarUnitType.IsUserEntered = (bool)dr["CustomVarUnitTypeUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarPhysicalTypeDisplayName])
                    {
                        // This value will ALWAYS be displayed,
                        // not blank, so for display-only member variable we *always* need to set it
                        if (dr["CustomVarPhysicalTypeDisplayName"] == null)
                            xTrainingObjTag.CustomVarPhysicalTypeDisplayName = "";
                        else
                            xTrainingObjTag.CustomVarPhysicalTypeDisplayName = dr["CustomVarPhysicalTypeDisplayName"].ToString();
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CustomVarUnits])
                    {
                        xTrainingObjTag.CustomVarUnits.TheValue = dr["CustomVarUnits"];
                        xTrainingObjTag.CustomVarUnits.IsUserEntered = (bool)dr["CustomVarUnitsUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.IsCustomVar])
                    {
                        xTrainingObjTag.IsCustomVar.TheValue = dr["IsCustomVar"];
                        xTrainingObjTag.IsCustomVar.IsUserEntered = (bool)dr["IsCustomVarUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.TrainingObjID])
                    {
                        // TrainingObjID is parsed from the cell text, so the cell must hold an
                        // integer; an empty or non-numeric cell throws FormatException and ends
                        // the call with error text. GetTrainingObjTags filters on this value.
                        xTrainingObjTag.TrainingObjID = int.Parse(dr["TrainingObjID"].ToString());
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Miscellaneous])
                    {
                        xTrainingObjTag.Miscellaneous.TheValue = dr["Miscellaneous"];
                        xTrainingObjTag.Miscellaneous.IsUserEntered = (bool)dr["MiscellaneousUserEntered"];
                    }

                    if (arrChanged[(int)TrainingObjTagsGroupFieldNames.AutoID])  // Should NEVER happen.. AutoIDs can be created but never changed
                        xTrainingObjTag.AutoID = int.Parse(dr["AutoID"].ToString());
                    // -------------------------------------

                    // A new tag's ByName entry maps the upper-cased full name to the AutoID text
                    // key; an existing tag is re-indexed when Name or the training object changes.
                    // A full name already in the dictionary makes Add throw, which ends the call
                    // with error text.
                    if (bIsNew)
                        dicTrainingObjTagByName.Add(xTrainingObjTag.GetVarFullName().ToUpper(), sAutoID);
                    else if (arrChanged[(int)TrainingObjTagsGroupFieldNames.Name] || arrChanged[(int)TrainingObjTagsGroupFieldNames.TrainingObjID])
                    {
                        // The full name is computed after the new Name and TrainingObjID values
                        // were copied above, so it reflects this row.
                        string sNewName = xTrainingObjTag.GetVarFullName().ToUpper();
                        // Old entries are found by value, scanning every key, because the previous
                        // full name is no longer known once Name has been overwritten. The keys
                        // are copied to a list first, since removing from a Dictionary while
                        // enumerating it throws.
                        foreach (string sOldName in new List<string>(dicTrainingObjTagByName.Keys))
                        {
                            if (dicTrainingObjTagByName[sOldName] == sAutoID) dicTrainingObjTagByName.Remove(sOldName);
                        }
                        // If another tag already owns the new full name, Add throws after this
                        // tag's old entry was removed, so the tag is left with no name entry and
                        // the call returns error text.
                        dicTrainingObjTagByName.Add(sNewName, sAutoID);
                    }

                    lstID.Add(sAutoID);
                } // Each TrainingObjTag in selection

                // The AutoIDs are stored in row order under the order index for Variables/Name.
                // For example, rows with AutoIDs 7 then 3 put those two IDs in the slot, in that
                // order, joined by AOLConstants.StringSemicolon; GetOrderEx later splits that
                // string on the matching character array.
                iIdx = AOLSystemHelper.GetOrderIndex("Variables", "Name");
                if (lstID.Count > 0)
                    m_arrOrder[iIdx] = string.Join(AOLConstants.StringSemicolon, lstID);
                else
                    m_arrOrder[iIdx] = "";

                // Remove dangling TrainingObjTags
                if (arrChanged[(int)TrainingObjTagsGroupFieldNames.CreateDelete])
                    DelDanglingTrainingObjTags();
            }
            catch (Exception ex)
            {
                // Any exception, whether from a cast, a parse, a duplicate key or a throwing
                // helper, becomes message plus stack trace here. Processing stops at that row, so
                // earlier rows are already applied and dangling tags are not removed on this call.
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Reached on success, on the empty-table exit and after a caught exception; on every
            // path the ID list is released before returning.
            ExitProc:
            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }
            // On failure the text gains a Routine= line with the reflected class name and the
            // method signature, so a caller can tell which routine failed.
            if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }
        // =======================================================================================================================================
        /// <summary>
        ///   Initializes the SET handler
        /// </summary>
        // =======================================================================================================================================
        public TrainingObjTagsGroup()
        {
            // Initialize the vectors that keep SOC for TrainingObjTags blocks that may get invalidated when
            // Individual TrainingObjTag get changed in a way that cannot be determined from the change itself, such as
            // additions and deletions
            m_arrOrder = new string[84];
            // InvalidateOrder runs only after the 84-slot array exists, before any data arrives.
            InvalidateOrder();

            // Initialize dictionaries
            dicTrainingObjTag = new Dictionary<string, TrainingObjTag>();
            // Both dictionaries start empty and are filled by SetTrainingObjTags. No method here
            // checks them for null, so they must exist before any other call.
            dicTrainingObjTagByName = new Dictionary<string, string>();
        }

        /// <summary>
        /// Dispose(true) clears both dictionaries once, and GC.SuppressFinalize keeps the finalizer
        /// from running afterwards. Failure text built here is neither returned nor thrown, so
        /// callers never see an exception from Dispose.
        /// </summary>
        public void Dispose()
        {
            string sRoutine = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            // m_Disposed makes repeated calls do nothing.
            if (m_Disposed)
                return;

            // Only an explicit Dispose clears the dictionaries; the finalizer passes false and
            // only marks the object disposed.
            if (bIsdisposing)
            {
                dicTrainingObjTag.Clear();
                dicTrainingObjTagByName.Clear();
            }
            m_Disposed = true;
        }

        ~TrainingObjTagsGroup()
        {
            Dispose(false);
        }

        // =======================================================================================================================================
        /// <summary>
        ///   Clears the dictionaries
        /// </summary>
        // =======================================================================================================================================
        public void ClearDictionary()
        {
            // Unlike SetTrainingObjTags, this method throws on failure instead of returning text,
            // as do InitUpdateFlag and DelDanglingTrainingObjTags.
            string sRoutine = "";

            try
            {
                dicTrainingObjTag.Clear();
                dicTrainingObjTagByName.Clear();
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRoutine.Length > 0)
            {
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRoutine);
            }

        }

        /// <summary>
        /// Drops both the cached orders and the cached objects, so the next SetTrainingObjTags call
        /// treats every row as a new tag.
        /// </summary>
        public void ClearCache()
        {
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Returns in sIDs those IDs of one stored order whose tag Name matches sFilter, keeping
        /// the stored sequence. The return value is error text, empty on success.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string sRoutine = "";
            string sPattern;
            string[] vKey;
            List<string> Keys = null;
            sIDs = "";

            try
            {
                // First take care of all / or all * cases
                sRoutine = StringUtils.FilterToPattern(sFilter, out sPattern);
                // A filter that FilterToPattern rejects ends the call with its text while sIDs is
                // still empty.
                if (sRoutine.Length > 0) goto ExitProc;

                // Get the order to start with
                // This order when gotten, will be from the dictionary and NOT from the database table as Fields have been changed individually
                sIDs = GetOrder(iOrderIndex);
                // An empty order slot is reported as an error, so the order must be populated, for
                // example by SetTrainingObjTags, before it can be filtered.
                if (sIDs.Length == 0)
                {
                    sRoutine = Resources.VariableListNotFound;
                    goto ExitProc;
                }

                // Process each ID until we reach the end of the semicolon-delimited list
                vKey = sIDs.Split(AOLConstants.CharArraySemicolon);
                Keys = new List<string>();
                for (int i = 0; i < vKey.Length; i++)
                {
                    // Every ID in the order must still be a key in dicTrainingObjTag. The indexer
                    // throws for a missing one, and the catch then returns error text while sIDs
                    // still holds the unfiltered list.
                    TrainingObjTag xTrainingObjTag = dicTrainingObjTag[vKey[i]];
                    if (StringUtils.IsVarNamesMatchFilter(xTrainingObjTag.Name.GetStringValue(), sPattern))
                    {
                        Keys.Add(vKey[i]);
                    }
                }

                if (Keys.Count > 0)
                {
                    // Worked example: with the order holding IDs 4, 9 and 2, and only tag 9
                    // matching, sIDs becomes just 9. If none match, sIDs is empty but the return
                    // value is also empty, meaning success.
                    sIDs = String.Join(AOLConstants.StringSemicolon, Keys);
                }
                else
                    sIDs = "";
            }
            catch (Exception Exception)
            {
                sRoutine = Exception.Message + "\r\n" + Exception.StackTrace;
            }

        ExitProc:
            if (Keys != null)
            {
                Keys.Clear();
                Keys = null;
            }

            if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }

        // =======================================================================================================================================
        /// <summary>
        /// Return the property of the object represented by key/sID
        /// </summary>
        ///
        /// <param name="sID">
        /// The unique ID
        /// </param>
        ///
        /// <param name="sPropertyName">
        /// Name of an field name or some other specially named field (special) that we can derive info from that an TrainingObjTag instance
        /// </param>
        ///
        /// <param name="xObj">
        /// This holds the requested property that is the returned parameter
        /// </param>
        ///
        /// <returns>
        /// Returns STRING of "" for success, otherwise, returns an error description + "\r\n" + a trace route
        /// </returns>
        // =======================================================================================================================================
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sRoutine = "";

            xObj = null;

            try
            {
                // An unknown ID returns IDNotRecognized text and leaves xObj null; otherwise the
                // tag's own GetProp resolves the property and its error text is passed on.
                if (!dicTrainingObjTag.ContainsKey(sID))
                {
                    sRoutine = string.Format(Resources.IDNotRecognized, sID);
                    goto ExitProc;
                }

                // If program reaches here, the ID is in dictionary
                // Call TrainingObjTag's get prop routine
                sRoutine = dicTrainingObjTag[sID].GetProp(sPropertyName, out xObj);
                if (sRoutine.Length > 0)
                    goto ExitProc;
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitProc:
            if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }

        // =======================================================================================================================================
        /// <summary>
        ///   Like get prop, but passes the value to the TrainingObjTag.SetProp routine
        /// </summary>
        // =======================================================================================================================================
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sRoutine = "";

            try
            {
                // An unknown ID returns IDNotRecognized text. Because the name index is not
                // touched, changing Name or TrainingObjID this way leaves dicTrainingObjTagByName
                // keyed by the old full name until SetTrainingObjTags re-indexes the tag.
                if (!dicTrainingObjTag.ContainsKey(sID))
                {
                    sRoutine = string.Format(Resources.IDNotRecognized, sID);
                    goto ExitProc;
                }

                // If program reaches here, the ID is in dictionary
                // Call TrainingObjTag's set prop routine
                //
                // NOTE THAT WE DID NOT DO ANYTHING WITH DICTIONARY VIA ID
                sRoutine = dicTrainingObjTag[sID].SetProp(sPropertyName, xObj);
                if (sRoutine.Length > 0)
                    goto ExitProc;
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitProc:
            if (sRoutine.Length > 0)
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }

        /// <summary>
        /// Removes each cached tag whose Updated flag is still false, together with its name entry.
        /// It relies on InitUpdateFlag having cleared all flags and on the row loop having set them
        /// again for tags still present.
        /// </summary>
        private void DelDanglingTrainingObjTags()
        {
            string sRoutine = "";
            List<string> lstKeyToDel = null;
            List<string> lstNameToDel = null;

            try
            {
                // With an empty cache there is nothing to remove, and the work lists are never
                // created.
                if (dicTrainingObjTag.Count == 0)
                    goto ExitProc;

                lstKeyToDel = new List<string>();
                lstNameToDel = new List<string>();

                // Do the work :
                foreach (KeyValuePair<string, TrainingObjTag> kv in dicTrainingObjTag)
                {
                    TrainingObjTag xTrainingObjTag = kv.Value;
                    // Delete dangling records
                    if (!xTrainingObjTag.Updated)
                    {
                        // Keys and names are collected first and removed after the loop, because
                        // removing from a Dictionary while enumerating it throws.
                        lstKeyToDel.Add(kv.Key);
                        lstNameToDel.Add(xTrainingObjTag.GetVarFullName());
                    }
                }

                // Now go over and do the actual delete
                foreach (string sItem in lstKeyToDel)
                    dicTrainingObjTag.Remove(sItem);

                // Names are upper-cased to match how SetTrainingObjTags built the index keys;
                // Remove on a name that is absent from the index just returns false.
                foreach (string sItem in lstNameToDel)
                    dicTrainingObjTagByName.Remove(sItem.ToUpper());
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitProc:

            if (lstKeyToDel != null)
            {
                lstKeyToDel.Clear();
                lstKeyToDel = null;
            }

            if (lstNameToDel != null)
            {
                lstNameToDel.Clear();
                lstNameToDel = null;
            }

            if (sRoutine.Length > 0)
            {
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // SetTrainingObjTags catches this exception and returns its text.
                throw new Exception(sRoutine);
            }
        }
        //-----------------------------------------------------------------------------------
        // Go through the cache and initialize the Updated flag
        //-----------------------------------------------------------------------------------
        public void InitUpdateFlag()
        {
            string sRoutine = "";

            try
            {
                // Any tag not set back to true before DelDanglingTrainingObjTags next runs will be
                // removed by it.
                foreach (TrainingObjTag xTrainingObjTag in dicTrainingObjTag.Values)
                {
                    xTrainingObjTag.Updated = false;
                }
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRoutine.Length > 0)
            {
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRoutine);
            }
        }

        // =======================================================================================================================================
        /// <summary>
        ///   Gets the project data record.
        /// </summary>
        // =======================================================================================================================================
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sRoutine = "";
            xPDR = null;

            try
            {
                // Returns the cached TrainingObjTag itself as IProjectDataRecord, so changes made
                // through it alter the cache. An unknown key returns KeyNotRecognized text and a
                // null record.
                if (!dicTrainingObjTag.ContainsKey(sKey))
                {
                    sRoutine = string.Format(Resources.KeyNotRecognized, sKey);
                    goto ExitProc;
                }

                xPDR = dicTrainingObjTag[sKey];
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitProc:

            if (sRoutine.Length > 0)
        sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }

        public string GetTrainingObjTags(int iTrainingObjectID, out List<string> lstTrainingObjTagID)
        {
            string sRoutine = "";
            // The list is created before the try, so callers always get a non-null list, which is
            // empty when no tag matches.
            lstTrainingObjTagID = new List<string>();

            try
            {
                foreach (TrainingObjTag tTrainingObjTag in dicTrainingObjTag.Values)
                {
                    // Linear scan over every cached tag, comparing the parsed TrainingObjID.
                    if (tTrainingObjTag.TrainingObjID == iTrainingObjectID)
                    {

                        // The IDs come from each tag's AutoID field rather than from the
                        // dictionary key, and SetTrainingObjTags writes that field only when the
                        // AutoID flag is set.
                        lstTrainingObjTagID.Add(tTrainingObjTag.AutoID.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                sRoutine = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRoutine != "")
                sRoutine = sRoutine + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sRoutine;
        }

    } // Class TrainingObjTagsGroup
} // Namespace WelraRel
