/*
 * Keeps loaded Pattern records in two maps, AutoID text to Pattern and upper-cased name to AutoID
 * text, and cached ID lists in the m_arrOrder slots of its GroupWithOrder base. SetPatterns is the
 * load path: it applies a DataTable plus per-column change flags, marks which records were seen,
 * rebuilds the AutoID order slot and drops records no longer present. Lookups, filtered ID lists,
 * property access, name validation and default names all read these two maps, so they must stay in
 * step. SetPatterns and the lookups return an error message that is empty on success;
 * DelDanglingPatterns, InitUpdateFlag, ClearDictionary and NameExists throw instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Text.RegularExpressions;

namespace WelraRel
{
    public class PatternsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// AutoID text to Pattern; the key is the row's AutoID column as text, such as '12'.
        /// </summary>
        public Dictionary<string, Pattern> dicPattern;
        /// <summary>
        /// Upper-cased pattern name to AutoID text; added in SetPatterns and removed when the name
        /// changes or the pattern is dropped.
        /// </summary>
        public Dictionary<string, string> dicPatternByName;
        private bool m_Disposed;

        /// <summary>
        /// arrChanged is indexed by enuPatternFields and says which columns were reloaded and
        /// whether the record set (Records) or ordering (Order) changed; rs must carry each flagged
        /// column and its matching ...UserEntered boolean column, plus AutoID, which is read for
        /// every row.
        /// </summary>
        public string SetPatterns(DataTable rs, bool[] arrChanged)
        {
            string Msg = "";
            Pattern APattern;
            string sTemp;
            bool bNew;
            short xOrderIndex;
            List<string> lstAutoIDs = new List<string>();

            try
            {
                if (arrChanged[(int) enuPatternFields.Order] || arrChanged[(int) enuPatternFields.Records])
                    InvalidateOrder();

                // Every known pattern is marked not updated before the rows are walked; each row
                // found marks its pattern again, and DelDanglingPatterns at the end removes the
                // rest. With patterns 1, 2 and 3 loaded and rows 1 and 3 returned, pattern 2 is
                // removed.
                if (arrChanged[(int) enuPatternFields.Records])
                    InitUpdateFlag();

                // Handle the case where the loaded ResultSet is empty (no recs)
                if (rs.Rows.Count == 0)
                {
                    // With no rows every pattern stays not updated when Records is flagged, so
                    // DelDanglingPatterns empties both maps; without that flag nothing is removed.
                    InvalidateOrder();
                    if (arrChanged[(int) enuPatternFields.Records])
                        DelDanglingPatterns();
                    goto Cleanup;
                }

                // Each reloaded column clears its order slot so a cached list for it is rebuilt
                // later; the AutoID slot is rebuilt below in any case.
                if (arrChanged[(int) enuPatternFields.Name])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "Name")] = "";
                if (arrChanged[(int) enuPatternFields.Description])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "Description")] = "";
                if (arrChanged[(int) enuPatternFields.StartTime])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "StartTime")] = "";
                if (arrChanged[(int) enuPatternFields.EndTime])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "EndTime")] = "";
                if (arrChanged[(int) enuPatternFields.Miscellaneous])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "Miscellaneous")] = "";
                if (arrChanged[(int) enuPatternFields.AutoID])
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Patterns", "AutoID")] = "";

                foreach (DataRow dr in rs.Rows)
                {
                    bNew = false;
                    // A row whose AutoID text is already mapped updates that existing Pattern in
                    // place.
                    sTemp = dr["AutoID"].ToString();
                    // See if structure has already been added
                    if (dicPattern.ContainsKey(sTemp))
                        APattern = dicPattern[sTemp];
                    else
                    {
                        APattern = new Pattern();
                        dicPattern.Add(sTemp, APattern);
                        bNew = true;
                    }

                    APattern.Updated = true;
                    if (arrChanged[(int) enuPatternFields.Name])
                    {
                        // The old name must leave the name map before the new one is read, or its
                        // key would keep pointing at this AutoID.
                        if (!bNew) dicPatternByName.Remove(APattern.Name.GetStringValue().ToUpper());
                        APattern.Name.TheValue = dr["Name"];
                        // The cast needs a boolean in NameUserEntered; a DBNull there throws, and
                        // the catch returns the message with earlier rows already applied.
                        APattern.Name.IsUserEntered = (bool) dr["NameUserEntered"];
                    }

                    if (arrChanged[(int) enuPatternFields.Description])
                    {
                        APattern.Description.TheValue = dr["Description"];
                        APattern.Description.IsUserEntered = (bool) dr["DescriptionUserEntered"];
                    }

                    if (arrChanged[(int) enuPatternFields.StartTime])
                    {
                        APattern.StartTime.TheValue = dr["StartTime"];
                        APattern.StartTime.IsUserEntered = (bool) dr["StartTimeUserEntered"];
                    }

                    if (arrChanged[(int) enuPatternFields.EndTime])
                    {
                        APattern.EndTime.TheValue = dr["EndTime"];
                        APattern.EndTime.IsUserEntered = (bool) dr["EndTimeUserEntered"];
                    }

                    if (arrChanged[(int) enuPatternFields.Miscellaneous])
                    {
                        APattern.Miscellaneous.TheValue = dr["Miscellaneous"];
                        APattern.Miscellaneous.IsUserEntered = (bool) dr["MiscellaneousUserEntered"];
                    }

                    // int.Parse throws on non-numeric AutoID text, which likewise ends the load
                    // with the message.
                    if (arrChanged[(int) enuPatternFields.AutoID])
                        APattern.AutoID = int.Parse(dr["AutoID"].ToString());

                    // New patterns and patterns whose name changed are added to the name map, with
                    // the AutoID text key as value. Add throws on a name already present, ignoring
                    // case, and the remaining rows are then skipped.
                    if (bNew || arrChanged[(int) enuPatternFields.Name])
                        dicPatternByName.Add(APattern.Name.GetStringValue().ToUpper(), sTemp);

                    // Rows are collected in the order the DataTable gives them, and that order
                    // becomes the AutoID order.
                    lstAutoIDs.Add(sTemp);
                }

                // Rows with AutoID 7, 3 and 12 give this slot the three IDs joined by
                // AOLConstants.StringSemicolon, in that order.
                xOrderIndex = AOLSystemHelper.GetOrderIndex("Patterns", "AutoID");
                if (lstAutoIDs.Count > 0)
                    m_arrOrder[xOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstAutoIDs);
                else
                    m_arrOrder[xOrderIndex] = "";

                // Del any patterns that got deleted from the DB table
                if (arrChanged[(int) enuPatternFields.Records])
                    DelDanglingPatterns();
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (lstAutoIDs != null)
            {
                lstAutoIDs.Clear();
                lstAutoIDs = null;
            }

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        public PatternsGroup()
        {
            // The order array is created before InvalidateOrder runs; SetPatterns indexes it
            // through AOLSystemHelper.GetOrderIndex.
            m_arrOrder = new string[84];
            InvalidateOrder();
            dicPattern = new Dictionary<string, Pattern>();
            dicPatternByName = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool bIsDisposing) below.
            string Msg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Both maps are cleared only on an explicit Dispose; from the finalizer other managed
        /// objects may already be finalized, so they are left alone. The Pattern objects themselves
        /// are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            // Check to see if Dispose has already been called.
            if (m_Disposed)
                return;

            if (bIsdisposing)
            {
                // Dispose managed resources.
                dicPattern.Clear();
                dicPatternByName.Clear();
            }

            // Indicate that the instance has been disposed.
            m_Disposed = true;
        }

        // This destructor will run only if the Dispose method 
        // does not get called.
        ~PatternsGroup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clears both maps together so the name map never points at a removed AutoID.
        /// </summary>
        public void ClearDictionary()
        {
            string Msg = "";

            try
            {
                dicPattern.Clear();
                dicPatternByName.Clear();
            }
            
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (Msg.Length > 0)
            {
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(Msg);
            }
        }

        /// <summary>
        /// After this the next SetPatterns creates every row's Pattern afresh and adds its name
        /// again.
        /// </summary>
        public void ClearCache()
        {
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Turns sFilter into a regex through StringUtils.FilterToPattern, takes the cached ID list
        /// for iOrderIndex and keeps, in cached order, only IDs whose pattern name matches,
        /// ignoring case. From 7;3;12, if only the names of 7 and 12 match, sIDs holds those two;
        /// if none match it is empty and Msg is still empty.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string Msg = "";
            string sPattern;
            string[] arrIDs;
            List<string> lstIDs = null;

            sIDs = "";

            try
            {
                Msg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (Msg.Length > 0)
                    goto Cleanup;

                sIDs = GetOrder(iOrderIndex);
                // An empty cached list, such as a slot cleared in SetPatterns, is reported as an
                // error rather than returned as an empty result.
                if (sIDs.Length == 0)
                {
                    Msg = AOLLocalization.Properties.Resources.VariableListNotFound;
                    goto Cleanup;
                }

                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();

                for (int i = 0; i < arrIDs.Length; i++)
                {
                    // The indexer throws if a cached ID is no longer in dicPattern; the catch then
                    // returns the message with sIDs still holding the unfiltered list.
                    Pattern apattern = dicPattern[arrIDs[i]];
                    if (Regex.IsMatch(apattern.Name.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                        lstIDs.Add(arrIDs[i]);
                }

                if (lstIDs.Count > 0)
                    sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
                else
                    sIDs = "";
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        /// <summary>
        /// Looks the pattern up by AutoID text and delegates to Pattern.GetProp, so a failure there
        /// carries both routine names.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string Msg = "";

            xObj = null;

            try
            {
                // Get the structure
                if (!(dicPattern.ContainsKey(sID)))
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto Cleanup;
                }

                Msg = dicPattern[sID].GetProp(sPropertyName, out xObj);
                if (Msg.Length > 0)
                    goto Cleanup;
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }
        
        /// <summary>
        /// Same lookup as GetProp; whether an AOLFieldValue's TheValue or a raw field changes is
        /// decided in Pattern.SetProp.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string Msg = "";

            try
            {
                // Get the structure
                if (!(dicPattern.ContainsKey(sID)))
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto Cleanup;
                }

                Msg = dicPattern[sID].SetProp(sPropertyName, xObj);
                if (Msg.Length > 0)
                    goto Cleanup;
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        /// <summary>
        /// Replaces double quotes with AOLConstants.DoubleQuoteReplacement, upper-cases, and looks
        /// the result up in the name map; on a hit sNameOut is the stored name with the replacement
        /// turned back into double quotes, giving the caller the stored spelling and case. The map
        /// is filled from names upper-cased without this replacement, so a name with double quotes
        /// is found only if the stored name already holds the replacement.
        /// </summary>
        public string ValidateVarName(int iMID, string sName, out string sNameOut)
        {
            string Msg = "";

            sNameOut = "";

            try
            {
                string sKey;

                string sUpName = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);
                sUpName = sUpName.ToUpper();
                sKey = sUpName;   // the name index is keyed by the upper-cased name alone (patterns belong to no model)

                if (!(dicPatternByName.ContainsKey(sKey)))
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.VariableNameIsInvalid, sName);
                    goto Cleanup;
                }

                string sAutoID = dicPatternByName[sKey];
                sNameOut = dicPattern[sAutoID].Name.GetStringValue().Replace(AOLConstants.DoubleQuoteReplacement, "\"");
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        /// <summary>
        /// Runs after InitUpdateFlag and the row loop in SetPatterns and removes each pattern whose
        /// Updated flag is still false. Keys and names are gathered first because removing from a
        /// Dictionary while enumerating it throws; names are removed upper-cased, the form
        /// SetPatterns adds them in.
        /// </summary>
        private void DelDanglingPatterns()
        {
            string Msg = "";
            List<string> lstDead = null;
            List<string> lstDesc = null;

            try
            {
                if (dicPattern.Count == 0)
                    goto Cleanup;

                lstDead = new List<string>();
                lstDesc = new List<string>();

                foreach (KeyValuePair<string, Pattern> kv in dicPattern)
                {
                    Pattern ThisPattern = kv.Value;
                    if (!ThisPattern.Updated)
                    {
                        lstDead.Add(kv.Key);
                        lstDesc.Add(ThisPattern.Name.GetStringValue());
                    }
                }

                foreach (string sAutoID in lstDead)
                    dicPattern.Remove(sAutoID);

                foreach (string sDesc in lstDesc)
                    dicPatternByName.Remove(sDesc.ToUpper());
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (lstDead != null)
            {
                lstDead.Clear();
                lstDead = null;
            }
            if (lstDesc != null)
            {
                lstDesc.Clear();
                lstDesc = null;
            }

            if (Msg.Length > 0)
            {
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                // Because this throws, inside SetPatterns the failure reaches that method's catch
                // and becomes its returned message.
                throw new Exception(Msg);
            }
        }

        /// <summary>
        /// Any pattern not marked Updated again before DelDanglingPatterns runs is removed.
        /// </summary>
        public void InitUpdateFlag()
        {
            string Msg = "";

            try
            {
                foreach (Pattern pattern in dicPattern.Values)
                {
                    pattern.Updated = false;
                }
            }

            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (Msg.Length > 0)
            {
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(Msg);
            }
        }

        /// <summary>
        /// Returns the Pattern under its AutoID text as IProjectDataRecord; xPDR stays null when
        /// the key is unknown.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string Msg = "";

            xPDR = null;
            try
            {
                if (!(dicPattern.ContainsKey(sKey)))
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto Cleanup;
                }

                xPDR = dicPattern[sKey];
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        public string GetDefaultName(out string sDefaultName)
        {
            string Msg = "";

            sDefaultName = "";

            try
            {
                // Passes a copy of the upper-cased name keys and the prefix PT- to
                // NameUtils.GetDefaultName, which produces the name; the map itself is left
                // untouched.
                Msg = NameUtils.GetDefaultName(new List<string>(dicPatternByName.Keys), "PT-", out sDefaultName);
                if (Msg.Length > 0)
                    goto Cleanup;
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (Msg != "")
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        // Checks, ignoring case, whether a pattern with this name already exists.

        public bool NameExists(string sName)
        {
            string Msg = "";
            bool bExists = false;

            try
            {
                // Scans every pattern's name rather than the name map, compares with
                // InvariantCultureIgnoreCase and stops at the first match.
                foreach (Pattern ThisPattern in dicPattern.Values)
                {
                    if (ThisPattern.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExists = true;
                        goto Cleanup;
                    }
                }
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }
            Cleanup:

            if (Msg.Length > 0)
            {
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(Msg);
            }

            return bExists;
        }
    }
}
