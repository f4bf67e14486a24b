/*
 * Consistency checks and lookups over a project's SQL Server tables Variables, Models and Tags.
 * Every method returns an error string that is empty on success, jumps to its Error_Exit label on
 * failure, and appends its own routine name to any message. The checks select rows with GetCliRS,
 * write readable lines into an out report, and with bDoFix clear a broken reference to 0.
 * UpdateFieldsInVariablesTable re-attaches a second database and uses its VarList table to rewrite
 * Variables rows matched by long name. GetFormula and GetCimIO compare caller-held fetch times
 * with configuration time stamps so that only stale Tags columns are selected.
 */
using AOLLocalization.Properties;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// Runs sSQL, which must return a Name column, and lists each name with its prefix removed
        /// under a heading in sRpt. With bUseCxsToDoubleCheck the names first go through CxsUtils,
        /// whose out list replaces the raw list, so only names it confirms are reported. When no
        /// names remain, sRpt holds a single "none found" line and the method still returns ""
        /// (success).
        /// </summary>
        public static string CCRptDanglingVar(
            SqlConnection cn, 
            string sModelName, 
            int iMID, 
            string sSQL,
            bool bUseCxsToDoubleCheck,
            out string sRpt)
        {
            string sEM = "";
            DataTable recordSet = null;
            sRpt = "";

            // Only one of these two lists is filled from the rows. The choice depends on
            // bUseCxsToDoubleCheck. Without the double check, lstDanglingVar is reported directly.
            List<string> lstDanglingVarCxs;
            List<string> lstDanglingVar;
            string sVarName;
            // Receives the second ref argument of RemoveVarPrefix. It is reset before each call,
            // so no value carries over from one name to the next.
            string sNull = "";

            try
            {
                sEM = GetCliRS(cn, sSQL, out recordSet);
                if (sEM.Length > 0) goto Error_Exit;
                // An empty result is not an error. The report gets the "none found" line and the
                // jump to Error_Exit is made with sEM still empty.
                if (recordSet.Rows.Count <= 0)
                {
                    sRpt = string.Format(Resources.NoDanglingVariableFoundFor, sModelName) + "\r\n";
                    goto Error_Exit;
                }
                lstDanglingVarCxs = new List<string>();
                lstDanglingVar = new List<string>();
                foreach (DataRow row in recordSet.Rows)
                {
                    // Names are stored in ADO-ready form and must be decoded before they are
                    // compared or shown.
                    sVarName = StringUtils.FromADOReadyString(row["Name"].ToString());
                    if (bUseCxsToDoubleCheck) lstDanglingVarCxs.Add(sVarName);
                    else lstDanglingVar.Add(sVarName);
                }

                if (bUseCxsToDoubleCheck)
                {
                    // ConfigUtils.m_CxsInUse picks the CxsUtils routine. One routine takes
                    // ConfigUtils.m_CxsCase. The other takes cn and iMID. Both return the names
                    // they confirm through the out list.
                    if (ConfigUtils.m_CxsInUse)
                        sEM = CxsUtils.CheckDanglingVariablesUsingCxsOnly(ConfigUtils.m_CxsCase, lstDanglingVarCxs, out lstDanglingVar);
                    else
                        sEM = CxsUtils.CheckDanglingVariablesUsingCxsByOpenModel(cn, iMID, lstDanglingVarCxs, out lstDanglingVar);
                    if (sEM != "") goto Error_Exit;
                }
                // The double check can remove every name, so emptiness is tested again after it.
                // The result is the same "none found" line.
                if (lstDanglingVar.Count == 0)
                {
                    sRpt = string.Format(Resources.NoDanglingVariableFoundFor, sModelName) + "\r\n";
                    goto Error_Exit;
                }
                // This is the first write to sRpt on this path, which is still "" at this point.
                // The report starts with a line break and the heading, followed by one line per
                // variable.
                sRpt += "\r\n" + string.Format(Resources.TheFollowingDanglingVariablesDetectedFor, sModelName);
                foreach (string sVarLongName in lstDanglingVar)
                {
                    sNull = "";
                    sVarName = sVarLongName;
                    // The long name is stripped of its prefix in place. If stripping fails, the
                    // report is left partly built and the error is returned.
                    sEM = NameUtils.RemoveVarPrefix(ref sVarName, ref sNull);
                    if (sEM.Length > 0) goto Error_Exit;

                    sRpt += "\r\n" + sVarName;
                }
            }
            catch (Exception ex)
            {
                // An exception inside the try becomes a message plus stack trace, so the caller
                // gets a string instead of a throw.
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Reached by every goto and by falling out of the try. The DataTable is released on every
        // path.
        Error_Exit:
            if (recordSet != null)
            {
                recordSet.Clear();
                recordSet.Dispose();
                recordSet = null;
            }
            // The routine name is added only to a non-empty message, so success still returns "".
            // For example, "Timeout" becomes "Timeout", then a new line, then
            // "Routine=SQLDBUtils." followed by the method signature.
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Rewrites a model's Variables rows from the VarList table of a separately attached
        /// database. XID serves as a marker: -1 means not yet matched. Name is matched to
        /// VarList.LongName to find each row's VarList ID, and the long name is written back into
        /// Name. XID is then reset to 0 and refilled from VarList.XID, and SpecType, units and unit
        /// type are copied. Each field change is stamped with SetFieldTimeStamp.
        /// </summary>
        public static string UpdateFieldsInVariablesTable(
            string sProjectName,
            SqlConnection cn,
            int iMID,
            short iModelType,
            short iAPRunType,
            string sVarDBDataFilePathName)
        {
            string sEM = "";
            string sSQL;
            string sMID;
            SqlConnection varlistCN = null;
            int iCnt=0;
            bool bNeedRefreshMasterDB;

            try
            {
                sMID = iMID.ToString();

                // The flag is true only for model types 1, 2 or 9 combined with APRunType 1. Every
                // other combination gives false.
                if (iModelType == 1 || iModelType == 2 || iModelType == 9 )
                    bNeedRefreshMasterDB = iAPRunType == 1;
                else
                    bNeedRefreshMasterDB = false;
                //update all current variables as not matched
                sSQL = "UPDATE Variables SET Variables.XID = -1 WHERE MID = " + sMID;
                // Every row of this model is first marked unmatched (-1). The later join then
                // tells matched rows apart from the rest.
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                //get variable counts
                sSQL = "SELECT COUNT(*) As MyCount FROM Variables WHERE MID = " + sMID;
                // iCnt is the model's row count. It is reused twice to confirm that an update
                // touched every row.
                sEM = CountRs(cn, sSQL, out iCnt);
                if (sEM.Length > 0) goto Error_Exit;

                //confirm update
                sSQL = "SELECT COUNT(*) As MyCount FROM Variables WHERE Variables.XID = -1 AND MID = " + sMID;
                // ConfirmCount's result is treated as an error when non-empty. The method
                // therefore proceeds only if all iCnt rows now carry XID -1.
                sEM = ConfirmCount(cn, sSQL, iCnt);
                if (sEM.Length > 0) goto Error_Exit;

                // The data file is detached first, so that the next call can rebuild the database
                // from the same file. The return value of this call is not examined.
                DetachDBAfterConnectionClosureByProjectNameDataFilePathName(
                    sProjectName,
                    sVarDBDataFilePathName);
                sEM = CreateSqlDBFromProjectNameExistingFiles(sProjectName,
                    sVarDBDataFilePathName);
                if (sEM != "") goto Error_Exit;

                // varlistCN.Database supplies the database name for the three-part names
                // [db].[dbo].[VarList] used below. Those names let statements on cn join across
                // both databases, which must sit on the same server.
                sEM = ConnectToDBByProjectNameDataFilePathName(sProjectName,
                    sVarDBDataFilePathName,
                    out varlistCN);
                if (sEM != "") goto Error_Exit;
                /*
                    We assume Variables.Name field always contains the var long name. Since an earlier version
                    does not add "Name" field to Variables, table checking function (at the time of this e-mail)
                    detects missing "Name" field before it is even run. As a result, checking function adds 
                    "Name" field to variables and populates it with variable names, which presumably is full name 
                    for old format prior to bravilioONE V7.0. However, there is no way to know if those old 
                    "NameField" contains full name for variables or not. For example, all "VariablesNames" (Names) may
                    be with System Variable prefix, Wild Card prefix, or Mixed (containing some Wild Card prefix 
                    and some System Variable Prefix). That would not be an issue if prefix in the VarList.LongName 
                    table also matches with the VariableNames (without short name prefix) in the Variables table. 
                    However, a discrepancy of prefix possibility exists.
                */
                //before updating, we need to update variables.name field with var longname
                sSQL = "UPDATE Variables SET Variables.XID = [" + varlistCN.Database + "].[dbo].[VarList].ID " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name =[" + varlistCN.Database + "].[dbo].[VarList].LongName " +
                    "WHERE MID = " + sMID;
                // Each row whose Name equals a VarList LongName takes that VarList ID into XID.
                // Rows with no matching long name keep -1.
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sSQL = "SELECT COUNT(*) As MyCount FROM Variables WHERE Variables.XID = -1 AND MID = " + sMID;
                // This confirms that no row is left unmatched, but any message is thrown away.
                // Unmatched rows do not stop the update; they are simply skipped by the joins that
                // follow.
                sEM = ConfirmCount(cn, sSQL, 0);
                if (sEM != "") sEM = "";

                // The join here is on XID, which holds the VarList ID only for rows matched above.
                // Name becomes the exact LongName text for those rows.
                sSQL = "UPDATE Variables SET Variables.Name=LongName FROM Variables " +
                    "INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.XID = [" + varlistCN.Database + "].[dbo].[VarList].ID WHERE MID = " + sMID;

                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                // Records that Variables.Name changed. GetFormula and GetCimIO use the same time
                // stamp store, through GetCfgTimeStampByIndex, to decide what to refetch.
                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_Name");
                if (sEM.Length > 0) goto Error_Exit;
                
                // 40 passes of 500 ms make a pause of about 20 seconds. Application.DoEvents keeps
                // the window's message loop running during the pause.
                for (int i = 1; i <= 40; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    Application.DoEvents();
                }

                //now after setting variables.name to valid name, update variable name
                sSQL = "UPDATE Variables SET Variables.XID = 0 WHERE MID = " + sMID;
                // XID is reused from here on with a different meaning. It is cleared to 0 for all
                // of the model's rows, and that is confirmed against iCnt.
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                //confirm update
                sSQL = "SELECT COUNT(*) As MyCount FROM Variables WHERE Variables.XID = 0 AND MID = " + sMID;
                sEM = ConfirmCount(cn, sSQL, iCnt);
                if (sEM.Length > 0) goto Error_Exit;

                // XID now takes VarList.XID, not VarList.ID, joined by the long name written into
                // Name above. Rows with no matching long name stay 0.
                sSQL = "UPDATE Variables SET Variables.XID = [" + varlistCN.Database + "].[dbo].[VarList].XID " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID;
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_XID");
                if (sEM.Length > 0) goto Error_Exit;
                
                // Spec is unqualified, so SQL Server resolves it to whichever joined table has a
                // column of that name.
                sSQL = "UPDATE Variables SET SpecType = Spec " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID;
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_SpecType");
                if (sEM.Length > 0) goto Error_Exit;

                // Units are copied only where VarList has a value. The update below blanks the
                // rest, so every matched row ends with either the VarList units or ''.
                sSQL = "UPDATE Variables SET Variables.UnitsInModel = [" + varlistCN.Database + "].[dbo].[VarList].Units " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID + " AND NOT [" + varlistCN.Database +
                    "].[dbo].[VarList].Units IS NULL";
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_UnitsInModel");
                if (sEM.Length > 0) goto Error_Exit;

                // Same rule as for units: copy a non-null UnitsType here, and blank the remaining
                // rows below.
                sSQL = "UPDATE Variables SET Variables.UnitsTypeInModel = [" + varlistCN.Database + "].[dbo].[VarList].UnitsType " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID + " AND NOT [" + varlistCN.Database +
                    "].[dbo].[VarList].UnitsType IS NULL";
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_UnitsTypeInModel");
                if (sEM.Length > 0) goto Error_Exit;

                // Matched rows whose VarList Units is NULL get an empty string. Rows with no match
                // at all keep their old UnitsInModel.
                sSQL = "UPDATE Variables SET Variables.UnitsInModel = '' " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID + " AND [" + varlistCN.Database +
                    "].[dbo].[VarList].Units IS NULL";
                
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_UnitsInModel");
                if (sEM.Length > 0) goto Error_Exit;

                sSQL = "UPDATE Variables SET Variables.UnitsTypeInModel = '' " +
                    "FROM Variables INNER JOIN [" + varlistCN.Database + "].[dbo].[VarList] ON " +
                    "Variables.Name = [" + varlistCN.Database + "].[dbo].[VarList].LongName WHERE MID = " + sMID + " AND [" + varlistCN.Database +
                    "].[dbo].[VarList].UnitsType IS NULL";
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                sEM = AOLSystemHelper.SetFieldTimeStamp("Variables_UnitsTypeInModel");
                if (sEM.Length > 0) goto Error_Exit;
                
                // Closes the second database connection once every update has succeeded. An early
                // exit closes it at Error_Exit instead, where the close result is ignored.
                sEM = CloseDBConnection(ref varlistCN, true);
                if (sEM != "") goto Error_Exit;
                
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (varlistCN != null) CloseDBConnection(ref varlistCN, true);
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Finds Variables pair fields that point to a VarID no row of Variables has, and appends a
        /// section per field to sRpt. With bDoFix each such field is set to 0. A scratch table
        /// named after the project holds one field's references at a time. XID in that table flags
        /// whether a reference resolved: 1 means resolved, 0 means not.
        /// </summary>
        public static string ChkDanglingVarRef(SqlConnection cn,
            string sClientFolderName,
            bool bDoFix,
            out string sRpt)
        {
            string sEM;
            string sEM1="";
            string sSQL;
            // These six slots are placeholders. They are overwritten with the field names below.
            string[] sFldList = new string[] { "", "", "", "", "", "" };
            string sUniqueDBDataFilePath;
            string sTmpType;
            int j;
            string sFld;
            string sCol;
            string sTmpTblNm = "";
            string sTmpTblSql;

            sEM = "";
            sRpt = "";
            string sProjectName;
            try
            {
                bool bOKStart;
                // A folder name starting with a digit gets "A" in front, so "123Plant" gives
                // project name "A123Plant". Any other name is used unchanged.
                sEM = StringUtils.StartsWithADigit(sClientFolderName, out bOKStart);
                if (sEM != "") goto Error_Exit;
                if (bOKStart) sProjectName = "A" + sClientFolderName;
                else sProjectName = sClientFolderName;

                sFldList[0] = "ParameterPair";
                sFldList[1] = "SecMeas";
                sFldList[2] = "ControlledPair";
                sFldList[3] = "PairedTo";
                sFldList[4] = "ManipulatedPair";
                sFldList[5] = "AlternateTo";

                // The method requires this data file to exist, otherwise it returns a message and
                // does nothing more. The path itself is not used later in the method.
                sUniqueDBDataFilePath = Path.Combine(AppContentBase.ProjectTopDir, FileNames.ConfigDataFileName);
                if (!File.Exists(sUniqueDBDataFilePath))
                {
                    sEM = StringUtils.GetMessageCannotCleanUpDueToMissingVarListDB(sUniqueDBDataFilePath);
                    goto Error_Exit;
                }

                sTmpTblNm = sProjectName + "_Temp";
                // The table name is bracket-quoted, with each "]" doubled as T-SQL requires. For
                // example, "Plant]X_Temp" becomes "[Plant]]X_Temp]".
                sTmpTblSql = "[" + sTmpTblNm.Replace("]", "]]") + "]";
                // Any scratch table left from an earlier run is dropped before SELECT INTO creates
                // it again. It is dropped once more at Error_Exit.
                DropATable(cn, sTmpTblNm);

                //first create temp.variables
                sSQL = "SELECT ModelName, Name, PairedTo, XID, VarID INTO " + sTmpTblSql +
                    " FROM Variables INNER JOIN Models ON Models.MID = Variables.MID " +
                    "WHERE ParameterPair > 0";

                // SELECT INTO creates the scratch table with the column types of these five
                // columns. Its rows are deleted at the start of every pass, so only the column
                // layout matters.
                sEM = ExecuteNonQuery(cn, sSQL);
                if (sEM.Length > 0) goto Error_Exit;

                // The scratch column PairedTo is the holder for the value of whichever field is
                // being checked in the current pass.
                sTmpType = sFldList[3];

                // One pass for each of the six fields. Each pass rebuilds the scratch rows and
                // adds its own heading and list to sRpt.
                for (j = 0; j <= 5; j++)
                {
                    sFld = sFldList[j];

                    string sList = string.Format(Resources.DetectingReferencesToNonExistingVariables + "\r\n", sFld);

                    sRpt += "\r\n" + sList + "\r\n";

                    sSQL = "DELETE FROM " + sTmpTblSql;
                    sEM = ExecuteNonQuery(cn, sSQL);
                    if (sEM.Length > 0) goto Error_Exit;

                    // Every variable whose field is above 0 is copied in, with the field's value
                    // placed in the holder column. Values of 0 or below mean "no reference" and
                    // are not checked.
                    sSQL = "INSERT INTO " + sTmpTblSql + " (ModelName, Name, VarID, " + sTmpType +
                        ") SELECT ModelName, Name, VarID, " + sFld + " FROM Variables " +
                        "INNER JOIN Models ON Variables.MID = Models.MID WHERE " + sFld + " > 0";
                    sEM = ExecuteNonQuery(cn, sSQL);
                    if (sEM.Length > 0) goto Error_Exit;

                    // Every reference starts as unresolved (0) before the join marks the resolved
                    // ones.
                    sSQL = "UPDATE " + sTmpTblSql +" SET XID = 0";
                    sEM = ExecuteNonQuery(cn, sSQL);
                    if (sEM.Length > 0) goto Error_Exit;

                    // A reference counts as resolved if any row of Variables has that VarID. The
                    // model it belongs to is not considered.
                    sSQL = "UPDATE " + sTmpTblSql + " SET "+ sTmpTblSql+".XID = 1 "+
                        "FROM " + sTmpTblSql + " INNER JOIN Variables " +
                        "ON " + sTmpTblSql + "." + sTmpType + " = Variables.VarID ";

                    sEM = ExecuteNonQuery(cn, sSQL);
                    if (sEM.Length > 0) goto Error_Exit;

                    sSQL = "SELECT ModelName, Name FROM " + sTmpTblSql + " WHERE " + sTmpTblSql +
                        ".XID = 0 ORDER BY ModelName, Name";

                    // The rows still flagged 0 are the dangling references. CCRptDanglingVarRef
                    // turns them into "model: variable" lines, which are appended under this
                    // pass's heading.
                    sEM = CCRptDanglingVarRef(cn,
                        sSQL,
                        out sEM1);
                    sRpt += sEM1;

                    if (bDoFix)
                    {
                        sCol = "Variables." + sFld;

                        // The field is cleared to 0, the "no reference" value, on the variables
                        // whose scratch row stayed unresolved. The join on VarID links each
                        // scratch row back to its variable.
                        sSQL = "UPDATE Variables SET " + sCol + " = 0 FROM " +
                            "Variables INNER JOIN " + sTmpTblSql +
                            " ON " + sTmpTblSql + ".VarID = Variables.VarID WHERE " + sTmpTblSql +
                            ".XID = 0";

                        sEM = ExecuteNonQuery(cn, sSQL);
                        if (sEM.Length > 0) goto Error_Exit;
                    }
                }

            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            DropATable(cn, sTmpTblNm);

            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Report lines of one dangling-reference pass: sSQL returns ModelName and Name (ADO-ready)
        /// of the rows whose reference did not resolve; each row gives "model: variable".
        /// </summary>
        public static string CCRptDanglingVarRef(SqlConnection cn, string sSQL, out string sRpt)
        {
            string sEM = "";
            DataTable recordSet = null;
            string sVarName;
            string sNull;
            sRpt = "";
            try
            {
                sEM = GetCliRS(cn, sSQL, out recordSet);
                if (sEM.Length > 0) goto Error_Exit;
                // An empty result leaves sRpt as "" and returns success.
                foreach (DataRow row in recordSet.Rows)
                {
                    sVarName = StringUtils.FromADOReadyString(row["Name"].ToString());
                    sNull = "";
                    // If a prefix cannot be removed, the method stops with the lines gathered so
                    // far still in sRpt.
                    sEM = NameUtils.RemoveVarPrefix(ref sVarName, ref sNull);
                    if (sEM.Length > 0) goto Error_Exit;
                    // For example, a row with ModelName "M1" and a stripped name "T100" adds the
                    // line "M1: T100" followed by a line break.
                    sRpt += row["ModelName"].ToString() + ": " + sVarName + "\r\n";
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null)
            {
                recordSet.Clear();
                recordSet.Dispose();
                recordSet = null;
            }
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Tag references (TIDs greater than 0) in the fields of sTable that name no row of Tags.
        /// sFrom is the FROM part giving the name column sNameCol for the report. With bDoFix each
        /// such field is cleared to 0. nFound counts the references found.
        /// </summary>
        private static string ChkDanglingTagRef(SqlConnection cn, string sTable, string sFrom, string sNameCol,
            string[] arrFld, bool bDoFix, out int nFound, out string sRpt)
        {
            string sEM = "";
            DataTable recordSet = null;
            string sWhere;
            nFound = 0;
            sRpt = "";
            try
            {
                foreach (string sFld in arrFld)
                {
                    sRpt += "\r\n" + string.Format(Resources.DetectingReferencesToNonExistingTags, sFld) + "\r\n";
                    // The same predicate drives both the SELECT and the fix UPDATE, so the fix
                    // clears exactly the fields that match the reported condition. The alias T2
                    // lets the subquery refer to the outer sTable column.
                    sWhere = " WHERE " + sTable + "." + sFld + " > 0 AND NOT EXISTS (SELECT TID FROM Tags T2 WHERE T2.TID = " +
                        sTable + "." + sFld + ")";
                    // The name column is aliased as Name, so one row reader serves the Variables,
                    // Tags and Models callers.
                    sEM = GetCliRS(cn, "SELECT " + sNameCol + " AS Name FROM " + sFrom + sWhere, out recordSet);
                    if (sEM.Length > 0) goto Error_Exit;
                    foreach (DataRow row in recordSet.Rows)
                    {
                        sRpt += StringUtils.FromADOReadyString(row["Name"].ToString()) + "\r\n";
                    }
                    // nFound sums over all the fields. For example, 2 dangling SourceTag values
                    // plus 1 WeightTag gives 3.
                    nFound += recordSet.Rows.Count;
                    // The table is released before the next field's GetCliRS replaces it.
                    // Error_Exit then disposes only one that is still open.
                    recordSet.Dispose();
                    recordSet = null;

                    if (bDoFix)
                    {
                        // The fix runs after this field's rows have been read and reported, so the
                        // report shows the values before they were cleared.
                        sEM = ExecuteNonQuery(cn, "UPDATE " + sTable + " SET " + sFld + " = 0" + sWhere);
                        if (sEM.Length > 0) goto Error_Exit;
                    }
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null) recordSet.Dispose();
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>The tag fields of Variables (check 3 of CC).</summary>
        public static string ChkDanglingTagRefByVar(SqlConnection cn, string sClientFolderName, bool bDoFix, out string sRpt)
        {
            // The count comes back in a local and is not passed on. This caller returns only the
            // error and the report.
            return ChkDanglingTagRef(cn, "Variables", "Variables", "Variables.Name",
                new string[] { "SourceTag", "AltSourceTag", "TargetTag", "FullCaseOutTag", "WeightTag",
                    "BoundsUpper1Tag", "BoundsUpper2Tag", "BoundsLower1Tag", "BoundsLower2Tag" },
                bDoFix, out int nFound, out sRpt);
        }

        /// <summary>The tag fields of Tags (check 4 of CC); nFound counts the references found.</summary>
        public static string ChkDanglingTagRefByTag(SqlConnection cn, string sClientFolderName, bool bDoFix, out int nFound, out string sRpt)
        {
            // Unlike the Variables and Models checks, this one passes the count on to its caller.
            return ChkDanglingTagRef(cn, "Tags", "Tags", "Tags.TagName",
                new string[] { "AverageTag", "InitTag", "OverrideTag", "SSOutputTag" }, bDoFix, out nFound, out sRpt);
        }

        /// <summary>The tag field of Models (check 5 of CC).</summary>
        public static string ChkDanglingTagRefByModel(SqlConnection cn, string sClientFolderName, bool bDoFix, out string sRpt)
        {
            // Only the one Models field is checked. The count stays local.
            return ChkDanglingTagRef(cn, "Models", "Models", "Models.ModelName",
                new string[] { "TagToResetAfterSuccRun" }, bDoFix, out int nFound, out sRpt);
        }

        /// <summary>
        /// Variables linked to no tag, neither as source nor as target (check 7 of CC). The check
        /// only reports them; there is nothing to fix.
        /// </summary>
        public static string ChkVarWithNoLink(SqlConnection cn, string sClientFolderName, bool bDoFix, out string sRpt)
        {
            string sEM = "";
            sRpt = "";
            try
            {
                // Under SQL's three-valued logic, NOT x > 0 is unknown when x is NULL. A variable
                // is therefore listed only when both tag fields are non-null and at most 0.
                sEM = CCRptDanglingVarRef(cn, "SELECT ModelName, Name FROM Variables INNER JOIN Models ON Variables.MID = Models.MID " +
                    "WHERE NOT SourceTag > 0 AND NOT TargetTag > 0 ORDER BY ModelName, Name", out string sList);
                if (sEM.Length > 0) goto Error_Exit;
                // The heading is added even when the list is empty.
                sRpt = "\r\n" + Resources.TheFollowingVariablesAreNotLinkedToAnyTag + "\r\n" + sList;
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Variables whose physical type (VarUnitsType) differs from the unit type of the tag they
        /// are linked to as source or target (check 8 of CC); nFound counts them. Report only.
        /// </summary>
        public static string ChkUnitMisMatch(SqlConnection cn, string sClientFolderName, bool bDoFix, out int nFound, out string sRpt)
        {
            string sEM = "";
            DataTable recordSet = null;
            nFound = 0;
            sRpt = "";
            try
            {
                foreach (string sFld in new string[] { "SourceTag", "TargetTag" })
                {
                    // Each pass joins on one of the two fields. A variable that mismatches both
                    // its source tag and its target tag is reported and counted twice. Pairs where
                    // either type is NULL fail the NOT = test and are not reported.
                    sEM = GetCliRS(cn, "SELECT Variables.Name, Variables.VarUnitsType, Tags.TagName, Tags.UnitType FROM Variables " +
                        "INNER JOIN Tags ON Tags.TID = Variables." + sFld + " WHERE NOT Tags.UnitType = Variables.VarUnitsType", out recordSet);
                    if (sEM.Length > 0) goto Error_Exit;
                    foreach (DataRow row in recordSet.Rows)
                    {
                        // Each mismatch adds a heading line, the tag's name and type, and the
                        // variable's decoded name and type.
                        sRpt += "\r\n" + Resources.PhysicalTypeMismatchEncounteredBetweenTagAndVariable + "\r\n" +
                            string.Format(Resources.ThePhysicalTypeOfTagIs, row["TagName"], row["UnitType"]) + "\r\n" +
                            string.Format(Resources.ThePhysicalTypeOfVariableIs, StringUtils.FromADOReadyString(row["Name"].ToString()), row["VarUnitsType"]) + "\r\n";
                    }
                    nFound += recordSet.Rows.Count;
                    recordSet.Dispose();
                    recordSet = null;
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null) recordSet.Dispose();
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Checks the VV (variable variable) pairs that UpdateVVPair keeps: each forward link
        /// (ParameterPair, SecMeas, ManipulatedPair) must be answered by the back link (PairedTo,
        /// AlternateTo, ControlledPair) on the variable it points to, and the other way round. The
        /// variables whose link is not answered are listed in sReport.
        /// </summary>
        public static string VVPairCC(SqlConnection cn, out string sReport)
        {
            string sEM = "";
            // Each row pairs a forward field with the back field expected on its target. The last
            // three rows are the first three reversed, so both directions of every pair are
            // checked.
            string[,] arrPair = { { "ParameterPair", "PairedTo" }, { "SecMeas", "AlternateTo" }, { "ManipulatedPair", "ControlledPair" },
                                  { "PairedTo", "ParameterPair" }, { "AlternateTo", "SecMeas" }, { "ControlledPair", "ManipulatedPair" } };
            sReport = "";
            try
            {
                for (int i = 0; i < arrPair.GetLength(0); i++)
                {
                    // A variable is listed when its field is above 0 and no variable with that
                    // VarID has the back field pointing at it. A target VarID that does not exist
                    // is listed too. For example, if A.ParameterPair = 7 and variable 7 has
                    // PairedTo = 9, which is not A's VarID, A is listed.
                    sEM = CCRptDanglingVarRef(cn, "SELECT ModelName, Name FROM Variables INNER JOIN Models ON Variables.MID = Models.MID " +
                        "WHERE Variables." + arrPair[i, 0] + " > 0 AND NOT EXISTS (SELECT VarID FROM Variables V2 WHERE V2.VarID = Variables." +
                        arrPair[i, 0] + " AND V2." + arrPair[i, 1] + " = Variables.VarID) ORDER BY ModelName, Name", out string sList);
                    if (sEM.Length > 0) goto Error_Exit;
                    // A heading naming both fields is added only when the pass found something, so
                    // a fully matched database gives an empty report.
                    if (sList.Length > 0)
                        sReport += "\r\n" + string.Format(Resources.TheFollowingVariablePairsAreNotMatched, arrPair[i, 0], arrPair[i, 1]) + "\r\n" + sList;
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Fetches Tags incrementally. TimeStamp holds the caller's last fetch time (an OLE
        /// Automation date) for each of six slots: added, deleted, TagName, Formula, TagType and
        /// Description. A slot older than its configuration time stamp is stale. The query selects
        /// TID plus the value and "UserEntered" columns of each stale slot. The stale slots are
        /// then set to the query's start time.
        /// </summary>
        public static string GetFormula(
                SqlConnection cn,
                string sPw,
                bool HasOrder,
                ref double[] TimeStamp,
                short iOrder,
                out DataTable rsTags)
        {
            string sEM = string.Empty;
            // The flags are indexed like TimeStamp, so the caller's array needs at least six
            // entries.
            bool[] UpdateNeeded = new bool[6];
            bool bUpdateAll = true;

            rsTags = null;
            try
            {
                if (rsTags != null)
                {
                    rsTags.Clear();
                    rsTags.Dispose();
                    rsTags = null;
                }

                //check TimeStamp_Added
                if (TimeStamp[0] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tag_Added")))
                    UpdateNeeded[0] = true;
                //check TimeStamp_Deleted
                if (TimeStamp[1] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tag_Deleted")))
                    UpdateNeeded[1] = true;
                //check added or deleted
                if (UpdateNeeded[0])
                {
                    // When tags were added, every column group is refetched, whatever its own time
                    // stamp says. A deletion alone sets only slot 1, which adds no column but
                    // still forces the fetch.
                    for (int i = 2; i <= 5; i++) UpdateNeeded[i] = true;
                }
                else
                {
                    //check others: TagName, Formula, TagType, Description
                    if (TimeStamp[2] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TagName"))) UpdateNeeded[2] = true;
                    if (TimeStamp[3] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_Formula"))) UpdateNeeded[3] = true;
                    if (TimeStamp[4] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TagType"))) UpdateNeeded[4] = true;
                    if (TimeStamp[5] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_Description"))) UpdateNeeded[5] = true;
                }
                for (int i = 0; i <= 5; i++)
                {
                    // bUpdateAll stays true only when no slot is stale.
                    if (UpdateNeeded[i]) { bUpdateAll = false; break; }
                }
                //all dates in table data are newer than cooresponding TimeStamp, 
                //so no need to update
                if (HasOrder & bUpdateAll) goto Error_Exit;

                string sSQL;
                sSQL = "SELECT TID";
                if (UpdateNeeded[2]) sSQL += ", TagName, TagNameUserEntered";
                if (UpdateNeeded[3]) sSQL += ", Formula, FormulaUserEntered";
                if (UpdateNeeded[4]) sSQL += ", TagType, TagTypeUserEntered";
                if (UpdateNeeded[5]) sSQL += ", Description, DescriptionUserEntered";
                string sOrder;
                // iOrder must equal the order index of TID, TagName or Formula. Any other value
                // returns UnknownSortingOrder.
                sOrder = string.Empty;
                //assumes Tags.TID contains only unique id and has no duplicated values
                if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TID"))
                    sOrder = " FROM Tags ORDER BY TID";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TagName"))
                    sOrder = " FROM Tags ORDER BY TagName";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "Formula"))
                    sOrder = " FROM Tags ORDER BY Formula";
                else
                {
                    sEM = Resources.UnknownSortingOrder;
                    goto Error_Exit;
                }
                sSQL += sOrder;
                // The time is taken before the query runs, so a change made during the fetch is
                // newer than the stored stamp and is fetched again next time.
                double dStartTime = DateTime.Now.ToOADate();
                sEM = GetCliRS(cn, sSQL, out rsTags);
                if (sEM.Length > 0) goto Error_Exit;
                for (int i = 0; i <= 5; i++)
                {
                    // Only the stale slots are moved forward. Slots that were current keep their
                    // old stamps.
                    if (UpdateNeeded[i]) TimeStamp[i] = dStartTime;
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (sEM.Length > 0)
            {
                // On failure a partly filled table is discarded, so the caller sees a null rsTags
                // together with the message.
                if (rsTags != null)
                {
                    rsTags.Clear();
                    rsTags.Dispose();
                    rsTags = null;
                }
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sEM;
        }
        /// <summary>
        /// Same incremental scheme as GetFormula, but with 19 slots covering the CIMIO, test value,
        /// validation and data source columns. TimeStamp therefore needs at least 19 entries. Slot
        /// i is checked against the configuration stamp named beside it and adds that column's
        /// value and "UserEntered" pair.
        /// </summary>
        public static string GetCimIO(
                SqlConnection cn,
                string sPw,
                bool HasOrder,
                ref double[] TimeStamp,
                short iOrder,
                out DataTable rsTags)
        {
            string sEM = string.Empty;
            bool[] UpdateNeeded = new bool[19];
            bool bUpdateAll = true;

            rsTags = null;
            try
            {
                if (rsTags != null)
                {
                    rsTags.Clear();
                    rsTags.Dispose();
                    rsTags = null;
                }

                //check TimeStamp_Added
                if (TimeStamp[0] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tag_Added")))
                    UpdateNeeded[0] = true;
                //check TimeStamp_Deleted
                if (TimeStamp[1] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tag_Deleted")))
                    UpdateNeeded[1] = true;
                if (UpdateNeeded[0])
                {
                    // An added tag marks all 17 column slots, 2 through 18, as stale.
                    for (int i = 2; i <= 18; i++) UpdateNeeded[i] = true;
                }
                else
                {
                    if (TimeStamp[2] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TagName"))) UpdateNeeded[2] = true;
                    if (TimeStamp[3] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_CIMIODevice"))) UpdateNeeded[3] = true;
                    if (TimeStamp[4] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_CIMIOSource"))) UpdateNeeded[4] = true;
                    if (TimeStamp[5] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_CIMIOUnit"))) UpdateNeeded[5] = true;
                    if (TimeStamp[6] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_CIMIOFormat"))) UpdateNeeded[6] = true;
                    if (TimeStamp[7] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TestValue"))) UpdateNeeded[7] = true;
                    if (TimeStamp[8] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TestValueStatus"))) UpdateNeeded[8] = true;
                    if (TimeStamp[9] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TagType"))) UpdateNeeded[9] = true;
                    if (TimeStamp[10] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_OutPutToIMD"))) UpdateNeeded[10] = true;
                    if (TimeStamp[11] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_ValueDataType"))) UpdateNeeded[11] = true;
                    if (TimeStamp[12] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_Validated"))) UpdateNeeded[12] = true;
                    if (TimeStamp[13] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_ValidationOption"))) UpdateNeeded[13] = true;
                    if (TimeStamp[14] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_Description"))) UpdateNeeded[14] = true;
                    if (TimeStamp[15] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_TestValueString"))) UpdateNeeded[15] = true;
                    if (TimeStamp[16] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_DataSource"))) UpdateNeeded[16] = true;
                    if (TimeStamp[17] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_UseDSForOnline"))) UpdateNeeded[17] = true;
                    if (TimeStamp[18] < AOLSystemHelper.GetCfgTimeStampByIndex(
                        AOLSystemHelper.GetCfgTimeStampIndex("Tags_ADSAValidated"))) UpdateNeeded[18] = true;
                }
                for (int i = 0; i <= 18; i++)
                {
                    if (UpdateNeeded[i]) { bUpdateAll = false; break; }
                }
                // With HasOrder and no stale slot, the method returns success and rsTags stays
                // null.
                if (HasOrder & bUpdateAll) goto Error_Exit;

                string sSQL;
                sSQL = "SELECT TID";
                if (UpdateNeeded[2]) sSQL += ", TagName, TagNameUserEntered";
                if (UpdateNeeded[3]) sSQL += ", CIMIODevice, CIMIODeviceUserEntered";
                if (UpdateNeeded[4]) sSQL += ", CIMIOSource, CIMIOSourceUserEntered";
                if (UpdateNeeded[5]) sSQL += ", CIMIOUnit, CIMIOUnitUserEntered";
                if (UpdateNeeded[6]) sSQL += ", CIMIOFormat, CIMIOFormatUserEntered";
                if (UpdateNeeded[7]) sSQL += ", TestValue, TestValueUserEntered";
                if (UpdateNeeded[8]) sSQL += ", TestValueStatus, TestValueStatusUserEntered";
                if (UpdateNeeded[9]) sSQL += ", TagType, TagTypeUserEntered";
                if (UpdateNeeded[10]) sSQL += ", OutPutToIMD, OutPutToIMDUserEntered";
                if (UpdateNeeded[11]) sSQL += ", ValueDataType, ValueDataTypeUserEntered";
                if (UpdateNeeded[12]) sSQL += ", Validated, ValidatedUserEntered";
                if (UpdateNeeded[13]) sSQL += ", ValidationOption, ValidationOptionUserEntered";
                if (UpdateNeeded[14]) sSQL += ", Description, DescriptionUserEntered";
                if (UpdateNeeded[15]) sSQL += ", TestValueString, TestValueStringUserEntered";
                if (UpdateNeeded[16]) sSQL += ", DataSource, DataSourceUserEntered";
                if (UpdateNeeded[17]) sSQL += ", UseDSForOnline, UseDSForOnlineUserEntered";
                if (UpdateNeeded[18]) sSQL += ", ADSAValidated, ADSAValidatedUserEntered";

                string sOrder;
                sOrder = string.Empty;
                // Sorting is allowed on TID and on most fetched columns. OutPutToIMD is not in the
                // list, and any other value returns UnknownSortingOrder.
                if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TID"))
                    sOrder = " FROM Tags ORDER BY TID";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TagName"))
                    sOrder = " FROM Tags ORDER BY TagName";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice"))
                    sOrder = " FROM Tags ORDER BY CIMIODevice";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "CIMIOSource"))
                    sOrder = " FROM Tags ORDER BY CIMIOSource";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "CIMIOUnit"))
                    sOrder = " FROM Tags ORDER BY CIMIOUnit";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "CIMIOFormat"))
                    sOrder = " FROM Tags ORDER BY CIMIOFormat";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TestValue"))
                    sOrder = " FROM Tags ORDER BY TestValue";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TestValueStatus"))
                    sOrder = " FROM Tags ORDER BY TestValueStatus";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "ValueDataType"))
                    sOrder = " FROM Tags ORDER BY ValueDataType";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "Validated"))
                    sOrder = " FROM Tags ORDER BY Validated";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "ValidationOption"))
                    sOrder = " FROM Tags ORDER BY ValidationOption";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "Description"))
                    sOrder = " FROM Tags ORDER BY Description";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "TestValueString"))
                    sOrder = " FROM Tags ORDER BY TestValueString";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "DataSource"))
                    sOrder = " FROM Tags ORDER BY DataSource";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "UseDSForOnline"))
                    sOrder = " FROM Tags ORDER BY UseDSForOnline";
                else if (iOrder == AOLSystemHelper.GetOrderIndex("Tags", "ADSAValidated"))
                    sOrder = " FROM Tags ORDER BY ADSAValidated";
                else
                {
                    sEM = Resources.UnknownSortingOrder;
                    goto Error_Exit;
                }
                sSQL += sOrder;
                // Taken before the query, for the same reason as in GetFormula.
                double dStartTime = DateTime.Now.ToOADate();
                sEM = GetCliRS(cn, sSQL, out rsTags);
                if (sEM.Length > 0) goto Error_Exit;
                for (int i = 0; i <= 18; i++)
                {
                    if (UpdateNeeded[i]) TimeStamp[i] = dStartTime;
                }
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (sEM.Length > 0)
            {
                if (rsTags != null)
                {
                    rsTags.Clear();
                    rsTags.Dispose();
                    rsTags = null;
                }
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sEM;
        }

        /// <summary>
        /// Reads one Models row by MID into the out values. When no row matches, the defaults set
        /// below are returned along with success.
        /// </summary>
        public static string GetModelAttrsByMID(
            SqlConnection cn,
            int iMID,
            out short iAPRunType,
            out bool bRunModelInRTOMode,
            out string sModelName,
            out string sOffDir,
            out string sOnDir,
            out string sObjectToRun,
            out string sObjectList)
        {
            string sEM = "";
            DataTable recordSet = null;

            iAPRunType = 0;
            bRunModelInRTOMode = false;
            sModelName = "";
            sOffDir = "";
            sOnDir = "";
            sObjectToRun = "";
            sObjectList = "";

            try
            {
                string sSQL = "SELECT * FROM Models " +
                    "WHERE MID =" + iMID.ToString();
                sEM = GetCliRS(cn, sSQL, out recordSet);
                if (sEM.Length > 0) goto Error_Exit;

                if (recordSet.Rows.Count == 0) goto Error_Exit;

                // The direct casts require APRunType to be a smallint and RunModelInRTOMode to be
                // a bit. A NULL in either raises InvalidCastException, which comes back as the
                // error string.
                iAPRunType = (short)recordSet.Rows[0]["APRunType"];
                bRunModelInRTOMode = (bool)recordSet.Rows[0]["RunModelInRTOMode"];
                sModelName = recordSet.Rows[0]["ModelName"].ToString();
                sOffDir = recordSet.Rows[0]["ModelPath"].ToString();
                sOnDir = recordSet.Rows[0]["OnLinePath"].ToString();
                // A SQL NULL arrives as DBNull.Value, whose ToString is "". Both branches
                // therefore yield "" for NULL.
                if (recordSet.Rows[0]["ObjectToRun"] == null) sObjectToRun = ""; 
                else sObjectToRun = recordSet.Rows[0]["ObjectToRun"].ToString();
                if (recordSet.Rows[0]["ObjectList"] == null) sObjectList="";
                else sObjectList = recordSet.Rows[0]["ObjectList"].ToString();
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null)
            {
                recordSet.Clear();
                recordSet.Dispose();
                recordSet = null;
            }
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Reads the WaitAfterOpen value of one model. An unknown MID returns success with 0
        /// seconds.
        /// </summary>
        public static string GetWaitAfterModelOpen(SqlConnection cn,
            int iMID,
            out int nSecondsToWaitAfterOpen)
        {
            string sEM = "";
            DataTable recordSet = null;

            nSecondsToWaitAfterOpen = 0;

            try
            {
                string sSQL = "SELECT WaitAfterOpen FROM Models " +
                    "WHERE MID =" + iMID.ToString();
                sEM = GetCliRS(cn, sSQL, out recordSet);
                if (sEM.Length > 0) goto Error_Exit;

                if (recordSet.Rows.Count == 0) goto Error_Exit;

                // The cast requires an int column. A NULL value raises an exception, which is
                // returned as the error string.
                nSecondsToWaitAfterOpen = (int)recordSet.Rows[0]["WaitAfterOpen"];
            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null)
            {
                recordSet.Clear();
                recordSet.Dispose();
                recordSet = null;
            }
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }

        /// <summary>
        /// Lists every model name in ModelName order.
        /// </summary>
        public static string GetModelNameListByCN(
            SqlConnection cn,
            out List<string> lstModelName)
        {
            string sEM = "";
            DataTable recordSet = null;

            // The list is created before the query, so the caller gets an empty list, not null,
            // when the query fails.
            lstModelName = new List<string>();

            try
            {
                string sSQL = "SELECT ModelName FROM Models ORDER BY ModelName";
                sEM = GetCliRS(cn, sSQL, out recordSet);
                if (sEM.Length > 0) goto Error_Exit;

                foreach (DataRow row in recordSet.Rows)
                {
                    lstModelName.Add(row["ModelName"].ToString());
                }

            }
            catch (Exception ex)
            {
                sEM = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error_Exit:
            if (recordSet != null)
            {
                recordSet.Clear();
                recordSet.Dispose();
                recordSet = null;
            }
            if (sEM.Length > 0)
                sEM += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return sEM;
        }
    }
}
