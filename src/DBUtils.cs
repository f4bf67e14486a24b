/*
 * Wraps Jet OLE DB access to project databases in static helpers; most catch their own exceptions
 * and return an empty string on success or an error text to which each layer adds a Routine= line
 * naming itself, so a failure reads as a call chain. Every query goes through three primitives:
 * GetConfigInfo for one value, GetCliRS for a filled DataTable and ExecuteNonQuery for a statement
 * committed in its own transaction. Overloads taking a password and a file path open a connection,
 * call the connection overload and close it on every path. Connection overloads leave opening and
 * closing to the caller. Several routines poll with Thread.Sleep and block for seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.VisualBasic;

namespace WelraRel
{
    public class DBUtils
    {
        /// <summary>
        /// Jet 4.0 provider prefix; callers append the database path directly after it, so the path
        /// is the last part unless further ";key=value" pairs are added behind it.
        /// </summary>
        private static string m_OleDBProvider = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
        /// <summary>
        /// Extra connection-string fragment exposed through OleDBMode; "Share Deny None" asks Jet
        /// to open the file without shutting other openers out.
        /// </summary>
        private static string m_OleDBMode = ";Mode=Share Deny None";
        public static CCDelegate CCDelegateObj = null;
        /// <summary>
        /// Read-only access to the provider prefix; a connection string built from it alone has no
        /// database password, so it only opens databases that have none.
        /// </summary>
        public static string OleDBProvider
        {
            get
            {
                return m_OleDBProvider;
            }
        }

        public static string OleDBMode
        {
            get
            {
                return m_OleDBMode;
            }
        }

        /// <summary>
        /// Runs sSQL with ExecuteScalar and hands back the first column of the first row in xObj.
        /// That is null when the query returns no rows, DBNull when the cell is empty, and the
        /// preset DBNull when the command throws, so callers such as AOLSysLog and
        /// GetAOLVersionsInConfigMDB test for both. The connection must already be open. The
        /// command is disposed on both paths before the error text, which quotes the SQL through
        /// the ErrorEncounteredSSQL resource, gets its Routine line.
        /// </summary>
        public static string GetConfigInfo(OleDbConnection cn, string sSQL, out object xObj)
        {
            string retVal = "";
            OleDbCommand sqlOleDbCommand = null;
            xObj = System.DBNull.Value;

            try
            {
                sqlOleDbCommand = new OleDbCommand(sSQL, cn);
                xObj = sqlOleDbCommand.ExecuteScalar();
            }
            catch (Exception err)
            {
                retVal = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredSSQL, sSQL) + "\r\n" + err.Message + "\r\n" + err.StackTrace;
            }

            if (sqlOleDbCommand != null)
            {
                sqlOleDbCommand.Dispose();
                sqlOleDbCommand = null;
            }


            if (retVal != "")
            {
                // ReflectedType.Name gives the class name and MethodBase.ToString the signature,
                // e.g. "System.String GetConfigInfo(System.Data.OleDb.OleDbConnection,
                // System.String, System.Object ByRef)", so overloads with the same name can be
                // told apart in the chain.
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Overload used by most callers; it discards the affected-row count. Null or empty SQL is
        /// not an error: the goto skips to the exit with retVal still empty, so nothing runs and
        /// success is reported. A failure from the three-argument overload already ends in its own
        /// Routine line, and this overload adds a second one.
        /// </summary>
        public static string ExecuteNonQuery(OleDbConnection cn, string sSQL)
        {
            string retVal = "";

            try
            {
                if (string.IsNullOrEmpty(sSQL))
                {
                    goto Err;
                }

                int iAffected;
                retVal = ExecuteNonQuery(cn, sSQL, out iAffected);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Runs one statement inside its own transaction on an already open connection and commits
        /// it at once, so every call is a separate unit and a batch made of repeated calls cannot
        /// be undone as a whole. iAffected starts at -1 and keeps that value if execution fails;
        /// otherwise it holds the provider's count of rows touched.
        /// </summary>
        public static string ExecuteNonQuery(OleDbConnection cn, string sSQL, out int iAffected)
        {
            string retVal = "";
            OleDbCommand sqlOleDbCommand = null;
            OleDbTransaction sqlOleDbTrans = null;
            iAffected = -1;

            try
            {
                sqlOleDbTrans = cn.BeginTransaction();
                sqlOleDbCommand = new OleDbCommand(sSQL, cn);
                sqlOleDbCommand.Transaction = sqlOleDbTrans;
                iAffected = sqlOleDbCommand.ExecuteNonQuery();
                sqlOleDbTrans.Commit();

            }
            catch (Exception err)
            {
                // The failing statement is put first in the message so it can be read next to the
                // provider error.
                retVal = "SQL: " + sSQL + "\r\n" + err.Message + "\r\n" + err.StackTrace;

                // Rollback undoes the uncommitted statement; if Rollback itself throws, its
                // message is placed ahead of the original error and the jump goes straight to the
                // cleanup.
                try
                {
                    sqlOleDbTrans.Rollback();
                }
                catch (Exception err1)
                {
                    retVal = err1.Message + "\r\n" + err1.StackTrace + "\r\n" + retVal;
                    goto Err;
                }


            }

        Err:

            if (sqlOleDbCommand != null)
            {
                sqlOleDbCommand.Dispose();
                sqlOleDbCommand = null;
            }

            sqlOleDbTrans = null;

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        /// <summary>
        /// Fills a new DataTable with the whole result of sSQL through an OleDbDataAdapter. Fill
        /// opens the connection itself if it is closed and closes it again afterwards, so this
        /// overload also works on an unopened connection. On failure rs can be a non-null, partly
        /// filled table, so success is decided by the returned text, never by rs. The caller owns
        /// rs and must dispose it.
        /// </summary>
        public static string GetCliRS(OleDbConnection cn, string sSQL, out DataTable rs)
        {
            string retVal = "";
            OleDbDataAdapter sqlOleDbAdapter = null;
            rs = null;

            try
            {
                sqlOleDbAdapter = new OleDbDataAdapter(sSQL, cn);
                rs = new DataTable();
                sqlOleDbAdapter.Fill(rs);
            }
            catch (Exception err)
            {
                retVal = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredSSQL, sSQL) + "\r\n" + err.Message + "\r\n" + err.StackTrace;
            }

            if (sqlOleDbAdapter != null)
            {
                sqlOleDbAdapter.Dispose();
                sqlOleDbAdapter = null;
            }


            if (retVal != "")
            {
                // Unlike the other helpers, the failure text repeats the SQL under an SQL= label
                // before the Routine line.
                retVal = retVal + "\r\nSQL=" + sSQL + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string CountRs(OleDbConnection cn, string sSQL, out int nCount)
        {
            // Runs a single-value query, typically SELECT COUNT(*), through GetConfigInfo and
            // returns the value as an int. nCount stays -1 whenever the returned text is
            // non-empty, so -1 also stands for "not read" in ChangeAndConfirm's failure message.
            string retVal = "";

            nCount = -1;

            try
            {
                object xObj;

                retVal = GetConfigInfo(cn, sSQL, out xObj);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                // The unboxing cast succeeds only when the scalar is a boxed Int32, as a COUNT(*)
                // result is here; a null from an empty result or any other type throws, the catch
                // turns it into the error text, and nCount stays -1.
                nCount = (int)xObj;
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ConfirmRSCountByDBName(string sDBPathName, string sSQL, int nRsCount)
        {
            // Opens the database at sDBPathName without a database password, polls sSQL through
            // ConfirmCount until it yields nRsCount, and closes the connection whether or not that
            // worked. No file-existence check is made first, so a missing file surfaces as the
            // provider's open error.
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                cn = new OleDbConnection(OleDBProvider + sDBPathName);
                cn.Open();
                retVal = DBUtils.ConfirmCount(ref cn, sSQL, nRsCount);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Password variant: opens with ConnectToDBWithPW, runs the change-then-poll sequence on
        /// that connection and always closes it; a failed connect jumps straight to
        /// CloseDBConnection, which accepts the null connection.
        /// </summary>
        public static string ChangeAndConfirm(string sPw, string sMSDBPathName, string sSQLChange, string sSQLConfirm, int nCountTarget)
        {
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = DBUtils.ChangeAndConfirm(cn, sSQLChange, sSQLConfirm, nCountTarget);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ChangeAndConfirm(OleDbConnection cn, string sSQLChange, string sSQLConfirm, int nCountTarget)
        {
            // Runs an optional change statement and then polls a count query until it equals
            // nCountTarget. Both SQL arguments must be non-null because their Length is read. An
            // empty change skips the write; an empty confirm skips the polling and returns success
            // right after the change.
            string retVal = "";
            int nCount = -1;
            // 50 tries with a 250 ms pause between them bound the wait to roughly 12.5 seconds
            // plus query time.
            int nMaxTries = 50;

            try
            {
                if (sSQLChange.Length > 0)
                {
                    retVal = ExecuteNonQuery(cn, sSQLChange);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }

                if (sSQLConfirm.Length == 0)
                {
                    goto Err;
                }

                for (int i = 0; i < nMaxTries; i++)
                {
                    retVal = CountRs(cn, sSQLConfirm, out nCount);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }

                    // Example: target 3, first poll reads 2, sleep 250 ms, second poll reads 3,
                    // and the goto leaves with retVal empty, which is success.
                    if (nCount == nCountTarget)
                    {
                        goto Err;
                    }

                    System.Threading.Thread.Sleep(250);
                }

                // Reached only after every try ran without a match; the resource is formatted with
                // the try count, and the exit block adds both SQL strings, the target and the last
                // count read.
                retVal = string.Format(AOLLocalization.Properties.Resources.FailedToConfirmAfterTrials, nMaxTries.ToString());
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "\r\nwhere sSQLCommit = (" + sSQLChange + ").\r\n      sSQLConfirm = (" + sSQLConfirm + ").\r\n      nCountTarget = " + nCountTarget.ToString() + ".\r\n      nCount = " + nCount.ToString() + ".";
            }

            return retVal;
        }

        /// <summary>
        /// Polling only: an empty change statement is passed to ChangeAndConfirm, so nothing is
        /// written. cn is taken by ref but never reassigned here.
        /// </summary>
        public static string ConfirmCount(ref OleDbConnection cn, string sSQLConfirm, int nCountTarget)
        {
            string retVal = "";

            try
            {
                retVal = DBUtils.ChangeAndConfirm(cn, "", sSQLConfirm, nCountTarget);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Opens a database without a database password after confirming the file exists; a missing
        /// file is reported through the FileDoesNotExist resource with cn still null. If Open
        /// throws, cn keeps the unopened connection object, so callers pass it to CloseDBConnection
        /// on every path, as TagValsTable2File does.
        /// </summary>
        public static string ConnectToDB(string sDBPathName, out OleDbConnection cn)
        {
            string retVal = "";
            cn = null;

            try
            {
                if (!File.Exists(sDBPathName))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDBPathName);
                    goto Err;
                }

                cn = new OleDbConnection(DBUtils.OleDBProvider + sDBPathName);
                cn.Open();
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Reopens a connection: whatever cn held is closed first, then the file at sLDBPathName is
        /// deleted if present, and only then is a new connection without a password opened on
        /// sMDBPathName and stored back into cn. If closing the old connection fails, the method
        /// stops before touching the file; File.Delete throws, and the catch reports it, when
        /// another process holds that file open.
        /// </summary>
        public static string ConnectToDB(string sMDBPathName, string sLDBPathName, ref OleDbConnection cn)
        {
            string retVal = "";

            try
            {

                retVal = DBUtils.CloseDBConnection(ref cn);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                if (File.Exists(sLDBPathName))
                {
                    File.Delete(sLDBPathName);
                }

                string OleDBProvider = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
                string sSource = OleDBProvider + sMDBPathName;
                cn = new OleDbConnection(sSource);
                cn.Open();
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            Err:

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Obtains a timestamp from the database's global map.  
        /// The calling routine is responsible for parsing the timestamp into a date/time variable
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="vVal">The retrieved timestamp as a double</param>
        /// <returns></returns>
        public static string GetGlobalTimeStampEx(OleDbConnection cn, string FieldName, out object vVal)
        {
            // nErrorIndex records the last step reached and is appended as EI= to failures: 4
            // while querying, 5 while checking the row count, 6 while reading and parsing the
            // value. An empty TimeStamps table is not an error; the method returns success with
            // vVal still null, so callers must test vVal.
            string retVal = "";
            short nErrorIndex = 1;
            string sSQL;

            DataTable rs = null;
            vVal = null;

            nErrorIndex = 1;

            try
            {
                nErrorIndex = 4;
                // FieldName is pasted in unquoted and must be a plain column of TimeStamps. TOP 1
                // has no ORDER BY; SetGlobalTimeStampEx inserts only into an empty table, so
                // normally just one row exists.
                sSQL = "SELECT TOP 1 " + FieldName + " FROM TimeStamps";
                retVal = GetCliRS(cn, sSQL, out rs);


                if (retVal.Length > 0)
                {
                    goto Err;
                }

                nErrorIndex = 5;

                if (rs.Rows.Count <= 0)
                {
                    goto Err;
                }

                nErrorIndex = 6;

                double dVal;

                string sStamp = rs.Rows[0][FieldName].ToString();

                // double.TryParse uses the current culture here; an empty cell turns into an empty
                // string through DBNull.ToString and fails this parse, which is reported with
                // EI=6.
                if (!double.TryParse(sStamp, out dVal))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.RetrievedValueCannotBeParsedAsADouble, sStamp);
                    goto Err;
                }

                vVal = dVal;

                nErrorIndex = 7;
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + ".  EI=" + nErrorIndex.ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Stores vVal into TimeStamps: a DateTime becomes an OLE Automation date (whole days plus
        /// the fraction of a day, so 06:00 adds .25), and any other value must parse as a double
        /// from its ToString text. A null vVal throws at GetType and is reported with EI=1.
        /// </summary>
        public static string SetGlobalTimeStampEx(OleDbConnection cn, string FieldName, object vVal)
        {
            string retVal = "";
            short nErrorIndex = 1;

            try
            {
                string sSQL;

                int nRSCount;

                double dVal;

                DateTime dtVal;

                if (vVal.GetType() == typeof(DateTime))
                {
                    dtVal = DateTime.Parse(vVal.ToString());
                    dVal = dtVal.ToOADate();
                }
                else
                {
                    dVal = double.Parse(vVal.ToString());
                }

                nErrorIndex = 2;

                // The row count chooses between an INSERT into an empty table and an UPDATE with
                // no WHERE clause, which writes FieldName on every existing row; when only this
                // method writes the table, it therefore holds one row.
                sSQL = "SELECT COUNT(*) As MyCount FROM TimeStamps";
                retVal = CountRs(cn, sSQL, out nRSCount);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                nErrorIndex = 6;

                string sVal = StringUtils.DecimalToString(dVal);

                if (nRSCount == 0)
                {
                    // Only FieldName is given, so the other timestamp columns of the new row take
                    // their table defaults.
                    sSQL = "INSERT INTO TimeStamps (" + FieldName + ") VALUES (" + sVal + ")";
                }
                else
                {
                    sSQL = "UPDATE TimeStamps SET " + FieldName + " = " + sVal;
                }

                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                nErrorIndex = 7;
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + ".  EI=" + nErrorIndex.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Convenient function to add default journals
        /// </summary>
        /// <param name="cn"></param>
        /// <returns></returns>
        public static string DefaultJournals(OleDbConnection cn)
        {
            // Writes fixed script file names: one Setup update sets JouInit and resets
            // JournalLevel to 0, then five Journals rows matched by Name get Case1, Case2 and
            // FullCase, with FullCase blanked for three of them. The array holds exactly six
            // statements, so another journal needs a larger array or the index write throws. A
            // missing Name just updates nothing, which is not an error.
            string retVal = "";
            int n;
            string sSQL, Init, c1, c2, fc;
            string[] sSQLs = new string[6];

            try
            {
                n = 0;
                Init = "ini_journal.ebs";
                sSQLs[n] = "UPDATE Setup SET JouInit = '" + Init + "', JournalLevel = 0";
                string sTable = "Journals";
                n++;
                c1 = "par_journal.ebs";
                c2 = "opt_journal.ebs";
                fc = "full_journal.ebs";
                string sName = "Journal";
                sSQLs[n] = "UPDATE " + sTable + " Set Case1 = '" + c1 + "', Case2 = '" + c2 + "', FullCase = '" + fc + "'  WHERE Name = '" + sName + "'";
                n++;
                c1 = "par_plant.ebs";
                c2 = "opt_plant.ebs";
                fc = "";
                sName = "PlantDataJournal";
                sSQLs[n] = "UPDATE " + sTable + " Set Case1 = '" + c1 + "', Case2 = '" + c2 + "', FullCase = '" + fc + "'  WHERE Name = '" + sName + "'";
                n++;
                c1 = "par_param.ebs";
                c2 = "opt_param.ebs";
                fc = "";
                sName = "ParamJournal";
                sSQLs[n] = "UPDATE " + sTable + " Set Case1 = '" + c1 + "', Case2 = '" + c2 + "', FullCase = '" + fc + "'  WHERE Name = '" + sName + "'";
                n++;
                c1 = "par_vc.ebs";
                c2 = "opt_vc.ebs";
                fc = "";
                sName = "VCJournal";
                sSQLs[n] = "UPDATE " + sTable + " Set Case1 = '" + c1 + "', Case2 = '" + c2 + "', FullCase = '" + fc + "'  WHERE Name = '" + sName + "'";
                n++;
                c1 = "par_replay.ebs";
                c2 = "opt_replay.ebs";
                fc = "full_replay.ebs";
                sName = "ReplayJournal";
                sSQLs[n] = "UPDATE " + sTable + " Set Case1 = '" + c1 + "', Case2 = '" + c2 + "', FullCase = '" + fc + "'  WHERE Name = '" + sName + "'";

                // Statements run one by one, each committed on its own, so a failure part way
                // leaves the earlier updates in place.
                for (n = 0; n < sSQLs.Length; n++)
                {
                    retVal = ExecuteNonQuery(cn, sSQLs[n]);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cn">Database connetion</param>
        /// <param name="sUnitsName">Name of the desired unit</param>
        /// <param name="lUnitRow">The type of the units</param>
        /// <param name="lUnitCol">The IDfor the units</param>
        /// <returns></returns>
        public static string GetUnitsInfoByName(OleDbConnection cn, string sUnitsName, out int lUnitRow, out int lUnitCol, out double Offset)
        {
            // Looks up a unit by name and returns TypeID, UID and Offset through the out
            // parameters. No matching row is success with all three left at zero, so the return
            // value alone does not tell "not found" from real zeros; with several matches only the
            // first row returned is used.
            string retVal = "";
            string sSQL;
            DataTable rs = null;

            lUnitRow = 0;
            lUnitCol = 0;
            Offset = 0.0;

            try
            {
                sSQL = "SELECT TypeID, UID, Offset FROM Units WHERE Name = '" + EscapeSqlString(sUnitsName) + "'";
                retVal = GetCliRS(cn, sSQL, out rs);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                if (rs.Rows.Count <= 0)
                {
                    goto Err;
                }

                DataRow rsUnits = rs.Rows[0];

                // These unboxing casts need exact column types, Int32 for TypeID and UID and
                // Double for Offset; a DBNull or another type throws into the catch, and outputs
                // assigned before the failing cast keep their new values.
                lUnitRow = (int)rsUnits["TypeID"];
                lUnitCol = (int)rsUnits["UID"];
                Offset = (double)rsUnits["Offset"];
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string AOLSysLog(OleDbConnection cn, string sMsg, bool bDoClean)
        {
            // Appends a message to AOLSysLog and, when bDoClean is set, trims the table first.
            // Quotes in sMsg are doubled before insertion. TimeStamp receives DateTime.Now as
            // culture-formatted text, while DTime receives the same moment as an OLE Automation
            // date, which is the column the trim compares against.
            string retVal = "";
            DataTable rs = null;
            string sSQL;

            try
            {
                int nCount;

                if (bDoClean)
                {
                    sSQL = "SELECT MAX(MessageID) As MyCount FROM AOLSysLog";
                    object xObj;

                    retVal = GetConfigInfo(cn, sSQL, out xObj);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }

                    // MAX over an empty table yields DBNull, which is mapped to 0 like a null
                    // result.
                    if (Convert.IsDBNull(xObj) || xObj == null)
                    {
                        nCount = 0;
                    }
                    else
                    {
                        nCount = int.Parse(xObj.ToString());
                    }

                    // delete anything older than nCount-500 or older than a day
                    nCount = nCount - 500;
                    // Example: newest MessageID 1200 gives a cutoff of 700, so IDs below 700 go,
                    // as do rows whose DTime lies more than 1.0 (one day in OLE Automation units)
                    // before now. With an empty table the cutoff is -500, so only the age test can
                    // remove rows.
                    double fDelayOneDay = DateTime.Now.ToOADate() - 1;
                    sSQL = "DELETE FROM AOLSysLog WHERE DTime < " + StringUtils.DecimalToString(fDelayOneDay) + " OR MessageID < " + nCount.ToString();
                    retVal = ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }

                string Digest;
                Digest = sMsg.Replace("'", "''");

                sSQL = "INSERT INTO AOLSysLog ([TimeStamp], [DTime], [Message]) VALUES ('" + DateTime.Now.ToString() + "', " + StringUtils.DecimalToString(DateTime.Now.ToOADate()) + ", '" + Digest + "')";

                retVal = ExecuteNonQuery(cn, sSQL);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Runs every statement of arrCommand in order by handing the full index range to
        /// ExecuteCommandsEx. An empty array is success with nothing run; a null array throws on
        /// Length and is reported through the catch.
        /// </summary>
        public static string ExecuteCommands(OleDbConnection cn, string[] arrCommand)
        {
            string retVal = "";
            try
            {
                if (arrCommand.Length == 0)
                {
                    goto Err;
                }

                retVal = ExecuteCommandsEx(cn, arrCommand, 0, arrCommand.Length - 1);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ExecuteCommandsEx(OleDbConnection cn, string[] arrCommand, int iStart, int iStop)
        {
            // Runs arrCommand from iStart to iStop inclusive, one committed statement each,
            // stopping at the first failure. 9999 is a sentinel: as iStart it means the first
            // element and as iStop the last, and it is tested before the bounds checks, so it
            // keeps that meaning whatever the array length.
            string retVal = "";
            try
            {
                if (arrCommand.Length == 0)
                {
                    goto Err;
                }

                int nStart;
                int n_cStart = arrCommand.Length - 1;

                if (iStart == 9999)
                {
                    nStart = 0;
                }
                else if (iStart < 0)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.StartIndexOutOfBounds, iStart.ToString());
                    goto Err;
                }
                else if (iStart > n_cStart)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.StartIndexExceedsUpperLimit, iStart.ToString(), n_cStart.ToString());
                    goto Err;
                }
                else
                {
                    nStart = iStart;
                }


                int nStop;
                int n_cStop = arrCommand.Length - 1;

                if (iStop == 9999)
                {
                    nStop = n_cStop;
                }
                else if (iStop < 0)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.StopIndexOutOfBounds, iStop.ToString());
                    goto Err;
                }
                else if (iStop > n_cStop)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.StopIndexExceedsUpperLimit, iStop.ToString(), n_cStop.ToString());
                    goto Err;
                }
                else
                {
                    nStop = iStop;
                }


                // Example with four commands: iStart 1 and iStop 9999 run indices 1 to 3; iStart 5
                // fails with StartIndexExceedsUpperLimit formatted with 5 and 3; iStart 3 with
                // iStop 2 fails here before anything runs.
                if (nStart > nStop)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.StartIndexIsGreaterThanStopIndex, nStart.ToString(), nStop.ToString());
                    goto Err;
                }


                // Each statement commits before the next starts, so a failure at index i leaves
                // indices nStart to i-1 applied.
                for (int i = nStart; i <= nStop; i++)
                {
                    retVal = ExecuteNonQuery(cn, arrCommand[i]);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ExecuteCommandsEx(string sPw, string sMSDBPathName, string[] arrCommand, int iStart, int iStop)
        {
            // Opens the password-protected database, runs the index range on it and closes the
            // connection on every path, including a failed connect.
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = ExecuteCommandsEx(cn, arrCommand, iStart, iStop);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            // AOLOleDBConnection.Close
        Err:

            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Same open-run-close pattern as the ranged overload, covering the whole array.
        /// </summary>
        public static string ExecuteCommands(string sPw, string sMSDBPathName, string[] arrCommand)
        {
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = ExecuteCommands(cn, arrCommand);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Opens, queries and closes; the DataTable is filled before the connection is closed, so
        /// it stays usable afterwards, and disposing it is left to the caller.
        /// </summary>
        public static string GetCliRS(string sPw, string sMSDBPathName, string sSQL, out DataTable rs)
        {
            string retVal = "";
            OleDbConnection cn = null;
            rs = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetCliRS(cn, sSQL, out rs);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            // AOLOleDBConnection.Close
        Err:

            CloseDBConnection(ref cn);

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Rescales stored layout values by dividing horizontal position and size columns by
        /// AppUtils.TwipsPerPixelX and vertical ones by TwipsPerPixelY; e.g. a Left of 1500 with 15
        /// twips per pixel becomes 100. Nothing records that the conversion happened, and each call
        /// divides again, so it must run once per database. One statement per table, stopping at
        /// the first failure with earlier tables already converted.
        /// </summary>
        public static string ToDotNetSize(OleDbConnection cn)
        {
            string retVal = "";
            string sSQL, sTable;
            // Both factors are read once, before any statement runs, and spliced into every UPDATE
            // as literal text.
            string sKeyLeft = AppUtils.TwipsPerPixelX.ToString();
            string sKeyTop = AppUtils.TwipsPerPixelY.ToString();

            try
            {
                sTable = "Forms";
                sSQL = "UPDATE " + sTable + " SET [Left] = [Left] / " + sKeyLeft + ", [Top] = [Top] / " + sKeyTop + ", [Width] = [Width] / " + sKeyLeft + ", [Height] = [Height] / " + sKeyTop;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sTable = "ButtonDisplay";
                sSQL = "UPDATE " + sTable + " SET [Left] = [Left] / " + sKeyLeft + ", [Top] = [Top] / " + sKeyTop + ", [Width] = [Width] / " + sKeyLeft + ", [Height] = [Height] / " + sKeyTop;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sTable = "GridDisplay";
                sSQL = "UPDATE " + sTable + " SET [Left] = [Left] / " + sKeyLeft + ", [Top] = [Top] / " + sKeyTop + ", [Width] = [Width] / " + sKeyLeft + ", [Height] = [Height] / " + sKeyTop;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sTable = "ImageDisplay";
                sSQL = "UPDATE " + sTable + " SET [Left] = [Left] / " + sKeyLeft + ", [Top] = [Top] / " + sKeyTop + ", [Width] = [Width] / " + sKeyLeft + ", [Height] = [Height] / " + sKeyTop;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sTable = "LabelDisplay";
                sSQL = "UPDATE " + sTable + " SET [Left] = [Left] / " + sKeyLeft + ", [Top] = [Top] / " + sKeyTop + ", [Width] = [Width] / " + sKeyLeft + ", [Height] = [Height] / " + sKeyTop;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sTable = "TagDisplay";
                // TagDisplay rows hold three rectangles, prefixed txt, lb and un; all twelve
                // columns are scaled in one statement, so a row is never left half converted.
                sSQL = "UPDATE " + sTable + " SET [txtLeft] = [txtLeft] / " + sKeyLeft + ", [txtTop] = [txtTop] / " + sKeyTop + ", [txtWidth] = [txtWidth] / " + sKeyLeft + ", [txtHeight] = [txtHeight] / " + sKeyTop
                      + ", [lbLeft] = [lbLeft] / " + sKeyLeft + ", [lbTop] = [lbTop] / " + sKeyTop + ", [lbWidth] = [lbWidth] / " + sKeyLeft + ", [lbHeight] = [lbHeight] / " + sKeyTop
                      + ", [unLeft] = [unLeft] / " + sKeyLeft + ", [unTop] = [unTop] / " + sKeyTop + ", [unWidth] = [unWidth] / " + sKeyLeft + ", [unHeight] = [unHeight] / " + sKeyTop
                     ;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }
        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;

        }

        // AOLSql;
        public static string AddSignalTags(string strConfigDB, string strSysDB, string sPw)
        {
            // Opens the configuration database with the decrypted project password and adds the
            // signal tags defined in strSysDB. It returns the inner error text without adding its
            // own Routine line, and closes the connection even when opening failed.
            string retVal = "";
            OleDbConnection cn = null;

            try
            {

                // EncryptUtils.Decryption produces the password placed after "Jet OLEDB:Database
                // Password="; an exception from it lands in the catch like an open failure.
                cn = new OleDbConnection(OleDBProvider + strConfigDB + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";");
                cn.Open();

                retVal = AddSignalTags(cn, strSysDB);

                if (retVal.Length > 0)
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            CloseDBConnection(ref cn);

            return retVal;
        }

        // AOLSql

        public static string AddSignalTags(OleDbConnection cn, string strSysDB)
        {
            // Creates one Tags row per DefSignals row of the system database, then one SigTIDs row
            // per signal linking its SigName to the new tag's TID. The system database is opened
            // without a password on its own connection, closed in the exit block; all inserts go
            // to cn. Tag names start from DefaultTagName and are made unique by GenTagName; Prompt
            // becomes the description.
            string retVal = "";
            string sSQL = "";
            string sPrompt = "";
            OleDbConnection cnSys = null;
            DataTable rs1 = null;
            DataTable rs2 = null;
            DataRow[] SelectedRows;
            ArrayList vArTagNames = null;
            ArrayList vArTagIDs = null;
            string sName = "", sIDAdded = "", sTIDRslt = "", sFieldNames = "", sFieldVals = "";

            object vVal;



            try
            {
                cnSys = new OleDbConnection(OleDBProvider + strSysDB);
                cnSys.Open();

                sSQL = "SELECT * FROM DefSignals ORDER BY SigNumber";
                retVal = DBUtils.GetCliRS(cnSys, sSQL, out rs1);

                if (retVal != "")
                {
                    goto Err;
                }

                vArTagNames = new ArrayList();
                vArTagIDs = new ArrayList();

                // Every tag created by this method is stored with this one TagType value.
                int cSigType = 7;

                // DefSignals rows are handled in SigNumber order, so tags, and the SigTIDs rows
                // built from the lists below, follow that order.
                foreach (DataRow rsRow in rs1.Rows)
                {
                    sPrompt = rsRow["DefaultTagName"].ToString();

                    retVal = GenTagName(ref sPrompt, cn);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }

                    sSQL = "INSERT INTO Tags (TagName, TagType, Description, PhysicalTypeDisplayName) VALUES('" + EscapeSqlString(sPrompt) + "', " + cSigType.ToString() + ", '" + EscapeSqlString(rsRow["Prompt"].ToString()) + "', 'Dimensionles')";
                    retVal = ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }


                    // The new TID is read back by the name just inserted, which GenTagName made
                    // unique, so one row matches; the TID is kept as text and later spliced
                    // unquoted into the SigTIDs insert.
                    retVal = GetConfigInfo(cn, "SELECT TID FROM Tags WHERE TagName = '" + EscapeSqlString(sPrompt) + "'", out vVal);


                    sTIDRslt = vVal.ToString();

                    sName = rsRow["SigName"].ToString();

                    // The two lists stay in step: index n of vArTagNames and vArTagIDs describe
                    // the same signal.
                    vArTagNames.Add(sName);
                    vArTagIDs.Add(sTIDRslt);
                }

                sSQL = "SELECT * FROM SigTIDs";
                retVal = GetCliRS(cn, sSQL, out rs2);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                int idx = 0;

                while (idx < vArTagNames.Count)
                {
                    // DataTable.Select re-finds the DefSignals row by SigName; with duplicate
                    // SigNames the first row found supplies IsOutput, StatID and Prompt, and with
                    // no match only SigName and TID are inserted.
                    SelectedRows = rs1.Select("SigName='" + EscapeSqlString(vArTagNames[idx].ToString()) + "'");

                    sFieldNames = "SigName, TID";

                    sFieldVals = "'" + EscapeSqlString(vArTagNames[idx].ToString()) + "', " + vArTagIDs[idx].ToString();

                    if (SelectedRows.GetLength(0) > 0)
                    {
                        sFieldNames = sFieldNames + ", IsOutput, StatID, Description";

                        // IsOutput and StatID go in unquoted through ToString, so their text must
                        // form valid SQL literals.
                        sFieldVals = sFieldVals + ", " + SelectedRows[0]["IsOutput"].ToString() + ", " + SelectedRows[0]["StatID"].ToString() + ", '" + EscapeSqlString(SelectedRows[0]["Prompt"].ToString()) + "'";
                    }


                    sSQL = "INSERT INTO SigTIDs (" + sFieldNames + ") VALUES (" + sFieldVals + ")";
                    retVal = ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }

                    idx++;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs2 != null)
            {
                rs2.Clear();
                rs2.Dispose();
                rs2 = null;
            }


            if (rs1 != null)
            {
                rs1.Clear();
                rs1.Dispose();
                rs1 = null;
            }

            if (cnSys != null)
            {
                cnSys.Close();
                cnSys.Dispose();
                cnSys = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Adds a model record unless a model with the same name exists
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="sProjectTopDir"></param>
        /// <param name="sModelName"></param>
        /// <param name="iAppType"></param>
        /// <param name="iAPlusRunType">Only applies to AP</param>
        /// <returns></returns>
        public static string AddModelIfNotEixst(OleDbConnection cn, string sProjectTopDir, string sModelName, AOLAppTypeEnum iAppType, APlusRunType iAPlusRunType)
        {
            // Inserts a Models row for sModelName only if none has that name; an existing model is
            // success with nothing written. The three paths are fixed subfolders OffLine, OnLine
            // and Hist under sProjectTopDir, escaped for the SQL literal and not created on disk
            // here.
            string retVal = "";
            string sSQL = "";

            try
            {
                sSQL = "SELECT COUNT(*) As MyCount FROM Models WHERE ModelName = '" + EscapeSqlString(sModelName) + "'";

                int nRSCount;

                retVal = DBUtils.CountRs(cn, sSQL, out nRSCount);

                if (retVal != "")
                {
                    goto Err;
                }


                if (nRSCount > 0)
                {
                    goto Err;
                }

                string sOfflineDir;

                sOfflineDir = EscapeSqlString(System.IO.Path.Combine(sProjectTopDir, "OffLine"));
                string sOnlineDir = EscapeSqlString(System.IO.Path.Combine(sProjectTopDir, "OnLine"));
                string sHistDir = EscapeSqlString(System.IO.Path.Combine(sProjectTopDir, "Hist"));


                // The column set depends on the app type: InHYSYS also stores ObjectToRun as
                // 'Simulation'; InAspenPlus with the EO run type also stores APRunType as the
                // enum's short value; every other combination, InAspenPlus with another run type
                // included, stores name and paths only.
                if (iAppType == AOLAppTypeEnum.InHYSYS)
                {
                    sSQL = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot, ObjectToRun)  " +
                        "VALUES ('" + EscapeSqlString(sModelName) + "', '" + sOfflineDir + "', '" + sOnlineDir + "', '" + sHistDir + "', 'Simulation')";
                }
                else if (iAppType == AOLAppTypeEnum.InAspenPlus && iAPlusRunType == APlusRunType.EO)
                {
                    sSQL = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot, APRunType)  " +
                        "VALUES ('" + EscapeSqlString(sModelName) + "', '" + sOfflineDir + "', '" + sOnlineDir + "', '" + sHistDir + "', " + ((short)iAPlusRunType).ToString() + ")";
                }
                else
                {
                    sSQL = "INSERT INTO Models (ModelName, ModelPath, OnLinePath, HistoryRoot)  " +
                       "VALUES ('" + EscapeSqlString(sModelName) + "', '" + sOfflineDir + "', '" + sOnlineDir + "', '" + sHistDir + "')";
                }

                retVal = ExecuteNonQuery(cn, sSQL);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        private static string GenTagName(ref string strTagName, OleDbConnection cn)
        {
            // Makes strTagName unique in Tags: while a row with the current name exists, the next
            // counter value is appended to that name and the lookup repeats. Suffixes accumulate,
            // so if Tag, Tag0 and Tag01 are taken the result is Tag012. The final name is written
            // back through ref; the loop ends only when a lookup finds no row or fails.
            string retVal = "";
            string sSQL;
            DataTable rs = null;

            try
            {
                int i = 0;

                while (true)
                {
                    sSQL = "SELECT TagName, TID FROM Tags WHERE TagName='" + EscapeSqlString(strTagName) + "'";
                    retVal = GetCliRS(cn, sSQL, out rs);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }

                    if (rs.Rows.Count == 0)
                    {
                        goto Err;
                    }

                    // Each table from a taken name is released before the next query, so only the
                    // last lookup's table is left for the exit block.
                    rs.Clear();
                    rs.Dispose();
                    rs = null;

                    strTagName = strTagName + i.ToString();

                    i++;
                }


            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Releases a DataTable and nulls the caller's variable; null input does nothing. Unlike
        /// the string-returning helpers, failures are thrown as an Exception carrying the message
        /// and Routine line.
        /// </summary>
        public static void ClearDataTable(ref DataTable rs)
        {
            string retVal = "";
            try
            {
                if (rs != null)
                {
                    rs.Clear();
                    rs.Dispose();
                    rs = null;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(retVal);
            }
        }


        // AOLSql
        public static string SetModelPathes(string sConfigDB, string sModelPath, string sOnLinePath, string sHistoryRoot, string sPw)
        {
            // Sets ModelPath, OnLinePath and HistoryRoot to the given values on every Models row,
            // since the UPDATE has no WHERE clause. The connection is closed on all paths,
            // including a failed open.
            string retVal = "";
            OleDbConnection cn = null;
            string sSQL;

            try
            {
                // Builds the same password connection string as GetConnectionString inline,
                // without the file-existence check that ConnectToDBWithPW makes.
                cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sConfigDB + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";");
                cn.Open();

                sSQL = "UPDATE Models SET ModelPath = '" + EscapeSqlString(sModelPath) + "', OnLinePath = '" + EscapeSqlString(sOnLinePath) + "', HistoryRoot = '" + EscapeSqlString(sHistoryRoot) + "'";

                retVal = DBUtils.ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    // OK here
                }

            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        // AOLSql
        public static string CopyOfflineDir(string sSrcDB, string sDesDir, string sPw)
        {
            // Reads every Models row from the password-protected source database and passes each
            // row's ModelPath together with sDesDir to FileFolderUtils.CopyFolder in turn. An
            // exception from any copy stops the loop and is reported; folders copied before it
            // stay copied.
            string retVal = "";
            OleDbConnection cn = null;
            DataTable rs = null;

            try
            {
                cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sSrcDB + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";");
                cn.Open();

                retVal = DBUtils.GetCliRS(cn, "SELECT * FROM Models", out rs);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                foreach (DataRow rsTemp in rs.Rows)
                {
                    FileFolderUtils.CopyFolder(rsTemp["ModelPath"].ToString(), sDesDir);
                }

            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql
        public static string PopulateVersionTable(OleDbConnection cn)
        {
            // Adds a Version row holding VersionHelper.InternalVersion; nothing is deleted or
            // checked first, so each call adds another row.
            string retVal = "";
            string sSQL;

            try
            {
                sSQL = "INSERT INTO Version ([Version]) VALUES ('" + VersionHelper.InternalVersion + "')";
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Reads Setup.Version from a password-protected configuration database and returns it as
        /// text. A missing or null value is an error, and so is text that does not parse as an
        /// invariant-culture number: "36.5" passes, "abc" fails. sInternalVersion keeps the raw
        /// text even when that check fails, and the parsed double is discarded.
        /// </summary>
        public static string GetAOLVersionsInConfigMDB(string sConfigMDBPathName, string sPw, out string sInternalVersion)
        {
            string retVal = "";
            OleDbConnection cn = null;
            sInternalVersion = "";

            try
            {
                cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sConfigMDBPathName + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";");
                cn.Open();

                object xObj;
                string sSQL;

                sSQL = "SELECT Version FROM Setup";
                retVal = GetConfigInfo(cn, sSQL, out xObj);

                if (retVal != "")
                {
                    goto Err;
                }

                if (xObj == System.DBNull.Value || xObj == null)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveAspenOnLineVersionInformationFromDatabase, sConfigMDBPathName);
                    goto Err;
                }

                sInternalVersion = xObj.ToString();
                double dFormattedVersion;

                if (!double.TryParse(sInternalVersion, NumberStyles.Number, CultureInfo.InvariantCulture, out dFormattedVersion))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.RetrievedAspenOnLineInternalVersionIsInvalid, sInternalVersion);
                    goto Err;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:


            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Opens the password-protected database, exports the table with the connection overload
        /// and closes the connection on every path.
        /// </summary>
        public static string Table2TxtFile(string sPw, string sMSDBPathName, string sTableName, string sSchemaIni, string sCommand, string sWorkDir)
        {
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = Table2TxtFile(cn, sTableName, sSchemaIni, sCommand, sWorkDir);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Exports a table to sTableName.txt in sWorkDir by running sCommand, a statement that
        /// makes the provider write the file, after a Schema.Ini describing its layout is written
        /// to the same folder. Success is judged by the file existing afterwards; any old file is
        /// deleted first so a stale copy cannot pass that check.
        /// </summary>
        public static string Table2TxtFile(OleDbConnection cn, string sTableName, string sSchemaIni, string sCommand, string sWorkDir)
        {
            string retVal = "";

            string sContent = string.Empty;

            try
            {
                retVal = AppUtils.CheckWorkDir(sWorkDir);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                if (!System.IO.Directory.Exists(sWorkDir))
                {
                    System.IO.Directory.CreateDirectory(sWorkDir);
                }

                string sSql;
                string sOutFile;

                // The token PPPPP becomes the work folder plus a trailing separator, so a command
                // containing database=PPPPP ends up pointing at that folder.
                sSql = sCommand.Replace("PPPPP", sWorkDir + System.IO.Path.DirectorySeparatorChar);

                sOutFile = System.IO.Path.Combine(sWorkDir, sTableName + ".txt");

                if (System.IO.File.Exists(sOutFile))
                {
                    System.IO.File.Delete(sOutFile);
                }

                // Written before the command runs so the text driver finds it when it creates the
                // output file.
                retVal = FileFolderUtils.PutFileContent(System.IO.Path.Combine(sWorkDir, "Schema.Ini"), sSchemaIni);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                retVal = DBUtils.ExecuteNonQuery(cn, sSql);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                if (!System.IO.File.Exists(sOutFile))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.FailedToDumpTableToTextFile, sTableName);
                    goto Err;
                }

                // Only the Variables export is post-processed: each
                // AOLConstants.DoubleQuoteReplacement in the file is replaced by two double
                // quotes, the form a quote takes inside a quoted text field, and the file is
                // rewritten.
                if (string.Compare(sTableName, "Variables", true) == 0)
                {
                    if (!FileFolderUtils.GetFileContent(sOutFile, out sContent))
                    {
                        retVal = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveContentFromFile, sOutFile);
                        goto Err;
                    }

                    sContent = sContent.Replace(AOLConstants.DoubleQuoteReplacement, "\"\"");
                    retVal = FileFolderUtils.PutFileContent(sOutFile, sContent);
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Blanks script-name columns in one of three tables, matched case-insensitively:
        /// ReadSupScripts clears Case1 and Case2, Journals adds FullCase, and CaseScripts also
        /// clears Default. cCol is the highest index of sColNames to clear, so the loop runs cCol+1
        /// updates, e.g. three for Journals. Any other name is rejected before anything is written.
        /// </summary>
        public static string ClearCJR(OleDbConnection cn, string sTableName)
        {
            string retVal = "";
            string sSQL;

            try
            {
                string[] sColNames = { "Case1", "Case2", "FullCase", "Default" };
                string sTable = sTableName.ToUpper();
                int cCol = 0;

                switch (sTable)
                {
                    case "READSUPSCRIPTS":
                        cCol = 1;
                        break;
                    case "JOURNALS":
                        cCol = 2;
                        break;
                    case "CASESCRIPTS":
                        cCol = 3;
                        break;
                    default:
                        retVal = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameTableNameMustBeReadSupscriptsJournalsOrCaseScripts, sTableName);
                        goto Err;
                }

                for (int nCol = 0; nCol <= cCol; nCol++)
                {
                    // Column names are bracketed so that Default, a reserved word, is accepted;
                    // the SQL uses sTableName as given, while the upper-cased copy serves only the
                    // switch.
                    sSQL = "UPDATE " + sTableName + " SET [" + sColNames[nCol] + "] = ''";
                    retVal = DBUtils.ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }
            }


            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        /// <summary>
        /// Resets a configuration database for sProjectName: the three script tables are blanked
        /// column by column, then ClearConfigTablesExceptCJR empties the rest. Each step ends the
        /// sequence on failure, and since every statement commits on its own, a failure leaves the
        /// database partly cleared.
        /// </summary>
        public static string ClearConfigTables(OleDbConnection cn, string sProjectName)
        {
            string retVal = "";

            try
            {
                retVal = ClearCJR(cn, "ReadSupScripts");

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                retVal = ClearCJR(cn, "Journals");

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                retVal = ClearCJR(cn, "CaseScripts");

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                retVal = ClearConfigTablesExceptCJR(cn, sProjectName);

                if (retVal.Length > 0)
                {
                    goto Err;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        /// <summary>
        /// Empties the configuration tables other than the three script tables, with the statements
        /// run and committed in list order. Setup is emptied and then given one row holding only
        /// the project name; SigTIDs rows are kept but their TID is zeroed before Tags is emptied;
        /// in Units and UnitsTypes rows with Removable = 0 stay.
        /// </summary>
        public static string ClearConfigTablesExceptCJR(OleDbConnection cn, string sProjectName)
        {
            string retVal = "";

            System.Collections.Generic.List<string> sqlList = null;

            try
            {
                sqlList = new System.Collections.Generic.List<string>();

                // AOLSql
                // command Order Important!!!

                sqlList.Add("DELETE FROM Forms");
                sqlList.Add("DELETE FROM Setup");
                sqlList.Add("INSERT INTO Setup (ProjectName) VALUES ('" + EscapeSqlString(sProjectName) + "')");

                sqlList.Add("DELETE FROM Variables");

                sqlList.Add("DELETE FROM Models");
                sqlList.Add("UPDATE SigTIDs SET TID = 0");

                sqlList.Add("DELETE FROM Tags");
                sqlList.Add("DELETE FROM Units WHERE NOT Removable = 0");
                sqlList.Add("DELETE FROM UnitsTypes WHERE NOT Removable = 0");

                sqlList.Add("DELETE FROM Sections");

                // A failure stops the list, leaving the statements before it applied.
                for (int i = 0; i < sqlList.Count; i++)
                {
                    retVal = ExecuteNonQuery(cn, sqlList[i]);

                    if (retVal.Length > 0)
                    {
                        goto Err;
                    }
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            ArrayUtils.NullAStringList(ref sqlList);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        /// <summary>
        /// Opens the password-protected database, runs the full reset on it and closes the
        /// connection on every path.
        /// </summary>
        public static string ClearConfigTables(string sPw, string sMSDBPathName, string sProjectName)
        {
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = ClearConfigTables(cn, sProjectName);

                if (retVal.Length > 0)
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }


        /// <summary>
        /// Closes, disposes and nulls the caller's connection and accepts null, so the wrappers
        /// call it unconditionally in their exit blocks. If Close throws, the caller's variable
        /// keeps its value and the error text is returned.
        /// </summary>
        public static string CloseDBConnection(ref OleDbConnection cn)
        {
            string retVal = "";

            try
            {
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                    cn = null;
                }

                cn = null;
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }


        /// <summary>
        /// Opens a password-protected database: the file must exist, GetConnectionString supplies
        /// the connection string with the decrypted password, and the open connection is returned
        /// in cn. As with ConnectToDB, a failed Open leaves the unopened object in cn, so callers
        /// close it regardless.
        /// </summary>
        public static string ConnectToDBWithPW(string sPw, string sMSDBPathName, out OleDbConnection cn)
        {
            string retVal = "";
            cn = null;

            try
            {
                if (!File.Exists(sMSDBPathName))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sMSDBPathName);
                    goto Err;
                }

                string sConnectionString;
                retVal = GetConnectionString(sPw, sMSDBPathName, out sConnectionString);

                if (retVal != "")
                {
                    goto Err;
                }

                cn = new OleDbConnection(sConnectionString);
                cn.Open();
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Builds the Jet 4.0 connection string with the database password from
        /// EncryptUtils.Decryption(sPw); an exception from the decryption becomes the returned
        /// error and sConnectionString stays empty.
        /// </summary>
        private static string GetConnectionString(string sPw, string sMSDBPathName, out string sConnectionString)
        {
            string retVal = "";
            sConnectionString = "";

            try
            {
                sConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sMSDBPathName + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";";
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ConfirmRSCountsByCN(OleDbConnection cn, string sVer, string sPw, string[] arrTable, int[] arrRSCount, bool bIsTextTable)
        {
            // Checks that each table in arrTable holds the record count at the same index of
            // arrRSCount, re-reading all counts until they match or the tries run out. A negative
            // expected count skips the comparison for that table, though it is still counted. With
            // bIsTextTable the count runs on the table named with a "text" prefix, e.g. textTags
            // for Tags.
            string retVal = "";
            short iStart, iEnd;
            short i, j;
            string sInfo;
            int[] arrActRSCount;
            DataTable rs = null;
            string sSQL;
            int cTry;
            short nMaxTry;
            string UTable;
            string sView;
            object vVal = DBNull.Value;

            try
            {
                cTry = 0;
                // 50 tries with 100 ms pauses bound the wait to about five seconds plus query
                // time.
                nMaxTry = 50;
                iStart = (short)arrTable.GetLowerBound(0);
                iEnd = (short)arrTable.GetUpperBound(0);
                // arrActRSCount is indexed like arrTable; sizing it iEnd+1 relies on the zero
                // lower bound every C# string[] has.
                arrActRSCount = new int[iEnd + 1];

            Retry:

                cTry++;

                for (i = iStart; i <= iEnd; i++)
                {
                    UTable = arrTable[i].ToUpper();

                    if (bIsTextTable)
                    {
                        sView = "text" + arrTable[i];
                    }
                    else
                    {
                        sView = arrTable[i];
                    }


                    // Filters per table: Tags excludes TagTypeConst.SIGNAL when sVer is "11.1";
                    // Units and UnitsTypes count only rows with non-zero Removable, the rows
                    // ClearConfigTablesExceptCJR deletes; SigTIDs is skipped entirely for "11.1",
                    // its slot stays 0 and is left out of the comparison.
                    if (UTable == "TAGS")
                    {
                        if (sVer == "11.1")
                        {
                            sSQL = "SELECT COUNT(*) As MyCount FROM " + sView + " WHERE TagType <> " + Convert.ToString((int)TagTypeConst.SIGNAL);
                        }
                        else
                        {
                            sSQL = "SELECT COUNT(*) As MyCount FROM " + sView;
                        }

                    }
                    else if (UTable == "UNITS" || UTable == "UNITSTYPES")
                    {

                        sSQL = "SELECT COUNT(*) As MyCount FROM " + sView + " WHERE NOT Removable = 0";
                    }
                    else if (UTable == "SIGTIDS" && sVer == "11.1")
                    {
                        continue;
                    }
                    else
                    {
                        sSQL = "SELECT COUNT(*) As MyCount FROM " + sView;
                    }

                    retVal = GetConfigInfo(cn, sSQL, out vVal);

                    if (!string.IsNullOrEmpty(retVal))
                    {
                        goto Err;
                    }

                    // Convert.ToInt32 accepts the boxed count whatever its integer type, unlike
                    // the unboxing cast in CountRs.
                    arrActRSCount[i] = Convert.ToInt32(vVal);
                }

                sInfo = "";

                // All mismatches of one pass are collected; only the last pass's list is returned
                // once the tries run out. Example: tables Tags and Units with expected 10 and -1
                // and an actual Tags count of 9 give one line for Tags and another pass after 100
                // ms.
                for (i = iStart; i <= iEnd; i++)
                {
                    UTable = arrTable[i].ToUpper();

                    if (UTable == "SIGTIDS" && sVer == "11.1")
                    {
                        continue;
                    }
                    else if (arrRSCount[i] >= 0 && arrRSCount[i] != arrActRSCount[i])
                    {
                        sInfo = sInfo + string.Format(AOLLocalization.Properties.Resources.RecordCountMismatchForTableRSCountInDBRSCountInText, arrTable[i], Convert.ToString(arrActRSCount[i]), Convert.ToString(arrRSCount[i])) + "\r\n";
                    }
                }

                if (string.IsNullOrEmpty(sInfo))
                {
                    goto Err;
                }
                else
                {
                    if (cTry >= nMaxTry)
                    {
                        retVal = sInfo;
                        goto Err;
                    }

                    System.Threading.Thread.Sleep(100);
                    // The retry recounts every table, not only the mismatched ones; cTry grows
                    // right after the Retry label.
                    goto Retry;
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string ConfirmRSCountsByDBName(string sMSDBPathName, string sVer, string sPw, string[] arrTable, int[] arrRSCount, bool bIsTextTable)
        {
            // Opens the password-protected database, runs the count check on it and closes the
            // connection on every path.
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = ConfirmRSCountsByCN(cn, sVer, sPw, arrTable, arrRSCount, bIsTextTable);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string UpdateTIDMIDForCondDisp(OleDbConnection cn, string sTableName, bool bForTag)
        {// Para bForTag: Used by object name to update condition tags and condition tables.
            // Without bForTag: Used by unit to update condition tags and condition tables.
            string retVal = "";
            // Copies ID values from the text companion table into sTableName, pairing rows by
            // position: the nth row of text+sTableName ordered by CondID2 goes with the nth row of
            // sTableName ordered by CondID. With bForTag the targets are CondTID and CondMID and
            // the sources CondTID2 and CondMID2; otherwise TID and MID from TID2 and MID2.
            string sSQL, sTextName;
            DataTable rs = null;
            DataTable rsText = null;
            string sSQLSel, TIDFldName, MIDFldName, s, sCondTag;
            List<string> sSQLs = new List<string>();

            try
            {
                sTextName = "text" + sTableName;

                TIDFldName = "TID";
                MIDFldName = "MID";

                if (bForTag)
                {
                    TIDFldName = "Cond" + TIDFldName;
                    MIDFldName = "Cond" + MIDFldName;
                }

                sCondTag = TIDFldName + "2";
                s = MIDFldName + "2";

                sSQL = "SELECT CondID2, " + sCondTag + ", " + s + " FROM " + sTextName + " ORDER BY CondID2";
                retVal = GetCliRS(cn, sSQL, out rsText);

                if (retVal != "")
                {
                    goto Err;
                }

                // An empty text table is success with nothing changed.
                if (rsText.Rows.Count <= 0)
                {
                    goto Err;
                }

                sSQLSel = "SELECT CondID FROM " + sTableName + " ORDER BY CondID";
                retVal = GetCliRS(cn, sSQLSel, out rs);

                if (retVal != "")
                {
                    goto Err;
                }

                int nCount = 0;

                foreach (DataRow rsCondText in rsText.Rows)
                {
                    // Only non-null sources are written, so TID2 null with MID2 set updates just
                    // MID, and a row with both null adds no statement but still advances the
                    // position. sTableName needs at least as many rows as the text table, or the
                    // positional lookup throws into the catch. Values go in unquoted and must read
                    // as SQL numbers.
                    if (rsCondText[sCondTag] != DBNull.Value && rsCondText[s] != DBNull.Value)
                    {
                        sSQLs.Add("UPDATE " + sTableName + " SET " + TIDFldName + " = " + rsCondText[sCondTag].ToString() + ", " + MIDFldName + " = " + rsCondText[s].ToString() + " WHERE CondID = " + rs.Rows[nCount]["CondID"].ToString());
                    }
                    else if (rsCondText[sCondTag] != DBNull.Value)
                    {
                        sSQLs.Add("UPDATE " + sTableName + " SET " + TIDFldName + " = " + rsCondText[sCondTag].ToString() + " WHERE CondID = " + rs.Rows[nCount]["CondID"].ToString());
                    }
                    else if (rsCondText[s] != DBNull.Value)
                    {
                        sSQLs.Add("UPDATE " + sTableName + " SET " + MIDFldName + " = " + rsCondText[s].ToString() + " WHERE CondID = " + rs.Rows[nCount]["CondID"].ToString());
                    }

                    nCount = nCount + 1;
                }

                // Both tables are released before the updates run; the exit block repeats the
                // release for paths that jump past here.
                if (rs != null)
                {
                    rs.Clear();
                    rs.Dispose();
                    rs = null;
                }

                if (rsText != null)
                {
                    rsText.Clear();
                    rsText.Dispose();
                    rsText = null;
                }

                if (sSQLs.Count == 0)
                {
                    goto Err;
                }

                // One transaction per update; a failure stops the rest and leaves earlier rows
                // updated.
                for (int i = 0; i < sSQLs.Count; i++)
                {
                    retVal = ExecuteNonQuery(cn, sSQLs[i]);

                    if (retVal != "")
                    {
                        goto Err;
                    }
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (rsText != null)
            {
                rsText.Clear();
                rsText.Dispose();
                rsText = null;
            }


            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine= " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql
        public static string UpdateTIDMIDForCondDisp(string sPw, string sMSDBPathName, string sTableName, bool bForTag)
        {// Para bForTag: Used by object name to update condition tags and condition tables.
            // Without bForTag: Used by unit to update condition tags and condition tables.
            string retVal = "";
            // Opens the password-protected database, runs the positional copy on it and closes the
            // connection on every path.
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = UpdateTIDMIDForCondDisp(cn, sTableName, bForTag);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Exports the TagVals table of a database without a password to TagVals.txt in sDesFolder
        /// and returns the file's text in sFilecontent. It writes the Schema.Ini from
        /// GetSchemaForTagVals into that folder, deletes any old TagVals.txt, then runs SELECT INTO
        /// through the Jet text driver, so the provider itself writes the file, ordered by TID with
        /// a header row.
        /// </summary>
        public static string TagValsTable2File(string sDBFilePathName,  string sDesFolder, out string sFilecontent)
        {
            string retVal = "";
            string sSQL;
            List<string> arrColNames;
            string sFields;
            string shortFileName = "TagVals";
            string sOutFile, sSchema;
            OleDbConnection cn = null;
            sFilecontent = "";

            try
            {
                retVal = ConnectToDB(sDBFilePathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetSchemaForTagVals(out sSchema);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = FileFolderUtils.PutFileContent(System.IO.Path.Combine(sDesFolder, "Schema.Ini"), sSchema);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                arrColNames = new List<string>();
                arrColNames.Add("TID");
                arrColNames.Add("Value");
                arrColNames.Add("Quality");
                arrColNames.Add("CharVal");

                sFields = "[" + String.Join("], [", arrColNames) + "]";

                sOutFile = System.IO.Path.Combine(sDesFolder, shortFileName + ".txt");

                if (System.IO.File.Exists(sOutFile))
                {
                    System.IO.File.Delete(sOutFile);
                }

                // The Jet text driver turns the # in [TagVals#txt] into a dot, so the target in
                // the folder named by text;database is TagVals.txt, the file checked below; the
                // brackets keep column names such as Value from clashing with SQL keywords.
                sSQL = "SELECT " + sFields + " INTO [" + shortFileName + "#txt] IN '' 'text;database=" + sDesFolder + System.IO.Path.DirectorySeparatorChar + ";FMT=Delimited;HDR=Yes' FROM " + shortFileName + " ORDER BY TID ";

                retVal = DBUtils.ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    goto Err;
                }

                sOutFile = System.IO.Path.Combine(sDesFolder, shortFileName + ".txt");

                if (!System.IO.File.Exists(sOutFile))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.OutputFileDoesNotExist, sOutFile);
                    goto Err;
                }

                // A failed read sets the error without a jump, because the exit block is the next
                // step anyway.
                if (!FileFolderUtils.GetFileContent(sOutFile, out sFilecontent))
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.FailedToGetTheContentOfTheOutputFileFileDoesNotExist, sOutFile);
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            return retVal;
        }

        /// <summary>
        /// Builds the Schema.ini text telling the Jet text driver how to write TagVals.txt: header
        /// row on, fields delimited by AOLConstants.StringSemicolon, Unicode encoding, and four
        /// typed columns TID, Value, Quality and CharVal in that order. The section name has to
        /// equal the file name, and the column list has to match the SELECT in TagValsTable2File
        /// column for column.
        /// </summary>
        public static string GetSchemaForTagVals(out string sSchemaIni)
        {
            string retVal = "";
            List<string> arrSchema = new List<string>();
            sSchemaIni = "";

            try
            {
                // NOTE: No " around [TagVals.txt].
                arrSchema.Add("[TagVals.txt]");
                arrSchema.Add("ColNameHeader = True");
                arrSchema.Add("Format = Delimited(" + AOLConstants.StringSemicolon + ")");
                arrSchema.Add("CharacterSet = Unicode");
                arrSchema.Add("Col1 = TID Long");
                arrSchema.Add("Col2 = Value Double");
                arrSchema.Add("Col3 = Quality Text");
                arrSchema.Add("Col4 = CharVal Text");

                sSchemaIni = string.Join("\r\n", arrSchema);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql
        public static string GetAvailableFieldsForTables(float fOldVersion, string sPw, string sMSDBPathName, out string[] arrFieldSetup, out string[] arrFieldModels, out string[] arrFieldTags, out string[] arrFieldVariables, out string[] arrFieldUnitsTypes, out string[] arrFieldUnits, out string[] arrFieldDCRuns, out string[] arrFieldResultSets, out string[] arrFieldRunSequences, out string[] arrFieldSnapshots, out string[] arrFieldModelRunInputs, out string[] arrFieldCaseScripts, out string[] arrFieldReadSupScripts, out string[] arrFieldJournals, out string[] arrFieldXFiles)
        {

            // For NODATACOPYOLD.
            string retVal = "";
            // Opens a password-protected database and reads the column names of a fixed set of
            // tables into the matching out arrays, all nulled first. Reading stops at the first
            // failing table, so that array and every later one stay null.
            OleDbConnection cn = null;
            arrFieldSetup = null;
            arrFieldModels = null;
            arrFieldTags = null;
            arrFieldVariables = null;
            arrFieldUnitsTypes = null;
            arrFieldUnits = null;
            arrFieldDCRuns = null;
            arrFieldResultSets = null;
            arrFieldRunSequences = null;
            arrFieldSnapshots = null;
            arrFieldModelRunInputs = null;
            arrFieldCaseScripts = null;
            arrFieldReadSupScripts = null;
            arrFieldJournals = null;
            arrFieldXFiles = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "Setup", out arrFieldSetup);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "Models", out arrFieldModels);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "Tags", out arrFieldTags);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "Variables", out arrFieldVariables);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "UnitsTypes", out arrFieldUnitsTypes);

                if (retVal != "")
                {
                    goto Err;
                }


                retVal = GetAvailableFieldsForATable(cn, "Units", out arrFieldUnits);

                if (retVal != "")
                {
                    goto Err;
                }

                // Later versions DCRUNS, ResultSets, RunSequences, Snapshots, ModelRunInputs
                if (fOldVersion > (float)35.5)
                {
                    // When fOldVersion is 35.5 or lower these five arrays stay null, so callers
                    // must allow for null here.
                    retVal = GetAvailableFieldsForATable(cn, "DCRUNS", out arrFieldDCRuns);

                    if (retVal != "")
                    {
                        goto Err;
                    }

                    retVal = GetAvailableFieldsForATable(cn, "ResultSets", out arrFieldResultSets);

                    if (retVal != "")
                    {
                        goto Err;
                    }

                    retVal = GetAvailableFieldsForATable(cn, "RunSequences", out arrFieldRunSequences);

                    if (retVal != "")
                    {
                        goto Err;
                    }

                    retVal = GetAvailableFieldsForATable(cn, "Snapshots", out arrFieldSnapshots);

                    if (retVal != "")
                    {
                        goto Err;
                    }

                    retVal = GetAvailableFieldsForATable(cn, "ModelRunInputs", out arrFieldModelRunInputs);

                    if (retVal != "")
                    {
                        goto Err;
                    }


                }

                retVal = GetAvailableFieldsForATable(cn, "CaseScripts", out arrFieldCaseScripts);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "ReadSupScripts", out arrFieldReadSupScripts);
                if (retVal != "")
                {
                    goto Err;
                }

                retVal = GetAvailableFieldsForATable(cn, "Journals", out arrFieldJournals);

                if (retVal != "")
                {
                    goto Err;
                }

                // AOLExcelAddin
                retVal = GetAvailableFieldsForATable(cn, "Xfiles", out arrFieldXFiles);

                // An Xfiles failure is still returned; as the last step it needs no jump.
                if (retVal != "")
                {
                    // OK here
                }

            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Lists sTableName's column names in result order by running SELECT * and reading the
        /// filled DataTable's columns. All rows are loaded just to learn the schema, so the cost
        /// grows with table size; an empty table still yields its full column list.
        /// </summary>
        public static string GetAvailableFieldsForATable(OleDbConnection cn, string sTableName, out string[] arrField)
        {
            string retVal = "";
            string sSQL;
            DataTable rs = null;
            System.Collections.Generic.List<string> coll = null;

            arrField = null;

            try
            {
                sSQL = "SELECT * FROM " + sTableName;

                retVal = GetCliRS(cn, sSQL, out rs);

                if (retVal != "")
                {
                    goto Err;
                }

                coll = new System.Collections.Generic.List<string>();

                foreach (DataColumn rsField in rs.Columns)
                {
                    coll.Add(rsField.ColumnName);
                }

                arrField = coll.ToArray();
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            }

            return retVal;
        }


        /// <summary>
        /// Polls until a query on sTableName fails; any query error, not only a missing table,
        /// counts as gone and returns true at once. Each successful query is followed by a
        /// one-second sleep; cTry runs from 0 to 10, so up to 11 attempts, about 11 seconds, before
        /// false is returned. Only an unexpected exception is thrown.
        /// </summary>
        public static bool TableIsGone(OleDbConnection cn, string sTableName)
        {
            string retVal = "";
            bool xTableIsGone = false;
            short nTry = 10;
            short cTry;

            try
            {
                cTry = 0;

                string sSQL = "SELECT COUNT(*) As MyCount FROM " + sTableName;

                do
                {
                    retVal = DBUtils.ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length > 0)
                    {
                        xTableIsGone = true;
                        // The query error is cleared before leaving, because a non-empty retVal at
                        // the exit would be thrown as an exception.
                        retVal = "";
                        goto Err;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }

                    cTry++;

                } while (cTry <= nTry);

            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:


            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(retVal);
            }

            return xTableIsGone;
        }

        // AOLSql

        // Get rid of the table
        public static string DropATable(OleDbConnection cn, string sTableName)
        {
            // Runs DROP TABLE and then blocks in TableIsGone for up to about 11 seconds until a
            // query on the table fails. A failing DROP leaves an empty return; only an exception
            // produces error text, and TableIsGone's boolean is not passed on.
            string retVal = "";
            string sSQL;

            try
            {
                sSQL = "DROP TABLE " + sTableName;
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal.Length > 0)
                {
                    // Ignore error. Table might not exist
                    retVal = "";
                }

                // Confirming the table is gone
                TableIsGone(cn, sTableName);
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Polls until SELECT sFieldName FROM sTableName runs without error and then returns true.
        /// Attempts are 0.5 s apart and cTry runs from 0 to 30, so up to 31 attempts, about 15.5
        /// seconds. If every attempt fails, the last query error is still held when the loop ends,
        /// so the method throws it with its Routine line rather than returning false.
        /// </summary>
        public static bool TableReady(OleDbConnection cn, string sTableName, string sFieldName)
        {
            string retVal = "";
            bool xTableReady = false;
            short nTry;
            short cTry;

            try
            {
                cTry = 0;
                nTry = 30;   // 15 Seconds

                string sSQL = "SELECT " + sFieldName + " FROM " + sTableName;


                do
                {
                    retVal = DBUtils.ExecuteNonQuery(cn, sSQL);

                    if (retVal.Length == 0)
                    {
                        xTableReady = true;
                        goto Err;
                    }
                    else
                    {
                        // Delay .5 second. 
                        System.Threading.Thread.Sleep(500);
                    }

                    cTry++;

                } while (cTry <= nTry);

            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:


            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(retVal);
            }

            return xTableReady;
        }

        /// <summary>
        /// Requires exactly one row in textSetup; in its ScrResetBaseSpec value every
        /// AOLConstants.String181 is replaced by AOLConstants.NewLineReplacement and the result
        /// written back. A null value is treated as empty, and a value without String181 is left as
        /// it is and reported as success.
        /// </summary>
        public static string FixScrResetBaseSpecInDB(string sPw, string sConfigMDBPathName)
        {
            string retVal = "";
            OleDbConnection cn = null;
            string sSQL = null;

            DataTable rs = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sConfigMDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                sSQL = "SELECT ScrResetBaseSpec FROM textSetup";
                retVal = GetCliRS(cn, sSQL, out rs);

                if (retVal != "")
                {
                    goto Err;
                }

                int nCount = rs.Rows.Count;

                if (rs.Rows.Count != 1)
                {
                    retVal = string.Format(AOLLocalization.Properties.Resources.TableTextSetupShouldContainExactlyOneRecordButItContainsRecordS, nCount.ToString());
                    goto Err;
                }

                string strOldValue;

                if (rs.Rows[0]["ScrResetBaseSpec"] == DBNull.Value)
                {
                    strOldValue = "";
                }
                else
                {
                    strOldValue = rs.Rows[0]["ScrResetBaseSpec"].ToString();
                }

                if (strOldValue.IndexOf(AOLConstants.String181) < 0)
                {
                    goto Err;
                }

                strOldValue = strOldValue.Replace(AOLConstants.String181, AOLConstants.NewLineReplacement);
                // The UPDATE has no WHERE clause; the one-row check above means it writes only
                // that row.
                sSQL = "UPDATE textSetup SET ScrResetBaseSpec='" + EscapeSqlString(strOldValue) + "'";
                retVal = ExecuteNonQuery(cn, sSQL);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            CloseDBConnection(ref cn);

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static bool TryProjectPw(string sDBPathName, string sPw)
        {
            // Returns whether sDBPathName opens with the decrypted form of sPw; a wrong password,
            // a missing file and a decryption error all give false. The error text is built but
            // not returned, and the connection is closed before returning.
            string retVal = "";
            OleDbConnection cn = null;
            bool xIsSuccess = false;

            try
            {
                cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDBPathName + ";Jet OLEDB:Database Password=" + EncryptUtils.Decryption(sPw) + ";");
                cn.Open();

                xIsSuccess = true;
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

            if (retVal.Length > 0)
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }


            if (cn != null)
            {
                cn.Close();
                cn.Dispose();
            }

            return xIsSuccess;
        }

        // AOLSql

        public static string RepalceForAField(string sPw, string sMSDBPathName, string sTableName, string sFieldName, string sIDFieldName, string sOld, string sNew)
        {
            // Opens the password-protected database, runs the field replacement on it and closes
            // the connection on every path.
            string retVal = "";
            OleDbConnection cn = null;

            try
            {
                retVal = ConnectToDBWithPW(sPw, sMSDBPathName, out cn);

                if (retVal != "")
                {
                    goto Err;
                }

                retVal = RepalceForAField(cn, sTableName, sFieldName, sIDFieldName, sOld, sNew);

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            // AOLOleDBConnection.Close
            CloseDBConnection(ref cn);

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // AOLSql

        public static string RepalceForAField(OleDbConnection cn, string sTableName, string sFieldName, string sIDFieldName, string sOld, string sNew)
        {
            // Replaces sOld with sNew inside sFieldName for each row of sTableName whose value
            // contains sOld, addressing rows by sIDFieldName. Candidates are found with LIKE
            // '%sOld%', the new value is computed with string.Replace, and one UPDATE per row runs
            // through ExecuteCommands, each committed separately. No matching row is success with
            // nothing written.
            string retVal = "";
            string sSQL;
            DataTable rs = null;
            List<string> sSQLs = null;

            try
            {
                sSQL = "SELECT " + sFieldName + ", " + sIDFieldName + " FROM " + sTableName + " WHERE " + sFieldName + " LIKE '%" + EscapeSqlString(sOld) + "%'";
                retVal = GetCliRS(cn, sSQL, out rs);

                if (retVal != "")
                {
                    goto Err;
                }

                if (rs.Rows.Count == 0)
                {
                    goto Err;
                }

                sSQLs = new List<string>();

                foreach (DataRow rsForm in rs.Rows)
                {
                    // The ID is unboxed as an int, so sIDFieldName must be an Int32 column;
                    // another type throws while the statements are being built, before any update
                    // runs.
                    sSQLs.Add("UPDATE " + sTableName + " SET " + sFieldName + "='" + EscapeSqlString(rsForm[sFieldName].ToString().Replace(sOld, sNew)) + "' WHERE " + sIDFieldName + "=" + ((int)rsForm[sIDFieldName]).ToString());
                }

                if (rs != null)
                {
                    rs.Clear();
                    rs.Dispose();
                    rs = null;
                }

                retVal = ExecuteCommands(cn, sSQLs.ToArray());

                if (retVal != "")
                {
                    // OK here
                }
            }
            catch (Exception err)
            {
                retVal = err.Message + "\r\n" + err.StackTrace;
            }

        Err:

            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (retVal != "")
            {
                retVal = retVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return retVal;
        }

        // Doubles single quotes so a value can be placed inside a quoted SQL literal
        private static string EscapeSqlString(string sValue)
        {
            // A null value becomes an empty string, so it is written as '' rather than NULL; it's
            // becomes it''s.
            if (sValue == null)
            {
                return "";
            }

            return sValue.Replace("'", "''");
        }
    }
}
