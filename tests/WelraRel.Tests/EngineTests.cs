/*
 * Runs the engine-side classes through Example.Program and direct calls: a data-conditioning run
 * over a copied plant project, formula evaluation (plain, protected, and name-to-ID conversion),
 * steady-state detection with both tests, rolling averages, limit handling, run-time values with
 * overrides, and overlap checks on bad data slices. Several tests read or set AppContentBase
 * statics (m_dicTIDTagCVTB, m_SteadyState, m_DMaster, m_NumDataPoints), so the class shares the
 * "AppContentBase statics" collection and its tests rely on state set by the call just before
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Data-conditioning runs, formulas, steady-state detection, run-time tag values. The
    // data-conditioning program, data server and engine that drive these classes are played by the
    // example (examples/Example/Engine.cs), as in `Example.exe dcrun|formula|ssd|value`.
    [Collection("AppContentBase statics")]
    public class EngineTests
    {
        /// <summary>
        /// The sample project is found next to this source file through CallerFilePath, not through
        /// the working directory.
        /// </summary>
        static string DataFolder([CallerFilePath] string sThisFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sThisFile), "Data", "Engine", "Plant");
        }

        /// <summary>
        /// The copy is recursive and keeps the relative layout, because the run writes
        /// ConditionedData subfolders into the project it is given.
        /// </summary>
        static string CopyToTemp(string sFrom)
        {
            string sTo = Path.Combine(Path.GetTempPath(), "j6_" + Guid.NewGuid().ToString("N"));
            foreach (string s in Directory.GetFiles(sFrom, "*", SearchOption.AllDirectories))
            {
                // Cutting sFrom.Length + 1 characters removes the source folder and its separator,
                // leaving the path relative to it.
                string t = Path.Combine(sTo, s.Substring(sFrom.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(t));
                File.Copy(s, t);
            }
            return sTo;
        }

        // Lines "time;onplot;quality;value" of a tag's conditioned data file.
        static string[] Conditioned(string sProject, string sTag)
        {
            // The first five lines of a conditioned file are skipped as its header, so element 0
            // is the first sample line.
            return File.ReadAllLines(Path.Combine(sProject, "ConditionedData", "Run1", "ConditionedByTagNames", sTag + ".txt")).Skip(5).ToArray();
        }

        [Fact]
        public void DCRun_ConditionsTwoTagsWithABadDataSliceAndAPatternMatch()
        {
            string sProject = CopyToTemp(DataFolder());
            Assert.Equal("", Example.Program.RunDataConditioning(sProject, "Run1", out DCRunSummary xSummary));
            // The run's input dictionary and the static one must be the same instance, so later
            // reads of the static see the run's tags.
            Assert.Same(AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd, AppContentBase.m_dicTIDTagInSsd);

            string[] arrFI1 = Conditioned(sProject, "FI1");
            Assert.Equal(6, arrFI1.Length);
            Assert.Equal(new[] { "G", "G", "G", "B", "G", "G" }, arrFI1.Select(l => l.Split(';')[2]));   // 08:03 lies in the slice
            Assert.Equal("12", arrFI1[2].Split(';')[3]);
            string[] arrFI2 = Conditioned(sProject, "FI2");
            Assert.Equal("B", arrFI2[2].Split(';')[2]);                 // raw quality B
            Assert.Equal(new[] { "C", "100" }, arrFI2[3].Split(';').Skip(2));   // clamped at the upper limit
            Assert.Equal(new[] { "G", "B" }, arrFI2.Skip(4).Select(l => l.Split(';')[2]));   // 08:05 lies in a pattern match
            string[] arrSum = Conditioned(sProject, "FSUM");
            // The formula tag is conditioned from the two inputs' values at each time, so the
            // first sample of FSUM is the sum of FI1 and FI2 there.
            Assert.Equal(new[] { "G", "15" }, arrSum[0].Split(';').Skip(2));   // formula FI1 + FI2
            Assert.True(xSummary.PercentGood < 100);

            // The data server's requests after the last step reach their cases (TID 3 is FI2).
            short iType = 0;
            object oVal = null;
            // The data server's get requests come in with a deal method, a task ID and a TID; here
            // TID 3 with the tag-name task must give FI2's name.
            AppContentBase.GetAValueForDataServer(AOLDealMethodConst.AOLDealMethod_TagSetCfg_Get, (int)TaskIDEnum.TAID_TAGNAME, 3, 1, 0, "", ref iType, ref oVal);
            Assert.Equal("FI2", oVal);
            // The same TID with the value-quality task gives the quality letter of FI2's last
            // conditioned sample, which the file shows as B.
            AppContentBase.GetAValueForDataServer(AOLDealMethodConst.AOLDealMethod_AOLTagValue, (int)TaskIDEnum.TAID_VALQUAL, 3, 1, 0, "", ref iType, ref oVal);
            Assert.Equal("B", oVal);
        }

        [Fact]
        public void Formula_OverTwoTags()
        {
            // With FI1=3 and FI2=1.5 the condition 3>1.5 holds, so the result is 3*2+1.5 = 7.5.
            Assert.Equal("", Example.Program.EvaluateFormula("IF([FI1]>[FI2], [FI1]*2+[FI2], 0)", new[] { "FI1=3", "FI2=1.5" }, out string sResult));
            Assert.Equal("7.5", sResult);
            // The & operator joins text, so pump, a dash and on give pump-on.
            Assert.Equal("", Example.Program.EvaluateFormula("[A]&\"-\"&[B]", new[] { "A=pump", "B=on" }, out sResult));
            Assert.Equal("pump-on", sResult);
        }

        [Fact]
        public void Formula_ProtectedDecryptsToTheSameValue()
        {
            // The plain evaluation runs first and fills the AppContentBase tag table that the
            // protected formula below reads. With FI1=4, [FI1]*[FI1]-1 gives 16-1 = 15.
            Assert.Equal("", Example.Program.EvaluateFormula("[FI1]*[FI1]-1", new[] { "FI1=4" }, out string sPlain));
            AppContentBase.m_dicTIDTagCVTB["2"].ValQual = 1;
            FormulaTag xFormulaTag = new FormulaTag();
            // The formula is written in tag IDs ([1] for FI1) and stored as the PROTECTED prefix
            // plus the encrypted text. DecodeFormula must succeed before CalcFormula can use it.
            xFormulaTag.m_Formula = AOLConstants.PROTECTEDColon + EncryptUtils.Encryption("[1]*[1]-1");
            xFormulaTag.m_CalculatedTag = "FORMULA";
            xFormulaTag.TID = 2;
            Assert.Equal("", xFormulaTag.DecodeFormula());
            xFormulaTag.CalcFormula("0", true);
            // The result is written into TID 2's entry. It is compared in invariant culture so it
            // matches the plain result's text whatever the thread culture is.
            Assert.Equal(sPlain, AppContentBase.m_dicTIDTagCVTB["2"].Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("15", sPlain);
        }

        [Fact]
        public void Formula_TagNamesToTIDsAndBack()
        {
            System.Data.DataTable rs = new System.Data.DataTable();
            rs.Columns.Add("TID", typeof(int));
            rs.Columns.Add("TagName", typeof(string));
            rs.Rows.Add(4, "FI1");
            rs.Rows.Add(7, "FI2");
            // S2I turns bracketed tag names into TIDs from the TID/TagName table; the blanks
            // inside "[ FI2 ]" are dropped before the lookup.
            Assert.Equal("", EncryptUtils.ConvertFormu2("S2I", null, ref rs, "[FI1]*2+[ FI2 ]", out string sTID));
            Assert.Equal("[4]*2+[7]", sTID);
            // I2S maps the TIDs back to names, written without the blanks the input had.
            Assert.Equal("", EncryptUtils.ConvertFormu2("I2S", null, ref rs, sTID, out string sName));
            Assert.Equal("[FI1]*2+[FI2]", sName);
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.TagDoesNotExist, "FX"),
                EncryptUtils.ConvertFormu2("S2I", null, ref rs, "[FX]+1", out sTID));
        }

        [Fact]
        public void Ssd_SteadyAndUnsteadySeries()
        {
            string[] arrSteady = { "10", "10.1", "9.9", "10", "10.1", "9.9", "10", "10.1" };
            // The arguments are the two thresholds 0.5 and 1.0 and a window of 4 samples. The
            // steady series only wanders by ±0.1 around 10, while the ramp climbs by 2 at every
            // step.
            Assert.Equal("", Example.Program.DetectSteadyState(arrSteady, 0.5, 1.0, 4, out List<string> lstLine, out string sReport));
            Assert.Equal(AOLLocalization.Properties.Resources.Steady, lstLine.Last().Split('\t')[2]);
            Assert.Equal(1, AppContentBase.m_SteadyState);

            string[] arrRamp = { "10", "12", "14", "16", "18", "20", "22", "24" };
            Assert.Equal("", Example.Program.DetectSteadyState(arrRamp, 0.5, 1.0, 4, out lstLine, out sReport));
            Assert.NotEqual(AOLLocalization.Properties.Resources.Steady, lstLine.Last().Split('\t')[2]);
            Assert.Equal(0, AppContentBase.m_SteadyState);
            Assert.Contains(AOLLocalization.Properties.Resources.NotOK, sReport);

            // The statistical test (SsdMethod2) on the same series.
            Assert.Equal("", Example.Program.DetectSteadyState(arrSteady, 0.5, 1.0, 4, out lstLine, out sReport, 1));
            Assert.Equal(1, AppContentBase.m_SteadyState);
            Assert.Equal("", Example.Program.DetectSteadyState(arrRamp, 0.5, 1.0, 4, out lstLine, out sReport, 1));
            Assert.Equal(AOLLocalization.Properties.Resources.NotSteadyStatistical, lstLine.Last().Split('\t')[2]);
        }

        [Fact]
        public void Average_RollingStatisticsCoverTheAveragedSamples()
        {
            // The settings go into statics before SetParams, so the tag's trend buffer is set up
            // as a data-server tag with 5 points sampled at every step.
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.DataServerApp;
            AppContentBase.m_NumDataPoints = 5;
            AppContentBase.m_SSColFreq = 1;
            TagCVTB xTagCVTB = new TagCVTB();
            xTagCVTB.SetParams(new TagInSsd { Name = "FI1", TID = 1, TagType = (short)TagTypeConst.GBLDCS, AveragePeriod = 3,
                ValueDataType = (short)TagDataType.DataType_Single, LowLimit = -1e30, UpperLimit = 1e30 });
            for (int i = 0; i < 5; i++)
            {
                // Each sample gets its own trend ID, and SetTrendQual(i) records its quality in
                // slot i, so all five values 1 to 5 are in the trend before CalcAvg.
                AppContentBase.m_CurrentTrendID = i;
                xTagCVTB.ValQual = 0;
                xTagCVTB.Value = i + 1;
                xTagCVTB.SetTrendQual(i);
            }
            xTagCVTB.CalcAvg();
            // The newest three samples 3, 4 and 5.
            Assert.Equal(4f, xTagCVTB.Average);
            Assert.Equal((3f, 5f), (xTagCVTB.RollingMin, xTagCVTB.RollingMax));
            // Sigma is taken over the three averaged samples with divisor n: the deviations from 4
            // are -1, 0 and 1, so sqrt((1+0+1)/3) = sqrt(2/3).
            Assert.Equal(Math.Sqrt(2.0 / 3), xTagCVTB.RollingSigma, 5);
        }

        [Fact]
        public void Ssd_FrozenValuesAreDetected()
        {
            string[] arr = { "10", "11", "12", "12", "12", "12", "13" };
            // Both thresholds are wide (5), so the steady-state checks themselves mark nothing;
            // only the frozen check changes a letter.
            Assert.Equal("", Example.Program.DetectSteadyState(arr, 5, 5, 4, out List<string> lstLine, out string sReport));
            // Flat-line count 3: the fourth equal value in a row is frozen (F).
            Assert.Equal(new[] { "G", "G", "G", "G", "G", "F", "G" }, lstLine.Select(l => l.Split('\t')[1]));
        }

        [Fact]
        public void TagValue_BelowTheLowLimitIsMarkedOutOfLimits()
        {
            TagInSsd xTag = new TagInSsd { Name = "T", TID = 1, TagType = (short)TagTypeConst.GBLDCS, LowLimit = 0, UpperLimit = 10 };
            // SetTreatedAsDCSTag is called before SetParams so the tag's treatment is settled when
            // the value buffer copies its settings.
            Assert.Equal("", xTag.SetTreatedAsDCSTag());
            TagCVTB xTagCVTB = new TagCVTB();
            xTagCVTB.SetParams(xTag);
            xTagCVTB.ValQual = 0;
            xTagCVTB.Value = -5;
            Assert.Equal("V", QualUtils.QualInt2C(xTagCVTB.ValQual));   // not clamped: the value stays, the quality is 3
            Assert.Equal(-5f, xTagCVTB.Value);
        }

        [Fact]
        public void RunTimeValue_WithAnOverride()
        {
            // The second argument is a quality code and the fourth is an optional override. With
            // no override, the raw 42 comes back with status 0.
            Assert.Equal("", Example.Program.ReadRunTimeValue("TI1", "3", "42", null, out short iStatus, out float fValue, out bool bOverrideTag));
            Assert.Equal(0, iStatus);
            Assert.Equal(42f, fValue);
            // The override 7.5 replaces the raw 42, and the status is still 0.
            Assert.Equal("", Example.Program.ReadRunTimeValue("TI1", "0", "42", "7.5", out iStatus, out fValue, out bOverrideTag));
            Assert.Equal(0, iStatus);
            Assert.Equal(7.5f, fValue);
            Assert.Equal((short)Constants.AOLQualConstants.AOLQual_Bad, AppContentBase.m_DMaster.GetTagValQual("1"));
        }

        [Fact]
        public void RunTimeValue_BaseCaseWritesTheClampedValue()
        {
            // The trailing "100" sets the upper limit, so the raw 150 is cut to 100 and the
            // quality letter becomes C (clamped).
            Assert.Equal("", Example.Program.ReadRunTimeValue("TI1", "0", "150", null, out short iStatus, out float fValue, out bool bOverrideTag, "100"));
            Assert.Equal(100f, fValue);
            Assert.Equal("C", QualUtils.QualInt2C(iStatus));
        }

        [Fact]
        public void BadDataSlices_OverlapNamesBothSlices()
        {
            BadDataSlicesGroup xSlices = new BadDataSlicesGroup();
            // The two slices overlap: Late starts before Spike ends.
            string[,] arrSlice = { { "Spike", "45662.3", "45662.4" }, { "Late", "45662.35", "45662.5" } };
            for (int i = 0; i < 2; i++)
            {
                BadDataSlice xSlice = new BadDataSlice();
                xSlice.Name.TheValue = arrSlice[i, 0]; xSlice.StartTime.TheValue = arrSlice[i, 1]; xSlice.EndTime.TheValue = arrSlice[i, 2]; xSlice.DataOption.TheValue = "0";
                xSlices.dicBadDataSlice[(i + 1).ToString()] = xSlice;
            }
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.TimeIntervalOverlapEncounteredTheStartTimeOfSliceIsEarlierThanTheEndTimeOfSlice,
                DateTime.FromOADate(45662.35).ToString(AOLTime.RawdataDTFormat), "Late", DateTime.FromOADate(45662.4).ToString(AOLTime.RawdataDTFormat), "Spike"),
                new TagInSsd().ProcessBadDataSlices(xSlices, new List<int> { 2, 1 }));
        }
    }
}
