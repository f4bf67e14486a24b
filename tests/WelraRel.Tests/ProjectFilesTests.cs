/*
 * Drives the project dump round trip: PutWholeDump splits a delimited dump text into one file per
 * table in a folder and reports row counts and field lists per table, and GetWholeDump reads those
 * files back into one dump text. Older dumps are migrated on the way in: Setup values and model
 * signals are moved, and the build number and model name come back through out parameters. Other
 * tests cover project-name length limits, process snapshot diffs and file clean-up driven by the
 * registry. The clean-up test sets the static AppContentBase.ProjectName and ProjectPath, which is
 * why the class belongs to the AppContentBase statics collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Project dumps and migration, project files and folders.
    [Collection("AppContentBase statics")]
    public class ProjectFilesTests
    {
        static string NewTempDir()
        {
            string s = Path.Combine(Path.GetTempPath(), "wr_files_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>
        /// The first line of a dump gives the version, the field delimiter and the culture,
        /// separated by tabs.
        /// </summary>
        const string Header = "Version=38.0\tDelimiter=;\tCulture=en-US\r\n";
        /// <summary>
        /// PutWholeDump fills arrCount and arrFlds in the order of this array, so Sections is index
        /// 0.
        /// </summary>
        static readonly string[] Tables = { "Sections", "SigTIDMIDs", "GridRow", "GridColumn" };

        /// <summary>
        /// Wraps PutWholeDump with an empty first argument and the current culture name, and
        /// discards the migration outputs; arrCount is sized to the table list before it is passed
        /// by ref.
        /// </summary>
        static string PutDump(string sDump, string[] arrTable, string sDir, out int[] arrCount, out string[] arrFlds, string sVer = "38.0")
        {
            arrCount = new int[arrTable.Length];
            return FileFolderUtils.PutWholeDump("", sDir, arrTable, sDump, ";", sVer, CultureInfo.CurrentCulture.ToString(),
                out arrFlds, ref arrCount, out string sModel, out var lstMoved, out bool bCurVer, out bool bAddMID,
                out bool bSplit, out int iBuild);
        }

        [Fact]
        public void Dump_SplitsIntoTableFiles_AndUndumpPutsThemBack()
        {
            string sDir = NewTempDir();
            // After the header and a blank line, each table starts with Table-<name>, followed by
            // a quoted field-name row and then its data rows.
            string sDump = Header + "\r\nTable-Sections\r\n\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"\r\n";
            Assert.Equal("", PutDump(sDump, Tables, sDir, out int[] arrCount, out string[] arrFlds));
            // The count covers the two data rows, not the field-name row.
            Assert.Equal(2, arrCount[0]);
            // Field names come back unquoted and joined by the delimiter.
            Assert.Equal("SecID;SecName", arrFlds[0]);
            // The table file keeps the field-name row and the data rows exactly as they appeared
            // in the dump.
            Assert.Equal("\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"\r\n", File.ReadAllText(Path.Combine(sDir, "Sections.txt")));

            string[] arrTable = { "Sections" };
            // GetWholeDump takes the version as a float and the tables to read by ref, and
            // rebuilds the dump text from the table files.
            Assert.Equal("", FileFolderUtils.GetWholeDump(38.0f, sDir, ref arrTable, ";", out string sBack));
            Assert.Contains("Table-Sections\r\n\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"", sBack);
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Dump_OfVersion11_1_WithNoHeader_KeepsItsFirstTable()
        {
            string sDir = NewTempDir();
            // An 11.1 dump has no header line and starts directly with its first table, which
            // still has to be read as a table rather than taken for a header.
            string sDump = "Table-Sections\r\n\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n";
            Assert.Equal("", PutDump(sDump, Tables, sDir, out int[] arrCount, out string[] arrFlds, "11.1"));
            Assert.Equal("SecID;SecName", arrFlds[0]);
            Assert.Equal(1, arrCount[0]);
            Assert.Equal("\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n", File.ReadAllText(Path.Combine(sDir, "Sections.txt")));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Dump_WithATableNotInTheProject_IsRefused()
        {
            string sDir = NewTempDir();
            string sDump = Header + "\r\nTable-Bogus\r\n\"A\";\"B\"\r\n1;2\r\n";
            string sErr = PutDump(sDump, Tables, sDir, out int[] arrCount, out string[] arrFlds);
            // The error starts with the unknown-table message naming Bogus, and no file is written
            // for that table.
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, "Bogus"), sErr);
            Assert.False(File.Exists(Path.Combine(sDir, "Bogus.txt")));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Migrate_FromAnOldVersion_SplitsModelSignalsAndMovesSetupValues()
        {
            string sDir = NewTempDir();
            Assert.Equal("", AOLSystemHelper.InitializeSchema());
            // An old-style dump: Setup carries ScrInit and a BuildNumber entry inside
            // Miscellaneous, Models names one model, and SigTIDs lists three signals.
            string sDump = Header + "\r\nTable-Setup\r\n\"ProjectName\";\"ScrInit\";\"Miscellaneous\"\r\n\"P\";\"init.scr\";\"BuildNumber:230\"\r\n"
                + "\r\nTable-Models\r\n\"ModelName\";\"APRunType\";\"RunModelInRTOMode\"\r\n\"Plant.bkp\";2;1\r\n"
                + "\r\nTable-CaseScripts\r\n\"AutoID\";\"Name\";\"MID\"\r\n1;\"S1\";1\r\n"
                + "\r\nTable-SigTIDs\r\n\"SigName\";\"Description\";\"TID\"\r\n\"SigApoStatus\";\"s\";11\r\n\"SigApoElapTime\";\"e\";12\r\n\"SigLastRun\";\"r\";13\r\n";
            string[] arrTable = { "Setup", "Models", "CaseScripts", "SigTIDs", "SigTIDMIDs", "GridRow", "GridColumn" };
            int[] arrCount = new int[arrTable.Length];
            // The dump is put with version 36.0 and culture en-US, so it goes through the
            // migration that the assertions below check.
            Assert.Equal("", FileFolderUtils.PutWholeDump("", sDir, arrTable, sDump, ";", "36.0", "en-US", out string[] arrFlds, ref arrCount,
                out string sModel, out var lstMoved, out bool bCurVer, out bool bAddMID, out bool bSplit, out int iBuild));
            // The build number is parsed out of the Miscellaneous text BuildNumber:230.
            Assert.Equal(230, iBuild);
            Assert.True(bSplit);
            // The model name is taken from the ModelName field of the Models table.
            Assert.Equal("Plant.bkp", sModel);
            // Each moved item is a field and value pair taken out of Setup; here there is just
            // one, ScrInit with init.scr.
            Assert.Equal("ScrInit=init.scr", string.Join(",", lstMoved.Select(t => t.Item1 + "=" + t.Item2)));
            // After the move, the Setup field list no longer contains ScrInit.
            Assert.Equal("ProjectName;Miscellaneous", arrFlds[0]);
            // The model-wise signal moves to SigTIDMIDs under the model, the retired one is dropped.
            Assert.Equal(new[] { 1, 1 }, new[] { arrCount[3], arrCount[4] });
            // SigTIDs keeps SigApoStatus as its last row.
            Assert.EndsWith("\"SigApoStatus\";\"s\";11", File.ReadAllText(Path.Combine(sDir, "SigTIDs.txt")));
            // The moved row gains the model name after the signal name, and its TID is written
            // quoted.
            Assert.EndsWith("\"SigApoElapTime\";\"Plant.bkp\";\"e\";\"12\"", File.ReadAllText(Path.Combine(sDir, "SigTIDMIDs.txt")));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void NamesAndPIDFiles_FollowTheProjectRules()
        {
            // A name whose database names pass 128 characters is refused with the count to remove.
            Assert.Equal("", ProjectUtils.CheckProjectNameLengthForNewProject("Plant"));
            // The derived length is computed separately so that the expected shortfall, nLength -
            // 128, can be built into the expected message.
            Assert.Equal("", ProjectUtils.GetDBNameULengthBasedOnProjectNameOnly(new string('P', 120), out int nLength));
            Assert.StartsWith("Project name (" + new string('P', 120) + ") is too long.  Please shorten it by " + (nLength - 128) + " characters.",
                ProjectUtils.CheckProjectNameLengthForNewProject(new string('P', 120)));

            // A process is new when the after snapshot lists it and the before one does not, and it is watched for the model type.
            string sDir = NewTempDir();
            string sBefore = Path.Combine(sDir, "b.txt"), sAfter = Path.Combine(sDir, "a.txt");
            // Before snapshot: PID 7, an ASPENEDR process for M.edr.
            var dic = new Dictionary<int, ATProcessInfo> { { 7, new ATProcessInfo("ASPENEDR", 7, "u", "M.edr", "") } };
            Assert.Equal("", ATProcessInfo.DicToFile(dic, sBefore));
            dic.Add(8, new ATProcessInfo("ASPENEDR", 8, "u", "M.edr", ""));
            dic.Add(9, new ATProcessInfo("ASPENPLUS", 9, "u", "M.edr", ""));
            // The after snapshot adds PID 8 of the same kind and PID 9, which runs ASPENPLUS.
            Assert.Equal("", ATProcessInfo.DicToFile(dic, sAfter));
            // PID 7 is in both snapshots and PID 9 is not an EDR process, so for the EDR model
            // type PID 8 is the only new one.
            Assert.Equal("", ATProcessInfo.DiffProcessFiles("", "M.edr", sBefore, sAfter, ModelTypeEnum.EDR, APlusRunType.SM, out var dicNew));
            Assert.Equal(new[] { 8 }, dicNew.Keys.ToArray());
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void CleanUp_RemovesOnlyFilesPastTheAgeThatMatchAPattern()
        {
            string sDir = NewTempDir();
            // Clean-up rules are resolved against ProjectPath, so the Logs folder created below is
            // the one the rule reaches.
            AppContentBase.ProjectName = "CleanUpTest";
            AppContentBase.ProjectPath = sDir;
            string sLogs = Path.Combine(sDir, "Logs");
            Directory.CreateDirectory(sLogs);
            foreach (string s in new[] { "old.log", "old.txt", "new.log" }) File.WriteAllText(Path.Combine(sLogs, s), "x");
            // Two files are aged two days, past the one-day threshold; new.log keeps the current
            // time.
            File.SetLastWriteTime(Path.Combine(sLogs, "old.log"), DateTime.Now.AddDays(-2));
            File.SetLastWriteTime(Path.Combine(sLogs, "old.txt"), DateTime.Now.AddDays(-2));
            // The CleanUp key under the internal-version key holds one rule: a folder relative to
            // the project, a file pattern and an age in minutes.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Path.Combine(RegUtils.GetKeyPathAspenOnLineInternalVersion(), "CleanUp")))
            {
                k.SetValue("RelativePath", "Logs");
                k.SetValue("FileNameFilters", "*.log");
                k.SetValue("AgeThresholdInMinutes", 1440, RegistryValueKind.DWord);     // one day
            }
            // GetCleanUpInfoFromRegistry loads the rule into m_dicCustomConfig, where the next
            // line reads it back as a FileCleanUpInfo.
            Assert.Equal("", FileFolderUtils.GetCleanUpInfoFromRegistry());
            List<FileCleanUpInfo> lstRule = FileFolderUtils.m_dicCustomConfig.Values.OfType<FileCleanUpInfo>().ToList();
            // 1440 minutes come back as an Age of 1.0, so the age is held in days.
            Assert.Equal(1.0, Assert.Single(lstRule).Age, 6);
            // The first argument names the clean-up's own log file; the three lists are passed
            // empty.
            Assert.Equal("", FileFolderUtils.CleanUpFiles(Path.Combine(sDir, "CleanUp.log"), lstRule,
                new List<string>(), new List<short>(), new List<short>()));
            // old.log goes because it is both old and matches *.log; old.txt stays because it
            // doesn't match the pattern; new.log stays because it is younger than a day.
            Assert.Equal(new[] { "new.log", "old.txt" }, Directory.GetFiles(sLogs).Select(Path.GetFileName).OrderBy(s => s).ToArray());
            Directory.Delete(sDir, true);
        }
    }
}
