using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WelraRel;
using WelraRel.Services;

namespace Example
{
    // The engine side: data-conditioning runs, formulas, steady-state detection and run-time
    // tag values. The example plays the data-conditioning program / data server / engine that
    // drive these classes.
    public static partial class Program
    {
        static readonly string[] DCRunInputTables = { "Setup", "Tags", "Sections", "UnitsTypes", "Units",
            "BadDataSlices", "BadDataSliceTags", "Patterns", "PatternTags", "PatternMatchs" };

        // dcrun <project folder> <run name>: reads the run's input text
        // <project>/ConditionedData/<run>/InputForDCRun.txt (a header line "Version=..<tab>Delimiter=;
        // <tab>Culture=..", then per table a blank line, "Table-<NAME>", its field names and one row a
        // line) and the raw values of each tag from <project>/RawData/TagValues/<tag>.txt, conditions
        // them step by step at every raw time stamp, writes <project>/ConditionedData/<run>/
        // ConditionedByTagNames/<tag>.txt and prints the summary with each step's data set.
        static int Job_dcrun(string[] args)
        {
            if (args.Length != 2) { Console.Error.WriteLine("usage: dcrun <project folder> <run name>"); return 2; }
            string sErr = RunDataConditioning(args[0], args[1], out DCRunSummary xSummary);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("run " + xSummary.Name + ": " + xSummary.StartTime.ToString(AOLTime.RawdataDTFormat) + " to "
                + xSummary.EndTime.ToString(AOLTime.RawdataDTFormat) + " (" + xSummary.Duration + ")");
            Console.WriteLine("steps good to run: " + xSummary.PercentGood.ToString("0.#", CultureInfo.InvariantCulture)
                + "%, at steady state: " + xSummary.PercentAtSteadyState.ToString("0.#", CultureInfo.InvariantCulture) + "%");
            string sDetails = xSummary.DCRunDetails;   // the steady-state explanations in the user's language
            sErr = L10nUtils.Localization(ref sDetails);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine(sDetails);
            return 0;
        }

        public static string RunDataConditioning(string sProjectFolder, string sRunName, out DCRunSummary xSummary)
        {
            xSummary = null;
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.StandaloneClient;
            AppContentBase.ProjectPath = Path.GetFullPath(sProjectFolder);
            string sInputFile = Path.Combine(AppContentBase.ProjectPath, "ConditionedData", sRunName, FileNames.InputForDCRun_txt);
            if (!File.Exists(sInputFile)) return "no run input " + sInputFile;
            string[] arrSection = File.ReadAllText(sInputFile).Split(new[] { "\r\n\r\nTable-" }, StringSplitOptions.RemoveEmptyEntries);
            string sErr = StringUtils.ParseHeader(arrSection[0], out string sVersion, out string sDelimiter, out string sCulture, out bool bNewFormat);
            if (sErr.Length > 0) return sErr;
            // Each table's text: its name line, its field names, its rows.
            string[] arrContent = DCRunInputTables.Select(t => arrSection.Skip(1).FirstOrDefault(x =>
                x.Split('\r')[0].Trim().Equals(t, StringComparison.OrdinalIgnoreCase)) ?? "").ToArray();

            sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length > 0) return sErr;
            DCRunInputs xRun = new DCRunInputs(sRunName);
            sErr = xRun.FromFilecontent(sVersion, sDelimiter, sCulture, arrContent[0], arrContent[1], arrContent[2], arrContent[3],
                arrContent[4], arrContent[5], arrContent[6], arrContent[7], arrContent[8], arrContent[9]);
            if (sErr.Length > 0) return sErr;

            // Data-server settings of the run, from its setup.
            if (xRun.m_Setup != null)
            {
                AppContentBase.m_SSMaxBadValues = (short)xRun.m_Setup.SSMaxBadValues.GetIntValue();
                AppContentBase.m_SSFlatLineCount = (short)xRun.m_Setup.SSFlatLineCount.GetIntValue();
            }

