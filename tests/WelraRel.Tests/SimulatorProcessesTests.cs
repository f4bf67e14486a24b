/*
 * Starts real processes, mostly sleep or a copy of it under another name, and checks that the
 * process helpers find, kill, launch and clean them by PID, by process name, from a PID file or by
 * model file. Start and Exists are shared by the tests: Start launches an executable with the
 * argument 60 and polls ProcessExists until the process runs under its expected name, and Exists
 * asserts that the check itself returned no error. Tests kill what they started in finally blocks
 * or wait for it to exit. Registry values and a small shell script supply the executable and
 * settings that the launch and working-folder code reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BelneLia.AspenCxs;
using Microsoft.Win32;
using WelraRel;
using WelraRel.Services;
using Xunit;

namespace WelraRel.Tests
{
    // Simulator processes: model type + model file -> launched, attached and cleaned processes. The
    // processes cleaned here are `sleep` processes the tests start; the process lists of the simulators'
    // own clean-up (WMI) are refused by Mono.
    public class SimulatorProcessesTests
    {
        static string NewTempDir()
        {
            string s = Path.Combine(Path.GetTempPath(), "wr_proc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>
        /// Returns only the existence flag; a non-empty error from ProcessExists fails the test
        /// instead.
        /// </summary>
        static bool Exists(int iPID, string sName)
        {
            bool bExists;
            Assert.Equal("", AppUtils.ProcessExists(iPID, sName, out bExists));
            return bExists;
        }

        // Starts a process and waits until it runs under its own name (right after the start it is still
        // the forked test host).
        static Process Start(string sExe, string sName)
        {
            // The argument 60 keeps sleep alive for a minute, longer than any test needs.
            Process p = Process.Start(sExe, "60");
            // Polls at most 50 times with 100 ms pauses, about 5 s in all, and returns the process
            // even if the name never showed.
            for (int i = 0; i < 50 && !Exists(p.Id, sName); i++) System.Threading.Thread.Sleep(100);
            return p;
        }

        [Fact]
        public void CleaningASequentialModularModel_KillsItsProcessByPID()
        {
            Process p = Start("sleep", "sleep");
            // The model object carries the sleep process's PID and the SM run type; its folder is
            // new and holds no model file.
            IEngModel xModel = EngModelStandIn.Create(Path.Combine(NewTempDir(), "Plant.bkp"), p.Id, APlusRunType.SM, false);
            bool bTerminated;
            // For a BKP model the file-path step finds nothing, as CleanByModelFile below shows,
            // so the PID step is what terminates the process and sets bTerminated.
            ModelUtils.CleanModelProcessesByModelFilePathNameAndThenByPID(xModel, out bTerminated);
            Assert.True(bTerminated);
            Assert.True(p.WaitForExit(5000));
            Assert.False(Exists(p.Id, "sleep"));
        }

        [Fact]
        public void Launch_StartsTheRegisteredExecutableWithTheModelArguments_ThenAttaches()
        {
            string sDir = NewTempDir();
            string sModel = Path.Combine(sDir, "Exchanger.edr");
            // A minimal model file with one section, Top.Data.T1, which is read back after the
            // attach.
            File.WriteAllText(sModel, "[Top.Data.T1]\ntype = Real\nvalue = 1\n");
            string sExe = Path.Combine(sDir, FileNames.ASPENEDR_EXE);
            // The executable is a shell script, named as the EDR executable, that writes its
            // arguments to args.txt.
            File.WriteAllText(sExe, "#!/bin/sh\necho \"$@\" > \"" + sDir + "/args.txt\"\n");
            // chmod makes the script executable; without it the launch could not start the file.
            Process.Start("chmod", "+x \"" + sExe + "\"").WaitForExit();
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathAspenEDRInternalVersion()))
                k.SetValue("HtmlHelpExtractor", Path.Combine(sDir, "HtmlHelpExtractor.exe"));

            // The case points at the model file, and LaunchAndAttachEDR both starts the executable
            // and attaches this case.
            CxsCase xCase = new CxsCase { CaseFilePath = sModel };
            Assert.Equal("", EDRModelUtils.LaunchAndAttachEDR(sModel, xCase));
            // The executable receives the model path followed by -AOL.
            Assert.Equal(sModel + " -AOL", File.ReadAllText(Path.Combine(sDir, "args.txt")).Trim());
            string sChildIDs;
            // Child IDs under Top.Data come from the section names in the model file, so T1 is the
            // only one.
            Assert.Equal("", CxsUtils.GetChildIDs(xCase, "Top.Data", out sChildIDs));
            Assert.Equal("T1", sChildIDs.Trim());
        }

        [Fact]
        public void ProcessExistsAndKillProcess_GoByPIDAndName()
        {
            Process p = Start("sleep", "sleep");
            try
            {
                bool bDone;
                // The name check ignores case: SLEEP matches sleep.
                Assert.True(Exists(p.Id, "SLEEP"));
                Assert.False(Exists(p.Id, FileNames.ASPENPLUS));
                // PID 0 is reported as not existing, with no error.
                Assert.False(Exists(0, "sleep"));
                // A name that doesn't match the PID leaves the process alive and reports bDone
                // false, with no error.
                Assert.Equal("", AppUtils.KillProcess(p.Id, FileNames.ASPENPLUS, true, out bDone));
                Assert.False(bDone);
                Assert.True(Exists(p.Id, "sleep"));
                Assert.Equal("", AppUtils.KillProcess(p.Id, "sleep", true, out bDone));
                Assert.True(bDone);
                Assert.True(p.WaitForExit(5000));
                Assert.False(Exists(p.Id, "sleep"));
                // Once the process is gone, killing the same PID fails with the message for a
                // missing process object.
                Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.FailedToGetProcessObjectForGivenProcessID, p.Id),
                    AppUtils.KillProcess(p.Id, "sleep", true, out bDone));
            }
            finally { if (!p.HasExited) p.Kill(); }
        }

        [Fact]
        public void KillListOfProcesses_KillsTheNamedOnes_AndListsTheRest()
        {
            Process p1 = Start("sleep", "sleep"), p2 = Start("sleep", "sleep");
            try
            {
                List<string> lstMessage;
                // The ASPENHYSYS names don't match the sleep process, so it isn't killed and the
                // one message names the executable and the PID.
                Assert.Equal("", AppUtils.KillListOfProcesses(FileNames.ASPENHYSYS, FileNames.ASPENHYSYS_EXE, new List<int> { p1.Id }, out lstMessage));
                Assert.Equal(FileNames.ASPENHYSYS_EXE + " process (PID=" + p1.Id + ") not terminated.", Assert.Single(lstMessage));
                // With the name sleep both PIDs are killed, even though the executable name is
                // given as sleep.exe, and no messages are returned.
                Assert.Equal("", AppUtils.KillListOfProcesses("sleep", "sleep.exe", new List<int> { p1.Id, p2.Id }, out lstMessage));
                Assert.Empty(lstMessage);
                Assert.True(p1.WaitForExit(5000) && p2.WaitForExit(5000));
                // A PID whose process is already gone yields one message rather than an error.
                Assert.Equal("", AppUtils.KillListOfProcesses("sleep", "sleep.exe", new List<int> { p1.Id }, out lstMessage));
                Assert.Single(lstMessage);
            }
            finally { foreach (Process p in new[] { p1, p2 }) if (!p.HasExited) p.Kill(); }
        }

        [Fact]
        public void KillExeViaPIDFile_KillsTheListedProcessesAndDeletesTheFile()
        {
            string sDir = NewTempDir();
            // Without the PID file, the call returns no error.
            Assert.Equal("", APlusModelUtils.KillExeViaPIDFile(sDir, "pids.txt", "sleep"));
            Process p = Start("sleep", "sleep");
            // The line that is not a number is skipped, and the PID on the next line is killed.
            File.WriteAllText(Path.Combine(sDir, "pids.txt"), "not a pid\r\n" + p.Id + "\r\n");
            Assert.Equal("", APlusModelUtils.KillExeViaPIDFile(sDir, "pids.txt", "sleep"));
            Assert.True(p.WaitForExit(5000));
            // The PID file is deleted once its processes have been handled.
            Assert.False(File.Exists(Path.Combine(sDir, "pids.txt")));
        }

        [Fact]
        public void ModelFileOnList_MatchesTheModelIgnoringCase_AndForEOAlsoItsInputAndDynamicsFiles()
        {
            // sNames and sTypes are parallel lists split on |; the last Plant.bkp has type 1 and
            // never appears in the results below.
            string sNames = "plant.BKP|Other.bkp|PLANT.INP|Plant.appdf|Plant.bkp", sTypes = "0|0|0|0|1", sFiles;
            Assert.Equal("", ModelUtils.ModelFileOnList("Plant.bkp", ModelTypeEnum.BKP, APlusRunType.SM, sNames, sTypes, out sFiles));
            // For SM only the model file name itself matches, ignoring case, and the type-1 entry
            // is left out.
            Assert.Equal("plant.BKP", sFiles);
            Assert.Equal("", ModelUtils.ModelFileOnList("Plant.bkp", ModelTypeEnum.BKP, APlusRunType.EO, sNames, sTypes, out sFiles));
            // For EO the input and dynamics files with the same base name are added too, in list
            // order, joined by a comma and a space.
            Assert.Equal("plant.BKP, PLANT.INP, Plant.appdf", sFiles);
            Assert.Equal("", ModelUtils.ModelFileOnList("Plant.hsc", ModelTypeEnum.HSC, APlusRunType.EO, "PLANT.INP", "0", out sFiles));
            // For an HSC model the input file is not matched even in EO, so the result is empty.
            Assert.Equal("", sFiles);
            // Empty names with null types give an empty result, not an error.
            Assert.Equal("", ModelUtils.ModelFileOnList("Plant.bkp", ModelTypeEnum.BKP, APlusRunType.SM, "", null, out sFiles));
            Assert.Equal("", sFiles);
        }

        [Fact]
        public void CleanByModelFile_NothingForSequentialModular_ErrorForAnUnknownType()
        {
            List<string> lstMessage;
            // For a BKP model there is nothing to clean by file name: no error and no messages.
            Assert.Equal("", ModelUtils.CleanModelProcessesByModelFilePathName("/m/Plant.bkp", ModelTypeEnum.BKP, out lstMessage));
            Assert.Empty(lstMessage);
            // An unknown model type returns the unexpected-type message followed by a Routine line
            // naming ModelUtils.
            Assert.StartsWith(string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, "UNKNOWN") + "\r\nRoutine=ModelUtils.",
                ModelUtils.CleanModelProcessesByModelFilePathName("/m/Plant.xyz", ModelTypeEnum.UNKNOWN, out lstMessage));
        }

        [Fact]
        public void ExecuteFile_ReturnsOutput_StandardErrorOrAMissingExecutableIsTheError()
        {
            string sOut;
            // Standard output comes back through sOut.
            Assert.Equal("", AppUtils.ExecuteFile("sh", "-c \"echo hi\"", out sOut));
            Assert.Equal("hi", sOut.Trim());
            // Text written to standard error becomes the returned error.
            Assert.StartsWith("bad", AppUtils.ExecuteFile("sh", "-c \"echo bad >&2\"", out sOut));
            // The five-argument overload, given a path to a missing executable, returns an error
            // that includes its Routine line.
            Assert.Contains("Routine=AppUtils.", AppUtils.ExecuteFile(Path.Combine(NewTempDir(), FileNames.ASPENPLUS_EXE), "", null, false, out sOut));
            // Not waiting: a program writing more than a pipe holds still runs to its end.
            string sDone = Path.Combine(NewTempDir(), "done");
            // The command writes 1,000,000 two-byte lines, about 2 MB, to standard output and as
            // much to standard error, then touches the done file.
            Assert.Equal("", AppUtils.ExecuteFile("sh", "-c \"yes | head -n 1000000; yes | head -n 1000000 >&2; touch " + sDone + "\"", null, false, out sOut));
            // Polls for the done file up to 100 times with 100 ms pauses, 10 s in all.
            for (int i = 0; i < 100 && !File.Exists(sDone); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(sDone));
        }

        [Fact]
        public void ServiceHostsAreFoundByProcessName_AndHangingEngineProcessesAreKilled()
        {
            string sDir = NewTempDir();
            // Copies of /bin/sleep under the service and engine names make the processes run with
            // those names.
            foreach (string sName in new[] { FileNames.AOLServiceNNN, FileNames.APOEngineNNN })
                File.Copy("/bin/sleep", Path.Combine(sDir, sName));
            Process pService = Start(Path.Combine(sDir, FileNames.AOLServiceNNN), FileNames.AOLServiceNNN);
            Process pEngine = Start(Path.Combine(sDir, FileNames.APOEngineNNN), FileNames.APOEngineNNN);
            try
            {
                bool bRunning;
                int iPID;
                // The service is found by process name, and its PID is returned.
                Assert.Equal("", ServiceUtils.IsAOLServiceRunning(out bRunning, out iPID));
                Assert.True(bRunning);
                Assert.Equal(pService.Id, iPID);
                // CleanHangingProcesses kills the engine process and leaves the service running.
                Assert.Equal("", ServiceUtils.CleanHangingProcesses());
                Assert.True(pEngine.WaitForExit(5000));
                Assert.False(pService.HasExited);
            }
            finally { foreach (Process p in new[] { pService, pEngine }) if (!p.HasExited) p.Kill(); }
        }

        [Fact]
        public void OpeningAModelerModel_DropsAWorkingFolderSettingWhoseFolderIsGone()
        {
            // The key lives in HKEY_CURRENT_USER: the BelneLia path, then Aspen Custom Modeler,
            // the internal version and Simulation.
            string sKey = Path.Combine(RegUtils.GetKeyPathBelneLia(), "Aspen Custom Modeler", VersionHelper.InternalVersion, "Simulation");
            string sDir = NewTempDir();
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(sKey)) k.SetValue("WorkingDirectory", sDir);
            // The folder still exists, so the WorkingDirectory value stays.
            Assert.Equal("", AMModelUtils.DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(ModelTypeEnum.ACMF));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(sKey)) Assert.Equal(sDir, k.GetValue("WorkingDirectory"));
            Directory.Delete(sDir);
            // After the folder is deleted, the same call removes the value.
            Assert.Equal("", AMModelUtils.DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(ModelTypeEnum.ACMF));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(sKey)) Assert.Null(k.GetValue("WorkingDirectory"));
        }
    }
}
