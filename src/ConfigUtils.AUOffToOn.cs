/*
 * Opens an offline utilities model in its modeling application, runs the offline-to-online
 * configuration step through that application, and then shuts the application down. AUOffToOn is
 * the entry point. It claims the shared busy flag m_ACMInUse and can copy files to the online
 * directory. It then calls OpenAUFile, which launches the model and stores the application in the
 * static m_AMApp along with its process id, and passes a pipe-joined argument string to
 * AOLConfigure. After that it closes the variable-list connection and calls TerminateAU. Errors
 * travel as strings: "" means success, each step runs only while the string is still empty, and a
 * non-empty message gets the routine name appended. All state is static, so calls sharing it must
 * not overlap.
 */
namespace WelraRel
{
    using AOLLocalization.Properties;
    using AspenCustomModelerLibrary;
    using BelneLia.AspenCxs;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Threading;

    public partial class ConfigUtils
    {
        public static BelneLia.AspenCxs.CxsCase m_CxsCase = null;
        public static int m_Cxs_PID = 0;
        public static bool m_CxsInUse = false;
        /// <summary>
        /// Connection to the variable-list database. GenerateVarListDBForAU opens it and closes it,
        /// and AUOffToOn also closes it when that call owns the session; after closing, both set it
        /// to null.
        /// </summary>
        public static SqlConnection m_cnVarList = null;
        /// <summary>
        /// Callback agent stored by AUOffToOn before its busy check. GenerateVarListDBForAU reports
        /// the processed-node count through it.
        /// </summary>
        public static ICallBackAgent m_Off2OnCallBackAgent = null;
        public static string m_OffToOnTextOutpuFilePathName = "";
        public static string m_VarDBDataFilePathNameFinal = "";
        public static string m_VarDBLogFilePathNameFinal = "";
        public static int m_NumberOfNodesProcessed = 0;
        public static int m_NumberOfNodesProcessedInCurrentModelLoad = 0;
        public static int m_MinNumberOfReadyAOLCxsNodesBeforeCommit = 12000;
        public static int m_AverageNumberOfAOLCxsNodesInMemory = 100000;
        public static int m_NumberOfNodeToExpandWhileUnderAverage = 200;
        public static int m_NumberOfNodeToExpandWhileOverAverage = 50;
        public static AOLCxsNode m_TopAOLCxsNode = null;
        public static bool m_IncludeComponentWiseInfo = false;
        public static bool m_IncludePerformanceTables = false;
        public static bool m_IncludeCalulator = false;
        public static bool m_IncludeTopLevelEOVars = true;
        public static Dictionary<string, ModelVariable> m_dicNode = null;
        public static List<string> m_lstKey = null;
        public static List<string> m_lstPathToAIBlock = new List<string>();
        private static string m_AOLSysWorkDirModifiedProjectNameConfig = "";
        private static string m_Off2OnMessageFilePathName = "";
        public static int m_nNodes = 0;
        public static int m_APEO_XID = 0;
        /// <summary>
        /// Index of the last pending row. GenerateVarListDBForAU commits leftover rows only when
        /// this is 0 or more, so -1 means no rows are pending.
        /// </summary>
        public static int m_Pos = -1;
        public static int m_ID = 0;
        public static int m_XID = 0;
        public static string m_EODelimiter = "";
        public static int[] m_arrParentID = null;
        public static short[] m_arrNodeType = null;
        public static string[] m_arrNodeText = null;
        public static string[] m_arrValue = null;
        public static string[] m_arrPhysicalTypeDisplayName = null;
        public static string[] m_arrUnits = null;
        public static int[] m_arrUnitRow = null;
        public static int[] m_arrUnitCol = null;
        public static int[] m_arrObjectType = null;
        public static string[] m_arrBoundType = null;
        public static string[] m_arrSpec = null;
        public static string[] m_arrUpperBound = null;
        public static string[] m_arrLowerBound = null;
        public static string[] m_arrStepBound = null;
        public static int[] m_arrXID = null;
        public static string[] m_arrLongName = null;
        public static int[] m_arrID = null;
        public static Dictionary<string, string> m_dicCustomUnitsUsedByAPEOVarList = new Dictionary<string, string>();
        /// <summary>
        /// Busy flag for AUOffToOn. Only the call that set it from false to true clears it again.
        /// </summary>
        public static bool m_ACMInUse = false;
        /// <summary>
        /// Checked by GenerateVarListDBForAU after LoadModelNames; a count above 2000 stops
        /// generation with an error.
        /// </summary>
        public static int m_BlockStreamCount = -1;
        public static string[,] m_arrBlockStreamName = null;
        /// <summary>
        /// Application object set by OpenAUFile. GetAcmVarVal and SetAcmVarVal need it, and
        /// TerminateAU quits it, releases it and sets it back to null.
        /// </summary>
        public static AspenUtilities m_AMApp = null;
        /// <summary>
        /// Slots in the argument array AUOffToOn sends to AOLConfigure. Slot 0 holds the project
        /// name, so these run from 1 to 6, and AUOffToOn_Last = 6 gives an array of 7 strings.
        /// </summary>
        public static int AUOffOnIdx_ModelName = 1;
        public static int AUOffOnIdx_OffDir = (AUOffOnIdx_ModelName + 1);
        public static int AUOffOnIdx_OnDir = (AUOffOnIdx_OffDir + 1);
        public static int AUOffOnIdx_AOLSysWorkDir = (AUOffOnIdx_OnDir + 1);
        public static int AUOffOnIdx_ProjectNameModified = (AUOffOnIdx_AOLSysWorkDir + 1);
        public static int AUOffOnIdx_ConfigDataFilePathName = (AUOffOnIdx_ProjectNameModified + 1);
        public static int AUOffOnIdx_Last = AUOffOnIdx_ConfigDataFilePathName;

