using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using WelraRel;

namespace Example
{
    // Project tables in memory, grid views and column filters.
    // A project folder holds one text table per file, <TABLE>.txt: a header line of field names,
    // then one record a line, fields separated by ';', text in double quotes (the project's text
    // table format); rows in name order, as the service sends them (the groups take it as that
    // order). The caller here does what the config client does with the service's tables:
    // it turns each file into a DataTable plus the changed-column flags and hands it to the
    // ProjInfo group of that table.
    public static partial class Program
    {
        // tables <folder>: loads every table and prints its record count and ordered IDs.
        static int Job_tables(string[] args)
        {
            if (args.Length < 1) { Console.WriteLine("usage: tables <folder>"); return 2; }
            ProjInfo xProj;
            List<string> lstTables;
            string sErr = LoadProjectFolder(args[0], out xProj, out lstTables);
            if (sErr.Length > 0) return Report(sErr);
            foreach (string sTable in lstTables)
            {
                string sIDs;
                sErr = GetOrderedIDs(xProj, sTable, out sIDs);
                if (sErr.Length > 0) return Report(sErr);
                int n = sIDs.Length == 0 ? 0 : sIDs.Split(';').Length;
                Console.WriteLine(sTable + ": " + n + " records; ordered IDs: " + sIDs);
            }
            return 0;
        }

        // prop <folder> <TABLE> <FIELD> <ID> [<ID2>]: prints one value (UNITS: ID = unit type ID, ID2 = unit ID).
        static int Job_prop(string[] args)
        {
            if (args.Length < 4) { Console.WriteLine("usage: prop <folder> <TABLE> <FIELD> <ID> [<ID2>]"); return 2; }
            ProjInfo xProj;
            List<string> lstTables;
            string sErr = LoadProjectFolder(args[0], out xProj, out lstTables);
            if (sErr.Length > 0) return Report(sErr);
            return PrintProp(xProj, args[1], args[2], args[3], args.Length > 4 ? args[4] : "");
        }

        // setprop <folder> <TABLE> <FIELD> <ID> <VALUE>: sets one value and prints it back.
        static int Job_setprop(string[] args)
        {
            if (args.Length < 5) { Console.WriteLine("usage: setprop <folder> <TABLE> <FIELD> <ID> <VALUE>"); return 2; }
            ProjInfo xProj;
            List<string> lstTables;
            string sErr = LoadProjectFolder(args[0], out xProj, out lstTables);
            if (sErr.Length > 0) return Report(sErr);
            sErr = xProj.SetProp(args[1], args[2], args[3], "", args[4]);
            if (sErr.Length > 0) return Report(sErr);
            return PrintProp(xProj, args[1], args[2], args[3], "");
        }

        // filter <folder> TAGS|VARIABLES <FIELD> <FILTER>: prints the IDs that pass a column filter.
        // FILTER is one rule or two joined by '&' (and) or '|' (or); a rule is an operator
        // (=, !=, >, >=, <, <=, ^ begins with, ~ contains) followed by a value; text may hold the
        // wildcards * and ?. A rule with no operator means '='. A check-box column takes the
        // ticked states: "1", "0" or "1|0". Columns that show a name or label (tags, units,
        // models, spec types) are filtered on the text the grid shows.
        static int Job_filter(string[] args)
        {
            if (args.Length < 4) { Console.WriteLine("usage: filter <folder> TAGS|VARIABLES <FIELD> <FILTER>"); return 2; }
            ProjInfo xProj;
            List<string> lstTables;
            string sErr = LoadProjectFolder(args[0], out xProj, out lstTables);
            if (sErr.Length > 0) return Report(sErr);
            string sIDs;
            sErr = FilterIDs(xProj, args[1], args[2], args[3], out sIDs);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine(sIDs);
            return 0;
        }

        static int PrintProp(ProjInfo xProj, string sTable, string sField, string sID, string sID2)
        {
            object xObj;
            string sErr = xProj.GetProp(sTable, sField, sID, sID2, out xObj);
            if (sErr.Length > 0) return Report(sErr);
            AOLFieldValue xFV = xObj as AOLFieldValue;
            Console.WriteLine(xFV != null ? Convert.ToString(xFV.TheValue) : Convert.ToString(xObj));
            return 0;
        }

