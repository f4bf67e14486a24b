/*
 * Starts HYSYS for a model, attaches a CxsCase to the running instance, and reads EO
 * sub-flowsheet, reactor, variable and data-driven block information from the case tree. Launching
 * builds a command line from three parts: the executable folder found through the CLSID command
 * line, the /AutomationSingleUse switch, and the quoted model path. A WMI scan later uses that
 * same switch and path to find these processes and kill them. The list of runnable objects is
 * built by walking the case, with each entry tagged by a suffix such as " (EO Sub-Flowsheet)"; the
 * parsing methods strip those suffixes again to derive sub-flowsheet names, variable prefixes and
 * case paths. Most methods return an empty string on success or an error text, while HYSYSXeqDir
 * and the two prefix builders throw instead.
 */
using AOLLocalization.Properties;
using BelneLia.AspenCxs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;

namespace WelraRel
{
    /// <summary>
    /// All members are static, so every caller shares the three static fields: the cached HYSYS
    /// folder, the ObjectList text and the reactor type table. Each string-returning method follows
    /// one pattern. A failure jumps to Label_Return or lands in the catch, and the text then gets
    /// one Routine= line naming the reflected type and the method. An error passed up through
    /// nested calls therefore carries one such line per level.
    /// </summary>
    public class HYSYSModelUtils
    {

        /// <summary>
        /// The name of the switch that is meant to be used when the ActiveX Server launching 
        /// HYSYS is launched from AOL
        /// </summary>
        public const string m_SlashAutomationSingleUseBlank = @"/AutomationSingleUse ";

        #region CleanHYSYSProcess

