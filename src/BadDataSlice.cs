/*
 * Keeps an in-memory cache of bad data slice records keyed by their AutoID text. SetBadDataSlices
 * fills the cache from a DataTable, and the other methods read it back by ID, by name or by
 * property name. A second dictionary maps each upper-cased name to its AutoID, and
 * SetBadDataSlices, EditBadDataSlice and DelDanglingBadDataSlices each keep it in step with the
 * main dictionary. The Updated flag on each record drives a mark-and-sweep: InitUpdateFlag clears
 * it, each loaded row sets it, and DelDanglingBadDataSlices drops the records left unmarked. Most
 * methods return an error string that is empty on success and ends with a Routine= suffix, rather
 * than throwing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections.Generic; //To use Dictionary<>

namespace WelraRel
{
    /// <summary>
    /// Holds the slice records for one group. m_arrOrder, InvalidateOrder and GetOrder are not
    /// declared here, so they come from GroupWithOrder. The AutoID order entry written by
    /// SetBadDataSlices is the ID list that GetOrderEx filters.
    /// </summary>
    public class BadDataSlicesGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region Public variables

        /// <summary>
        /// Keyed by AutoID as text, as produced by r["AutoID"].ToString(), not by the int AutoID
        /// field. Callers of GetProp, SetProp and EditBadDataSlice must pass that text form.
        /// </summary>
        public Dictionary<string, BadDataSlice> dicBadDataSlice;
        /// <summary>
        /// Keys are names upper-cased with ToUpper in the current culture. Each key holds one
        /// AutoID, so two slices whose names differ only in case cannot both be indexed.
        /// </summary>
        public Dictionary<string, string> dicBadDataSliceByName; //to quickly look up by Name; dictionary<Name, AutoID>

        /// <summary>
        /// Lets Dispose(bool) run its body only once.
        /// </summary>
        private bool m_Disposed;

        #endregion


        #region Public functions

        /// <summary>
        /// Loads or refreshes the cache from rs. arrChanged flags the columns to read: 0 Name, 1
        /// Description, 2 StartTime, 3 EndTime, 4 DataOption, 5 Miscellaneous and 6 AutoID. Flags 7
        /// and 8 invalidate orders, and 8 also wraps the load in InitUpdateFlag and the sweep, so
        /// records absent from rs are dropped. arrChanged needs at least nine entries. Returns an
        /// empty string or the error text.
        /// </summary>
        public string SetBadDataSlices(System.Data.DataTable rs, bool[] arrChanged)
        {
            string sError = "";
            BadDataSlice xBadDataSlice;
            string sAutoID;
            bool bNew;
            List<string> lstIDs = new List<string>();
            short icOrderIndex;

            try
            {
                // Either flag 7 or flag 8 discards every cached order before any row is read.
                if (arrChanged[7] || arrChanged[8])
                {
                    InvalidateOrder();
                }
                if (arrChanged[8])
                {
                    // Must run before the row loop: rows set Updated back to true, so only records
                    // missing from rs stay false for the sweep.
                    InitUpdateFlag();
                }

                // With no rows nothing gets marked, so when flag 8 is set the sweep removes every
                // record. For example, three cached slices and an empty rs with arrChanged[8]
                // leave both dictionaries empty. The goto also skips the order rebuild below.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[8])
                    {
                        DelDanglingBadDataSlices();
                    }
                    goto ExitRoutine;
                }

                // Each flagged column blanks the order entry sorted on that column, so no stale
                // ordering on it survives the load.
                if (arrChanged[0])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "Name")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "Description")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "StartTime")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "EndTime")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "DataOption")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "Miscellaneous")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("BadDataSlices", "AutoID")] = "";
                }

                foreach (System.Data.DataRow r in rs.Rows)
                {
                    bNew = false;
                    // The AutoID column is read even when flag 6 is off, so rs must always carry
                    // it.
                    sAutoID = r["AutoID"].ToString();
                    // An existing ID is updated in place and keeps the fields whose columns are
                    // not flagged. A new ID gets a fresh record whose unflagged fields keep their
                    // defaults.
                    if (dicBadDataSlice.ContainsKey(sAutoID))
                    {
                        xBadDataSlice = dicBadDataSlice[sAutoID];
                    }
                    else
                    {
                        xBadDataSlice = new BadDataSlice();
                        dicBadDataSlice.Add(sAutoID, xBadDataSlice);
                        bNew = true;
                    }
                    // Marks the record as seen, so DelDanglingBadDataSlices keeps it.
                    xBadDataSlice.Updated = true;

                    if (arrChanged[0])
                    {
                        // The old name key must leave the index before Name is overwritten, since
                        // the old value cannot be found afterwards.
                        if (!bNew) dicBadDataSliceByName.Remove(xBadDataSlice.Name.GetStringValue().ToUpper());
                        xBadDataSlice.Name.TheValue = r["Name"];
                        // The direct bool cast throws on a DBNull UserEntered value, and the catch
                        // turns that into the returned error.
                        xBadDataSlice.Name.IsUserEntered = (bool)r["NameUserEntered"];
                    }
                    if (arrChanged[1])
                    {
                        xBadDataSlice.Description.TheValue = r["Description"];
                        xBadDataSlice.Description.IsUserEntered = (bool)r["DescriptionUserEntered"];
                    }
                    if (arrChanged[2])
                    {
                        xBadDataSlice.StartTime.TheValue = r["StartTime"];
                        xBadDataSlice.StartTime.IsUserEntered = (bool)r["StartTimeUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        xBadDataSlice.EndTime.TheValue = r["EndTime"];
                        xBadDataSlice.EndTime.IsUserEntered = (bool)r["EndTimeUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        xBadDataSlice.DataOption.TheValue = r["DataOption"];
                        xBadDataSlice.DataOption.IsUserEntered = (bool)r["DataOptionUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        xBadDataSlice.Miscellaneous.TheValue = r["Miscellaneous"];
                        xBadDataSlice.Miscellaneous.IsUserEntered = (bool)r["MiscellaneousUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        // int.Parse throws on a non-numeric AutoID and ends the load with an
                        // error. Rows already processed are not rolled back.
                        xBadDataSlice.AutoID = int.Parse(r["AutoID"].ToString());
                    }

                    // Name index entries are added for new records and for records whose name
                    // changed. The key is the name upper-cased with ToUpper, and the stored ID is
                    // the sAutoID text key. A second record whose upper-cased name is already a
                    // key makes Add throw, which ends the load with an error.
                    if (bNew || arrChanged[0])
                    {
                        dicBadDataSliceByName.Add(xBadDataSlice.Name.GetStringValue().ToUpper(), sAutoID);
                    }
                    // IDs are collected in row order for the AutoID order entry.
                    lstIDs.Add(sAutoID);
                }

                // The AutoID order entry is rewritten on every non-empty load, whatever
                // arrChanged[6] says. For example, rows with AutoIDs 4, 2 and 9 store those three
                // IDs joined in that order.
                icOrderIndex = AOLSystemHelper.GetOrderIndex("BadDataSlices", "AutoID");
                if (lstIDs.Count > 0)
                {
                    m_arrOrder[icOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstIDs);
                }
                else
                {
                    m_arrOrder[icOrderIndex] = "";
                }

                // Runs only after every row has been marked, so it removes just the records rs did
                // not list.
                if (arrChanged[8])
                {
                    DelDanglingBadDataSlices();
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one rethrown by the sweep, becomes the returned error;
                // work done before it stays applied.
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (sError.Length > 0)
            {
                // The suffix appends the type name and the method's signature text, so the error
                // shows where it arose.
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Creates an empty cache with its order entries invalidated; records arrive only through
        /// SetBadDataSlices.
        /// </summary>
        public BadDataSlicesGroup()
        {
            m_arrOrder = new string[84];
            InvalidateOrder();
            dicBadDataSlice = new Dictionary<string, BadDataSlice>();
            dicBadDataSliceByName = new Dictionary<string, string>();
        }  //constructor

        /// <summary>
        /// An error raised while disposing is caught here and not passed back to the caller.
        /// </summary>
        public void Dispose()
        {
            string sError = "";

            try
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }


        /// <summary>
        /// Clears both dictionaries only on the Dispose() path. The finalizer passes false and
        /// leaves them alone. The records are removed but their own Dispose is not called.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (bIsdisposing)
            {
                dicBadDataSlice.Clear();
                dicBadDataSliceByName.Clear();
            }

            m_Disposed = true;
        }

        ~BadDataSlicesGroup()
        {
            Dispose(false);
        }


        //Clears just the dictionary holding the info.
        public void ClearDictionary()
        {
            string sError = "";

            try
            {
                dicBadDataSlice.Clear();
                dicBadDataSliceByName.Clear();
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike the string-returning methods, a failure here is thrown, with the Routine
                // suffix attached.
                throw new Exception(sError);
            }
        }


        //ClearCache does kind of the "reset" function such that we need to go build the cache from the database again.
        public void ClearCache()
        {
            // Orders are invalidated first, then both dictionaries are emptied. The next
            // SetBadDataSlices call then treats every row as a new record.
            InvalidateOrder();
            ClearDictionary();
        }


        /// <summary>
        /// Returns in sIDs the IDs from order entry iOrderIndex whose names match sFilter, keeping
        /// the order's sequence. StringUtils.FilterToPattern turns sFilter into a regex, matched
        /// ignoring case. An empty order entry gives VariableListNotFound. Example: an entry with
        /// IDs 3, 7 and 9, where only 3 and 9 match, yields 3 and 9 joined by the semicolon
        /// constant. If nothing matches, sIDs is empty and no error is returned.
        /// </summary>
        public string GetOrderEx(Int16 iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string sError = "";
            string sPattern;
            string[] arrIDs;
            List<string> lstIDs = null;

            sIDs = "";
            try
            {
                sError = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sError.Length > 0) { goto ExitRoutine; }

                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    sError = AOLLocalization.Properties.Resources.VariableListNotFound;
                    goto ExitRoutine;
                }

                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();
                for (int i = 0; i < arrIDs.Length; i++)
                {
                    // An ordered ID missing from the dictionary makes the indexer throw
                    // KeyNotFoundException. That becomes the error, with sIDs still holding the
                    // unfiltered list.
                    BadDataSlice xBadDataSlice = dicBadDataSlice[arrIDs[i]];
                    // Regex.IsMatch finds the pattern anywhere in the name unless the pattern
                    // itself is anchored.
                    if (Regex.IsMatch(xBadDataSlice.Name.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstIDs.Add(arrIDs[i]);
                    }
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
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Reads one property of record sID by delegating to BadDataSlice.GetProp; xObj stays null
        /// on any error.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sError = "";

            xObj = null;
            try
            {
                if (!dicBadDataSlice.ContainsKey(sID))
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto ExitRoutine;
                };

                sError = dicBadDataSlice[sID].GetProp(sPropertyName, out xObj);
                if (sError.Length > 0) { goto ExitRoutine; }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;

        }


        /// <summary>
        /// Writes one property through BadDataSlice.SetProp. Unlike EditBadDataSlice, it leaves
        /// dicBadDataSliceByName unchanged, even for Name.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sError = "";

            try
            {
                if (!dicBadDataSlice.ContainsKey(sID))
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto ExitRoutine;
                };

                sError = dicBadDataSlice[sID].SetProp(sPropertyName, xObj);
                if (sError.Length > 0) { goto ExitRoutine; }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;

        }


        /// <summary>
        /// Resolves sName to the stored spelling of an existing slice name in sNameOut; a name
        /// without an index entry gives VariableNameIsInvalid. Example: with a slice stored as
        /// Sl-1, the input sl-1 becomes key SL-1, and sNameOut returns Sl-1.
        /// </summary>
        public string ValidateVarName(int iMID, string sName, out string sNameOut)
        {
            string sError = "";
            string sKey;

            sNameOut = "";
            try
            {
                // Quotes are replaced before upper-casing. The name index is keyed by the
                // upper-cased name alone (slices belong to no model).
                string sNameL = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);
                sNameL = sNameL.ToUpper();
                sKey = sNameL;

                if (!dicBadDataSliceByName.ContainsKey(sKey))
                {
                    // The message shows sName as passed in, not the replaced, upper-cased key.
                    sError = System.String.Format(AOLLocalization.Properties.Resources.VariableNameIsInvalid, sName);
                    goto ExitRoutine;
                }

                string ID = dicBadDataSliceByName[sKey];
                // The quote replacement in the stored name is turned back into double quotes
                // before it is returned.
                sNameOut = dicBadDataSlice[ID].Name.GetStringValue().Replace(AOLConstants.DoubleQuoteReplacement, "\"");

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }


        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;

        }


        #endregion


        #region Private functions

        /// <summary>
        /// Removes every record whose Updated flag is false, together with its name key. Keys and
        /// names are gathered first and removed afterwards, because removing from a Dictionary
        /// while enumerating it throws. On failure it throws rather than returning an error.
        /// </summary>
        private void DelDanglingBadDataSlices()
        {
            string sError = "";
            List<string> listKeys = null;
            List<string> listNames = null;

            try
            {

                // An empty cache has nothing to sweep.
                if (dicBadDataSlice.Count == 0) goto ExitRoutine;

                listKeys = new List<string>();
                listNames = new List<string>();
                //Go through the dictionary and find all the BadDataSlices that we did not process.
                //	These are BadDataSlices that were deleted.
                foreach (KeyValuePair<string, BadDataSlice> kv in dicBadDataSlice)
                {
                    BadDataSlice r = kv.Value;
                    if (!r.Updated)
                    {
                        listKeys.Add(kv.Key);
                        listNames.Add(r.Name.GetStringValue());
                    }
                }

                foreach (string sKey in listKeys)
                {
                    dicBadDataSlice.Remove(sKey);
                }

                foreach (string sName in listNames)
                {
                    // Names are upper-cased here to match the keys SetBadDataSlices and
                    // EditBadDataSlice add.
                    dicBadDataSliceByName.Remove(sName.ToUpper());
                }


            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (listKeys != null)
            {
                listKeys.Clear();
                listKeys = null;
            }
            if (listNames != null)
            {
                listNames.Clear();
                listNames = null;
            }
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }


        /// <summary>
        /// Clears Updated on every record. SetBadDataSlices calls it before reading rows when
        /// arrChanged[8] is set. The cleared flags matter only to the sweep inside that same load.
        /// </summary>
        public void InitUpdateFlag()
        {

            string sError = "";

            try
            {
                foreach (BadDataSlice r in dicBadDataSlice.Values)
                {
                    r.Updated = false;
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }

        }


        #endregion

        #region IProjectDataRecordGroup

        /// <summary>
        /// Returns the record for sKey through its IProjectDataRecord interface, or
        /// KeyNotRecognized with xPDR left null.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sError = "";

            xPDR = null;
            try
            {
                if (!dicBadDataSlice.ContainsKey(sKey))
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto ExitRoutine;
                };

                xPDR = dicBadDataSlice[sKey];
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        public string GetDefaultName(out string sDefaultName)
        {
            string sError = "";

            sDefaultName = "";
            try
            {
                // Passes the index keys, the upper-cased names, with the prefix SL- to
                // NameUtils.GetDefaultName, so that helper sees each existing name in upper case.
                sError = NameUtils.GetDefaultName(dicBadDataSliceByName.Keys.ToList(),
                    "SL-", out sDefaultName);
                if (sError.Length > 0) { goto ExitRoutine; }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
                goto ExitRoutine;
            }


        ExitRoutine:
            if (sError != "")
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Scans every record, ignoring case with the invariant culture, rather than using the
        /// ToUpper-keyed index. It returns true at the first match, and an empty cache gives false.
        /// It throws on failure.
        /// </summary>
        public bool NameExists(string sName)
        {

            string sError = "";
            bool bExist = false;

            try
            {
                foreach (BadDataSlice r in dicBadDataSlice.Values)
                {
                    if (r.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExist = true;
                        goto ExitRoutine;
                    }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }

            return bExist;
        }


        /// <summary>
        /// Applies name and value string pairs to one record in array order and stops at the first
        /// error; pairs already applied stay applied. An unknown sAutoID throws
        /// KeyNotFoundException in the indexer, which is returned as the error. arrPropertyValue
        /// must be at least as long as arrPropertyName.
        /// </summary>
        public string EditBadDataSlice(string sAutoID, string[] arrPropertyName, string[] arrPropertyValue)
        {
            string sError = "";

            try
            {
                BadDataSlice xBadDataSlice = dicBadDataSlice[sAutoID];
                for (int i = 0; i < arrPropertyName.Length; i++)
                {

                    // A Name change moves the index key by removing the old upper-cased name and
                    // adding the new one. Add throws if another slice already holds the new key.
                    // Renaming a slice to its own name in a different case works, because its old
                    // key is removed first.
                    if (arrPropertyName[i].Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dicBadDataSliceByName.Remove(xBadDataSlice.Name.GetStringValue().ToUpper());
                        dicBadDataSliceByName.Add(arrPropertyValue[i].ToUpper(), sAutoID);
                    }

                    object xObj = arrPropertyValue[i];
                    // Values go in as strings. BadDataSlice.SetProp puts each one into an
                    // AOLFieldValue's TheValue, or into a plain field by reflection.
                    sError = xBadDataSlice.SetProp(arrPropertyName[i], xObj); //convert values from string to native type.
                    if (sError.Length > 0) { goto ExitRoutine; }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }


        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return sError;
        }

        #endregion


    }

    /// <summary>
    /// One bad data slice row. Its column fields are AOLFieldValue objects tagged with table
    /// BADDATASLICES and their column name. AutoID and Updated are plain public fields.
    /// </summary>
    public class BadDataSlice : IDisposable, IProjectDataRecord

    {
        #region Public variables

        private static string m_TableNameU = "BADDATASLICES";
        public int AutoID;
        public bool Updated; //used internally in clcWelraRel

        private bool m_Disposed;
        private string m_APEOVarCxsFullName;

        /// <summary>
        /// The setter accepts only non-empty values that start, ignoring case, with the
        /// Top.appModel.EO Flowsheet.appModel. prefix. Any other value is ignored without error and
        /// the previous value is kept. As a property rather than a field, it cannot be reached
        /// through GetProp or SetProp.
        /// </summary>
        public string APEOVarCxsFullName
        {
            get
            {
                return m_APEOVarCxsFullName;
            }
            set
            {
                string sError = "";

                try
                {
                    if (string.IsNullOrEmpty(value)) goto ExitRoutine;
                    if (value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase) == false) goto ExitRoutine;
                    m_APEOVarCxsFullName = value;
                }
                catch (Exception ex)
                {
                    sError = ex.Message + "\r\n" + ex.StackTrace;
                }

            ExitRoutine:
                if (sError != "")
                {
                    sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sError);
                }
            }
        }

        /// <summary>
        /// SetProp writes into an existing column object's TheValue rather than replacing the
        /// object, so these instances live as long as the record.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
        public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");
        public AOLFieldValue StartTime = new AOLFieldValue(m_TableNameU, "STARTTIME");
        public AOLFieldValue EndTime = new AOLFieldValue(m_TableNameU, "ENDTIME");
        public AOLFieldValue DataOption = new AOLFieldValue(m_TableNameU, "DATAOPTION");
        public AOLFieldValue Miscellaneous = new AOLFieldValue(m_TableNameU, "MISCELLANEOUS");


        #endregion


        #region Public functions

        public BadDataSlice()
        {
            // Starts true so a record created during a load counts as seen by the sweep in that
            // same load.
            Updated = true;
        }

        public void Dispose()
        {
            string sError = "";

            try
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

        }


        /// <summary>
        /// Only sets the flag; no field is cleared or released.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {

            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }

        ~BadDataSlice()
        {
            Dispose(false);
        }


        /// <summary>
        /// Looks up the field for sPropertyName and returns its current object in xObj.
        /// AOLSystemHelper.GetFieldName maps the property to a field name first; then STEP becomes
        /// STEP_Renamed and the MID property becomes MIDB. For column fields, xObj is the
        /// AOLFieldValue itself, not its TheValue.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sError = "";
            string sVarName;
            FieldInfo f2 = null;

            xObj = null;
            try
            {

                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sVarName);
                if (sError.Length > 0) { goto ExitRoutine; }

                string sFieldName;
                if (sVarName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) //keyword step
                {
                    sFieldName = sVarName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) //name conflict
                {
                    sFieldName = "MIDB";
                }
                else
                {
                    sFieldName = sVarName;
                }

                // GetField(string) matches only public fields with exact case, so the mapped name
                // must match the declared field's casing. The private table name field cannot be
                // reached.
                f2 = GetType().GetField(sFieldName);
                if (f2 == null)
                {
                    sError = System.String.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto ExitRoutine;
                }

                xObj = f2.GetValue(this);

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Stores xObj into the field named by sPropertyName, using the same name mapping as
        /// GetProp.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sError = "";
            string sVarName;
            FieldInfo f2 = null;

            try
            {
                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sVarName);
                if (sError.Length > 0) { goto ExitRoutine; }

                string sFieldName;
                if (sVarName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase)) //keyword step
                {
                    sFieldName = sVarName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) //name conflict
                {
                    sFieldName = "MIDB";
                }
                else
                {
                    sFieldName = sVarName;
                }

                f2 = GetType().GetField(sFieldName);
                if (f2 == null)
                {
                    sError = System.String.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto ExitRoutine;
                }

                // Column fields keep their AOLFieldValue object and receive xObj as TheValue, so
                // IsUserEntered and the table and column tags stay as they were. Other fields take
                // xObj by reflection, which throws when the type does not fit. For example, the
                // string "12" for the int AutoID fails and comes back as the error text.
                if (f2.GetValue(this) is AOLFieldValue)
                {
                    AOLFieldValue xAOLFieldValue = f2.GetValue(this) as AOLFieldValue;
                    xAOLFieldValue.TheValue = xObj;
                }
                else
                {
                    f2.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitRoutine:
            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        #endregion
    }
}
