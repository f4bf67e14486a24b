/*
 * Records which running processes belong to a model type, keeps them as dictionaries of
 * ATProcessInfo keyed by PID, and stores them in tab-separated text files under the project's
 * OnLine folder. GeneratePIDFile writes a snapshot of matching processes, and DiffProcessFiles
 * compares a before file with an after file to find the PIDs that appeared in between.
 * AddProcessInfoToFile merges such records into the shared OnlineModelPIDs.txt, and
 * DeleteProcessesInPIDFile, RemoveAPIDs and RemoveAPID later kill or drop entries from a file.
 * Every change goes through FileToDic and DicToFile: the whole file is reread, the dictionary
 * edited, and the file rewritten with a fresh date header. The static methods return an error
 * string that is empty on success, and they assign their out values before doing any work so those
 * are defined on every exit.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Reflection;
namespace WelraRel
{
    /// <summary>
    /// One process record holds the executable name, PID, owning user, the model it was recorded
    /// for and a description, and one instance becomes one data line of a PID file.
    /// </summary>
    public class ATProcessInfo
    {
        /// <summary>
        /// Backing fields are set to empty strings by Initialize, so the string getters never
        /// return null.
        /// </summary>
        private string _ProcessName;
        /// <summary>
        /// Null or empty maps to the empty string and anything else is upper-cased with the current
        /// culture; the user, model and description setters follow the same rule, so lookups
        /// against upper-case keys and the case-insensitive filters all see one spelling.
        /// </summary>
        public string ProcessName
        {
            get { return _ProcessName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ProcessName = "";
                }
                else
                {
                    _ProcessName = value.ToUpper();
                }
            }
        }

        /// <summary>
        /// PID is stored unchanged and is the key of every dictionary built here, so FileToDic
        /// cannot load two records with the same PID from one file, because its Add throws on the
        /// second.
        /// </summary>
        private Int32 _PID;
        public Int32 PID
        {
            get { return _PID; }
            set { _PID = value; }
        }

        private string _ProcessUserName;
        public string ProcessUserName
        {
            get { return _ProcessUserName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ProcessUserName = "";
                }
                else
                {
                    _ProcessUserName = value.ToUpper();
                }
            }
        }

        private string _ModelName;
        public string ModelName
        {
            get { return _ModelName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ModelName = "";
                }
                else
                {
                    _ModelName = value.ToUpper();
                }
            }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _Description = "";
                }
                else
                {
                    _Description = value.ToUpper();
                }
            }
        }
        /// <summary>
        /// Leaves every field at its empty value.
        /// </summary>
        public ATProcessInfo()
        {
            Initialize();
        }
        /// <summary>
        /// Strings are assigned through the setters so they get normalized, while the PID goes
        /// straight into its field. Any exception is rethrown as a plain Exception whose message
        /// holds the original message, the stack trace and the "Routine=" suffix, so the original
        /// exception type is lost.
        /// </summary>
        public ATProcessInfo(string sProcessName, Int32 iPID, string sProcessUserName, string sModelName, string sDescription)
        {
            string sErr = "";
            try
            {
                Initialize();
                ProcessName = sProcessName;
                _PID = iPID;
                ProcessUserName = sProcessUserName;
                ModelName = sModelName;
                Description = sDescription;
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }
        }
        /// <summary>
        /// Both constructors call this first, so a record never holds a null string.
        /// </summary>
        private void Initialize()
        {
            _ProcessName = "";
            _ProcessUserName = "";
            _ModelName = "";
            _PID = 0;
            _Description = "";
        }
        /// <summary>
        /// Splits one data line into the five fields ToALine writes, in the order name, user,
        /// model, description, PID. The outputs are preset to empty or zero so they are still
        /// defined when parsing fails.
        /// </summary>
        private static string ParseALine(string sLine, out string sProcessName, out Int32 iPID, out string sProcessUserName, out string sModelName, out string sDescription)
        {
            string sErr = "";
            sProcessName = "";
            iPID = 0;
            sProcessUserName = "";
            sModelName = "";
            sDescription = "";
            try
            {
                // Fields are read by position: fewer than five pieces throw
                // IndexOutOfRangeException and a non-numeric fifth piece throws FormatException,
                // and both are caught and returned as the error text. Pieces after the fifth are
                // ignored. For "PROC\tU1\tM1\tTITLE\t1234", with the separator matching the tab
                // ToALine joins with, this yields PROC, U1, M1, TITLE and 1234.
                string[] sArray = sLine.Split(AOLConstants.CharTabArray);
                sProcessName = sArray[0];
                sProcessUserName = sArray[1];
                sModelName = sArray[2];
                sDescription = sArray[3];
                iPID = Convert.ToInt32(sArray[4]);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Builds the text line for one record and is the inverse of ParseALine. The order in this
        /// array must match the indices read there, or a rewritten file would load with its fields
        /// swapped.
        /// </summary>
        private static string ToALine(ATProcessInfo xATProcessInfo, out string sLine)
        {
            string sErr = "";
            sLine = "";
            try
            {
                string[] sArray = new string[5];
                sArray[0] = xATProcessInfo.ProcessName;
                sArray[1] = xATProcessInfo.ProcessUserName;
                sArray[2] = xATProcessInfo.ModelName;
                sArray[3] = xATProcessInfo.Description;
                // PID goes last, written with ToString so that Convert.ToInt32 in ParseALine reads
                // it back.
                sArray[4] = xATProcessInfo.PID.ToString();
                sLine = string.Join("\t", sArray);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Decides whether a record should be acted on. Its name must be a key of dicProcessName,
        /// and each non-empty filter must equal the record's field, ignoring case. bResult stays
        /// false on any mismatch or error.
        /// </summary>
        public static string IsMatch(ATProcessInfo xATProcessInfo, Dictionary<string, string> dicProcessName, string sModelNameIn, string sProcessUserNameIn, out bool bResult)
        {
            string sErr = "";
            bResult = false;
            try
            {
                // ContainsKey uses the dictionary's own comparer; with the default comparer, a key
                // only matches if it is in the upper case the ProcessName setter produces.
                if (dicProcessName.ContainsKey(xATProcessInfo.ProcessName) == true)
                {
                    // An empty filter places no restriction on that field. For example, with an
                    // empty model filter and a user filter of "u1", a record whose user is "U1"
                    // matches. A null filter throws on Length and comes back as an error, with
                    // bResult false.
                    if (sModelNameIn.Length > 0)
                    {
                        if (string.Compare(sModelNameIn, xATProcessInfo.ModelName, true) != 0)
                        {
                            goto Finished;
                        }
                    }
                    if (sProcessUserNameIn.Length > 0)
                    {
                        if (string.Compare(sProcessUserNameIn, xATProcessInfo.ProcessUserName, true) != 0)
                        {
                            goto Finished;
                        }
                    }
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Loads a PID file into a dictionary keyed by PID. A missing file, or one holding only
        /// whitespace, gives an empty dictionary and no error, which callers treat as nothing to
        /// do.
        /// </summary>
        public static string FileToDic(string sFilePathName, out Dictionary<Int32, ATProcessInfo> dicProcessInfo)
        {
            string sErr = "";
            string sContent = string.Empty;
            dicProcessInfo = new Dictionary<int, ATProcessInfo>();
            try
            {
                if (File.Exists(sFilePathName) == true)
                {
                    // Failures from GetFileContent arrive as its returned string and are passed on
                    // with only this routine's name added.
                    sErr = FileFolderUtils.GetFileContent(out sContent, sFilePathName);
                    if (sErr.Length > 0)
                    {
                        goto Finished;
                    }
                    sContent = sContent.Trim();
                    if (sContent.Length > 0)
                    {
                        // RemoveEmptyEntries drops blank lines, so consecutive line breaks never
                        // produce empty records.
                        string[] sArray = sContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                        string sProcessName, sProcessUserName, sModelName, sDescription;
                        Int32 iPID;
                        // Starting at 1 skips the date header that DicToFile always writes first,
                        // so a file holding only that header loads as an empty dictionary.
                        for (int i = 1; i < sArray.Length; i++)
                        {
                            // Reading stops at the first bad line: the records read so far stay in
                            // the out dictionary, alongside the returned error.
                            sErr = ParseALine(sArray[i], out sProcessName, out iPID, out sProcessUserName, out sModelName, out sDescription);
                            if (sErr.Length > 0)
                            {
                                goto Finished;
                            }
                            // Add throws on a PID that appears twice, and the catch turns that
                            // into the returned error.
                            dicProcessInfo.Add(iPID, new ATProcessInfo(sProcessName, iPID, sProcessUserName, sModelName, sDescription));
                        }//for (int i = 1; i < sArray.Length; i++)
                    }//if (sContent.Length > 0)
                }//if (File.Exists(sFilePathName) == true)
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Replaces the file's whole content with a fresh date line followed by one ToALine line
        /// per record. The records are written in the dictionary's enumeration order and joined
        /// with CR LF.
        /// </summary>
        public static string DicToFile(Dictionary<Int32, ATProcessInfo> dicProcessInfo, string sFilePathName)
        {
            string sErr = "";
            List<ATProcessInfo> lstInfo = new List<ATProcessInfo>();
            string sLine, sContent;
            List<string> lstString = null;
            try
            {
                lstString = new List<string>();
                // The header must come first because FileToDic skips the first line
                // unconditionally; without it, the first record would be lost on the next read.
                lstString.Add(GetDateLine());
                foreach (ATProcessInfo xInfo in dicProcessInfo.Values)
                {
                    sErr = ToALine(xInfo, out sLine);
                    if (sErr != "")
                    {
                        goto Finished;
                    }
                    lstString.Add(sLine);
                }//foreach (ATProcessInfo xInfo in dicProcessInfo.Values)
                // An empty dictionary still produces a file that holds only the date line.
                sContent = string.Join("\r\n", lstString);
                sErr = FileFolderUtils.PutFileContent(sFilePathName, sContent);
                if (sErr != "")
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Header line for PID files: the local time formatted with AOLConstants.Culture_enUS, a
        /// tab, then the same instant as an OLE Automation date. That date is a double counting
        /// days, with the time of day as the fraction, so a value 0.5 higher is twelve hours later.
        /// </summary>
        public static string GetDateLine()
        {
            DateTime tNow = DateTime.Now;
            return tNow.ToString(AOLConstants.Culture_enUS) + "\t" +
                tNow.ToOADate().ToString(AOLConstants.Culture_enUS);
        }
        /// <summary>
        /// Fixed path of the shared file. AddProcessInfoToFile, RemoveAPIDs and RemoveAPID all work
        /// on this one file, while the other file methods take a path from the caller.
        /// </summary>
        public static string GetOnlineModelPIDFilePathName()
        {
            return Path.Combine(AppContentBase.ProjectTopDir, "OnLine", "OnlineModelPIDs.txt");
        }
        /// <summary>
        /// Maps a model type to the set of executable names that belong to it. Keys and values are
        /// the same, and callers only use the keys for ContainsKey lookups. An enum value not
        /// listed here returns an empty set and an error built from the resource message.
        /// </summary>
        public static string GetModelProcessList(ModelTypeEnum iModelType, APlusRunType iAPlusRunType, out Dictionary<string, string> dicProcessName)
        {
            string sErr = "";
            dicProcessName = new Dictionary<string, string>();
            try
            {
                switch (iModelType)
                {
                    // The goto case chains let BKP and APW fall into the APWZ branch. The HSC and
                    // RF groups below share their branches the same way.
                    case ModelTypeEnum.BKP:
                        goto case ModelTypeEnum.APW;
                    case ModelTypeEnum.APW:
                        goto case ModelTypeEnum.APWZ;
                    case ModelTypeEnum.APWZ:                    
                        dicProcessName.Add(FileNames.APMAIN, FileNames.APMAIN);
                        // Only this group depends on the run type: EO adds APCONSVR, and any other
                        // run type adds ASPENPLUS instead.
                        if (iAPlusRunType == APlusRunType.EO)
                        {
                            dicProcessName.Add(FileNames.APCONSVR, FileNames.APCONSVR);
                        }
                        else
                        {
                            dicProcessName.Add(FileNames.ASPENPLUS, FileNames.ASPENPLUS);
                        }
                        break;
                    case ModelTypeEnum.HSC:
                        goto case ModelTypeEnum.HSCZ;
                    case ModelTypeEnum.HSCZ:
                        dicProcessName.Add(FileNames.ASPENHYSYS, FileNames.ASPENHYSYS);
                        dicProcessName.Add(FileNames.ASPENPLUS, FileNames.ASPENPLUS);
                        break;
                    case ModelTypeEnum.ACMF:
                        goto case ModelTypeEnum.RF;
                    case ModelTypeEnum.AUF:
                        goto case ModelTypeEnum.RF;
                    case ModelTypeEnum.AMRF:
                        goto case ModelTypeEnum.RF;
                    case ModelTypeEnum.DYNF:
                        goto case ModelTypeEnum.RF;
                    case ModelTypeEnum.RF:
                        dicProcessName.Add(FileNames.ASPENMODELER, FileNames.ASPENMODELER);
                        dicProcessName.Add(FileNames.SIM_SERVER, FileNames.SIM_SERVER);
                        dicProcessName.Add(FileNames.AM_TASK_SERVER, FileNames.AM_TASK_SERVER);
                        dicProcessName.Add(FileNames.ASPENPROPERTIES, FileNames.ASPENPROPERTIES);
                        dicProcessName.Add(FileNames.APROPMAIN, FileNames.APROPMAIN);
                        break;
                    case ModelTypeEnum.EDR:
                        dicProcessName.Add(FileNames.ASPENEDR, FileNames.ASPENEDR);
                        dicProcessName.Add(FileNames.ASPENPROPERTIES, FileNames.ASPENPROPERTIES);
                        dicProcessName.Add(FileNames.APROPMAIN, FileNames.APROPMAIN);
                        break;
                    // UNKNOWN lists the names from every branch above. Add throws on a duplicate
                    // key, so these constants must all differ for this branch to succeed.
                    case ModelTypeEnum.UNKNOWN:
                        dicProcessName.Add(FileNames.APMAIN, FileNames.APMAIN);
                        dicProcessName.Add(FileNames.APCONSVR, FileNames.APCONSVR);
                        dicProcessName.Add(FileNames.ASPENPLUS, FileNames.ASPENPLUS);
                        dicProcessName.Add(FileNames.ASPENHYSYS, FileNames.ASPENHYSYS);
                        dicProcessName.Add(FileNames.ASPENMODELER, FileNames.ASPENMODELER);
                        dicProcessName.Add(FileNames.SIM_SERVER, FileNames.SIM_SERVER);
                        dicProcessName.Add(FileNames.AM_TASK_SERVER, FileNames.AM_TASK_SERVER);
                        dicProcessName.Add(FileNames.ASPENPROPERTIES, FileNames.ASPENPROPERTIES);
                        dicProcessName.Add(FileNames.APROPMAIN, FileNames.APROPMAIN);
                        dicProcessName.Add(FileNames.ASPENEDR, FileNames.ASPENEDR);
                        break;
                    default:
                        sErr = string.Format(Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                        break;
                }//switch (iModelType)
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Takes a snapshot of the running processes that belong to the model type and writes it to
        /// a file. StringUtils.GetFullPathName builds that file's path from the OnLine folder, the
        /// model name and bIsBefore, and the path is returned through sFilePathName so a pair of
        /// snapshots can later be passed to DiffProcessFiles.
        /// </summary>
        public static string GeneratePIDFile(string sModelName, ModelTypeEnum iModelType, APlusRunType iAPlusRunType, bool bIsBefore, out string sFilePathName)
        {
            string sErr = "";
            Dictionary<Int32, ATProcessInfo> dicProcessInfo = null;
            Process[] pList = null;
            string sProcessUserName;
            Dictionary<string, string> dicProcessName = null;
            sFilePathName = "";
            try
            {
                string sDir = Path.Combine(AppContentBase.ProjectTopDir, "OnLine");
                // Any error from CheckWorkDir ends the method before any process is listed or any
                // file is written.
                sErr = AppUtils.CheckWorkDir(sDir);
                if (sErr != "")
                {
                    goto Finished;
                }
                sErr = GetModelProcessList(iModelType, iAPlusRunType, out dicProcessName);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                // GetProcesses returns every process on the local machine; the loop keeps only
                // those whose names are in the model's set.
                pList = Process.GetProcesses();
                dicProcessInfo = new Dictionary<int, ATProcessInfo>();
                foreach (Process p in pList)
                {
                    // Process.ProcessName has no file extension. After upper-casing here, a key
                    // from GetModelProcessList matches under the default comparer only if it is
                    // also upper-case and has no extension.
                    string sProcessName = p.ProcessName.ToUpper();
                    if (dicProcessName.ContainsKey(sProcessName) == true)
                    {
                        // If the owner of any one matching process cannot be read, the whole
                        // snapshot is abandoned and no file is written.
                        sErr = AppUtils.GetProcessUserName(p.Id, out sProcessUserName);
                        if (sErr.Length > 0)
                        {
                            goto Finished;
                        }
                        // Each record gets the caller's model name rather than one read from the
                        // process, and the main window title as its description, which the setter
                        // upper-cases. A process with no main window gives an empty title.
                        dicProcessInfo.Add(p.Id, new ATProcessInfo(sProcessName, p.Id, sProcessUserName, sModelName, p.MainWindowTitle));
                    }//if (dicProcessName.ContainsKey(sProcessName) == true)
                }//foreach (Process p in pList)
                sErr = StringUtils.GetFullPathName(sDir, sModelName, bIsBefore, out sFilePathName);
                if (sErr != "")
                {
                    goto Finished;
                }
                sErr = DicToFile(dicProcessInfo, sFilePathName);
                if (sErr != "")
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Finds the processes that are in the after file but not in the before file, limited to
        /// the model's process names and to the optional user and model filters. The result is
        /// keyed by PID and holds the same record objects that were loaded from the after file.
        /// </summary>
        public static string DiffProcessFiles(string sProcessUserNameIn, string sModelNameIn, string sFilePathNameBefore, string sFilePathNameAfter, ModelTypeEnum iModelType, APlusRunType iAPlusRunType, out Dictionary<Int32, ATProcessInfo> dicATProcessInfo)
        {
            string sErr = "";
            string sContentBefore;
            Dictionary<Int32, ATProcessInfo> dicBefore = null;
            Dictionary<Int32, ATProcessInfo> dicAfter = null;
            Dictionary<string, string> dicProcessName = null;
            dicATProcessInfo = new Dictionary<int, ATProcessInfo>();
            try
            {
                // The after file is read first. When it is missing or has no records, nothing can
                // be new, so the method returns an empty result without reading the before file.
                sErr = FileToDic(sFilePathNameAfter, out dicAfter);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                if (dicAfter == null)
                {
                    goto Finished;
                }
                if (dicAfter.Count == 0)
                {
                    goto Finished;
                }
                // A missing before file loads as empty, and every matching after record then
                // counts as new.
                sErr = FileToDic(sFilePathNameBefore, out dicBefore);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                sErr = GetModelProcessList(iModelType, iAPlusRunType, out dicProcessName);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                foreach (ATProcessInfo xAfter in dicAfter.Values)
                {
                    // Newness is judged by PID alone, so a process that reuses a PID listed in the
                    // before file is treated as already present. For example, with before PIDs
                    // {100, 200} and after PIDs {100, 300, 400}, where 400's name is not in the
                    // set, the result is {300}.
                    if (dicBefore.ContainsKey(xAfter.PID) == false)
                    {
                        if (dicProcessName.ContainsKey(xAfter.ProcessName) == true)
                        {
                            // The user filter is checked before the model filter. Both compare
                            // ignoring case, and an empty filter accepts any value.
                            if (sProcessUserNameIn.Length > 0)
                            {
                                if (string.Compare(sProcessUserNameIn, xAfter.ProcessUserName, true) != 0)
                                {
                                    continue;
                                }
                            }
                            if (sModelNameIn.Length > 0)
                            {
                                if (string.Compare(sModelNameIn, xAfter.ModelName, true) != 0)
                                {
                                    continue;
                                }
                            }
                            dicATProcessInfo.Add(xAfter.PID, xAfter);
                        }//if (dicProcessName.ContainsKey(xAfter.ProcessName) == true)
                    }//if (dicBefore.ContainsKey(xAfter.PID) == false)
                }//foreach (ATProcessInfo xAfter in dicAfter.Values)
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Kills the processes recorded in a PID file that pass IsMatch, then rewrites the file
        /// without them. The first pass handles only the name placed in dicModelerList; the second
        /// pass applies dicProcessName to the records that remain.
        /// </summary>
        public static string DeleteProcessesInPIDFile(string sFilePathName, Dictionary<string, string> dicProcessName, string sModelNameIn, string sProcessUserNameIn, ref List<string> lstMessage)
        {
            string sErr = "";
            bool bResult;
            List<Int32> lstPID = null;
            Dictionary<Int32, ATProcessInfo> dicInfo = null;
            Dictionary<string, string> dicModelerList = null;
            // Whatever list the caller passed in, lstMessage is replaced with a new empty one.
            lstMessage = new List<string>();
            try
            {
                sErr = FileToDic(sFilePathName, out dicInfo);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                if (dicInfo == null)
                {
                    goto Finished;
                }
                if (dicInfo.Count == 0)
                {
                    // A missing or empty file makes the method return without touching the file or
                    // any process.
                    goto Finished;
                }
                lstPID = new List<Int32>();
                dicModelerList = new Dictionary<string, string>();
                // Because the first pass checks against this one-name set, entries with this name
                // are killed and removed even if dicProcessName does not list it, and they are
                // handled before any other entry.
                dicModelerList.Add(FileNames.ASPENMODELER, FileNames.ASPENMODELER);
                foreach (ATProcessInfo xInfo in dicInfo.Values)
                {
                    sErr = IsMatch(xInfo, dicModelerList, sModelNameIn, sProcessUserNameIn, out bResult);
                    if (sErr.Length > 0)
                    {
                        goto Finished;
                    }
                    if (bResult == true)
                    {
                        // Errors from the kill are dropped and its bResult is not checked, so the
                        // PID is removed from the file whether or not a process was actually
                        // ended.
                        sErr = AppUtils.KillProcessesByNameAndPID(xInfo.ProcessName, xInfo.PID, out bResult);
                        if (sErr.Length > 0)
                        {
                            sErr = "";
                        }
                        lstPID.Add(xInfo.PID);
                    }
                }
                // Removal waits until after the loop because a Dictionary cannot be changed while
                // its Values are being enumerated.
                for (int j = 0; j < lstPID.Count; j++)
                {
                    if (dicInfo.ContainsKey(lstPID[j]) == true)
                    {
                        dicInfo.Remove(lstPID[j]);
                    }
                }
                // Clearing the list means the second pass collects only its own PIDs.
                lstPID.Clear();
                foreach (ATProcessInfo xInfo in dicInfo.Values)
                {
                    sErr = IsMatch(xInfo, dicProcessName, sModelNameIn, sProcessUserNameIn, out bResult);
                    if (sErr.Length > 0)
                    {
                        goto Finished;
                    }
                    if (bResult == true)
                    {
                        sErr = AppUtils.KillProcessesByNameAndPID(xInfo.ProcessName, xInfo.PID, out bResult);
                        if (sErr.Length > 0)
                        {
                            sErr = "";
                        }
                        lstPID.Add(xInfo.PID);
                    }
                }
                for (int j = 0; j < lstPID.Count; j++)
                {
                    if (dicInfo.ContainsKey(lstPID[j]) == true)
                    {
                        dicInfo.Remove(lstPID[j]);
                    }
                }
                // The remaining records are written back even if nothing was killed, which also
                // refreshes the date line.
                sErr = DicToFile(dicInfo, sFilePathName);
                if (sErr != "")
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (lstPID != null)
            {
                lstPID.Clear();
                lstPID = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Merges records into the shared OnlineModelPIDs.txt file, with incoming records replacing
        /// stored ones that have the same PID. For example, a file holding PIDs 10 and 20, merged
        /// with input holding 20 and 30, ends with 10, the new 20, and 30.
        /// </summary>
        public static string AddProcessInfoToFile(Dictionary<Int32, ATProcessInfo> dicATProcessInfoIn)
        {
            string sErr = "";
            string sFilePathName;
            Dictionary<Int32, ATProcessInfo> dicAPInfo = null;
            List<Int32> lstPIDSame = null;
            try
            {
                sFilePathName = GetOnlineModelPIDFilePathName();
                // Null or empty input leaves the file untouched and returns no error.
                if (dicATProcessInfoIn == null)
                {
                    goto Finished;
                }
                if (dicATProcessInfoIn.Count == 0)
                {
                    goto Finished;
                }
                // When there is no file yet, the input alone is written as its content.
                if (File.Exists(sFilePathName) == false)
                {
                    sErr = DicToFile(dicATProcessInfoIn, sFilePathName);
                    if (sErr.Length > 0)
                    {
                        goto Finished;
                    }
                    goto Finished;
                }
                sErr = FileToDic(sFilePathName, out dicAPInfo);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                // Shared PIDs are collected first and removed afterward, because removing entries
                // while enumerating dicAPInfo.Values would throw. Removing them before the adds
                // also keeps Add from throwing on a duplicate key.
                lstPIDSame = new List<int>();
                foreach (ATProcessInfo xAP in dicAPInfo.Values)
                {
                    if (dicATProcessInfoIn.ContainsKey(xAP.PID))
                    {
                        lstPIDSame.Add(xAP.PID);
                    }
                }//foreach (ATProcessInfo xAP in dicAPInfo.Values)
                foreach (Int32 iPID in lstPIDSame)
                {
                    dicAPInfo.Remove(iPID);
                }
                // Input records are added as they are, so the merged dictionary and the caller's
                // dictionary refer to the same objects.
                foreach (ATProcessInfo xIn in dicATProcessInfoIn.Values)
                {
                    dicAPInfo.Add(xIn.PID, xIn);
                }
                sErr = DicToFile(dicAPInfo, sFilePathName);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Drops the listed PIDs from the shared file without killing any process. Nothing happens
        /// for a null or empty list or a missing file. Otherwise the file is rewritten even when
        /// none of the PIDs were present, which only updates the date line.
        /// </summary>
        public static string RemoveAPIDs(List<Int32> lstPID)
        {
            string sErr = "";
            string sFilePathName;
            Dictionary<Int32, ATProcessInfo> dicAPInfo = null;
            try
            {
                if (lstPID == null)
                {
                    goto Finished;
                }
                if (lstPID.Count == 0)
                {
                    goto Finished;
                }
                sFilePathName = GetOnlineModelPIDFilePathName();
                if (File.Exists(sFilePathName) == false)
                {
                    goto Finished;
                }
                sErr = FileToDic(sFilePathName, out dicAPInfo);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                // PIDs that are not in the file are skipped, so unknown or repeated entries in
                // lstPID have no effect.
                foreach (Int32 xPID in lstPID)
                {
                    if (dicAPInfo.ContainsKey(xPID))
                    {
                        dicAPInfo.Remove(xPID);
                    }
                }//foreach (Int32 xPID in lstPID)
                sErr = DicToFile(dicAPInfo, sFilePathName);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        /// <summary>
        /// Single-PID form of RemoveAPIDs. Zero and negative PIDs are ignored, and unlike
        /// RemoveAPIDs, the file is rewritten only when the PID is actually present.
        /// </summary>
        public static string RemoveAPID(Int32 iPID)
        {
            string sErr = "";
            string sFilePathName;
            Dictionary<Int32, ATProcessInfo> dicAPInfo = null;
            try
            {
                if (iPID <= 0)
                {
                    goto Finished;
                }
                sFilePathName = GetOnlineModelPIDFilePathName();
                if (File.Exists(sFilePathName) == false)
                {
                    goto Finished;
                }
                sErr = FileToDic(sFilePathName, out dicAPInfo);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
                if (dicAPInfo.ContainsKey(iPID) == false)
                {
                    goto Finished;
                }
                dicAPInfo.Remove(iPID);
                sErr = DicToFile(dicAPInfo, sFilePathName);
                if (sErr.Length > 0)
                {
                    goto Finished;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
    }
}