            // The tags' bad-data slices: BadDataSliceTags names a tag and a slice by their names,
            // as the text tables hold them; each slice is numbered by its row (1 for the first).
            BadDataSlicesGroup xSlices = new BadDataSlicesGroup();
            int iSlice = 0;
            foreach (BadDataSlice xSlice in xRun.m_dicIDBadDataSlices.Values) xSlices.dicBadDataSlice[(++iSlice).ToString()] = xSlice;
            List<string> lstSliceName = xRun.m_dicIDBadDataSlices.Keys.ToList();
            foreach (string sTID in xRun.m_lstTIDOfTagInSsd)
            {
                List<int> lstSlice = new List<int>();
                for (int i = 0; i < xRun.m_lstTIDOfInBadDataSliceTags.Count; i++)
                    if (xRun.m_lstTIDOfInBadDataSliceTags[i].Equals(xRun.m_dicTIDTagInSsd[sTID].Name, StringComparison.OrdinalIgnoreCase) && xRun.m_dicBadDataSliceTagsActive[i])
                        lstSlice.Add(lstSliceName.IndexOf(xRun.m_lstSliceIDOfBadDataSlice[i].ToUpper()) + 1);
                sErr = xRun.m_dicTIDTagInSsd[sTID].ProcessBadDataSlices(xSlices, lstSlice);
                // The tag's active pattern matches (PatternMatch names the tag): their periods are bad too.
                List<Tuple<DateTime, DateTime>> lstMatch = xRun.m_dicIDPatternMatchs.Where(kv => kv.Value.Active.GetBoolValue()
                        && xRun.m_dicTagNameInPatternMatchs[kv.Key].Equals(xRun.m_dicTIDTagInSsd[sTID].Name, StringComparison.OrdinalIgnoreCase))
                    .Select(kv => Tuple.Create(DateTime.FromOADate(kv.Value.StartTime.GetDoubleValue()), DateTime.FromOADate(kv.Value.EndTime.GetDoubleValue()))).ToList();
                if (sErr.Length == 0) sErr = xRun.m_dicTIDTagInSsd[sTID].ProcessMatches(null, lstMatch);
                if (sErr.Length > 0) return sErr;
            }

            // Raw data and the time steps (every raw time stamp of any tag, one minute apart at
            // least as the data server collects).
            SortedSet<DateTime> hsTime = new SortedSet<DateTime>();
            foreach (string sTID in xRun.m_lstTIDOfTagInSsd)
            {
                TagInSsd xTag = xRun.m_dicTIDTagInSsd[sTID];
                sErr = xTag.ReadRawDataFromFile();
                if (sErr.Length > 0) return sErr;
                string sFile = Path.Combine(AppContentBase.ProjectPath, "RawData", "TagValues", xTag.Name.Replace(":", AOLConstants.ColonReplacement) + ".txt");
                List<TagRawDataPoint> lstPoint = null;
                if (File.Exists(sFile) && TagRawData.GetRawDataFromFile(sFile, (TagDataType)xTag.ValueDataType, ref lstPoint) == "")
                    foreach (TagRawDataPoint p in lstPoint) hsTime.Add(p.TimeStamp);
            }
            if (hsTime.Count == 0) return "no raw data under " + Path.Combine(AppContentBase.ProjectPath, "RawData", "TagValues");

            List<string> lstMessage;
            sErr = AppContentBase.ProcessFormula(out lstMessage);
            if (sErr.Length > 0) return sErr + "\r\n" + string.Join("\r\n", lstMessage);

