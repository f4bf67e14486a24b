using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelraRel;

namespace Example
{
    // Project dumps and migration, project files and folders.
    public static partial class Program
    {
        // The tables of a whole-project dump in their order, and the ones the split always fills.
        static string[] DumpTables(string sDump)
        {
            List<string> lst = sDump.Split(new[] { "\r\n\r\nTable-" }, StringSplitOptions.None).Skip(1)
                .Select(s => s.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Trim()).ToList();
            foreach (string s in new[] { "SigTIDMIDs", "GridRow", "GridColumn" })
                if (!lst.Contains(s, StringComparer.OrdinalIgnoreCase)) lst.Add(s);
            return lst.ToArray();
        }

        // Splits the dump into <out folder>/<table>.txt, migrating from sVer; prints table, rows, fields.
        static int PutDump(string sDumpFile, string sOutFolder, string sVer)
        {
            string sDump = File.ReadAllText(sDumpFile);
            // The host loads the schema once at start (TheAOLComClass.OneTimeInitialization).
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length > 0) return Report(sErr);
            sErr = StringUtils.ParseHeader(sDump.Split(new[] { "\r\n" }, StringSplitOptions.None)[0],
                out string sVerInDump, out string sDelimiter, out string sCulture, out bool bNewFormat);
            if (sErr.Length > 0) return Report(sErr);
            string[] arrTable = DumpTables(sDump);
            int[] arrCount = new int[arrTable.Length];
            sErr = FileFolderUtils.PutWholeDump("", sOutFolder, arrTable, sDump, sDelimiter, sVer ?? sVerInDump, sCulture,
                out string[] arrFlds, ref arrCount, out string sRTOModel, out var lstMoved, out bool bCurVer,
                out bool bAddMID, out bool bSplitSig, out int iBuild);
            if (sErr.Length > 0) return Report(sErr);
            for (int i = 0; i < arrTable.Length; i++)
                Console.WriteLine(arrTable[i] + ": " + arrCount[i] + " rows; " + arrFlds[i]);
            Console.WriteLine("build " + iBuild + "; current-version migration " + bCurVer + "; SigTIDs split " + bSplitSig
                + "; model " + sRTOModel + "; setup values moved to models: " + string.Join(", ", lstMoved.Select(t => t.Item1 + "=" + t.Item2)));
            return 0;
        }

        // dump <dump file> <out folder>: splits a whole-project dump into per-table text files.
        static int Job_dump(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: dump <dump file> <out folder>"); return 2; }
            return PutDump(args[0], args[1], null);
        }

        // migrate <dump file> <old version> <out folder>: splits the dump as written by <old version>,
        // which applies that version's fixes to the per-table files.
        static int Job_migrate(string[] args)
        {
            if (args.Length < 3) { Console.Error.WriteLine("usage: migrate <dump file> <old version> <out folder>"); return 2; }
            return PutDump(args[0], args[2], args[1]);
        }

        // undump <folder> <dump file> [table …]: puts the per-table files of <folder>, as the project
        // export writes them (each row ending in a line break), back into one dump, in the order given.
        static int Job_undump(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: undump <folder> <dump file> [table …]"); return 2; }
            string[] arrTable = args.Length > 2 ? args.Skip(2).ToArray() : Directory.GetFiles(args[0], "*.txt")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(s => s).ToArray();
            string sErr = FileFolderUtils.GetWholeDump(args[0], ref arrTable, AOLConstants.StringSemicolon, out string sDump);
            if (sErr.Length > 0) return Report(sErr);
            File.WriteAllText(args[1], sDump);
            Console.WriteLine(args[1] + ": " + string.Join(", ", arrTable));
            return 0;
        }