        // Builds the view the grid would show (every field of the table), sets one column filter
        // and asks the group for the displayed IDs in name order.
        public static string FilterIDs(ProjInfo xProj, string sTable, string sField, string sFilter, out string sIDs)
        {
            sIDs = "";
            string sErr;
            bool bTags = sTable.Equals("TAGS", StringComparison.InvariantCultureIgnoreCase);
            // The grid's visible columns: every field of the table but those the view hides.
            List<string> lstFields = AOLSystemHelper.dicAOLTableInfo[sTable.ToUpper()].FieldNameListOrderedByFieldID
                .Where(f => !(bTags ? TagTableView.m_hsInvisibleTagsField : VarTableView.m_hsInvisibleVariablesField).Contains(f)).ToList();
            TableView xView;
            if (bTags)
            {
                TagTableView xTagView = new TagTableView("example");
                sErr = xTagView.AddFieldNameList(lstFields);
                xView = xTagView;
            }
            else
            {
                VarTableView xVarView = new VarTableView("example");
                sErr = xVarView.AddFieldNameList(lstFields);
                xView = xVarView;
            }
            if (sErr.Length > 0) return sErr;
            if (!xView.DicFieldNameUFilter.ContainsKey(sField.ToUpper())) return "Unknown field " + sField;
            ColumnFilter xFilter = xView.DicFieldNameUFilter[sField.ToUpper()];
            sErr = SetComparisonFilter(xFilter, sFilter);
            if (sErr.Length > 0) return sErr;

            if (xView is TagTableView)
                return xProj.theTagGroup.GetDisplayedIDs((TagTableView)xView, AOLSystemHelper.GetOrderIndex("Tags", "TagName"),
                    xProj.thePChangeGroup, xProj.theUnitsGroup, xProj.theSectionsGroup, out sIDs);
            return xProj.theVarGroup.GetDisplayedIDs((VarTableView)xView, AOLSystemHelper.GetOrderIndex("Variables", "Name"),
                xProj.thePChangeGroup, xProj.theTagGroup, xProj.theUnitsGroup, xProj.theModelGroup, out sIDs);
        }

        static readonly string[] m_arrOps = { ">=", "<=", "!=", "=", ">", "<", "^", "~" };
        static readonly ComparisonOperatorTypeEnum[] m_arrOpTypes = {
            ComparisonOperatorTypeEnum.GreaterThanOrEqualTo, ComparisonOperatorTypeEnum.LessThanOrEqualTo,
            ComparisonOperatorTypeEnum.DoesNotEqual, ComparisonOperatorTypeEnum.Equals,
            ComparisonOperatorTypeEnum.GreaterThan, ComparisonOperatorTypeEnum.LessThan,
            ComparisonOperatorTypeEnum.BeginsWith, ComparisonOperatorTypeEnum.Contains };

        static void SplitRule(string sRule, out ComparisonOperatorTypeEnum eOp, out string sValue)
        {
            eOp = ComparisonOperatorTypeEnum.Equals;
            sValue = sRule;
            for (int i = 0; i < m_arrOps.Length; i++)
            {
                if (sRule.StartsWith(m_arrOps[i])) { eOp = m_arrOpTypes[i]; sValue = sRule.Substring(m_arrOps[i].Length); return; }
            }
        }