            int nGood = 0, nSteady = 0;
            List<string> lstDataSet = new List<string>();
            sErr = InitializeDataServer(xRun.m_lstTIDOfTagInSsd.Select(t => xRun.m_dicTIDTagInSsd[t]), hsTime.Count);
            if (sErr.Length > 0) return sErr;
            foreach (DateTime dtTime in hsTime)
            {
                sErr = ConditionOneStep(xRun.m_lstTIDOfTagInSsd.Select(t => xRun.m_dicTIDTagInSsd[t]).ToList(), dtTime,
                    () => xRun.EvaluateAllFormula("0", ""), out bool bGood);
                if (sErr.Length > 0) return sErr;
                if (bGood) nGood++;
                bool bSteady = AppContentBase.m_SteadyState != 0;
                if (bSteady) nSteady++;
                ConditionedDataSet xSet = new ConditionedDataSet();
                xSet.TimeStampString = dtTime.ToString(AOLTime.RawdataDTFormat);
                xSet.AtSteadySteady = bSteady;
                xSet.Explanation = string.Join(" ", AppContentBase.m_lstExplanationForSolutionSteadyState);
                lstDataSet.Add(xSet.ToLine());
            }
            Directory.CreateDirectory(Path.Combine(AppContentBase.ProjectPath, "ConditionedData", sRunName, "ConditionedByTagNames"));
            foreach (string sTID in xRun.m_lstTIDOfTagInSsd)
            {
                sErr = xRun.m_dicTIDTagInSsd[sTID].ConditionedDataToFile(sRunName);
                if (sErr.Length > 0) return sErr;
            }

            xSummary = new DCRunSummary(sRunName, "", hsTime.Min, hsTime.Max);
            xSummary.PercentGood = 100f * nGood / hsTime.Count;
            xSummary.PercentAtSteadyState = 100f * nSteady / hsTime.Count;
            xSummary.DCRunDetails = hsTime.Count + " steps, " + xRun.m_lstTIDOfTagInSsd.Count + " tags; conditioned data in "
                + Path.Combine(AppContentBase.ProjectPath, "ConditionedData", sRunName) + "\r\n" + string.Join("\r\n", lstDataSet);
            return "";
        }

        // The data server's part before the first step: one TagCVTB per tag, the ring buffers of
        // nPoints samples, one sample a minute.
        static string InitializeDataServer(IEnumerable<TagInSsd> lstTag, int nPoints)
        {
            AppContentBase.m_NumDataPoints = Math.Max(nPoints, 2);
            AppContentBase.m_arrHeavy = new float[AppContentBase.m_NumDataPoints];
            AppContentBase.m_arrLight = new float[AppContentBase.m_NumDataPoints];
            AppContentBase.m_arrSSPV = new double[AppContentBase.m_NumDataPoints + 1];
            AppContentBase.m_SSColFreq = 1;
            AppContentBase.ReinitializeTrendIDAndCound();
            AppContentBase.m_dicTIDTagCVTB.Clear();
            AppContentBase.m_lstTagCVTBTID.Clear();
            foreach (TagInSsd xTag in lstTag)
            {
                TagCVTB xTagCVTB = new TagCVTB();
                xTagCVTB.SetParams(xTag);
                AppContentBase.m_dicTIDTagCVTB.Add(xTag.TID.ToString(), xTagCVTB);
                AppContentBase.m_lstTagCVTBTID.Add(xTag.TID.ToString());
            }
            return "";
        }

        // One time step as the data server takes it: raw values in, override of bad values,
        // formulas, trend buffers, steady state and averages, the value source for a model run,
        // then the conditioned point of every tag. bGood: every tag is good enough to run.
        static string ConditionOneStep(List<TagInSsd> lstTag, DateTime dtTime, Func<string> xEvaluateAllFormula, out bool bGood)
        {
            bGood = true;
            AppContentBase.m_CurrentTrendID = (AppContentBase.m_CurrentTrendID + 1) % AppContentBase.m_NumDataPoints;
            AppContentBase.m_SteadyState = 1;
            AppContentBase.m_RampSS = 1;
            AppContentBase.m_lstExplanationForSolutionSteadyState.Clear();
            AppContentBase.m_lstExplanationForRampSteadyState.Clear();
            string sErr = AppContentBase.ClearNonSsCols();
            if (sErr.Length == 0) sErr = AppContentBase.ReInitSections();
            foreach (TagInSsd xTag in lstTag)
                if (sErr.Length == 0) sErr = xTag.GetARawDataPoint(dtTime);
            foreach (TagInSsd xTag in lstTag)
                if (sErr.Length == 0) sErr = xTag.ApplyOverrideToCalculateConditionedValue(true);
            if (sErr.Length == 0) sErr = xEvaluateAllFormula();
            if (sErr.Length > 0) return sErr;
            foreach (TagInSsd xTag in lstTag)
            {
                TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[xTag.TID.ToString()];
                if (!xTagCVTB.IsTrended()) continue;
                xTagCVTB.SetTrendQual(AppContentBase.m_CurrentTrendID);
                if (xTagCVTB.SSTimeSpan > 0) xTagCVTB.CalcSSDev();
                if (xTagCVTB.ShouldHaveAverage) xTagCVTB.CalcAvg();
            }
            sErr = AppContentBase.CalcSectionSS();
            foreach (TagInSsd xTag in lstTag)
                if (sErr.Length == 0) sErr = xTag.ApplyOverrideForAverageRelatedTags();
            foreach (TagInSsd xTag in lstTag)
            {
                if (sErr.Length == 0) sErr = xTag.SetValueSourceForModelRun();
                if (sErr.Length > 0) break;
                sErr = xTag.CheckQualityToRun(out bool bTagGood, out string sReason);
                if (!bTagGood) bGood = false;
                if (sErr.Length == 0) sErr = xTag.AddAConditionedDataPoint(dtTime, AppContentBase.m_dicTIDTagCVTB[xTag.TID.ToString()]);
            }
            return sErr;
        }

