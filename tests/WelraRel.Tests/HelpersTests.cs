/*
 * Exercises the library's stand-alone helpers. It covers wildcard filters, quoted splitting and
 * fuzzy name matching; en-US number parsing under a German culture; time stamp parsing, rounding
 * and unit conversion; shell sort and binary search; quantiles and density clustering on a
 * normalised data set; quality letters; default names; run-log parsing; and the semicolon lines
 * built for import. Most helpers return an error text and give results through out parameters, so
 * each call is checked for "" before its results are read. Only the culture test changes shared
 * state, and it restores that state in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Text, time, number and data helpers.
    public class HelpersTests
    {
        [Fact]
        public void Strings_FilterWithWildcards_SplitKeepsQuotedDelimiter_FuzzyMatch()
        {
            // * becomes .* and ? becomes a single ., the dot is escaped, and the whole pattern is
            // anchored at both ends.
            Assert.Equal("", StringUtils.FilterToPattern("FEED*.T?", out string sPattern));
            Assert.Equal("^FEED.*\\.T.$", sPattern);
            // The test expects a match for a name that starts with other text and differs in case,
            // so the filter check is not a case-sensitive match of the whole name; the extra X in
            // FEED.TIX must still fail.
            Assert.True(StringUtils.IsVarNamesMatchFilter("Root.feed_1.TI", sPattern));
            Assert.False(StringUtils.IsVarNamesMatchFilter("PROD.TI", sPattern));
            Assert.False(StringUtils.IsVarNamesMatchFilter("FEED.TIX", sPattern));

            // The delimiter inside double quotes does not split, and the quotes stay in the word.
            Assert.Equal("", StringUtils.SplitEx("a;\"b;c\";d", ";", out string[] arrWord));
            Assert.Equal(new[] { "a", "\"b;c\"", "d" }, arrWord);

            Assert.Equal("", StringUtils.FuzzyComparison("Feed Temp", new List<string> { "PROD-TEMP", "FEED-TEMP" },
                out int idx, out MatchTypeEnum iMatch));
            // Index 1 is FEED-TEMP, which matches Feed Temp only once case, hyphens and blanks are
            // ignored.
            Assert.Equal((1, MatchTypeEnum.MatchByIgnoreHyphenAndBlank), (idx, iMatch));
        }

        [Fact]
        public void Strings_EnUSParsingHoldsUnderAnotherCulture()
        {
            CultureInfo xSaved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE the comma is the decimal mark, so the en-US parser must still read
                // "1,234.5" as 1234.5, while the culture parser reads "1,5" as 1.5.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("", StringUtils.StringInEnUSToDouble("1,234.5", out double dValue));
                Assert.Equal(1234.5, dValue);
                Assert.Equal("", StringUtils.StringToDouble("1,5", out dValue));
                Assert.Equal(1.5, dValue);
                Assert.NotEqual("", StringUtils.StringInEnUSToFloat("abc", out float _));

                // A data set file has point decimals whatever the culture.
                string sCsv = Path.GetTempFileName();
                File.WriteAllText(sCsv, "Case,T\r\nc1,5.5\r\n");
                // The second argument is the number of leading columns that hold keys (Case here),
                // so the first value of the point with key 0 is T = 5.5.
                Assert.Equal("", AOLDataSet.CsvFileToDataSet(sCsv, 1, out AOLDataSet xDataSet));
                File.Delete(sCsv);
                Assert.Equal(5.5f, xDataSet.m_dicKeyDataPoint[0].m_lstValue[0]);
            }
            finally { Thread.CurrentThread.CurrentCulture = xSaved; }
        }

        [Fact]
        public void Time_FolderStampParsesFormatsRoundsAndConvertsUnits()
        {
            // Underscores and hyphens separate the weekday, date and time in this folder-stamp
            // form. The parsed double is an OLE date, read back as a DateTime.
            Assert.Equal("", AOLTime.StringToTime("Wed_Sep-05-2007_11-56-31", out double dTime));
            Assert.Equal("Sep-05-2007 11:56:31", AOLTime.AOLTimeStampEnUS(DateTime.FromOADate(dTime)));
            // At 31 seconds past the minute, rounding up to the next minute gives that minute plus
            // one, with the seconds zeroed.
            Assert.Equal("", AOLTime.DoubleToDateTime(dTime, DoubleToDateTimeOptionEnum.RoundUpToNextMinute, out DateTime dt));
            Assert.Equal(new DateTime(2007, 9, 5, 11, 57, 0), dt);

            // 36 hours is 36/24 = 1.5 days; an unknown unit name gives an error text instead.
            Assert.Equal("", AOLTime.ConvertTimeToBeInDays(36, "Hours", out double dDays));
            Assert.Equal(1.5, dDays, 9);
            Assert.NotEqual("", AOLTime.ConvertTimeToBeInDays(1, "fortnights", out dDays));
        }

        [Fact]
        public void SortAndSearch_SortKeepsIndexes_SearchBetweenEntries()
        {
            double[] arrValue = { 5, 1, 4, 2 };
            int[] arrIndex = { 0, 1, 2, 3 };
            // The index array is reordered along with the values: 1 came from slot 1, 2 from slot
            // 3, 4 from slot 2 and 5 from slot 0.
            Assert.Equal("", AOLSort.ShellSortDoubles(ref arrValue, ref arrIndex));
            Assert.Equal(new double[] { 1, 2, 4, 5 }, arrValue);
            Assert.Equal(new[] { 1, 3, 2, 0 }, arrIndex);

            List<float> lstValue = new List<float> { 1, 3, 5, 7, 9 };
            // 6 lies between 5 (index 2) and 7 (index 3). The previous-entry search gives 2, the
            // next-entry search gives 3, and a value below the first entry gives -1.
            Assert.Equal("", AOLSort.BSearchForMatchOrPrevious(6f, lstValue, out int idx));
            Assert.Equal(2, idx);
            Assert.Equal("", AOLSort.BSearchForMatchOrNext(6f, lstValue, out idx));
            Assert.Equal(3, idx);
            Assert.Equal("", AOLSort.BSearchForMatchOrPrevious(0f, lstValue, out idx));
            Assert.Equal(-1, idx);
        }

        [Fact]
        public void Clustering_OutlierIsFoundAfterNormalisation_QuantileOfEvenList()
        {
            // The median of the ten values 1 to 10 falls between 5 and 6, so it is 5.5.
            Assert.Equal(5.5f, DataUtils.QuantileInplace(new float[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 0.5f).q);

            string sCsv = Path.GetTempFileName();
            // Eleven points lie on a short line (T 100 to 110, P 5.0 to 6.0), and one far point at
            // T 200, P 15 gets key 11 as the twelfth row.
            File.WriteAllText(sCsv, "Case,T,P\r\n" + string.Join("\r\n",
                Enumerable.Range(0, 11).Select(i => "c" + i + "," + (100 + i) + "," + (5 + i / 10.0).ToString(CultureInfo.InvariantCulture)))
                + "\r\nfar,200,15\r\n");
            Assert.Equal("", AOLDataSet.CsvFileToDataSet(sCsv, 1, out AOLDataSet xDataSet));
            File.Delete(sCsv);
            List<DataPoint> lstPoint = xDataSet.m_dicKeyDataPoint.Values.ToList();
            for (int j = 0; j < 2; j++)
            {
                // Each column is normalised on its own before the distances are built. Otherwise
                // T's larger spread would outweigh P's.
                Assert.Equal("", DataUtils.NormalizedTagValue(lstPoint.Select(p => p.m_lstValue[j]).ToList(), false, 1e-3f, 1e-3f, 1e-3f,
                    out List<float> lstNormalized));
                for (int i = 0; i < lstPoint.Count; i++) lstPoint[i].m_lstValue[j] = lstNormalized[i];
            }
            foreach (var a in xDataSet.m_dicKeyDataPoint)
                foreach (var b in xDataSet.m_dicKeyDataPoint.Where(b => b.Key != a.Key))
                    a.Value.m_dicFKeyDistance[b.Key] = (float)Math.Sqrt(a.Value.m_lstValue.Zip(b.Value.m_lstValue, (x, y) => (x - y) * (x - y)).Sum());
            // Core points are found first, with radius 0.5 and a minimum of 4. The border check
            // needs the finished set of core keys, so the two passes cannot be merged or swapped.
            foreach (DataPoint p in lstPoint) Assert.Equal("", p.IdentifyCorePoint(0.5, 4));
            var hsCore = new HashSet<int>(xDataSet.m_dicKeyDataPoint.Where(kv => kv.Value.m_DataPointType == DataPointTypeEnum.Core).Select(kv => kv.Key));
            foreach (DataPoint p in lstPoint) Assert.Equal("", p.IdentifyBorderPoint(0.5, 4, hsCore));

            // The far point ends up as an outlier, the middle of the line as a core point, and the
            // end of the line as a border point.
            Assert.Equal(DataPointTypeEnum.Outlier, xDataSet.m_dicKeyDataPoint[11].m_DataPointType);
            Assert.Equal(DataPointTypeEnum.Core, xDataSet.m_dicKeyDataPoint[5].m_DataPointType);
            Assert.Equal(DataPointTypeEnum.Border, xDataSet.m_dicKeyDataPoint[0].m_DataPointType);
        }

        [Fact]
        public void Qualities_LettersRoundTrip_SuspectFollowsTheCaller()
        {
            // Every code from 0 to 8 must survive the round trip to a letter and back; lowercase g
            // is not a known letter and gives -1.
            for (short q = 0; q <= 8; q++) Assert.Equal(q, QualUtils.QualC2Int(QualUtils.QualInt2C(q)));
            Assert.Equal(-1, QualUtils.QualC2Int("g"));
            Assert.Equal(1, QualUtils.GoodQual(QualUtils.QualC2Int("O")));
            Assert.Equal(0, QualUtils.GoodQual(QualUtils.QualC2Int("B")));
            // The same suspect input gives 0 when the caller passes 1 and 1 when the caller passes
            // 0, so the result depends on that flag.
            Assert.Equal("", QualUtils.CIMIOQual2AOLQual(Constants.CIMQual_Suspected, 1, out short iGood));
            Assert.Equal("", QualUtils.CIMIOQual2AOLQual(Constants.CIMQual_Suspected, 0, out short iBad));
            Assert.Equal(((short)0, (short)1), (iGood, iBad));
        }

        [Fact]
        public void DefaultNames_SkipTakenNamesIgnoringCase()
        {
            // Taken names are compared without case, so dcr-2 blocks DCR-2 and the next free
            // number is 3.
            Assert.Equal("", NameUtils.GetDefaultDCRunName(new List<string> { "DCR-1", "dcr-2" }, out string sName));
            Assert.Equal("DCR-3", sName);
            // Run is not in the list, so it is given back unchanged, with no number added.
            Assert.Equal("", NameUtils.GetDefaultName(new List<string> { "Plot1" }, "Run", false, out sName));
            Assert.Equal("Run", sName);
        }

        [Fact]
        public void RunLogs_BackupRunsComeFirstAndOtherClientsAreLeftOut()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "runlog_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // Each record is a stamped "Client n Running model" line followed by input and output
            // blocks. Every variable line holds name, value, type, unit and a tag name, which may
            // contain a blank.
            string Run(string sStamp, string sClient, string sValue) => "\r\n" + sStamp + " Client " + sClient + " Running ModelA\r\nInput Variables\r\n"
                + "FEED.T " + sValue + " TEMPERATURE C TI 101\r\nOutput Variables\r\nPROD.F 12.5 MASSFLOW kg/h FI201\r\n";
            // Asking for client 1 must leave out client 2's record in the same file, and it must
            // also pick up the earlier record from the .bak file.
            File.WriteAllText(Path.Combine(sDir, "RunLog_1.log"), Run("2024-03-02 10:00:00", "1", "101.5") + Run("2024-03-02 11:00:00", "2", "3") + "\r\n");
            File.WriteAllText(Path.Combine(sDir, "RunLog_1.bak"), Run("2024-03-01 10:00:00", "1", "99") + "\r\n");
            Assert.Equal("", RunLogUtils.GetRunLog(sDir, "1", out Dictionary<string, List<RunLog>> dicRunLog));
            // A last record whose input block runs to the end of the file is still kept, in the
            // run log and in an output file with no output block.
            string sLast = "\r\n2024-03-03 10:00:00 Client 3 Running ModelB\r\nInput Variables\r\nFEED.T 7 TEMPERATURE C TI 101";
            // This text has no trailing line break after its last input line.
            File.WriteAllText(Path.Combine(sDir, "RunLog_3.log"), sLast);
            Directory.CreateDirectory(Path.Combine(sDir, "OnLine", "OutputToFiles"));
            File.WriteAllText(Path.Combine(sDir, "OnLine", "OutputToFiles", "Run.txt"), sLast);
            Assert.Equal("", RunLogUtils.GetRunLog(sDir, "3", out Dictionary<string, List<RunLog>> dicLast));
            Assert.Equal(7, dicLast["MODELB"].Single().InputVariableList.Single().Value);
            Assert.Equal("", RunLogUtils.GetRunLogFromOutputToFiles(sDir, "3", out dicLast));
            Assert.Equal(7, dicLast["MODELB"].Single().InputVariableList.Single().Value);
            // The folder is deleted here, so the assertions below rest only on what dicRunLog
            // already holds.
            Directory.Delete(sDir, true);

            List<RunLog> lstRun = dicRunLog["MODELA"];
            // The backup record comes first because its time stamp is earlier, and model names are
            // keyed in upper case.
            Assert.Equal(new[] { 1, 2 }, lstRun.Select(r => r.TimeStamp.Day));
            RunLogVariableTagInfo xIn = lstRun[1].InputVariableList.Single();
            Assert.Equal(("FEED.T", 101.5, "TI 101"), (xIn.VariableName, xIn.Value, xIn.TagName));
            Assert.Equal("FI201", lstRun[1].OutputVariableList.Single().TagName);
        }

        [Fact]
        public void LineBuilders_LinesMatchTheirHeadingsAndQuotesAreReplaced()
        {
            TagForAODImport xTag = new TagForAODImport(ModelTypeEnum.UNKNOWN) { TagName = "TI101", UpperLimit = "500" };
            // With true, the heading has 19 fields; each tag line must have as many fields as its
            // heading, so a value can be found by its quoted column name.
            string[] arrHead = TagForAODImport.GetHeadingLineForAODImport(true).Split(';');
            string[] arrLine = xTag.GetLineForAODImport(true).Split(';');
            Assert.Equal(19, arrHead.Length);
            Assert.Equal(arrHead.Length, arrLine.Length);
            Assert.Equal("500", arrLine[Array.IndexOf(arrHead, "\"UpperLimit\"")]);
            Assert.Equal(11, xTag.GetLineForAODImport(false).Split(';').Length);

            VariableForAODImport xVar = new VariableForAODImport(ModelTypeEnum.UNKNOWN) { Name = "B1.\"T\"", SourceTag = "TI101" };
            // A double quote inside a name becomes _dq_, so it cannot close the quoted field
            // early.
            Assert.Equal("\"B1._dq_T_dq_\"", xVar.GetLineForAODImport(true).Split(';')[0]);
            Assert.Equal(VariableForAODImport.GetHeadingLineForAODImport(false).Split(';').Length, xVar.GetLineForAODImport(false).Split(';').Length);
        }
    }
}
