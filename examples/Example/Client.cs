/*
 * Fills a client program's configuration cache from a configuration object built over a project
 * folder, then reports on it in one of two ways. LoadClient is the shared first step: it sets the
 * static application type, initializes the schema, clears every table timestamp and runs the
 * complete table updates in a fixed order, stopping at the first error. Job_client then prints
 * counts and a tags and a variables view, and can export the tables as text. Job_check uses
 * CheckConfiguration, which reloads the cache and runs the consistency check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelraRel;
using WelraRel.Services;

namespace Example
{
    // Client configuration cache: a client program's ClientAppContent filled from the
    // configuration service; here the service stand-in over a folder of per-table text files
    // (<Table>.txt: a header line of field names, one row a line, ';'-separated).
    public static partial class Program
    {
        // client <folder> [export folder]: runs the complete updates of every table, prints the
        // counts and a tags and a variables view; with an export folder, also writes the
        // configuration tables there as text tables (TextTables2Files).
        static int Job_client(string[] args)
        {
            // Zero arguments or more than two print the usage line and return 2.
            if (args.Length < 1 || args.Length > 2) { Console.Error.WriteLine("usage: client <project folder> [export folder]"); return 2; }
            string sErr = LoadClient(args[0], out ClientAppContent xClient, out IAOLConfig xConfig);
            if (sErr.Length > 0) return Report(sErr);
            ProjInfo p = xClient.TheProjInfo;
            Console.WriteLine("tags " + p.theTagGroup.dicTag.Count + ", variables " + p.theVarGroup.dicVar.Count
                + ", models " + p.theModelGroup.dicModel.Count + ", sections " + p.theSectionsGroup.dicSections.Count);

            // The ordered tag IDs come back as one ';'-separated string in sTIDs, not as objects.
            sErr = xClient.GetRSForATagsView(xConfig, "", null, new List<string> { "TagName", "Description", "TagType" }, -1,
                AOLSystemHelper.GetOrderIndex("Tags", "TagName"), true, out string sTIDs, Path.GetTempPath());
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("Tags view (by name):");
            // Empty pieces are dropped before lookup. Each remaining ID indexes dicTag directly,
            // so an ID missing from the cache would throw.
            foreach (string sTID in sTIDs.Split(';').Where(s => s.Length > 0))
                Console.WriteLine("  " + sTID + "\t" + p.theTagGroup.dicTag[sTID].TagName.GetStringValue() + "\t" + p.theTagGroup.dicTag[sTID].Description.GetStringValue());

            VarTableView xView = new VarTableView("Variables");
            sErr = xView.AddFieldNameList(new List<string> { "Name", "Description" }, new HashSet<string>(), TableViewTypeEnum.Vars);
            // The view is requested only if the field list was accepted, and either error reaches
            // the check below. The printed list is sorted here from the cache itself, not from the
            // returned IDs.
            if (sErr.Length == 0)
                sErr = xClient.GetRSForAVariablesView(xConfig, "", xView, AOLSystemHelper.GetOrderIndex("Variables", "Name"), 0, true,
                    out string sVIDs, Path.GetTempPath());
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("Variables view (by name):");
            foreach (Var v in p.theVarGroup.dicVar.Values.OrderBy(v => v.Name.GetStringValue()))
                Console.WriteLine("  " + v.Name.GetStringValue() + "\t" + v.Description.GetStringValue());
            // Without an export folder the job ends here with success.
            if (args.Length < 2) return 0;

            sErr = xClient.TextTables2Files(ProjectExportTypeEnum.EntireProjectFromCurrentVersion, 0, xConfig, 38, null, "", "", "",
                Path.GetFullPath(args[1]), null, null, null, null, null, null, null, null, null, null, null, ";", "", "");
            if (sErr.Length > 0) return Report(sErr);
            // This counts every .txt file in the folder, including any that were there before the
            // export.
            Console.WriteLine("text tables in " + Path.GetFullPath(args[1]) + ": " + Directory.GetFiles(args[1], "*.txt").Length);
            return 0;
        }

        // check <folder>: the configuration consistency check and its report.
        static int Job_check(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: check <project folder>"); return 2; }
            string sErr = CheckConfiguration(args[0], out string sReport);
            Console.WriteLine(sReport);
            return Report(sErr);
        }

        public static string LoadClient(string sFolder, out ClientAppContent xClient, out IAOLConfig xConfig)
        {
            // This is a static setting shared through AppContentBase, so it also holds for calls
            // made after this method returns.
            AppContentBase.AOLApplicationType = AOLAppTypeEnum.StandaloneClient;
            ClientAppContent c = xClient = new ClientAppContent();
            IAOLConfig x = xConfig = ConfigServiceStandIn.Create(Path.GetFullPath(sFolder));
            string sErr = AOLSystemHelper.InitializeSchema();
            // A client starts with nothing cached: every table timestamp unset.
            if (sErr.Length == 0) sErr = AOLSystemHelper.ResetCfgTimeStamp(-1);
            if (sErr.Length > 0) return sErr;
            // The password is read once and captured by the update lambdas below.
            string sPw = c.Pw;
            // The updates run in array order. Setup comes first, BadDataSlices precedes
            // BadDataSliceTags, and Sections is read as a whole table last. The first non-empty
            // error skips the rest.
            Func<string>[] arrUpdate =
            {
                () => c.CompleteSetupUpdate(x, sPw), () => c.CompleteModelUpdate(x),
                () => c.CompleteTagUpdate(x, sPw), () => c.CompleteVariableUpdate(x, sPw),
                () => c.CompleteRunSequenceUpdate(x, sPw), () => c.CompleteResultSetUpdate(x, sPw),
                () => c.CompleteDCRunUpdate(x, sPw), () => c.CompleteSnapshotUpdate(x, sPw),
                () => c.CompleteBadDataSliceUpdate(x, sPw), () => c.CompleteBadDataSliceTagUpdate(x, sPw),
                () => c.GetWholeTable(x, "Sections"),
            };
            foreach (Func<string> xUpdate in arrUpdate)
            {
                sErr = xUpdate();
                if (sErr.Length > 0) return sErr;
            }
            return "";
        }

        public static string CheckConfiguration(string sFolder, out string sReport)
        {
            sReport = "";
            string sErr = LoadClient(sFolder, out ClientAppContent xClient, out IAOLConfig xConfig);
            if (sErr.Length > 0) return sErr;
            // The default selection of checks is taken as given, and exactly one extra check is
            // switched on.
            sErr = ClientAppContent.SetArraysPreScanCC(out bool[] arrSelected);
            if (sErr.Length > 0) return sErr;
            arrSelected[(int)CC2TypeEnum.CimIOSSDMissingDS] = true;   // also the tags' CIM-IO settings
            List<string> lstMessage = new List<string>();
            sErr = xClient.ConfigDBConsistencyCheck(xConfig.ProjectName, xConfig, null, xClient.Pw, Path.GetTempPath(), null, null,
                ref lstMessage, arrSelected, false, out int[] arrFound);
            // The report is built even when the check failed, so Job_check prints the collected
            // messages before reporting the error.
            sReport = string.Join("\r\n", lstMessage);
            return sErr;
        }
    }
}
