// Stand-in for the product's configuration service (the IAOLConfig that a client program hands to
// ClientAppContent), which keeps a project on SQL Server. Here the project is a folder of
// per-table text files, <Table>.txt: a header line of field names, one row a line, fields
// separated by ';' (the project's text-table format). A table's change time is its file's write
// time: a read with an older client timestamp gets the table (and the newer timestamp), a read
// with the current one gets nothing. Column types and missing columns come from the project's
// schema (AOLSystemHelper). Table2TxtFile writes the rows a text-table export selects to a text
// file, and the consistency check's fix writes the cleared references back; the commands that
// edit tables through SQL are not answered. The variable-list run's model attributes and include
// flags come from the Models table (a MID column numbers its rows), and its file work (the
// dynamic baseline file's name, deleting files and database files) is done here. A transparent proxy
// dispatches the members the library calls by name; any other member reports
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;

namespace WelraRel.Services
{
    public class ConfigServiceStandIn : RealProxy
    {
        private readonly string m_Folder;
        private string m_ProjectName;

        private ConfigServiceStandIn(string sFolder) : base(typeof(IAOLConfig))
        {
            m_Folder = sFolder;
            m_ProjectName = new DirectoryInfo(sFolder).Name;
        }

        /// <summary>The configuration service of the project kept in sFolder.</summary>
        public static IAOLConfig Create(string sFolder)
        {
            return (IAOLConfig)new ConfigServiceStandIn(sFolder).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage xCall = (IMethodCallMessage)msg;
            object[] a = xCall.Args;
            object oRet = "";
            try
            {
                DataTable rs;
                switch (xCall.MethodName + "/" + a.Length)
                {
                    case "get_ProjectName/0": oRet = m_ProjectName; break;
                    // GetTable(sPw, Table_ID, ref arrChanged, ref TimeStamp, ref rs)
                    case "GetTable/5":
                        oRet = ReadTable(TableNameByID((int)a[1]), (double[])a[3], (bool[])a[2], out rs); a[4] = rs; break;
                    // GetSetup(sPw, ref Changed, ref TimeStamp, out rs)
                    case "GetSetup/4":
                        oRet = ReadTable("Setup", (double[])a[2], (bool[])a[1], out rs); a[3] = rs; break;
                    // GetSetupForPlantData(sPw, arrFieldName, arrIndex, ref arrChanged, ref arrTimeStamp, out rs)
                    case "GetSetupForPlantData/6":
                        oRet = ReadTable("Setup", (double[])a[4], (bool[])a[3], out rs); a[5] = rs; break;
                    // GetModelList(sPw, out rs, ref TimeStamp)
                    case "GetModelList/3":
                        oRet = ReadTable("Models", (double[])a[2], null, out rs); a[1] = rs; break;
                    // GetTagList(sPw, out rsTags, ref TimeStamp)
                    case "GetTagList/3":
                        oRet = ReadTable("Tags", (double[])a[2], null, out rs); a[1] = rs; break;
                    // Get<table>(sPw, bHasOrder, ref TimeStamp, iOrder, out rs)
                    // (a client without the order gets the rows in that order whatever the timestamps)
                    case "GetFormula/5":
                    case "GetCimIO/5":
                    case "GetTagAveragePeriodCheckFrozen/5":
                        oRet = ReadTable("Tags", (double[])a[2], null, out rs, !(bool)a[1], (short)a[3]); a[4] = rs; break;
                    case "GetDCRuns/5":
                    case "GetRunSequences/5":
                    case "GetResultSets/5":
                    case "GetSnapshots/5":
                    case "GetModelRunInputs/5":
                        oRet = ReadTable(xCall.MethodName.Substring(3), (double[])a[2], null, out rs, !(bool)a[1], (short)a[3]); a[4] = rs; break;
                    case "GetModelScheduleDef/5":
                        oRet = ReadTable("Models", (double[])a[2], null, out rs, !(bool)a[1], (short)a[3]); a[4] = rs; break;
                    // GetTagDef(sPw, bHasOrder, ref TimeStamp, iOrder, out rsTags, ref UnitsTimeStamp, out rsUnits)
                    case "GetTagDef/7":
                        {
                            oRet = ReadTable("Tags", (double[])a[2], null, out rs, !(bool)a[1], (short)a[3]); a[4] = rs;
                            double[] arrUnitsTS = { (double)a[5] };
                            if ((string)oRet == "") { oRet = ReadTable("Units", arrUnitsTS, null, out rs); a[6] = rs; a[5] = arrUnitsTS[0]; }
                            break;
                        }
                    // GetAllUnits(sPw, bHasOrder, sSQL, out rs, out rsUnits, ref TimeStamp): rs the unit IDs
                    // by type, rsUnits the custom units when they changed.
                    case "GetAllUnits/6":
                        {
                            double[] arrTS = { (double)a[5] };
                            oRet = ReadTable("Units", arrTS, null, out rs);
                            a[4] = rs; a[5] = arrTS[0];
                            if ((string)oRet == "") { oRet = ReadTable("Units", new[] { double.MinValue }, null, out rs); a[3] = rs; }
                            break;
                        }
                    // GetWholeTable(sPw, sTableName, iIndex, sOrderFld, out rs, ref TimeStamp)
                    case "GetWholeTable/6":
                        {
                            double[] arrTS = { (double)a[5] };
                            oRet = ReadTable((string)a[1], arrTS, null, out rs);
                            a[4] = rs; a[5] = arrTS[0];
                            break;
                        }
                    // GetRSForATagsView(sPw, iFirstUOMIndex, bHasOrder, lstFieldName, ref arrTimeStamp, iOrder,
                    //   out txtTags, ref dUnitsTimeStamp, out rsUnits, sClientFolder)
                    case "GetRSForATagsView/10":
                        {
                            string sText;
                            oRet = ReadTableText("Tags", (List<string>)a[3], (double[])a[4], out sText, !(bool)a[2], (short)a[5]); a[6] = sText;
                            if ((string)oRet == "" && (int)a[1] >= 0)
                            {
                                double[] arrUnitsTS = { (double)a[7] };
                                oRet = ReadTable("Units", arrUnitsTS, null, out rs); a[8] = rs; a[7] = arrUnitsTS[0];
                            }
                            break;
                        }
                    // GetRSForAVariablesView(sPw, FirstUOMIndex, HasTagReference, HasOrder, iOrder, lstFieldName,
                    //   ref TimeStamp, out sVariableTexts, ref UnitsTimeStamp, out rsUnits, ref TagTS, out rsTags,
                    //   ref ModelTS, out rsModels, sClientFolder)
                    case "GetRSForAVariablesView/15":
                        {
                            string sText;
                            oRet = ReadTableText("Variables", (List<string>)a[5], (double[])a[6], out sText, !(bool)a[3], (short)a[4]); a[7] = sText;
                            double[] arrUnitsTS = { (double)a[8] };
                            if ((string)oRet == "" && (int)a[1] >= 0) { oRet = ReadTable("Units", arrUnitsTS, null, out rs); a[9] = rs; a[8] = arrUnitsTS[0]; }
                            if ((string)oRet == "" && (bool)a[2]) { oRet = ReadTable("Tags", (double[])a[10], null, out rs); a[11] = rs; }
                            if ((string)oRet == "") { oRet = ReadTable("Models", (double[])a[12], null, out rs); a[13] = rs; }
                            break;
                        }
                    // CC(sClientFolderName, CID, DoFix, out nFound, out sRpt)
                    case "CC/5":
                        {
                            int nFound;
                            string sRpt;
                            oRet = ConsistencyCheck((short)a[1], (bool)a[2], out nFound, out sRpt);
                            a[3] = nFound; a[4] = sRpt;
                            break;
                        }
                    // VVPairCC(sPw, out sReport): the variable pairs of the Variables table, as
                    // SQLDBUtils.VVPairCC checks them: a link must be answered by the back link.
                    case "VVPairCC/2":
                        {
                            string sRpt;
                            oRet = UnmatchedVariablePairs(out sRpt);
                            a[1] = sRpt;
                            break;
                        }
                    // File work on the server, which is this machine: the error text, or "".
                    case "CheckDir/1":
                        oRet = FileWork(() => Directory.CreateDirectory((string)a[0])); break;
                    case "CopyFile/3":
                        oRet = FileWork(() => File.Copy((string)a[0], (string)a[1], (bool)a[2])); break;
                    case "DeleteFileIfExists/1":
                        oRet = FileWork(() => File.Delete((string)a[0])); break;
                    case "DeleteSQLDBFiles/1":
                        oRet = FileFolderUtils.DeleteSQLDBFiles((string)a[0]); break;
                    // DynamicModelBaselineTextFilePathName(sOnlineDir, sModelName, out sFilePathName)
                    case "DynamicModelBaselineTextFilePathName/3":
                        {
                            oRet = FileFolderUtils.DynamicModelBaselineTextFilePathName((string)a[0], (string)a[1], out string sFile);
                            a[2] = sFile;
                            break;
                        }
                    // GetModelAttrsByMID(iMID, out iAPRunType, out bRunModelInRTOMode, out sModelName, out sOffDir,
                    //   out sOnDir, out sObjectToRun, out sObjectList): the model's row, as SQLDBUtils.GetModelAttrsByMID
                    //   reads it; without one every output keeps its default.
                    case "GetModelAttrsByMID/8":
                        {
                            oRet = ModelRow("MID", a[0].ToString(), out DataRow r);
                            a[1] = r == null ? (short)0 : (short)r["APRunType"];
                            a[2] = r != null && (bool)r["RunModelInRTOMode"];
                            string[] arrField = { "ModelName", "ModelPath", "OnLinePath", "ObjectToRun", "ObjectList" };
                            for (int i = 0; i < arrField.Length; i++) a[3 + i] = r == null ? "" : r[arrField[i]].ToString();
                            break;
                        }
                    // GetIncludeFlags(sModelName, iModelType, out bComponentWiseInfo, out bPerformanceTables,
                    //   out bCalculator, out bTopLevelEOVars): the flags of the model's row (false without one).
                    case "GetIncludeFlags/6":
                        {
                            oRet = ModelRow("ModelName", (string)a[0], out DataRow r);
                            string[] arrField = { "IncludeComponentWiseInfo", "IncludePerformanceTables", "IncludeCalulator", "IncludeTopLevelEOVars" };
                            for (int i = 0; i < arrField.Length; i++) a[2 + i] = r != null && (bool)r[arrField[i]];
                            break;
                        }
                    // Table2TxtFile(sPw, sTableName, sSchemaIni, sCommand, sClientFolderName, sFileContentHeader)
                    case "Table2TxtFile/6":
                        oRet = TableToTextFile((string)a[1], (string)a[2], (string)a[3], (string)a[4], (string)a[5]); break;
                    default:
                        throw new NotSupportedException("The configuration service stand-in does not answer " + xCall.MethodName);
                }
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, xCall);
            }
            return new ReturnMessage(oRet, a, a.Length, xCall.LogicalCallContext, xCall);
        }

