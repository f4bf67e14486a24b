using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneLia.AspenCxs;
using WelraRel;
using WelraRel.Services;

namespace Example
{
    // Variable lists from simulator models (case file -> node tree, attributes, variable list;
    // model description -> AU variable list). The case file's extension gives the model type.
    public static partial class Program
    {
        // tree <case file> <levels>: walks the node tree as the variable-list job does and prints the
        // snapshot lines of the nodes above <levels>.
        static int Job_tree(string[] args)
        {
            CxsCase xCase;
            string sErr = StartCaseWalk(args[0], out xCase);
            if (sErr == "") sErr = ConfigUtils.FetchAttributesForALevel(0);
            if (sErr != "") return Report(sErr);
            int iLevels = int.Parse(args[1]);
            List<string> lstPath = CxsUtils.m_dicAOLCxsNodeAll.Values.Where(x => x.Level < iLevels).Select(x => x.Path).ToList();
            return PrintSnapshot(xCase, lstPath);
        }

        // attrs <case file> <path...>: attributes and values of the given paths.
        static int Job_attrs(string[] args)
        {
            CxsCase xCase = new CxsCase { CaseFilePath = Path.GetFullPath(args[0]) };
            xCase.OpenCase();
            foreach (string sPath in args.Skip(1))
            {
                string sChildIDs;
                string sErr = CxsUtils.GetChildIDs(xCase, sPath, out sChildIDs);
                if (sErr != "") return Report(sErr);
                Console.WriteLine(sPath + "  child_ids: " + sChildIDs.Replace("\n", ", "));
            }
            return PrintSnapshot(xCase, args.Skip(1).ToList());
        }

        // varlist <case file>: OffToOnInsimulator up to the step Mono refuses (creating the variable-list
        // database), then the rest of GenerateVariableList: the node walk and SaveToVarListDB, whose rows
        // are printed from the bulk-insert file it writes before the refused bulk insert.
        static int Job_varlist(string[] args)
        {
            string sCaseFile = Path.GetFullPath(args[0]);
            string sDir = Path.GetDirectoryName(sCaseFile);
            string sWork = Path.Combine(Path.GetTempPath(), "varlist_" + Path.GetFileNameWithoutExtension(sCaseFile));
            if (Directory.Exists(sWork)) Directory.Delete(sWork, true);
            string sErr = LoadSchemaAndUnits();
            if (sErr != "") return Report(sErr);
            // The installer's XeqDir holds the empty variable-list database files that CreateVarDB copies.
            string sXeq = Path.Combine(Path.GetTempPath(), "varlist_xeq");
            Directory.CreateDirectory(sXeq);
            File.WriteAllText(Path.Combine(sXeq, FileNames.VarListDataFileName), "");
            File.WriteAllText(Path.Combine(sXeq, FileNames.VarListLogFileName), "");
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathAspenOnLineInternalVersion()).Close();
            RegUtils.SetRegValue(RegUtils.GetKeyPathAspenOnLineInternalVersion(), "XeqDir", sXeq);
            // The case is opened as the library opens a model (OpenModelFile), which answers a missing file.
            sErr = ConfigUtils.OpenModelFile(sDir, TypeUtils.GetModelType(sCaseFile), false, Path.GetFileName(sCaseFile), 0);
            if (sErr != "") return Report(sErr);
            CxsCase xCase = ConfigUtils.m_CxsCase;
            ICallBackAgent xAgent = new CallBackAgent { MessageQueue = new AOLMessageQueue() };
            // The project's configuration: model 1 is the case file, in its folder for both the offline
            // and the online copy.
            string sProject = Path.Combine(Path.GetTempPath(), "varlist_config", Path.GetFileNameWithoutExtension(sCaseFile));
            Directory.CreateDirectory(sProject);
            File.WriteAllText(Path.Combine(sProject, "Models.txt"), "MID;ModelName;ModelPath;OnLinePath;APRunType\r\n1;" +
                Path.GetFileName(sCaseFile) + ";" + sDir + ";" + sDir + ";" + (short)APlusRunType.SM + "\r\n");
            IAOLConfig xConfig = ConfigServiceStandIn.Create(sProject);
            sErr = ConfigUtils.OffToOnInsimulator(AppContentBase.m_TheStaticProjInfo, AppContentBase.m_TheStaticProjInfo.theUnitsGroup,
                xCase, xConfig, "", false, 1, 100, ref xAgent, false);
            Console.WriteLine("OffToOnInsimulator: " + (sErr == "" ? "done" : sErr));

            sErr = StartCaseWalk(sCaseFile, out xCase);
            if (sErr == "") sErr = ConfigUtils.FetchAttributesForALevel(0);
            if (sErr != "") return Report(sErr);
            ConfigUtils.m_ModelName = Path.GetFileName(sCaseFile);
            ConfigUtils.AOLSysWorkDirModifiedProjectNameConfig = sWork;
            System.Data.SqlClient.SqlConnection cn = null;
            int iRet = Report(ConfigUtils.SaveToVarListDB(ref cn));
            if (Directory.Exists(sWork))
                foreach (string sFile in Directory.GetFiles(sWork, "*.txt", SearchOption.AllDirectories))
                    Console.WriteLine(File.ReadAllText(sFile));
            return iRet;
        }

