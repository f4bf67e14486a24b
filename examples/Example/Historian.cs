/*
 * Historian subcommands. Every job here except template first runs SetUpHistorian, which makes the
 * current directory, registry values and files the library checks for. History and browse go
 * through ConnectedHelper, which also picks a helper for the data source and connects it. Read and
 * write call PDUtils directly, while average and template go through TheAOLCtrlClass. Errors come
 * back as strings, empty on success, and are printed through Report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using WelraRel;

namespace Example
{
    // Historian access through the helper that PDUtils picks, and the Excel add-in's
    // averages (TheAOLCtrlClass). The historian is the stand-in server: HISTORIAN_STANDIN_FILE
    // names its data file (sample: examples/data/Historian/historian.txt).
    public static partial class Program
    {
        // Does what an installation of the historian client does for the checks the library
        // makes: the install-folder values in the registry (with the files they must show), and
        // the PME client assembly in the folder PDUtils searches. That folder hangs off the
        // Windows folder, which is empty here, so it lies under the working directory: the
        // example works in <temp>/WelraRel.Historian.
        static string SetUpHistorian()
        {
            string sData = Environment.GetEnvironmentVariable("HISTORIAN_STANDIN_FILE");
            if (string.IsNullOrEmpty(sData))
                return "Set HISTORIAN_STANDIN_FILE to the historian data file (sample: examples/data/Historian/historian.txt).";
            // The path is made absolute before the current directory moves to the work folder, so
            // a relative setting still resolves afterwards.
            Environment.SetEnvironmentVariable("HISTORIAN_STANDIN_FILE", Path.GetFullPath(sData));
            string sWork = Path.Combine(Path.GetTempPath(), "WelraRel.Historian");
            string sRoot = Path.Combine(sWork, "root");
            Directory.CreateDirectory(Path.Combine(sRoot, "ProcessData"));
            Directory.CreateDirectory(Path.Combine(sRoot, "MES", "ProcessData"));
            // The files only need to exist; they are written empty and only when absent, so a
            // repeated run leaves them alone.
            foreach (string sFile in new[] { Path.Combine(sRoot, "ProcessData", "AtPDDotNet.dll"), Path.Combine(sRoot, "ProcessData", "AtProcessData.dll"),
                                             Path.Combine(sRoot, "MES", "ProcessData", "ProcessDataAdministrator.exe") })
                if (!File.Exists(sFile)) File.WriteAllText(sFile, "");
            // CreateSubKey opens the key when it already exists; both install-folder values point
            // at the same root, and writing under LocalMachine needs rights to that hive.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathBelneLiaSetup()))
            {
                key.SetValue("ASPENROOT", sRoot);
                key.SetValue(RegUtils.RegValueName_ASPENROOT64, sRoot);
            }
            Directory.SetCurrentDirectory(sWork);
            string sPMEDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                                          @"Microsoft.NET\assembly\GAC_MSIL\BelneLia.PME.ProcessData", "v4.0_1.0.0.0");
            Directory.CreateDirectory(sPMEDir);
            // The copy overwrites, so each run refreshes the assembly from the program's base
            // directory; it throws if the DLL is not beside the executable.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelneLia.PME.ProcessData.dll"),
                      Path.Combine(sPMEDir, "BelneLia.PME.ProcessData.dll"), true);
            return "";
        }

        static string ConnectedHelper(string sDataSource, out ProcessDataHelperBase xHelper)
        {
            string sErr = SetUpHistorian();
            // xHelper is set to null before any early return, so on a setup failure the caller
            // receives null along with the error.
            xHelper = null;
            if (sErr != "") return sErr;
            sErr = PDUtils.GetProcessDataHelper(sDataSource, out xHelper);
            if (sErr != "") return sErr;
            bool bConnected;
            sErr = xHelper.ConnectToDataSourceIfNotYet(sDataSource, out bConnected);
            // A call that returns no error but leaves bConnected false still counts as a failure,
            // so callers only need to test the returned string, which then carries the helper's
            // connection error.
            if (sErr == "" && !bConnected) sErr = "Not connected: " + xHelper.DSConnectionError;
            return sErr;
        }

        /// <summary>
        /// Parsing with the invariant culture reads the times the same way under any culture; a bad
        /// time throws.
        /// </summary>
        static DateTime ParseTime(string s) { return DateTime.Parse(s, CultureInfo.InvariantCulture); }

        // average <tag[@data source],…> <data source> <start> <end> <period minutes>: a tag without
        // @ is read from <data source>
        static int Job_average(string[] args)
        {
            if (args.Length < 5) { Console.WriteLine("usage: average <tag[@data source],…> <data source> <start> <end> <period minutes>"); return 2; }
            string sErr = SetUpHistorian();
            if (sErr != "") return Report(sErr);
            string[] arrTags = args[0].Split(',');
            object[] xTags = new object[arrTags.Length];
            object[] xSources = new object[arrTags.Length];
            for (int i = 0; i < xSources.Length; i++)
            {
                // The first part is the tag and the second, if there is one, the source. With
                // source srvB, "FIC101@srvA,TI200" gives tags [FIC101, TI200] and sources [srvA,
                // srvB].
                string[] arrTagSource = arrTags[i].Split('@');
                xTags[i] = arrTagSource[0];
                xSources[i] = arrTagSource.Length > 1 ? arrTagSource[1] : args[1];
            }
            int iPeriod = int.Parse(args[4]);
            object xDesc = null, xUOM = null, xType = null, xTime = null, xValue = null, xQuality = null, xKeys = null, xValues = null;
            string sMessage = "";
            // Start and end are passed as OLE dates, and the same minute count fills both period
            // arguments; the ref objects are filled by the call and cast below.
            sErr = new TheAOLCtrlClass().GetTagAverageValues(xTags, xSources, ParseTime(args[2]).ToOADate(), ParseTime(args[3]).ToOADate(), iPeriod, iPeriod,
                                                            null, null, ref xDesc, ref xUOM, ref xType, ref xTime, ref xValue, ref xQuality, ref xKeys, ref xValues, ref sMessage);
            if (sErr != "") return Report(sErr + (sMessage != "" ? "\r\n" + sMessage : ""));
            // The casts expect per-tag arrays for description and units and matrices indexed [tag,
            // time] for values and qualities; any other shape throws InvalidCastException, which
            // Main reports.
            string[] arrDesc = (string[])xDesc, arrUOM = (string[])xUOM;
            double[] arrTime = (double[])xTime;
            double[,] arrValue = (double[,])xValue;
            string[,] arrQuality = (string[,])xQuality;
            for (int i = 0; i < arrTags.Length; i++)
                Console.WriteLine(arrTags[i] + "\t" + arrDesc[i] + "\t" + arrUOM[i]);
            for (int j = 0; j < arrTime.Length; j++)
            {
                // One line per time row, then for each tag its value to six significant digits and
                // its quality.
                string sLine = DateTime.FromOADate(arrTime[j]).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                for (int i = 0; i < arrTags.Length; i++)
                    sLine += "\t" + arrValue[i, j].ToString("G6", CultureInfo.InvariantCulture) + " " + arrQuality[i, j];
                Console.WriteLine(sLine);
            }
            return 0;
        }

        // template <input .xlsx> <output file> <first tag name cell> <first dataset cell>: the add-in's
        // ParseDataToTemplate (tags as rows in and out). It reaches Excel by ProgID, which Mono refuses.
        static int Job_template(string[] args)
        {
            if (args.Length < 4) { Console.WriteLine("usage: template <input .xlsx> <output file> <first tag name cell> <first dataset cell>"); return 2; }
            // Keys and values pair by position: the first tag-name cell, then the first dataset
            // cell.
            object xKeys = new object[] { "FirstTagNameLocation", "FirstDatasetLocation" }, xValues = new object[] { args[2], args[3] };
            object xOutKeys = null, xOutValues = null;
            string sMessage = "";
            string sErr = new TheAOLCtrlClass().ParseDataToTemplate(Path.GetFullPath(args[0]), Path.GetFullPath(args[1]), 1, 1, xKeys, xValues,
                                                                  ref xOutKeys, ref xOutValues, ref sMessage);
            // The message shows the output name with .xlsm, whatever extension was given.
            if (sErr == "") Console.WriteLine(Path.ChangeExtension(args[1], ".xlsm") + " written.");
            return Report(sErr);
        }

        // history <tag> <data source> <start> <end>
        static int Job_history(string[] args)
        {
            if (args.Length < 4) { Console.WriteLine("usage: history <tag> <data source> <start> <end>"); return 2; }
            ProcessDataHelperBase xHelper;
            string sErr = ConnectedHelper(args[1], out xHelper);
            if (sErr != "") return Report(sErr);
            var lstResult = new List<Tuple<string, string, List<HistorianValueQuality>>>();
            // A single (tag, source) pair is queried; the call fills lstResult, whose Item1 is
            // printed as the tag name on each line.
            sErr = xHelper.GetMultipleTagsHistory(new List<Tuple<string, string>> { Tuple.Create(args[0], args[1]) },
                                                  ParseTime(args[2]), ParseTime(args[3]), 10000, lstResult, AOLHistoryTypeEnum.Actual);
            if (sErr != "") return Report(sErr);
            foreach (var tagResult in lstResult)
                foreach (HistorianValueQuality hvq in tagResult.Item3)
                    Console.WriteLine(tagResult.Item1 + "\t" + hvq.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\t" + hvq.Value.ToString(CultureInfo.InvariantCulture) + "\t" + hvq.Quality);
            return 0;
        }

        // read <tag> <data source>
        static int Job_read(string[] args)
        {
            if (args.Length < 2) { Console.WriteLine("usage: read <tag> <data source>"); return 2; }
            string sErr = SetUpHistorian();
            if (sErr != "") return Report(sErr);
            float fValue; string sValue; short iQual;
            sErr = PDUtils.ReadCurrentValue(args[1], args[0], TagDataType.DataType_Single, out fValue, out sValue, out iQual);
            // The value and quality are printed before the error is checked, so on failure the
            // line shows whatever the call left in them.
            Console.WriteLine(args[0] + "\t" + fValue.ToString(CultureInfo.InvariantCulture) + "\tquality " + iQual);
            return Report(sErr);
        }

        // write <tag> <data source> <value>
        static int Job_write(string[] args)
        {
            if (args.Length < 3) { Console.WriteLine("usage: write <tag> <data source> <value>"); return 2; }
            string sErr = SetUpHistorian();
            if (sErr != "") return Report(sErr);
            // The value goes in both as a float and as its original text; text that does not parse
            // throws before the library is called.
            sErr = PDUtils.WriteCurrentValue(args[1], args[0], TagDataType.DataType_Single, float.Parse(args[2], CultureInfo.InvariantCulture), args[2]);
            if (sErr == "") Console.WriteLine(args[0] + " written.");
            return Report(sErr);
        }

        // browse <data source> <filter>
        static int Job_browse(string[] args)
        {
            if (args.Length < 2) { Console.WriteLine("usage: browse <data source> <filter>"); return 2; }
            ProcessDataHelperBase xHelper;
            string sErr = ConnectedHelper(args[0], out xHelper);
            if (sErr != "") return Report(sErr);
            var xResult = new BrowserTagsResult();
            sErr = xHelper.BrowseTags(args[0], new BrowserTagsRequest { TagFilter = args[1] }, xResult);
            // Matched names are printed before the error is reported, so any names the call
            // returned still appear on failure.
            foreach (string sTag in xResult.MatchedTagsNames)
                Console.WriteLine(sTag);
            return Report(sErr);
        }
    }
}
