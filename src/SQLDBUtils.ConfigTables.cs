/*
 * Static helpers on the partial SQLDBUtils class fill and maintain the configuration database:
 * Tags and SigTIDs for signals, Models, Setup, Version and TimeStamps. They also rewrite model
 * paths after a project moves, clear table contents, export a table to a text file through bcp run
 * by xp_cmdshell, and close connections with an optional detach. Most methods return an error
 * string that is empty on success. On failure they jump to an Err_Here label, release resources
 * there, and append the routine name. The path-based overloads open a connection, call the
 * SqlConnection overload, then close and detach it. An export flows from Table2TxtFile to
 * Table2TxtFileByCN to ExecuteExportTableInfo2TxtFile, which reads BCPPath, which in turn calls
 * GetBCPPath on first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Text;

using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        #region "Class properties and methods"
        /// <summary>
        /// Creates a Tags row and a SigTIDs row for each signal that is not model-wise. The first
        /// loop inserts the tags and collects their TIDs in two parallel lists. The second loop
        /// uses those lists to write the SigTIDs rows. Rows inserted before a failure are kept,
        /// because no transaction is used here.
        /// </summary>
        public static string AddSignalTags(SqlConnection cn)
        {
            string strErrMsg = "";
            string strInsertCmd = "";
            string strCmd = "";
            DataTable rs = null;
            List<string> lstSignalName = null;
            List<string> lstTID = null;
            string strSigTagName = "";
            string strSignal = "";
            string strTID = "";
            string strFields = "";
            string strVaues = "";
            int iTagType;
            object objTid;
            SignalDef SigItem;
            Dictionary<string, SignalDef> dicSig = new Dictionary<string, SignalDef>();

            try
            {
                lstSignalName = new List<string>();
                lstTID = new List<string>();

                // AOLSignalInDBList has to be filled by this call before the loop reads it.
                strErrMsg = AOLSystemHelper.InitializeAOLSignalInDB();
                if (strErrMsg != "") goto Err_Here;
                foreach (SignalDef SigItemTmp in AOLSystemHelper.AOLSignalInDBList)
                {
                    // Model-wise signals get no global tag, so they are also absent from the lists
                    // and the dictionary used by the second loop.
                    if (SigItemTmp.IsModelWise) continue;

                    strSigTagName = SigItemTmp.DefaultTagName;

                    // The default tag name may change here, for example by gaining a numeric
                    // suffix, so that it does not collide with an existing Tags row.
                    strErrMsg = GenTagName(ref strSigTagName, cn);
                    if (strErrMsg.Length > 0) goto Err_Here;

                    iTagType = (int)TagTypeConst.SIGNAL;
                    // Each signal tag is stored with the SIGNAL tag type and a fixed physical type
                    // display name. User text goes through EscapeSqlQuotes so it stays inside the
                    // quoted literal.
                    strInsertCmd = "INSERT INTO Tags (TagName, TagType, Description" + ", PhysicalTypeDisplayName)" + " VALUES('" + EscapeSqlQuotes(strSigTagName) + "', "
                        + iTagType.ToString() + ", '" + EscapeSqlQuotes(SigItemTmp.Prompt) + "'" + ", 'Dimensionles')";
                    strErrMsg = ExecuteNonQuery(cn, strInsertCmd);
                    if (strErrMsg.Length > 0) goto Err_Here;

                    // The new TID is read back by tag name. GenTagName has just made the name
                    // unique, so the lookup matches the row inserted above.
                    strErrMsg = GetConfigInfo(cn, "SELECT TID FROM Tags WHERE TagName = '" + EscapeSqlQuotes(strSigTagName) + "'", out objTid);
                    strTID = objTid.ToString();

                    strSignal = SigItemTmp.SigName;
                    // lstSignalName and lstTID are added to together, so index i in one list
                    // always matches index i in the other.
                    lstSignalName.Add(SigItemTmp.SigName);
                    lstTID.Add(strTID);
                    // The key is upper-cased, so two signals whose names differ only by case make
                    // Add throw. The catch turns that into the returned message.
                    dicSig.Add(strSignal.ToUpper(), SigItemTmp);
                }

                // Assign Tags to signals in SigTIDs
                strCmd = "SELECT * FROM SigTIDs";
                strErrMsg = GetCliRS(cn, strCmd, out rs);
                if (strErrMsg.Length > 0) goto Err_Here;
                // The loop walks the parallel lists built above, in the same order in which the
                // tags were inserted.
                for (int i = 0; i < lstSignalName.Count; i++)
                {
                    // The lookup uses the same upper-cased key as the Add above. It recovers the
                    // full SignalDef, whose IsOutput, StatID and Prompt go into the row.
                    SigItem = dicSig[lstSignalName[i].ToUpper()];

                    strFields = "SigName, TID";
                    strVaues = "'" + EscapeSqlQuotes(lstSignalName[i]) + "', " + lstTID[i];
                    strFields += ", IsOutput, StatID, Description";
                    
                    // IsOutput is stored as -1 for true and 0 for false.
                    if (SigItem.IsOutput)
                        strVaues += ", -1, " + SigItem.StatID.ToString() + ", '" + EscapeSqlQuotes(SigItem.Prompt) + "'";
                    else
                        strVaues += ", 0, " + SigItem.StatID.ToString() + ", '" + EscapeSqlQuotes(SigItem.Prompt) + "'";
                    
                    strInsertCmd = "INSERT INTO SigTIDs (" + strFields + ") VALUES (" + strVaues + ")";
                    strErrMsg = ExecuteNonQuery(cn, strInsertCmd);
                    if (strErrMsg.Length > 0) goto Err_Here;
                }
            }
            catch (Exception ex)
            {
                // An exception replaces any earlier message with its own text plus the stack
                // trace. Control then falls through to Err_Here.
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Both the success path and every failure jump reach this label, so the DataTable is
        // always released before returning.
        Err_Here:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (strErrMsg != "")
            {
                // The class name and method signature are appended so the caller can tell which
                // routine produced the message.
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// This overload opens its own connection by project name and config DB path, delegates to
        /// the connection overload, then closes the connection and detaches the database.
        /// </summary>
        public static string GetMIDByModelName(string sProjectName, string strConfigDB, string sPw, string sModelName, out int iMID)
        {

            string strErrMsg = "";
            SqlConnection cn = null;
            iMID = 0;

            try
            {
                strErrMsg = ConnectToDBByProjectNameDataFilePathName(sProjectName, strConfigDB, out cn);
                if (strErrMsg != "") goto Err_Here;

                // On success iMID holds the model id. It stays 0 when no model has that name, and
                // the return value is still empty in that case.
                strErrMsg = GetMIDByModelName(cn, sModelName, out iMID);
                if (strErrMsg != "") goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            CloseDBConnection(ref cn, true);

            return strErrMsg;
        }

        /// <summary>
        /// Looks up the MID of one model by name. No match is not an error: it returns an empty
        /// string with iMID 0, so callers must treat 0 as not found.
        /// </summary>
        public static string GetMIDByModelName(SqlConnection cn, string sModelName, out int iMID)
        {
            string strErrMsg = "";
            string strCmd = "";
            DataTable rs = null;
            iMID = 0;

            try
            {
                // The N prefix makes the name a Unicode literal, so non-ASCII model names compare
                // correctly.
                strCmd = "SELECT MID FROM Models WHERE ModelName = N'" + EscapeSqlQuotes(sModelName) + "'";
                strErrMsg = GetCliRS(cn, strCmd, out rs);
                if (strErrMsg != "") goto Err_Here;

                if (rs.Rows.Count == 0) goto Err_Here;
                // More than one match means the name is not unique. The returned message includes
                // the row count and the SQL text.
                if (rs.Rows.Count > 1)
                {
                    strErrMsg = string.Format(AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, rs.Rows.Count.ToString());
                    strErrMsg += "\r\nSQL: " + strCmd;
                    goto Err_Here;
                }

                // This is a direct unbox, so the MID column must come back as Int32. A null or
                // another numeric type throws, and the catch reports it.
                iMID = (int)rs.Rows[0]["MID"];
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

            /// <summary>
            /// Inserts a Models row only when no row with this name exists yet. Otherwise it
            /// returns an empty string and changes nothing.
            /// </summary>
            public static string AddModelIfNotEixst(SqlConnection cn, string sProjectTopDir, string sModelName, AOLAppTypeEnum iAppType, APlusRunType iAPlusRunType)
        {
            string strErrMsg = "";
            string strCmd = "";

            try
            {
                strCmd = "SELECT COUNT(*) As MyCount FROM Models WHERE ModelName = '" + EscapeSqlQuotes(sModelName) + "'";
                int iCount;
                strErrMsg = CountRs(cn, strCmd, out iCount);
                if (strErrMsg != "") goto Err_Here;

                // An existing model is treated as success, so calling this twice is harmless.
                if (iCount > 0) goto Err_Here;

                // The three folders are derived from the project top directory. For example, C:\P
                // gives C:\P\OffLine, C:\P\OnLine and C:\P\Hist.
                string strStemFileNodeName = Path.Combine(sProjectTopDir, "OffLine");                
                string strOnLinePath = Path.Combine(sProjectTopDir, "OnLine");
                string strHistoryNode = Path.Combine(sProjectTopDir, "Hist");
                // The application type picks the column set. HYSYS also sets ObjectToRun to
                // Simulation. Aspen Plus in EO mode stores the run type enum as an integer. Every
                // other case sets neither column. All four UserEntered flags are set to 1 in every
                // branch.
                if (iAppType == AOLAppTypeEnum.InHYSYS)
                {
                    strCmd = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot, ObjectToRun, "
                            + "ModelNameUserEntered, ModelPathUserEntered, OnLinePathUserEntered, HistoryRootUserEntered)"
                            + " VALUES (N'" + EscapeSqlQuotes(sModelName) + "', N'" + EscapeSqlQuotes(strStemFileNodeName) + "', N'" + EscapeSqlQuotes(strOnLinePath) + "', N'" + EscapeSqlQuotes(strHistoryNode) + "'"
                            + ", 'Simulation', 1, 1, 1, 1)";
                }
                else if (iAppType == AOLAppTypeEnum.InAspenPlus && iAPlusRunType == APlusRunType.EO)
                {
                       strCmd = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot, APRunType, " 
                            + "ModelNameUserEntered, ModelPathUserEntered, OnLinePathUserEntered, HistoryRootUserEntered)"
                            + " VALUES (N'" + EscapeSqlQuotes(sModelName) + "', N'" + EscapeSqlQuotes(strStemFileNodeName) + "', N'" + EscapeSqlQuotes(strOnLinePath) + "', N'" + EscapeSqlQuotes(strHistoryNode) +"', " 
                            + ((int)iAPlusRunType).ToString()
                            + ", 1, 1, 1, 1)";
                }                
                else
                {
                    strCmd = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot, "
                            + "ModelNameUserEntered, ModelPathUserEntered, OnLinePathUserEntered, HistoryRootUserEntered)"
                            + " VALUES (N'" + EscapeSqlQuotes(sModelName) + "', N'" + EscapeSqlQuotes(strStemFileNodeName) + "', N'" + EscapeSqlQuotes(strOnLinePath) + "', N'" + EscapeSqlQuotes(strHistoryNode) + "'"
                            + ", 1, 1, 1, 1)";
                }

                strErrMsg = ExecuteNonQuery(cn, strCmd);
                if (strErrMsg != "") goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Finds a TagName that is not yet in Tags by querying repeatedly and appending a counter.
        /// The result is returned through the ref parameter.
        /// </summary>
        private static string GenTagName(ref string sTagName, SqlConnection cn)
        {
            string strErrMsg = "";
            DataTable rs = null;
            string strCmd;

            try
            {
                int i;
                i = 0;
                // The loop ends only when a query finds no row, or through an error jump.
                for (; ; )
                {
                    strCmd = "SELECT" + " TagName" + ", TID" + " FROM Tags WHERE TagName='" + EscapeSqlQuotes(sTagName) + "'";
                    strErrMsg = GetCliRS(cn, strCmd, out rs);
                    if (strErrMsg.Length > 0) goto Err_Here;
                    // No matching row means the current name is free, so the method returns with
                    // sTagName set to it.
                    if (rs.Rows.Count == 0) goto Err_Here;

                    rs.Clear();
                    rs.Dispose();
                    rs = null;

                    // The counter is appended to the name already built, not to the original.
                    // Starting from T, the tries are T, T0, T01, T012 and so on.
                    sTagName = sTagName + i.ToString();
                    i += 1;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }            
            return strErrMsg;
        }

        /// <summary>
        /// Clears and disposes the table and nulls the caller's variable through ref. Unlike most
        /// methods here, it throws an exception carrying the routine name instead of returning a
        /// message.
        /// </summary>
        public static void ClearDataTable(ref DataTable rs)
        {
            string strErrMsg = "";

            try
            {
                if (rs != null)
                {
                    rs.Clear();
                    rs.Dispose();
                    rs = null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                throw new Exception(strErrMsg);
            }
        }
        
        /// <summary>
        /// Without a project name it opens the config DB directly as a temporary connection.
        /// Otherwise it connects through the project. The connection is always closed and detached
        /// at the end.
        /// </summary>
        public static string SetModelPathes(string sProjectName, string sConfigDB, string sModelPath, string sOnLinePath, string sHistoryRoot, string sPw)
        {
            string strErrMsg = "";
            SqlConnection cn = null;

            try
            {
                if (string.IsNullOrEmpty(sProjectName))
                {
                    strErrMsg = ConnectToDBForTempUse(sConfigDB, out cn);
                    if (strErrMsg != "") goto Err_Here;
                }
                else
                {
                    strErrMsg = ConnectToDBByProjectNameDataFilePathName(sProjectName, sConfigDB, out cn);
                    if (strErrMsg != "") goto Err_Here;
                }

                // There is no WHERE clause, so every row in Models gets the same three paths.
                string strCmd = "UPDATE Models SET " + "ModelPath = N'" + EscapeSqlQuotes(sModelPath) + "'" + ", OnLinePath = N'" + EscapeSqlQuotes(sOnLinePath) + "'" + ", HistoryRoot = N'" + EscapeSqlQuotes(sHistoryRoot) + "'";

                strErrMsg = ExecuteNonQuery(cn, strCmd);
                if (strErrMsg != "") goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            CloseDBConnection(ref cn, true);
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Copies the folder named in each Models row's ModelPath into sDesDir, one row at a time.
        /// The first copy that throws stops the loop.
        /// </summary>
        public static string CopyOfflineDir(string sSrcDB, string sDesDir, string sPw)
        {
            string strErrMsg = "";
            SqlConnection cn = null;
            string strCmd;
            DataTable rs = null;

            try
            {
                strErrMsg = ConnectToDBForTempUse(sSrcDB, out cn);
                if (strErrMsg != "") goto Err_Here;

                strCmd = "SELECT * FROM Models";
                strErrMsg = GetCliRS(cn, strCmd, out rs);
                if (strErrMsg.Length > 0) goto Err_Here;

                foreach (DataRow dr in rs.Rows)
                {
                    FileFolderUtils.CopyFolder(dr["ModelPath"].ToString(), sDesDir);
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            CloseDBConnection(ref cn, true);
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Opens the config DB inside the new project folder. Each Models path that starts with the
        /// old project folder gets that prefix swapped for the new folder, and the edited table is
        /// then written back.
        /// </summary>
        public static string CheckModelPathes(string sOldProjectPath, string sNewProjectPath, string sPw)
        {
            string strErrMsg = "";
            SqlConnection cn = null;
            DataTable rs = null;

            try
            {
                string strOldProjectPath;
                // A separator is appended so that only whole folder names match. With old C:\Old,
                // a path under C:\Older is not rewritten.
                strOldProjectPath = sOldProjectPath + Path.DirectorySeparatorChar.ToString();
                strOldProjectPath = strOldProjectPath.ToUpper();
                int iLen;
                iLen = strOldProjectPath.Length;

                // The database read here is the copy in the new project directory, not the one in
                // the old directory.
                strErrMsg = ConnectToDBForTempUse(Path.Combine(sNewProjectPath, FileNames.ConfigDataFileName), out cn);
                if (strErrMsg != "") goto Err_Here;

                string strCmd = "SELECT * FROM Models";
                strErrMsg = GetCliRS(cn, strCmd, out rs);
                if (strErrMsg.Length > 0) goto Err_Here;

                string strModelPath;
                string strOnLinePath;
                string strHistoryRoot;

                foreach (DataRow dr in rs.Rows)
                {
                    // A DBNull path becomes an empty string. An empty string is shorter than the
                    // prefix, so it is left unchanged.
                    if (dr["ModelPath"] == System.DBNull.Value)
                        strModelPath = "";
                    else
                        strModelPath = dr["ModelPath"].ToString();

                    if (dr["OnLinePath"] == System.DBNull.Value)
                        strOnLinePath = "";
                    else
                        strOnLinePath = dr["OnLinePath"].ToString();

                    if (dr["HistoryRoot"] == System.DBNull.Value)
                        strHistoryRoot = "";
                    else
                        strHistoryRoot = dr["HistoryRoot"].ToString();

                    // The length check keeps Substring from throwing. A path exactly equal to the
                    // old folder, with no trailing separator, is one character short and is not
                    // rewritten.
                    if (strModelPath.Length >= iLen && strModelPath.Substring(0, iLen).Equals(strOldProjectPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Substring starts at iLen-1 so the separator is kept. With old C:\Old
                        // (iLen 7) and new D:\New, the path C:\Old\OffLine becomes D:\New\OffLine.
                        dr["ModelPath"] = sNewProjectPath + strModelPath.Substring(iLen - 1);
                    }

                    if (strOnLinePath.Length >= iLen && strOnLinePath.Substring(0, iLen).Equals(strOldProjectPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        dr["OnLinePath"] = sNewProjectPath + strOnLinePath.Substring(iLen - 1);
                    }

                    if (strHistoryRoot.Length >= iLen && strHistoryRoot.Substring(0, iLen).Equals(strOldProjectPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        dr["HistoryRoot"] = sNewProjectPath + strHistoryRoot.Substring(iLen - 1);
                    }
                }

                // The same SELECT text is passed along with the edited rows so that CommitCliRS
                // can write the changes back to Models.
                strErrMsg = CommitCliRS(cn, strCmd, ref rs);
                if (strErrMsg.Length > 0) goto Err_Here;


            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            CloseDBConnection(ref cn, true);

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            } 
            return strErrMsg;
        }

        /// <summary>
        /// Sets ProjectName in Setup. The UPDATE has no WHERE clause, so every Setup row is
        /// changed.
        /// </summary>
        public static string UpdateProjectName(string sCfgDBPathName, string sProjectName, string sPw)
        {
            string strErrMsg = "";
            SqlConnection cn = null;
            string strCmd = "";

            try
            {
                strErrMsg = ConnectToDBForTempUse(sCfgDBPathName, out cn);
                if (strErrMsg != "") goto Err_Here;

                strCmd = "UPDATE Setup SET "
                        + "ProjectName = N'" + EscapeSqlQuotes(sProjectName) + "'";

                strErrMsg = ExecuteNonQuery(cn, strCmd);
                if (strErrMsg.Length > 0) goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }


        Err_Here:
            CloseDBConnection(ref cn, true);
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Returns one more than the largest value in the column, or 1 when the table is empty. For
        /// example, a maximum of 41 gives 42. Errors are thrown rather than returned.
        /// </summary>
        public static int GetNextID(SqlConnection cn, string sTable, string sField)
        {
            string strErrMsg = "";
            int iMaxVal = 1;
            string strCmd;
            DataTable rs = null;

            try
            {
                // The field is wrapped in brackets and the table name is used as given. Both are
                // put into the SQL text directly.
                strCmd = "SELECT TOP 1 [" + sField + "] FROM " + sTable + " ORDER BY [" + sField + "] DESC";
                strErrMsg = GetCliRS(cn, strCmd, out rs);
                if (strErrMsg.Length > 0) goto Err_Here;

                // An empty table jumps to Err_Here with no message, so iMaxVal keeps its initial
                // value of 1.
                if (rs.Rows.Count == 0) goto Err_Here;

                // Convert.ToInt32 throws on a null top value. The catch turns that into a thrown
                // exception below.
                iMaxVal = Convert.ToInt32(rs.Rows[0][sField]) + 1;

            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                throw new Exception(strErrMsg);
            }

            return iMaxVal;
        }

        /// <summary>
        /// Writes one Version row holding VersionHelper.InternalVersion.
        /// </summary>
        public static string PopulateVersionTable(SqlConnection cn)
        {
            string strErrMsg = "";

            try
            {
                string strCmd = "INSERT INTO Version ([Version]) VALUES ('" + VersionHelper.InternalVersion + "')";

                strErrMsg = ExecuteNonQuery(cn, strCmd);
                if (strErrMsg.Length > 0) goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }
        
        /// <summary>
        /// Writes one TimeStamps row with DBChange set to 0.
        /// </summary>
        public static string PopulateTimeStampsTable(SqlConnection cn)
        {
            string strErrMsg = "";

            try
            {
                string strCmd = "INSERT INTO TimeStamps ([DBChange]) VALUES (0)";
                strErrMsg = ExecuteNonQuery(cn, strCmd);
                if (strErrMsg.Length > 0) goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Opens a temporary connection to the database file, exports through Table2TxtFileByCN
        /// with no header, then closes the connection. bDetachAfterUse decides whether the database
        /// is detached afterwards.
        /// </summary>
        public static string Table2TxtFile(string sPw, string sMSDBPathName, bool bDetachAfterUse, string sTableName, string sSchemaIni, string sCommand, string sWorkDir)
        {
            string strErrMsg = "";
            SqlConnection cn = null;

            try
            {
                strErrMsg = ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (strErrMsg != "") goto Err_Here;

                strErrMsg = Table2TxtFileByCN(cn, sTableName, sSchemaIni, sCommand, sWorkDir, string.Empty);
                if (strErrMsg != "") goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            CloseDBConnection(ref cn, bDetachAfterUse);
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Reuses a connection already registered under sTempDBNameU instead of opening one. This
        /// overload neither closes nor detaches it.
        /// </summary>
        public static string Table2TxtFile(string sPw, string sMSDBPathName, string sTempDBNameU, string sTableName, string sSchemaIni, string sCommand, string sWorkDir, string sFileContentHeader)
        {
            string strErrMsg = "";

            try
            {
                // This check has to pass before the dictionary lookup, because the indexer throws
                // for a key that is not present.
                strErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (strErrMsg != "") goto Err_Here;

                strErrMsg = Table2TxtFileByCN(m_dicTempDBNameUCN[sTempDBNameU], sTableName, sSchemaIni, sCommand, sWorkDir, sFileContentHeader);
                if (strErrMsg != "") goto Err_Here;

            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Runs a query through bcp via xp_cmdshell, so the output file is written by the SQL
        /// Server host. It then reads the file back, optionally puts a header line first, and
        /// rewrites it. xp_cmdshell is switched on for the call and switched off again only if this
        /// method turned it on.
        /// </summary>
        public static string ExecuteExportTableInfo2TxtFile(SqlConnection cn, string sQueryCmd, string sFilePath, string strSemicolon, string sFieldHeader)
        { 
            string strErrMsg = string.Empty;
            string strCmdTxt = string.Empty;
            string strBcpConnection = string.Empty;
            string strFileContent = string.Empty;
            bool bCmdShellEnabledHere = false;

            try
            {
                // xp_cmdshell is switched back off at the end if it was off before.
                DataTable dtCfg = null;
                // Reads the xp_cmdshell value in use before changing it.
                strErrMsg = GetCliRS(cn, "SELECT CONVERT(int, value_in_use) AS v FROM sys.configurations WHERE name = 'xp_cmdshell'", out dtCfg);
                if (strErrMsg.Length > 0) goto Err_Here;
                // If no row comes back, or the value is not 1, the option counts as off. It is
                // then turned back off at Err_Here.
                bCmdShellEnabledHere = !(dtCfg != null && dtCfg.Rows.Count > 0 && Convert.ToInt32(dtCfg.Rows[0]["v"]) == 1);
                if (dtCfg != null) { dtCfg.Clear(); dtCfg.Dispose(); dtCfg = null; }
                // xp_cmdshell is an advanced option, so show advanced options must be set first
                // and each change applied with RECONFIGURE.
                strCmdTxt = "EXEC master.sys.sp_configure 'show advanced options', 1;"
                          + "RECONFIGURE;"
                          + "EXEC master.sys.sp_configure 'xp_cmdshell', 1;"
                          + "RECONFIGURE";

                strErrMsg = ExecuteNoQueryWT(cn, strCmdTxt);
                if (strErrMsg.Length > 0) goto Err_Here;

                // Every bcp argument is wrapped in double quotes on the command line, so a double
                // quote inside any argument is rejected.
                if (sQueryCmd.IndexOf('"') >= 0 || sFilePath.IndexOf('"') >= 0
                    || strSemicolon.IndexOf('"') >= 0 || cn.DataSource.IndexOf('"') >= 0)
                {
                    strErrMsg = "Arguments passed to bcp.exe must not contain double quotes.";
                    goto Err_Here;
                }

                // queryout runs the query. -w writes Unicode text, -t sets the field terminator,
                // -S names the server of this connection, and -T uses a trusted connection.
                strBcpConnection = string.Format(" \"{0}\" queryout \"{1}\" -w -t \"{2}\" -S \"{3}\" -T",
                    sQueryCmd, sFilePath, strSemicolon, cn.DataSource);

                string strBCPPath = BCPPath;
                // The path is concatenated directly, so BCPPath must already end with a directory
                // separator.
                if (!File.Exists(strBCPPath + "bcp.exe"))
                {
                    strErrMsg = string.Format("{0}bcp.exe {1}", strBCPPath, AOLLocalization.Properties.Resources.FileNotFound);
                    if (strErrMsg != "") goto Err_Here;
                }

                // The whole shell command sits inside an N'...' literal, so its single quotes are
                // doubled after the double-quoted parts are assembled.
                strBcpConnection = "EXEC master..xp_cmdshell N'"
                    + EscapeSqlQuotes("cd.. && \"" + strBCPPath + "bcp.exe\"" + strBcpConnection) + "'";

                strErrMsg = ExecuteNoQueryWT(cn, strBcpConnection);
                if (strErrMsg.Length > 0) goto Err_Here;

                // The file is read as UTF-16, matching the -w option given to bcp.
                strErrMsg = FileFolderUtils.GetFileContentWithEncoding(Encoding.Unicode, sFilePath, out strFileContent);
                if (strErrMsg != "") goto Err_Here;
                if (!string.IsNullOrEmpty(sFieldHeader))
                    strFileContent = sFieldHeader + "\r\n" + strFileContent;
                strErrMsg = FileFolderUtils.PutFileContent(sFilePath, strFileContent);
                if (strErrMsg != "") goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (bCmdShellEnabledHere)
            {
                // An error from switching xp_cmdshell off is reported only when nothing failed
                // earlier, so the first error is kept.
                string sOffErr = ExecuteNoQueryWT(cn, "EXEC master.sys.sp_configure 'xp_cmdshell', 0;RECONFIGURE");
                if (strErrMsg.Length == 0) strErrMsg = sOffErr;
            }
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }


        /// <summary>
        /// Returns the bcp folder and caches it in m_BCPPath. The cache is written only after a
        /// successful lookup, so a failed lookup is retried on the next read. Failures are thrown
        /// rather than returned.
        /// </summary>
        public static string BCPPath
        {
            get
            {
                string strErrMsg = "";

                try
                {
                    if (String.IsNullOrWhiteSpace(m_BCPPath))
                    {
                        string strPath;
                        strErrMsg = GetBCPPath(out strPath);
                        if (strErrMsg != "") goto Err_Here;

                        m_BCPPath = strPath;
                    }
                }
                catch (Exception ex)
                {
                    strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

            Err_Here:
                if (strErrMsg != "")
                {
                    strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(strErrMsg);
                }

                return m_BCPPath;
            }
        }

        /// <summary>
        /// Reads ODBCToolsPath from the ClientSetup registry key of each version in
        /// SQLBcpUtilVersionWODot, in order, and stops at the first key that gives a non-blank
        /// value.
        /// </summary>
        public static string GetBCPPath(out string sBCPPath)
        {
            string strErrMsg = string.Empty;
            string strKey = string.Empty;
            string strValue = string.Empty;
            sBCPPath = "";

            try
            {
                foreach (string strV in SQLBcpUtilVersionWODot)
                {
                    strKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\" + strV + @"\Tools\ClientSetup";
                    strValue = "ODBCToolsPath";
                    strErrMsg = RegUtils.GetRegValue(strKey, strValue, out sBCPPath);
                    // A failed or blank read moves on to the next version. A later success
                    // overwrites the earlier error message.
                    if (strErrMsg == "" && !String.IsNullOrWhiteSpace(sBCPPath))
                        break;
                }

                // The error seen here comes only from the last key tried, because earlier errors
                // are overwritten.
                if (strErrMsg != "") goto Err_Here;

                sBCPPath = sBCPPath.Trim();
                // A blank result is an error even when no read failed. This also covers an empty
                // version list, where the path stays empty.
                if (String.IsNullOrWhiteSpace(sBCPPath))
                {
                    strErrMsg = string.Format(AOLLocalization.Properties.Resources.RetrievedValueForRegistryValueUnderPathIsBlank,
                        strValue, strKey);
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg != "")
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Prepares the work folder and Schema.Ini, exports the command's result to
        /// &lt;table&gt;.txt in that folder, and checks that the file exists. For Variables it also
        /// rewrites a quote marker in the output.
        /// </summary>
        public static string Table2TxtFileByCN(SqlConnection cn, string sTableName, string sSchemaIni, string sCommand, string sWorkDir, string sFileContentHeader)
        {
            string strErrMsg = "";
            string strContent = string.Empty;

            try
            {
                strErrMsg = AppUtils.CheckWorkDir(sWorkDir);
                if (strErrMsg.Length > 0) goto Err_Here;

                if (!Directory.Exists(sWorkDir))
                {
                    Directory.CreateDirectory(sWorkDir);
                }

                string strFileName;
                string strCmd;

                // Each BBBBB token in the command is replaced with the connection's current
                // database name.
                strCmd = sCommand.Replace("BBBBB", cn.Database);
                strFileName = Path.Combine(sWorkDir, sTableName + ".txt");
                // Deleting an old file first ensures that the existence check after the export
                // proves this export wrote the file.
                if (File.Exists(strFileName))
                {
                    File.Delete(strFileName);
                }
                
                // Schema.Ini is written with the supplied text into the same folder as the output
                // file.
                strErrMsg = FileFolderUtils.PutFileContent(Path.Combine(sWorkDir, "Schema.Ini"), sSchemaIni);
                if (strErrMsg.Length > 0) goto Err_Here;

                // AOLConstants.StringSemicolon is passed as the bcp field terminator.
                strErrMsg = ExecuteExportTableInfo2TxtFile(cn, strCmd, strFileName, AOLConstants.StringSemicolon, sFileContentHeader);
                if (strErrMsg.Length > 0) goto Err_Here;

                if (!File.Exists(strFileName))
                {
                    strErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToDumpTableToTextFile, sTableName);
                    goto Err_Here;
                }
                // The table name comparison ignores case.
                if (string.Compare(sTableName, "Variables", true) == 0)
                {
                    if (!FileFolderUtils.GetFileContent(strFileName, out strContent))
                    {
                        strErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveContentFromFile, strFileName);
                        goto Err_Here;
                    }
                    // Each AOLConstants.DoubleQuoteReplacement marker in the exported Variables
                    // text becomes a doubled double quote.
                    strContent = strContent.Replace(AOLConstants.DoubleQuoteReplacement, "\"\"");
                    strErrMsg = FileFolderUtils.PutFileContent(strFileName, strContent);
                    if (strErrMsg != "") goto Err_Here;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Blanks script columns in one of three tables. The table decides how many of Case1,
        /// Case2, FullCase and Default are cleared, and each column gets its own UPDATE.
        /// </summary>
        public static string ClearCJR(SqlConnection cn, string sTableName)
        {
            string strErrMsg = "";

            try
            {
                string[] lstC = new string[4];
                lstC[0] = "Case1";
                lstC[1] = "Case2";
                lstC[2] = "FullCase";
                lstC[3] = "Default";

                string strCmd;
                short iTo;

                // The match ignores case, but the original sTableName is the one used in the SQL.
                // Any other table name is an error, and nothing is changed.
                switch (sTableName.ToUpper())
                {
                    case "READSUPSCRIPTS":
                        iTo = 1;
                        break;
                    case "JOURNALS":
                        iTo = 2;
                        break;
                    case "CASESCRIPTS":
                        iTo = 3;
                        break;
                    default:
                        strErrMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameTableNameMustBeReadSupscriptsJournalsOrCaseScripts, sTableName);
                        goto Err_Here;
                }

                // iTo is the last index cleared. ReadSupScripts clears Case1 and Case2, Journals
                // adds FullCase, and CaseScripts clears all four.
                for (int i = 0; i <= iTo; i++)
                {
                    strCmd = "UPDATE " + sTableName + " SET " + "[" + lstC[i] + "] = ''";
                    strErrMsg = ExecuteNonQuery(cn, strCmd);
                    if (strErrMsg.Length > 0) goto Err_Here;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Resets the configuration tables of one project. The statements run in list order and
        /// stop at the first failure, and statements already run stay applied.
        /// </summary>
        public static string ClearConfigTables(SqlConnection cn, string sProjectName)
        {
            string strErrMsg = "";
            List<string> lstSQLs = null;

            try
            {
                lstSQLs = new List<string>();

                lstSQLs.Add("DELETE FROM Forms");
                // Setup is emptied and then given a single row holding only the project name.
                lstSQLs.Add("DELETE FROM Setup");
                lstSQLs.Add("INSERT INTO Setup (ProjectName) VALUES ('" + EscapeSqlQuotes(sProjectName) + "')");
                lstSQLs.Add("DELETE FROM Variables");
                lstSQLs.Add("DELETE FROM Models");
                // SigTIDs rows are kept, but their TID links are zeroed before the Tags rows they
                // point to are deleted.
                lstSQLs.Add("UPDATE SigTIDs SET TID = 0");
                lstSQLs.Add("DELETE FROM Tags");
                // Only units and unit types marked Removable are deleted. The others survive the
                // reset.
                lstSQLs.Add("DELETE FROM Units WHERE Removable = 1");
                lstSQLs.Add("DELETE FROM UnitsTypes WHERE Removable = 1");
                lstSQLs.Add("DELETE FROM Sections");

                for (int i = 0; i < lstSQLs.Count; i++)
                {
                    strErrMsg = ExecuteNonQuery(cn, lstSQLs[i]);
                    if (strErrMsg.Length > 0) goto Err_Here;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            ArrayUtils.NullAStringList(ref lstSQLs);
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Runs the reset on the connection registered under sTempDBNameU. CheckTempDBNameU must
        /// pass before the lookup.
        /// </summary>
        public static string ClearConfigTables(string sPw, string sMSDBPathName, string sTempDBNameU, string sProjectName)
        {
            string strErrMsg = "";

            try
            {
                strErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (strErrMsg != "") goto Err_Here;

                strErrMsg = ClearConfigTables(m_dicTempDBNameUCN[sTempDBNameU], sProjectName);
                if (strErrMsg.Length > 0) goto Err_Here;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err_Here:
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Closes the connection without detaching the database.
        /// </summary>
        public static string CloseDBConnection(ref SqlConnection cn)
        {
            return CloseDBConnection(ref cn, false);
        }

        /// <summary>
        /// Closes and disposes the connection, nulls the caller's variable, and detaches the
        /// database afterwards when asked. A null connection returns an empty string and does
        /// nothing.
        /// </summary>
        public static string CloseDBConnection(ref SqlConnection cn, bool bAlsoDetach)
        {
            string strErrMsg = "";
            string strDBName = null;

            try
            {
                if (cn == null)
                    goto Err_Here;

                // The database name is saved now, because cn is null once the close has run.
                strDBName = cn.Database;

                if (cn != null)
                {
                    // ClearPool drops the pooled connections for this connection string, so the
                    // pool no longer holds the database open before a detach.
                    SqlConnection.ClearPool(cn);
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }

                cn = null;
                // The detach runs only after the connection is closed. On success strDBName is
                // cleared so that Err_Here does not detach again.
                if (bAlsoDetach)
                {
                    strErrMsg = DetachDBAfterConnectionClosure(strDBName);
                    if (strErrMsg != "") goto Err_Here;
                    strDBName = null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // If the close threw or the detach failed, strDBName is still set, so one more detach is
        // tried here. Its result is ignored.
        Err_Here:
            if (bAlsoDetach && !String.IsNullOrWhiteSpace(strDBName))
            {
                DetachDBAfterConnectionClosure(strDBName);
                strDBName = null;
            }
            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Closes the connection like CloseDBConnection, but detaches only when GetDBAttachStatus
        /// reports the database as still attached.
        /// </summary>
        public static string CloseDBConnectionAndDetachIfStillAttached(ref SqlConnection cn)
        {
            string strErrMsg = "";
            string strDBName = null;
            bool bDBAttached = false;

            try
            {
                if (cn == null)
                    goto Err_Here;

                strDBName = cn.Database;

                if (cn != null)
                {
                    SqlConnection.ClearPool(cn);
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }

                cn = null;

                // If the status check fails, bDBAttached stays false, so no detach is tried at
                // all.
                strErrMsg = GetDBAttachStatus(strDBName, out bDBAttached);
                if (strErrMsg != "") goto Err_Here;
                    
                if (bDBAttached)
                {
                    strErrMsg = DetachDBAfterConnectionClosure(strDBName);
                    if (strErrMsg != "") goto Err_Here;
                    strDBName = null;
                    bDBAttached = false;
                }
            }

            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // This retry happens only when a detach was needed and did not clear strDBName. Its own
        // result is ignored.
        Err_Here:
            if (bDBAttached && !String.IsNullOrWhiteSpace(strDBName))
            {
                DetachDBAfterConnectionClosure(strDBName);
                strDBName = null;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErrMsg;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// a'b becomes a''b. A null value stays null.
        /// </summary>
        private static string EscapeSqlQuotes(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }
        #endregion
    }
}