        // formula <formula> <tag=value>...: tags in the formula by name in square brackets, e.g.
        // formula "[FI1]*2+[FI2]" FI1=3 FI2=4; a value that is no number makes a text tag.
        static int Job_formula(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: formula <formula> <tag=value>..."); return 2; }
            string sErr = EvaluateFormula(args[0], args.Skip(1).ToArray(), out string sResult);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine(sResult);
            return 0;
        }

        // The configuration program's part: the tags and their current values in the shared
        // tables, then the formula tag decoded and calculated.
        public static string EvaluateFormula(string sFormula, string[] arrTagValue, out string sResult)
        {
            sResult = "";
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.ConfigurationApp;
            AppContentBase.m_dicTIDTagInSsd = new Dictionary<string, TagInSsd>();
            AppContentBase.m_dicTIDTagCVTB.Clear();
            Dictionary<string, string> dicNameUTID = new Dictionary<string, string>();
            bool bNumeric = true;
            for (int i = 0; i <= arrTagValue.Length; i++)
            {
                string[] arr = i < arrTagValue.Length ? arrTagValue[i].Split(new[] { '=' }, 2) : new[] { "FORMULA", "" };
                if (arr.Length != 2) return "expected tag=value: " + arrTagValue[i];
                bool bIsNumber = double.TryParse(arr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                if (i < arrTagValue.Length && !bIsNumber) bNumeric = false;
                TagInSsd xTag = new TagInSsd();
                xTag.Name = arr[0];
                xTag.TID = i + 1;
                xTag.ValueDataType = (short)((i < arrTagValue.Length ? bIsNumber : bNumeric) ? TagDataType.DataType_Single : TagDataType.DataType_Char);
                AppContentBase.m_dicTIDTagInSsd[xTag.TID.ToString()] = xTag;
                dicNameUTID[arr[0].ToUpperInvariant()] = xTag.TID.ToString();
                TagCVTB xTagCVTB = new TagCVTB();
                xTagCVTB.SetParams(xTag);
                AppContentBase.m_dicTIDTagCVTB[xTag.TID.ToString()] = xTagCVTB;
                if (i == arrTagValue.Length) break;
                xTagCVTB.ValQual = 0;
                if (bIsNumber) xTagCVTB.Value = (float)d; else xTagCVTB.CharVal = arr[1];
            }
            // Tag names to TIDs, as the configuration keeps formulas (a protected one is decrypted).
            string sErr = TagGroup.ConvertFormula("S2I", sFormula, t => AppContentBase.m_dicTIDTagInSsd[t].Name,
                n => dicNameUTID.ContainsKey(n.ToUpperInvariant()) ? dicNameUTID[n.ToUpperInvariant()] : "", out string sTIDFormula, false);
            if (sErr.Length > 0) return sErr;
            string sFTID = (arrTagValue.Length + 1).ToString();
            FormulaTag xFormulaTag = new FormulaTag();
            xFormulaTag.m_Formula = sTIDFormula;
            xFormulaTag.m_CalculatedTag = "FORMULA";
            xFormulaTag.TID = arrTagValue.Length + 1;
            sErr = xFormulaTag.DecodeFormula();
            if (sErr.Length > 0) return sErr;
            xFormulaTag.CalcFormula("0", true);
            TagCVTB xResult = AppContentBase.m_dicTIDTagCVTB[sFTID];
            if (xResult.ValQual != 0) return "the formula gave no value (quality " + QualUtils.QualInt2C(xResult.ValQual) + ")";
            sResult = bNumeric ? xResult.Value.ToString(CultureInfo.InvariantCulture) : xResult.CharVal;
            return "";
        }

        // ssd <values file> [tolerance] [trend tolerance] [window] [method]: one value a line
        // (optionally followed by a tab and a quality letter G/B/...), one sample a minute; method 0
        // (default) is the filter test, 1 the statistical test. Prints for each sample the
        // conditioned quality and the steady-state indicator, then the section report.
        static int Job_ssd(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: ssd <values file> [tolerance] [trend tolerance] [window] [method]"); return 2; }
            double dTol = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 0.5;
            double dTrendTol = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : 1.0;
            int iWindow = args.Length > 3 ? int.Parse(args[3]) : 5;
            short iMethod = args.Length > 4 ? short.Parse(args[4]) : (short)0;
            string sErr = DetectSteadyState(File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0).ToArray(), dTol, dTrendTol, iWindow,
                out List<string> lstLine, out string sReport, iMethod);
            foreach (string s in lstLine) Console.WriteLine(s);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine(sReport);
            return 0;
        }

