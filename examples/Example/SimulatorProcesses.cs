using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneLia.AspenCxs;
using Microsoft.Win32;
using WelraRel;
using WelraRel.Services;

namespace Example
{
    // Simulator processes (model type + model file -> launched, attached, cleaned processes).
    public static partial class Program
    {
        // process <model type> <model file> [pid]: the model's process name, the files beside the model
        // that belong to it (ModelFileOnList), the clean-up by model file, then the clean-up of a model
        // whose process is <pid> (or a `sleep` this example starts) as the engine runs it, with
        // ProcessExists before and after.
        static int Job_process(string[] args)
        {
            ModelTypeEnum iType = (ModelTypeEnum)Enum.Parse(typeof(ModelTypeEnum), args[0], true);
            string sFile = Path.GetFullPath(args[1]);
            string sName, sOnList;
            string sErr = AppUtils.GetModelProcessName(iType, APlusRunType.SM, out sName);
            Console.WriteLine("process name: " + (sErr == "" ? sName : sErr));

            string[] arFiles = Directory.GetFiles(Path.GetDirectoryName(sFile)).Select(Path.GetFileName).OrderBy(x => x).ToArray();
            sErr = ModelUtils.ModelFileOnList(Path.GetFileName(sFile), iType, APlusRunType.SM, string.Join("|", arFiles),
                string.Join("|", arFiles.Select(x => "0")), out sOnList);
            Console.WriteLine("on the list: " + (sErr == "" ? sOnList : sErr));

            List<string> lstMessage;
            sErr = ModelUtils.CleanModelProcessesByModelFilePathName(sFile, iType, out lstMessage);
            Console.WriteLine("clean by model file: " + (sErr == "" ? "done " + string.Join("; ", lstMessage) : sErr));

            Process xOwn = args.Length > 2 ? null : Process.Start("sleep", "600");
            int iPID = xOwn != null ? xOwn.Id : int.Parse(args[2]);
            if (xOwn != null) xOwn.WaitForExit(300);    // until it runs as `sleep`, not as this program's fork
            string sProcName = Process.GetProcessById(iPID).ProcessName;
            IEngModel xModel = EngModelStandIn.Create(sFile, iPID, APlusRunType.SM, false);
            sErr = ModelUtils.CleanNonRTOModelProcesses(xModel, false, out lstMessage);
            Console.WriteLine("clean non-RTO model: " + (sErr == "" ? "done " + string.Join("; ", lstMessage) : sErr));

            bool bExists, bTerminated;
            sErr = AppUtils.ProcessExists(iPID, sProcName, out bExists);
            Console.WriteLine("PID " + iPID + " (" + sProcName + ") exists: " + (sErr == "" ? bExists.ToString() : sErr));
            ModelUtils.CleanModelProcessesByModelFilePathNameAndThenByPID(xModel, out bTerminated);
            Console.WriteLine("clean by model file, then by PID: terminated = " + bTerminated);
            if (xOwn != null) xOwn.WaitForExit(bTerminated ? 5000 : 0);
            sErr = AppUtils.ProcessExists(iPID, sProcName, out bExists);
            Console.WriteLine("PID " + iPID + " exists: " + (sErr == "" ? bExists.ToString() : sErr));
            if (xOwn != null && !xOwn.HasExited) AppUtils.KillProcess(iPID, sProcName, true, out bTerminated);
            return 0;
        }

