/*
 * Builds ordered lists of SQL UPDATE statements for project export and migration, including
 * statements that copy a referenced row's name, such as a section or unit name, into columns of
 * "text"-prefixed copies of tables. It also supplies per-table sort columns and fixed field lists
 * for run-input exports. The two command builders collect statements in a list and choose each one
 * from the export type, the old database's build number, and which columns the old database's
 * field dictionaries contain. They return the array through an out parameter. Most routines return
 * an empty string on success, or otherwise the message, stack trace and routine name; CmdUnitsI2S
 * instead returns SQL and throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AOLLocalization.Properties;
using System.Resources;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Returns "" on success, with the statements in arrCommand; on failure arrCommand stays
        /// null and the string holds the error. For export type DataConditioningRunInput it keeps
        /// only the Tags self-joins for AverageTag, SSOutputTag and OverrideTag, plus the Sections
        /// references and the section-name update. The other types also add display, model, unit,
        /// variable and script tables. Field dictionaries are looked up with upper-cased names
        /// ("OVERRIDETAG", "MID", upper-cased link field names), so callers must key them in upper
        /// case.
        /// </summary>
        public static string CommandsForFillFKeyFields(bool bForAccessDB, float fOldVersion, int iBuildNumberInOldDB, ProjectExportTypeEnum iExportType, IAOLConfig xTheConfig, IAOLDCom xTheDCom, 
            Dictionary<string, string> dicFieldSetup, Dictionary<string, string> dicFieldModels, Dictionary<string, string> dicFieldTags, Dictionary<string, string> dicFieldVariables, Dictionary<string, string> dicFieldUnitsTypes, Dictionary<string, string> dicFieldUnits,
            Dictionary<string, string> dicFieldCaseScripts, Dictionary<string, string> dicFieldReadSupScripts, Dictionary<string, string> dicFieldJournals, Dictionary<string, string> dicFieldXFiles,
            out string[] arrCommand)
        {
            // An empty sErr at the end is the only signal of success the caller receives.
            string sErr = "";
            bool bFieldExists;
            List<string> lstCommands = null;
            // arrCommand is cleared first so that every early exit, whether the goto on a null
            // dictionary or a caught exception, leaves it null rather than partly filled.
            arrCommand = null;
            try
            {
                lstCommands = new List<string>();

                // Display-layout tables (button, grid, image, label and tag displays with their
                // conditional-display tables), the Models tag columns, Setup and SigTIDs are
                // skipped entirely for a data-conditioning run input export.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    // The argument pattern used throughout is: table to update, column to fill,
                    // that table's row key, then the referenced table, its key and its text
                    // column. A table gets one call per reference column it holds, as
                    // ButtonCondDisp does for TID and MID.
                    lstCommands.Add(UpdateTextTableCommand("ButtonCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("ButtonCondDisp", "MID", "CondID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("ButtonDisplay", "FID", "ButtonID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("ButtonModel", "MID", "ID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("GridCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("GridCondDisp", "MID", "CondID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("GridDisplay", "FID", "GridID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("GridRow", "TID", "RowID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("ImageCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("ImageCondDisp", "MID", "CondID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("ImageDisplay", "FID", "ImageID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("LabelCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("LabelCondDisp", "MID", "CondID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("LabelDisplay", "FID", "LabelID", "Forms", "FID", "FormName"));

                    // The Models columns that point at tags come from a separate call, so one
                    // command is added per returned column, and none if the list is empty.
                    List<string> lstTagFieldsInModelsTable = GetTagFieldsInModelsTable();
                    foreach (string s in lstTagFieldsInModelsTable)
                    {
                        lstCommands.Add(UpdateTextTableCommand("Models", s, "MID", "Tags", "TID", "TagName"));
                    }
                    
                    // Setup is keyed by ProjectName here, and its EOModel column refers to Models.
                    lstCommands.Add(UpdateTextTableCommand("Setup", "EOModel", "ProjectName", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("SigTIDs", "TID", "SigName", "Tags", "TID", "TagName"));

                    // SigTIDMIDs commands are added only when the old build is strictly greater
                    // than the split threshold; a build equal to the threshold gets only the
                    // SigTIDs command above.
                    if (iBuildNumberInOldDB > CurVerMigrationUtils.m_BuildNumberSigTIDsTableSplitIsNeeded)
                    {
                        lstCommands.Add(UpdateTextTableCommand("SigTIDMIDs", "TID", "AutoID", "Tags", "TID", "TagName"));
                        lstCommands.Add(UpdateTextTableCommand("SigTIDMIDs", "MID", "AutoID", "Models", "MID", "ModelName"));
                    }
                    
                    lstCommands.Add(UpdateTextTableCommand("TagDisplay", "TID", "ID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagDisplay", "FID", "ID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("TagLabelCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagLabelCondDisp", "FID", "CondID", "Forms", "FID", "FormName"));
                    // TagLabelCondDisp holds four references, two of them to Tags (TID and
                    // CondTID), so it gets four commands.
                    lstCommands.Add(UpdateTextTableCommand("TagLabelCondDisp", "CondTID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagLabelCondDisp", "CondMID", "CondID", "Models", "MID", "ModelName"));
                }

                // InitTag uses the same export-type test as the block above, while the Tags
                // self-joins that follow apply to every export type, data-conditioning run input
                // included.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                { lstCommands.Add(CmdSelfJoinI2S("Tags", "InitTag", "TID", "TagName")); }

                // These self-joins resolve a Tags column against Tags itself, with TID as the key
                // and TagName as the text.
                lstCommands.Add(CmdSelfJoinI2S("Tags", "AverageTag", "TID", "TagName"));
                lstCommands.Add(CmdSelfJoinI2S("Tags", "SSOutputTag", "TID", "TagName"));
                // For these two types OverrideTag is added without a check; every other type falls
                // to the else branch and depends on the old database actually having the column.
                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion || iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                { lstCommands.Add(CmdSelfJoinI2S("Tags", "OverrideTag", "TID", "TagName")); }
                else // iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration
                {
                    // The lookup needs dicFieldTags to hold upper-cased names; if the dictionary
                    // is null, the exception is caught below and returned as the error.
                    if (dicFieldTags.ContainsKey("OverrideTag".ToUpper())) // it is possible old DB does not have this field after columns drop from Tags table. In such case data for this FK field will be Null after import 
                    { lstCommands.Add(CmdSelfJoinI2S("Tags", "OverrideTag", "TID", "TagName")); }
                }

                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    lstCommands.Add(UpdateTextTableCommand("TagUnitsCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagUnitsCondDisp", "FID", "CondID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("TagUnitsCondDisp", "CondTID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagUnitsCondDisp", "CondMID", "CondID", "Models", "MID", "ModelName"));
                    lstCommands.Add(UpdateTextTableCommand("TagValueCondDisp", "TID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagValueCondDisp", "FID", "CondID", "Forms", "FID", "FormName"));
                    lstCommands.Add(UpdateTextTableCommand("TagValueCondDisp", "CondTID", "CondID", "Tags", "TID", "TagName"));
                    lstCommands.Add(UpdateTextTableCommand("TagValueCondDisp", "CondMID", "CondID", "Models", "MID", "ModelName"));

                    // These three fill unit-type references from UnitsTypes, keyed by ID, with
                    // UnitsType as the text column.
                    lstCommands.Add(UpdateTextTableCommand("Units", "TypeID", "UID", "UnitsTypes", "ID", "UnitsType"));
                    lstCommands.Add(UpdateTextTableCommand("Tags", "UnitType", "TID", "UnitsTypes", "ID", "UnitsType"));
                    lstCommands.Add(UpdateTextTableCommand("Variables", "VarUnitsType", "VarID", "UnitsTypes", "ID", "UnitsType"));
                    
                    // A unit is identified by both its type and its ID, so these use the builder
                    // that joins Units on both columns rather than a single-key lookup.
                    lstCommands.Add(CmdUnitsI2S("Tags", "UnitType", "SourceUnits", "TID"));
                    lstCommands.Add(CmdUnitsI2S("Tags", "UnitType", "DisplayUnits", "TID"));
                    lstCommands.Add(CmdUnitsI2S("Variables", "VarUnitsType", "VariableUnits", "VarID"));

                    lstCommands.Add(UpdateTextTableCommand("Variables", "MID", "VarID", "Models", "MID", "ModelName"));
                    // The Variables pairing columns refer to other Variables rows and resolve to
                    // their Name.
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "ParameterPair", "VarID", "Name"));
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "SecMeas", "VarID", "Name"));
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "AlternateTo", "VarID", "Name"));
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "ControlledPair", "VarID", "Name"));
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "PairedTo", "VarID", "Name"));
                    lstCommands.Add(CmdSelfJoinI2S("Variables", "ManipulatedPair", "VarID", "Name"));

                    // bFieldExists starts false, so any export type other than the two named below
                    // adds no script-table commands.
                    bFieldExists = false;                    
                    if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                    { bFieldExists = true; }
                    else if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration)
                    {
                        // Automigration needs the old database's CaseScripts field list; without
                        // it the method stops with a localized error and jumps past the ToArray,
                        // leaving arrCommand null.
                        if (dicFieldCaseScripts == null)
                        {
                            sErr = string.Format(AOLLocalization.Properties.Resources.CannotBeNullForAutoMigration, nameof(dicFieldCaseScripts));
                            goto Final;
                        }

                        // Only the CaseScripts dictionary is checked, yet its result decides all
                        // four of the script and file tables below.
                        bFieldExists = dicFieldCaseScripts.ContainsKey("MID"); // if this field does not exist old DB may be having version 11.1 misconfigured components
                    }

                    if (bFieldExists == true)
                    {
                        lstCommands.Add(UpdateTextTableCommand("CaseScripts", "MID", "AutoID", "Models", "MID", "ModelName"));
                        lstCommands.Add(UpdateTextTableCommand("ReadSupScripts", "MID", "AutoID", "Models", "MID", "ModelName"));
                        lstCommands.Add(UpdateTextTableCommand("Journals", "MID", "AutoID", "Models", "MID", "ModelName"));
                        lstCommands.Add(UpdateTextTableCommand("Xfiles", "MID", "AutoID", "Models", "MID", "ModelName"));
                    }
                }

                // The Sections tag references and the section update below are included for every
                // export type.
                lstCommands.Add(UpdateTextTableCommand("Sections", "SwitchTag", "ID", "Tags", "TID", "TagName"));
                lstCommands.Add(UpdateTextTableCommand("Sections", "SolutionSSD", "ID", "Tags", "TID", "TagName"));
                lstCommands.Add(UpdateTextTableCommand("Sections", "RampSSD", "ID", "Tags", "TID", "TagName"));
                // Both statements do the same work, one in each dialect: the Access form places
                // the joins in the UPDATE clause, and the other uses UPDATE ... FROM. Each copies
                // the section's Name into textTags.Section and its ID into textTags.Section2,
                // matching rows on TID.
                if (bForAccessDB == true)
                {
                    lstCommands.Add("UPDATE (textTags INNER JOIN Tags ON textTags.TID=Tags.TID) INNER JOIN Sections ON Tags.Section = Sections.ID SET textTags.Section = Sections.Name, textTags.Section2=Sections.ID");
                }
                else
                {
                    lstCommands.Add("UPDATE textTags SET textTags.Section = Sections.Name, textTags.Section2=Sections.ID FROM (textTags INNER JOIN Tags ON textTags.TID=Tags.TID) INNER JOIN Sections ON Tags.Section = Sections.ID ");
                }

                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    // The loop runs from 1 to XTLNK_MAX inclusive, so garrVTLinkFldName needs at
                    // least XTLNK_MAX + 1 entries, and element 0 is not read. If XTLNK_MAX were 3,
                    // indices 1, 2 and 3 would give up to three commands.
                    for (int iIndex = 1; iIndex <= AOLConstants.XTLNK_MAX; iIndex++)
                    {
                        // With a config object every link column is added without a check;
                        // otherwise each is matched by upper-cased name against the old database's
                        // Variables fields, so dicFieldVariables must not be null on that path.
                        if (xTheConfig != null) // table changes affect 13.x too as this update migration looks forward, not back
                        { lstCommands.Add(UpdateTextTableCommand("Variables", AOLConstants.garrVTLinkFldName[iIndex], "VarID", "Tags", "TID", "TagName")); }
                        else // for DCom Config it is not very important to check force part as we rename only in old DBs
                        {
                            if (dicFieldVariables.ContainsKey(AOLConstants.garrVTLinkFldName[iIndex].ToUpper()) == true)
                            { lstCommands.Add(UpdateTextTableCommand("Variables", AOLConstants.garrVTLinkFldName[iIndex], "VarID", "Tags", "TID", "TagName")); }
                        }
                    }
                }
                
                // The array is built only as the last step, so a caller gets either the full list
                // or null, never a partial array.
                arrCommand = lstCommands.ToArray();
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a null dictionary, ends up here with its message
                // and stack trace, and arrCommand stays null.
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The goto from the automigration check lands here, so its error gets the same routine
            // suffix as a caught exception.
            Final:
            if (sErr.Length > 0)
            {
                // The suffix names the declaring type and the method signature so the error can be
                // traced to this routine.
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;
        }

        /// <summary>
        /// Builds commands for the plant-data tables (run sequences, snapshots, result sets,
        /// bad-data slices, patterns and training data), returning "" and the array on success, or
        /// an error with arrCommand null. The first block is always added; later tables are added
        /// only when the old build reaches the CurVerMigrationUtils thresholds checked below.
        /// </summary>
        public static string CommandsForFillFKeyFieldsForPlantDataTables(float fOldVersion, ProjectExportTypeEnum iExportType, int iBuildNumberInOldDB, out string[] arrCommand)
        {
            string sErr = "";
            List<string> lstCommands = null;
            arrCommand = null;
            try
            {
                lstCommands = new List<string>();

                lstCommands.Add(UpdateTextTableCommand("RunSequences", "MID", "SeqID", "Models", "MID", "ModelName"));
                lstCommands.Add(UpdateTextTableCommand("Snapshots", "MID", "SnapshotID", "Models", "MID", "ModelName"));
                // Snapshots and ResultSets refer to each other, each resolving the other's ID to
                // its Name.
                lstCommands.Add(UpdateTextTableCommand("Snapshots", "ResultSetID", "SnapshotID", "ResultSets", "ResultSetID", "Name"));
                lstCommands.Add(UpdateTextTableCommand("ResultSets", "SeqID", "ResultSetID", "RunSequences", "SeqID", "Name"));
                lstCommands.Add(UpdateTextTableCommand("ResultSets", "DCRunID", "ResultSetID", "DCRuns", "DCRunID", "Name"));
                lstCommands.Add(UpdateTextTableCommand("ResultSets", "ModelRunInputID", "ResultSetID", "ModelRunInputs", "ID", "Name"));
                // PreRunSnapshotID and PostRunSnapshotID both resolve against Snapshots, so
                // ResultSets gets two commands against the same referenced table.
                lstCommands.Add(UpdateTextTableCommand("ResultSets", "PreRunSnapshotID", "ResultSetID", "Snapshots", "SnapshotID", "Name"));
                lstCommands.Add(UpdateTextTableCommand("ResultSets", "PostRunSnapshotID", "ResultSetID", "Snapshots", "SnapshotID", "Name"));

                // These checks use greater-or-equal, so a build equal to the threshold already
                // includes these tables.
                if (iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_BadDataSlicesBadDataSliceTagsTables_Added)
                { 
                    lstCommands.Add(UpdateTextTableCommand("BadDataSliceTags", "TID", "AutoID", "Tags", "TID", "TagName")); 
                    lstCommands.Add(UpdateTextTableCommand("BadDataSliceTags", "SliceID", "AutoID", "BadDataSlices", "AutoID", "Name"));

                    // The pattern check is nested, so pattern commands need both this threshold
                    // and the bad-data-slice threshold above to be met.
                    if (iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_Added_3_PatternTables)
                    { 
                        lstCommands.Add(UpdateTextTableCommand("PatternTags", "TID", "AutoID", "Tags", "TID", "TagName"));
                        lstCommands.Add(UpdateTextTableCommand("PatternTags", "PatternID", "AutoID", "Patterns", "AutoID", "Name"));
                        lstCommands.Add(UpdateTextTableCommand("PatternMatchs", "TID", "AutoID", "Tags", "TID", "TagName"));
                        lstCommands.Add(UpdateTextTableCommand("PatternMatchs", "PatternID", "AutoID", "Patterns", "AutoID", "Name"));
                    }
                }

                // Training tables are skipped for data-conditioning run input at any build; for
                // other types they need the old build to reach the UOM threshold.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput && iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_Add_UOM_For_AU)
                { 
                    lstCommands.Add(UpdateTextTableCommand("TrainingObjects", "MID", "AutoID", "Models", "MID", "ModelName")); 
                    lstCommands.Add(UpdateTextTableCommand("TrainingObjects", "DCRunID", "AutoID", "DCRuns", "DCRunID", "Name")); 
                    // TrainingObjTags and TrainedVars name the column VID but resolve it against
                    // Variables.VarID, with Name as the text.
                    lstCommands.Add(UpdateTextTableCommand("TrainingObjTags", "VID", "AutoID", "Variables", "VarID", "Name")); 
                    lstCommands.Add(UpdateTextTableCommand("TrainingObjTags", "TrainingObjID", "AutoID", "TrainingObjects", "AutoID", "Name")); 
                    lstCommands.Add(UpdateTextTableCommand("TrainedVars", "VID", "AutoID", "Variables", "VarID", "Name")); 
                    lstCommands.Add(UpdateTextTableCommand("TrainedVars", "TrainingObjID", "AutoID", "TrainingObjects", "AutoID", "Name")); 
                    lstCommands.Add(UpdateTextTableCommand("TrainingResults", "TrainingObjID", "AutoID", "TrainingObjects", "AutoID", "Name")); 
                    lstCommands.Add(UpdateTextTableCommand("NNLayers", "TrainingObjID", "AutoID", "TrainingObjects", "AutoID", "Name")); 
                }

                // As in the method above, the array is assigned only once every command has been
                // added.
                arrCommand = lstCommands.ToArray();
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
        /// Returns, without running it, one UPDATE that copies Units.Name into the text copy of
        /// sTableName. Units is matched on TypeID and UID, taken from the source table's sUTFldName
        /// and sUFldName columns, and rows are linked on sLinkField. On error it throws rather than
        /// returning a message. For example, ("Tags", "UnitType", "SourceUnits", "TID") gives:
        /// Update textTags SET textTags.SourceUnits =  Units.Name FROM textTags INNER JOIN (Tags
        /// INNER JOIN Units ON Tags.UnitType = Units.TypeID AND Tags.SourceUnits = Units.UID) ON
        /// Tags.TID = textTags.TID.
        /// </summary>
        public static string CmdUnitsI2S(string sTableName, string sUTFldName, string sUFldName, string sLinkField)
        {
            string sErr = "";
            string sTableJ = "";
            string sTableI = "";
            string sRefFldU = "";
            string sRefFldUN = "";
            string sUpdatedFldJ = "";
            string sInnerJonLinkField = "";
            string sSQLInUpdate = "";
            try
            {
                sTableJ = sTableName;
                // The text copy of a table is named by prefixing "text", the same naming the
                // section update uses for textTags.
                sTableI = "text" + sTableJ;
                sRefFldU = sTableJ + "." + sUTFldName;
                sRefFldUN = sTableJ + "." + sUFldName;
                sUpdatedFldJ = sTableI + "." + sUFldName;
                // The leading dot lets the same suffix be appended to both table names in the ON
                // clause.
                sInnerJonLinkField = "." + sLinkField;

                // The join conditions read the unit columns from the source table, not from the
                // text table being updated, so the text table only supplies the rows to write; the
                // statement always takes the UPDATE ... FROM form.
                sSQLInUpdate = "Update " + sTableI + " SET " + sUpdatedFldJ + " =  Units.Name " 
                    + "FROM " + sTableI + " INNER JOIN (" + sTableJ + " INNER JOIN Units ON " + sRefFldU + " = Units.TypeID AND " + sRefFldUN + " = Units.UID) "
                    + "ON " + sTableJ + sInnerJonLinkField + " = " + sTableI + sInnerJonLinkField;
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // The error is thrown rather than returned because the return value is the SQL
                // text itself.
                throw new Exception(sErr);
            }

            return sSQLInUpdate;
        }

        /// <summary>
        /// Maps a table name, ignoring case, to the column list used to order its rows, passed back
        /// in sOrder; it returns "" for a known table and a localized error for an unknown one.
        /// </summary>
        public static string ExportImportOrder(string sTableName, bool bForExport, out string sOrder)
        {
            string sErr = "";
            // sOrder is set before the try so it is "" on every error path, including an unknown
            // table.
            sOrder = "";
            try
            {
                // Comparing the upper-cased name makes "Tags", "TAGS" and "tags" equivalent; a
                // null name throws here and is reported through the catch.
                switch (sTableName.ToUpper())
                {
                    case "MODELS":
                        sOrder = "ModelName";
                        break;
                    case "TAGS":
                        sOrder = "TagName";
                        break;
                    case "SECTIONS":
                        sOrder = "Name";
                        break;
                    case "SIGTIDS":
                        sOrder = "SigName";
                        break;
                    case "CASESCRIPTS":
                        sOrder = "ID";
                        break;
                    case "READSUPSCRIPTS":
                        sOrder = "ID";
                        break;
                    case "JOURNALS":
                        sOrder = "ID";
                        break;
                    case "XFILES":
                        sOrder = "ID";
                        break;
                    case "VARIABLES":
                        // Compound orders such as "MID, Name" come back as a comma-separated list
                        // that sorts by the first column, then the second.
                        sOrder = "MID, Name";
                        break;
                    case "DCRUNS":
                        sOrder = "Name";
                        break;
                    case "CLEANUPSPECS":
                        sOrder = "Folder";
                        break;
                    case "RESULTSPLOTS":
                        sOrder = "Name";
                        break;
                    case "RUNSEQUENCES":
                        sOrder = "Name, MID";
                        break;
                    case "RESULTSETS":
                        sOrder = "Name, SeqID";
                        break;
                    case "SNAPSHOTS":
                        sOrder = "Name, MID";
                        break;
                    case "MODELRUNINPUTS":
                        sOrder = "Name";
                        break;
                    case "UNITSTYPES":
                        sOrder = "UnitsType";
                        break;
                    case "UNITS":
                        sOrder = "TypeID, Name";
                        break;
                    case "FORMS":
                        sOrder = "FormName";
                        break;
                    case "BUTTONCONDDISP":
                        sOrder = "CondID";
                        break;
                    case "BUTTONDISPLAY":
                        sOrder = "ButtonID";
                        break;
                    case "BUTTONMODEL":
                        sOrder = "ID";
                        break;
                    case "GRIDCOLUMN":
                        sOrder = "ColID";
                        break;
                    case "GRIDCONDDISP":
                        sOrder = "CondID";
                        break;
                    case "GRIDDISPLAY":
                        sOrder = "GridID";
                        break;
                    case "GRIDROW":
                        sOrder = "RowID";
                        break;
                    case "IMAGECONDDISP":
                        sOrder = "CondID";
                        break;
                    case "IMAGEDISPLAY":
                        sOrder = "ImageID";
                        break;
                    case "LABELCONDDISP":
                        sOrder = "CondID";
                        break;
                    case "LABELDISPLAY":
                        sOrder = "LabelID";
                        break;
                    case "TAGDISPLAY":
                        sOrder = "ID";
                        break;
                    case "TAGLABELCONDDISP":
                        sOrder = "CondID";
                        break;
                    case "TAGUNITSCONDDISP":
                        sOrder = "CondID";
                        break;
                    case "TAGVALUECONDDISP":
                        sOrder = "CondID";
                        break;

                    // These entries cover the bad-data, pattern, training and SigTIDMIDs tables
                    // that the plant-data and main command builders add depending on the build.
                    case "BADDATASLICES":
                        sOrder = "NAME";
                        break;
                    case "BADDATASLICETAGS":
                        sOrder = "TID";
                        break;
                    case "PATTERNS":
                        sOrder = "NAME";
                        break;
                    case "PATTERNTAGS":
                        sOrder = "NAME";
                        break;
                    case "PATTERNMATCHS":
                        sOrder = "NAME";
                        break;
                    case "TRAININGOBJTAGS":
                        sOrder = "TID";
                        break;
                    case "TRAINEDVARS":
                        sOrder = "VID";
                        break;
                    case "TRAININGOBJECTS":
                        sOrder = "Name, MID";
                        break;
                    case "TRAININGRESULTS":
                        sOrder = "Name";
                        break;
                    case "NNLAYERS":
                        sOrder = "ID";
                        break;
                    case "SIGTIDMIDS":
                        sOrder = "SigName, MID";
                        break;

                    // Setup is the one known table that yields an empty order without an error, so
                    // "" in sOrder alone does not mean failure; check the returned string.
                    case "SETUP":
                        sOrder = "";   // for table Setup call generic procedure with sOrder = "", it will be with no ORDER BY and  just one format template
                        break;
                    // An unlisted name leaves sOrder empty and returns the formatted error naming
                    // the table, with the routine suffix added below.
                    default:
                        sErr = string.Format(AOLLocalization.Properties.Resources.UnexpectedTableNameEncountered, sTableName);
                        break;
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
        /// Fills lstFieldSetup with a fixed, ordered list of Setup columns for a data-conditioning
        /// run input, covering steady-state, outlier-detection, tolerance and parallel settings; it
        /// returns "" unless an exception occurs.
        /// </summary>
        public static string GetSetupFieldsForDCRunInput(out List<string> lstFieldSetup)
        {
            string sErr = "";
            // The list is created before the try, so the caller receives a non-null list even on
            // error.
            lstFieldSetup = new List<string>();
            try
            {
                lstFieldSetup.Add("SSMaxBadValues");
                lstFieldSetup.Add("SSMaxBadTags");
                lstFieldSetup.Add("SSFlatLineCount");
                lstFieldSetup.Add("SSDevStatFlag");
                lstFieldSetup.Add("NormalizationThreshold");
                lstFieldSetup.Add("AbsoluteTolerance");
                lstFieldSetup.Add("RelativeTolerance");
                lstFieldSetup.Add("ODActive");
                lstFieldSetup.Add("EpsilonOD");
                lstFieldSetup.Add("NPointsInDiskOD");
                lstFieldSetup.Add("DataToIncludeOD");
                lstFieldSetup.Add("ODMethod");
                lstFieldSetup.Add("SSActive");
                lstFieldSetup.Add("EpsilonSS");
                lstFieldSetup.Add("NPointsInDiskSS");
                lstFieldSetup.Add("MaxNPoints");
                lstFieldSetup.Add("DataToIncludeSS");
                lstFieldSetup.Add("SSMethod");
                lstFieldSetup.Add("ParallelActive");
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
        /// Fills lstFieldTags with the fixed, ordered list of Tags columns for a data-conditioning
        /// run input, returning "" unless an exception occurs. It includes the columns that
        /// CommandsForFillFKeyFields resolves to names for that export type: AverageTag,
        /// SSOutputTag, OverrideTag and Section.
        /// </summary>
        public static string GetTagsFieldsForDCRunInput(out List<string> lstFieldTags)
        {
            string sErr = "";
            lstFieldTags = new List<string>();
            try
            {
                lstFieldTags.Add("TagName");
                lstFieldTags.Add("TagType");
                lstFieldTags.Add("Description");
                lstFieldTags.Add("ValueDataType");
                lstFieldTags.Add("DcsImsUnits");
                lstFieldTags.Add("PhysicalTypeDisplayName");
                // UnitType, together with SourceUnits below, is the column pair on which
                // CmdUnitsI2S joins Units.
                lstFieldTags.Add("UnitType");


                lstFieldTags.Add("SourceUnits");
                lstFieldTags.Add("OutPutToIMD");
                lstFieldTags.Add("ManualInputValue");   // moved from TableVariables in 11.0. "as is" will not go there for 11.0 but adding this field here and below attempt to carry it;
                lstFieldTags.Add("ManualInputValueString"); // moved from TableVariables in 11.0. "as is" will not go there for 11.0 but adding this field here and below attempt to carry it;
                lstFieldTags.Add("InitTag");
                lstFieldTags.Add("Formula");
                lstFieldTags.Add("Scale");
                lstFieldTags.Add("LowerPlotScale");
                lstFieldTags.Add("UpperPlotScale");
                lstFieldTags.Add("CIMIODevice");
                lstFieldTags.Add("CIMIOSource");
                lstFieldTags.Add("CIMIOUnit");
                lstFieldTags.Add("CIMIOFormat");

                lstFieldTags.Add("ValidationOption");
                lstFieldTags.Add("TestValue");
                lstFieldTags.Add("TestValueString");
                lstFieldTags.Add("TestValueStatus");
                lstFieldTags.Add("DataSource");
                lstFieldTags.Add("MeasDelay");
                lstFieldTags.Add("BadFlagFrozenValues");
                lstFieldTags.Add("LowLimit");
                lstFieldTags.Add("LowLimitClampFlag");
                lstFieldTags.Add("UpperLimit");
                lstFieldTags.Add("UpperLimitClampFlag");
                lstFieldTags.Add("IfNotGood");

                // OverrideTag is listed here, and CommandsForFillFKeyFields adds its self-join
                // without a field check for data-conditioning run input.
                lstFieldTags.Add("OverrideTag");
                lstFieldTags.Add("OverrideValue");
                lstFieldTags.Add("OverrideValueString");

                // fields relevant to STSS;
                lstFieldTags.Add("SSOutputTag");
                lstFieldTags.Add("SSTimeSpan");
                lstFieldTags.Add("SSMethod");
                lstFieldTags.Add("SSType");
                lstFieldTags.Add("LightFilter");
                lstFieldTags.Add("HeavyFilter");
                lstFieldTags.Add("Tolerance");
                lstFieldTags.Add("TrendTolerance");
                lstFieldTags.Add("TrendOn");

                lstFieldTags.Add("Section");
                lstFieldTags.Add("AveragePeriod");
                lstFieldTags.Add("AverageTag");
                lstFieldTags.Add("ParameterName");
                lstFieldTags.Add("ParamDataType");
                lstFieldTags.Add("ParamDefaultValue");
                lstFieldTags.Add("ParamDefaultCharValue");
                lstFieldTags.Add("ParamUnits");
                lstFieldTags.Add("UseBasicTableUnits");
                lstFieldTags.Add("OnBadInput");
                lstFieldTags.Add("OnNoLastGoodValue");
                lstFieldTags.Add("InputBeforeCase1");
                lstFieldTags.Add("InputBeforeCase2");
                lstFieldTags.Add("OutputAfterCase1");
                lstFieldTags.Add("OutputAfterCase2");
                lstFieldTags.Add("OutputAfterFullCase");

                lstFieldTags.Add("IncludeForDCRun");// a new field from 13.0. No specific need for it, thus, no separate Upgrade version to work with it;
                lstFieldTags.Add("TID");   // need to rename TID as ImportIntoAccessDB looks for TableTags.TID to form SQL Update and add TID now to get actual name with which TableTags table has been exported before import; for V13 renaming TableTags.TID to AutoID is planned 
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
        /// Fills lstFieldVariables with the fixed, ordered list of Variables columns for a model
        /// run input, ending with MID; it returns "" unless an exception occurs.
        /// </summary>
        public static string GetVariablesFieldsForModelRunInput(out List<string> lstFieldVariables)
        {
            string sErr = "";
            lstFieldVariables = new List<string>();
            try
            {
                lstFieldVariables.Add("Name");
                lstFieldVariables.Add("Description");
                lstFieldVariables.Add("VarUnitsType");
                lstFieldVariables.Add("VariableUnits");
                lstFieldVariables.Add("PhysicalTypeDisplayName");
                lstFieldVariables.Add("SourceTag");
                lstFieldVariables.Add("SourceTagType");
                lstFieldVariables.Add("Critical");
                lstFieldVariables.Add("UnitsTypeInModel");
                lstFieldVariables.Add("UnitsInModel");
                lstFieldVariables.Add("SpecType");
                lstFieldVariables.Add("TargetTag");
                lstFieldVariables.Add("RTOResultsValue");
                lstFieldVariables.Add("LookAheadResult");
                lstFieldVariables.Add("BadDataFlag");
                lstFieldVariables.Add("DefaultValue");
                lstFieldVariables.Add("DefaultCharVal");

                // These six pairing columns are the ones CommandsForFillFKeyFields resolves as
                // Variables self-joins to Name.
                lstFieldVariables.Add("ParameterPair");
                lstFieldVariables.Add("PairedTo");
                lstFieldVariables.Add("SecMeas");
                lstFieldVariables.Add("AlternateTo");
                lstFieldVariables.Add("ControlledPair");
                lstFieldVariables.Add("ManipulatedPair");

                // table name MySSMVVars in access and in SQLRunnerDll contains OVFlag insted of OverrideFlag
                lstFieldVariables.Add("OverrideValue");
                lstFieldVariables.Add("OverrideFlag");
                lstFieldVariables.Add("ParamValue");
                lstFieldVariables.Add("ParamFlag");
                lstFieldVariables.Add("BoundsUpper1Tag");
                lstFieldVariables.Add("BoundsUpper2Tag");
                lstFieldVariables.Add("BoundsLower1Tag");
                lstFieldVariables.Add("BoundsLower2Tag");
                lstFieldVariables.Add("BoundsUpper1Flag");
                lstFieldVariables.Add("BoundsUpper2Flag");
                lstFieldVariables.Add("BoundsLower1Flag");
                lstFieldVariables.Add("BoundsLower2Flag");
                lstFieldVariables.Add("OptCaseValidityUpperLimit");
                lstFieldVariables.Add("OptCaseValidityLowerLimit");
                lstFieldVariables.Add("Step");
                lstFieldVariables.Add("StepCase");
                lstFieldVariables.Add("StartPosition");
                lstFieldVariables.Add("OptDV");
                lstFieldVariables.Add("CtrlDV1");   // table name MySSMVVars in access and in SQLRunnerDll contains CtlDV1 insted of CtrlDV1
                lstFieldVariables.Add("CtrlDV2");
                lstFieldVariables.Add("CtrlDV3");
                lstFieldVariables.Add("OptDVFlag");
                lstFieldVariables.Add("CtrlDV1Flag");   // table name MySSMVVars in access and in SQLRunnerDll contains CtlDV1Flag insted of CtrlDV1Flag
                lstFieldVariables.Add("CtrlDV2Flag");
                lstFieldVariables.Add("CtrlDV3Flag");
                lstFieldVariables.Add("ActionForOffOptOnCtrl");
                lstFieldVariables.Add("ActionForOffOptOffCtrl");
                lstFieldVariables.Add("RTOResultsMove");

                lstFieldVariables.Add("ImplementationPeriod");
                lstFieldVariables.Add("ImplementationDelay");
                lstFieldVariables.Add("DMCHigh");
                lstFieldVariables.Add("DMCLow");
                lstFieldVariables.Add("SetPoint");
                lstFieldVariables.Add("DMCHighActive");
                lstFieldVariables.Add("DMCLowActive");
                lstFieldVariables.Add("SetPointChangeOption");
                lstFieldVariables.Add("ImplementTarget");
                lstFieldVariables.Add("ImplementMove");
                lstFieldVariables.Add("ImplementFlag");
                lstFieldVariables.Add("ObeyStepBoundOnImpl");
                lstFieldVariables.Add("DMCCritical");
                lstFieldVariables.Add("DMCPUpdateFlag");
                lstFieldVariables.Add("ActiveConstraint");
                lstFieldVariables.Add("ShadowPrice");
                lstFieldVariables.Add("MeasProcFlag");

                // FullCaseOutTag, AltSourceTag and WeightTag sit with the tag-reference columns
                // before VariableType and the closing MID.
                lstFieldVariables.Add("FullCaseOutTag");
                lstFieldVariables.Add("AltSourceTag");
                lstFieldVariables.Add("WeightTag");
                lstFieldVariables.Add("VariableType");

                lstFieldVariables.Add("MID"); // last column in table variables; always for MID it will be different (MID in import will appear different comparing to export as import fills a new MID for variable record) so that MID needs to be activated as special field however in Access export will be made including MID field thus not any specific order applied for Access here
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
        /// Fills lstFieldModels with the fixed list of Models columns for a model run input, from
        /// ModelName through the four case solution-mode columns; it returns "" unless an exception
        /// occurs.
        /// </summary>
        public static string GetModelsFieldsForModelRunInput(out List<string> lstFieldModels)
        {
            string sErr = "";
            lstFieldModels = new List<string>();
            try
            {
                // ModelName comes first; it is the text column that Models references resolve to
                // elsewhere in this class.
                lstFieldModels.Add("ModelName");
                lstFieldModels.Add("Description");
                lstFieldModels.Add("ObjectToRun");
                lstFieldModels.Add("ObjectList");
                lstFieldModels.Add("RunModelInRTOMode");
                lstFieldModels.Add("APRunType");
                lstFieldModels.Add("Ncases");

                // The solution modes come in Case1/Case2 pairs, one pair plain and one
                // HEO-prefixed.
                lstFieldModels.Add("Case1SolMode");
                lstFieldModels.Add("Case2SolMode");
                lstFieldModels.Add("HEOCase1SolMode");
                lstFieldModels.Add("HEOCase2SolMode");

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

    }
}
