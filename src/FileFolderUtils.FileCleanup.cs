/*
 * Provides file-system and settings helpers for the project folders. It lists file names and
 * writes name lists to files, and loads optional settings from text files under the project top
 * folder and from the registry. It also deletes files and empty subfolders by age, copies and
 * deletes SQL data and log files with retries, and rewrites delimited text for SQL bulk loads.
 * Every method except GetServiceLogFilePathName returns an empty string on success, or an error
 * text ending in a Routine= line naming the class and method signature. ProcessCustomConfig and
 * GetCleanUpInfoFromRegistry both write to m_dicCustomConfig, and ProcessCustomConfig clears it
 * first, so the order in which they are called matters.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Management;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using System.Threading;

using Properties = AOLLocalization.Properties;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Fills lstFileName with the names of the files directly inside sFolderPathName that match
        /// sSearchPattern, with the extension removed. Subfolders are not searched. Only the last
        /// extension is dropped, so "Run.v2.log" is added as "Run.v2".
        /// </summary>
        public static string GetFileNameListWOExt(
            string  sFolderPathName,
            string  sSearchPattern,
            out List<string> lstFileName
            )
        {
            string s = "";

            // The list is created before any check, so the caller always receives a list. It is
            // empty when the folder is blank, missing or unreadable.
            lstFileName = new List<string>();
            try
            {
                // A blank or missing folder is reported as an error text rather than an exception.
                // Both cases jump past the listing to the shared exit.
                if (String.IsNullOrWhiteSpace(sFolderPathName))
                {
                    s = Properties.Resources.FolderPathNameCannotBeBlank;
                    goto Routine_Exit;
                }

                if (!Directory.Exists(sFolderPathName))
                {
                    s = String.Format(Properties.Resources.FolderDoesNotExist, sFolderPathName);
                    goto Routine_Exit;
                }

                DirectoryInfo di = new DirectoryInfo(sFolderPathName);
                string sFileName;
                foreach (FileInfo fi in di.GetFiles(sSearchPattern))
                {
                    sFileName = fi.Name;
                    lstFileName.Add(Path.GetFileNameWithoutExtension(sFileName));
                }
            }
            catch (System.Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        // Shared exit for every path. A non-empty message gets the reflected class name and method
        // signature appended, so the caller can tell which routine produced it.
        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Writes the list as one line per item joined with CRLF, with no trailing line break. An
        /// empty list produces an empty file.
        /// </summary>
        public static string ListToFile(List<string> lstIn, string sFilePathName)
        {
            string s = "";
            try
            {
                string sFileContent = string.Join("\r\n", lstIn);
                // Any existing file is deleted before PutFileContent writes the new text. If that
                // write then fails, the old file is already gone.
                if (File.Exists(sFilePathName))
                {
                    File.Delete(sFilePathName);
                }
                s = FileFolderUtils.PutFileContent(sFilePathName, sFileContent);
                if (s != "")
                {
                    goto Routine_Exit;
                }

            }
            catch (System.Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Reloads the integer settings from CustomConfig.txt under the project top folder into
        /// m_dicCustomConfig. A missing file is not an error; the dictionary is simply left empty.
        /// </summary>
        public static string ProcessCustomConfig(string sLogFilePathName, ref ICallBackAgent xCallBackAgent)
        {
            string s;
            string sFileContent;
            string[] Lines;
            string sLine;
            string[] Fields;
            string sKey;

            System.Globalization.CultureInfo xCI = AOLConstants.Culture_enUS;

            s = "";
            try
            {
                // Cleared on every call, which drops every entry, including the DELETEFILES
                // cleanup record that GetCleanUpInfoFromRegistry stores here. That method has to
                // run after this one for its record to remain.
                m_dicCustomConfig.Clear();

                string sPathName = Path.Combine(AppContentBase.ProjectTopDir, "CustomConfig.txt");
                if (!File.Exists(sPathName))
                {
                    goto Routine_Exit;
                }

                s = GetFileContent(out sFileContent, sPathName);
                if (s != "")
                {
                    goto Routine_Exit;
                }

                Lines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                {
                    string sFieldValue;
                    int nFieldValue;

                    for (int i = 0; i < Lines.Length; i++)
                    {
                        // Each line is trimmed and upper-cased before any test, so the prefixes
                        // match in any letter case and the keys built below are upper case. Blank
                        // lines and lines starting with # are skipped.
                        sLine = Lines[i].Trim().ToUpper();
                        if (string.IsNullOrWhiteSpace(sLine) || sLine.StartsWith("#", StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        if (sLine.StartsWith("Culture=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Fields = sLine.Split(AOLConstants.CharArrayEqualSign);
                            if (Fields.Length >= 2)
                            {
                                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(Fields[1].Trim());
                            }
                            continue;
                        }
                        // A Models line must have exactly four semicolon-separated fields. Any
                        // other count stops the whole load with an error, and the entries read
                        // before that line stay in the dictionary.
                        if (sLine.StartsWith("Models;", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Fields = sLine.Split(AOLConstants.CharArraySemicolon);
                            if (Fields.Length != 4)
                            {
                                s = String.Format(Properties.Resources.LineIsExpectedToHave4FieldsDelimiteredBySemicolon, sLine);
                                goto Routine_Exit;
                            }
                            for (int j = 0; j < Fields.Length; j++)
                            {
                                Fields[j] = Fields[j].Trim();
                            }
                            // The key is the first three trimmed fields joined with single spaces.
                            // For example, "Models; Unit1 ; IncludeSPECWhenLoadXFileForFullCase;
                            // 1" gives the key "MODELS UNIT1 INCLUDESPECWHENLOADXFILEFORFULLCASE"
                            // with value 1.
                            sKey = Fields[0] + " " + Fields[1] + " " + Fields[2];
                            sKey = sKey.ToUpper();
                            // Only this setting name is stored, and its fourth field must parse as
                            // an integer or the load stops. A later line with the same key
                            // overwrites the earlier value instead of failing on a duplicate.
                            if (String.Compare(Fields[2], "IncludeSPECWhenLoadXFileForFullCase", true) == 0)
                            {
                                sFieldValue = Fields[3].Trim();
                                if (!int.TryParse(sFieldValue, out nFieldValue))
                                {
                                    s = String.Format(Properties.Resources.CannotBeParsedAsAnInteger, sFieldValue);
                                    goto Routine_Exit;
                                }
                                if (m_dicCustomConfig.ContainsKey(sKey))
                                {
                                    m_dicCustomConfig[sKey] = nFieldValue;
                                }
                                else
                                {
                                    m_dicCustomConfig.Add(sKey, nFieldValue);
                                }
                            }
                            else
                            {
                                // Any other setting name is skipped rather than failing the load.
                                // The message quotes the line as written in the file, before
                                // upper-casing. It goes to the log file when a path is given,
                                // otherwise to the callback agent.
                                if (sLogFilePathName != "" || xCallBackAgent != null)
                                {
                                    string sMesg = "Error encountered for line (" + Lines[i] + ").\r\nThe third field must be IncludeSPECWhenLoadXFileForFullCase";
                                    if (sLogFilePathName != "")
                                    {
                                        MessageUtils.LogMessage(sLogFilePathName, sMesg, true);
                                    }
                                    else if (xCallBackAgent != null)
                                    {
                                        xCallBackAgent.SendMessage(sMesg);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Picks a wait in seconds from the model file size: one second per whole megabyte, clamped
        /// to the range 3 to 50. A 1.5 MB file truncates to 1 and is raised to 3, a 20 MB file
        /// gives 20, and a 300 MB file is cut to 50.
        /// </summary>
        public static string GetSecondsToWaitAfterOpenedModelFileFromFileSize(
            string sModelPath,
            string sModelname,
            out int nSeconds)
        {
            string s = "";
            // Set before the try so that a missing or unreadable file still leaves the caller with
            // the 3-second minimum, alongside the error text from the catch.
            nSeconds = 3;
            try
            {
                int nMinSecs = 3;
                int nMaxSecs = 50;

                string sPathName = Path.Combine(sModelPath, sModelname);
                FileInfo fi = new FileInfo(sPathName);
                // Dividing the byte count by 1024 twice drops any fraction of a megabyte. The cast
                // to int happens after the division on the long value, so large files do not
                // overflow.
                int nMBs = (int)(fi.Length / 1024 / 1024);
                nSeconds = Math.Max(nMinSecs, nMBs);
                nSeconds = Math.Min(nMaxSecs, nSeconds);
            }
            catch (System.Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Rebuilds AOLConstants.m_lstVariablesToSkipDuringOff2On from
        /// VariablesToSkipDuringOff2On.txt under the project top folder. Each non-blank line is one
        /// filter, turned into a pattern by StringUtils.FilterToPattern. A missing or empty file
        /// leaves the list empty and returns no error.
        /// </summary>
        public static string SetVariablesToSkipDuringOff2On()
        {
            string s = "";

            try
            {
                // Cleared first, so a removed or emptied file also removes the patterns loaded by
                // an earlier call.
                AOLConstants.m_lstVariablesToSkipDuringOff2On.Clear();
                string sFilePathName = Path.Combine(
                    AppContentBase.ProjectTopDir,
                    "VariablesToSkipDuringOff2On.txt"
                    );

                if (!File.Exists(sFilePathName))
                {
                    goto Routine_Exit;
                }

                string[] Lines;
                string sContent = File.ReadAllText(sFilePathName);
                sContent = sContent.Trim();
                if (string.IsNullOrWhiteSpace(sContent))
                {
                    goto Routine_Exit;
                }
                // Blank lines are kept by the split and skipped in the loop below, after trimming.
                Lines = sContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                if (Lines == null || Lines.Length == 0)
                {
                    goto Routine_Exit;
                }

                {
                    string sLine;
                    string sPattern;
                    for (int i = 0; i < Lines.Length; i++)
                    {
                        sLine = Lines[i].Trim();
                        if (string.IsNullOrEmpty(sLine))
                        {
                            continue;
                        }
                        // The first filter that cannot be converted ends the loop and its error is
                        // returned. Patterns from earlier lines stay in the list.
                        s = StringUtils.FilterToPattern(sLine, out sPattern);
                        if (s != "")
                        {
                            break;
                        }

                        AOLConstants.m_lstVariablesToSkipDuringOff2On.Add(sPattern);
                    }
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Reads the first non-blank line of MaximumSimulatorMemoryGrowth.txt under the project top
        /// folder as a number and stores it in AOLConstants.MaxSimulatorMemGrowth.
        /// </summary>
        public static string SetMaxSimulatorMemGrowth()
        {
            string s = "";
            try
            {
                // Reset to 3 on every call. A missing file, an unparsable line or an out-of-range
                // value all leave 3 in place and return no error.
                AOLConstants.MaxSimulatorMemGrowth = 3;
                string sFilePathName = Path.Combine(
                    AppContentBase.ProjectTopDir,
                    "MaximumSimulatorMemoryGrowth.txt"
                    );

                if (!File.Exists(sFilePathName))
                {
                    goto Routine_Exit;
                }

                string[] Lines;
                string sContent = File.ReadAllText(sFilePathName);
                sContent = sContent.Trim();
                if (string.IsNullOrWhiteSpace(sContent))
                {
                    goto Routine_Exit;
                }
                // Empty entries are dropped, so Lines[0] is the first non-empty line and any later
                // lines are ignored.
                Lines = sContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if (Lines == null || Lines.Length == 0)
                {
                    goto Routine_Exit;
                }

                string sLine = Lines[0];
                sLine = sLine.Trim();
                if (string.IsNullOrWhiteSpace(sLine))
                {
                    goto Routine_Exit;
                }
                double dVal;
                // double.TryParse without a culture argument uses the current culture, so the
                // accepted decimal separator depends on the machine settings.
                if (!double.TryParse(sLine, out dVal))
                {
                    goto Routine_Exit;
                }
                // The accepted range is greater than 1 and at most 1000. For example, 1 and 1001
                // are ignored, while 1.5 and 1000 are stored.
                if (dVal > 1 && dVal <= 1000)
                {
                    AOLConstants.MaxSimulatorMemGrowth = dVal;
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Builds one cleanup record from the CleanUp subkey under the key path returned by
        /// RegUtils, in HKEY_LOCAL_MACHINE, and stores it in m_dicCustomConfig. A missing key, or a
        /// missing RelativePath, FileNameFilters or AgeThresholdInMinutes value, ends quietly with
        /// no record and no error.
        /// </summary>
        public static string GetCleanUpInfoFromRegistry()
        {
            string s = "";

            string sKeyPath;
            string sValue, sRelPath, sPatterns;
            List<string> lstPattern;
            double dAge;
            bool bCleanSubFolders = false;

            Microsoft.Win32.RegistryKey key = null;
            try
            {
                object o;

                sKeyPath = RegUtils.GetKeyPathAspenOnLineInternalVersion();
                sKeyPath = Path.Combine(sKeyPath, "CleanUp");
                // Passing false opens the key without write access.
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath, false);
                if (key == null)
                {
                    goto Routine_Exit;
                }

                o = key.GetValue("RelativePath");
                if (o == null) { goto Routine_Exit; }

                sRelPath = o.ToString();

                string sDoubleDotPlusSeparator
                = ".." + Path.DirectorySeparatorChar.ToString();
                sRelPath = sRelPath.Trim();
                if (sRelPath == "")
                {
                    goto Routine_Exit;
                }
                // Rejects a relative path that is rooted or has ".." as a path step (with either
                // separator) so the cleanup folder pattern cannot climb above the project top folder.
                string sPathCheck = sRelPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                // For example, "Logs/../../Work" becomes "Logs\..\..\Work" and is rejected for
                // containing "..\". A bare "..", a path ending in "\..", and a rooted path are
                // rejected too, while "Logs\Old*" passes.
                if (sPathCheck.IndexOf(sDoubleDotPlusSeparator) >= 0
                    || sPathCheck == ".."
                    || sPathCheck.EndsWith(Path.DirectorySeparatorChar + "..")
                    || Path.IsPathRooted(sPathCheck))
                {
                    s = String.Format(Properties.Resources.RelativePathCannotContain, sDoubleDotPlusSeparator);
                    goto Routine_Exit;
                }

                o = key.GetValue("FileNameFilters");
                if (o == null) { goto Routine_Exit; }
                sPatterns = o.ToString();

                sPatterns = sPatterns.Trim();
                if (sPatterns == "")
                {
                    goto Routine_Exit;
                }
                // FileNameFilters is a semicolon-separated list such as "*.log;*.tmp". A value
                // that splits into no patterns is an error, unlike a missing value, which ends
                // quietly.
                s = StringUtils.StringToList(
                    sPatterns,
                    ';',
                    true,
                    out lstPattern
                    );
                if (s != "")
                {
                    goto Routine_Exit;
                }
                if (lstPattern == null)
                {
                    s = Properties.Resources.FileNamePatternCannotBeBlank;
                    goto Routine_Exit;
                }
                if (lstPattern.Count == 0)
                {
                    s = Properties.Resources.FileNamePatternCannotBeBlank;
                    goto Routine_Exit;
                }

                o = key.GetValue("AgeThresholdInMinutes");
                if (o == null) { goto Routine_Exit; }
                // The minutes are converted to days to match the OLE Automation dates that
                // CleanUpFiles compares against: 1440 gives 1.0 and 90 gives 0.0625. A value
                // stored as a registry type other than a 32-bit integer fails the int cast and
                // lands in the catch.
                dAge = ((int)o) / (24.0 * 60.0);
                // Negative ages are clamped to 0, which makes every matching file old enough to
                // delete.
                dAge = Math.Max(0, dAge);

                o = key.GetValue("CleanSubFolders");
                if (o != null)
                {
                    // Optional: only the value 1 turns on removal of empty subfolders. Any other
                    // number, or no value at all, leaves it off.
                    bCleanSubFolders = ((int)o == 1);
                }

                WelraRel.FileCleanUpInfo xCleanInfo = new FileCleanUpInfo(
                    sRelPath,
                    dAge,
                    lstPattern,
                    bCleanSubFolders
                    );

                // Keyed as "DELETEFILES " plus the relative path, upper-cased, so a second call
                // for the same path replaces the record instead of adding another.
                sValue = ("DeleteFiles " + xCleanInfo.RelativePath).ToUpper();
                if (m_dicCustomConfig.ContainsKey(sValue))
                {
                    m_dicCustomConfig[sValue] = xCleanInfo;
                }
                else
                {
                    m_dicCustomConfig.Add(sValue, xCleanInfo);
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Runs the single-folder cleanup for each record in turn. A failure for one record is
        /// written to the engine log when a log path is given, then cleared, so later records still
        /// run. The method returns an empty string unless the loop itself throws.
        /// </summary>
        public static string CleanUpFiles(
            string sLogFilePathName,
            List<FileCleanUpInfo> lstCleanupInfo,
            List<string> lstModelNames,
            List<short> lstModelTypes,
            List<short> lstRunTypes
            )
        {
            string s = "";

            try
            {
                if (lstCleanupInfo.Count == 0)
                {
                    goto Routine_Exit;
                }

                foreach (FileCleanUpInfo fileCleanUpInfo in lstCleanupInfo)
                {
                    s = CleanUpFiles(
                        sLogFilePathName,
                        fileCleanUpInfo.RelativePath,
                        fileCleanUpInfo.Age,
                        fileCleanUpInfo.LstPattern,
                        fileCleanUpInfo.DeleteEmptySubFolders,
                        lstModelNames,
                        lstModelTypes,
                        lstRunTypes
                        );
                    if (s != "")
                    {
                        if (sLogFilePathName != "")
                        {
                            MessageUtils.LogMessageToEngineLog(sLogFilePathName, s, true);
                        }
                        s = "";
                    }
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Deletes files that match any pattern in lstPattern and were last written more than dAge
        /// days ago. It does this in each top-level folder of the project top folder whose name
        /// matches sFolderPathName used as a search pattern, and can also remove old empty
        /// subfolders. lstModelTypes and lstRunTypes are read at the same index as lstModelNames,
        /// so they need at least as many entries.
        /// </summary>
        public static string CleanUpFiles(
            string sLogFilePathName,
            string sFolderPathName,
            double dAge,
            List<string> lstPattern,
            bool bDeleteEmptyFolders,
            List<string> lstModelNames,
            List<short> lstModelTypes,
            List<short> lstRunTypes
            )
        {
            string s = "";
            string[] arrName = null;
            DateTime dt;
            DirectoryInfo diParent;
            double dToDelete;
            List<string> lstProjectFilesToSkip = null;

            try
            {
                if (s.Length > 0)
                {
                    goto Routine_Exit;
                }

                // No matching folder is logged and treated as success, not as an error.
                arrName = Directory.GetDirectories(AppContentBase.ProjectTopDir, sFolderPathName);
                if (arrName.Length == 0)
                {
                    MessageUtils.LogMessageToEngineLog(
                        sLogFilePathName,
                        String.Format(Properties.Resources.ThePatternDoesnTMatchAnyDirectoryNames, sFolderPathName),
                        true
                    );
                    goto Routine_Exit;
                }

                foreach (string sFullName in arrName)
                {
                    if (!Directory.Exists(sFullName)) { goto Routine_Exit; }

                    // For the OffLine and OnLine folders, the variable-list and SQL archive
                    // database file names of every model are collected so those files are never
                    // deleted. The backstop config name is fetched as well but is not added to the
                    // skip list.
                    if (sFullName == Path.Combine(AppContentBase.ProjectTopDir, "OffLine")
                        || sFullName == Path.Combine(AppContentBase.ProjectTopDir, "OnLine")
                        )
                    {
                        string sVarListDBFileName, sSQLArchiveDBFileName, sBackstopConfigFileName;
                        sVarListDBFileName = "";
                        sSQLArchiveDBFileName = "";
                        sBackstopConfigFileName = "";

                        lstProjectFilesToSkip = new List<string>();
                        for (int i = 0; i < lstModelNames.Count; i++)
                        {
                            GetVarListDBName(
                                lstModelTypes[i],
                                lstRunTypes[i],
                                lstModelNames[i],
                                out sBackstopConfigFileName,
                                out sVarListDBFileName,
                                out sSQLArchiveDBFileName
                                );
                            lstProjectFilesToSkip.Add(sVarListDBFileName);
                            lstProjectFilesToSkip.Add(sSQLArchiveDBFileName);
                        }

                    }

                    dt = DateTime.Now;
                    // An OADate is a day count with the time of day as a fraction, so subtracting
                    // dAge gives the cutoff directly. With dAge 0.0625 (90 minutes), a file
                    // written two hours ago is about 0.083 days old and is deleted, while one
                    // written an hour ago is kept.
                    dToDelete = dt.ToOADate() - dAge;
                    diParent = new DirectoryInfo(sFullName);
                    foreach (string sPattern in lstPattern)
                    {
                        FileInfo[] arrFileInfo = diParent.GetFiles(sPattern);
                        foreach (FileInfo fi in arrFileInfo)
                        {
                            // Model files and the collected project database files are skipped by
                            // name, ignoring case, before any age test. The skip is logged only at
                            // message level 2 or higher.
                            if ((lstProjectFilesToSkip != null && lstProjectFilesToSkip.Contains(fi.Name, StringComparer.OrdinalIgnoreCase))
                                || lstModelNames.Contains(fi.Name, StringComparer.OrdinalIgnoreCase)
                                )
                            {
                                if (AppContentBase.m_MessageLevel >= 2)
                                {
                                    MessageUtils.LogMessageToEngineLog(
                                        sLogFilePathName,
                                        String.Format(Properties.Resources.FileIsAProjectFileItWillNotBeDeleted, fi.Name),
                                        true
                                    );
                                }
                                continue;
                            }
                            // Each deletion has its own try, so a locked or read-only file is
                            // skipped and the rest are still processed. The failure is logged only
                            // when a log path is given and the message level is 3 or higher.
                            try
                            {
                                dt = fi.LastWriteTime;
                                if (dt.ToOADate() < dToDelete)
                                {
                                    File.Delete(fi.FullName);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (sLogFilePathName != "" && AppContentBase.m_MessageLevel >= 3)
                                {
                                    string sMesg = String.Format(Properties.Resources.ErrorEncounteredWhileDeletingFile, fi.FullName);
                                    sMesg += ex.Message + "\r\n" + ex.StackTrace;
                                    MessageUtils.LogMessageToEngineLog(sLogFilePathName, sMesg, true);
                                }
                                continue;
                            }
                        }
                    }

                    // Only direct subfolders are examined, and only those both older than the
                    // cutoff and completely empty are removed. An error here goes to the outer
                    // catch and ends the whole call for the remaining folders.
                    if (bDeleteEmptyFolders)
                    {
                        foreach (DirectoryInfo d in diParent.GetDirectories())
                        {
                            dt = d.LastWriteTime;
                            if (dt.ToOADate() < dToDelete)
                            {
                                DirectoryInfo[] diInfo = d.GetDirectories();
                                FileInfo[] fileInfo = d.GetFiles();

                                if (diInfo.Length == 0 && fileInfo.Length == 0)
                                {
                                    Directory.Delete(d.FullName);
                                }
                            }
                        }
                    }

                }// foreach ...
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Polls every 250 ms for the file to appear, for at most iMaxWaitInSeconds; for example,
        /// 10 seconds gives 40 checks. The first check comes after the first sleep. A timeout also
        /// returns an empty string, so the return value only reports exceptions, and a zero or
        /// negative wait returns at once.
        /// </summary>
        public static string EnsureFileExists(
            string sFilePathName,
            int iMaxWaitInSeconds
            )
        {
            string s = "";
            int nSleepInMiliSeconds = 250;
            try
            {
                if (iMaxWaitInSeconds <= 0) { goto Routine_Exit; }

                int nMaxLoops = iMaxWaitInSeconds * (1000 / nSleepInMiliSeconds);
                for (int i = 0; i < nMaxLoops; i++)
                {
                    Thread.Sleep(nSleepInMiliSeconds);
                    if (File.Exists(sFilePathName)) { goto Routine_Exit; }
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s.Length > 0) { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Deletes, with all their contents, the subfolders of sOnLinePath named AM_ followed by a
        /// 20-character time stamp, a space and the model name without extension. Folders whose
        /// stamp does not convert and parse as an en-US date are left alone, and failed deletions
        /// are ignored.
        /// </summary>
        public static string CleanAMFolders(string sOnLinePath, string sModelName)
        {
            string s = "";

            try
            {
                string sModelNameWOExt, sDirPath;
                string sSubDirName, sSubDirNameSearchPattern;
                string sTmp, sTime;
                int nLength;
                DateTime xDT = DateTime.Now;
                DirectoryInfo diOnLine;

                sModelNameWOExt = Path.GetFileNameWithoutExtension(sModelName);
                sSubDirNameSearchPattern = "AM_* " + sModelNameWOExt;
                sDirPath = sOnLinePath;
                diOnLine = new DirectoryInfo(sDirPath);

                List<string> lstSubDirNames;
                lstSubDirNames = new List<string>();

                // The expected name length is the 3-character AM_ prefix, the 20-character stamp,
                // one space and the model name. For model Unit1.xyz that is 29, which filters out
                // names the wildcard matches with a longer or shorter middle part.
                nLength = 3 + 20 + 1 + sModelNameWOExt.Length;
                foreach (DirectoryInfo di in diOnLine.GetDirectories(sSubDirNameSearchPattern))
                {
                    sSubDirName = di.FullName;
                    sTmp = di.Name;
                    if (sTmp.Length != nLength) { continue; }
                    try
                    {
                        // The stamp is converted by AOLTime.DirName2Time and then parsed. Parsing
                        // serves as the test that the folder name really carries a time stamp;
                        // folders that fail it are skipped.
                        sTime = AOLTime.DirName2Time(sTmp.Substring(3, 20));
                        if (!DateTime.TryParse(sTime, AOLConstants.Culture_enUS, System.Globalization.DateTimeStyles.None, out xDT))
                        {
                            continue;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        string sMesg = ex.Message + "\r\n" + ex.StackTrace;
                        continue;
                    }

                    try
                    {
                        Directory.Delete(sSubDirName, true);
                    }
                    catch (System.Exception ex)
                    {
                        string sMesg = ex.Message + "\r\n" + ex.StackTrace;
                    }
                }

            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Checks the heading line against the schema for sTableName and sets sLastFieldName to the
        /// last column's name when that column's DataTypeID is between 3 and 6. For text tables it
        /// is also set when the column is flagged StringInText; otherwise it stays empty. The data
        /// lines are then rewritten by the array overload.
        /// </summary>
        public static string FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(
            string sVer,
            string sDelimiter,
            string sTableName,
            bool bIsForTextTable,
            ref string sFileContent,
            out string sLastFieldName
            )
        {
            string s = "";

            sLastFieldName = "";

            try
            {
                string[] arrFieldName;
                string[] Lines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                // Lines[0] is the heading. Empty content gives no lines and throws here, which the
                // catch turns into an error text.
                s = StringUtils.GetFieldNamesFromHeadingLine(Lines[0], sDelimiter, out arrFieldName);
                if (s.Length > 0) { goto Routine_Exit; }

                // The schema is initialized before the table and field lookups, which use
                // upper-cased names as dictionary keys.
                s = AOLSystemHelper.InitializeSchema();
                if (s.Length > 0) { goto Routine_Exit; }

                string sUpperTableName = sTableName.ToUpper();
                if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sUpperTableName))
                {
                    s = String.Format(Properties.Resources.TableNameNotRecognized, sTableName);
                    goto Routine_Exit;
                }
                AOLTableInfo xTableInfo = AOLSystemHelper.dicAOLTableInfo[sUpperTableName];

                int nCount = arrFieldName.Length;
                string sFieldName = arrFieldName[nCount - 1]; ;
                string sUpperFieldName = sFieldName.ToUpper();
                if (!xTableInfo.dicAOLFieldInfo.ContainsKey(sUpperFieldName))
                {
                    s = String.Format(Properties.Resources.FieldNameIsNotRecognizedForTable, sFieldName, sTableName);
                    goto Routine_Exit;
                }
                AOLFieldInfo xFieldInfo = xTableInfo.dicAOLFieldInfo[sUpperFieldName];

                if (!bIsForTextTable)
                {
                    if (xFieldInfo.DataTypeID >= 3 && xFieldInfo.DataTypeID <= 6)
                    {
                        sLastFieldName = sFieldName;
                    }
                }
                else
                {
                    if (xFieldInfo.StringInText)
                    {
                        sLastFieldName = sFieldName;
                    }
                    else if (xFieldInfo.DataTypeID >= 3 && xFieldInfo.DataTypeID <= 6)
                    {
                        sLastFieldName = sFieldName;
                    }
                }

                s = FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(sVer, sDelimiter, arrFieldName, ref sFileContent);
                if (s != "")
                {
                    goto Routine_Exit;
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Rewrites each data line of sFileContent for SQL bulk loading. Outer double quotes are
        /// removed from every field, semicolons are replaced with
        /// AOLConstants.SemicolonReplacement, and an empty last field becomes two double quotes.
        /// The heading line is kept as is, blank lines are dropped, and lines are rejoined with
        /// CRLF and no trailing line break.
        /// </summary>
        public static string FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(
            string sVer,
            string sDelimiter,
            string[] arrFieldName,
            ref string sFileContent
            )
        {
            string s = "";

            string[] Lines;
            string[] Fields;
            int nCount;

            float fVer = 0.0f;
            try
            {
                Lines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                nCount = arrFieldName.Length;

                // An unparsable version is taken as 0, which falls below the 36.5 threshold used
                // later.
                if (!float.TryParse(sVer, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS, out fVer))
                {
                    fVer = 0;
                }
                for (int i = 1; i < Lines.Length; i++)
                {
                    s = StringUtils.SplitEx(Lines[i], sDelimiter, out Fields);
                    if (s.Length > 0) { goto Routine_Exit; }

                    // Every data line must have as many fields as the heading. The reported index
                    // counts non-blank lines with the heading as 0, so it can differ from the raw
                    // file line.
                    if (Fields.Length != nCount)
                    {
                        s = String.Format(Properties.Resources.TheNumberOfFieldsForLineIsDifferentFromTheNumberOfFieldsNNNInTheHeadingLine,
                            Fields.Length.ToString(), i.ToString(),    // {0}, line no
                            Lines[i], arrFieldName.Length.ToString() // contents and header count
                            );
                        goto Routine_Exit;
                    }

                    for (int j = 0; j < Fields.Length; j++)
                    {
                        s = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref Fields[j]);
                        if (s != "")
                        {
                            goto Routine_Exit;
                        }
                        if (Fields[j].IndexOf(AOLConstants.StringSemicolon) >= 0)
                        {
                            Fields[j] = Fields[j].Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);
                        }
                        // Below version 36.5, doubled quotes inside a field are collapsed: a field
                        // a""b becomes a"b for version 36 but stays a""b for version 37.
                        if (fVer < 36.5)
                        {
                            Fields[j] = Fields[j].Replace("\"\"", "\"");
                        }

                    } // for (int j = 0; j < Fields.Length; j++)

                    // An empty last field is replaced by a pair of double quotes, so the line does
                    // not end with a bare delimiter.
                    if (Fields[nCount - 1] == "")
                    {
                        Fields[nCount - 1] = "\"\"";
                    }

                    Lines[i] = string.Join(sDelimiter, Fields);
                }

                sFileContent = string.Join("\r\n", Lines);
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Applies the same field-count check and CRLF rejoin as the overload above, with the
        /// heading taken from the first non-blank line. Fields are left untouched except an empty
        /// last field, which becomes two double quotes.
        /// </summary>
        public static string FixLastStringFieldForTagValsBulkInsertToSQL(
            string sDelimiter,
            ref string sFileContent
            )
        {
            string s = "";

            string[] Lines;
            string[] Fields;
            int nCount;

            try
            {
                Lines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                string[] arrFieldName;
                s = StringUtils.GetFieldNamesFromHeadingLine(Lines[0], sDelimiter, out arrFieldName);
                if (s.Length > 0) { goto Routine_Exit; }
                nCount = arrFieldName.Length;

                for (int i = 1; i < Lines.Length; i++)
                {
                    s = StringUtils.SplitEx(Lines[i], sDelimiter, out Fields);
                    if (s.Length > 0) { goto Routine_Exit; }

                    if (Fields.Length != nCount)
                    {
                        s = String.Format(Properties.Resources.TheNumberOfFieldsForLineIsDifferentFromTheNumberOfFieldsNNNInTheHeadingLine,
                            Fields.Length.ToString(), i.ToString(),    // {0}, line no
                            Lines[i], arrFieldName.Length.ToString() // contents and header count
                            );
                        goto Routine_Exit;
                    }

                    if (Fields[nCount - 1] == "")
                    {
                        Fields[nCount - 1] = "\"\"";
                    }

                    Lines[i] = string.Join(sDelimiter, Fields);
                }

                sFileContent = string.Join("\r\n", Lines);
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Moves a SQL data file and its log file by copying both and then deleting the source
        /// pair. The source is deleted only after both copies succeed. An empty source or
        /// destination path does nothing and returns no error.
        /// </summary>
        public static string MoveSQLDBFiles(string sSrcDataFilePathName, string sDesDataFilePathName)
        {
            string s = "";
            try
            {
                if (String.IsNullOrEmpty(sSrcDataFilePathName) || String.IsNullOrEmpty(sDesDataFilePathName))
                {
                    goto Routine_Exit;
                }
                string sSrcLogFilePathName;
                s = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sSrcDataFilePathName, out sSrcLogFilePathName);
                if (s != "") { goto Routine_Exit; }
                string sDesLogFilePathName;
                s = FileNames.GetSQLLogFilePathNameFromDataFilePathName(sDesDataFilePathName, out sDesLogFilePathName);
                if (s != "") { goto Routine_Exit; }

                s = FileFolderUtils.CopySQLDBFiles(sSrcDataFilePathName, sDesDataFilePathName);
                if (s != "") { goto Routine_Exit; }
                s = FileFolderUtils.CopySQLDBFiles(sSrcLogFilePathName, sDesLogFilePathName);
                if (s != "") { goto Routine_Exit; }
                s = FileFolderUtils.DeleteSQLDBFiles(sSrcDataFilePathName);
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

        Routine_Exit:
            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Copies with overwrite, retrying once per second up to
        /// AOLConstants.MaxWaitForCopyDeleteSQLDBFiles attempts, and returns the last error text if
        /// every attempt fails. The do-while makes at least one attempt even when the limit is zero
        /// or less.
        /// </summary>
        public static string CopySQLDBFiles(string sSrcFilePathName, string sDesFilePathName)
        {
            string s = "";
            int nMaxTries = AOLConstants.MaxWaitForCopyDeleteSQLDBFiles; // 500 seconds.
            int nTries;
            bool bFileDeleted = false;

            try
            {
                nTries = 0;
                do
                {
                    try
                    {
                        File.Copy(sSrcFilePathName, sDesFilePathName, true);
                        bFileDeleted = true;
                        s = "";
                        break;
                    }
                    catch (Exception ex)
                    {
                        s = ex.Message + "\r\n" + ex.StackTrace;
                    }
                    nTries++;
                    Thread.Sleep(1000);
                } while (nTries < nMaxTries);
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        public static string DeleteSQLDBFiles(string sDataFilePathName)
        {
            string s = "";
            int nMaxTries = AOLConstants.MaxWaitForCopyDeleteSQLDBFiles; // 500 seconds.
            int nTries;
            bool bFileDeleted = false;

            try
            {
                // The log path is derived by replacing the last four characters with _log.ldf, so
                // Arch.mdf becomes Arch_log.ldf. A path shorter than four characters throws and is
                // caught.
                string sLogFilePathName = sDataFilePathName.Substring(0, sDataFilePathName.Length - 4) + "_log.ldf";
                nTries = 0;
                do
                {
                    // Every attempt, including the first, waits one second before trying. The log
                    // file is removed before the data file; if the data file then fails, later
                    // attempts find the log already gone and retry only the data file.
                    nTries++;
                    Thread.Sleep(1000);
                    try
                    {
                        if (File.Exists(sLogFilePathName))
                        {
                            File.Delete(sLogFilePathName);
                        }
                        File.Delete(sDataFilePathName);
                        bFileDeleted = true;
                        s = "";
                        break;
                    }
                    catch (Exception ex)
                    {
                        s = ex.Message + "\r\n" + ex.StackTrace;
                    }
                } while (nTries < nMaxTries);
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }

        /// <summary>
        /// Returns the cached service log path, building it on first use from
        /// AppContentBase.AOLSysWorkDir and the current process name plus .log. Unlike the other
        /// methods it returns the path, not an error text.
        /// </summary>
        public static string GetServiceLogFilePathName()
        {
            string s = "";
            try
            {
                if (string.IsNullOrWhiteSpace(m_ServiceLogFilePathName))
                {
                    m_ServiceLogFilePathName = Path.Combine(AppContentBase.AOLSysWorkDir, System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".log");
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return m_ServiceLogFilePathName;
        }

        /// <summary>
        /// Gives the current Windows account an allow rule with FullControl on each listed file;
        /// SetAccessRule replaces any existing allow rules for that account. Blank and missing
        /// paths are skipped, but an error on one file stops the rest of the list.
        /// </summary>
        public static string GrantCurrentUserFullControl(List<string> lstFilePathName)
        {
            string s = "";
            try
            {
                string sUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(
                    sUserName,
                    System.Security.AccessControl.FileSystemRights.FullControl,
                    System.Security.AccessControl.AccessControlType.Allow
                    );
                foreach (string sFilePathName in lstFilePathName)
                {
                    if (string.IsNullOrWhiteSpace(sFilePathName))
                    {
                        continue;
                    }
                    if (!File.Exists(sFilePathName))
                    {
                        continue;
                    }
                    var fSecurity = File.GetAccessControl(sFilePathName);
                    fSecurity.SetAccessRule(rule);
                    File.SetAccessControl(sFilePathName, fSecurity);
                }

            }
            catch (Exception ex)
            {
                s = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (s != "") { s += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return s;
        }
    }
}
