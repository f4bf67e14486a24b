/*
 * Builds SQL Server text tables through SMO from per-table field metadata, sets their column
 * defaults, moves tag values between textVariables columns for older versions, and finds or
 * removes variables that have no match in a model's data database. Every method returns an empty
 * string on success, or an error or exception text with a "Routine=" line naming the method; each
 * step checks that string and jumps to the shared exit on the first failure. BuildTextTableFull
 * creates a table and then adds its identity column. SetPropsForTable reads columns of a table
 * that must already exist. CC routes a check ID to ChkDanglingVar, which runs
 * ChkDanglingVarForAModel once per model.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        /// <summary>
        /// For version numbers up to 36.5, moves StartPosition into WeightTag and FullCaseOutTag
        /// into TargetTag on textVariables rows whose MID ends in ".auf", then clears the source
        /// columns. Each bulk UPDATE is followed by a COUNT query passed to ChangeAndConfirm (with
        /// an empty change statement) or to CountRs. A non-empty result from any of these ends the
        /// routine. An empty return means either the move finished or the version was too new for
        /// it to run.
        /// </summary>
        private static string FixStartPositionAndFCaseOutTagForAU(SqlConnection cn, string sVersion)
        {
            string function_ret = "";
            double d;
            string sql;
            string rtn;
            string sqlCnt1;
            string sqlCnt2;

            int cnt1 = 0;
            string sqlCnt1a;
            int cnt1a = 0;

            int cnt2 = 0;

            string sqlCnt3;
            string tableName = "textVariables";


            try
            {
                // must compare to raw sVersion
                if (double.TryParse(sVersion, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS, out d) == false)
                {
                    // A version string that does not parse as an en-US number is reported as the
                    // error, and no table is touched.
                    function_ret = string.Format( AOLLocalization.Properties.Resources.FailToParseIntoADecimal, sVersion );
                    goto Finished;
                }

                // Only versions at or below 36.5 are processed. "36.4" continues, while "37"
                // leaves at once with an empty result, which callers read as success.
                if (d > 36.5d)
                    goto Finished;

                // Null Weight Tag irrespective of whether Start Position and WeightTag are null
                sql = "UPDATE " + tableName + " SET " + "WeightTag=NULL WHERE MID LIKE '%.auf'";
                // WeightTag is cleared on every .auf row first, so the later non-empty WeightTag
                // count can only come from values copied out of StartPosition.
                rtn = ExecuteNonQuery(cn, sql);
                if (rtn != "")
                {
                    function_ret = rtn;
                    goto Finished;
                }

                sql = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (WeightTag='' OR WeightTag IS NULL)";
                // The count of .auf rows with a non-empty WeightTag is checked against 0, right
                // after the clear.
                function_ret = ChangeAndConfirm(cn, "", sql, 0);

                if (function_ret != "")
                    goto Finished;

                // sqlCnt1 is kept because it is reused at the end of the StartPosition block to
                // check that the column was emptied.
                sqlCnt1 = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (StartPosition='' OR StartPosition IS NULL)";
                function_ret = CountRs(cn, sqlCnt1, out cnt1);
                if (function_ret != "")
                    goto Finished;

                // When no .auf row has a StartPosition, the copy and the StartPosition clear are
                // both skipped, and the routine goes straight to the FullCaseOutTag step.
                if (cnt1 != 0)
                {
                    // StartPosition -> WeightTag
                    sql = "UPDATE " + tableName + " SET " + "WeightTag=StartPosition WHERE MID LIKE '%.auf' AND" + " NOT (StartPosition='' OR StartPosition IS NULL)";
                    rtn = ExecuteNonQuery(cn, sql);
                    if (rtn != "")
                    {
                        function_ret = rtn;
                        goto Finished;
                    }

                    sqlCnt1a = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (WeightTag='' OR WeightTag IS NULL)";
                    // The expected count equals the StartPosition count. For example, 7 rows with
                    // a StartPosition should give exactly 7 non-empty WeightTags, because
                    // WeightTag started out null on all .auf rows.
                    function_ret = ChangeAndConfirm(cn, "", sqlCnt1a, cnt1);
                    if (function_ret != "")
                        goto Finished;

                    // Null StartPosition irrespective of whether StartPosition and WeightTag are null
                    sql = "UPDATE " + tableName + " SET " + "StartPosition=NULL WHERE MID LIKE '%.auf'";
                    // StartPosition is nulled only after the copy has been confirmed, so a failed
                    // confirmation leaves the source values in place.
                    rtn = ExecuteNonQuery(cn, sql);
                    if (rtn != "")
                    {
                        function_ret = rtn;
                        goto Finished;
                    }

                    // sqlCnt1 is reused to check that 0 .auf rows keep a non-empty StartPosition.
                    function_ret = ChangeAndConfirm(cn, "", sqlCnt1, 0);

                    if (function_ret != "")
                        goto Finished;
                }

                // Counts rows that have a FullCaseOutTag but no TargetTag. Only these rows receive
                // a copy; rows that already have a TargetTag keep it.
                sqlCnt1a = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (FullCaseOutTag='' OR FullCaseOutTag IS NULL) AND (TargetTag='' OR TargetTag IS NULL)";
                function_ret = CountRs(cn, sqlCnt1a, out cnt1a);

                if (function_ret.Length > 0)
                    goto Finished;

                // With nothing to copy, the routine returns an empty result here. FullCaseOutTag
                // is not cleared in this case.
                if (cnt1a == 0)
                    goto Finished;

                // The existing TargetTag count is taken before the copy so the expected total
                // after it can be computed.
                sqlCnt2 = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (TargetTag='' OR TargetTag IS NULL)";
                function_ret = CountRs(cn, sqlCnt2, out cnt2);
                if (function_ret.Length > 0)
                    goto Finished;


                sql = "UPDATE " + tableName + " SET " + "TargetTag=FullCaseOutTag WHERE MID LIKE '%.auf' AND" + " NOT (FullCaseOutTag='' OR FullCaseOutTag IS NULL) AND (TargetTag='' OR TargetTag IS NULL)";
                function_ret = ExecuteNonQuery(cn, sql);

                if (function_ret != "")
                    goto Finished;
                
                // The expected count of non-empty TargetTags is the copied rows plus the ones
                // already present. For example, 3 rows to fill and 5 existing TargetTags give 8.
                function_ret = ChangeAndConfirm(cn, "", sqlCnt2, cnt1a + cnt2);
                if (function_ret != "")
                    goto Finished;

                // Null FullCaseOutTag irrespective of whether FullCaseOutTag and TargetTag are null
                sql = "UPDATE " + tableName + " SET " + "FullCaseOutTag=NULL WHERE MID LIKE '%.auf'";
                // FullCaseOutTag is cleared on all .auf rows only after TargetTag has been
                // confirmed. The count that follows expects 0 remaining.
                function_ret = ExecuteNonQuery(cn, sql);
                if (function_ret != "")
                    goto Finished;

                sqlCnt3 = "SELECT COUNT(*) As MyCount" + " FROM " + tableName + " WHERE MID LIKE '%.auf' AND" + " NOT (FullCaseOutTag='' OR FullCaseOutTag IS NULL)";
                function_ret = ChangeAndConfirm(cn, "", sqlCnt3, 0);

                if (function_ret != "")
                    goto Finished;
            }
            catch (Exception ex)
            {
                // An exception is returned as its message and stack trace, and still receives the
                // Routine suffix below.
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Both the early exits and the normal end pass through here. The method name is appended
        // only when there is an error text, so success stays an empty string.
        Finished:
            if (function_ret != "")
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Resolves the SQL connection that belongs to sTempDBNameU and hands every other argument,
        /// including the ref arrays, to Files2TextTablesViaCN. CheckTempDBNameU runs first. If it
        /// reports a problem, m_dicTempDBNameUCN is never indexed, so no missing-key exception is
        /// raised for an unknown name.
        /// </summary>
        public static string Files2TextTables(string sMSDBPathName, string sTempDBNameU, string sWorkDirTop, string sVer, string sDelimiter, string sPw, ref string[] arrTable, ref string[] arrSchemaIni, ref string[] arrCommand, ref int[] arrRSCount, string sWorkingFolderName, bool bIsTextTable, Dictionary<string, List<string>> dicTableFieldsToLoad)
        {
            string function_ret = "";
            try
            {
                function_ret = CheckTempDBNameU(sTempDBNameU);
                if (function_ret != "")
                    goto Finished;

                // The ref arrays are passed straight through, so any values Files2TextTablesViaCN
                // assigns to them reach this method's caller.
                function_ret = Files2TextTablesViaCN(m_dicTempDBNameUCN[sTempDBNameU], sWorkDirTop, sVer, sDelimiter, sPw, ref arrTable, ref arrSchemaIni, ref arrCommand, ref arrRSCount, sWorkingFolderName, bIsTextTable, dicTableFieldsToLoad);
                if (function_ret.Length > 0)
                    goto Finished;
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Returns an empty string when the configuration database file exists. Otherwise it
        /// returns a file-not-found message for that path.
        /// </summary>
        public static string RebuildTextTables(string sCfgDBPathName, string sPw)
        {
            string function_ret = "";

            try
            {
                if (File.Exists(sCfgDBPathName) == false)
                {
                    function_ret = string.Format( AOLLocalization.Properties.Resources.FileDoesNotExist, sCfgDBPathName );
                }
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Creates the SQL table "text" plus sTableName from the field metadata registered for
        /// sTableName. The table and its ordinary columns are created first; the identity column is
        /// added after that, because AddAutoIncrColumn looks the table up on the server and creates
        /// its column there.
        /// </summary>
        private static string BuildTextTableFull(Database db, string sTableName)
        {
            string function_ret = "";
            string sTextTableName;
            List<AOLFieldInfo> lstAOLFieldInfo;

            try
            {
                // For example, sTableName "Tags" gives "textTags". The plain name is still used
                // for the metadata lookup.
                sTextTableName = "text" + sTableName;

                function_ret = GetAOLFieldList(sTableName, out lstAOLFieldInfo);
                if (function_ret != "")
                    goto Finished;

                // 330933
                function_ret = BuildTextTable(db, sTextTableName, lstAOLFieldInfo);
                if (function_ret != "")
                    goto Finished;

                // Reuses the same sorted field list that built the table, so both steps see the
                // fields in one order.
                function_ret = AddAutoIncrColumn(db, sTextTableName, lstAOLFieldInfo);
                if (function_ret != "")
                    goto Finished;
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }



        /// <summary>
        /// Looks up sTableName's metadata in AOLSystemHelper.dicAOLTableInfo and returns its field
        /// entries as a new sorted list. On an unknown table name, the out list stays null and the
        /// error text is returned.
        /// </summary>
        private static string GetAOLFieldList(string sTableName, out List<AOLFieldInfo> lstAOLFieldInfo)
        {
            string function_ret = "";
            // The out parameter is set before anything can fail, so callers get null rather than
            // an unassigned value on every error path.
            lstAOLFieldInfo = null;
            AOLTableInfo tableInfo;


            try
            {
                // Dictionary keys are upper-case names, so "textTags" and "TEXTTAGS" find the same
                // entry.
                string tableNameU = sTableName.ToUpper();


                if (AOLSystemHelper.dicAOLTableInfo.ContainsKey(tableNameU) == false)
                {
                    function_ret = string.Format( AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName );
                    goto Finished;
                }

                tableInfo = AOLSystemHelper.dicAOLTableInfo[tableNameU];
                lstAOLFieldInfo = new List<AOLFieldInfo>();

                foreach (AOLFieldInfo aolFieldInfo in tableInfo.dicAOLFieldInfo.Values)
                {
                    lstAOLFieldInfo.Add(aolFieldInfo);
                }

                // List.Sort without a comparer uses AOLFieldInfo's own default comparison. That
                // order becomes the column order of the created table.
                lstAOLFieldInfo.Sort();
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Defines one SMO table with columns derived from each field's data type, string length,
        /// StringInText and HasUserEnteredFlag, creates it on the server, then waits until the
        /// database's table collection returns it. A field with an unparsable StringLength aborts
        /// the method before Create runs, so no partial table is made.
        /// </summary>
        private static string BuildTextTable( Database database, string sTextTableName, List<AOLFieldInfo> lstAOLFieldInfo)
        {
            string function_ret = "";
            Microsoft.SqlServer.Management.Smo.Table table = null;
            string fieldName;
            SqlDataType dataType, sdtUE;
            short iAOLDataType;
            short iAOLBool = (short) AOLConstants.AOLDataType.Bool;
            string sStrLen;
            int iStrLen;

            DataTable dataTable = null;

            try
            {
                // 330933
                table = new Microsoft.SqlServer.Management.Smo.Table(database, sTextTableName);
                table.Name = sTextTableName;

                // Every user-entered flag column gets the SQL type that the Bool field type maps
                // to, whatever the type of the field it belongs to.
                sdtUE = (SqlDataType)DataTypeAOLToSQL(iAOLBool);
                // 330933
                bool bHUE;

                foreach (AOLFieldInfo aolFieldInfo in lstAOLFieldInfo)
                {
                    fieldName = aolFieldInfo.AttributeName;


                    iAOLDataType = aolFieldInfo.DataTypeID;
                    bHUE = aolFieldInfo.HasUserEnteredFlag;


                    // Tag fields are stored as strings, and Float and Edt fields as doubles,
                    // before the SQL type is looked up.
                    if (iAOLDataType == (short)AOLConstants.AOLDataType.Tag)
                        iAOLDataType = (short)AOLConstants.AOLDataType.Str;

                    if (iAOLDataType == (short)AOLConstants.AOLDataType.Float || iAOLDataType == (short)AOLConstants.AOLDataType.Edt)
                        iAOLDataType = (short)AOLConstants.AOLDataType.Dbl;

                    dataType = (SqlDataType)DataTypeAOLToSQL(iAOLDataType);

                    sStrLen = aolFieldInfo.StringLength;
                    // An empty StringLength means 50 characters. The length is parsed before the
                    // Void check, so a Void field with a non-numeric length still fails the whole
                    // build.
                    if (sStrLen == "")
                        iStrLen = 50;
                    else if (int.TryParse(sStrLen, out iStrLen) == false)
                    {
                        function_ret = string.Format( AOLLocalization.Properties.Resources.StringLengthForFieldOfTableCannotBeParsedIntoAnInteger, sStrLen, fieldName, sTextTableName );
                        goto Finished;
                    }

                    // Void fields produce no column.
                    if (iAOLDataType == (short)AOLConstants.AOLDataType.Void)
                        continue;

                    // The column layout depends on the mapped type. A field mapped to VarChar
                    // becomes an NVarChar of the parsed length. A StringInText field gets a typed
                    // column named with a "2" suffix plus an NVarChar column under the plain name.
                    // Other fields get one typed column. For example, a double field "Span" with
                    // StringInText and a user-entered flag yields Span2, Span2UserEntered and
                    // Span, in that order.
                    if (dataType == (SqlDataType)AOLConstants.SQLDataType.VarChar)
                    {
                        // 330933
                        table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName, DataType.NVarChar(iStrLen)));
                        if (bHUE == true)
                        {
                            table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName + "UserEntered", new DataType(sdtUE))); // Field's user entered flag to match text file
                        }
                    }
                    else if (aolFieldInfo.StringInText == true)
                    {
                        // 330933
                        table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName + "2", new DataType(dataType))); // Fields

                        if (bHUE == true)
                        {

                            table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName + "2" + "UserEntered", new DataType(sdtUE))); // Field's user entered flag to match text file
                        }

                        // The plain field name carries the string form here, while the typed value
                        // lives in the "2" column. SetPropsForTable relies on this pairing.
                        table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName, DataType.NVarChar(iStrLen)));
                    }
                    else
                    {
                        // 330933
                        table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName, new DataType(dataType))); // Fields
                        if (bHUE == true)
                        {
                            table.Columns.Add(new Microsoft.SqlServer.Management.Smo.Column(table, fieldName + "UserEntered", new DataType(sdtUE))); // Field's user entered flag to match text file
                        }
                    }
                }

                // 330933
                table.Create();

                // Polls every 250 ms until the new table can be found in database.Tables; lookup
                // exceptions are treated like a miss. There is no retry cap, so the call returns
                // only after the lookup succeeds.
                while (true)
                {
                    try
                    {
                        if (database.Tables[sTextTableName] == null)
                        {
                            Thread.Sleep(250);
                            continue;
                        }

                        break;
                    }
                    catch
                    {
                        Thread.Sleep(250);
                    }
                }
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (dataTable != null)
            {
                dataTable.Clear();
                dataTable.Dispose();
                dataTable = null;
            }
            table = null;
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Adds an identity column named with a "2" suffix, with the SQL type mapped from the
        /// field's type, for each field that matches all three tests below. The column is created
        /// on the server one at a time. For any other table or field the method adds nothing and
        /// returns an empty string.
        /// </summary>
        private static string AddAutoIncrColumn(Database db, string sTextTableName, List<AOLFieldInfo> lstAOLFieldInfo)
        {
            string function_ret = "";
            Microsoft.SqlServer.Management.Smo.Column col = null;
            Microsoft.SqlServer.Management.Smo.Table tbl = null;
            string sFieldName = string.Empty;
            try
            {
                tbl = db.Tables[sTextTableName];
                foreach (AOLFieldInfo aolFieldInfo in lstAOLFieldInfo)
                {
                    sFieldName = aolFieldInfo.AttributeName;

                    SqlDataType dataType = (SqlDataType)DataTypeAOLToSQL(aolFieldInfo.DataTypeID);
                    // All three must hold: the field type is Bool, the table is
                    // AOLConstants.TextTagTableName, and the field is AOLConstants.PointTyping.
                    // Both name tests ignore case under the current culture.
                    if (aolFieldInfo.DataTypeID == (short)AOLConstants.AOLDataType.Bool && sTextTableName.Equals(AOLConstants.TextTagTableName, StringComparison.CurrentCultureIgnoreCase) && sFieldName.Equals(AOLConstants.PointTyping, StringComparison.CurrentCultureIgnoreCase))
                    {
                        col = new Microsoft.SqlServer.Management.Smo.Column(tbl, sFieldName + "2");
                        col.DataType = new DataType(dataType);
                        col.Identity = true;
                        tbl.Columns.Add(col);
                        // Create adds the column to the existing server table at once. This is why
                        // the table must already have been created by BuildTextTable.
                        col.Create();
                        col = null;
                    }
                }
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }


        /// <summary>
        /// Sets defaults and nullability on the columns of "text" plus sTableName. A first pass
        /// gives every "UserEntered" flag column a default of "0". A second pass walks the sorted
        /// field list, finds each field's column by name, and picks a default from the field's
        /// type. String-range values go in double quotes, and unit fields get a fixed value. The
        /// table must already exist on the server.
        /// </summary>
        private static string SetPropsForTable(Database db, SqlConnection conn, string sTableName)
        {
            string function_ret = "";
            string value;
            Microsoft.SqlServer.Management.Smo.Table tbl;
            DataTable dtsMD = null;


            string sTextTableName;

            short iAOLDataType;


            try
            {
                sTextTableName = "text" + sTableName;


                string fieldName;
                List<AOLFieldInfo> lstAOLFieldInfo;


                function_ret = GetAOLFieldList(sTableName, out lstAOLFieldInfo);
                if (function_ret != "")
                    goto Finished;

                tbl = db.Tables[sTextTableName];
                // The flag pass matches on the name suffix, ignoring case. It therefore covers
                // both the FieldUserEntered and Field2UserEntered columns that BuildTextTable
                // creates.
                foreach (Microsoft.SqlServer.Management.Smo.Column col in tbl.Columns)
                {
                    if (col.Name.EndsWith("UserEntered", StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        // 330933
                        function_ret = SetDefaultValueForField(tbl.Name, col.Name, "0", col.DataType.SqlDataType, conn);
                        if (function_ret.Length > 0)
                            goto Finished;
                    }
                }

                foreach (AOLFieldInfo aolFieldInfo in lstAOLFieldInfo)
                {
                    fieldName = aolFieldInfo.AttributeName;

                    DataTypeAOLToSQL(aolFieldInfo.DataTypeID);
                    foreach (Microsoft.SqlServer.Management.Smo.Column col in tbl.Columns)
                    {
                        if (fieldName.Equals(col.Name, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Nullable is set on the SMO column objects: the text column, and for
                            // StringInText fields also the "2" twin, looked up by exact name.
                            col.Nullable = true; // 330933 remove more false
                            if (aolFieldInfo.StringInText == true)
                            {
                                tbl.Columns[fieldName + "2"].Nullable = true;
                            }

                            iAOLDataType = aolFieldInfo.DataTypeID;
                            value = "";
                            // The default source follows the field type. Int, NType and Bool use
                            // IntegerDefault; Float and Edt use RealDefault; types numbered
                            // strictly between Float and Tag use StringDefault. A field named
                            // OutPutToIMD that fits none of these gets "0" set directly, and value
                            // stays empty.
                            if (iAOLDataType == (short)AOLConstants.AOLDataType.Int || iAOLDataType == (short)AOLConstants.AOLDataType.NType)
                            {
                                value = aolFieldInfo.IntegerDefault;
                            }
                            else if (iAOLDataType == (short)AOLConstants.AOLDataType.Bool)
                            {
                                value = aolFieldInfo.IntegerDefault;

                            }
                            else if (iAOLDataType == (short)AOLConstants.AOLDataType.Float || iAOLDataType == (short)AOLConstants.AOLDataType.Edt)
                            {
                                value = aolFieldInfo.RealDefault;
                            }
                            else if (iAOLDataType > (short)AOLConstants.AOLDataType.Float && iAOLDataType < (short)AOLConstants.AOLDataType.Tag)
                            {
                                value = aolFieldInfo.StringDefault;
                            }
                            else if (fieldName.Equals("OutPutToIMD", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // 330933
                                function_ret = SetDefaultValueForField(tbl.Name, col.Name, "0", col.DataType.SqlDataType, conn);
                                if (function_ret.Length > 0)
                                    goto Finished;
                            }

                            // An empty value means no default is set, and the scan moves on to the
                            // next field. This is also the path OutPutToIMD takes after its direct
                            // default.
                            if (value == "")
                                break;

                            // && binds tighter than ||. The test reads as (textVariables and
                            // VariableUnits) or (textTags and SourceUnits or DisplayUnits), and
                            // only these unit fields get the fixed "554" instead of their own
                            // metadata default.
                            if (sTextTableName.Equals("textVariables", StringComparison.InvariantCultureIgnoreCase) == true && fieldName.Equals("VariableUnits", StringComparison.InvariantCultureIgnoreCase) == true || sTextTableName.Equals("textTags", StringComparison.InvariantCultureIgnoreCase) == true && (fieldName.Equals("SourceUnits", StringComparison.InvariantCultureIgnoreCase) == true || fieldName.Equals("DisplayUnits", StringComparison.InvariantCultureIgnoreCase) == true))
                            {
                                if (aolFieldInfo.StringInText == true)
                                {
                                    // 330933
                                    function_ret = SetDefaultValueForField(tbl.Name, fieldName + "2", "554", col.DataType.SqlDataType, conn);
                                    if (function_ret.Length > 0)
                                        goto Finished;
                                }
                                else
                                {
                                    // 330933
                                    function_ret = SetDefaultValueForField(tbl.Name, col.Name, "554", col.DataType.SqlDataType, conn);
                                    if (function_ret.Length > 0)
                                        goto Finished;
                                }
                            }
                            else
                            {
                                // For StringInText fields the default goes on the "2" typed
                                // column, not on the text column matched by name, but the type
                                // passed along is the matched column's type.
                                if (aolFieldInfo.StringInText == true)
                                {
                                    // 330933
                                    function_ret = SetDefaultValueForField(tbl.Name, fieldName + "2", value, col.DataType.SqlDataType, conn);
                                    if (function_ret.Length > 0)
                                        goto Finished;
                                }
                                else
                                {
                                    // ScrResetBaseSpec receives no default. String-range values
                                    // are wrapped in double quotes, so a StringDefault of abc is
                                    // sent as "abc". Every other value is passed as it is; for
                                    // example, an IntegerDefault of 5 is sent as 5.
                                    if (fieldName.Equals("ScrResetBaseSpec", StringComparison.InvariantCultureIgnoreCase) == true)
                                    {
                                        break;
                                    }

                                    else if (iAOLDataType > (short)AOLConstants.AOLDataType.Float && iAOLDataType < (short)AOLConstants.AOLDataType.Tag)
                                    {
                                        // 330933
                                        function_ret = SetDefaultValueForField(tbl.Name, col.Name, "\"" + value + "\"", col.DataType.SqlDataType, conn);
                                        if (function_ret.Length > 0)
                                            goto Finished;
                                    }
                                    else
                                    {
                                        // 330933
                                        function_ret = SetDefaultValueForField(tbl.Name, col.Name, value, col.DataType.SqlDataType, conn);
                                        if (function_ret.Length > 0)
                                            goto Finished;
                                    }
                                }
                            }

                            // Once the matching column has been handled, the column scan stops, so
                            // only the first case-insensitive name match receives the settings.
                            break;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (dtsMD != null)
            {
                dtsMD.Clear();
                dtsMD.Dispose();
                dtsMD = null;
            }

            tbl = null;
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Finds variables of model iMID whose names have no NodeType 0 entry in the model's
        /// VarList database, reports them, and for eligible model types deletes them. The data
        /// database is detached and re-attached from its files so that it can be joined by name.
        /// Matching is done in a temporary copy of the model's Variables rows, where XID 1 marks a
        /// match and XID 0 marks a dangling variable. UpdateFieldsInVariablesTable runs at the end
        /// whether or not anything was deleted.
        /// </summary>
        public static string ChkDanglingVarForAModel(string sProjectName, SqlConnection cn, string sPw, string sClientFolderName, bool bDoFix, int iMID, bool bUseCxsToDoubleCheck, out string sRpt)
        {
            string function_ret = "";

            string sql;
            short iApp, iCType;
            ModelTypeEnum iMType;
            string cxsFileFullName = "";
            string fileCode = "";
            string mDBPassw = "";
            string sCDI = "";
            string dataFileFullName = "";
            string rptO;
            bool bStartsWithADigit;
            const int retryMaxCount = 20;

            int _dummyCount;

            SqlConnection conn = null;
            string cliConstStrUC;
            string tempTableSql;

            sRpt = "";

            try
            {
                // A client folder name that starts with a digit gets an "A" prefix. For example,
                // "9Plant" gives the temporary table A9Plant_Temp.
                function_ret = StringUtils.StartsWithADigit(sClientFolderName, out bStartsWithADigit);
                if (function_ret != "")
                    goto Finished;

                // 330933
                if (bStartsWithADigit == true)
                    sCDI = "A" + sClientFolderName;
                else
                    sCDI = sClientFolderName;

                // The project's configuration data file must exist before any table is touched;
                // otherwise the cannot-clean-up message for that path is returned.
                string varListDBFullName = Path.Combine(AppContentBase.ProjectTopDir, FileNames.ConfigDataFileName);
                if (File.Exists(varListDBFullName) == false)
                {
                    function_ret = StringUtils.GetMessageCannotCleanUpDueToMissingVarListDB(varListDBFullName);
                    goto Finished;
                }

                // Supplies the model's run type, password, type code, file code and data file
                // path. iCType is also kept as a ModelTypeEnum for the type checks below.
                function_ret = GetModelAttrsByMIDEx(cn, iMID, out iApp, out mDBPassw, out iCType, out fileCode, out cxsFileFullName, out dataFileFullName);
                if (function_ret.Length > 0)
                    goto Finished;
                iMType = (ModelTypeEnum)iCType;

                // The model's data file must also exist, and a missing one is reported with the
                // same message helper.
                if (File.Exists(dataFileFullName) == false)
                {
                    function_ret = StringUtils.GetMessageCannotCleanUpDueToMissingVarListDB(dataFileFullName);
                    goto Finished;
                }

                // Any "]" in the name is doubled inside the brackets, so the name stays one
                // bracketed identifier in every statement built below.
                cliConstStrUC = sCDI + "_Temp";
                tempTableSql = "[" + cliConstStrUC.Replace("]", "]]") + "]";

                // A leftover temporary table from an earlier run is dropped first, because SELECT
                // INTO needs the target table not to exist.
                DropATable(cn, cliConstStrUC);

                // The copy holds this model's variables only. Setting XID to 0 in the copy marks
                // every variable as unmatched until the join proves otherwise; the real Variables
                // table is not changed at this point.
                sql = "SELECT MID, Name, PairedTo, XID, VarID INTO " + tempTableSql + " FROM Variables WHERE MID = " + iMID.ToString();
                function_ret = ExecuteNonQuery(cn, sql);
                if (function_ret.Length > 0)
                    goto Finished;

                sql = "UPDATE " + tempTableSql + " SET XID = 0";
                function_ret = ExecuteNonQuery(cn, sql);
                if (function_ret.Length > 0)
                    goto Finished;


                string sqlConstStrDataSource;

                function_ret = GetDBNameByProjectNameDataFileFullName(sProjectName, dataFileFullName, out sqlConstStrDataSource);
                if (function_ret != "")
                    goto Finished;

                // The data database is detached and then re-attached from the existing data file,
                // and a separate connection to it is opened.
                DetachDBAfterConnectionClosure(sqlConstStrDataSource);
                function_ret = CreateSqlDBFromProjectNameExistingFiles(sProjectName, dataFileFullName);
                if (function_ret.Length > 0)
                    goto Finished;

                function_ret = ConnectToDBByProjectNameDataFilePathName(sProjectName, dataFileFullName, out conn);
                if (function_ret != "")
                    goto Finished;

                string varListDBName = conn.Database.Replace("]", "]]");
                // The update runs on cn and reaches the attached database through its three-part
                // [db].[dbo].[VarList] name, taken from conn.Database with "]" doubled. Rows whose
                // Name equals a NodeType 0 LongName are set to XID 1.
                sql = "UPDATE " + tempTableSql + " SET " + tempTableSql + ".XID = 1 " + "FROM " + tempTableSql + " " + "INNER JOIN [" + varListDBName + "].[dbo].[VarList] " + "ON " + tempTableSql + ".Name = [" + varListDBName + "].[dbo].[VarList].LongName Where NodeType = 0";
                function_ret = ExecuteNonQuery(cn, sql);
                if (function_ret.Length > 0)
                    goto Finished;

                // Verify dangling variables
                string sql2 = "SELECT Variables.Name FROM Variables INNER JOIN " + tempTableSql + " ON " + tempTableSql + ".VarID = Variables.VarID WHERE " + tempTableSql + ".XID = 0";
                // Every copied row still at XID 0 is listed by name through a VarID join, and the
                // report text is appended to sRpt.
                function_ret = CCRptDanglingVar(cn, mDBPassw, iMID, sql2, bUseCxsToDoubleCheck, out rptO);
                if (function_ret != "")
                    goto Finished;

                sRpt += ("\r\n" + rptO);

                // Deletion happens only when bDoFix is set and the type is not EQFlw, MBody, HSC
                // or HSCZ. For BKP, APW and APWZ it also requires a run type other than 1.
                if (bDoFix == true && iCType != (short)ModelTypeEnum.EQFlw && iCType != (short)ModelTypeEnum.MBody && iMType != ModelTypeEnum.HSC && iMType != ModelTypeEnum.HSCZ)
                {
                    if ((iMType != ModelTypeEnum.BKP && iMType != ModelTypeEnum.APW && iMType != ModelTypeEnum.APWZ) || iApp != 1)
                    {
                        // Dangling variables are first marked with XID -3 in the real Variables
                        // table, so the delete below removes exactly the marked rows.
                        sql = "UPDATE Variables SET Variables.XID = -3 FROM Variables " + "INNER JOIN " + tempTableSql + " ON " + tempTableSql + ".VarID = Variables.VarID WHERE " + tempTableSql + ".XID = 0";
                        function_ret = ExecuteNonQuery(cn, sql);
                        if (function_ret.Length > 0)
                            goto Finished;

                        // The total row count before deletion is kept in _dummyCount to compute
                        // the expected count afterwards.
                        sql = "SELECT COUNT(*) As MyCount FROM Variables";
                        function_ret = CountRs(cn, sql, out _dummyCount);
                        if (function_ret.Length > 0)
                            goto Finished;

                        sql = "SELECT COUNT(*) As MyCount FROM Variables WHERE Variables.XID = -3";

                        // The marked count is read once a second until two consecutive reads
                        // agree, which takes at least three reads. For example, reads of 12, 12,
                        // 12 stop on the third: the first only sleeps, the second compares 12 with
                        // -1, and the third matches. After more than 20 attempts the method gives
                        // up with an error.
                        int currentNumber = 0, prevNumber = -1;
                        int iChecker = 0;

                        while (true)
                        {
                            iChecker++;
                            function_ret = CountRs(cn, sql, out currentNumber);
                            if (function_ret.Length > 0)
                                goto Finished;

                            if (iChecker < 2)
                            {
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                if (currentNumber == prevNumber)
                                    break;

                                Thread.Sleep(1000);
                                prevNumber = currentNumber;
                            }

                            if (iChecker > retryMaxCount)
                            {
                                function_ret = string.Format( AOLLocalization.Properties.Resources.FailedToObtainReliableCountOfVariablesToBeDeleted );
                                goto Finished;
                            }
                        }

                        sql = "DELETE FROM Variables WHERE Variables.XID = -3";
                        function_ret = ExecuteNonQuery(cn, sql);
                        if (function_ret.Length > 0)
                            goto Finished;

                        sql = "SELECT COUNT(*) As MyCount FROM Variables";
                        // The expected number of remaining rows is the earlier total minus the
                        // stable marked count. For example, 500 rows with 12 marked should leave
                        // 488, which ConfirmCount checks.
                        int numberRemainingExpectedAfterDelete = _dummyCount - currentNumber;
                        function_ret = ConfirmCount(cn, sql, numberRemainingExpectedAfterDelete);
                        if (function_ret.Length > 0)
                            goto Finished;
                        // marker for form load to validate
                        function_ret = AOLSystemHelper.SetFieldTimeStamp("Variable_Deleted");
                        // A failure to write the Variable_Deleted timestamp is also returned as an
                        // error, even though the rows are already deleted.
                        if (function_ret.Length > 0)
                            goto Finished;
                    }
                }

                // This update runs for every model, including those where no deletion was allowed.
                function_ret = UpdateFieldsInVariablesTable(sProjectName, cn, iMID, iCType, iApp, dataFileFullName);
                
                if (function_ret.Length > 0)
                    goto Finished;

            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (conn != null)
            {
                // The connection to the re-attached data database is closed on every exit path,
                // including errors after it was opened.
                CloseDBConnection(ref conn, true);
            }
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Runs the dangling-variable check for each model in Models, in ModelName order, and joins
        /// the per-model reports with line breaks. It stops at the first model that returns an
        /// error.
        /// </summary>
        public static string ChkDanglingVar(string sProjectName, SqlConnection cn, string sPw, string sClientFolderName, bool bDoFix, out string sRpt)
        {
            string function_ret = "";
            
            string sql = "SELECT MID, ModelName, APRunType FROM Models ORDER BY ModelName";
            DataTable dtModels = null;
            
            string sRptT = "";

            sRpt = "";

            try
            {
                function_ret = GetCliRS(cn, sql, out dtModels);
                if (function_ret.Length > 0)
                    goto Finished;

                // With no models, sRpt carries the no-model message and the method still returns
                // an empty string, so callers see success.
                if (dtModels.Rows.Count <= 0)
                {
                    sRpt = AOLLocalization.Properties.Resources.NoModelHasBeenDefined;
                    goto Finished;
                }


                int iMID;
                ModelTypeEnum iMType;
                APlusRunType iApp;
                foreach (DataRow dr in dtModels.Rows)
                {
                    // MID and APRunType are unboxed straight to int and short. A column of any
                    // other type throws, and that exception is caught below.
                    iMID = (int)(dr["MID"]);
                    iMType = (ModelTypeEnum)TypeUtils.GetModelType(dr["ModelName"].ToString());
                    iApp = (APlusRunType)((short)dr["APRunType"]);

                    bool bUseCxs;
                    // The CXS double-check is used for HSC and HSCZ models, and for BKP, APW and
                    // APWZ models only when the run type is SM. All other combinations run without
                    // it.
                    switch (iMType)
                    {
                        case ModelTypeEnum.HSC:
                        case ModelTypeEnum.HSCZ:
                            bUseCxs = true;
                            break;
                        default:
                            if (iApp == APlusRunType.SM)
                            {
                                if (iMType == ModelTypeEnum.BKP || iMType == ModelTypeEnum.APW || iMType == ModelTypeEnum.APWZ)
                                {
                                    bUseCxs =  true;
                                }
                                else
                                {
                                    bUseCxs = false;
                                }
                            }
                            else
                            {
                                bUseCxs = false;
                            }
                            break;
                    }
                            
                    function_ret = ChkDanglingVarForAModel(sProjectName, cn, sPw, sClientFolderName, bDoFix, iMID, bUseCxs, out sRptT);
                    // The model's report is appended before its error is checked, so a failing
                    // model's partial report still reaches the caller.
                    sRpt += ("\r\n" + sRptT);
                    if (function_ret.Length > 0)
                        goto Finished;
                }
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (dtModels != null)
            {
                dtModels.Clear();
                dtModels.Dispose();
                dtModels = null;
            }
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }

        /// <summary>
        /// Runs the consistency check selected by iCID. IDs 0, 2, 3, 4, 5, 7 and 8 each call one
        /// checker and append its non-empty report to sRpt. IDs 9, 10 and 11, and any unlisted ID,
        /// do nothing and return an empty string.
        /// </summary>
        public static string CC(string sProjectName, SqlConnection cn, string sPw, string sClientFolderName, short iCID, bool bDoFix, out int nFound, out string sRpt)
        {
            string function_ret = "";
            
            string sRptT = "";
            // nFound stays 0 unless check 4 or check 8 runs, because those are the only checkers
            // that set it.
            nFound = 0;
            sRpt = "";

            try
            {
                switch (iCID)
                {
                    case 0:
                        {
                            function_ret = ChkDanglingVar(sProjectName, cn, sPw, sClientFolderName, bDoFix, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 2:
                        {
                            function_ret = ChkDanglingVarRef(cn, sClientFolderName, bDoFix, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 3:
                        {
                            function_ret = ChkDanglingTagRefByVar(cn, sClientFolderName, bDoFix, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 4:
                        {
                            function_ret = ChkDanglingTagRefByTag(cn, sClientFolderName, bDoFix, out nFound, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 5:
                        {
                            function_ret = ChkDanglingTagRefByModel(cn, sClientFolderName, bDoFix, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 7:
                        {
                            function_ret = ChkVarWithNoLink(cn, sClientFolderName, bDoFix, out sRptT);
                            if (sRptT.Length > 0)
                                sRpt += ("\r\n" + sRptT);
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                        
                        break;
                    case 8:
                        {
                            function_ret = ChkUnitMisMatch(cn, sClientFolderName, bDoFix, out nFound, out sRptT);
                            // The unit-mismatch report is appended without a leading line break,
                            // unlike the reports of the other checks.
                            if (sRptT.Length > 0)
                                sRpt += sRptT;
                            if (function_ret.Length > 0)
                                goto Finished;
                        }
                    
                    break;
                    case 9:
                        break;
                    case 10:
                        break;
                    case 11:
                        break;
                }
            }
            catch (Exception ex)
            {
                function_ret = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (function_ret.Length > 0)
                function_ret += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());

            return function_ret;
        }
    }
}