        // Puts the rule(s) into the comparison pair that matches the column's filter type.
        static string SetComparisonFilter(ColumnFilter xFilter, string sFilter)
        {
            bool bOr = sFilter.Contains("|");
            string[] arrRule = sFilter.Split(bOr ? '|' : '&');
            ComparisonOperatorTypeEnum eOp1, eOp2 = ComparisonOperatorTypeEnum.Equals;
            string sV1, sV2 = null;
            SplitRule(arrRule[0], out eOp1, out sV1);
            if (arrRule.Length > 1) SplitRule(arrRule[1], out eOp2, out sV2);
            switch (xFilter.ColumnFilterType)
            {
                case ColumnFilterTypeEnum.NativeDecimal:
                    DoubleComparisonPair xD = new DoubleComparisonPair { IsOr = bOr };
                    xD.FirstDoubleComparison = new DoubleComparison { CompOperator = eOp1, DoubleConstant = double.Parse(sV1) };
                    if (sV2 != null) xD.SecondDoubleComparison = new DoubleComparison { CompOperator = eOp2, DoubleConstant = double.Parse(sV2) };
                    xFilter.DoubleComparisonPair = xD;
                    break;
                case ColumnFilterTypeEnum.NativeInteger:
                case ColumnFilterTypeEnum.FixedList:
                case ColumnFilterTypeEnum.IntegerCheckBox:
                    IntegerComparisonPair xI = new IntegerComparisonPair { IsOr = bOr };
                    xI.FirstIntegerComparison = new IntegerComparison { CompOperator = eOp1, IntConstant = int.Parse(sV1) };
                    if (sV2 != null) xI.SecondIntegerComparison = new IntegerComparison { CompOperator = eOp2, IntConstant = int.Parse(sV2) };
                    xFilter.IntegerComparisonPair = xI;
                    break;
                case ColumnFilterTypeEnum.NativeBoolean:
                    // A check-box column: the rule values are the states ticked in the filter list.
                    List<bool> lstB = new List<bool> { sV1 == "1" || sV1.Equals("true", StringComparison.InvariantCultureIgnoreCase) };
                    if (sV2 != null) lstB.Add(sV2 == "1" || sV2.Equals("true", StringComparison.InvariantCultureIgnoreCase));
                    return xFilter.UpdateBooleanFilter(lstB);
                default:
                    StrComparisonPair xS = new StrComparisonPair { IsOr = bOr };
                    xS.FirstStrComparison = new StrComparison { CompOperator = eOp1, StringConstant = sV1 };
                    if (sV2 != null) xS.SecondStrComparison = new StrComparison { CompOperator = eOp2, StringConstant = sV2 };
                    xFilter.StrComparisonPair = xS;
                    break;
            }
            return "";
        }

        // Reads every <TABLE>.txt of the folder and loads it into a new ProjInfo.
        public static string LoadProjectFolder(string sFolder, out ProjInfo xProj, out List<string> lstTables)
        {
            xProj = new ProjInfo();
            lstTables = new List<string>();
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length == 0) sErr = xProj.LoadBuildInUnits();   // unit types and units the unit columns refer to
            if (sErr.Length > 0) return sErr;
            // Tags and models first: variables and the other tables refer to them.
            string[] arrFirst = { "TAGS", "MODELS", "SETUP" };
            foreach (string sFile in Directory.GetFiles(sFolder, "*.txt")
                .OrderBy(f => { int i = Array.IndexOf(arrFirst, Path.GetFileNameWithoutExtension(f).ToUpper()); return i < 0 ? 99 : i; })
                .ThenBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                string sTable = Path.GetFileNameWithoutExtension(sFile);
                DataTable rs;
                bool[] arrChanged;
                sErr = ReadTextTable(sFile, sTable, out rs, out arrChanged);
                if (sErr.Length == 0) sErr = LoadTable(xProj, sTable, rs, arrChanged);
                if (sErr.Length > 0) return sTable + ": " + sErr;
                lstTables.Add(sTable);
            }
            return "";
        }

