/*
 * Reads historian data through the library's own paths, backed by a plain data file. The static
 * constructor runs once for the class. It writes that file with two sources, their tags and one
 * value per minute, and points HISTORIAN_STANDIN_FILE at it. It also sets both install-folder
 * registry values and creates the files expected beneath them, and copies the process-data
 * assembly into the GAC-style folder under the Windows folder. The tests then average over
 * TheAOLCtrlClass, write and read current values over PDUtils, and browse and connect over
 * AOLPMEProcessDataHelper. All of them share that one file and those settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Historian access and Excel add-in averages on the historian stand-in: the data file is made
    // here, and the client is set up where the library looks for it (registry install folders,
    // PME assembly under the Windows folder, which is empty here and so relative to the working
    // directory).
    public class HistorianTests
    {
        /// <summary>
        /// Two sources, so that one averaging call can mix tags from different sources.
        /// </summary>
        const string DS = "TestHist", DS2 = "TestHist2";
        static readonly DateTime Day = new DateTime(2025, 3, 4);

        static HistorianTests()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "WelraRel.HistorianTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(sDir, "ProcessData"));
            Directory.CreateDirectory(Path.Combine(sDir, "MES", "ProcessData"));
            File.WriteAllText(Path.Combine(sDir, "ProcessData", "AtPDDotNet.dll"), "");
            File.WriteAllText(Path.Combine(sDir, "ProcessData", "AtProcessData.dll"), "");
            File.WriteAllText(Path.Combine(sDir, "MES", "ProcessData", "ProcessDataAdministrator.exe"), "");
            // Each line is a record kind, then the source, then fields separated by '|'. Only T1
            // fills the two trailing tag fields. W1 has a single value at 9:00, before the
            // averaging window, so it does not disturb the averages.
            var lines = new List<string> { "source|" + DS + "|" + ProcessDataHelperBase.CAT_ID_PDSERVICE, "source|" + DS2 + "|" + ProcessDataHelperBase.CAT_ID_PDSERVICE,
                "tag|" + DS + "|T1|Flow one|kg/h|0|100", "tag|" + DS + "|T2|Flow two|t/h||", "tag|" + DS + "|W1|Setpoint|C||", "tag|" + DS2 + "|T3|Flow three|t/h||",
                "value|" + DS + "|W1|2025-03-04 09:00:00|1|G" };
            // Sixty-one minutes, 10:00 to 11:00 inclusive, with i as the minute. T1 is i (0…60),
            // T2 is 100+2i (100…220) and T3 is 300-i (300…240), all with good quality.
            for (int i = 0; i <= 60; i++)
            {
                string sTime = Day.AddHours(10).AddMinutes(i).ToString("yyyy-MM-dd HH:mm:ss");
                lines.Add("value|" + DS + "|T1|" + sTime + "|" + i + "|G");
                lines.Add("value|" + DS + "|T2|" + sTime + "|" + (100 + 2 * i) + "|G");
                lines.Add("value|" + DS2 + "|T3|" + sTime + "|" + (300 - i) + "|G");
            }
            string sData = Path.Combine(sDir, "historian.txt");
            File.WriteAllLines(sData, lines);
            Environment.SetEnvironmentVariable("HISTORIAN_STANDIN_FILE", sData);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathBelneLiaSetup()))
            {
                key.SetValue("ASPENROOT", sDir);
                key.SetValue(RegUtils.RegValueName_ASPENROOT64, sDir);
            }
            string sPME = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Microsoft.NET\assembly\GAC_MSIL\BelneLia.PME.ProcessData");
            Directory.CreateDirectory(sPME);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelneLia.PME.ProcessData.dll"), Path.Combine(sPME, "BelneLia.PME.ProcessData.dll"), true);
        }

        /// <summary>
        /// Asks for averages from 10:00 to 11:00 on Day, passed as OLE Automation dates, in
        /// 15-minute periods. That gives five periods, counting the one that ends at 10:00. Only
        /// descriptions, values, quality and the message are handed back; the other outputs are
        /// dropped.
        /// </summary>
        static string Averages(object xTags, object xSources, object xKeys, object xValues, out object xDesc, out object xValue, out object xQuality, out string sMessage)
        {
            object xUOM = null, xType = null, xTime = null, xOutKeys = null, xOutValues = null;
            xDesc = xValue = xQuality = null;
            sMessage = "";
            return new TheAOLCtrlClass().GetTagAverageValues(xTags, xSources, Day.AddHours(10).ToOADate(), Day.AddHours(11).ToOADate(), 15, 15, xKeys, xValues,
                ref xDesc, ref xUOM, ref xType, ref xTime, ref xValue, ref xQuality, ref xOutKeys, ref xOutValues, ref sMessage);
        }

        [Fact]
        public void GetTagAverageValues_AveragesTagsOfTwoSourcesPerPeriod()
        {
            object xDesc, xValue, xQuality;
            string sMessage;
            string sErr = Averages(new object[] { "T1", "T3", "T2" }, new object[] { DS, DS2, DS }, null, null, out xDesc, out xValue, out xQuality, out sMessage);
            Assert.Equal("", sErr);
            Assert.Equal(new[] { "Flow one", "Flow three", "Flow two" }, (string[])xDesc);
            // Worked example for T1: the first period holds only i = 0 at 10:00, giving 0. The
            // second holds i = 1…15, whose mean is 8.
            var arrValue = (double[,])xValue;
            // periods (9:45,10:00], (10:00,10:15] … (10:45,11:00] of values i = 0…60 (T1), 300-i (T3) and 100+2i (T2);
            // each row holds the averages of the tag asked for in its place
            Assert.Equal(new[] { 0.0, 8, 23, 38, 53 }, Enumerable.Range(0, 5).Select(j => arrValue[0, j]));
            // For T3, (10:00,10:15] holds 299…285, with mean 292. (10:45,11:00] holds 254…240,
            // with mean 247.
            Assert.Equal(new[] { 300.0, 292, 277, 262, 247 }, Enumerable.Range(0, 5).Select(j => arrValue[1, j]));
            // For T2, (10:15,10:30] holds i = 16…30, so the values run 132…160 with mean 146.
            Assert.Equal(new[] { 100.0, 116, 146, 176, 206 }, Enumerable.Range(0, 5).Select(j => arrValue[2, j]));
            // The quality array has the same shape as the values; the last period of T2 is "Good".
            Assert.Equal("Good", ((string[,])xQuality)[2, 4]);
        }

        [Fact]
        public void WrittenValueIsReadBack()
        {
            // W1 already has a value from the file, so this write replaces it and the read must
            // return 42.5, not 1.
            Assert.Equal("", PDUtils.WriteCurrentValue(DS, "W1", TagDataType.DataType_Single, 42.5f, "42.5"));
            float fValue; string sValue; short iQual;
            Assert.Equal("", PDUtils.ReadCurrentValue(DS, "W1", TagDataType.DataType_Single, out fValue, out sValue, out iQual));
            Assert.Equal(42.5f, fValue);
            // The read of a written value reports quality 0, against 1 for an unknown tag below.
            Assert.Equal(0, iQual);
        }

        [Fact]
        public void BadInputsAndUnknownTags()
        {
            object xDesc, xValue, xQuality;
            string sMessage;
            // an empty tag name is refused when it is validated in the data source
            Assert.NotEqual("", Averages(new object[] { "" }, new object[] { DS }, null, null, out xDesc, out xValue, out xQuality, out sMessage));
            Assert.StartsWith("Tag:0;", sMessage);
            // misc key and value arrays of different sizes
            Assert.StartsWith("The misc input key and value arrays have different lengths.",
                Averages(new object[] { "T1" }, new object[] { DS }, new object[] { "ValidateOnly" }, new object[] { true, false }, out xDesc, out xValue, out xQuality, out sMessage));
            // a tag that the source does not hold reads with bad quality, and the read says its value is null
            float fValue; string sValue; short iQual;
            Assert.StartsWith("Retrieved value for tag NOSUCHTAG with data source " + DS + " is null\r\n",
                PDUtils.ReadCurrentValue(DS, "NOSUCHTAG", TagDataType.DataType_Single, out fValue, out sValue, out iQual));
            Assert.Equal(1, iQual);
        }

        [Fact]
        public void BrowseWithWildcardReturnsMatchingNamesOnly()
        {
            ProcessDataHelperBase xHelper;
            // For a source listed in the data file, the helper chosen is the PME one. The connect
            // has to come before the browse.
            Assert.Equal("", PDUtils.GetProcessDataHelper(DS, out xHelper));
            Assert.IsType<AOLPMEProcessDataHelper>(xHelper);
            bool bConnected;
            Assert.Equal("", xHelper.ConnectToDataSourceIfNotYet(DS, out bConnected));
            var xResult = new BrowserTagsResult();
            // "T?" stands for exactly one character after T, and the browse covers only DS. W1 and
            // T3 (which is in DS2) are therefore left out.
            Assert.Equal("", xHelper.BrowseTags(DS, new BrowserTagsRequest { TagFilter = "T?" }, xResult));
            Assert.Equal(new[] { "T1", "T2" }, xResult.MatchedTagsNames);
        }

        [Fact]
        public void Connect_FailedWhileTheSourceWasAway_IsTriedAgain()
        {
            // A new helper is used, so that no earlier connection to DS2 can be reused.
            AOLPMEProcessDataHelper xHelper = new AOLPMEProcessDataHelper();
            string sData = Environment.GetEnvironmentVariable("HISTORIAN_STANDIN_FILE"), sOther = sData + ".one";
            // The second file lists only DS, so DS2 is absent while the variable points here.
            File.WriteAllText(sOther, "source|" + DS + "|" + ProcessDataHelperBase.CAT_ID_PDSERVICE + "\n");
            Environment.SetEnvironmentVariable("HISTORIAN_STANDIN_FILE", sOther);
            bool bConnected;
            Assert.StartsWith("Data source " + DS2 + " is not on the historian server.", xHelper.ConnectToDataSourceIfNotYet(DS2, out bConnected));
            // The variable is put back, so the retry sees DS2 and later tests read the full file.
            // The same helper then connects, so the earlier failure is not remembered.
            Environment.SetEnvironmentVariable("HISTORIAN_STANDIN_FILE", sData);
            Assert.Equal("", xHelper.ConnectToDataSourceIfNotYet(DS2, out bConnected));
            Assert.True(bConnected);
        }
    }
}
