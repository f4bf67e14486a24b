/*
 * Post-import repair routines for SQL Server project databases, plus a registry of short-lived
 * connections keyed by a generated temporary name. A caller gets a name from CreateTempCN and
 * passes it to the string-keyed overloads (PostImportFinalFixes, GetRSCount, UpdateVVPair). Those
 * overloads check the name with CheckTempDBNameU and forward the stored SqlConnection to the
 * matching connection-based overload. The caller releases the name with CloseAndDetachTempCN, and
 * entries older than m_MaxTempCNLifeTime are closed the next time CreateTempCN runs. Apart from
 * EscapeSqlText, each routine returns an empty string on success and otherwise a message, with a
 * caught exception becoming its message plus stack trace. A non-empty message gets a "Routine="
 * line, and since callers add their own, a nested failure carries one such line per level.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Security.AccessControl;

using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using AOLLocalization;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        public static string ATAOLUser2 = "TELVANOUser2";
        public static string ATAOLUser2Pair = "<SQL_USER_PASSWORD>";
        public static string m_SQLExpressInstanceName = "";
        static private string m_LocalDBInstanaceName = "";
        private static readonly List<string> m_lstSQLExpressInstanceName = new List<string>();
        private static readonly Dictionary<string, bool> m_dicInstanceHasAOLUserMap = new Dictionary<string, bool>();
        public static string[] SQLBcpUtilRegistryVersion = new string[] { "120", "110" };
        static private bool m_UseConnectionPooling = false;
        static private bool m_IsLocalSystem = false;
        static private Dictionary<short, short> m_dicAOLDataTypeSQLDataType = new Dictionary<short, short>();
        private static string m_SQLLocalDBBinnDir = "";
        private static string m_AULocalDBInstanaceName = "";

        static object LocalDBInstanceCreationLockObj = new object();
        static object AULocalDBInstanceCreationLockObj = new object();
        /// <summary>
        /// This is the connection string that will be in effect once there is a database instance and a connection string
        /// </summary>
        static private string m_connectionString = string.Empty;
        /// <summary>
        /// m_connectionStringForAU
        /// </summary>
        static private string m_connectionStringForAU = string.Empty;
        /// <summary>
        /// BCPPath
        /// </summary>
        static private string m_BCPPath = null;
        /// <summary>
        /// m_SQLBcpUtilVersionWODot
        /// </summary>
        static private List<string> m_SQLBcpUtilVersionWODot = new List<string>();
        /// <summary>
        /// AOLCNSuffix
        /// </summary>
        static public string AOLCNSuffix = AOLConstants.StringVerticalBar + "TELVANO" + AOLConstants.StringVerticalBar + VersionHelper.InternalVersion;
        /// <summary>
        /// PermanentCNSuffix
        /// </summary>
        static public string PermanentCNSuffix = AOLConstants.StringVerticalBar + "TELVANO" + AOLConstants.StringVerticalBar + VersionHelper.InternalVersion;
        /// <summary>
        /// m_AUExampleDatabaseDir
        /// </summary>
        static private string m_AUExampleDatabaseDir = "";
        /// <summary>
        /// CCDelegateObj
        /// </summary>
        static public CCDelegate CCDelegateObj = null;
        /// <summary>
        /// The file-name lists below are these table-name lists with ".txt" appended, in the same
        /// per-hour, per-day, all order, so index 1 of each list refers to the per-day variant.
        /// </summary>
        static public List<string> m_DatasetTableNameList = new List<string> {"DatasetPerHours", "DatasetPerDays", "DatasetAlls" };
        static public List<string> m_NormalizedTableNameList = new List<string> {"NormalizedPerHours", "NormalizedPerDays", "NormalizedAlls" };
        static public List<string> m_DistanceTableNameList = new List<string> {"DistancePerHours", "DistancePerDays", "DistanceAlls" };
        static public List<string> m_MaxEpsilonFieldNameList = new List<string> { "MaxEpsilonPerHour", "MaxEpsilonPerDay", "MaxEpsilonAll" };
        static public List<string> m_DatasetFileNameList = new List<string> { "DatasetPerHours.txt", "DatasetPerDays.txt", "DatasetAlls.txt" };
        static public List<string> m_NormalizedFileNameList = new List<string> { "NormalizedPerHours.txt", "NormalizedPerDays.txt", "NormalizedAlls.txt" };
        static public List<string> m_DistanceFileNameList = new List<string> { "DistancePerHours.txt", "DistancePerDays.txt", "DistanceAlls.txt" };
        

        /// <summary>
        /// Guards m_dicTempDBNameUCN inside CreateTempCN and CloseAndDetachTempCN. Other readers and writers of the
        /// dictionary in this file do not take this lock.
        /// </summary>
        static object m_LockObjDicTempDBNameUCN = new object();
        /// <summary>
        /// Maps each name handed out by CreateTempCN to its open connection. CleanOldTempCN splits
        /// keys on the vertical bar, requires at least three fields and reads the second as a time
        /// stamp. Entries leave only through CleanOldTempCN or CloseAndDetachTempCN, and both close
        /// the connection first.
        /// </summary>
        static public Dictionary<string, SqlConnection> m_dicTempDBNameUCN = new Dictionary<string, SqlConnection>();
        /// <summary>
        /// Maximum age of a temporary connection. The age is computed against
        /// DateTime.Now.ToOADate(), whose unit is days, so 0.1 means 2.4 hours (0.1 × 24).
        /// </summary>
        static double m_MaxTempCNLifeTime = 0.1;

        /// <summary>
        /// This is method had been disabled.  It has a design flow:
        /// It assumes that the master suffix for a signal is "MSV", and this is false for RPM signals, and there are some
        /// currently configured applications that configured some master variable with all uppercase "MSV".
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="sSignalName"></param>
        /// <param name="sSignalTagDefaultName"></param>
        /// <param name="sDescription"></param>
        /// <param name="sRTOWatchMID"></param>
        /// <returns></returns>
        static private string FixMissingSignalTag(
            SqlConnection cn,
            string sSignalName,
            string sSignalTagDefaultName,
            string sDescription,
            string sRTOWatchMID)
        {
            // Reads the tag id linked to the signal for the given MID, and exactly one row is
            // required. A positive TID means there is nothing to fix. Otherwise the method finds a
            // type-7 tag with the default name, or creates one through AddSignalTag, and writes
            // that TID into SigTIDs for the signal.
            string sRetMessage = "";
            string sSQL;
            DataTable dt = null;

            try
            {
                //look for tag name based on signal name
                sSQL =
                    "SELECT TID FROM SigTIDMIDs " +
                    "WHERE SigName='" + EscapeSqlText(sSignalName) + "' AND MID=" + sRTOWatchMID;
                sRetMessage = GetCliRS(
                    cn,
                    sSQL,
                    out dt);
                // A message from GetCliRS is passed up as is; only the Routine line is added at
                // wrapup.
                if (sRetMessage.Length > 0)
                {
                    goto wrapup;
                }
                if (dt == null)
                {
                    sRetMessage = AOLLocalization.Properties.Resources.ReturnedDataTableIsNull;
                    goto wrapup;
                }
                // Zero rows (no link row) and several rows (ambiguous link) are both errors. The
                // SQL text is appended so the failing lookup can be identified.
                if (dt.Rows.Count != 1)
                {
                    sRetMessage = String.Format(
                        AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow,
                        dt.Rows.Count.ToString());
                    sRetMessage += "\r\nSQL: " + sSQL;
                    goto wrapup;
                }
                //get TID found
                int lTID = (int)dt.Rows[0]["TID"];

                // A positive TID means the signal already has a tag, so the method leaves with
                // sRetMessage still empty, which is success.
                if (lTID > 0)
                {
                    goto wrapup;
                }

                // The first result set is released before dt is reused for the tag query.
                if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
                sSQL =
                    "SELECT TID FROM Tags " +
                    "WHERE TagType=7" +
                    " AND TagName='" + EscapeSqlText(sSignalTagDefaultName) +
                    "'";
                sRetMessage = GetCliRS(
                    cn,
                    sSQL,
                    out dt);
                if (sRetMessage.Length > 0)
                {
                    goto wrapup;
                }
                // lTID is reset so that "no row found" and "tag missing" both fall into the
                // creation branch below.
                lTID = 0;
                //allow zero rows found to pass, but functions using this routine must handle this
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    // Several type-7 tags with the default name cannot be reduced to one TID, so
                    // this is reported rather than picking one.
                    if (dt.Rows.Count > 1)
                    {
                        sRetMessage = String.Format(
                            AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldNotBeMoreThanOneRow,
                            dt.Rows.Count.ToString());
                        goto wrapup;
                    }
                    lTID = (int)dt.Rows[0]["TID"];

                    // The table is disposed here once its TID has been read; wrapup checks for
                    // null, so it is not disposed twice.
                    if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
                }
                //existing tag not found, so create it
                if (lTID == 0)
                {
                    // AddSignalTag may store the tag under a numbered variant of the default name
                    // if that name is taken, and returns the new TID through lTID.
                    sRetMessage = AddSignalTag(
                        cn,
                        sSignalTagDefaultName,
                        sDescription,
                        out lTID);
                    if (sRetMessage != "")
                    {
                        goto wrapup;
                    }
                }
                // The SigTIDs row is matched by signal name only, not by MID as in the first
                // lookup.
                sSQL = "UPDATE SigTIDs SET TID=" + lTID.ToString() +
                    " WHERE SigName='" + EscapeSqlText(sSignalName) + "'";
                sRetMessage = ExecuteNonQuery(
                    cn,
                    sSQL);
            }
            catch (Exception e)
            {
                // Any exception, including an InvalidCastException from the (int) unboxing of TID
                // when the column is not a 32-bit integer, becomes the message with its stack
                // trace.
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        // Success, early exits and the catch block all reach this point, so the table is disposed
        // on every path.
        wrapup:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sRetMessage.Length > 0)
            {
                // MethodBase.ToString() includes the return type and parameter types, so the two
                // overloads of a method can be told apart in the message.
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // FixMissingSignalTag

        /// <summary>
        /// PostImportFinalFixes
        /// </summary>
        /// <param name="iBuildNumber"></param>
        /// <param name="fVer"></param>
        /// <param name="sConfigMDBPathName"></param>
        /// <param name="sTempDBNameU"></param>
        /// <param name="sPw"></param>
        /// <returns></returns>
        static public string PostImportFinalFixes(
            int iBuildNumber,
            float fVer,
            string sConfigMDBPathName,
            string sTempDBNameU,
            string sPw)
        {
            // Resolves sTempDBNameU to its registered connection and delegates to the overload
            // that takes a SqlConnection. The connection stays open and registered afterwards.
            string sRetMessage = "";
            
            try
            {
                // An unknown name is reported here, before the dictionary indexer below could
                // throw KeyNotFoundException.
                sRetMessage = CheckTempDBNameU(sTempDBNameU);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

                sRetMessage = PostImportFinalFixes(
                    iBuildNumber,
                    fVer,
                    m_dicTempDBNameUCN[sTempDBNameU]);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage.Length > 0)
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // PostImportFinalFixes

        /// <summary>
        /// PostImportFinalFixes
        /// </summary>
        /// <param name="iBuildNumber"></param>
        /// <param name="fVer"></param>
        /// <param name="cn"></param>
        /// <returns></returns>
        static public string PostImportFinalFixes(
            int iBuildNumber,
            float fVer,
            SqlConnection cn)
        {
            // Sets fixed ID values on named rows in four tables: CaseScripts, Journals,
            // ReadSupScripts and Xfiles. All statements are gathered first and handed to
            // ExecuteCommands in a single call, in the order they are added.
            string sRetMessage = "";
            
            try
            {
                // Each statement targets one row by its Name. At the SQL level, a name with no
                // matching row updates nothing.
                List<string> sSQLList = new List<string>();
                string sTableName = "CaseScripts";
                string sStateName = "PreSetup";
                // Table names, state names and IDs are all literals without quotes, so they are
                // concatenated without EscapeSqlText.
                sSQLList.Add("UPDATE " + sTableName + " SET ID=5" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "Setup";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=10" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "PreVC";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=20" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "PostPlantData";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=30" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "PostSolution";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=40" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "Failure";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=50" +
                    " WHERE Name='" + sStateName + "'");
                
                // The Journals IDs skip 40: Journal 10, PlantDataJournal 20, ParamJournal 30,
                // VCJournal 50, ReplayJournal 60.
                sTableName = "Journals";
                sStateName = "Journal";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=10" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "PlantDataJournal";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=20" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "ParamJournal";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=30" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "VCJournal";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=50" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "ReplayJournal";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=60" +
                    " WHERE Name='" + sStateName + "'");

                sTableName = "ReadSupScripts";
                sStateName = "Read";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=10" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "ParamRead";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=20" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "VCRead";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=30" +
                    " WHERE Name='" + sStateName + "'");

                // Xfiles IDs start at 20 and rise in steps of 10 to 50.
                sTableName = "Xfiles";
                sStateName = "DCS";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=20" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "VC";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=30" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "Input";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=40" +
                    " WHERE Name='" + sStateName + "'");
                sStateName = "Result";
                sSQLList.Add("UPDATE " + sTableName + " SET ID=50" +
                    " WHERE Name='" + sStateName + "'");

                // Eighteen statements are sent: six for CaseScripts, five for Journals, three for
                // ReadSupScripts and four for Xfiles.
                sRetMessage = SQLDBUtils.ExecuteCommands(
                    cn,
                    sSQLList.ToArray());
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage.Length > 0)
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // PostImportFinalFixes

        /// <summary>
        /// CheckModelNameLengthPostImport
        /// Note the goal of this code is only to protect model names that are too long.
    /// It is purposefully designed to not prevent the import of a project where model
    /// names are too long once the project name is used as the root of those model names.  
    /// The user will not lose any data from the case when this is the situation.  For example,
    /// the model name might be "Feed11F" and be changed to "Project1872_299_Feed11F_Base_1" for
    /// the imported project, which is too long.  In this case there is no information loss
    /// and the best recovery for the user is to inspect the model names being used in their
    /// project and rename the ones that are too long or too close to the limit.
        /// </summary>
        /// <param name="sProjectName"></param>
        /// <param name="sConfigMDBPathName"></param>
        /// <param name="bDetachAfterUse"></param>
        /// <param name="sPw"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        static public string CheckModelNameLengthPostImport(
            string sProjectName,
            string sConfigMDBPathName,
            bool bDetachAfterUse,
            string sPw,
            out string sMessage)
        {
            // Opens its own connection from the database file path and runs the connection-based
            // check. Wrapup closes the connection on every path, passing bDetachAfterUse on to
            // CloseDBConnection.
            string sRetMessage = "";
            SqlConnection cn = null;

            // The out parameter is assigned before the try, so it is set even when connecting
            // fails.
            sMessage = "";
            try
            {
                sRetMessage = SQLDBUtils.ConnectToDBForTempUse(
                    sConfigMDBPathName,
                    out cn);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

                // A too-long name comes back in sMessage, not as an error, so an empty return here
                // can still carry a warning.
                sRetMessage = CheckModelNameLengthPostImport(
                    sProjectName,
                    cn,
                    out sMessage);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        // Wrapup runs after both success and failure. cn is still null here if
        // ConnectToDBForTempUse did not produce a connection.
        wrapup:
            SQLDBUtils.CloseDBConnection(
                ref cn,
                bDetachAfterUse);

            if (sRetMessage.Length > 0)
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // CheckModelNameLengthPostImport

        /// <summary>
        /// Note the goal of this code is only to protect model names that are too long.
        /// It is purposefully designed to not prevent the import of a project where model
        /// names are too long once the project name is used as the root of those model names.  
        /// The user will not lose any data from the case when this is the situation.  For example,
        /// the model name might be "Feed11F" and be changed to "Project1872_299_Feed11F_Base_1" for
        /// the imported project, which is too long.  In this case there is no information loss
        /// and the best recovery for the user is to inspect the model names being used in their
        /// project and rename the ones that are too long or too close to the limit.
        /// </summary>
        /// <param name="sProjectName"></param>
        /// <param name="cn"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        static public string CheckModelNameLengthPostImport(
            string sProjectName,
            SqlConnection cn,
            out string sMessage)
        {
            // Reads all model names through the connection and, for each one, asks
            // ProjectUtils.GetDeltaForAModelName for a delta against sProjectName; a positive
            // delta stops the scan. That finding goes to sMessage while the return value stays
            // empty, so the caller can tell a length warning (sMessage set) from a failure (return
            // set).
            string sRetMessage = "";
            List<string> sModelNameList;
            int nDelta;

            sMessage = "";

            try
            {
                sRetMessage = GetModelNameListByCN(
                    cn,
                    out sModelNameList);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

                // An empty model list leaves both sMessage and the return value empty.
                foreach (string sModelName in sModelNameList)
                {
                    // An error from the delta calculation aborts the scan and is returned as a
                    // failure, not as a warning.
                    sRetMessage = ProjectUtils.GetDeltaForAModelName(
                        sProjectName,
                        sModelName,
                        out nDelta);
                    if (sRetMessage != "")
                    {
                        goto wrapup;
                    }

                    // Only the first over-long name triggers the message, which names the project
                    // but not the model; later names are not examined.
                    if (nDelta > 0)
                    {
                        sMessage = "At least model name is too long for the given project name ("
                            + sProjectName +
                            ").  To fix this issue, go to the Project Configuration | Models | Models tab.";
                        goto wrapup;
                    }
                }

            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage = sRetMessage + "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // CheckModelNameLengthPostImport

        /// <summary>
        /// AddSignalTag
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="sSignalTagDefaultName"></param>
        /// <param name="sDescription"></param>
        /// <param name="iTID"></param>
        /// <returns></returns>
        static private string AddSignalTag(
            SqlConnection cn,
            string sSignalTagDefaultName,
            string sDescription,
            out int iTID)
        {
            // Finds a free tag name by trying the default name, then the default followed by 1, 2,
            // 3 and so on. It inserts a type-7 tag under that name and reads back its TID.
            // Example: with default "FlowSig", where "FlowSig" and "FlowSig1" already exist, both
            // counts are non-zero and "FlowSig2" is inserted. The free-name count ignores TagType,
            // so a name used by a tag of any type is skipped.
            string sRetMessage = "";
            string sSQL;
            string sCountSQL;
            int lCount;
            DataTable dt = null;
            int i;

            // iTID stays 0 on every failure path, so a zero TID tells the caller no tag was
            // created or read back.
            iTID = 0;

            try
            {
                //search for default name first, the database requries tag names be unique
                string sSignalTagName = sSignalTagDefaultName;
                // The loop has no exit condition; it ends only through goto wrapup, either after
                // the insert or on an error. The counter is appended only after the first,
                // unsuffixed name has been tested.
                for (i = 1; ; i++)
                {
                    sSQL =
                        "SELECT COUNT(*) As MyCount FROM Tags WHERE TagName='" +
                        EscapeSqlText(sSignalTagName) + "'";
                    // CountRs runs the COUNT(*) query and yields the count through lCount. Zero
                    // means the candidate name is unused.
                    sRetMessage = CountRs(
                        cn,
                        sSQL,
                        out lCount);
                    if (sRetMessage.Length > 0)
                    {
                        goto wrapup;
                    }
                    //found unused name
                    if (lCount == 0)
                    {
                        sSQL = "INSERT INTO Tags " +
                            "(TagName, TagType, Description) VALUES('" +
                            EscapeSqlText(sSignalTagName) + "', 7, '" +
                            EscapeSqlText(sDescription) + "')";
                        // The confirmation query is limited to this name and type 7. The 1 passed
                        // with it below is the count it is expected to return after the insert.
                        sCountSQL = "SELECT COUNT(*) As MyCount FROM Tags WHERE TagName='" + EscapeSqlText(sSignalTagName) +
                            "' AND TagType=7";
                        sRetMessage = ChangeAndConfirm(
                            cn,
                            sSQL,
                            sCountSQL,
                            1);
                        if (sRetMessage.Length > 0)
                        {
                            goto wrapup;
                        }

                        // The new TID is read back by name and type after the insert, so exactly
                        // one matching row is required.
                        sSQL =
                            "SELECT TID FROM Tags " +
                            "WHERE TagType=7" +
                            " AND TagName='" + EscapeSqlText(sSignalTagName) +
                            "'";
                        sRetMessage = GetCliRS(
                            cn,
                            sSQL,
                            out dt);
                        if (sRetMessage.Length > 0)
                        {
                            goto wrapup;
                        }
                        // Anything other than one row means the name did not resolve to a single
                        // tag. The SQL is appended to the message.
                        if (dt.Rows.Count != 1)
                        {
                            sRetMessage = String.Format(
                                AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow,
                                dt.Rows.Count.ToString());
                            sRetMessage += "\r\nSQL: " + sSQL;
                            goto wrapup;
                        }

                        iTID = (int)dt.Rows[0]["TID"];
                        
                        if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
                        // This goto is the normal exit once the TID is known. sRetMessage is empty
                        // here, so the caller sees success.
                        goto wrapup;
                    }   //end if [found unused name]

                    //prepare for next test
                    sSignalTagName = sSignalTagDefaultName + i.ToString();
                }  // next i, iteration of tag name candidates
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sRetMessage.Length > 0)
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;

        }  // AddSignalTag

        /// <summary>
        /// Gets a count of the records that would be returned by the selection query.
        /// </summary>
        /// <param name="sPw"></param>
        /// <param name="sMSDBPathName"></param>
        /// <param name="sTempDBNameU"></param>
        /// <param name="sSQL"></param>
        /// <param name="nCount"></param>
        /// <returns></returns>
        static public string GetRSCount(
            string sPw,
            string sMSDBPathName,
            string sTempDBNameU,
            string sSQL,
            out int nCount)
        {
            // Resolves the temporary name to its registered connection and forwards to the
            // connection-based GetRSCount. nCount stays -1 when the name is unknown or the count
            // fails.
            string sRetMessage = "";
            nCount = -1;
            try
            {
                sRetMessage = CheckTempDBNameU(sTempDBNameU);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

                sRetMessage = GetRSCount(
                    m_dicTempDBNameUCN[sTempDBNameU],
                    sSQL,
                    out nCount);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // GetRSCount

        /// <summary>
        /// GetRSCount
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="sSQL"></param>
        /// <param name="nCount"></param>
        /// <returns></returns>
        static public string GetRSCount(
            SqlConnection cn,
            string sSQL,
            out int nCount)
        {
            // Counts by loading the whole result of sSQL into a DataTable and reading Rows.Count,
            // rather than issuing COUNT(*). For example, a query that returns 42 rows yields
            // nCount = 42. The table is disposed at wrapup on every path.
            string sRetMessage = "";
            DataTable dt = null;

            // -1 marks "no count" and so stays distinct from a valid count of 0.
            nCount = -1;
            try
            {
                sRetMessage = GetCliRS(
                    cn,
                    sSQL,
                    out dt);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }

                nCount = dt.Rows.Count;
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // GetRSCount
        
        /// <summary>
        /// UpdateVVPair
        /// </summary>
        /// <param name="sMSDBPathName"></param>
        /// <param name="sTempDBNameU"></param>
        /// <param name="sPw"></param>
        /// <returns></returns>
        static public string UpdateVVPair(
            string sMSDBPathName,
            string sTempDBNameU,
            string sPw)
        {
            // Looks up the registered connection for sTempDBNameU and runs the connection-based
            // UpdateVVPair on it; the connection remains registered afterwards.
            string sRetMessage = "";
            try
            {
                sRetMessage = CheckTempDBNameU(sTempDBNameU);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                sRetMessage = UpdateVVPair(
                    m_dicTempDBNameUCN[sTempDBNameU]);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // UpdateVVPair

        /// <summary>
        /// Updates VV (variable variable) pair information.
        /// PairedTo, AlternateTo, ControlledPair are exact inverses of
        /// ParameterPair, SecMeas, ManipulatedPair. So if one set is blank,
        /// the other should be set to the exact inverse.In this situation, we
        /// use both sets to correct one if the other is empty.
        /// Note that the existing quality checks (QC) will properly catch this
        /// problem, while only in getting the signal name, and the signal name
        /// in not a field in the DB.  SO we need to do the check by getting
        /// VarID's.
        /// </summary>
        /// <param name="cn"></param>
        /// <returns></returns>
        static public string UpdateVVPair(SqlConnection cn)
        {
            // Makes the three pair links symmetric in two passes. The first pass reads
            // ParameterPair, SecMeas and ManipulatedPair and writes the owner's VarID into
            // PairedTo, AlternateTo and ControlledPair of the referenced variable. The second pass
            // re-reads, now including those writes, and does the reverse. Example: variable 5 with
            // ParameterPair 9 yields "UPDATE Variables SET PairedTo = 5 WHERE VarID = 9". The
            // second pass then sees variable 9 with PairedTo 5 and sets ParameterPair = 9 on
            // variable 5.
            string sRetMessage = "";
            DataTable dt = null;
            string sSQL = null;
            List<string> sSQLList = new List<string>();
            
            try
            {
                // The filter uses <> 0 but the loops act only on values above 0, so negative
                // references are read and skipped. A NULL in any of the three columns of a
                // returned row makes Convert.ToInt32 throw, and the catch block ends the method.
                sSQL = "SELECT VarID, ParameterPair, SecMeas, ManipulatedPair FROM Variables "
                    + "WHERE ParameterPair <> 0 or SecMeas <> 0 OR ManipulatedPair <> 0";

                sRetMessage = GetCliRS(
                    cn,
                    sSQL,
                    out dt);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                // Every statement for this pass is built from the single snapshot in dt and run
                // only after the loop.
                foreach (DataRow dr in dt.Rows)
                {
                    // When two variables reference the same target, each produces an UPDATE of
                    // that target. For example, with variables 5 and 7 both having ParameterPair
                    // 9, variable 9 keeps whichever PairedTo value is written last.
                    if (Convert.ToInt32(dr["ParameterPair"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET PairedTo = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["ParameterPair"]));
                    }
                    if (Convert.ToInt32(dr["SecMeas"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET AlternateTo = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["SecMeas"]));
                    }
                    if (Convert.ToInt32(dr["ManipulatedPair"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET ControlledPair = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["ManipulatedPair"]));
                    }
                }

                if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }

                // Statements run one at a time, and the first failure ends the method. The rest of
                // this pass and all of the second pass are then skipped.
                foreach (string sSQLUpdate in sSQLList)
                {
                    sRetMessage = ExecuteNonQuery(
                        cn,
                        sSQLUpdate);
                    if (!String.IsNullOrEmpty(sRetMessage))
                    {
                        goto wrapup;
                    }
                }

                // The list is emptied so that the second pass runs only its own statements.
                sSQLList.Clear();

                // This query runs after the first pass's updates, so it sees the links just
                // written as well as those already present.
                sSQL = "SELECT VarID, PairedTo, AlternateTo, ControlledPair FROM Variables "
                    + "WHERE PairedTo <> 0 or AlternateTo <> 0 OR ControlledPair <> 0";

                sRetMessage = GetCliRS(
                    cn,
                    sSQL,
                    out dt);
                if (!String.IsNullOrEmpty(sRetMessage))
                {
                    goto wrapup;
                }

                // Mirror of the first loop: each PairedTo, AlternateTo or ControlledPair above 0
                // writes the owner's VarID back into ParameterPair, SecMeas or ManipulatedPair of
                // the referenced variable.
                foreach (DataRow dr in dt.Rows)
                {
                    if (Convert.ToInt32(dr["PairedTo"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET ParameterPair = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["PairedTo"]));
                    }
                    if (Convert.ToInt32(dr["AlternateTo"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET SecMeas = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["AlternateTo"]));
                    }
                    if (Convert.ToInt32(dr["ControlledPair"]) > 0)
                    {
                        sSQLList.Add("UPDATE Variables SET ManipulatedPair = " +
                            Convert.ToString(dr["VarID"]) +
                            " WHERE VarID = " +
                            Convert.ToString(dr["ControlledPair"]));
                    }
                }

                if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }

                foreach (string sSQLUpdate in sSQLList)
                {
                    sRetMessage = ExecuteNonQuery(
                        cn,
                        sSQLUpdate);
                    if (!String.IsNullOrEmpty(sRetMessage))
                    {
                        goto wrapup;
                    }
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (dt != null) { dt.Clear(); dt.Dispose(); dt = null; }
            if (sRetMessage.Length > 0)
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // UpdateVVPair

        /// <summary>
        /// ConnectToDBByWorkDirDtaFilePathName
        /// </summary>
        /// <param name="sWorkDir"></param>
        /// <param name="sDataFilePathName"></param>
        /// <param name="cn"></param>
        /// <returns></returns>
        static public string ConnectToDBByWorkDirDtaFilePathName(
            string sWorkDir,
            string sDataFilePathName,
            out SqlConnection cn)
        {
            // Opens a connection to a project database from its working directory and data file.
            // The steps run in order: derive the database name and log file path, detach any
            // current attachment, attach the files, check the data file name, then open a
            // connection built from the data file path. Each step must succeed before the next; on
            // success cn is open and left to the caller to close.
            string sRetMessage = "";
            
            cn = null;
            try
            {
                string sDatabaseName;
                // The database name is derived from the working directory and the data file path;
                // any failure stops before anything is detached or attached.
                sRetMessage = GetDBNameByWorkDireDataFileFullName(
                    sWorkDir,
                    sDataFilePathName,
                    out sDatabaseName);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                string sSQLLogFilePathName;
                sRetMessage = FileNames.GetSQLLogFilePathNameFromDataFilePathName(
                    sDataFilePathName,
                    out sSQLLogFilePathName);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                //in case it's attached
                DetachDBAfterConnectionClosure(sDatabaseName);
                //open the case, it's possible the database was not detached properly the
                //last time it was used and a failed attach will result
                sRetMessage = AttachDB(
                    sDatabaseName,
                    sDataFilePathName,
                    sSQLLogFilePathName);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                // The data file name is checked only after the attach has succeeded.
                sRetMessage = ProjectUtils.CheckDataFileFullName(sDataFilePathName);
                if (sRetMessage != "")
                {
                    goto wrapup;
                }
                string sConn;
                // The connection string is built from the data file path, not from sDatabaseName.
                sConn = GetConnectionString(
                    sDataFilePathName);
                cn = new SqlConnection(
                    sConn);
                cn.Open();
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // ConnectToDBByWorkDirDtaFilePathName

        /// <summary>
        /// WaitforOpenToComplete
        /// </summary>
        /// <param name="cn"></param>
        /// <returns></returns>
        static public string WaitforOpenToComplete(SqlConnection cn)
        {
            // Polls the connection state every 100 ms, up to MaxWait times, and succeeds as soon
            // as it reads Open. Twenty polls of 100 ms give the 2 seconds named in the message
            // (MaxWait / 10 = 2). A null connection is never Open, so it waits the full time and
            // then reports the error.
            string sRetMessage = "";

            int MaxWait = 20;
            try
            {
                int i = 0;
                do
                {
                    // Only the Open state ends the wait early; Broken or Closed keep the loop
                    // polling instead of failing at once.
                    if ((cn != null) &&
                        ((cn.State != ConnectionState.Broken)
                            && (cn.State != ConnectionState.Closed)
                            && (cn.State != ConnectionState.Connecting)
                            && (cn.State != ConnectionState.Executing)
                            && (cn.State != ConnectionState.Fetching)
                            && (cn.State == ConnectionState.Open)))
                    {
                        break;
                    }
                    //wait one tenth second
                    System.Threading.Thread.Sleep(100);
                    //try again
                    i++;
                } while (i < MaxWait);

                // i reaches MaxWait only when the loop ran out without a break, meaning Open was
                // never seen.
                if (i >= MaxWait)
                {
                    sRetMessage = "Connection is still not open after waiting for " +
                        (MaxWait / 10).ToString() + " seconds.  Please try again later.";
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // WaitforOpenToComplete

        /// <summary>
        /// CreateTempCN
        /// </summary>
        /// <param name="sDataFilePathName"></param>
        /// <param name="sTempDBNameU"></param>
        /// <returns></returns>
        static public string CreateTempCN(string sDataFilePathName, out string sTempDBNameU)
        {
            //ensure only one thread uses this object at a time
            lock(m_LockObjDicTempDBNameUCN)
            {
                // The lock is held for the whole call, so the steps here cannot interleave with
                // another CreateTempCN or with CloseAndDetachTempCN. Expired entries are purged
                // first, then a new temporary connection is made and stored under the name
                // ConnectToDBForTempUse returns. The wrapup label lies inside the lock block, so
                // the lock is held until the return.
                string sRetMessage = "";
                sTempDBNameU = "";
                try
                {
                    // A failure during cleanup aborts the call before any new connection is made,
                    // and sTempDBNameU stays empty.
                    sRetMessage = CleanOldTempCN();
                    if (sRetMessage != "")
                    {
                        goto wrapup;
                    }

                    SqlConnection cn;
                    sRetMessage = ConnectToDBForTempUse(
                        sDataFilePathName,
                        out sTempDBNameU,
                        out cn);
                    if (sRetMessage != "")
                    {
                        goto wrapup;
                    }

                    // Dictionary.Add throws ArgumentException if the name is already registered,
                    // and the catch turns that into the returned message.
                    m_dicTempDBNameUCN.Add(sTempDBNameU, cn);
                }
                catch (Exception e)
                {
                    sRetMessage = e.Message + "\r\n" + e.StackTrace;
                }

            wrapup:
                if (sRetMessage != "")
                {
                    sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                        GetCurrentMethod().ReflectedType.Name + "." +
                        System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }
                return sRetMessage;
            }
        }  // CreateTempCN

        /// <summary>
        /// CleanOldTempCN
        /// </summary>
        /// <returns></returns>
        static private string CleanOldTempCN()
        {
            // CreateTempCN calls this while holding m_LockObjDicTempDBNameUCN. Expired names are
            // collected first and removed in a second loop, because a Dictionary cannot be changed
            // while it is being enumerated. Example with the 0.1-day limit: a key whose time field
            // is 3 hours old (0.125 days) is closed and removed, while one 2 hours old (about
            // 0.083 days) stays.
            string sRetMessage = "";
            try
            {
                //go through list and create key to deletion
                List<string> sTempDBNameUDeletionList = new List<string>();
                foreach (var dic in m_dicTempDBNameUCN)
                {
                    string sTempDBNameU = dic.Key;
                    string[] sTempDBNames = sTempDBNameU.Split(
                        AOLConstants.CharArrayVerticalBar);
                    // A key with fewer than three fields aborts the whole cleanup. Since removal
                    // happens after this loop, no entry, even an expired one, is removed on that
                    // call.
                    if (sTempDBNames.Length < 3)
                    {
                        sRetMessage = "String (" + sTempDBNameU + ") must contain at least 3 fields";
                        goto wrapup;
                    }

                    double dTempFileTime;
                    sRetMessage = AOLTime.TimeFromFolderNameSuffix(
                        sTempDBNames[1],
                        out dTempFileTime);
                    if (sRetMessage != "")
                    {
                        goto wrapup;
                    }

                    // The age in days is the current OLE Automation date minus the stored time;
                    // anything above m_MaxTempCNLifeTime is marked for removal.
                    if (DateTime.Now.ToOADate() - dTempFileTime > m_MaxTempCNLifeTime)
                    {
                        sTempDBNameUDeletionList.Add(sTempDBNameU);
                    }
                }
                //go through list and delete from actual list
                foreach (string sTempDBNameU in sTempDBNameUDeletionList)
                {
                    SqlConnection cn = m_dicTempDBNameUCN[sTempDBNameU];
                    // Each expired connection is closed through CloseDBConnection with true, the
                    // same call CloseAndDetachTempCN makes for a single name, and only then is the
                    // key removed.
                    CloseDBConnection(
                        ref cn,
                        true);
                    m_dicTempDBNameUCN.Remove(sTempDBNameU);
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // CleanOldTempCN

        /// <summary>
        /// CheckTempDBNameU
        /// </summary>
        /// <param name="sTempDBNameU"></param>
        /// <returns></returns>
        static public string CheckTempDBNameU(string sTempDBNameU)
        {
            // Checks only that the name is registered, not that its connection is still open, and
            // takes no lock. A null name makes ContainsKey throw ArgumentNullException, which
            // becomes the returned message.
            string sRetMessage = "";
            try
            {
                if (!m_dicTempDBNameUCN.ContainsKey(sTempDBNameU))
                {
                    sRetMessage = "m_dicTempDBNameUCN does not contain key (" + sTempDBNameU + ").";
                }
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        } //end CheckTempDBNameU

        /// <summary>
        /// When passed empty string, exits with no error
        /// </summary>
        /// <param name="sTempDBNameU"></param>
        /// <returns></returns>
        static public string CloseAndDetachTempCN(
            ref string sTempDBNameU)
        {
            // Releases a registered temporary connection: it closes the connection through
            // CloseDBConnection, removes the entry, then clears the caller's variable. An unknown
            // name returns an error and leaves sTempDBNameU unchanged.
            string sRetMessage = "";
            try
            {
                if (String.IsNullOrEmpty(sTempDBNameU))
                {
                    // A null or empty name means nothing is registered under it, so it is treated
                    // as success.
                    goto wrapup;
                }

                lock (m_LockObjDicTempDBNameUCN)
                {
                    sRetMessage = CheckTempDBNameU(sTempDBNameU);
                    if (sRetMessage != "")
                    {
                        // Leaving the lock block through goto still releases the lock, because the
                        // lock statement releases its monitor whenever control leaves the block.
                        goto wrapup;
                    }

                    SqlConnection cn = m_dicTempDBNameUCN[sTempDBNameU];
                    CloseDBConnection(
                        ref cn,
                        true);
                    m_dicTempDBNameUCN.Remove(sTempDBNameU);
                }
                // The name is cleared only after a successful removal, so calling again with the
                // same variable returns early as success.
                sTempDBNameU = "";
            }
            catch (Exception e)
            {
                sRetMessage = e.Message + "\r\n" + e.StackTrace;
            }

        wrapup:
            if (sRetMessage != "")
            {
                sRetMessage += "\r\nRoutine=" + System.Reflection.MethodBase.
                    GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRetMessage;
        }  // CloseAndDetachTempCN

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a SQL string literal
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        static private string EscapeSqlText(string sText)
        {
            // Each single quote is doubled, so "it's" becomes "it''s" and stays one SQL string
            // literal. A null argument returns null, which C# string concatenation treats as
            // empty, giving ''.
            return sText == null ? null : sText.Replace("'", "''");
        }  // EscapeSqlText
    }
}