        // One text table -> DataTable. Columns take the type the schema gives the field; a schema
        // field the header leaves out gets a column holding its default; a value column whose
        // "…UserEntered" flag column is absent gets one holding false; a picture (OLE object) field
        // is given as Base64 text. arrChanged flags the timestamp slots of every field, plus the
        // added/deleted slots.
        static string ReadTextTable(string sFile, string sTable, out DataTable rs, out bool[] arrChanged)
        {
            rs = new DataTable(sTable);
            arrChanged = null;
            string[] arrLines = File.ReadAllLines(sFile).Where(l => l.Trim().Length > 0).ToArray();
            if (arrLines.Length == 0) return "empty file " + sFile;
            string[] arrFld = SplitLine(arrLines[0]);
            foreach (string sFld in arrFld)
            {
                short iType = 9999;
                if (!sFld.EndsWith("UserEntered", StringComparison.InvariantCultureIgnoreCase))
                    AOLSystemHelper.GetAOLDataType(sTable, sFld, out iType);
                rs.Columns.Add(sFld, ColumnType(sFld, iType));
            }
            // Schema fields the header leaves out take their schema defaults, as in a whole row
            // from the configuration service.
            AOLSystemHelper.GetTextTableFlds(sTable, out string[] arrTextType, out string[] arrSchemaFld);
            foreach (string sFld in arrSchemaFld ?? new string[0])
            {
                if (rs.Columns.Contains(sFld)) continue;
                AOLSystemHelper.GetAOLDataType(sTable, sFld, out short iType);
                AOLSystemHelper.GetFldDefault(sTable, sFld, out object xDefault);
                DataColumn xColumn = rs.Columns.Add(sFld, ColumnType(sFld, iType));
                xColumn.DefaultValue = xDefault == null ? DBNull.Value : Convert.ChangeType(xDefault, xColumn.DataType, System.Globalization.CultureInfo.InvariantCulture);
            }
            string[] arrAllFld = rs.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            foreach (string sFld in arrAllFld)
            {
                if (!rs.Columns.Contains(sFld + "UserEntered") && !sFld.EndsWith("UserEntered", StringComparison.InvariantCultureIgnoreCase))
                    rs.Columns.Add(sFld + "UserEntered", typeof(bool)).DefaultValue = false;
            }
            for (int i = 1; i < arrLines.Length; i++)
            {
                string[] arrVal = SplitLine(arrLines[i]);
                DataRow xRow = rs.NewRow();
                for (int j = 0; j < arrFld.Length && j < arrVal.Length; j++)
                {
                    if (arrVal[j].Length == 0) xRow[j] = DBNull.Value;
                    else if (rs.Columns[j].DataType == typeof(bool)) xRow[j] = arrVal[j] == "1" || arrVal[j].Equals("true", StringComparison.InvariantCultureIgnoreCase);
                    else if (rs.Columns[j].DataType == typeof(byte[])) xRow[j] = Convert.FromBase64String(arrVal[j]);
                    else xRow[j] = Convert.ChangeType(arrVal[j], rs.Columns[j].DataType, System.Globalization.CultureInfo.InvariantCulture);
                }
                rs.Rows.Add(xRow);
            }

            System.Reflection.FieldInfo fi = typeof(AOLSystemHelper).GetFields().FirstOrDefault(f =>
                f.Name.Equals("m_arr" + sTable + "CfgTimeStampIndex", StringComparison.InvariantCultureIgnoreCase));
            short[] arrSlots = fi == null ? new short[0] : (short[])fi.GetValue(null);
            // Tables without per-field slots read their rows whole; the flags are then all set.
            arrChanged = Enumerable.Repeat(arrSlots.Length == 0, Math.Max(arrSlots.Length, 100)).ToArray();
            foreach (string sFld in arrAllFld)
            {
                try
                {
                    int iPos = Array.IndexOf(arrSlots, AOLSystemHelper.GetCfgTimeStampIndex(sTable + "_" + sFld));
                    if (iPos >= 0) arrChanged[iPos] = true;
                }
                catch (Exception) { }
            }
            if (arrSlots.Length >= 2) { arrChanged[arrSlots.Length - 2] = true; arrChanged[arrSlots.Length - 1] = true; }
            return "";
        }

        static Type ColumnType(string sFld, short iType)
        {
            if (sFld.EndsWith("UserEntered", StringComparison.InvariantCultureIgnoreCase)) return typeof(bool);
            switch ((AOLDataTypeEnum)iType)
            {
                case AOLDataTypeEnum.AOL_INTEGER: return typeof(short);
                case AOLDataTypeEnum.AOL_LONG_INTEGER:
                case AOLDataTypeEnum.AOL_AUTONUMBER:
                case AOLDataTypeEnum.AOL_STRING_ID:
                case AOLDataTypeEnum.AOL_STRING_LIST: return typeof(int);
                case AOLDataTypeEnum.AOL_REAL: return typeof(float);
                case AOLDataTypeEnum.AOL_DOUBLE: return typeof(double);
                case AOLDataTypeEnum.AOL_BOOLEAN: return typeof(bool);
                case AOLDataTypeEnum.AOL_OLE_OBJECT: return typeof(byte[]);   // written as Base64 text
                default: return typeof(string);
            }
        }

