using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

using AOLLocalization;
using WelraRel;   //#Put this after other "Using" statements

namespace WelraRel
{
    /// <summary>
    /// Provides functions for SQL database operations.
    /// </summary>
    public partial class SQLDBUtils
    {
        /// <summary>
        /// This is a temporary use funtion.
        /// </summary>
        public static string ChangeAndConfirm(string sPw, string sMSDBPathName, string sTempDBNameU, string sSQLChange, string sSQLConfirm, int nCountTarget)
        {
            string sMsg = "";
            try
            {
                sMsg = CheckTempDBNameU(sTempDBNameU);
                if (sMsg != "")
                { goto ExitSection; }

                // The connection comes from the table of open temporary databases; the name is
                // checked first so a missing key gives a message instead of a lookup exception.
                sMsg = ChangeAndConfirm(m_dicTempDBNameUCN[sTempDBNameU], sSQLChange, sSQLConfirm, nCountTarget);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string ConfirmCount(SqlConnection cn, string sSQLConfirm, int nCountTarget)
        {
            string sMsg = "";
            try
            {
                // An empty change command means only the count check is run.
                sMsg = ChangeAndConfirm(cn, "", sSQLConfirm, nCountTarget);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Common subroutine to connect to the database for temporary use from the designated owner SQL Server (MSDB).
        /// This procedure conducts attaching database, then connects to database.
        /// </summary>
        /// <param name="sDataFilePathName">Database file path name that to connect.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDBForTempUse(string sDataFilePathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;
            try
            {
                string _dbName;
                sMsg = ConnectToDBForTempUse(sDataFilePathName, out _dbName, out cn);
                if (sMsg != "")
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Common subroutine to connect to the database for temporary use from the designated owner SQL Server (MSDB).
        /// This procedure conducts attaching database, then connects to database.
        /// </summary>
        /// <param name="sDataFilePathName">Database file path name that to attach.</param>
        /// <param name="sDBNameU">Database name that to attach.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDBForTempUse(string sDataFilePathName, out string sDBNameU, out SqlConnection cn)
        {
            string sMsg = "";
            sDBNameU = "";
            cn = null;

            try
            {
                // The file is checked up front so a missing file gives a readable message instead
                // of a server error from the attach.
                if (File.Exists(sDataFilePathName) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDataFilePathName);
                    goto ExitSection;
                }

                sMsg = GetDBNameByDataFileFullNameForTempUse(sDataFilePathName, out sDBNameU);
                if (sMsg != "")
                { goto ExitSection; }

                string sLogFilePathName;
                sMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                //Better to detach first if this DB already exist.
                DetachDBAfterConnectionClosure(sDBNameU);

                sMsg = AttachDB(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                // The connection is opened by data file path, so it relies on the attach above
                // having registered that file.
                sMsg = ConnectToDB(sDataFilePathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This procedure attaches the database, then returns the SQL connection object that refers to the database.
        /// This database is attached with the default name in the system. (Project Name + "_" + DataFile Short Name). Consequently database should be detached after the connection is closed.
        /// </summary>
        /// <param name="sProjectName">Project name to attach.</param>
        /// <param name="sDataFilePathName">Database file path name to attach. This file does not need to exist in the project directory.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDBByProjectNameDataFilePathName(string sProjectName, string sDataFilePathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;
            try
            {
                if (File.Exists(sDataFilePathName) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDataFilePathName);
                    goto ExitSection;
                }

                string sDBNameU;
                sMsg = GetDBNameByProjectNameDataFileFullName(sProjectName, sDataFilePathName, out sDBNameU);
                if (sMsg != "")
                { goto ExitSection; }


                string sLogFilePathName;
                sMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                //Better to detach first if this DB already exist.
                DetachDBAfterConnectionClosure(sDBNameU);

                sMsg = AttachDB(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = ConnectToDB(sDataFilePathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }

            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This procedure attaches the database, then returns the SQL connection object that refers to the database.
        /// This database is attached with the default name in the system. (Project Name + "_" + DataFile Short Name). Consequently database should be detached after the connection is closed.
        /// </summary>
        /// <param name="sProjectName">Project name to attach.</param>
        /// <param name="sDCRName">DCR Name to attach.</param>
        /// <param name="sDataFilePathName">Database file path name to attach. This file does not need to exist in the project directory.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDBByProjectNameDCRNameDataFilePathName(string sProjectName, string sDCRName, string sDataFilePathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;
            try
            {
                if (File.Exists(sDataFilePathName) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDataFilePathName);
                    goto ExitSection;
                }

                string sDBNameU;
                sMsg = GetDBNameByProjectNameDCRNameDataFileFullName(sProjectName, sDCRName, sDataFilePathName, out sDBNameU);
                if (sMsg != "")
                { goto ExitSection; }


                string sLogFilePathName;
                sMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                //Better to detach first if this DB already exist.
                DetachDBAfterConnectionClosure(sDBNameU);

                sMsg = AttachDB(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = ConnectToDB(sDataFilePathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }

            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// This procedure attaches the Database internally in SQL Server. Then returns the SQL connection object that refers to the Database.
        /// This is final step of connecting to the database. Caller should detach the database after connection is closed.
        /// </summary>
        /// <param name="sDataFilePathName">Database file path name that to connect.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDB(string sDataFilePathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;

            try
            {
                // The path is validated before the connection string is built from it.
                sMsg = ProjectUtils.CheckDataFileFullName(sDataFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                string sConn = GetConnectionString(sDataFilePathName);

                cn = new SqlConnection(sConn);
                // On a failed Open the partly created connection is still returned in cn; callers
                // should close it.
                cn.Open();
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This procedure connects to the database whose database name is unknown, using only the database file path name.
        /// This is final step of connecting to the database. Caller should detach the database after connection is closed.
        /// </summary>
        /// <param name="sDBPathName">SQL Database file (MDF) path name.</param>
        public static string ConnectToDBWODBName(string sDBPathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;
            try
            {
                //In used when detached DataBase is checked without ProjectName.

                if (File.Exists(sDBPathName) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDBPathName);
                    goto ExitSection;
                }

                sMsg = ConnectToDB(sDBPathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This procedure attaches the Database with specifying attaching database name. Then returns the connection object that refers to the database.
        /// This is final step of connecting to the database. Caller should detach the database after connection is closed.
        /// </summary>
        /// <param name="sDBNameU">Database name that to attach.</param>
        /// <param name="sDataFilePathName">Database file path name that to connect.</param>
        /// <param name="cn">The SqlConnection object that refer to the database.</param>
        public static string ConnectToDBWithDBName(string sDBNameU, string sDataFilePathName, out SqlConnection cn)
        {
            string sMsg = "";
            cn = null;
            try
            {

                if (File.Exists(sDataFilePathName) == false)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDataFilePathName);
                    goto ExitSection;
                }

                string sLogFilePathName;
                sMsg = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDataFilePathName, out sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                //Better to detach first if this DB already exist.
                DetachDBAfterConnectionClosure(sDBNameU);

                sMsg = AttachDB(sDBNameU, sDataFilePathName, sLogFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = ConnectToDB(sDataFilePathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        public static string CreateRunInfoDB(string sProjectName, string sProjectTopDir)
        {
            return CreateRunInfoDB(sProjectName, sProjectTopDir, false);
        }
        /// <summary>
        /// This procedure creates RunInfoDB.
        /// If it is not exist in ProjectTopDir, this procedure copies the default RunInfo.mdf/.ldf files from the AOL executable directory.
        /// </summary>
        public static string CreateRunInfoDB(string sProjectName, string sProjectTopDir, bool bAlwaysRecreateDB)
        {
            string sMsg = "";

            string sRunInfoDataFilePathName = Path.Combine(sProjectTopDir, FileNames.RunInfoDataFileName);
            string sRunInfoLogFilePathName = Path.Combine(sProjectTopDir, FileNames.RunInfoLogFileName);

            string sAOLBinDir;    //AOL Standard Binary Directory.
            bool bRunInfoCopyRequired = false;

            try
            {
                //For exe directory
                sMsg = AppUtils.GetAOLXeqDir(out sAOLBinDir);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                string sDBName;
                // The database name is derived before any file is copied, so a bad project name
                // fails without touching the project directory.
                sMsg = GetDBNameByProjectNameDataFileFullName(sProjectName, sRunInfoDataFilePathName, out sDBName);
                if (sMsg != "")
                { goto ExitSection; }


                // Each file is copied independently, so a missing log file alone is restored even
                // when the data file is present, and that also forces a rebuild.
                if (File.Exists(sRunInfoDataFilePathName) == false)
                {
                    bRunInfoCopyRequired = true;
                    File.Copy(Path.Combine(sAOLBinDir, FileNames.RunInfoDataFileName), sRunInfoDataFilePathName, true);
                }
                if (File.Exists(sRunInfoLogFilePathName) == false)
                {
                    bRunInfoCopyRequired = true;
                    File.Copy(Path.Combine(sAOLBinDir, FileNames.RunInfoLogFileName), sRunInfoLogFilePathName, true);
                }


                // The attach check only runs when both files were already present and no rebuild
                // was requested; freshly copied files always lead to a rebuild.
                if (bRunInfoCopyRequired == false && bAlwaysRecreateDB == false)
                {
                    sMsg = GetDBAttachStatus(sDBName, out bool bIsAttached);
                    if (sMsg != "")
                    { goto ExitSection; }

                    if (bIsAttached == false)
                    {
                        // A missing attachment is treated like a fresh copy so the database is
                        // recreated from the existing files.
                        bRunInfoCopyRequired = true;      //This is not suitable but use this variable to create database.
                    }
                }

                if (bRunInfoCopyRequired == true || bAlwaysRecreateDB == true)
                {
                    sMsg = CreateSqlDBFromProjectNameExistingFiles(sProjectName, sRunInfoDataFilePathName, sRunInfoLogFilePathName);
                    if (sMsg != "")
                    { goto ExitSection; }
                }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// This procedure gets DB attach status. If the data exists bIsAttached=True, the DB files does not exist bIsAttached=False.
        /// </summary>
        public static string GetDBAttachStatus(string sDBNameU, out bool bIsAttached)
        {
            string sMsg = "";
            bIsAttached = false;

            try
            {

                string sSQL;
                // A database counts as attached only when sys.master_files lists exactly two files
                // under this name, one data file and one log file; any other count, including a
                // database with extra files, reports not attached.
                sSQL = "SELECT COUNT(*) As MyCount FROM sys.master_files WHERE DB_NAME(database_id) ='" + (sDBNameU ?? "").Replace("'", "''") + "'";

                // The count runs on the shared SqlConnection member, not on a caller's connection,
                // so it sees whatever server that member points at.
                sMsg = CountRs(SqlConnection, sSQL, out int lRowCnt);

                if (sMsg != "")
                { goto ExitSection; }

                // Zero rows means the name is unknown to the server; 1 or 3 or more also fall into
                // the not-attached branch.
                if (lRowCnt == 2)
                {
                    bIsAttached = true;
                }
                else
                {
                    bIsAttached = false;
                }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string GetGlobalTimeStampByCN(SqlConnection cn, string sFieldName, out double dValue)
        {
            string sMsg = "";
            short nEI = 1;
            string sSQL;
            DataTable rs = null;
            dValue = 0.0;

            try
            {
                nEI = 4;
                // Closing brackets are doubled so the field name stays one bracketed identifier.
                sSQL = "SELECT TOP 1 [" + sFieldName.Replace("]", "]]") + "] FROM TimeStamps";
                sMsg = GetCliRS(cn, sSQL, out rs);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                nEI = 5;
                // Only an empty table is an error; with several rows the first one is used.
                if (rs.Rows.Count <= 0)
                {
                    sMsg = @"The row count of the retrieved recordset is 0 while 1 is expected.";
                    goto ExitSection;
                }

                nEI = 6;
                // The cast requires the column to hold a SQL float; a NULL or other type throws
                // and the message includes EI=6.
                dValue = (double)rs.Rows[0][sFieldName];

                nEI = 7;
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "." + "  EI=" + nEI.ToString();
            }
            return sMsg;
        }

        public static string SetGlobalTimeStampByCN(SqlConnection cn, string sFieldName, double dValue)
        {
            string sMsg = "";
            short nEI = 1;

            try
            {
                string sSQL;
                // The double is turned into text by a helper so the SQL literal does not depend on
                // the current culture's decimal separator.
                string sValue = StringUtils.DecimalToString(dValue);

                // There is no WHERE clause, so every row of TimeStamps gets the value; the table
                // is meant to hold one row.
                sSQL = "UPDATE TimeStamps SET [" + sFieldName.Replace("]", "]]") + "] = " + sValue;

                sMsg = ExecuteNonQuery(cn, sSQL);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                nEI = 7;
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "." + "  EI=" + nEI.ToString();
            }
            return sMsg;
        }


        public static string GetGlobalTimeStamp(string sWorkDir, string sFieldName, out double dValue)
        {
            string sMsg = "";
            short nEI = 1;
            string sRunInfoDataFilePathName;
            SqlConnection cnRunInfo = null;
            dValue = 0.0;

            try
            {
                nEI = 1;
                sRunInfoDataFilePathName = Path.Combine(sWorkDir, FileNames.RunInfoDataFileName);

                nEI = 2;
                if (File.Exists(sRunInfoDataFilePathName) == false)
                { goto ExitSection; }

                nEI = 3;
                sMsg = ProjectUtils.CheckDataFileFullName(sRunInfoDataFilePathName);
                if (sMsg != "")
                { goto ExitSection; }

                // A missing RunInfo file is not an error: the method returns an empty message with
                // dValue left at 0.0.
                cnRunInfo = new SqlConnection(GetConnectionString(sRunInfoDataFilePathName));
                cnRunInfo.Open();

                nEI = 4;
                sMsg = GetGlobalTimeStampByCN(cnRunInfo, sFieldName, out dValue);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                nEI = 7;
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            CloseDBConnection(ref cnRunInfo);
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "." + "  EI=" + nEI.ToString();
            }
            return sMsg;
        }

        public static string DefaultJournals(SqlConnection cn, string sMID)
        {
            string sMsg = "";
            string sSQL, sInit, sCase1, sCase2, sFull, sNm;
            // The array holds exactly six commands, one per journal setting; adding a command
            // means enlarging it, or the loop would hit a null entry.
            string[] arrCommand = new string[6];

            try
            {
                // The model ID is put into the SQL text unquoted, so it must parse as a whole
                // number first.
                if (long.TryParse(sMID, out long _) == false)
                {
                    sMsg = "Invalid model ID: " + sMID;
                    goto ExitSection;
                }

                short nStart = 0;

                sInit = "ini_journal.ebs";
                // The first command resets the model's initial journal and sets JournalLevel to 0;
                // the other five update the Journals rows by name.
                arrCommand[nStart] = "UPDATE Models SET JouInit = '" + sInit + @"', JournalLevel = 0 WHERE MID=" + sMID;
                sSQL = @"Journals";
                nStart = (short)(nStart + 1);

                sCase1 = "par_journal.ebs";
                sCase2 = "opt_journal.ebs";
                sFull = @"full_journal.ebs";
                sNm = "Journal";
                arrCommand[nStart] = "UPDATE " + sSQL + @" Set Case1 = '" + sCase1 + @"', Case2 = '" + sCase2 + @"', FullCase = '" + sFull + @"'  WHERE Name = '" + sNm + @"' AND MID=" + sMID;
                nStart = (short)(nStart + 1);

                sCase1 = "par_plant.ebs";
                sCase2 = "opt_plant.ebs";
                // An empty FullCase clears that column for this journal rather than leaving the
                // old value.
                sFull = @"";
                sNm = "PlantDataJournal";
                arrCommand[nStart] = "UPDATE " + sSQL + @" Set Case1 = '" + sCase1 + @"', Case2 = '" + sCase2 + @"', FullCase = '" + sFull + @"'  WHERE Name = '" + sNm + @"' AND MID=" + sMID;
                nStart = (short)(nStart + 1);

                sCase1 = "par_param.ebs";
                sCase2 = "opt_param.ebs";
                sFull = @"";
                sNm = "ParamJournal";
                arrCommand[nStart] = "UPDATE " + sSQL + @" Set Case1 = '" + sCase1 + @"', Case2 = '" + sCase2 + @"', FullCase = '" + sFull + @"'  WHERE Name = '" + sNm + @"' AND MID=" + sMID;
                nStart = (short)(nStart + 1);

                sCase1 = "par_vc.ebs";
                sCase2 = "opt_vc.ebs";
                sFull = @"";
                sNm = "VCJournal";
                arrCommand[nStart] = "UPDATE " + sSQL + @" Set Case1 = '" + sCase1 + @"', Case2 = '" + sCase2 + @"', FullCase = '" + sFull + @"'  WHERE Name = '" + sNm + @"' AND MID=" + sMID;
                nStart = (short)(nStart + 1);

                sCase1 = "par_replay.ebs";
                sCase2 = "opt_replay.ebs";
                sFull = @"full_replay.ebs";
                sNm = "ReplayJournal";
                arrCommand[nStart] = "UPDATE " + sSQL + @" Set Case1 = '" + sCase1 + @"', Case2 = '" + sCase2 + @"', FullCase = '" + sFull + @"'  WHERE Name = '" + sNm + @"' AND MID=" + sMID;

                int j;
                // Each update runs on its own; a failure stops the loop and leaves earlier updates
                // in place.
                for (j = 0; j < arrCommand.Length; j++)
                {
                    sMsg = ExecuteNonQuery(cn, arrCommand[j]);
                    if (sMsg.Length > 0)
                    { goto ExitSection; }
                }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string GetUnitsInfoByName(SqlConnection cn, string sUnitsName, out int lUnitRow, out int lUnitCol, out double Offset)
        {
            /* Get Unit Information */

            string sMsg = "";
            string sSQL;
            DataTable rs = null;
            lUnitRow = 0;
            lUnitCol = 0;
            Offset = 0;

            try
            {

                sSQL = "SELECT TypeID, UID, Offset FROM Units WHERE Name = '" + (sUnitsName ?? "").Replace("'", "''") + "'";

                sMsg = GetCliRS(cn, sSQL, out rs);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                // When no unit has this name the outputs stay 0 and no error is returned, so
                // callers cannot tell a missing unit from one with zero values.
                if (rs.Rows.Count > 0)
                {
                    DataRow dr = rs.Rows[0];

                    // The casts need TypeID and UID stored as int and Offset as float; a NULL in
                    // any of them throws.
                    lUnitRow = (int)dr["TypeID"];
                    lUnitCol = (int)dr["UID"];
                    Offset = (double)dr["Offset"];
                }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string AOLSysLog(SqlConnection cn, string sMsg, bool bDoClean)
        {
            string sResult = "";
            string sStr;
            DataTable rs = null;

            try
            {
                if (bDoClean == true)
                {
                    /* 'Store only 500 messages in database */

                    sStr = "SELECT MAX(MessageID) As MyCount FROM AOLSysLog";

                    sResult = GetConfigInfo(cn, sStr, out object vLog);
                    if (sResult.Length > 0)
                    { goto ExitSection; }

                    int lLog;
                    // MAX over an empty table returns NULL, which is taken as 0.
                    if (Convert.IsDBNull(vLog) || vLog == null)
                    {
                        lLog = 0;
                    }
                    else
                    {
                        lLog = int.Parse(vLog.ToString());
                    }

                    // Keeps roughly the last 500 IDs; for example with a highest ID of 1200 the
                    // rows below 700 are deleted. With fewer than 500 entries the limit is
                    // negative and only the age test deletes rows.
                    int lClear = lLog - 500;

                    //Delete entries 1 day old
                    double dTOld = DateTime.Now.ToOADate() - 1;

                    // A row is removed if it is either older than one day or below the ID limit.
                    sStr = "DELETE FROM AOLSysLog WHERE DTime < " + StringUtils.DecimalToString(dTOld) + " OR MessageID < " + lClear;
                    sResult = ExecuteNonQuery(cn, sStr);
                    if (sResult.Length > 0)
                    { goto ExitSection; }   //Error in sAOLSysLog
                }

                //Add log entry
                string s1 = sMsg.Replace("'", "''");

                // The text timestamp uses the en-US culture so the stored format does not change
                // with the machine's settings; DTime holds the same moment as an OA date for
                // numeric comparisons.
                sStr = "INSERT INTO AOLSysLog ([TimeStamp], [DTime], [Message]) VALUES ('" + DateTime.Now.ToString(AOLConstants.Culture_enUS) + @"', " + StringUtils.DecimalToString(DateTime.Now.ToOADate()) + @", '" + s1 + @"')";
                sResult = ExecuteNonQuery(cn, sStr);
            }
            catch (Exception ex)
            { sResult = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sResult != "")
            {
                sResult = sResult + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }


        /// <summary>
        /// This subroutine execute a series of SQL command successively.
        /// </summary>
        /// <param name="cn">An instance of SqlConnection</param>
        /// <param name="arrCommand">String array of SQL commands that to be executed.</param>
        public static string ExecuteCommands(SqlConnection cn, string[] arrCommand)
        {
            string sMsg = "";
            try
            {
                // An empty array returns an empty message, which callers read as success.
                if (arrCommand.Length == 0)
                { goto ExitSection; }

                // The full range is passed as explicit indexes 0 and Length - 1 rather than the
                // 9999 sentinels; the result is the same.
                sMsg = ExecuteCommandsEx(cn, arrCommand, 0, arrCommand.Length - 1);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This subroutine execute a series of SQL command successively.
        /// This is extended vesion of ExecuteCommands, specifying the range of the SQL commands that to be executed.
        /// </summary>
        /// <param name="cn">An instance of SqlConnection</param>
        /// <param name="arrCommand">String array of SQL commands that to be executed.</param>
        /// <param name="iStart">The element no of the SQL commands that to be executed. This number is zero base.</param>
        /// <param name="iStop">The element no of the SQL commands that to be executed. This number is zero base.</param>
        public static string ExecuteCommandsEx(SqlConnection cn, string[] arrCommand, int iStart, int iStop)
        {
            string sMsg = "";
            try
            {
                if (arrCommand.Length == 0)
                { goto ExitSection; }

                int iF, iT;
                int iUB = arrCommand.Length - 1;

                // 9999 is a sentinel meaning "from the first element"; it is checked before the
                // range tests so it is never rejected as exceeding the upper bound.
                if (iStart == 9999)
                {
                    iF = 0;
                }
                else
                {
                    if (iStart < 0)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.StartIndexOutOfBounds, iStart.ToString());
                        goto ExitSection;
                    }
                    else if (iStart > iUB)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.StartIndexExceedsUpperLimit, iStart.ToString(), iUB.ToString());
                        goto ExitSection;
                    }
                    else
                    {
                        iF = iStart;
                    }
                }
                // 9999 here means "through the last element", so ExecuteCommandsEx(cn, arr, 9999,
                // 9999) runs the whole array.
                if (iStop == 9999)
                {
                    iT = iUB;
                }
                else
                {
                    if (iStop < 0)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.StopIndexOutOfBounds, iStop.ToString());
                        goto ExitSection;
                    }
                    else if (iStop > iUB)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.StopIndexExceedsUpperLimit, iStop.ToString(), iUB.ToString());
                        goto ExitSection;
                    }
                    else
                    {
                        iT = iStop;
                    }
                }

                // Both bounds are validated before any command runs, so a bad range executes
                // nothing; for example start 3 and stop 1 on a 5-element array is refused.
                if (iF > iT)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.StartIndexIsGreaterThanStopIndex, iF.ToString(), iT.ToString());
                    goto ExitSection;
                }

                int x;
                // Commands run one by one without a transaction; on the first failure the loop
                // stops and earlier commands stay applied.
                for (x = iF; x <= iT; x++)
                {
                    sMsg = ExecuteNonQuery(cn, arrCommand[x]);
                    if (sMsg.Length > 0)
                    { goto ExitSection; }
                }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This is only for temporary use.
        /// This procedure calls ExecuteNonQuery subroutine to execute the SQL commends.
        /// Commands are executed on temporarily created database.
        /// </summary>
        public static string ExecuteCommandsEx(string sPw, string sMSDBPathName, string sTempDBNameU, string[] arrCommand, int iStart, int iStop)
        {
            string sMsg = "";
            try
            {
                sMsg = CheckTempDBNameU(sTempDBNameU);
                if (sMsg != "")
                { goto ExitSection; }

                // The temporary database must already be open under this name; this overload never
                // attaches or connects.
                sMsg = ExecuteCommandsEx(m_dicTempDBNameUCN[sTempDBNameU], arrCommand, iStart, iStop);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This is only for temporary use.
        /// This procedure calls ExecuteNonQuery subroutine to execute the SQL commends.
        /// Commands are executed on temporarily created database.
        /// </summary>
        public static string ExecuteCommands(string sPw, string sMSDBPathName, string sTempDBNameU, string[] arrCommand)
        {
            string sMsg = "";
            try
            {

                sMsg = CheckTempDBNameU(sTempDBNameU);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = ExecuteCommands(m_dicTempDBNameUCN[sTempDBNameU], arrCommand);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This is only for temporary use.
        /// This procedure calls ExecuteNonQuery subroutine to execute the SQL commends.
        /// commands are executed on temporarily created database on SQL Server.
        /// </summary>
        public static string ExecuteCommands(string sPw, string sMSDBPathName, bool bDetachAfterUse, string[] arrCommand)
        {
            string sMsg = "";
            SqlConnection cn = null;

            try
            {
                // The file is attached under the temporary-use name derived from its path, and any
                // existing attachment with that name is detached first.
                sMsg = ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = ExecuteCommands(cn, arrCommand);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This is only for temporary use.
        /// This procedure is a wrapper procedure of GetCliRS subroutine and returns a client recordset. 
        /// Commands are executed on temporarily created database on SQL Server.
        /// </summary>
        public static string GetCliRS(string sPw, string sMSDBPathName, string sTempDBNameU, string sSQL, out DataTable rs)
        {

            string sMsg = "";
            rs = null;

            try
            {
                sMsg = CheckTempDBNameU(sTempDBNameU);
                if (sMsg != "")
                { goto ExitSection; }

                // The recordset is read through the open temporary connection, which is left open
                // for later calls.
                sMsg = GetCliRS(m_dicTempDBNameUCN[sTempDBNameU], sSQL, out rs);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This is only for temporary use.
        /// This procedure is a wrapper procedure of GetCliRS subroutine and returns a client recordset. 
        /// Commands are executed on temporarily created database on SQL Server.
        /// </summary>
        public static string GetCliRS(string sPw, string sMSDBPathName, bool bDetachAfterUse, string sSQL, out DataTable rs)
        {
            string sMsg = "";
            SqlConnection cn = null;
            rs = null;

            try
            {
                sMsg = ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = GetCliRS(cn, sSQL, out rs);
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            CloseDBConnection(ref cn, bDetachAfterUse);
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// This subroutine change the size properties in the database which is used by VB objects.
        /// This subroutine updates the position and size columns in Forms, ButtonDisplay, GridDisplay, ImageDisplay, LabelDisplay, TagDisplay tables.
        /// So this should be executed before DotNet environment started to read and used.
        /// </summary>
        public static string ToDotNetSize(SqlConnection cn)
        {
            string sMsg = "";

            string sCmd;
            string sTbl;
            string AOLTwpX, AOLTwpY;

            // The twips-per-pixel factors are read once and reused for every table, so all tables
            // are scaled by the same ratio.
            AOLTwpX = AppUtils.TwipsPerPixelX.ToString();
            AOLTwpY = AppUtils.TwipsPerPixelY.ToString();

            try
            {

                //'Forms
                sTbl = "Forms";
                // Each run divides again, so this must run only once on twip values; running it
                // twice shrinks the layout a second time.
                sCmd = "UPDATE " + sTbl + " SET [Left] = [Left] / " + AOLTwpX + ", [Top] = [Top] / " + AOLTwpY + ", [Width] = [Width] / " + AOLTwpX + ", [Height] = [Height] / " + AOLTwpY;
                // Tables are converted one at a time without a transaction; a failure leaves the
                // earlier tables in pixels and the later ones in twips.
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                //'ButtonDisplay
                sTbl = "ButtonDisplay";
                sCmd = "UPDATE " + sTbl + " SET [Left] = [Left] / " + AOLTwpX + ", [Top] = [Top] / " + AOLTwpY + ", [Width] = [Width] / " + AOLTwpX + ", [Height] = [Height] / " + AOLTwpY;
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                //'GridDisplay
                sTbl = "GridDisplay";
                sCmd = "UPDATE " + sTbl + " SET [Left] = [Left] / " + AOLTwpX + ", [Top] = [Top] / " + AOLTwpY + ", [Width] = [Width] / " + AOLTwpX + ", [Height] = [Height] / " + AOLTwpY;
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                //'ImageDisplay
                sTbl = "ImageDisplay";
                sCmd = "UPDATE " + sTbl + " SET [Left] = [Left] / " + AOLTwpX + ", [Top] = [Top] / " + AOLTwpY + ", [Width] = [Width] / " + AOLTwpX + ", [Height] = [Height] / " + AOLTwpY;
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                //'LabelDisplay
                sTbl = "LabelDisplay";
                sCmd = "UPDATE " + sTbl + " SET [Left] = [Left] / " + AOLTwpX + ", [Top] = [Top] / " + AOLTwpY + ", [Width] = [Width] / " + AOLTwpX + ", [Height] = [Height] / " + AOLTwpY;
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }

                //'TagDisplay
                sTbl = "TagDisplay";
                // TagDisplay keeps three rectangles per tag (txt, lb, un), and all twelve columns
                // are scaled in one statement.
                sCmd = "UPDATE " + sTbl + " SET [txtLeft] = [txtLeft] / " + AOLTwpX + ", [txtTop] = [txtTop] / " + AOLTwpY + ", [txtWidth] = [txtWidth] / " + AOLTwpX + ", [txtHeight] = [txtHeight] / " + AOLTwpY + ", [lbLeft] = [lbLeft] / " + AOLTwpX + ", [lbTop] = [lbTop] / " + AOLTwpY + ", [lbWidth] = [lbWidth] / " + AOLTwpX + ", [lbHeight] = [lbHeight] / " + AOLTwpY + ", [unLeft] = [unLeft] / " + AOLTwpX + ", [unTop] = [unTop] / " + AOLTwpY + ", [unWidth] = [unWidth] / " + AOLTwpX + ", [unHeight] = [unHeight] / " + AOLTwpY;
                sMsg = ExecuteNonQuery(cn, sCmd);
                if (sMsg.Length > 0)
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        ///<summary>
        ///This function creates "Signal_CompileOK" and "Signal_RunSectionConfigErrors" in the temporary DB which is created from the specified config.mdf file path.
        ///</summary>
        public static string AddSignalTags(string sProjectName, string strConfigDB)
        {
            string sMsg = "";
            SqlConnection cn = null;

            try
            {
                sMsg = ConnectToDBByProjectNameDataFilePathName(sProjectName, strConfigDB, out cn);
                if (sMsg != "")
                { goto ExitSection; }

                sMsg = AddSignalTags(cn);
                if (sMsg != "")
                { goto ExitSection; }
            }
            catch (Exception ex)
            { sMsg = ex.Message + "\r\n" + ex.StackTrace; }

        ExitSection:
            CloseDBConnection(ref cn, true);
            // Unlike the other routines, no routine name is appended here, so the message only
            // carries what the inner call added.
            return sMsg;
        }

    }
}
