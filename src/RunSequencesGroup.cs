/*
 * Caches a project's run sequences in two dictionaries, one from SeqID text to RunSequence and one
 * from the upper-cased name to SeqID, and keeps ordered ID lists in the inherited m_arrOrder
 * array, one string per order index. SetRunSequences loads rows from a DataTable, copying only the
 * columns flagged in arrChanged; in a full reload it first marks every record stale so
 * DelDanglingRunSequences can drop those the table no longer holds. Readers go through GetOrderEx,
 * GetProp, GetProjectDataRecord and the name helpers, which look records up by SeqID. Methods that
 * return a string report errors through it, empty on success; ClearDictionary, InitUpdateFlag,
 * RunSeqNameExists and DelDanglingRunSequences throw instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class RunSequencesGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region "Public Variables"
        /// <summary>
        /// SetRunSequences, DelDanglingRunSequences and RenameASequence update this dictionary and
        /// the name index together, so each name key points at a SeqID key here.
        /// </summary>
        public Dictionary<string, RunSequence> dicRunSequence;//Key is SeqID
        /// <summary>
        /// Name keys are upper-cased with ToUpper, so lookups must upper-case too; two records
        /// whose names differ only by case cannot both be indexed.
        /// </summary>
        public Dictionary<string, string> dicRunSequenceByName; //Key is RunSeqName capitalized. Value is SeqID
        #endregion

        #region "Constructors"
        public RunSequencesGroup()
        {
            // One slot per order index; AOLSystemHelper.GetOrderIndex maps a column name to its
            // slot, and SetRunSequences either writes a semicolon-joined SeqID list there or
            // blanks it with an empty string.
            m_arrOrder = new string[AOLConstants.NumberOfOrderIndicesForRunSequences];
            InvalidateOrder();

            dicRunSequence = new Dictionary<string, RunSequence>();
            dicRunSequenceByName = new Dictionary<string, string>();
        }
        #endregion

        #region "IDisposable Methods"
        private bool m_Disposed = false;

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            //No user callable routine returns output, thus no need to define sOutput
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
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
        /// <summary>
        /// IDisposable implementation
        /// </summary>
        /// <param name="bIsdisposing"></param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            // Only an explicit Dispose clears the dictionaries; the finalizer passes false and
            // leaves them to the garbage collector.
            if (bIsdisposing)
            {
                //Must dispose managed resources first.

                dicRunSequence.Clear();
                dicRunSequenceByName.Clear();
            }

            m_Disposed = true;
        }
        /// <summary>
        /// IDisposable implementation
        /// </summary>
        ~RunSequencesGroup()
        {
            Dispose(false);
        }
        #endregion //IDisposable Methods

        #region "Misc Methods"
        /// <summary>
        /// Empties both caches together; any exception is rethrown with the routine name appended
        /// rather than returned.
        /// </summary>
        public void ClearDictionary()
        {
            string sError = "";

            try
            {
                dicRunSequence.Clear();
                dicRunSequenceByName.Clear();
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }
        /// <summary>
        /// Drops the order lists and then both dictionaries; it can throw through ClearDictionary.
        /// </summary>
        public void ClearCache()
        {
            InvalidateOrder();
            ClearDictionary();
        }
        /// <summary>
        /// Returns in sIDs the SeqIDs of order list iOrderIndex that pass both filters, keeping the
        /// list's order. MFilter 0 turns the MID filter off; otherwise only records whose MIDB
        /// equals it pass. sFilter becomes a regular expression through StringUtils.FilterToPattern
        /// and is matched against the name ignoring case. Example: list 4;7;9 with MFilter 2, where
        /// only 7 and 9 have MIDB 2 and only the name of 9 matches, gives 9. If nothing passes,
        /// sIDs is empty and no error is returned.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string sMessage = "";
            string sPattern;
            string[] arrIDs;
            int i;
            List<string> xPassedIDs = null;
            sIDs = "";

            try
            {
                sMessage = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sMessage.Length > 0)
                    goto Cleanup;

                sIDs = GetOrder(iOrderIndex);
                // An empty order list is reported as an error, unlike an empty result after
                // filtering.
                if (sIDs.Length == 0)
                {
                    sMessage = Resources.SequenceListNotFound;
                    goto Cleanup;
                }

                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                xPassedIDs = new List<string>();

                RunSequence xRunSequence;
                for (i = 0; i < arrIDs.Length; i++)
                {
                    // An ID in the order list that is missing from the dictionary throws
                    // KeyNotFoundException, which ends up in the returned message.
                    xRunSequence = dicRunSequence[arrIDs[i]];
                    if (MFilter != 0 && xRunSequence.MIDB != MFilter)
                        continue;

                    // Regex.IsMatch finds the pattern anywhere in the name unless the pattern
                    // itself is anchored.
                    if (System.Text.RegularExpressions.Regex.IsMatch(xRunSequence.Name.GetStringValue(),
                        sPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        xPassedIDs.Add(arrIDs[i]);
                    }
                }

                if (xPassedIDs.Count > 0)
                    sIDs = String.Join(AOLConstants.StringSemicolon, xPassedIDs);
                else
                    sIDs = "";

            }//End of try block
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (xPassedIDs != null)
            {
                xPassedIDs.Clear();
                xPassedIDs = null;
            }

            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        /// <summary>
        /// Checks the SeqID and then delegates to RunSequence.GetProp; the record's own message,
        /// which already carries its routine suffix, gets a second suffix for this method.
        /// </summary>
        public string GetProp(string sSeqId, string sPropertyName, out object xObj)
        {
            string sMessage = "";
            xObj = null;

            try
            {
                RunSequence xRunSequence;

                if (dicRunSequence.ContainsKey(sSeqId) == false)
                {
                    sMessage = String.Format(Resources.SequenceIDNotRecognized, sSeqId);
                    goto Cleanup;
                }
                xRunSequence = dicRunSequence[sSeqId];

                sMessage = xRunSequence.GetProp(sPropertyName, out xObj);
                if (sMessage.Length > 0)
                    goto Cleanup;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        /// <summary>
        /// Writes go straight to the cached record; setting Name here leaves dicRunSequenceByName
        /// under the old name, whereas RenameASequence updates both.
        /// </summary>
        public string SetProp(string sSeqId, string sPropertyName, object xObj)
        {
            string sMessage = "";

            try
            {
                RunSequence xRunSequence;

                if (dicRunSequence.ContainsKey(sSeqId) == false)
                {
                    sMessage = String.Format(Resources.SequenceIDNotRecognized, sSeqId);
                    goto Cleanup;
                }
                xRunSequence = dicRunSequence[sSeqId];

                sMessage = xRunSequence.SetProp(sPropertyName, xObj);
                if (sMessage.Length > 0)
                    goto Cleanup;

            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        /// <summary>
        /// Merges DataTable rows into the cache. arrChanged entries 0 to 6 flag the Name, MID,
        /// Description, Active, Status, Order and SeqID columns, and only flagged columns are
        /// copied, so rs must hold them, with NameUserEntered, DescriptionUserEntered and
        /// ActiveUserEntered alongside. Entry 7 or 8 invalidates the order lists, and entry 8 marks
        /// a full reload in which records absent from rs are removed. arrChanged needs at least
        /// nine entries. sSeqIDs returns the processed SeqIDs in row order, which is also stored as
        /// the Order list.
        /// </summary>
        public string SetRunSequences(DataTable rs, bool[] arrChanged, out string sSeqIDs)
        {
            string sMessage = "";
            RunSequence xRunSequence; 
            string sSeqID = "";
            bool bIsNew;
            short shOrderIndex;

            List<string> xPassedSeqIDs = new List<string>();
            sSeqIDs = "";

            try
            {
                if (arrChanged[7] || arrChanged[8])
                {
                    InvalidateOrder();
                }
                if (arrChanged[8])
                {
                    // Clearing every Updated flag before the loop lets DelDanglingRunSequences
                    // tell refreshed records from stale ones; it must come before the rows are
                    // processed, because each row sets its record's flag back to true.
                    InitUpdateFlag();
                }

                //No sequence data of interest loaded from database, we are done
                if (rs.Rows.Count == 0)
                {
                    // With no rows in a full reload, no flag is set back, so every cached record
                    // is removed.
                    InvalidateOrder();
                    if (arrChanged[8])
                        DelDanglingRunSequences();
                    goto Cleanup;
                }

                #region "Invalidate field values of records to be refreshed"
                // Blanks the order list of each flagged column, since its cached order may no
                // longer match the new values.
                if (arrChanged[0])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "Name")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "MID")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "Description")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "Active")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "Status")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "Order")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("RunSequences", "SeqID")] = "";
                }
                #endregion //Invalidate field values of records to be refreshed


                #region "Update changed/new field values"
                foreach (DataRow xDR in rs.Rows)
                {
                    bIsNew = false;

                    // The dictionary key is the SeqID column text, while the SeqID field gets the
                    // parsed int.
                    sSeqID = xDR["SeqID"].ToString();
                    if (dicRunSequence.ContainsKey(sSeqID))
                        xRunSequence = dicRunSequence[sSeqID];
                    else
                    {
                        // New records start empty; columns not flagged in arrChanged keep their
                        // defaults, for example MIDB 0.
                        xRunSequence = new RunSequence();
                        dicRunSequence.Add(sSeqID, xRunSequence);
                        bIsNew = true;
                    }
                    xRunSequence.Updated = true;

                    if (arrChanged[0])
                    {
                        // The old name key is removed before the new name is stored; a new record
                        // has no key to remove.
                        if (!bIsNew) dicRunSequenceByName.Remove(xRunSequence.Name.GetStringValue().ToUpper());
                        xRunSequence.Name.TheValue = xDR["Name"];
                        // Direct casts: a DBNull or non-boolean value in a UserEntered column
                        // throws InvalidCastException, which stops the remaining rows, leaves
                        // earlier rows applied and is returned as the message.
                        xRunSequence.Name.IsUserEntered = (bool)xDR["NameUserEntered"];
                    }

                    if (arrChanged[1])
                    {
                        // int.Parse of the column text; a null or non-numeric value throws and
                        // ends the loop in the same way, as do Order and SeqID below.
                        xRunSequence.MIDB = int.Parse(xDR["MID"].ToString());
                    }
                    if (arrChanged[2])
                    {
                        xRunSequence.Description.TheValue = xDR["Description"];
                        xRunSequence.Description.IsUserEntered = (bool)xDR["DescriptionUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        xRunSequence.Active.TheValue = xDR["Active"];
                        xRunSequence.Active.IsUserEntered = (bool)xDR["ActiveUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        if (xDR["Status"] == null)
                            xRunSequence.Status = "";
                        else
                            xRunSequence.Status = xDR["Status"].ToString();
                    }
                    if (arrChanged[5])
                    {
                        xRunSequence.Order = int.Parse(xDR["Order"].ToString());
                    }
                    if (arrChanged[6])
                    {
                        xRunSequence.SeqID = int.Parse(xDR["SeqID"].ToString());
                    }

                    if (bIsNew || arrChanged[0])
                    {
                        // The name index is written for new records and for records whose name
                        // changed, with the SeqID text key as value. A new record needs entry 0
                        // set in the same call, or it is indexed under an empty name. Add throws
                        // on a second record whose upper-cased name already exists.
                        dicRunSequenceByName.Add(xRunSequence.Name.GetStringValue().ToUpper(), sSeqID);
                    }

                    xPassedSeqIDs.Add(sSeqID);
                } ////End of foreach (DataRow xDR in rs.Rows)

                // The Order slot is rebuilt from the rows in table order, overriding any blanking
                // above. Example: rows with SeqIDs 5, 2 and 8 give the list 5, 2, 8 in that order,
                // both in the slot and in sSeqIDs.
                shOrderIndex = AOLSystemHelper.GetOrderIndex("RunSequences", "Order");
                if (xPassedSeqIDs.Count > 0)
                    m_arrOrder[shOrderIndex] = String.Join(AOLConstants.StringSemicolon, xPassedSeqIDs);
                else
                    m_arrOrder[shOrderIndex] = "";

                sSeqIDs = m_arrOrder[shOrderIndex];
                #endregion //Update changed/new field values

                // Runs after the loop, so every record seen in rs already has Updated set back to
                // true.
                if (arrChanged[8])
                    DelDanglingRunSequences();

            }//End of try block
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (xPassedSeqIDs != null)
            {
                xPassedSeqIDs.Clear();
                xPassedSeqIDs = null;
            }

            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }

        /// <summary>
        /// Removes every cached record whose Updated flag is still false from both dictionaries.
        /// IDs and names are collected first, because removing from a Dictionary while enumerating
        /// it throws InvalidOperationException. Names are upper-cased to match the index keys, and
        /// Remove on an absent key returns false without error.
        /// </summary>
        void DelDanglingRunSequences()
        {
            string sError = "";
            List<string> xDanglingIDs = null;
            List<string> xDanglingNames = null;

            try
            {
                if (dicRunSequence.Count == 0)
                    goto Cleanup;

                xDanglingIDs = new List<string>();
                xDanglingNames = new List<string>();

                foreach (KeyValuePair<string, RunSequence> kv in dicRunSequence)
                {
                    RunSequence xRunSequence = kv.Value;
                    //No need to check for sSeqID.Length since it always has a defined value.
                    if (xRunSequence.Updated == false)
                    {
                        xDanglingIDs.Add(kv.Key);
                        xDanglingNames.Add(xRunSequence.Name.GetStringValue());
                    }
                }

                foreach (string sDanglingID in xDanglingIDs)
                    dicRunSequence.Remove(sDanglingID);

                foreach (string sDanglingName in xDanglingNames)
                    dicRunSequenceByName.Remove(sDanglingName.ToUpper());

            }//End of try block
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (xDanglingIDs != null)
            {
                xDanglingIDs.Clear();
                xDanglingIDs = null;
            }
            if (xDanglingNames != null)
            {
                xDanglingNames.Clear();
                xDanglingNames = null;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }
        /// <summary>
        /// Sets Updated to false on every cached record; SetRunSequences then sets it back for each
        /// row it sees.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sError = "";

            try
            {
                foreach (RunSequence xRunSequence in dicRunSequence.Values)
                    xRunSequence.Updated = false;

            }//End of try block
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }
        #endregion //Misc Methods

        #region "IProjectDataRecordGroup Interface"
        /// <summary>
        /// Hands out the cached RunSequence itself as an IProjectDataRecord, so changes made
        /// through it alter the cache; an unknown key yields a formatted message and leaves xPDR
        /// null.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sMessage = "";
            xPDR = null;
            try
            {
                if (dicRunSequence.ContainsKey(sKey) == false)
                {
                    sMessage = String.Format(Resources.KeyNotRecognized, sKey);
                    goto Cleanup;
                }
                xPDR = dicRunSequence[sKey];
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        #endregion //IProjectDataRecordGroup Interface

        #region "Misc Methods"
        /// <summary>
        /// Returns the stored display name, not the upper-cased index key. For 0 the call returns
        /// at once with an empty name and no error, so the caller cannot tell it from a record
        /// whose name is empty.
        /// </summary>
        public string GetSeqRunNameBySID(string sSeqID, out string sName)
        {
            string sMessage = "";
            sName = "";

            try
            {
                //Global SeqID
                if (sSeqID.Equals("0")) goto Cleanup;

                if (!dicRunSequence.ContainsKey(sSeqID))
                {
                    sMessage = String.Format(Resources.SequenceIDNotRecognized, sSeqID);
                    goto Cleanup;
                }
                sName = dicRunSequence[sSeqID].Name.GetStringValue();//Done on purpose to return friendly name
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        /// <summary>
        /// Collects every cached name upper-cased and lets NameUtils.GetDefaultRunSequenceName
        /// choose a name from that list; an empty cache passes an empty list.
        /// </summary>
        public string GetDefaultRunSequenceName(out string sDefaultName)
        {
            string sMessage = "";
            List<string> xNames = null;
            sDefaultName = "";

            try
            {
                xNames = new List<string>();
                foreach (RunSequence xRunSequence in dicRunSequence.Values)
                {
                    xNames.Add(xRunSequence.Name.GetStringValue().ToUpper());
                }

                sMessage = NameUtils.GetDefaultRunSequenceName(xNames, out sDefaultName);
                if (sMessage.Length > 0)
                    goto Cleanup;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        /// <summary>
        /// Scans the records rather than the name index, comparing with invariant-culture,
        /// case-insensitive rules, and returns at the first match; failures are rethrown with the
        /// routine name instead of returned.
        /// </summary>
        public bool RunSeqNameExists(string sName)
        {
            string sError = "";
            bool bNameExists = false;

            try
            {
                foreach (RunSequence xRunSequence in dicRunSequence.Values)
                {
                    if (xRunSequence.Name.GetStringValue().Equals(sName,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        bNameExists = true;
                        goto Cleanup;
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }


        Cleanup:
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }

            return bNameExists;
        }
        /// <summary>
        /// Sets the record's Name, marks it user entered and moves its index entry to the new
        /// upper-cased name. The old key is removed before the SeqID check, so an unknown SeqID
        /// still drops sOldName from the index. If the new name is already indexed, Add throws
        /// after Name has changed, and the exception text is returned.
        /// </summary>
        public string RenameASequence(string sSeqId, string sOldName, string sNewName)
        {
            string sError = "";

            try
            {
                dicRunSequenceByName.Remove(sOldName.ToUpper());

                if (dicRunSequence.ContainsKey(sSeqId) == false)
                {
                    sError = String.Format(Resources.SequenceIDNotRecognized, sSeqId);
                    goto Cleanup;
                }

                dicRunSequence[sSeqId].Name.TheValue = sNewName;
                dicRunSequence[sSeqId].Name.IsUserEntered = true;

                dicRunSequenceByName.Add(sNewName.ToUpper(), sSeqId);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }
        #endregion //Misc Methods
    }
}
