/*
 * Subcommands of the example program that pass command-line text to WelraRel helpers and print
 * what comes back. Each Job_ method receives the arguments that follow the job name and checks how
 * many there are, returning 2 on a usage error. It then calls library methods that return an error
 * string, empty on success, with their results in out parameters, and hands any non-empty error to
 * Report. ClusterCsv loads a CSV into an AOLDataSet, normalises each column, fills the pairwise
 * distances, and then classifies the points in two passes: core first, then border, because the
 * border pass needs the finished set of core keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using WelraRel;

namespace Example
{
    // Text, time, number and data helpers.
    public static partial class Program
    {
        // text filter <filter> <name…> | text number <text> [culture] | text split <delimiter> <line>
        // | text fuzzy <text> <option…>
        static int Job_text(string[] args)
        {
            // args[0] picks the function and every function reads args[1], so fewer than two
            // arguments is a usage error; split also checks its exact count below.
            if (args.Length < 2) { Console.Error.WriteLine("usage: text <filter|number|split|fuzzy> <args…>"); return 2; }
            string sErr;
            // The function name is lowered with the invariant culture, so "FILTER" and "Filter"
            // both select filter; any unmatched name drops out of the switch to the
            // unknown-function message.
            switch (args[0].ToLowerInvariant())
            {
                case "filter":
                    // The pattern is built once and then tested against each remaining argument;
                    // with no names after the filter, only the pattern is printed.
                    sErr = StringUtils.FilterToPattern(args[1], out string sPattern);
                    if (sErr.Length > 0) return Report(sErr);
                    Console.WriteLine("pattern: " + sPattern);
                    foreach (string sName in args.Skip(2))
                        Console.WriteLine(sName + ": " + (StringUtils.IsVarNamesMatchFilter(sName, sPattern) ? "match" : "no match"));
                    return 0;
                case "number":
                    // The text is read as en-US whatever the culture the caller runs under.
                    if (args.Length > 2) Thread.CurrentThread.CurrentCulture = new CultureInfo(args[2]);
                    sErr = StringUtils.StringInEnUSToDouble(args[1], out double dValue);
                    if (sErr.Length > 0) return Report(sErr);
                    // The invariant form comes first, so the parsed value can be compared with its
                    // culture-dependent rendering.
                    Console.WriteLine(dValue.ToString(CultureInfo.InvariantCulture) + " (shown in "
                        + Thread.CurrentThread.CurrentCulture.Name + ": " + dValue.ToString() + ")");
                    return 0;
                case "split":
                    if (args.Length != 3) { Console.Error.WriteLine("usage: text split <delimiter> <line>"); return 2; }
                    // The argument order is reversed here: the line is args[2] and the delimiter
                    // is args[1], while SplitEx takes the line first.
                    sErr = StringUtils.SplitEx(args[2], args[1], out string[] arrWord);
                    if (sErr.Length > 0) return Report(sErr);
                    for (int i = 0; i < arrWord.Length; i++) Console.WriteLine(i + ": " + arrWord[i]);
                    return 0;
                case "fuzzy":
                    // The options list starts at args[2], so the returned index is relative to it;
                    // "fuzzy abc abd abc" gives options [abd, abc], and an index of 1 maps back to
                    // args[3], "abc".
                    sErr = StringUtils.FuzzyComparison(args[1], args.Skip(2).ToList(), out int idx, out MatchTypeEnum iMatchType);
                    if (sErr.Length > 0) return Report(sErr);
                    // A negative index prints the match type alone, without an option.
                    Console.WriteLine(iMatchType + (idx >= 0 ? ": " + args[2 + idx] : ""));
                    return 0;
            }
            Console.Error.WriteLine("unknown text function: " + args[0]);
            return 2;
        }

        // time <text>: an AOL folder timestamp such as Wed,_Sep-05-2007_11-56-31, or
        // time <value> <units>: a time span converted to days and back to seconds.
        static int Job_time(string[] args)
        {
            // Two arguments select the span conversion and one selects a timestamp; a value that
            // does not parse throws, and Main reports it from the invocation exception.
            if (args.Length == 2)
            {
                double dIn = double.Parse(args[0], CultureInfo.InvariantCulture);
                string sErr2 = AOLTime.ConvertTimeToBeInDays(dIn, args[1], out double dDays);
                if (sErr2.Length > 0) return Report(sErr2);
                // Days times 86400 seconds per day, so a result of 0.5 days prints as 43200
                // seconds.
                Console.WriteLine(args[0] + " " + args[1] + " = " + dDays.ToString(CultureInfo.InvariantCulture) + " days = "
                    + (dDays * 86400).ToString(CultureInfo.InvariantCulture) + " seconds");
                return 0;
            }
            if (args.Length != 1) { Console.Error.WriteLine("usage: time <timestamp> | time <value> <units>"); return 2; }
            string sErr = AOLTime.StringToTime(args[0], out double dTime);
            if (sErr.Length > 0) return Report(sErr);
            // The timestamp comes back as an OLE Automation date, a double counting days, which
            // FromOADate turns into the DateTime that the formatters take.
            DateTime dt = DateTime.FromOADate(dTime);
            Console.WriteLine("OLE date:    " + dTime.ToString(CultureInfo.InvariantCulture));
            Console.WriteLine("AOL stamp:   " + AOLTime.AOLTimeStampEnUS(dt));
            Console.WriteLine("data file:   " + AOLTime.ToConditionedDataFileName(dt));
            // 30.0 / 86400 is thirty seconds expressed in days, since OLE dates count days; the
            // shifted time is then passed with the round-up-to-next-minute option.
            sErr = AOLTime.DoubleToDateTime(dTime + 30.0 / 86400, DoubleToDateTimeOptionEnum.RoundUpToNextMinute, out DateTime dtUp);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("+30 s, up:   " + AOLTime.AOLTimeStampEnUS(dtUp));
            return 0;
        }

        // sort <numbers…>: Shell sort with the original positions, then where the mean falls.
        static int Job_sort(string[] args)
        {
            if (args.Length == 0) { Console.Error.WriteLine("usage: sort <numbers…>"); return 2; }
            double[] arrValue = args.Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            // Positions 0 to n-1 are passed by ref alongside the values, and the loop below prints
            // arrIndex[i] beside each sorted value.
            int[] arrIndex = Enumerable.Range(0, arrValue.Length).ToArray();
            string sErr = AOLSort.ShellSortDoubles(ref arrValue, ref arrIndex);
            if (sErr.Length > 0) return Report(sErr);
            for (int i = 0; i < arrValue.Length; i++)
                Console.WriteLine(arrValue[i].ToString(CultureInfo.InvariantCulture) + " (was #" + arrIndex[i] + ")");
            // The mean is narrowed to float because both searches take a float and a List<float>
            // built from the sorted values; for 1, 2, 6 the mean 3 lies between sorted positions 1
            // and 2, and the printed indices refer to sorted order, not input order.
            float fMean = (float)arrValue.Average();
            List<float> lstValue = arrValue.Select(d => (float)d).ToList();
            sErr = AOLSort.BSearchForMatchOrPrevious(fMean, lstValue, out int idxPrev);
            if (sErr.Length > 0) return Report(sErr);
            sErr = AOLSort.BSearchForMatchOrNext(fMean, lstValue, out int idxNext);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("mean " + fMean.ToString(CultureInfo.InvariantCulture) + ": previous #" + idxPrev + ", next #" + idxNext);
            return 0;
        }

        // cluster <csv file> [eps] [minPts]: first column a case name, the others values; each
        // column is normalised by its quartiles, then every point is classed core, border or outlier.
        static int Job_cluster(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: cluster <csv file> [eps] [minPts]"); return 2; }
            // Eps applies to distances between normalised values, so it is in normalised units
            // rather than the CSV's raw units.
            double dEps = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 1.0;
            int minPts = args.Length > 2 ? int.Parse(args[2]) : 3;
            string sErr = ClusterCsv(args[0], dEps, minPts, out AOLDataSet xDataSet);
            if (sErr.Length > 0) return Report(sErr);
            foreach (var kv in xDataSet.m_dicKeyDataPoint)
                Console.WriteLine("case " + kv.Key + ": " + kv.Value.m_DataPointType + " (" + kv.Value.m_hsRemainingFKeyInDisc.Count + " in disc)");
            return 0;
        }

        // The caller's part of the clustering: load, normalise, distances, then the data set's own
        // core and border classification.
        public static string ClusterCsv(string sCsv, double dEps, int minPts, out AOLDataSet xDataSet)
        {
            string sErr = AOLDataSet.CsvFileToDataSet(sCsv, 1, out xDataSet);
            if (sErr.Length > 0) return sErr;
            // Fixing one order of points lets position i in the column list and in the normalised
            // list refer to the same point when it is written back.
            List<DataPoint> lstPoint = xDataSet.m_dicKeyDataPoint.Values.ToList();
            // One pass per column in m_lstName, so each point's m_lstValue must hold at least that
            // many entries.
            for (int j = 0; j < xDataSet.m_lstName.Count; j++)
            {
                // Column j is gathered across all points, normalised in one call, and overwritten
                // in place, so the distances below use normalised values.
                sErr = DataUtils.NormalizedTagValue(lstPoint.Select(p => p.m_lstValue[j]).ToList(), false, 1e-3f, 1e-3f, 1e-3f,
                    out List<float> lstNormalized);
                if (sErr.Length > 0) return sErr;
                for (int i = 0; i < lstPoint.Count; i++) lstPoint[i].m_lstValue[j] = lstNormalized[i];
            }
            // Euclidean distance from each point to every other point, stored per direction: n
            // points give n(n-1) entries, none for a point to itself. Points (0,0) and (3,4) give
            // 5; Zip stops at the shorter value list.
            foreach (var kvA in xDataSet.m_dicKeyDataPoint)
                foreach (var kvB in xDataSet.m_dicKeyDataPoint)
                    if (kvA.Key != kvB.Key)
                        kvA.Value.m_dicFKeyDistance[kvB.Key] = (float)Math.Sqrt(kvA.Value.m_lstValue.Zip(kvB.Value.m_lstValue, (a, b) => (a - b) * (a - b)).Sum());
            // All core checks finish before any border check, since IdentifyBorderPoint receives
            // the full core set; merging the two loops would test points against a partial set.
            HashSet<int> hsCore = new HashSet<int>();
            foreach (var kv in xDataSet.m_dicKeyDataPoint)
            {
                sErr = kv.Value.IdentifyCorePoint(dEps, minPts);
                if (sErr.Length > 0) return sErr;
                if (kv.Value.m_DataPointType == DataPointTypeEnum.Core) hsCore.Add(kv.Key);
            }
            foreach (var kv in xDataSet.m_dicKeyDataPoint)
            {
                sErr = kv.Value.IdentifyBorderPoint(dEps, minPts, hsCore);
                if (sErr.Length > 0) return sErr;
            }
            return "";
        }

        // quality <code>: a numeric AOL quality or its letter.
        static int Job_quality(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: quality <code>"); return 2; }
            // A number is used directly as the quality code; anything else, including a number
            // outside the short range, goes through QualC2Int, where a negative result means an
            // unknown letter.
            short iQual = short.TryParse(args[0], out short iNum) ? iNum : QualUtils.QualC2Int(args[0]);
            if (iQual < 0) return Report("unknown quality letter: " + args[0]);
            QualUtils.ToAOLQual(iQual, out short iAOLQual);
            Console.WriteLine(iQual + " " + QualUtils.QualInt2C(iQual) + " \"" + QualUtils.GetQualStr(iQual) + "\" good=" + QualUtils.GoodQual(iQual)
                + " target=" + iAOLQual);
            return 0;
        }

        // runlog <folder> <client>: RunLog_<client>.log (and .bak) of a model folder.
        static int Job_runlog(string[] args)
        {
            if (args.Length != 2) { Console.Error.WriteLine("usage: runlog <folder> <client>"); return 2; }
            string sErr = RunLogUtils.GetRunLog(args[0], args[1], out Dictionary<string, List<RunLog>> dicRunLog);
            if (sErr.Length > 0) return Report(sErr);
            foreach (var kv in dicRunLog)
                foreach (RunLog xRun in kv.Value)
                {
                    Console.WriteLine(kv.Key + " " + xRun.TimeStamp + " client " + xRun.Client);
                    foreach (var v in xRun.InputVariableList) Console.WriteLine("  in  " + v.VariableName + " = " + v.Value + " " + v.Units + " <- " + v.TagName);
                    foreach (var v in xRun.OutputVariableList) Console.WriteLine("  out " + v.VariableName + " = " + v.Value + " " + v.Units + " -> " + v.TagName);
                }
            return 0;
        }

        // lines <TAGS|VARIABLES> <field=value…>: the heading and the line of an import file for
        // one tag or variable; fields are the builder's property names.
        static int Job_lines(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: lines <TAGS|VARIABLES> <field=value…>"); return 2; }
            bool bTags = args[0].Equals("TAGS", StringComparison.OrdinalIgnoreCase);
            object xItem = bTags ? (object)new TagForAODImport(ModelTypeEnum.UNKNOWN) : new VariableForAODImport(ModelTypeEnum.UNKNOWN);
            foreach (string sPair in args.Skip(1))
            {
                // The pair is split at its first '=', so a value may itself contain '='; i > 0
                // rejects pairs with no '=' or an empty field name.
                int i = sPair.IndexOf('=');
                var xProp = i > 0 ? xItem.GetType().GetProperty(sPair.Substring(0, i)) : null;
                if (xProp == null) return Report("unknown field: " + sPair);
                // GetProperty matches public instance properties case-sensitively, and the value
                // is always a string, so a property of another type throws ArgumentException,
                // which Main reports.
                xProp.SetValue(xItem, sPair.Substring(i + 1));
            }
            if (bTags)
            {
                Console.WriteLine(TagForAODImport.GetHeadingLineForAODImport(true));
                Console.WriteLine(((TagForAODImport)xItem).GetLineForAODImport(true));
            }
            else
            {
                Console.WriteLine(VariableForAODImport.GetHeadingLineForAODImport(true));
                Console.WriteLine(((VariableForAODImport)xItem).GetLineForAODImport(true));
            }
            return 0;
        }
    }
}