        // Splits one line at ';' outside double quotes and drops the quotes.
        static string[] SplitLine(string sLine)
        {
            string sEscaped;
            StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, ';', AOLConstants.SemicolonReplacement, out sEscaped);
            return sEscaped.Split(';').Select(s =>
            {
                string t = s.Trim().Replace(AOLConstants.SemicolonReplacement, ";");
                if (t.Length >= 2 && t.StartsWith("\"") && t.EndsWith("\"")) t = t.Substring(1, t.Length - 2).Replace("\"\"", "\"");
                return t;
            }).ToArray();
        }

        // Hands the table to its group, the way the config client does after GetTable.
        static string LoadTable(ProjInfo p, string sTable, DataTable rs, bool[] c)
        {
            string s;
            switch (sTable.ToUpper())
            {
                case "TAGS": return p.theTagGroup.SetTags(rs, c);
                case "VARIABLES": return p.theVarGroup.SetVariables(rs, c);
                case "MODELS": return p.theModelGroup.SetModels(rs, c);
                case "SETUP": return p.theSetupGroup.SetSetup(rs, c);
                case "FORMS": return p.theFormGroup.SetForms(rs, c);
                case "RUNSEQUENCES": return p.theRunSequencesGroup.SetRunSequences(rs, c, out s);
                case "RESULTSETS": return p.theResultSetsGroup.SetResultSets(AOLSystemHelper.GetOrderIndex("ResultSets", "Order"), rs, c, out s);
                case "SNAPSHOTS": return p.theSnapshotsGroup.SetSnapshots(AOLSystemHelper.GetOrderIndex("Snapshots", "Name"), rs, c, out s);
                case "DCRUNS": return p.theDCRunsGroup.SetDCRunsForCompleteUpdate(rs, c, out s);
                case "CLEANUPSPECS": return p.theCleanupSpecsGroup.SetCleanupSpecs(rs, c, out s);
                case "RESULTSPLOTS": return p.theResultsPlotsGroup.SetResultsPlots(rs, c, out s);
                case "MODELRUNINPUTS": return p.theModelRunInputsGroup.SetModelRunInputs(rs, c, out s);
                case "BADDATASLICES": return p.theBadDataSlicesGroup.SetBadDataSlices(rs, c);
                case "BADDATASLICETAGS": return p.theBadDataSliceTagsGroup.SetBadDataSliceTags(rs, c);
                case "PATTERNS": return p.thePatternsGroup.SetPatterns(rs, c);
                case "PATTERNTAGS": return p.thePatternTagsGroup.SetPatternTags(rs, c);
                case "PATTERNMATCHS": return p.thePatternMatchsGroup.SetPatternMatchs(rs, c);
                case "TRAININGOBJTAGS": return p.theTrainingObjTagsGroup.SetTrainingObjTags(rs, c);
                case "TRAINEDVARS": return p.theTrainedVarsGroup.SetTrainedVars(rs, c);
                case "TRAININGOBJECTS": return p.theTrainingObjectsGroup.SetTrainingObjects(rs, c);
                case "TRAININGRESULTS": return p.theTrainingResultsGroup.SetTrainingResults(rs, c);
                case "NNLAYERS": return p.theNNLayersGroup.SetNNLayers(rs, c);
                case "SIGTIDMIDS": return p.theSigTIDMIDsGroup.SetSigTIDMIDs(rs);
                case "SIGTIDS": return p.theSigTIDsGroup.SetSigTIDs(rs);
                case "CASESCRIPTS": return p.theCaseScriptsGroup.SetCaseScripts(rs);
                case "JOURNALS": return p.theJournalsGroup.SetJournals(rs);
                case "READSUPSCRIPTS": return p.theReadSupScriptsGroup.SetReadSupScripts(rs);
                case "XFILES": return p.theXfilesGroup.SetXfiles(rs);
                case "SECTIONS": return p.theSectionsGroup.SetSections(rs);
                case "BUTTONCONDDISP": return p.theButtonCondDispGroup.SetButtonCondDisp(rs);
                case "BUTTONDISPLAY": return p.theButtonDisplayGroup.SetButtonDisplay(rs);
                case "BUTTONMODEL": return p.theButtonModelGroup.SetButtonModel(rs);
                case "GRIDCOLUMN": return p.theGridColumnGroup.SetGridColumn(rs);
                case "GRIDCONDDISP": return p.theGridCondDispGroup.SetGridCondDisp(rs);
                case "GRIDDISPLAY": return p.theGridDisplayGroup.SetGridDisplay(rs);
                case "GRIDROW": return p.theGridRowGroup.SetGridRow(rs);
                case "IMAGECONDDISP": return p.theImageCondDispGroup.SetImageCondDisp(rs);
                case "IMAGEDISPLAY": return p.theImageDisplayGroup.SetImageDisplay(rs);
                case "LABELCONDDISP": return p.theLabelCondDispGroup.SetLabelCondDisp(rs);
                case "LABELDISPLAY": return p.theLabelDisplayGroup.SetLabelDisplay(rs);
                case "TAGDISPLAY": return p.theTagDisplayGroup.SetTagDisplay(rs);
                case "TAGLABELCONDDISP": return p.theTagLabelCondDispGroup.SetTagLabelCondDisp(rs);
                case "TAGUNITSCONDDISP": return p.theTagUnitsCondDispGroup.SetTagUnitsCondDisp(rs);
                case "TAGVALUECONDDISP": return p.theTagValueCondDispGroup.SetTagValueCondDisp(rs);
                default: return "no loader for table " + sTable;
            }
        }

        // The IDs of a loaded table in the order its loader stored: the slot of the table's order
        // field, else the first filled slot of the usual order fields (name, then ID).
        static string GetOrderedIDs(ProjInfo p, string sTable, out string sIDs)
        {
            sIDs = "";
            if (sTable.Equals("SETUP", StringComparison.InvariantCultureIgnoreCase)) { sIDs = "1"; return ""; }   // one record
            IProjectDataRecordGroup xGroup;
            string sErr = p.GetProjectDataGroup(sTable, out xGroup);
            if (sErr.Length > 0)
            {
                // The form display groups keep their own ordered ID list.
                System.Reflection.FieldInfo fi = typeof(ProjInfo).GetFields().FirstOrDefault(f =>
                    f.Name.Equals("the" + sTable + "Group", StringComparison.InvariantCultureIgnoreCase));
                if (fi == null) return sErr;
                dynamic xDisplayGroup = fi.GetValue(p);
                List<string> lstID;
                sErr = xDisplayGroup.GetOrderedIDs(out lstID);
                sIDs = string.Join(";", lstID);
                return sErr;
            }
            // Groups that keep no order of their own, or sort only on request: records in load order.
            System.Reflection.FieldInfo fiDic = xGroup.GetType().GetFields().FirstOrDefault(f =>
                typeof(System.Collections.IDictionary).IsAssignableFrom(f.FieldType) && !f.Name.EndsWith("ByName"));
            if (fiDic != null) sIDs = string.Join(";", ((System.Collections.IDictionary)fiDic.GetValue(xGroup)).Keys.Cast<object>());
            GroupWithOrder xOrdered = xGroup as GroupWithOrder;
            if (xOrdered == null) return "";
            AOLTableInfo xInfo;
            AOLSystemHelper.dicAOLTableInfo.TryGetValue(sTable.ToUpper(), out xInfo);
            foreach (string sField in new[] { xInfo == null ? "" : xInfo.OrderFieldName, "TagName", "ModelName", "Name", "AutoID", "ID" })
            {
                if (string.IsNullOrEmpty(sField)) continue;
                short iIndex;
                try { iIndex = AOLSystemHelper.GetOrderIndex(sTable, sField); }
                catch (Exception) { continue; }
                string sOrder = xOrdered.GetOrder(iIndex) ?? "";
                if (sOrder.Length > 0) { sIDs = sOrder; break; }
            }
            return "";
        }
    }
}
