/*
 * Loads a client configuration cache from a temporary copy of a folder of table files through
 * Example.Program. It then checks the tag and variable groups the cache holds, a sorted
 * tag-definition query, an incremental update driven by file write times, the consistency report
 * and the error for an unknown table. Each test works on its own fresh copy, so edits to the table
 * files in one test never reach another. The class is in the same named collection as the engine
 * tests because both touch AppContentBase statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using WelraRel;
using WelraRel.Services;
using Xunit;

namespace WelraRel.Tests
{
    // Client configuration cache: ClientAppContent filled from the configuration service
    // stand-in over a folder of table files (as `Example.exe client|check <folder>`).
    [Collection("AppContentBase statics")]
    public class ClientTests
    {
        /// <summary>
        /// CallerFilePath gives this source file's path at compile time, so the sample folder is
        /// found beside the test source whatever the working directory is.
        /// </summary>
        static string CopyToTemp([CallerFilePath] string sThisFile = "")
        {
            string sFrom = Path.Combine(Path.GetDirectoryName(sThisFile), "Data", "Client", "Plant");
            // A new GUID folder per call keeps the tests apart, since several of them rewrite
            // Tags.txt in their copy.
            string sTo = Path.Combine(Path.GetTempPath(), "j5_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sTo);
            // Only the top-level files are copied; the client sample is a flat folder of table
            // files.
            foreach (string s in Directory.GetFiles(sFrom)) File.Copy(s, Path.Combine(sTo, Path.GetFileName(s)));
            return sTo;
        }

        [Fact]
        public void CompleteTagUpdate_ThenTagDefinitionRead()
        {
            string sFolder = CopyToTemp();
            Assert.Equal("", Example.Program.LoadClient(sFolder, out ClientAppContent xClient, out IAOLConfig xConfig));
            TagGroup xTags = xClient.TheProjInfo.theTagGroup;
            Assert.Equal(6, xTags.dicTag.Count);
            Assert.Equal("Feed flow", xTags.dicTag["1"].Description.GetStringValue());
            Assert.Equal(500.0, xTags.dicTag["4"].UpperLimit.GetDoubleValue());   // the whole definition, not only the tag list
            Assert.Equal(2, xClient.TheProjInfo.theVarGroup.dicVar.Count);

            // The tag definitions are asked for sorted by tag name, for every tag type, with the
            // filter "*". The IDs come back as one semicolon-joined string, and RemoveEmptyEntries
            // drops any empty piece, such as one after a trailing separator.
            Assert.Equal("", xClient.GetTagDef(xConfig, "", AOLSystemHelper.GetOrderIndex("Tags", "TagName"), (short)TagTypeEnum.All, "*", out string sTIDs));
            Assert.Equal(new[] { "5", "6", "1", "2", "3", "4" }, sTIDs.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void IncrementalRead_OnlyWhatChangedSinceTheLastTimestamp()
        {
            string sFolder = CopyToTemp();
            Assert.Equal("", Example.Program.LoadClient(sFolder, out ClientAppContent xClient, out IAOLConfig xConfig));
            Tag xTag = xClient.TheProjInfo.theTagGroup.dicTag["1"];
            // The change is made only in memory, not in the file, so the next update can show
            // whether anything was resent.
            xTag.Description.TheValue = "kept";
            Assert.Equal("", xClient.CompleteTagUpdate(xConfig, ""));     // nothing changed: nothing sent
            Assert.Equal("kept", xTag.Description.GetStringValue());

            string sFile = Path.Combine(sFolder, "Tags.txt");
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("Feed flow", "Feed flow to column"));
            // Moving the write time a minute ahead makes sure the file looks newer than the last
            // read, even when the edit lands in the same clock tick as the load.
            File.SetLastWriteTime(sFile, DateTime.Now.AddMinutes(1));
            Assert.Equal("", xClient.CompleteTagUpdate(xConfig, ""));
            Assert.Equal("Feed flow to column", xClient.TheProjInfo.theTagGroup.dicTag["1"].Description.GetStringValue());
        }

        [Fact]
        public void ConsistencyCheck_ReportsDanglingTagAndCyclicFormula()
        {
            Assert.Equal("", Example.Program.CheckConfiguration(CopyToTemp(), out string sReport));
            Assert.Contains("OverrideTag 7 is not in Tags", sReport);
            Assert.Contains(AOLLocalization.Properties.Resources.FormulasCannotBeSimplifiedFurtherCyclicReferenceIsFound, sReport);
        }

        [Fact]
        public void ConsistencyCheck_NamesTheFormulaTagWithAnUnknownTagID()
        {
            string sFolder = CopyToTemp(), sFile = Path.Combine(sFolder, "Tags.txt");
            // Swapping in ID 99 leaves the formula tag FSUM pointing at a tag ID that is not in
            // the table.
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("[1]+[2]", "[1]+[99]"));
            Example.Program.CheckConfiguration(sFolder, out string sReport);
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.ProblemEncounteredWhileCheckingFormulaTagErr, "FSUM") + string.Format(AOLLocalization.Properties.Resources.TagIDNotRecognized, "99"), sReport);
        }

        [Fact]
        public void UnknownTable_GivesTheErrorText()
        {
            Assert.Equal("", Example.Program.LoadClient(CopyToTemp(), out ClientAppContent xClient, out IAOLConfig xConfig));
            string sErr = xClient.GetWholeTable(xConfig, "NoSuchTable");
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.DicCfgTimeStampIndexDoesNotContainKey, "NoSuchTable"), sErr);
        }
    }
}
