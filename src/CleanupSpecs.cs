/*
 * Keeps cleanup specification records keyed by the ID column text and stores an ordered ID string
 * for them in the order array that comes from GroupWithOrder. SetCleanupSpecs updates records in
 * place, copying only the columns whose arrChanged flag is set. When arrChanged[7] is set it runs
 * a mark-and-sweep: InitUpdateFlag clears every record's Updated flag, each row read sets it
 * again, and DelDanglingCleanupSpecs removes the records still unmarked. The IDs, in row order,
 * are stored in the Folder order slot and returned, and GetOrderEx reads a slot back and checks
 * each ID against the dictionary. CleanupSpec reads and writes its fields by name through
 * reflection.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public class CleanupSpecsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Records persist across loads. They are removed only by the sweep, ClearDictionary,
        /// ClearCache or Dispose.
        /// </summary>
        public Dictionary<string, CleanupSpec> dicCleanupSpec = null;

        private Boolean m_Disposed;


        /// <summary>
        /// arrChanged must hold at least eight flags. Indices 0 to 5 select the Folder, Files, Age,
        /// AgeUnits, DeleteEmptyFolder and ID columns. Index 6 or 7 invalidates the stored order,
        /// and index 7 also turns on removal of records absent from rs. A shorter array throws
        /// IndexOutOfRangeException, which is returned as text.
        /// </summary>
        public string SetCleanupSpecs(DataTable rs, Boolean[] arrChanged, out string sIDs)
        {
            string sRt = "";
            CleanupSpec cleanupspec;
            string strIndex;
            short ordind;
            List<string> lstID = new List<string>();
            sIDs = "";
            try
            {
                if (arrChanged[6] || arrChanged[7])
                {
                    this.InvalidateOrder();
                }

                // Unmarking must happen before the rows are read, because the loop below re-marks
                // only the records present in rs.
                if (arrChanged[7])
                {
                    this.InitUpdateFlag();
                }

                // An empty table leaves sIDs empty. With arrChanged[7] set, every record was just
                // unmarked, so the sweep empties the dictionary.
                if (rs.Rows.Count == 0)
                {
                    this.InvalidateOrder();
                    if (arrChanged[7])
                    {
                        this.DelDanglingCleanupSpecs();
                    }
                    goto rt;
                }

                // Each changed column's slot in m_arrOrder is blanked. The Folder slot is refilled
                // after the loop, and the other slots stay empty.
                if (arrChanged[0])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "Folder")] = "";
                }

                if (arrChanged[1])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "Files")] = "";
                }

                if (arrChanged[2])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "Age")] = "";
                }

                if (arrChanged[3])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "AgeUnits")] = "";
                }

                if (arrChanged[4])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "DeleteEmptyFolder")] = "";
                }

                if (arrChanged[5])
                {
                    this.m_arrOrder[AOLSystemHelper.GetOrderIndex("CleanupSpecs", "ID")] = "";
                }


                foreach (DataRow row in rs.Rows)
                {
                    strIndex = row["ID"].ToString();
                    // Existing records are reused, so columns whose flag is off keep their earlier
                    // values. A new record keeps whatever a fresh CleanupSpec holds in those
                    // columns.
                    if (dicCleanupSpec.ContainsKey(strIndex))
                    {
                        cleanupspec = dicCleanupSpec[strIndex];
                    }
                    else
                    {
                        cleanupspec = new CleanupSpec();
                        dicCleanupSpec.Add(strIndex, cleanupspec);
                    }
                    // Marks the record as present in this table so that DelDanglingCleanupSpecs
                    // keeps it.
                    cleanupspec.Updated = true;

                    if (arrChanged[0])
                    {
                        // Values are the raw cells. A DBNull or non-bool in a UserEntered column
                        // throws InvalidCastException and stops the load, leaving the earlier rows
                        // already updated.
                        cleanupspec.Folder.TheValue = row["Folder"];
                        cleanupspec.Folder.IsUserEntered = (bool)row["FolderUserEntered"];
                    }

                    if (arrChanged[1])
                    {
                        cleanupspec.Files.TheValue = row["Files"];
                        cleanupspec.Files.IsUserEntered = (bool)row["FilesUserEntered"];
                    }

                    if (arrChanged[2])
                    {
                        cleanupspec.Age.TheValue = row["Age"];
                        cleanupspec.Age.IsUserEntered = (bool)row["AgeUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        cleanupspec.AgeUnits.TheValue = row["AgeUnits"];
                        cleanupspec.AgeUnits.IsUserEntered = (bool)row["AgeUnitsUserEntered"];
                    }

                    if (arrChanged[4])
                    {
                        cleanupspec.DeleteEmptyFolder.TheValue = row["DeleteEmptyFolder"];
                        cleanupspec.DeleteEmptyFolder.IsUserEntered = (bool)row["DeleteEmptyFolderUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        // Without arrChanged[5], a new record keeps ID 0 even though its key is
                        // the row's ID text.
                        cleanupspec.ID = int.Parse(row["ID"].ToString());
                    }

                    // IDs are listed in the row order of rs, not sorted: rows with IDs 4, 2 and 9
                    // give 4, 2, 9.
                    lstID.Add(strIndex);
                }

                ordind = AOLSystemHelper.GetOrderIndex("CleanupSpecs", "Folder");
                if (lstID.Count > 0)
                {
                    // The row-order ID list always goes into the Folder slot, whichever flags were
                    // set, and that slot's string is what sIDs returns.
                    this.m_arrOrder[ordind] = String.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    this.m_arrOrder[ordind] = "";
                }
                sIDs = this.m_arrOrder[ordind];

                // The sweep runs after every row has been marked. Running it earlier would drop
                // records the table still contains.
                if (arrChanged[7])
                {
                    this.DelDanglingCleanupSpecs();
                }

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
        rt:
            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }


        public CleanupSpecsGroup()
        {
            // The six-slot array is in place before InvalidateOrder runs, so the reset has an
            // array to work on.
            this.m_arrOrder = new string[6];
            this.InvalidateOrder();
            this.dicCleanupSpec = new Dictionary<string, CleanupSpec>();
        }

        public void Dispose()
        {
            string sRt = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (this.m_Disposed)
                return;

            if (bIsdisposing)
            {
                this.dicCleanupSpec.Clear();
            }
            this.m_Disposed = true;
        }

        ~CleanupSpecsGroup()
        {
            this.Dispose(false);
        }

        public void ClearDictionary()
        {
            string sRt = "";
            try
            {
                dicCleanupSpec.Clear();
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRt);
            }

        }

        public void ClearCache()
        {
            // Resets the stored order as well as the records, so no stored ID string names records
            // that are gone.
            InvalidateOrder();
            this.ClearDictionary();
        }

        public string GetOrderEx(short iOrderIndex, out string sIDs)
        {
            string sRt = "";
            string[] ids;
            List<string> lstID = null;
            sIDs = "";
            try
            {
                // sIDs gets the stored string before any check, so a failure later in the method
                // still leaves that raw string in sIDs.
                sIDs = this.GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    // An empty slot, for example after invalidation or a column change, is
                    // reported as a not-found message rather than as an empty list.
                    sRt = AOLLocalization.Properties.Resources.CleanupSpecificationListNotFound;
                    goto rt;
                }

                ids = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstID = new List<string>();
                for (int iCount = 0; iCount < ids.Length; iCount++)
                {
                    // The lookup result is discarded: the indexer throws KeyNotFoundException for
                    // an ID the dictionary lacks, and the catch turns it into the returned
                    // message. An empty piece from the split, such as one left by a trailing
                    // separator, fails the same way.
                    var cleanupspec = dicCleanupSpec[ids[iCount]];
                    lstID.Add(ids[iCount]);
                }

                if (lstID.Count > 0)
                {
                    // Because every ID passed the check, rejoining gives back the same sequence
                    // that was stored.
                    sIDs = String.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    sIDs = "";
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:

            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sRt = "";
            xObj = null;
            try
            {
                // An unknown ID returns the CleanupSpecificaitonIDNotFound message and leaves xObj
                // null.
                if (!dicCleanupSpec.ContainsKey(sID))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.CleanupSpecificaitonIDNotFound, sID);
                    goto rt;
                }

                sRt = dicCleanupSpec[sID].GetProp(sPropertyName, out xObj);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;

        }

        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sRt = "";
            try
            {
                if (!dicCleanupSpec.ContainsKey(sID))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.CleanupSpecificaitonIDNotFound, sID);
                    goto rt;
                }

                // The record decides how the value is stored. Its error text, with its own Routine
                // line, is returned with this method's Routine line added.
                sRt = dicCleanupSpec[sID].SetProp(sPropertyName, xObj);
                if (sRt.Length > 0)
                {
                    goto rt;
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        /// <summary>
        /// Keys are gathered first and removed in a second pass, because removing from a Dictionary
        /// while enumerating it throws InvalidOperationException. A failure is thrown rather than
        /// returned, and SetCleanupSpecs catches it.
        /// </summary>
        private void DelDanglingCleanupSpecs()
        {
            string sRt = "";
            List<string> lstID = null;
            try
            {
                if (dicCleanupSpec.Count == 0)
                {
                    goto rt;
                }

                lstID = new List<string>();

                foreach (KeyValuePair<string, CleanupSpec> kvp in dicCleanupSpec)
                {
                    if (!kvp.Value.Updated)
                    {
                        lstID.Add(kvp.Key);
                    }
                }
                foreach (string str in lstID)
                {
                    dicCleanupSpec.Remove(str);
                }

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
        rt:
            if (lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }

            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRt);
            }

        }

        /// <summary>
        /// Unmarks every record, so only records whose Updated flag is set again before
        /// DelDanglingCleanupSpecs runs will survive.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sRt = "";
            try
            {
                foreach (CleanupSpec cleanupspec in dicCleanupSpec.Values)
                {
                    cleanupspec.Updated = false;
                }

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRt);
            }

        }

        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sRt = "";
            xPDR = null;
            try
            {
                if (!dicCleanupSpec.ContainsKey(sKey))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto rt;
                }
                // Hands out the cached record itself, so edits made through xPDR change the
                // group's data.
                xPDR = dicCleanupSpec[sKey];


            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }
    }

    /// <summary>
    /// Holds one cleanup specification row: five AOLFieldValue columns, each with a value and a
    /// user-entered flag, the numeric ID, and the Updated mark used by the group's sweep.
    /// </summary>
    public class CleanupSpec : IDisposable, IProjectDataRecord
    {
        private static string m_TableNameU = "CLEANUPSPECS";
        public AOLFieldValue Folder = new AOLFieldValue("CLEANUPSPECS", "FOLDER");

        public AOLFieldValue Files = new AOLFieldValue("CLEANUPSPECS", "FILES");

        public AOLFieldValue Age = new AOLFieldValue("CLEANUPSPECS", "AGE");

        public AOLFieldValue AgeUnits = new AOLFieldValue("CLEANUPSPECS", "AGEUNITS");

        public AOLFieldValue DeleteEmptyFolder = new AOLFieldValue("CLEANUPSPECS", "DELETEEMPTYFOLDER");

        public int ID;
        public Boolean Updated;

        private Boolean m_Disposed;

        public CleanupSpec()
        {
            // New records start marked, so a sweep run right after one is created does not remove
            // it.
            this.Updated = true;
        }

        public void Dispose()
        {
            string sRt = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (this.m_Disposed)
                return;

            this.m_Disposed = true;
        }

        ~CleanupSpec()
        {
            this.Dispose(false);
        }

        public string GetProp(string sPropertyName, out object xObj)
        {
            string sRt = "";
            string sFieldName;
            FieldInfo fieldinfo = null;
            xObj = null;
            try
            {
                // sPropertyName is resolved to a column name for the CLEANUPSPECS table. A
                // non-empty return ends the method with xObj null.
                sRt = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

                string sMemberName;
                // A STEP column maps to a member with the _Renamed suffix. A property named MID,
                // tested on the caller's name rather than the resolved one, maps to MIDB. GetField
                // finds only public fields, by exact name, and a name with no field returns the
                // PropertyNameIsNotRecognizedForClass message.
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = "MIDB";
                }
                else
                {
                    sMemberName = sFieldName;
                }

                fieldinfo = this.GetType().GetField(sMemberName);
                if (fieldinfo == null)
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    goto rt;
                }
                // Wrapped columns come back as the AOLFieldValue object, while ID and Updated come
                // back boxed as an int and a bool.
                xObj = fieldinfo.GetValue(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string sRt = "";
            string sFieldName;
            FieldInfo fieldinfo = null;
            try
            {
                sRt = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

                string sMemberName;
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = "MIDB";
                }
                else
                {
                    sMemberName = sFieldName;
                }

                fieldinfo = this.GetType().GetField(sMemberName);
                if (fieldinfo == null)
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    goto rt;
                }

                // For the five wrapped columns only TheValue changes, and IsUserEntered is kept.
                // ID and Updated are set by reflection without conversion, so xObj must be a boxed
                // int or bool respectively; anything else throws ArgumentException, which is
                // returned as text.
                AOLFieldValue fieldvalue = fieldinfo.GetValue(this) as AOLFieldValue;
                if (fieldvalue != null)
                {
                    fieldvalue.TheValue = xObj;
                }
                else
                {
                    fieldinfo.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }
    }
}
