/*
 * Builds lists of SQL statements that copy rows from project tables into tables whose names are
 * "text" plus the source table name. The export type, the old build number and whether a
 * current-version migration is running decide which tables and which columns are copied. For each
 * table chosen, a DELETE of its text copy is queued and then an INSERT ... SELECT, so running the
 * list in order leaves each text table holding only the copied columns. Column lists are either
 * written into the code, read by a helper for the current version, or built by a migration helper
 * from arrays of available fields. The plant-data methods first collect available-field arrays
 * table by table and pass them to overloads that build the commands, and every method returns an
 * error string that is empty on success.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.SqlServer.Management.Smo;

namespace WelraRel
{
	public static partial class AOLSystemHelper 
	{
        #region Methodds

        /// <summary>
        /// Returns an error string that is empty on success, and hands back the statements through
        /// arrCommand. arrCommand stays null whenever an error is returned, because it is filled
        /// only after the last table has been added. Traced through the branches, ModelRunInput
        /// yields 8 statements (Models, Units, UnitsTypes, Variables) and DataConditioningRunInput
        /// yields 10 (Setup, Tags, Units, UnitsTypes, Sections). The arrAvailableField arrays are
        /// read only on paths that call the migration field helper. A null xTheConfig selects that
        /// helper for Models and Variables.
        /// </summary>
        public static string CommandsForTransferNonDecimalDataToTextTables(bool bCurVerMigration, int iBuildNumberInOldDB, ProjectExportTypeEnum iExportType, IAOLConfig xTheConfig,
            IAOLDCom xTheDCom, string[] arrAvailableFieldSetup, string[] arrAvailableFieldModels, string[] arrAvailableFieldTags, string[] arrAvailableFieldVariables,
            string[] arrAvailableFieldUnitsTypes, string[] arrAvailableFieldUnits, string[] arrAvailableFieldCaseScripts, string[] arrAvailableFieldReadSupScripts,
            string[] arrAvailableFieldJournals, string[] arrAvailableFieldXFiles, out string[] arrCommand)
        {
            // sError keeps the first failure. Each goto Exit_Func skips all remaining tables, so
            // once a helper reports an error no later table is added.
            string sError = "";
            // flds is reused for every table, so each branch must assign it before its INSERT is
            // built. A helper's out value replaces whatever list the previous table left behind.
            string flds = "", tbl, texttbl;
            List<string> lstElem = null, lstFlds = new List<string>();

            // Assigned at the start so that every exit, including the catch, leaves the out
            // parameter set.
            arrCommand = null;
            try
            {
                // Statements collect here in the order they are emitted. They become an array only
                // at the very end.
                lstElem = new List<string>();

                // Both run-input export types skip the whole form and display block below. Every
                // other export type adds the forms, button, grid, image and label tables. Only
                // EntireProjectFromCurrentVersion also puts CleanupSpecs in front of them.
                switch (iExportType)
                {
                    case ProjectExportTypeEnum.DataConditioningRunInput:
                    case ProjectExportTypeEnum.ModelRunInput:
                        break;
                    default:
                        if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                        {
                            // cleanup specs table
                            tbl = "CleanupSpecs";
                            // The copy's name is the source name with a "text" prefix, so
                            // CleanupSpecs becomes textCleanupSpecs. The same naming rule is used
                            // for every table in this file.
                            texttbl = "text" + tbl;
                            // The current-version helper works out the columns by itself and takes
                            // no array of available fields.
                            sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                            if (sError != "")
                                goto Exit_Func;
                            // The DELETE is queued ahead of the INSERT, so running the list again
                            // replaces the earlier copy instead of adding rows on top of it.
                            lstElem.Add("DELETE FROM " + texttbl);
                            // The same column list names both the target and the source columns.
                            // Both tables therefore need every column in flds, and columns are
                            // matched by position.
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                        }
                        
                        // these tables are new in V12. For previous version migration, the new added table will be empty

                        // form table will use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "FormName, Description, BackColor, [Left], [Top], Width, Height, WindowState";
                        // The display tables use column lists fixed in the code. Square brackets
                        // around Left and Top quote names that would otherwise be read as SQL
                        // keywords.
                        tbl = "Forms";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // ButtonCondDisp for button table
                        flds = "ButtonID, DisplayState, Operator, CompareValue, CondID";
                        // The condition tables for buttons, grids, images and labels share the
                        // pattern of a parent ID column followed by DisplayState, Operator,
                        // CompareValue and CondID.
                        tbl = "ButtonCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // button Display table will use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "ButtonID, Caption, FunctionName, Parameter, BackColor, FontName, FontSize, FontBold, FontItalic, [Left], [Top], Width, Height, Z_Order";
                        // This list is written unchanged into both halves of the INSERT, so a
                        // column renamed here must exist under the new name in ButtonDisplay and
                        // in textButtonDisplay.
                        tbl = "ButtonDisplay";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // ButtonModel table
                        flds = "ButtonID, ID";
                        // Traced for this table, the two queued statements are "DELETE FROM
                        // textButtonModel" and "INSERT INTO textButtonModel (ButtonID, ID) SELECT
                        // ButtonID, ID FROM ButtonModel".
                        tbl = "ButtonModel";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // table Grid column will use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "GridID, FieldName, ColumnTitle, Format, ColumnWidth, ColID";
                        // GridColumn, GridRow and GridDisplay are copied separately, each with its
                        // own fixed list.
                        tbl = "GridColumn";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // GridCondDisp for grid Display table
                        flds = "GridID, DisplayState, Operator, CompareValue, CondID";
                        tbl = "GridCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // grid Display table will use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "[GridID], [Locked], [Left], [Top], [Width], [Height], [Columns], [Rows], [BackColor], [BackColorBkg], [BackColorFixed], [BackColorSel], [ForeColor], [ForeColorFixed], [ForeColorSel], [GridColor], [GridColorFixed], [GridLines], [TextStyle], [TitleGridLines], [TitleTextStyle], [ColTitleFontName], [ColTitleFontSize], [ColTitleFontBold], [ColTitleFontItalic], [RowTitleFontName], [RowTitleFontSize], [RowTitleFontBold], [RowTitleFontItalic], [FieldDataFontName], [FieldDataFontSize], [FieldDataFontBold], [FieldDataFontItalic], [ColTitleAlign], [RowTitleAlign], [FieldDataAlign], [Z_Order], [Freeze]";
                        // Here every column name is bracketed, while other lists bracket only
                        // names that need it. Brackets on a plain name are still valid, so both
                        // styles produce the same copy.
                        tbl = "GridDisplay";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // gridRow use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "GridID, RowTitle, RowHeight, RowID";
                        // The same pattern of a DELETE followed by an INSERT applies here; only
                        // the table name and column list change.
                        tbl = "GridRow";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // ImageCondDisp for imageDisplay table
                        flds = "ImageID, DisplayState, Operator, CompareValue, CondID";
                        tbl = "ImageCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // imageDisplay use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "ImageID, [Left], [Top], Width, Height, Z_Order";
                        // The image, label and grid display lists each end with Z_Order, which is
                        // copied like any other column.
                        tbl = "ImageDisplay";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // LabelCondDisp for labelDisplay table
                        flds = "LabelID, DisplayState, Operator, CompareValue, CondID";
                        tbl = "LabelCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // labelDisplay use way of EntireProjectFromCurrentVersion instead of common design of EntireProjectForAutomigration
                        flds = "[LabelID], [Left], [Top], [Width], [Height], [TimeStamp], [Text], [BackStyle], [BorderStyle], [BackColor], [ForeColor], [FontName], [FontSize], [FontBold], [FontItalic], [Z_Order]";
                        // TimeStamp and Text are bracketed along with every other column in this
                        // list.
                        tbl = "LabelDisplay";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // Leaving the switch, neither run-input type has added any statement yet.
                        break;
                }

                // Models is copied for every export type except DataConditioningRunInput, so a
                // ModelRunInput list begins with it.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    tbl = "Models";
                    texttbl = "text" + tbl;
                    // A non-null configuration selects the current-version helper. When it is
                    // null, arrAvailableFieldModels must supply the columns for the migration
                    // helper.
                    if (xTheConfig != null)
                    {
                        sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    else // for version upgrade using cross DB
                    {
                        sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldModels, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    // Whichever helper ran, its flds is used for both sides of the Models copy.
                    lstElem.Add("DELETE FROM " + texttbl);
                    lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                    // in fact tables apart from model tables are common items for the project. it will be easier to maintain if these table can be move to a common project for use of all other projects
                    if (iExportType != ProjectExportTypeEnum.ModelRunInput)
                    {
                        // Only the two EntireProject export types reach the CaseScripts, Journals,
                        // ReadSupScripts and Xfiles tables. Other export types that are not
                        // ModelRunInput skip all four.
                        if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion
                            || iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration)
                        {
                            // case script table
                            tbl = "CaseScripts";
                            texttbl = "text" + tbl;
                            // Automigration, or a current-version migration even under
                            // EntireProjectFromCurrentVersion, uses the caller's available-field
                            // array. A plain current-version export asks the current-version
                            // helper instead.
                            if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration || bCurVerMigration)
                            {
                                sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldCaseScripts, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            else
                            {
                                sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            lstElem.Add("DELETE FROM " + texttbl);
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                            // journal table

                            tbl = "Journals";
                            texttbl = "text" + tbl;
                            // Same choice as for CaseScripts, this time using
                            // arrAvailableFieldJournals.
                            if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration || bCurVerMigration)
                            {
                                sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldJournals, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            else
                            {
                                sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            lstElem.Add("DELETE FROM " + texttbl);
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                            // readSupScript table

                            tbl = "ReadSupScripts";
                            texttbl = "text" + tbl;
                            // Same choice again, using arrAvailableFieldReadSupScripts.
                            if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration || bCurVerMigration)
                            {
                                sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldReadSupScripts, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            else
                            {
                                sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            lstElem.Add("DELETE FROM " + texttbl);
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                            // external file table

                            tbl = "Xfiles";
                            texttbl = "text" + tbl;
                            // Same choice again, using arrAvailableFieldXFiles; this is the last
                            // of the four tables limited to EntireProject exports.
                            if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration || bCurVerMigration)
                            {
                                sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldXFiles, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            else
                            {
                                sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                                if (sError != "")
                                    goto Exit_Func;
                            }
                            lstElem.Add("DELETE FROM " + texttbl);
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                        }
                    }
                }

                // Setup, the signal tables and the tag tables are skipped only for ModelRunInput.
                if (iExportType != ProjectExportTypeEnum.ModelRunInput)
                {
                    // setup table
                    
                    tbl = "Setup";
                    texttbl = "text" + tbl;
                    // Only EntireProjectFromCurrentVersion reads Setup's columns from the current
                    // version. Every other type that reaches this point, including
                    // DataConditioningRunInput, builds the list from arrAvailableFieldSetup.
                    if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                    {
                        sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    else
                    {
                        // The caller's array is copied into a new list, so appending ProjectName
                        // leaves the array itself unchanged. AddRange throws on a null array, and
                        // that exception ends in the catch below as the returned error text.
                        lstFlds = new List<string>();
                        // The set holds upper-cased names, so the ProjectName check ignores case.
                        var hashset = new HashSet<string>();

                        lstFlds.AddRange(arrAvailableFieldSetup);
                        for (int i = 0; i < lstFlds.Count; i++)
                        {
                            var item = lstFlds[i].ToUpper();
                            // Repeated names in arrAvailableFieldSetup are not rejected here. The
                            // set simply skips them, while lstFlds keeps every entry in its
                            // original order.
                            if (!hashset.Contains(item))
                            {
                                hashset.Add(item);
                            }
                        }
                        // Alias name of ProjectName field has to be [ProjectName]
                        // In many places in the code we are using SELECT * FROM Setup to retrieve the Project Name details.
                        // Here we are exporting Setup table fields to Text table and during this procedure we are appending the table name to the field names
                        // in the table. Due to certain case where the Setup table fields may have table name appended to the fields will throw error while 
                        // retriving from the Text tables, which will break the flow. 
                        if (!hashset.Contains("PROJECTNAME"))
                        {
                            // Added only when no spelling of the name is already present in any
                            // case. For example, an array that holds "projectname" gets no second
                            // entry.
                            lstFlds.Add("ProjectName");
                        }

                        // The migration helper receives the list, possibly extended. The string
                        // overload of AddFieldsMovedFromSetupToModelsInV12 then parses its output
                        // as names in brackets separated by "], [".
                        sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, lstFlds.ToArray(), out flds);
                        if (sError != "")
                            goto Exit_Func;

                        // fields moved from setup to Model table
                        if (iBuildNumberInOldDB == 0 && iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration)
                        {
                            // Build number 0 together with automigration is the only case where
                            // the moved columns are appended. Any repeated name found there
                            // returns an error and stops the command list.
                            sError = AddFieldsMovedFromSetupToModelsInV12(ref flds);
                            if (sError != "")
                                goto Exit_Func;
                        }
                    }
                    // At this point flds holds either the current-version list or the migration
                    // list for Setup, and both branches share these two statements.
                    lstElem.Add("DELETE FROM " + texttbl);
                    lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                    // following tables cannot be shared among projects
                    if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                    {
                        // SigTIDs is copied with this fixed list on every path that reaches here,
                        // whatever the build number.
                        flds = "SigName, Description, IsOutput, StatID";
                        tbl = "SigTIDs";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // SigTIDMIDs is added only when the old build number is strictly greater
                        // than the split threshold. A build equal to the threshold, or 0, gets no
                        // SigTIDMIDs copy.
                        if (iBuildNumberInOldDB > CurVerMigrationUtils.m_BuildNumberSigTIDsTableSplitIsNeeded)
                        { 
                            flds = "SigName, Description, AutoID";
                            tbl = "SigTIDMIDs";
                            texttbl = "text" + tbl;
                            lstElem.Add("DELETE FROM " + texttbl);
                            lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                        }

                        // condition on following table is not necessary as the lower limit is clear for its availability and it determines the available fields
                        // also it cannot be determined from "DCOM"
                        flds = "Format, Locked, Freeze, txtLeft, txtTop, txtWidth, txtHeight, lbLeft, lbTop, lbWidth, lbHeight, unLeft, unTop, unWidth, unHeight,"
                                     + " txtBColor, txtFColor, txtFontName, txtFontSize, txtFontItalic, txtFontBold, lbFColor, lbFontName, lbFontSize, lbFontItalic, lbFontBold, unFColor, unFontName, unFontSize, unFontItalic, unFontBold, lbInvisible, unInvisible,"
                                     + " txtZ_Order, lbZ_Order, unZ_Order, TabOrder, ID";
                        // TagDisplay uses one fixed list for every export type that reaches this
                        // point; the list is split across lines only for length.
                        tbl = "TagDisplay";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        // TagLabelCondDisp copies only the four condition columns, the same four
                        // later used for TagUnitsCondDisp and TagValueCondDisp.
                        flds = "DisplayState, Operator, CompareValue, CondID";
                        tbl = "TagLabelCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                    }

                    // tag table
                    tbl = "Tags";
                    texttbl = "text" + tbl;
                    // Tags uses the same two-way choice as Setup, but without any extra column
                    // handling.
                    if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion)
                    {
                        sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    else 
                    {
                        sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldTags, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    lstElem.Add("DELETE FROM " + texttbl);
                    lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                    // The remaining two tag condition tables are skipped for
                    // DataConditioningRunInput, like the display tables above.
                    if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                    {
                        flds = "DisplayState, Operator, CompareValue, CondID";
                        tbl = "TagUnitsCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                        flds = "DisplayState, Operator, CompareValue, CondID";
                        tbl = "TagValueCondDisp";
                        texttbl = "text" + tbl;
                        lstElem.Add("DELETE FROM " + texttbl);
                        lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                    }
                }

                // generic tables for model and boiler plate project
                tbl = "Units";
                texttbl = "text" + tbl;
                // Units and UnitsTypes are copied for every export type. The three types listed
                // here read columns for the current version; any other type, such as
                // EntireProjectForAutomigration, uses the available-field array.
                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion ||
                    iExportType == ProjectExportTypeEnum.DataConditioningRunInput ||
                    iExportType == ProjectExportTypeEnum.ModelRunInput)
                {
                    sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                    if (sError != "")
                        goto Exit_Func;
                }
                else
                {
                    sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldUnits, out flds);
                    if (sError != "")
                        goto Exit_Func;
                }
                lstElem.Add("DELETE FROM " + texttbl);
                lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                // Generic tables for each model
                tbl = "UnitsTypes";
                texttbl = "text" + tbl;
                // Same rule as for Units, using arrAvailableFieldUnitsTypes on the migration path.
                if (iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion ||
                    iExportType == ProjectExportTypeEnum.DataConditioningRunInput ||
                    iExportType == ProjectExportTypeEnum.ModelRunInput)
                {
                    sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                    if (sError != "")
                        goto Exit_Func;
                }
                else
                {
                    sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldUnitsTypes, out flds);
                    if (sError != "")
                        goto Exit_Func;
                }
                lstElem.Add("DELETE FROM " + texttbl);
                lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);

                // Variables mirrors Models: it is skipped for DataConditioningRunInput, and the
                // helper is chosen by whether xTheConfig is null.
                if (iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    tbl = "Variables";
                    texttbl = "text" + tbl;
                    if (xTheConfig != null)
                    {
                        sError = GetFldsFor2TextTableWhileExportForNonDecimalDataForCurVer(tbl, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    else // for version upgrade using cross DB
                    {
                        sError = GetFldsFor2TextTableDuringExportForNonDecimalDataForMigration(tbl, arrAvailableFieldVariables, out flds);
                        if (sError != "")
                            goto Exit_Func;
                    }
                    lstElem.Add("DELETE FROM " + texttbl);
                    lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                }

                // Sections is the last table. It is skipped only for ModelRunInput and uses a
                // fixed list.
                if (iExportType != ProjectExportTypeEnum.ModelRunInput)
                {
                    flds = "Name, Description, SSMaxBadTags, ID";
                    tbl = "Sections";
                    texttbl = "text" + tbl;
                    lstElem.Add("DELETE FROM " + texttbl);
                    lstElem.Add("INSERT INTO " + texttbl + " (" + flds + ") SELECT " + flds + " FROM " + tbl);
                }

                // Reached only after every table has been added. Any goto before this point leaves
                // arrCommand null.
                arrCommand = lstElem.ToArray();
            }
            catch (Exception ev)
            {
                // Any exception becomes the message plus the stack trace, for example one from a
                // null available-field array. arrCommand remains null in that case.
                sError = ev.Message + "\r\n" + ev.StackTrace;
            }

            // Every failure path lands here. A non-empty error gets the reflected type name and
            // the method's signature appended, which identifies the routine that failed.
            Exit_Func:
            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            // An empty string means success; callers compare against "".
            return sError;
        }

        /// <summary>
        /// Appends the names in m_lstFieldMovedFromSetupToModels to a Setup column string of the
        /// form "[A], [B]" and rebuilds it in the same form. A case-insensitive repeat, either
        /// within the input or between the input and the moved names, returns an error naming that
        /// field. Example: "[A], [B]" with moved names {C} becomes "[A], [B], [C]".
        /// </summary>
        private static string AddFieldsMovedFromSetupToModelsInV12(ref string sFields)
        {
            string sError = "";

            try
            {
                // Only the outer brackets are removed, so splitting on "], [" then yields bare
                // names. "[A], [B]" becomes "A], [B", which splits into A and B.
                if (sFields.StartsWith("[", StringComparison.InvariantCultureIgnoreCase))
                    sFields = sFields.Substring(1);
                // The change reaches the caller at once through ref. If a later check fails,
                // sFields is left without its outer brackets.
                if (sFields.EndsWith("]", StringComparison.InvariantCultureIgnoreCase))
                    sFields = sFields.Substring(0, sFields.Length - 1);

                // A string without the "], [" separator, including an empty one, splits into a
                // single element that holds the whole string.
                string[] arrFieldSetupTable = sFields.Split(new string[] { "], [" }, StringSplitOptions.None);
                var lstSetupTableFlds = new List<string>();
                var hashsetSetupTableFlds = new HashSet<string>();
                string sUpper;
                for (int i = 0; i < arrFieldSetupTable.Length; i++)
                {
                    // lstSetupTableFlds keeps the original spelling and order, while the set holds
                    // upper-case copies used only for comparison.
                    lstSetupTableFlds.Add(arrFieldSetupTable[i]);
                    sUpper = arrFieldSetupTable[i].ToUpper();
                    if (hashsetSetupTableFlds.Contains(sUpper) == false)
                    {
                        hashsetSetupTableFlds.Add(sUpper);
                    }
                    else
                    {
                        // A repeat such as "[a], [A]" is refused here, before any moved column is
                        // appended.
                        sError = "Redundant field name (" + arrFieldSetupTable[i] + ") encountered.";
                        goto Exit_Func;
                    }
                }

                // Each moved name is checked against the Setup names and also against moved names
                // already appended, because it joins the same set right after its check.
                for (int i = 0; i < m_lstFieldMovedFromSetupToModels.Count; i++)
                {
                    sUpper = m_lstFieldMovedFromSetupToModels[i].ToUpper();
                    if (hashsetSetupTableFlds.Contains(sUpper))
                    {
                        sError = "Redundant field name (" + m_lstFieldMovedFromSetupToModels[i] + ") encountered.";
                        goto Exit_Func;
                    }
                    hashsetSetupTableFlds.Add(sUpper);
                    lstSetupTableFlds.Add(m_lstFieldMovedFromSetupToModels[i]);
                }

                // Rejoining wraps the whole list in one pair of brackets and puts "], [" between
                // names. This restores the input form, with the moved names at the end in list
                // order.
                sFields = "[" + string.Join("], [", lstSetupTableFlds) + "]";
            }
            catch (Exception ev)
            {
                // The caller's string may already be stripped of its outer brackets when an
                // exception lands here.
                sError = ev.Message + "\r\n" + ev.StackTrace;
            }

            // Adds the routine name in the same way as the other methods in this file.
            Exit_Func:
            if (sError != "")
                sError = sError + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return sError;
        }

        /// <summary>
        /// Array form of the same merge, working on parallel arrays of field names and data types.
        /// arrDataType needs at least as many entries as arrFieldName, because each name is paired
        /// with the type at the same index. Moved columns are appended only if the Models text
        /// table reports them, and each takes the type reported there.
        /// </summary>
        public static string AddFieldsMovedFromSetupToModelsInV12(ref string[] arrFieldName, ref string[] arrDataType)
        {
            string sError = "";

            try
            {
                var lstSetupTableFlds = new List<string>();
                var lstSetupTableFldsDt = new List<string>();
                var hashsetSetupTableFlds = new HashSet<string>();
                string sUpper;
                // Setup names are compared without regard to case. A repeat ends the call before
                // anything is written back.
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    sUpper = arrFieldName[i].ToUpper();
                    if (hashsetSetupTableFlds.Contains(sUpper) == false)
                    {
                        hashsetSetupTableFlds.Add(sUpper);
                    }
                    else
                    {
                        sError = "Redundant field name (" + arrFieldName[i] + ") encountered.";
                        goto Exit_Func;
                    }
                    lstSetupTableFlds.Add(arrFieldName[i]);
                    // Name and type are appended together so the two lists stay aligned index by
                    // index.
                    lstSetupTableFldsDt.Add(arrDataType[i]);
                }

                // The static list is only read here, never changed.
                var newAdd = m_lstFieldMovedFromSetupToModels;
                var hashsetOfNewAdd = new HashSet<string>();
                // The moved list must not repeat a name itself; for example, a list holding both
                // Gain and GAIN is rejected.
                for (int i = 0; i < newAdd.Count; i++)
                {
                    sUpper = newAdd[i].ToUpper();
                    if (hashsetOfNewAdd.Contains(sUpper))
                    {
                        // newAdd and m_lstFieldMovedFromSetupToModels are the same list, so the
                        // message names the repeated entry.
                        sError = "Redundant field name (" + m_lstFieldMovedFromSetupToModels[i] + ") encountered.";
                        goto Exit_Func;
                    }
                    hashsetOfNewAdd.Add(sUpper);
                }

                string[] arrASCII, arrTableField;
                // GetTextTableFlds returns two arrays for the Models text table. The entry in
                // arrASCII at the same index as a field in arrTableField becomes that field's data
                // type.
                sError = GetTextTableFlds("Models", out arrASCII, out arrTableField);
                if (sError != "")
                    goto Exit_Func;

                // The loop walks the Models fields, not the moved list. Appended columns therefore
                // follow Models order, and a moved name that Models does not report is not added.
                // Example: moved {C, D} and Models fields {D, X, C} append D and then C.
                for (int i = 0; i < arrTableField.Length; i++)
                {
                    sUpper = arrTableField[i].ToUpper();
                    if (hashsetOfNewAdd.Contains(sUpper))
                    {
                        // A moved column that is already among the Setup names is treated as an
                        // error rather than skipped.
                        if (hashsetSetupTableFlds.Contains(sUpper))
                        {
                            sError = "Redundant field name (" + arrTableField[i] + ") encountered.";
                            goto Exit_Func;
                        }

                        // The type appended here comes from the Models text table, not from
                        // arrDataType.
                        lstSetupTableFlds.Add(arrTableField[i]);
                        lstSetupTableFldsDt.Add(arrASCII[i]);
                    }

                }
                

                // The arrays are written back only here, so after any error both ref arrays keep
                // their input contents.
                arrFieldName = lstSetupTableFlds.ToArray();
                arrDataType = lstSetupTableFldsDt.ToArray();
            }
            catch (Exception ev)
            {
                sError = ev.Message + "\r\n" + ev.StackTrace;
            }

            Exit_Func:
            if (sError != "")
                sError = sError + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return sError;
        }
        
        /// <summary>
        /// Collects, table by table, the columns available for copying decimal plant data, then
        /// passes them with the caller's arrays to the overload that builds the commands. A table
        /// is looked up with GetAvailableFieldsForATable only when the export type and build number
        /// reach its step. Arrays that are not looked up stay null or keep the value the caller
        /// passed.
        /// </summary>
        public static string CommandsForTransferPlantDataDecimalDataToTextTables(float fVer, bool bCurVerMigration, int iBuildNumberInOldDB, ProjectExportTypeEnum iExportType,
            string[] arrFieldDCRuns, string[] arrFieldBadDataSlices, string[] arrFieldBadDataSliceTags,
            string[] arrFieldTrainingObjects, out string[] arrCommand)
        {
            string sError = "";

            string[] arrFieldResultSets = null, arrFieldRunSeqs = null;
            string[] arrFieldSnaphots;
            string[] arrFieldMRInputs;
            string[] arrFieldResultsPlots = null;
            string[] arrFieldPatterns = null, arrFieldPatternTags = null, arrFieldPatternMatchs = null;
            string[] arrFieldTrainingObjTags, arrFieldTrainedVars, arrFieldTrainingResults, arrFieldNNLayers;
            arrFieldTrainingObjTags = null; arrFieldTrainedVars = null; arrFieldTrainingResults = null; arrFieldNNLayers = null;

            arrCommand = null;

            try
            {
                // DCRuns columns are looked up here unless the export is automigration, a
                // data-conditioning run input or a current-version migration. In those three cases
                // arrFieldDCRuns is used as passed.
                if (iExportType != ProjectExportTypeEnum.EntireProjectForAutomigration
                    && iExportType != ProjectExportTypeEnum.DataConditioningRunInput
                    && !bCurVerMigration)
                {
                    sError = GetAvailableFieldsForATable("DCRuns", out arrFieldDCRuns);
                    if (sError != "")
                        goto Exit_Func;
                }

                // For DataConditioningRunInput, the result-set, run-sequence, snapshot,
                // model-run-input and plot arrays all reach the overload as null. The training
                // detail arrays keep their initial null, and arrFieldTrainingObjects passes
                // through unchanged.
                if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    arrFieldResultSets = null; 
                    arrFieldRunSeqs = null; arrFieldSnaphots = null; arrFieldMRInputs = null;
                }
                else
                {
                    // step 1 - the following table are new in V12 and not set null during migration from current version
                    sError = GetAvailableFieldsForATable("ResultSets", out arrFieldResultSets);
                    // Each lookup is checked at once, and the first failing table stops the method
                    // before the overload is called.
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("RunSequences", out arrFieldRunSeqs);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("Snapshots", out arrFieldSnaphots);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("ModelRunInputs", out arrFieldMRInputs);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("ResultsPlots", out arrFieldResultsPlots);
                    if (sError != "")
                        goto Exit_Func;
                    // The AI training tables are looked up only for a current-version migration
                    // from a build at or above m_BuildNumber_Add_UOM_For_AU. When that test fails,
                    // arrFieldTrainingObjects is also cleared, so the overload receives null for
                    // every training array.
                    if (bCurVerMigration == true && iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_Add_UOM_For_AU)
                    {
                        // With m_SkipAITablesDuringMigration set, the four training detail arrays
                        // stay null while arrFieldTrainingObjects keeps the caller's value.
                        if (!CurVerMigrationUtils.m_SkipAITablesDuringMigration)
                        {
                            // step 1 - the following table are new in V12 and not set null during migration from current version
                            sError = GetAvailableFieldsForATable("TrainingObjTags", out arrFieldTrainingObjTags);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("TrainedVars", out arrFieldTrainedVars);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("TrainingResults", out arrFieldTrainingResults);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("NNLayers", out arrFieldNNLayers);
                            if (sError != "")
                                goto Exit_Func;
                        }
                    }
                    else
                    {
                        arrFieldTrainingObjects = null;
                    }
                }

                // Bad-data slices and patterns are looked up only for the two EntireProject types
                // and DataConditioningRunInput. For any other type the caller's slice arrays pass
                // through, and the three pattern arrays stay null.
                if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration
                    || iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion
                    || iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    // Builds below 264, including 0, skip this block. The caller's slice arrays
                    // then stay in place and the pattern arrays stay null.
                    if (iBuildNumberInOldDB >= 264) // iBuildNumberInOldDB is 0 if it initializes the project from current version when no old version DbName/DBID is provided
                    {
                        // step 1 - the following table are new in V12 and not set null during migration from current version
                        sError = GetAvailableFieldsForATable("BadDataSlices", out arrFieldBadDataSlices);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("BadDataSliceTags", out arrFieldBadDataSliceTags);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("Patterns", out arrFieldPatterns);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("PatternTags", out arrFieldPatternTags);
                        if (sError != "")
                            goto Exit_Func;
                        // Below m_BuildNumber_Add_NameField_To_PatternTagsMatchs,
                        // StringUtils.RemoveNameFromArray rewrites the PatternTags array in place
                        // through ref before it is passed on. The same check follows for
                        // PatternMatchs.
                        if (iBuildNumberInOldDB < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs)
                        {
                            sError = StringUtils.RemoveNameFromArray(ref arrFieldPatternTags);
                            if (sError != "")
                                goto Exit_Func;
                        }
                        sError = GetAvailableFieldsForATable("PatternMatchs", out arrFieldPatternMatchs);
                        if (sError != "")
                            goto Exit_Func;
                        if (iBuildNumberInOldDB < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs)
                        {
                            sError = StringUtils.RemoveNameFromArray(ref arrFieldPatternMatchs);
                            if (sError != "")
                                goto Exit_Func;
                        }
                    }
                }

                // The overload receives every collected array in a fixed order, ending with the
                // four training detail arrays and then out arrCommand. If it returns an error,
                // this method appends its own routine name at Exit_Func.
                sError = CommandsForTransferPlantDataDecimalDataToTextTables(iExportType,
                    arrFieldDCRuns, arrFieldResultSets, arrFieldRunSeqs, arrFieldSnaphots, arrFieldMRInputs, arrFieldResultsPlots,
                    arrFieldBadDataSlices, arrFieldBadDataSliceTags, arrFieldPatterns, arrFieldPatternTags, arrFieldPatternMatchs, arrFieldTrainingObjects,
                    arrFieldTrainingObjTags, arrFieldTrainedVars, arrFieldTrainingResults, arrFieldNNLayers, out arrCommand);
                if (sError != "")
                    goto Exit_Func;
            }
            catch (Exception ev)
            {
                // An exception from any lookup or from the overload becomes the message plus the
                // stack trace.
                sError = ev.Message + "\r\n" + ev.StackTrace;
            }

            // Adds this method's routine name to any error collected above.
            Exit_Func:
            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            // An empty string means every lookup and the command build succeeded.
            return sError;
        }

        /// <summary>
        /// Non-decimal counterpart of the method above. The same lookups decide which column arrays
        /// reach the CommandsForTransferPlantDataNonDecimalDataToTextTables overload that builds
        /// the commands.
        /// </summary>
        public static string CommandsForTransferPlantDataNonDecimalDataToTextTables(float fVer, bool bCurVerMigration, int iBuildNumberInOldDB, ProjectExportTypeEnum iExportType,
            string[] arrFieldDCRuns, string[] arrFieldBadDataSlices, string[] arrFieldBadDataSliceTags,
            string[] arrFieldTrainingObjects, out string[] arrCommand)
        {
            string sError = "";

            string[] arrFieldResultSets = null, arrFieldRunSeqs = null;
            string[] arrFieldSnaphots;
            string[] arrFieldMRInputs;
            string[] arrFieldResultsPlots = null;
            string[] arrFieldPatterns = null, arrFieldPatternTags = null, arrFieldPatternMatchs = null;
            string[] arrFieldTrainingObjTags, arrFieldTrainedVars, arrFieldTrainingResults, arrFieldNNLayers;
            arrFieldTrainingObjTags = null; arrFieldTrainedVars = null; arrFieldTrainingResults = null; arrFieldNNLayers = null;

            arrCommand = null;

            try
            {
                // Same DCRuns rule as in the decimal method, with the three conditions written in
                // a different order.
                if (bCurVerMigration == false && iExportType != ProjectExportTypeEnum.EntireProjectForAutomigration && iExportType != ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    sError = GetAvailableFieldsForATable("DCRuns", out arrFieldDCRuns);
                    if (sError != "")
                        goto Exit_Func;
                }

                if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    // arrFieldResultSets is not reset here; it keeps the null it was declared
                    // with. The DataConditioningRunInput case therefore passes the same nulls as
                    // the decimal method.
                    arrFieldRunSeqs = null; arrFieldSnaphots = null; arrFieldMRInputs = null;
                }
                else
                {
                    // step 1 - the following table are new in V12 and not set null during migration from current version
                    sError = GetAvailableFieldsForATable("ResultSets", out arrFieldResultSets);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("RunSequences", out arrFieldRunSeqs);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("Snapshots", out arrFieldSnaphots);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("ModelRunInputs", out arrFieldMRInputs);
                    if (sError != "")
                        goto Exit_Func;
                    sError = GetAvailableFieldsForATable("ResultsPlots", out arrFieldResultsPlots);
                    if (sError != "")
                        goto Exit_Func;
                    // Same gate as in the decimal method. Failing it clears
                    // arrFieldTrainingObjects; passing it with the skip flag set leaves the four
                    // detail arrays null.
                    if (bCurVerMigration == true && iBuildNumberInOldDB >= CurVerMigrationUtils.m_BuildNumber_Add_UOM_For_AU) // migration from current AI to future AI
                    {
                        if (!CurVerMigrationUtils.m_SkipAITablesDuringMigration)
                        {
                            // step 1 - the following table are new in V12 and not set null during migration from current version
                            sError = GetAvailableFieldsForATable("TrainingObjTags", out arrFieldTrainingObjTags);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("TrainedVars", out arrFieldTrainedVars);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("TrainingResults", out arrFieldTrainingResults);
                            if (sError != "")
                                goto Exit_Func;
                            sError = GetAvailableFieldsForATable("NNLayers", out arrFieldNNLayers);
                            if (sError != "")
                                goto Exit_Func;
                        }
                    }
                    else
                    {
                        arrFieldTrainingObjects = null;
                    }
                }

                if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration
                    || iExportType == ProjectExportTypeEnum.EntireProjectFromCurrentVersion
                    || iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    // As in the decimal method, builds below 264, including 0, keep the caller's
                    // slice arrays and leave the pattern arrays null.
                    if (iBuildNumberInOldDB >= 264) // iBuildNumberInOldDB is 0 if it initializes the project from current version when no old version DbName/DBID is provided
                    {
                        // step 1 - the following table are new in V12 and not set null during migration from current version
                        sError = GetAvailableFieldsForATable("BadDataSlices", out arrFieldBadDataSlices);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("BadDataSliceTags", out arrFieldBadDataSliceTags);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("Patterns", out arrFieldPatterns);
                        if (sError != "")
                            goto Exit_Func;
                        sError = GetAvailableFieldsForATable("PatternTags", out arrFieldPatternTags);
                        if (sError != "")
                            goto Exit_Func;
                        if (iBuildNumberInOldDB < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs)
                        {
                            sError = StringUtils.RemoveNameFromArray(ref arrFieldPatternTags);
                            if (sError != "")
                                goto Exit_Func;
                        }
                        sError = GetAvailableFieldsForATable("PatternMatchs", out arrFieldPatternMatchs);
                        if (sError != "")
                            goto Exit_Func;
                        if (iBuildNumberInOldDB < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs)
                        {
                            sError = StringUtils.RemoveNameFromArray(ref arrFieldPatternMatchs);
                            if (sError != "")
                                goto Exit_Func;
                        }
                    }
                }

                // This overload takes out arrCommand before the five training arrays, unlike the
                // decimal overload, which takes it last. Arguments must keep that order whenever
                // either call is changed.
                sError = CommandsForTransferPlantDataNonDecimalDataToTextTables(iExportType,
                    arrFieldDCRuns, arrFieldResultSets, arrFieldRunSeqs, arrFieldSnaphots, arrFieldMRInputs, arrFieldResultsPlots,
                    arrFieldBadDataSlices, arrFieldBadDataSliceTags, arrFieldPatterns, arrFieldPatternTags, arrFieldPatternMatchs, out arrCommand, arrFieldTrainingObjects,
                    arrFieldTrainingObjTags, arrFieldTrainedVars, arrFieldTrainingResults, arrFieldNNLayers);
                if (sError != "")
                    goto Exit_Func;
            }
            catch (Exception ev)
            {
                // Exceptions are turned into text in the same way as in the decimal method.
                sError = ev.Message + "\r\n" + ev.StackTrace;
            }

            // Adds this method's routine name to any error, including one returned by the
            // overload.
            Exit_Func:
            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            // An empty string means every lookup and the command build succeeded.
            return sError;
        }

        #endregion
    }
}