        // launch <model type> <model file> [simulator folder]: starts the simulator for the model and
        // attaches to it, as opening a model does. The simulator's folder comes from the registry; with
        // [simulator folder] the example first registers that folder there, as the simulator's installer
        // would, so the executable of that name in it is started (else the missing key's text is printed).
        static int Job_launch(string[] args)
        {
            ModelTypeEnum iType = (ModelTypeEnum)Enum.Parse(typeof(ModelTypeEnum), args[0], true);
            string sFile = Path.GetFullPath(args[1]);
            if (args.Length > 2) RegisterSimulatorFolder(iType, Path.GetFullPath(args[2]));
            CxsCase xCase = new CxsCase { CaseFilePath = sFile };
            List<int> lstPID = new List<int>();
            List<string> lstProcessName = new List<string>();
            object xObj;
            string sErr = AMModelUtils.DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(iType);
            if (sErr == "")
            {
                switch (iType)
                {
                    case ModelTypeEnum.HSC: case ModelTypeEnum.HSCZ: sErr = HYSYSModelUtils.LaunchAndAttachHYSYS(sFile, false, xCase); break;
                    case ModelTypeEnum.EDR: sErr = EDRModelUtils.LaunchAndAttachEDR(sFile, xCase); break;
                    case ModelTypeEnum.AUF: sErr = AMModelUtils.LaunchAMModelAndGetObject(iType, sFile, out xObj, out lstPID, out lstProcessName); break;
                    case ModelTypeEnum.ACMF: case ModelTypeEnum.AMRF: case ModelTypeEnum.DYNF:
                        sErr = AMModelUtils.LaunchAndAttachToCxs(iType, sFile, xCase, out lstPID, out lstProcessName); break;
                    default: sErr = APlusModelUtils.LaunchAndAttachAPlus(sFile, xCase); break;
                }
            }
            for (int i = 0; i < lstPID.Count; i++) Console.WriteLine(lstProcessName[i] + " " + lstPID[i]);
            if (sErr == "") Console.WriteLine("started the simulator and attached to the running case " + xCase.CaseFilePath);
            return Report(sErr);
        }

        static void RegisterSimulatorFolder(ModelTypeEnum iType, string sFolder)
        {
            string sKey, sValue, sData = sFolder;
            switch (iType)
            {
                case ModelTypeEnum.HSC: case ModelTypeEnum.HSCZ:
                    string sCLSID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    using (var k = Registry.ClassesRoot.CreateSubKey(Path.Combine("HYSYS.SimulationCase.NewInstance." + VersionHelper.ExternalVersion, "CLSID"))) k.SetValue("", sCLSID);
                    using (var k = Registry.ClassesRoot.CreateSubKey(Path.Combine("CLSID", sCLSID, "LocalServer32"))) k.SetValue("", Path.Combine(sFolder, FileNames.ASPENHYSYS_EXE));
                    return;
                case ModelTypeEnum.EDR:
                    sKey = RegUtils.GetKeyPathAspenEDRInternalVersion(); sValue = "HtmlHelpExtractor"; sData = Path.Combine(sFolder, "HtmlHelpExtractor.exe"); break;
                case ModelTypeEnum.ACMF: case ModelTypeEnum.AMRF: case ModelTypeEnum.AUF: case ModelTypeEnum.DYNF:
                    sKey = Path.Combine(RegUtils.GetKeyPathBelneLia(), "AMSystem", VersionHelper.InternalVersion, "Dir"); sValue = "Bin"; break;
                default:
                    sKey = RegUtils.GetKeyPathAspenPlusInternalVersionMM(VersionHelper.DefaultSimulatorInternalVersion); sValue = "mmxeq"; break;
            }
            using (var k = Registry.LocalMachine.CreateSubKey(sKey)) k.SetValue(sValue, sData);
        }

        // services: which service host runs (service, interactive service, console host) and the
        // hanging-process clean-up.
        static int Job_services(string[] args)
        {
            bool bShow;
            string sMessage;
            int iHelpTopic;
            AOLServiceRunnerEnum iRunner;
            // The service's work folder, as the installer registers it: a folder made here when none is set.
            if (AppUtils.GetAOLSysWorkDirUnderProgramData(out string sWorkDir) != "")
                using (var k = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathAspenOnLineInternalVersion()))
                    k.SetValue("AOLSysWorkDir", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "AOLSysWork")).FullName);
            string sErr = ServiceUtils.CleanHangingProcesses();
            Console.WriteLine("clean hanging processes: " + (sErr == "" ? "done" : sErr));
            sErr = ServiceUtils.GetAOLServiceStatus(out bShow, out sMessage, out iHelpTopic, out iRunner);
            Console.WriteLine("runner: " + iRunner + ", show not-running message: " + bShow + " " + sMessage);
            return Report(sErr);
        }
    }
}
