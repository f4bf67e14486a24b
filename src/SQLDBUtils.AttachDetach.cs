/*
 * Static SQL Server helpers that find, attach and detach databases, open LocalDB connections, and
 * run queries, scalar reads and adapter commits. Every method except DataTypeAOLToSQL and BuildSQL
 * returns an error string that is empty on success; a catch fills it, and the tag_WeaveUp label
 * adds the routine name. The attach, detach, drop and listing routines use the class's static
 * SqlConnection member, while the query helpers take a connection argument. The cleanup routines
 * get database names from GetListOfAttachedDBs with a LIKE pattern, treat each name as a data file
 * path, filter by folder or file-name timestamps or by missing files, and then call DetachDB. The
 * confirm routines repeat an action or a count query with sleeps until the server shows the
 * expected state or the tries run out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.VisualBasic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// Detaches databases whose names are data file paths ending in a _PD folder and the given
        /// file name. A database is detached when its file is gone, or when the folder name holds a
        /// numeric timestamp at least 100 days before today. Each DetachDB call's returned message
        /// is dropped, so one failed detach does not stop the scan.
        /// </summary>
        public static string CleanUpDanglingAttachedDBsForPlantData(string sDBDataFileNameU)
        {   int iCount;
            string sErrMsg = "";
            List<string> lstDBName;
            string sPostfix;
            int nYr, nMonth, nDay, nHr, nMin, nSec, nMiniSec;
            // Age threshold in whole days, compared against TimeSpan.Days of today minus the
            // packing date.
            int nAfterThisManyDays = 100;
            char cDirSep;
            string sDirSep;
            DateTime dtPackingToday;
            DateTime dtPacking;
            string sLastFolderName, sDirPath;
            cDirSep = System.IO.Path.DirectorySeparatorChar;
            sDirSep = cDirSep.ToString();

            lstDBName = new List<string>();
            // Taken once before the loop, so every candidate is measured against the same moment.
            dtPackingToday = DateTime.Now;
            try
            {   iCount = AOLTime.TimeAsFileFolderNameSuffix().Length;
                // The suffix length is set by the length of the string AOLTime produces, so a
                // change in that format changes which characters are parsed below. In the LIKE
                // pattern "_" is itself a one-character wildcard and "%" matches any leading path,
                // so matches are rechecked in the loop.
                sErrMsg = GetListOfAttachedDBs("%" + "_PD" + sDirSep + sDBDataFileNameU, out lstDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                foreach (string sDBDataFile in lstDBName)
                {   if (String.Compare(System.IO.Path.GetFileName(sDBDataFile), sDBDataFileNameU, true) != 0) continue;   
                    // The database name is used as a full file path, so the directory part is the
                    // folder that holds the data file.
                    sDirPath = Path.GetDirectoryName(sDBDataFile);
                    try
                    {   if (String.IsNullOrEmpty(Path.GetPathRoot(sDirPath))) continue;
                        // A _PD folder whose data file no longer exists is detached at once,
                        // without checking any timestamp. Any exception from the path calls moves
                        // on to the next name.
                        if (sDirPath.EndsWith("_PD", System.StringComparison.InvariantCultureIgnoreCase) && !File.Exists(sDBDataFile))
                        {   DetachDB(sDBDataFile);
                            continue;
                        }
                    }
                    catch
                    {   continue;
                    }
                    sLastFolderName = Path.GetFileName(sDirPath);
                    // The folder name needs more than suffix length plus 3 characters, so there is
                    // at least one character before the suffix and three after it.
                    if (sLastFolderName.Length <= (iCount + 3)) continue;
                    ///
                    ///There are folders other than _PD_YYMMDDHHmmSSmmm. Be cautious to eliminate these folders.
                    ///
                    sPostfix = sLastFolderName.Substring(sLastFolderName.Length - iCount - 3, iCount);
                    // Takes the suffix-length characters that end three characters before the end
                    // of the folder name. If the suffix length were 4, "AB1234_PD" (9 chars, more
                    // than 7) gives Substring(2, 4) = "1234". Non-numeric text is skipped.
                    if (!Microsoft.VisualBasic.Information.IsNumeric(sPostfix)) continue;
                    // A parse failure is not an error for this scan: the message is cleared so it
                    // does not reach the return value, and the name is skipped.
                    sErrMsg = AOLTime.YYYYMMDDHHmmssMiniSecFromFolderNameSuffix(sPostfix, out nYr, out nMonth, out nDay, out nHr, out nMin, out nSec, out nMiniSec);
                    if (!String.IsNullOrEmpty(sErrMsg))
                    {   sErrMsg = "";
                        continue;
                    }
                    else
                    {   if (nYr < 2010 || nMonth < 1 || nMonth > 12 || nDay < 1 || nDay > 31 || nHr < 0 || nHr > 23 || nMin < 0 || nMin > 59 || nSec < 0 || nSec > 59 || nMiniSec < 0)
                            continue;
                        // Only the date part is kept, so the time fields only pass through the
                        // range check above. A folder stamped late in the day still counts as that
                        // whole day.
                        dtPacking = new DateTime(nYr, nMonth, nDay);
                        // Example: a stamp dated 100 days before today gives Days = 100 (time of
                        // day can only raise it), which meets the threshold, while one 99 days
                        // back is kept.
                        if ((dtPackingToday - dtPacking).Days >= nAfterThisManyDays)
                        {   ///
                            ///Detach a database if its folder name reflects a test packing time
                            ///that is at least 100 days prior to today.
                            ///
                            DetachDB(sDBDataFile);
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Detaches databases under an ONLINE folder whose data file name ends in DATA.MDF and
        /// carries a numeric timestamp just before that ending that is at least 3 days old.
        /// </summary>
        public static string CleanUpAttachedTempDBsInOnlineFolderForStandalone()
        {
            ///
            ///This routine can be applied to debug version only.
            ///
            List<string> lstDBName;
            string sErrMsg = "";
            // Upper-case ending, compared without regard to case; its 8-character length is cut
            // off each file name to reach the timestamp.
            string a_sOnlineDBFileU = "DATA.MDF";
            string sDirSep;
            char cDirSep;
            string sOnlineDBFieldU;
            string sFileName;
            int nYr, nMonth, nDay, nHr, nMin, nSec, nMiniSec;
            DateTime dtPackingToday, dtPacking;
            // Age threshold in whole days.
            int nAfterThisManyDays = 3;
            int nSuffixLength;
            int iLengthOfFileName;

            cDirSep = System.IO.Path.DirectorySeparatorChar;
            sDirSep = cDirSep.ToString();
            iLengthOfFileName = a_sOnlineDBFileU.Length;
            dtPackingToday = DateTime.Now;
            try
            {   nSuffixLength = AOLTime.TimeAsFileFolderNameSuffix().Length;
                // The pattern matches names with an ONLINE directory anywhere in the path and
                // DATA.MDF at the end; "_" in a name still acts as a LIKE wildcard.
                sErrMsg = GetListOfAttachedDBs("%" + sDirSep + "ONLINE" + sDirSep + "%" + a_sOnlineDBFileU, out lstDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                foreach (string sDBDataFile in lstDBName)
                {   sFileName = System.IO.Path.GetFileName(sDBDataFile);
                    if (!sFileName.EndsWith(a_sOnlineDBFileU, System.StringComparison.InvariantCultureIgnoreCase)) continue;
                    // Removes the DATA.MDF ending. For "P_1234DATA.MDF" this leaves "P_1234".
                    sOnlineDBFieldU = sFileName.Substring(0, sFileName.Length - iLengthOfFileName);
                    // The rest must be longer than the suffix, so something precedes the
                    // timestamp; then the last suffix-length characters are kept as the timestamp.
                    if (sOnlineDBFieldU.Length <= nSuffixLength) continue;
                    /// 
                    /// Consider both Project database and sensor variable list database.
                    /// 
                    sOnlineDBFieldU = sOnlineDBFieldU.Substring(sOnlineDBFieldU.Length - nSuffixLength);    ///To get _yyMMddhhmmssmmm.                    
                    // Only a numeric timestamp is parsed; other names are left attached.
                    if (!Microsoft.VisualBasic.Information.IsNumeric(sOnlineDBFieldU)) continue;
                    // Parse errors are cleared and the name skipped, the same as in the plant-data
                    // cleanup.
                    sErrMsg = AOLTime.YYYYMMDDHHmmssMiniSecFromFolderNameSuffix(sOnlineDBFieldU, out nYr, out nMonth, out nDay, out nHr, out nMin, out nSec, out nMiniSec);
                    if (!String.IsNullOrEmpty(sErrMsg))
                    {   sErrMsg = "";
                        continue;
                    }
                    else
                    {   if (nYr < 2010 || nMonth < 1 || nMonth > 12 || nDay < 1 || nDay > 31 || nHr < 0 || nHr > 23 || nMin < 0 || nMin > 59 || nSec < 0 || nSec > 59 || nMiniSec < 0)
                            continue;
                        // Time of day is dropped, so ages are counted from midnight of the stamped
                        // date.
                        dtPacking = new DateTime(nYr, nMonth, nDay);
                        // Example: a file stamped three calendar days ago or more is detached; one
                        // stamped two days ago stays.
                        if ((dtPackingToday - dtPacking).Days >= nAfterThisManyDays)
                        {   ///
                            ///Detach a database if the time stamp in its data file name
                            ///is at least 3 days prior to today.
                            ///
                            DetachDB(sDBDataFile);
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Detaches databases under an ONLINE folder whose names end in _VARSDATA.MDF when that
        /// data file no longer exists on disk. No timestamp is read.
        /// </summary>
        public static string CleanUpAttachedVarListDBsWODBFilesInOnlineFolderForStandalone()
        {   ///
            ///This routine can be applied to debug version only.
            ///
            List<string> lstDBName;
            string sErrMsg = "";
            string a_sOnlineDBFileU = "_VARSDATA.MDF";
            string sDirSep;
            char cDirSep;
            string sFileName, sDirPath;
            int nSuffixLength;

            cDirSep = System.IO.Path.DirectorySeparatorChar;
            sDirSep = cDirSep.ToString();
            try
            {   nSuffixLength = AOLTime.TimeAsFileFolderNameSuffix().Length;
                // The LIKE pattern is broad, so the exact ending is checked again below without
                // regard to case.
                sErrMsg = GetListOfAttachedDBs("%" + sDirSep + "ONLINE" + sDirSep + "%" + a_sOnlineDBFileU, out lstDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                foreach (string sDBDataFile in lstDBName)
                {   sFileName = System.IO.Path.GetFileName(sDBDataFile);
                    if (!sFileName.EndsWith(a_sOnlineDBFileU, System.StringComparison.InvariantCultureIgnoreCase)) continue;                
                    sDirPath = Path.GetDirectoryName(sDBDataFile);
                    // Names without a path root, such as plain database names, are skipped. Any
                    // exception from the path or file checks is swallowed, and the loop goes on.
                    try
                    {   if (string.IsNullOrEmpty(Path.GetPathRoot(sDirPath))) continue;
                        if (!File.Exists(sDBDataFile))
                        {   DetachDB(sDBDataFile);
                            continue;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Detaches every database whose name is a rooted path ending in a directory separator plus
        /// the given file name and whose file no longer exists.
        /// </summary>
        public static string CleanUpAttachedDBsWODBFilesForStandalone(string sDBDataFileNameU)
        {   ///
            ///This routine can be applied to debug version only.
            ///
            List<string> lstDBName;
            string sErrMsg = "";
            string sDirSep;
            char cDirSep;
            string sDirPath;
            int nSuffixLength;

            cDirSep = System.IO.Path.DirectorySeparatorChar;
            sDirSep = cDirSep.ToString();
            try
            {   nSuffixLength = AOLTime.TimeAsFileFolderNameSuffix().Length;
                // Matches any path ending with a separator and the file name; the loop then
                // requires an exact, case-insensitive file name match.
                sErrMsg = GetListOfAttachedDBs("%" + sDirSep + sDBDataFileNameU, out lstDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                foreach (string sDBDataFile in lstDBName)
                {   if (String.Compare(System.IO.Path.GetFileName(sDBDataFile), sDBDataFileNameU, true) != 0) continue;
                    // Exceptions from Path or File calls for one name are swallowed, so the loop
                    // goes on to the next one.
                    sDirPath = Path.GetDirectoryName(sDBDataFile);
                    try
                    {   if (String.IsNullOrEmpty(Path.GetPathRoot(sDirPath))) continue;
                        // Only missing files lead to a detach; existing ones are left attached
                        // whatever their age.
                        if (!File.Exists(sDBDataFile))
                        {   DetachDB(sDBDataFile);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Runs a LIKE query on sys.databases and returns the matching names in lstDBName. The list
        /// is created before the query, so callers get a list, empty on error, and never null.
        /// </summary>
        public static string GetListOfAttachedDBs(string sDBNameFilter, out List<string> lstDBName)
        {
            string sErrMsg = "";
            string sStmt;
            DataTable rsQuery = null;
            // Assigned first so the out value is set even if the query fails.
            lstDBName = new List<string>();
            try
            {   sStmt = "SELECT name FROM sys.databases WHERE Name LIKE '" + (sDBNameFilter ?? "").Replace("'", "''") + "'";
                // Single quotes in the filter are doubled, so the filter stays one string literal;
                // "%" and "_" keep their LIKE meaning. A null filter becomes an empty pattern.
                sErrMsg = GetCliRS(SqlConnection, sStmt, out rsQuery);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                // A null table is treated as no matches with no error.
                if (rsQuery == null) goto tag_WeaveUp;
                string sDBName;
                // Collection stops at the first DBNull name, and names before it are kept.
                foreach (DataRow iRow in rsQuery.Rows)
                {   if (iRow["name"] == System.DBNull.Value) goto tag_WeaveUp;///Empty Recordset, just  bail out.
                    sDBName = iRow["name"].ToString();
                    lstDBName.Add(sDBName);
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        // The table is cleared and disposed on every path through the method, including errors.
        tag_WeaveUp:
            if (rsQuery != null)
            {   rsQuery.Clear();
                rsQuery.Dispose();
                rsQuery = null;
            }
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Detaches one database by name after DoesDBExist confirms it is present. The name is used
        /// as a file path too: if that file exists, the database is first set READ_WRITE.
        /// </summary>
        public static string DetachDB(string sDBName)
        {   string sErrMsg = "";
            // Doubling "]" keeps the name inside one bracket-quoted identifier, so a name
            // containing "]" still refers to the right database.
            string sQuotedDBName = (sDBName ?? "").Replace("]", "]]");

            try
            {   bool bDBExist;
                // A missing database is not an error: the method returns an empty message without
                // running anything.
                sErrMsg = DoesDBExist(sDBName, out bDBExist);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                if (!bDBExist) goto tag_WeaveUp;
                // The READ_WRITE step runs only when the name is an existing file path; otherwise
                // it goes straight to detach.
                if (File.Exists(sDBName))
                {   using (SqlCommand cliCommand1 = new SqlCommand("ALTER DATABASE [" + sQuotedDBName + "] SET READ_WRITE"))
                    {   cliCommand1.Connection = SqlConnection;
                        cliCommand1.ExecuteNonQuery();
                    }
                }
                // One batch: taking the database OFFLINE WITH ROLLBACK IMMEDIATE rolls back other
                // sessions' open transactions and drops their connections, so sp_detach_db does
                // not wait on them.
                using (SqlCommand cliCommand = new SqlCommand("ALTER DATABASE [" + sQuotedDBName + "] SET OFFLINE WITH ROLLBACK IMMEDIATE \n\r exec sp_detach_db @dbname = [" + sQuotedDBName + "]"))
                {   cliCommand.Connection = SqlConnection;
                    cliCommand.ExecuteNonQuery();
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;   
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Turns a project name and data file path into a database name, then detaches it and waits
        /// until it is gone.
        /// </summary>
        public static string DetachDBAfterCNClosureAndConfirmByProjectNameDataFilePathName(string sProjectName, string sDataFilePathName)
        {   string sErrMsg = "";
            string sDBNameU;
            try
            {
                // The detach step is reached only when the lookup succeeds.
                sErrMsg = GetDBNameByProjectNameDataFileFullName(sProjectName, sDataFilePathName, out sDBNameU);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                sErrMsg = DetachDBAfterCNClosureAndConfirm(sDBNameU);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Tries to detach the database and polls sys.databases until the name no longer appears.
        /// It gives up after 50 rounds with a localized error naming the database and try count.
        /// </summary>
        public static string DetachDBAfterCNClosureAndConfirm(string sDBNameU)
        {   int iTry;
            // With a 500 ms sleep per round, 50 tries wait about 25 seconds in total, plus query
            // time.
            int iTryMax = 50;
            string sErrMsg = "";
            try
            {   if (string.IsNullOrWhiteSpace(sDBNameU)) goto tag_WeaveUp;
                // A blank name returns success at once, so no query uses an empty pattern.
                iTry = 0;
                do
                {   DetachDBAfterConnectionClosure(sDBNameU);
                    List<string> lstDBName;
                    // The detach result is ignored; only this listing decides success. The name is
                    // used as a LIKE pattern, so "_" in it matches any one character.
                    sErrMsg = GetListOfAttachedDBs(sDBNameU, out lstDBName);
                    if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                    // An empty list means the database is detached, and the method returns with no
                    // error.
                    if (lstDBName.Count == 0) goto tag_WeaveUp;
                    // Gives the server time to finish the detach before the next try.
                    Thread.Sleep(500);
                    ++iTry;
                } while(iTry < iTryMax);
                // Reached only after all tries; iTry equals iTryMax here, so the message reports
                // 50.
                sErrMsg = String.Format(AOLLocalization.Properties.Resources.UnableToDetachDatabaseEvenAfterAttempts, sDBNameU, iTry.ToString());                    
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Turns a work directory and data file path into a database name, then detaches it once
        /// with no confirm loop.
        /// </summary>
        public static string DetachDBAfterConnectionClosureByWorkDirDataFilePathName(string sWorkDir, string sDataFilePathName)
        {
            string sErrMsg = "";
            string sDBName;
            try
            {
                sErrMsg = GetDBNameByWorkDireDataFileFullName(sWorkDir, sDataFilePathName, out sDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                // Returns the detach error, if any, with this routine's name added.
                sErrMsg = DetachDBAfterConnectionClosure(sDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Like the work-directory version, but the name comes from the project name and data file
        /// path.
        /// </summary>
        public static string DetachDBAfterConnectionClosureByProjectNameDataFilePathName(string sProjectName, string sDataFilePathName)
        {   string sErrMsg = "";
            string sDBName;
            try
            {   sErrMsg = GetDBNameByProjectNameDataFileFullName(sProjectName, sDataFilePathName, out sDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                // Only one detach attempt is made; use
                // DetachDBAfterCNClosureAndConfirmByProjectNameDataFilePathName when the caller
                // must know the database is gone.
                sErrMsg = DetachDBAfterConnectionClosure(sDBName);
                if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Attaches a data file and a log file under the given database name with sp_attach_db.
        /// Each argument becomes an N'' literal with its single quotes doubled, and null arguments
        /// become empty strings.
        /// </summary>
        public static string AttachDB(string sDBNameU, string sDataFilePathName, string sLogFilePathName)
        {
            string sErrMsg = "";
            string strTemp;
            SqlCommand cliCommand = null;

            try
            {   strTemp = String.Format("exec sp_attach_db  @dbname = N'{0}', @filename1= N'{1}', @filename2= N'{2}'", (sDBNameU ?? "").Replace("'", "''"), (sDataFilePathName ?? "").Replace("'", "''"), (sLogFilePathName ?? "").Replace("'", "''"));

                // The command is disposed after running; the shared connection stays open.
                using (cliCommand = new SqlCommand())
                {   cliCommand.Connection = SqlConnection;
                    cliCommand.CommandText = strTemp;
                    cliCommand.ExecuteNonQuery();
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Detaches a database with no existence check and no READ_WRITE step; if the database is
        /// absent, the server error comes back in the returned message.
        /// </summary>
        public static string DetachDBAfterConnectionClosure(string sDatabase)
        {   string sErrMsg = "";
            // "]" is doubled so the name stays one bracketed identifier in both statements of the
            // batch.
            string sQuotedDatabase = (sDatabase ?? "").Replace("]", "]]");
            try
            {   using (SqlCommand cliCommand = new SqlCommand("ALTER DATABASE [" + sQuotedDatabase + "] SET OFFLINE WITH ROLLBACK IMMEDIATE \n\r exec sp_detach_db @dbname = [" + sQuotedDatabase + "]"))
                {   cliCommand.Connection = SqlConnection;
                    cliCommand.ExecuteNonQuery();
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Drops a database only when the given file exists; if the file is missing, nothing runs
        /// and the method returns an empty string.
        /// </summary>
        public static string DropSqlDB(string sqlDBName, string sqlDBFile)
        {
            string strErr = string.Empty;
            string sqlStm = string.Empty;
            SqlCommand cliCommand = null;

            try
            {
                if (File.Exists(sqlDBFile))
                {
                    // The name is placed into the statement as given, so the caller must pass a
                    // valid identifier, bracketed if it has spaces or special characters.
                    sqlStm = string.Format("drop DataBase {0}", sqlDBName);
                    using (cliCommand = new SqlCommand())
                    {
                        cliCommand.Connection = SqlConnection;
                        cliCommand.CommandText = sqlStm;
                        cliCommand.ExecuteNonQuery();
                    };
                }
            }
            catch (System.Exception Ex)
            {   strErr = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(strErr))
            {   strErr = strErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErr;
        }
        /// <summary>
        /// Closes a connection that is open or in any other non-closed state. A null or already
        /// closed connection is left alone and counts as success.
        /// </summary>
        public static string CloseSqlConnect(SqlConnection sqlConn)
        {   string sErrMsg = "";
            // A failure while closing comes back in the error string, not as an exception.
            try
            {   if (sqlConn != null && sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ///<summary>
        ///Here create the instance by Localdb provider.
        ///</summary>
        ///<param name="sqlConn">Connection to open; when null, a LocalDB instance is created for it.</param>
        ///<param name="attachDBFile">Database file to attach; when empty, the master database is used.</param>
        public static string ConnectToSqlDB(ref SqlConnection sqlConn, string attachDBFile)
        {
            // An empty strErr means success; Length checks below rely on it never being null.
            string strErr = string.Empty;
            string ConnectionString = string.Empty;

            try
            {
                // An existing connection is closed first, so the Open below starts fresh.
                strErr = CloseSqlConnect(sqlConn);
                if (strErr.Length > 0) goto tag_WeaveUp;
                // A new connection is built only when none was passed in. An existing one is
                // reopened with its own connection string, and attachDBFile is not used.
                if (sqlConn == null)
                {   strErr = CreateLocalDBInstanace();
                    if (strErr.Length > 0) goto tag_WeaveUp;
                    // When the instance name is empty after creation, the method returns an empty
                    // error and sqlConn stays null, so callers should check sqlConn.
                    if (string.IsNullOrEmpty(m_LocalDBInstanaceName)) goto tag_WeaveUp;
                    // No file connects to master; a file is attached by the connection string when
                    // the connection opens.
                    if (string.IsNullOrEmpty(attachDBFile))
                    {   ConnectionString = @"Server=(localDB)\" + m_LocalDBInstanaceName + ";Integrated security=SSPI;database=master";
                    }
                    else
                    {   ConnectionString = @"Server=(localDB)\" + m_LocalDBInstanaceName + ";Integrated security=SSPI;AttachDbFileName=" + attachDBFile;
                    }
                    sqlConn = new SqlConnection(ConnectionString);
                }
                // The opened connection goes back to the caller through the ref argument.
                sqlConn.Open();
            }
            catch (System.Exception Ex)
            {   strErr = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (strErr.Length > 0)
            {   strErr = strErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErr;
        }

        ///<summary>
        ///From SQLDataType enum string name, return its value
        ///</summary>
        ///<param name="sShortName">Name of the enum member, compared without regard to case.</param>
        ///<param name="sqldtOut">Value of the enum member.</param>
        public static string SQLDataTypeEnumStringToValue(string sShortName, out SqlDataType sqldtOut)
        {
            // A name that matches no member leaves sqldtOut as None and returns a localized error.
            string sErrMsg = "";
            sqldtOut = SqlDataType.None;

            try
            {
                string[] sTypeNames;
                Type dtTypeDescriptor = typeof(SqlDataType);
                // Enum.GetNames and Enum.GetValues list members in the same order, so index k in
                // one is the same member in the other.
                sTypeNames = Enum.GetNames(dtTypeDescriptor);
                // A linear, case-insensitive search; the first match wins.
                for (int k = 0; k < sTypeNames.Length; k++)
                {
                    if (sTypeNames[k].Equals(sShortName, System.StringComparison.InvariantCultureIgnoreCase))
                    {   sqldtOut = (SqlDataType)(Enum.GetValues(dtTypeDescriptor).GetValue(k));
                        goto tag_WeaveUp;
                    }
                }
                // Reached only when no name matched.
                sErrMsg = String.Format(AOLLocalization.Properties.Resources.TheSpecifiedStringIsAnInvalidNameForADOXDataTypeEnum, sShortName);
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ///<summary>
        ///Convert AOL DB type to SQL type
        ///</summary>
        ///<param name="iDataTypeID"></param>
        public static short DataTypeAOLToSQL(short iDataTypeID)
        {   string sErrMsg = "";
            // The method either returns the mapped value or throws, so this starting value is
            // never returned.
            short iOutput = 9999;

            // The map is filled lazily on first use, when it is empty.
            try
            {   if (m_dicAOLDataTypeSQLDataType.Count == 0)
                {   sErrMsg = InitializeDataTypeMap();
                    if (!String.IsNullOrEmpty(sErrMsg)) goto tag_WeaveUp;
                }
                // An ID not in the map throws KeyNotFoundException, which the catch turns into an
                // exception with routine context.
                iOutput = m_dicAOLDataTypeSQLDataType[iDataTypeID];
            }
            catch(System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (sErrMsg.Length > 0)
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike most routines here, this one throws instead of returning the message.
                throw new System.Exception(sErrMsg);
            }
            else
            {   return iOutput;
            }
        }

        ///<summary>
        ///Return first column of the record in the selection.
        ///</summary>
        ///<param name="cn"></param>
        ///<param name="sSQL"></param>
        ///<param name="xObj">Output: object that refers to the value of configuration.</param>
        public static string GetConfigInfo(SqlConnection cn, string sSQL, out object xObj)
        {   string sErrMsg = "";
            // Declared outside the try so the label below can dispose it on both success and
            // failure.
            SqlCommand cliCommand = null;

            // Stays DBNull when the command throws.
            xObj = System.DBNull.Value;
            try
            {   cliCommand = new SqlCommand(sSQL, cn);
                // ExecuteScalar returns the first column of the first row, or null when there are
                // no rows.
                xObj = cliCommand.ExecuteScalar();
            }
            catch (Exception Ex)
            {   sErrMsg = String.Format(AOLLocalization.Properties.Resources.ErrorEncounteredSSQL, sSQL) + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (cliCommand != null)
            {   cliCommand.Dispose();
                cliCommand = null;
            }
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// An empty or null statement does nothing and returns success. Otherwise it calls the
        /// overload and drops the affected-row count.
        /// </summary>
        public static string ExecuteNonQuery(SqlConnection cn, string sSQL)
        {   string sErrMsg = "";
            int iAffected;
            // An error from the overload already names that routine, and this routine's name is
            // added after it.
            try
            {   if (!String.IsNullOrEmpty(sSQL))
                {   sErrMsg = ExecuteNonQuery(cn, sSQL, out iAffected);
                    if (sErrMsg.Length > 0) goto tag_WeaveUp;
                }
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        /// <summary>
        /// Runs one statement inside its own transaction on an open connection and commits it. On
        /// failure it rolls back and reports the statement text with the error.
        /// </summary>
        public static string ExecuteNonQuery(SqlConnection cn, string sSQL, out int iAffected)
        {   string sErrMsg = "";
            SqlTransaction oleTrans = null;

            // Stays -1 on failure; on success it is the driver's count, which is also -1 for
            // statements that affect no rows.
            iAffected = -1;
            // BeginTransaction needs the connection to be open already; nothing here opens it.
            try
            {   oleTrans = cn.BeginTransaction();               
                using (SqlCommand cliCommand = new SqlCommand(sSQL, cn))
                {   cliCommand.Transaction = oleTrans;
                    iAffected = cliCommand.ExecuteNonQuery();
                    // Commit runs only after ExecuteNonQuery succeeds, so a failing statement
                    // reaches the rollback instead.
                    oleTrans.Commit();
                }
            }
            catch (Exception Ex)
            {   sErrMsg = "SQL: " + sSQL + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace;
                // A failed rollback puts its own error in front of the original statement error,
                // so both show.
                try
                {   oleTrans.Rollback();
                }
                catch (Exception Ex2)
                {   sErrMsg = Ex2.Message + "\r\n" + Ex2.StackTrace+ "\r\n" + sErrMsg;
                    goto tag_WeaveUp;
                }
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Runs a statement without opening a transaction, so it commits under the server's
        /// autocommit as soon as it runs.
        /// </summary>
        public static string ExecuteNoQueryWT(SqlConnection cn, string sSQL)
        {
            string sErrMsg = "";
            SqlTransaction oleTrans = null;

            try
            {                
                // Errors carry the statement text, as in ExecuteNonQuery.
                using (SqlCommand cliCommand = new SqlCommand(sSQL, cn))
                {                    
                    cliCommand.ExecuteNonQuery();                    
                }
            }
            catch (Exception Ex)
            {
                sErrMsg = "SQL: " + sSQL + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace;
                try
                {
                    oleTrans.Rollback();
                }
                catch (Exception Ex2)
                {
                    sErrMsg = Ex2.Message + "\r\n" + Ex2.StackTrace + "\r\n" + sErrMsg;
                    goto tag_WeaveUp;
                }
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ///<summary>
        ///Routine that returns a boolean value to indicate whether current time falls in our packing time window
        ///(3:01:00 to 3:59:00 local time).
        ///</summary>
        ///<param name="bPackingTime">True: current time within packing time window.</param>
        ///<param name="bPackingTimeForSSD">True: current time within packing time window narrowed by 9 minutes at each end.</param>
        ///<param name="bWellOutsidePackingZone">True: current time more than 9 minutes outside packing time window.</param>
        public static string IsPackingTime(out bool bPackingTime, out bool bPackingTimeForSSD, out bool bWellOutsidePackingZone)
        {   string strErr = "";
            // Defaults for the case where the try block throws before setting them.
            bPackingTime = false;
            bPackingTimeForSSD = false;
            bWellOutsidePackingZone = true;
            try
            {   double dStartOfTimeSlot = 0.125694444; //3:01:00
                // The bounds are fractions of a day compared with the OLE Automation date's
                // fractional part; 0.00625 is 9/1440 of a day, which is nine minutes.
                double dEndOfTimeSlot = 0.165972222; //3:59:00
                // Narrowed window: 3:10:00 to 3:50:00.
                double dStartOfTimeSlotForSSD = dStartOfTimeSlot + 0.00625; //Additional 9 minutes
                double dEndOfTimeSlotForSSD = dEndOfTimeSlot - 0.00625; //Additional 9 minutes
                double dWholeDays;
                double dTodayDayTime;
                // ToOADate gives days as the integer part and time of day as the fraction.
                dTodayDayTime = DateTime.Now.ToOADate();
                dWholeDays = (int)dTodayDayTime;
                // Keeps only the time of day. At 3:05:00 it is 185/1440 ≈ 0.12847.
                dTodayDayTime = dTodayDayTime - dWholeDays;
                // The bounds are exclusive. At 3:05 the value is above 0.12569 and below 0.16597,
                // so bPackingTime is true; the narrowed start is 0.13194, so bPackingTimeForSSD is
                // false.
                if (dTodayDayTime > dStartOfTimeSlot && (dTodayDayTime < dEndOfTimeSlot)) bPackingTime = true;
                if (dTodayDayTime > dStartOfTimeSlotForSSD && (dTodayDayTime < dEndOfTimeSlotForSSD)) bPackingTimeForSSD = true;
                // Well outside means before 2:52:00 or after 4:08:00. At 3:05 neither holds, so
                // bWellOutsidePackingZone is false.
                if (dTodayDayTime < (dStartOfTimeSlot - 0.00625) || (dTodayDayTime > (dEndOfTimeSlot + 0.00625)))
                    bWellOutsidePackingZone = true;
                else
                    bWellOutsidePackingZone = false;
            }
            catch (System.Exception Ex)
            {   strErr = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(strErr))
            {   strErr = strErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strErr;
        }

        ///<summary>
        ///Building SQL String
        ///</summary>
        ///<param name="sFlds">Field strs to select.</param>
        ///<param name="sTable">Name of table</param>
        ///<param name="sJoin">In the case that a table name is joined with anther table, as in SELECT * FROM BetaBaseYrWonder INNER JOIN BetaMainYrWonder ON BetaBaseYrWonder.LevelUseAndNumRetainedID = BetaMainYrWonder.LevelUseAndNumRetainedID,
        ///is the part following INNER JOIN</param>
        ///<param name="sCriterion">Condition following WHERE.</param>
        ///<param name="sOrderFld"> ORDER BY column_name(s);</param>
        public static string BuildSQL(string sFlds, string sTable, string sJoin, string sCriterion, string sOrderFld)
        {
            // sFlds and sTable are joined in as given, while sCriterion, sJoin and sOrderFld must
            // not be null because they are trimmed or measured.
            string strSQL = "";          

            // A criterion that is all spaces is dropped instead of giving an empty WHERE.
            if (sCriterion.Trim().Length > 0)
            {
                sCriterion = " WHERE " + sCriterion.Trim();
            }
            else
            {
                sCriterion = "";
            }  
            
            // sJoin must hold the joined table and its ON condition, because only " INNER JOIN "
            // is added in front of it.
            if (sJoin.Length > 0)
            {
                strSQL = "SELECT " + sFlds + " FROM " + sTable + " INNER JOIN " + sJoin;
            }
            else
            {
                strSQL = "SELECT " + sFlds + " FROM " + sTable;
            }

            // Example: ("A", "T", "", " x=1 ", "A") gives "SELECT A FROM T WHERE x=1 ORDER BY A".
            if (sOrderFld.Length > 0) strSQL = strSQL + sCriterion + " ORDER BY " + sOrderFld;
            else strSQL = strSQL + sCriterion;
            
            return strSQL;
        }

        ///<summary>
        ///Routine for committing a sSQL clause. Use of the result set to which rs points to requery the database.
        ///This is the way to reflect the changes made through SQL routine in the underlying DB.
        ///Used also to commit changes made on a select field (or field collection) to the records set through
        ///editing the field/control intrinsically.
        ///</summary>
        ///<param name="cn"></param>
        ///<param name="sSQL"></param>
        ///<param name="rs"></param>
        public static string CommitCliRS(SqlConnection cn, string sSQL, ref DataTable rs)
        {   string sErrMsg = "";
            // Disposed at the label on every path through the method.
            SqlDataAdapter daClient = null;

            try
            {   daClient = new SqlDataAdapter(sSQL, cn);
                // The command builder gives the adapter its INSERT, UPDATE and DELETE commands
                // from the SELECT in sSQL, so that SELECT must return the table's key columns.
                SqlCommandBuilder commClient = new SqlCommandBuilder(daClient);
                // A null table is reported with a localized message and nothing is sent.
                if (rs == null)
                {   sErrMsg = AOLLocalization.Properties.Resources.CannotCommitANullRecordset;
                    goto tag_WeaveUp;
                }
                // Sends the table's added, changed and deleted rows to the database.
                daClient.Update(rs);
            }
            catch (Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (daClient != null)
            {   daClient.Dispose();
                daClient = null;
            }
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ///<summary>
        ///Routine for committing a SQLServer sSQL clause. Use of the result set to which rs points to requery the database.
        ///This is the way to reflect the changes made through SQL routine in the underlying DB.
        ///Used also to commit changes made on a select field (or field collection) to the records set through
        ///editing the field/control intrinsically.
        ///</summary>
        public static string CommitCliRS(string sPw, string sMSDBPathName, string sTempDBNameU, string sSQL, ref DataTable rs)
        {   

            // sTempDBNameU selects a connection from m_dicTempDBNameUCN.
            string sErrMsg = "";
            try
            {   sErrMsg = CheckTempDBNameU(sTempDBNameU);
                // The dictionary is indexed only when CheckTempDBNameU returns an empty message.
                if (sErrMsg != "") goto tag_WeaveUp;
                // The commit itself is done by the connection-based overload.
                sErrMsg = CommitCliRS(m_dicTempDBNameUCN[sTempDBNameU], sSQL, ref rs);               
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (sErrMsg.Length > 0)
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ///<summary>
        ///Retrieving to save afresh a field or record set.
        ///This is the way to reflect the changes made through SQL retrieving statement(eg, a SQlServer nstored procedure ) to the directory RS. 
        ///retrieving a field or record set.
        ///This is the way to reflect the changes made through SQL retrieving statement(eg, a SQlServer nstored procedure ) to the directory RS. 
        ///</summary>
        public static string GetCliRS(SqlConnection cn, string sSQL, out DataTable rs)
        {   string sErrMsg = string.Empty;
            // Stays null only when the adapter cannot be built; if Fill throws, rs is a table that
            // may hold only some rows.
            rs = null;
            try
            {   using (SqlDataAdapter daClient = new SqlDataAdapter(sSQL, cn))
                {   rs = new DataTable();
                    // Fill opens a closed connection for the call and closes it again afterwards.
                    daClient.Fill(rs);
                }
            }
            catch (Exception Ex)
            {   sErrMsg = String.Format(AOLLocalization.Properties.Resources.ErrorEncounteredSSQL, sSQL) + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (sErrMsg.Length > 0)
            {   sErrMsg = sErrMsg + "\r\nSQL=" + sSQL + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Runs a scalar query and unboxes the result as int, so the query must return an int
        /// value, such as COUNT(*).
        /// </summary>
        public static string CountRs(SqlConnection cn, string sSQL, out int nCount)
        {   string sErrMsg = "";
            // Stays -1 when the query fails or its result cannot be unboxed.
            nCount = -1;
            try
            {   object xObj;
                // Uses GetConfigInfo for the scalar read and its error text.
                sErrMsg = GetConfigInfo(cn, sSQL, out xObj);
                if (sErrMsg.Length > 0) goto tag_WeaveUp;
                // A null, DBNull or non-int result throws here, and the catch returns the message.
                nCount = (int)xObj;
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Looks up the connection for the temp database name, then counts with the
        /// connection-based overload.
        /// </summary>
        public static string CountRs(string sPw, string sMSDBPathName, string sTempDBNameU, string sSQL, out int nCount)
        { 
            string sErrMsg = "";
            nCount = -1;
            try
            {   sErrMsg = CheckTempDBNameU(sTempDBNameU);
                // The connection dictionary is used only when CheckTempDBNameU returns no message.
                if (sErrMsg != "") goto tag_WeaveUp;

                // nCount comes straight from the overload, so it is -1 on failure.
                sErrMsg = CountRs(m_dicTempDBNameUCN[sTempDBNameU], sSQL, out nCount);
                if (sErrMsg.Length > 0) goto tag_WeaveUp;
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        tag_WeaveUp:
            if (sErrMsg.Length > 0)
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Default of 50 tries, which at 250 ms each is about 12.5 seconds of waiting.
        /// </summary>
        public static string ChangeAndConfirm(SqlConnection cn, string sSQLChange, string sSQLConfirm, int nCountTarget)
        {
            // Passes everything to ChangeAndConfirmEx with the fixed try count.
            return ChangeAndConfirmEx(cn, sSQLChange, sSQLConfirm, nCountTarget, 50);
        }

        /// <summary>
        /// Runs the change statement, then polls the confirm count query until it equals
        /// nCountTarget or MaxTry tries fail. If MaxTry is zero or less, it fails at once with no
        /// count query run.
        /// </summary>
        public static string ChangeAndConfirmEx(SqlConnection cn, string sSQLChange, string sSQLConfirm, int nCountTarget, int MaxTry)
        {
            string sErrMsg = "";
            int nTry;
            int nCount = -1;
            // Neither SQL string may be null, since their lengths are read; a null string throws
            // and is reported through the catch.
            try
            {   if (sSQLChange.Length > 0)
                {   sErrMsg = ExecuteNonQuery(cn, sSQLChange);
                    if (sErrMsg.Length > 0) goto tag_WeaveUp;
                }
                // With no confirm query the change alone counts as success.
                if (sSQLConfirm.Length == 0) goto tag_WeaveUp;
                // Any count error ends the loop at once, with no more tries.
                for (nTry = 0; nTry < MaxTry; nTry++)
                {   sErrMsg = CountRs(cn, sSQLConfirm, out nCount);
                    if (sErrMsg.Length > 0) goto tag_WeaveUp;
                    // Only an exact match succeeds; going past the target also keeps polling.
                    if (nCount == nCountTarget) goto tag_WeaveUp;
                    // Wait between tries; the total wait is MaxTry × 250 ms.
                    Thread.Sleep(250);
                }
                // The failure message gives the try count, and the label adds both statements, the
                // target and the last count.
                sErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToConfirmAfterTrials, MaxTry.ToString());                    
            }
            catch (System.Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }

        // nCount is -1 here when no count was read, for example after a change error.
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {   sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString()
                    + "\r\nwhere sSQLCommit = (" + sSQLChange + ").\r\n"
                    + "      sSQLConfirm = (" + sSQLConfirm + ").\r\n"
                    + "      nCountTarget = " + nCountTarget.ToString() + ".\r\n"
                    + "      nCount = " + nCount.ToString() + ".";
            }
            return sErrMsg;
        }
        /// <summary>
        /// Like ChangeAndConfirm, but the number of tries comes from a per-project wait time in
        /// seconds.
        /// </summary>
        public static string ChangeAndConfirmCustom(string sProjectTopDir, SqlConnection cn, string sSQLChange, string sSQLConfirm, int nCountTarget)
        {   string sErrMsg = "";
            try
            {   int iSecond;
                // The value comes from FileFolderUtils for the project directory, and any error
                // there ends the routine.
                sErrMsg = FileFolderUtils.GetSecondsToWaitForImportingTagValueToTable(sProjectTopDir,  out iSecond);
                if (sErrMsg != "") goto tag_WeaveUp;
                // Four tries per second at 250 ms each: 30 seconds gives 120 tries and about 30
                // seconds of waiting.
                sErrMsg = ChangeAndConfirmEx(cn, sSQLChange, sSQLConfirm, nCountTarget, iSecond * 4);
                if (sErrMsg != "") goto tag_WeaveUp;
            }
            catch (Exception Ex)
            {   sErrMsg = Ex.Message + "\r\n" + Ex.StackTrace;
                goto tag_WeaveUp;
            }
        tag_WeaveUp:
            if (!String.IsNullOrEmpty(sErrMsg))
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
    }
}
