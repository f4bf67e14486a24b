/*
 * Static helpers that list, copy, move, delete and create files and folders in a project tree,
 * plus a name picker for cloned projects. Most methods return a string that is empty on success
 * and otherwise holds the error or exception text, with "\r\nRoutine=" and the method's type and
 * signature appended. DelAPFiles, GetAPTempFileName and InitializeRestrictedFolderList throw an
 * Exception carrying that text instead. Higher-level routines such as
 * CopyFilesFoldersFromOfflineToOnline, CopyVarListInpAppdfFilesToOnDir and CopyFilesIfNewer call
 * the lower ones (CopyFilesAndFolders, CheckDir, CopyVarListDataAndLogFiles, CopyFileIfNewer) in
 * sequence and stop at the first non-empty result. The only shared state is the restricted-folder
 * list and its initialized flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using AOLLocalization.Properties;

namespace WelraRel;

public partial class FileFolderUtils
{
    /// <summary>
    /// Lists the names, not full paths, of files directly in sPath whose names end with the
    /// extension, ignoring case, and joins them with '|'. For "txt" and files a.TXT and b.log, the
    /// result is "a.TXT". sFileList stays empty when nothing matches, and that is not reported as
    /// an error. A missing folder or an empty extension is returned as a localized message. A null
    /// extension throws inside the try and comes back as exception text.
    /// </summary>
    public static string GetFileList(string sPath, string sExtension, out string sFileList)
    {
        string text = "";
        List<string> list = null;
        sFileList = "";
        try
        {
            string sDotExtension;
            if (!Directory.Exists(sPath))
            {
                text = string.Format(Resources.PathDoesNotExist, sPath);
            }
            else if (sExtension.Length == 0)
            {
                text = Resources.BlankExtensionIsNotAllowed;
            }
            else
            {
                // A leading dot is added when absent, so "txt" and ".txt" behave alike and a name
                // such as "notatxt" does not match.
                if (sExtension.StartsWith(".", StringComparison.InvariantCulture))
                {
                    sDotExtension = sExtension;
                }
                else
                {
                    sDotExtension = "." + sExtension;
                }
                DirectoryInfo directoryInfo = new DirectoryInfo(sPath);
                list = new List<string>();
                // GetFiles returns only the top folder's files, so subfolders are not searched.
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    if (fileInfo.Name.EndsWith(sDotExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        list.Add(fileInfo.Name);
                    }
                }
                if (list.Count > 0)
                {
                    sFileList = string.Join("|", list);
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        ArrayUtils.NullAStringList(ref list);
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Works like GetFileList but takes several suffixes, used exactly as given. No dot is added,
    /// so a suffix "txt" also matches "abctxt". Each file is added at most once because the inner
    /// loop breaks at its first matching suffix, so with suffixes ".txt" and "txt", "a.txt" still
    /// appears once. A null suffix list throws only when the folder has at least one file, and the
    /// exception text is returned.
    /// </summary>
    public static string GetFileListFromSuffixList(string sPath, List<string> lstSuffix, out string sFileList)
    {
        string text = "";
        List<string> list = null;
        sFileList = "";
        try
        {
            if (!Directory.Exists(sPath))
            {
                text = string.Format(Resources.PathDoesNotExist, sPath);
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sPath);
                list = new List<string>();
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    foreach (string item in lstSuffix)
                    {
                        if (fileInfo.Name.EndsWith(item, StringComparison.InvariantCultureIgnoreCase))
                        {
                            list.Add(fileInfo.Name);
                            break;
                        }
                    }
                }
                if (list.Count > 0)
                {
                    sFileList = string.Join("|", list);
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        ArrayUtils.NullAStringList(ref list);
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Finds the first file in the folder that matches the "_*.his" filter, then deletes every file
    /// that shares its base name with any extension, the .his file included. Returns true when such
    /// a file was found, even if some deletes failed, and false when none matched. Unlike most
    /// methods here, an error (missing folder, failed pattern conversion, failed enumeration) is
    /// thrown as an Exception with the routine name appended.
    /// </summary>
    public static bool DelAPFiles(string sFolderPathName)
    {
        string text = "";
        bool result = false;
        string sCompanionFilter = "";
        try
        {
            FileInfo[] files;
            if (!Directory.Exists(sFolderPathName))
            {
                text = string.Format(Resources.FileDoesNotExist, sFolderPathName);
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sFolderPathName);
                // StringUtils.FilterToPattern turns the wildcard filter into a regular expression
                // in sPattern. Its returned string is treated as an error when non-empty, which
                // stops the method.
                text = StringUtils.FilterToPattern("_*.his", out var sPattern);
                if (text.Length <= 0)
                {
                    files = directoryInfo.GetFiles();
                    FileInfo[] array = files;
                    foreach (FileInfo fileInfo in array)
                    {
                        if (Regex.IsMatch(fileInfo.Name, sPattern, RegexOptions.IgnoreCase))
                        {
                            // Removing the extension and adding ".*" builds the companion filter:
                            // "_abc.his" becomes "_abc.*", which then matches "_abc.his",
                            // "_abc.dat" and so on. Because of the break, only the first match in
                            // enumeration order is used.
                            sCompanionFilter = Path.ChangeExtension(fileInfo.Name, null) + ".*";
                            result = true;
                            break;
                        }
                    }
                    if (sCompanionFilter.Length != 0)
                    {
                        text = StringUtils.FilterToPattern(sCompanionFilter, out sPattern);
                        if (text.Length <= 0)
                        {
                            // The folder is listed a second time so the companion pattern is
                            // tested against every file, not only those enumerated after the .his
                            // file.
                            FileInfo[] files2 = directoryInfo.GetFiles();
                            foreach (FileInfo fileInfo2 in files2)
                            {
                                if (!Regex.IsMatch(fileInfo2.Name, sPattern, RegexOptions.IgnoreCase))
                                {
                                    continue;
                                }
                                // A file that cannot be deleted is skipped and the loop goes on
                                // with the rest. Such failures do not change the returned result.
                                try
                                {
                                    File.Delete(fileInfo2.FullName);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            throw new Exception(text);
        }
        return result;
    }

    /// <summary>
    /// Returns the base name (extension removed) of the "_*.his" file with the latest write time in
    /// the folder, or an empty string when none matches. Errors are thrown rather than returned.
    /// </summary>
    public static string GetAPTempFileName(string sFolderPathName)
    {
        string text = "";
        string sTempFileName = "";
        try
        {
            if (!Directory.Exists(sFolderPathName))
            {
                text = string.Format(Resources.PathDoesNotExist, sFolderPathName);
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sFolderPathName);
                text = StringUtils.FilterToPattern("_*.his", out var sPattern);
                if (text.Length <= 0)
                {
                    // Write times are compared as OLE Automation date doubles. Starting at 0.0
                    // lets the first matching file win, and the strict greater-than keeps the
                    // earlier-enumerated file when two files share the same time.
                    double dLatestWriteTime = 0.0;
                    foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                    {
                        if (Regex.IsMatch(fileInfo.Name, sPattern, RegexOptions.IgnoreCase) && fileInfo.LastWriteTime.ToOADate() > dLatestWriteTime)
                        {
                            sTempFileName = Path.ChangeExtension(fileInfo.Name, null);
                            dLatestWriteTime = fileInfo.LastWriteTime.ToOADate();
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            throw new Exception(text);
        }
        return sTempFileName;
    }

    /// <summary>
    /// Creates an empty file at the path, or truncates an existing one to zero length, and closes
    /// the handle at once so other code can open the file. Returns an empty string on success or
    /// the exception text, for example when the folder does not exist.
    /// </summary>
    public static string CreateTextFile(string sPathFileName)
    {
        string text = "";
        FileStream fileStream = null;
        try
        {
            fileStream = File.Create(sPathFileName);
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        // If File.Create throws, fileStream is still null here. This close runs only when the
        // close inside the try itself threw before fileStream was cleared.
        if (fileStream != null)
        {
            fileStream.Close();
            fileStream = null;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Removes a project's runtime configuration database files from sProjectTopDir and the history
    /// data files under its Hist folder. It first resolves the database name from the SSD data file
    /// path and detaches it. Each later step runs only while text is still empty, so the first
    /// failing delete stops the rest and its message is returned. Only the strings returned by
    /// xAOLDCom decide whether to continue; the bStatus and lstSuccess outputs are not read.
    /// </summary>
    public static string CleanSsdEngDB(string sProjectName, IAOLDCom xAOLDCom, string sProjectTopDir)
    {
        string text = "";
        try
        {
            List<string> list = null;
            bool bStatus;
            List<bool> lstSuccess;
            string sPathFileName;
            string DBAbsPathName;
            string path = Path.Combine(sProjectTopDir, FileNames.SSDRTConfigDataFileName);
            // If the database name cannot be resolved, nothing is detached or deleted and that
            // message is returned.
            text = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, path, out DBAbsPathName);
            if (text == "")
            {
                // Detaching comes before any of the data and log files are deleted.
                SQLDBUtils.DetachDBAfterConnectionClosure(DBAbsPathName);
                if (File.Exists(path))
                {
                    text = xAOLDCom.DeleteFile(path, out bStatus);
                }
                if (text.Length == 0)
                {
                    path = Path.Combine(sProjectTopDir, FileNames.SSDRTConfigLogFileName);
                    if (File.Exists(path))
                    {
                        text = xAOLDCom.DeleteFile(path, out bStatus);
                    }
                }
                if (text.Length == 0)
                {
                    path = Path.Combine(sProjectTopDir, FileNames.EngRTConfigDataFileName);
                    // The engineering database is detached by project name and data file path,
                    // separately from the SSD one, before its own data file is deleted.
                    SQLDBUtils.DetachDBAfterConnectionClosureByProjectNameDataFilePathName(sProjectName, path);
                    if (File.Exists(path))
                    {
                        text = xAOLDCom.DeleteFile(path, out bStatus);
                    }
                }
                if (text.Length == 0)
                {
                    path = Path.Combine(sProjectTopDir, FileNames.EngRTConfigLogFileName);
                    if (File.Exists(path))
                    {
                        text = xAOLDCom.DeleteFile(path, out bStatus);
                    }
                }
                if (text.Length == 0)
                {
                    // hist.dat and the hist_*_*.dat files are deleted in separate steps. A missing
                    // Hist folder or no matching files is not an error.
                    sPathFileName = Path.Combine(sProjectTopDir, "Hist", "hist.dat");
                    if (File.Exists(sPathFileName))
                    {
                        text = xAOLDCom.DeleteFile(sPathFileName, out bStatus);
                    }
                }
                if (text.Length == 0)
                {
                    string sHistDir = Path.Combine(sProjectTopDir, "Hist");
                    if (Directory.Exists(sHistDir))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(sHistDir);
                        list = new List<string>();
                        // The "hist_*_*.dat" filter needs two underscores, so "hist_1_2.dat" is
                        // collected while "hist.dat" is not. All matches are passed to one
                        // DeleteAListOfFiles call.
                        FileInfo[] files = directoryInfo.GetFiles("hist_*_*.dat");
                        foreach (FileInfo fileInfo in files)
                        {
                            list.Add(fileInfo.FullName);
                        }
                        if (list.Count > 0)
                        {
                            text = xAOLDCom.DeleteAListOfFiles(list, out lstSuccess);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Makes sure the folder exists, creating it and any missing parents; an existing folder is not
    /// an error. When creation fails and the path contains a character from
    /// Path.GetInvalidPathChars, the exception text is replaced with a localized invalid-character
    /// message.
    /// </summary>
    public static string CheckDir(string sDir)
    {
        string text = "";
        try
        {
            Directory.CreateDirectory(sDir);
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
            // The message is swapped only when the validity check ran without error and found the
            // path invalid. Any other outcome keeps the exception text.
            if (CheckPathValidity(sDir, out var bPathIsValid).Length <= 0 && !bPathIsValid)
            {
                text = string.Format(Resources.FolderNameContainsInvalidCharacterS, sDir);
            }
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Sets bPathIsValid to true only when no character of sPath appears in
    /// Path.GetInvalidPathChars, so an empty path counts as valid. The outer loop stops at the
    /// first invalid character. A null path throws in ToCharArray, which leaves bPathIsValid false
    /// and returns the exception text.
    /// </summary>
    public static string CheckPathValidity(string sPath, out bool bPathIsValid)
    {
        string text = "";
        bPathIsValid = false;
        try
        {
            char[] invalidPathChars = Path.GetInvalidPathChars();
            char[] arrPathChar = sPath.ToCharArray();
            bool bValid = true;
            for (int i = 0; i < arrPathChar.Length && bValid; i++)
            {
                for (int j = 0; j < invalidPathChars.Length; j++)
                {
                    if (arrPathChar[i] == invalidPathChars[j])
                    {
                        bValid = false;
                        break;
                    }
                }
            }
            bPathIsValid = bValid;
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies the listed items from sOffDir into the model's own subfolder of sOnDir. It first
    /// creates sOnDir and that subfolder when they are missing. The subfolder name comes from
    /// StringUtils.ModelNameToModelFolderName, and if that call fails nothing is created or copied.
    /// </summary>
    public static string CopyFilesFoldersFromOfflineToOnline(string sModelName, string sOffDir, string sOnDir, string sNames, string sTypes)
    {
        string text = "";
        try
        {
            text = StringUtils.ModelNameToModelFolderName(sModelName, out var sModelFolderName);
            if (text == "")
            {
                if (!Directory.Exists(sOnDir))
                {
                    Directory.CreateDirectory(sOnDir);
                }
                string path = Path.Combine(sOnDir, sModelFolderName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // sNames and sTypes are passed straight through, so their format rules are those
                // of CopyFilesAndFolders.
                text = CopyFilesAndFolders(sNames, sTypes, sOffDir, path);
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text != "")
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies the items named in sNames from sSrcDir to sDesDir. sNames and sTypes are parallel
    /// lists split on the vertical bar: a type of "1" copies a folder with CopyFolder, and any
    /// other value copies one file, overwriting the destination. For "a.dat|Sub" with "0|1", a.dat
    /// is copied as a file and Sub as a folder. An empty sNames returns at once without touching
    /// the destination. An sTypes list shorter than sNames throws at the missing index, and that
    /// text is returned after the earlier items have already been copied.
    /// </summary>
    public static string CopyFilesAndFolders(string sNames, string sTypes, string sSrcDir, string sDesDir)
    {
        string text = "";
        try
        {
            if (sNames.Length == 0)
            {
                return "";
            }
            string[] arrName = sNames.Split(AOLConstants.CharArrayVerticalBar);
            string[] arrType = sTypes.Split(AOLConstants.CharArrayVerticalBar);
            // The destination's parent is created first only when the path has a separator after
            // position 0. A separator at index 0, or none at all, skips this step.
            if (sDesDir.IndexOf(Path.DirectorySeparatorChar.ToString()) > 0)
            {
                text = CheckDir(Path.GetDirectoryName(sDesDir));
            }
            if (text == "")
            {
                text = CheckDir(sDesDir);
                if (text == "")
                {
                    for (int i = 0; i < arrName.Length; i++)
                    {
                        string sSrcPath = Path.Combine(sSrcDir, arrName[i]);
                        string sDesPath = Path.Combine(sDesDir, arrName[i]);
                        if (arrType[i].Equals("1", StringComparison.InvariantCultureIgnoreCase))
                        {
                            CopyFolder(sSrcPath, sDesPath);
                        }
                        else
                        {
                            File.Copy(sSrcPath, sDesPath, overwrite: true);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies a model's variable-list database files from the source project's OnLine folder into
    /// sOnDir. For models of type BKP, APW or APWZ it also copies the second set of variable-list
    /// files and the model's .inp and .appdf files. Those go from the source OffLine folder into
    /// sOffDir, and from the source OnLine model subfolder into the model subfolder of sOnDir. A
    /// missing source OnLine folder is not an error and copies nothing. Each step runs only while
    /// text is empty.
    /// </summary>
    public static string CopyVarListInpAppdfFilesToOnDir(string sSrcProjectTopDir, string sModelName, string sOffDir, string sOnDir)
    {
        string text = "";
        try
        {
            if (!Directory.Exists(sSrcProjectTopDir))
            {
                text = string.Format(Resources.FolderDoesNotExist, sSrcProjectTopDir);
            }
            else if (!Directory.Exists(sOnDir))
            {
                text = string.Format(Resources.FolderDoesNotExist, sOnDir);
            }
            else
            {
                bool bModelDirChecked = false;
                string sModelFolderName;
                text = StringUtils.ModelNameToModelFolderName(sModelName, out sModelFolderName);
                if (text == "")
                {
                    string path = Path.Combine(sOnDir, sModelFolderName);
                    string sSrcOnLineDir = Path.Combine(sSrcProjectTopDir, "OnLine");
                    if (Directory.Exists(sSrcOnLineDir))
                    {
                        // The short model type is cast to ModelTypeEnum for the type check below.
                        // GetVarListDBName receives the raw short.
                        short modelType = TypeUtils.GetModelType(sModelName);
                        ModelTypeEnum modelTypeEnum = (ModelTypeEnum)modelType;
                        // iSolType 1 is fetched for every model, and iSolType 2 only for the three
                        // listed types.
                        short iSolType = 1;
                        text = GetVarListDBName(modelType, iSolType, sModelName, out var sVarDBNameInApp, out var sVarDBDataFileName, out var sVarDBLogFileName);
                        if (text == "")
                        {
                            // The files go to sOnDir itself, not to the model subfolder.
                            text = CopyVarListDataAndLogFiles(sSrcOnLineDir, sOnDir, sVarDBDataFileName, sVarDBLogFileName);
                        }
                        if (text == "" && (modelTypeEnum == ModelTypeEnum.BKP || modelTypeEnum == ModelTypeEnum.APW || modelTypeEnum == ModelTypeEnum.APWZ))
                        {
                            iSolType = 2;
                            text = GetVarListDBName(modelType, iSolType, sModelName, out sVarDBNameInApp, out sVarDBDataFileName, out sVarDBLogFileName);
                            if (text == "")
                            {
                                text = CopyVarListDataAndLogFiles(sSrcOnLineDir, sOnDir, sVarDBDataFileName, sVarDBLogFileName);
                            }
                            if (text == "")
                            {
                                // The model name's extension is dropped to form the file names:
                                // "Plant.abc" gives "Plant.inp" and "Plant.appdf".
                                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sModelName);
                                string sInpFileName = fileNameWithoutExtension + ".inp";
                                string sAppdfFileName = fileNameWithoutExtension + ".appdf";
                                string sourceFileName = Path.Combine(sSrcProjectTopDir, "OffLine", sInpFileName);
                                string sourceFileName2 = Path.Combine(sSrcProjectTopDir, "OffLine", sAppdfFileName);
                                // Each of the two OffLine files is copied only if it exists.
                                // sOffDir is not created here, so if it is missing File.Copy
                                // throws and its text is returned.
                                if (File.Exists(sourceFileName))
                                {
                                    File.Copy(sourceFileName, Path.Combine(sOffDir, sInpFileName), overwrite: true);
                                }
                                if (File.Exists(sourceFileName2))
                                {
                                    File.Copy(sourceFileName2, Path.Combine(sOffDir, sAppdfFileName), overwrite: true);
                                }
                                sourceFileName = Path.Combine(sSrcProjectTopDir, "OnLine", sModelFolderName, sInpFileName);
                                sourceFileName2 = Path.Combine(sSrcProjectTopDir, "OnLine", sModelFolderName, sAppdfFileName);
                                if (File.Exists(sourceFileName))
                                {
                                    // The online model folder is created only when there is a file
                                    // to put in it; bModelDirChecked records that it was already created so it
                                    // is not checked twice.
                                    text = CheckDir(path);
                                    if (text == "")
                                    {
                                        bModelDirChecked = true;
                                        File.Copy(sourceFileName, Path.Combine(path, sInpFileName), overwrite: true);
                                    }
                                }
                                if (text == "" && File.Exists(sourceFileName2))
                                {
                                    if (!bModelDirChecked)
                                    {
                                        text = CheckDir(path);
                                    }
                                    if (text == "")
                                    {
                                        File.Copy(sourceFileName2, Path.Combine(path, sAppdfFileName), overwrite: true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies a variable-list data file and its log file from sSrcDir to sDesDir, overwriting, only
    /// when both exist in the source; if either is missing, nothing is copied. The data file is
    /// copied first, and the log copy is tried only after that succeeds. An exception from either
    /// copy is caught by the inner handlers, and the method returns an empty string in that case
    /// too.
    /// </summary>
    public static string CopyVarListDataAndLogFiles(string sSrcDir, string sDesDir, string sVarDBDataFileName, string sVarDBLogFileName)
    {
        string text = "";
        try
        {
            string sSrcDataFile = Path.Combine(sSrcDir, sVarDBDataFileName);
            string sSrcLogFile = Path.Combine(sSrcDir, sVarDBLogFileName);
            if (File.Exists(sSrcDataFile) && File.Exists(sSrcLogFile))
            {
                try
                {
                    File.Copy(sSrcDataFile, Path.Combine(sDesDir, sVarDBDataFileName), overwrite: true);
                    try
                    {
                        File.Copy(sSrcLogFile, Path.Combine(sDesDir, sVarDBLogFileName), overwrite: true);
                        return text;
                    }
                    catch (Exception)
                    {
                        return text;
                    }
                }
                catch (Exception)
                {
                    return text;
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Moves one file between two trees by copying it over any existing destination and then
    /// deleting the source. The source is sSrcTop plus the optional sSrcDir plus sSrcFileName. An
    /// empty sSrcDir or sDesDir drops that level, so sDesDir "" puts the file directly in sDesTop.
    /// The destination folder must already exist. If the copy succeeds but the delete throws, the
    /// file stays in both places and the delete error is returned.
    /// </summary>
    public static string MoveFile(string sSrcTop, string sDesTop, string sSrcDir, string sDesDir, string sSrcFileName, string sDesFileName)
    {
        string text = "";
        try
        {
            string sSrcPathFileName;
            if (sSrcDir.Length == 0)
            {
                sSrcPathFileName = Path.Combine(sSrcTop, sSrcFileName);
            }
            else
            {
                sSrcPathFileName = Path.Combine(sSrcTop, sSrcDir, sSrcFileName);
            }
            if (!File.Exists(sSrcPathFileName))
            {
                text = string.Format(Resources.FileDoesNotExistOnServerMachine, sSrcPathFileName);
            }
            else
            {
                string sDesFolder;
                if (sDesDir.Length == 0)
                {
                    sDesFolder = sDesTop;
                }
                else
                {
                    sDesFolder = Path.Combine(sDesTop, sDesDir);
                }
                if (!Directory.Exists(sDesFolder))
                {
                    text = string.Format(Resources.FolderDoesNotExistOnServerMachine, sDesFolder);
                }
                else
                {
                    string sDesPathFileName = Path.Combine(sDesFolder, sDesFileName);
                    File.Copy(sSrcPathFileName, sDesPathFileName, overwrite: true);
                    File.Delete(sSrcPathFileName);
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Produces the destination with File.Copy, so the source file stays where it is. With
    /// bOverride true, an existing destination is deleted before the copy. With bOverride false, an
    /// existing destination returns a localized message and nothing is copied.
    /// </summary>
    public static string MoveFile(string sSourceFilePathName, string sDestinationFilePathName, bool bOverride)
    {
        string text = "";
        try
        {
            if (File.Exists(sDestinationFilePathName))
            {
                if (bOverride)
                {
                    File.Delete(sDestinationFilePathName);
                }
                else
                {
                    text = string.Format(Resources.DestinationFileAlreadyExists, sDestinationFilePathName);
                }
            }
            if (text == "")
            {
                File.Copy(sSourceFilePathName, sDestinationFilePathName, bOverride);
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text != "")
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies a file within one tree, and may rename it from sFNameSrc to sFNameDes. Source and
    /// destination both sit under sTopDir, in the optional subfolders sSrcDir and sDesDir. For
    /// sSrcDir "OffLine" and sDesDir "", the file goes from sTopDir\OffLine to sTopDir itself. The
    /// destination folder is not created, and an existing destination file is overwritten.
    /// </summary>
    public static string CopyFile(string sTopDir, string sSrcDir, string sDesDir, string sFNameSrc, string sFNameDes)
    {
        string text = "";
        try
        {
            string sSrcPathFileName;
            if (sSrcDir.Length == 0)
            {
                sSrcPathFileName = Path.Combine(sTopDir, sFNameSrc);
            }
            else
            {
                sSrcPathFileName = Path.Combine(sTopDir, sSrcDir, sFNameSrc);
            }
            if (!File.Exists(sSrcPathFileName))
            {
                text = string.Format(Resources.FileDoesNotExistOnServerMachine, sSrcPathFileName);
            }
            else
            {
                string sDesFolder;
                if (sDesDir.Length == 0)
                {
                    sDesFolder = sTopDir;
                }
                else
                {
                    sDesFolder = Path.Combine(sTopDir, sDesDir);
                }
                if (!Directory.Exists(sDesFolder))
                {
                    text = string.Format(Resources.FolderDoesNotExistOnServerMachine, sDesFolder);
                }
                else
                {
                    string sDesPathFileName = Path.Combine(sDesFolder, sFNameDes);
                    File.Copy(sSrcPathFileName, sDesPathFileName, overwrite: true);
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Copies the source over the destination when the destination is missing or its last write
    /// time is strictly earlier than the source's. Equal times skip the copy and return an empty
    /// string.
    /// </summary>
    public static string CopyFileIfNewer(string sSrcFilePathName, string sDesFilePathName, bool bOverride)
    {
        string text = "";
        try
        {
            if (!File.Exists(sSrcFilePathName))
            {
                text = string.Format(Resources.FileDoesNotExist, sSrcFilePathName);
            }
            else
            {
                bool bCopy = true;
                if (File.Exists(sDesFilePathName))
                {
                    double dSrcWriteTime = File.GetLastWriteTime(sSrcFilePathName).ToOADate();
                    if (File.GetLastWriteTime(sDesFilePathName).ToOADate() >= dSrcWriteTime)
                    {
                        bCopy = false;
                    }
                }
                if (bCopy)
                {
                    // When the destination exists and is older but bOverride is false, File.Copy
                    // throws because the target exists, and that text is returned. A missing
                    // destination is copied regardless of bOverride.
                    File.Copy(sSrcFilePathName, sDesFilePathName, bOverride);
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Applies CopyFileIfNewer to each file directly in sSrcFolder that matches the wildcard
    /// sFileNameFilter, keeping the same file name in sDesFolder. Both folders must exist. The loop
    /// stops at the first file that returns an error, and files copied before it stay copied.
    /// </summary>
    public static string CopyFilesIfNewer(string sSrcFolder, string sDesFolder, string sFileNameFilter, bool bOverride)
    {
        string text = "";
        try
        {
            if (!Directory.Exists(sSrcFolder))
            {
                text = string.Format(Resources.FolderDoesNotExist, sSrcFolder);
            }
            else if (!Directory.Exists(sDesFolder))
            {
                text = string.Format(Resources.FolderDoesNotExist, sDesFolder);
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sSrcFolder);
                FileInfo[] files = directoryInfo.GetFiles(sFileNameFilter);
                foreach (FileInfo fileInfo in files)
                {
                    string sSrcFilePathName = fileInfo.FullName;
                    string sDesFilePathName = Path.Combine(sDesFolder, fileInfo.Name);
                    text = CopyFileIfNewer(sSrcFilePathName, sDesFilePathName, bOverride);
                    if (text.Length > 0)
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Deletes every file in the folder whose name matches "_*.*", trying each once. Files that
    /// cannot be deleted are skipped without error, and a missing folder returns an empty string.
    /// </summary>
    public static string DelUnderBarFiles(string sFldPathName)
    {
        string text = "";
        try
        {
            if (Directory.Exists(sFldPathName))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sFldPathName);
                FileInfo[] files = directoryInfo.GetFiles("_*.*");
                foreach (FileInfo fileInfo in files)
                {
                    try
                    {
                        File.Delete(Path.Combine(sFldPathName, fileInfo.Name));
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Deletes files matching "_*.*" in up to three passes, waiting one second between passes while
    /// any delete failed, so that files released a moment later can still be removed. For example,
    /// a file locked in pass 1 sets bAnyLeft, the thread sleeps 1000 ms, and pass 2 deletes it and
    /// exits. Files still left after the third pass remain, the method returns an empty string, and
    /// a missing folder is not an error.
    /// </summary>
    public static string CleanUnderbarFiles(string sModelPath)
    {
        string text = "";
        int nMaxPass = 3;
        int nPass = 0;
        try
        {
            if (Directory.Exists(sModelPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sModelPath);
                do
                {
                    nPass++;
                    bool bAnyLeft = false;
                    // The folder is listed again on each pass, so only files still present are
                    // retried.
                    FileInfo[] files = directoryInfo.GetFiles("_*.*");
                    foreach (FileInfo fileInfo in files)
                    {
                        try
                        {
                            File.Delete(fileInfo.FullName);
                        }
                        catch
                        {
                            bAnyLeft = true;
                        }
                    }
                    if (!bAnyLeft || nPass >= nMaxPass)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                }
                while (nPass < 3);
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Proposes a clone name for sSourceProjectName in the form Base-Copy-N, where N is the
    /// smallest number from 1 to 9998 whose uppercased name is not a key of dicExistingName. Keys
    /// are looked up in upper case, so the dictionary must hold uppercased names for a clash to be
    /// seen. The base length is capped so the name fits both the limit reported for the existing
    /// project and a limit derived from the project folder's parent path.
    /// </summary>
    public static string GetProjectNameForCloning(Dictionary<string, string> dicExistingName, string sProjectTopDir, string sSourceProjectName, out string sNewProjectName)
    {
        string text = "";
        string sBaseName = "";
        sNewProjectName = "";
        try
        {
            // A trailing "-Copy-" followed by one to three digits is stripped before the new
            // suffix is added. So cloning "Plant-Copy-2" gives "Plant-Copy-N" rather than
            // "Plant-Copy-2-Copy-N".
            string sCopySuffixPattern = "-Copy-\\d{1,3}$";
            text = ProjectUtils.GetMaxProjectNameLengthBasedOnAnExistingProject(sProjectTopDir, sSourceProjectName, out var maxProjectNameLength);
            if (text == "")
            {
                string directoryName = Path.GetDirectoryName(sProjectTopDir);
                // The folder-based limit is 227 minus the parent path length minus 1 for the
                // separator. A parent path of 40 characters gives 186.
                int nMaxForFolder = 227 - directoryName.Length - 1;
                maxProjectNameLength = Math.Min(maxProjectNameLength, nMaxForFolder);
                // Below 11 there is no room for at least one base character plus the 10 characters
                // reserved for the suffix.
                if (maxProjectNameLength < 11)
                {
                    text = "The name of some model in the project is very long such that the maximum allowed project name length is less than 11.  Please manually clone this project by making a copy of the project folder and then registering the new project.";
                }
                else
                {
                    if (Regex.IsMatch(sSourceProjectName, sCopySuffixPattern, RegexOptions.IgnoreCase))
                    {
                        int length = sSourceProjectName.LastIndexOf("-Copy-", StringComparison.InvariantCultureIgnoreCase);
                        sBaseName = sSourceProjectName.Substring(0, length);
                    }
                    else
                    {
                        sBaseName = sSourceProjectName;
                    }
                    // Ten characters are reserved for "-Copy-" (6) plus up to four digits. With a
                    // limit of 20 and base "VeryLongProjectName1" (20 characters), 30 > 20, so the
                    // base is cut to "VeryLongPr" and the first free name could be
                    // "VeryLongPr-Copy-1".
                    if (sBaseName.Length + 10 > maxProjectNameLength)
                    {
                        sBaseName = sBaseName.Substring(0, maxProjectNameLength - 10);
                    }
                    string sBaseNameU = sBaseName.ToUpper();
                    string sCopySuffix = "-Copy-";
                    string sCopySuffixU = sCopySuffix.ToUpper();
                    bool bFound = false;
                    for (int iSuffix = 1; iSuffix < 9999; iSuffix++)
                    {
                        string key = sBaseNameU + sCopySuffixU + iSuffix;
                        if (!dicExistingName.ContainsKey(key))
                        {
                            sNewProjectName = sBaseName + sCopySuffix + iSuffix;
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        // This is reached only when every suffix from 1 through 9998 is taken.
                        text = string.Format(Resources.AProperDefaultProjectNameCannotBeIdentified);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
        return text;
    }

    /// <summary>
    /// Builds the list of system folders once: Windows, System and SystemX86, and the Program Files
    /// and Common Program Files folders with their x86 forms, each ending in the directory
    /// separator. The flag is set before the list is filled. If any step throws, the flag is
    /// cleared and an Exception is thrown, so the next call rebuilds the list from scratch.
    /// </summary>
    private static void InitializeRestrictedFolderList()
    {
        string text = "";
        try
        {
            if (m_lstRestrictedFolderInitialized)
            {
                return;
            }
            m_lstRestrictedFolderInitialized = true;
            m_lstRestrictedFolder = new List<string>();
            // With the trailing separator, a starts-with comparison against an entry matches that
            // folder's contents and not a sibling whose name merely begins the same way.
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.System) + Path.DirectorySeparatorChar);
            m_lstRestrictedFolder.Add(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + Path.DirectorySeparatorChar);
        }
        catch (Exception ex)
        {
            text = ex.Message + "\r\n" + ex.StackTrace;
        }
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            m_lstRestrictedFolderInitialized = false;
            throw new Exception(text);
        }
    }
}