        // The data server's steady-state pass over one tag of one section: the tag's values go
        // through its trend buffer (frozen-value check), the filter test, and the section.
        public static string DetectSteadyState(string[] arrLine, double dTol, double dTrendTol, int iWindow, out List<string> lstLine, out string sReport,
            short iMethod = 0)
        {
            lstLine = new List<string>();
            sReport = "";
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.DataServerApp;
            AppContentBase.m_SSMaxBadValues = 1;
            AppContentBase.m_SSFlatLineCount = 3;
            SecInSsd xSection = new SecInSsd { ID = 1, Name = "Section1", Description = "", SSMaxBadTags = 0 };
            AppContentBase.m_dicIDSection.Clear(); AppContentBase.m_lstSectionID.Clear();
            AppContentBase.m_dicIDSection["1"] = xSection; AppContentBase.m_lstSectionID.Add("1");
            TagInSsd xTag = new TagInSsd { Name = "TAG1", TID = 1, TagType = (short)TagTypeConst.GBLDCS, SSTimeSpan = iWindow, SSType = 1,
                SSMethod = iMethod, SSTol = dTol, SSTrendTol = dTrendTol, LightFilter = 0.5, HeavyFilter = 0.1, BadFlagFrozenVal = 1, Section = 1,
                ValueDataType = (short)TagDataType.DataType_Single, LowLimit = -1e30, UpperLimit = 1e30 };
            AppContentBase.m_dicTIDTagInSsd = new Dictionary<string, TagInSsd> { { "1", xTag } };
            string sErr = InitializeDataServer(new[] { xTag }, arrLine.Length);
            if (sErr.Length > 0) return sErr;
            TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB["1"];
            try
            {
                foreach (string sLine in arrLine)
                {
                    string[] arr = sLine.Split('\t');
                    AppContentBase.m_CurrentTrendID = (AppContentBase.m_CurrentTrendID + 1) % AppContentBase.m_NumDataPoints;
                    AppContentBase.m_SteadyState = 1;
                    AppContentBase.m_lstExplanationForSolutionSteadyState.Clear();
                    sErr = AppContentBase.ReInitSections();
                    if (sErr.Length > 0) return sErr;
                    xTagCVTB.ValQual = arr.Length > 1 ? QualUtils.QualC2Int(arr[1].Trim()) : (short)0;
                    xTagCVTB.Value = float.Parse(arr[0], CultureInfo.InvariantCulture);
                    xTagCVTB.SetTrendQual(AppContentBase.m_CurrentTrendID);
                    xTagCVTB.CalcSSDev();
                    sErr = AppContentBase.CalcSectionSS();
                    if (sErr.Length > 0) return sErr;
                    string sLineOut = arr[0] + "\t" + QualUtils.QualInt2C(xTagCVTB.ValQual) + "\t" + QualUtils.SSDIndicatorF2C(xTagCVTB.SsdIndicator)
                        + (AppContentBase.m_SteadyState != 0 ? "" : "\t" + string.Join(" ", AppContentBase.m_lstExplanationForSolutionSteadyState));
                    sErr = L10nUtils.Localization(ref sLineOut);   // the explanations in the user's language
                    if (sErr.Length > 0) return sErr;
                    lstLine.Add(sLineOut);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            sReport = xSection.GetReport();
            return "";
        }

        // value <tag> <client> [value [override]]: the engine's view of a tag for one client case
        // (0 is the base case, kept by the data server). A given value is written for that client
        // first; with an override value the tag is bad and takes its override.
        static int Job_value(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: value <tag> <client> [value [override|- [clamped upper limit]]]"); return 2; }
            string sErr = ReadRunTimeValue(args[0], args[1], args.Length > 2 ? args[2] : null, args.Length > 3 && args[3] != "-" ? args[3] : null,
                out short iStatus, out float fValue, out bool bUseOverride, args.Length > 4 ? args[4] : null);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine(args[0] + " client " + args[1] + ": " + fValue.ToString(CultureInfo.InvariantCulture) + " quality "
                + QualUtils.QualInt2C(iStatus) + (bUseOverride ? " (override)" : ""));
            return 0;
        }

        // The engine's part: the data server stand-in as m_DMaster, the tag registered with a
        // value object for the base case and for the client, then its value and quality read. An
        // upper limit given is clamped to.
        public static string ReadRunTimeValue(string sTagName, string sClient, string sValue, string sOverride,
            out short iStatus, out float fValue, out bool bUseOverride, string sULimit = null)
        {
            iStatus = 1; fValue = 0; bUseOverride = false;
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.EngineApp;
            AppContentBase.m_DMaster = DataServerStandIn.Create();
            AppContentBase.m_dicTIDTagInEng.Clear();
            AppContentBase.m_lstTIDOfTagInEng.Clear();
            TagInEng xTag = new TagInEng();
            xTag.Name = sTagName;
            xTag.TID = 1;
            xTag.TagType = TagTypeConst.LOCAL;
            xTag.ValueDataType = (short)TagDataType.DataType_Single;
            xTag.LLimit = -1e30; xTag.ULimit = 1e30;
            if (sULimit != null) { xTag.ULimit = double.Parse(sULimit, CultureInfo.InvariantCulture); xTag.ULimitClampFlag = 1; }
            if (sOverride != null)
            {
                xTag.IfNotGood = (short)IfTagNotGoodEnum.OverrideOnBad;
                xTag.OverrideValue = double.Parse(sOverride, CultureInfo.InvariantCulture);
            }
            AppContentBase.m_dicTIDTagInEng.Add("1", xTag);
            AppContentBase.m_lstTIDOfTagInEng.Add("1");
            string sErr = xTag.AddValueObject(0);
            if (sErr.Length == 0 && sClient != "0") sErr = xTag.AddValueObject(int.Parse(sClient));
            if (sErr.Length > 0) return sErr;
            if (sValue != null)
            {
                ValueObject xValueObject = xTag.ValueObjects[sClient];
                xValueObject.Value = double.Parse(sValue, CultureInfo.InvariantCulture);
                // An override is asked for: the written value is marked bad.
                if (sOverride != null) xValueObject.Status = (short)Constants.AOLQualConstants.AOLQual_Bad;
            }
            return xTag.GetValueAndQualityForWahtIf(false, false, sClient, out iStatus, out fValue, out string sCharVal,
                out bool bIsValueSet, out bool bUseAvg, out bUseOverride);
        }
    }
}
