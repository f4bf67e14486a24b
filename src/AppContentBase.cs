/*
 * Holds process-wide state in static members of AppContentBase: lazily resolved folders, port,
 * machine and user names, project paths, tag, formula and section tables, and the ring-buffer
 * settings used by steady-state detection. Lazy getters fetch a value through AppUtils, NetUtils
 * or EnvUtils on first read and cache it in a private field. They throw, with the routine name
 * appended, when the lookup fails or comes back blank, and setters or ReInitializeWorkDirs empty
 * the caches so later reads resolve again. Many other methods instead return an error string built
 * the same way, where an empty string means success. Formulas go through ProcessFormula (decode,
 * order, sort) before EvaluateAllFormula, and GetiPV, GetWinLen, SsdFilter and SsdMethod2 read
 * windows of a ring buffer of m_NumDataPoints slots ending at m_CurrentTrendID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// Almost everything here is static, so the state is shared by the whole process. The only
    /// instance behaviour is the constructor, which runs Initialize and so clears the shared view
    /// and run caches each time an object is created.
    /// </summary>
    public class AppContentBase : IAppContentBase
    {
        /// <summary>
        /// Set to zero by SsdMethod2 when a non-excluded tag of detection type 1, or of a type
        /// other than 1, 2 and 3, shows a positive deviation.
        /// </summary>
        public static float m_SteadyState;
        /// <summary>
        /// Ramp counterpart of m_SteadyState: SsdMethod2 zeroes it for non-excluded tags of type 2,
        /// or of any type other than 1, 2 and 3, whose deviation comes out positive.
        /// </summary>
        public static float m_RampSS;

        /// <summary>
        /// Cache for the stop-file path; an empty value means it has not been built yet, so the
        /// getter below builds it on the next read.
        /// </summary>
        private static string m_StopInvIntSvcFilePathNameUnderProgramData = "";
        public static string StopInvIntSvcFilePathNameUnderProgramData
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    // Built once from AOLSysWorkDirUnderProgramData and reused. If resolving that
                    // folder throws, the exception is caught and the cache stays empty, so the
                    // property returns an empty string and tries again on the next read.
                    if (string.IsNullOrEmpty(m_StopInvIntSvcFilePathNameUnderProgramData))
                    {
                        m_StopInvIntSvcFilePathNameUnderProgramData = Path.Combine(AppContentBase.AOLSysWorkDirUnderProgramData, "StopInvisibleInteractiveService.txt");
                    }
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                return m_StopInvIntSvcFilePathNameUnderProgramData;
            }
        }

        public static string m_EngRTConfigDataFilePathName = "";
        public static string m_EngRTConfigLogFilePathName = "";
        public static string m_EngRTConfigDataFilePathName_Next = "";
        public static string m_EngRTConfigLogFilePathName_Next = "";
        /// <summary>
        /// Full paths under ProjectTopDir set by InitializeNextRelatedNames; both stay empty until
        /// it runs.
        /// </summary>
        public static string SSD_Next_LockerFilePathName = "";
        public static string Engine_Next_LockerFilePathName = "";
        /// <summary>
        /// Builds the four _Next paths by combining ProjectTopDir with names from FileNames, so
        /// ProjectName and ProjectPath should be set first. While ProjectTopDir is empty,
        /// Path.Combine returns the bare file names, which then resolve against the current
        /// directory. When bCalledBySSD is true, all four files are deleted so the next exchange
        /// starts with none of them present. Returns an empty string on success, or the exception
        /// text with the routine name.
        /// </summary>
        public static string InitializeNextRelatedNames(bool bCalledBySSD)
        {
            string sErrMsg = "";
            try
            {
                string sProjectTopDir = AppContentBase.ProjectTopDir;
                m_EngRTConfigDataFilePathName_Next = Path.Combine(sProjectTopDir, FileNames.EngRTConfigDataFileName_Next);
                m_EngRTConfigLogFilePathName_Next = Path.Combine(sProjectTopDir, FileNames.EngRTConfigLogFileName_Next);
                SSD_Next_LockerFilePathName = Path.Combine(sProjectTopDir, FileNames.SSD_NextFile_Locker_txt);
                Engine_Next_LockerFilePathName = Path.Combine(sProjectTopDir, FileNames.Engine_NextFile_Locker_txt);

                if (bCalledBySSD)
                {
                    // Each delete has its own try block, so a locked or missing file does not stop
                    // the others from being removed. Failures in these deletes are ignored and do
                    // not appear in the returned message.
                    try { if (File.Exists(SSD_Next_LockerFilePathName)) { File.Delete(SSD_Next_LockerFilePathName); } }
                    catch (Exception) { }
                    try { if (File.Exists(Engine_Next_LockerFilePathName)) { File.Delete(Engine_Next_LockerFilePathName); } }
                    catch (Exception) { }
                    try { if (File.Exists(m_EngRTConfigDataFilePathName_Next)) { File.Delete(m_EngRTConfigDataFilePathName_Next); } }
                    catch (Exception) { }
                    try { if (File.Exists(m_EngRTConfigLogFilePathName_Next)) { File.Delete(m_EngRTConfigLogFilePathName_Next); } }
                    catch (Exception) { }
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Polls for sLockerFileToDisappear every half second and, as soon as it is absent, writes
        /// sLockerFileToCreate with placeholder text. bSuccessful is true only when that write
        /// reports no error. The caller has to check bSuccessful, because a timeout leaves it false
        /// while still returning an empty message.
        /// </summary>
        public static string WaitForLokcerFileToDisappear(string sLockerFileToDisappear, string sLockerFileToCreate, out bool bSuccessful)
        {
            string sErrMsg = "";

            int iLoopCounter;
            // The counter starts at 1 and the loop continues while it is at most 50, so the file
            // is checked up to 51 times with a 500 ms sleep after each miss. The wait therefore
            // gives up after roughly 25.5 seconds.
            int iLoopTimeOut = 50;
            bSuccessful = false;
            //===============================================================================
            //Busy waiting until the target file has disappeared
            //if busy waiting succeed, create a dummy file
            //however, if busy waiting timed out, a dummy file will not be created, this
            //prevents really blocking the other process
            //===============================================================================
            try
            {
                iLoopCounter = 0;
                do
                {
                    iLoopCounter++;
                    if (!File.Exists(sLockerFileToDisappear))
                    {
                        // A failed write leaves the loop at once, with bSuccessful still false and
                        // the write's message returned, instead of polling further.
                        sErrMsg = FileFolderUtils.PutFileContent(sLockerFileToCreate, "DummyText");
                        if (sErrMsg == "")
                        {
                            bSuccessful = true;
                        }
                        break;
                    }

                    //===============================================================================
                    // Use the following sleep routine to prevent tying busy waiting loop.
                    // The sleeping is needed for both SSD and Engine.
                    //===============================================================================
                    Thread.Sleep(500); //0.5 seconds
                }
                while (iLoopCounter <= iLoopTimeOut);
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Plain stored path with no lazy lookup; it stays empty until a caller assigns it.
        /// </summary>
        private static string m_PlantDataLogFilePathName = "";
        public static string PlantDataLogFilePathName
        {
            get
            {
                return m_PlantDataLogFilePathName;
            }
            set
            {
                m_PlantDataLogFilePathName = value;
            }
        }

        /// <summary>
        /// Creating an instance throws if the reset fails, after Initialize has written the error
        /// to a log file.
        /// </summary>
        public AppContentBase()
        {
            Initialize();
        }

        /// <summary>
        /// Resets the shared static state through ReinitializeStaticMembers and treats any failure
        /// as fatal. The message, including the inner exception's message if there is one, is
        /// written to a log file in AOLSysWorkDir and then thrown as a new Exception.
        /// </summary>
        public void Initialize()
        {
            //==================================================================================
            //20170615:
            //It there error the error is recorded and the entire process is terminated
            //==================================================================================
            string sErrMsg = "";
            try
            {
                ReinitializeStaticMembers();
            }
            catch (Exception exc)
            {
                // A null InnerException contributes an empty string, so the message can be built
                // for exceptions that have no inner exception.
                sErrMsg = "Inner exception message: " + (exc.InnerException != null ? exc.InnerException.Message : "") + "\r\nException message: " + exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                //====================================================================
                //20170615:
                // Record the error message to the APOEngineNNN.log in the SysWorkDir
                //
                // The ReinitializeStaticMembers is moved out of "finally" and
                // into the "try" statement so it can be caught if it is erroring
                //====================================================================
                string sLogFilePathName = Path.Combine(AppContentBase.AOLSysWorkDir, FileNames.APOEngineNNN_EXE + ".log");
                // File.WriteAllText replaces any earlier content of that log, so only the latest
                // failure is kept. If resolving AOLSysWorkDir or writing the file throws, that
                // exception escapes instead of the one built above.
                File.WriteAllText(sLogFilePathName, sErrMsg);
                throw new Exception(sErrMsg);
            }
        }

        #region member variable for data display dictionaries
        /// <summary>
        /// Display view caches keyed by strings. ReinitializeStaticMembers empties each of these
        /// dictionaries and sets m_CompareResultsetsViewNameUView back to null.
        /// </summary>
        public static Dictionary<string, TagTableView> m_dicTagsViewNameUView = new Dictionary<string, TagTableView>();
        public static Dictionary<string, VarTableView> m_dicVariablesViewNameUView = new Dictionary<string, VarTableView>();
        public static Dictionary<string, TableView> m_dicDCRunNameUView = new Dictionary<string, TableView>();
        public static Dictionary<string, TableView> m_dicRawDataUView = new Dictionary<string, TableView>();
        public static Dictionary<string, TableView> m_dicSnapshotsUView = new Dictionary<string, TableView>();
        public static Dictionary<string, TableView> m_dicResultsetsUView = new Dictionary<string, TableView>();
        public static Dictionary<string, VarTableView> m_dicVariablesMappingViewNameUView = new Dictionary<string, VarTableView>();
        public static Dictionary<string, TableView> m_dicResultsetsVarDetailsViewNameUView = new Dictionary<string, TableView>();
        public static Dictionary<string, TableView> m_dicResultsetsTagDetailsViewNameUView = new Dictionary<string, TableView>();
        public static TableView m_CompareResultsetsViewNameUView = null;
        public static Dictionary<string, TableView> m_dicBadDataSliceTagsViewNameUView = new Dictionary<string, TableView>();
        public static Dictionary<string, TableView> m_dicPatternMatchUView = new Dictionary<string, TableView>();
        #endregion
        public static bool m_SameAvgPeriodAndNoSSD = false;
        //In HYSYS model output mode is called Estimator
        public static HashSet<int> m_HsMIDRunInRTOMode = new HashSet<int>();
        public static Dictionary<int, string> m_DicMIDModelName = new Dictionary<int, string>();
        public static AOLMessageQueue m_UIMessageQueue = new AOLMessageQueue(true, 10);
        public static DCRunInputs m_CurrentDCRunInputs = null;
        /// <summary>
        /// RemoveDCRunInputFromCache looks entries up by the upper-cased run name, so an entry must
        /// be stored under that form to be removable there.
        /// </summary>
        public static Dictionary<string, DCRunInputs> m_dicDCRunNameUDCRunInputs = new Dictionary<string, DCRunInputs>();
        public static ModelRunInput m_CurrentModelRunInputs = null;
        public static Dictionary<string, ModelRunInput> m_dicModelRunNameUModelRunInputs = new Dictionary<string, ModelRunInput>();
        public static HashSet<string> m_hsExistingDatasetName = new HashSet<string>();
        public static ProjInfo m_TheStaticProjInfo = null;
        public static ICallBackAgent m_CallBackAgent = null;

        #region member variable for engine
        public static IAOLDataServer m_DMaster = null;
        public static short m_CVTBAccess = 0;
        public static string m_fnEngine = "";

        /// <summary>
        /// Engine-side tag table keyed by TID string. FormulaOrder reads it instead of
        /// m_dicTIDTagInSsd when AOLApplicationType is EngineApp, and every TID on a formula's
        /// right-hand side must be present or the lookup throws.
        /// </summary>
        public static Dictionary<string, TagInEng> m_dicTIDTagInEng = new Dictionary<string, TagInEng>();
        public static List<string> m_lstTIDOfTagInEng = new List<string>();
        public static HashSet<int> m_hsOutputManualTagInEng = new HashSet<int>();
        public static HashSet<int> m_hsOutputFTagIndependentOfLocalTagsInEng = new HashSet<int>();
        public static List<FileCleanUpInfo> m_lstFileCleanUpInfo = new List<FileCleanUpInfo>();

        /// <summary>
        /// Explanation texts gathered by the AddExplanation overloads; GetFlagForAddingExplanation
        /// decides which of the two lists receive each text. Nothing in this class clears them.
        /// </summary>
        public static List<string> m_lstExplanationForSolutionSteadyState = new List<string>();
        public static List<string> m_lstExplanationForRampSteadyState = new List<string>();
        #endregion

        #region member variable for SSD
        /// <summary>
        /// Formula tags keyed by TID string, with m_lstFormulaTID holding the evaluation order.
        /// SortAllFormula rewrites that list in place, and the list must contain each dictionary
        /// key exactly once for the sort loop to end.
        /// </summary>
        public static Dictionary<string, FormulaTag> m_dicTIDFormulaTag = new Dictionary<string, FormulaTag>();
        public static List<string> m_lstFormulaTID = new List<string>();
        public static Dictionary<string, string> m_dicTagNameUTID = new Dictionary<string, string>();
        /// <summary>
        /// SSD-side tag table keyed by TID string and listed in order by m_lstTIDOfTagInSsd. It is
        /// read by CheckAvgSSDReferences and GetTagCfgInfoForDataServer, and by FormulaOrder
        /// outside the EngineApp type.
        /// </summary>
        public static Dictionary<string, TagInSsd> m_dicTIDTagInSsd = new Dictionary<string, TagInSsd>();
        public static List<string> m_lstTIDOfTagInSsd = new List<string>();
        /// <summary>
        /// Tags whose value, quality and character value GetAValueForDataServer reads and writes,
        /// keyed by TID string.
        /// </summary>
        public static Dictionary<string, TagCVTB> m_dicTIDTagCVTB = new Dictionary<string, TagCVTB>();
        public static List<string> m_lstTagCVTBTID = new List<string>();
        public static Dictionary<string, AOLVar> m_dicVIDVar = new Dictionary<string, AOLVar>();
        public static List<string> m_lstVID = new List<string>();
        public static List<string> m_lstSSDTagTID = new List<string>();
        public static List<string> m_lstAvgTagTID = new List<string>();
        public static List<string> m_lstHNonSSTagTID = new List<string>();
        public static List<string> m_lstTNonSSTagTID = new List<string>();
        public static List<string> m_lstSNonSSTagTID = new List<string>();
        public static string m_HO_Prt = "";
        public static string m_HR_Prt = "";
        public static string m_RO_Prt = "";
        public static string m_RR_Prt = "";
        public static string m_SO_Prt = "";
        public static string m_SR_Prt = "";
        /// <summary>
        /// Counts of non-excluded tags that SsdMethod2 found with too many bad values or no usable
        /// ones. Type 1 adds to m_NBadOpt, type 2 to m_NBadRpt, and types other than 1, 2 and 3 add
        /// to both. This class only ever increments them.
        /// </summary>
        public static short m_NBadOpt = 0;
        public static short m_NBadRpt = 0;
        public static double m_MaximumVariation = 0.0;
        public static double m_MaximumDeviation = 0.0;
        public static string m_fnSSDLog = "";
        public static string m_fnSSDLstIOLog = "";
        public static bool m_bOneRTOModelOnly = false;


        #region member variable that are in setup parameters
        /// <summary>
        /// Size limit passed to the MessageUtils size checks that run before each SSD log or
        /// list-I/O log write.
        /// </summary>
        public static int m_MaxLogFileSize = 1000000;
        /// <summary>
        /// GetAValueForDataServer writes to the SSD log only when this is at least
        /// AOLMessageLevel_3.
        /// </summary>
        public static short m_MessageLevel = 0;
        public static short m_DebugPrintLevel = 0;
        public static short m_SSDevStatFlag = 0;
        /// <summary>
        /// Ring-buffer index of the most recent trend sample; -1, also set by
        /// ReinitializeTrendIDAndCound, means no position yet. GetiPV places every window so that
        /// it ends at this slot.
        /// </summary>
        public static int m_CurrentTrendID = -1;
        public static int m_CurrentTrendCount = 0;
        /// <summary>
        /// Number of slots in the circular trend buffers. Indexes wrap from m_NumDataPoints - 1
        /// back to 0, and GetWinLen never returns more than this.
        /// </summary>
        public static int m_NumDataPoints = 20160;
        public static float[] m_arrHeavy = null;
        public static float[] m_arrLight = null;
        /// <summary>
        /// Scratch buffer that SsdMethod2 fills with a window's good values starting at index 1, so
        /// it needs at least WinLen + 1 elements. Index 0 is never written.
        /// </summary>
        public static double[] m_arrSSPV = null;
        public static float m_SSCalcFreq = 0.0f;
        /// <summary>
        /// GetWinLen divides a window length by m_SSColFreq to get a sample count.
        /// </summary>
        public static float m_SSColFreq = 0.0f;
        // The value a model variable reads as when the model has no result for it (CxsUtils).
        public static float m_NumericValueNotAvailableFloat = AOLConstants.BADVAL;
        public static short m_SSMaxBadTags = 0;
        /// <summary>
        /// The largest number of bad values a window may hold before SsdMethod2 stops scoring the
        /// tag and AddExplanation reports it.
        /// </summary>
        public static short m_SSMaxBadValues = 0;
        public static string m_CimioSmartDesc = "";
        public static string m_CimioSmartUnits = "";
        public static string m_CimioAGDesc = "";
        public static string m_CimioAGUnits = "";
        public static short m_ConnectListSize = 0;
        /// <summary>
        /// Sections keyed by ID and visited in m_lstSectionID order by ReInitSections and
        /// CalcSectionSS; each ID in the list must be a key here.
        /// </summary>
        public static Dictionary<string, SecInSsd> m_dicIDSection = new Dictionary<string, SecInSsd>();
        public static List<string> m_lstSectionID = new List<string>();
        public static short m_SSFlatLineCount = 0;
        public static short m_DisableCimio = 0;
        public static short m_TreatSuspectedAsGood = 0;
        /// <summary>
        /// Called by SetInputChangedFlag only while IsInSimulator is true, so it must be assigned
        /// before that method runs under a simulator-hosted application type.
        /// </summary>
        public static SetInputChangedFlagDelegate m_SetInputChangedFlagDelegateObj = null;
        //=========================
        //cimio extenstion's tag servers, devices, formats, sources, units
        public static string m_CurrentServer = string.Empty;
        public static string m_CurrentDevice = string.Empty;
        public static string m_CurrentFormat = string.Empty;
        public static string m_CurrentSource = string.Empty;
        public static string m_CurrentUnit = string.Empty;
        #endregion

        #endregion member variable for SSD

        #region member variables added in ASPEN
        public static bool m_bStartListFailed = false;
        public static double m_AmbientPressure = 101325.008542935;
        #endregion

        /// <summary>
        /// Setting this through AOLApplicationType also recomputes m_IsInSimulator. Assigning the
        /// field directly would leave the two out of step.
        /// </summary>
        private static AOLAppTypeEnum m_AOLApplicationType = AOLAppTypeEnum.Unknown;
        private static IAOLDCom m_theAOLDCom = null;
        private static IAOLProject m_theAOLProject = null;

        //Generic data
        private static string m_CurrentMachineName = "";
        /// <summary>
        /// Derived from m_CurrentMachineName by AppUtils.ModifyProjectName in
        /// InitializeCurrentMachineName.
        /// </summary>
        private static string m_CurrentMachineNameModified = "";
        private static string m_ProjectName = "";
        private static string m_ProjectNameModified = "";//20190204: Modify the project name with illegitimate characters, eg. removing spaces and taking away - signs as postfix or prefix
        private static string m_ProjectPath = "";
        /// <summary>
        /// Set by SetFolders to ProjectPath when both the project name and the path are non-empty,
        /// and otherwise emptied.
        /// </summary>
        private static string m_ProjectTopDir = "";
        private static string m_RunInfoDBPathName = "";

        //System workng folder related
        private static string m_AOLXeqDir = "";
        /// <summary>
        /// Lazily resolved folder caches where an empty value means not yet resolved.
        /// ReInitializeWorkDirs empties m_AOLSysWorkDir, so that folder is looked up again on the
        /// next read.
        /// </summary>
        private static string m_AOLSysWorkDir = "";
        private static string m_AOLSysWorkDirUnderProgramData = "";
        private static string m_AOLHtmlHelpRoot = "";

        //Project working folder related
        private static string m_AOLProjWorkDir = "";
        /// <summary>
        /// Built lazily from AppUtils.GetAOLSysWorkDir and emptied by ReInitializeWorkDirs.
        /// </summary>
        private static string m_InteractiveServiceCMDInitializationInProgressFilePathName = "";

        //TCP port related
        private static int m_TcpPort = 0;

        //======================================================================
        //20170514 Added "in online moode" to replace "IsInSimulator
        //Both are flags indicating the registeredd program (HSHSYS/ASPEN/Engneering Studio)
        //are running in online mode or not
        //======================================================================
        private static bool m_IsInSimulator = false;
        /// <summary>
        /// Changed only through IsInOnlineMode; unlike m_IsInSimulator, it is not derived from the
        /// application type.
        /// </summary>
        private static bool m_IsInOnlineMode = false;
        public static System.Data.OleDb.OleDbConnection m_cnRunInfoDB = null;

        //===========================
        // Task related
        //===========================
        private static bool m_StopTask = false;

        //===========================
        // Process ID
        //===========================
        private static int m_ProcessID = 0;

        //================================
        // USER/account details
        //================================
        private static string m_UserAccount = "";
        /// <summary>
        /// SetUserProfileInfo fills these two as a pair, so reading either getter fills both.
        /// </summary>
        private static string m_UserProfileWithDirectorySeparator = "";
        private static string m_UserProfilePrefixWithDirectorySeparator = "";

        /// <summary>
        /// Reads the current Windows identity name once, trims it and caches it; an empty or
        /// whitespace-only cache triggers a new lookup. A failed lookup throws with the routine
        /// name appended, so callers never silently receive an empty account.
        /// </summary>
        public static string UserAccount
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    if (string.IsNullOrWhiteSpace(m_UserAccount))
                    {
                        // WindowsIdentity.GetCurrent returns the identity the thread is
                        // impersonating, if any, and otherwise the process identity.
                        m_UserAccount = WindowsIdentity.GetCurrent().Name.Trim();
                        if (sErrMsg != "") goto L0;
                    }
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }
            L0:
                //==================================================================================
                //20170613
                //If errored in the "try" clause, The routine name is appended, then the exception
                //is raised, and the property returns ""
                //This avoid the dependency on the caller to check if there is error and deal with it
                //==================================================================================
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }

                return m_UserAccount;
            }
        }

        public static string UserProfileWithDirectorySeparator
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    // Either profile getter calls SetUserProfileInfo, which sets both values, so
                    // the other getter later finds its cache already filled.
                    if (string.IsNullOrWhiteSpace(m_UserProfileWithDirectorySeparator))
                    {
                        sErrMsg = SetUserProfileInfo();
                        if (sErrMsg != "") goto L0;
                    }
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }
            L0:
                //==================================================================================
                //20170613
                //If errored in the "try" clause, The routine name is appended, then the exception
                //is raised, and the property returns ""
                //This avoid the dependency on the caller to check if there is error and deal with it
                //==================================================================================
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }

                return m_UserProfileWithDirectorySeparator;
            }
        }

        public static string UserProfilePrefixWithDirectorySeparator
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    if (string.IsNullOrWhiteSpace(m_UserProfilePrefixWithDirectorySeparator))
                    {
                        sErrMsg = SetUserProfileInfo();
                        if (sErrMsg != "") goto L0;
                    }
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }
            L0:
                //==================================================================================
                //20170613
                //If errored in the "try" clause, The routine name is appended, then the exception
                //is raised, and the property returns ""
                //This avoid the dependency on the caller to check if there is error and deal with it
                //==================================================================================
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }

                return m_UserProfilePrefixWithDirectorySeparator;
            }
        }

        /// <summary>
        /// Fetches both profile strings from EnvUtils.GetUserProfileInfo and stores them only when
        /// it reports no error. A failure therefore leaves both caches as they were so the getters
        /// can retry. Returns the error text with the routine name appended.
        /// </summary>
        private static string SetUserProfileInfo()
        {
            string sErrMsg = "";
            try
            {
                string sUserProfileWithDirectorySeparator, sUserProfilePrefixWithDirectorySeparator;
                sErrMsg = EnvUtils.GetUserProfileInfo(out sUserProfileWithDirectorySeparator, out sUserProfilePrefixWithDirectorySeparator);
                if (sErrMsg != "") goto L0;
                m_UserProfileWithDirectorySeparator = sUserProfileWithDirectorySeparator;
                m_UserProfilePrefixWithDirectorySeparator = sUserProfilePrefixWithDirectorySeparator;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        private static AOLServiceRunnerEnum m_AOLServiceType = AOLServiceRunnerEnum.RealService;
        public static AOLServiceRunnerEnum AOLServiceType
        {
            get
            {
                return m_AOLServiceType;
            }
            set
            {
                string sErrMsg = "";
                try
                {
                    m_AOLServiceType = value;
                    // Storing the new type also empties the cached project and system work folders
                    // and the in-progress file path, so their next reads resolve them again. A
                    // failure here is rethrown from the setter.
                    sErrMsg = ReInitializeWorkDirs();
                    if (sErrMsg != "") goto L0;
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }

                L0:
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }
            }
        }

        /// <summary>
        /// Looks up the machine name on first use, then resets per-project state to empty. That
        /// covers the current server, device, format, source and unit strings, the COM and project
        /// handles, the project name and path, and every view and run-input cache. The tag, formula
        /// and section collections are not touched here. Any failure is rethrown with the routine
        /// name appended.
        /// </summary>
        public static void ReinitializeStaticMembers()
        {
            string sErrMsg = "";
            try
            {
                // This runs first, so a failing host-name lookup aborts the reset before any cache
                // has been cleared.
                InitializeCurrentMachineName();
                m_CurrentServer = string.Empty;
                m_CurrentDevice = string.Empty;
                m_CurrentFormat = string.Empty;
                m_CurrentSource = string.Empty;
                m_CurrentUnit = string.Empty;
                //=================================
                //20170515:
                //Reinitialize some members of AppContentBase
                theAOLProject = null;
                theAOLDCom = null;
                // Each of these setters runs SetFolders. With the name already empty, the first
                // call clears ProjectTopDir, ProjectNameModified and RunInfoDBPathName, and the
                // second call clears them again.
                ProjectName = "";
                ProjectPath = "";
                m_dicDCRunNameUDCRunInputs.Clear();
                m_dicModelRunNameUModelRunInputs.Clear();
                m_dicTagsViewNameUView.Clear();
                m_dicVariablesViewNameUView.Clear();
                m_dicDCRunNameUView.Clear();
                m_dicRawDataUView.Clear();
                m_dicSnapshotsUView.Clear();
                m_dicResultsetsUView.Clear();
                m_dicVariablesMappingViewNameUView.Clear();
                m_dicResultsetsVarDetailsViewNameUView.Clear();
                m_dicResultsetsTagDetailsViewNameUView.Clear();//20170111 added
                m_CompareResultsetsViewNameUView = null;
                m_dicBadDataSliceTagsViewNameUView.Clear();//20170111 added
                m_dicPatternMatchUView.Clear();//20170106 added
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }

        /// <summary>
        /// Plain holder with no side effects; ReinitializeStaticMembers sets it back to null.
        /// </summary>
        public static IAOLDCom theAOLDCom
        {
            get
            {
                return m_theAOLDCom;
            }
            set
            {
                m_theAOLDCom = value;
            }
        }

        public static IAOLProject theAOLProject
        {
            get
            {
                return m_theAOLProject;
            }
            set
            {
                m_theAOLProject = value;
            }
        }

        /// <summary>
        /// Runs its lookups only while the cached name is empty, so the host name is fetched once
        /// per process. The second step derives m_CurrentMachineNameModified through
        /// AppUtils.ModifyProjectName, the same routine SetFolders applies to the project name.
        /// There is no try block, so errors are thrown directly with the routine name appended.
        /// </summary>
        private static void InitializeCurrentMachineName()
        {
            string sErrMsg = "";
            if (m_CurrentMachineName.Length == 0)
            {
                sErrMsg = NetUtils.GetLocalHostName(out m_CurrentMachineName, true);//params change, indicating this is not GetLocalIPV4
                if (sErrMsg.Length > 0)
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }

                sErrMsg = AppUtils.ModifyProjectName(AppContentBase.m_CurrentMachineName, out m_CurrentMachineNameModified);
                if (sErrMsg.Length > 0)
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }
            }
        }

        /// <summary>
        /// Both machine-name getters run InitializeCurrentMachineName, so the first read of either
        /// one performs the lookup and may throw.
        /// </summary>
        public static string CurrentMachineName
        {
            get
            {
                InitializeCurrentMachineName();
                return m_CurrentMachineName;
            }
        }

        public static string CurrentMachineNameModified
        {
            get
            {
                InitializeCurrentMachineName();
                return m_CurrentMachineNameModified;
            }
        }

        /// <summary>
        /// The setter trims the value, so a null value throws at Trim, and then reruns SetFolders.
        /// SetFolders derives folders only when both the name and the path are non-empty.
        /// </summary>
        public static string ProjectName
        {
            get
            {
                return m_ProjectName;
            }
            set
            {
                m_ProjectName = value.Trim();
                SetFolders();
            }
        }

        /// <summary>
        /// Unlike ProjectName, the path is stored untrimmed before SetFolders runs. Both properties
        /// must be set, in either order, before ProjectTopDir and RunInfoDBPathName are filled.
        /// </summary>
        public static string ProjectPath
        {
            get
            {
                return m_ProjectPath;
            }
            set
            {
                m_ProjectPath = value;
                SetFolders();
            }
        }

        //20190204: Modify the project name with illegitimate characters, eg. removing spaces and taking away - signs as postfix or prefix
        public static string ProjectNameModified
        {
            get
            {
                return m_ProjectNameModified;
            }
        }

        public static string ProjectTopDir
        {
            get
            {
                return m_ProjectTopDir;
            }
        }

        public static string RunInfoDBPathName
        {
            get
            {
                return m_RunInfoDBPathName;
            }
        }

        /// <summary>
        /// Derives three values from the current name and path: the top folder is ProjectPath
        /// itself, the run-info database path is FileNames.RunInfoDataFileName inside it, and
        /// ProjectNameModified comes from AppUtils.ModifyProjectName. If either input is empty, all
        /// three are emptied. Errors are rethrown with the routine name appended.
        /// </summary>
        private static void SetFolders()
        {
            string sErrMsg = "";
            try
            {
                if (m_ProjectName.Length > 0 && m_ProjectPath.Length > 0)
                {
                    m_ProjectTopDir = m_ProjectPath;
                    m_RunInfoDBPathName = Path.Combine(ProjectTopDir, FileNames.RunInfoDataFileName);
                    sErrMsg = AppUtils.ModifyProjectName(AppContentBase.ProjectName, out m_ProjectNameModified);
                    if (sErrMsg != "") goto L0;
                }
                else
                {
                    m_ProjectNameModified = "";
                    m_ProjectTopDir = "";
                    m_RunInfoDBPathName = "";
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }

        /// <summary>
        /// Resolved once through AppUtils.GetAOLXeqDir. An error or a blank result throws, and only
        /// a non-empty value lets later reads skip the lookup. ReInitializeWorkDirs does not empty
        /// this cache.
        /// </summary>
        public static string AOLXeqDir
        {
            get
            {
                string sErrMsg = "";
                if (m_AOLXeqDir.Length == 0)
                {
                    sErrMsg = AppUtils.GetAOLXeqDir(out m_AOLXeqDir);
                    if (sErrMsg.Length > 0)
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }

                    if (m_AOLXeqDir.Length == 0)
                    {
                        sErrMsg = Resources.RetrievedAspenOnLineExecutableFolderNameIsBlank
                            + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                }

                return m_AOLXeqDir;
            }
        }

        /// <summary>
        /// Resolved through AppUtils.GetAOLSysWorkDir into a local and cached only when non-empty,
        /// so a failed or blank lookup throws and is retried on the next read. The setter overrides
        /// the cache, and assigning an empty string makes the next read resolve the folder again.
        /// </summary>
        public static string AOLSysWorkDir
        {
            get
            {
                string sErrMsg = "";
                string sAOLSysWorkDir = "";
                if (m_AOLSysWorkDir.Length == 0)
                {
                    sErrMsg = AppUtils.GetAOLSysWorkDir(out sAOLSysWorkDir);
                    if (sErrMsg.Length > 0)
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }

                    if (sAOLSysWorkDir.Length == 0)
                    {
                        sErrMsg = Resources.RetrievedAspenOnLineSystemWorkingFolderIsBlank
                            + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                    m_AOLSysWorkDir = sAOLSysWorkDir;
                }

                return m_AOLSysWorkDir;
            }
            set
            {
                m_AOLSysWorkDir = value;
            }
        }

        /// <summary>
        /// Wrapper around AOLSysWorkDir that does not throw. The folder comes back through the out
        /// parameter, left empty on failure, and the getter's message is returned with this
        /// routine's name appended after its own.
        /// </summary>
        public static string GetAOLSysWorkDir(out string sAOLSysWorkDir)
        {
            string sErrMsg = "";

            sAOLSysWorkDir = "";
            try
            {
                sAOLSysWorkDir = AOLSysWorkDir;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Same lazy pattern as AOLSysWorkDir, but cached separately and not emptied by
        /// ReInitializeWorkDirs, so once resolved it keeps its value until something assigns it
        /// through the setter.
        /// </summary>
        public static string AOLSysWorkDirUnderProgramData
        {
            get
            {
                string sErrMsg = "";
                string sAOLSysWorkDirUnderProgramData = "";
                if (m_AOLSysWorkDirUnderProgramData.Length == 0)
                {
                    sErrMsg = AppUtils.GetAOLSysWorkDirUnderProgramData(out sAOLSysWorkDirUnderProgramData);
                    if (sErrMsg.Length > 0)
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }

                    if (sAOLSysWorkDirUnderProgramData.Length == 0)
                    {
                        sErrMsg = Resources.RetrievedAspenOnLineSystemWorkingFolderIsBlank
                            + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                    m_AOLSysWorkDirUnderProgramData = sAOLSysWorkDirUnderProgramData;
                }

                return m_AOLSysWorkDirUnderProgramData;
            }
            set
            {
                m_AOLSysWorkDirUnderProgramData = value;
            }
        }

        /// <summary>
        /// Wrapper around AOLHtmlHelpRoot that does not throw; it returns the folder through the
        /// out parameter and any failure as text.
        /// </summary>
        public static string GetAOLHtmlHelpRoot(out string sHtmlHelpRoot)
        {
            string sErrMsg = "";

            sHtmlHelpRoot = "";
            try
            {
                sHtmlHelpRoot = AOLHtmlHelpRoot;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Resolved once through AppUtils.GetAOLHtmlHelpRoot and cached when non-empty. There is no
        /// setter and nothing here empties it, so a resolved value lasts for the rest of the
        /// process.
        /// </summary>
        public static string AOLHtmlHelpRoot
        {
            get
            {
                string sErrMsg = "";
                string sAOLHtmlHelpRoot = "";
                if (m_AOLHtmlHelpRoot.Length == 0)
                {
                    sErrMsg = AppUtils.GetAOLHtmlHelpRoot(out sAOLHtmlHelpRoot);
                    if (sErrMsg.Length > 0)
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }

                    if (sAOLHtmlHelpRoot.Length == 0)
                    {
                        sErrMsg = Resources.RetrievedAspenOnLineSystemWorkingFolderIsBlank
                            + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                    m_AOLHtmlHelpRoot = sAOLHtmlHelpRoot;
                }

                return m_AOLHtmlHelpRoot;
            }
        }

        /// <summary>
        /// Default project folder, resolved lazily like AOLSysWorkDir and emptied by
        /// ReInitializeWorkDirs. A blank lookup throws with its own message.
        /// </summary>
        public static string AOLProjWorkDir
        {
            get
            {
                string sErrMsg = "";
                string sAOLProjWorkDir = "";
                if (m_AOLProjWorkDir.Length == 0)
                {
                    sErrMsg = AppUtils.GetAOLProjWorkDir(out sAOLProjWorkDir);
                    if (sErrMsg.Length > 0)
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }

                    if (sAOLProjWorkDir.Length == 0)
                    {
                        sErrMsg = Resources.RetrievedAspenOnLineDefaultProjectFolderIsBlank +
                        "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                    m_AOLProjWorkDir = sAOLProjWorkDir;
                }

                return m_AOLProjWorkDir;
            }
            set
            {
                m_AOLProjWorkDir = value;
            }
        }

        /// <summary>
        /// Built from AppUtils.GetAOLSysWorkDir, not from the AOLSysWorkDir property, so a folder
        /// assigned through that property's setter is not used here. An empty folder is not
        /// checked, and Path.Combine would then give just the file name. The value is cached until
        /// ReInitializeWorkDirs empties it.
        /// </summary>
        public static string InteractiveServiceCMDInitializationInProgressFilePathName
        {
            get
            {
                string sErrMsg = "";
                try
                {
                    if (string.IsNullOrEmpty(m_InteractiveServiceCMDInitializationInProgressFilePathName))
                    {
                        string sAOLSysWorkDir;
                        sErrMsg = AppUtils.GetAOLSysWorkDir(out sAOLSysWorkDir);
                        if (sErrMsg != "") goto L0;
                        m_InteractiveServiceCMDInitializationInProgressFilePathName = Path.Combine(sAOLSysWorkDir, "InteractiveServiceCMDInitializationInProgress.txt");
                    }
                }
                catch (Exception exc)
                {
                    sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
                }

            L0:
                if (sErrMsg != "")
                {
                    sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrMsg);
                }

                return m_InteractiveServiceCMDInitializationInProgressFilePathName;
            }
        }

        /// <summary>
        /// Empties three caches, the project work folder, the system work folder and the
        /// in-progress file path, so their getters look them up again. The executable folder, help
        /// root, ProgramData folder and stop-file path keep their cached values. The try block
        /// holds only field assignments, so the returned string comes back empty.
        /// </summary>
        public static string ReInitializeWorkDirs()//20170825: Added to resolve such errors: aspenone run with real service in hysys, invisible service in aspen plus, if error message
        {
            string sErrMsg = "";
            try
            {
                m_AOLProjWorkDir = "";
                m_AOLSysWorkDir = "";
                m_InteractiveServiceCMDInitializationInProgressFilePathName = "";
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Wrapper around AOLProjWorkDir that does not throw; it returns the folder through the out
        /// parameter, left empty on failure, and the error as text.
        /// </summary>
        public static string GetAOLProjWorkDir(out string sAOLProjWorkDir)
        {
            string sErrMsg = "";

            sAOLProjWorkDir = "";
            try
            {
                sAOLProjWorkDir = AOLProjWorkDir;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// A zero port means not loaded. It is fetched once through AppUtils.GetAOLTcpPort, and a
        /// lookup that errors or still yields 0 throws with AppUtils.ProductFullName in the
        /// message. A non-zero port is cached for the rest of the process.
        /// </summary>
        public static int TcpPort
        {
            get
            {
                string sErrMsg = "";
                if (m_TcpPort == 0)
                {
                    sErrMsg = AppUtils.GetAOLTcpPort(out m_TcpPort);
                    if (sErrMsg != "")
                    {
                        sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                    if (m_TcpPort == 0)
                    {
                        sErrMsg = string.Format(Resources.RetrievedTCPPortNumberForIsZero0, AppUtils.ProductFullName)
                            + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                        throw new Exception(sErrMsg);
                    }
                }

                return m_TcpPort;
            }
        }

        public static AOLAppTypeEnum AOLApplicationType
        {
            get
            {
                return m_AOLApplicationType;
            }
            set
            {
                m_AOLApplicationType = value;
                // m_IsInSimulator becomes true only for the two simulator-hosted application types
                // tested here, and false for every other type, including Unknown.
                m_IsInSimulator = m_AOLApplicationType == AOLAppTypeEnum.InAspenPlus || m_AOLApplicationType == AOLAppTypeEnum.InHYSYS;
            }
        }

        /// <summary>
        /// Read-only; it changes only when AOLApplicationType is assigned.
        /// </summary>
        public static bool IsInSimulator
        {
            get
            {
                return m_IsInSimulator;
            }
        }

        public static bool IsInOnlineMode
        {
            get
            {
                return m_IsInOnlineMode;
            }
            set
            {
                m_IsInOnlineMode = value;
            }
        }

        public static bool StopTask
        {
            get
            {
                return m_StopTask;
            }
            set
            {
                m_StopTask = value;
            }
        }

        public static int ProcessID
        {
            get
            {
                return m_ProcessID;
            }
            set
            {
                m_ProcessID = value;
            }
        }

        #region ported from HYSYS ApplicationData

        /// <summary>
        /// Does nothing outside the simulator-hosted types. Inside them it calls
        /// m_SetInputChangedFlagDelegateObj and returns the delegate's error text. An unassigned
        /// delegate raises a NullReferenceException, which is caught and returned as the message
        /// rather than thrown.
        /// </summary>
        public static string SetInputChangedFlag()
        {
            string sErrMsg = "";
            try
            {
                if (IsInSimulator)
                {
                    sErrMsg = m_SetInputChangedFlagDelegateObj();
                    if (sErrMsg != "") goto L0;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Applies a first-order exponential filter to the last iWinLen samples of the ring buffers
        /// arrPV and arrQual. The window, oldest to newest, is written into arrFilteredPV from
        /// index 0, so that array must hold at least iWinLen elements. GetiPV locates the window so
        /// that it ends at m_CurrentTrendID. Errors are rethrown with the routine name appended.
        /// </summary>
        public static void SsdFilter(ref float[] arrPV, ref short[] arrQual, ref double rFilter,
            ref float[] arrFilteredPV, int iWinLen)
        {
            string sErrMsg = "";
            float rPastPV = 0.0f;
            try
            {
                // rFilter is passed by ref, so clamping it into 0.01..1.0 also changes the
                // caller's value. At 1.0 the output equals the raw input; at 0.01 each new sample
                // moves the output by only 1% of the gap.
                if (rFilter > 1.0) rFilter = 1.0;
                if (rFilter < 0.01) rFilter = 0.01;
                // GetiPV returns the slot just before the window, which is why both loops
                // increment the index before reading.
                int iStartPV = GetiPV(iWinLen);
                int iDataCount = -1;
                int k;
                // Seed loop: raw samples are copied unchanged until the first one above -9999 with
                // quality 0, 2 or 8, whose value becomes the filter's starting point. If no sample
                // qualifies, this loop copies the whole window and the filtering loop below never
                // runs.
                for (k = 0; k < iWinLen; k++)
                {
                    iStartPV++;
                    if (iStartPV == m_NumDataPoints)
                    {
                        iStartPV = 0;
                    }
                    iDataCount++;
                    arrFilteredPV[iDataCount] = arrPV[iStartPV];
                    if (arrPV[iStartPV] > -9999.0f)
                        if (arrQual[iStartPV] == 0 || arrQual[iStartPV] == 2 || arrQual[iStartPV] == 8)
                        {
                            rPastPV = arrPV[iStartPV];
                            break;
                        }
                }

                // Filtering loop: each later sample above -9999 becomes pv*f + past*(1 - f), which
                // then becomes the new past value. For example, f = 0.25, past = 10 and pv = 14
                // give 3.5 + 7.5 = 11. Samples at or below -9999 are copied raw and leave the past
                // value unchanged. This loop does not look at quality.
                for (k = iDataCount + 1; k < iWinLen; k++)
                {
                    // Written differently from the seed loop's wrap but with the same effect:
                    // after the last slot the index goes back to 0.
                    if (iStartPV == m_NumDataPoints - 1)
                    {
                        iStartPV = -1;
                    }
                    iStartPV++;
                    if (arrPV[iStartPV] > -9999.0f)
                    {
                        arrFilteredPV[k] = (float)((arrPV[iStartPV] * rFilter) + (rPastPV * (1.0 - rFilter)));
                        rPastPV = arrFilteredPV[k];
                    }
                    else
                    {
                        arrFilteredPV[k] = arrPV[iStartPV];
                    }
                    // Stops once the output index reaches m_NumDataPoints - 1, so when iWinLen is
                    // larger than the buffer, outputs beyond that point are not written.
                    if (k == m_NumDataPoints - 1) break;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }

        //32.0.0.256: Change to public to access from SimulationDialog.cs
        public static int GetiPV(int iWinLen)
        {
            string sErrMsg = "";
            int iPV1 = 0;
            try
            {
                // Returns the slot just before an iWinLen-long window that ends at
                // m_CurrentTrendID, wrapping below zero. With 20160 slots, trend ID 5 and window
                // 10, it gives 20160 - 5 = 20155, so callers read 20156..20159 and then 0..5. With
                // trend ID 100 it gives 90 and callers read 91..100. At trend ID -1 the window
                // covers the last iWinLen slots.
                if (m_CurrentTrendID < iWinLen)
                    iPV1 = m_NumDataPoints - (iWinLen - m_CurrentTrendID);
                else
                    iPV1 = m_CurrentTrendID - iWinLen;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
            return iPV1;
        }

        //32.0.0.256: Change to public to access from SimulationDialog.cs
        public static int GetWinLen(int iWinLen)
        {
            string sErrMsg = "";
            int iSampleCount = 0;
            try
            {
                // Turns a window length into a sample count by dividing by m_SSColFreq and
                // truncating. For example, 600 / 60 gives 10, while 30 / 60 gives 0, which is
                // raised to the minimum of 1. The count is then capped at m_NumDataPoints, so with
                // the default 20160 slots a window never spans more than the whole buffer.
                iSampleCount = (int)(iWinLen / m_SSColFreq);
                if (iSampleCount < 1) iSampleCount = 1;
                if (iSampleCount > 0)
                {
                    iSampleCount = m_NumDataPoints > iSampleCount ? iSampleCount : m_NumDataPoints;
                }
                else
                {
                    iSampleCount = m_NumDataPoints;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return iSampleCount;
        }

        /// <summary>
        /// Scores how steady a tag is over the last WinLen ring-buffer samples. Too many bad
        /// samples, or no good ones, ends the check early with iDevQual 6 and updates the bad-tag
        /// counters and explanations. Otherwise it compares the sum of squared successive
        /// differences with the sum of squared deviations from the mean. That comparison, through
        /// m_arrCon95, sets rSsDev, iDevQual, the steady-state flags and rMinTol. Exceptions are
        /// rethrown with the routine name appended.
        /// </summary>
        public static void SsdMethod2(string sTagName, ref SecInSsd xSec, bool bExcluded, ref float[] rPV, ref short[] Qual, short iSsdType, ref float rSsDev,
            ref double rDevTol, ref double rMinTol, ref string OutStatus, int WinLen, ref short NBad, ref float iDevQual)
        {
            string sErrMsg = "";
            try
            {
                double rPast, rSumOfDiffSq, rSumOfPVSq, rPVStd;
                double rConsPVChange, rRatio;
                short iNumGoodData, Nm;
                int k;
                int kPv;
                kPv = GetiPV(WinLen);
                // Outputs are reset first, so an early exit still returns NBad, rSsDev 0 and
                // OutStatus "G". OutStatus is not changed anywhere else in this method.
                NBad = 0;
                rSsDev = 0.0f;
                OutStatus = "G";
                iNumGoodData = 0;
                rPast = 0.0;
                for (k = 0; k < WinLen; k++)
                {
                    kPv++;
                    if (kPv == m_NumDataPoints)
                    {
                        kPv = 0;
                    }
                    // Only quality 0 and 2 count as good here; quality 8, which SsdFilter accepts,
                    // is counted as bad.
                    if (rPV[kPv] > -9999.0f)
                    {
                        if (Qual[kPv] == 0 || Qual[kPv] == 2)
                        {
                            iNumGoodData++;
                            // iNumGoodData is incremented before use, so good values occupy
                            // m_arrSSPV[1..iNumGoodData], which is the range the later loops read.
                            m_arrSSPV[iNumGoodData] = rPV[kPv];
                            rPast += m_arrSSPV[iNumGoodData];
                        }
                        else
                        {
                            NBad++;
                        }
                    }
                    else
                    {
                        NBad++;
                    }
                }

                // Early exit, which raises no exception and only sets iDevQual to 6. Type 1
                // updates the Opt counters and explanations, type 2 the Rpt ones, type 3 neither,
                // and any other type both. bExcluded skips the global counters and explanations,
                // but the section counters on xSec are still incremented.
                if (NBad > m_SSMaxBadValues || iNumGoodData < 1)
                {
                    iDevQual = 6;
                    if (iSsdType == 1)
                    {
                        if (!bExcluded)
                        {
                            m_NBadOpt += 1;
                            // If AddExplanation returns an error, the jump to L0 throws it with
                            // this routine's name appended.
                            sErrMsg = AddExplanation(iSsdType, sTagName, NBad, iNumGoodData);
                            if (sErrMsg != "") goto L0;
                        }
                        if (xSec != null)
                        {
                            xSec.IncrBadOpt();
                        }
                    }
                    else if (iSsdType == 2)
                    {
                        if (!bExcluded)
                        {
                            m_NBadRpt += 1;
                            sErrMsg = AddExplanation(iSsdType, sTagName, NBad, iNumGoodData);
                            if (sErrMsg != "") goto L0;
                        }
                        if (xSec != null)
                        {
                            xSec.IncrBadRpt();
                        }
                    }
                    else if (iSsdType != 3)
                    {
                        if (!bExcluded)
                        {
                            m_NBadOpt += 1;
                            m_NBadRpt += 1;
                            sErrMsg = AddExplanation(iSsdType, sTagName, NBad, iNumGoodData);
                            if (sErrMsg != "") goto L0;
                        }

                        if (xSec != null)
                        {
                            xSec.IncrBadOpt();
                            xSec.IncrBadRpt();
                        }
                    }
                    // sErrMsg is empty on this path, so L0 simply returns.
                    goto L0;
                }

                // Scales values down by powers of ten until the scaled mean is at most 100, or the
                // factor gets to about 1e-10. A mean of 4500, for example, gets factor 0.01 and
                // scaled mean 45. Both sums and the rDevTol floor are scaled by the same factor
                // squared, so their ratio is unchanged; only the fixed 0.0001 thresholds see
                // scaled sums. A negative mean never exceeds 100 and keeps factor 1.
                rRatio = 1.0;
                while (true)
                {
                    if ((rPast / iNumGoodData * rRatio > 100.0) && rRatio > 1.0E-10)
                    {
                        rRatio *= 0.1;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                // rSumOfPVSq becomes the sum of squares minus the squared sum divided by n, which
                // is the sum of squared deviations from the mean. For values 10, 12, 11, 13 with
                // factor 1, that is 534 - 46^2/4 = 534 - 529 = 5.
                rSumOfPVSq = 0.0;
                for (k = 1; k <= iNumGoodData; k++)
                {
                    double rtmp = m_arrSSPV[k] * rRatio;
                    rSumOfPVSq += (rtmp * rtmp);
                }
                double rtmp1 = rPast * rRatio;
                rSumOfPVSq -= (rtmp1 * rtmp1 / iNumGoodData);
                // Sum of squared changes between consecutive good samples in collection order,
                // with bad samples skipped. For 10, 12, 11, 13 the steps 2, -1 and 2 give 4 + 1 +
                // 4 = 9.
                rSumOfDiffSq = 0;
                for (k = 1; k <= iNumGoodData - 1; k++)
                {
                    rtmp1 = (m_arrSSPV[k + 1] - m_arrSSPV[k]) * rRatio;
                    rSumOfDiffSq += rtmp1 * rtmp1;
                }

                // Floors the difference sum at the value it would have if every step changed by
                // exactly rDevTol, so smaller changes cannot push the ratio lower. With rDevTol
                // 0.5 and four values the floor is 0.25 * 3 = 0.75, which is below 9, so 9 is
                // kept.
                rConsPVChange = rDevTol * rDevTol * (iNumGoodData - 1) * rRatio * rRatio;
                if (rConsPVChange > rSumOfDiffSq)
                {
                    rSumOfDiffSq = rConsPVChange;
                }
                // Caps the table index, so windows with more than 60 good samples all use
                // m_arrCon95[59], and the table must hold at least 60 entries.
                if (iNumGoodData > 60)
                {
                    Nm = 60;
                }
                else
                {
                    Nm = iNumGoodData;
                }
                // If either sum is near zero, rPVStd takes the table value itself, so rSsDev comes
                // out as 0 below and is then replaced by -1e20. Otherwise rPVStd is the difference
                // sum divided by the deviation sum, 9 / 5 = 1.8 in the example above.
                if (Math.Abs(rSumOfPVSq) > 0.0001)
                {
                    if (Math.Abs(rSumOfDiffSq) < 0.0001)
                    {
                        rPVStd = AOLConstants.m_arrCon95[Nm - 1];
                    }
                    else
                    {
                        rPVStd = rSumOfDiffSq / rSumOfPVSq;
                    }
                }
                else
                {
                    rPVStd = AOLConstants.m_arrCon95[Nm - 1];
                }
                // rSsDev is positive exactly when the ratio is below m_arrCon95[Nm - 1]; the
                // difference is scaled by 100 / 1.5814.
                rSsDev = (float)((AOLConstants.m_arrCon95[Nm - 1] - rPVStd) * 100.0 / 1.5814);
                iDevQual = 1;
                rMinTol = 0.0;
                // A positive deviation sets iDevQual to 2 and clears the steady-state values for
                // the type, using the same type rules as the early exit. bExcluded protects only
                // the global values, not the section's rOptSS and rRampSS.
                if (rSsDev > 0.0f)
                {
                    iDevQual = 2;
                    if (iSsdType == 1)
                    {
                        if (!bExcluded)
                        {
                            m_SteadyState = 0.0f;
                        }
                        if (xSec != null)
                        {
                            xSec.rOptSS = 0.0f;//WonderWareFB not ported yet
                        }
                    }
                    else if (iSsdType == 2)
                    {
                        if (!bExcluded)
                        {
                            m_RampSS = 0.0f;
                        }
                        if (xSec != null)
                        {
                            xSec.rRampSS = 0.0f;//WonderWareFB not ported yet
                        }
                    }
                    else if (iSsdType != 3)
                    {
                        if (!bExcluded)
                        {
                            m_SteadyState = 0.0f;
                            m_RampSS = 0.0f;
                        }
                        if (xSec != null)
                        {
                            xSec.rOptSS = 0.0f;
                            xSec.rRampSS = 0.0f; //WonderWareFB not ported yet
                        }
                    }
                }
                else if (rSsDev == 0.0f)
                {
                    // An exact zero is replaced by -1e20, and iDevQual stays 1.
                    rSsDev = -1.0E+20f;
                }
                // rMinTol is the square root of the table value times the unscaled sample
                // variance, where dividing by the factor squared undoes the scaling. It stays 0
                // when there are five or fewer good samples.
                if (iNumGoodData > 5)
                {
                    rMinTol = Math.Sqrt(Math.Abs(AOLConstants.m_arrCon95[Nm - 1] * rSumOfPVSq / ((iNumGoodData - 1) * rRatio * rRatio)));
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }

        /// <summary>
        /// Used by SsdMethod2's early exit. It adds one text when the bad count exceeds
        /// m_SSMaxBadValues and another when there are no usable values, so a tag can get both. The
        /// routing flags are fetched before either text is built.
        /// </summary>
        public static string AddExplanation(short iSSType, string sTagName, short nNumberOfBadValues, short nNumberOfUsableValues)
        {
            string sErrMsg = "";
            try
            {
                string sWord;
                bool bAddToSolution, bAddToRamp;
                sErrMsg = GetFlagForAddingExplanation(iSSType, out bAddToSolution, out bAddToRamp);
                if (sErrMsg != "") goto L0;
                if (nNumberOfBadValues > m_SSMaxBadValues)
                {
                    sWord = L10nUtils.GetString("NumberOfBadValuesExceedsMaximumAllowed",
                                    sTagName, nNumberOfBadValues.ToString(AOLConstants.Culture_enUS), m_SSMaxBadValues.ToString(AOLConstants.Culture_enUS));
                    if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                    if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
                }
                if (nNumberOfUsableValues < 1)
                {
                    sWord = string.Format(Resources.NoUsableValue, sTagName);
                    if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                    if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Variant for the bad count alone. It adds nothing unless nNumberOfBadValues exceeds
        /// m_SSMaxBadValues, and only in that case asks GetFlagForAddingExplanation where to put
        /// the text.
        /// </summary>
        public static string AddExplanation(short iSSType, string sTagName, short nNumberOfBadValues)
        {
            string sErrMsg = "";
            try
            {
                if (nNumberOfBadValues > m_SSMaxBadValues)
                {
                    string sWord = L10nUtils.GetString("NumberOfBadValuesExceedsMaximumAllowed",
                                    sTagName, nNumberOfBadValues.ToString(AOLConstants.Culture_enUS), m_SSMaxBadValues.ToString(AOLConstants.Culture_enUS));
                    bool bAddToSolution, bAddToRamp;
                    sErrMsg = GetFlagForAddingExplanation(iSSType, out bAddToSolution, out bAddToRamp);
                    if (sErrMsg != "") goto L0;

                    if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                    if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Always builds one deviation text, with numbers formatted through
        /// AOLConstants.Culture_enUS; GetFlagForAddingExplanation decides which lists receive it.
        /// </summary>
        public static string AddExplanation(short iSSType, string sTagName, float fDeviation, double dSSTol)
        {
            string sErrMsg = "";
            try
            {
                string sWord = L10nUtils.GetString("DeviationExceedsMaximumAllowed",
                                sTagName, fDeviation.ToString(AOLConstants.Culture_enUS), dSSTol.ToString(AOLConstants.Culture_enUS));
                bool bAddToSolution, bAddToRamp;
                sErrMsg = GetFlagForAddingExplanation(iSSType, out bAddToSolution, out bAddToRamp);
                if (sErrMsg != "") goto L0;
                if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Like the previous overload, but with a single deviation value and a different localized
        /// text key.
        /// </summary>
        public static string AddExplanation(short iSSType, string sTagName, float fSSDev)
        {
            string sErrMsg = "";
            try
            {
                string sWord = L10nUtils.GetString("DeviationExceedsTheMaximumBy",
                                sTagName, fSSDev.ToString(AOLConstants.Culture_enUS));
                bool bAddToSolution, bAddToRamp;
                sErrMsg = GetFlagForAddingExplanation(iSSType, out bAddToSolution, out bAddToRamp);
                if (sErrMsg != "") goto L0;
                if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Trend-variation text. The tag name comes last in this parameter list, which keeps the
        /// signature (short, float, double, string) distinct from the (short, string, float,
        /// double) overload.
        /// </summary>
        public static string AddExplanation(short iSSType, float fVariation, double dSSTrendTol, string sTagName)
        {
            string sErrMsg = "";
            try
            {
                string sWord = L10nUtils.GetString("VariationExceedsMaximumAllowedTrendTolerance",
                                sTagName, fVariation.ToString(AOLConstants.Culture_enUS), dSSTrendTol.ToString(AOLConstants.Culture_enUS));
                bool bAddToSolution, bAddToRamp;
                sErrMsg = GetFlagForAddingExplanation(iSSType, out bAddToSolution, out bAddToRamp);
                if (sErrMsg != "") goto L0;
                if (bAddToSolution) m_lstExplanationForSolutionSteadyState.Add(sWord);
                if (bAddToRamp) m_lstExplanationForRampSteadyState.Add(sWord);
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Decides which explanation lists receive a text. Under DataServerApp, type 0 goes to
        /// both, 1 to the solution list, 2 to the ramp list and any other type to neither. Under
        /// every other application type, any type except 3 goes to the solution list only, so the
        /// ramp list is filled only under DataServerApp.
        /// </summary>
        private static string GetFlagForAddingExplanation(short iSSType,
            out bool bAddToSolution, out bool bAddToRamp)
        {
            string sErrMsg = "";
            bAddToSolution = false;
            bAddToRamp = false;
            try
            {
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp)
                {
                    if (iSSType == 0)
                    {
                        bAddToSolution = true;
                        bAddToRamp = true;
                    }
                    else if (iSSType == 1)
                    {
                        bAddToSolution = true;
                    }
                    else if (iSSType == 2)
                    {
                        bAddToRamp = true;
                    }
                }
                else
                {
                    if (iSSType != 3)
                    {
                        bAddToSolution = true;
                    }
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
        #endregion: .NET framework 4.0 syntax

        /// <summary>
        /// Calls ReInit on each section in list order. An ID missing from m_dicIDSection stops the
        /// loop with a KeyNotFoundException, which is returned as text, and sections handled before
        /// it stay reinitialized.
        /// </summary>
        public static string ReInitSections()
        {
            string sErrMsg = "";
            try
            {
                foreach (string sSectionID in m_lstSectionID)
                {
                    m_dicIDSection[sSectionID].ReInit();
                }

            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Reorders m_lstFormulaTID by m_OrderIndex with one pass per order value, from 0 up to the
        /// largest. Each pass scans the whole list, so tags with equal order keep their existing
        /// relative order. For example, orders A=1, B=0, C=1 give B, A, C.
        /// </summary>
        public static string SortAllFormula()
        {
            string sErrMsg = "";
            short iOrder;
            List<string> lstSortedTIDFormula = null;
            try
            {
                lstSortedTIDFormula = new List<string>();
                iOrder = 0;
                //20170514 Changed the logic, for the same order the original order of tag is preserved (not sorted) mimicing the HYSYS/OLE 1.xx behavior
                while (lstSortedTIDFormula.Count < m_dicTIDFormulaTag.Count)
                {
                    foreach (string sTID in m_lstFormulaTID)
                    {
                        if (m_dicTIDFormulaTag[sTID].m_OrderIndex == iOrder)
                        {
                            lstSortedTIDFormula.Add(sTID);
                        }
                    }
                    iOrder++;
                }
                // The sorted IDs are copied back into the existing list object instead of
                // replacing it, so any other reference to m_lstFormulaTID sees the new order.
                m_lstFormulaTID.Clear();
                for (int iIndex = 0; iIndex < lstSortedTIDFormula.Count; iIndex++)
                {
                    m_lstFormulaTID.Add(lstSortedTIDFormula[iIndex]);
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            ArrayUtils.NullAStringList(ref lstSortedTIDFormula);
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Returns a formula's evaluation level. It is 0 when no formula tag appears on the
        /// right-hand side, otherwise one more than the highest level among the formula tags it
        /// reads, and -1 if any of them fails. For example, F reading a plain tag and formula G,
        /// where G reads no formulas, gets 1. Recursion follows nested formulas, and a non-negative
        /// m_OrderIndex is returned as is. Errors such as a missing TID are rethrown.
        /// </summary>
        public static short FormulaOrder(FormulaTag xFTag)
        {
            string sErrMsg = "";
            short iResult = -1;
            try
            {
                if (xFTag.m_OrderIndex >= 0)
                {
                    iResult = xFTag.m_OrderIndex;
                    goto L0;
                }
                if (!xFTag.IsValid)
                {
                    iResult = -1;
                }

                //================================================================
                // Check the formula order of the tags whose tag type is formula
                // if not-valid/unordered tag is encountered set the formula order
                // of the original tag to -1, starting looping the next tag in the RHS list
                // this seems not necessary, however, there is an optimization in the code
                // when formula order is -1 there is no need to check furhter of
                // the other tags in the current RHS list
                // another purpose for this code is this routine is called
                // many times, if binary tag in any of the sub-sub-sub... formulas in RHS
                // this could result performance hit
                //================================================================
                short iSubOrder;
                short iMaxOrder = 0;
                string sTID;
                TagTypeConst iTagType;

                foreach (string sTIDOnRHS in xFTag.m_lstTIDOnRHS)
                {
                    // Right-hand-side tags come from the engine table under EngineApp and from the
                    // SSD table otherwise. In both cases the TID is turned back into its string
                    // form to look up the nested formula.
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.EngineApp)
                    {
                        TagInEng xTAE = m_dicTIDTagInEng[sTIDOnRHS];
                        iTagType = xTAE.TagType;
                        sTID = xTAE.TID.ToString();
                    }
                    else
                    {
                        TagInSsd xTAE = m_dicTIDTagInSsd[sTIDOnRHS];
                        iTagType = (TagTypeConst)xTAE.TagType;
                        sTID = xTAE.TID.ToString();
                    }

                    // Only global formula tags raise the level; other tag types add nothing.
                    if (iTagType == TagTypeConst.GBLFORMULA)
                    {
                        iSubOrder = FormulaOrder(m_dicTIDFormulaTag[sTID]);
                        if (iSubOrder < 0)
                        {
                            iResult = -1;//No need to check further, the order of this formula tag failed
                            goto L0;
                        }

                        if (iSubOrder + 1 > iMaxOrder)
                        {
                            iMaxOrder = (short)(iSubOrder + 1);
                        }
                    }
                }

                //======================================================
                //Make it explicit that even there is an order based on
                //the maximum order among the various nodes(used in this
                //particular formula itself, the order based on 0
                //is to avoid no order (such as for a formula without
                //any formula in the RHS).
                //======================================================
                iResult = iMaxOrder;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
            return iResult;
        }

        /// <summary>
        /// Convenience overload with client ID "0" and no log file, so a failure is only returned,
        /// not logged.
        /// </summary>
        public static string EvaluateAllFormula()
        {
            return EvaluateAllFormula("0", "");
        }

        /// <summary>
        /// Calls CalcFormula on each formula in m_lstFormulaTID order. After ProcessFormula has
        /// sorted that list, formulas used as inputs are evaluated before the formulas that read
        /// them. The first exception skips the remaining evaluations, and its message is also
        /// logged to sLogFilePathName when that path is not empty.
        /// </summary>
        public static string EvaluateAllFormula(string sClientID, string sLogFilePathName)
        {
            string sErrMsg = "";
            try
            {
                foreach (string sTID in m_lstFormulaTID)
                {
                    m_dicTIDFormulaTag[sTID].CalcFormula(sClientID, true);
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                if (sLogFilePathName != "")
                {
                    MessageUtils.LogMessageToEngineLog(sLogFilePathName, sErrMsg);
                }
            }
            return sErrMsg;
        }

        /// <summary>
        /// Prepares formulas for evaluation in stages marked by iEI, which is appended to any error
        /// as EI=. Stage 100 decodes every formula, 200 computes and stores each m_OrderIndex, and
        /// 300 sorts the list. Decode and ordering failures are both collected in lstMessage before
        /// the method gives up with FormulaSetupFailed, so the caller sees every failing tag at
        /// once. 400 marks a run that got past sorting.
        /// </summary>
        public static string ProcessFormula(out List<string> lstMessage)
        {
            string sErrMsg = "";
            short iEI = 0;
            lstMessage = new List<string>();
            try
            {
                iEI = 100;
                FormulaTag oFormulaTag;
                foreach (string sFTID in m_lstFormulaTID)
                {
                    oFormulaTag = m_dicTIDFormulaTag[sFTID];
                    oFormulaTag.DecodeFormula();
                    if (!oFormulaTag.IsValid)
                    {
                        lstMessage.Add(
                            string.Format(Resources.FailedToDecodeTheFormulaOfTag,
                            oFormulaTag.m_CalculatedTag));
                    }
                }

                iEI = 200;
                foreach (string sFTID in m_lstFormulaTID)
                {
                    oFormulaTag = m_dicTIDFormulaTag[sFTID];
                    //===========================================================
                    //Get the order of the FormulaTag without the order being fixed
                    //===========================================================
                    oFormulaTag.m_OrderIndex = FormulaOrder(oFormulaTag);
                    if (oFormulaTag.m_OrderIndex < 0)
                    {
                        lstMessage.Add(
                            string.Format(Resources.ErrorEncounteredWhileOrderingFormulaTag,
                            oFormulaTag.m_CalculatedTag));
                    }
                }

                if (lstMessage.Count > 0)
                {
                    sErrMsg = Resources.FormulaSetupFailed;
                    goto L0;
                }

                iEI = 300;
                sErrMsg = SortAllFormula();
                if (sErrMsg != "") goto L0;

                iEI = 400;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString() + "  EI=" +
                    iEI.ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Calls CalcSS on each section in list order; a missing ID stops the loop, and its
        /// exception text is returned.
        /// </summary>
        public static string CalcSectionSS()
        {
            string sErrMsg = "";
            try
            {
                foreach (string sSectionID in m_lstSectionID)
                {
                    m_dicIDSection[sSectionID].CalcSS();
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Checks that no TID is used more than once as an average-output or SSD-output target
        /// across all SSD tags. Both kinds share one dictionary, so tag A's AvgOutTID 7 and tag B's
        /// SSOutTID 7, or one tag using 7 for both, count as a duplicate. Each repeat adds a
        /// message, and any repeat makes the method return a summary error. TIDs of 0 or less mean
        /// no target and are skipped.
        /// </summary>
        public static string CheckAvgSSDReferences(out List<string> lstMessage)
        {
            string sErrMsg = "";
            int iDupTags;
            Dictionary<string, int> dicTIDTagSSD = null;
            lstMessage = new List<string>();
            try
            {
                iDupTags = 0;
                dicTIDTagSSD = new Dictionary<string, int>();
                string sTID, sTIDNum;
                int iTIDNum;
                TagInSsd xTInSsd;
                foreach (string sTIDT in m_lstTIDOfTagInSsd)
                {
                    xTInSsd = m_dicTIDTagInSsd[sTIDT];

                    //====================
                    //Check average output
                    //====================
                    iTIDNum = xTInSsd.AvgOutTID;
                    if (iTIDNum > 0)
                    {
                        sTIDNum = iTIDNum.ToString();
                        if (dicTIDTagSSD.ContainsKey(sTIDNum))
                        {
                            iDupTags++;
                            // The name comes from the tag whose TID is the duplicated target, so
                            // that target must itself be in m_dicTIDTagInSsd. Otherwise the lookup
                            // throws, and the check ends with that exception's text.
                            sTID = m_dicTIDTagInSsd[sTIDNum].Name;
                            lstMessage.Add("\r\n" + string.Format(Resources.IsReferencedAsAverageOutputTagAndOrAsSSDOutputTagMoreThanOnce, sTID) + "\r\n");
                        }
                        else
                        {
                            dicTIDTagSSD.Add(sTIDNum, iTIDNum);
                        }
                    }

                    //================
                    //Check SSD output
                    //================
                    iTIDNum = xTInSsd.SSOutTID;
                    if (iTIDNum > 0)
                    {
                        sTIDNum = iTIDNum.ToString();
                        if (dicTIDTagSSD.ContainsKey(sTIDNum))
                        {
                            iDupTags++;
                            sTID = m_dicTIDTagInSsd[sTIDNum].Name;
                            lstMessage.Add("\r\n" + string.Format(Resources.IsReferencedAsAverageOutputTagAndOrAsSSDOutputTagMoreThanOnce, sTID) + "\r\n.");
                        }
                        else
                        {
                            dicTIDTagSSD.Add(sTIDNum, iTIDNum);
                        }
                    }
                }

                if (iDupTags > 0)
                {
                    sErrMsg = Resources.SomeTagSAreReferencedAsAverageOutputTagAndOrAsSSDOutputTagMoreThanOnce;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (dicTIDTagSSD != null)
            {
                dicTIDTagSSD.Clear();
                dicTIDTagSSD = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        //==========
        //TagSetCfg
        //==========
        public static object GetTagCfgInfoForDataServer(int iAttribID, int iTID, bool iIsGet,
                float outRVal, string outSVal, out short iAOLDataType)
        {
            string sErrMsg = "";
            dynamic output = null;
            // The type defaults to string and is switched to short only for attributes 1 and 2,
            // before their lookup. An unknown attribute ID returns null. A missing TID throws
            // inside the try, is caught, and also leads to a null return.
            iAOLDataType = AOLDataTypeConst.AOLDataTypeString;
            try
            {
                switch (iAttribID)
                {
                    //-0- OnOff: not exposed as an attribute
                    //1- Read Ignored
                    case 1:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_dicTIDTagInSsd[iTID.ToString()].DCSReadIgnore;
                        break;
                    //2- Value Data Type
                    case 2:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_dicTIDTagInSsd[iTID.ToString()].ValueDataType;
                        break;

                    //on 20140705, IO is implemented
                    //3- CIMIO Device
                    case 3:
                        output = m_dicTIDTagInSsd[iTID.ToString()].CIMIODevice;
                        break;
                    //4- CIMIO Format
                    case 4:
                        output = m_dicTIDTagInSsd[iTID.ToString()].CIMIOFormat;
                        break;
                    //5- CIMIO Source
                    case 5:
                        output = m_dicTIDTagInSsd[iTID.ToString()].CIMIOSource;
                        break;
                    //6- CIMIO Unit
                    case 6:
                        output = m_dicTIDTagInSsd[iTID.ToString()].CIMIOUnit;
                        break;

                    //-no type, only dataserver usage-
                    //7
                    case 7:
                        output = m_dicTIDTagInSsd[iTID.ToString()].Name;
                        break;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return output;
        }

        //==============
        //AOLFileNameCfg
        //==============
        public static string GetAOLFileNameForDataServer(int iAttribID)
        {
            string sErrMsg = "";
            string sResult = "";
            try
            {
                // Only attribute 17 is recognised; any other ID returns an empty string.
                switch (iAttribID)
                {
                    //SSDLstIO Log
                    case 17:
                        sResult = m_fnSSDLstIOLog;
                        break;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        //==========
        //ModSetupCfg
        //==========
        public static object GetSetupParamForDataServer(int iAttribID, bool iIsGet,
                float outRVal, string outSVal, out short iAOLDataType)
        {
            string sErrMsg = "";
            dynamic output = null;
            // Maps setup attribute IDs to the matching static setting. Attributes 148, 89, 173 and
            // 83 return shorts and set the type to short, 144 to 147 return strings, and any other
            // ID returns null with the string type.
            iAOLDataType = AOLDataTypeConst.AOLDataTypeString;
            try
            {
                switch (iAttribID)
                {
                    //====================
                    //Debug Print Level
                    //This 148 is a combination of No Operation, Debug Logging and DDE/OLE Server Trace logging
                    //===================
                    case 148:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_DebugPrintLevel;
                        break;

                    //144
                    case 144:
                        output = m_CimioSmartDesc;
                        break;
                    //145
                    case 145:
                        output = m_CimioSmartUnits;
                        break;
                    //89
                    case 89:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_DisableCimio;
                        break;
                    //173
                    case 173:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_TreatSuspectedAsGood;
                        break;

                    //146
                    case 146:
                        output = m_CimioAGDesc;
                        break;
                    //147
                    case 147:
                        output = m_CimioAGUnits;
                        break;
                    //83
                    case 83:
                        iAOLDataType = AOLDataTypeConst.AOLDataTypeShort;
                        output = m_ConnectListSize;
                        break;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return output;
        }

        /// <summary>
        /// Dispatches a data-server request by iTaskID, where a non-zero iIsGet means read and zero
        /// means write. Results come back in oVal and iAOLDataType. An unknown task leaves oVal
        /// untouched and the type as string. Errors are caught inside and not passed to the caller.
        /// </summary>
        public static void GetAValueForDataServer(int iTaskID, int iAttribID,
                                        int iTID, int iIsGet, float outRVal, string outSVal,
                                        ref short iAOLDataType, ref object oVal)
        {
            string sErrMsg = "";

            //iIsGet
            //INVALID_GET = 0x00
            //ACCESS_GET_FAILED = 0x40
            //ACCESS_GET = 0x80
            //R_BITMASK = 0xF8
            //QUAL_BITMASK = 0x07

            iAOLDataType = AOLDataTypeConst.AOLDataTypeString;

            try
            {
                bool bIsGet = (iIsGet == 0) ? false : true;
                switch (iTaskID)
                {
                    //1: Return Global SessionData
                    case AOLDealMethodConst.AOLDealMethod_SetupCfg_Get:
                        oVal = GetSetupParamForDataServer(iAttribID, bIsGet, outRVal, outSVal, out iAOLDataType);
                        break;
                    //3
                    case AOLDealMethodConst.AOLDealMethod_TagSetCfg_Get:
                        oVal = GetTagCfgInfoForDataServer(iAttribID, iTID, bIsGet, outRVal, outSVal, out iAOLDataType);
                        break;
                    //4
                    case AOLDealMethodConst.AOLDealMethod_AOLTagValue:
                        // Attribute 10 is the float value, 9 the quality (converted by QualUtils
                        // between its integer and character forms), and 8 the character value.
                        // Only attribute 10 changes the reported type, to float. Writes take
                        // outRVal or outSVal and leave oVal unchanged.
                        if (iAttribID == 10)
                        {
                            iAOLDataType = AOLDataTypeConst.AOLDataTypeFloat;
                            if (bIsGet)
                            {
                                oVal = m_dicTIDTagCVTB[iTID.ToString()].Value;
                            }
                            else
                            {
                                m_dicTIDTagCVTB[iTID.ToString()].Value = outRVal;
                            }
                        }
                        else if (iAttribID == 9)
                        {
                            if (bIsGet)
                            {
                                oVal = QualUtils.QualInt2C(m_dicTIDTagCVTB[iTID.ToString()].ValQual);
                            }
                            else
                            {
                                m_dicTIDTagCVTB[iTID.ToString()].ValQual = QualUtils.QualC2Int(outSVal);
                            }
                        }
                        else if (iAttribID == 8)
                        {
                            if (bIsGet)
                            {
                                oVal = m_dicTIDTagCVTB[iTID.ToString()].CharVal;
                            }
                            else
                            {
                                m_dicTIDTagCVTB[iTID.ToString()].CharVal = outSVal;
                            }
                        }
                        break;
                    //==============================================
                    //5
                    //This one has to do with the AOLDevIO object
                    case AOLDealMethodConst.AOLDealMethod_AOLFileName_IOLogging:
                        oVal = GetAOLFileNameForDataServer(iAttribID);
                        break;
                    //6
                    case AOLDealMethodConst.AOLDealMethod_WriteLog:
                        // Log lines are written only at message level 3 or above, and the log size
                        // check runs before each append.
                        if (m_MessageLevel >= AOLMessageLevelConst.AOLMessageLevel_3)
                        {
                            MessageUtils.CheckSSDLogSize(m_fnSSDLog, m_MaxLogFileSize);
                            MessageUtils.LogMessageToSSDLog(m_fnSSDLog, outSVal);
                        }
                        break;
                    //7
                    case AOLDealMethodConst.AOLDealMethod_WriteLstIO:
                        // For this task iTID acts as an error flag. 0 is informational and goes
                        // only to the list-I/O log; any other value also writes a message pointing
                        // to that log into the SSD log and onto the message queue.
                        LogLstIOMessage(iTID, outSVal);
                        if (iTID == 0) break;//0: informational
                        string sMsg = string.Format(Resources.CIMIOErrorEncounteredCheckFileOnServerMachineForMoreDetails,
                            m_fnSSDLstIOLog);
                        MessageUtils.LogMessageToSSDLog(m_fnSSDLog, sMsg);
                        MessageUtils.EnqueueMessage(sMsg);
                        break;
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Checks the list-I/O log size against m_MaxLogFileSize before every write. Error lines
        /// are prefixed with local time in the "ddd, MMM-dd-yyyy HH:mm:ss" pattern, whose day and
        /// month names follow the current culture, followed by "  LstIO Error:". Informational
        /// lines are written as given. Failures are caught and not reported.
        /// </summary>
        private static void LogLstIOMessage(int iIsError, string sMessage)
        {
            string sErrMsg = "";
            try
            {
                MessageUtils.CheckSSDLstIOSize(m_fnSSDLstIOLog, m_MaxLogFileSize);
                if (iIsError == 0)
                {
                    MessageUtils.LogMessageToSSDLstIO(m_fnSSDLstIOLog, sMessage);
                }
                else
                {
                    MessageUtils.LogMessageToSSDLstIO(m_fnSSDLstIOLog, DateTime.Now.ToString("ddd, MMM-dd-yyyy HH:mm:ss") +
                        "  LstIO Error: " + sMessage);
                }
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Empties the three non-steady-state TID lists in place, so references held elsewhere see
        /// them empty too.
        /// </summary>
        public static string ClearNonSsCols()
        {
            string sErrMsg = "";
            try
            {
                m_lstHNonSSTagTID.Clear();
                m_lstTNonSSTagTID.Clear();
                m_lstSNonSSTagTID.Clear();
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Removes a run's inputs from both the current-run slot and the cache. The dictionary
        /// lookup uses the name upper-cased by ToUpper under the current culture, while the current
        /// run is matched on NameU ignoring case. A blank or whitespace name returns an error; a
        /// name found in neither place is not an error.
        /// </summary>
        public static string RemoveDCRunInputFromCache(string sDCRunName)
        {
            string sErrMsg = "";
            try
            {
                if (string.IsNullOrWhiteSpace(sDCRunName))
                {
                    sErrMsg = Resources.BlankDCRunNameEncountered;
                    goto L0;
                }
                string sDCRunNameU = sDCRunName.ToUpper();

                if (m_CurrentDCRunInputs != null)
                {
                    if (m_CurrentDCRunInputs.NameU.Equals(sDCRunNameU, StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_CurrentDCRunInputs = null;
                    }
                }
                if (m_dicDCRunNameUDCRunInputs.ContainsKey(sDCRunNameU))
                {
                    m_dicDCRunNameUDCRunInputs.Remove(sDCRunNameU);
                }

            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
        L0:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Resets the ring-buffer position to -1 and the count to 0. With ID -1, GetiPV places the
        /// next window over the last slots of the buffer.
        /// </summary>
        public static void ReinitializeTrendIDAndCound()
        {
            string sErrMsg = "";
            try
            {
                m_CurrentTrendID = -1;
                m_CurrentTrendCount = 0;
            }
            catch (Exception exc)
            {
                sErrMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
    }
}
