/*
 * Builds the text of SQL Server bcp non-XML format files for BULK INSERT of UTF-16,
 * delimiter-separated data files, and adds a default constraint to a column through an ALTER TABLE
 * statement. Each format generator writes a version line, a field-count line and one row per host
 * field. A row holds host field order, SQLNCHAR type, prefix length 0, byte length, terminator,
 * server column order, name and collation; the lines are joined with CRLF. The byte length and
 * server column come from literals, caller arrays, the AOLSystemHelper table dictionaries, or a
 * name switch shared by the variable-list wrappers. Methods return an empty string on success,
 * otherwise error text ending in a Routine= line.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using System.Diagnostics;
using System.Threading;
using System.Management;
using WelraRel;
using AOLLocalization;

namespace WelraRel
{
    public partial class SQLDBUtils
    {
        #region Creating database 

        public static string OpenDB_and_EnsureTableExistence(string sTableName,
            string sDBName, ref Database database)
        {
            string sErrMsg = "";
            try
            {
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception e)
            {
                sErrMsg += e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Adds an unnamed default constraint to one column, so SQL Server generates the constraint
        /// name, and returns the text from ExecuteNonQuery or from a caught exception. The
        /// SqlDataType chooses the literal form: Bit, Int, Float, Real and SmallInt place the value
        /// into the statement as written, and every other type wraps it in single quotes. A column
        /// that already has a default makes SQL Server reject the statement.
        /// </summary>
        private static string SetDefaultValueForField(string tableName, string columnName, string value, SqlDataType columnType, SqlConnection conn)
        {
            string sErrMsg = "";
            string sSQLCmd = "";
            try
            {
                // Doubling each closing bracket keeps the name inside the [ ] quoting, e.g. table
                // a]b becomes [a]]b]; a null name is turned into an empty string instead of
                // throwing here.
                string sTableName = (tableName ?? "").Replace("]", "]]");
                string sColumnName = (columnName ?? "").Replace("]", "]]");
                switch (columnType)
                {
                    case SqlDataType.Bit:
                    case SqlDataType.Int:
                    case SqlDataType.Float:
                    case SqlDataType.Real:
                    case SqlDataType.SmallInt:
                        // Numeric form, traced: table T, column C and value 0 produce alter table
                        // [T] add default 0 for [C].
                        sSQLCmd = string.Format("alter table [{0}] add default {1} for [{2}]",
                            sTableName, value, sColumnName);
                        break;
                    default:
                        // Apostrophes in the value are doubled so the literal stays one string,
                        // e.g. it's becomes 'it''s'; a null value yields the empty literal ''.
                        sSQLCmd = string.Format("alter table [{0}] add default '{1}' for [{2}]",
                            sTableName, (value ?? "").Replace("'", "''"), sColumnName);
                        break;
                }

                // The return of ExecuteNonQuery becomes this method's error text, so an empty
                // result from it is passed on as success.
                sErrMsg = ExecuteNonQuery(conn, sSQLCmd);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            // Only non-empty error text gets the suffix; MethodBase.GetCurrentMethod() supplies
            // the reflected class name and the method's signature text, so a caller can tell which
            // routine failed.
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        #endregion

        #region Schema generation

        /// <summary>
        /// Builds a format file straight from caller arrays, without any table lookup: field i
        /// becomes host field i+1 and maps to server column i+1, so the data file's field order
        /// must match the table's column order. arrFieldsType is indexed for every field and
        /// arrStringLengths only for string-like types, so those entries must exist for each name;
        /// an index error is caught and returned as text. An empty name array yields a header with
        /// count 0 and no field rows.
        /// </summary>
        public static string GetCommonSQLSchemaForNonTextTable(string[] arrFieldName,
            int[] arrFieldsType, int[] arrStringLengths, string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            // The out text is emptied before the try block, so it stays empty when a later step
            // jumps to fExit or throws before the final join.
            sSQLFormatFileContent = string.Empty;
            try
            {
                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                // The count line must equal the number of field rows that follow; here it is the
                // name count, matching one row per loop pass.
                lstFileContents.Add(arrFieldName.Length.ToString());

                // Slot layout: [0] host field order, [1] host data type, [2] prefix length, [3]
                // host data length in bytes, [4] terminator, [5] server column order, [6] column
                // name, [7] collation. The array is reused for every row, so slots 1 and 2 are set
                // once and each pass overwrites the slots that differ.
                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                // A terminator in a SQLNCHAR file is written in UTF-16 form, each character
                // followed by \0; a delimiter passed as the two characters \t gives "\t\0" in
                // quotes. All rows but the last keep this value.
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";
                int nStrLen;
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    arrRowContents[0] = (i + 1).ToString();
                    arrRowContents[6] = arrFieldName[i];
                    // Collation is reset to "" for each row because string cases write a collation
                    // into the shared array, which would otherwise carry over into a following
                    // numeric field.
                    arrRowContents[7] = "\"\"";
                    // Only the last field ends at the line break, written as UTF-16 CR LF; earlier
                    // rows are already joined into the list, so changing the shared slot here
                    // affects this row alone.
                    if (i == (arrFieldName.Length - 1))
                    {
                        arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                    }
                    arrRowContents[5] = (i + 1).ToString();
                    string sFieldName = arrFieldName[i].ToUpper();
                    int fieldType = arrFieldsType[i];
                    switch (fieldType)
                    {
                        case Constants.FieldType_INT32:
                            // INT32 values are read as text of 14 bytes, room for 7 UTF-16
                            // characters.
                            arrRowContents[3] = "14";
                            break;
                        case Constants.FieldType_DOUBLE:
                            sErrMsg = AOLLocalization.Properties.Resources.UnexpectedDataTypeEncountered;
                            break;
                        case Constants.FieldType_STRING:
                        case Constants.FieldType_BLOB:
                        case Constants.FieldType_ENUM_STRING:
                            // String-like lengths are counted in bytes, two per UTF-16 character,
                            // so a declared length of 50 becomes 100.
                            nStrLen = arrStringLengths[i];
                            arrRowContents[3] = (nStrLen * 2).ToString();
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_RAWSTRING:
                            nStrLen = arrStringLengths[i];
                            // Raw strings are written with data length 0 and a collation, unlike
                            // the other string types whose character length is doubled.
                            arrRowContents[3] = "0";
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_DATETIME:
                            arrRowContents[3] = "24";
                            break;
                        case Constants.FieldType_NONE:
                            sErrMsg = AOLLocalization.Properties.Resources.UnexpectedDataTypeEncountered;
                            break;
                        case Constants.FieldType_USHORT:
                            arrRowContents[3] = "2";
                            break;
                        // Label fields take the same 24-byte size as DATETIME, and Char fields
                        // below are sized like strings from arrStringLengths.
                        case (int)DSTagFieldTypes.DSTagFieldType_Label:
                            arrRowContents[3] = "24";
                            break;
                        case (int)DSTagFieldTypes.DSTagFieldType_Char:
                            nStrLen = arrStringLengths[i];
                            arrRowContents[3] = (nStrLen * 2).ToString();
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        // Any type code not listed ends the build at once; the goto skips the
                        // final join, so sSQLFormatFileContent stays empty.
                        default:
                            sErrMsg = AOLLocalization.Properties.Resources.UnexpectedDataTypeEncountered;
                            goto fExit;
                    }

                    // Slots are joined with five spaces; fields in a non-XML format file are
                    // separated by whitespace, so the amount of spacing is only layout.
                    lstFileContents.Add(string.Join("     ", arrRowContents));
                }
                // The empty final entry makes the joined text end with CRLF, so the last field row
                // is a complete line.
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg += e.Message + "\r\n" + e.StackTrace;
            }
        fExit:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Works like GetCommonSQLSchemaForNonTextTable, but sizes and server columns come from the
        /// AOLSystemHelper table dictionaries, so each requested field must exist in the named
        /// table. bForTextTable chooses which column number maps each field and widens what is
        /// accepted: DOUBLE and NONE become 100-byte collated strings, DATETIME and Char can be
        /// sized as strings when StringInText is set, and Label passes only for UID or AUTOID. The
        /// first unknown table, unknown field or rejected type stops the build with a formatted
        /// message.
        /// </summary>
        public static string GetSQLSchemaForConfigTableBulkInsert(string sTableName, string sFieldDelimiter,
            string[] arrFieldName, bool bForTextTable, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            sSQLFormatFileContent = "";
            try
            {
                // InitializeSchema has to succeed before the shared dicAOLTableInfo is read; its
                // error text is returned as is, with only the Routine suffix added.
                sErrMsg = AOLSystemHelper.InitializeSchema();
                if (sErrMsg.Length > 0)
                {
                    goto fExit;
                }

                // Lookups use the upper-cased table name, while the message keeps the spelling the
                // caller passed.
                string sTableNameUpper = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameUpper))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TableNameNotRecognized, sTableName);
                    goto fExit;
                }
                AOLTableInfo aolTableInfo = AOLSystemHelper.dicAOLTableInfo[sTableNameUpper];

                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                lstFileContents.Add(arrFieldName.Length.ToString());

                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    arrRowContents[0] = (i + 1).ToString();
                    arrRowContents[6] = arrFieldName[i];
                    arrRowContents[7] = "\"\"";
                    if (i == (arrFieldName.Length - 1))
                    {
                        arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                    }

                    // A field missing from the table ends the build even after earlier rows were
                    // made, so the caller never receives a partial format text.
                    string sFName = arrFieldName[i].ToUpper();
                    if (!aolTableInfo.dicAOLFieldInfo.ContainsKey(sFName))
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.FieldNameIsNotRecognizedForTable,
                            arrFieldName[i], sTableName);
                        goto fExit;
                    }
                    AOLFieldInfo aolFieldInfo = aolTableInfo.dicAOLFieldInfo[sFName];
                    // With bForTextTable the row maps to the field's position in the text table,
                    // otherwise to ColumnNumber; e.g. a field with ColumnNumber 3 and
                    // ColumnNumberInTextTable 5 maps to server column 5 only for text tables.
                    if (bForTextTable)
                    {
                        arrRowContents[5] = aolFieldInfo.ColumnNumberInTextTable.ToString();
                    } else
                    {
                        arrRowContents[5] = aolFieldInfo.ColumnNumber.ToString();
                    }
                    switch (aolFieldInfo.DataTypeID)
                    {
                        case Constants.FieldType_INT32:
                            arrRowContents[3] = "14";
                            break;
                        case Constants.FieldType_DOUBLE:
                            // DOUBLE is accepted only for text tables, where the value is read as
                            // a 100-byte collated string; for other tables it is rejected with its
                            // type code.
                            if (bForTextTable)
                            {
                                arrRowContents[3] = "100";
                                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            } else
                            {
                                sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredArgs, aolFieldInfo.DataTypeID);
                                goto fExit;
                            }
                            break;
                        case Constants.FieldType_STRING:
                        case Constants.FieldType_BLOB:
                        case Constants.FieldType_ENUM_STRING:
                            // The byte length is the field's string length from GetStringLength
                            // doubled, two bytes per UTF-16 character.
                            int nStrLen = aolFieldInfo.GetStringLength();
                            arrRowContents[3] = (nStrLen * 2).ToString();
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_RAWSTRING:
                            nStrLen = aolFieldInfo.GetStringLength();
                            arrRowContents[3] = "0";
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_DATETIME:
                            // In a text table, a DATETIME flagged StringInText is sized from its
                            // string length, e.g. 23 characters give 46 bytes; otherwise it keeps
                            // the fixed 24 bytes.
                            if (bForTextTable && aolFieldInfo.StringInText)
                            {
                                nStrLen = aolFieldInfo.GetStringLength();
                                arrRowContents[3] = (nStrLen * 2).ToString();
                                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            } else
                            {
                                arrRowContents[3] = "24";
                            }
                            break;
                        case Constants.FieldType_NONE:
                            // NONE follows the DOUBLE rule: a 100-byte collated string in text
                            // tables, an error elsewhere.
                            if (bForTextTable)
                            {
                                arrRowContents[3] = "100";
                                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            } else
                            {
                                sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredArgs,
                                    aolFieldInfo.DataTypeID);
                                goto fExit;
                            }
                            break;
                        case Constants.FieldType_USHORT:
                            arrRowContents[3] = "2";
                            break;
                        case (int)DSTagFieldTypes.DSTagFieldType_Label:
                            // Label fields pass only in text tables and only when the upper-cased
                            // name is UID or AUTOID; any other label stops the build with type,
                            // attribute name and table in the message.
                            if (bForTextTable && (sFName == "UID" || sFName == "AUTOID"))
                            {
                                arrRowContents[3] = "24";
                            } else
                            {
                                sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForFieldInTable,
                                    aolFieldInfo.DataTypeID, aolFieldInfo.AttributeName, sTableName);
                                goto fExit;
                            }
                            break;
                        case (int)DSTagFieldTypes.DSTagFieldType_Char:  // when used in text file (Dataset table) it is treated as string
                            // Beyond the treatment as string, StringInText must also be set; a
                            // Char field without it, or outside a text table, is rejected.
                            if (bForTextTable && aolFieldInfo.StringInText)
                            {
                                nStrLen = aolFieldInfo.GetStringLength();
                                arrRowContents[3] = (nStrLen * 2).ToString();
                                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            }
                            else
                            {
                                sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForFieldInTable,
                                    aolFieldInfo.DataTypeID, aolFieldInfo.AttributeName, sTableName);
                                goto fExit;
                            }
                            break;
                        // Unlisted type codes stop the build and name the type, the attribute and
                        // the table.
                        default:
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForFieldInTable,
                                aolFieldInfo.DataTypeID, aolFieldInfo.AttributeName, sTableName);
                            goto fExit;
                    }

                    lstFileContents.Add(string.Join("     ", arrRowContents));
                }
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
        // Every goto above lands here past the final join, so on those failures
        // sSQLFormatFileContent keeps the empty value set at the start.
        fExit:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        /// <summary>
        /// Emits a fixed five-field format file for tag value rows; nothing is looked up, so the
        /// delimiter is the only input and the result does not depend on any table dictionary. The
        /// slot array persists between rows, so each row resets host order, length, server column,
        /// name and collation, while type, prefix length and terminator carry over until the last
        /// field.
        /// </summary>
        public static string GetSQLSchemaForTagValsBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            sSQLFormatFileContent = "";
            try
            {
                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                //The TagsToIncludeList variable is a 2-d array of size [5][MAX_SAMPLES] with each row representing:
                //                row  0 = TID (-1 if no TID)
                //                    1 = TagName (string)
                //                    2 = Value (not used by the driver)
                //                    3 = Quality (not used by the driver)
                //                    4 = CharVal (has valid value only when TagName = "LOT_STATE". CharVal = "Start" or "End").
                lstFileContents.Add("5");

                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";

                // TID is read as 24 bytes of text and maps to server column 1, with no collation.
                arrRowContents[0] = "1";
                arrRowContents[3] = "24";
                arrRowContents[5] = "1";
                arrRowContents[6] = "TID";
                arrRowContents[7] = "\"\"";
                lstFileContents.Add(string.Join("     ", arrRowContents));

                arrRowContents[0] = "2";
                // TagName gets 510 bytes, room for 255 UTF-16 characters, and a collation because
                // it is text.
                arrRowContents[3] = "510";
                arrRowContents[5] = "2";
                arrRowContents[6] = "TagName";
                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                lstFileContents.Add(string.Join("     ", arrRowContents));

                arrRowContents[0] = "3";
                // Value is 60 bytes and has its collation set back to the empty marker, since
                // TagName's collation would otherwise carry over in the shared array.
                arrRowContents[3] = "60";
                arrRowContents[5] = "3";
                arrRowContents[6] = "Value";
                arrRowContents[7] = "\"\"";
                lstFileContents.Add(string.Join("     ", arrRowContents));

                arrRowContents[0] = "4";
                arrRowContents[3] = "100";
                arrRowContents[5] = "4";
                arrRowContents[6] = "Quality";
                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                lstFileContents.Add(string.Join("     ", arrRowContents));

                arrRowContents[0] = "5";
                // CharVal maps to server column 11, so table columns 5 through 10 receive nothing
                // from this file; it is also the only row whose terminator is switched to CR LF.
                arrRowContents[3] = "510";
                arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                arrRowContents[5] = "11";   // no further reference to the table column
                arrRowContents[6] = "CharVal";
                arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                lstFileContents.Add(string.Join("     ", arrRowContents));

                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Passes a fixed list of eleven names to GetSQLSchemaForVarListBulkInsert. The list order
        /// sets the host field order in the data file, while each name's server column comes from
        /// the name switch. For example, UnitsType is host field 5 but maps to server column 8, and
        /// Spec is host field 11 mapped to column 15.
        /// </summary>
        public static string GetSQLSchemaForVarListBulkInsertForAU(string sFieldDelimiter,
            out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            List<string> lstFieldName = new List<string>();
            sSQLFormatFileContent = "";
            try
            {
                lstFieldName.Add("ID");
                lstFieldName.Add("ParentID");
                lstFieldName.Add("NodeType");
                lstFieldName.Add("NodeText");
                lstFieldName.Add("UnitsType");
                lstFieldName.Add("Units");
                lstFieldName.Add("UnitRow");
                lstFieldName.Add("UnitCol");
                lstFieldName.Add("ObjectType");
                lstFieldName.Add("LongName");
                lstFieldName.Add("Spec");

                // An error from the shared builder already carries its own Routine lines; this
                // method appends one more, so the returned text shows the call chain from this
                // wrapper down to the field lookup.
                sErrMsg = GetSQLSchemaForVarListBulkInsert(sFieldDelimiter, lstFieldName, out sSQLFormatFileContent);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Uses seventeen names, every name the field switch knows except Description. Host order
        /// and server order differ in places: Value is host field 5 but column 6, and UnitsType
        /// (host 6, column 8) comes before Units (host 7, column 7) in the data file.
        /// </summary>
        public static string GetSQLSchemaForVarListBulkInsertForAPEO(string sFieldDelimiter,
            out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            List<string> lstFieldName = new List<string>();
            sSQLFormatFileContent = "";
            try
            {
                lstFieldName.Add("ID");
                lstFieldName.Add("ParentID");
                lstFieldName.Add("NodeType");
                lstFieldName.Add("NodeText");
                lstFieldName.Add("Value");
                lstFieldName.Add("UnitsType");
                lstFieldName.Add("Units");
                lstFieldName.Add("UnitRow");
                lstFieldName.Add("UnitCol");
                lstFieldName.Add("ObjectType");
                lstFieldName.Add("XID");
                lstFieldName.Add("LongName");
                lstFieldName.Add("BoundType");
                lstFieldName.Add("Spec");
                lstFieldName.Add("UpperBound");
                lstFieldName.Add("LowerBound");
                lstFieldName.Add("StepBound");

                sErrMsg = GetSQLSchemaForVarListBulkInsert(sFieldDelimiter, lstFieldName, out sSQLFormatFileContent);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Uses fourteen names; up to ObjectType the host order equals the server column, including
        /// Description as host field 5 to column 5. After that the order diverges: Spec is host
        /// field 12 but column 15, LongName is 13 to 13, and XID is 14 to 12.
        /// </summary>
        public static string GetSQLSchemaForVarListBulkInsertForCxs(string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            List<string> lstFieldName = new List<string>();
            sSQLFormatFileContent = "";
            try
            {
                lstFieldName.Add("ID");
                lstFieldName.Add("ParentID");
                lstFieldName.Add("NodeType");
                lstFieldName.Add("NodeText");
                lstFieldName.Add("Description");
                lstFieldName.Add("Value");
                lstFieldName.Add("Units");
                lstFieldName.Add("UnitsType");
                lstFieldName.Add("UnitRow");
                lstFieldName.Add("UnitCol");
                lstFieldName.Add("ObjectType");
                lstFieldName.Add("Spec");
                lstFieldName.Add("LongName");
                lstFieldName.Add("XID");

                sErrMsg = GetSQLSchemaForVarListBulkInsert(sFieldDelimiter, lstFieldName, out sSQLFormatFileContent);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Builds the format file for loading the Variables text table, using the delimiter
        /// AOLConstants.StringSemicolon and a fixed list of ten field names. Each name is resolved
        /// through AOLSystemHelper as in GetSQLSchemaForConfigTableBulkInsert, but always against
        /// ColumnNumberInTextTable. A name ending in 2 is an alternate entry: the 2 is dropped for
        /// the lookup and the server column moves two places left. Only INT32, the string-like
        /// types, DATETIME and USHORT are accepted.
        /// </summary>
        public static string GetSQLSchemaForInsertIntoTextVariablesFromVarNavigator(out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            string sFieldDelimiter = AOLConstants.StringSemicolon;
            string sTableName = "Variables";
            sSQLFormatFileContent = "";
            try
            {
                // Schema initialization must succeed before the shared table dictionary is read;
                // otherwise its error text is returned.
                sErrMsg = AOLSystemHelper.InitializeSchema();
                if (sErrMsg.Length > 0)
                {
                    goto fExit;
                }

                string sTableNameUpper = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameUpper))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TableNameNotRecognized, sTableName);
                    goto fExit;
                }
                AOLTableInfo aolTableInfo = AOLSystemHelper.dicAOLTableInfo[sTableNameUpper];
                List<string> lstFieldName = new List<string>
                {
                    "Name", "VarUnitsType2",
                    "VariableUnits2", "PhysicalTypeDisplayName",
                    "UnitsInModel", "UnitsTypeInModel",
                    "SpecType", "VariableType",
                    "Description", "XID"
                };
                int nFieldCount = lstFieldName.Count;

                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                lstFileContents.Add(lstFieldName.Count.ToString());

                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";
                for (int i = 0; i < nFieldCount; i++)
                {
                    arrRowContents[0] = (i + 1).ToString();
                    arrRowContents[6] = lstFieldName[i];
                    arrRowContents[7] = "\"\"";
                    if (i == (lstFieldName.Count - 1))
                    {
                        arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                    }

                    string sFName = lstFieldName[i];
                    bool alternateField;
                    string sFName2;
                    // Alternate rule, traced: VarUnitsType2 looks up VARUNITSTYPE, and if that
                    // field sits at text-table column 20 the row maps to server column 18. The
                    // rule applies to any listed name that ends in 2.
                    if (sFName.EndsWith("2", StringComparison.InvariantCultureIgnoreCase))
                    {
                        alternateField = true;
                        sFName2 = sFName.Substring(0, sFName.Length -1);
                    } else
                    {
                        alternateField = false;
                        sFName2 = sFName;
                    }
                    string sFName2Upper = sFName2.ToUpper();

                    // The message reports the stripped name, e.g. VariableUnits rather than
                    // VariableUnits2.
                    if (!aolTableInfo.dicAOLFieldInfo.ContainsKey(sFName2Upper))
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.FieldNameIsNotRecognizedForTable,
                            sFName2, sTableName);
                        goto fExit;
                    }
                    AOLFieldInfo aolFieldInfo = aolTableInfo.dicAOLFieldInfo[sFName2Upper];
                    if (alternateField)
                    {
                        // A plain entry and its alternate share one AOLFieldInfo, so type and
                        // length come from the base field and only the server column differs.
                        arrRowContents[5] = (aolFieldInfo.ColumnNumberInTextTable - 2).ToString();
                    }
                    else
                    {
                        arrRowContents[5] = aolFieldInfo.ColumnNumberInTextTable.ToString();
                    }
                    switch (aolFieldInfo.DataTypeID)
                    {
                        case Constants.FieldType_INT32:
                            arrRowContents[3] = "14";
                            break;
                        case Constants.FieldType_DOUBLE:
                            // DOUBLE is rejected here whatever the flags, unlike the text-table
                            // branch of GetSQLSchemaForConfigTableBulkInsert.
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForField,
                                aolFieldInfo.DataTypeID, sFName2);
                            goto fExit;
                        case Constants.FieldType_STRING:
                        case Constants.FieldType_BLOB:
                        case Constants.FieldType_ENUM_STRING:
                            int nStrLen = aolFieldInfo.GetStringLength();
                            arrRowContents[3] = (nStrLen * 2).ToString();
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_RAWSTRING:
                            nStrLen = aolFieldInfo.GetStringLength();
                            arrRowContents[3] = "0";
                            arrRowContents[7] = "SQL_Latin1_General_CP1_CI_AS";
                            break;
                        case Constants.FieldType_DATETIME:
                            if (alternateField && aolFieldInfo.StringInText) // test related code tyipically do not set this
                            {
                                arrRowContents[3] = "24";
                            }
                            else
                            {
                                arrRowContents[3] = "24";
                            }
                            break;
                        case Constants.FieldType_NONE:
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForField,
                                aolFieldInfo.DataTypeID, sFName2);
                            goto fExit;
                        case Constants.FieldType_USHORT:
                            arrRowContents[3] = "2";
                            break;
                        // Label and Char, which the config-table builder can accept for text
                        // tables, always stop this build.
                        case (int)DSTagFieldTypes.DSTagFieldType_Label:
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForField,
                                aolFieldInfo.DataTypeID, sFName2);
                            goto fExit;
                        case (int)DSTagFieldTypes.DSTagFieldType_Char:
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForField,
                                aolFieldInfo.DataTypeID, sFName2);
                            goto fExit;
                        default:
                            sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredForField,
                                aolFieldInfo.DataTypeID, sFName2);
                            goto fExit;
                    }

                    lstFileContents.Add(string.Join("     ", arrRowContents));
                }
                lstFileContents.Add("");

                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
        fExit:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Shared builder for the variable-list wrappers. For each name in list order it asks
        /// GetVarListDBAttributesForBulkInsertForAField for the server column, byte length and
        /// collation, then writes one row with host field order i+1. The first unrecognized name
        /// stops the build and returns that method's text with a second Routine line added. A null
        /// list throws when Count is read before the try block, so that exception is not caught
        /// here.
        /// </summary>
        public static string GetSQLSchemaForVarListBulkInsert(string sFieldDelimiter,
            List<string> lstFieldName, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            int nFieldCount = lstFieldName.Count;
            sSQLFormatFileContent = "";
            try
            {
                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                lstFileContents.Add(lstFieldName.Count.ToString());

                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";
                for (int i = 0; i < nFieldCount; i++)
                {
                    // The collation comes back as "" for numeric fields, so slot 7 is set on every
                    // pass and nothing carries over from the previous field.
                    sErrMsg = GetVarListDBAttributesForBulkInsertForAField(lstFieldName[i],
                        out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation);
                    if (sErrMsg != "")
                    {
                        goto fExit;
                    }
                    arrRowContents[0] = (i + 1).ToString();
                    arrRowContents[3] = sHostFileDataLength;
                    arrRowContents[5] = sServerColumnOrder;
                    arrRowContents[6] = lstFieldName[i];
                    arrRowContents[7] = sColumnCollation;
                    // Only the last listed name ends at the line break, whichever server column it
                    // maps to.
                    if (i == (nFieldCount - 1))
                    {
                        arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                    }

                    lstFileContents.Add(string.Join("     ", arrRowContents));
                }
                lstFileContents.Add("");

                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            fExit:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Maps a variable-list field name, in any casing, to a fixed server column from 1 to 18, a
        /// byte length and a collation. The outputs are strings ready to place into format-file
        /// slots. An unknown name returns a localized message naming it and leaves the column and
        /// length outputs empty, with the collation at the empty marker.
        /// </summary>
        public static string GetVarListDBAttributesForBulkInsertForAField(string sFieldName,
            out string sServerColumnOrder,  out string sHostFileDataLength, out string sColumnCollation)
        {
            string sErrMsg = "";
            int nColNum = -1;
            int nBufLen = -1;
            sServerColumnOrder = "";
            sHostFileDataLength = "";
            // The collation starts at the empty marker; only the text fields NodeText,
            // Description, Value, Units, UnitsType and LongName set one.
            sColumnCollation = "\"\"";

            try
            {
                switch (sFieldName.ToUpper())
                {
                    case "ID":
                        nColNum = 1;
                        nBufLen = 24;
                        break;
                    case "PARENTID":
                        nColNum = 2;
                        nBufLen = 24;
                        break;
                    case "NODETYPE":
                        nColNum = 3;
                        nBufLen = 14;
                        break;
                    case "NODETEXT":
                        nColNum = 4;
                        // NodeText length is MaxNodeTextLength characters doubled into bytes, e.g.
                        // 100 characters give 200.
                        nBufLen = AOLConstants.MaxNodeTextLength * 2;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "DESCRIPTION":
                        nColNum = 5;
                        // Description is written with data length 0 and a collation, like a raw
                        // string in the table-driven builders.
                        nBufLen = 0;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "VALUE":
                        nColNum = 6;
                        // Value, Units and UnitsType each get 510 bytes, room for 255 UTF-16
                        // characters.
                        nBufLen = 510;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "UNITS":
                        nColNum = 7;
                        nBufLen = 510;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "UNITSTYPE":
                        nColNum = 8;
                        nBufLen = 510;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "UNITROW":
                        nColNum = 9;
                        nBufLen = 24;
                        break;
                    case "UNITCOL":
                        nColNum = 10;
                        nBufLen = 24;
                        break;
                    case "OBJECTTYPE":
                        nColNum = 11;
                        nBufLen = 24;
                        break;
                    case "XID":
                        nColNum = 12;
                        nBufLen = 24;
                        break;
                    case "LONGNAME":
                        nColNum = 13;
                        nBufLen = AOLConstants.Max_VarNameLengthForSchema;
                        sColumnCollation = "SQL_Latin1_General_CP1_CI_AS";
                        break;
                    case "BOUNDTYPE":
                        nColNum = 14;
                        nBufLen = 14;
                        break;
                    case "SPEC":
                        nColNum = 15;
                        nBufLen = 14;
                        break;
                    case "UPPERBOUND":
                        nColNum = 16;
                        nBufLen = 24;
                        break;
                    case "LOWERBOUND":
                        nColNum = 17;
                        nBufLen = 24;
                        break;
                    case "STEPBOUND":
                        nColNum = 18;
                        nBufLen = 24;
                        break;
                    // The default case jumps past the conversion below, so the -1 starting values
                    // never reach the outputs.
                    default:
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnrecognizedFieldNameForVariableLsitDBEncountered, sFieldName);
                        goto fExit;
                }
                // The number-to-text conversion runs only after a match, so success always yields
                // non-empty column and length strings.
                sServerColumnOrder = nColNum.ToString();
                sHostFileDataLength = nBufLen.ToString();
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            fExit:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Builds a format file for two fields, TimeStamp and IDX, in that host order. Their
        /// attributes come from GetDatasetDBAttributesForBulkInsertForAField, in the same way
        /// GetSQLSchemaForVarListBulkInsert uses the variable-list switch. An error from that
        /// lookup ends the build with the out text still empty.
        /// </summary>
        public static string GetSQLSchemaForDatasetBulkInsert(string sFieldDelimiter,
            out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            sSQLFormatFileContent = "";
            try
            {
                List<string> lstFieldName = new List<string>();
                lstFieldName.Add("TimeStamp");
                lstFieldName.Add("IDX");
                int nFieldCount = lstFieldName.Count;

                List<string> lstFileContents = new List<string>();
                // bulk load format version
                lstFileContents.Add("12.0");

                lstFileContents.Add(lstFieldName.Count.ToString());

                string[] arrRowContents = new string[8];
                arrRowContents[1] = "SQLNCHAR";
                arrRowContents[2] = "0";
                arrRowContents[4] = "\"" + sFieldDelimiter + "\\0\"";
                for (int i = 0; i < nFieldCount; i++)
                {
                    // Server column, length and collation are all taken from the lookup, so the
                    // host order here need not match the table order.
                    sErrMsg = GetDatasetDBAttributesForBulkInsertForAField(lstFieldName[i],
                        out string sServerColumnOrder, out string sHostFileDataLength, out string sColumnCollation);
                    if (sErrMsg != "")
                    {
                        goto fExit;
                    }
                    arrRowContents[0] = (i + 1).ToString();
                    arrRowContents[3] = sHostFileDataLength;
                    arrRowContents[5] = sServerColumnOrder;
                    arrRowContents[6] = lstFieldName[i];
                    arrRowContents[7] = sColumnCollation;
                    if (i == (nFieldCount - 1))
                    {
                        // IDX, the second and last field, is the one that ends at the UTF-16 CR
                        // LF.
                        arrRowContents[4] = "\"\\r\\0\\n\\0\"";
                    }

                    lstFileContents.Add(string.Join("     ", arrRowContents));
                }
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            fExit:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        // Normalized Dataset table holds data values in std format
        public static string GetSQLSchemaForNormalizedBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            // The rows here are literal strings rather than the reused slot array; only the
            // delimiter is substituted, and the runs of spaces are layout because format-file
            // slots are whitespace-separated.
            string sErrMsg = "";
            List<string> lstFileContents = new List<string>(); 
            sSQLFormatFileContent = "";
            try
            {
                /*
                    12.0
                    3
                    1 SQLNCHAR    0   24  "\t\0"      1 PIDX    ""
                    2 SQLNCHAR    0   24  "\t\0"      2 TIDX    ""
                    3 SQLNCHAR    0   60  "\r\0\n\0"  3 NormalizedValue ""
                */
                lstFileContents.Add("12.0");
                // The count line has to match the three field rows added next; adding or removing
                // a row needs this number changed too.
                lstFileContents.Add("3");
                lstFileContents.Add(string.Format("1       SQLNCHAR            0       24      \"{0}\\0\"        1     PIDX"
                    + "                           \"\"", sFieldDelimiter));
                lstFileContents.Add(string.Format("2       SQLNCHAR            0       24      \"{0}\\0\"        2     TIDX"
                    + "                     \"\"", sFieldDelimiter));
                // The last row's terminator is the fixed UTF-16 CR LF, so the delimiter is not
                // placed in it.
                lstFileContents.Add(string.Format("3       SQLNCHAR            0       60     \"\\r\\0\\n\\0\""
                    + "   3     NormalizedValue" + "                      \"\"", sFieldDelimiter));
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Writes three literal rows whose host fields fill only server columns 41, 49 and 157 of
        /// the target table. The first two rows use the caller's delimiter, and the TID row ends
        /// the line. None of the rows carries a collation.
        /// </summary>
        public static string GetSQLSchemaForRenameCIMIODeviceBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            List<string> lstFileContents = new List<string>();
            sSQLFormatFileContent = "";
            try
            {
                /*
                    12.0
                    3
                    1       SQLNCHAR            0       60      "\t\0"        41     CIMIODevice                           ""
                    2       SQLNCHAR            0       24      "\t\0"        49     Validated                           ""
                    3       SQLNCHAR            0       60      "\r\0\n\0"   157     TID                      ""
                */
                lstFileContents.Add("12.0");
                // The count 3 must match the literal rows below.
                lstFileContents.Add("3");
                lstFileContents.Add(string.Format("1       SQLNCHAR            0       60      \"{0}\\0\"        41     CIMIODevice" +
                    "                           \"\"", sFieldDelimiter));
                lstFileContents.Add(string.Format("2       SQLNCHAR            0       24      \"{0}\\0\"        49     Validated" +
                    "                           \"\"", sFieldDelimiter));
                // TID is read as 60 bytes of text and ends at the UTF-16 CR LF.
                lstFileContents.Add(string.Format("3       SQLNCHAR            0       60     \"\\r\\0\\n\\0\"" +
                    "   157     TID" + "                      \"\"", sFieldDelimiter));
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }

        /// <summary>
        /// Writes two literal rows: UseDSForOnline fills server column 134, and TID fills column
        /// 157 and ends each line. No other table column receives data from the file.
        /// </summary>
        public static string GetSQLSchemaForUseDSForOnlineBulkInsert(string sFieldDelimiter, out string sSQLFormatFileContent)
        {
            string sErrMsg = "";
            List<string> lstFileContents = new List<string>();
            sSQLFormatFileContent = "";
            try
            {
                /*
                    12.0               
                    2
                    1       SQLNCHAR            0       60      "\t\0"        134     UseDSForOnline                      ""
                    2       SQLNCHAR            0       60      "\r\0\n\0"   157     TID                      ""
                */
                lstFileContents.Add("12.0");
                // The count 2 must match the two literal rows that follow.
                lstFileContents.Add("2");
                lstFileContents.Add(string.Format("1       SQLNCHAR            0       60      \"{0}\\0\"        134     UseDSForOnline"
                    + "                           \"\"", sFieldDelimiter));
                // As in the other literal builders, the final terminator is fixed CR LF and the
                // delimiter argument is not placed in this row.
                lstFileContents.Add(string.Format("2       SQLNCHAR            0       60     \"\\r\\0\\n\\0\""
                    + "   157     TID" + "                      \"\"", sFieldDelimiter));
                lstFileContents.Add("");
                sSQLFormatFileContent = string.Join("\r\n", lstFileContents);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;

        }
        #endregion Schema Generation
    }
}
