/*
 * Decides whether a project database needs migrating to the current structure, and records the
 * build number the database was brought up to. Progress is tracked as a build number stored in one
 * keyed entry inside the Setup table's Miscellaneous text. GetV12CurVerMigrationNeeds attaches the
 * database, reads that text and compares the build parsed by ExtractBuildNumber and
 * ExtractValueFromSetupMisc against the last structural-change threshold. UpdateBuildNumber and
 * UpdateSetupMisc write the entry back. Every method returns an empty string on success or an
 * error message, and each level that passes a message upward appends its own Routine line, so a
 * failure reports the whole call chain.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using static WelraRel.FileNames;
using static WelraRel.SQLDBUtils;
using static WelraRel.VersionHelper;

namespace WelraRel
{
    public class CurVerMigrationUtils
    {
        public static bool m_SkipAITablesDuringMigration = false;
        /// <summary>
        /// Databases whose stored build is below this value (358) are reported as needing
        /// migration, both by GetV12CurVerMigrationNeeds and by the version-and-build overload of
        /// GetVCurVerMigrationNeeds; a build of exactly 358 counts as current.
        /// </summary>
        public static int m_BuildNumberOfLastDBStructuralChange = 358;
        /// <summary>
        /// Build thresholds named after the change each one gates; several share a value, such as
        /// the three set to 245. Within this class only m_BuildNumberOfLastDBStructuralChange and
        /// m_BuildNumberSigTIDsTableSplitIsNeeded are read.
        /// </summary>
        public static int m_BuildNumber_Add_2_DummyFieldsToVariables = 358;
        public static int m_BuildNumber_SetExclInTransferToFalseFor_TrainingObjTags_Include = 348;
        public static int m_BuildNumber_Default_ParallelCalculations_To_True = 343;
        public static int m_BuildNumber_Add_ValidWeight_NumTry_TryCycle = 340;
        public static int m_BuildNumber_ChangeResetBaseSpecDefault = 335;
        public static int m_BuildNumber_Default_ExecutionInterval_FitType_ActivationFunction = 315;
        public static int m_BuildNumber_Add_UOM_For_AU = 300;
        public static int m_BuildNumber_DBChangesFor_AI = 298;
        public static int m_BuildNumber_Add_HSCZ = 293;
        public static int m_BuildNumber_SinglePointToleranceDefault = 290;
        public static int m_BuildNumber_AbsorbSimulator_UOMCHanges = 285;
        public static int m_BuildNumber_Add_ImportInfoFromAIModel = 275;
        public static int m_BuildNumber_Add_NameField_To_PatternTagsMatchs = 267;
        public static int m_BuildNumber_Changed_Default_MaxRemainingoints = 266;
        public static int m_BuildNumber_Add_MinOverallTolerance = 263;
        public static int m_BuildNumber_AddedMoreFieldsForPatternSearch = 260;
        public static int m_BuildNumber_Updated_Setup_DCRuns = 258;
        public static int m_BuildNumber_Added_3_PatternTables = 257;
        public static int m_BuildNumber_MoreFieldsForDCRunTable = 255;
        public static int m_BuildNumber_Added_4_Fields_To_Setup = 254;
        public static int m_BuildNumber_CascadeDeletion_BadDataSliceTags = 250;
        public static int m_BuildNumber_Fix_Schedule_For_Migrated_RTOProject = 245;
        public static int m_BuildNumber_Add_2_Fields_For_TrainingObjects_Table = 245;
        public static int m_BuildNumber_BadDataSlicesBadDataSliceTagsTables_Added = 242;
        public static int m_BuildNumber_SigTIDMIDsTable_Added = 245;
        /// <summary>
        /// Compared with less-or-equal, so a dump stamped with build 237 still gets the SigTIDs
        /// split, while build 238 does not.
        /// </summary>
        public static int m_BuildNumberSigTIDsTableSplitIsNeeded = 237;
        /// <summary>
        /// Master switch: when false, both GetVCurVerMigrationNeeds overloads and
        /// GetV12AddMIDToCRJXFlag report no need, and GetSplitSigTIDsTableFlag falls back to the
        /// version test alone.
        /// </summary>
        public static bool m_CurVerMigrationActive = true;

        /// <summary>
        /// Entry point for an existing database. When migration is active it hands all the work to
        /// GetV12CurVerMigrationNeeds, which attaches the database and reads its stored build;
        /// otherwise bNeeded stays false and iBuildNumber stays 0.
        /// </summary>
        public static string GetVCurVerMigrationNeeds(bool bUseProjectForDBName, string sProjectName,
            string sConfigDataFilePathName, out bool bNeeded, out int iBuildNumber)
        {
            string sMessage = "";
            bNeeded = false;
            iBuildNumber = 0;
            try
            {
                if (!m_CurVerMigrationActive)
                    goto L_0;
                sMessage = GetV12CurVerMigrationNeeds(bUseProjectForDBName,
                    sProjectName, sConfigDataFilePathName, out bNeeded, out iBuildNumber);
                if (sMessage != "")
                    goto L_0;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Reached both on early exits and after the catch, so any message, whether passed up
            // or caught here, gets this routine's name appended exactly once.
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Decides from values already known, such as those read from a dump, without opening a
        /// database. The version must equal the internal version exactly as a float. For that
        /// version, build 350 gives true and build 358 gives false; any other version gives false.
        /// </summary>
        public static string GetVCurVerMigrationNeeds(float fVer, int iBuildNumber, out bool bNeeded)
        {
            string sMessage = "";
            bNeeded = false;
            try
            {
                bNeeded = m_CurVerMigrationActive && fVer == VersionHelper.InternalVersionInFloat &&
                    iBuildNumber < m_BuildNumberOfLastDBStructuralChange;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Parses the build number out of Miscellaneous text. Absent text, a missing BuildNumber
        /// key, or a key with nothing after it all leave iBuildNumber at 0 with no message, which
        /// GetV12CurVerMigrationNeeds then treats as below 358. Only a value that is present but
        /// not an integer produces an error.
        /// </summary>
        public static string ExtractBuildNumber(string sMiscellaneous, out int iBuildNumber)
        {
            string sMessage = "";
            iBuildNumber = 0;
            try
            {
                if (string.IsNullOrWhiteSpace(sMiscellaneous))
                    goto L_0;
                sMiscellaneous = sMiscellaneous.Trim();
                string sBuild;
                sMessage = ExtractValueFromSetupMisc(sMiscellaneous, "BuildNumber", 
                    out sBuild);
                if (sMessage != "")
                    goto L_0;
                if (string.IsNullOrEmpty(sBuild))
                    goto L_0;
                // On failure TryParse resets iBuildNumber to 0, so the message is the only sign of
                // the bad value.
                if (!int.TryParse(sBuild, out iBuildNumber))
                    sMessage = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sBuild);
            }
            catch(Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Finds one entry in Miscellaneous text split on AOLConstants.CharArrayVerticalBar, where
        /// a keyed entry is the key followed by AOLConstants.StringColon and then the value. The
        /// key is matched case-insensitively at the start of an entry, and the first match wins.
        /// With an empty key it instead returns the first entry that contains no colon. When
        /// nothing matches, sValue stays empty and no message is returned.
        /// </summary>
        public static string ExtractValueFromSetupMisc(string sMiscellaneous, string sKey,
            out string sValue)
        {
            string sMessage = "";
            sValue = "";
            try
            {
                if (string.IsNullOrWhiteSpace(sMiscellaneous))
                    goto L_0;
                sMiscellaneous = sMiscellaneous.Trim();
                string[] sMiscs = sMiscellaneous.Split(AOLConstants.CharArrayVerticalBar);
                // Including the colon in the prefix stops a key from matching a longer key that
                // merely starts with the same letters, such as BuildNumber against an entry keyed
                // BuildNumberX.
                string sKeyColon = (sKey == "") ? "" : sKey + AOLConstants.StringColon;
                int iLength = sKeyColon.Length;
                for (int ii = 0; ii < sMiscs.Length; ii++)
                {
                    if (sKeyColon == "")
                    {
                        if (sMiscs[ii].IndexOf(AOLConstants.StringColon) >= 0)
                            continue;
                        sValue = sMiscs[ii];
                        goto L_0;
                    }
                    if (sMiscs[ii].StartsWith(sKeyColon, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // An entry holding just the key and colon yields an empty value rather
                        // than an error.
                        if (sMiscs[ii].Length == iLength)
                            goto L_0;
                        sValue = sMiscs[ii].Substring(iLength);
                        goto L_0;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Resolves the temporary database name to its open connection through
        /// SQLDBUtils.m_dicTempDBNameUCN, once CheckTempDBNameU returns no message, and then stamps
        /// the current build into it.
        /// </summary>
        public static string UpdateBuildNumber(string sConfigDataFilePathName, string sTempDBNameU)
        {
            string sMessage = "";
            try
            {
                sMessage = CheckTempDBNameU(sTempDBNameU);
                if (sMessage != "")
                    goto L_0;
                sMessage = UpdateBuildNumber(SQLDBUtils.m_dicTempDBNameUCN[sTempDBNameU]);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

       /// <summary>
       /// Writes VersionHelper.BuildNumber into the BuildNumber entry, which is the value
       /// GetV12CurVerMigrationNeeds later reads to decide whether migration is still needed.
       /// </summary>
       public static string UpdateBuildNumber(SqlConnection cn)
        {
            string sMessage = "";
            try
            {
                sMessage = UpdateSetupMisc(cn, "BuildNumber", VersionHelper.BuildNumber);
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Read-modify-write of a single keyed entry in Setup.Miscellaneous. A null, DBNull or
        /// blank value is replaced by the one new entry. Otherwise the first entry whose start
        /// matches the key case-insensitively is overwritten in place, keeping the order of all
        /// other entries; with no match, the new entry is appended after a separator. For example,
        /// a BuildNumber entry holding 340 becomes one holding 358, while text lacking that key
        /// gains a BuildNumber entry at its end.
        /// </summary>
        public static string UpdateSetupMisc(SqlConnection cn, string sKeyIn, string sValue)
        {
            string sMessage = "";
            string sCommand;
            List<string> lstCommands = new List<string>();
            try
            {
                string sKey = (sKeyIn == "") ? "" : sKeyIn + AOLConstants.StringColon;
                sCommand = "SELECT Miscellaneous FROM Setup";
                sMessage = GetConfigInfo(cn, sCommand, out object oMisc);
                if (sMessage != "")
                    goto L_0;
                string sMiscs;
                if (oMisc == null || oMisc == System.DBNull.Value)
                    sMiscs = sKey + sValue;
                else
                {
                    sMiscs = oMisc.ToString();
                    sMiscs = sMiscs.Trim();
                    if (string.IsNullOrEmpty(sMiscs))
                        sMiscs = sKey + sValue;
                    else
                    {
                        string[] sMiscList = sMiscs.Split(AOLConstants.CharArrayVerticalBar);
                        bool bIntroduced = false;
                        for (int ii = 0; ii < sMiscList.Length; ii++)
                        {
                            // An empty key targets the first entry that has no colon, mirroring
                            // ExtractValueFromSetupMisc, so the two read and write the same slot.
                            if (sKey == "")
                            {
                                if (sMiscList[ii].IndexOf(AOLConstants.StringColon) >= 0)
                                    continue;
                                sMiscList[ii] = sKey + sValue;
                                bIntroduced = true;
                                break;
                            }
                            if (sMiscList[ii].StartsWith(sKey, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sMiscList[ii] = sKey + sValue;
                                bIntroduced = true;
                                break;
                            }
                        }
                        if (!bIntroduced)
                            sMiscs = sMiscs + AOLConstants.StringVerticalBar + sKey + sValue;
                        else
                            sMiscs = string.Join(AOLConstants.StringVerticalBar, sMiscList);
                    }
                }
                // Single quotes are doubled so the text survives as a SQL string literal. The
                // statement has no WHERE clause, so it writes every row of Setup.
                sCommand = "UPDATE Setup SET Miscellaneous='" + sMiscs.Replace("'", "''") + "'";
                lstCommands.Add(sCommand);
                if (lstCommands.Count > 0)
                {
                    sMessage = SQLDBUtils.ExecuteCommandsEx(cn, lstCommands.ToArray(), 0, lstCommands.Count - 1);
                    if (sMessage.Length > 0)
                        goto L_0;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// The split is needed for any dump whose version is below 37.5. While migration is active,
        /// it is also needed for any dump whose build is at or below
        /// m_BuildNumberSigTIDsTableSplitIsNeeded. For example, version 40 with build 237 gives
        /// true, while version 40 with build 240 gives false.
        /// </summary>
        public static string GetSplitSigTIDsTableFlag(float fVersion, int iBuildNumberInDump, out bool bNeeded)
        {
            string sMessage = "";
            bNeeded = false;
            try
            {
                bNeeded = fVersion < 37.5 || (m_CurVerMigrationActive && (iBuildNumberInDump <=
                    m_BuildNumberSigTIDsTableSplitIsNeeded));
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Attaches the database from its existing files and opens a connection. The database is
        /// either named after the project, or named from the data file path for temporary use,
        /// together with the log file path derived from that path. It then reads
        /// Setup.Miscellaneous and compares the stored build with
        /// m_BuildNumberOfLastDBStructuralChange. A null Miscellaneous leaves the build at 0, so
        /// such a database is always reported as needing migration.
        /// </summary>
        public static string GetV12CurVerMigrationNeeds(bool bUseProjectForDBName, string sProjectName, 
            string sConfigDataFilePathName, out bool bNeeded, out int iBuildNumber)
        {
            string sMessage = "";
            SqlConnection cn = null;
            bNeeded = false;
            iBuildNumber = 0;
            try
            {
                if (bUseProjectForDBName)
                {
                    sMessage = CreateSqlDBFromProjectNameExistingFiles(sProjectName, sConfigDataFilePathName);
                    if (sMessage != "")
                        goto L_1;
                    sMessage = ConnectToDBByProjectNameDataFilePathName(sProjectName, sConfigDataFilePathName, out cn);
                    if (sMessage != "")
                        goto L_1;
                }
                else
                {
                    sMessage = GetDBNameByDataFileFullNameForTempUse(
                        sConfigDataFilePathName, out string sDBNameU);
                    if (sMessage != "")
                        goto L_1;
                    sMessage = GetSQLLogFilePathNameFromDataFilePathName(sConfigDataFilePathName, out string sLogFilePathName);
                    if (sMessage != "")
                        goto L_1;
                    sMessage = CreateSqlDBFromDBNameUExistingFiles(sDBNameU, sConfigDataFilePathName, sLogFilePathName);
                    if (sMessage != "")
                        goto L_1;
                    sMessage = ConnectToDBForTempUse(sConfigDataFilePathName, out cn);
                    if (sMessage != "")
                        goto L_1;
                }
                string sCommand = "SELECT Miscellaneous FROM Setup";
                sMessage = GetConfigInfo(cn, sCommand, out object oMisc);
                if (sMessage != "")
                    goto L_1;
                if (oMisc != null && oMisc != DBNull.Value)
                {
                    sMessage = ExtractBuildNumber(oMisc.ToString(), out iBuildNumber);
                    if (sMessage != "")
                        goto L_1;
                }
                bNeeded = iBuildNumber < m_BuildNumberOfLastDBStructuralChange;
            }
            catch(Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Reached on success, on every early exit and after the catch, so the connection is
            // closed whichever way the method ends; cn may still be null here if attaching failed.
            L_1:
            CloseDBConnection(ref cn, true);
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Inspects case-scripts file content: after trimming and dropping blank lines, the flag is
        /// set when the second remaining line lacks the text MID, using a case-sensitive search.
        /// Content with fewer than two non-empty lines produces a message and leaves the flag
        /// false.
        /// </summary>
        public static string GetV12AddMIDToCRJXFlag(string sFileconentCaseScripts, out bool bNeeded)
        {
            string sMessage = "";
            bNeeded = false;
            try
            {
                if (!m_CurVerMigrationActive)
                    goto L_0;
                string s1 = sFileconentCaseScripts.Trim();
                string[] sLines = s1.Split(AOLConstants.StringArrayNewLine, 
                    StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 2)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.FileContentContainsFewerThanTwoLines, s1);
                    goto L_0;
                }
                if (sLines[1].IndexOf("MID") < 0)
                    bNeeded = true;
            }
            catch(Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }
    }
}
