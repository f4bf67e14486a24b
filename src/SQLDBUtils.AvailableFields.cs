/*
 * Runs SQL Server work for project databases through methods that return an error string: "" on
 * success, otherwise the exception message, stack trace and a "Routine=" line naming the class and
 * method signature. Key-based overloads check a temporary database key with CheckTempDBNameU, then
 * call the SqlConnection overload on the connection cached in m_dicTempDBNameUCN, so the key must
 * already be registered there. Connection-level methods compare row counts with expected ones,
 * copy ID values from a text table into its base table, list column names and filter field arrays
 * by them, export TagVals to files, and poll tables until they are dropped or readable.
 */
using AOLLocalization.Properties;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// Closes, disposes and nulls the caller's connection, then detaches its database unless
        /// the name ends with PermanentCNSuffix, compared ignoring case. A null connection returns
        /// "" and does nothing. If the detach reports an error, or anything throws after the detach
        /// decision is made, one more detach is tried at the label below, and that attempt's result
        /// is discarded.
        /// </summary>
        public static string CloseDBCNDetachIfNotPermanent(ref SqlConnection cn)
        {
            string sErrMsg = "";
            string sDBName = null;
            bool bDetach = false;

            try
            {
                if (cn == null) goto ErrHandler;

                // Read before the connection is disposed and set to null, because the detach below
                // still needs the name.
                sDBName = cn.Database;

                bDetach = !sDBName.EndsWith(PermanentCNSuffix, System.StringComparison.CurrentCultureIgnoreCase);

                // Clearing the pool also drops the pooled physical connection. Otherwise Close
                // would only return it to the pool, and the server would still see the database in
                // use when the detach runs.
                SqlConnection.ClearPool(cn);
                cn.Close();
                cn.Dispose();
                // cn is passed by ref, so the caller's variable becomes null too, and a second
                // call takes the null path.
                cn = null;

                if (bDetach)
                {
                    sErrMsg = DetachDBAfterConnectionClosure(sDBName);
                    if (sErrMsg != "") goto ErrHandler;
                    // Clearing the name after a successful detach stops the fallback at the label
                    // from detaching a second time.
                    sDBName = null;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Reached by falling out of the try block, from the catch, or by goto. sDBName is
            // still set only when a detach was wanted but did not finish.
            ErrHandler:

            // Hopefully manage to detach it deep down.
            if (bDetach && !string.IsNullOrWhiteSpace(sDBName))
            {
                DetachDBAfterConnectionClosure(sDBName);
                sDBName = null;
            }

            // MethodBase.GetCurrentMethod() supplies the class name and the full signature, so the
            // message tells overloads apart.
            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Fits the single-argument GetConnectionString overload to the error-string convention.
        /// sConnectionString is set to "" first, so it stays empty when that overload throws.
        /// </summary>
        private static string GetConnectionString(string sMSDBPathName, out string sConnectionString)
        {
            string sErrMsg = "";

            sConnectionString = "";

            try
            {
                sConnectionString = GetConnectionString(sMSDBPathName);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Counts the rows of each named table on cn and compares each count with arrRSCount at the
        /// same index. The whole pass repeats until every compared count matches or 50 passes have
        /// run. A negative expected count turns off the comparison for that table. A failing count
        /// query stops at once with its error; otherwise the result is "" or the mismatch lines
        /// from the last pass.
        /// </summary>
        public static string ConfirmRSCountsByCN(SqlConnection cn, string sVer, string sPw, string[] arrTable, Int32[] arrRSCount, bool bIsTextTable)
        {
            string sErrMsg = "";
            Int16 iCurIdx;
            Int16 iLB;
            Int16 iUB;

            string sMsg = null;

            int[] iArrTableRSCnt = null;
            DataTable dt = null;

            string sSQL = null;

            Int16 iTries;
            Int16 iMaxTries;
            string sTable = null;
            string sTableInDB = null;

            object objRet = DBNull.Value;

            try
            {
                iTries = 0;
                iMaxTries = 50;

                // Convert.ToInt16 throws OverflowException for an upper bound above 32767, and the
                // catch returns that as an error string.
                iLB = Convert.ToInt16(arrTable.GetLowerBound(0));
                iUB = Convert.ToInt16(arrTable.GetUpperBound(0));
                // Indexed like arrTable. arrRSCount needs at least as many entries, because the
                // compare loop reads it at the same indexes.
                iArrTableRSCnt = new int[iUB + 1];

                while (true)
                {
                    iTries++;

                    for (iCurIdx = iLB; iCurIdx <= iUB; iCurIdx++)
                    {
                        // The special cases below match on the upper-cased name without the "text"
                        // prefix, so "Tags" is handled the same way whether or not bIsTextTable
                        // prefixes the queried name.
                        sTable = arrTable[iCurIdx].ToUpper();
                        if (bIsTextTable)
                        {
                            // Example: with bIsTextTable, "Units" is queried as textUnits but
                            // still takes the UNITS branch below.
                            sTableInDB = "text" + arrTable[iCurIdx];
                        }
                        else
                        {
                            sTableInDB = arrTable[iCurIdx];
                        }

                        if (sTable == "TAGS")
                        {
                            // Only the version string "11.1" leaves out rows whose TagType equals
                            // TagTypeConst.SIGNAL; any other sVer counts all rows.
                            if (sVer == "11.1")
                            {
                                sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableInDB + " WHERE TagType <> " + Convert.ToString((int)TagTypeConst.SIGNAL);
                            }
                            else
                            {
                                sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableInDB;
                            }
                        }
                        else if (sTable == "UNITS" || sTable == "UNITSTYPES")
                        {
                            // Only rows with Removable = 1 are counted here, so the expected
                            // counts for these two tables must cover just those rows.
                            sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableInDB + " WHERE Removable = 1";
                        }
                        else if (sTable == "SIGTIDS" && sVer == "11.1")
                        {
                            // SIGTIDS is not counted for version "11.1". The compare loop below
                            // skips it as well, because its slot in iArrTableRSCnt stays 0.
                            continue;
                        }
                        else
                        {
                            sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableInDB;
                        }

                        // GetConfigInfo returns the single COUNT(*) value in objRet.
                        // Convert.ToInt32 stores it in this table's slot.
                        sErrMsg = GetConfigInfo(cn, sSQL, out objRet);
                        if (!string.IsNullOrEmpty(sErrMsg)) goto ErrHandler;

                        iArrTableRSCnt[iCurIdx] = Convert.ToInt32(objRet);
                    }

                    sMsg = "";
                    for (iCurIdx = iLB; iCurIdx <= iUB; iCurIdx++)
                    {
                        sTable = arrTable[iCurIdx].ToUpper();

                        if (sTable == "SIGTIDS" && sVer == "11.1")
                        {
                            continue;
                        }

                        // Example: expected {10, -1} against counted {9, 4} gives one mismatch
                        // line, for the first table only. Another pass follows after a 100 ms
                        // pause.
                        if (arrRSCount[iCurIdx] >= 0 && arrRSCount[iCurIdx] != iArrTableRSCnt[iCurIdx])
                        {
                            sMsg += string.Format(Resources.RecordCountMismatchForTableRSCountInDBRSCountInText, arrTable[iCurIdx], Convert.ToString(iArrTableRSCnt[iCurIdx]), Convert.ToString(arrRSCount[iCurIdx])) + "\r\n";
                        }
                    }

                    if (sMsg.Length == 0)
                    {
                        break;
                    }
                    else
                    {
                        // We have tried 5 seconds and still getting error.
                        if (iTries >= iMaxTries)
                        {
                            // Only the mismatch lines of the final pass are returned, because sMsg
                            // is reset before each comparison.
                            sErrMsg = sMsg;
                            goto ErrHandler;
                        }

                        // The pause gives the counts time to settle before the next pass. At most
                        // 49 pauses happen, because the 50th failing pass returns before reaching
                        // this line.
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            ErrHandler:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Looks up the cached connection for sTempDBNameU and runs the count check on it. An
        /// unregistered key stops with CheckTempDBNameU's message before the dictionary is indexed.
        /// </summary>
        public static string ConfirmRSCountsByDataFilePathName(string sMSDBPathName, string sTempDBNameU, string sVer, string sPw, string[] arrTable, Int32[] arrRSCount, bool bIsTextTable)
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = ConfirmRSCountsByCN(m_dicTempDBNameUCN[sTempDBNameU], sVer, sPw, arrTable, arrRSCount, bIsTextTable);
                if (sErrMsg.Length > 0) goto ErrHandler;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Copies the target ID and mode ID values from the text table ("text" + sTableName) into
        /// the base table, pairing rows by position: the n-th text row by CondID2 updates the n-th
        /// base row by CondID. Both tables must therefore list rows in matching order, and the base
        /// table must have at least as many rows. A shorter base table makes dt.Rows[iIdx] throw,
        /// and the catch turns that into an error string.
        /// </summary>
        public static string UpdateTIDMIDForCondDisp(SqlConnection cn, string sTableName, bool bForTag)
        {
            string sErrMsg = "";

            string sBaseTable = null, sTextTable = null;
            string sTargetIDName, sTable;
            string sMIDName;
            string sNID2Name, sMID2Name, sSQL;

            DataTable dt = null;
            DataTable dtText = null;
            List<string> lstUpdate = new List<string>();

            try
            {
                sBaseTable = sTableName;
                sTextTable = "text" + sBaseTable;

                sNID2Name = "TID";
                sMIDName = "MID";
                // Example: bForTag true reads CondTID2 and CondMID2 and writes CondTID and
                // CondMID; false reads TID2 and MID2 and writes TID and MID.
                if (bForTag)
                {
                    sNID2Name = "Cond" + sNID2Name;
                    sMIDName = "Cond" + sMIDName;
                }

                sTargetIDName = sNID2Name + "2";
                sMID2Name = sMIDName + "2";

                sSQL = "SELECT CondID2, " + sTargetIDName + ", " + sMID2Name + " FROM " + sTextTable + " ORDER BY CondID2";

                sErrMsg = GetCliRS(cn, sSQL, out dtText);
                if (sErrMsg != "") goto ErrHandler;

                // An empty text table ends with "" and no query on the base table.
                if (dtText.Rows.Count <= 0)
                {
                    goto NothingToUpdate;
                }

                sTable = "SELECT CondID FROM " + sBaseTable + " ORDER BY CondID";
                sErrMsg = GetCliRS(cn, sTable, out dt);
                if (sErrMsg != "") goto ErrHandler;

                int iIdx = 0;
                foreach (DataRow dr in dtText.Rows)
                {
                    // Database NULLs arrive as DBNull.Value, not as null, so they are tested with
                    // IsNull. A NULL column is left out of the UPDATE.
                    if (!dr.IsNull(sTargetIDName) && !dr.IsNull(sMID2Name))
                    {
                        // Example: a text row with CondTID2 = 5 and CondMID2 = 7, paired with base
                        // CondID = 12, gives "UPDATE <base> SET CondTID = 5, CondMID = 7 WHERE
                        // CondID = 12".
                        lstUpdate.Add("UPDATE " + sBaseTable + " SET " + sNID2Name + " = " + dr[sTargetIDName].ToString() + ", " + sMIDName + " = " + dr[sMID2Name].ToString() + " WHERE CondID = " + dt.Rows[iIdx]["CondID"].ToString());
                    }
                    else if (!dr.IsNull(sTargetIDName))
                    {
                        lstUpdate.Add("UPDATE " + sBaseTable + " SET " + sNID2Name + " = " + dr[sTargetIDName].ToString() + " WHERE CondID = " + dt.Rows[iIdx]["CondID"].ToString());
                    }
                    else if (!dr.IsNull(sMID2Name))
                    {
                        lstUpdate.Add("UPDATE " + sBaseTable + " SET " + sMIDName + " = " + dr[sMID2Name].ToString() + " WHERE CondID = " + dt.Rows[iIdx]["CondID"].ToString());
                    }

                    // The counter advances for every text row, including one with both values NULL
                    // that makes no statement, so the pairing by position holds.
                    iIdx++;
                }

                // Both tables are released before the updates run, so only the statement list is
                // held while writing.
                if (dt != null)
                {
                    dt.Clear();
                    dt.Dispose();
                    dt = null;
                }

                if (dtText != null)
                {
                    dtText.Clear();
                    dtText.Dispose();
                    dtText = null;
                }

                if (lstUpdate.Count == 0)
                {
                    goto NothingToUpdate;
                }

                // Statements run one at a time in list order. The first failure stops the loop,
                // and statements already run stay applied, since nothing here undoes them.
                for (int iIdx1 = 0; iIdx1 < lstUpdate.Count; iIdx1++)
                {
                    sErrMsg = ExecuteNonQuery(cn, lstUpdate[iIdx1]);
                    if (sErrMsg != "") goto ErrHandler;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Falls through into ErrHandler with sErrMsg still "", so having nothing to update
            // counts as success.
            NothingToUpdate:

        ErrHandler:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (dtText != null)
            {
                dtText.Clear();
                dtText.Dispose();
                dtText = null;
            }

            if (sErrMsg != "") sErrMsg += "\r\nRoutine= " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Runs the connection overload on the connection cached for sTempDBNameU, once
        /// CheckTempDBNameU accepts the key.
        /// </summary>
        public static string UpdateTIDMIDForCondDisp(string sPw, string sMSDBPathName, string sTempDBNameU, string sTableName, bool bForTag)
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = UpdateTIDMIDForCondDisp(m_dicTempDBNameUCN[sTempDBNameU], sTableName, bForTag);
                if (sErrMsg.Length > 0) goto ErrHandler;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Gives the four TagVals columns in the order the export depends on. It matches Col1 to
        /// Col4 in GetSchemaForTagVals and the header and SELECT list in TagValsTable2File, so a
        /// change here needs the same change in both.
        /// </summary>
        public static string GetTagValsFieldNameList(out List<string> lstTagValsFieldName)
        {
            string sErrMsg = "";

            lstTagValsFieldName = new List<string>();
            try
            {
                lstTagValsFieldName.Add("TID");
                lstTagValsFieldName.Add("Value");
                lstTagValsFieldName.Add("Quality");
                lstTagValsFieldName.Add("CharVal");
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "") sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Exports TagVals from the database file at sDBFilePathName into sDesFolder as Schema.fmt
        /// plus TagVals.txt. It returns the exported text, with a header line added, in
        /// sFilecontent. The steps run in order and any failure jumps to the label, which closes cn
        /// with detach requested in every path, even when cn was never opened.
        /// </summary>
        public static string TagValsTable2File(string sDBFilePathName, string sDesFolder, out string sFilecontent)
        {
            string sErrMsg = "";

            List<string> lstTagValsFieldName;

            string sOut, sSQL;
            string sTable = "TagVals";

            string sHead, sFlds;
            SqlConnection cn = null;

            sFilecontent = "";

            try
            {
                string sLogFilePathName = null;

                // The log file path is derived first, so a data file without a derivable log path
                // stops the export before any connection is opened.
                sErrMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDBFilePathName, out sLogFilePathName);
                if (sErrMsg != "") goto ErrHandler;

                string sCNDBName = null;
                sErrMsg = GetDBNameByDataFileFullNameForTempUse(sDBFilePathName, out sCNDBName);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = ConnectToDBWithDBName(sCNDBName, sDBFilePathName, out cn);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetSchemaForTagVals(out sOut);

                sErrMsg = GetSchemaForTagVals(out sOut);
                if (sErrMsg.Length > 0) goto ErrHandler;

                // Schema.fmt is written before the data export, so it is left in sDesFolder even
                // if the export later fails.
                sErrMsg = FileFolderUtils.PutFileContentWithEncoding(Path.Combine(sDesFolder, "Schema.fmt"), Encoding.Default, sOut);
                if (sErrMsg.Length > 0) goto ErrHandler;

                sErrMsg = GetTagValsFieldNameList(out lstTagValsFieldName);
                if (sErrMsg != "") goto ErrHandler;

                // sHead joins the names with AOLConstants.StringSemicolon for the header line.
                // sFlds brackets them, giving "[TID], [Value], [Quality], [CharVal]" for the
                // SELECT.
                sHead = string.Join(AOLConstants.StringSemicolon, lstTagValsFieldName);
                sFlds = "[" + string.Join("], [", lstTagValsFieldName) + "]";

                // The table is qualified with the connected database's name, and rows are ordered
                // by TID, so the file lists tags in ascending TID order.
                sSQL = "SELECT " + sFlds + " FROM " + string.Format("[{0}].[dbo].[{1}]", cn.Database, sTable) + " ORDER BY TID ";

                sErrMsg = ExecuteExportTableInfo2TxtFile(cn, sSQL, Path.Combine(sDesFolder, sTable + ".txt"), AOLConstants.StringSemicolon, "");
                if (sErrMsg.Length > 0) goto ErrHandler;

                string sOutFilePathName;
                sOutFilePathName = Path.Combine(sDesFolder, sTable + ".txt");
                // Checked separately from the export's return value, so a missing output file
                // still fails with its own message.
                if (!System.IO.File.Exists(sOutFilePathName))
                {
                    sErrMsg = string.Format(Resources.OutputFileDoesNotExist, sOutFilePathName);
                    goto ErrHandler;
                }

                if (!FileFolderUtils.GetFileContent(sOutFilePathName, out sFilecontent))
                {
                    sErrMsg = string.Format(Resources.FailedToGetTheContentOfTheOutputFileFileDoesNotExist, sOutFilePathName);
                    goto ErrHandler;
                }

                // The header is added to the returned text only; TagVals.txt on disk stays as
                // exported.
                sFilecontent = string.Join("\r\n", sHead, sFilecontent);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            CloseDBConnection(ref cn, true);

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Builds format text in schema.ini layout: a section named after TagVals.txt, a header
        /// row, fields delimited by AOLConstants.StringSemicolon, a Unicode character set, and four
        /// typed columns in the order of GetTagValsFieldNameList. Lines are joined with CRLF and
        /// have no trailing newline.
        /// </summary>
        public static string GetSchemaForTagVals(out string sSchemaIni)
        {
            string sErrMsg = "";

            var lines = new List<string>();

            sSchemaIni = "";

            try
            {
                lines.Add("[TagVals.txt]");
                lines.Add("ColNameHeader = True");
                lines.Add("Format = Delimited(" + AOLConstants.StringSemicolon + ")");
                lines.Add("CharacterSet = Unicode");

                lines.Add("Col1 = TID Long");
                lines.Add("Col2 = Value Double");
                lines.Add("Col3 = Quality Text");
                lines.Add("Col4 = CharVal Text");

                sSchemaIni = string.Join("\r\n", lines);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "") sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Resolves sTempDBNameU to its cached connection and lists the columns of sTableName on
        /// it. arrAvaiableFields stays null if the key check fails.
        /// </summary>
        public static string GetAvailableFieldsForATable(string sProjectName, string sPw, string sDataFilePathName, string sTempDBNameU, string sTableName, out string[] arrAvaiableFields)
        {
            string sErrMsg = "";

            arrAvaiableFields = null;

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], sTableName, out arrAvaiableFields);
                if (sErrMsg != "") goto ErrHandler;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            ErrHandler:

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Lists the columns of the project tables on the connection cached for sTempDBNameU, one
        /// out array per table. Every array starts null. The first failing table stops the run,
        /// which leaves that table's array and every later one null.
        /// </summary>
        public static string GetAvailableFieldsForTables(string sProjectName, string sPw, float fVer, bool bCurVerMigration, int iBuildNumberInOldDB, string sDataFilePathName, string sTempDBNameU, out string[] arrFieldSetup,
            out string[] arrFieldModels, out string[] arrFieldTags, out string[] arrFieldVariables, out string[] arrFieldUnitsTypes,
            out string[] arrFieldUnits, out string[] arrFieldDCRuns, out string[] arrFieldCaseScripts, out string[] arrFieldReadSupScripts, out string[] arrFieldJournals, out string[] arrFieldXFiles, 
            out string[] arrFieldBadDataSlices, out string[] arrFieldBadDataSliceTags
            )
        {
            string sErrMsg = "";

            arrFieldSetup = null;

            arrFieldModels = null;
            arrFieldTags = null;
            arrFieldVariables = null;
            arrFieldUnitsTypes = null;
            arrFieldUnits = null;
            arrFieldDCRuns = null;
            arrFieldCaseScripts = null;
            arrFieldReadSupScripts = null;
            arrFieldJournals = null;
            arrFieldXFiles = null;
            arrFieldBadDataSlices = null;
            arrFieldBadDataSliceTags = null;
            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Setup", out arrFieldSetup);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Models", out arrFieldModels);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Tags", out arrFieldTags);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Variables", out arrFieldVariables);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "UnitsTypes", out arrFieldUnitsTypes);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Units", out arrFieldUnits);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "DCRuns", out arrFieldDCRuns);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "CaseScripts", out arrFieldCaseScripts);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "ReadSupScripts", out arrFieldReadSupScripts);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Journals", out arrFieldJournals);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "Xfiles", out arrFieldXFiles);
                if (sErrMsg != "") goto ErrHandler;

                // The two bad-data-slice tables are read only when fVer is above 38.05, or when a
                // migration from a build at or after
                // CurVerMigrationUtils.m_BuildNumber_BadDataSlicesBadDataSliceTagsTables_Added is
                // under way. Example: fVer 38.0 with bCurVerMigration false leaves both arrays
                // null, and the method still returns "".
                if (fVer > 38.05 || (bCurVerMigration && iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_BadDataSlicesBadDataSliceTagsTables_Added))
                {
                    sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "BadDataSlices", out arrFieldBadDataSlices);
                    if (sErrMsg != "") goto ErrHandler;

                    sErrMsg = GetAvailableFieldsForATable(m_dicTempDBNameUCN[sTempDBNameU], "BadDataSliceTags", out arrFieldBadDataSliceTags);
                    if (sErrMsg != "") goto ErrHandler;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Unlike the key-based overloads, this opens its own temporary connection from
        /// sMSDBPathName and lists the columns of five plant-data tables. The connection is closed
        /// at the label in every path, and the database is detached there when bDetachAfterUse is
        /// true. Arrays for a failing table and the tables after it stay null.
        /// </summary>
        public static string GetAvailableFieldsForPlantDataTables(string sPw, string sMSDBPathName, bool bDetachAfterUse, out string[] arrFieldDCRuns, out string[] arrFieldResultSets,
            out string[] arrFieldRunSequences, out string[] arrFieldSnapshots,
            out string[] arrFieldModelRunInputs)
        {
            string sErrMsg = "";

            SqlConnection cn = null;

            arrFieldDCRuns = null;
            arrFieldResultSets = null;
            arrFieldRunSequences = null;
            arrFieldSnapshots = null;
            arrFieldModelRunInputs = null;

            try
            {
                // A failed connection jumps to the label with cn still null.
                sErrMsg = ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(cn, "DCRUNS", out arrFieldDCRuns);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(cn, "ResultSets", out arrFieldResultSets);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(cn, "RunSequences", out arrFieldRunSequences);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(cn, "Snapshots", out arrFieldSnapshots);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = GetAvailableFieldsForATable(cn, "ModelRunInputs", out arrFieldModelRunInputs);
                if (sErrMsg != "") goto ErrHandler;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            CloseDBConnection(ref cn, bDetachAfterUse);

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Gets the column names by running SELECT * and reading the DataTable's column collection,
        /// so the names come in the order and letter case of the result set. arrField stays null on
        /// any error.
        /// </summary>
        public static string GetAvailableFieldsForATable(SqlConnection cn, string sTableName, out string[] arrField)
        {
            string sErrMsg = "";

            string sSQL;
            DataTable dt = null;

            List<string> lstFld = null;

            arrField = null;

            try
            {
                sSQL = "SELECT * FROM " + sTableName;

                sErrMsg = GetCliRS(cn, sSQL, out dt);
                if (sErrMsg != "") goto ErrHandler;

                lstFld = new List<string>();

                foreach (DataColumn dc in dt.Columns)
                {
                    lstFld.Add(dc.ColumnName);
                }

                arrField = lstFld.ToArray();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Builds the field list for the setup import. Names and types from arrFieldName and
        /// arrDataType, then the Models text-table fields from AOLSystemHelper, are keyed by
        /// upper-cased name. The result follows the order in which dicAvailable enumerates its
        /// keys, keeping only keys found in that map, so those keys must be upper case. Example:
        /// names {Name, Descr}, text fields {Notes} and keys {NOTES, NAME, X} give {Notes, Name},
        /// each with its type.
        /// </summary>
        public static string RemoveNonExistentFieldsForSetup(Dictionary<string, string> dicAvailable, ref string[] arrFieldName, ref string[] arrDataType)
        {
            string sErrMsg = "";

            string[] arrTextFldName = null, arrTextTypes = null;

            string sFldNameU;

            List<string> lstName = null, lstType = null;

            Dictionary<string, Tuple<string, string>> dicFieldNamesTypes;
            Tuple<string, string> tup;
            try
            {
                dicFieldNamesTypes = new Dictionary<string, Tuple<string, string>>();
                for (int iIdx = 0; iIdx < arrFieldName.Length; iIdx++)
                {
                    sFldNameU = arrFieldName[iIdx].ToUpper();
                    // A given name wins over a text-table field with the same upper-cased name,
                    // because later duplicates are skipped.
                    if (!dicFieldNamesTypes.ContainsKey(sFldNameU))
                    {
                        dicFieldNamesTypes.Add(sFldNameU, new Tuple<string, string>(arrFieldName[iIdx], arrDataType[iIdx]));
                    }
                }

                sErrMsg = AOLSystemHelper.GetTextTableFlds("Models", out arrTextTypes, out arrTextFldName);
                if (sErrMsg.Length > 0) goto ErrHandler;

                for (int iIdx = 0; iIdx < arrTextFldName.Length; iIdx++)
                {
                    sFldNameU = arrTextFldName[iIdx].ToUpper();
                    if (!dicFieldNamesTypes.ContainsKey(sFldNameU))
                    {
                        dicFieldNamesTypes.Add(sFldNameU, new Tuple<string, string>(arrTextFldName[iIdx], arrTextTypes[iIdx]));
                    }
                }

                lstName = new List<string>();
                lstType = new List<string>();
                List<string> lstFldNamesInSeq = dicAvailable.Keys.ToList();
                for (int iIdx = 0; iIdx < lstFldNamesInSeq.Count; iIdx++)
                {
                    if (dicFieldNamesTypes.ContainsKey(lstFldNamesInSeq[iIdx]))
                    {
                        tup = dicFieldNamesTypes[lstFldNamesInSeq[iIdx]];
                        lstName.Add(tup.Item1);
                        lstType.Add(tup.Item2);
                    }
                }

                // The ref arrays are replaced only here, so any earlier failure leaves the
                // caller's arrays as they were.
                arrFieldName = lstName.ToArray();
                arrDataType = lstType.ToArray();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Keeps, in input order, the name/type pairs whose upper-cased name is a key of
        /// dicAvailable, so the keys must be upper case to match. arrDataType must be at least as
        /// long as arrFieldName. Example: names {Tag, Desc} with keys {TAG} leave {Tag} and its
        /// type.
        /// </summary>
        public static string RemoveNonExistentFields(Dictionary<string, string> dicAvailable, ref string[] arrFieldName, ref string[] arrDataType)
        {
            string sErrMsg = "";

            List<string> lstName = null, lstType = null;

            try
            {
                lstName = new List<string>();
                lstType = new List<string>();

                for (int iIdx = 0; iIdx < arrFieldName.Length; iIdx++)
                {
                    if (dicAvailable.ContainsKey(arrFieldName[iIdx].ToUpper()))
                    {
                        lstName.Add(arrFieldName[iIdx]);
                        lstType.Add(arrDataType[iIdx]);
                    }
                }

                arrFieldName = lstName.ToArray();
                arrDataType = lstType.ToArray();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Drops the name/type pairs whose name appears in arrNonExistingFields. The match uses
        /// LINQ Contains with the default string comparer, so it is exact and case-sensitive,
        /// unlike RemoveNonExistentFields. Example: removing {desc} from {Tag, Desc} keeps both.
        /// </summary>
        public static string RemoveNonExistentFieldsForATable(string[] arrNonExistingFields, ref string[] arrFieldName, ref string[] arrDataType)
        {
            string sErrMsg = "";

            List<string> lstName = null;
            List<string> lstType = null;

            try
            {
                lstName = new List<string>();
                lstType = new List<string>();

                for (int iIdx = 0; iIdx < arrFieldName.Length; iIdx++)
                {
                    if (!arrNonExistingFields.Contains(arrFieldName[iIdx]))
                    {
                        lstName.Add(arrFieldName[iIdx]);
                        lstType.Add(arrDataType[iIdx]);
                    }
                }

                arrFieldName = lstName.ToArray();
                arrDataType = lstType.ToArray();
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Polls COUNT(*) on sTableName and takes any failure of the query as a sign that the table
        /// has gone. It makes up to 11 attempts (counter 0 through 10), with a one-second pause
        /// after each success. It returns true at the first failure, or false after about 11
        /// seconds. Unlike most methods here, it returns a bool and reports unexpected exceptions
        /// by throwing, with the routine line appended.
        /// </summary>
        public static bool TableIsGone(SqlConnection cn, string sTableName)
        {
            string sErrMsg = "";

            string sSQL;

            bool bRet = false;

            short iLoopCnt;
            short iLoopStop;

            try
            {
                iLoopCnt = 0;
                iLoopStop = 10;

                sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableName;
                do
                {
                    sErrMsg = ExecuteNonQuery(cn, sSQL);
                    if (sErrMsg.Length > 0)
                    {
                        bRet = true;
                        // The query error is the expected outcome here, so it is cleared to keep
                        // the label from throwing.
                        sErrMsg = "";
                        goto ErrHandler;
                    }

                    System.Threading.Thread.Sleep(1000);

                    iLoopCnt = (Int16)(iLoopCnt + 1);
                } while (iLoopCnt <= iLoopStop);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return bRet;
        }

        /// <summary>
        /// Issues DROP TABLE and ignores its error, for example when the table is already absent,
        /// then waits through TableIsGone for up to about 11 seconds. It returns "" whether or not
        /// the wait saw the table vanish. Only an exception thrown by the wait becomes an error
        /// string.
        /// </summary>
        public static string DropATable(SqlConnection cn, string sTableName)
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = ExecuteNonQuery(cn, "DROP TABLE " + sTableName);
                if (sErrMsg.Length > 0) sErrMsg = "";

                TableIsGone(cn, sTableName);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg.Length > 0) sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Polls SELECT sFieldName FROM sTableName until it succeeds, with up to 31 attempts and a
        /// 500 ms pause after each failure, about 15.5 seconds in all. It returns true on the first
        /// success. If every attempt fails, the last query error is thrown with the routine line
        /// appended, so the method either returns true or throws.
        /// </summary>
        public static bool TableReady(SqlConnection cn, string sTableName, string sFieldName)
        {
            string sErrMsg = "";

            string sSQL;

            bool bRet = false;

            short iLoopCnt;
            short iLoopStop;

            try
            {
                iLoopCnt = 0;
                iLoopStop = 30;

                sSQL = "SELECT " + sFieldName + " FROM " + sTableName;
                do
                {
                    sErrMsg = ExecuteNonQuery(cn, sSQL);
                    if (sErrMsg.Length == 0)
                    {
                        bRet = true;
                        goto ErrHandler;
                    }

                    System.Threading.Thread.Sleep(500);

                    iLoopCnt = (Int16)(iLoopCnt + 1);
                } while (iLoopCnt <= iLoopStop);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return bRet;
        }

        /// <summary>
        /// Runs the connection overload of VVPairCC on the connection cached for sTempDBNameU.
        /// sReport starts as "" and holds whatever that overload produced.
        /// </summary>
        public static string VVPairCC(string sMSDBPathName, string sTempDBNameU, string sPw, out string sReport)
        {
            string sErrMsg = "";

            sReport = "";

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "") goto ErrHandler;

                sErrMsg = VVPairCC(m_dicTempDBNameUCN[sTempDBNameU], out sReport);
                if (sErrMsg != "") goto ErrHandler;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        ErrHandler:
            if (sErrMsg != "") sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }
    }
}
