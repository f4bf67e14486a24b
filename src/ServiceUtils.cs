/*
 * Works out which process is hosting the service (the service process, the interactive service
 * process or the interactive CMD console), reports leftover config, data server and engine
 * processes, and, for the two application types that allow it, starts the interactive CMD and
 * waits until it is ready. Every method returns an error string that is empty on success and has
 * the routine name appended on failure. Results come back through out parameters. The CMD is
 * coordinated through marker files: an in-progress file is created before launch and polled until
 * it is gone, and a stop-request file is created and then polled until the process exits.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

namespace WelraRel
{
  public class ServiceUtils
  {
    /// <summary>
    /// Registry key path of the service, with no hive prefix. GetUserAccountForService reads its
    /// ObjectName value.
    /// </summary>
    private static string m_PathToService = Path.Combine(@"SYSTEM", @"CurrentControlSet", @"Services", NameUtils.AOLServiceName);
    /// <summary>
    /// Title cache. An empty value means the title has not been built yet, and
    /// InteractiveServiceCMDTitleInitial fills it on first read.
    /// </summary>
    private static string m_InteractiveServiceCMDTitleInitial = "";

    /// <summary>
    /// Checks runners in a fixed order and stops at the first hit: the real service, then the
    /// interactive service process, then the interactive CMD. sMessage and iHelpTopic carry advice
    /// for the user that is separate from the returned error string, and
    /// bShowServiceNotRunningMessage asks the caller to report the service as stopped.
    /// </summary>
    public static string GetAOLServiceStatus(out bool bShowServiceNotRunningMessage, out string sMessage, out int iHelpTopic, out AOLServiceRunnerEnum iServiceRunner)
    {
      string sMsg = "";

      bShowServiceNotRunningMessage = false;
      sMessage = "";
      iHelpTopic = 0;
      // Defaults are set first so every early jump to L1 leaves all outputs defined. None means no
      // runner was found.
      iServiceRunner = AOLServiceRunnerEnum.None;
      try
      {
        bool bAOLServiceIsRunning, 
          bInvisibleInteractiveServiceIsRunning, 
          bInteractiveServiceCMDIsRunning;
        bool bInstalled = false, bConfigured = false;

        string sServiceDir, sUserAccount;
        int iPID;
        string sFilePathName;

        // Checking only happens when the work-directory lookup succeeds; otherwise its error is
        // returned. sServiceDir is not used afterwards.
        sMsg=AppContentBase.GetAOLSysWorkDir(out sServiceDir);
        if(sMsg.Length==0)
        {
          // A single running service process wins outright. Two or more instances come back as an
          // error string.
          sMsg = IsAOLServiceRunning(out bAOLServiceIsRunning, out iPID);
          if (sMsg != "")
            goto L1;
          if (bAOLServiceIsRunning)
          {
            iServiceRunner = AOLServiceRunnerEnum.RealService;
            goto L1;
          }
          // This overload reports exactly one interactive service process as running, and that
          // case is recorded as VisibleInteractive. More than one instance is an error.
          sMsg = IsIneractiveServiceRunning(out bInvisibleInteractiveServiceIsRunning);
          if (sMsg != "")
            goto L1;
          if (bInvisibleInteractiveServiceIsRunning)
          {
            iServiceRunner = AOLServiceRunnerEnum.VisibleInteractive;
            goto L1;
          }
          // With the in-progress check off, the minutes argument has no effect, so this is a
          // single lookup of the CMD process, its PID and its owning account.
          sMsg = IsInteractiveServiceCMDRunning(2, false, out bInteractiveServiceCMDIsRunning, out iPID, out sUserAccount);
          if (sMsg != "")
          {
            // If the CMD is running but its owner came back empty, the failure is dropped and
            // checking goes on. Any other failure ends the method.
            if (bInteractiveServiceCMDIsRunning)
              iServiceRunner = AOLServiceRunnerEnum.InvisibleInteractive;
            if (bInteractiveServiceCMDIsRunning && sUserAccount == "")
              sMsg = ""; // We can ignore this failure.
            else
              goto L1;
          }

          // Special Case:
          // Appearance: multiple instances of APO Engine and/or APODServeur and/or APO Config are running
          List<String> al_ProcNames;
          List<int> al_PIDs;
          // Returns parallel lists of names and PIDs, so index ii in one list matches index ii in
          // the other.
          sMsg = AppUtils.CollectProcessesByNames(new List<String>() { FileNames.APOConfigNNN, FileNames.APODSvrNNN, FileNames.APOEngineNNN }, out al_ProcNames, out al_PIDs);
          if (sMsg != "")
            goto L1;
          if (bInteractiveServiceCMDIsRunning)
          {
            iServiceRunner = AOLServiceRunnerEnum.InvisibleInteractive;
            // First find out what the UID of current process is
            string MyUID;
            sMsg = AppUtils.GetUIDOfCurrentProcess(out MyUID);
            if (sMsg != "")
              goto L1;
            // Case-insensitive comparison. When the CMD belongs to the current account, the method
            // returns with InvisibleInteractive and no further action.
            if (0== String.Compare(MyUID, sUserAccount, true))
              goto L1; // No special case, only the interactive CMD is running;

            // When a CMD owned by another account has related processes still alive, nothing is
            // stopped. Each process becomes one formatted line, for example an engine with PID
            // 4120 gives one ProcessNamePID line under the heading message.
            if (al_ProcNames.Count > 0)
            {
              List<String> List_ProcNames_PID = new List<String>();
              for (int ii = 0; ii < al_ProcNames.Count; ii++)
                List_ProcNames_PID.Add(String.Format(AOLLocalization.Properties.Resources.ProcessNamePID, al_ProcNames[ii], al_PIDs[ii].ToString()));
              sMsg = String.Format(AOLLocalization.Properties.Resources.IsRunningAsADifferentUserAccountAlongWithPossiblyAssociatedProcesses, FileNames.AOLServiceInteractiveCMDNNN_Exe);
              sMsg = sMsg + "\r\n" + String.Join("\r\n", List_ProcNames_PID);
              goto L1;
            }
            // Now there is no process holding APO Exe. All we need to do is to simply kill the current 
            // interactive CMD process.
            sMsg = RequestInteractiveServiceCMDToStop(iPID, 30);
            if (sMsg != "")
              goto L1;
            goto L0;
          }
          // No CMD is running, but leftover processes exist, so they are listed for the user to
          // end by hand.
          if (al_ProcNames.Count > 0)
          {
            // We have to ask user to kill these processes from task manager first
            List<String> List_ProcNames_PID = new List<String>();
            for (int ii = 0; ii < al_ProcNames.Count; ii++)
              List_ProcNames_PID.Add(String.Format(AOLLocalization.Properties.Resources.ProcessNamePID, al_ProcNames[ii], al_PIDs[ii].ToString()));
            sMsg = AOLLocalization.Properties.Resources.HangingProcessesAreDetectedAndTheyMustBeTerminatedFirstClickThePlusSignToSeeMoreDetails;
            sMsg = sMsg + "\r\n" + String.Join("\r\n", List_ProcNames_PID);
            goto L1;
          }
          // Reached directly when nothing is running, or after the other account's CMD has been
          // stopped.
          L0:

          sMsg = GetUserAccountForService(out sUserAccount);
          if (sMsg != "")
            goto L1;

          // The service queried from registry may not be visible but it could available
          // We just need to check registry and see what type of account it uses.
          // Meanwhile, if it uses LocalSystem, we need to make sure that:
          // 1) SQLExpress is installed; and
          // 2) It is already configured.
          // Otherwise, Aspen ON-LINE wouldn't run properly.
          if (!(sUserAccount.Equals("LocalSystem", StringComparison.InvariantCultureIgnoreCase) ||
            sUserAccount.Equals("SYSTEM", StringComparison.InvariantCultureIgnoreCase)))
          {
            // A non-system account only raises the not-running flag; the SQL Express checks apply
            // only to LocalSystem or SYSTEM.
            bShowServiceNotRunningMessage = true;;
            goto L1;
          }
          // Under a system account, SQL Express 2014 must be both installed and configured. A
          // missing part produces advice in sMessage, not an error string.
          sMsg = SQLDBUtils.GetSQLExpress2014Status(out bInstalled, out bConfigured);
          if (sMsg != "")
            goto L1;
          if (!bInstalled)
          {
            iHelpTopic = 48035;
            sMessage = String.Format(AOLLocalization.Properties.Resources.LocalSystemAccountIsUsedForServiceButSQLExpressIsNotInstalled, AppUtils.ProductName, VersionHelper.ExternalVersion, "2014");
          }
          else if (!bConfigured)
          {
            iHelpTopic = 48035;
            sMessage = String.Format(AOLLocalization.Properties.Resources.LocalSystemAccountIsUsedForServiceButSQLExpressIsNotConfiguredPleaseRunBatchFileSelectInsBBB,
                AppUtils.ProductName, VersionHelper.ExternalVersion, "2014"); 
          }
          // Even though somehow the service is not running now, this would be OK.
          // Later application band will pop up other input windows to start the service later.
          if (bInstalled & bConfigured)
          {
            bShowServiceNotRunningMessage = true;
            goto L1;
          }

          // At this time, no AOLService, No InteractiveService, or it is using 
          // LocalSystem and SQLExpress is not installed or configured.
          // Proceed with InteractiveServerCMD.
          // However, this doesn't make any sense if we are standalone client.
          if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.StandaloneClient)
            goto L1;
          // Only InAspenPlus and InHYSYS go on to launch the CMD. Other types return with the
          // advice set above.
          if (AppContentBase.AOLApplicationType != AOLAppTypeEnum.InAspenPlus &&
              AppContentBase.AOLApplicationType != AOLAppTypeEnum.InHYSYS)
            goto L1;

          string sInteractiveServiceCMDFullName;
          sInteractiveServiceCMDFullName = AppContentBase.AOLXeqDir;
          sInteractiveServiceCMDFullName = Path.Combine(sInteractiveServiceCMDFullName, FileNames.AOLServiceInteractiveCMDNNN_Exe);

          // File path under ProgramData location
          AppContentBase.AOLServiceType = AOLServiceRunnerEnum.InvisibleInteractive;

          // Delete (if any) StopInvIntSvc.txt under path
          sMsg = DeleteStopInvIntSvcFilePathNameUnderProgramData();
          if (sMsg != "")
            goto L1;

          sFilePathName = AppContentBase.InteractiveServiceCMDInitializationInProgressFilePathName;
          if (File.Exists(sFilePathName))
            File.Delete(sFilePathName);
          sMsg = FileFolderUtils.PutFileContent(sFilePathName, "");
          if (sMsg != "")
            goto L1;
          
          string sOutput;

          // Starts the CMD with the argument "PlantData" in the AOLSysWorkDir directory.
          sMsg = AppUtils.ExecuteFile(sInteractiveServiceCMDFullName, "PlantData", AppContentBase.AOLSysWorkDir, false, out sOutput);
          if (sMsg != "")
            goto L1;
          // Polls for up to 2 minutes: 2 × 300 polls at 200 ms each is 120 seconds, waiting for
          // the marker to disappear. Timing out returns an error.
          sMsg = IsInteractiveServiceCMDRunning(2, true, out bInteractiveServiceCMDIsRunning);
          if (sMsg != "")
            goto L1;
          if (bInteractiveServiceCMDIsRunning)
            iServiceRunner = AOLServiceRunnerEnum.InvisibleInteractive;
          // The CMD has been launched, so the SQL Express advice and help topic are cleared.
          sMessage = "";
          iHelpTopic = 0;
        }
      }
      catch (Exception e)
      {
        // Exceptions become the error string, with the stack trace included.
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  // Shared exit: a non-empty error gets "Routine=Class.signature" added through reflection.
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Reads the ObjectName value of the service key, which is the account the service runs under.
    /// It stays empty when the read fails.
    /// </summary>
    public static string GetUserAccountForService(out string sUserAccount)
    {
      string sMsg = "";
      sUserAccount = "";
      try
      {
        sMsg = RegUtils.GetRegValue( 
          m_PathToService,
          "ObjectName",
          out sUserAccount);
        if (sMsg.Length > 0)
          goto L1;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    
    /// <summary>
    /// Counts interactive service processes whose PID differs from iPID, and any such process sets
    /// the flag. For example, PIDs 10 and 20 with iPID 10 give nOtherInstances = 1.
    /// </summary>
    public static string IsIneractiveServiceRunning(int iPID, out bool bInteractiveServiceIsRunning, out int nOtherInstances)
    {
      string sMsg = "";
      bInteractiveServiceIsRunning = false;
      nOtherInstances = 0;
      try
      {
        int ii, iPID2;
        Process[] procs = Process.GetProcessesByName(FileNames.AOLServiceInteractiveNNN);
        if (procs == null)
          goto L0;
        if (procs.Length == 0)
          goto L0;
        for (ii = 0; ii < procs.Length; ii++)
        {
          iPID2 = procs[ii].Id;
          if (iPID != iPID2) // Service CMD app not counted
          {
            nOtherInstances++;
            bInteractiveServiceIsRunning = true;
          }
        }
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L0:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    /// <summary>
    /// No process means not running and no error. Two or more processes return an error and leave
    /// the flag false.
    /// </summary>
    public static string IsIneractiveServiceRunning(out bool bInteractiveServiceIsRunning)
    {
      string sMsg = "";
      bInteractiveServiceIsRunning = false;
      try
      {
        Process[] procs = Process.GetProcessesByName(FileNames.AOLServiceInteractiveNNN);
        if (procs == null)
          goto L0;
        if (procs.Length == 0)
          goto L0;
        if (procs.Length > 1)
        {
          sMsg = String.Format(AOLLocalization.Properties.Resources.ThereIsMoreThanOneInstanceOfAspenOnLineInteractiveServiceRunningOnlyOneSuchInstanceCanBeRBBB,
              VersionHelper.ExternalVersionPrettyEdition);
          goto L0;
        }
        bInteractiveServiceIsRunning = true;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L0:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    /// <summary>
    /// Same check as the two-output overload, with the PID dropped.
    /// </summary>
    public static string IsAOLServiceRunning(out bool bAOLServiceIsRunning)
    {
      string sMsg = "";

      bAOLServiceIsRunning = false;
      try
      {
        int iPIDOfAOLService;
        sMsg = IsAOLServiceRunning(out bAOLServiceIsRunning, out iPIDOfAOLService);
        if (sMsg != "")
          goto L1;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    /// <summary>
    /// Succeeds with a PID only when exactly one process has the service name. Two or more
    /// processes give an error with PID 0.
    /// </summary>
    public static string IsAOLServiceRunning(out bool bAOLServiceIsRunning, out int iPIDOfAOLService)
    {
      string sServiceNamePart = FileNames.AOLServiceNNN;
      string sMsg="";
      bAOLServiceIsRunning = false;
      iPIDOfAOLService = 0;
      try
      {
        Process[] 	procs = Process.GetProcessesByName(sServiceNamePart);
        if (procs == null)
          goto L0;
        if (procs.Length == 0)
          goto L0;
        if(procs.Length>1)
        {
          sMsg = String.Format(AOLLocalization.Properties.Resources.ThereAreMoreThanOneInstancesOfRunningThereShouldBeAtMostOneInstanceOfThisExecutableRunninBBB, FileNames.AOLServiceNNN_EXE);
          goto L0;
        }
        iPIDOfAOLService = procs[0].Id;
        bAOLServiceIsRunning = true;
      }
      catch(Exception e)
      {
        sMsg=e.Message + "\r\n"+e.StackTrace;
      }
L0:
      if(sMsg.Length>0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          +"." +  MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Same as the PID overload, with the PID dropped.
    /// </summary>
    public static string IsInteractiveServiceCMDRunning(
      int nMinutesToWait, 
      bool bCheckInProgressStatus, 
      out bool bInteractiveServiceCMDIsRunning)
    {
      string sMsg = "";
      bInteractiveServiceCMDIsRunning = false;
      try
      {
        int iPID;
        sMsg = IsInteractiveServiceCMDRunning(nMinutesToWait, bCheckInProgressStatus, out bInteractiveServiceCMDIsRunning, out iPID);
        if (sMsg != "")
          goto L1;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Adds the owner account of a running CMD. If the account cannot be read, an error message
    /// comes back while the running flag and PID stay set, so callers such as GetAOLServiceStatus
    /// can decide whether to ignore it.
    /// </summary>
    public static string IsInteractiveServiceCMDRunning(
      int nMinutesToWait,
      bool bCheckInProgressStatus,
      out bool bInteractiveServiceCMDIsRunning,
      out int iPID, 
      out string sUserAccount)
    {
      string sMsg = "";
      iPID = 0;
      sUserAccount = "";
      bInteractiveServiceCMDIsRunning = false;
      try
      {
        sMsg = IsInteractiveServiceCMDRunning(nMinutesToWait, bCheckInProgressStatus, out bInteractiveServiceCMDIsRunning, out iPID);
        if (sMsg != "")
          goto L1;
        if (!bInteractiveServiceCMDIsRunning)
          goto L1;
        bool bUserAccountSucceeded;
        // The deeper reason for 'false' here is that we may encounter some scenarios where we can't successfully
        // retrieve the user account info for the process which we are sure that is running. VisualTiiming is one such process.
        // So here we're avoiding treating this scenario as a failure which will affect the NNN function return status. 
        sMsg = AppUtils.GetProcessUserName(iPID, false, out sUserAccount, out bUserAccountSucceeded);
        if (sMsg != "")
          goto L1;
        if (!bUserAccountSucceeded) // Let upper layer to judge depending on upper context.
          sMsg = String.Format(AOLLocalization.Properties.Resources.FailedToRetrieveUserAccountForProcessPID, iPID.ToString());
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
L1:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    public static string IsInteractiveServiceCMDRunning(int nMinutesToWait, bool bCheckInProgressStatus, out bool bInteractiveServiceCMDIsRunning, out int iPID)
    {
      string sMsg = "";
      Process[] procs;
      // Polls every 200 ms, so 300 polls make one minute. For example, nMinutesToWait = 2 gives
      // 600 polls. With 0, the do-while still checks once.
      int nTimes = 300 * nMinutesToWait;
      iPID = 0;
      
      bInteractiveServiceCMDIsRunning = false;
      try
      {
        procs = Process.GetProcessesByName(FileNames.AOLServiceInteractiveCMDNNN);
        if (procs == null)
          goto L1;
        if (procs.Length == 0)
          goto L1;

        // More than one CMD instance is an error, and the running flag stays false.
        if (procs.Length > 1)
        {
          sMsg = String.Format(AOLLocalization.Properties.Resources.ThereAreMoreThenOneInstancesOfInstanceSOfRunningOnlyOneSuchInstanceCanBeRunningAtAnyGivenBBB, FileNames.AOLServiceInteractiveCMDNNN_Exe);
          goto L1;
        }
        if (bCheckInProgressStatus)
        {
          int nTry = 0;
          bool bIsReady = false;
          do
          {
            nTry++;
            if (!File.Exists(AppContentBase.InteractiveServiceCMDInitializationInProgressFilePathName))
            {
              bIsReady = true;
              break;
            }
            System.Threading.Thread.Sleep(200);
          } while (nTry < nTimes);
          // If the process exists but the marker never disappears, the running flag stays false
          // and an error is returned.
          if (!bIsReady)
          {
            sMsg = String.Format(AOLLocalization.Properties.Resources.IsRunningButIsNotReady, FileNames.AOLServiceInteractiveCMDNNN_Exe);
            goto L1;
          }
        }
        bInteractiveServiceCMDIsRunning = true;
        iPID = procs[0].Id;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
L1:
      if (sMsg.Length > 0)
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Checks SQL Express only when the current user is LocalSystem, and returns any shortfall as
    /// the error string rather than as separate advice.
    /// </summary>
    public static string EnsureSQLExpressInstalledAndConfigured()
    {
      string sText = "";
      string sMsg = "";
      try
      {
        sMsg = AppContentBase.GetAOLSysWorkDir(out sText);
        if (sMsg != "")
          goto L1;
        if (!NetUtils.IsCurrentUserLocalSystem()) // No need to check this context
          goto L1;
        bool bInstalled, bConfigured;
        sMsg = SQLDBUtils.GetSQLExpress2014Status(out bInstalled, out bConfigured);
        if (sMsg != "")
          goto L1;
        if (bInstalled && bConfigured)
          goto L1;
        if (!bInstalled)
        {
          sMsg = String.Format(AOLLocalization.Properties.Resources.LocalSystemAccountIsUsedForServiceButSQLExpressIsNotInstalled, AppUtils.ProductName, VersionHelper.ExternalVersion, "2014");
          goto L1;
        }
        // At this time, installed, but not configured
        if (!bConfigured)
        {
          sMsg =  String.Format(AOLLocalization.Properties.Resources.LocalSystemAccountIsUsedForServiceButSQLExpressIsNotConfiguredPleaseRunBatchFileSelectInsBBB, 
            AppUtils.ProductName, VersionHelper.ExternalVersion, "2014"); ;
          goto L1;
        }
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    #region Start Clean Hanging Processes

    /// <summary>
    /// Kills config, then data server, then engine processes by name. The first failure skips the
    /// rest, and the found flags are ignored.
    /// </summary>
    public static string CleanHangingProcesses()
    {
      string sMsg = "";
      try
      {
        // Search in tash manager first.
        bool bFound;

        // APOConfig
        sMsg = AppUtils.KillProcessesByName(FileNames.APOConfigNNN, out bFound);
        if (sMsg != "")
          goto L1;
        // APODSvrNNN
        sMsg = AppUtils.KillProcessesByName(FileNames.APODSvrNNN, out bFound);
        if (sMsg != "")
          goto L1;
        // APOEngineNNN
        sMsg = AppUtils.KillProcessesByName(FileNames.APOEngineNNN, out bFound);
        if (sMsg != "")
          goto L1;
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
    #endregion

    /// <summary>
    /// Creates the stop-request file if it is absent, then polls every 500 ms, so 30 seconds gives
    /// 60 polls. The loop ends early only when the CMD is gone and the file still exists; it then
    /// deletes the file. Running out of polls returns an empty string and leaves the file in place.
    /// </summary>
    public static string RequestInteractiveServiceCMDToStop(int iPIDInteractiveServiceCMD, int nSecondsToWait)
    {
      string sMsg = "";
      int nTimes = nSecondsToWait * 2;
      bool bInteractiveServiceCMDIsRunning;
      try
      {
        // Create a txt file and then wait.
        int nTry;
        int iPID;
        string FilePathName = Path.Combine(AppContentBase.AOLSysWorkDirUnderProgramData, "StopInvisibleInteractiveService.txt");
        if (!File.Exists(FilePathName))
        {
          sMsg = FileFolderUtils.PutFileContent(FilePathName, "");
          if (sMsg != "")
            goto L1;
          System.Threading.Thread.Sleep(500);
        }

        nTry = 0;
        do
        {
          nTry++;
          // Zero minutes and no in-progress check make each poll a single process lookup. A
          // duplicate CMD instance returns an error and ends the wait.
          sMsg = IsInteractiveServiceCMDRunning(0, false, out bInteractiveServiceCMDIsRunning, out iPID);
          if (sMsg != "")
            goto L1;
          if (!bInteractiveServiceCMDIsRunning && File.Exists(FilePathName))
          {
            File.Delete(FilePathName);
            goto L1;
          }
          System.Threading.Thread.Sleep(500);
        } while (nTry < nTimes);

      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
  L1:
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }

    /// <summary>
    /// Builds the title once from the edition string and caches it. Unlike the methods in this
    /// class, it throws on failure instead of returning an error string.
    /// </summary>
    public static string InteractiveServiceCMDTitleInitial
    {
      get
      {
        string sMsg = "";
        try
        {
          if (String.IsNullOrEmpty(m_InteractiveServiceCMDTitleInitial))
            m_InteractiveServiceCMDTitleInitial = "AOLServiceInteractive " + VersionHelper.ExternalVersionPrettyEdition + " (Console)";
        }
        catch (Exception e)
        {
          sMsg = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMsg != "")
        {
          sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
            + "." + MethodBase.GetCurrentMethod().ToString();
          throw new Exception(sMsg);
        }
        return m_InteractiveServiceCMDTitleInitial;
      }
    }

    public static string DeleteStopInvIntSvcFilePathNameUnderProgramData()
    {
      string sMsg = "";
      try
      {
        // The inner catch swallows any failure of the existence check or the delete, so callers
        // get an empty string in those cases.
        try
        {
          if (File.Exists(AppContentBase.StopInvIntSvcFilePathNameUnderProgramData))
            File.Delete(AppContentBase.StopInvIntSvcFilePathNameUnderProgramData);
        }
        catch (Exception)
        {
        }
      }
      catch (Exception e)
      {
        sMsg = e.Message + "\r\n" + e.StackTrace;
      }
      if (sMsg != "")
        sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
          + "." + MethodBase.GetCurrentMethod().ToString();
      return sMsg;
    }
  }
}