        /// <summary>
        /// This method collects the PID of each HYSYS process that
        /// 1. attached to the model in sModelPathName. and
        /// 2. are launched by AOL.  
        /// Then the method kills those PIDs.
        /// sModelPathName must be the full path of the model.
        /// Note: lstMessage always has at least one item at the end of the method
        /// If there is not HYSYS process that fits the criterion, i.e., lstMessage.Count = 1, and that message is FYI 
        /// </summary>
        /// <param name="sModelPathName"></param>
        /// <param name="lstMessage"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string CleanHYSYSProcess(string sModelPathName, out List<string> lstMessage)
        {
            // lstMessage starts as an empty list, so it is never null. If collecting fails, it
            // stays empty, because KillListOfProcesses is never reached.
            string sErrMsg = "";
            lstMessage = new List<string>();

            try
            {
                List<int> lstPIDCollected;
                // Collecting first means only processes whose command line has the AOL switch and
                // ends with this quoted model path are killed. Other HYSYS sessions, even on the
                // same model, keep running.
                sErrMsg = CollectHYSYSProcess(sModelPathName, out lstPIDCollected);
                if (sErrMsg != "")
                    goto Label_Return;

                // An empty PID list is still passed on, and the kill helper assigns its own report
                // to lstMessage in place of the empty list made above.
                sErrMsg = AppUtils.KillListOfProcesses(FileNames.ASPENHYSYS, FileNames.ASPENHYSYS_EXE, lstPIDCollected, out lstMessage);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                // The stack trace is kept in the text because errors are returned as strings
                // rather than rethrown, so this text is the only record of where the failure
                // happened.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Both the goto jumps and the normal fall-through end here. The suffix is added only when
        // there is an error, so success returns exactly an empty string.
        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method collects the PID of each HYSYS process that
        /// 1. attached to the model in sModelPathName. and
        /// 2. are launched by AOL.  
        /// sModelPathName must be the full path of the model.
        /// </summary>
        /// <param name="sModelPathName"></param>
        /// <param name="lstPID"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string CollectHYSYSProcess(string sModelPathName, out List<int> lstPID)
        {
            string sErrMsg = "";
            // A new empty list is assigned before the scan, so a caller sees zero PIDs, not null,
            // when no process matches.
            lstPID = new List<int>();

            try
            {
                string sCommandLine, sHandle;
                int nPID;
                // Both sides are upper-cased. The path is wrapped in double quotes because
                // GetArguments writes it that way, so the match is against the final quoted
                // argument. Example: D:\M\X.hsc becomes "D:\M\X.HSC".
                string sModelPathNameToMatch = "\"" + sModelPathName.ToUpper() + "\"";
                // A space is put in front of the constant, which already ends in a space, giving "
                // /AUTOMATIONSINGLEUSE ". The switch then matches only as a whole token, not
                // inside a longer word or path.
                string sToCheckInCommandLine = " " + m_SlashAutomationSingleUseBlank.ToUpper();
                // Every running process on the machine is enumerated through the WMI Win32_Process
                // class, so the scan covers all processes, not only HYSYS sessions.
                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Process");
                foreach (System.Management.ManagementObject mo in mc.GetInstances())
                {
                    // The process name is compared case-insensitively with the HYSYS executable
                    // file name, so other programs are skipped before their command line is read.
                    if (string.Compare(mo["Name"].ToString(), FileNames.ASPENHYSYS_EXE, true) != 0)
                        continue;

                    // mo["CommandLine"] can be null for processes whose command line cannot be
                    // read. Such a process is skipped and the scan goes on.
                    if (mo["CommandLine"] == null)
                        continue;
                    // Trace: a command line ending in /AutomationSingleUse /RTOHYSYS "D:\M\X.hsc"
                    // upper-cases to text that contains the switch token and ends with the quoted
                    // path, so it matches. The same model opened without the switch, or with any
                    // argument after the path, does not match.
                    sCommandLine = mo["CommandLine"].ToString().ToUpper();
                    if (!sCommandLine.Contains(sToCheckInCommandLine) || !sCommandLine.EndsWith(sModelPathNameToMatch, StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    // In Win32_Process the Handle property holds the process ID as text, which is
                    // why it is parsed into an int here.
                    sHandle = mo["Handle"].ToString();
                    // A value that does not parse ends the whole scan with an error. PIDs found
                    // before it stay in lstPID, but CleanHYSYSProcess then kills nothing, because
                    // it stops on the error.
                    if (!int.TryParse(sHandle, out nPID))
                    {
                        sErrMsg = string.Format(Resources.FailedToParseValueIntoAnInteger, sHandle);
                        goto Label_Return;
                    }
                    lstPID.Add(nPID);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        #endregion CleanHYSYSProcess

        /// <summary>
        /// Cache for the folder that holds the HYSYS executable. An empty value means the folder
        /// has not been found yet, so each access of HYSYSXeqDir repeats the lookup until one
        /// succeeds.
        /// </summary>
        private static string m_HYSYSXeqDir = "";

        /// <summary>
        /// Unlike most members here, this property reports failure by throwing an Exception whose
        /// message carries the error text and the Routine= line. Callers such as
        /// LaunchAndAttachHYSYS must therefore catch it.
        /// </summary>
        public static string HYSYSXeqDir
        {
            get
            {
                string sFunctionReturnErrMessage = "";
                string sXeq = "";

                try
                {
                    if (string.IsNullOrEmpty(m_HYSYSXeqDir))
                    {
                        string sOutputErrMessage;

                        // RegUtils.GetCommandLineByCLSID supplies the command line registered for
                        // the HYSYS new-instance CLSID. On success that command line arrives in
                        // the out parameter sOutputErrMessage, and the return value carries any
                        // error.
                        sFunctionReturnErrMessage = RegUtils.GetCommandLineByCLSID(RegUtils.HYSYS_SimulationCase_NewInstance_VNN_N_CLSID, true, out sOutputErrMessage);
                        if (sFunctionReturnErrMessage != "")
                            goto Label_Return;

                        #region remove switch

                        // Everything from the first slash on is treated as switches and dropped.
                        // Example: C:\P\x.exe /Automation gives C:\P\x.exe. A slash at index 0
                        // fails the i > 0 test, so the whole trimmed text is kept.
                        int i = sOutputErrMessage.IndexOf("/");
                        if (i > 0)
                        {
                            // take off the first space which was assumed to exists before the switch
                            sXeq = sOutputErrMessage.Substring(0, i).Trim();
                        }
                        else
                        {
                            sXeq = sOutputErrMessage.Trim();
                        }

                        #endregion remove switch

                        // GetDirectoryName turns the executable path into its folder, e.g.
                        // C:\P\x.exe into C:\P. LaunchAndAttachHYSYS then combines that folder
                        // with the executable file name.
                        m_HYSYSXeqDir = Path.GetDirectoryName(sXeq);
                    }
                }
                catch (Exception ex)
                {
                    sFunctionReturnErrMessage = ex.Message + "\r\n" + ex.StackTrace;
                }

            Label_Return:
                if (sFunctionReturnErrMessage.Length > 0)
                {
                    sFunctionReturnErrMessage = sFunctionReturnErrMessage + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    // Because the getter throws before caching, m_HYSYSXeqDir is left unchanged
                    // and a later access tries the lookup again.
                    throw new Exception(sFunctionReturnErrMessage);
                }

                return m_HYSYSXeqDir;
            }
        }

        /// <summary>
        /// This method compose a set of arguments to launch HYSYS from AOL
        /// </summary>
        /// <param name="sModelFilePathName"></param>
        /// <param name="bIsHYSYSRTO"></param>
        /// <param name="sArguments"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetArguments(string sModelFilePathName, bool bIsHYSYSRTO, out string sArguments)
        {
            string sErrMsg = "";

            // The switch comes first and already ends in a space, so the next part needs no
            // separator. Example: path D:\M\X.hsc with bIsHYSYSRTO true gives /AutomationSingleUse
            // /RTOHYSYS "D:\M\X.hsc".
            sArguments = m_SlashAutomationSingleUseBlank;

            try
            {
                if (bIsHYSYSRTO)
                    sArguments = sArguments + "/RTOHYSYS ";

                // The model path must stay last and quoted, because CollectHYSYSProcess finds
                // AOL-launched processes by checking that the command line ends with this exact
                // quoted path.
                sArguments = sArguments + "\"" + sModelFilePathName + "\"";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method launches HYSYS, creates a NativeX CxsCase object, and attach it to the HYSYS over Socket
        /// It returns a string that represent an error message if the method fails.
        /// </summary>
        /// <param name="sModelFilePathName"></param>
        /// <param name="bIsHYSYSRTO"></param>
        /// <param name="xCxsCase"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string LaunchAndAttachHYSYS(string sModelFilePathName, bool bIsHYSYSRTO, CxsCase xCxsCase)
        {
            string sErrMsg = "";
            string sHYSYSPathName, sArguments, sReturnMessage;
            // Up to 270 attach attempts are made, with an AOLTime.SimpleWait(5) call after each
            // failed one except the last, before the last failure is reported.
            int nWaitForSeconds = 270;

            try
            {
                // HYSYSXeqDir can throw on its first lookup. The outer catch turns that into this
                // method's error text, and HYSYS is then not started.
                sHYSYSPathName = Path.Combine(HYSYSXeqDir, FileNames.ASPENHYSYS_EXE);

                sErrMsg = GetArguments(sModelFilePathName, bIsHYSYSRTO, out sArguments);
                if (sErrMsg != "")
                    goto Label_Return;

                // The executable is started with the arguments from GetArguments. ExecuteFile's
                // own result text in sReturnMessage is not used further here.
                sErrMsg = AppUtils.ExecuteFile(sHYSYSPathName, sArguments, null, false, out sReturnMessage);
                if (sErrMsg != "")
                    goto Label_Return;

                // A first pause gives the new process time to start before any attach attempt. An
                // error from this wait aborts the launch.
                sErrMsg = AOLTime.SimpleWait(5);
                if (sErrMsg != "")
                    goto Label_Return;

                // Each attempt that throws is swallowed until the last one. A successful
                // AttachToRunningCase breaks out at once, so a fast start costs only the first
                // wait.
                for (int i = 0; i < nWaitForSeconds; i++)
                {
                    try
                    {
                        xCxsCase.AttachToRunningCase();
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Only the exception from the last attempt, where i is 269, is reported,
                        // and the jump skips the final wait.
                        if (i == (nWaitForSeconds - 1))
                        {
                            sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
                            goto Label_Return;
                        }
                    }
                    // Runs after every failed attempt except the last one.
                    AOLTime.SimpleWait(5);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Backing field for ObjectList. Because it is static, a value set by one caller is seen by
        /// every later reader in the process until it is set again.
        /// </summary>
        private static string m_ObjectList;

        #region ObjectList Public Properties

        /// <summary>
        /// The HYSYS host will set this variable when it ask AOL to launch HYSYS
        /// AOL will use this variable to set the mapping between user input
        /// </summary>
        public static string ObjectList
        {
            get { return m_ObjectList; }
            set { m_ObjectList = value; }
        }

        #endregion ObjectList Public Properties

        public static string SetHEOBlockStreamNameMapping(CxsCase xCxsCase, List<string> lstHEOSubflowsheet, out Dictionary<string, Dictionary<string, string>> dicHEOSubflowsheetPathUDicBlockNameUBlockName, out Dictionary<string, Dictionary<string, string>> dicHEOSubflowsheetPathUDicStreamNameUStreamName)
        {
            // For each sub-flowsheet, builds a map from a normalized name (upper case, spaces
            // turned into underscores) to the real name, both for blocks under .UnitOps and for
            // streams under .Streams. The outer maps are keyed by the upper-cased container path.
            // Example: for sub-flowsheet A.B, the block map key is the upper form of
            // AOLConstants.PathToUnitOps + ".A.UnitOps.B.UnitOps".
            string sErrMsg = "";

            // Both out maps are assigned before the try. On error the caller still gets maps,
            // holding the sub-flowsheets that were finished before the failure.
            dicHEOSubflowsheetPathUDicBlockNameUBlockName = new Dictionary<string, Dictionary<string, string>>();
            dicHEOSubflowsheetPathUDicStreamNameUStreamName = new Dictionary<string, Dictionary<string, string>>();

            try
            {
                dicHEOSubflowsheetPathUDicBlockNameUBlockName = new Dictionary<string, Dictionary<string, string>>();

                string sPathToHEOSubflowsheetSUnitOps, sPathToHEOSubflowsheet, sChildIDs;
                string[] sArrChildIDs;
                Dictionary<string, string> dicUBlockNameUBlockName, dicStreamNameURName;
                string sFullUpperPath;

                // Each entry is a dotted sub-flowsheet name such as A or A.B. The path helpers
                // below turn it into a case path.
                foreach (string sHEOSubflowsheet in lstHEOSubflowsheet)
                {
                    sErrMsg = GetPathToHEOSubflowsheetSUnitOps(sHEOSubflowsheet, out sPathToHEOSubflowsheetSUnitOps);
                    if (sErrMsg != "")
                        goto Label_Return;

                    sErrMsg = CxsUtils.GetChildIDs(xCxsCase, sPathToHEOSubflowsheetSUnitOps, out sChildIDs);
                    if (sErrMsg != "")
                        goto Label_Return;

                    // A sub-flowsheet with no blocks gets neither a block map nor a stream map,
                    // because the stream part sits inside this branch.
                    if (!string.IsNullOrWhiteSpace(sChildIDs))
                    {
                        // The ID list is split on AOLConstants.CharArrayNewLineWOR, and each piece
                        // is kept unchanged as the real name.
                        sArrChildIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                        dicUBlockNameUBlockName = new Dictionary<string, string>();
                        // Two names that differ only in case, or in a space versus an underscore,
                        // e.g. Pump 1 and PUMP_1, produce the same key. Add then throws, and the
                        // catch turns that into this method's error.
                        for (int j = 0; j < sArrChildIDs.Length; j++)
                        {
                            // we allow dup if it is different in spaces so that we add _ to the dictionary key
                            dicUBlockNameUBlockName.Add(sArrChildIDs[j].Replace(" ", "_").ToUpper(), sArrChildIDs[j]);
                        }
                        // The key is the upper-cased UnitOps path. The same sub-flowsheet listed
                        // twice makes this Add throw, which also ends as an error.
                        sFullUpperPath = sPathToHEOSubflowsheetSUnitOps.ToUpper();
                        dicHEOSubflowsheetPathUDicBlockNameUBlockName.Add(sFullUpperPath, dicUBlockNameUBlockName);

                        dicStreamNameURName = new Dictionary<string, string>();

                        // The stream path is built from the same sub-flowsheet name, with .Streams
                        // in place of .UnitOps.
                        sErrMsg = GetPathToHEOSubflowsheetSStreams(sHEOSubflowsheet, out sPathToHEOSubflowsheet);
                        if (sErrMsg != "")
                            goto Label_Return;

                        sErrMsg = CxsUtils.GetChildIDs(xCxsCase, sPathToHEOSubflowsheet, out sChildIDs);
                        if (sErrMsg != "")
                            goto Label_Return;

                        // An empty stream list skips only the stream map of this subflowsheet.
                        // Any subflowsheets still left in the list are still mapped.
                        if (string.IsNullOrWhiteSpace(sChildIDs))
                            continue;

                        sArrChildIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                        for (int j = 0; j < sArrChildIDs.Length; j++)
                        {
                            // we allow dup if it is different in spaces so that we add _ to the dictionary key
                            sFullUpperPath = sArrChildIDs[j].Replace(" ", "_").ToUpper();
                            // Streams are checked only against the block names of the same
                            // sub-flowsheet, using the normalized key. Example: stream Feed 1
                            // clashes with block FEED_1, and the whole mapping stops with an
                            // error.
                            if (dicUBlockNameUBlockName.ContainsKey(sFullUpperPath))
                            {
                                sErrMsg = "Stream name (" + sArrChildIDs[j] + ") conflicts with UnitsOp name (" + dicUBlockNameUBlockName[sFullUpperPath] + ").";
                                goto Label_Return;
                            }
                            // A stream whose key matches another stream's key is not caught by the
                            // check above. Add throws and the catch reports it.
                            dicStreamNameURName.Add(sFullUpperPath, sArrChildIDs[j]);
                        }
                        sFullUpperPath = sPathToHEOSubflowsheet.ToUpper();
                        // Stream maps are keyed by the upper-cased .Streams path, so the block map
                        // and stream map of one sub-flowsheet sit under different keys.
                        dicHEOSubflowsheetPathUDicStreamNameUStreamName.Add(sFullUpperPath, dicStreamNameURName);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string ObjectListToTopHEOSubflowsheetListAndHEOVarPrefixList(string sObjectList, ref List<string> lstHEOTopLevelSubflowsheet, ref List<string> lstHEOVarPrefix)
        {
            string sErrMsg = "";

            // The full sub-flowsheet list and the upper-case set exist only because the worker
            // needs them, and they are dropped on return. The caller's two lists are cleared and
            // refilled by the worker.
            List<string> lstHEOSubflowsheet = new List<string>();
            HashSet<string> hsHEOTopLevelSubflowsheetU = new HashSet<string>();

            try
            {
                // The list is split as given. Unlike IsHEOVariable(string, string, ...), this
                // wrapper does not turn AOLConstants.SemicolonReplacement back into ';' first.
                sErrMsg = SetHYSYSEOSubflowsheetListAndHEOVarPrefixList(sObjectList
                                                                        , ref lstHEOSubflowsheet
                                                                        , ref lstHEOTopLevelSubflowsheet
                                                                        , ref hsHEOTopLevelSubflowsheetU
                                                                        , ref lstHEOVarPrefix);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This function extracts HEO subflowsheet name from given object list (usually retrieved from HYSYS host)
        /// </summary>
        /// <param name="sObjectList"></param>
        /// <param name="lstHEOTopLevelSubflowsheet"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string ObjectListToTopHEOSubflowsheetList(string sObjectList, ref List<string> lstHEOTopLevelSubflowsheet)
        {
            string sErrMsg = "";

            // Only the top-level names reach the caller. The sub-flowsheet list, the upper-case
            // set and the prefix list are local and discarded.
            List<string> lstHEOSubflowsheet = new List<string>();
            HashSet<string> hsHEOTopLevelSubflowsheetU = new HashSet<string>();
            List<string> lstHEOVarPrefix = new List<string>();

            try
            {
                sErrMsg = SetHYSYSEOSubflowsheetListAndHEOVarPrefixList(sObjectList
                                                                        , ref lstHEOSubflowsheet
                                                                        , ref lstHEOTopLevelSubflowsheet
                                                                        , ref hsHEOTopLevelSubflowsheetU
                                                                        , ref lstHEOVarPrefix);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method extract top HEO subflowsheet from a full file path name
        /// The file name must be in one of the forms
        /// HEOPrefix_Top.subflowsheet.subflowsheet.sim
        /// HEOPrefixTop_Top.subflowsheet.subflowsheet.sim
        /// HEOPrefixTopP_Top.subflowsheet.subflowsheet.sim
        /// </summary>
        /// <param name="sFilePathName"></param>
        /// <param name="lstXFilePrefix"></param>
        /// <param name="lstSubFlowsheetNameSortedByLength"></param>
        /// <param name="sHEOTopSubflowsheet"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string XFileFullNameToHEOTopSubflowsheet(string sFilePathName, List<string> lstXFilePrefix, List<string> lstSubFlowsheetNameSortedByLength, out string sHEOTopSubflowsheet)
        {
            string sErrMsg = "";
            sHEOTopSubflowsheet = "";

            try
            {
                // Null, empty or whitespace-only input is reported as an error, and
                // sHEOTopSubflowsheet stays empty.
                if (string.IsNullOrWhiteSpace(sFilePathName))
                {
                    sErrMsg = string.Format(Resources.BlankFileNameEncountered);
                    goto Label_Return;
                }

                // Only the file name without its folder and last extension is compared, in upper
                // case. Example: D:\w\HEOPrefix_Top.sim gives HEOPREFIX_TOP.
                string sFileNameU = Path.GetFileNameWithoutExtension(sFilePathName).ToUpper();
                List<string> lstUSubFlowsheetName = new List<string>();

                // upper case them for caseless comparison
                for (int i = 0; i < lstSubFlowsheetNameSortedByLength.Count; i++)
                    lstUSubFlowsheetName.Add(lstSubFlowsheetNameSortedByLength[i].ToUpper());

                // Names are tried in the order given, and the first prefix-plus-name that equals
                // the whole file name wins. The order of lstSubFlowsheetNameSortedByLength
                // therefore decides the result when several pairs would fit.
                for (int i = 0; i < lstSubFlowsheetNameSortedByLength.Count; i++)
                {
                    for (int j = 0; j < lstXFilePrefix.Count; j++)
                    {
                        // The comparison is exact and case-sensitive, and only the names were
                        // upper-cased, so a prefix must already be upper case to match. Example:
                        // prefix HEOPREFIX_ plus name Top gives HEOPREFIX_TOP, which equals the
                        // file name above.
                        if ((lstXFilePrefix[j] + lstUSubFlowsheetName[i]) == sFileNameU)
                        {
                            // The name is returned in its original case, not the upper-cased copy
                            // used for matching.
                            sHEOTopSubflowsheet = lstSubFlowsheetNameSortedByLength[i];
                            goto Label_Return;
                        }
                    }
                }
                // Reached only when no prefix and name pair matched. The message includes the full
                // path as it was given.
                sErrMsg = "Failed to extract EO subflowsheet name for the given file path name (" + sFilePathName + ").";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method indicates whether a variable is an HEO one or not
        /// </summary>
        /// <param name="sVariableName"></param>
        /// <param name="sObjectList"></param>
        /// <param name="bIsHEOVariable"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string IsHEOVariable(string sVariableName, string sObjectList, out bool bIsHEOVariable)
        {
            string sErrMsg = "";

            // bIsHEOVariable is false before any work, so any error, including a null object list,
            // leaves it false.
            bIsHEOVariable = false;
            List<string> lstHEOVarPrefix = new List<string>();

            // The object list may carry AOLConstants.SemicolonReplacement where a semicolon
            // belongs, as CollectHYSYSObjectsForStandAlone joins entries with it. Replacing it
            // back restores the ';' separated form that the parser splits.
            try
            {
                /* 
                 * 1. initialize HEOVarPrefix into this instance
                 * 
                 * objectlist looks like 
                 * Top;Top.appModel.Data Fits;HEO_Variable_To_AOLCxsNodeProperties;HEP_EOSubflowsheet;Top.subflowsheet (EO Sub-Flowsheet);
                 * HEOPrefix=HEO_Variable_To_AOLCxsNodeProperties;
                 * HEOExampleTopSubflowsheet=HEP_EOSubflowsheet
                 */
                sErrMsg = ObjectListToHEOVarPrefixList(sObjectList.Replace(AOLConstants.SemicolonReplacement, ";"), ref lstHEOVarPrefix);
                if (sErrMsg != "")
                    goto Label_Return;

                /*
                 * 2. back to business here
                 */
                sErrMsg = IsHEOVariable(sVariableName, lstHEOVarPrefix, out bIsHEOVariable);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method indicates whether a variable is an HEO one or not
        /// </summary>
        /// <param name="sVariableName"></param>
        /// <param name="lstHEOVarPrefix"></param>
        /// <param name="bIsHEOVariable"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string IsHEOVariable(string sVariableName, List<string> lstHEOVarPrefix, out bool bIsHEOVariable)
        {
            string sErrMsg = "";
            bIsHEOVariable = false;

            try
            {
                // Matching is a case-insensitive StartsWith against each prefix in turn, stopping
                // at the first hit. An empty prefix list gives false with no error.
                foreach (string sHEOVariablePrefix in lstHEOVarPrefix)
                {
                    // Prefixes built by GetHEOPrefixByHEOSubflowsheetName end with a double quote,
                    // so a name matches only if a quote follows .Variables.EO Variable. directly.
                    // Example: with P as AOLConstants.PathToUnitOps, P.A.Variables.EO
                    // Variable."T1" matches sub-flowsheet A.
                    if (sVariableName.StartsWith(sHEOVariablePrefix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bIsHEOVariable = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method creates a list of HEO variable prefix from given object list retrieved from HYSYS
        /// </summary>
        /// <param name="sObjectList"></param>
        /// <param name="lstHEOVarPrefix"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string ObjectListToHEOVarPrefixList(string sObjectList, ref List<string> lstHEOVarPrefix)
        {
            string sErrMsg = "";

            // The sub-flowsheet lists built along the way are local and discarded. Only
            // lstHEOVarPrefix is refilled for the caller.
            List<string> lstHEOSubflowsheet = new List<string>();
            List<string> lstHEOTopLevelSubflowsheet = new List<string>();
            HashSet<string> hsHEOTopLevelSubflowsheetU = new HashSet<string>();

            try
            {
                sErrMsg = SetHYSYSEOSubflowsheetListAndHEOVarPrefixList(sObjectList
                                                                        , ref lstHEOSubflowsheet
                                                                        , ref lstHEOTopLevelSubflowsheet
                                                                        , ref hsHEOTopLevelSubflowsheetU
                                                                        , ref lstHEOVarPrefix);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method goes thru the given object list retrieved from HYSYS and create
        /// each HEO subflowsheet and its prefix (if it is a top-level subflowsheet)
        /// </summary>
        /// <param name="sObjectList"></param>
        /// <param name="lstHEOSubflowsheet"></param>
        /// <param name="lstHEOTopLevelSubflowsheet"></param>
        /// <param name="hsHEOTopLevelSubflowsheetU"></param>
        /// <param name="lstHEOVarPrefix"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string SetHYSYSEOSubflowsheetListAndHEOVarPrefixList(string sObjectList
                                                                            , ref List<string> lstHEOSubflowsheet
                                                                            , ref List<string> lstHEOTopLevelSubflowsheet
                                                                            , ref HashSet<string> hsHEOTopLevelSubflowsheetU
                                                                            , ref List<string> lstHEOVarPrefix)
        {
            string sErrMsg = "";

            string sHEOSubflowsheet, sHEOPrefix;

            try
            {
                // All four collections are cleared first, so they are replaced rather than
                // appended to. An empty or null object list leaves them all empty without error.
                lstHEOSubflowsheet.Clear();
                lstHEOTopLevelSubflowsheet.Clear();
                hsHEOTopLevelSubflowsheetU.Clear();
                lstHEOVarPrefix.Clear();

                if (string.IsNullOrWhiteSpace(sObjectList))
                    goto Label_Return;

                // Entries are split on AOLConstants.CharArraySemicolon. Entries without the EO
                // suffix, such as Simulation or data fit entries, are ignored.
                string[] sArrObject = sObjectList.Split(AOLConstants.CharArraySemicolon);
                // This suffix must match the text CollectHYSYSObjects appends and
                // GetHEOSubflowsheetName strips. It includes the leading space and is compared
                // case-insensitively.
                string sIs_EO_Subflowsheet = " (EO Sub-Flowsheet)";
                int nIs_EO_SubflowsheetLength = sIs_EO_Subflowsheet.Length;
                for (int i = 0; i < sArrObject.Length; i++)
                {
                    if (sArrObject[i].EndsWith(sIs_EO_Subflowsheet, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Example: A.B (EO Sub-Flowsheet) gives A.B, and A (EO Sub-Flowsheet)
                        // gives A.
                        sHEOSubflowsheet = sArrObject[i].Substring(0, sArrObject[i].Length - nIs_EO_SubflowsheetLength);
                        // A prefix is built for every EO entry, nested ones included, so
                        // lstHEOVarPrefix runs parallel to lstHEOSubflowsheet, not to the
                        // top-level list. GetHEOPrefixByHEOSubflowsheetName throws on failure,
                        // which the catch below turns into an error.
                        sHEOPrefix = GetHEOPrefixByHEOSubflowsheetName(sHEOSubflowsheet);

                        // set the subflowsheet list
                        lstHEOSubflowsheet.Add(sHEOSubflowsheet);

                        // set top-level subflowsheet list
                        if (sHEOSubflowsheet.IndexOf('.') < 0)
                        {
                            // A name without a dot is top level, e.g. A but not A.B. A duplicate
                            // is added to the list again but only once to the upper-case set.
                            lstHEOTopLevelSubflowsheet.Add(sHEOSubflowsheet);
                            hsHEOTopLevelSubflowsheetU.Add(sHEOSubflowsheet.ToUpper());
                        }

                        // set HEO variable prefix list
                        lstHEOVarPrefix.Add(sHEOPrefix);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// VariableTypeEnum indicates the type of an AOL CxsNode Variable
        /// </summary>
        /// <param name="iModelTypeIn"></param>
        /// <param name="iApRunTypeIn"></param>
        /// <param name="lstHEOVarPrefix"></param>
        /// <param name="sVariableDisplayName"></param>
        /// <param name="iVariableType"></param>
        /// <param name="sHEOTopLevelSubflowsheetName"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetVariableType(short iModelTypeIn, short iApRunTypeIn, List<string> lstHEOVarPrefix, string sVariableDisplayName
                                             , out VariableTypeEnum iVariableType
                                             , out string sHEOTopLevelSubflowsheetName)
        {
            string sErrMsg = "";
            // iVariableType starts as AspenPlusSM and keeps that value when the model type is not
            // handled, so callers must check the returned text before trusting it.
            iVariableType = VariableTypeEnum.AspenPlusSM;
            sHEOTopLevelSubflowsheetName = "";
            bool bHasPrefix;

            try
            {
                // The shorts are cast to the enums without a range check. A number that names no
                // member reaches the default case and returns an error.
                ModelTypeEnum iModelType = (ModelTypeEnum)iModelTypeIn;
                APlusRunType iApRunType = (APlusRunType)iApRunTypeIn;

                switch (iModelType)
                {
                    case ModelTypeEnum.ACMF:
                        iVariableType = VariableTypeEnum.ACM;
                        break;
                    case ModelTypeEnum.AMRF://we cannot really tell if it is SM or CM, we will assume SM for now
                        iVariableType = VariableTypeEnum.AMR;
                        break;
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        // For the Aspen Plus file types, only the EO run type gives AspenPlusEO.
                        // Every other run type gives AspenPlusSM.
                        if (iApRunType == APlusRunType.EO)
                            iVariableType = VariableTypeEnum.AspenPlusEO;
                        else
                            iVariableType = VariableTypeEnum.AspenPlusSM;
                        break;
                    case ModelTypeEnum.AUF://we cannot really tell if it is SM or CM, we will assume SM for now
                        iVariableType = VariableTypeEnum.AU;
                        break;
                    case ModelTypeEnum.DYNF:
                        iVariableType = VariableTypeEnum.AspenDynamics;
                        break;
                    case ModelTypeEnum.EDR:
                        iVariableType = VariableTypeEnum.EDR;
                        break;
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        // For HYSYS cases, the display name decides. StringUtils.StartWithPrefix
                        // tests it against the HEO prefixes and returns a sub-flowsheet name
                        // through its out parameter. A name with no prefix gives HYSYSSM.
                        bHasPrefix = StringUtils.StartWithPrefix(lstHEOVarPrefix, sVariableDisplayName, out sHEOTopLevelSubflowsheetName);
                        iVariableType = (bHasPrefix) ? VariableTypeEnum.HYSYSEO : VariableTypeEnum.HYSYSSM;
                        break;
                    default:
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }


        /// <summary>
        /// This method constructs an EE variable prefix given EO subflowsheet name.
        /// Exception if error occurs.
        /// </summary>
        /// <param name="sEOSubflowsheet"></param>
        /// <returns></returns>
        public static string GetHEOPrefixByHEOSubflowsheetName(string sEOSubflowsheet)
        {
            string sErrMsg = "";
            string sHEOPrefix = "";

            try
            {
                // The added quote makes the prefix also cover the opening quote of the variable
                // name, so IsHEOVariable matches only names with a quote at that position.
                sHEOPrefix = GetHEOPrefixByHEOSubflowsheetNameWOEndingDoubleQuote(sEOSubflowsheet);
                sHEOPrefix += "\"";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Errors are thrown, not returned, because the return value is the prefix.
                // SetHYSYSEOSubflowsheetListAndHEOVarPrefixList relies on its own catch for this.
                throw new Exception(sErrMsg);
            }

            return sHEOPrefix;
        }

        /// <summary>
        /// This method constructs an EE variable prefix given EO subflowsheet name.
        /// Exception if error occurs.
        /// It does NOT end the prefix with a double quote character
        /// </summary>
        /// <param name="sEOSubflowsheet"></param>
        /// <returns></returns>
        public static string GetHEOPrefixByHEOSubflowsheetNameWOEndingDoubleQuote(string sEOSubflowsheet)
        {
            string sErrMsg = "";
            string sHEOPrefix = "";

            try
            {
                // Only outer whitespace is trimmed, and each dotted level becomes one UnitOps
                // step. Example: A.B gives AOLConstants.PathToUnitOps + ".A.UnitOps.B.Variables.EO
                // Variable.".
                string[] sArrSubParts = sEOSubflowsheet.Trim().Split(AOLConstants.CharArrayDot);
                // HEO_EO_variable:"Top.subflowsheet.UnitOps.subflowsheet.UnitOps.some block name.Variables.EO Variable.some var name"
                sHEOPrefix = AOLConstants.PathToUnitOps + "." + string.Join(".UnitOps.", sArrSubParts) + ".Variables.EO Variable.";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return sHEOPrefix;
        }

        public static string GetPathToHEOSubflowsheetSUnitOps(string sEOSubflowsheet, out string sPath)
        {
            string sErrMsg = "";
            sPath = "";

            try
            {
                string sPathToHEOSubFlowsheet;
                // The UnitOps and Streams paths are both built on GetPathToHEOSubflowsheet, so all
                // three stay consistent if the path scheme changes.
                sErrMsg = GetPathToHEOSubflowsheet(sEOSubflowsheet, out sPathToHEOSubFlowsheet);
                if (sErrMsg != "")
                    goto Label_Return;

                // Example: A.B gives the base path followed by .A.UnitOps.B.UnitOps, the folder
                // whose child IDs are the sub-flowsheet's blocks.
                sPath = sPathToHEOSubFlowsheet + ".UnitOps";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string GetPathToHEOSubflowsheetSStreams(string sEOSubflowsheet, out string sPath)
        {
            string sErrMsg = "";
            sPath = "";

            try
            {
                string sPathToHEOSubFlowsheet;
                sErrMsg = GetPathToHEOSubflowsheet(sEOSubflowsheet, out sPathToHEOSubFlowsheet);
                if (sErrMsg != "")
                    goto Label_Return;

                // Example: A.B gives the base path followed by .A.UnitOps.B.Streams, the folder
                // whose child IDs are the sub-flowsheet's streams.
                sPath = sPathToHEOSubFlowsheet + ".Streams";
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method constructs an EE variable prefix given EO subflowsheet name.
        /// </summary>
        /// <param name="sEOSubflowsheet"></param>
        /// <param name="sPath"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetPathToHEOSubflowsheet(string sEOSubflowsheet, out string sPath)
        {
            string sErrMsg = "";
            sPath = "";

            try
            {
                string[] sArrSubParts = sEOSubflowsheet.Trim().Split(AOLConstants.CharArrayDot);
                // Example: A.B gives AOLConstants.PathToUnitOps + ".A.UnitOps.B". A null name
                // throws in Trim and comes back as an error with sPath empty.
                sPath = AOLConstants.PathToUnitOps + "." + string.Join(".UnitOps.", sArrSubParts);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method collects HEO subflowsheet recursively
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="sParentPath"></param>
        /// <param name="sParent"></param>
        /// <param name="lstHYSYSEOSubflowsheet"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetHYSYSEOSubflowsheets(CxsCase xCxsCase, string sParentPath, string sParent, ref List<string> lstHYSYSEOSubflowsheet)
        {
            string sErrMsg = "";

            string sFullPathPrefix, sAChild, sChildIDs, sChildUpperPath;
            string[] sArrNodePath, sArrSimpleChild;
            CxsBatchRequestData xData;
            // Keys are the upper-cased paths of children that are EO-template sub-flowsheets in EO
            // mode. The map lets the second pass test each child whatever the case of the path in
            // the batch reply.
            Dictionary<string, string> dicUpperPathUSimpleChild = new Dictionary<string, string>();

            try
            {
                // sParentPath is a UnitOps folder. The top call passes AOLConstants.PathToUnitOps,
                // and recursive calls pass a found sub-flowsheet path plus .UnitOps.
                sFullPathPrefix = sParentPath + ".";

                sErrMsg = CxsUtils.GetChildIDs(xCxsCase, sParentPath, out sChildIDs);
                if (sErrMsg != "")
                    goto Label_Return;

                // A folder with no children ends the recursion for this branch without error.
                if (string.IsNullOrWhiteSpace(sChildIDs))
                    goto Label_Return;

                // Trimming first drops leading and trailing separators, which would otherwise
                // split into empty child IDs.
                sChildIDs = sChildIDs.Trim();
                sArrSimpleChild = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                sArrNodePath = new string[sArrSimpleChild.Length];
                string[] sArrValue = new string[sArrSimpleChild.Length];
                // sArrValue gets one empty slot per child and sArrNodePath the full child path, so
                // BatchGet receives two arrays of equal length.
                for (int i = 0; i < sArrSimpleChild.Length; i++)
                {
                    sArrValue[i] = "";
                    sArrNodePath[i] = sFullPathPrefix + sArrSimpleChild[i];
                }

                string[] sArrAttr = new string[1];
                sArrAttr[0] = "type";

                CxsBatchRequest xRequest;
                // One BatchGet fetches the type attribute of all children at once, instead of one
                // call per child.
                xData = xCxsCase.BatchGet(sArrNodePath, sArrValue, sArrAttr) as CxsBatchRequestData;
                foreach (CxsBatchRequest item in xData.Requests)
                {
                    xRequest = item;
                    // Replies for any other attribute are skipped.
                    if (xRequest.Attribute != "type")
                        continue;

                    // Only children of type HysysEOTemplateOpObject, compared case-insensitively,
                    // are candidates. Each candidate costs one more query, for its EO mode.
                    if (string.Compare(xRequest.ValueAsString, "HysysEOTemplateOpObject", true) == 0)
                    {
                        bool bIsEO;
                        string sPathToHEOSubflowsheetOnly;

                        sPathToHEOSubflowsheetOnly = xRequest.Path;
                        // A failure here ends the whole walk. Sub-flowsheets already added to
                        // lstHYSYSEOSubflowsheet stay in it.
                        sErrMsg = GetHEOsubflowsheetSimulationMode(xCxsCase, sPathToHEOSubflowsheetOnly, out bIsEO);
                        if (sErrMsg != "")
                            goto Label_Return;

                        // Templates not in EO mode are dropped together with everything below
                        // them, because only kept children are descended into.
                        if (bIsEO)
                            dicUpperPathUSimpleChild.Add(sPathToHEOSubflowsheetOnly.ToUpper(), sPathToHEOSubflowsheetOnly);
                    }
                }

                List<string> lstSimpleChildUp = new List<string>();
                List<string> lstHEOSubFlowsheetUp = new List<string>();

                // The second pass walks the requested paths, not the replies, so found children
                // are added in the order the case lists them.
                for (int i = 0; i < sArrNodePath.Length; i++)
                {
                    sChildUpperPath = sArrNodePath[i].ToUpper();
                    if (dicUpperPathUSimpleChild.ContainsKey(sChildUpperPath))
                    {
                        // Names are built as dotted chains. Example: a top-level child B gives B,
                        // and the same child under parent A gives A.B, the form the object list
                        // later carries.
                        if (string.IsNullOrEmpty(sParent))
                            sAChild = sArrSimpleChild[i];
                        else
                            sAChild = sParent + "." + sArrSimpleChild[i];

                        // The caller's list is shared across the recursion. All EO children of
                        // this folder are appended before any of them is descended into, e.g. A
                        // and C come before A.X. CollectHYSYSObjects sorts the list afterwards.
                        lstHYSYSEOSubflowsheet.Add(sAChild);

                        lstSimpleChildUp.Add(sAChild);
                        // The recursion target is the kept child's path as returned in the reply,
                        // plus .UnitOps.
                        lstHEOSubFlowsheetUp.Add(dicUpperPathUSimpleChild[sChildUpperPath] + ".UnitOps");
                    }
                }

                // Each EO child is walked in turn, with its dotted name as the new parent. The
                // first error stops the remaining ones.
                for (int i = 0; i < lstSimpleChildUp.Count; i++)
                {
                    sErrMsg = GetHYSYSEOSubflowsheets(xCxsCase, lstHEOSubFlowsheetUp[i], lstSimpleChildUp[i], ref lstHYSYSEOSubflowsheet);
                    if (sErrMsg != "")
                        goto Label_Return;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string GetRefSYSReactorsForCalibration(CxsCase xCxsCase, out List<string> lstRefSYSReactor)
        {
            string sErrMsg = "";
            string sFullPathPrefix, sChildIDs;
            string[] sArrNodePath, sArrSimpleChild;
            CxsBatchRequestData xData;
            string[] sArrValue = null;
            Dictionary<string, string> dicPathUName = new Dictionary<string, string>();
            // lstRefSYSReactor is set to null here and to a new list inside the try. Entries look
            // like R1 (Hydrocracker), the form EnterCalibrationEnv parses back.
            lstRefSYSReactor = null;

            try
            {
                lstRefSYSReactor = new List<string>();
                // Only direct children of AOLConstants.PathToUnitOps are checked. Reactors inside
                // sub-flowsheets are not searched.
                sFullPathPrefix = AOLConstants.PathToUnitOps + ".";

                // The type table must exist before the replies are tested against it in the loop
                // below.
                sErrMsg = InitializeDicRefSYSReactorSupportingCalibration();
                if (sErrMsg != "")
                    goto Label_Return;

                sErrMsg = CxsUtils.GetChildIDs(xCxsCase, AOLConstants.PathToUnitOps, out sChildIDs);
                if (sErrMsg != "")
                    goto Label_Return;

                if (string.IsNullOrWhiteSpace(sChildIDs))
                    goto Label_Return;

                sChildIDs = sChildIDs.Trim();
                sArrSimpleChild = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                sArrNodePath = new string[sArrSimpleChild.Length];
                sArrValue = new string[sArrSimpleChild.Length];
                for (int i = 0; i < sArrSimpleChild.Length; i++)
                {
                    sArrValue[i] = "";
                    sArrNodePath[i] = sFullPathPrefix + sArrSimpleChild[i];
                }

                string[] sArrAttr = new string[1];
                sArrAttr[0] = "type";

                CxsBatchRequest xRequest;
                // All child types come back from one BatchGet call.
                xData = xCxsCase.BatchGet(sArrNodePath, sArrValue, sArrAttr) as CxsBatchRequestData;
                foreach (CxsBatchRequest item in xData.Requests)
                {
                    xRequest = item;
                    if (xRequest.Attribute != "type")
                        continue;

                    // The lookup uses the table's default comparer, so the type text must match a
                    // key exactly, case included. The stored value is the display name.
                    if (m_dicRefSYSReactorSupportingCalibration.ContainsKey(xRequest.ValueAsString))
                        dicPathUName.Add(xRequest.Path.ToUpper(), m_dicRefSYSReactorSupportingCalibration[xRequest.ValueAsString]);
                }

                string sTmpPath;
                // The output follows the order of the children in the case. A reactor is listed
                // only when its upper-cased requested path equals the upper-cased reply path.
                for (int i = 0; i < sArrNodePath.Length; i++)
                {
                    sTmpPath = sArrNodePath[i].ToUpper();
                    if (dicPathUName.ContainsKey(sTmpPath))
                        lstRefSYSReactor.Add(sArrSimpleChild[i] + " (" + dicPathUName[sTmpPath] + ")");
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Maps a reactor object type to the display name used in the object list. It is null until
        /// InitializeDicRefSYSReactorSupportingCalibration first runs, and then kept for the life
        /// of the process.
        /// </summary>
        private static Dictionary<string, string> m_dicRefSYSReactorSupportingCalibration = null;

        private static string InitializeDicRefSYSReactorSupportingCalibration()
        {
            string sErrMsg = "";

            try
            {
                // The table is built only once. Later calls return at once with no error.
                if (m_dicRefSYSReactorSupportingCalibration != null)
                    goto Label_Return;

                // These three types are the only reactors treated as calibratable. Adding a pair
                // here makes GetRefSYSReactorsForCalibration list that type and
                // EnterCalibrationEnv recognise its suffix.
                m_dicRefSYSReactorSupportingCalibration = new Dictionary<string, string>();
                m_dicRefSYSReactorSupportingCalibration.Add("CatRefOpObject", "Catalytic Reformer");
                m_dicRefSYSReactorSupportingCalibration.Add("HCROpObject", "Hydrocracker");
                m_dicRefSYSReactorSupportingCalibration.Add("FCCOpObject", "Fluidized Catalytic Cracking");
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method indicates whether HYSYS host is trying to get run in the context of calibrating
        /// a reactor from user input, and if so, the name of that reactor.
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="sObjectToRun"></param>
        /// <param name="bIsForCalibration"></param>
        /// <param name="sRefSYSReactorName"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string EnterCalibrationEnv(CxsCase xCxsCase, string sObjectToRun, out bool bIsForCalibration, out string sRefSYSReactorName)
        {
            string sErrMsg = "";
            string sSuffix = "";
            // Both outs start as false and empty, so any failure or non-match reports no
            // calibration.
            bIsForCalibration = false;
            sRefSYSReactorName = "";

            try
            {
                sErrMsg = InitializeDicRefSYSReactorSupportingCalibration();
                if (sErrMsg != "")
                    goto Label_Return;

                // Each display name is tried as a case-insensitive suffix in parentheses with a
                // leading space. The loop breaks on the first hit, so sSuffix still holds the
                // matching suffix below.
                foreach (KeyValuePair<string, string> item in m_dicRefSYSReactorSupportingCalibration)
                {
                    sSuffix = " (" + item.Value + ")";
                    if (sObjectToRun.EndsWith(sSuffix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bIsForCalibration = true;
                        break;
                    }
                }

                if (!bIsForCalibration)
                    goto Label_Return;

                // Example: R1 (Hydrocracker) loses the 15-character suffix " (Hydrocracker)" and
                // gives R1.
                sRefSYSReactorName = sObjectToRun.Substring(0, sObjectToRun.Length - sSuffix.Length);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method indicates whether HYSYS host is trying to get run in the context of HEO subflowsheet.
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="sObjectToRun"></param>
        /// <param name="bIsForHYSYSEOSubflowsheet"></param>
        /// <param name="sHEOSubflowsheetName"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetHEOSubflowsheetName(CxsCase xCxsCase, string sObjectToRun, out bool bIsForHYSYSEOSubflowsheet, out string sHEOSubflowsheetName)
        {
            string sErrMsg = "";
            string sSuffix = "";
            bIsForHYSYSEOSubflowsheet = false;
            sHEOSubflowsheetName = "";

            try
            {
                // This suffix matches the one CollectHYSYSObjects appends, so stripping it
                // reverses that step. Example: A.B (EO Sub-Flowsheet) gives A.B and true, while
                // Simulation gives false and an empty name.
                sSuffix = " (EO Sub-Flowsheet)";
                if (sObjectToRun.EndsWith(sSuffix, StringComparison.InvariantCultureIgnoreCase))
                {
                    bIsForHYSYSEOSubflowsheet = true;
                    sHEOSubflowsheetName = sObjectToRun.Substring(0, sObjectToRun.Length - sSuffix.Length);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method return the full DOT version of HEO subflowsheet name for the given path, which should end with 
        /// a forward slash
        /// </summary>
        /// <param name="sVarFullName"></param>
        /// <param name="sObjectList"></param>
        /// <param name="sHEOSubflowsheetName"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetHEOSubflowsheetNameFromVariableName(string sVarFullName, string sObjectList, out string sHEOSubflowsheetName)
        {
            // The name is left empty, with no error, when the variable is not an HEO one for the
            // given object list.
            sHEOSubflowsheetName = "";
            int nIndex1 = -1, nIndex2 = -1;
            bool bIsEOVariable = false;
            string sErrMsg = "";

            try
            {
                // The object list is parsed again on each call to build the prefix list, so
                // repeated calls repeat that work.
                sErrMsg = IsHEOVariable(sVarFullName, sObjectList, out bIsEOVariable);
                if (sErrMsg.Length > 0)
                    goto Label_Return;

                if (!bIsEOVariable)
                    goto Label_Return;

                // The start index skips AOLConstants.PathToUnitOps and the dot after it. The
                // prefix test above guarantees that the variable path begins with that text.
                nIndex1 = AOLConstants.PathToUnitOps.Length + 1;                
                // The first occurrence of the marker ends the name. A name whose marker differs in
                // case is not found here and leads to the error below.
                nIndex2 = sVarFullName.IndexOf(".Variables.EO Variable.");

                // contract: HEP_EO_variable: "Top.HEO.subflowsheet.UnitOps.subflowsheet2.UnitOps.block.Variables.EO Variable.variable3"
                // or HEP_EO_variable0: "Top.HEO.subflowsheet.UnitOps.block.Variables.EO Variable.variable3"
                if (nIndex2 == -1)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.FailedToFindSubflowsheetForVariable, sVarFullName);
                    goto Label_Return;
                }
                // Example: with P as AOLConstants.PathToUnitOps, P.A.UnitOps.B.Variables.EO
                // Variable."v" gives A.UnitOps.B, the text between the prefix and the marker.
                sHEOSubflowsheetName = sVarFullName.Substring(nIndex1, (nIndex2 - nIndex1));
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string CollectHYSYSObjects(CxsCase xCxsCase, out List<string> lstHYSYSObject, out bool bHasRefSYSReactorForCalibration)
        {
            string sErrMsg = "";
            // Children of this folder are listed as data fit entries.
            string sDataFitRootPath = "Top.appModel.Data Fits";
            List<string> lstDataFitPath;
            List<string> lstRefSYSReactor = null;
            List<string> lstEOSubflowsheet = null;
            bHasRefSYSReactorForCalibration = false;
            lstHYSYSObject = new List<string>();

            try
            {
                // A null case is reported as an error and leaves lstHYSYSObject empty.
                if (xCxsCase == null)
                {
                    sErrMsg = AOLLocalization.Properties.Resources.RetrievedCxsCaseObjectIsNull;
                    goto Label_Return;
                }

                // The list is still empty at this point, so a dynamic case yields zero objects and
                // success.
                if (xCxsCase.Solver.RunMode.Equals("Dynamic", StringComparison.InvariantCultureIgnoreCase))
                {
                    //we bypass the check if the case is a dyn case
                    goto Label_Return;
                }

                // The list order is fixed: these two entries first, then data fits, calibratable
                // reactors and the sorted EO sub-flowsheets. Each of the later kinds is marked by
                // its own suffix.
                lstHYSYSObject.Add("Simulation");
                lstHYSYSObject.Add("Case Optimizer");

                sErrMsg = CxsUtils.GetChildFolders(xCxsCase, sDataFitRootPath, out lstDataFitPath);
                if (sErrMsg != "")
                    goto Label_Return;

                // Each data fit path gets the suffix " (Data Fits)", with a leading space.
                foreach (string sAChildPath in lstDataFitPath)
                    lstHYSYSObject.Add(sAChildPath + " (Data Fits)");

                //find out if there are reactors that are ready for calibration in a given case and collect them
                sErrMsg = GetRefSYSReactorsForCalibration(xCxsCase, out lstRefSYSReactor);
                if (sErrMsg != "")
                    goto Label_Return;

                // Reactor entries are appended after the data fits, in the order the case lists
                // them, and already carry their own suffix.
                bHasRefSYSReactorForCalibration = lstRefSYSReactor.Count > 0;

                foreach (string sRefSYSReactor in lstRefSYSReactor)
                    lstHYSYSObject.Add(sRefSYSReactor);

                //find all HEO subflowsheets
                lstEOSubflowsheet = new List<string>();
                // The walk starts at the top UnitOps folder with an empty parent, so top-level
                // names carry no dot.
                sErrMsg = GetHYSYSEOSubflowsheets(xCxsCase, AOLConstants.PathToUnitOps, "", ref lstEOSubflowsheet);
                if (sErrMsg != "")
                    goto Label_Return;

                // Sorting uses the default string comparison, so a parent such as A comes before
                // its child A.B.
                lstEOSubflowsheet.Sort();

                // The reactor flag reflects only whether any calibratable reactor was found.
                bHasRefSYSReactorForCalibration = lstRefSYSReactor.Count > 0;

                // The suffix appended here is the one
                // SetHYSYSEOSubflowsheetListAndHEOVarPrefixList and GetHEOSubflowsheetName strip
                // again.
                foreach (string sEOSubflowsheet in lstEOSubflowsheet)
                    lstHYSYSObject.Add(sEOSubflowsheet + " (EO Sub-Flowsheet)");
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// Collect ObjectList in dynamic form (array) and static form (concatenation of dyn form)
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="sObjectList">Simulation; in a concatenated form</param>
        /// <param name="bHasRefSYSReactorForCalibration"></param>
        /// <returns></returns>
        public static string CollectHYSYSObjectsForStandAlone(CxsCase xCxsCase, out string sObjectList, out bool bHasRefSYSReactorForCalibration)
        {
            string sErrMsg = "";
            sObjectList = "";
            bHasRefSYSReactorForCalibration = false;
            List<string> lstHYSYSObject = new List<string>();

            try
            {
                sErrMsg = CollectHYSYSObjects(xCxsCase, out lstHYSYSObject, out bHasRefSYSReactorForCalibration);
                if (sErrMsg != "")
                    goto Label_Return;

                // An empty list, as for a dynamic case, leaves sObjectList empty with no error.
                if (lstHYSYSObject.Count == 0)
                    goto Label_Return;

                // Entries are joined with AOLConstants.SemicolonReplacement, not ';'.
                // IsHEOVariable(string, string, ...) turns the separator back before splitting.
                sObjectList = string.Join(AOLConstants.SemicolonReplacement, lstHYSYSObject);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string InqNumberOfIterForAHYSYSSubflowsheet(CxsCase xCxsCase, string sPathToHEOSubflowsheet, out short nIter)
        {
            string sErrMsg = "";
            // nIter is 0 on every failure path, so callers need the returned text to tell a
            // failure from a real zero.
            nIter = 0;

            try
            {
                // The value sits under the sub-flowsheet's Variables folder, at the name
                // AOLConstants.EO_Number_of_Iterations.
                string sPath = CxsPath.CombinePaths(sPathToHEOSubflowsheet, AOLConstants.Variables);
                sPath = CxsPath.CombinePaths(sPath, AOLConstants.EO_Number_of_Iterations);

                double dValue;
                // A single-path BatchGet of the value attribute returns an object, which is null
                // when nothing comes back.
                object ValueObj = xCxsCase.BatchGet(sPath, "value", "");
                if (ValueObj == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.RetrievedValueForIsNull, sPath);
                    goto Label_Return;
                }

                try
                {
                    // This is an unboxing cast, so it succeeds only for a boxed double. A boxed
                    // int or a string throws and is reported together with the value's text.
                    dValue = (double)ValueObj;
                }
                catch (Exception ex)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredWhileCastingToADouble, ValueObj.ToString());
                    sErrMsg = sErrMsg + "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
                    goto Label_Return;
                }

                // The cast to short truncates toward zero, e.g. 12.9 becomes 12.
                nIter = (short)dValue;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string InquireConvgSumForHYSYSEOSubflowsheet(CxsCase xCxsCase, string sPathToEOSubflowsheet, out string sFailText, out int ostat)
        {
            string sErrMsg = "";
            sFailText = "";
            // Both outs start as empty and 0. If the status read fails after the summary was read,
            // sFailText keeps that summary.
            ostat = 0;

            try
            {
                string sVariables = CxsPath.CombinePaths(sPathToEOSubflowsheet, AOLConstants.Variables);

                #region Get EO_Convergence_Summary

                string sPathEOConvergenceSummary = CxsPath.CombinePaths(sVariables, AOLConstants.EO_Convergence_Summary);

                object ValueObj = xCxsCase.BatchGet(sPathEOConvergenceSummary, "value", "");
                if (ValueObj == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.RetrievedEOConvergenceSummaryForEOSubflowsheetIsNull, sPathToEOSubflowsheet);
                    goto Label_Return;
                }

                // The summary is passed back as text, whatever its type.
                sFailText = ValueObj.ToString();

                #endregion Get EO_Convergence_Summary

                #region Get EO_Convergence_Status

                string sPathEOConvergenceStatus = CxsPath.CombinePaths(sVariables, AOLConstants.EO_Convergence_Status);

                ValueObj = xCxsCase.BatchGet(sPathEOConvergenceStatus, "value", "");
                if (ValueObj == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.RetrievedEOConvergenceStatusForEOSubflowsheetIsNull, sPathToEOSubflowsheet);
                    goto Label_Return;
                }

                // The status must come back as a boxed double. It is truncated to an int, and only
                // its last decimal digit is returned. Example: 23.0 gives 23 and then ostat 3, and
                // -23 gives -3, because the C# remainder keeps the sign of the dividend.
                int nStat = (int)(double)ValueObj;
                ostat = nStat % 10;

                #endregion Get EO_Convergence_Status
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg.Length > 0)
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// decide sIsHYSYSRTOFlag to be passed to the worker using logic and info
        /// Case 1- visible interactive service, false
        /// Case 2- dyn, false
        /// Case 3- EO subflowsheet from user input, true
        /// Case 4- top level EO subflowsheets, true
        /// Case 5- otherwise, false
        /// </summary>
        /// <param name="iServiceType"></param>
        /// <param name="bHasHEOSubflowsheetFromUserInput"></param>
        /// <param name="bIsDynamic"></param>
        /// <param name="nHEOTopLevelSubflowsheets"></param>
        /// <param name="bIsHYSYSRTO"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetHYSYSRTOFlag(AOLServiceRunnerEnum iServiceType
                                             , bool bHasHEOSubflowsheetFromUserInput
                                             , bool bIsDynamic
                                             , int nHEOTopLevelSubflowsheets
                                             , out bool bIsHYSYSRTO)
        {
            string sErrMsg = "";
            // bIsHYSYSRTO is false unless one of the two true cases below is reached.
            bIsHYSYSRTO = false;

            try
            {
                //if there is an EO from listbox
                //we assume that the model is certainly an EO one
                if (iServiceType == AOLServiceRunnerEnum.VisibleInteractive)//case 1
                {
                    // The checks run in a fixed order and the first match decides. A visible
                    // interactive service therefore gets false even with an EO sub-flowsheet from
                    // user input or with top-level EO sub-flowsheets.
                    bIsHYSYSRTO = false;
                    goto Label_Return;
                }

                // A dynamic case gets false before the EO inputs are looked at.
                if (bIsDynamic)
                {
                    bIsHYSYSRTO = false;
                    goto Label_Return;
                }

                if (bHasHEOSubflowsheetFromUserInput)
                {
                    bIsHYSYSRTO = true;
                    goto Label_Return;
                }

                // Any positive count is enough. Zero or a negative count leaves the flag false.
                if (nHEOTopLevelSubflowsheets > 0)
                    bIsHYSYSRTO = true;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }


        /// <summary>
        /// This method indicates whether the HEO subflowsheet at the given path is in EO mode
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="sPath"></param>
        /// <param name="bIsEO"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string GetHEOsubflowsheetSimulationMode(CxsCase xCxsCase, string sPath, out bool bIsEO)
        {
            string sErrMsg = "";
            // bIsEO starts true and stays true when the value comes back null, even though an
            // error is returned then, so callers must check the error first.
            bIsEO = true;

            try
            {
                // The mode is read from the sub-flowsheet's Variables.Flowsheet Solver.Is EO mode
                // node, appended as plain text with dots.
                string sPathFull = sPath + ".Variables.Flowsheet Solver.Is EO mode";
                object ValueObj = xCxsCase.BatchGet(sPathFull, "value", "");

                if (ValueObj == null)
                {
                    sErrMsg = string.Format(Resources.RetrievedValueForVariableIsNull, sPathFull);
                    goto Label_Return;
                }

                int nIsEO;
                // The value's text must parse as an int: 0 gives false and any other integer gives
                // true. Text that does not parse, such as True or 0.5, gives false.
                if (!int.TryParse(ValueObj.ToString(), out nIsEO))
                {
                    //if something goes wrong, we will simply BE and let EO simulation take care of it later
                    bIsEO = false;
                }
                else
                {
                    bIsEO = (nIsEO != 0);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This function updates the XID for each line with the XID value retrieved from the given HEO subflowsheet
        /// </summary>
        /// <param name="xCxsCase">HYSYS CxsCase object</param>
        /// <param name="lstPathU">a list of upper-cased paths of the EO variables</param>
        /// <returns>Empty string if succeeds, otherwise, an error message</returns>
        public static string GetHEOVarXIDForAListOfPaths(CxsCase xCxsCase, List<string> lstPathU)
        {
            // Each entry in lstPathU must already be a key in CxsUtils.m_dicAOLCxsNodeAll. A
            // missing key throws, and the catch turns that into an error.
            string sErrMsg = "";
            string[] sArrPath = null;

            try
            {
                sArrPath = new string[lstPathU.Count];
                string[] sArrValue = new string[lstPathU.Count];
                AOLCxsNode xAOLCxsNode;

                for (int i = 0; i < lstPathU.Count; i++)
                {
                    sArrValue[i] = "";
                    xAOLCxsNode = CxsUtils.m_dicAOLCxsNodeAll[lstPathU[i]];
                    // The node's stored path, not the upper-case key, is turned into the XID path
                    // by swapping .Variables.EO Variable. for .Variables.EO Variable XID., e.g.
                    // ...EO Variable.x becomes ...EO Variable XID.x.
                    sArrPath[i] = xAOLCxsNode.Path.Replace(".Variables.EO Variable.", ".Variables.EO Variable XID.");
                }

                string[] sArrAttr = new string[1];
                sArrAttr[0] = "value";

                CxsBatchRequest xRequest;

                // All XIDs are fetched in one BatchGet call.
                CxsBatchRequestData xData = xCxsCase.BatchGet(sArrPath, sArrValue, sArrAttr) as CxsBatchRequestData;

                string sNodePath, sAttribute;

                int nXID;
                string sXID;
                foreach (CxsBatchRequest item in xData.Requests)
                {
                    xRequest = item;
                    sNodePath = xRequest.Path;
                    sAttribute = xRequest.Attribute;

                    if (sAttribute != "value")
                        continue;


                    // The reply path is mapped back to the variable path and upper-cased to find
                    // the node, so the reply must carry the same path text apart from case.
                    sNodePath = sNodePath.Replace(".Variables.EO Variable XID.", ".Variables.EO Variable.");
                    sXID = xRequest.ValueAsString;

                    // A non-integer XID stops the update. Nodes handled earlier keep their new
                    // XID.
                    if (!int.TryParse(sXID, out nXID))
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sXID);
                        goto Label_Return;
                    }

                    CxsUtils.m_dicAOLCxsNodeAll[sNodePath.ToUpper()].XID = nXID;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method will go through each top HEO subflowsheet to fix HEO variable spec type from 1 to a right value.
        /// FixSpecTypeForATopHEOSubFlowsheet
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="cn"></param>
        /// <param name="xCallBackAgent"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string FixHEOVariableSpecTypeForACase(CxsCase xCxsCase, SqlConnection cn, ICallBackAgent xCallBackAgent)
        {
            string sErrMsg = "";

            try
            {
                // NumberOfTopHEOSubflowsheets and m_lstTopHEOSubflowsheet are static state on
                // AOLCxsNode, so they must be filled before this runs. A count of 0 returns at
                // once with no error.
                if (AOLCxsNode.NumberOfTopHEOSubflowsheets == 0)
                    goto Label_Return;

                // Sub-flowsheets are processed one by one, and the first error stops the rest.
                // Database updates already run for earlier ones are not undone here.
                foreach (string sTopHEOSubflowsheet in AOLCxsNode.m_lstTopHEOSubflowsheet)
                {
                    sErrMsg = FixSpecTypeForATopHEOSubFlowsheet(xCxsCase, cn, sTopHEOSubflowsheet, xCallBackAgent);
                    if (sErrMsg != "")
                        goto Label_Return;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This method will go through the given top HEO subflowsheet to fix HEO variable spec type from 1 to a right value.
        /// </summary>
        /// <param name="xCxsCase"></param>
        /// <param name="cn"></param>
        /// <param name="sTopHEOSubflowsheet"></param>
        /// <param name="xCallBackAgent"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string FixSpecTypeForATopHEOSubFlowsheet(CxsCase xCxsCase, SqlConnection cn, string sTopHEOSubflowsheet, ICallBackAgent xCallBackAgent)
        {
            string sErrMsg = "";

            try
            {
                List<string> lstPath = new List<string>();
                Dictionary<string, short> dicPathUSpecType;

                // Spec types are read from the Variables.EO Variable Spec Type folder of the
                // top-level sub-flowsheet. The loop below maps each child back to an EO variable
                // by swapping that folder name.
                string sPathToHEOSubFlowsheet = CxsPath.CombinePathAndId(AOLConstants.PathToUnitOps, sTopHEOSubflowsheet);
                    sPathToHEOSubFlowsheet = CxsPath.CombinePathAndId(sPathToHEOSubFlowsheet, AOLConstants.Variables);
                    sPathToHEOSubFlowsheet = CxsPath.CombinePathAndId(sPathToHEOSubFlowsheet, "EO Variable Spec Type");

                string sFullPath,sChildIDs;
                sErrMsg = CxsUtils.GetChildIDs(xCxsCase, sPathToHEOSubFlowsheet, out sChildIDs);
                if (sErrMsg != "")
                    goto Label_Return;

                // The child list is split without trimming the whole text, so empty pieces are
                // possible. The loop below skips them.
                string[] sArrSimpleChildPath = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                string sSimpleChildPath;
                List<string> lstSQLUpdateUPath;
                string sAOLLongName, sSpecType,sBackgroundColor;
                // nListCount counts all split pieces, blanks included, so the progress messages
                // can show a higher number than the paths actually read.
                int nListCount = sArrSimpleChildPath.Length;
                // Progress is reported only when a callback agent is given. A null agent just
                // skips the messages.
                if (xCallBackAgent != null)
                {
                    sBackgroundColor = string.Format(AOLLocalization.Properties.Resources.RetrievingEOSpecTypeForEOVariablesInHYSYSTopLevelEOSubflowsheet, nListCount.ToString(), sTopHEOSubflowsheet);
                    xCallBackAgent.SendMessage(sBackgroundColor);
                }
                for (int i = 0; i < nListCount; i++)
                {
                    sSimpleChildPath = sArrSimpleChildPath[i].Trim();
                    // A blank child id is skipped, and the remaining ones are still processed.
                    if (string.IsNullOrWhiteSpace(sSimpleChildPath))
                        continue;

                    sFullPath = CxsPath.CombinePathAndId(sPathToHEOSubFlowsheet, sSimpleChildPath);

                    lstPath.Add(sFullPath);
                }

                // When no usable child remains, nothing is read or written and no error is
                // returned.
                if (lstPath.Count == 0)
                    goto Label_Return;

                // The values come back in a map that the loop below reads with sPath.ToUpper() as
                // the key.
                sErrMsg = CxsUtils.GetIntegerValuesForAListOfPaths(xCxsCase, lstPath, out dicPathUSpecType);
                if (sErrMsg != "")
                    goto Label_Return;

                lstSQLUpdateUPath = new List<string>();

                foreach (string sPath in lstPath)
                {
                    // The VarList LongName is the EO variable path, recovered by swapping the
                    // folder name back, e.g. ...EO Variable Spec Type.x becomes ...EO Variable.x.
                    // That path is passed through StringUtils.ToDBReadyString before it goes into
                    // the SQL text.
                    sAOLLongName = StringUtils.ToDBReadyString(sPath.Replace(".Variables.EO Variable Spec Type.", ".Variables.EO Variable."));
                    sSpecType = dicPathUSpecType[sPath.ToUpper()].ToString();
                    // One UPDATE per variable sets Spec to the integer read from HYSYS. A LongName
                    // with no row in VarList changes nothing.
                    lstSQLUpdateUPath.Add("UPDATE VarList SET Spec=" + sSpecType + " WHERE [LongName]='" + sAOLLongName + "'");
                }

                // All statements go to SQLDBUtils.ExecuteCommands in one call on the given
                // connection.
                sErrMsg = SQLDBUtils.ExecuteCommands(cn, lstSQLUpdateUPath.ToArray());
                if (sErrMsg != "")
                    goto Label_Return;
                if (xCallBackAgent != null)
                {
                    sBackgroundColor = string.Format(AOLLocalization.Properties.Resources.EOSpecTypeForEOVariablesInHYSYSTopLevelEOSubflowsheetRetrieved, nListCount.ToString(), sTopHEOSubflowsheet);
                    xCallBackAgent.SendMessage(sBackgroundColor);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string GetSpecTypeForAListOfHEOVariables(CxsCase xCxsCase, List<string> lstPath, out Dictionary<string, int> dicPathUSpecType)
        {
            string sErrMsg = "";
            // Returns the integer spec type read from the matching EO Variable Spec Type path,
            // keyed by the upper-cased EO variable path. A null or empty list gives an empty map
            // and no error.
            dicPathUSpecType = new Dictionary<string, int>();

            try
            {
                if (lstPath == null)
                    goto Label_Return;
                if (lstPath.Count == 0)
                    goto Label_Return;

                List<string> lstNewPath = new List<string>();
                string sShortPath, sNewPath, sNewPathU;
                Dictionary<string, string> dicPathUNewPath = new Dictionary<string, string>();
                Dictionary<string, short> dicNewPathUSpecType;

                //(1) verify it is valid and (2) mapped form EO variable to spec type path
                foreach (string sPath in lstPath)
                {
                    // Each path must start with AOLConstants.PathToUnitOpsDot, in any case, and
                    // contain .Variables.EO Variable. The first path that fails stops the method
                    // with an error.
                    if ((!sPath.StartsWith(AOLConstants.PathToUnitOpsDot, StringComparison.InvariantCultureIgnoreCase))
                        || (!sPath.Contains(".Variables.EO Variable.")))
                    {
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.VariableIsNotAValidTopLevelHYSYSEOSubflowsheetEOVariable, sPath);
                        goto Label_Return;
                    }

                    // After the prefix is cut off, the first .Variables.EO Variable. is removed. A
                    // path where the marker is still present after that is rejected, so a valid
                    // path holds the marker exactly once.
                    sErrMsg = StringUtils.ReplaceOnce(sPath.Substring(AOLConstants.Length_PathToUnitOpsWithDot), ".Variables.EO Variable.", "", out sShortPath);
                    if (sErrMsg != "")
                        goto Label_Return;

                    if (sShortPath.Contains(".Variables.EO Variable."))
                    {
                        //Top.subflowsheet.UnitOps.subflowsheet.Variables.EO Variable.EO Variable.EO Variable.EO Variable
                        sErrMsg = string.Format(AOLLocalization.Properties.Resources.VariableIsNotAValidTopLevelHYSYSEOSubflowsheetEOVariable, sPath);
                        goto Label_Return;
                    }

                    // Since the marker occurs once, Replace changes just that folder name, e.g.
                    // P.A.Variables.EO Variable.x becomes P.A.Variables.EO Variable Spec Type.x.
                    sNewPath = sPath.Replace(".Variables.EO Variable.", ".Variables.EO Variable Spec Type.");
                    lstNewPath.Add(sNewPath);

                    // Two paths that are equal apart from case make this Add throw, which ends in
                    // an error for the whole list.
                    dicPathUNewPath.Add(sPath.ToUpper(), sNewPath.ToUpper());
                }

                // One call reads all spec types, and the result is keyed by the upper-cased new
                // path.
                sErrMsg = CxsUtils.GetIntegerValuesForAListOfPaths(xCxsCase, lstNewPath, out dicNewPathUSpecType);
                if (sErrMsg != "")
                    goto Label_Return;

                string sPathU;
                foreach (string sPath in lstPath)
                {
                    sPathU = sPath.ToUpper();

                    // Each original path finds its spec type through its new path. The short
                    // values widen to int here.
                    sNewPathU = dicPathUNewPath[sPathU];
                    int nSpecType = dicNewPathUSpecType[sNewPathU];

                    dicPathUSpecType.Add(sPathU, nSpecType);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }


        /// <summary>
        /// This method return the corresponding iSolutionMode for a given sMode 
        /// </summary>
        /// <param name="sMode"></param>
        /// <param name="iSolutionMode"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string HEOSolutionModeS2I(string sMode, out short iSolutionMode)
        {
            string sErrMsg = "";
            // iSolutionMode is -1 for an unknown or null mode, and the names are compared
            // case-insensitively.
            iSolutionMode = -1;
            try
            {
                // Mapping: Simulation 0, Parameter Estimation 1, Data Reconciliation 2,
                // Optimization 3. HEOSolutionModeI2S maps these numbers back to the same names.
                if (string.Compare(sMode, "Simulation", true) == 0)
                    iSolutionMode = 0;
                else if (string.Compare(sMode, "Parameter Estimation", true) == 0)
                    iSolutionMode = 1;
                else if (string.Compare(sMode, "Data Reconciliation", true) == 0)
                    iSolutionMode = 2;
                else if (string.Compare(sMode, "Optimization", true) == 0)
                    iSolutionMode = 3;
                else
                    sErrMsg = string.Format(Resources.UnexpectedSolutionModeEncountered, sMode);
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }


        /// <summary>
        /// This method returns a corresponding display mode (2-char /2-int) for the given iSolutionMode
        /// </summary>
        /// <param name="iSolutionMode"></param>
        /// <param name="sMode"></param>
        /// <param name="iHSolutionMode"></param>
        /// <returns></returns>
        /// An error message if the operation fails for some reason, otherwise, an empty string
        public static string HEOSolutionModeI2S(short iSolutionMode, out string sMode, out int iHSolutionMode)
        {
            string sErrMsg = "";
            sMode = "";
            // sMode and iHSolutionMode stay empty and 0 for a number outside 0 to 3, and an error
            // is returned.
            iHSolutionMode = 0;
            try
            {
                // iHSolutionMode is a second numbering that differs from iSolutionMode for two
                // modes: 1 gives 3 and 3 gives 1, while 0 and 2 stay the same. Example:
                // Optimization gives 3 from HEOSolutionModeS2I, and 3 here gives back Optimization
                // with iHSolutionMode 1.
                if (iSolutionMode == 0)
                {
                    sMode = "Simulation";
                    iHSolutionMode = 0;
                }
                else if (iSolutionMode == 1)
                {
                    sMode = "Parameter Estimation";
                    iHSolutionMode = 3;
                }
                else if (iSolutionMode == 2)
                {
                    sMode = "Data Reconciliation";
                    iHSolutionMode = 2;
                }
                else if (iSolutionMode == 3)
                {
                    sMode = "Optimization";
                    iHSolutionMode = 1;
                }
                else
                    sErrMsg = string.Format(Resources.UnexpectedSolutionModeEncountered, iSolutionMode.ToString());
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string CollectPathToAIBlockCfgXML(CxsCase xCxsCase, out List<string> lstPathToAIBlock)
        {
            string sErrMsg = "";
            lstPathToAIBlock = new List<string>();

            try
            {
                // The set of sub-flowsheet types is filled first, because ProcessASubflowsheet
                // reads CxsUtils.m_hsHYSYSSubflowsheetType to decide where to descend.
                CxsUtils.InitializeHashSetHYSYSSubflowsheetType();

                List<string> lstPathToHEOSubflowsheetSUnitOp = new List<string>();

                // The list receives paths of Ext.DataDrivenModel blocks found in the top UnitOps
                // folder and in every sub-flowsheet of a listed type below it.
                sErrMsg = ProcessASubflowsheet(xCxsCase, AOLConstants.PathToUnitOps, ref lstPathToHEOSubflowsheetSUnitOp);
                if (sErrMsg != "")
                    goto Label_Return;

                List<string> lstAIBlockCfgXML;
                // ModelBuildInformation is read for each found block. The result list lines up
                // index by index with the path list.
                sErrMsg = GetAIBlockCfgXML(xCxsCase, lstPathToHEOSubflowsheetSUnitOp, out lstAIBlockCfgXML);
                if (sErrMsg != "")
                    goto Label_Return;

                // Only blocks whose ModelBuildInformation is non-empty are returned, so a block
                // with no build information is left out.
                for (int j = 0; j < lstAIBlockCfgXML.Count; j++)
                {
                    if (!string.IsNullOrEmpty(lstAIBlockCfgXML[j]))
                        lstPathToAIBlock.Add(lstPathToHEOSubflowsheetSUnitOp[j]);
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        private static string ProcessASubflowsheet(CxsCase xCxsCase, string sPath, ref List<string> lstPathToHEOSubflowsheetSUnitOp)
        {
            string sErrMsg = "";

            string sChildIDs, sPathFull;
            List<string> lstChildIDs, lstChildNodePath, lstNodeType;
            int nChildLength;
            string[] sArrChildIDs;

            try
            {
                // The children are listed and then typed with one batch call. Each child is then
                // either recorded as a block or recursed into as a sub-flowsheet.
                sErrMsg = CxsUtils.GetChildIDs(xCxsCase, sPath, out sChildIDs);
                if (sErrMsg != "")
                    goto Label_Return;

                if (string.IsNullOrWhiteSpace(sChildIDs))
                    goto Label_Return;

                // Trimming drops outer separators, so no empty ID starts or ends the split.
                sChildIDs = sChildIDs.Trim();
                sArrChildIDs = sChildIDs.Split(AOLConstants.CharArrayNewLineWOR);

                lstChildIDs = new List<string>();
                lstChildNodePath = new List<string>();

                for (int i = 0; i < sArrChildIDs.Length; i++)
                {
                    lstChildIDs.Add(sArrChildIDs[i].Trim());
                    // lstChildIDs and lstChildNodePath are built in step, and lstNodeType is read
                    // by the same index, so the type call must return one entry per path, in the
                    // same order.
                    lstChildNodePath.Add(CxsPath.CombinePathAndId(sPath, sArrChildIDs[i]));
                }

                sErrMsg = CxsUtils.GetNodeTypeForAListOfPaths(xCxsCase, lstChildNodePath, out lstNodeType);
                if (sErrMsg != "")
                    goto Label_Return;

                nChildLength = lstChildIDs.Count;
                for (int i = 0; i < nChildLength; i++)
                {
                    // A data-driven block is recorded, compared case-insensitively by type, and
                    // not searched further, even if it has children.
                    if (string.Compare(lstNodeType[i], "Ext.DataDrivenModel", true) == 0)
                    {
                        sPathFull = CxsPath.CombinePathAndId(sPath, lstChildIDs[i]);
                        lstPathToHEOSubflowsheetSUnitOp.Add(sPathFull);
                    }
                    else
                    {
                        // A child whose type is not in the sub-flowsheet type set is ignored, so
                        // blocks of other kinds add nothing.
                        if (!CxsUtils.m_hsHYSYSSubflowsheetType.Contains(lstNodeType[i]))
                            continue;

                        sPathFull = CxsPath.CombinePathAndId(sPath, lstChildIDs[i]);
                        // Recursion goes into the child's UnitOps folder, so nested sub-flowsheets
                        // are searched to any depth.
                        sPathFull = CxsPath.CombinePathAndId(sPathFull, "UnitOps");

                        sErrMsg = ProcessASubflowsheet(xCxsCase, sPathFull, ref lstPathToHEOSubflowsheetSUnitOp);
                        if (sErrMsg != "")
                            goto Label_Return;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string GetAIBlockCfgXML(CxsCase xCxsCase, List<string> lstPathToAIBlock, out List<string> lstAIBlockCfgXML)
        {
            string sErrMsg = "";
            lstAIBlockCfgXML = new List<string>();

            try
            {
                // Each block path gets the child ID ModelBuildInformation appended.
                List<string> lstModelBuildInfoFullPath = new List<string>();
                for (int i = 0; i < lstPathToAIBlock.Count; i++)
                    lstModelBuildInfoFullPath.Add(CxsPath.CombinePathAndId(lstPathToAIBlock[i], "ModelBuildInformation"));

                // Values come back as strings in path order, which CollectPathToAIBlockCfgXML
                // relies on to pair them with the block paths.
                sErrMsg = CxsUtils.GetValuesForAListOfPaths(xCxsCase, lstModelBuildInfoFullPath, out lstAIBlockCfgXML);
                if (sErrMsg != "")
                    goto Label_Return;
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        public static string GetVariableRangeStatus(CxsCase xCxsCase, List<string> lstPathToAIBlock, out List<string> lstMessage, out int nNumOfAIBLocksWithVarRangeIssue)
        {
            string sErrMsg = "";
            lstMessage = new List<string>();
            nNumOfAIBLocksWithVarRangeIssue = 0;
            try
            {
                List<string> lstVariableRangeStatus = new List<string>();
                // The status is read from each block's VariableRangeStatus child.
                for (int i = 0; i < lstPathToAIBlock.Count; i++)
                    lstVariableRangeStatus.Add(CxsPath.CombinePathAndId(lstPathToAIBlock[i], "VariableRangeStatus"));

                List<int> lstValue;
                // All statuses are read as ints in one call, in path order.
                sErrMsg = CxsUtils.GetIntValuesForAListOfPaths(xCxsCase, lstVariableRangeStatus, out lstValue);
                if (sErrMsg != "")
                    goto Label_Return;

                for (int i = 0; i < lstVariableRangeStatus.Count; i++)
                {
                    // Zero means no issue. Any other value, negative included, adds a message such
                    // as path = 2 and raises the count, so the count always equals
                    // lstMessage.Count.
                    if (lstValue[i] != 0)
                    {
                        lstMessage.Add(lstVariableRangeStatus[i] + " = " + lstValue[i].ToString());
                        nNumOfAIBLocksWithVarRangeIssue = nNumOfAIBLocksWithVarRangeIssue + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

        /// <summary>
        /// This function indicates whether a HYSYS process as per iPIN is launched by AOL
        /// </summary>
        /// <param name="iPIDIn"></param>
        /// <param name="bLaunchedByAOL"></param>
        /// <returns>any error message if something goes wrong</returns>
        public static string IsHYSYSLaunchedByAOL(int iPIDIn, out bool bLaunchedByAOL)
        {
            string sErrMsg = "";
            // bLaunchedByAOL stays false, with no error, when no HYSYS process has that ID.
            bLaunchedByAOL = false;

            try
            {
                string sCommandLine;
                string sPIDIn = iPIDIn.ToString();
                // Uses the same spaced, upper-case switch token as CollectHYSYSProcess, so both
                // agree on which processes count as launched by AOL. This method does not check
                // the model path.
                string sToCheckInCommandLine = " " + m_SlashAutomationSingleUseBlank.ToUpper();
                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Process");
                foreach (System.Management.ManagementObject mo in mc.GetInstances())
                {
                    if (string.Compare(mo["Name"].ToString(), FileNames.ASPENHYSYS_EXE, true) != 0)
                        continue;

                    // The ID is compared as text with the Handle property, which Win32_Process
                    // fills with the process ID.
                    if (mo["Handle"].ToString() != sPIDIn)
                        continue;

                    sCommandLine = mo["CommandLine"].ToString().ToUpper();
                    // The first process with that ID decides, and the scan stops there.
                    bLaunchedByAOL = sCommandLine.Contains(sToCheckInCommandLine);
                    goto Label_Return;
                }
            }
            catch (Exception ex)
            {
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Label_Return:
            if (sErrMsg != "")
                sErrMsg = sErrMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sErrMsg;
        }

    }
}
