/*
 * Schema and timestamp lookups used when tables are moved between text files, Excel sheets and the
 * database. Most methods follow one error convention: they return a message string, empty on
 * success, catch exceptions into that message, and append the class and method name before
 * returning. The schema lookups call InitializeSchema first and then read the shared
 * dicAOLTableInfo, keyed by upper-case table name, whose entries hold dicAOLFieldInfo keyed by
 * upper-case field name. The Tags helpers also read dicAOLImportExcelTagsInfo and
 * dicAOLExportExcelTagsInfo. The timestamp methods turn keys into Int16 slots through
 * dicCfgTimeStampIndex, and those slots index both m_arrCfgTimeStamp and m_arrCfgClientTimeStamp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AOLLocalization;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Builds two parallel arrays, holding field names and their text-table data types, in
        /// field-ID order. Fields flagged ExclInTransfer are left out. On failure the message is
        /// returned and the arrays may be null or unfilled.
        /// </summary>
        public static string GetTextTableFlds(string sTableName, out string[] arrDataTypeInTextTable, out string[] arrFieldName)   // 20160730 Enhancement: Database Transfer
        {
            string sMsg = "";
            string sTableNameU;
            int nNumFlds;
            List<string> lstTableFldKey = null;
            AOLFieldInfo xAOLFieldInfo;
            List<string> lstTextFileDataType = null;
            List<string> lstFieldName = null;
            arrDataTypeInTextTable = null;
            arrFieldName = null;

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                // The name is upper-cased but not trimmed, so a name with surrounding spaces is
                // reported as unknown here. ValidateTableName trims before it upper-cases.
                sTableNameU = sTableName.ToUpper();
                if (!dicAOLTableInfo.ContainsKey(sTableNameU))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName);
                    goto Err;
                }

                nNumFlds = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo.Count;
                arrDataTypeInTextTable = new string[nNumFlds];
                arrFieldName = new string[nNumFlds];
                // Entry i of this list is the dictionary key of the i-th field by ID, and it is
                // expected to hold at least nNumFlds keys. A shorter list throws inside the loop,
                // and the catch block reports it.
                lstTableFldKey = dicAOLTableInfo[sTableNameU].KeyListOrderedByFieldID;  // element in list is an index to Dictionary<string, AOLFieldInfo>
                lstTextFileDataType = new List<string>();
                lstFieldName  = new List<string>();

                // Assign into the arrays
                for (int i = 0; i < nNumFlds; i++)
                {
                    xAOLFieldInfo = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[lstTableFldKey[i]];  // Do not use [i], for the index is not an integer
                    // Excluded fields are skipped, so the final arrays can be shorter than
                    // nNumFlds. Example: fields with IDs 1, 2 and 3, where field 2 is excluded,
                    // yield two-element arrays holding fields 1 and 3 in that order.
                    if (!xAOLFieldInfo.ExclInTransfer)
                    {
                        lstFieldName.Add(xAOLFieldInfo.AttributeName);
                        lstTextFileDataType.Add(xAOLFieldInfo.DataTypeInTextTable);
                    }
                }
                // These replace the full-length arrays allocated above, so on success the outputs
                // hold only the transferred fields.
                arrDataTypeInTextTable = lstTextFileDataType.ToArray();
                arrFieldName = lstFieldName.ToArray();
            }
            catch (Exception ex)
            {
                // The exception text and stack trace become the message, so callers see a failure
                // only through the return value.
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Both the goto jumps and normal completion end here. The routine suffix is added only
            // when a message exists, so success still returns "".
            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Gives the DataTypeID of a table field after InitializeSchema and name validation. Two
        /// fields that validation rejects are still accepted as type 0.
        /// </summary>
        public static string GetAOLDataType(string sTableName, string sFieldName, out Int16 iAOLDataType)
        {
            string sMsg = "";
            string sTableNameU;
            string sFieldNameU;
            // This value is left unchanged by every failure path, and by any rejected name other
            // than the two accepted fields below.
            iAOLDataType = 9999;

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;
                
                sMsg = ValidateTableNameFieldName(sTableName, sFieldName, out  sTableNameU, out sFieldNameU);
                if (sMsg.Length > 0)
                {
                    // ValidateTableNameFieldName fills sFieldNameU before it tests membership, so
                    // a valid Units table with the unlisted TypeName field reaches this branch. If
                    // the table itself fails, sFieldNameU stays "" and the branch is not taken.
                    if (sTableNameU.Equals("Units", StringComparison.InvariantCultureIgnoreCase) && sFieldNameU.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMsg = "";
                        iAOLDataType = 0; // AOL_STRING;  for Units.TypeName
                    }
                    else if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase) && sFieldName.Equals("InitTagDescription", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sMsg = "";
                        iAOLDataType = 0; // AOL_STRING;  for Tags.InitTagDescription
                    }
                    // Both accepted cases still jump past the dictionary read below, because
                    // TypeName and InitTagDescription have no dictionary entry and the read would
                    // throw.
                    goto Err;
                }

                iAOLDataType = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].DataTypeID;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); ;
            return sMsg;
        }

        /// <summary>
        /// Looks up the text-table data type for each requested field name, using the transfer list
        /// from GetTextTableFlds. The output array has the same length and order as arrFieldName.
        /// </summary>
        public static string GetTextTableDataTypes(string sTableName, string[] arrFieldName, out string[] arrFieldDataType)
        {
            string sMsg = "";
            arrFieldDataType = null;

            try
            {
                string[] arrFieldNameAll;
                string[] arrDataTypeInTextTableAll;
                sMsg = GetTextTableFlds(sTableName, out arrDataTypeInTextTableAll, out arrFieldNameAll);
                if (sMsg.Length > 0)
                    goto Err;

                arrFieldDataType = new string[arrFieldName.Length];
                // This is a case-insensitive linear search that takes the first match. A requested
                // name that matches no transferred field leaves null in its slot. For example,
                // requesting {"tagname", "Bogus"} yields {type of TagName, null}.
                for (int i = 0; i < arrFieldName.Length; i++)
                    for (int j = 0; j < arrDataTypeInTextTableAll.Length; j++)
                        if (arrFieldName[i].Equals(arrFieldNameAll[j], StringComparison.InvariantCultureIgnoreCase))
                        {
                            arrFieldDataType[i] = arrDataTypeInTextTableAll[j];
                            break;
                        }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
        //tag table exists in excel and text file
        public static string GetTagsTableDataTypes(string sTableName, string[] arrFieldName, out AOLDataTypeEnum[] arrFieldDataType)
        {
            string sMsg = "";
            AOLMappingTagsInfo xAOLMappingTagsInfo = new AOLMappingTagsInfo();
            string sDataTypeFromXML = string.Empty;
            arrFieldDataType = null;

            try
            {
                if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase))
                {
                    arrFieldDataType = new AOLDataTypeEnum[arrFieldName.Length];
                    for (int i = 0; i < arrFieldName.Length; i++)
                    {
                        // The import dictionary is searched with the upper-cased column name.
                        dicAOLImportExcelTagsInfo.TryGetValue(arrFieldName[i].ToUpper(), out xAOLMappingTagsInfo);
                        arrFieldDataType[i] = xAOLMappingTagsInfo.RealDataType;
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
        //tag table only exists in excel
        public static string GetExcelDataAndTypes(string sTableName,out string[] arrFieldName, out string[] arrFieldDataType)
        {
            string sMsg = "";
            AOLMappingTagsInfo xAOLMappingTagsInfo = new AOLMappingTagsInfo();
            string sDataTypeFromExcel = string.Empty;
            string fieldNameFromExcel = "";
            string fieldDataTypeFromExcel = "";
            string[] arrFieldNameAll;
            string[] arrDataTypeInTextTableAll;
            arrFieldName = null;
            arrFieldDataType = null;

            try
            {
                if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMsg = GetTextTableFlds(sTableName,out arrDataTypeInTextTableAll, out arrFieldNameAll);
                    if (sMsg.Length > 0)
                        goto Err;
                    // This map is keyed by the upper-cased transferred field names. Two names that
                    // differ only in case make Add throw, and the catch block reports it.
                    Dictionary<string,string> dicTagsTableFlds = new Dictionary<string,string>();
                    for (int i = 0;i<arrFieldNameAll.Length; i++)
                    {
                        dicTagsTableFlds.Add(arrFieldNameAll[i].ToUpper(), arrDataTypeInTextTableAll[i]);
                    }
                    foreach (string key in dicAOLExportExcelTagsInfo.Keys)
                    {
                        AOLMappingTagsInfo xAOLMappingTagsInfoLocal = new AOLMappingTagsInfo();
                        if (dicAOLExportExcelTagsInfo.TryGetValue(key, out xAOLMappingTagsInfoLocal))
                        {
                            // In spite of their names, fieldDataTypeFromExcel collects the export
                            // key names and fieldNameFromExcel collects the matching data types.
                            // Both get one semicolon-terminated item per key, so the two stay
                            // aligned.
                            fieldDataTypeFromExcel += key +AOLConstants.StringSemicolon;
                            // This is a plain Dictionary lookup against upper-cased names, so an
                            // export key matches only if it is stored in upper case. A key without
                            // a match adds an empty item.
                            if(dicTagsTableFlds.TryGetValue(key,out sDataTypeFromExcel))
                                fieldNameFromExcel += sDataTypeFromExcel + AOLConstants.StringSemicolon;
                            else
                                fieldNameFromExcel += AOLConstants.StringSemicolon;
                        }
                    }
                    // Only the final terminator is removed, which keeps the empty items aligned.
                    // Example: types "x;" and then ";" give "x;;", which trims to "x;" and splits
                    // into {"x", ""}, two items for two keys. An empty export dictionary produces
                    // one-element arrays that each hold "".
                    if (fieldDataTypeFromExcel.EndsWith(";"))
                        fieldDataTypeFromExcel = fieldDataTypeFromExcel.Substring(0, fieldDataTypeFromExcel.Length - 1);
                    if (fieldNameFromExcel.EndsWith(";"))
                        fieldNameFromExcel = fieldNameFromExcel.Substring(0, fieldNameFromExcel.Length - 1);
                    arrFieldName = fieldDataTypeFromExcel.Split(AOLConstants.CharArraySemicolon,StringSplitOptions.None);
                    arrFieldDataType = fieldNameFromExcel.Split(AOLConstants.CharArraySemicolon, StringSplitOptions.None);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
        //format data for export to Text file and Excel file
        public static string FormatTagsFromExcel(string sTableName, ref string sFileds, AOLDataTypeEnum[] arrFieldDataType)
        {
            string sMsg = "";
            AOLMappingTagsInfo xAOLMappingTagsInfo = new AOLMappingTagsInfo();
            try
            {
                if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase))
                {
                    // RemoveEmptyEntries drops blank lines, so the header is the first non-empty
                    // line.
                    string[] arrLines = sFileds.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < arrLines.Length; i++)
                    {
                        string[] arrFlds = arrLines[i].Split(AOLConstants.CharArraySemicolon, StringSplitOptions.None);
                        // When the caller supplies no types, they are derived once from the header
                        // names through GetTagsTableDataTypes. The array is a value parameter, so
                        // the derived types are not passed back.
                        if (i == 0 && arrFieldDataType==null)
                        {
                            sMsg = GetTagsTableDataTypes(sTableName, arrFlds, out arrFieldDataType);
                            if (sMsg.Length > 0)
                                goto Err;
                        }
                        // This check runs for every line, but the array only changes on the first
                        // one. Each data row must have no more columns than there are types, or
                        // indexing arrFieldDataType throws.
                        if (arrFieldDataType.Length == 0)
                        {
                            sMsg = AOLLocalization.Properties.Resources.CannotFindDataType;
                            goto Err;
                        }
                        for (int j = 0; j < arrFlds.Length; j++)
                        {
                            if (i == 0)
                            {
                                arrFlds[j] = "\"" + arrFlds[j] + "\"";
                            }
                            else
                            {
                                AOLDataTypeEnum sRealDataType = arrFieldDataType[j];
                                // The fourth column is replaced by the text of AOLLists.S2I's
                                // result for the TAGTYPE list before the type conversion below.
                                if (j == 3)
                                {
                                    arrFlds[j] = AOLLists.S2I(AOLConstListEnum.TAGTYPE, arrFlds[j]).ToString();
                                }
                                object strObj = null;
                                // Str2Val converts the text using the column's data type cast to
                                // Int16. A null result is written as an empty value.
                                StringUtils.Str2Val((Int16)arrFieldDataType[j], arrFlds[j], out strObj);
                                if (strObj == null)
                                {
                                    strObj = "";
                                }
                                // Only AOL_STRING columns are wrapped in double quotes. Example:
                                // the row Pump;5 with types string and integer becomes "Pump";5,
                                // given that Str2Val returns 5 for the text 5.
                                if (sRealDataType == AOLDataTypeEnum.AOL_STRING || i == 0)
                                {
                                    arrFlds[j] = "\"" + strObj.ToString() + "\"";
                                }
                                else
                                {
                                    arrFlds[j] = strObj.ToString();
                                }
                            }
                        }
                        arrLines[i] = string.Join(";", arrFlds);
                        // A non-empty message from CheckLastWord ends the method before anything
                        // is written back.
                        sMsg = StringUtils.CheckLastWord(";", false, ref arrLines[i]);
                        if (sMsg != "")
                        {
                            goto Err;
                        }
                    }
                    // sFileds is assigned only here, so on any failure the caller's text stays
                    // exactly as it was passed in.
                    sFileds = string.Join(AOLConstants.StringArrayNewLine[0], arrLines);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Creates a 41-element Int16 array with every slot set to 0.
        /// </summary>
        public static string InitializeVariableTagLinkIndexArray(out Int16[] arrVariableTagLinkIndex)
        {
            string sMsg = "";
            arrVariableTagLinkIndex = null;

            try
            {
                arrVariableTagLinkIndex = new Int16[41];
                for (int i = 0; i < arrVariableTagLinkIndex.Length; i++)
                    arrVariableTagLinkIndex[i] = 0;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); ;
            return sMsg;
        }

        /// <summary>
        /// Returns the stored AttributeName for a table and field. Both names are upper-cased here,
        /// but there is no validation step, so an unknown name throws KeyNotFoundException, which
        /// the catch block turns into the message.
        /// </summary>
        public static string GetFieldName(string sTableNameU, string sFieldNameU, out string sFieldName)
        {
            string sMsg = "";
            sFieldName = "";

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                string sTableNameU2 = sTableNameU.ToUpper();
                string sFieldNameU2 = sFieldNameU.ToUpper();
                sFieldName = dicAOLTableInfo[sTableNameU2].dicAOLFieldInfo[sFieldNameU2].AttributeName;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
            {
                // The names the caller passed are appended so the failing lookup can be
                // identified.
                sMsg = sMsg + "\r\nsTableNameU=" + sTableNameU + ".  sFieldNameU=" + sFieldNameU + ".";
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Checks that a table name is non-null, non-blank after trimming, and present in
        /// dicAOLTableInfo. On success sTableNameU holds the trimmed upper-case key that the
        /// dictionary lookups use.
        /// </summary>
        static string ValidateTableName(string sTableName, out string sTableNameU)
        {
            string sMsg = "";
            // Starting from "" rather than null lets callers call Equals on the output even after
            // a failure, as GetAOLDataType and GetAOLPrompt do.
            sTableNameU = "";

            try
            {
                if (sTableName == null)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.TableNameIsNullWhichIsNotAllowed, sTableName);
                    goto Err;
                }

                sTableNameU = sTableName.Trim().ToUpper();
                if (sTableNameU.Length == 0)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.TableNameIsBlankWhichIsNotAllowed, sTableName);
                    goto Err;
                }

                // On this path sTableNameU stays set to the normalized name even though the
                // message reports it as unknown.
                if (!dicAOLTableInfo.ContainsKey(sTableNameU))
                    sMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); ;
            return sMsg;
        }

        /// <summary>
        /// Validates the table first, then the field against that table's dicAOLFieldInfo,
        /// normalizing both names by trimming and upper-casing. It stops at the first problem it
        /// finds.
        /// </summary>
        static string ValidateTableNameFieldName(string sTableName, string sFieldName, out string sTableNameU, out string sFieldNameU)
        {
            string sMsg = "";
            sTableNameU = "";
            sFieldNameU = "";

            try
            {
                sMsg = ValidateTableName(sTableName, out sTableNameU);
                if (sMsg.Length > 0)
                    goto Err;

                if (sFieldName == null)
                {
                    sMsg = AOLLocalization.Properties.Resources.FieldNameIsNullWhichIsNotAllowed;
                    goto Err;
                }

                // sFieldNameU is assigned before the membership test, so callers receive the
                // normalized name even when the field is not recognized.
                sFieldNameU = sFieldName.Trim().ToUpper();
                if (sFieldNameU.Length == 0)
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FieldNameIsBlankWhichIsNotAllowed, sFieldName);
                    goto Err;
                }

                if (!dicAOLTableInfo[sTableNameU].dicAOLFieldInfo.ContainsKey(sFieldNameU))
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FieldNameForTableIsNotRecognized, sFieldName, sTableName);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Returns a field's Prompt text. For the Units table, the unlisted TypeName field returns
        /// an empty prompt with no error.
        /// </summary>
        public static string GetAOLPrompt(string sTableName, string sFieldName, out string sAOLPrompt)
        {
            string sMsg = "";
            sAOLPrompt = "";
            
            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                string sTableNameU;
                string sFieldNameU;
                sMsg = ValidateTableNameFieldName(sTableName, sFieldName, out sTableNameU, out sFieldNameU);
                if (sMsg.Length > 0)
                {
                    if (sTableNameU.Equals("Units", StringComparison.InvariantCultureIgnoreCase) && sFieldNameU.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                        sMsg = "";
                    goto Err;
                }

                sAOLPrompt = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].Prompt;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Parses the stored real-valued limits of a field into doubles using the invariant
        /// culture. Each limit starts at 1e35, and a blank stored limit leaves that value in place.
        /// </summary>
        public static string GetAOLValueLimitsReal(string sTableName, string sFieldName, out double dLowerLimit, out double dUpperLimit)
        {
            string sMsg = "";
            dLowerLimit = 1e35;
            dUpperLimit = 1e35;

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                string sTableNameU;
                string sFieldNameU;
                sMsg = ValidateTableNameFieldName(sTableName, sFieldName, out sTableNameU, out sFieldNameU);
                if (sMsg.Length > 0)
                {
                    if (sTableNameU.Equals("Units", StringComparison.InvariantCultureIgnoreCase) && sFieldNameU.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                        sMsg = "";
                    goto Err;
                }

                string sRealLowerLimit = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].RealLowerLimit;
                string sRealUpperLimit = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].RealUpperLimit;

                // Examples: a stored "-100" gives -100, and a stored "" keeps 1e35. A stored "abc"
                // returns a message, and double.TryParse has already set the output to 0.
                if (!string.IsNullOrWhiteSpace(sRealLowerLimit) && !double.TryParse(sRealLowerLimit, NumberStyles.Any, CultureInfo.InvariantCulture, out dLowerLimit))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sRealLowerLimit);
                    goto Err;
                }
                if (!string.IsNullOrWhiteSpace(sRealUpperLimit) && !double.TryParse(sRealUpperLimit, NumberStyles.Any, CultureInfo.InvariantCulture, out dUpperLimit))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sRealUpperLimit);
                    goto Err;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
        /// <summary>
        /// Returns the stored integer limits as unparsed strings, lower limit first and upper limit
        /// second. The list is empty on failure and for the Units.TypeName case.
        /// </summary>
        public static string GetAOLValueLimit(string sTableName, string sFieldName, out List<string> lstLimits)
        {
            string sMsg = "";
            lstLimits = new List<string>();

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                string sTableNameU;
                string sFieldNameU;
                sMsg = ValidateTableNameFieldName(sTableName, sFieldName, out sTableNameU, out sFieldNameU);
                if (sMsg.Length > 0)
                {
                    if (sTableNameU.Equals("Units", StringComparison.InvariantCultureIgnoreCase) && sFieldNameU.Equals("TypeName", StringComparison.InvariantCultureIgnoreCase))
                        sMsg = "";
                    goto Err;
                }

                lstLimits.Add(dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].IntegerLowerLimit);
                lstLimits.Add(dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].IntegerUpperLimit);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
        /// <summary>
        /// Gives the table name as stored in AOLTableInfo.Name, in mixed case. Unlike most methods
        /// here, it returns the name itself and throws an Exception that carries the message when
        /// it fails.
        /// </summary>
        public static string GetTableNameMixedCase(string sTableName)
        {
            string sMsg = "";
            string sTableNameU;
            string sTableNameMixedCase = "";

            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                sMsg = ValidateTableName(sTableName, out sTableNameU);
                if (sMsg.Length > 0)
                    goto Err;

                if (!dicAOLTableInfo.ContainsKey(sTableNameU))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName);
                    goto Err;
                }

                sTableNameMixedCase = dicAOLTableInfo[sTableNameU].Name;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }

            return sTableNameMixedCase;
        }

        /// <summary>
        /// Delegates to the field's GetFieldDefaultValue after validation. xObj stays null on every
        /// failure before that call.
        /// </summary>
        public static string GetFldDefault(string sTableName, string sFieldName, out object xObj)
        {
            string sMsg = "";
            xObj = null;
         
            try
            {
                sMsg = InitializeSchema();
                if (sMsg.Length > 0)
                    goto Err;

                string sTableNameU;
                string sFieldNameU;
                sMsg = ValidateTableNameFieldName(sTableName, sFieldName, out sTableNameU, out sFieldNameU);
                if (sMsg.Length > 0)
                    goto Err;

                sMsg = dicAOLTableInfo[sTableNameU].dicAOLFieldInfo[sFieldNameU].GetFieldDefaultValue(out xObj);
                if (sMsg.Length > 0)
                    goto Err;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (sMsg.Length > 0)
            {
                // The table and field names are added under their localized labels so the failing
                // field can be identified.
                sMsg = sMsg + "\r\n" + AOLLocalization.Properties.Resources.TableNameWithColon + " " + sTableName + "   " + AOLLocalization.Properties.Resources.FieldNameWithColon + " " + sFieldName;
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Reading this property fills the list on first use. The list holds the upper-case names
        /// of the tables whose CFGTimestampFlag is 1.
        /// </summary>
        public static List<string> TablesWithSingleTimestamp
        {
            get
            {
                SetTablesWithSingleTimestamp();
                return m_TablesWithSingleTimestamp;
            }
        }

        /// <summary>
        /// This list is parallel to TablesWithSingleTimestamp: entry i is the OrderFieldName of
        /// table i. Both properties trigger the same fill.
        /// </summary>
        public static List<string> OrderFieldNamesForTablesWithSingleTimestamp
        {
            get
            {
                SetTablesWithSingleTimestamp();
                return m_OrderFieldNamesForTablesWithSingleTimestamp;
            }
        }

        /// <summary>
        /// Fills the two cached lists from dicAOLTableInfo in UnpackCode order. It does not call
        /// InitializeSchema, so it relies on the schema having been loaded already.
        /// </summary>
        static void SetTablesWithSingleTimestamp()
        {
            string sMsg = "";
            List<AOLTableInfo> lstAOLTableInfo = null;

            try
            {
                // A non-empty list counts as already built. If no table has the flag, the lists
                // stay empty and are rebuilt on every access.
                if (m_TablesWithSingleTimestamp.Count > 0)
                    goto Err;

                m_OrderFieldNamesForTablesWithSingleTimestamp.Clear();
                lstAOLTableInfo = new List<AOLTableInfo>();
                foreach (AOLTableInfo xAOLTableInfo in dicAOLTableInfo.Values)
                    lstAOLTableInfo.Add(xAOLTableInfo);

                // List.Sort is not stable, so tables with equal UnpackCode values may come out in
                // either order.
                lstAOLTableInfo.Sort(delegate (AOLTableInfo xAOLTableInfoA, AOLTableInfo xAOLTableInfoB) { return xAOLTableInfoA.UnpackCode.CompareTo(xAOLTableInfoB.UnpackCode); });


                foreach (AOLTableInfo xAOLTableInfo in lstAOLTableInfo)
                {
                    // Both lists are added to together, so they keep the same length and index
                    // alignment.
                    if (xAOLTableInfo.CFGTimestampFlag == 1)                 // have timestamp
                    {
                        m_TablesWithSingleTimestamp.Add(xAOLTableInfo.NameU);
                        m_OrderFieldNamesForTablesWithSingleTimestamp.Add(xAOLTableInfo.OrderFieldName);
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            Err:
            if (lstAOLTableInfo != null)
            {
                lstAOLTableInfo.Clear();
                lstAOLTableInfo = null;
            }

            // On failure both lists are cleared so that no partly built cache survives, and the
            // error is thrown rather than returned.
            if (sMsg.Length > 0)
            {
                m_TablesWithSingleTimestamp.Clear();
                m_OrderFieldNamesForTablesWithSingleTimestamp.Clear();
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        /// <summary>
        /// Upper-cases the key before the lookup and throws with a localized message when the key
        /// is missing.
        /// </summary>
        public static Int16 GetCfgTimeStampIndex(string sKey)   // get one index
        {
            string sKeyU = sKey.ToUpper();
            if (!dicCfgTimeStampIndex.ContainsKey(sKeyU))
                throw new Exception(string.Format(AOLLocalization.Properties.Resources.DicCfgTimeStampIndexDoesNotContainKey, sKey));
            return dicCfgTimeStampIndex[sKeyU];
        }

        /// <summary>
        /// Fills arrIndex[i] from lstKey[i]. arrIndex must hold at least lstKey.Count slots, and an
        /// empty arrIndex returns at once with no lookups.
        /// </summary>
        public static string GetCfgTimeStampIndices(List<string> lstKey, ref Int16[] arrIndex)   // return multiple indices
        {
            string sMsg = "";
            if (arrIndex.Length == 0)
                return sMsg;
            try
            {
               
                for (int i = 0; i < lstKey.Count; i++)
                    arrIndex[i] = dicCfgTimeStampIndex[lstKey[i]];  // the key should be found in dictionary
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Upper-cases each key and stops at the first key that fails. The message names that key,
        /// and the earlier slots stay filled.
        /// </summary>
        public static string GetCfgTimeStampIndicesByKeyArray(string[] arrKey, ref Int16[] arrIndex)   // return multiple indices
        {
            string sMsg = "";

            try
            {
                for (int i = 0; i < arrKey.Length; i++)
                {
                    try
                    {
                        arrIndex[i] = dicCfgTimeStampIndex[arrKey[i].ToUpper()];  // the key should be found in dictionary
                    }
                    catch (Exception ex)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.ErrorRetrievingDicCfgTimeStampIndex, arrKey[i]);
                        sMsg = sMsg + "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
                        goto Err;
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Passes the stored timestamp array by ref to ArrayUtils.ResetArray with dIn and returns
        /// that method's message.
        /// </summary>
        public static string ResetCfgTimeStamp(double dIn)
        {
            string sMsg = "";

            try
            {
                sMsg = ArrayUtils.ResetArray(dIn, ref m_arrCfgTimeStamp);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Reads the stored timestamp slot directly. An index outside the array throws to the
        /// caller.
        /// </summary>
        public static double GetCfgTimeStampByIndex(Int16 iIndex)
        {
            return m_arrCfgTimeStamp[iIndex];
        }

        /// <summary>
        /// Fills arrTimeStamp[i] for each index. The configuration application reads the client
        /// array and every other application type reads the stored array. arrTimeStamp must be at
        /// least as long as arrIndex.
        /// </summary>
        public static string GetCfgTimeStampsByIndices(Int16[] arrIndex, ref double[] arrTimeStamp)   // get multiple
        {
            string sMsg = "";
            try
            {
                for (int i = 0; i < arrIndex.Length; i++)
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        arrTimeStamp[i] = GetCfgClientTimeStampByIndex(arrIndex[i]);
                    else
                        arrTimeStamp[i] = GetCfgTimeStampByIndex(arrIndex[i]);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Writes a stored timestamp slot with no bounds check and no error message.
        /// </summary>
        public static void SetCfgTimeStampByIndex(Int16 iIndex, double dIn)
        {
            m_arrCfgTimeStamp[iIndex] = dIn;
        }

        /// <summary>
        /// Passes the client timestamp array by ref to ArrayUtils.ResetArray with dIn and returns
        /// that method's message.
        /// </summary>
        public static string ResetCfgClientTimeStamp(double dIn)
        {
            string sMsg = "";

            try
            {
                sMsg = ArrayUtils.ResetArray(dIn, ref m_arrCfgClientTimeStamp);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// This read is the counterpart of GetCfgTimeStampByIndex for the client array, and it uses
        /// the same slot numbers.
        /// </summary>
        public static double GetCfgClientTimeStampByIndex(Int16 iIndex)
        {
            return m_arrCfgClientTimeStamp[iIndex];
        }

        public static void SetCfgClientTimeStampByIndex(Int16 iIndex, double dIn)
        {
            m_arrCfgClientTimeStamp[iIndex] = dIn;
        }

        /// <summary>
        /// Throws if the key is unknown, because GetCfgTimeStampIndex does and nothing here catches
        /// it.
        /// </summary>
        public static void SetCfgTimeStampByKeyU(string sKeyU, double dIn)    // one key
        {
            Int16 iIndex = GetCfgTimeStampIndex(sKeyU);
            m_arrCfgTimeStamp[iIndex] = dIn;
        }

        /// <summary>
        /// Writes the same value into the client slot of each key, upper-casing the keys through
        /// GetCfgTimeStampIndex. The loop stops at the first unknown key, and the slots already
        /// written keep their new value.
        /// </summary>
        public static void SetCfgClientTimeStampByKeyList(List<string> lstKey, double dIn)
        {
            string sMsg = "";
            Int16 iIndex;
            try
            {
                for (int i = 0; i < lstKey.Count; i++)
                {
                    iIndex = GetCfgTimeStampIndex(lstKey[i]);
                    m_arrCfgClientTimeStamp[iIndex] = dIn;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Allocates three arrays with one element per key. It fills the slot indices and the
        /// current stored timestamps, and leaves every arrChanged entry false.
        /// </summary>
        public static string GetIndexTimestampChangedArraysByKeyArray(string[] arrKey, out Int16[] arrIndex, out double[] arrTimeStamp, out bool[] arrChanged) // three arrays
        {
            string sMsg = "";
            arrIndex = null;
            arrTimeStamp = null;
            arrChanged = null;

            try
            {
                int nNum = arrKey.Length;
                arrIndex = new Int16[nNum];
                arrTimeStamp = new double[nNum];
                arrChanged = new bool[nNum];

                // This always reads m_arrCfgTimeStamp, even in the configuration application,
                // unlike GetCfgTimeStampsByIndices.
                for (int i = 0; i < nNum; i++)
                {
                    arrIndex[i] = GetCfgTimeStampIndex(arrKey[i]);
                    arrTimeStamp[i] = GetCfgTimeStampByIndex(arrIndex[i]);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Like GetIndexTimestampChangedArraysByKeyArray, but it only resolves the slot indices.
        /// </summary>
        public static string GetIndexArraysByKeyArray(string[] arrKey, out Int16[] arrIndex)     // only indices
        {
            string sMsg = "";
            arrIndex = null;

            try
            {
                int nNum = arrKey.Length;
                arrIndex = new Int16[nNum];

                for (int i = 0; i < nNum; i++)
                    arrIndex[i] = GetCfgTimeStampIndex(arrKey[i]);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Marks an entry as changed only when the supplied timestamp is strictly newer than the
        /// stored one. Example: stored 100.5 and supplied 101 give true, while a supplied 100.5
        /// gives false.
        /// </summary>
        public static string SetChangedArray(Int16[] arrIndex, double[] arrTimeStamp, ref bool[] arrChanged)
        {
            string sMsg = "";

            try
            {
                for (int i = 0; i < arrIndex.Length; i++)
                    arrChanged[i] = arrTimeStamp[i] > GetCfgTimeStampByIndex(arrIndex[i]);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Copies only the flagged timestamps into storage. Run after SetChangedArray, this leaves
        /// each stored slot at the larger of the old and supplied values.
        /// </summary>
        public static string UpdateTimestamsByChangedArray(Int16[] arrIndex, double[] arrTimeStamp, bool[] arrChanged)
        {
            string sMsg = "";

            try
            {
                for (int i = 0; i < arrIndex.Length; i++)
                    if (arrChanged[i])
                        SetCfgTimeStampByIndex(arrIndex[i], arrTimeStamp[i]);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Resolves the fixed tag-list keys to slot indices and their current stored timestamps.
        /// arrChanged is allocated with every entry false.
        /// </summary>
        public static string GetArraysForTagList(out Int16[] arrIndex, out double[] arrTimeStamp, out bool[] arrChanged)
        {
            string sMsg = "";
            arrIndex = null;
            arrTimeStamp = null;
            arrChanged = null;

            try
            {
                // The output arrays follow this key order, so position 0 is always Tag_Added and
                // position 4 is always Tags_TagType.
                string[] arrKey = new string[] { "Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_Description", "Tags_TagType" };
                sMsg = GetIndexTimestampChangedArraysByKeyArray(arrKey, out arrIndex, out arrTimeStamp, out arrChanged);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }
    }
}
