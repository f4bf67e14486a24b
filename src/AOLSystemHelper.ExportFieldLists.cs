/*
 * Builds SQL Server–style bracketed field lists such as "[A], [B]" for moving table data to and
 * from text tables, and holds the per-table exclusion map that filters those lists.
 * InitializeExcludedFieldsForToTextTableDuringExportDic fills
 * m_dicExcludedFieldsForToTextTableDuringExport. The map is keyed by upper-case table name and
 * stores upper-case field names as keys. Each of the three list builders reads that map together
 * with the table metadata in dicAOLTableInfo, so the map has to be filled before any of them runs.
 * The Setup list is computed once, cached and thrown on error, while the other two builders return
 * error text instead. The last method forwards a fixed argument set to
 * CommandsForTransferNonDecimalDataToTextTables.
 */
using AOLLocalization.Properties;
using Microsoft.SqlServer.Management.Common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Returns the Setup field list with its exclusions removed and with any field named
        /// Version, in any casing, also removed. The string is built on the first call that finds
        /// the cache empty and is reused afterwards. Later changes to the exclusion map or the
        /// table metadata therefore do not show up until
        /// m_FieldsInSetupTableForTransferFromTextTableToCFGTable is emptied again.
        /// </summary>
        public static string GetFieldsInSetupTableForTransferFromTextTableToCFGTable()
        {
            string sErr = "";

            List<string> arrFldName = null;

            // The table name is fixed, so the only inputs are the metadata, the exclusion map and
            // the cache.
            string sTableName = "Setup";

            try
            {
                // The cache test is on null or empty, so a result of "[]" (no fields left) still
                // counts as cached and is not rebuilt.
                if (string.IsNullOrEmpty(m_FieldsInSetupTableForTransferFromTextTableToCFGTable))
                {
                    string sTableNameUpper = sTableName.ToUpper();

                    // Table names are looked up upper-cased. If the metadata has no SETUP entry,
                    // sErr is set and the cache stays empty, and that error is thrown below.
                    if (!dicAOLTableInfo.ContainsKey(sTableNameUpper))
                    {
                        sErr = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                    }
                    else
                    {
                        //Identify fields that are not available for transfer
                        HashSet<string> hashNotAvail = new HashSet<string>();
                        Dictionary<string, string> dicNotAvail;
                        // A missing exclusion entry excludes nothing, the same as an empty one. If
                        // the map has not been filled yet, EOModel enters the cached list and
                        // stays there for later calls.
                        if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sTableNameUpper))
                        {
                            dicNotAvail = m_dicExcludedFieldsForToTextTableDuringExport[sTableNameUpper];
                        }
                        else
                        {
                            dicNotAvail = null;
                        }
                        if (dicNotAvail != null)
                        {
                            // Only the keys are read; the map stores each field name as both key
                            // and value.
                            foreach (string sFldName in dicNotAvail.Keys)
                            {
                                hashNotAvail.Add(sFldName);
                            }
                        }

                        arrFldName = new List<string>();
                        string sFldNameSC;
                        // Worked example: metadata yielding A, EOModel and version in that order
                        // drops EOModel through the exclusion set and version through the
                        // case-insensitive Version test, leaving "[A]".
                        foreach (AOLFieldInfo oField in dicAOLTableInfo[sTableNameUpper].dicAOLFieldInfo.Values)
                        {
                            sFldNameSC = oField.AttributeName;
                            string sFldNameUpper = sFldNameSC.ToUpper();
                            // The exclusion check compares upper-cased names with upper-case keys,
                            // and passing true to string.Compare ignores case, so both tests match
                            // regardless of the casing in metadata.
                            if (!hashNotAvail.Contains(sFldNameUpper) &&
                                string.Compare(sFldNameSC, "Version", true) != 0)
                            {
                                arrFldName.Add(sFldNameSC);
                            }
                        }

                        // string.Join puts "], [" between names and the outer brackets close the
                        // ends, so A, B and C become "[A], [B], [C]"; with no names the result is
                        // "[]".
                        m_FieldsInSetupTableForTransferFromTextTableToCFGTable = "[" + string.Join("], [", arrFldName) + "]";
                    }
                } //if (string.IsNullOrEmpty(m_FieldsInSetupTableForTransferFromTextTableToCFGTable))
            }
            catch (Exception ex)
            {
                // The stack trace is copied into the text because a new plain Exception is thrown
                // below, and that exception has no inner exception carrying the original trace.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Error text arrives here either from the unknown-table branch or from the catch, and
            // both cases are thrown.
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }

            // Reached only without an error, so the cache is filled at this point.
            return m_FieldsInSetupTableForTransferFromTextTableToCFGTable;
        }

        //dic contains TableName, {FieldName, FieldName}
        //NOTE: These tables and fields are excluded from transfer between text tables

        private static void InitializeExcludedFieldsForToTextTableDuringExportDic()
        {
            // Fills the exclusion map and has to run only once while the map holds these tables.
            // Dictionary.Add throws ArgumentException on an existing key, so a second call fails
            // at ButtonCondDisp and surfaces as a thrown Exception. Tables added before any
            // failure stay in the map.
            string sErr = "";

            try
            {
                string sFldName;
                string sTableName;
                // A fresh dictionary is created before each table so that every table entry owns a
                // separate set of excluded fields.
                Dictionary<string, string> dicNotAvailFields;

                //=======================================
                //REV ROW
                //=======================================

                //ButtonCondDisp: TID, MID
                dicNotAvailFields = new Dictionary<string, string>();
                // Names are upper-cased when stored because every builder looks them up with
                // ToUpper, which makes matching independent of casing in metadata or caller input.
                sTableName = "ButtonCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                // The table is registered only after its fields are added, so a failure while
                // adding fields leaves that table out of the map.
                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ButtonDisplay: FID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ButtonDisplay".ToUpper();

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ButtonModel: MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ButtonModel".ToUpper();

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //GridCondDisp: TID, MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "GridCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //GridDisplay: FID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "GridDisplay".ToUpper();

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //GridRow: TID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "GridRow".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ImageCondDisp: TID, MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ImageCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ImageDisplay: FID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ImageDisplay".ToUpper();

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //LabelCondDisp: TID, MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "LabelCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //LabelDisplay: FID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "LabelDisplay".ToUpper();

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Models
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Models".ToUpper();

                // The Models exclusions are whatever GetTagFieldsInModelsTable returns at call
                // time. Two names that are equal after upper-casing make Add throw, which stops
                // initialization here with the remaining tables unregistered.
                foreach (var oTag in GetTagFieldsInModelsTable())
                {
                    sFldName = oTag.ToUpper();
                    dicNotAvailFields.Add(sFldName, sFldName);
                }

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Setup
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Setup".ToUpper();

                sFldName = "EOModel".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //SigTIDs: TID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "SigTIDs".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //SigTIDMIDs: TID, MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "SigTIDMIDs".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TagDisplay: TID, FID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TagDisplay".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TagLabelCondDisp: TID, FID, CondTID, CondMID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TagLabelCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondTID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondMID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Tags
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Tags".ToUpper();

                sFldName = "InitTag".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "AverageTag".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "SSOutputTag".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "OverrideTag".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "UnitType".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "SourceUnits".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "DisplayUnits".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "Section".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TagUnitsCondDisp: TID, FID, CondTID, CondMID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TagUnitsCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondTID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondMID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TagValueCondDisp: TID, FID, CondTID, CondMID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TagValueCondDisp".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "FID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondTID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "CondMID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Units: TypeID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Units".ToUpper();

                sFldName = "TypeID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Variables
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Variables".ToUpper();

                sFldName = "VarUnitsType".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "VariableUnits".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "ParameterPair".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "SecMeas".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "AlternateTo".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "ControlledPair".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "PairedTo".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "ManipulatedPair".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                // Reads indexes 1 through 31 of AOLConstants.garrVTLinkFldName and never index 0.
                // A name equal, after upper-casing, to one already added for Variables would make
                // Add throw.
                for (int i = 1; i <= 31; i++)
                {
                    sFldName = AOLConstants.garrVTLinkFldName[i].ToUpper();
                    dicNotAvailFields.Add(sFldName, sFldName);
                }

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Sections
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Sections".ToUpper();

                sFldName = "SwitchTag".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "SolutionSSD".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "RampSSD".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //=======================================
                //REV ROW
                //=======================================

                //DCRuns
                dicNotAvailFields = new Dictionary<string, string>();
                // An empty dictionary here gives the same result in the builders as having no
                // entry at all: the lookup succeeds and nothing is skipped.
                sTableName = "DCRuns".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ResultSets: SeqID, DCRunID, ModelRunInputID, PreRunSnapshotID, PostRunSnapshotID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ResultSets".ToUpper();

                sFldName = "SeqID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "DCRunID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "ModelRunInputID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "PreRunSnapshotID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "PostRunSnapshotID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //RunSequences: MID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "RunSequences".ToUpper();

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Snapshots: MID, ResultSetID
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Snapshots".ToUpper();

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "ResultSetID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //CaseScripts
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "CaseScripts".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //ReadSupScripts
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "ReadSupScripts".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Journals
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Journals".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //Xfiles
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "Xfiles".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //BadDataSlices
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "BadDataSlices".ToUpper();
                //Nothing excluded at this time; here just in case changes must be made to export in future

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //BadDataSliceTags
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "BadDataSliceTags".ToUpper();

                sFldName = "TID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "SliceID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TrainingObjTags
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TrainingObjTags".ToUpper();

                sFldName = "VID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "TrainingObjID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TrainedVars
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TrainedVars".ToUpper();

                sFldName = "VID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "TrainingObjID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TrainingObjects
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TrainingObjects".ToUpper();

                sFldName = "MID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                sFldName = "DCRunID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //TrainingResults
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "TrainingResults".ToUpper();

                sFldName = "TrainingObjID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);

                //NNLayers
                dicNotAvailFields = new Dictionary<string, string>();
                sTableName = "NNLayers".ToUpper();

                sFldName = "TrainingObjID".ToUpper();
                dicNotAvailFields.Add(sFldName, sFldName);

                m_dicExcludedFieldsForToTextTableDuringExport.Add(sTableName, dicNotAvailFields);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Any failure is rethrown with the routine name appended, and entries already added
            // are not removed.
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }

        /// <summary>
        ///Excludes text and image fields and fields excluded from export
        /// </summary>
        public static string GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(string sTableName, out string sFields)
        {
            // Builds one table's field list from its metadata, in the order dicAOLFieldInfo.Values
            // yields the fields. Returns "" on success with the list in sFields; on failure it
            // returns the error text and leaves sFields as "". Nothing is cached, so each call
            // rereads the exclusion map and the metadata.
            string sErr = "";

            List<string> lisFlds = null;

            // Assigned first so the out parameter holds "" on every error path, including an
            // unknown table and a caught exception.
            sFields = "";

            try
            {
                string sFldName;
                string sFldNameSC;

                // A null sTableName throws here, and the catch turns it into the returned error
                // text.
                string sTableNameUpper = sTableName.ToUpper();

                if (!dicAOLTableInfo.ContainsKey(sTableNameUpper))
                {
                    sErr = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                }
                else
                {
                    Dictionary<string, string> dicNotAvail;
                    if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sTableNameUpper))
                    {
                        dicNotAvail = m_dicExcludedFieldsForToTextTableDuringExport[sTableNameUpper];
                    }
                    else
                    {
                        dicNotAvail = null;
                    }

                    lisFlds = new List<string>();

                    foreach (AOLFieldInfo oField in dicAOLTableInfo[sTableNameUpper].dicAOLFieldInfo.Values)
                    {
                        // Type filtering comes before the exclusion lookup, so a TEXT or IMAGE
                        // field is dropped whether or not it is also listed as excluded.
                        if (oField.DataTypeID == 2 || //TEXT
                            oField.DataTypeID == 8) //IMAGE
                            continue;

                        sFldNameSC = oField.AttributeName;

                        if (dicNotAvail != null)
                        {
                            //Ignore any fields that are not available
                            sFldName = sFldNameSC.ToUpper();
                            if (dicNotAvail.ContainsKey(sFldName))
                                continue;
                        }

                        // Worked example for ButtonCondDisp with fields TID, MID, Caption and a
                        // TEXT-typed Notes: TID and MID are excluded, Notes is dropped by type,
                        // and sFields becomes "[Caption]".
                        lisFlds.Add(sFldNameSC);
                    }

                    // A table whose fields are all filtered out gives "[]" with a return value of
                    // "", because an empty list is not treated as an error.
                    sFields = "[" + string.Join("], [", lisFlds) + "]";
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Unlike the Setup builder, errors here are returned rather than thrown, so callers
            // must test the returned string.
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            // The error text carries the routine name whether it came from the unknown-table
            // message or from an exception.
            return sErr;
        }

        /// <summary>
        ///Excludes text and image fields and fields excluded from export
        /// </summary>
        public static string GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(string sTableName, string[] arrAvailable, out string sFields)
        {
            // Applies the same filters as the current-version builder, but walks the caller's
            // arrAvailable names instead of the metadata. The output keeps the array's order and
            // the caller's casing, and a name the metadata does not know is dropped without any
            // error.
            string sErr = "";

            List<string> lisFlds = null;

            sFields = "";

            try
            {
                string sFldNameSC;
                string sFldName;

                string sTableNameUpper = sTableName.ToUpper();

                if (!dicAOLTableInfo.ContainsKey(sTableNameUpper))
                {
                    sErr = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                }
                else
                {
                    // Fetched once because the loop reads field metadata for every name.
                    AOLTableInfo oTableInfo = dicAOLTableInfo[sTableNameUpper];

                    Dictionary<string, string> dicNotAvail;
                    if (m_dicExcludedFieldsForToTextTableDuringExport.ContainsKey(sTableNameUpper))
                    {
                        dicNotAvail = m_dicExcludedFieldsForToTextTableDuringExport[sTableNameUpper];
                    }
                    else
                    {
                        dicNotAvail = null;
                    }

                    lisFlds = new List<string>();

                    // A null arrAvailable throws at Length and comes back as error text, while an
                    // empty array yields "[]".
                    for (int i = 0; i < arrAvailable.Length; i++)
                    {
                        sFldNameSC = arrAvailable[i];

                        // Both lookups below use this upper-cased name, so a name matches
                        // regardless of its casing in arrAvailable.
                        sFldName = sFldNameSC.ToUpper();
                        if (dicNotAvail != null)
                        {
                            //Ignore any fields that are not available
                            if (dicNotAvail.ContainsKey(sFldName))
                                continue;
                        }

                        // Checked before DataTypeID is read so that the indexer below never meets
                        // a missing key.
                        if (!oTableInfo.dicAOLFieldInfo.ContainsKey(sFldName))
                            continue;

                        // Inside a switch, continue applies to the enclosing for loop, so these
                        // cases skip the field; any other type leaves the switch and is added.
                        switch (oTableInfo.dicAOLFieldInfo[sFldName].DataTypeID)
                        {
                            case 2: //TEXT
                                continue;
                            case 8: //IMAGE
                                continue;
                        }

                        // Worked example for ButtonModel with arrAvailable {"mid", "Label",
                        // "Extra"}, where metadata knows LABEL as a non-TEXT, non-IMAGE field but
                        // has no EXTRA: mid is excluded, Extra is dropped as unknown, and sFields
                        // becomes "[Label]".
                        lisFlds.Add(sFldNameSC);
                    }

                    // A result of "[]" means every name was filtered out, and the return value
                    // stays "".
                    sFields = "[" + string.Join("], [", lisFlds) + "]";
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;
        }

        /// <summary>
        ///Builds the commands for transferring non-decimal data to text tables for an export of the entire project from the current version.
        /// </summary>
        public static string CommandsForTransferNonDecimalDataToTextTablesForCurVer(IAOLConfig xTheConfig, out string[] arrCommand)
        {
            // Passes false, VersionHelper.BuildNumberInt and
            // ProjectExportTypeEnum.EntireProjectFromCurrentVersion, then null for each of the
            // eleven arguments between xTheConfig and arrCommand. It returns that call's result
            // unchanged, and arrCommand receives whatever that call sets.
            return CommandsForTransferNonDecimalDataToTextTables(false, VersionHelper.BuildNumberInt, ProjectExportTypeEnum.EntireProjectFromCurrentVersion, xTheConfig, null,
                null, null, null, null, null, null, null, null, null, null, out arrCommand);
        }
    }
}