        // auvarlist <model file> <inputs>: AUOffToOn with the host model object, as the COM host calls it;
        // then the model walk that follows the refused database steps (GenerateVarListDBForAU), whose rows
        // are printed from the bulk-insert file CommitRowsForAU writes.
        static int Job_auvarlist(string[] args)
        {
            var xHost = new AspenCustomModelerLibrary.AspenUtilities(args[0]);
            // The port lookup before the connection reads %SystemRoot%\system32\drivers\etc\services: a folder made here.
            string sRoot = Path.Combine(Path.GetTempPath(), "auvarlist_root"), sEtc = Path.Combine(sRoot, "system32", "drivers", "etc");
            Directory.CreateDirectory(sEtc);
            File.WriteAllText(Path.Combine(sEtc, "services"), AppUtils.TCPIPEntryName + " 12345/tcp\r\n");
            if (Environment.GetEnvironmentVariable("SYSTEMROOT") == null) Environment.SetEnvironmentVariable("SYSTEMROOT", sRoot);
            string sErr = new TheAOLComClass().AUOffToOn(xHost, args[1]);
            Console.WriteLine("AUOffToOn: " + (sErr == "" ? "done" : sErr));

            string[] arrInputs = args[1].Split('|');
            ICallBackAgent xAgent = null;
            ConfigUtils.m_AMApp = new AspenCustomModelerLibrary.AspenUtilities(args[0]);
            ConfigUtils.AOLSysWorkDirModifiedProjectNameConfig = Path.Combine(arrInputs[ConfigUtils.AUOffOnIdx_AOLSysWorkDir], arrInputs[ConfigUtils.AUOffOnIdx_ProjectNameModified], "Config");
            sErr = ConfigUtils.InitializationForAUOff2On(arrInputs[ConfigUtils.AUOffOnIdx_OnDir], arrInputs[ConfigUtils.AUOffOnIdx_ModelName], ref xAgent);
            if (sErr == "") sErr = ConfigUtils.LoadModelNames();
            int iRootID = 0;
            if (sErr == "") sErr = ConfigUtils.AddANodeToAUTree(0, 2, "Root", "", "", "", 44, 554, ref iRootID, ref ConfigUtils.m_XID, "Root", 0, 9999);
            if (sErr == "") sErr = ConfigUtils.BuildAUTree("Root", "Root", iRootID);
            if (sErr == "") sErr = ConfigUtils.CommitRowsForAU();
            int iRet = Report(sErr);
            if (Directory.Exists(ConfigUtils.AOLSysWorkDirModifiedProjectNameConfig))
                foreach (string sFile in Directory.GetFiles(ConfigUtils.AOLSysWorkDirModifiedProjectNameConfig, "*.txt", SearchOption.AllDirectories))
                    Console.WriteLine(File.ReadAllText(sFile));
            return iRet;
        }

        // Opens the case and sets up the node walk as OffToOnInsimulator and GenerateVariableList do.
        static string StartCaseWalk(string sCaseFile, out CxsCase xCase)
        {
            xCase = new CxsCase { CaseFilePath = Path.GetFullPath(sCaseFile) };
            xCase.OpenCase();
            string sErr0 = AppContentBase.m_TheStaticProjInfo == null ? LoadSchemaAndUnits() : "";
            if (sErr0 != "") return sErr0;
            ICallBackAgent xAgent = null;
            string sDir = Path.GetDirectoryName(xCase.CaseFilePath);
            string sErr = ConfigUtils.InitializationForOff2On(TypeUtils.GetModelType(sCaseFile), sDir, sDir, 100, ref xAgent);
            ConfigUtils.m_CxsInUse = false;
            ConfigUtils.m_CxsCase = xCase;
            AOLCxsNode.NextID = 0;
            AOLCxsNode.NumberOfNodesReadyToBeSavedToDB = 0;
            CxsUtils.m_dicAOLCxsNodeAll = new Dictionary<string, AOLCxsNode>();
            ConfigUtils.m_TopAOLCxsNode = new AOLCxsNode(0, null, "Top", "Top");
            return sErr;
        }

        // The schema and the built-in units, as TheAOLComClass.OneTimeInitialization loads them.
        static string LoadSchemaAndUnits()
        {
            string sErr = AOLSystemHelper.InitializeSchema();
            if (sErr != "") return sErr;
            AppContentBase.m_TheStaticProjInfo = new ProjInfo();
            return AppContentBase.m_TheStaticProjInfo.LoadBuildInUnits();
        }

        // Snapshot lines of the paths (CxsUtils.GetAttributesForAListOfPaths, AOLCxsNode.ToSnapshotLine).
        static int PrintSnapshot(CxsCase xCase, List<string> lstPath)
        {
            AOLCxsNode xWalked = null;
            var dic = lstPath.ToDictionary(s => s.ToUpper(), s => new AOLCxsNode(s, s.ToUpper(),
                CxsUtils.m_dicAOLCxsNodeAll != null && CxsUtils.m_dicAOLCxsNodeAll.TryGetValue(s.ToUpper(), out xWalked) ? xWalked.Description : ""));
            string sErr = CxsUtils.GetAttributesForAListOfPaths(xCase, lstPath, ref dic);
            if (sErr != "") return Report(sErr);
            string sLine;
            AOLCxsNode.HeadingForSnapshot(out sLine);
            Console.WriteLine(sLine);
            foreach (AOLCxsNode x in dic.Values)
            {
                sErr = x.ToSnapshotLine(out sLine);
                if (sErr != "") return Report(sErr);
                Console.WriteLine(sLine);
            }
            return 0;
        }
    }
}
