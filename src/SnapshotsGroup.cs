/*
 * Keeps an in-memory cache of snapshot records built from DataTable rows, with a map from
 * upper-cased name to ID and ID lists stored in the inherited m_arrOrder slots. SetSnapshots is
 * the load path: it creates or updates snapshots per row, keeps the name map in step, writes the
 * row order and, when asked, drops snapshots the load did not touch. GetDisplayedIDs asks
 * GetSnapshotPropExec to rebuild each column filter's matching ID set, then keeps the stored IDs
 * that every active filter holds. Value reads prefer a pending value from PChangeGroup and fall
 * back to the stored snapshot value when it returns DBNull.Value. Most public methods return error
 * text with the routine name appended ("" on success), while ClearDictionary, InitUpdateFlag,
 * NameExists and DelDanglingSnapshots throw instead.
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
    /// <summary>
    /// Group of Snapshot records that also keeps ordered ID lists through the GroupWithOrder base
    /// and hands out records through IProjectDataRecordGroup.
    /// </summary>
    public class SnapshotsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Snapshots keyed by the SnapshotID column's text, so the ID 7 is stored under "7".
        /// </summary>
        public Dictionary<string, Snapshot> dicSnapshot;
        /// <summary>
        /// Upper-cased snapshot name mapped to the SnapshotID text key, which makes name lookups
        /// case-insensitive; SetSnapshots, RenameSnapshotName and DelDanglingSnapshots keep it in
        /// step with dicSnapshot.
        /// </summary>
        public Dictionary<string, string> dicSnapshotByName;
        /// <summary>
        /// Set by the first Dispose(bool) call so later calls return at once.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Loads or refreshes snapshots from rs and returns "" or error text; sSnapshotIDs gets the
        /// row-ordered ID list that is also stored in m_arrOrder[iOrderIndex]. arrChanged entries 0
        /// to 7 mark which columns to copy, 8 and 9 ask for an order reset, and 9 also prunes
        /// snapshots absent from rs. The array needs at least ten entries, otherwise the index
        /// throws and the message is returned.
        /// </summary>
        public string SetSnapshots(short iOrderIndex, DataTable rs, bool[] arrChanged, out string sSnapshotIDs ) {
            string sRet = "";
            Snapshot xSnapshot;
            string sSnapshotID;
            bool bIsNew;
            // Gathers each row's ID in row order, so rows with IDs "3" then "7" give a list in
            // that order, joined by the separator constant.
            List<string> lstID = new List<string>();
            sSnapshotIDs = "";

            try {
                if (arrChanged[8] || arrChanged[9]) {
                    InvalidateOrder();
                }
                // Every flag is cleared before the row loop marks the rows it sees, so
                // DelDanglingSnapshots afterwards removes only snapshots that no row named.
                if (arrChanged[9]) {
                    InitUpdateFlag();
                }

                // With no rows and arrChanged[9] set, every flag stays false, so all cached
                // snapshots and their names are removed; without entry 9 the cache stays as it
                // was.
                if (rs.Rows.Count == 0) {
                    InvalidateOrder();
                    if (arrChanged[9]) {
                        DelDanglingSnapshots();
                    }
                }
                else {
                    // For each changed column the order slot that AOLSystemHelper gives for that
                    // Snapshots column is set to "", so any list sorted on that column is not
                    // reused.
                    if (arrChanged[0]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","Name")] = "";
                    }
                    if (arrChanged[1]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","MID")] = "";
                    }
                    if (arrChanged[2]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","VariableType")] = "";
                    }
                    if (arrChanged[3]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","Description")] = "";
                    }
                    if (arrChanged[4]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","TimeStamp")] = "";
                    }
                    if (arrChanged[5]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","SnapshotType")] = "";
                    }
                    if (arrChanged[6]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","ResultSetID")] = "";
                    }
                    if (arrChanged[7]) {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Snapshots","SnapshotID")] = "";
                    }

                    for (int iR = 0; iR < rs.Rows.Count; iR++) {
                        bIsNew = false;
                        sSnapshotID = rs.Rows[iR]["SnapshotID"].ToString();
                        // An ID already cached updates the existing Snapshot in place; an unknown
                        // ID gets a new Snapshot added before its fields are set.
                        if (dicSnapshot.ContainsKey(sSnapshotID)) {
                            xSnapshot = dicSnapshot[sSnapshotID];
                        }
                        else {
                            xSnapshot = new Snapshot();
                            dicSnapshot.Add(sSnapshotID, xSnapshot);
                            bIsNew = true;
                        }
                        // Marks the snapshot as seen in this load, which keeps it out of
                        // DelDanglingSnapshots.
                        xSnapshot.Updated = true;

                        if (arrChanged[0]) {
                            // The old upper-cased name key goes before the name is overwritten, so
                            // the re-add after the field copies does not meet the snapshot's own
                            // old key.
                            if (!bIsNew) dicSnapshotByName.Remove(xSnapshot.Name.GetStringValue().ToUpper());
                            xSnapshot.Name.TheValue = rs.Rows[iR]["Name"];
                            xSnapshot.Name.IsUserEntered = (bool)rs.Rows[iR]["NameUserEntered"];
                        }
                        if (arrChanged[1]) {
                            // A DBNull cell gives empty text from ToString, and int.Parse throws
                            // on it; the catch returns the message and the rows after it are not
                            // read.
                            xSnapshot.MIDB = int.Parse(rs.Rows[iR]["MID"].ToString());
                        }
                        if (arrChanged[2]) {
                            xSnapshot.VariableType = short.Parse(rs.Rows[iR]["VariableType"].ToString());
                        }
                        if (arrChanged[3]) {
                            xSnapshot.Description.TheValue = rs.Rows[iR]["Description"];
                            xSnapshot.Description.IsUserEntered = (bool)rs.Rows[iR]["DescriptionUserEntered"];
                        }
                        if (arrChanged[4]) {
                            // The DataRow indexer gives DBNull.Value rather than null for an empty
                            // cell, and ToString on it gives "", so such a cell also ends as empty
                            // text.
                            if (rs.Rows[iR]["TimeStamp"] == null) {
                                xSnapshot.TimeStamp = "";
                            }
                            else {
                                xSnapshot.TimeStamp = rs.Rows[iR]["TimeStamp"].ToString();
                            }
                        }
                        if (arrChanged[5]) {
                            xSnapshot.SnapshotType = int.Parse(rs.Rows[iR]["SnapshotType"].ToString());
                        }
                        if (arrChanged[6]) {
                            xSnapshot.ResultSetID = int.Parse(rs.Rows[iR]["ResultSetID"].ToString());
                        }
                        if (arrChanged[7]) {
                            // The ID column is parsed into the snapshot field only when entry 7 is
                            // set; the dictionary key always comes from the row's text.
                            xSnapshot.SnapshotID = int.Parse(rs.Rows[iR]["SnapshotID"].ToString());
                        }

                        // The name map is filled for snapshots first seen in this load and for
                        // snapshots whose name changed, keyed by the upper-cased name, with the
                        // SnapshotID text key as value. A second row whose name differs only in
                        // case makes Add throw. The error is caught and returned, and later rows
                        // are not read.
                        if (bIsNew || arrChanged[0]) {
                            dicSnapshotByName.Add(xSnapshot.Name.GetStringValue().ToUpper(),
                                                  sSnapshotID);
                        }
                        lstID.Add(sSnapshotID);
                    }
                    // Any row already added an ID, so with rows present the list is never empty
                    // here; the else branch only keeps the slot defined.
                    if (lstID.Count > 0) {
                        m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lstID);
                    }
                    else {
                        m_arrOrder[iOrderIndex] = "";
                    }
                    sSnapshotIDs = m_arrOrder[iOrderIndex];

                    // Pruning runs after the loop so every row has set its Updated flag first.
                    if (arrChanged[9]) {
                        DelDanglingSnapshots();
                    }
                }
            }
            catch (Exception exc) {
                // Changes made before the exception stay, including dictionary entries and cleared
                // order slots, and sSnapshotIDs stays "" when the throw comes before it is set.
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (lstID != null) {
                lstID.Clear();
                lstID = null;
            }
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// The order array is created before InvalidateOrder is called, and both maps start empty.
        /// </summary>
        public SnapshotsGroup() {
            m_arrOrder = new string[AOLConstants.NumberOfOrderIndicesForSnapshots];
            InvalidateOrder();
            dicSnapshot = new Dictionary<string, Snapshot>();
            dicSnapshotByName = new Dictionary<string, string>();
        }

        /// <summary>
        /// Exceptions from Dispose(true) are caught here and do not reach the caller.
        /// </summary>
        public void Dispose() {
            string sMsg = "";
            try {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception exc) {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
        }
        /// <summary>
        /// Renames one snapshot and returns "" or error text; an unknown snapshotid throws
        /// KeyNotFoundException before the name map is touched. The old key is removed by soldname,
        /// and Remove does nothing when that key is absent.
        /// </summary>
        public string RenameSnapshotName(string snapshotid, string soldname, string sNewname)
        {
            string sRet = "";
            try
            {
                Snapshot xSnapshot = dicSnapshot[snapshotid];
                // The new key is added first, so a name held by another snapshot throws here while
                // the old key and the snapshot's name still stand. A rename that only changes case
                // keeps its key.
                if (!sNewname.ToUpper().Equals(soldname.ToUpper()))
                {
                    dicSnapshotByName.Add(sNewname.ToUpper(), snapshotid);
                    dicSnapshotByName.Remove(soldname.ToUpper());
                }
                xSnapshot.Name.TheValue = sNewname;
                // A rename always counts as user entered, unlike a load, which takes the flag from
                // the row.
                xSnapshot.Name.IsUserEntered = true;
            }
            catch (Exception exc)
            {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }
        /// <summary>
        /// Clears both maps only on the Dispose path; the finalizer passes false and leaves them
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing) {
            if (m_Disposed) return;
            if (bIsdisposing) {
                dicSnapshot.Clear();
                dicSnapshotByName.Clear();
            }
            m_Disposed = true;
        }

        ~SnapshotsGroup() {
            Dispose(false);
        }

        /// <summary>
        /// Empties both maps but leaves the order slots; on failure it throws with the routine name
        /// instead of returning text.
        /// </summary>
        public void ClearDictionary() {
            string sRet = "";
            try {
                dicSnapshot.Clear();
                dicSnapshotByName.Clear();
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet.Length > 0) {
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
                throw new Exception(sRet);
            }
        }

        /// <summary>
        /// Calls InvalidateOrder and then empties both maps, so the next SetSnapshots rebuilds
        /// every snapshot as new.
        /// </summary>
        public void ClearCache() {
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Narrows the stored ID list at iOrderIndex to snapshots whose name matches the regex that
        /// StringUtils.FilterToPattern builds from sFilter, ignoring case, and keeps the stored
        /// order. An empty stored list returns the SnapshotListNotFound text, and an ID without a
        /// cached snapshot throws KeyNotFoundException, which is returned as text.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter,string sFilter, out string sIDs) {
            string sRet = "";
            string sPattern;
            string[] arrIDs;
            List<string> lstIDs = null;

            sIDs = "";
            try {             
                sRet = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sRet.Length > 0)
                    goto Done;
                sIDs = GetOrder(iOrderIndex);
                // The check comes before Split because splitting "" gives one empty ID, which the
                // dictionary lookup below would reject.
                if (sIDs.Length == 0) {
                    sRet = Resources.SnapshotListNotFound;
                    goto Done;
                }
                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();
                for (int iIDs = 0; iIDs < arrIDs.Length; iIDs++) {
                    if (Regex.IsMatch(dicSnapshot[arrIDs[iIDs]].Name.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                        lstIDs.Add(arrIDs[iIDs]);
                }
                if (lstIDs.Count > 0) {
                    sIDs = String.Join(AOLConstants.StringSemicolon, lstIDs);
                }
                else {
                    // No match gives an empty sIDs with no error, which differs from the not-found
                    // case above.
                    sIDs = "";
                }

            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (lstIDs != null) {
                lstIDs.Clear();
                lstIDs = null;
            }
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Returns the stored ID list at iOrderIndex reduced to the IDs every active column filter
        /// of xTableView accepts. Each filter's ID set is rebuilt first, and the first rebuild
        /// error ends the call with sIDs still holding the unfiltered list.
        /// </summary>
        public string GetDisplayedIDs(TableView xTableView, short iOrderIndex, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sIDs) {
            string sRet = "";
            string[] arrIDs;
            List<string> lstIDs = null;
            bool bIsFiltered;
            
            sIDs = "";
            try {
                sIDs = GetOrder(iOrderIndex);
                // An empty stored list splits into one "" entry; with no active filter it is kept
                // and joins back to "", and with an active filter it is dropped, so the result is
                // "" either way.
                arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();
                //apply filters, step by step.
                foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values) {
                    sRet = GetSnapshotPropExec(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                    if (sRet != "")
                        goto Done;
                }
                for (int iIDs = 0; iIDs < arrIDs.Length; iIDs++) {
                    bIsFiltered = true;
                    foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values) {
                        // A filter with HasFilter false never excludes an ID, so with no active
                        // filters every stored ID is kept.
                        if (xColumnFilter.HasFilter && !xColumnFilter.HsFilteredID.Contains(arrIDs[iIDs])) {
                            bIsFiltered = false;
                            break;
                        }
                    }
                    if(bIsFiltered)
                        lstIDs.Add(arrIDs[iIDs]);
                }
                if (lstIDs.Count > 0) {
                    sIDs = String.Join(AOLConstants.StringSemicolon, lstIDs);
                }
                else {
                    sIDs = "";
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (lstIDs != null) {
                lstIDs.Clear();
                lstIDs = null;
            }
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Sends one column filter to the rebuild method for its field; only Name, Description,
        /// TimeStamp, SnapshotType and ResultSetID are handled, and any other field returns the
        /// UnexpectedFieldNameForSnapshotsTable text.
        /// </summary>
        public string GetSnapshotPropExec(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                string sF = xColumnFilter.FieldName;
                switch (sF) {
                    case ("Name"):
                        sRet = GetFilteredSnapshotIDsForName(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                        if (sRet != "") goto Done;
                        break;
                    case ("Description"):
                        sRet = GetFilteredSnapshotIDsForDescription(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                        if (sRet != "") goto Done;
                        break;
                    case ("TimeStamp"):
                        sRet = GetFilteredSnapshotIDsForTimeStamp(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                        if (sRet != "") goto Done;
                        break;
                    case ("SnapshotType"):
                        sRet = GetFilteredSnapshotIDsForSnapshotType(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                        if (sRet != "") goto Done;
                        break;
                    case ("ResultSetID"):
                        sRet = GetFilteredSnapshotIDsForResultSetID(xColumnFilter, xPChangeGroup, xResultSetsGroup);
                        if (sRet != "") goto Done;
                        break;
                    default:
                        sRet = String.Format(Resources.UnexpectedFieldNameForSnapshotsTable, sF);
                        break;
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Refills the filter's ID set with snapshots whose name, pending value first, passes
        /// ContainsStringU after upper-casing. The set is cleared first so IDs from an earlier run
        /// never remain, and an inactive filter leaves it empty.
        /// </summary>
        public string GetFilteredSnapshotIDsForName(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                xColumnFilter.HsFilteredID.Clear();
                if (!xColumnFilter.HasFilter) goto Done;
                string sID;
                object pcValue;
                string sValue;
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    // The ID text comes from the snapshot's SnapshotID field, not from its
                    // dictionary key.
                    sID = xSnapshot.SnapshotID.ToString();
                    // The pending-change key is "SNAPSHOTS_", the filter's FieldNameU, "_" and the
                    // ID, for example "SNAPSHOTS_" + FieldNameU + "_7" for ID 7.
                    pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_" + xColumnFilter.FieldNameU + "_" + sID);
                    if (pcValue == DBNull.Value) {
                        sValue = xSnapshot.Name.GetStringValue();
                    }
                    else {
                        sValue = pcValue.ToString();
                    }
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper())) {
                        xColumnFilter.HsFilteredID.Add(sID);
                    }
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }
        /// <summary>
        /// Same steps as the name filter, run on the description text.
        /// </summary>
        public string GetFilteredSnapshotIDsForDescription(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                xColumnFilter.HsFilteredID.Clear();
                if (!xColumnFilter.HasFilter) goto Done;
                string sID;
                object pcValue;
                string sValue;
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    sID = xSnapshot.SnapshotID.ToString();
                    pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_" + xColumnFilter.FieldNameU + "_" + sID);
                    if (pcValue == DBNull.Value) {
                        sValue = xSnapshot.Description.GetStringValue();
                    }
                    else {
                        sValue = pcValue.ToString();
                    }
                    if (xColumnFilter.ContainsStringU(sValue.ToUpper())) {
                        xColumnFilter.HsFilteredID.Add(sID);
                    }
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Same steps as the name filter, but the timestamp text is first turned into a date string
        /// by convertStringToData, so the filter is matched against the shown date form and not the
        /// stored digits.
        /// </summary>
        public string GetFilteredSnapshotIDsForTimeStamp(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                xColumnFilter.HsFilteredID.Clear();
                if (!xColumnFilter.HasFilter) goto Done;
                string sID;
                object pcValue;
                string sValue;
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    sID = xSnapshot.SnapshotID.ToString();
                    pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_" + xColumnFilter.FieldNameU + "_" + sID);
                    if (pcValue == DBNull.Value) {
                        sValue = xSnapshot.TimeStamp;
                    }
                    else {
                        sValue = pcValue.ToString();
                    }

                    this.convertStringToData(ref sValue);

                    if (xColumnFilter.ContainsStringU(sValue.ToUpper())) {
                        xColumnFilter.HsFilteredID.Add(sID);
                    }
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }
        /// <summary>
        /// Matches snapshot types with ContainsInteger, taking a pending value through
        /// Convert.ToInt16 and the stored value otherwise; a pending value that does not convert
        /// throws, and IDs added before the throw stay in the set.
        /// </summary>
        public string GetFilteredSnapshotIDsForSnapshotType(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                xColumnFilter.HsFilteredID.Clear();
                if (!xColumnFilter.HasFilter) goto Done;
                string sID;
                object pcValue;
                int iValue;
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    sID = xSnapshot.SnapshotID.ToString();
                    pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_" + xColumnFilter.FieldNameU + "_" + sID);
                    if (pcValue == DBNull.Value) {
                        iValue = xSnapshot.SnapshotType;
                    }
                    else {
                        iValue = Convert.ToInt16(pcValue);
                    }
                    if (xColumnFilter.ContainsInteger(iValue)) {
                        xColumnFilter.HsFilteredID.Add(sID);
                    }
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Matches by the upper-cased name of the linked result set rather than its number. ID 0
        /// stands for no result set and is matched as empty text; any other ID must exist in
        /// xResultSetsGroup.dicResultSet, or the KeyNotFoundException ends the loop and is
        /// returned.
        /// </summary>
        public string GetFilteredSnapshotIDsForResultSetID(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup) {
            string sRet = "";

            try {
                xColumnFilter.HsFilteredID.Clear();
                if (!xColumnFilter.HasFilter) goto Done;
                int iRSID;
                string sRSName;
                string sID;
                object pcValue;
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    sID = xSnapshot.SnapshotID.ToString();
                    pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_" + xColumnFilter.FieldNameU + "_" + sID);
                    if (pcValue == DBNull.Value) {
                        iRSID = xSnapshot.ResultSetID;
                    }
                    else {
                        iRSID = Convert.ToInt32(pcValue);
                    }
                    if (iRSID == 0) {
                        sRSName = "";
                    } else {
                        sRSName = xResultSetsGroup.dicResultSet[iRSID.ToString()].Name.GetStringValue().ToUpper();
                    }                    
                    if (xColumnFilter.ContainsStringU(sRSName)) {
                        xColumnFilter.HsFilteredID.Add(sID);
                    }
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }
        /// <summary>
        /// Reads one field of one snapshot for filter display, sending it to the getter for that
        /// field. The string, int and bool outputs start as "", 9999 and false, and each getter
        /// sets only the output its field uses, so callers must read the one that matches the
        /// field.
        /// </summary>
        public string GetSnapshotPropByIDExec(string sFieldName, string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sValue, out int iValue, out bool bValue) {
            string sRet = "";
            sValue = "";
            iValue = 9999;
            bValue = false;

            try {
                switch (sFieldName) {
                    case ("Name"):
                        sRet = GetNameBySnapshotIDForFilter(sID, xPChangeGroup, xResultSetsGroup, out sValue, out iValue, out bValue);
                        if (sRet != "") goto Done;
                        break;
                    case ("Description"):
                        sRet = GetDescriptionBySnapshotIDForFilter(sID, xPChangeGroup, xResultSetsGroup, out sValue, out iValue, out bValue);
                        if (sRet != "") goto Done;
                        break;
                    case ("TimeStamp"):
                        sRet = GetTimeStampBySnapshotIDForFilter(sID, xPChangeGroup, xResultSetsGroup, out sValue, out iValue, out bValue);
                        if (sRet != "") goto Done;
                        break;
                    case ("SnapshotType"):
                        sRet = GetSnapshotTypeBySnapshotIDForFilter(sID, xPChangeGroup, xResultSetsGroup, out sValue, out iValue, out bValue);
                        if (sRet != "") goto Done;
                        break;
                    case ("ResultSetID"):
                        sRet = GetResultSetIDBySnapshotIDForFilter(sID, xPChangeGroup, xResultSetsGroup, out sValue, out iValue, out bValue);
                        if (sRet != "") goto Done;
                        break;
                    default:
                        sRet = String.Format(Resources.UnexpectedFieldNameForSnapshotsTable, sFieldName);
                        break;
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet != "")
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }
      
        /// <summary>
        /// Gives the pending name when PChangeGroup holds one under "SNAPSHOTS_NAME_" plus the ID,
        /// else the stored name; iName and bName keep their defaults, and an unknown sID returns
        /// the KeyNotFoundException text.
        /// </summary>
        public string GetNameBySnapshotIDForFilter(string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sName, out int iName, out bool bName) {
            string sRet = "";
            sName = "";
            iName = 9999;
            bName = false;

            try {
                Snapshot xSnapshot = dicSnapshot[sID];

                object pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_NAME_" + sID);
                if (pcValue == DBNull.Value) {
                    sName = xSnapshot.Name.GetStringValue();
                }
                else {
                    sName = pcValue.ToString();
                }

            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Same lookup as the name getter, using the "SNAPSHOTS_DESCRIPTION_" key and the stored
        /// description.
        /// </summary>
        public string GetDescriptionBySnapshotIDForFilter(string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sDescription, out int iDescription, out bool bDescription) {
            string sRet = "";
            sDescription = "";
            iDescription = 9999;
            bDescription = false;

            try {
                Snapshot xSnapshot = dicSnapshot[sID];

                object pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_DESCRIPTION_" + sID);
                if (pcValue == DBNull.Value) {
                    sDescription = xSnapshot.Description.GetStringValue();
                }
                else {
                    sDescription = pcValue.ToString();
                }

            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Picks the pending or stored timestamp and passes it through convertStringToData, so a
        /// 17-character digit string comes back as a formatted date and any other text comes back
        /// unchanged.
        /// </summary>
        public string GetTimeStampBySnapshotIDForFilter(string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sTimeStamp, out int iTimeStamp, out bool bTimeStamp) {
            string sRet = "";
            sTimeStamp = "";
            iTimeStamp = 9999;
            bTimeStamp = false;

            try {
                Snapshot xSnapshot = dicSnapshot[sID];

                object pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_TIMESTAMP_" + sID);
                if (pcValue == DBNull.Value) {
                    sTimeStamp = xSnapshot.TimeStamp;
                }
                else {
                    sTimeStamp = pcValue.ToString();
                }

                this.convertStringToData(ref sTimeStamp);
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Fills only iSnapshotType, pending value first through Convert.ToInt16; sSnapshotType
        /// stays "".
        /// </summary>
        public string GetSnapshotTypeBySnapshotIDForFilter(string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sSnapshotType, out int iSnapshotType, out bool bSnapshotType) {
            string sRet = "";
            sSnapshotType = "";
            iSnapshotType = 9999;
            bSnapshotType = false;

            try {
                Snapshot xSnapshot = dicSnapshot[sID];

                object pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_SNAPSHOTTYPE_" + sID);
                if (pcValue == DBNull.Value) {
                    iSnapshotType = xSnapshot.SnapshotType;
                }
                else {
                    iSnapshotType = Convert.ToInt16(pcValue);
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Fills both outputs: iResultSetID gets the numeric ID and sResultSetID the linked result
        /// set's name, or "" when the ID is 0. A non-zero ID missing from dicResultSet throws, and
        /// the outputs keep their defaults.
        /// </summary>
        public string GetResultSetIDBySnapshotIDForFilter(string sID, PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sResultSetID, out int iResultSetID, out bool bResultSetID) {
            string sRet = "";
            sResultSetID = "";
            iResultSetID = 9999;
            bResultSetID = false;

            try {
                Snapshot xSnapshot = dicSnapshot[sID];
                int iRSID;

                object pcValue = xPChangeGroup.GetValByKey("SNAPSHOTS_RESULTSETID_" + sID);
                if (pcValue == DBNull.Value) {
                    iRSID = xSnapshot.ResultSetID;
                }
                else {
                    iRSID = Convert.ToInt16(pcValue);
                }
                if (iRSID == 0) {
                    sResultSetID = "";
                } else {
                    sResultSetID = xResultSetsGroup.dicResultSet[iRSID.ToString()].Name.GetStringValue();
                }
                iResultSetID = iRSID;
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet != "")
                sRet = sRet + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Forwards to the snapshot's own GetProp; an unknown ID gives the SnapshotIDNotRecognized
        /// text and xObj stays null. Error text from the snapshot also gets this routine's name
        /// added.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj) {
            string sRet = "";
            xObj = null;
            try {
                if (!dicSnapshot.ContainsKey(sID)) {
                    sRet = String.Format(Resources.SnapshotIDNotRecognized, sID);
                    goto Done;
                }
                sRet = dicSnapshot[sID].GetProp(sPropertyName, out xObj);
                if (sRet.Length == 0)
                    goto Done;
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Forwards to the snapshot's own SetProp, with the same handling of unknown IDs and errors
        /// as GetProp; the name map is not updated here.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj) {
            string sRet = "";

            try {
                if (!dicSnapshot.ContainsKey(sID)) {
                    sRet = String.Format(Resources.SnapshotIDNotRecognized, sID);
                    goto Done;
                }
                sRet = dicSnapshot[sID].SetProp(sPropertyName, xObj);
                if (sRet.Length == 0)
                    goto Done;
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Removes every snapshot whose Updated flag is false from both maps, and throws rather
        /// than returns on error.
        /// </summary>
        private void DelDanglingSnapshots() {
            string sRet = "";
            List<string> lstDeletedID = null;
            List<string> lstDeletedName = null;

            try {
                if (dicSnapshot.Count == 0)
                    goto Done;
                lstDeletedID = new List<string>();
                lstDeletedName = new List<string>();
                // IDs and names are collected first and removed afterwards, because removing from
                // a Dictionary while enumerating it makes the enumerator throw.
                foreach (KeyValuePair<string, Snapshot> kv in dicSnapshot) {
                    Snapshot xSnapshot = kv.Value;
                    if (xSnapshot.Updated)
                        continue;
                    lstDeletedID.Add(kv.Key);
                    // The current name is saved at collect time because the snapshot is gone from
                    // dicSnapshot by the time its name key is removed.
                    lstDeletedName.Add(xSnapshot.Name.GetStringValue());
                }
                foreach (string sID in lstDeletedID) {
                    dicSnapshot.Remove(sID);
                }
                foreach (string sName in lstDeletedName) {
                    dicSnapshotByName.Remove(sName.ToUpper());
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (lstDeletedID != null) {
                lstDeletedID.Clear();
                lstDeletedID = null;
            }
            if (lstDeletedName != null) {
                lstDeletedName.Clear();
                lstDeletedName = null;
            }
            if (sRet.Length > 0) {
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
                throw new Exception(sRet);
            }
        }

        /// <summary>
        /// Clears Updated on every cached snapshot; SetSnapshots calls it before its row loop so
        /// that the loop marks only the rows loaded now.
        /// </summary>
        public void InitUpdateFlag() {
            string sRet = "";

            try {
                foreach (Snapshot xSnapshot in dicSnapshot.Values) {
                    xSnapshot.Updated = false;
                }
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet.Length > 0) {
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
                throw new Exception(sRet);
            }
        }

        /// <summary>
        /// Returns the cached snapshot as an IProjectDataRecord, or the KeyNotRecognized text with
        /// xPDR null when the key is unknown.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR) {
            string sRet = "";
            xPDR = null;
            try {
                if (!dicSnapshot.ContainsKey(sKey)) {
                    sRet = string.Format(Resources.KeyNotRecognized, sKey);
                    goto Done;
                }
                xPDR = dicSnapshot[sKey];
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        public string GetSnapshotNameBySID(string sID, out string sName) {
            string sRet = "";
            sName = "";
            try {
                // ID "0" means no snapshot and gives an empty name with no error.
                if (sID.Equals("0"))
                    goto Done;
                if (!dicSnapshot.ContainsKey(sID)) {
                    sRet = String.Format(Resources.SnapshotIDNotRecognized, sID);
                    goto Done;
                }
                sName = dicSnapshot[sID].Name.GetStringValue();
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }

            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Hands NameUtils the upper-cased names in use so the default name it builds is checked
        /// against every cached snapshot.
        /// </summary>
        public string GetDefaultSnapshotName(out string sDefaultName) {
            string sRet = "";
            sDefaultName = "";

            try {
                sRet = NameUtils.GetDefaultSnapshotName(dicSnapshotByName.Keys.ToList(), out sDefaultName);
                if (sRet != "")
                    goto Done;
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Tests the name against the upper-cased keys, so "Base" and "BASE" count as the same
        /// name; a null name throws NullReferenceException, which is rethrown with the routine
        /// name.
        /// </summary>
        public bool NameExists(string sName) {
            string sRet = "";
            bool status = false;

            try {
                status = dicSnapshotByName.ContainsKey(sName.ToUpper());
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sRet.Length > 0) {
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
                throw new Exception(sRet);
            }
            return status;
        }

        /// <summary>
        /// Looks the name up without regard to case and parses the stored ID text; an unknown name
        /// returns the SnapshotNameNotRecognized text with iSnapshotID left at 0.
        /// </summary>
        public string GetSnapshotIDByName(string sName, out int iSnapshotID) {
            string sRet = "";
            iSnapshotID = 0;
            try {
                string sKey = sName.ToUpper();
                if (!dicSnapshotByName.ContainsKey(sKey)) {
                    sRet = String.Format(Resources.SnapshotNameNotRecognized, sName);
                    goto Done;
                }
                string sSnapshotID = dicSnapshotByName[sKey];
                iSnapshotID = int.Parse(sSnapshotID);
            }
            catch (Exception exc) {
                sRet = exc.Message + "\r\n" + exc.StackTrace;
            }
            Done:
            if (sRet.Length > 0)
                sRet = sRet + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod();
            return sRet;
        }

        /// <summary>
        /// Rewrites a 17-character stamp in place: characters 0-3, 4-5, 6-7, 8-9, 10-11 and 12-13
        /// become "YYYY/MM/DD hh:mm:ss" and the last three are dropped. The result is parsed with
        /// AOLConstants.DTFormat as format provider and written back by DateTime.ToString in the
        /// current culture.
        /// </summary>
        public void convertStringToData(ref string timeStamp) {
            string errMsg = string.Empty;
            try {
                // Any other length, including "", is left unchanged, and a failed parse also
                // leaves it unchanged because the assignment comes after the conversion.
                if (timeStamp.Length == 17) {
                    string tmpTimeStamp = timeStamp.Substring(0, 4) + "/" + timeStamp.Substring(4, 2) + "/" + timeStamp.Substring(6, 2) + " " + timeStamp.Substring(8, 2) + ":" + timeStamp.Substring(10, 2) + ":" + timeStamp.Substring(12, 2);
                    tmpTimeStamp = Convert.ToDateTime(tmpTimeStamp, AOLConstants.DTFormat).ToString();
                    timeStamp = tmpTimeStamp;
                }
            }
            catch (Exception exc) {
                errMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (errMsg.Length > 0)
                errMsg = errMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                         MethodBase.GetCurrentMethod();
        }
    }
}