        private static string FileWork(Action xWork)
        {
            try
            {
                xWork();
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>The first row of the Models table whose sField is sValue (ignoring case), or null.</summary>
        private string ModelRow(string sField, string sValue, out DataRow r)
        {
            r = null;
            string sErr = ReadTable("Models", new[] { double.MinValue }, null, out DataTable rs);
            if (rs != null)
                r = rs.Rows.Cast<DataRow>().FirstOrDefault(x => string.Equals(x[sField].ToString(), sValue, StringComparison.OrdinalIgnoreCase));
            return sErr;
        }

        private static string TableNameByID(int iTableID)
        {
            AOLSystemHelper.InitializeSchema();
            foreach (AOLTableInfo x in AOLSystemHelper.dicAOLTableInfo.Values)
                if (x.CFGTableID == iTableID) return x.Name;
            return ((CFGTablesEnum)iTableID).ToString().Substring(2);
        }

        private string FilePath(string sTable)
        {
            return Path.Combine(m_Folder, sTable + ".txt");
        }

        /// <summary>
        /// The table's change time (an OLE date, as the configuration timestamps are); a table
        /// without a file has no rows and has never changed.
        /// </summary>
        private double TableStamp(string sTable)
        {
            string sFile = FilePath(sTable);
            return File.Exists(sFile) ? File.GetLastWriteTime(sFile).ToOADate() : double.MinValue;
        }

        /// <summary>
        /// Rows of sTable as a typed DataTable when the table changed after the oldest of the
        /// client's timestamps (which then take the table's time, and their changed flags are
        /// set); otherwise rs stays null and nothing is flagged.
        /// </summary>
        private string ReadTable(string sTable, double[] arrTimeStamp, bool[] arrChanged, out DataTable rs,
            bool bForce = false, short iOrder = -1)
        {
            rs = null;
            double dStamp = TableStamp(sTable);
            if (!IsNewer(dStamp, arrTimeStamp, arrChanged) && !(bForce && dStamp > double.MinValue)) return "";
            List<string> lstField;
            List<string[]> lstRow;
            string sErr = ReadRows(sTable, out lstField, out lstRow);
            if (sErr.Length > 0) return sErr;
            SortRows(sTable, iOrder, lstField, lstRow);

            AOLTableInfo xTableInfo;
            AOLSystemHelper.dicAOLTableInfo.TryGetValue(sTable.ToUpperInvariant(), out xTableInfo);
            rs = new DataTable(sTable);
            List<AOLFieldInfo> lstFieldInfo = new List<AOLFieldInfo>();
            foreach (string sField in lstField)
            {
                AOLFieldInfo xField = null;
                if (xTableInfo != null) xTableInfo.dicAOLFieldInfo.TryGetValue(sField.ToUpperInvariant(), out xField);
                lstFieldInfo.Add(xField);
                rs.Columns.Add(sField, sField.EndsWith("UserEntered", StringComparison.OrdinalIgnoreCase) ? typeof(bool) : ColumnType(xField));
            }
            // Schema fields that the file leaves out take their defaults; a user-entered flag not in
            // the file is false.
            List<KeyValuePair<DataColumn, object>> lstDefault = new List<KeyValuePair<DataColumn, object>>();
            if (xTableInfo != null)
            {
                foreach (AOLFieldInfo xField in xTableInfo.dicAOLFieldInfo.Values)
                {
                    if (!rs.Columns.Contains(xField.AttributeName))
                    {
                        object xDefault;
                        xField.GetFieldDefaultValue(out xDefault);
                        DataColumn c = rs.Columns.Add(xField.AttributeName, ColumnType(xField));
                        lstDefault.Add(new KeyValuePair<DataColumn, object>(c, Convert(xDefault == null ? "" : xDefault.ToString(), c.DataType)));
                    }
                    if (!rs.Columns.Contains(xField.AttributeName + "UserEntered"))
                        lstDefault.Add(new KeyValuePair<DataColumn, object>(rs.Columns.Add(xField.AttributeName + "UserEntered", typeof(bool)), false));
                }
            }
            foreach (string[] arrValue in lstRow)
            {
                DataRow r = rs.NewRow();
                for (int i = 0; i < lstField.Count && i < arrValue.Length; i++)
                    r[i] = Convert(arrValue[i], rs.Columns[i].DataType);
                foreach (KeyValuePair<DataColumn, object> kv in lstDefault) r[kv.Key] = kv.Value;
                rs.Rows.Add(r);
            }
            return "";
        }

        /// <summary>
        /// The same rows as text: a header line of TID and the asked fields, then one row a line,
        /// ';'-separated.
        /// </summary>
        private string ReadTableText(string sTable, List<string> lstFieldName, double[] arrTimeStamp, out string sText,
            bool bForce, short iOrder)
        {
            sText = "";
            double dStamp = TableStamp(sTable);
            if (!IsNewer(dStamp, arrTimeStamp, null) && !(bForce && dStamp > double.MinValue)) return "";
            List<string> lstField;
            List<string[]> lstRow;
            string sErr = ReadRows(sTable, out lstField, out lstRow);
            if (sErr.Length > 0) return sErr;
            SortRows(sTable, iOrder, lstField, lstRow);
            List<int> lstIndex = new List<int>();
            List<string> lstHeader = new List<string>();
            foreach (string sField in new[] { lstField[0] }.Concat(lstFieldName))
            {
                int i = lstField.FindIndex(f => f.Equals(sField, StringComparison.OrdinalIgnoreCase));
                if (i < 0 || lstHeader.Contains(lstField[i])) continue;
                lstIndex.Add(i); lstHeader.Add(lstField[i]);
            }
            List<string> lstLine = new List<string> { string.Join(";", lstHeader) };
            foreach (string[] arrValue in lstRow)
                lstLine.Add(string.Join(";", lstIndex.Select(i => i < arrValue.Length ? arrValue[i] : "")));
            sText = string.Join("\r\n", lstLine);
            return "";
        }

        /// <summary>
        /// Puts the rows in the order of the field whose order index is iOrder, or without one in
        /// the table's order field, else its name (numbers by value, text ignoring case; equal keys
        /// keep the file order): the client takes the row order as that field's order.
        /// </summary>
        private static void SortRows(string sTable, short iOrder, List<string> lstField, List<string[]> lstRow)
        {
            AOLTableInfo xTableInfo;
            AOLSystemHelper.dicAOLTableInfo.TryGetValue(sTable.ToUpperInvariant(), out xTableInfo);
            string sOrderField = xTableInfo != null ? xTableInfo.OrderFieldName : "";
            int iField = lstField.FindIndex(f =>
            {
                if (iOrder < 0)
                    return string.IsNullOrEmpty(sOrderField) ? f.EndsWith("Name", StringComparison.OrdinalIgnoreCase)
                        : f.Equals(sOrderField, StringComparison.OrdinalIgnoreCase);
                try { return AOLSystemHelper.GetOrderIndex(sTable, f) == iOrder; }
                catch (Exception) { return false; }
            });
            if (iField < 0) return;
            Func<string[], string> xKey = r => iField < r.Length ? r[iField].Trim() : "";
            double d;
            bool bNumeric = lstRow.All(r => double.TryParse(xKey(r), NumberStyles.Float, CultureInfo.InvariantCulture, out d));
            List<string[]> lstSorted = bNumeric
                ? lstRow.OrderBy(r => double.Parse(xKey(r), NumberStyles.Float, CultureInfo.InvariantCulture)).ToList()
                : lstRow.OrderBy(xKey, StringComparer.OrdinalIgnoreCase).ToList();
            lstRow.Clear();
            lstRow.AddRange(lstSorted);
        }

        /// <summary>
        /// Writes the rows that sCommand selects to sFolder/sTable.txt: the header line given, then
        /// one row a line with the delimiter of the schema.ini text (text columns quoted). The
        /// command is the one the client builds: SELECT [field], ... FROM ... with an optional
        /// WHERE of comparisons joined by AND and an optional ORDER BY.
        /// </summary>
        private string TableToTextFile(string sTable, string sSchemaIni, string sCommand, string sFolder, string sHeader)
        {
            string sDelimiter = ";";
            HashSet<string> hsText = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string sLine in sSchemaIni.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sLine.Trim();
                if (t.StartsWith("Format", StringComparison.OrdinalIgnoreCase))
                    sDelimiter = t.Contains("CSVDelimited") ? "," : t.Contains("TabDelimited") ? "\t" : t.Substring(t.IndexOf('(') + 1, 1);
                else if (t.StartsWith("Col", StringComparison.OrdinalIgnoreCase) && t.Contains("="))
                {
                    string[] arr = t.Substring(t.IndexOf('=') + 1).Split(' ');
                    if (arr.Length > 1 && new[] { "Text", "LongChar", "Memo" }.Contains(arr[1], StringComparer.OrdinalIgnoreCase))
                        hsText.Add(arr[0]);
                }
            }
            string sUpper = sCommand.ToUpperInvariant();
            int iFrom = sUpper.IndexOf(" FROM ");
            List<string> lstSelect = sCommand.Substring(7, iFrom - 7).Split(',').Select(f => f.Trim().Trim('[', ']')).ToList();
            int iWhere = sUpper.IndexOf(" WHERE ");
            int iOrder = sUpper.IndexOf(" ORDER BY ");
            string sWhere = iWhere < 0 ? "" : sCommand.Substring(iWhere + 7, (iOrder > iWhere ? iOrder : sCommand.Length) - iWhere - 7);
            string sOrder = iOrder < 0 ? "" : sCommand.Substring(iOrder + 10);

            List<string> lstLine = new List<string> { sHeader };
            if (File.Exists(FilePath(sTable)))
            {
                List<string> lstField;
                List<string[]> lstRow;
                string sErr = ReadRows(sTable, out lstField, out lstRow);
                if (sErr.Length > 0) return sErr;
                Func<string[], string, string> xValue = (r, f) =>
                {
                    int i = lstField.FindIndex(x => x.Equals(f, StringComparison.OrdinalIgnoreCase));
                    return i >= 0 && i < r.Length ? r[i].Trim().Trim('"') : "";
                };
                foreach (string sCondition in Regex.Split(sWhere, " AND ", RegexOptions.IgnoreCase).Where(c => c.Trim().Length > 0))
                {
                    Match m = Regex.Match(sCondition.Trim(), @"^\[?(\w+)\]?\s*(<>|<=|>=|=|<|>)\s*(.+)$");
                    if (!m.Success) return "The configuration service stand-in cannot select " + sCondition;
                    string sField = m.Groups[1].Value, sOp = m.Groups[2].Value, sValue = m.Groups[3].Value.Trim().Trim('\'');
                    lstRow = lstRow.Where(r => Compare(xValue(r, sField), sOp, sValue)).ToList();
                }
                foreach (string sField in sOrder.Split(',').Select(f => f.Trim().Trim('[', ']')).Where(f => f.Length > 0).Reverse())
                    lstRow = lstRow.OrderBy(r => xValue(r, sField), Comparer<string>.Create(CompareValues)).ToList();
                foreach (string[] r in lstRow)
                    lstLine.Add(string.Join(sDelimiter, lstSelect.Select(f => hsText.Contains(f) ? "\"" + xValue(r, f) + "\"" : xValue(r, f))));
            }
            Directory.CreateDirectory(sFolder);
            File.WriteAllText(Path.Combine(sFolder, sTable + ".txt"), string.Join("\r\n", lstLine));
            return "";
        }

        private static int CompareValues(string a, string b)
        {
            double da, db;
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out da) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out db))
                return da.CompareTo(db);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static bool Compare(string sLeft, string sOp, string sRight)
        {
            int c = CompareValues(sLeft, sRight);
            switch (sOp)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case "<": return c < 0;
                case "<=": return c <= 0;
                case ">": return c > 0;
                default: return c >= 0;
            }
        }

        private static bool IsNewer(double dStamp, double[] arrTimeStamp, bool[] arrChanged)
        {
            bool bNewer = false;
            for (int i = 0; i < arrTimeStamp.Length; i++)
            {
                if (arrTimeStamp[i] < dStamp)
                {
                    bNewer = true;
                    arrTimeStamp[i] = dStamp;
                    if (arrChanged != null) arrChanged[i] = true;
                }
            }
            return bNewer;
        }

        private string ReadRows(string sTable, out List<string> lstField, out List<string[]> lstRow)
        {
            lstField = null;
            lstRow = new List<string[]>();
            string sFile = FilePath(sTable);
            if (!File.Exists(sFile)) return "The configuration has no table " + sTable + " (" + sFile + ")";
            string[] arrLine = File.ReadAllLines(sFile).Where(l => l.Trim().Length > 0).ToArray();
            if (arrLine.Length == 0) return "The table " + sTable + " has no header line (" + sFile + ")";
            lstField = arrLine[0].Split(';').Select(f => f.Trim()).ToList();
            foreach (string sLine in arrLine.Skip(1)) lstRow.Add(sLine.Split(';'));
            return "";
        }

        private static Type ColumnType(AOLFieldInfo xField)
        {
            if (xField == null) return typeof(string);
            switch ((AOLDataTypeEnum)xField.DataTypeID)
            {
                case AOLDataTypeEnum.AOL_INTEGER: return typeof(short);
                case AOLDataTypeEnum.AOL_REAL: return typeof(float);
                case AOLDataTypeEnum.AOL_LONG_INTEGER:
                case AOLDataTypeEnum.AOL_AUTONUMBER: return typeof(int);
                case AOLDataTypeEnum.AOL_DOUBLE: return typeof(double);
                case AOLDataTypeEnum.AOL_BOOLEAN: return typeof(bool);
                case AOLDataTypeEnum.AOL_DATETIME: return typeof(DateTime);
                default: return typeof(string);
            }
        }

        private static object Convert(string sValue, Type xType)
        {
            sValue = sValue.Trim();
            if (xType == typeof(string)) return sValue.Trim('"');
            if (sValue.Length == 0) return DBNull.Value;
            if (xType == typeof(bool))
                return sValue == "1" || sValue == "-1" || sValue.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (xType == typeof(DateTime))
                return DateTime.Parse(sValue, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(double.Parse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture), xType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The checks the server makes for ClientAppContent.ConfigDBConsistencyCheck: references to
        /// tags that the Tags table does not hold (with bDoFix the references are cleared in the
        /// table). The IDs for which the server has no check (1, 6, 9 to 12) find nothing; the
        /// server's other checks (0, 2, 3, 5, 7, 8) are not answered.
        /// </summary>
        private string ConsistencyCheck(short iCheckID, bool bDoFix, out int nFound, out string sRpt)
        {
            nFound = 0;
            sRpt = "";
            switch ((CC2TypeEnum)iCheckID)
            {
                case CC2TypeEnum.DanglingTagReference:
                    return DanglingReferences("Tags", new[] { "OverrideTag", "InitTag", "SSOutputTag", "AverageTag" }, "Tags", "TID", bDoFix, out nFound, out sRpt);
                case CC2TypeEnum.AllMissingTags:
                case (CC2TypeEnum)2:
                case (CC2TypeEnum)3:
                case (CC2TypeEnum)5:
                case (CC2TypeEnum)7:
                case (CC2TypeEnum)8:
                    throw new NotSupportedException("The configuration service stand-in does not answer check " + iCheckID);
                default:
                    return "";
            }
        }

        private string UnmatchedVariablePairs(out string sRpt)
        {
            sRpt = "";
            if (!File.Exists(FilePath("Variables"))) return "";
            string sErr = ReadRows("Variables", out List<string> lstField, out List<string[]> lstRow);
            if (sErr.Length > 0) return sErr;
            Func<string[], string, string> Val = (r, f) =>
            {
                int i = lstField.FindIndex(x => x.Equals(f, StringComparison.OrdinalIgnoreCase));
                return i >= 0 && i < r.Length ? r[i].Trim() : "";
            };
            string[,] arrPair = { { "ParameterPair", "PairedTo" }, { "SecMeas", "AlternateTo" }, { "ManipulatedPair", "ControlledPair" },
                                  { "PairedTo", "ParameterPair" }, { "AlternateTo", "SecMeas" }, { "ControlledPair", "ManipulatedPair" } };
            for (int i = 0; i < arrPair.GetLength(0); i++)
            {
                List<string> lstName = new List<string>();
                foreach (string[] r in lstRow)
                {
                    string sTo = Val(r, arrPair[i, 0]);
                    if (!int.TryParse(sTo, out int iTo) || iTo <= 0) continue;
                    string[] rTo = lstRow.FirstOrDefault(x => Val(x, "VarID") == sTo);
                    if (rTo == null || Val(rTo, arrPair[i, 1]) != Val(r, "VarID")) lstName.Add(Val(r, "Name").Trim('"'));
                }
                if (lstName.Count > 0)
                    sRpt += "\r\n" + string.Format(AOLLocalization.Properties.Resources.TheFollowingVariablePairsAreNotMatched, arrPair[i, 0], arrPair[i, 1]) +
                        "\r\n" + string.Join("\r\n", lstName);
            }
            return "";
        }

        /// <summary>
        /// Rows of sTable whose reference fields name an ID that sRefTable's sRefField lacks (0 or
        /// empty is no reference); one report line for each. bDoFix sets them to 0 and writes the
        /// table back.
        /// </summary>
        private string DanglingReferences(string sTable, string[] arrRefField, string sRefTable, string sRefField, bool bDoFix,
            out int nFound, out string sRpt)
        {
            nFound = 0;
            sRpt = "";
            if (!File.Exists(FilePath(sTable)) || !File.Exists(FilePath(sRefTable))) return "";
            List<string> lstField, lstRefField;
            List<string[]> lstRow, lstRefRow;
            string sErr = ReadRows(sTable, out lstField, out lstRow);
            if (sErr.Length == 0) sErr = ReadRows(sRefTable, out lstRefField, out lstRefRow);
            else return sErr;
            if (sErr.Length > 0) return sErr;
            int iRef = lstRefField.FindIndex(f => f.Equals(sRefField, StringComparison.OrdinalIgnoreCase));
            HashSet<string> hsID = new HashSet<string>(lstRefRow.Select(r => iRef < r.Length ? r[iRef].Trim() : ""));
            List<string> lstLine = new List<string>();
            foreach (string[] r in lstRow)
            {
                foreach (string sField in arrRefField)
                {
                    int i = lstField.FindIndex(f => f.Equals(sField, StringComparison.OrdinalIgnoreCase));
                    if (i < 0 || i >= r.Length) continue;
                    string sID = r[i].Trim();
                    if (sID.Length == 0 || sID == "0" || hsID.Contains(sID)) continue;
                    nFound++;
                    lstLine.Add(sTable + " " + lstField[0] + "=" + r[0].Trim() + ": " + sField + " " + sID + " is not in " + sRefTable);
                    if (bDoFix) r[i] = "0";
                }
            }
            if (bDoFix && nFound > 0)
                File.WriteAllLines(FilePath(sTable), new[] { string.Join(";", lstField) }.Concat(lstRow.Select(r => string.Join(";", r))));
            if (lstLine.Count > 0) sRpt = "\r\n" + string.Join("\r\n", lstLine);
            return "";
        }
    }
}
