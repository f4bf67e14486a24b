/*
 * Post-import migration steps for a project database and discovery and setup of local SQL Server
 * Express instances, all on the partial SQLDBUtils class. Each routine returns an error string
 * that is empty on success, leaves early through goto RETURN_PART, turns exceptions into message
 * plus stack trace, and appends the reflected "Routine=Type.Method" name to any non-empty message.
 * The migration routines are gated by the imported project's build number. They mark RTO models
 * and pick the EO model, seed SigTIDMIDs rows, fill default script, journal and X-file rows, tag
 * .hsc object lists with " (Data Fits)", and copy Setup field values into a model. The instance
 * routines read the 64-bit registry view and fill the shared static m_lstSQLExpressInstanceName
 * and m_dicInstanceHasAOLUserMap, which AddLoginUserForInstance later reads, so
 * GetAllSQLExpressInstacenNames has to run before it.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// Marks models as RTO models and then points Setup.EOModel at one of them. Models whose
        /// run type is EO and whose type is APW, APWZ or BKP get LoadOnce and RunModelInRTOMode
        /// set. Models already flagged for RTO mode are recorded too, but only the non-APW/APWZ/BKP
        /// ones get the UPDATE. The collected MIDs then drive the Setup and RunOrder changes.
        /// </summary>
        public static string FixScheduleForRTOProjectPostImport(float fVer, int iBuildNumebr, SqlConnection cn)
        {


            string sMsg = "";
            string sCli;
            DataTable dt = null;
            List<int> lstEOModelMID = new List<int>();

            try
            {
                // Strict less-than, so a project whose build equals the threshold is left alone;
                // the SigTIDMIDs step below uses less-or-equal instead.
                if (iBuildNumebr < CurVerMigrationUtils.m_BuildNumber_Fix_Schedule_For_Migrated_RTOProject)
                {
                    // Ordering by ModelName decides which MID lands first in lstRTOModelsMID, and
                    // in the multi-model case that first MID becomes the EO model.
                    sCli = "SELECT MID, ModelName, APRunType, RunModelInRTOMode FROM Models ORDER BY ModelName";
                    sMsg = GetCliRS(cn, sCli, out dt);
                    if (sMsg != "")
                    {
                        goto RETURN_PART;
                    }
                    List<string> lstCli = new List<string>();
                    int iMID;
                    string sMIDVal;
                    List<int> lstRTOModelsMID = new List<int>();
                    foreach (DataRow row in dt.Rows)
                    {
                        iMID = (int)row["MID"];
                        sMIDVal = iMID.ToString();
                        ModelTypeEnum eModelType = (ModelTypeEnum)TypeUtils.GetModelType(row["ModelName"].ToString());
                        // The column is unboxed as short before the enum cast; unboxing needs the
                        // exact stored type, so any other column type throws here and the catch
                        // turns it into the returned message.
                        APlusRunType eRunType = (APlusRunType)((short)row["APRunType"]);
                        bool bRunModelInRTOMode = (bool)row["RunModelInRTOMode"];
                        if (eRunType == APlusRunType.EO)
                        {
                            switch (eModelType)
                            {
                                case ModelTypeEnum.APW:
                                case ModelTypeEnum.APWZ:
                                case ModelTypeEnum.BKP:
                                    lstCli.Add("UPDATE Models SET LoadOnce=1, RunModelInRTOMode=1 WHERE MID=" + sMIDVal);
                                    lstRTOModelsMID.Add(iMID);
                                    // continue skips the RunModelInRTOMode check below, so an EO
                                    // APW/APWZ/BKP model is recorded only once.
                                    continue;
                            }

                        }
                        // Example: a non-EO APW model with the flag already set is recorded
                        // without an UPDATE, while a non-EO model of another type with the flag
                        // set is recorded and also gets LoadOnce=1.
                        if (bRunModelInRTOMode)
                        {
                            switch (eModelType)
                            {
                                case ModelTypeEnum.APW:
                                case ModelTypeEnum.APWZ:
                                case ModelTypeEnum.BKP:
                                    break;

                                default:
                                    lstCli.Add("UPDATE Models SET LoadOnce=1, RunModelInRTOMode=1 WHERE MID=" + sMIDVal);
                                    break;
                            }
                            lstRTOModelsMID.Add(iMID);
                        }
                    }
                    // The table is released as soon as its rows are read; setting dt to null keeps
                    // RETURN_PART from disposing it a second time.
                    if (dt != null)
                    {
                        dt.Clear();
                        dt.Dispose();
                        dt = null;
                    }
                    if (lstCli.Count > 0)
                    {
                        // All model updates are sent in one call covering indexes 0 through
                        // Count-1, and they run before any Setup change.
                        sMsg = ExecuteCommandsEx(cn, lstCli.ToArray(), 0, lstCli.Count - 1);
                        if (sMsg != "")
                        {
                            goto RETURN_PART;
                        }
                    }

                    lstCli.Clear();
                    // With no RTO models, sMsg is still empty, so the method reports success
                    // without touching Setup.
                    if (lstRTOModelsMID.Count == 0)
                    {
                        goto RETURN_PART;
                    }
                    // A single RTO model becomes the EO model, the project-wide schedule is
                    // switched on, and the model gets RunOrder 1 while every other model gets 0.
                    // Example: MIDs [7] gives EOModel=7, model 7 RunOrder=1 and all other models
                    // RunOrder=0.
                    if (lstRTOModelsMID.Count == 1)
                    {
                        sMIDVal = lstRTOModelsMID[0].ToString();
                        lstCli.Add("UPDATE Setup SET EOModel=" + sMIDVal + ", EOModelUserEntered=1, UseProjectWideSchedule=1, UseProjectWideScheduleUserEntered=1");
                        lstCli.Add("UPDATE Models SET RunOrder=1 WHERE MID=" + sMIDVal);
                        lstCli.Add("UPDATE Models SET RunOrder=0 WHERE NOT MID=" + sMIDVal);
                    }
                    else
                    {
                        // With several RTO models, the first one by ModelName order is written
                        // only where EOModel is 0, so an EO model already chosen is kept. Example:
                        // [12, 5] sets EOModel=12 only if it is currently 0.
                        sMIDVal = lstRTOModelsMID[0].ToString();
                        lstCli.Add("UPDATE Setup SET EOModel=" + sMIDVal + ", EOModelUserEntered=1 WHERE EOModel=0");
                    }
                    if (lstCli.Count > 0)
                    {
                        sMsg = ExecuteCommandsEx(cn, lstCli.ToArray(), 0, lstCli.Count - 1);
                        if (sMsg != "")
                        {
                        }
                    }

                }



            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            // Common exit: releases the table if an early goto left it open, then tags any message
            // with the routine name.
            RETURN_PART:

            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// For projects whose build is at or below the SigTIDMIDs threshold, collects every model's
        /// MID and calls AddSigTIDMIDsRecords for each one. It stops at the first error, so models
        /// handled earlier keep their inserted rows. A model that already has SigTIDMIDs rows is
        /// skipped inside the callee, so running this again does not duplicate rows.
        /// </summary>
        public static string AddSigTIDMIDsRecordsPostImport(float fVer, int iBuildNumebr, SqlConnection cn)
        {
            string sMsg = "";
            string sCli;
            DataTable dt = null;
            int iMID;
            List<int> lstMID = new List<int>();

            try
            {
                if (iBuildNumebr <= CurVerMigrationUtils.m_BuildNumber_SigTIDMIDsTable_Added)
                {
                    sCli = "SELECT MID FROM Models ORDER BY ModelName";
                    sMsg = GetCliRS(cn, sCli, out dt);
                    if (sMsg != "")
                    {
                        goto RETURN_PART;
                    }
                    // MIDs are copied into a list so the table can be disposed before the
                    // per-model calls open their own result sets.
                    foreach (DataRow row in dt.Rows)
                    {
                        iMID = (int)row["MID"];
                        lstMID.Add(iMID);
                    }
                    if (dt != null)
                    {
                        dt.Clear();
                        dt.Dispose();
                        dt = null;
                    }
                    for (int i = 0; i < lstMID.Count; i++)
                    {
                        sMsg = AddSigTIDMIDsRecords(cn, lstMID[i]);
                        if (sMsg != "")
                        {
                            goto RETURN_PART;
                        }
                    }

                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Seeds the signal-to-tag mapping for one model. When the model has no SigTIDMIDs rows
        /// yet, it creates the Tags rows needed for model-wise signals and checks the Tags total.
        /// It then resolves each signal's TID and inserts one SigTIDMIDs row per model-wise signal,
        /// checking that the model's row count matches.
        /// </summary>
        public static string AddSigTIDMIDsRecords(SqlConnection cn, int iMID)
        {
            string sMsg = "";
            HashSet<string> hsTagsU;
            List<string> lstCli;
            string sCli = "", sCliCount = "", sUDefTagNameToBeAdd;

            try
            {
                sCli = "SELECT COUNT(*) As MyCount FROM SigTIDMIDs WHERE MID=" + iMID.ToString();
                sMsg = CountRs(cn, sCli, out int iRecordsFound);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }
                // Any existing row for this MID counts as done, so the method is idempotent per
                // model and never tops up a partial set.
                if (iRecordsFound > 0)
                {
                    goto RETURN_PART;
                }

                // Runs before both loops that iterate AOLSystemHelper.AOLSignalInDBList.
                sMsg = AOLSystemHelper.InitializeAOLSignalInDB();
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                // Besides the tag names and the TID map, this yields the largest TID before any
                // insert; that value is used later to find the TIDs of the tags added here.
                sMsg = GetTagNamesUAndMaxTID(cn, out hsTagsU, out int iMaxTID, out bool bTagATPForModelWiseSigExist, out Dictionary<string, int> dicTagNameUIDDB);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                // Keys are upper-case signal names, matching the ToUpper lookups below; a
                // model-wise signal without an entry throws KeyNotFoundException, which the catch
                // reports.
                sMsg = NameUtils.GetDefaultSignalTagNames(hsTagsU, out Dictionary<string, string> dicSigNameDefaultTagName);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                lstCli = new List<string>();
                List<string> lstUDefTagNames = new List<string>();
                // TagType value written for every tag this method creates.
                string sATPType = "7";
                foreach (SignalDef sigDef in AOLSystemHelper.AOLSignalInDBList)
                {
                    if (sigDef.IsModelWise)
                    {
                        sUDefTagNameToBeAdd = dicSigNameDefaultTagName[sigDef.SigName.ToUpper()];
                        // A tag is added when the flag is false, or when its default name is not
                        // among the values of m_dicModelWiseSigNameUDefTagName.
                        if (!bTagATPForModelWiseSigExist || !AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.ContainsValue(sUDefTagNameToBeAdd))
                        {
                            sCli = "INSERT INTO Tags (TagName, TagType, Description, PhysicalTypeDisplayName) VALUES('" + sUDefTagNameToBeAdd + "', " + sATPType + ", '" + sigDef.Prompt + "', 'Dimensionles')";
                            lstCli.Add(sCli);
                        }
                    }
                }
                string[] sCommands = lstCli.ToArray();
                sMsg = ExecuteCommandsEx(cn, sCommands, 0, lstCli.Count - 1);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                // Expected Tags total is the prior count plus the inserts, plus the dictionary
                // size when the flag is set. Example: 40 existing and 3 inserted gives 43; with
                // the flag set, 1 inserted and 2 dictionary entries gives 40+1+2=43.
                int iNumberOfTagsToBeExpected = hsTagsU.Count + lstCli.Count;
                if (bTagATPForModelWiseSigExist)
                {
                    iNumberOfTagsToBeExpected += AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.Count;
                }

                sCliCount = "SELECT COUNT(*) As MyCount FROM Tags";
                // Called with an empty command string, the Tags count query and the expected
                // total; a non-empty result ends the method before any SigTIDMIDs rows are
                // written.
                sMsg = ChangeAndConfirm(cn, "", sCliCount, iNumberOfTagsToBeExpected);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }
                // Uses the pre-insert maximum TID to build a name-to-TID map for the tags added
                // above; the lookup further down upper-cases the name, so keys are expected in
                // upper case.
                sMsg = GetTagNameUTIDs(cn, iMaxTID, out Dictionary<string, int> dicTagNameUIDNew);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                lstCli.Clear();
                string sMID = iMID.ToString();
                string sTID;
                foreach (SignalDef sigDef in AOLSystemHelper.AOLSignalInDBList)
                {
                    if (sigDef.IsModelWise)
                    {
                        sUDefTagNameToBeAdd = dicSigNameDefaultTagName[sigDef.SigName.ToUpper()];

                        // With the flag set, the TID comes from the pre-existing map under the
                        // signal's DefaultTagName; otherwise it comes from the new map under the
                        // default tag name chosen by upper-case signal name.
                        if (bTagATPForModelWiseSigExist)
                        {
                            sTID = dicTagNameUIDDB[sigDef.DefaultTagName].ToString();
                            sCli = "INSERT INTO SigTIDMIDs (SigName, Description, MID, TID) VALUES('" + sigDef.SigName + "', '" + sigDef.Prompt + "', " + sMID + ", " + sTID + ")";
                        }
                        else
                        {
                            sTID = dicTagNameUIDNew[dicSigNameDefaultTagName[sigDef.SigName.ToUpper()].ToUpper()].ToString();
                            sCli = "INSERT INTO SigTIDMIDs (SigName, Description, MID, TID) VALUES('" + sigDef.SigName + "', '" + sigDef.Prompt + "', " + sMID + ", " + sTID + ")";
                        }
                        lstCli.Add(sCli);
                    }
                }
                sCommands = lstCli.ToArray();
                sMsg = ExecuteCommandsEx(cn, sCommands, 0, lstCli.Count - 1);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                // The model had zero rows before this run, so its row count must now equal the
                // number of inserts.
                iNumberOfTagsToBeExpected = lstCli.Count;

                sCliCount = "SELECT COUNT(*) As MyCount FROM SigTIDMIDs WHERE MID=" + sMID;
                sMsg = ChangeAndConfirm(cn, "", sCliCount, iNumberOfTagsToBeExpected);
                if (sMsg != "")
                {
                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        /// <summary>
        /// Resolves the model's MID from its name and runs AddCRJXRecords for that one model.
        /// </summary>
        public static string AddCRJXRecordsForAModel(SqlConnection cn, string sModelName)
        {
            string sMsg = "";
            List<int> lstModelsMID;

            try
            {
                sMsg = GetMIDByModelName(cn, sModelName, out int iMID);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                lstModelsMID = new List<int>() { iMID };

                sMsg = AddCRJXRecords(cn, lstModelsMID);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Fills default rows for CaseScripts, ReadSupScripts, Journals and XFiles in that order,
        /// each from its own name list in AOLSystemHelper. It stops at the first table that fails,
        /// so earlier tables keep their new rows.
        /// </summary>
        public static string AddCRJXRecords(SqlConnection cn, List<int> lstMID)
        {
            string sMsg = "";

            try
            {
                sMsg = AddMissingRecordsForACRJXTable(cn, "CaseScripts", lstMID, AOLSystemHelper.m_lstCaseScriptName);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }


                sMsg = AddMissingRecordsForACRJXTable(cn, "ReadSupScripts", lstMID, AOLSystemHelper.m_lstReadSupScriptName);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                sMsg = AddMissingRecordsForACRJXTable(cn, "Journals", lstMID, AOLSystemHelper.m_lstJournalName);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }

                sMsg = AddMissingRecordsForACRJXTable(cn, "XFiles", lstMID, AOLSystemHelper.m_lstXFileName);
                if (sMsg != "")
                {
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Gives every listed model that has no rows in the table one row per entry of lstName. IDs
        /// run 10, 20, 30 in list order, and the inserts for all models go out in one batch after
        /// the loop. For the Journals table, each newly filled model's row count is then checked
        /// and DefaultJournals runs for it.
        /// </summary>
        private static string AddMissingRecordsForACRJXTable(SqlConnection cn, string sTableName, List<int> lstMID, List<string> lstName)
        {
            string sMsg = "";
            string sCliCount;
            DataTable dt = null;
            List<string> lstCli = new List<string>();

            try
            {
                // An empty MID list returns success without querying the database.
                if (lstMID.Count == 0)
                {
                    goto RETURN_PART;
                }
                int iRecordsFound;
                string sMIDVal;
                List<int> lstModelsNeedToBeDefaultedForJournals = new List<int>();
                lstCli.Clear();
                foreach (int iMID in lstMID)
                {
                    sMIDVal = iMID.ToString();
                    sCliCount = "SELECT COUNT(*) As MyCount FROM " + sTableName + " WHERE MID=" + sMIDVal;
                    sMsg = CountRs(cn, sCliCount, out iRecordsFound);
                    if (sMsg != "")
                    {
                        goto RETURN_PART;
                    }
                    // A model with even one existing row is skipped entirely, not completed.
                    if (iRecordsFound > 0)
                    {
                        continue;
                    }

                    // Filled for every table name, but read only in the Journals branch below.
                    lstModelsNeedToBeDefaultedForJournals.Add(iMID);
                    for (int j = 0; j < lstName.Count; j++)
                    {
                        // Example: names [A, B, C] and MID 4 give rows (A,10,4), (B,20,4) and
                        // (C,30,4); names are embedded between quotes as given.
                        lstCli.Add("INSERT INTO " + sTableName + " (Name, ID, MID) VALUES ('" + lstName[j] + "', " + ((j + 1) * 10).ToString() + ", " + sMIDVal + ")");
                    }
                }
                sMsg = ExecuteCommandsEx(cn, lstCli.ToArray(), 0, lstCli.Count - 1);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                // Case-insensitive comparison, so "journals" also takes this branch.
                if (string.Compare(sTableName, "Journals", true) == 0)
                {
                    foreach (int iMID in lstModelsNeedToBeDefaultedForJournals)
                    {
                        sMIDVal = iMID.ToString();
                        sCliCount = "SELECT COUNT(*) As MyCount FROM " + sTableName + " WHERE MID=" + sMIDVal;
                        // DefaultJournals runs only after the model's Journals count equals the
                        // number of names just inserted for it.
                        sMsg = ChangeAndConfirm(cn, "", sCliCount, lstName.Count);
                        if (sMsg != "")
                        {
                            goto RETURN_PART;
                        }

                        sMsg = DefaultJournals(cn, sMIDVal);
                        if (sMsg != "")
                        {
                            goto RETURN_PART;
                        }
                    }

                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Finds models whose name ends in ".hsc" and rewrites their stored ObjectList. The list is
        /// held with AOLConstants.SemicolonReplacement as separator and is split on semicolons for
        /// processing. Every entry except Simulation, Case_Optimizer, or anything already
        /// containing '(' gets " (Data Fits)" appended, and changed lists are written back in one
        /// ExecuteCommands call.
        /// </summary>
        public static string AddDataFitSuffixAfterProjectImport(SqlConnection cn)
        {
            string sMsg = "";
            string sTobeProcessed;
            List<string> lstCli;
            string sCli;
            int iMID;
            string[] sSplitArray4Search;
            string sObjectListForSearch;
            DataTable dt = null;

            try
            {
                sCli = "SELECT MID, ObjectList FROM Models WHERE ModelName LIKE '%.hsc' ORDER BY ModelName";
                sMsg = GetCliRS(cn, sCli, out dt);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                if (dt.Rows.Count == 0)
                {
                    goto RETURN_PART;
                }

                lstCli = new List<string>();
                bool bChanged;
                foreach (DataRow row in dt.Rows)
                {
                    if (row["ObjectList"] == DBNull.Value)
                    {
                        continue;
                    }
                    sTobeProcessed = row["ObjectList"].ToString();
                    if (string.IsNullOrWhiteSpace(sTobeProcessed))
                    {
                        continue;
                    }

                    sTobeProcessed = sTobeProcessed.Trim().Replace(AOLConstants.SemicolonReplacement, AOLConstants.StringSemicolon);
                    // Also skips a list with no separator or with a leading separator (index 0),
                    // so a single-entry list is never suffixed. Example: "Pump" is skipped, while
                    // "Pump;Valve" is processed.
                    if (sTobeProcessed.IndexOf(AOLConstants.StringSemicolon) <= 0)
                    {
                        continue;
                    }

                    sSplitArray4Search = sTobeProcessed.Split(AOLConstants.CharArraySemicolon);
                    bChanged = false;
                    for (int i = 0; i < sSplitArray4Search.Length; i++)
                    {
                        sObjectListForSearch = sSplitArray4Search[i].Trim();
                        // Entries that already contain '(' are left alone, which includes ones
                        // suffixed by an earlier run, so repeating the import step does not append
                        // the suffix twice.
                        if (string.Compare(sObjectListForSearch, AOLConstants.Simulation, true) == 0 ||
                            string.Compare(sObjectListForSearch, AOLConstants.Case_Optimizer, true) == 0 ||
                            sObjectListForSearch.IndexOf('(') >= 0)
                        {
                            continue;
                        }
                        // Example: "Simulation;Pump A" becomes "Simulation" and "Pump A (Data
                        // Fits)"; the entry is also trimmed.
                        sSplitArray4Search[i] = sObjectListForSearch + " (Data Fits)";
                        bChanged = true;
                    }
                    // Rows with no suffixed entry get no UPDATE.
                    if (!bChanged)
                    {
                        continue;
                    }
                    iMID = (int)row["MID"];
                    // Rejoins with the stored separator token rather than ';', and doubles single
                    // quotes so the value stays a valid SQL literal.
                    lstCli.Add("UPDATE Models SET ObjectList='" + string.Join(AOLConstants.SemicolonReplacement, sSplitArray4Search).Replace("'", "''") + "' WHERE MID =" + iMID.ToString());
                }
                if (lstCli.Count == 0)
                {
                    goto RETURN_PART;
                }

                sMsg = ExecuteCommands(cn, lstCli.ToArray());
                if (sMsg.Length > 0)
                {
                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }


            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        /// <summary>
        /// Overload that takes a temporary database name, validates it with CheckTempDBNameU, looks
        /// up that database's open connection in m_dicTempDBNameUCN and forwards to the connection
        /// overload.
        /// </summary>
        public static string UpdateModelsForFieldsMigratedFromSetup(string sMSDBPathName, string sTempDBNameU, string sPw, string sRTOModelName, List<Tuple<string, string>> lstFieldNameValueFromSetupToModels)
        {
            string sMsg = "";

            try
            {
                sMsg = CheckTempDBNameU(sTempDBNameU);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }
                // The dictionary indexer throws KeyNotFoundException if the name is absent, and
                // the catch turns that into the returned message.
                sMsg = UpdateModelsForFieldsMigratedFromSetup(m_dicTempDBNameUCN[sTempDBNameU], sRTOModelName, lstFieldNameValueFromSetupToModels);
                if (sMsg != "")
                {
                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;

        }
        /// <summary>
        /// Writes the given field/value pairs into the Models row named sRTOModelName with one
        /// parameterized UPDATE, after checking every field name against the Models metadata in
        /// dicAOLFieldInfo. It then looks up that model's MID and stores it as EOModel in Setup.
        /// </summary>
        public static string UpdateModelsForFieldsMigratedFromSetup(SqlConnection cn, string sRTOModelName, List<Tuple<string, string>> lstFieldNameValueFromSetupToModels)
        {
            string sMsg = "";
            string sCli;

            AOLTableInfo tableInfo;
            string sTableName, sTableToBeAccessed;
            string l_FieldName, l_FieldNameU;
            short l_FieldDataTypeID;

            List<string> lstUpdateFields = new List<string>();
            List<SqlParameter> lstUpdateParams = new List<SqlParameter>();
            string sParamName;

            string l_FieldValue;
            try
            {
                // A null or empty model name returns success without any change.
                if (string.IsNullOrEmpty(sRTOModelName))
                {
                    goto RETURN_PART;
                }

                sTableName = "Models";
                // Table and field metadata keys are upper case, so names are upper-cased only for
                // the lookup while the original spelling goes into the SQL.
                sTableToBeAccessed = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableToBeAccessed))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName);
                    goto RETURN_PART;
                }
                tableInfo = AOLSystemHelper.dicAOLTableInfo[sTableToBeAccessed];

                foreach (Tuple<string, string> chk in lstFieldNameValueFromSetupToModels)
                {
                    l_FieldName = chk.Item1;
                    l_FieldNameU = l_FieldName.ToUpper();
                    // One unrecognized field aborts before anything is written.
                    if (!tableInfo.dicAOLFieldInfo.ContainsKey(l_FieldNameU))
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.FieldNameIsNotRecognizedForTable, l_FieldName, sTableName);
                        goto RETURN_PART;
                    }
                    l_FieldDataTypeID = tableInfo.dicAOLFieldInfo[l_FieldNameU].DataTypeID;
                    l_FieldValue = chk.Item2;
                    // Parameter names come from the running count, giving @p0, @p1 and so on, one
                    // per field.
                    sParamName = "@p" + lstUpdateParams.Count.ToString();

                    // Values for DataTypeID 3 through 6 are passed untrimmed with null turned into
                    // "". For every other type the value is trimmed, and null or the text "NULL"
                    // in any case becomes DBNull.
                    if (l_FieldDataTypeID >= 3 && l_FieldDataTypeID <= 6)
                    {
                        lstUpdateFields.Add(l_FieldName + "=" + sParamName);
                        lstUpdateParams.Add(new SqlParameter(sParamName, l_FieldValue ?? ""));
                    }
                    else
                    {
                        lstUpdateFields.Add(l_FieldName + "=" + sParamName);
                        if (l_FieldValue == null || string.Equals(l_FieldValue.Trim(), "NULL", StringComparison.OrdinalIgnoreCase))
                        {
                            lstUpdateParams.Add(new SqlParameter(sParamName, DBNull.Value));
                        }
                        else
                        {
                            lstUpdateParams.Add(new SqlParameter(sParamName, l_FieldValue.Trim()));
                        }
                    }

                }
                if (lstUpdateFields.Count > 0)
                {
                    // Example: [("A","x"), ("B"," null ")] with B outside types 3–6 gives "UPDATE
                    // Models SET A=@p0,B=@p1 WHERE ModelName=@ModelName", with @p0="x" and
                    // @p1=DBNull.
                    sCli = "UPDATE " + sTableName + " SET " + string.Join(",", lstUpdateFields) + " WHERE ModelName=@ModelName";
                    using (SqlCommand cmd = new SqlCommand(sCli, cn))
                    {
                        cmd.Parameters.AddRange(lstUpdateParams.ToArray());
                        cmd.Parameters.Add(new SqlParameter("@ModelName", sRTOModelName));
                        // The affected-row count is not read; a missing model shows up in the MID
                        // lookup that follows.
                        cmd.ExecuteNonQuery();
                    }
                }


                // Single quotes in the name are doubled for the literal.
                sCli = "SELECT MID FROM Models WHERE ModelName='" + sRTOModelName.Replace("'", "''") + "'";
                sMsg = GetConfigInfo(cn, sCli, out object objVal);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }
                if (objVal == null || objVal == DBNull.Value)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveMIDForTheGivenModelName, sRTOModelName);
                    goto RETURN_PART;
                }
                // Unboxing requires the MID column to be int; any other type throws into the
                // catch.
                int iMID = (int)objVal;
                // No WHERE clause, so every Setup row gets this EOModel.
                sCli = "UPDATE Setup SET EOModel=" + iMID.ToString();
                sMsg = ExecuteNonQuery(cn, sCli);
                if (sMsg.Length > 0)
                {
                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Reports whether the registry key for the local instance name exists under
        /// HKLM\SOFTWARE\Microsoft\Microsoft SQL Server. A missing key is not an error: bExists
        /// stays false and the message stays empty.
        /// </summary>
        public static string SQLExpressInstanaceExists(out bool bExists)
        {
            string sMsg = "";
            bExists = false;

            try
            {
                RegistryKey key;
                sMsg = GetLocalDBInstanaceName(out string sLocalInstanceName);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }


                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + sLocalInstanceName);
                if (key == null)
                {
                    goto RETURN_PART;
                }
                bExists = true;


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Stores in m_IsLocalSystem whether the current Windows identity belongs to the built-in
        /// Administrators role; the only message returned is one from an exception.
        /// </summary>
        public static string CheckIfSystemUser()
        {
            string sMsg = string.Empty;

            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    WindowsPrincipal principal = new WindowsPrincipal(identity);
                    m_IsLocalSystem = principal.IsInRole(WindowsBuiltInRole.Administrator);
                }


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Runs the instance scan in list mode, appending every qualifying instance to the shared
        /// m_lstSQLExpressInstanceName and recording in m_dicInstanceHasAOLUserMap whether the
        /// login exists on it.
        /// </summary>
        public static string GetAllSQLExpressInstacenNames()
        {
            string sMsg = string.Empty;
            string sFirstSelectedInstance = "";

            try
            {
                sMsg = GetSQLExpressInstacenNames(out sFirstSelectedInstance, m_lstSQLExpressInstanceName, m_dicInstanceHasAOLUserMap);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        public static string GetSelectedSQLExpressInstacenName(out string sSelectedSQLExpressInstacenName)
        {
            string sMsg = string.Empty;
            sSelectedSQLExpressInstacenName = "";

            try
            {
                // Passing null collections selects first-match mode, which returns only the first
                // qualifying instance that already has the login.
                sMsg = GetSQLExpressInstacenNames(out sSelectedSQLExpressInstacenName, null, null);
                if (sMsg != "")
                {
                    goto RETURN_PART;
                }


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Scans the installed SQL Server instances in the 64-bit registry view. An instance
        /// qualifies when it is listed in InstalledInstances, is mapped under Instance Names\SQL,
        /// has CurrentVersion and Setup keys, has EditionType "Express Edition" (case-insensitive)
        /// and a CurrentVersion starting with "12.0". In first-match mode it returns the first
        /// qualifying instance that has the ATAOLUser2 login. In list mode it appends every
        /// qualifying instance and records whether the login exists on each.
        /// </summary>
        public static string GetSQLExpressInstacenNames(out string sFirstSelectedInstance, List<string> lstSQLExpressInstanceName, Dictionary<string, bool> dicInstanceHasAOLUserMap)
        {
            string sMsg = string.Empty;
            string sVersion = string.Empty;
            string sSQLExpressVersionMinorDesired = string.Empty;
            //Same for 32 bit-and-64 Bit machines
            RegistryKey hklmLocalMachine;
            RegistryKey engineRootKey;
            RegistryKey instanceRootKey, baseKey, setupKey;
            object objInstanceNames;
            object objSQLInstanceName;
            bool bAOLUserExists = false;
            sFirstSelectedInstance = "";
            try
            {
                // The mode depends only on whether the list is null; in list mode the dictionary
                // is written too, so both must be supplied together.
                bool bFirstTime = lstSQLExpressInstanceName == null;
                // Forces the 64-bit view so the same keys are read whether the process runs as
                // 32-bit or 64-bit.
                hklmLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (hklmLocalMachine == null)
                {
                    goto RETURN_PART;
                }
                engineRootKey = hklmLocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
                if (engineRootKey == null)
                {
                    goto RETURN_PART;
                }
                // InstalledInstances is a multi-string value and is cast to string[] in the loop.
                objInstanceNames = engineRootKey.GetValue("InstalledInstances");
                instanceRootKey = engineRootKey.OpenSubKey(@"Instance Names\SQL");
                if (objInstanceNames == null || instanceRootKey == null)
                {
                    goto RETURN_PART;
                }
                //Each row is an instance name
                foreach (string sInstanceName in (string[])objInstanceNames)
                {
                    // The mapped value is the instance's key name under the engine root, used to
                    // build the CurrentVersion and Setup paths; an instance without a mapping is
                    // skipped.
                    objSQLInstanceName = instanceRootKey.GetValue(sInstanceName);
                    if (objSQLInstanceName == null)
                    {
                        continue;
                    }
                    baseKey = engineRootKey.OpenSubKey(objSQLInstanceName.ToString() + @"\MSSQLServer\CurrentVersion");
                    setupKey = engineRootKey.OpenSubKey(objSQLInstanceName.ToString() + @"\Setup");
                    if (baseKey == null || setupKey == null)
                    {
                        continue;
                    }
                    sVersion = (string)baseKey.GetValue("CurrentVersion");
                    if (!string.Equals((string)setupKey.GetValue("EditionType"), "Express Edition", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }
                    // A prefix test, so "12.0.2000.8" qualifies while "13.0.1601.5" does not.
                    if (string.IsNullOrEmpty(sVersion) || !sVersion.StartsWith("12.0"))
                    {
                        continue;
                    }

                    // Opens a connection to each qualifying instance; an error from any one
                    // instance ends the whole scan, keeping the entries already added.
                    sMsg = CheckAOLUserExisting(sInstanceName, out bAOLUserExists);
                    if (sMsg.Length > 0)
                    {
                        goto RETURN_PART;
                    }

                    // In first-match mode, instances without the login are skipped and the first
                    // one that has it ends the scan.
                    if (bFirstTime)
                    {
                        if (!bAOLUserExists)
                        {
                            continue;
                        }
                        sFirstSelectedInstance = sInstanceName;
                        goto RETURN_PART;
                    }
                    lstSQLExpressInstanceName.Add(sInstanceName);
                    // The indexer overwrites an existing entry instead of throwing on a repeated
                    // name.
                    dicInstanceHasAOLUserMap[sInstanceName] = bAOLUserExists;
                }


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Walks the cached instance list, which GetAllSQLExpressInstacenNames fills, and runs the
        /// login setup on the entry matching SQLExpressInstanceName case-insensitively. An empty
        /// list returns success with no action.
        /// </summary>
        public static string AddLoginUserForInstance()
        {
            string sMsg = string.Empty;

            try
            {
                if (m_lstSQLExpressInstanceName.Count == 0)
                {
                    goto RETURN_PART;
                }

                foreach (string sInstance in m_lstSQLExpressInstanceName)
                {
                    if (sInstance.ToUpper() != SQLExpressInstanceName.ToUpper())
                    {
                        continue;
                    }

                    CheckAndSetLoginForSpecifiedInstance(sInstance);

                }
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Connects to master on the local named instance with Windows authentication and adds NT
        /// AUTHORITY\SYSTEM to the sysadmin server role. It then looks up the ATAOLUser2 login;
        /// when none exists it creates it as a SQL login with default database master and adds it
        /// to sysadmin. When more than one matching row comes back, it returns an empty message
        /// without changes.
        /// </summary>
        public static string CheckAndSetLoginForSpecifiedInstance(string sInstanceName)
        {
            string sMsg = string.Empty;
            string sConnString = string.Empty;
            string sCli;
            SqlConnection cn = null;
            DataTable dt = null;

            try
            {
                // ".\" addresses a named instance on this machine, and Integrated Security runs
                // the statements as the current Windows account.
                sConnString = @"Server=.\" + sInstanceName + ";Integrated Security=true;database=master";

                cn = new System.Data.SqlClient.SqlConnection(sConnString);
                cn.Open();
                sCli = string.Format("selecT * from sys.sql_logins where name='{0}'", @"NT AUTHORITY\SYSTEM");
                sMsg = GetCliRS(cn, sCli, out dt);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                // sp_addsrvrolemember adds the login to the fixed server role named in its second
                // argument.
                sCli = string.Format(@"exec sp_addsrvrolemember '{0}', 'sysadmin'", @"NT AUTHORITY\SYSTEM");

                sMsg = ExecuteNonQuery(cn, sCli);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                sCli = string.Format("selecT * from sys.sql_logins where name='{0}'", ATAOLUser2);
                sMsg = GetCliRS(cn, sCli, out dt);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                if (dt.Rows.Count > 1)
                {
                    goto RETURN_PART;
                }
                if (dt.Rows.Count == 0)
                {
                    sCli = string.Format("create login {0} with password='{1}', default_database=master", ATAOLUser2, ATAOLUser2Pair);
                    sMsg = ExecuteNonQuery(cn, sCli);
                    if (sMsg.Length > 0)
                    {
                        goto RETURN_PART;
                    }
                    sCli = string.Format(@"exec sp_addsrvrolemember '{0}', 'sysadmin'", ATAOLUser2);
                    sMsg = ExecuteNonQuery(cn, sCli);
                    if (sMsg.Length > 0)
                    {
                    }
                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            // After an error, the result of closing the connection is ignored so the first message
            // is kept; after success, a failure to close becomes the returned message.
            RETURN_PART:

            if (sMsg.Length > 0)
            {
                CloseDBConnection(ref cn);
            }
            else
            {
                sMsg = CloseDBConnection(ref cn);
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Uses SQL Server Management Objects to check the ATAOLUser2 login on the local named
        /// instance. When the login is absent, it creates it as a SQL login with password policy
        /// enforced and expiration off, then adds it to sysadmin.
        /// </summary>
        public static string CheckAndSetLoginForSpecifiedInstanceSMO(string sInstanceName)
        {
            string sMsg = string.Empty;

            try
            {
                Server myServer = new Server(@".\" + sInstanceName);
                if (myServer != null && myServer.Logins[ATAOLUser2] == null)
                {
                    Login login = new Login(myServer, ATAOLUser2);
                    login.LoginType = LoginType.SqlLogin;
                    login.PasswordPolicyEnforced = true;
                    login.PasswordExpirationEnabled = false;
                    login.Create(ATAOLUser2Pair);
                    login.AddToRole("sysadmin");
                }

            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }
        /// <summary>
        /// Sets bHasUser only when exactly one ATAOLUser2 row is found in sys.sql_logins. Zero
        /// rows, or more than one, leave it false with an empty message. Errors come back in the
        /// message with bHasUser false, and the connection is closed with the same
        /// keep-the-first-error rule as the login setup.
        /// </summary>
        public static string CheckAOLUserExisting(string sInstanceName, out bool bHasUser)
        {
            string sMsg = string.Empty;
            string sConnString = string.Empty;
            string sCli;
            SqlConnection cn = null;
            DataTable dt = null;
            bHasUser = false;

            try
            {
                sConnString = @"Server=.\" + sInstanceName + ";Integrated Security=true;database=master";



                cn = new System.Data.SqlClient.SqlConnection(sConnString);
                cn.Open();
                sCli = string.Format("selecT * from sys.sql_logins where name='{0}'", ATAOLUser2);
                sMsg = GetCliRS(cn, sCli, out dt);
                if (sMsg.Length > 0)
                {
                    goto RETURN_PART;
                }
                if (dt.Rows.Count > 1)
                {
                    goto RETURN_PART;
                }
                if (dt.Rows.Count == 1)
                {
                    bHasUser = true;
                }


            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            RETURN_PART:

            if (sMsg.Length > 0)
            {
                CloseDBConnection(ref cn);
            }
            else
            {
                sMsg = CloseDBConnection(ref cn);
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

    }
}
