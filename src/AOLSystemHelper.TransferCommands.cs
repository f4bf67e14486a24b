/*
 * Builds lists of SQL command strings that copy rows of project tables into matching tables whose
 * names carry a "text" prefix, such as DCRuns into textDCRuns. Field metadata comes from
 * dicAOLTableInfo, keyed by uppercase table name, and real or double columns are handled apart
 * from the rest. The non-decimal builder emits a DELETE and an INSERT ... SELECT per table. The
 * decimal builders emit an UPDATE that joins each text table to its source on an ID column and
 * casts real/double values to NVARCHAR, so those UPDATEs only reach rows already in the text
 * table, such as rows the INSERTs add. The builders report failure through a returned error string
 * and leave the out array null, while the two single-command helpers at the end throw on an
 * exception instead.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    // 12/11/2018 Converted to C#
    /// <summary>
    /// Public static class for some generic routines for manipulating AOL systems.
    /// </summary>
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Returns in arrFieldName the attribute names of every field of sTableName whose data type
        /// is neither AOL_REAL nor AOL_DOUBLE, which is the complement of the columns the decimal
        /// UPDATE builders handle. The return value is an empty string on success, and otherwise an
        /// error message with the routine name appended. The lookup uses the uppercase name, so
        /// "dcruns" and "DCRuns" find the same entry.
        /// </summary>
        public static string GetAvailableFieldsForATable(string sTableName, out string[] arrFieldName)
        {
            string sErrMsg = "";

            // Assigned before the try so the out parameter is set on every path; the goto and
            // catch paths leave it null.
            arrFieldName = null;

            try
            {
                string sNameInUpper = sTableName.ToUpper();

                if (!dicAOLTableInfo.ContainsKey(sNameInUpper))
                {
                    sErrMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    // Jumps past the array assignment to the shared exit, so the caller sees a
                    // non-empty message and a null array.
                    goto End1;
                }

                AOLTableInfo xAOLTableInfo = dicAOLTableInfo[sNameInUpper];

                List<string> lst = new List<string>();

                foreach (AOLFieldInfo xAOLFieldInfo in xAOLTableInfo.dicAOLFieldInfo.Values)
                {
                    // Example: fields ID (integer), Name (text) and Value (AOL_REAL) give {ID,
                    // Name}. The order of the result follows the enumeration order of
                    // dicAOLFieldInfo.Values.
                    if(xAOLFieldInfo.DataTypeID!= (short)AOLDataTypeEnum.AOL_REAL &&
                        xAOLFieldInfo.DataTypeID!= (short)AOLDataTypeEnum.AOL_DOUBLE)
                        lst.Add(xAOLFieldInfo.AttributeName);

                }

                arrFieldName = lst.ToArray();

            }
            catch (Exception ex)
            {
                // Any exception, such as a null sTableName failing at ToUpper, becomes a returned
                // message with its stack trace instead of propagating to the caller.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg != "")
            {
                // Adds the reflected type name and the method signature so a caller can tell which
                // routine produced the message; on success the empty string is returned unchanged.
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        } // public static string GetAvailableFieldsForATable(string sTableName, out string[] arrFieldName)


        /// <summary>
        /// Builds, in a fixed table order, a DELETE FROM textX and an INSERT INTO textX ... SELECT
        /// ... FROM X pair for each plant-data table X. Each pair uses the column list that
        /// GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration makes from the matching
        /// array. A DataConditioningRunInput export leaves out the group from DCRuns to the AI
        /// tables, and the AI tables are also left out when
        /// CurVerMigrationUtils.m_SkipAITablesDuringMigration is set. The first five arrays are
        /// passed on without a null check, while every later table is skipped when its array is
        /// null.
        /// </summary>
        public static string CommandsForTransferPlantDataNonDecimalDataToTextTables(ProjectExportTypeEnum iExportType,
            string[] arrFieldDCRuns, string[] arrFieldResultSets, string[] arrFieldRunSequences, string[] arrFieldSnapshots, string[] arrFieldModelRunInputs,
            string[] arrFieldResultsPlots, string[] arrFieldBadDataSlices, string[] arrFieldBadDataSliceTags, 
            string[] arrFieldPatterns, string[] arrFieldPatternTags, string[] arrFieldPatternMatchs,
            out string[] arrCommand,
            string[] arrFieldTrainingObjects=null, string[] arrFieldTrainingObjTags=null,
            string[] arrFieldTrainedVars= null, string[] arrFieldTrainingResults=null, string[] arrFieldNNLayers=null)
        {
            string sErrMsg = "";

            string sTableName, sTextTable, sFieldNames, sSource, sDest;

            List<string> lstSQL = null;
            List<string> lstX = new List<string>();

            // Stays null unless every table's commands are built, because the array is only filled
            // at the end of the try block.
            arrCommand = null;

            try
            {
                lstSQL = new List<string>();

                // A DataConditioningRunInput export skips DCRuns through ResultsPlots and the AI
                // tables, but the BadDataSlice and Pattern tables below are still built for it.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput) // 3/14/2007
                {
                    sTableName = "DCRuns";
                    sTextTable = "text" + sTableName;

                    // The helper turns the field array into the text used as both the INSERT
                    // column list and the SELECT list, so each column keeps the same name in
                    // textDCRuns and DCRuns. A non-empty return ends the whole build.
                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldDCRuns, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    // The DELETE comes first so the text table holds only the rows of this copy;
                    // swapping the pair would empty the table right after filling it.
                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);

                    sTableName = "ResultSets";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldResultSets, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);

                    sTableName = "RunSequences";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldRunSequences, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);

                    sTableName = "Snapshots";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldSnapshots, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);

                    sTableName = "ModelRunInputs";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldModelRunInputs, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);

                    // Unlike the five tables before it, ResultsPlots is optional: a null array
                    // emits no commands for it.
                    if(arrFieldResultsPlots != null)
                    {
                        sTableName = "ResultsPlots";
                        sTextTable = "text" + sTableName;

                        sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName, arrFieldResultsPlots, out sFieldNames);
                        if (sErrMsg != "") goto End1;

                        lstSQL.Add("DELETE FROM " + sTextTable);
                        lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);
                    }

                    // Begin of AI Database Model (DLL)

                    if(!CurVerMigrationUtils.m_SkipAITablesDuringMigration)
                    {
                        // The AI tables are only reached when the static skip flag is false, and
                        // each one then also needs its own non-null array.
                        if(arrFieldTrainingObjects != null)
                        {
                            sTableName = "TrainingObjects";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                                arrFieldTrainingObjects, out sFieldNames);
                            if (sErrMsg != "") goto End1;

                            // The INSERT list gets the "2" columns and the SELECT list the source
                            // columns, paired by position. Example with field list A, B: INSERT
                            // INTO textTrainingObjects (A, B, DCRunID2, MID2) SELECT A, B,
                            // DCRunID, MID FROM TrainingObjects, so the source DCRunID and MID
                            // land in DCRunID2 and MID2.
                            sSource = sFieldNames + ", DCRunID2, MID2";
                            sDest = sFieldNames + ", DCRunID, MID";

                            lstSQL.Add("DELETE FROM " + sTextTable);
                            lstSQL.Add("INSERT INTO " + sTextTable+ " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                        }

                        if(arrFieldTrainingObjTags != null)
                        {
                            sTableName = "TrainingObjTags";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                                arrFieldTrainingObjTags, out sFieldNames);
                            if (sErrMsg != "") goto End1;

                            // The same positional pairing applies here: VID and TrainingObjID from
                            // the source fill VID2 and TrainingObjID2 of the text table.
                            // TrainedVars below uses the same pair.
                            sSource = sFieldNames + ", VID2, TrainingObjID2";
                            sDest = sFieldNames + ", VID, TrainingObjID";

                            lstSQL.Add("DELETE FROM " + sTextTable);
                            lstSQL.Add("INSERT INTO " + sTextTable + " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                        }

                        if(arrFieldTrainedVars != null)
                        {
                            sTableName = "TrainedVars";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                                arrFieldTrainedVars, out sFieldNames);
                            if (sErrMsg != "") goto End1;

                            sSource = sFieldNames + ", VID2, TrainingObjID2";
                            sDest = sFieldNames + ", VID, TrainingObjID";

                            lstSQL.Add("DELETE FROM " + sTextTable);
                            lstSQL.Add("INSERT INTO " + sTextTable + " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                        }

                        if(arrFieldTrainingResults != null)
                        {
                            sTableName = "TrainingResults";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                                arrFieldTrainingResults, out sFieldNames);
                            if (sErrMsg != "") goto End1;

                            // TrainingResults and NNLayers carry only one extra pair, in which the
                            // source TrainingObjID fills TrainingObjID2.
                            sSource = sFieldNames + ", TrainingObjID2";
                            sDest = sFieldNames + ", TrainingObjID";

                            lstSQL.Add("DELETE FROM " + sTextTable);
                            lstSQL.Add("INSERT INTO " + sTextTable + " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                        }

                        if(arrFieldNNLayers != null)
                        {
                            sTableName = "NNLayers";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                                arrFieldNNLayers, out sFieldNames);
                            if (sErrMsg != "") goto End1;

                            sSource = sFieldNames + ", TrainingObjID2";
                            sDest = sFieldNames + ", TrainingObjID";

                            lstSQL.Add("DELETE FROM " + sTextTable);
                            lstSQL.Add("INSERT INTO " + sTextTable+ " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                        }
                    }
                    // End of  AI Database Model
                }

                // BadDataSlices and the tables after it sit outside the export-type check, so they
                // are built for every export type whenever their arrays are non-null.
                if(arrFieldBadDataSlices != null)
                {
                    sTableName = "BadDataSlices";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                        arrFieldBadDataSlices, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable+ " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);
                }

                if(arrFieldBadDataSliceTags != null)
                {
                    sTableName = "BadDataSliceTags";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                        arrFieldBadDataSliceTags, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    // TID and SliceID from BadDataSlices go into the text table's TID2 and
                    // SliceID2. PatternTags and PatternMatchs below do the same with TID and
                    // PatternID.
                    sSource = sFieldNames + ", TID2, SliceID2";
                    sDest = sFieldNames + ", TID, SliceID";

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable+ " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                }

                if(arrFieldPatterns != null)
                {
                    sTableName = "Patterns";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                        arrFieldPatterns, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sFieldNames + ") SELECT " + sFieldNames + " FROM " + sTableName);
                }

                if(arrFieldPatternTags != null)
                {
                    sTableName = "PatternTags";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                        arrFieldPatternTags, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    sSource = sFieldNames + ", TID2, PatternID2";
                    sDest = sFieldNames + ", TID, PatternID";

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable + " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                }

                if(arrFieldPatternMatchs != null)
                {
                    sTableName = "PatternMatchs";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(sTableName,
                        arrFieldPatternMatchs, out sFieldNames);
                    if (sErrMsg != "") goto End1;

                    sSource = sFieldNames + ", TID2, PatternID2";
                    sDest = sFieldNames + ", TID, PatternID";

                    lstSQL.Add("DELETE FROM " + sTextTable);
                    lstSQL.Add("INSERT INTO " + sTextTable+ " (" + sSource + ") SELECT " + sDest + " FROM " + sTableName);
                }


                // Reached only when no step jumped to End1 or threw, so the caller gets either all
                // commands or none.
                arrCommand = lstSQL.ToArray();

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;

        }// public static string CommandsForTransferPlantDataNonDecimalDataToTextTables()



        /// <summary>
        /// Emits the UPDATE commands that fill the real/double columns of the plant-data text
        /// tables. It uses the same table order and the same export-type, AI-skip and null-array
        /// conditions as CommandsForTransferPlantDataNonDecimalDataToTextTables. DCRuns through
        /// ResultsPlots use the overload limited to the given field array, as TrainingObjects does
        /// unless the export is EntireProjectFromCurrentVersion. The other AI tables and the
        /// BadDataSlice and Pattern tables use the overload that scans every field of the table, so
        /// for them the array only decides, by being null or not, whether the table is included.
        /// </summary>
        public static string CommandsForTransferPlantDataDecimalDataToTextTables(ProjectExportTypeEnum iExportType,
            string[] arrDCRuns, string[] arrResultSets, string[] arrRunSequences, string[] arrSnaphots, string[] arrModelRunInputs,
            string[] arrFieldResultsPlots, string[] arrBadDataSlices, string[] arrBadDataSliceTags,
            string[] arrFieldPatterns, string[] arrFieldPatternTags, string[] arrFieldPatternMatchs,
            string[] arrFieldTrainingObjects, string[] arrFieldTrainingObjTags, string[] arrFieldTrainedVars,
            string[] arrFieldTrainingResults, string[] arrFieldNNLayers,
            out string[] arrCommand)
        {
            string sErrMsg = "";

            string sTableName, sTextTable;

            List<string> lstSQL = null;
            List<string> lstX = new List<string>();

            arrCommand = null;

            try
            {
                lstSQL = new List<string>();

                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput) // 3/14/2007
                {
                    sTableName = "DCRuns";
                    sTextTable = "text" + sTableName;

                    // DCRuns through ResultsPlots use the overload that takes a field array. Except
                    // for ResultsPlots, which a null array skips, they run without null checks, so
                    // their arrays must be non-null here.
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrDCRuns, "DCRunID", "", ref lstSQL);

                    // Each call appends to lstSQL through the ref parameter. A table with no
                    // qualifying real/double column adds nothing and returns an empty message, so
                    // this check passes and building goes on.
                    if (sErrMsg != "") goto End1;

                    sTableName = "ResultSets";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrResultSets, "ResultSetID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                    sTableName = "RunSequences";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrRunSequences, "SeqID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                    sTableName = "Snapshots";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrSnaphots, "SnapshotID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                    sTableName = "ModelRunInputs";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrModelRunInputs, "ID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                    sTableName = "ResultsPlots";
                    sTextTable = "text" + sTableName;

                    // When the array is null no call is made, and sErrMsg keeps the empty value
                    // from the previous step, so the check below passes.
                    if (arrFieldResultsPlots != null)
                        sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                            sTableName, arrFieldResultsPlots, "ID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                    // Begin of AI Database Model.

                    if(!CurVerMigrationUtils.m_SkipAITablesDuringMigration)
                    {
                        if(arrFieldTrainingObjects != null)
                        {
                            sTableName = "TrainingObjects";
                            sTextTable = "text" + sTableName;

                            // A full current-version export takes every real/double field of
                            // TrainingObjects, while other export types limit the UPDATE to the
                            // fields named in arrFieldTrainingObjects.
                            if(iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                            {
                                sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                    sTableName, "AutoID", "", ref lstSQL);
                            }
                            else
                            {
                                sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                    sTableName, arrFieldTrainingObjects, "AutoID", "", ref lstSQL);
                            }

                            if (sErrMsg != "") goto End1;

                        }

                        // Here the array serves only as a presence flag. The all-fields overload
                        // ignores its contents and reads the columns from dicAOLTableInfo.
                        if(arrFieldTrainingObjTags != null)
                        {
                            sTableName = "TrainingObjTags";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, "AutoID", "", ref lstSQL);

                            if (sErrMsg != "") goto End1;
                        }

                        if(arrFieldTrainedVars != null)
                        {
                            sTableName = "TrainedVars";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, "AutoID", "", ref lstSQL);

                            if (sErrMsg != "") goto End1;
                        }

                        if(arrFieldTrainingResults != null)
                        {
                            sTableName = "TrainingResults";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, "AutoID", "", ref lstSQL);

                            if (sErrMsg != "") goto End1;
                        }

                        if(arrFieldNNLayers != null)
                        {
                            sTableName = "NNLayers";
                            sTextTable = "text" + sTableName;

                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, "AutoID", "", ref lstSQL);

                            if (sErrMsg != "") goto End1;
                        }
                    }
                    // End of  AI Database Model
                }

                // Built for every export type, DataConditioningRunInput included, whenever the
                // array is non-null; only the null check reads the array.
                if(arrBadDataSlices != null)
                {
                    sTableName = "BadDataSlices";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "AutoID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

                if(arrBadDataSliceTags != null)
                {
                    sTableName = "BadDataSliceTags";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "AutoID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

                if(arrFieldPatterns != null)
                {
                    sTableName = "Patterns";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "AutoID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

                if(arrFieldPatternTags != null)
                {
                    sTableName = "PatternTags";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "AutoID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

                if(arrFieldPatternMatchs != null)
                {
                    sTableName = "PatternMatchs";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "AutoID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

                arrCommand = lstSQL.ToArray();

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;

        }// public static string CommandsForTransferPlantDataDecimalDataToTextTables()


        //  This time, select from the specific table instead of just list of fields names.
        public static string GetCommandsForToTextTableDuringExportForDecimalData(string sTableName,
            string sIDFieldName, string sWhere, ref List<string> lstSQL)
        {
            // This overload takes no field list. It scans every field of sTableName in
            // dicAOLTableInfo and appends to lstSQL one UPDATE that sets each real/double column
            // of the text table to the source value cast to NVARCHAR, joining the two tables on
            // sIDFieldName. It returns an empty string on success, including the case where no
            // column qualifies and nothing is appended.
            string sErrMsg = "", sAttributeName, sNameInUpper, sTextTable, sAttributeNameInUpper;

            List<string> lstFieldsAvailable = null;

            Dictionary<string, string> dicAvailable;

            try
            {
                sNameInUpper = sTableName.ToUpper();
                sTextTable = "text" + sTableName;

                // An unknown table name yields a formatted message and no command.
                if (!dicAOLTableInfo.ContainsKey(sNameInUpper))
                {
                    sErrMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    goto End1;
                }

                // The exclusion map is keyed by uppercase table name and holds uppercase field
                // names; a table with no entry excludes nothing. Field names are uppercased before
                // the check below, so exclusion ignores the case of AttributeName.
                if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sNameInUpper))
                {
                    dicAvailable = m_dicExcludedFieldsForToTextTableDuringExport[sNameInUpper];
                }
                else
                {
                    dicAvailable = null;
                }

                AOLTableInfo xAOLInfo = dicAOLTableInfo[sNameInUpper];

                lstFieldsAvailable = new List<string>();

                foreach (AOLFieldInfo xField in xAOLInfo.dicAOLFieldInfo.Values)
                {
                    if (xField.DataTypeID==(short)AOLDataTypeEnum.AOL_REAL ||
                        xField.DataTypeID==(short)AOLDataTypeEnum.AOL_DOUBLE)
                    {
                        sAttributeName = xField.AttributeName;

                        if (dicAvailable != null)
                        {
                            sAttributeNameInUpper = sAttributeName.ToUpper();

                            if (dicAvailable.ContainsKey(sAttributeNameInUpper)) // Id data field
                            {
                                continue;
                            }
                        }

                        //  StartTime and EndTime change real to decimal before convertion
                        if (string.Equals(sAttributeName, "StartTime", StringComparison.CurrentCultureIgnoreCase) ||
                            string.Equals(sAttributeName, "EndTime", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //  SELECT CAST(cast(2.1 as real)as decimal(18, 1)) -> 2.1
                            string sNewNoTruc = "cast( cast(" + sTableName + "." + sAttributeName + " as decimal(20, 10)) as NVARCHAR)";
                            // StartTime and EndTime pass through decimal(20, 10) before NVARCHAR,
                            // so their text is a fixed-point value with ten decimals. Example for
                            // DCRuns: textDCRuns.StartTime=cast( cast(DCRuns.StartTime as
                            // decimal(20, 10)) as NVARCHAR). The name test ignores case under the
                            // current culture.
                            lstFieldsAvailable.Add(sTextTable + "." + sAttributeName + "=" + sNewNoTruc);

                        }
                        else
                        {
                            // Other real/double fields are cast directly; for a field X of DCRuns
                            // the SET item is textDCRuns.X=cast(DCRuns.X as NVARCHAR).
                            lstFieldsAvailable.Add(sTextTable + "." + sAttributeName + "=cast(" + sTableName + "." + sAttributeName + " as NVARCHAR)");
                        }




                    }
                }

                // When no field qualifies, no command is built. The jump leaves sErrMsg empty, so
                // the caller treats the table as done rather than failed.
                if (lstFieldsAvailable.Count == 0)
                {
                    goto End1;
                }

                //  UPDATE textDCRuns SET textDCRuns.StartTime=DCRuns.StartTime, textDCRuns.EndTime=DCRuns.EndTime
                //  FROM textDCRuns INNER JOIN DCRuns ON DCRuns.DCRunID=textDCRuns.DCRunID;

                string cmdForDecimal = "Update " + sTextTable + " SET " +
                    string.Join(", ", lstFieldsAvailable.ToArray()) + " FROM " +
                    sTextTable + " INNER JOIN " +
                    sTableName + " ON " + sTableName + "." + sIDFieldName + " = " + sTextTable + "." + sIDFieldName;

                // sWhere is appended as written after the join condition, so it must be a whole
                // clause that includes its WHERE keyword. Example: Units, UID and "WHERE NOT
                // Units.Removable=0" give Update textUnits SET ... FROM textUnits INNER JOIN Units
                // ON Units.UID = textUnits.UID WHERE NOT Units.Removable=0.
                if (sWhere != "")
                {
                    cmdForDecimal = cmdForDecimal + " " + sWhere;
                }

                // Commands build up in the caller's list in call order; earlier entries in lstSQL
                // are left as they are.
                lstSQL.Add(cmdForDecimal);

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;

        }// public static string GetCommandsForToTextTableDuringExportForDecimalData(


        /// <summary>
        /// This overload limits the UPDATE to names in arrAvailable. A name is used only if it is
        /// not excluded for the table, exists in dicAOLFieldInfo under its uppercase form, and has
        /// type AOL_REAL or AOL_DOUBLE. The SET item keeps the name as spelled in arrAvailable, and
        /// unlike the all-fields overload, StartTime and EndTime get no decimal cast. A null
        /// arrAvailable throws at Length, and the catch turns that into the returned message.
        /// </summary>
        public static string GetCommandsForToTextTableDuringExportForDecimalData(string sTableName, string[] arrAvailable,
            string sIDFieldName, string sWhere, ref List<string> lstSQL)
        {
            string sErrMsg = "", sFieldName, sFieldNameInUpper, sTextTable;

            List<string> lstFieldsAvailable = null;

            Dictionary<string, string> dicAvailable;
            short iDataTypeID;

            try
            {
                string sNameInUpper = sTableName.ToUpper();
                sTextTable = "text" + sTableName;

                if (!dicAOLTableInfo.ContainsKey(sNameInUpper))
                {
                    sErrMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    goto End1;
                }

                AOLTableInfo xAOLInfo = dicAOLTableInfo[sNameInUpper];

                if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sNameInUpper))
                {
                    dicAvailable = m_dicExcludedFieldsForToTextTableDuringExport[sNameInUpper];
                }
                else
                {
                    dicAvailable = null;
                }

                lstFieldsAvailable = new List<string>();

                int i = 0;

                // Example: for DCRuns with arrAvailable {ID, StartTime, Name}, where ID is
                // excluded and only StartTime is AOL_REAL, the SET list is
                // textDCRuns.StartTime=cast(DCRuns.StartTime as NVARCHAR).
                for (i = 0; i < arrAvailable.Length; i++)
                {
                    sFieldName = arrAvailable[i];
                    sFieldNameInUpper = sFieldName.ToUpper();

                    if (dicAvailable != null)
                    {
                        if (dicAvailable.ContainsKey(sFieldNameInUpper))  // ID & Tag Names
                        {
                            continue;
                        }
                    }

                    // Names the table info does not contain are skipped silently rather than
                    // reported as errors.
                    if (xAOLInfo.dicAOLFieldInfo.ContainsKey(sFieldNameInUpper))
                    {
                        iDataTypeID = xAOLInfo.dicAOLFieldInfo[sFieldNameInUpper].DataTypeID;
                        if (iDataTypeID==(short)AOLDataTypeEnum.AOL_REAL ||
                            iDataTypeID==(short)AOLDataTypeEnum.AOL_DOUBLE)
                        {
                            lstFieldsAvailable.Add(sTextTable + "." + sFieldName + "=cast(" + sTableName + "." + sFieldName + " as NVARCHAR)");
                        }

                    }
                }

                // As in the other overload, an empty list ends with no command and no error.
                if (lstFieldsAvailable.Count == 0)
                {
                    goto End1;
                }

                string cmdForDecimal = "Update " + sTextTable + " SET " +
                    string.Join(", ", lstFieldsAvailable.ToArray()) + " FROM " +
                    sTextTable + " INNER JOIN " +
                    sTableName + " ON " + sTableName + "." + sIDFieldName + " = " + sTextTable + "." + sIDFieldName;

                if (sWhere != "")
                {
                    cmdForDecimal = cmdForDecimal + " " + sWhere;
                }

                lstSQL.Add(cmdForDecimal);

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;

        }// public static string GetCommandsForToTextTableDuringExportForDecimalData()




        /// <summary>
        /// Emits UPDATE commands for the real/double columns of the project-level tables, choosing
        /// tables by export type through two goto labels. DataConditioningRunInput starts at Setup,
        /// which skips Models and CleanupSpecs. ModelRunInput starts at Units, which also skips
        /// Setup and Tags, and Variables is left out only for DataConditioningRunInput. Each table
        /// uses either the all-fields overload or the one limited to a caller array, chosen by
        /// export type, or for Models and Variables by whether xTheConfig is null.
        /// </summary>
        public static string CommandsForTransferDecimalDataToTextTables(bool bCurVerMigration, ProjectExportTypeEnum iExportType,
            IAOLConfig xTheConfig, IAOLDCom xTheDCom,
            string[] arrFieldSetup, string[] arrFieldModels, string[] arrFieldTags, string[] arrFieldVariables,
            string[] arrFieldUnitsTypes, string[] arrFieldUnits,
            out string[] arrCommand)
        {

            string sErrMsg = "", sTableName, sTextTable;

            List<string> lstSQL = null;
            List<string> lstX = new List<string>();

            arrCommand = null;

            string sWhere = "";

            try
            {
                lstSQL = new List<string>();

                // The switch only picks a starting point. Every other export type falls to the
                // default and builds every table from Models onward.
                switch (iExportType)
                {

                    case ProjectExportTypeEnum.DataConditioningRunInput:

                        {
                            goto SkippedCode; // No model
                        }

                    case ProjectExportTypeEnum.ModelRunInput:

                        {
                            goto AfterModelRunInput;
                        }

                    default:

                        break;
                }

                sTableName = "Models";
                sTextTable = "text" + sTableName;

                // A non-null xTheConfig takes every real/double field of Models. A null one limits
                // the UPDATE to arrFieldModels, which then has to be non-null or the call fails
                // with an error message.
                if (xTheConfig != null)
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "MID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }
                else
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, arrFieldModels, "MID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }



                // CleanupSpecs is built only for a full current-version export, always with all of
                // its real/double fields and joined on ID.
                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                {
                    sTableName = "CleanupSpecs";
                    sTextTable = "text" + sTableName;

                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "ID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                }

            // DataConditioningRunInput resumes here, so Setup and Tags are still built for it.
            SkippedCode:  // Short Version

                sTableName = "Setup";
                sTextTable = "text" + sTableName;

                // Setup joins on ProjectName. A full current-version export takes all of its
                // real/double fields, while other types take only those in arrFieldSetup. Tags
                // below follows the same rule with TID.
                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "ProjectName", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }
                else
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                       sTableName, arrFieldSetup, "ProjectName", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;

                }

                sTableName = "Tags";
                sTextTable = "text" + sTableName;

                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                        sTableName, "TID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }
                else
                {
                    sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                       sTableName, arrFieldTags, "TID", "", ref lstSQL);

                    if (sErrMsg != "") goto End1;
                }

            // ModelRunInput resumes here, so every export type reaches Units.
            AfterModelRunInput:

                sTableName = "Units";
                sTextTable = "text" + sTableName;

                // Limits the Units UPDATE to rows whose Removable is not 0. Rows where Removable
                // is 0 or NULL are not updated, because NOT of an unknown comparison is not true.
                sWhere = "WHERE NOT Units.Removable=0";

                // The full-project, data-conditioning and model-run exports share the all-fields
                // call through stacked case labels; any other type uses arrFieldUnits.
                switch (iExportType)
                {
                    case ProjectExportTypeEnum.EntireProjectFromCurrentVersion:

                    case ProjectExportTypeEnum.DataConditioningRunInput:
                    case ProjectExportTypeEnum.ModelRunInput:

                        {
                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, "UID", sWhere, ref lstSQL);

                            if (sErrMsg != "") goto End1;

                            break;
                        }

                    default:

                        {
                            sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                                sTableName, arrFieldUnits, "UID", sWhere, ref lstSQL);

                            if (sErrMsg != "") goto End1;

                            break;
                        }
                }

                // Variables is built for every type except DataConditioningRunInput, using the
                // same xTheConfig rule as Models.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput) // condition added 3/14/2007
                {

                    sTableName = "Variables";
                    sTextTable = "text" + sTableName;
                    if (xTheConfig != null)
                    {
                        sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                            sTableName, "VarID", "", ref lstSQL);

                        if (sErrMsg != "") goto End1;

                    }
                    else
                    {
                        sErrMsg = GetCommandsForToTextTableDuringExportForDecimalData(
                            sTableName, arrFieldVariables, "VarID", "", ref lstSQL);

                        if (sErrMsg != "") goto End1;

                    }
                }

                // Filled only after every step succeeded; any earlier jump to End1 leaves the out
                // array null.
                arrCommand = lstSQL.ToArray();

            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        End1:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;

        }// public static string CommandsForTransferDecimalDataToTextTables()


        /// <summary>
        /// Returns one UPDATE that writes into textTableName.FieldName the FNameField value of the
        /// FTableName row whose FIDField equals TableName.FieldName. Text rows are matched to
        /// TableName rows on LinkField. The method only builds the string and runs nothing, and on
        /// an exception it throws with the routine name appended instead of returning a message.
        /// </summary>
        public static string UpdateTextTableCommand(string TableName, string FieldName, string LinkField, string FTableName,string FIDField, string FNameField)
        {
            //Copy text table data obtained from TableName field to new FTableName field in FNameField.
            string ErrMsg = "";
            string Res = "";

            string nTableName = "";
            string ntText = "";
            string R = "";
            string Reference = "";
            string FRef = "";
            string Final = "";


            try
            {
                nTableName = TableName;
                ntText = "text" + nTableName;
                R = nTableName + "." + FieldName;
                Reference = ntText + "." + FieldName;
                FRef = FTableName + "." + FIDField;
                Final = FTableName + "." + FNameField;
                // Res first holds the suffix "." + LinkField, which is reused on both sides of the
                // outer ON, and is then overwritten with the full command.
                Res = "." + LinkField;

                // Example: Tags, UID, TID, Units, UID, Name give Update textTags SET textTags.UID
                // = Units.Name FROM textTags INNER JOIN (Tags INNER JOIN Units ON Tags.UID =
                // Units.UID) ON Tags.TID = textTags.TID. Tags rows with no match in Units drop out
                // of the inner join, so their text rows keep their old value.
                Res = "Update " + ntText + " SET " + Reference + " = " + Final
                + " FROM " + ntText + " INNER JOIN (" + nTableName + " INNER JOIN " + FTableName + " ON " + R + " = " + FRef + ") ON "
                + nTableName + Res + " = " + ntText + Res;
            }
            catch (Exception e)
            {
                ErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (ErrMsg.Length > 0)
            {
                ErrMsg = ErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(ErrMsg);
            }

            return Res;



        }

        /// <summary>
        /// Returns an UPDATE that replaces textX.sFieldName with the sNameField value of the row in
        /// the same table X whose sIDField equals X.sFieldName. That row is found by joining X to
        /// itself under the alias "The" + X, and text rows are matched to X rows on sIDField. Like
        /// UpdateTextTableCommand, it throws with the routine name appended on an exception.
        /// </summary>
        public static string CmdSelfJoinI2S(string sTableName, string sFieldName, string sIDField, string sNameField)
        {
            string sErrMsg = "", sNewTable, sOldTable;
            string sTextTable, sSource, sNewIDField, sDest, ssDest, sRef, sFinal;
            string sCmd = "";
            try
            {
                sOldTable = sTableName;
                // The alias is needed because the table is joined to itself; without it the two
                // copies of the table could not be told apart in the ON and SET clauses.
                sNewTable = "The" + sTableName;

                sTextTable = "text" + sTableName;

                sSource = sOldTable + "." + sFieldName;
                sDest = sTextTable + "." + sFieldName;

                sNewIDField = sNewTable + "." + sIDField;
                sRef = sTextTable + "." + sIDField;

                ssDest = sOldTable + "." + sIDField;

                sFinal = sNewTable + "." + sNameField;

                // Example: Tags, F, TID, N give Update textTags SET textTags.F = TheTags.N FROM
                // textTags INNER JOIN (Tags INNER JOIN Tags TheTags ON Tags.F = TheTags.TID)  ON
                // textTags.TID = Tags.TID. A row whose F matches no existing TID drops out of the
                // join and keeps its old text value.
                sCmd = "Update " + sTextTable + " SET " + sDest + " = " + sFinal
                + " FROM " + sTextTable + " INNER JOIN (" + sOldTable + " INNER JOIN " + sOldTable + " " + sNewTable + " ON "
                + sSource + " = " + sNewIDField + ") "
                + " ON " + sRef + " = " + ssDest;


            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return sCmd;
        }


    }
}
