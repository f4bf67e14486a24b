/*
 * Repairs data in a project database after an import or version migration; each routine returns an
 * empty string on success or an error message otherwise. Version-gated routines retype variables
 * by model file extension, rename EO flowsheet variable names in Variables, ResultSets and
 * ResultsPlots, reset SaveModelAfterSuccRun, add CRJX and SigTIDMIDs records, and read tag names
 * and TIDs. Overloads that take a temporary database name first check it with CheckTempDBNameU,
 * then run the SqlConnection overload on the connection held for that name in m_dicTempDBNameUCN.
 * Every routine catches its own exceptions and, on error, appends its class and signature after
 * "Routine=", so nested failures return a chain of routine names, innermost first.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace WelraRel
{
    //Generic DB Utilities
    public partial class SQLDBUtils
    {
        //NOTE: WE ASSUME SqlConnection IS OPENED BEFORE CALL THIS.
        public static string FixVariableType(SqlConnection cn, float fVersion, bool bForPlantDataAutoMigration)
        {
            // Stays empty unless ExecuteCommands reports a failure or an exception is caught, so
            // an empty result means every command ran without reported error.
            string sErrMsg = "";

            try
            {
                // Only databases at version 36.5 or below are retyped. For any newer version no
                // command is built and the method returns an empty string.
                if (fVersion <= 36.5)
                {
                    // Each command is a SQL Server UPDATE ... FROM with a join to Models, so
                    // VariableType is set on Variables rows whose model name matches. strMidPart
                    // ends inside an open LIKE pattern, so appending an extension and strSuffix
                    // closes it: with "acmf" the tail reads WHERE ModelName LIKE '%.acmf'.
                    const string strPrefix = "UPDATE Variables SET VariableType=";
                    const string strMidPart = " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE ModelName LIKE '%.";
                    const string strSuffix = "'";

                    // Commands are only collected here and sent together at the end, so none runs
                    // if building the list throws.
                    List<string> lsSQLCmds = new List<string>();
                    string sVarType;
                    // During plant-data migration the split between AspenPlusEO and AspenPlusSM
                    // comes from the variable name. Names starting with the EO flowsheet prefix
                    // become AspenPlusEO, and other variables in the same models become
                    // AspenPlusSM.
                    if (bForPlantDataAutoMigration)
                    {
                        sVarType = ((int)VariableTypeEnum.AspenPlusEO).ToString();
                        // LIKE '%.apw' matches only names that end exactly in .apw, not .apwz, so
                        // each extension needs its own command.
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND ModelName LIKE '%.bkp" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND ModelName LIKE '%.apw" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND ModelName LIKE '%.apwz" + strSuffix);

                        sVarType = ((int)VariableTypeEnum.AspenPlusSM).ToString();
                        // The NOT LIKE condition makes these the complement of the EO commands
                        // above. As a result, each variable with a non-NULL Name in a .bkp, .apw
                        // or .apwz model gets exactly one of the two types.
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE ModelName LIKE '%.bkp' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE ModelName LIKE '%.apw' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE ModelName LIKE '%.apwz' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                    }
                    else
                    {
                        #region Start Values
                        sVarType = ((int)VariableTypeEnum.AspenPlusSM).ToString();
                        // Outside plant-data migration, the type follows the model's run type and
                        // not the variable name. SM runs get AspenPlusSM and EO runs
                        // get AspenPlusEO.
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.SM).ToString() + " AND ModelName LIKE '%.bkp" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.SM).ToString() + " AND ModelName LIKE '%.apw" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.SM).ToString() + " AND ModelName LIKE '%.apwz" + strSuffix);

                        sVarType = ((int)VariableTypeEnum.AspenPlusEO).ToString();
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.EO).ToString() + " AND ModelName LIKE '%.bkp" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.EO).ToString() + " AND ModelName LIKE '%.apw" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM Variables INNER JOIN Models ON Variables.MID=Models.MID WHERE APRunType=" + ((int)APlusRunType.EO).ToString() + " AND ModelName LIKE '%.apwz" + strSuffix);
                        #endregion
                    }

                    // The remaining model types are set by file extension alone, the same way in
                    // both branches. None of these extensions overlaps .bkp, .apw or .apwz, so no
                    // row is typed twice.
                    sVarType = ((int)VariableTypeEnum.ACM).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "acmf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.HYSYSSM).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "hsc" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AU).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "auf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AMR).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "amrf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.EDR).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "edr" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AspenDynamics).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + strMidPart + "dynf" + strSuffix);
                    if (lsSQLCmds.Count > 0)
                    {
                        // All commands go to ExecuteCommands as one array in list order, and its
                        // returned text becomes this method's result.
                        sErrMsg = ExecuteCommands(cn, lsSQLCmds.ToArray());
                    }
                }
            }
            catch (Exception err)
            {
                // The stack trace is kept with the message so the caller's report shows where the
                // failure arose.
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                // MethodBase.ToString gives the full signature, for example "System.String
                // FixVariableType(System.Data.SqlClient.SqlConnection, Single, Boolean)", so
                // overloads with the same name can be told apart in the report.
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: WE ASSUME SqlConnection IS OPENED BEFORE CALL THIS.
        public static string FixVariableTypeInTextTableForUOMPurpose(SqlConnection cn, float fVersion, bool bForPlantDataAutoMigration)
        {
            string sErrMsg = "";

            try
            {
                // Uses the same 36.5 cutoff as FixVariableType, so both tables are retyped for the
                // same set of databases.
                if (fVersion <= 36.5)
                {
                    // textVariables is updated without a join. Rows are matched on the text of
                    // their own MID column against the extension pattern, not on Models.ModelName.
                    const string strPrefix = "UPDATE textVariables SET VariableType=";
                    const string strSuffix = "'";

                    List<string> lsSQLCmds = new List<string>();
                    string sVarType;
                    // Here too the EO/SM split during plant-data migration is decided by whether
                    // the variable name starts with the EO flowsheet prefix.
                    if (bForPlantDataAutoMigration)
                    {
                        sVarType = ((int)VariableTypeEnum.AspenPlusEO).ToString();
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND MID LIKE '%.bkp" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND MID LIKE '%.apw" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE Name LIKE 'Top.appModel.EO Flowsheet.appModel.%' AND MID LIKE '%.apwz" + strSuffix);

                        sVarType = ((int)VariableTypeEnum.AspenPlusSM).ToString();
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.bkp' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.apw' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.apwz' AND NOT Name LIKE 'Top.appModel.EO Flowsheet.appModel.%'");
                    }
                    else
                    {
                        #region Start Values
                        // Outside plant-data migration, rows matching .bkp or .apw all get
                        // AspenPlusSM whatever their name. No EO split is made in this branch.
                        sVarType = ((int)VariableTypeEnum.AspenPlusSM).ToString();
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.bkp" + strSuffix);
                        lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.apw" + strSuffix);
                        #endregion
                    }

                    // The other model types are keyed on extension alone, as in FixVariableType.
                    sVarType = ((int)VariableTypeEnum.ACM).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.acmf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.HYSYSSM).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.hsc" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AU).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.auf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AMR).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.amrf" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.EDR).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.edr" + strSuffix);

                    sVarType = ((int)VariableTypeEnum.AspenDynamics).ToString();
                    lsSQLCmds.Add(strPrefix + sVarType + " FROM textVariables WHERE MID LIKE '%.dynf" + strSuffix);

                    if (lsSQLCmds.Count > 0)
                    {
                        sErrMsg = ExecuteCommands(cn, lsSQLCmds.ToArray());
                    }
                }
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// The version cutoff is tested first, so for versions above 37.5 the temporary database
        /// name is not even checked. Otherwise the connection stored for that name in
        /// m_dicTempDBNameUCN is passed to the SqlConnection overload once CheckTempDBNameU returns
        /// empty.
        /// </summary>
        public static string CxsVarFullNameToAPEOVarFullName(string sConfigMDBPathName, string sTempDBNameU, string sPw, float fVersion)
        {
            string sErrMsg = "";

            try
            {
                if (fVersion > 37.5)
                {
                    goto Finalize;
                }

                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                // A message from CheckTempDBNameU is returned with this routine's name appended,
                // and no renaming is attempted.
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                sErrMsg = CxsVarFullNameToAPEOVarFullName(m_dicTempDBNameUCN[sTempDBNameU], fVersion);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Renames EO variable full names in a fixed order: Variables, then ResultSets, then
        /// ResultsPlots. The first table that reports an error stops the chain, and commands
        /// already run for earlier tables are not undone here.
        /// </summary>
        public static string CxsVarFullNameToAPEOVarFullName(SqlConnection cn, float fVersion)
        {
            string sErrMsg = "";

            try
            {
                // Versions up to and including 37.5 are processed: 37.5 runs, while 37.6 returns
                // empty at once. Each per-table routine repeats this check, so calling one
                // directly gives the same gating.
                if (fVersion > 37.5)
                {
                    goto Finalize;
                }

                //SAVE VARIABLES TABLE - START
                sErrMsg = CxsVarFullNameToAPEOVarFullNameForVariablesTable(cn, fVersion);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }
                //SAVE VARIABLES TABLE - END

                //SAVE RESULTSETS TABLE - START
                sErrMsg = CxsVarFullNameToAPEOVarFullNameForResultSetsTable(cn, fVersion);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }
                //SAVE RESULTSETS TABLE - END

                //SAVE RESULTSPLOTS TABLE - START
                sErrMsg = CxsVarFullNameToAPEOVarFullNameForResultsPlotsTable(cn, fVersion);
                //SAVE RESULTSPLOTS TABLE - END
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Collects one rename per matching row first and runs them all in a single ExecuteCommands
        /// call at the end. A naming error on any row therefore leaves the Variables table
        /// unchanged by this routine.
        /// </summary>
        public static string CxsVarFullNameToAPEOVarFullNameForVariablesTable(SqlConnection cn, float fVersion)
        {
            string sErrMsg = "";
            string sCmd;
            List<string> lsCmds = new List<string>();
            DataTable dt = null;

            try
            {
                if (fVersion > 37.5)
                {
                    goto Finalize;
                }

                const string strVarFullNamePrefix = "Top.appModel.EO Flowsheet.appModel.";
                string strVarType = ((int)VariableTypeEnum.AspenPlusEO).ToString();
                // Only variables of type AspenPlusEO whose names start with the flowsheet
                // prefix are renamed.
                sCmd = "SELECT VarID, Name FROM Variables WHERE Name LIKE '" + strVarFullNamePrefix + "%' AND VariableType=" + strVarType;
                // GetCliRS fills dt with the selected rows. dt is cleared and disposed in Finalize
                // on every path, including the early exits.
                sErrMsg = GetCliRS(cn, sCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                // No matching variables means there is nothing to rename, and the empty message is
                // returned as success.
                if (dt.Rows.Count == 0)
                {
                    goto Finalize;
                }

                lsCmds.Clear();
                string strVarFullName, strVarID;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["Name"] == DBNull.Value)
                    {
                        continue;
                    }

                    // The stored name is first passed through StringUtils.FromADOReadyString, and
                    // the converted name comes back through the out parameter. An error from
                    // NameUtils abandons the whole table before any update runs.
                    sErrMsg = NameUtils.GetAPEOVarFullNameByCxsFullName(StringUtils.FromADOReadyString(dr["Name"].ToString()), out strVarFullName);
                    if (sErrMsg != "")
                    {
                        goto Finalize;
                    }

                    // VarID is unboxed straight to int, so the column must hold a non-NULL int.
                    // Any other value throws and is reported through the catch block.
                    strVarID = ((int)dr["VarID"]).ToString();
                    // Single quotes are doubled so the name stays one SQL string literal, for
                    // example a'b becomes a''b. A null converted name is written as an empty
                    // string.
                    lsCmds.Add("UPDATE Variables SET Name='" + (strVarFullName ?? "").Replace("'", "''") + "' WHERE VarID=" + strVarID);
                }

                if (lsCmds.Count == 0)
                {
                    goto Finalize;
                }

                sErrMsg = ExecuteCommands(cn, lsCmds.ToArray());
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Rewrites EO variable names embedded in ResultSets.ModelRunInfo, issuing an UPDATE only
        /// for rows where NameUtils reports a change.
        /// </summary>
        public static string CxsVarFullNameToAPEOVarFullNameForResultSetsTable(SqlConnection cn, float fVersion)
        {
            string sErrMsg = "";
            string sCmd;
            List<string> lsCmds = new List<string>();
            DataTable dt = null;

            try
            {
                if (fVersion > 37.5)
                {
                    goto Finalize;
                }

                const string strVarFullNamePrefix = "Top.appModel.EO Flowsheet.appModel.";
                // The pattern needs an opening parenthesis immediately before the EO prefix and a
                // closing parenthesis somewhere after it, as in "(Top.appModel.EO
                // Flowsheet.appModel.X)".
                sCmd = "SELECT ResultSetID, ModelRunInfo FROM ResultSets WHERE ModelRunInfo LIKE '%(" + strVarFullNamePrefix + "%)%'";
                sErrMsg = GetCliRS(cn, sCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                if (dt.Rows.Count == 0)
                {
                    goto Finalize;
                }

                lsCmds.Clear();
                string strModelRunInfo, strResultSetID;
                bool bChanged;
                foreach (DataRow dr in dt.Rows)
                {
                    // A NULL ResultSetID is skipped because the UPDATE needs it in its WHERE
                    // clause.
                    if (dr["ResultSetID"] == DBNull.Value)
                    {
                        continue;
                    }

                    // A NULL ModelRunInfo becomes an empty string through DBNull.ToString.
                    strModelRunInfo = dr["ModelRunInfo"].ToString();
                    // The replacer rewrites strModelRunInfo in place and reports through bChanged.
                    // Unchanged rows produce no command, so their stored text is left untouched.
                    sErrMsg = NameUtils.RepalceCxsFullNameWithAPEOFullName(ref strModelRunInfo, out bChanged);
                    if (sErrMsg != "")
                    {
                        goto Finalize;
                    }

                    if (bChanged)
                    {
                        strResultSetID = ((int)dr["ResultSetID"]).ToString();
                        lsCmds.Add("UPDATE ResultSets SET ModelRunInfo='" + (strModelRunInfo ?? "").Replace("'", "''") + "' WHERE ResultSetID=" + strResultSetID);
                    }
                }

                if (lsCmds.Count == 0)
                {
                    goto Finalize;
                }

                sErrMsg = ExecuteCommands(cn, lsCmds.ToArray());
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Handles ResultsPlots, where the EO prefix may appear in Xvariable, Yvariables or both.
        /// Each non-blank column goes through the same replacer used for ResultSets.
        /// </summary>
        public static string CxsVarFullNameToAPEOVarFullNameForResultsPlotsTable(SqlConnection cn, float fVersion)
        {
            string sErrMsg = "";
            string sCmd;
            List<string> lsCmds = new List<string>();
            DataTable dt = null;

            try
            {
                if (fVersion > 37.5)
                {
                    goto Finalize;
                }

                const string strVarFullNamePrefix = "Top.appModel.EO Flowsheet.appModel.";
                // A row is fetched if either column contains the prefix anywhere.
                sCmd = "SELECT Xvariable, Yvariables, ID FROM ResultsPlots WHERE Xvariable LIKE '%" + strVarFullNamePrefix + "%' OR Yvariables LIKE '%" + strVarFullNamePrefix + "%'";
                sErrMsg = GetCliRS(cn, sCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                if (dt.Rows.Count == 0)
                {
                    goto Finalize;
                }

                lsCmds.Clear();
                string strXvariable, strYvariable, strID;
                bool bXvarChanged, bYVarChanged;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["ID"] == DBNull.Value)
                    {
                        continue;
                    }

                    // NULL columns become empty strings here. Blank or whitespace-only text is
                    // never passed to the replacer and counts as unchanged.
                    if (dr["Xvariable"] == DBNull.Value)
                    {
                        strXvariable = "";
                    }
                    else
                    {
                        strXvariable = dr["Xvariable"].ToString();
                    }

                    if (dr["Yvariables"] == DBNull.Value)
                    {
                        strYvariable = "";
                    }
                    else
                    {
                        strYvariable = dr["Yvariables"].ToString();
                    }

                    if (string.IsNullOrWhiteSpace(strXvariable))
                    {
                        bXvarChanged = false;
                    }
                    else
                    {
                        sErrMsg = NameUtils.RepalceCxsFullNameWithAPEOFullName(ref strXvariable, out bXvarChanged);
                        if (sErrMsg != "")
                        {
                            goto Finalize;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(strYvariable))
                    {
                        bYVarChanged = false;
                    }
                    else
                    {
                        sErrMsg = NameUtils.RepalceCxsFullNameWithAPEOFullName(ref strYvariable, out bYVarChanged);
                        if (sErrMsg != "")
                        {
                            goto Finalize;
                        }
                    }

                    // Both columns are written back together when either one changed. A NULL on
                    // the other side is therefore stored as an empty string: a renamed Xvariable
                    // with a NULL Yvariables gives Yvariables=''.
                    if (bXvarChanged || bYVarChanged)
                    {
                        strID = ((int)dr["ID"]).ToString();
                        lsCmds.Add("UPDATE ResultsPlots SET Xvariable='" + (strXvariable ?? "").Replace("'", "''") + "', Yvariables='" + (strYvariable ?? "").Replace("'", "''") + "' WHERE ID=" + strID);
                    }
                }

                if (lsCmds.Count == 0)
                {
                    goto Finalize;
                }

                sErrMsg = ExecuteCommands(cn, lsCmds.ToArray());
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Creates the project's SQL database from its existing files, connects to it, and sets the
        /// Setup miscellaneous data through CurVerMigrationUtils.UpdateSetupMisc, passing an empty
        /// string as its second argument.
        /// </summary>
        public static string SetMisc(string sProjectName, string sConfigMDBPathName, string sPw)
        {
            string sErrMsg = "";
            SqlConnection cn = null;

            try
            {
                sErrMsg = CreateSqlDBFromProjectNameExistingFiles(sProjectName, sConfigMDBPathName);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                // Connecting happens only after creation succeeded. A creation error skips the
                // connection attempt.
                sErrMsg = ConnectToDBByProjectNameDataFilePathName(sProjectName, sConfigMDBPathName, out cn);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                sErrMsg = CurVerMigrationUtils.UpdateSetupMisc(cn, "", sPw);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        // Every exit, including errors raised before cn was assigned, passes through here, so
        // CloseDBConnection is called even when cn is still null.
        Finalize:
            CloseDBConnection(ref cn, true);

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Writes sPw into Setup.Miscellaneous with single quotes doubled. There is no WHERE
        /// clause, so every Setup row gets the same value, and a null sPw is stored as an empty
        /// string.
        /// </summary>
        public static string SetMisc(SqlConnection cn, string sPw)
        {
            string sErrMsg = "";

            try
            {
                string sCmd = "UPDATE Setup SET Miscellaneous='" + (sPw ?? "").Replace("'", "''") + "'";
                sErrMsg = ExecuteNoQueryWT(cn, sCmd);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: THIS IS NEEDED FOR POST-APDM-DNA-AUTO-MIGRATION-TO-RUN-WITHOUT-BLOW
        //AFTER CONSOLODATION ACTIVITY SaveModelAfterSuccRun FLAG IS NOT MATCHING TO THE VALUE OF MODEL TYPE BASED RULE
        //THIS CODE FIXES THAT.
        //THIS WILL HELP RUN DATA-MANAGER AND GENERAL-MODEL-RUN-APPS WITHOUT BLOWING
        public static string SetSaveModelAfterSuccRunFlagAfterProjectImport(string sMSDBPathName, string sTempDBNameU, string sPw)
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                sErrMsg = SetSaveModelAfterSuccRunFlagAfterProjectImport(m_dicTempDBNameUCN[sTempDBNameU]);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: THIS ROUTINE ADDS MISSING CRJX RECORDS IN POST-IMPORT
        public static string AddMissingCRJXRecordsPostImport(float fVer, bool bNeedToAddMIDToCRJX, string sMSDBPathName, string sTempDBNameU, string sPw)
        {
            string sErrMsg = "";

            try
            {
                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                // fVer and bNeedToAddMIDToCRJX pass straight through. The version rules are
                // applied by the connection overload.
                sErrMsg = AddMissingCRJXRecordsPostImport(fVer, bNeedToAddMIDToCRJX, m_dicTempDBNameUCN[sTempDBNameU]);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: THIS IS NEEDED FOR POST-APDM-DNA-AUTO-MIGRATION-TO-RUN-WITHOUT-BLOW
        //AFTER CONSOLODATION ACTIVITY SaveModelAfterSuccRun FLAG IS NOT MATCHING TO THE VALUE OF MODEL TYPE BASED RULE
        //THIS CODE FIXES THAT.
        //THIS WILL HELP RUN DATA-MANAGER AND GENERAL-MODEL-RUN-APPS WITHOUT BLOWING
        public static string SetSaveModelAfterSuccRunFlagAfterProjectImport(SqlConnection cn)
        {
            string sErrMsg = "";

            try
            {
                // Sets SaveModelAfterSuccRun to 0 for any model in one of three groups: name
                // ending in .auf or .dynf; IsDynamicCase other than 0, where a NULL does not
                // match; or a .bkp, .apw or .apwz name with APRunType EO. For example, a.bkp with
                // APRunType SM and IsDynamicCase 0 keeps its flag, but with IsDynamicCase 1 it is
                // reset. Models outside all groups are left unchanged, not set to 1.
                string sCmd = 
                    "UPDATE MODELS SET SaveModelAfterSuccRun=0 WHERE (ModelName LIKE '%.auf' OR " +
                    " ModelName LIKE '%.dynf') OR (NOT IsDynamicCase=0) OR ((ModelName LIKE '%.bkp' OR " +
                    " ModelName LIKE '%.apw' OR " +
                    " ModelName LIKE '%.apwz') AND APRunType=" + ((int)APlusRunType.EO).ToString() +")";

                sErrMsg = ExecuteNonQuery(cn, sCmd);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                // The data-fit suffix step runs only after the flag update succeeded, and its
                // result becomes this method's result.
                sErrMsg = AddDataFitSuffixAfterProjectImport(cn);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: THIS METHOD MUST BE CALLED AFTER VERSION UPDATE OTHERWISE OLD VERSION OF ADD CRJX ID WOULD BE ADDED
        public static string AddMissingCRJXRecordsPostImport(float fVer, bool bNeedToAddMIDToCRJX, SqlConnection cn)
        {
            string sErrMsg = "";
            string sSQLCmd;
            DataTable dt = null;
            List<int> lsMID;
            List<string> lsCmds = new List<string>();

            try
            {
                // True for versions strictly between 36.5 and 37.5, or strictly between 37.5 and
                // 38.05 when bNeedToAddMIDToCRJX is set. So 37.0 gives true; 37.5 gives false
                // because both ranges are strict; 38.0 gives true only with the flag; 38.05 gives
                // false. When true, TimeRequiredToConfirmCompletion is also read and rescaled.
                bool bCreateCRJX = (fVer > 36.5 && fVer < 37.5) || (fVer > 37.5 && fVer < 38.05 && bNeedToAddMIDToCRJX);
                if (bCreateCRJX)
                {
                    sSQLCmd = "SELECT MID, TimeRequiredToConfirmCompletion FROM Models ORDER BY MID";
                }
                else
                {
                    sSQLCmd = "SELECT MID FROM Models ORDER BY MID";
                }

                sErrMsg = GetCliRS(cn, sSQLCmd, out dt);
                if (sErrMsg.Length > 0)
                {
                    goto Finalize;
                }

                // With no models there is nothing to add or rescale, and success is returned.
                if (dt.Rows.Count == 0)
                {
                    goto Finalize;
                }

                lsMID = new List<int>();
                int iMID, iTimeRequiredToConfirmCompletion;
                string sMID, sTimeRequiredToConfirmCompletion;
                foreach (DataRow dr in dt.Rows)
                {
                    // Every model's MID is collected regardless of version and handed to
                    // AddCRJXRecords as one list. MID must be a non-NULL int or the unboxing
                    // throws.
                    iMID = ((int)dr["MID"]);
                    lsMID.Add(iMID);

                    if (bCreateCRJX)
                    {
                        // The stored value is multiplied by 1000, so 30 becomes 30000. The column
                        // must hold a non-NULL int, or the cast throws and the error is returned.
                        iTimeRequiredToConfirmCompletion = 1000*((int)dr["TimeRequiredToConfirmCompletion"]);
                        sTimeRequiredToConfirmCompletion = iTimeRequiredToConfirmCompletion.ToString();

                        sMID = iMID.ToString();
                        lsCmds.Add("UPDATE Models SET TimeRequiredToConfirmCompletion=" + sTimeRequiredToConfirmCompletion + " WHERE MID=" + sMID);
                    }
                }
                
                // CRJX records are added before any rescale command runs. A failure here skips the
                // rescale entirely.
                sErrMsg = AddCRJXRecords(cn, lsMID);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                if (lsCmds.Count>0)
                {
                    // The per-model rescale UPDATE commands are sent together through
                    // ExecuteCommandsEx.
                    sErrMsg = ExecuteCommandsEx(cn, lsCmds.ToArray(), 0, lsCmds.Count - 1);
                }
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Resolves the model's MID from its name, then adds SigTIDMIDs records for that MID. A
        /// failed lookup stops before any record is added.
        /// </summary>
        public static string AddSigTIDMIDsRecordsForAModel(SqlConnection cn, string sModelName)
        {
            string sErrMsg = "";

            try
            {
                int iMID;
                sErrMsg = GetMIDByModelName(cn, sModelName,out iMID);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                sErrMsg = AddSigTIDMIDsRecords(cn, iMID);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //THIS ROUTNE PRODUCES:
        //hsTagNameU - TAGNAME-ONLY-SigName OF Tags-TABLE
        //iMaxTID - MAX TID OF Tags-TABLE
        //bReuseExistingSigTagName - SIGNIFIES WHETHER SIGNAL NAMES ARE SAME WITH EXSTING TAG NAMES U AS REQUIRED BY ENGINE
        //dicExistingSigTagNameUTID - SIGNAL-TAGNAME-ONLY TO TID MAPPER
        public static string GetTagNamesUAndMaxTID(SqlConnection cn, out HashSet<string> hsTagNameU, out int iMaxTID, out bool bReuseExistingSigTagName, out Dictionary<string, int> dicExistingSigTagNameUTID)
        {
            string sErrMsg = "";
            string sSQLCmd = "";
            DataTable dt = null;
            // All out parameters are assigned before any query runs, so every exit leaves them
            // non-null. On an error they may be empty or only partly filled.
            hsTagNameU = new HashSet<string>();
            iMaxTID = 0;
            bReuseExistingSigTagName = false;
            dicExistingSigTagNameUTID = new Dictionary<string, int>();

            try
            {
                sSQLCmd = "SELECT TagName, TagType, TID FROM Tags ORDER BY TID";
                sErrMsg = GetCliRS(cn, sSQLCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                string sTagName;
                foreach (DataRow dr in dt.Rows)
                {
                    // Tag names are upper-cased, so both outputs hold upper-case keys. The HashSet
                    // ignores repeats, but Dictionary.Add throws if two SIGNAL tags differ only by
                    // case, such as abc and ABC, and that error is returned through the catch.
                    sTagName = dr["TagName"].ToString().ToUpper();
                    hsTagNameU.Add(sTagName);
                    // TagType is unboxed as short, so the column must be a smallint. Any other
                    // type throws InvalidCastException.
                    if ((TagTypeConst)((short)dr["TagType"]) == TagTypeConst.SIGNAL)
                    {
                        dicExistingSigTagNameUTID.Add(sTagName, ((int)dr["TID"]));
                    }
                }

                // With no tags, iMaxTID stays 0.
                if (hsTagNameU.Count > 0)
                {
                    // Rows come back ordered by TID, so the last row holds the largest TID.
                    iMaxTID = (int)dt.Rows[dt.Rows.Count - 1]["TID"];
                }

                dt.Clear();
                dt.Dispose();
                dt = null;
                
                // Starts true and turns false at the first required signal name that has no SIGNAL
                // tag; if m_dicModelWiseSigNameUDefTagName has no values, it stays true. Since
                // keys were upper-cased, only values already in upper case can match.
                bool bExistingSigTagNameFound = true;
                HashSet<int> hsExistingSigTagTIDReq = new HashSet<int>();
                // Each found name adds its TID to hsExistingSigTagTIDReq. A miss ends the scan
                // early, leaving that set partial, which cannot change the outcome because reuse
                // then already requires bExistingSigTagNameFound.
                foreach (string sSigName in AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.Values) // this is what package (engine depends on)
                {
                    if (!dicExistingSigTagNameUTID.ContainsKey(sSigName))
                    {
                        bExistingSigTagNameFound = false;
                        break;
                    }

                    hsExistingSigTagTIDReq.Add(dicExistingSigTagNameUTID[sSigName]);
                }

                // SigTIDs is scanned for any TID of the required signal tags. A single hit marks
                // the user tables as already filled.
                bool bSigTIDsTableFilled = false;
                int iTID;
                sSQLCmd = "SELECT SigName, TID FROM SigTIDs ORDER BY SigName";
                sErrMsg = GetCliRS(cn, sSQLCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    iTID = (int)dr["TID"];
                    if (hsExistingSigTagTIDReq.Contains(iTID))
                    {
                        bSigTIDsTableFilled = true;
                        break;
                    }
                }

                dt.Clear();
                dt.Dispose();
                dt = null;

                if (!bSigTIDsTableFilled) // check whether user-table is filled with SigTIDs or SigTIDMIDs
                {
                    // SigTIDMIDs is read only when SigTIDs had no matching TID. A hit in either
                    // table sets bSigTIDsTableFilled.
                    sSQLCmd = "SELECT SigName, TID FROM SigTIDMIDs ORDER BY SigName";
                    sErrMsg = GetCliRS(cn, sSQLCmd, out dt);
                    if (sErrMsg != "")
                    {
                        goto Finalize;
                    }

                    foreach (DataRow dr in dt.Rows)
                    {
                        iTID = (int)dr["TID"];
                        if (hsExistingSigTagTIDReq.Contains(iTID))
                        {
                            bSigTIDsTableFilled = true;
                            break;
                        }
                    }

                    dt.Clear();
                    dt.Dispose();
                    dt = null;
                }
                
                // Existing signal tags are reused only when every required name exists as a SIGNAL
                // tag and neither table references any of their TIDs. Example: required names X
                // and Y with TIDs 5 and 7, and no SigTIDs or SigTIDMIDs row with TID 5 or 7, gives
                // true; a single row with TID 7 gives false.
                bReuseExistingSigTagName = (!bSigTIDsTableFilled) && bExistingSigTagNameFound;
                // When reused, these names are removed from hsTagNameU, which then holds every
                // other tag name but not them.
                if (bReuseExistingSigTagName)
                {
                    foreach (string sSigName in AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.Values) // this is what package (engine depends on)
                    {
                        //Remove certain SigName from Tag Table from hsSigTagNameU which is bound to do because of existing packages
                        if (hsTagNameU.Contains(sSigName))
                        {
                            hsTagNameU.Remove(sSigName);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Maps upper-cased tag names to TIDs for tags whose TID is strictly above iThreshold, so a
        /// threshold of 100 returns TIDs from 101 upward. Two names differing only by case make
        /// Dictionary.Add throw, and the message is returned with the dictionary partly filled.
        /// </summary>
        public static string GetTagNameUTIDs(SqlConnection cn, int iThreshold, out Dictionary<string, int> dicTagNameUTID)
        {
            string sErrMsg = "";
            string sSQLCmd = "";
            DataTable dt = null;

            dicTagNameUTID = new Dictionary<string, int>();

            try
            {
                sSQLCmd = "SELECT TagName, TID FROM Tags WHERE TID >" + iThreshold.ToString();
                sErrMsg = GetCliRS(cn, sSQLCmd, out dt);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                foreach (DataRow dr in dt.Rows)
                {
                    dicTagNameUTID.Add(dr["TagName"].ToString().ToUpper(), ((int)dr["TID"]));
                }
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        /// <summary>
        /// Runs only for projects whose build number is at or below
        /// CurVerMigrationUtils.m_BuildNumber_SigTIDMIDsTable_Added. Higher builds return empty at
        /// once, before the temporary database name is checked.
        /// </summary>
        public static string AddSigTIDMIDsRecordsPostImport(float fVer, int iBuildNumebr, string sMSDBPathName, string sTempDBNameU, string sPw)
        {
            string sErrMsg = "";

            try
            {
                if (iBuildNumebr > CurVerMigrationUtils.m_BuildNumber_SigTIDMIDsTable_Added)
                {
                    goto Finalize;
                }

                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                sErrMsg = AddSigTIDMIDsRecordsPostImport(fVer, iBuildNumebr, m_dicTempDBNameUCN[sTempDBNameU]);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }

        //NOTE: THIS ROUTINE FIXES A KNOWN DYNAMIC CASE SCHEDULE BLOW UP IN MIGRATED RTO PROJECTS
        public static string FixScheduleForRTOProjectPostImport(float fVer, int iBuildNumebr, string sMSDBPathName, string sTempDBNameU, string sPw)
        {
            string sErrMsg = "";

            try
            {
                // Unlike AddSigTIDMIDsRecordsPostImport, a build number equal to
                // m_BuildNumber_Fix_Schedule_For_Migrated_RTOProject is also skipped, so only
                // strictly lower builds are fixed.
                if (iBuildNumebr >= CurVerMigrationUtils.m_BuildNumber_Fix_Schedule_For_Migrated_RTOProject)
                {
                    goto Finalize;
                }

                sErrMsg = CheckTempDBNameU(sTempDBNameU);
                if (sErrMsg != "")
                {
                    goto Finalize;
                }

                // fVer and the build number pass through, together with the connection stored for
                // the checked temporary database name.
                sErrMsg = FixScheduleForRTOProjectPostImport(fVer, iBuildNumebr, m_dicTempDBNameUCN[sTempDBNameU]);
            }
            catch (Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finalize:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return (sErrMsg);
        }
    }
}
