using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelraRel;

namespace Example
{
    // J10 project dumps and migration, J11 project files and folders.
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
        // which applies that version's fixes, then writes it back as <out folder>/Migrated.txt.
        static int Job_migrate(string[] args)
        {
            if (args.Length < 3) { Console.Error.WriteLine("usage: migrate <dump file> <old version> <out folder>"); return 2; }
            int iRet = PutDump(args[0], args[2], args[1]);
            if (iRet != 0) return iRet;
            return Job_undump(new[] { args[2], Path.Combine(args[2], "Migrated.txt") });
        }

        // undump <folder> <dump file>: puts the per-table files of <folder> back into one dump.
        static int Job_undump(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: undump <folder> <dump file>"); return 2; }
            string[] arrTable = Directory.GetFiles(args[0], "*.txt").Select(Path.GetFileNameWithoutExtension)
                .Where(s => !s.Equals(Path.GetFileNameWithoutExtension(args[1]), StringComparison.OrdinalIgnoreCase)).ToArray();
            string sErr = FileFolderUtils.GetWholeDump(args[0], ref arrTable, AOLConstants.StringSemicolon, out string sDump);
            if (sErr.Length > 0) return Report(sErr);
            File.WriteAllText(args[1], sDump);
            Console.WriteLine(args[1] + ": " + string.Join(", ", arrTable));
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
            string[] arrBefore = Directory.GetFiles(sFolder);
            sErr = FileFolderUtils.CleanUpFiles(Path.Combine(AppContentBase.ProjectTopDir, "CleanUp.log"), lstRule,
                new List<string>(), new List<short>(), new List<short>());
            if (sErr.Length > 0) return Report(sErr);
            foreach (string s in arrBefore.OrderBy(x => x))
                Console.WriteLine((File.Exists(s) ? "kept    " : "removed ") + Path.GetFileName(s));
            return 0;
        }
    }
}
