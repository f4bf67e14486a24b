/*
 * Finds, launches, attaches to and terminates modeler processes for a model file, and reads
 * related registry values and database-name patterns. A launch builds the command line from the
 * model type switch and starts the executable from the bin directory read from the registry. It
 * then finds the resulting processes through WMI Win32_Process queries: first the modeler
 * processes whose command line carries the type switch and ends with the quoted model path, then
 * the task and simulation server processes whose command line ends with " -SESSIONID=" plus a
 * modeler PID. Cleanup uses the same search and kills the three groups in turn. The switch and
 * pattern tables are static, filled lazily on first use and shared by all callers. Most methods
 * return "" on success or an error text ending in a Routine= line, while the bin directory
 * property and the pattern methods throw instead.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WelraRel
{
    public class AMModelUtils
    {
        /// <summary>
        /// Maps model type to command-line switch. InitializeAMSwitch fills it on the first
        /// GetAMSwitch call, and its four keys are the only model types GetAMSwitch and
        /// GetArguments accept.
        /// </summary>
        private static Dictionary<ModelTypeEnum, string> m_dicAMModelTypeSwitch = new Dictionary<ModelTypeEnum, string>();
        /// <summary>
        /// Cache behind the AMSystemBinDir property. It stays empty until a registry read returns a
        /// non-empty value, and while empty it is re-read on every access.
        /// </summary>
        private static string m_AMSystemBinDir = "";
        /// <summary>
        /// Public and writable. GetAUExampleDatabaseDir uses it as the application segment of its
        /// registry key path, so changing it changes which key is read.
        /// </summary>
        public static string m_AUApplicationType = "Aspen Utilities";
        private static bool m_AMVisible = true;
        /// <summary>
        /// Regex patterns in the order the database names were added. AUConnectionStringToDBName
        /// tests them in this order, so the first match wins.
        /// </summary>
        private static List<string> m_lstPattern = new List<string>();
        /// <summary>
        /// Maps each pattern, upper-cased, to its database name. Its Count also serves as the flag
        /// that tells InitializeDicPatternUDBName the tables are already built.
        /// </summary>
        private static Dictionary<string, string> m_dicPatternUDBName = new Dictionary<string, string>();

        // if InitializeAMSwitch() generates an exception, the exception will not propagate as the exception should be corrected by the programmer before releasing the product.
        private static string InitializeAMSwitch()
        {
            string sError = "";
            try
            {
                // The Count check makes the fill run once. Without it, a second call would throw
                // on the duplicate keys passed to Dictionary.Add.
                if (m_dicAMModelTypeSwitch.Count == 0)
                {
                    m_dicAMModelTypeSwitch.Add(ModelTypeEnum.ACMF, "/acm");
                    m_dicAMModelTypeSwitch.Add(ModelTypeEnum.AMRF, "/amr");
                    // DYNF has a switch here but no case in GetAMAppName or GetAMAppType. It can
                    // be started by LaunchAMModelViaCommandLine, but LaunchAMModelAndGetObject
                    // returns an error for it after the launch.
                    m_dicAMModelTypeSwitch.Add(ModelTypeEnum.DYNF, "/ad");
                    m_dicAMModelTypeSwitch.Add(ModelTypeEnum.AUF, "/utilities");
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError != "")
            {
                // Appends the declaring class and the method signature, so the returned text shows
                // where it failed. Every method here ends its error text with this same tail.
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        // Returns "" if function succeeds
        public static string GetAMSwitch(ModelTypeEnum iModelType, out string sSwitch)
        {
            string sError = "";
            sSwitch = "";
            try
            {
                // Makes sure the table exists before the lookup. An initialization error is passed
                // on with a second Routine= line added by this method.
                sError = InitializeAMSwitch();
                if (sError != "") goto HandleError;

                // Any type not in the table yields a localized error and leaves sSwitch as "".
                if (!m_dicAMModelTypeSwitch.ContainsKey(iModelType))
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString()); // "Unexpected modeltype encountered: " + iModelType.ToString();
                    goto HandleError;
                }
                // For example ModelTypeEnum.AUF gives "/utilities".
                sSwitch = m_dicAMModelTypeSwitch[iModelType];
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Unlike CleanAMProcesses(ModelTypeEnum iModelType, string sModelPathName, out List<string> lstMessage), this method doesn't return any error and doesn't throw exception.
        /// </summary>
        /// <param name="sModelPathName"></param>
        public static void CleanAMProcesses(string sModelPathName) // Put it in place just in case the work above does not clean all the relevant assets of a simulation
        {
            string sError = "";
            try
            {
                // The model type is derived from the file name alone, via TypeUtils.GetModelType.
                // Any failure, an unrecognized type included, lands in the catch, and the built
                // error text is dropped, so this overload never reports or throws.
                CleanAMProcesses((ModelTypeEnum)TypeUtils.GetModelType(System.IO.Path.GetFileName(sModelPathName)), sModelPathName);
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Unlike CleanAMProcesses(ModelTypeEnum iModelType, string sModelPathName, out List<string> lstMessage), this method discards any error and messages.
        /// </summary>
        /// <param name="iModelType"></param>
        /// <param name="sModelPathName"></param>
        public static void CleanAMProcesses(ModelTypeEnum iModelType, string sModelPathName)
        {
            List<string> lstMessage;

            // The message list from the three-argument overload is discarded, along with its
            // returned error.
            CleanAMProcesses(iModelType, sModelPathName, out lstMessage);
        }

        /// <summary>
        /// Unless the procecess can be found but cannot be terminated, no problem must be detected. sError, and lstMessage are of different categories of message.
        /// </summary>
        /// <param name="iModelType"></param>
        /// <param name="sModelPathName"></param>
        /// <param name="lstMessage"></param>
        public static string CleanAMProcesses(ModelTypeEnum iModelType, string sModelPathName, out List<string> lstMessage)
        {
            string sError = "";
            // Assigned at once so the out list is non-null even when the search below fails.
            lstMessage = new List<string>();

            try
            {

                List<int> lstAspenModelerPID;
                List<int> lstAM_Task_ServerPID;
                List<int> lstSim_ServerPID;

                // Uses the single-pass overload, so nothing waits and only processes visible at
                // this moment are collected. If no modeler process matches, all three lists come
                // back empty and the kills below do nothing.
                sError = CollectAMProcesses(iModelType, sModelPathName, out lstAspenModelerPID, out lstAM_Task_ServerPID, out lstSim_ServerPID);
                if (sError != "") goto HandleError;

                // Modeler processes are killed first, then task servers, then simulation servers.
                // The first kill that reports an error stops the rest, and lstMessage keeps only
                // the messages gathered up to that point.
                sError = AppUtils.KillListOfProcesses(FileNames.ASPENMODELER, FileNames.ASPENMODELER_EXE, lstAspenModelerPID, out lstMessage);
                if (sError != "") goto HandleError;

                List<string> lstMessageTemp;

                // lstMessageTemp takes each later kill's messages so they can be appended after
                // the modeler messages instead of replacing them.
                sError = AppUtils.KillListOfProcesses(FileNames.AM_TASK_SERVER, FileNames.AM_TASK_SERVER_EXE, lstAM_Task_ServerPID, out lstMessageTemp);
                if (sError != "") goto HandleError;
                lstMessage.AddRange(lstMessageTemp);

                sError = AppUtils.KillListOfProcesses(FileNames.SIM_SERVER, FileNames.SIM_SERVER_EXE, lstSim_ServerPID, out lstMessageTemp);
                if (sError != "") goto HandleError;
                lstMessage.AddRange(lstMessageTemp);
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// This is a convenience method.
        /// One possible instance where the user can choose to use this method is when the model is no longer running and has become inaccessible by AM object of BelneLia.AspenModeler.ApplicationModule namespace
        /// and yet all the relevant objects (simulator.X_AspenModeler.exe, AMTaskServer.x_aspenmodeler.exe, and SimSever.exe) remain.
        /// A consequence is that Windows cannot get rid of temporary files in Temp directory for a running application cannot release its assets.
        /// </summary>
        /// <param name="xModel"></param>
        /// <param name="lstMessage"></param>
        /// <returns>If sError != "", no message (msgbox, exception) will be generated.</returns>
        public static string CleanAMProcesses(IEngModel xModel, out List<string> lstMessage)
        {
            string sError = "";
            lstMessage = new List<string>();

            try
            {
                // ModelType is a short cast straight to ModelTypeEnum, so its numeric values must
                // line up with the enum's.
                short iModelTypeIn_short = xModel.ModelType;
                // Rebuilds the path as folder plus file name, e.g. C:\Models plus plant.acmf gives
                // C:\Models\plant.acmf. It must equal the path on the modeler command line, or the
                // search finds nothing to kill.
                string sModelPath = System.IO.Path.Combine(xModel.OnDirModelFolder, xModel.ModelName);

                sError = CleanAMProcesses((ModelTypeEnum)iModelTypeIn_short, sModelPath, out lstMessage);
                if (sError != "") goto HandleError;
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        public static string CollectAMProcesses(ModelTypeEnum iModelType, string sModelPathName, out List<int> lstAspenModelerPID, out List<int> lstAM_Task_ServerPID, out List<int> lstSim_ServerPID)
        {
            // One trial: each search stage runs once with no wait.
            return CollectAMProcesses(iModelType, sModelPathName, 1, out lstAspenModelerPID, out lstAM_Task_ServerPID, out lstSim_ServerPID);
        }

        /// <summary>
        /// Finds the modeler processes for the model, then the server processes tied to them by
        /// session id. Each stage retries up to MaxTrials times, with AOLTime.SimpleWait(3) between
        /// tries but not after the last one. With MaxTrials = 5 that is at most five searches and
        /// four waits per stage. Because of the do-while, a MaxTrials of zero or less still runs
        /// each stage once.
        /// </summary>
        public static string CollectAMProcesses(ModelTypeEnum iModelType, string sModelPathName, int MaxTrials, out List<int> lstAspenModelerPID, out List<int> lstAM_Task_ServerPID, out List<int> lstSim_ServerPID)
        {
            string sError = "";
            lstAspenModelerPID = new List<int>();
            lstAM_Task_ServerPID = new List<int>();
            lstSim_ServerPID = new List<int>();

            try
            {
                int count = 0;
                do
                {
                    count += 1;
                    sError = GetAspenModelerPID(FileNames.ASPENMODELER_EXE, iModelType, sModelPathName, out lstAspenModelerPID);
                    if (sError != "") goto HandleError;
                    // Stops retrying as soon as any modeler process matches.
                    if (lstAspenModelerPID.Count > 0)
                    {
                        break;
                    }
                    if (count < MaxTrials)
                    {
                        AOLTime.SimpleWait(3);
                    }
                } while (count < MaxTrials);

                // No modeler process means no session ids to search for. sError is "" here, so the
                // method returns success with three empty lists.
                if (lstAspenModelerPID.Count == 0) goto HandleError;

                HashSet<string> hsSuffixPath = new HashSet<string>();
                string sSuffixPath;

                // Server command lines are expected to end with this text followed by the modeler
                // PID.
                const string PathPrefix = " -SESSIONID=";

                // Builds one suffix per modeler PID, e.g. PID 4312 gives " -SESSIONID=4312". The
                // HashSet drops a repeated PID.
                foreach (int iPID in lstAspenModelerPID)
                {
                    sSuffixPath = PathPrefix + iPID.ToString();
                    if (!hsSuffixPath.Contains(sSuffixPath))
                    {
                        hsSuffixPath.Add(sSuffixPath);
                    }
                }

                count = 0;
                do
                {
                    count += 1;
                    sError = GetAm_Task_ServerPID_and_Sim_ServerPID(hsSuffixPath, out lstAM_Task_ServerPID, out lstSim_ServerPID);

                    if (sError != "") goto HandleError;
                    // Retrying depends only on the simulation server list. A pass that finds task
                    // servers but no simulation server is repeated, and a pass that finds a
                    // simulation server ends the loop even with no task server. Each pass rebuilds
                    // both lists, so the last pass's lists are returned.
                    if (lstSim_ServerPID.Count > 0)
                    {
                        break;
                    }
                    if (count < MaxTrials)
                    {
                        AOLTime.SimpleWait(3);
                    }
                } while (count < MaxTrials);
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// If no problem is detected, sError must be empty.
        /// </summary>
        /// <param name="sExeName"></param>
        /// <param name="iModelType"></param>
        /// <param name="sModelPathName"></param>
        /// <param name="lstPID"></param>
        public static string GetAspenModelerPID(string sExeName, ModelTypeEnum iModelType, string sModelPathName, out List<int> lstPID)
        {
            string sError = "";
            lstPID = new List<int>();

            try
            {
                string sPathNameAndArgs;
                int iPID;
                string sCmdLineArgs;

                // The model path must sit at the very end of the command line inside double
                // quotes, the form GetArguments builds. Upper-casing pairs with the upper-cased
                // command line below.
                string sModelPathNameInUpperCase = "\"" + sModelPathName.ToUpper() + "\"";

                sError = GetAMSwitch(iModelType, out sCmdLineArgs);
                if (sError != "") goto HandleError;

                // Example: AMRF gives " /AMR ". The spaces on both sides also stop a longer token
                // such as /AMRX from counting as a match.
                sCmdLineArgs = " " + sCmdLineArgs.ToUpper() + " "; // To improve condition checking when the model path includes /acm, /amr etc.

                // Enumerates every process on the machine through WMI on each call, so the cost
                // grows with the number of running processes.
                System.Management.ManagementClass processClass = new System.Management.ManagementClass("Win32_Process");
                foreach (System.Management.ManagementObject singleProcess in processClass.GetInstances())
                {
                    // Name and CommandLine can be null for processes the caller cannot inspect.
                    // A null CommandLine is read as empty, so such a process does not match.
                    if (string.Compare(singleProcess["Name"].ToString(), sExeName, true) == 0) // true: ignore case
                    {
                        // Convert.ToString turns a null CommandLine into "", which contains
                        // neither the switch nor the path.
                        sPathNameAndArgs = System.Convert.ToString(singleProcess["CommandLine"]).ToUpper();
                        // Both tests must pass: the type switch anywhere in the command line, and
                        // the quoted path at its end. A modeler started for the same file with a
                        // different type switch is not collected.
                        if (sPathNameAndArgs.Contains(sCmdLineArgs)
                            &&
                            sPathNameAndArgs.EndsWith(sModelPathNameInUpperCase, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The Win32_Process Handle property holds the process id as a string.
                            // A value that does not parse ends the whole scan with an error, and
                            // lstPID keeps the PIDs found before it.
                            string sPID = singleProcess["Handle"].ToString();

                            if (!int.TryParse(sPID, out iPID))
                            {
                                sError = string.Format(AOLLocalization.Properties.Resources.FailedToParseValueIntoAnInteger, sPID); // "Failed to parse value into an integer: " + sPID;
                                goto HandleError;
                            }
                            lstPID.Add(iPID);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// If no problem is detected, sError must be empty.
        /// </summary>
        /// <param name="hsSuffix"></param>
        /// <param name="lstAM_Task_ServerPID"></param>
        /// <param name="lstSim_ServerPID"></param>
        public static string GetAm_Task_ServerPID_and_Sim_ServerPID(HashSet<string> hsSuffix, out List<int> lstAM_Task_ServerPID, out List<int> lstSim_ServerPID)
        {
            string sError = "";
            lstAM_Task_ServerPID = new List<int>();
            lstSim_ServerPID = new List<int>();

            try
            {
                System.Management.ManagementClass processClass = new System.Management.ManagementClass("Win32_Process");

                string sPathNameAndArgs;
                int iPID;

                string sName;
                bool bAM_Task_Server = false;
                bool bSim_Server = false;
                bool bTobeAdded;

                foreach (System.Management.ManagementObject singleProcess in processClass.GetInstances())
                {
                    // Both flags are reset for each process, so a flag set for an earlier task
                    // server does not carry over to an unrelated process.
                    bAM_Task_Server = false;
                    bSim_Server = false;

                    sName = singleProcess["Name"].ToString();
                    // A name matching AM_TASK_SERVER_EXE takes precedence; SIM_SERVER_EXE is
                    // tested only when that comparison fails.
                    if (string.Compare(sName, FileNames.AM_TASK_SERVER_EXE, true) == 0) // true: ignore case
                    {
                        bAM_Task_Server = true;
                    }
                    else if (string.Compare(sName, FileNames.SIM_SERVER_EXE, true) == 0) // true: ignore case
                    {
                        bSim_Server = true;
                    }
                    if (bSim_Server || bAM_Task_Server)
                    {
                        sPathNameAndArgs = System.Convert.ToString(singleProcess["CommandLine"]).ToUpper();

                        bTobeAdded = false;

                        // One matching suffix is enough. EndsWith keeps a session id from matching
                        // by prefix: " -SESSIONID=12" does not match a command line ending in
                        // "-SESSIONID=123".
                        foreach (string sSuffix in hsSuffix)
                        {
                            if (sPathNameAndArgs.EndsWith(sSuffix, System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                bTobeAdded = true;
                                break;
                            }
                        }

                        if (bTobeAdded)
                        {
                            string sPID = singleProcess["Handle"].ToString();

                            // A PID that fails to parse ends the scan with an error, and both
                            // lists keep what was added before it.
                            if (!int.TryParse(sPID, out iPID))
                            {
                                sError = string.Format(AOLLocalization.Properties.Resources.FailedToParseValueIntoAnInteger, sPID); // "Failed to parse value into an integer: " + sPID;
                                goto HandleError;
                            }

                            // The process goes into exactly one list, chosen by the flag set
                            // above.
                            if (bAM_Task_Server) lstAM_Task_ServerPID.Add(iPID);
                            else lstSim_ServerPID.Add(iPID);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        ///  returns "" if function succeeds
        /// </summary>
        /// <param name="iModelType"></param>
        /// <param name="sModelFilePathName"></param>
        /// <param name="sArguments">The model type switch followed by "/Automation" and the quoted model path.</param>
        public static string GetArguments(ModelTypeEnum iModelType, string sModelFilePathName, out string sArguments)
        {
            string sError = "";

            sArguments = "";
            try
            {
                // sArguments first receives the bare switch; the automation flag and the quoted
                // path are appended below.
                sError = GetAMSwitch(iModelType, out sArguments);
                if (sError != "") goto HandleError;

                // Example: ACMF with C:\Models\plant.acmf gives /acm /Automation
                // "C:\Models\plant.acmf". The quotes keep a path with spaces as one argument, and
                // they are what GetAspenModelerPID expects at the end of the command line.
                sArguments = sArguments + " /Automation" + " \"" + sModelFilePathName + "\"";
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// xObj must be instantiated deliberately because Marshal.ReleaseComObject does not set the xObj to null. 
        /// If the function has taken 90 trials and yet failed to achieve object for the model, an error is returned.
        /// </summary>
        /// <param name="iModelTypeInEnum"></param>
        /// <param name="sModelFilePathName"></param>
        public static string LaunchAMModelAndGetObject(ModelTypeEnum iModelTypeInEnum, string sModelFilePathName, out object xObj, out List<int> lstPID, out List<string> lstProcessName)
        {
            string sError = "";
            string sAppName;
            bool bAlive;
            int iModelerPID = 0;

            xObj = null;
            lstPID = new List<int>();
            lstProcessName = new List<string>();

            try
            {
                // Starts the executable and returns the PIDs found. Modeler PIDs are listed first,
                // so lstPID[0] is a modeler PID whenever lstPID is not empty.
                sError = LaunchAMModelViaCommandLine(iModelTypeInEnum, sModelFilePathName, out lstPID, out lstProcessName);
                if (sError != "") goto HandleError;

                // With no PID, iModelerPID stays 0 and the liveness check in the loop is skipped.
                // The loop can then end only by success or by running out of trials.
                if (lstPID.Count > 0) iModelerPID = lstPID[0];

                // Only ACMF, AMRF and AUF have an application name. Any other type fails here,
                // after the process has already been started.
                sError = GetAMAppName(iModelTypeInEnum, out sAppName);
                if (sError != "") goto HandleError;

                sError = AOLTime.SimpleWait(2);
                if (sError != "") goto HandleError;

                xObj = null;

                // Up to 90 tries with AOLTime.SimpleWait(5) after each miss. The longest wait is
                // 90 of those intervals plus the SimpleWait(2) before the loop.
                const int MaxTrial = 90;
                for (int iTrial = 0; iTrial < MaxTrial; iTrial++)
                {                                                                                //0  1  2   3   4   5  ...  89
                    // An error from the lookup ends the attempt at once. A null object with no
                    // error means the instance is not available yet, and the loop tries again.
                    sError = AppUtils.GetSimulatorInstance(sAppName, sModelFilePathName, out xObj);
                    if (sError != "") goto HandleError;
                    if (xObj != null)
                    {
                        break;
                    }
                    // Checks the launched modeler each round, so a process that has exited ends
                    // the wait early instead of using up all 90 tries.
                    if (iModelerPID > 0)
                    {
                        sError = AppUtils.ProcessExists(iModelerPID, FileNames.ASPENMODELER, out bAlive);
                        if (sError != "") goto HandleError;

                        if (!bAlive)
                        {
                            sError = string.Format(AOLLocalization.Properties.Resources.ProcessNamePIDNoLongerExistsWhichWasPossiblyTerminatedDueToTimeOutWhichInTurnWasPossiblyDBBB,
                                                   FileNames.ASPENMODELER_EXE,
                                                   iModelerPID.ToString());
                            goto HandleError;
                        }
                    }
                    AOLTime.SimpleWait(5);
                }
                // Reached after every try has failed to return an object. xObj stays null, and
                // lstPID still lists the launched processes so the caller can clean them up.
                if (xObj == null)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.FailedToObtainCOMObjectOfTheInstanceForModelOnePossibleReasonIsTheLackOfLicense,
                                           sAppName,
                                           sModelFilePathName);
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Uses the same launch-and-wait pattern as LaunchAMModelAndGetObject. Instead of looking
        /// up an application object, it calls AttachToRunningCase on the given case object until a
        /// call returns without throwing.
        /// </summary>
        public static string LaunchAndAttachToCxs(ModelTypeEnum iModelTypeInEnum, string sModelFilePathName, BelneLia.AspenCxs.CxsCase xCxsCase, out List<int> lstPID, out List<string> lstProcessName)
        {
            string sError = "";
            bool bAlive;
            int iMaxTrial = 90;
            int iModelerPID = 0;

            lstPID = new List<int>();
            lstProcessName = new List<string>();

            try
            {
                sError = LaunchAMModelViaCommandLine(iModelTypeInEnum, sModelFilePathName, out lstPID, out lstProcessName);
                if (sError != "") goto HandleError;

                if (lstPID.Count > 0) iModelerPID = lstPID[0];

                sError = AOLTime.SimpleWait(2);
                if (sError != "") goto HandleError;

                // Try repeatedly until it succeeds
                for (var iTrial = 0; iTrial < iMaxTrial; iTrial++)
                {                                 //0  1  2   3   4   5  ...  89
                    try
                    {
                        // A call that returns normally counts as attached and ends the loop.
                        xCxsCase.AttachToRunningCase();
                        break;
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions before the last try are ignored so the loop can retry. Only
                        // the exception from the 90th try is reported, with its message and stack
                        // trace.
                        if (iTrial == iMaxTrial - 1)
                        {
                            sError = AOLLocalization.Properties.Resources.FailedToAttachTheCxsObjectToTheRunningCaseOnePossibleReasonIsTheLackOfLicense;
                            sError = sError + "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
                            goto HandleError;
                        }
                    }
                    // After a failed attach, a modeler that is no longer running ends the wait
                    // with an error instead of another retry.
                    if (iModelerPID > 0)
                    {
                        sError = AppUtils.ProcessExists(iModelerPID, FileNames.ASPENMODELER, out bAlive);
                        if (sError != "") goto HandleError;

                        if (!bAlive)
                        {
                            sError = string.Format(AOLLocalization.Properties.Resources.ProcessNamePIDNoLongerExistsWhichWasPossiblyTerminatedDueToTimeOutWhichInTurnWasPossiblyDBBB,
                                                   FileNames.ASPENMODELER_EXE,
                                                   iModelerPID.ToString());
                            goto HandleError;
                        }
                    }
                    AOLTime.SimpleWait(5);
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// In general, this function must not generate problem because there is no way to decide which bit or piece is important to consider as problem.
        /// One measure can be taken by a caller function is to call it repeatedly until it no longer returns error (that is, returns "")
        /// Or the caller function should be able to detect the problem by checking other communication mechanism other than using this function.
        /// </summary>
        /// <param name="iModelTypeInEnum"></param>
        /// <param name="sModelFilePathName"></param>
        public static string LaunchAMModelViaCommandLine(ModelTypeEnum iModelTypeInEnum, string sModelFilePathName, out List<int> lstPID, out List<string> lstProcessName)
        {
            string sError = "";
            lstPID = new List<int>();
            lstProcessName = new List<string>();

            string sArgument;
            string sOut;
            List<int> lstAspenModelerPID;
            List<int> lstModelerAssistantPID;
            List<int> lstSimServerPID;

            // Launch Model
            try
            {
                // Arguments are built first, so an unsupported model type fails before anything is
                // started.
                sError = GetArguments(iModelTypeInEnum, sModelFilePathName, out sArgument);
                if (sError != "") goto HandleError;
                // The executable path is AMSystemBinDir plus the modeler file name. Reading
                // AMSystemBinDir throws when the registry read fails, and the catch below turns
                // that into the returned error.
                sError = AppUtils.ExecuteFile(System.IO.Path.Combine(AMSystemBinDir, FileNames.ASPENMODELER_EXE),
                                              sArgument,
                                              null,
                                              false,
                                              out sOut);
                if (sError != "") goto HandleError;

                // Pauses before the search so the new process can show up in the Win32_Process
                // list.
                sError = AOLTime.SimpleWait(3);
                if (sError != "") goto HandleError;
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        // The label is reached both on success and on failure. The process search therefore always
        // runs, and the caller gets whatever processes exist even after a launch error.
        HandleError:
            {
                try
                {
                    // Five trials give the processes time to appear. The returned error is ignored
                    // and any exception is swallowed, so search problems never change sError.
                    CollectAMProcesses(iModelTypeInEnum, sModelFilePathName, 5, out lstAspenModelerPID, out lstModelerAssistantPID, out lstSimServerPID);

                    // Each PID is paired with its process name at the same index in
                    // lstProcessName: modelers first, then task servers, then simulation servers.
                    if (lstAspenModelerPID != null)
                    {
                        foreach (var PID in lstAspenModelerPID)
                        {
                            lstPID.Add(PID);
                            lstProcessName.Add(FileNames.ASPENMODELER);
                        }
                    }

                    if (lstModelerAssistantPID != null)
                    {
                        foreach (var PID in lstModelerAssistantPID)
                        {
                            lstPID.Add(PID);
                            lstProcessName.Add(FileNames.AM_TASK_SERVER);
                        }
                    }

                    if (lstSimServerPID != null)
                    {
                        foreach (var PID in lstSimServerPID)
                        {
                            lstPID.Add(PID);
                            lstProcessName.Add(FileNames.SIM_SERVER);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Maps ACMF, AMRF and AUF to the application name passed to AppUtils.GetSimulatorInstance.
        /// Any other type, DYNF included, returns an error and leaves sAppName as "".
        /// </summary>
        public static string GetAMAppName(ModelTypeEnum iModelType, out string sAppName)
        {
            string sError = "";
            sAppName = "";
            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.ACMF:
                        sAppName = "ACM Application";
                        break;
                    case ModelTypeEnum.AMRF:
                        sAppName = "AMR Application";
                        break;
                    case ModelTypeEnum.AUF:
                        sAppName = "AU Application";
                        break;
                    default:
                        sError = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString()); // "Unexpected modeltype encountered: " + iModelType.ToString();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        // Returns "" if function succeeds
        public static string GetAMAppType(ModelTypeEnum iModelType, out string sAppType)
        {
            string sError = "";
            sAppType = "";
            try
            {
                // These values become the application segment of the registry key paths in
                // GetAMWorkingDirectory and DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist.
                // Any other type, DYNF included, returns an error.
                switch (iModelType)
                {
                    case ModelTypeEnum.ACMF:
                        sAppType = "Aspen Custom Modeler";
                        break;
                    case ModelTypeEnum.AMRF:
                        sAppType = "Aspen Model Runner";
                        break;
                    case ModelTypeEnum.AUF:
                        sAppType = "Aspen Utilities";
                        break;
                    default:
                        sError = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString()); // "Unexpected modeltype encountered: " + iModelType.ToString();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// Reads the WorkingDirectory value under the current user's key for the application type,
        /// internal version and Simulation subkey. Every error is cleared before return, so the
        /// method always returns "". Callers must judge success by sWorkingFolder, not by the
        /// return value.
        /// </summary>
        public static string GetAMWorkingDirectory(string sAppType, out string sWorkingFolder)
        {
            string sError = "";
            string sSubKey;
            const string sValueName = "WorkingDirectory";
            sWorkingFolder = "";

            try
            {
                sSubKey = System.IO.Path.Combine(RegUtils.GetKeyPathBelneLia(), sAppType, VersionHelper.InternalVersion, "Simulation");

                sError = RegUtils.GetRegValue(Microsoft.Win32.Registry.CurrentUser, sSubKey, sValueName, out sWorkingFolder);
                if (sError != "") goto HandleError;
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                sError = ""; // Lab's 1.1.0.101's PO created AM folder in Users/Public immediately after installation. No need to create it every time a simulation gets launched 
            }
            return sError;
        }

        /// <summary>
        /// Reads the bin directory from the registry on first use and caches it. A failed read
        /// throws instead of returning an error text. An empty result is not cached, so the next
        /// access reads the registry again.
        /// </summary>
        public static string AMSystemBinDir
        {
            get
            {
                string sError = "";
                try
                {
                    if (string.IsNullOrEmpty(m_AMSystemBinDir))
                    {
                        string sTempStr;
                        sError = GetAMSystemBinDir(out sTempStr);
                        if (sError != "") goto HandleError;

                        m_AMSystemBinDir = sTempStr;
                    }
                }
                catch (System.Exception ex)
                {
                    sError = ex.Message + "\r\n" + ex.StackTrace;
                }
            HandleError:
                if (sError.Length > 0)
                {
                    sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    // Throwing here means every caller, LaunchAMModelViaCommandLine included, sees
                    // a failed read as an exception.
                    throw new System.Exception(sError);
                }
                return m_AMSystemBinDir;
            }
        }

        public static string GetAMSystemBinDir(out string sAMSystemBinDir)
        {
            string sError = "";
            string sSubKey;
            const string sValue = "Bin";
            sAMSystemBinDir = "";

            try
            {
                // Reads from LocalMachine under AMSystem, then the internal version, then Dir,
                // value Bin. The other registry reads in this class use the current user's key.
                sSubKey = System.IO.Path.Combine(RegUtils.GetKeyPathBelneLia(), "AMSystem", VersionHelper.InternalVersion, "Dir");
                sError = RegUtils.GetRegValue(Microsoft.Win32.Registry.LocalMachine, sSubKey, sValue, out sAMSystemBinDir);
                if (sError != "") goto HandleError;
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// By deleting the value if applicable, we can avoid "Aspen Modeler Unexpectedly Closed" popup message when the launch of engine or GUI module fails because the process of interest failed to detect the working folder specified by the associated registry key value.
        /// Note for myself : Be careful to make any change to this method because Aspen Modler GUI may suffer if there is a problem in this method.
        /// </summary>
        /// <param name="iModelType"></param>
        /// <remarks>When AP GUI passes control to this code, the context shows C:\Program files\BelneLia\AspenModelerEngine
        /// But for GUI mode the registry key is not maintained </remarks>
        public static string DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(ModelTypeEnum iModelType)
        {
            string sError = "";
            string sAppType;
            string sSubKey;
            const string sValueName = "WorkingDirectory";
            try
            {
                // Other model types are skipped. sError is "" here, so they return success without
                // touching the registry.
                if (!(iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF || iModelType == ModelTypeEnum.AUF))
                {
                    goto HandleError;
                }

                sError = GetAMAppType(iModelType, out sAppType);
                if (sError != "") goto HandleError;

                string sWorkingDir;

                // GetAMWorkingDirectory clears its own errors, so this branch only guards. Even if
                // it were taken, the error would be cleared and the method would return success.
                sError = GetAMWorkingDirectory(sAppType, out sWorkingDir);
                if (sError != "")
                {
                    sError = "";
                    goto HandleError;
                }

                // An absent or blank value leaves nothing to delete.
                if (string.IsNullOrWhiteSpace(sWorkingDir))  // the registry value is empty
                    goto HandleError;

                // Deletes the value only when it names a folder that does not exist; an existing
                // folder leaves the registry unchanged. The key path must match the one
                // GetAMWorkingDirectory reads.
                if (!System.IO.Directory.Exists(sWorkingDir))
                {
                    sSubKey = System.IO.Path.Combine(RegUtils.GetKeyPathBelneLia(), sAppType, VersionHelper.InternalVersion, "Simulation");
                    sError = RegUtils.DeleteRegValue(Microsoft.Win32.Registry.CurrentUser, sSubKey, sValueName);
                    if (sError != "") goto HandleError;
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Errors are discarded after formatting, so this method always returns "".
                sError = "";
            }
            return sError;
        }

        public static bool AMVisible
        {
            get
            {
                return true;
            }
            set
            {
                m_AMVisible = value;
            }
        }


        /// <summary>
        /// Reads the Dir value under the current user's key for m_AUApplicationType, the internal
        /// version and Databases. Errors are cleared before return, so it always returns "" and a
        /// failure shows only in sAUExampleDBDir.
        /// </summary>
        public static string GetAUExampleDatabaseDir(out string sAUExampleDBDir)
        {
            string sError = "";
            string sSubKey;
            const string sValue = "Dir";
            sAUExampleDBDir = "";

            try
            {
                sSubKey = System.IO.Path.Combine(RegUtils.GetKeyPathBelneLia(), m_AUApplicationType, VersionHelper.InternalVersion, "Databases");
                sError = RegUtils.GetRegValue(Microsoft.Win32.Registry.CurrentUser, sSubKey, sValue, out sAUExampleDBDir);
                if (sError != "") goto HandleError;
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                sError = "";
            }
            return sError;
        }

        /// <summary>
        /// Builds the regex patterns for five database file names. Once the dictionary is
        /// non-empty, later calls return at once. A failure throws.
        /// </summary>
        public static void InitializeDicPatternUDBName()
        {
            string sError = "";
            try
            {
                // Initialize m_dicPatternUDBName
                if (m_dicPatternUDBName.Count > 0)
                {
                    goto HandleError;
                }

                List<string> lstDBSource = new List<string>();
                lstDBSource.Add("DemandData");
                lstDBSource.Add("Interface");
                lstDBSource.Add("ProfileData");
                lstDBSource.Add("TariffData");
                lstDBSource.Add("UnitConversion");

                m_lstPattern = new List<string>();

                m_dicPatternUDBName = new Dictionary<string, string>();
                string sPattern;
                foreach (string sDB in lstDBSource)
                {
                    // Each file name, e.g. DemandData.mdf, becomes a filter and then a regex
                    // pattern through StringUtils, so the pattern text depends on those helpers.
                    sError = StringUtils.FilterToPattern(StringUtils.GetFormattedFilter(sDB + ".mdf"), out sPattern);
                    if (sError != "") goto HandleError;

                    // Dictionary.Add throws if two names produce the same upper-cased pattern. The
                    // catch turns that into an exception from this method.
                    m_dicPatternUDBName.Add(sPattern.ToUpper(), sDB);
                    m_lstPattern.Add(sPattern);
                }
            }
            catch (System.Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }
        HandleError:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Throws, so callers of AUConnectionStringToDBName also see the failure as an
                // exception.
                throw new System.Exception(sError);
            }
        }

        /// <summary>
        /// Returns the database name of the first pattern that matches anywhere in the connection
        /// string, ignoring case, or "" when none matches.
        /// </summary>
        public static string AUConnectionStringToDBName(string sConnectionString)
        {
            string sMessage = "";
            string sDBName = "";

            try
            {
                // Called on every lookup; after the first successful call it returns immediately.
                InitializeDicPatternUDBName();

                foreach (string sPattern in m_lstPattern)
                {
                    // IsMatch searches anywhere in the string. A connection string naming several
                    // of the files resolves to the one listed first in the order DemandData,
                    // Interface, ProfileData, TariffData, UnitConversion.
                    if (System.Text.RegularExpressions.Regex.IsMatch(sConnectionString, sPattern, RegexOptions.IgnoreCase))
                    {
                        // The key is the upper-cased pattern, which is how
                        // InitializeDicPatternUDBName stored it.
                        sDBName = m_dicPatternUDBName[sPattern.ToUpper()];
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage = sMessage + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Exceptions are rethrown with the Routine= line appended, so this method never
                // returns an error text.
                throw new System.Exception(sMessage);
            }
            return sDBName;
        }
    }
}
