/*
 * Exercises the in-memory project model through a ProjInfo built by Project(), which loads three
 * tags and two variables from hand-made DataTables with per-slot flag arrays. The tests read
 * records back by ID and name, filter them through a TagTableView's column filters, order them,
 * rename them and partly reload them. Each path starts by initializing the schema, because record
 * classes and order indexes look up their field info there. Flags turns a list of slot numbers
 * into the bool array that tells each Set* load which columns or actions apply. Text and Filtered
 * wrap GetProp and GetDisplayedIDs and assert that they return empty error text. Other record
 * groups are loaded the same way to check their name indexes and how reloads drop records.
 */
using System;
using System.Data;
using System.IO;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Project tables in memory (ProjInfo and its groups), grid views and column filters.
    public class ProjectTablesTests
    {
        // Tags slots read here: 0 TagName, 1 Description, 4 TagType, 14 LowLimit, 77 TID; 78/79 added/deleted.
        static DataTable Tags(params object[][] rows)
        {
            // Builds a Tags table whose columns pair each value with a UserEntered bool. The order
            // TID, TagName, Description, TagType, LowLimit is what lets the positional Rows.Add
            // below line up with the columns.
            DataTable rs = new DataTable("Tags");
            rs.Columns.Add("TID", typeof(int));
            foreach (string s in new[] { "TagName", "Description" }) { rs.Columns.Add(s, typeof(string)); rs.Columns.Add(s + "UserEntered", typeof(bool)); }
            rs.Columns.Add("TagType", typeof(short)); rs.Columns.Add("TagTypeUserEntered", typeof(bool));
            rs.Columns.Add("LowLimit", typeof(double)); rs.Columns.Add("LowLimitUserEntered", typeof(bool));
            // Each input row is { TID, TagName, Description, LowLimit }, while TagType is always
            // (short)1 and every UserEntered is false. For example, { 3, "FIC101", "Feed flow",
            // 10.0 } becomes 3, FIC101, false, Feed flow, false, 1, false, 10.0, false.
            foreach (object[] r in rows)
                rs.Rows.Add(r[0], r[1], false, r[2], false, (short)1, false, r[3], false);
            return rs;
        }

        /// <summary>
        /// Returns an n-long array that is true at each listed slot and false elsewhere, so
        /// Flags(8, 0, 7) sets only 0 and 7. A slot at or past n throws IndexOutOfRangeException,
        /// and a repeated slot is harmless.
        /// </summary>
        static bool[] Flags(int n, params int[] slots)
        {
            bool[] a = new bool[n];
            foreach (int i in slots) a[i] = true;
            return a;
        }

        static ProjInfo Project()
        {
            // The schema must be initialized before any ProjInfo is built or loaded. An empty
            // returned string means success, the convention every call here asserts.
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            ProjInfo p = new ProjInfo();
            // The tags are loaded out of TID order (3, 1, 2), and the ID lists returned by later
            // filters and orderings follow this row order.
            Assert.Equal("", p.theTagGroup.SetTags(Tags(new object[] { 3, "FIC101", "Feed flow", 10.0 },
                new object[] { 1, "TI200", "Reactor temperature", 150.0 }, new object[] { 2, "FIC102", "Reflux", 55.5 }),
                Flags(80, 0, 1, 4, 14, 77, 78, 79)));

            // Variables use the same value-plus-UserEntered column pairs. Both rows belong to MID
            // 1, the model that ValidateVarNameByMID looks names up under.
            DataTable rs = new DataTable("Variables");
            rs.Columns.Add("VarID", typeof(int)); rs.Columns.Add("MID", typeof(int));
            foreach (string s in new[] { "Name", "Description" }) { rs.Columns.Add(s, typeof(string)); rs.Columns.Add(s + "UserEntered", typeof(bool)); }
            rs.Rows.Add(7, 1, "FEED", false, "Feed rate", false);
            rs.Rows.Add(4, 1, "DUTY", false, "Reboiler duty", false);
            // The flag slots are Variables_Column values cast to int, so the array length of 86
            // must exceed every one of them or Flags throws.
            Assert.Equal("", p.theVarGroup.SetVariables(rs, Flags(86, (int)Variables_Column.Name, (int)Variables_Column.MID,
                (int)Variables_Column.Description, (int)Variables_Column.VarID, (int)Variables_Column.Order, (int)Variables_Column.Records)));
            return p;
        }

        /// <summary>
        /// Reads one field through GetProp by table, field and ID, all passed as text. The result
        /// is cast to AOLFieldValue and its value converted with Convert.ToString, so the double
        /// 10.0 reads back as "10".
        /// </summary>
        static string Text(ProjInfo p, string sTable, string sField, string sID)
        {
            object o;
            Assert.Equal("", p.GetProp(sTable, sField, sID, "", out o));
            return Convert.ToString(((AOLFieldValue)o).TheValue);
        }

        /// <summary>
        /// Runs a single column filter over the project's tags and returns the semicolon-joined IDs
        /// that pass. The view's filters are keyed by upper-cased field name, which is why the name
        /// is upper-cased before the lookup.
        /// </summary>
        static string Filtered(ProjInfo p, string sField, ComparisonPair xPair)
        {
            TagTableView v = new TagTableView("t");
            Assert.Equal("", v.AddFieldNameList(new System.Collections.Generic.List<string> { "TagName", "Description", "LowLimit" }));
            ColumnFilter f = v.DicFieldNameUFilter[sField.ToUpper()];
            // A string pair goes to StrComparisonPair, and any other pair is cast to
            // DoubleComparisonPair, so another ComparisonPair subtype would throw
            // InvalidCastException.
            if (xPair is StrComparisonPair) f.StrComparisonPair = (StrComparisonPair)xPair;
            else f.DoubleComparisonPair = (DoubleComparisonPair)xPair;
            string sIDs;
            // The pending-change, units and sections groups are passed in as well, so a pending
            // edit takes part in the filtering, as the PendingChange test shows.
            Assert.Equal("", p.theTagGroup.GetDisplayedIDs(v, AOLSystemHelper.GetOrderIndex("Tags", "TagName"),
                p.thePChangeGroup, p.theUnitsGroup, p.theSectionsGroup, out sIDs));
            return sIDs;
        }

        [Fact]
        public void LoadedTagsAndVariables_ReadBackByNameAndID()
        {
            ProjInfo p = Project();
            string sName, sOut;
            // Tag 2 was loaded as FIC102 with the description Reflux.
            Assert.Equal("Reflux", Text(p, "TAGS", "Description", "2"));
            // Name validation ignores case and returns the stored spelling in sName.
            Assert.Equal("", p.theTagGroup.ValidateTagName("fic102", out sName));
            Assert.Equal("FIC102", sName);
            Assert.Equal("Reboiler duty", Text(p, "VARIABLES", "Description", "4"));
            // Variable names are validated within one model, here MID 1.
            Assert.Equal("", p.ValidateVarNameByMID(1, "duty", out sOut));
            Assert.Equal("DUTY", sOut);
        }

        [Fact]
        public void TagFilter_StringAndNumericComparisonPair()
        {
            ProjInfo p = Project();
            StrComparisonPair s = new StrComparisonPair();
            // BeginsWith ignores case, so "fic" picks FIC101 (3) and FIC102 (2), listed in load
            // order.
            s.FirstStrComparison = new StrComparison { CompOperator = ComparisonOperatorTypeEnum.BeginsWith, StringConstant = "fic" };
            Assert.Equal("3;2", Filtered(p, "TagName", s));
            // Only TI200 (1) is left, so the '?' matched the 'I' as a one-character wildcard. A
            // literal '?' would match no name, and all three IDs would pass.
            s.FirstStrComparison = new StrComparison { CompOperator = ComparisonOperatorTypeEnum.DoesNotBeginsWith, StringConstant = "f?c" };
            Assert.Equal("1", Filtered(p, "TagName", s));

            // IsOr = false joins the two comparisons with AND, giving 20 < LowLimit <= 150. This
            // keeps TI200 (150, equal to the upper bound) and FIC102 (55.5) and drops FIC101 (10).
            DoubleComparisonPair d = new DoubleComparisonPair { IsOr = false };
            d.FirstDoubleComparison = new DoubleComparison { CompOperator = ComparisonOperatorTypeEnum.GreaterThan, DoubleConstant = 20 };
            d.SecondDoubleComparison = new DoubleComparison { CompOperator = ComparisonOperatorTypeEnum.LessThanOrEqualTo, DoubleConstant = 150 };
            Assert.Equal("1;2", Filtered(p, "LowLimit", d));
        }

        [Fact]
        public void TextTableFilter_OnAFieldTheFileLeavesOut()
        {
            // A uniquely named temp folder keeps separate runs from seeing each other's files.
            string sFolder = Path.Combine(Path.GetTempPath(), "j3_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            // The file has a header of semicolon-separated field names and one row, and
            // OutPutToIMD is not among its columns.
            File.WriteAllText(Path.Combine(sFolder, "Tags.txt"), "TID;TagName\r\n1;\"FI1\"\r\n");
            // LoadProjectFolder builds a new ProjInfo from the table files in the folder and
            // returns the list of tables it loaded.
            Assert.Equal("", Example.Program.LoadProjectFolder(sFolder, out ProjInfo p, out System.Collections.Generic.List<string> lstTables));
            Assert.Equal("", Example.Program.FilterIDs(p, "TAGS", "OutPutToIMD", ">=0", out string sIDs));   // the schema default, 0
            Assert.Equal("1", sIDs);
        }

        [Fact]
        public void PendingChange_OverridesStoredValue()
        {
            ProjInfo p = Project();
            // Records a pending edit of tag 1's Description, keyed by table, field and ID, with
            // its old and new text.
            Assert.Equal("", p.thePChangeGroup.AddChange("Tags", "Description", "1", "", "Reactor temperature", "Feed preheat"));
            StrComparisonPair s = new StrComparisonPair();
            s.FirstStrComparison = new StrComparison { CompOperator = ComparisonOperatorTypeEnum.Contains, StringConstant = "feed" };
            // The filter sees the pending text: "Feed preheat" contains "feed", so tag 1 passes
            // alongside tag 3 (Feed flow).
            Assert.Equal("3;1", Filtered(p, "Description", s));
            // ClearCache also empties the pending-change dictionary, as the next assertion checks.
            Assert.Equal("", p.ClearCache());
            Assert.Empty(p.thePChangeGroup.dicPChange);
        }

        [Fact]
        public void Names_InvalidOrDuplicateGiveErrorText_RenameMovesTheName()
        {
            ProjInfo p = Project();
            string sOut;
            // Errors come back as localized text with the offending name formatted in. The check
            // only requires the message to appear somewhere in the returned string.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.TagNameIsInvalid, "NOPE"), p.theTagGroup.ValidateTagName("NOPE", out sOut));
            // FEED exists under MID 1 but not under MID 2, so the same name is invalid in model 2.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.VariableNameIsInvalid, "FEED"), p.ValidateVarNameByMID(2, "FEED", out sOut));
            Assert.NotEqual("", p.theTagGroup.RenameATag("1", "TI200", "FIC101"));   // duplicate name
            // A successful rename moves the name index: afterwards the new name validates and the
            // old one does not.
            Assert.Equal("", p.theTagGroup.RenameATag("2", "FIC102", "FIC900"));
            Assert.Equal("", p.theTagGroup.ValidateTagName("FIC900", out sOut));
            Assert.NotEqual("", p.theTagGroup.ValidateTagName("FIC102", out sOut));

            // A changed-columns batch renames variable 7: its new name is found, the old one is not.
            DataTable rs = new DataTable("Variables");
            // The table holds only the key and the one flagged column, and that is enough for a
            // changed-columns load to update variable 7 in place.
            rs.Columns.Add("VarID", typeof(int)); rs.Columns.Add("Name", typeof(string)); rs.Columns.Add("NameUserEntered", typeof(bool));
            rs.Rows.Add(7, "FEEDRATE", false);
            Assert.Equal("", p.theVarGroup.SetVariables(rs, Flags(86, (int)Variables_Column.Name)));
            Assert.Equal("", p.ValidateVarNameByMID(1, "feedrate", out sOut));
            Assert.NotEqual("", p.ValidateVarNameByMID(1, "FEED", out sOut));

            // So does an IO-links load with its rename flag.
            rs.Columns.Add("MID", typeof(int));
            rs.Rows[0]["Name"] = "FEEDFLOW"; rs.Rows[0]["MID"] = 1;
            // SetVarIOLink takes its own 9-slot flag array and returns the affected variable IDs
            // in sVIDs. The MID column was added first so that the row carries its model.
            Assert.Equal("", p.theVarGroup.SetVarIOLink(0, Flags(9, 2), rs, 1, "*", out string sVIDs));
            Assert.Equal("", p.ValidateVarNameByMID(1, "feedflow", out sOut));
            Assert.NotEqual("", p.ValidateVarNameByMID(1, "FEEDRATE", out sOut));
            // So do ramp and output-tag loads.
            rs.Rows[0]["Name"] = "FEEDRAMP";
            // The ramp and output-tag loads use 25- and 17-slot arrays with slot 2 set. Each
            // rename again leaves the previous name unresolvable.
            Assert.Equal("", p.theVarGroup.SetRampCfg(0, Flags(25, 2), rs, 1, "*", out sVIDs));
            Assert.NotEqual("", p.ValidateVarNameByMID(1, "FEEDFLOW", out sOut));
            rs.Rows[0]["Name"] = "FEEDOUT";
            Assert.Equal("", p.theVarGroup.SetOutputTag(0, Flags(17, 2), rs, 1, "*", out sVIDs));
            Assert.NotEqual("", p.ValidateVarNameByMID(1, "FEEDRAMP", out sOut));
            Assert.Equal("", p.ValidateVarNameByMID(1, "feedout", out sOut));
            // A variable renamed to a name another variable of its model holds keeps its name and key.
            Assert.NotEqual("", p.theVarGroup.RenameAVariable("4", "", 1, "DUTY", "FEEDOUT"));
            // DUTY still validates, so the refused rename left variable 4 untouched.
            Assert.Equal("", p.ValidateVarNameByMID(1, "duty", out sOut));

            // A snapshot renamed to a name another holds keeps its own name and key.
            DataTable rsSnap = new DataTable("Snapshots");
            // SnapshotID is a plain string column, and dicSnapshot is keyed by those strings.
            rsSnap.Columns.Add("SnapshotID"); rsSnap.Columns.Add("Name"); rsSnap.Columns.Add("NameUserEntered", typeof(bool));
            rsSnap.Rows.Add("1", "Base", false); rsSnap.Rows.Add("2", "Case B", false);
            Assert.Equal("", p.theSnapshotsGroup.SetSnapshots(0, rsSnap, Flags(10, 0), out sVIDs));
            // The duplicate check ignores case, so "case b" collides with "Case B".
            Assert.NotEqual("", p.theSnapshotsGroup.RenameSnapshotName("1", "Base", "case b"));
            // dicSnapshotByName is keyed by the upper-cased name and maps it to the ID string.
            Assert.Equal("1", p.theSnapshotsGroup.dicSnapshotByName["BASE"]);
            Assert.Equal("2", p.theSnapshotsGroup.dicSnapshotByName["CASE B"]);
            Assert.Equal("Base", p.theSnapshotsGroup.dicSnapshot["1"].Name.GetStringValue());
        }

        [Fact]
        public void OrderedIDs_FollowRowOrder_UnknownIDGivesErrorText()
        {
            ProjInfo p = Project();
            string sIDs;
            // The IDs come back as 3;1;2, the order in which the rows were loaded, not sorted by
            // TID.
            Assert.Equal("", p.theTagGroup.GetOrderEx(AOLSystemHelper.GetOrderIndex("Tags", "TagName"), 127, "*", out sIDs));
            Assert.Equal("3;1;2", sIDs);
            // A group with no tags gives empty ID lists, not an error.
            TagGroup xEmpty = new ProjInfo().theTagGroup;
            Assert.Equal("", xEmpty.GetOrderEx(AOLSystemHelper.GetOrderIndex("Tags", "TagName"), 127, "*", out sIDs));
            Assert.Equal("", sIDs);
            // The overload that also reports excluded IDs returns two empty strings.
            Assert.Equal("", xEmpty.GetOrderEx(AOLSystemHelper.GetOrderIndex("Tags", "TagName"), 127, "*", out sIDs, out string sExcluded));
            Assert.Equal("", sIDs + sExcluded);
            // A filter that matches no tag gives no IDs.
            Assert.Equal("", p.GetOrderForInitTagDescription(127, "NONE*", out sIDs));
            Assert.Equal("", sIDs);
            object o;
            // An unknown ID and an unknown table each produce their own localized error, with the
            // ID or table name formatted in.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.TagIDNotRecognized, "99"), p.GetProp("TAGS", "Description", "99", "", out o));
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, "NOTABLE"), p.GetProp("NOTABLE", "X", "1", "", out o));
        }

        [Fact]
        public void NameIndexes_FilledOnLoad_DroppedWithDanglingRecords()
        {
            ProjInfo p = Project();
            // PatternTags rows carry only AutoID and Name.
            DataTable rs = new DataTable("PatternTags");
            rs.Columns.Add("AutoID", typeof(int)); rs.Columns.Add("Name", typeof(string));
            rs.Rows.Add(5, "PTG-1"); rs.Rows.Add(6, "Other");
            string sOut, sIDs;
            Assert.Equal("", p.thePatternTagsGroup.SetPatternTags(rs, Flags(20, 0, 17, 19)));
            // The lookup ignores case and returns the stored spelling PTG-1.
            Assert.Equal("", p.thePatternTagsGroup.ValidateVarName(0, "ptg-1", out sOut));
            Assert.Equal("PTG-1", sOut);
            // ptg* matches only PTG-1, ignoring case, and gives its AutoID 5.
            Assert.Equal("", p.thePatternTagsGroup.GetOrderEx(AOLSystemHelper.GetOrderIndex("PatternTags", "AutoID"), 0, "ptg*", out sIDs));
            Assert.Equal("5", sIDs);
            // PatternMatchs loads the same rows under a 15-slot array into a name index of its
            // own.
            Assert.Equal("", p.thePatternMatchsGroup.SetPatternMatchs(rs, Flags(15, 0, 12)));
            Assert.Equal("", p.thePatternMatchsGroup.ValidateVarName(0, "other", out sOut));
            Assert.Equal("Other", sOut);
            System.Collections.Generic.List<string> lstNames;
            // With PTG-1 already taken, the first suggested default name is PTG-2.
            Assert.Equal("", p.thePatternTagsGroup.GetDefaultName(1, out lstNames));
            Assert.Equal("PTG-2", lstNames[0]);
            // A reload from an empty table with slot 19 set drops every record, and their names
            // leave the index with them.
            rs.Rows.Clear();
            Assert.Equal("", p.thePatternTagsGroup.SetPatternTags(rs, Flags(20, 19)));
            Assert.NotEqual("", p.thePatternTagsGroup.ValidateVarName(0, "PTG-1", out sOut));

            DataTable rsBDS = new DataTable("BadDataSlices");
            rsBDS.Columns.Add("AutoID", typeof(int)); rsBDS.Columns.Add("Name"); rsBDS.Columns.Add("NameUserEntered", typeof(bool));
            rsBDS.Rows.Add(4, "Trip", false);
            // Bad-data slices get the same case-insensitive name lookup and name filter as pattern
            // tags.
            Assert.Equal("", p.theBadDataSlicesGroup.SetBadDataSlices(rsBDS, Flags(9, 0, 6, 7, 8)));
            Assert.Equal("", p.theBadDataSlicesGroup.ValidateVarName(0, "trip", out sOut));
            Assert.Equal("Trip", sOut);
            Assert.Equal("", p.theBadDataSlicesGroup.GetOrderEx(AOLSystemHelper.GetOrderIndex("BadDataSlices", "AutoID"), 0, "tr*", out sIDs));
            Assert.Equal("4", sIDs);

            DataTable rsSig = new DataTable("SigTIDMIDs");
            // Every SigTIDMIDs column is text, including IsOutput ("False") and the IDs.
            // SetSigTIDMIDs takes no flag array.
            foreach (string s in new[] { "AutoID", "SigName", "MID", "IsOutput", "StatID" }) rsSig.Columns.Add(s, typeof(string));
            rsSig.Columns.Add("Description"); rsSig.Columns.Add("DescriptionUserEntered", typeof(bool));
            rsSig.Columns.Add("TID"); rsSig.Columns.Add("TIDUserEntered", typeof(bool));
            rsSig.Rows.Add("9", "S1", "2", "False", "0", "", false, "3", false);
            Assert.Equal("", p.theSigTIDMIDsGroup.SetSigTIDMIDs(rsSig));
            // Signal names are looked up under their MID: S1 belongs to MID 2 and is unknown under
            // MID 1.
            Assert.Equal("", p.theSigTIDMIDsGroup.ValidateVarName(2, "s1", out sOut));
            Assert.NotEqual("", p.theSigTIDMIDsGroup.ValidateVarName(1, "S1", out sOut));
            // Signal 9 is placed in order slot 0 before GetOrderEx reads that order. Its second
            // argument then decides the result: 2, S1's MID, gives 9, and 1 gives nothing.
            p.theSigTIDMIDsGroup.SetOrder(0, "9");
            Assert.Equal("", p.theSigTIDMIDsGroup.GetOrderEx(0, 2, "s*", out sIDs));
            Assert.Equal("9", sIDs);
            Assert.Equal("", p.theSigTIDMIDsGroup.GetOrderEx(0, 1, "s*", out sIDs));
            Assert.Equal("", sIDs);

            // Records without a name of their own are named by their parent's ID and their own.
            DataTable rsBDST = new DataTable("BadDataSliceTags");
            foreach (string s in new[] { "AutoID", "TID", "SliceID" }) rsBDST.Columns.Add(s);
            // Row 1 is tag 3 in slice 4, and row 2 is tag 1 in slice 5.
            rsBDST.Rows.Add("1", "3", "4"); rsBDST.Rows.Add("2", "1", "5");
            Assert.Equal("", p.theBadDataSliceTagsGroup.SetBadDataSliceTags(rsBDST, Flags(7, 0, 2)));
            // The full name is SliceID_TID, so row 1 reads 4_3.
            Assert.Equal("4_3", p.theBadDataSliceTagsGroup.dicBadDataSliceTag["1"].GetVarFullName());
            // The name filter works on these built names: 5_* picks row 2, named 5_1.
            Assert.Equal("", p.theBadDataSliceTagsGroup.GetOrderEx(AOLSystemHelper.GetOrderIndex("BadDataSliceTags", "AutoID"), 0, "5_*", out sIDs));
            Assert.Equal("2", sIDs);
            // Pattern matches and pattern tags build their full names the same way, as
            // PatternID_Name.
            Assert.Equal("7_PMH-1", new PatternMatch { PatternID = 7, Name = "PMH-1" }.GetVarFullName());
            Assert.Equal("7_PTG-1", new PatternTag { PatternID = 7, Name = "PTG-1" }.GetVarFullName());

            // Records loaded without the ID flag are still dropped by a later load with flag 7.
            DataTable rsCS = new DataTable("CleanupSpecs");
            rsCS.Columns.Add("ID"); rsCS.Columns.Add("Folder"); rsCS.Columns.Add("FolderUserEntered", typeof(bool));
            rsCS.Rows.Add("1", "Logs", false); rsCS.Rows.Add("2", "Hist", false);
            // This first load sets only slot 0, and it keeps both specs 1 and 2.
            Assert.Equal("", p.theCleanupSpecsGroup.SetCleanupSpecs(rsCS, Flags(8, 0), out sOut));
            rsCS.Rows.RemoveAt(1);
            Assert.Equal("", p.theCleanupSpecsGroup.SetCleanupSpecs(rsCS, Flags(8, 0, 7), out sOut));
            Assert.Equal("1", string.Join(";", p.theCleanupSpecsGroup.dicCleanupSpec.Keys));

            // A DC run loaded without the ID flag is found by its new name and dropped by a full reload.
            DataTable rsDC = new DataTable("DCRuns");
            rsDC.Columns.Add("DCRunID"); rsDC.Columns.Add("Name"); rsDC.Columns.Add("NameUserEntered", typeof(bool));
            rsDC.Rows.Add("3", "Run A", false); rsDC.Rows.Add("4", "Run B", false);
            // Runs 3 and 4 are loaded with only slot 0 set. The reload below renames run 3 to Run
            // C and, with slot 10 set, drops run 4.
            Assert.Equal("", p.theDCRunsGroup.SetDCRuns(rsDC, Flags(11, 0), out sIDs));
            rsDC.Rows[0]["Name"] = "Run C"; rsDC.Rows.RemoveAt(1);
            Assert.Equal("", p.theDCRunsGroup.SetDCRuns(rsDC, Flags(11, 0, 10), out sIDs));
            int iID;
            // GetIDByName ignores case and returns the ID as an int.
            Assert.Equal("", p.theDCRunsGroup.GetIDByName("run c", out iID));
            Assert.Equal(3, iID);
            Assert.Equal("3", string.Join(";", p.theDCRunsGroup.dicDCRun.Keys));
        }

        [Fact]
        public void RunTimeInfo_TextRowsLoadTagsAndForms()
        {
            // The run-time path loads tags and forms from text rows instead of DataTables.
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            ProjInfo p = new ProjInfo();
            p.IsRTInfo = true;
            // A quoted field may contain the separator, so "Feed; main" is read as a single
            // Description.
            Assert.Equal("", p.theTagGroup.SetTextTags("5;FIC5;\"Feed; main\";\"Flow\";kg/h;1.5;0;9;0;1;3\n6;TI6;\"T\";\"C\";degC;0;0;100;0;1;3\n"));
            Assert.Equal("Feed; main", Text(p, "TAGS", "Description", "5"));
            // Unlike the tag rows, the forms text starts with a header line naming its fields,
            // with FID last.
            Assert.Equal("", p.theFormGroup.SetTextForms("FormName;Description;BackColor;Left;Top;Width;Height;WindowState;FID\r\n\"Main\";\"Overview\";0;1;2;3;4;0;7\r\n"));
            Assert.Equal("Main", Text(p, "FORMS", "FormName", "7"));
        }

        [Fact]
        public void CacheRefresh_ClearedDisplayGroupsReload_DroppedFormsLeave()
        {
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            ProjInfo p = new ProjInfo();
            // Grid rows and columns are loaded from tables whose columns are all strings.
            DataTable rsRow = new DataTable("GridRow"), rsCol = new DataTable("GridColumn");
            foreach (string s in new[] { "RowID", "GridID", "TID", "RowTitle", "RowHeight" }) rsRow.Columns.Add(s);
            foreach (string s in new[] { "ColID", "GridID", "FieldName", "ColumnTitle", "Format", "ColumnWidth" }) rsCol.Columns.Add(s);
            rsRow.Rows.Add("1", "2", "3", "Feed", "20");
            rsCol.Rows.Add("4", "2", "Value", "PV", "0.0", "60");
            // Clearing the cache and loading twice checks that a reload after a clear gives
            // exactly one row and one column, with no duplicates.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("", p.ClearCache());
                Assert.Equal("", p.theGridRowGroup.SetGridRow(rsRow));
                Assert.Equal("", p.theGridColumnGroup.SetGridColumn(rsCol));
                Assert.Single(p.theGridRowGroup.dicGridRow);
                Assert.Single(p.theGridColumnGroup.dicGridColumn);
            }

            DataTable rsForms = new DataTable("Forms");
            rsForms.Columns.Add("FID");
            rsForms.Rows.Add("5"); rsForms.Rows.Add("6");
            // A flag array with no slot set still loads forms 5 and 6.
            Assert.Equal("", p.theFormGroup.SetForms(rsForms, Flags(11)));
            rsForms.Rows.RemoveAt(1);
            Assert.Equal("", p.theFormGroup.SetForms(rsForms, Flags(11, 10)));   // form 6 is no longer in the table
            // Only form 5 remains in dicForm.
            Assert.Equal(new[] { "5" }, p.theFormGroup.dicForm.Keys);
        }

        [Fact]
        public void RunTimeTIDs_EachFormListsOnlyTheTagsOfItsOwnGrids()
        {
            ProjInfo p = Project();
            DataTable rsForms = new DataTable("Forms");
            rsForms.Columns.Add("FID");
            rsForms.Rows.Add("5"); rsForms.Rows.Add("6");
            Assert.Equal("", p.theFormGroup.SetForms(rsForms, Flags(11)));
            // Grid 2 is attached to form 5 directly through dicGridDisplay, and form 6 gets no
            // grid.
            p.theGridDisplayGroup.dicGridDisplay.Add("2", new GridDisplay { GridID = 2, FID = 5 });
            DataTable rsRow = new DataTable("GridRow"), rsCol = new DataTable("GridColumn");
            foreach (string s in new[] { "RowID", "GridID", "TID", "RowTitle", "RowHeight" }) rsRow.Columns.Add(s);
            foreach (string s in new[] { "ColID", "GridID", "FieldName", "ColumnTitle", "Format", "ColumnWidth" }) rsCol.Columns.Add(s);
            // Grid 2 has one row with TID 0 and one row for tag 3.
            rsRow.Rows.Add("1", "2", "0", "Name", "20"); rsRow.Rows.Add("2", "2", "3", "Feed", "20");
            rsCol.Rows.Add("3", "2", "Name", "Tag", "", "60"); rsCol.Rows.Add("4", "2", "Value", "PV", "0.0", "60");
            Assert.Equal("", p.theGridRowGroup.SetGridRow(rsRow));
            Assert.Equal("", p.theGridColumnGroup.SetGridColumn(rsCol));
            // Collects the TIDs of each form's grid rows. Form 5 gets 3, because the TID 0 row
            // adds nothing, form 6 gets an empty list, and the project-wide list is also 3.
            Assert.Equal("", p.SetRunTimeTIDs());
            Assert.Equal("3", p.theFormGroup.dicForm["5"].RunTimeTIDs);
            Assert.Equal("", p.theFormGroup.dicForm["6"].RunTimeTIDs);
            Assert.Equal("3", p.RunTimeTIDs);
        }

        [Fact]
        public void ChangedColumnsLoad_KeepsColumnsNotFlagged()
        {
            ProjInfo p = Project();
            // Only Description is flagged: TagName and LowLimit of tag 3 stay as loaded.
            Assert.Equal("", p.theTagGroup.SetTags(Tags(new object[] { 3, "XXX", "New text", 0.0 }), Flags(80, 1)));
            // Only the flagged Description takes the new text. LowLimit keeps 10.0, which reads
            // back as "10".
            Assert.Equal("New text", Text(p, "TAGS", "Description", "3"));
            Assert.Equal("FIC101", Text(p, "TAGS", "TagName", "3"));
            Assert.Equal("10", Text(p, "TAGS", "LowLimit", "3"));
        }
    }
}
