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
    // J10 project dumps and migration, J11 project files and folders.
    [Collection("AppContentBase statics")]
    public class ProjectFilesTests
    {
        static string NewTempDir()
        {
            string s = Path.Combine(Path.GetTempPath(), "wr_files_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        const string Header = "Version=38.0\tDelimiter=;\tCulture=en-US\r\n";
        static readonly string[] Tables = { "Sections", "SigTIDMIDs", "GridRow", "GridColumn" };

        static string PutDump(string sDump, string[] arrTable, string sDir, out int[] arrCount, out string[] arrFlds)
        {
            arrCount = new int[arrTable.Length];
            return FileFolderUtils.PutWholeDump("", sDir, arrTable, sDump, ";", "38.0", CultureInfo.CurrentCulture.ToString(),
                out arrFlds, ref arrCount, out string sModel, out var lstMoved, out bool bCurVer, out bool bAddMID,
                out bool bSplit, out int iBuild);
        }

        [Fact]
        public void Dump_SplitsIntoTableFiles_AndUndumpPutsThemBack()
        {
            string sDir = NewTempDir();
            string sDump = Header + "\r\nTable-Sections\r\n\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"\r\n";
            Assert.Equal("", PutDump(sDump, Tables, sDir, out int[] arrCount, out string[] arrFlds));
            Assert.Equal(2, arrCount[0]);
            Assert.Equal("SecID;SecName", arrFlds[0]);
            Assert.Equal("\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"\r\n", File.ReadAllText(Path.Combine(sDir, "Sections.txt")));

            string[] arrTable = { "Sections" };
            Assert.Equal("", FileFolderUtils.GetWholeDump(38.0f, sDir, ref arrTable, ";", out string sBack));
            Assert.Contains("Table-Sections\r\n\"SecID\";\"SecName\"\r\n1;\"Feed\"\r\n2;\"Reactor\"", sBack);
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Dump_WithATableNotInTheProject_IsRefused()
        {
            string sDir = NewTempDir();
            string sDump = Header + "\r\nTable-Bogus\r\n\"A\";\"B\"\r\n1;2\r\n";
            string sErr = PutDump(sDump, Tables, sDir, out int[] arrCount, out string[] arrFlds);
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, "Bogus"), sErr);
            Assert.False(File.Exists(Path.Combine(sDir, "Bogus.txt")));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void CleanUp_RemovesOnlyFilesPastTheAgeThatMatchAPattern()
        {
            string sDir = NewTempDir();
            AppContentBase.ProjectName = "CleanUpTest";
            AppContentBase.ProjectPath = sDir;
            string sLogs = Path.Combine(sDir, "Logs");
            Directory.CreateDirectory(sLogs);
            foreach (string s in new[] { "old.log", "old.txt", "new.log" }) File.WriteAllText(Path.Combine(sLogs, s), "x");
            File.SetLastWriteTime(Path.Combine(sLogs, "old.log"), DateTime.Now.AddDays(-2));
            File.SetLastWriteTime(Path.Combine(sLogs, "old.txt"), DateTime.Now.AddDays(-2));
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Path.Combine(RegUtils.GetKeyPathAspenOnLineInternalVersion(), "CleanUp")))
            {
                k.SetValue("RelativePath", "Logs");
                k.SetValue("FileNameFilters", "*.log");
                k.SetValue("AgeThresholdInMinutes", 1440, RegistryValueKind.DWord);     // one day
            }
            Assert.Equal("", FileFolderUtils.GetCleanUpInfoFromRegistry());
            List<FileCleanUpInfo> lstRule = FileFolderUtils.m_dicCustomConfig.Values.OfType<FileCleanUpInfo>().ToList();
            Assert.Equal(1.0, Assert.Single(lstRule).Age, 6);
            Assert.Equal("", FileFolderUtils.CleanUpFiles(Path.Combine(sDir, "CleanUp.log"), lstRule,
                new List<string>(), new List<short>(), new List<short>()));
            Assert.Equal(new[] { "new.log", "old.txt" }, Directory.GetFiles(sLogs).Select(Path.GetFileName).OrderBy(s => s).ToArray());
            Directory.Delete(sDir, true);
        }
    }
}
