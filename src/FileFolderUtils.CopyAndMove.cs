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
    /// Lists the names, without paths, of files directly in sPath whose names end with the
    /// extension, joined with '|'; sFileList stays empty when nothing matches.
    /// </summary>
    public static string GetFileList(string sPath, string sExtension, out string sFileList)
    {
        string text = "";
        List<string> list = null;
        sFileList = "";
        try
        {
            string text2;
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
                if (sExtension.StartsWith(".", StringComparison.InvariantCulture))
                {
                    text2 = sExtension;
                }
                else
                {
                    // A missing leading dot is added, so "dat" and ".dat" give the same result;
                    // the match ignores case.
                    text2 = "." + sExtension;
                }
                DirectoryInfo directoryInfo = new DirectoryInfo(sPath);
                list = new List<string>();
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    if (fileInfo.Name.EndsWith(text2, StringComparison.InvariantCultureIgnoreCase))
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
    /// Each file is listed once even if it ends with several suffixes in lstSuffix; suffixes are
    /// matched as given, with no dot added.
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

    public static bool DelAPFiles(string sFolderPathName)
    {
        string text = "";
        bool result = false;
        string input = "";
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
                text = StringUtils.FilterToPattern("_*.his", out var sPattern);
                if (text.Length <= 0)
                {
                    files = directoryInfo.GetFiles();
                    FileInfo[] array = files;
                    foreach (FileInfo fileInfo in array)
                    {
                        // A file whose name matches the pattern sets result to true even if some
                        // of its companions later fail to delete, because delete errors are
                        // swallowed per file.
                        if (Regex.IsMatch(fileInfo.Name, sPattern, RegexOptions.IgnoreCase))
                        {
                            // The first "_*.his" file found decides the base name; every file
                            // sharing that base with any extension is deleted next, so a second
                            // such group in the folder is left alone.
                            input = Path.ChangeExtension(fileInfo.Name, null) + ".*";
                            result = true;
                            break;
                        }
                    }
                    if (input.Length != 0)
                    {
                        text = StringUtils.FilterToPattern(input, out sPattern);
                        if (text.Length <= 0)
                        {
                            FileInfo[] files2 = directoryInfo.GetFiles();
                            foreach (FileInfo fileInfo2 in files2)
                            {
                                if (!Regex.IsMatch(fileInfo2.Name, sPattern, RegexOptions.IgnoreCase))
                                {
                                    continue;
                                }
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
        // Unlike most helpers here, this one throws instead of returning the message, so callers
        // must catch to see a missing folder or a bad pattern.
        if (text.Length > 0)
        {
            text = text + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            throw new Exception(text);
        }
        return result;
    }

    public static string GetAPTempFileName(string sFolderPathName)
    {
        string text = "";
        string input = "";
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
                    double num = 0.0;
                    foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                    {
                        // Keeps the "_*.his" file with the latest write time; returns an empty
                        // string when none is found, and the name is given without extension.
                        if (Regex.IsMatch(fileInfo.Name, sPattern, RegexOptions.IgnoreCase) && fileInfo.LastWriteTime.ToOADate() > num)
                        {
                            input = Path.ChangeExtension(fileInfo.Name, null);
                            num = fileInfo.LastWriteTime.ToOADate();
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
            // Throws on any error rather than returning it, so an empty return value only ever
            // means no matching file was found.
            throw new Exception(text);
        }
        return input;
    }

    public static string CreateTextFile(string sPathFileName)
    {
        string text = "";
        FileStream fileStream = null;
        try
        {
            // File.Create truncates an existing file to zero length, so calling this on an
            // existing file empties it.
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
            // The database name and path come from the SSD data file before anything is deleted,
            // so the database can be detached while its files still exist.
            text = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, path, out DBAbsPathName);
            if (text == "")
            {
                // The database must be detached before its data and log files are deleted,
                // otherwise SQL Server keeps them locked and the delete fails.
                SQLDBUtils.DetachDBAfterConnectionClosure(DBAbsPathName);
                if (File.Exists(path))
                {
                    text = xAOLDCom.DeleteFile(path, out bStatus);
                }
                // Each step runs only if every earlier step succeeded; the first error stops the
                // rest of the cleanup and is returned.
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
                    // The Eng database is detached by project name and data file path, just before
                    // its own data file is deleted, in the same way as the SSD one above.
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
                    sPathFileName = Path.Combine(sProjectTopDir, "Hist", "hist.dat");
                    if (File.Exists(sPathFileName))
                    {
                        text = xAOLDCom.DeleteFile(sPathFileName, out bStatus);
                    }
                }
                if (text.Length == 0)
                {
                    string path2 = Path.Combine(sProjectTopDir, "Hist");
                    if (Directory.Exists(path2))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(path2);
                        list = new List<string>();
                        // Removes the numbered history files matching "hist_*_*.dat" as well as
                        // the single hist.dat removed above; Hist folder itself is kept.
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
            // The invalid-character message replaces the exception text only when the check itself
            // ran without error and found the path invalid; any other failure keeps the original
            // exception message.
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

    public static string CheckPathValidity(string sPath, out bool bPathIsValid)
    {
        string text = "";
        bPathIsValid = false;
        try
        {
            char[] invalidPathChars = Path.GetInvalidPathChars();
            char[] array = sPath.ToCharArray();
            bool flag = true;
            // Stops scanning at the first invalid character; an empty path counts as valid.
            for (int i = 0; i < array.Length && flag; i++)
            {
                for (int j = 0; j < invalidPathChars.Length; j++)
                {
                    if (array[i] == invalidPathChars[j])
                    {
                        flag = false;
                        break;
                    }
                }
            }
            bPathIsValid = flag;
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
    /// Creates the online folder and its model sub-folder as needed, then copies the named items
    /// from the offline folder into that sub-folder.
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
                // The model folder name comes from the model name, not the model name itself, so
                // both sides must use ModelNameToModelFolderName to agree.
                string path = Path.Combine(sOnDir, sModelFolderName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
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

    public static string CopyFilesAndFolders(string sNames, string sTypes, string sSrcDir, string sDesDir)
    {
        string text = "";
        try
        {
            // An empty name list means nothing to copy and is success, not an error.
            if (sNames.Length == 0)
            {
                return "";
            }
            string[] array = sNames.Split(AOLConstants.CharArrayVerticalBar);
            string[] array2 = sTypes.Split(AOLConstants.CharArrayVerticalBar);
            // The parent folder is created first only when the destination holds a separator past
            // its first character; CreateDirectory would also create parents, so this mainly gives
            // a separate error for the parent.
            if (sDesDir.IndexOf(Path.DirectorySeparatorChar.ToString()) > 0)
            {
                text = CheckDir(Path.GetDirectoryName(sDesDir));
            }
            if (text == "")
            {
                text = CheckDir(sDesDir);
                if (text == "")
                {
                    // sNames and sTypes are parallel lists split on '|'; each type of "1" marks a
                    // folder, anything else a file. sTypes must have at least as many entries as
                    // sNames, or indexing throws and is reported as an error.
                    for (int i = 0; i < array.Length; i++)
                    {
                        string text2 = Path.Combine(sSrcDir, array[i]);
                        string text3 = Path.Combine(sDesDir, array[i]);
                        if (array2[i].Equals("1", StringComparison.InvariantCultureIgnoreCase))
                        {
                            CopyFolder(text2, text3);
                        }
                        else
                        {
                            // Existing destination files are overwritten; the first failed copy
                            // stops the loop and later entries are not copied.
                            File.Copy(text2, text3, overwrite: true);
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
                bool flag = false;
                string sModelFolderName;
                text = StringUtils.ModelNameToModelFolderName(sModelName, out sModelFolderName);
                if (text == "")
                {
                    string path = Path.Combine(sOnDir, sModelFolderName);
                    string path2 = Path.Combine(sSrcProjectTopDir, "OnLine");
                    if (Directory.Exists(path2))
                    {
                        short modelType = TypeUtils.GetModelType(sModelName);
                        ModelTypeEnum modelTypeEnum = (ModelTypeEnum)modelType;
                        // The second argument to GetVarListDBName selects which variable list
                        // database; 1 is used for every model and 2 only for the types checked
                        // below.
                        short num = 1;
                        text = GetVarListDBName(modelType, num, sModelName, out var sVarDBNameInApp, out var sVarDBDataFileName, out var sVarDBLogFileName);
                        if (text == "")
                        {
                            text = CopyVarListDataAndLogFiles(path2, sOnDir, sVarDBDataFileName, sVarDBLogFileName);
                        }
                        // Only BKP, APW and APWZ models have a second variable list database and
                        // the .inp and .appdf files, so the rest of the copy is limited to those
                        // types.
                        if (text == "" && (modelTypeEnum == ModelTypeEnum.BKP || modelTypeEnum == ModelTypeEnum.APW || modelTypeEnum == ModelTypeEnum.APWZ))
                        {
                            num = 2;
                            text = GetVarListDBName(modelType, num, sModelName, out sVarDBNameInApp, out sVarDBDataFileName, out sVarDBLogFileName);
                            if (text == "")
                            {
                                text = CopyVarListDataAndLogFiles(path2, sOnDir, sVarDBDataFileName, sVarDBLogFileName);
                            }
                            if (text == "")
                            {
                                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sModelName);
                                string text2 = fileNameWithoutExtension + ".inp";
                                string text3 = fileNameWithoutExtension + ".appdf";
                                string sourceFileName = Path.Combine(sSrcProjectTopDir, "OffLine", text2);
                                string sourceFileName2 = Path.Combine(sSrcProjectTopDir, "OffLine", text3);
                                if (File.Exists(sourceFileName))
                                {
                                    File.Copy(sourceFileName, Path.Combine(sOffDir, text2), overwrite: true);
                                }
                                if (File.Exists(sourceFileName2))
                                {
                                    File.Copy(sourceFileName2, Path.Combine(sOffDir, text3), overwrite: true);
                                }
                                sourceFileName = Path.Combine(sSrcProjectTopDir, "OnLine", sModelFolderName, text2);
                                sourceFileName2 = Path.Combine(sSrcProjectTopDir, "OnLine", sModelFolderName, text3);
                                if (File.Exists(sourceFileName))
                                {
                                    // The online model folder is created only when there is a file
                                    // to put in it; flag records that it was already created so it
                                    // is not checked twice.
                                    text = CheckDir(path);
                                    if (text == "")
                                    {
                                        flag = true;
                                        File.Copy(sourceFileName, Path.Combine(path, text2), overwrite: true);
                                    }
                                }
                                if (text == "" && File.Exists(sourceFileName2))
                                {
                                    if (!flag)
                                    {
                                        text = CheckDir(path);
                                    }
                                    if (text == "")
                                    {
                                        File.Copy(sourceFileName2, Path.Combine(path, text3), overwrite: true);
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

    public static string CopyVarListDataAndLogFiles(string sSrcDir, string sDesDir, string sVarDBDataFileName, string sVarDBLogFileName)
    {
        string text = "";
        try
        {
            string text2 = Path.Combine(sSrcDir, sVarDBDataFileName);
            string text3 = Path.Combine(sSrcDir, sVarDBLogFileName);
            // Both data and log files must exist, or neither is copied; the pair only makes sense
            // together for an attached database.
            if (File.Exists(text2) && File.Exists(text3))
            {
                try
                {
                    // Copy failures here are ignored and the method still returns success, so a
                    // partially copied pair cannot be told apart from a full one.
                    File.Copy(text2, Path.Combine(sDesDir, sVarDBDataFileName), overwrite: true);
                    try
                    {
                        File.Copy(text3, Path.Combine(sDesDir, sVarDBLogFileName), overwrite: true);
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

    public static string MoveFile(string sSrcTop, string sDesTop, string sSrcDir, string sDesDir, string sSrcFileName, string sDesFileName)
    {
        string text = "";
        try
        {
            string text2;
            if (sSrcDir.Length == 0)
            {
                text2 = Path.Combine(sSrcTop, sSrcFileName);
            }
            else
            {
                text2 = Path.Combine(sSrcTop, sSrcDir, sSrcFileName);
            }
            if (!File.Exists(text2))
            {
                text = string.Format(Resources.FileDoesNotExistOnServerMachine, text2);
            }
            else
            {
                string text4;
                if (sDesDir.Length == 0)
                {
                    text4 = sDesTop;
                }
                else
                {
                    text4 = Path.Combine(sDesTop, sDesDir);
                }
                if (!Directory.Exists(text4))
                {
                    text = string.Format(Resources.FolderDoesNotExistOnServerMachine, text4);
                }
                else
                {
                    // Move is done as copy then delete, so if the delete fails the file exists in
                    // both places and the error is returned.
                    string text5 = Path.Combine(text4, sDesFileName);
                    File.Copy(text2, text5, overwrite: true);
                    File.Delete(text2);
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

    public static string MoveFile(string sSourceFilePathName, string sDestinationFilePathName, bool bOverride)
    {
        string text = "";
        try
        {
            // With bOverride false an existing destination stops the call with a message before
            // any copy is tried.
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
                // Despite the method name the source file is only copied; it is never deleted
                // here.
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
    /// Source and destination share the same top folder; an empty sub-folder name means the top
    /// folder itself.
    /// </summary>
    public static string CopyFile(string sTopDir, string sSrcDir, string sDesDir, string sFNameSrc, string sFNameDes)
    {
        string text = "";
        try
        {
            string text2;
            if (sSrcDir.Length == 0)
            {
                text2 = Path.Combine(sTopDir, sFNameSrc);
            }
            else
            {
                text2 = Path.Combine(sTopDir, sSrcDir, sFNameSrc);
            }
            if (!File.Exists(text2))
            {
                text = string.Format(Resources.FileDoesNotExistOnServerMachine, text2);
            }
            else
            {
                string text4;
                if (sDesDir.Length == 0)
                {
                    text4 = sTopDir;
                }
                else
                {
                    text4 = Path.Combine(sTopDir, sDesDir);
                }
                if (!Directory.Exists(text4))
                {
                    text = string.Format(Resources.FolderDoesNotExistOnServerMachine, text4);
                }
                else
                {
                    string text5 = Path.Combine(text4, sFNameDes);
                    File.Copy(text2, text5, overwrite: true);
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
                bool flag = true;
                if (File.Exists(sDesFilePathName))
                {
                    double oADate = File.GetLastWriteTime(sSrcFilePathName).ToOADate();
                    // Copies only when the destination is strictly older; equal write times count
                    // as up to date and skip the copy.
                    if (File.GetLastWriteTime(sDesFilePathName).ToOADate() >= oADate)
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    // With bOverride false and a destination that exists but is older, File.Copy
                    // throws and the error is returned.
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
                    string text2 = Path.Combine(sDesFolder, fileInfo.Name);
                    // The first file that fails stops the loop; files already copied stay copied.
                    text = CopyFileIfNewer(sSrcFilePathName, text2, bOverride);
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

    public static string DelUnderBarFiles(string sFldPathName)
    {
        string text = "";
        try
        {
            if (Directory.Exists(sFldPathName))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sFldPathName);
                // Delete failures for single files are ignored so one locked file does not stop
                // the rest; the method returns success even then.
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

    public static string CleanUnderbarFiles(string sModelPath)
    {
        string text = "";
        int num = 3;
        int num2 = 0;
        try
        {
            if (Directory.Exists(sModelPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(sModelPath);
                // Retries up to three passes, one second apart, while any "_*" file could not be
                // deleted, to give other processes time to release locks; files still locked after
                // the third pass are left and no error is returned.
                do
                {
                    num2++;
                    bool flag = false;
                    FileInfo[] files = directoryInfo.GetFiles("_*.*");
                    foreach (FileInfo fileInfo in files)
                    {
                        try
                        {
                            File.Delete(fileInfo.FullName);
                        }
                        catch
                        {
                            flag = true;
                        }
                    }
                    if (!flag || num2 >= num)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                }
                while (num2 < 3);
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

    public static string GetProjectNameForCloning(Dictionary<string, string> dicExistingName, string sProjectTopDir, string sSourceProjectName, out string sNewProjectName)
    {
        string text = "";
        string text2 = "";
        sNewProjectName = "";
        try
        {
            // The suffix must be "-Copy-" followed by one to three digits at the very end; only
            // then is it stripped, so "Plant-Copy-12" restarts from "Plant" while
            // "Plant-Copy-1234" is kept whole as the base name.
            string text3 = "-Copy-\\d{1,3}$";
            text = ProjectUtils.GetMaxProjectNameLengthBasedOnAnExistingProject(sProjectTopDir, sSourceProjectName, out var maxProjectNameLength);
            if (text == "")
            {
                string directoryName = Path.GetDirectoryName(sProjectTopDir);
                // Caps the project name so the parent folder, a separator and the name fit in 227
                // characters; a parent path of 100 characters leaves at most 126 for the name.
                int num = 227 - directoryName.Length - 1;
                maxProjectNameLength = Math.Min(maxProjectNameLength, num);
                // Below 11 there would be at most one character left for the base name once the
                // ten reserved characters are taken.
                if (maxProjectNameLength < 11)
                {
                    text = "The name of some model in the project is very long such that the maximum allowed project name length is less than 11.  Please manually clone this project by making a copy of the project folder and then registering the new project.";
                }
                else
                {
                    if (Regex.IsMatch(sSourceProjectName, text3, RegexOptions.IgnoreCase))
                    {
                        int length = sSourceProjectName.LastIndexOf("-Copy-", StringComparison.InvariantCultureIgnoreCase);
                        text2 = sSourceProjectName.Substring(0, length);
                    }
                    else
                    {
                        text2 = sSourceProjectName;
                    }
                    // Ten characters are reserved for "-Copy-" plus a number of up to four digits,
                    // so the candidate never exceeds the maximum length; with a maximum of 20 a
                    // 15-character base is cut to 10.
                    if (text2.Length + 10 > maxProjectNameLength)
                    {
                        text2 = text2.Substring(0, maxProjectNameLength - 10);
                    }
                    // Keys in dicExistingName are compared in upper case, so the candidate is
                    // built upper-cased for the lookup while the returned name keeps the original
                    // casing.
                    string text4 = text2.ToUpper();
                    string text5 = "-Copy-";
                    string text6 = text5.ToUpper();
                    bool flag = false;
                    // Tries suffix numbers 1 to 9998 and takes the first one not already in use,
                    // so gaps left by deleted clones are reused before higher numbers.
                    for (int num2 = 1; num2 < 9999; num2++)
                    {
                        string key = text4 + text6 + num2;
                        if (!dicExistingName.ContainsKey(key))
                        {
                            sNewProjectName = text2 + text5 + num2;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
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

    private static void InitializeRestrictedFolderList()
    {
        string text = "";
        try
        {
            // The list is built once per process; the flag is set before the list is filled, and
            // reset on failure so a later call retries.
            if (m_lstRestrictedFolderInitialized)
            {
                return;
            }
            m_lstRestrictedFolderInitialized = true;
            m_lstRestrictedFolder = new List<string>();
            // Each folder ends with a separator so a prefix test matches only that folder and its
            // contents, not a sibling such as "Windows2".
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
            // Clears the flag so the next call rebuilds the list instead of seeing a half-filled
            // one as complete.
            m_lstRestrictedFolderInitialized = false;
            throw new Exception(text);
        }
    }
}
