/*
 * Exercises the project database layer without a usable server. It checks the bulk-insert format
 * text built from the Journals schema, and how it agrees with the hand-written Tags formats. It
 * checks the lock file passed between two threads, and a connection attempt that fails first on a
 * missing data file and then inside the attach step. It also checks a run-info timestamp that
 * gives up. The class shares the "AppContentBase statics" collection, so it never runs alongside
 * other classes that touch those statics. Each test that writes files makes its own temporary
 * folder and deletes it.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // SQL Server project database layer: format text, lock files, and the connection path up
    // to the step the platform refuses.
    [Collection("AppContentBase statics")]
    public class ProjectDatabaseTests
    {
        /// <summary>
        /// The GUID in the name keeps the folders of separate tests and runs apart.
        /// </summary>
        static string NewTempDir()
        {
            string s = Path.Combine(Path.GetTempPath(), "wr_db_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        [Fact]
        public void BulkFormat_ListsTheTableFieldsInOrderWithTheirTypes()
        {
            // Field names and type names come back in text-table order. Passing all the fields on
            // makes the format list every column.
            string sErr = AOLSystemHelper.GetTextTableFlds("Journals", out string[] arrTypes, out string[] arrFields);
            Assert.Equal("", sErr);
            sErr = SQLDBUtils.GetSQLSchemaForConfigTableBulkInsert("Journals", ";", arrFields, true, out string sFormat);
            Assert.Equal("", sErr);
            // The layout is a version line, then the column count, then one line per field.
            // Because the text ends in CRLF, the split leaves an empty last element.
            string[] arrLine = sFormat.Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal("12.0", arrLine[0]);
            Assert.Equal(arrFields.Length.ToString(), arrLine[1]);
            for (int i = 0; i < arrFields.Length; i++)
            {
                // Per column, the split gives host order [0], type [1], length [3], terminator
                // [4], server column [5], name [6] and collation [7]. Field i is on arrLine[2+i].
                string[] arrCol = arrLine[2 + i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                AOLFieldInfo xField = AOLSystemHelper.dicAOLTableInfo["JOURNALS"].dicAOLFieldInfo[arrFields[i].ToUpper()];
                Assert.Equal((i + 1).ToString(), arrCol[0]);
                Assert.Equal("SQLNCHAR", arrCol[1]);
                Assert.Equal(xField.ColumnNumberInTextTable.ToString(), arrCol[5]);
                Assert.Equal(arrFields[i], arrCol[6]);
                // Text columns carry the collation, numbers none.
                Assert.Equal(arrTypes[i] == "Text" || arrTypes[i] == "LongChar" ? "SQL_Latin1_General_CP1_CI_AS" : "\"\"", arrCol[7]);
                // SQLNCHAR data is two bytes per character, so each terminator character is
                // followed by \0. Every field ends in ";", except the last, which ends the row
                // with CR LF.
                Assert.Equal(i == arrFields.Length - 1 ? "\"\\r\\0\\n\\0\"" : "\";\\0\"", arrCol[4]);
            }
            Assert.Equal("", arrLine[2 + arrFields.Length]);
            // Server columns count from 1 (0 would skip the field) and agree with the hand-written textTags formats.
            Assert.Equal("1", arrLine[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[5]);
            string[] arrHand = new string[3];
            SQLDBUtils.GetSQLSchemaForTextTagsBulkInsert(";", out arrHand[0]);
            SQLDBUtils.GetSQLSchemaForTimespanBulkInsert(";", out arrHand[1]);
            SQLDBUtils.GetSQLSchemaForRenameDataSourceBulkInsert(";", out arrHand[2]);
            // Skips the version and count lines of each hand-written format and leaves out TID.
            // For each remaining column, it builds a one-field Tags format and compares its server
            // column number with the hand-written one.
            foreach (string[] arrCol in arrHand.SelectMany(f => f.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(2))
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(c => c[6] != "TID"))
            {
                Assert.Equal("", SQLDBUtils.GetSQLSchemaForConfigTableBulkInsert("Tags", ";", new[] { arrCol[6] }, true, out sFormat));
                Assert.Equal(arrCol[5], sFormat.Split(new[] { "\r\n" }, StringSplitOptions.None)[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[5]);
            }
            // Host lengths in bytes by type: autonumber 24, smallint 14, a 255-character name 510, the
            // model reference kept by name (50 characters) after its MID2 id column.
            Assert.Equal(new[] { "AutoID 24 1", "Name 510 2", "ID 14 3", "MID 100 5" }, new[] { 2, 3, 4, 5 }.Select(i =>
                string.Join(" ", new[] { 6, 3, 5 }.Select(j => arrLine[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[j]))));

            // An unknown field is named in the error, and no partial format is returned.
            sErr = SQLDBUtils.GetSQLSchemaForConfigTableBulkInsert("Journals", ";", new[] { "NoSuchField" }, true, out sFormat);
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.FieldNameIsNotRecognizedForTable, "NoSuchField", "Journals"), sErr);
            Assert.Equal("", sFormat);
        }

        [Fact]
        public void Lock_SecondTakerIsRefusedWhileTheFirstHoldsIt()
        {
            string sDir = NewTempDir();
            string sDataFile = Path.Combine(sDir, "Plant_VarsData.mdf");
            // The lock file sits beside the data file, with the same base name and the extension
            // .lck.
            string sLock = VarListDBUtils.DataFilePathNameToLockFilePathName(sDataFile);
            Assert.Equal(Path.Combine(sDir, "Plant_VarsData.lck"), sLock);

            Assert.Equal("", VarListDBUtils.ObtainLock(sLock, out bool bFirst));
            Assert.True(bFirst);
            bool bSecond = true;
            // The second taker runs on its own thread because ObtainLock waits, rather than
            // failing, while the lock is held.
            Thread waiter = new Thread(() => VarListDBUtils.ObtainLock(sLock, out bSecond));
            waiter.Start();
            Assert.False(waiter.Join(300));                 // waits while the lock is held
            // Unlocking takes the data file name, which is mapped to the same lock file as above.
            // This frees the waiter.
            Assert.Equal("", VarListDBUtils.UnlockVarListDB(sDataFile));
            Assert.True(waiter.Join(5000));
            Assert.True(bSecond);                           // and takes the lock once it is freed
            Assert.True(File.Exists(sLock));
            // This second unlock releases the lock the waiter took, and the lock file is removed.
            Assert.Equal("", VarListDBUtils.UnlockVarListDB(sDataFile));
            Assert.False(File.Exists(sLock));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Connect_ByProjectAndDataFile_EndsInTheRefusedPlatformStep()
        {
            string sDir = NewTempDir();
            string sDataFile = Path.Combine(sDir, "Plant_VarsData.mdf");
            // With no data file yet, the attempt stops at the existence check and leaves the
            // connection null.
            string sErr = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName("Plant", sDataFile, out SqlConnection cn);
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sDataFile), sErr);

            // An empty file is enough to pass the existence check, so the attempt goes on to the
            // attach step.
            File.WriteAllText(sDataFile, "");
            sErr = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName("Plant", sDataFile, out cn);
            Assert.Null(cn);
            // The attach step asks whether the user is LocalSystem (WindowsIdentity.User), which
            // Mono does not implement; the code's own error text carries each routine on the way.
            Assert.Contains("Routine=NetUtils.Boolean IsCurrentUserLocalSystem()", sErr);
            Assert.Contains("Routine=SQLDBUtils.System.String AttachDB(", sErr);
            Assert.Contains("Routine=SQLDBUtils.System.String ConnectToDBByProjectNameDataFilePathName(", sErr);
            Directory.Delete(sDir, true);

            // With no run-info connection, setting a timestamp gives up waiting and returns an error.
            var xSet = System.Threading.Tasks.Task.Run(() => RunInfoDBUtils.SetTimeStamp("LastRun"));
            Assert.True(xSet.Wait(20000));
            Assert.Contains("Routine=RunInfoDBUtils.System.String SetTimeStamp(", xSet.Result);
        }
    }
}