        // sqltext <old version> <old build number> [access]: the SQL that fills the foreign-key fields of
        // the text tables with names when an old project database is exported for automigration (the
        // old database's fields taken from the shipped schema), then the plant-data tables' ones.
        static int Job_sqltext(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: sqltext <old version> <old build number> [access]"); return 2; }
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr.Length == 0) sErr = AOLConstants.InitTTVTMTLinkFldName();     // as ProjInfo does at start
            if (sErr.Length > 0) return Report(sErr);
            Func<string, Dictionary<string, string>> Fields = t =>
            {
                AOLSystemHelper.GetTextTableFlds(t, out string[] arrType, out string[] arrField);
                return arrField.ToDictionary(f => f.ToUpper(), f => f);
            };
            float fVer = float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);
            int iBuild = int.Parse(args[1]);
            sErr = AOLSystemHelper.CommandsForFillFKeyFields(args.Length > 2, fVer, iBuild, ProjectExportTypeEnum.EntireProjectForAutomigration,
                null, null, Fields("Setup"), Fields("Models"), Fields("Tags"), Fields("Variables"), Fields("UnitsTypes"), Fields("Units"),
                Fields("CaseScripts"), Fields("ReadSupScripts"), Fields("Journals"), Fields("Xfiles"), out string[] arrCommand);
            if (sErr.Length > 0) return Report(sErr);
            sErr = AOLSystemHelper.CommandsForFillFKeyFieldsForPlantDataTables(fVer, ProjectExportTypeEnum.EntireProjectForAutomigration, iBuild, out string[] arrPlant);
            if (sErr.Length > 0) return Report(sErr);
            foreach (string s in arrCommand.Concat(arrPlant)) Console.WriteLine(s);
            return 0;
        }

        // names <project name> <model name>: the database names the project and model lead to and the
        // project's name-length rules (an empty text means the name is allowed).
        static int Job_names(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: names <project name> <model name>"); return 2; }
            string sErr = ProjectUtils.GetRunInfoDBNameByProjectName(args[0], false, out string sRunInfo);
            string sVarListU = "", sTempU = "";
            if (sErr.Length == 0) sErr = ProjectUtils.GetVarListDBNamesByProjectNameModelName(args[0], args[1], APlusRunType.EO, false, out sVarListU, out sTempU);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("run info database: " + sRunInfo + "\nvariable list database: " + sVarListU + "\ntemporary list database: " + sTempU);
            Console.WriteLine("new project: " + ProjectUtils.CheckProjectNameLengthForNewProject(args[0]).Split('\r')[0]);
            Console.WriteLine("add model: " + ProjectUtils.CheckModelNameLengthForAddModel(args[0], args[1]).Split('\r')[0]);
            Console.WriteLine("publish to existing project: " + ProjectUtils.CheckProjectNameLengthForPublishToExistingProject(args[0], args[1]).Split('\r')[0]);
            return 0;
        }

        // pids <project folder> <model name> <model type> <executable>: snapshots the processes watched
        // for the model type before and after starting <executable> (a program under a simulator's
        // name, e.g. a copy of sleep named AspenEDR), records the new ones in the project's online PID
        // list, then ends the processes that list holds for the model.
        static int Job_pids(string[] args)
        {
            if (args.Length < 4) { Console.Error.WriteLine("usage: pids <project folder> <model name> <model type> <executable>"); return 2; }
            AppContentBase.ProjectName = "Example";
            AppContentBase.ProjectPath = Path.GetFullPath(args[0]);
            ModelTypeEnum iType = (ModelTypeEnum)Enum.Parse(typeof(ModelTypeEnum), args[2], true);
            string sErr = ATProcessInfo.GeneratePIDFile(args[1], iType, APlusRunType.SM, true, out string sBefore);
            if (sErr.Length > 0) return Report(sErr);
            var p = System.Diagnostics.Process.Start(Path.GetFullPath(args[3]), "600");
            p.WaitForExit(300);
            sErr = ATProcessInfo.GeneratePIDFile(args[1], iType, APlusRunType.SM, false, out string sAfter);
            if (sErr.Length > 0) return Report(sErr);
            sErr = ATProcessInfo.DiffProcessFiles("", args[1], sBefore, sAfter, iType, APlusRunType.SM, out Dictionary<int, ATProcessInfo> dicNew);
            if (sErr.Length == 0) sErr = ATProcessInfo.AddProcessInfoToFile(dicNew);
            if (sErr.Length > 0) return Report(sErr);
            foreach (ATProcessInfo x in dicNew.Values) Console.WriteLine("started: " + x.ProcessName + " " + x.PID + " (" + (x.PID == p.Id) + ")");
            string sList = ATProcessInfo.GetOnlineModelPIDFilePathName();
            Console.WriteLine(sList + ": " + (File.ReadAllLines(sList).Length - 1) + " process(es)");
            sErr = ATProcessInfo.GetModelProcessList(iType, APlusRunType.SM, out Dictionary<string, string> dicName);
            List<string> lstMessage = null;
            if (sErr.Length == 0) sErr = ATProcessInfo.DeleteProcessesInPIDFile(sList, dicName, args[1], "", ref lstMessage);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("ended: " + p.WaitForExit(5000) + "; left in the list: " + (File.ReadAllLines(sList).Length - 1));
            return 0;
        }

        // cleanup <project folder> <relative folder> <patterns> <age in minutes>: writes the clean-up
        // rule to the registry as the installer does, reads it back and runs it on the project folder.
        static int Job_cleanup(string[] args)
        {
            if (args.Length < 4) { Console.Error.WriteLine("usage: cleanup <project folder> <relative folder> <patterns> <age in minutes>"); return 2; }
            AppContentBase.ProjectName = "Example";
            AppContentBase.ProjectPath = Path.GetFullPath(args[0]);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Path.Combine(RegUtils.GetKeyPathAspenOnLineInternalVersion(), "CleanUp")))
            {
                k.SetValue("RelativePath", args[1]);
                k.SetValue("FileNameFilters", args[2]);
                k.SetValue("AgeThresholdInMinutes", int.Parse(args[3]), RegistryValueKind.DWord);
            }
            string sErr = FileFolderUtils.GetCleanUpInfoFromRegistry();
            if (sErr.Length > 0) return Report(sErr);
            List<FileCleanUpInfo> lstRule = FileFolderUtils.m_dicCustomConfig.Values.OfType<FileCleanUpInfo>().ToList();
            string sFolder = Path.Combine(AppContentBase.ProjectTopDir, args[1]);
            string[] arrBefore = Directory.Exists(sFolder) ? Directory.GetFiles(sFolder) : new string[0];
            // The library logs what a rule could not do (a folder that is not there) to the clean-up log:
            // the lines this run adds are printed.
            string sLog = Path.Combine(AppContentBase.ProjectTopDir, "CleanUp.log");
            int nLogLines = File.Exists(sLog) ? File.ReadAllLines(sLog).Length : 0;
            sErr = FileFolderUtils.CleanUpFiles(sLog, lstRule, new List<string>(), new List<short>(), new List<short>());
            if (File.Exists(sLog)) foreach (string s in File.ReadAllLines(sLog).Skip(nLogLines)) Console.WriteLine(s);
            if (sErr.Length > 0) return Report(sErr);
            foreach (string s in arrBefore.OrderBy(x => x))
                Console.WriteLine((File.Exists(s) ? "kept    " : "removed ") + Path.GetFileName(s));
            return 0;
        }
    }
}