        /// <summary>
        /// Quits and releases the application in m_AMApp, cleans up processes tied to the model
        /// path, and kills iPID when it is positive. Exceptions from Quit or the release are
        /// swallowed by the inner catch so that the cleanup in the finally blocks still runs.
        /// </summary>
        public static void TerminateAU(string sModelFilePathName, ref int iPID)
        {
            string strErrMsg = "";

            try
            {
                if (m_AMApp != null)
                {
                    try
                    {
                        m_AMApp.Quit();
                        
                        while (Marshal.ReleaseComObject(m_AMApp) != 0) ;
                        
                        m_AMApp = null;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs even if Quit or the release threw, so processes for this model path
                        // are cleaned up either way.
                        if (!string.IsNullOrEmpty(sModelFilePathName))
                        {
                            AMModelUtils.CleanAMProcesses(sModelFilePathName);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
         
            finally
            {
                // A PID of 0 means no process was recorded, so nothing is killed.
                if (iPID > 0)
                {
                    bool bKilled;

                    AppUtils.KillProcess(iPID, "", false, out bKilled);
                }

                // Both resets happen on every path, so the caller's PID variable reads 0
                // afterwards and a later OpenAUFile starts from an empty m_AMApp.
                m_AMApp = null;
                iPID = 0;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// On success it returns "", leaves the application in m_AMApp and puts its process id in
        /// iPID. When the document is null, or when an exception is caught, TerminateAU runs and
        /// iPID comes back as 0.
        /// </summary>
        public static string OpenAUFile(string sOffDir, string sModelName, short iModelType, out int iPID)
        {
            string strErrMsg = "";
            string strVersion = "";
            string strProgID = "";
            object objA_MAppDoc_Orig = null;
            string sLockFilePath = "";
            string sModelFilePathName = "";
            string sWorkDir, sLockFilePathName;
            string strModelFileNameWithoutExtention;
            dynamic objAMApp = null;
            short iRetryCount;
            ModelTypeEnum enumModelType;
            List<int> lstErrCodes = new List<int>();
            List<string> lstRunMsgs = new List<string>();
            
            iPID = 0;

            try
            {
                // The caller passes the model type as a short, and it is cast straight to the enum
                // used by the AMModelUtils calls.
                enumModelType = (ModelTypeEnum)iModelType;
                sModelFilePathName = Path.Combine(sOffDir, sModelName);
                strModelFileNameWithoutExtention = Path.ChangeExtension(sModelName, null);

                // Resolves the application version and program id in turn; each call returns its
                // own error string.
                strErrMsg = AMModelUtils.GetAMAppType(enumModelType, out strVersion);

                if (strErrMsg == "")
                {
                    strErrMsg = AMModelUtils.GetAMAppName(enumModelType, out strProgID);
                }

                if (strErrMsg == "")
                {
                    // Maps the program id to the internal version. An empty result means this
                    // model type is not supported here, and the message says so.
                    strProgID = VersionHelper.GetACMAppName(strProgID, VersionHelper.InternalVersion);
                    if (strProgID == "")
                    {
                        strErrMsg = string.Format(Resources.CurrentlyOnlySupportsAspenUtilitiesPlanner, AppUtils.ProductFullName, VersionHelper.ExternalVersionPrettyEdition);
                    }
                }

                if (strErrMsg == "")
                {
                    strErrMsg = AMModelUtils.DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(enumModelType);
                }

                if (strErrMsg == "")
                {
                    // The working folder sits beside the model, for example model "Plant.auf" in
                    // offline folder "Off" gives "Off\AM_Plant", and the lock file inside it is
                    // removed before launch.
                    sWorkDir = Path.Combine(sOffDir, "AM_" + strModelFileNameWithoutExtention);
                    sLockFilePathName = Path.Combine(sWorkDir, "AspenAMLock.aml");

                    if (File.Exists(sLockFilePathName))
                    {
                        File.Delete(sLockFilePathName);
                    }

                    if (sLockFilePath == "")
                    {
                        // Processes tied to this model path are cleaned up before the new launch.
                        AMModelUtils.CleanAMProcesses(enumModelType, sModelFilePathName);
                        strErrMsg = AMModelUtils.LaunchAMModelAndGetObject(enumModelType, sModelFilePathName, out objA_MAppDoc_Orig, out lstErrCodes, out lstRunMsgs);

                        if (strErrMsg == "")
                        {
                            // The application comes from the launched document. Its process id is
                            // kept so that TerminateAU can kill the process later.
                            m_AMApp = (AspenUtilities)(((IAspenModelerDocument)objA_MAppDoc_Orig).Application);
                            objAMApp = m_AMApp.ActiveDocument;
                            iPID = m_AMApp.processId;

                            // After creating the folder, the code polls for it up to 10 times with
                            // 400 ms sleeps, about 4 seconds. The check after the tenth sleep sets
                            // the failure message if the folder still does not exist.
                            if (!Directory.Exists(sWorkDir))
                            {
                                Directory.CreateDirectory(sWorkDir);
                                iRetryCount = 0;
                                while (strErrMsg == "" && !Directory.Exists(sWorkDir))
                                {
                                    if (iRetryCount >= 10)
                                    {
                                        strErrMsg = Resources.FailedToCreateWorkingFolder;
                                    }
                                    else
                                    {
                                        iRetryCount += 1;
                                        Thread.Sleep(400);
                                    }
                                }
                            }

                            // The application's working folder is pointed at the directory only
                            // once that directory is known to exist.
                            if (strErrMsg == "")
                            {
                                ((IAspenModeler)m_AMApp.Application).WorkingFolder = sWorkDir;
                            }
                        }
                    }
                    else
                    {
                        strErrMsg = string.Format(Resources.YouHaveOpenAlreadyPleaseShutItDownFirst, strVersion);
                    }
                }

                if (strErrMsg == "")
                {
                    // Show AM App the view
                    if (AppContentBase.AOLServiceType == AOLServiceRunnerEnum.VisibleInteractive)
                    {
                        m_AMApp.Visible = true;
                    }

                    // Check for if we successfully lunched the model
                    if (objAMApp == null)
                    {
                        TerminateAU(sModelFilePathName, ref iPID);
                        strErrMsg = string.Format(Resources.ErrorEncounteredWhileOpening, sModelFilePathName);
                    }
                    else
                    {
                        // Only the local reference to the document is dropped; m_AMApp stays open
                        // for the caller.
                        objAMApp = null;
                        strErrMsg = "";
                    }
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                // The model path is rebuilt here because sModelFilePathName is still "" if the
                // exception came before it was assigned.
                TerminateAU(Path.Combine(sOffDir, sModelName), ref iPID);
                // The formatted open-error message comes first, followed by the exception text and
                // stack trace.
                strErrMsg = string.Format(Resources.ErrorEncounteredWhileOpening, sModelFilePathName) + "\r\n" + strErrMsg;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Resolves VarName to a flowsheet path with StringUtils.MakeVarPath and reads the
        /// variable's value in VarUnits from the application in m_AMApp. VarVal starts as
        /// Constants.RMiss. Any failure, including a null m_AMApp, is rethrown with the routine
        /// name, so a normal return always yields true.
        /// </summary>
        public static bool GetAcmVarVal(string VarName, out double VarVal, string VarUnits)
        {
            string strErrMsg = "", strPath;
            dynamic objVar;
            bool bRetVal = false;
            
            VarVal = Constants.RMiss;

            try
            {
                strPath = StringUtils.MakeVarPath(VarName);

                objVar = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.resolve(strPath);

                VarVal = objVar.Value(VarUnits);
                bRetVal = true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strErrMsg);
            }

            return bRetVal;
        }

        /// <summary>
        /// Resolves VarName to a flowsheet path on the application in m_AMApp. A resolve failure is
        /// rethrown with the routine name; otherwise the method returns true.
        /// </summary>
        public static bool SetAcmVarVal(string VarName, double VarVal, string VarUnits)
        {
            string strErrMsg = "", strPath;
            dynamic objVar;
            bool bRetVal = false;

            try
            {
                strPath = StringUtils.MakeVarPath(VarName);

                objVar = ((IAspenModelerDocument)m_AMApp.Simulation).Flowsheet.resolve(strPath);

                bRetVal = true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strErrMsg);
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns "" on success, or an error string with the routine name appended. Cleanup at the
        /// end runs only when this call claimed the busy flag.
        /// </summary>
        public static string AUOffToOn(string sProjectName, string sConfigDataFilePathName, bool DoCopy, string sNames, string sTypes, bool bGenVarList, int iMID, short iModelType, string sModelName, string sOffDir, string sOnDir, bool bRunModelInRTOMode, short iAPRunType, ref ICallBackAgent xCallBackAgentObject)
        {
            string strErrMsg = "";
            string[] arrAUOffOnArg;
            int PID;
            bool bSucceeded = true;
            bool bOwnsSession = false;

            PID = 0;

            try
            {
                m_Off2OnCallBackAgent = xCallBackAgentObject;

                // A second caller gets the busy message and leaves bOwnsSession false. The cleanup
                // below then skips the connection, the application and the flag that belong to the
                // session already running.
                if (m_ACMInUse)
                {
                    strErrMsg = Resources.ConfigurationServerIsBusyPleaseTryAgainLater;
                }
                else
                {
                    m_ACMInUse = true;
                    bOwnsSession = true;

                    // The previous offline-to-online text output for this model in the online
                    // directory is deleted first.
                    strErrMsg = FileFolderUtils.DeleteOffToOnTextOutputFile(sOnDir, sModelName);
                }

                if (strErrMsg == "" && DoCopy)
                {
                    CallBackAgent.SendMessageBack(xCallBackAgentObject, Resources.CopyingFilesToOnlineDirectory);

                    strErrMsg = FileFolderUtils.CopyFilesFoldersFromOfflineToOnline(sModelName, sOffDir, sOnDir, sNames, sTypes);
                    if (strErrMsg.Length == 0)
                    {
                        CallBackAgent.SendMessageBack(xCallBackAgentObject, Resources.FilesCopiedToOnlineDirectory);
                    }
                }

                if (strErrMsg == "" && bGenVarList)
                {
                    CallBackAgent.SendMessageBack(xCallBackAgentObject, Resources.GeneratingModelVariableList);

                    strErrMsg = OpenAUFile(sOffDir, sModelName, iModelType, out PID);
                    if (strErrMsg == "")
                    {
                        if (bSucceeded == true)
                        {
                            // Array of AUOffOnIdx_Last + 1 = 7 strings joined with "|", for
                            // example "Proj|Plant.auf|Off|On|WorkDir|ProjMod|Config.dat". The
                            // receiving side depends on this slot order.
                            arrAUOffOnArg = new string[AUOffOnIdx_Last + 1];
                            arrAUOffOnArg[0] = sProjectName;
                            arrAUOffOnArg[AUOffOnIdx_ModelName] = sModelName;
                            arrAUOffOnArg[AUOffOnIdx_OffDir] = sOffDir;
                            arrAUOffOnArg[AUOffOnIdx_OnDir] = sOnDir;
                            arrAUOffOnArg[AUOffOnIdx_AOLSysWorkDir] = AppContentBase.AOLSysWorkDir;
                            arrAUOffOnArg[AUOffOnIdx_ProjectNameModified] = AppContentBase.ProjectNameModified;
                            arrAUOffOnArg[AUOffOnIdx_ConfigDataFilePathName] = sConfigDataFilePathName;

                            // AOLConfigure returns an error string, and "" means the configuration
                            // inside the application succeeded.
                            strErrMsg = m_AMApp.AOLConfigure(String.Join("|", arrAUOffOnArg));
                        }
                        else
                        {
                            strErrMsg = GenerateVarListDBForAU(sProjectName, sModelName, sOffDir, sOnDir, ref xCallBackAgentObject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // The connection is closed only by the session owner, so a caller that got the busy
            // message does not close another session's connection.
            if (bOwnsSession && m_cnVarList != null)
            {
                SQLDBUtils.CloseDBConnection(ref m_cnVarList, true);
                m_cnVarList = null;
            }

            // Runs on success or failure of a session this call started, so an application opened by
            // OpenAUFile never outlives this call; PID stays 0 when nothing was opened.
            if (bOwnsSession)
            {
                TerminateAU(Path.Combine(sOffDir, sModelName), ref PID);
            }

            // The flag is cleared last, after teardown, so another call cannot start while the
            // application is still closing.
            if (bOwnsSession)
            {
                m_ACMInUse = false;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }

        /// <summary>
        /// Builds the variable-list database for the model. The steps are initialization, loading
        /// block and stream names, creating and connecting to the database, adding a root node,
        /// building the tree from that node, committing pending rows, and reporting the node count.
        /// Each step runs only while no error has been returned.
        /// </summary>
        public static string GenerateVarListDBForAU(string sProjectName, string sModelName, string sOffDir, string sOnDir, ref ICallBackAgent xCallBackAgentObject)
        {
            string strErrMsg = "";
            string strVarListDBPathName;
            int nErrCode = 0;
            string strDataFileName;
            string strLogFileName;
            string strModifiedModelName;
            DataTable dtUnits = null;

            try
            {
                strErrMsg = InitializationForAUOff2On(sOnDir, sModelName, ref xCallBackAgentObject);

                if (strErrMsg == "")
                {
                    strErrMsg = LoadModelNames();
                }

                // The limit is inclusive: a count of 2000 is allowed and 2001 is rejected.
                if (strErrMsg == "" && m_BlockStreamCount > 2000)
                {
                    strErrMsg = string.Format(Resources.MaximumNumberOfNodeCountExceededPleaseContactBelneLiaSupport, (2000).ToString());
                }

                if (strErrMsg == "")
                {
                    // The model type is taken from the model file name. The call returns the
                    // modified model name and the data and log file names for the database.
                    strErrMsg = FileFolderUtils.GetVarListDBName(TypeUtils.GetModelType(sModelName), 0, sModelName, out strModifiedModelName, out strDataFileName, out strLogFileName);
                    if (strErrMsg == "")
                    {
                        strVarListDBPathName = Path.Combine(sOnDir, strDataFileName);

                        // The database files are created in the online directory and then
                        // connected to, which opens m_cnVarList for the tree-building steps below.
                        strErrMsg = AppUtils.CreateVarDB(sProjectName, sOnDir, strDataFileName, strLogFileName);
                        if (strErrMsg == "")
                        {
                            strErrMsg = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(sProjectName, strVarListDBPathName, out m_cnVarList);
                        }
                    }
                }

                if (strErrMsg == "")
                {
                    // Adds the root node with dimensionless and unitless unit indices. m_XID and
                    // nErrCode are passed by reference so the call can update them, and the
                    // returned nErrCode is handed to BuildAUTree.
                    strErrMsg = AddANodeToAUTree(0, 2, "Root", "", "", "", AOLConstants.UNITROW_DIMENSIONLESS, AOLConstants.UNITCOL_UNITLESS, ref nErrCode, ref m_XID, "Root", 0, 9999);
                }

                if (strErrMsg == "")
                {
                    strErrMsg = BuildAUTree("Root", "Root", nErrCode);
                }

                // Rows still pending after the tree is built are written here.
                if (strErrMsg == "" && m_Pos >= 0)
                {
                    strErrMsg = CommitRowsForAU();
                }

                if (strErrMsg == "")
                {
                    strErrMsg = AcknowledgeNumberOfProcessedNodes(m_Off2OnCallBackAgent, m_NumberOfNodesProcessed);
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (dtUnits != null)
            {
                dtUnits.Clear();
                dtUnits.Dispose();
                dtUnits = null;
            }

            // Runs on success or failure. Setting m_cnVarList to null also makes the same check in
            // AUOffToOn skip its own close.
            if (m_cnVarList != null)
            {
                SQLDBUtils.CloseDBConnection(ref m_cnVarList, true);
                m_cnVarList = null;
            }

            if (strErrMsg.Length > 0)
            {
                strErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return strErrMsg;
        }
    }
}
