/*
 * Helpers for maintaining a project folder: editing snapshot text, splitting '|'-joined name lists
 * by wildcard filters, enumerating generated file-name prefixes, removing stale database and
 * settings files, granting file permissions, and recording which process ran a model. Each method
 * is a standalone static call. Each reports failure through its return value instead of throwing:
 * an empty string on success, otherwise the exception text plus a "Routine=" line naming the class
 * and method. Output parameters are set to empty defaults before any work, so callers get usable
 * values even when an error string comes back. The three PID-file methods must agree on the file's
 * location and its UTF-16 encoding.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using AOLLocalization;
using System.Security.Principal;
using Microsoft.VisualBasic.Devices;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.Management;



namespace WelraRel
{
    public partial class FileFolderUtils
    {
        private static List<string> m_lstRestrictedFolder = null;
        private static bool m_lstRestrictedFolderInitialized = false;
        private static HashSet<string> m_hsFileNotToBeCleaned = new HashSet<string>();
        public static Dictionary<string, object> m_dicCustomConfig = new Dictionary<string, object>();
        private static string m_ServiceLogFilePathName = "";
        private static List<string> m_ProjectSubfolder = new List<string>();
        /// <summary>
        /// Rewrites the "MappedModelName=" line in snapshot text; sFilecontent is passed by ref so
        /// the caller gets the edited text back. Lines are scanned top to bottom, and only the
        /// first qualifying line is replaced before the loop stops. With bAlwaysRepalce, any line
        /// that starts with the key (ignoring case) is overwritten, whatever name it holds.
        /// Otherwise the whole line must equal the key plus sOldModelName, ignoring case, so a line
        /// with trailing spaces is not matched. Example: old "A", new "B", line "mappedmodelname=a"
        /// becomes "MappedModelName=B".
        /// </summary>
        private static string UpdateModelNameForASnapshot(int iMID, string sOldModelName, string sNewModelName, ref string sFilecontent, bool bAlwaysRepalce, out bool bUpdated)
        {
            string sMsg = "";
            string[] arrLine;
            string sTargetOld;
            string sTargetNew;
            string sTarget = "MappedModelName=";
            bUpdated = false;
            try
            {
                // Null, empty or all-whitespace content leaves sFilecontent untouched and bUpdated
                // false, and returns an empty message.
                if (String.IsNullOrWhiteSpace(sFilecontent))
                {
                    goto Outer;
                }
                arrLine = sFilecontent.Split(AOLConstants.StringArrayNewLine,StringSplitOptions.None);
                sTargetOld = sTarget + sOldModelName;
                sTargetNew = sTarget + sNewModelName;
                for(int i=0; i < arrLine.Length; i++)
                {
                    if (bAlwaysRepalce)
                    {
                        if (arrLine[i].StartsWith(sTarget, StringComparison.InvariantCultureIgnoreCase))
                        {
                            arrLine[i] = sTargetNew;
                            bUpdated = true;
                            break;
                        }
                    }
                    else
                    {
                        if (string.Compare(sTargetOld, arrLine[i], true) == 0)
                        {
                            arrLine[i] = sTargetNew;
                            bUpdated = true;
                            break;
                        }
                    }

                }
                // The text is rejoined only when a line changed, so unchanged text keeps its
                // original line separators; changed text always comes back joined with CRLF.
                if(bUpdated)
                {
                    sFilecontent = String.Join("\r\n", arrLine);
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes the returned message instead of propagating; every method
                // in this file follows the same pattern, appending the routine name below.
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        // Select selected files or folders. Return all the rest.
        public static string FilterFilesAndFolders(
            string sNames,
            string sTypes,
            string sFilters,
            out string sNamesNotSelected,
            out string sTypesNotSelected,
            out string sNamesSelected,
            out string sTypesSelected)
        {
            // sNames and sTypes are parallel '|'-separated lists, where entry i of one describes
            // entry i of the other. sTypes needs at least as many entries as sNames, or the
            // indexing below throws and the exception text is returned. Each name goes to exactly
            // one side, and its type follows it to the same side.
            string sMsg = "";
            string[] arrFilters;
            string sDecoratedFilters;
            string[] arrPattern;
            string[] arrNames;
            string[] arrTypes;
            List<string> lstToExclude=null;
            List<string> lstTypeToExclude = null;
            List<string> lstToInclude = null;
            List<string> lstTypeToInclude = null;

            sNamesNotSelected = "";
            sTypesNotSelected = "";
            sNamesSelected = "";
            sTypesSelected = "";

            try
            {
                // An empty name list returns at once with all four outputs empty.
                if (sNames.Length == 0)
                {
                    goto Outer;
                }
                sDecoratedFilters = sFilters.Trim();
                // No filter, or the lone "*" filter, selects nothing: every name and type is
                // handed back unchanged as not selected. Example: sFilters "  " gives
                // sNamesNotSelected equal to sNames and empty selected outputs.
                if (sDecoratedFilters.Length == 0 || sDecoratedFilters == "*")
                {
                    sNamesNotSelected = sNames;
                    sTypesNotSelected = sTypes;
                    goto Outer;
                }
                // sFilters is a ';'-separated list of wildcard filters. Each is upper-cased and
                // turned into a regular expression by StringUtils.FilterToPattern. The first
                // conversion error ends the method with that message and all outputs still empty.
                arrFilters = sDecoratedFilters.Split(AOLConstants.CharArraySemicolon);
                arrPattern = new string[arrFilters.Length];
                bool Selected;
                for (int i=0; i < arrFilters.Length; i++)
                {
                    arrFilters[i] = arrFilters[i].ToUpper();
                    sMsg = StringUtils.FilterToPattern(arrFilters[i], out arrPattern[i]);
                    if (sMsg.Length > 0)
                    {
                        goto Outer;
                    }
                }
                arrNames = sNames.Split(AOLConstants.CharArrayVerticalBar);
                arrTypes = sTypes.Split(AOLConstants.CharArrayVerticalBar);
                lstToInclude = new List<string>();
                lstTypeToInclude = new List<string>();
                lstToExclude = new List<string>();
                lstTypeToExclude = new List<string>();

                for (int i = 0; i < arrNames.Length; i++)
                {
                    Selected = false;
                    for (int j=0; j < arrPattern.Length; j++)
                    {
                        // Matching ignores case, so the earlier upper-casing does not stop
                        // lower-case names from matching; the first matching pattern decides, and
                        // the rest are not tried.
                        if (System.Text.RegularExpressions.Regex.IsMatch(arrNames[i], arrPattern[j], System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            Selected = true;
                            break;
                        }
                    }
                    if (Selected)
                    {
                        lstToInclude.Add(arrNames[i]);
                        lstTypeToInclude.Add(arrTypes[i]);
                    }
                    else
                    {
                        lstToExclude.Add(arrNames[i]);
                        lstTypeToExclude.Add(arrTypes[i]);
                    }
                }
                // An output stays an empty string when no name falls on that side.
                if(lstToInclude.Count>0)
                {
                    sNamesSelected = string.Join("|", lstToInclude);
                    sTypesSelected = string.Join("|", lstTypeToInclude);
                }
                if (lstToExclude.Count > 0)
                {
                    sNamesNotSelected = string.Join("|", lstToExclude);
                    sTypesNotSelected = string.Join("|", lstTypeToExclude);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Builds every file-name prefix XFileName produces for each combination of format,
        /// category and type, always with status INSERVICE. The extension is dropped, the name is
        /// upper-cased and a trailing "_" is added; for example, a generated "abc.dat" yields
        /// "ABC_". Duplicates collapse in a HashSet, and the result is sorted longest first. A
        /// caller testing prefixes in order therefore meets a longer prefix before any shorter one
        /// that begins it.
        /// </summary>
        public static string GetAllXFilePrefixes(out List<string> lstXFilePrefix)
        {
            string sMsg = "";
            string sFileName;
            HashSet<string> hsPrefixIn = new HashSet<string>();
            int index;

            lstXFilePrefix = new List<string>();
            try
            {
                // The loops step through numeric enum values from the first to the last named
                // member, so every value in between is taken as a member. sDirName is empty, so
                // only the bare file name matters.
                for (short i=(short)XFileNameFormatEnum.TableNo; i <= (short)XFileNameFormatEnum.CategoryTypeStatus;i++)
                {
                    for(short j=(short)XFileCategoryEnum.FUNCTIONS; j<=(short)XFileCategoryEnum.MV;j++)
                    {
                        for (short k = (short)XFileTypeEnum.BLOCK; k <= (short)XFileTypeEnum.VECTOR; k++)
                        {
                            sMsg = FileFolderUtils.XFileName(FilID: i, SolMode1: j, SolMode2: k, SolMode3: (short) XFileStatusEnum.INSERVICE,
                                                                    sDirName: "", sName: out sFileName, ostat: out index);
                            // A failure from XFileName ends the method with lstXFilePrefix still
                            // empty.
                            if (sMsg != "") goto Outer;
                            sFileName = Path.GetFileNameWithoutExtension(sFileName).ToUpper() + "_";
                            if (!hsPrefixIn.Contains(sFileName))
                            {
                                hsPrefixIn.Add(sFileName);
                            }

                        }
                    }
                }
                sMsg = AOLSort.SortStringListByLengthInDescOrder(hsPrefixIn.ToList<string>(), out  lstXFilePrefix);
                if (sMsg != "") goto Outer;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;

        }



        /// <summary>
        /// Deletes, inside sPath, the old config-database files and backups that
        /// VersionHelper.GetOldConfigDBFileName names for the requested version ranges; files that
        /// are absent are skipped without error. With bIgnoreError, a file that cannot be deleted
        /// is left behind and the rest are still tried. Without it, the first failed delete returns
        /// its message and later files are not touched.
        /// </summary>
        public static string DeleteOldConfigFilesIfExist(string sPath, bool bIncludePreV10, bool bIncludeV10, bool bIgnoreError)
        {
            string sMsg = "";
            try
            {
                List<string> lstBackupFileNameForOldConfigDb;
                List<string> lstConfigDBFileNameBackup;
                List<string> lstOldConfigDbFileName;

                sMsg = VersionHelper.GetOldConfigDBFileName(bIncludePreV10, bIncludeV10, out lstBackupFileNameForOldConfigDb, out lstConfigDBFileNameBackup, out lstOldConfigDbFileName);
                if (sMsg != "")
                {
                    goto Outer;
                }
                string filePathName;
                foreach (string fileName in lstConfigDBFileNameBackup)
                {
                    filePathName = System.IO.Path.Combine(sPath, fileName);
                    if (System.IO.File.Exists(filePathName))
                    {
                        try
                        {
                            System.IO.File.Delete(filePathName);
                        }
                        catch (Exception ex)
                        {
                            if(!bIgnoreError)
                            {
                                sMsg = ex.Message + "\r\n" + ex.StackTrace;
                                goto Outer;
                            }
                        }
                    }
                }
                // The backup list and lstOldConfigDbFileName are walked in step by one index, so
                // the second list needs at least as many entries as the first; for each index the
                // backup is deleted before the database file.
                for (int nElementIndex = 0; nElementIndex < lstBackupFileNameForOldConfigDb.Count; nElementIndex++)
                {
                    filePathName = System.IO.Path.Combine(sPath, lstBackupFileNameForOldConfigDb[nElementIndex]);
                    if (System.IO.File.Exists(filePathName))
                    {
                        try
                        {
                            System.IO.File.Delete(filePathName);
                        }
                        catch (Exception ex)
                        {
                            if (!bIgnoreError)
                            {
                                sMsg = ex.Message + "\r\n" + ex.StackTrace;
                                goto Outer;
                            }
                        }
                    }
                    filePathName = System.IO.Path.Combine(sPath, lstOldConfigDbFileName[nElementIndex]);
                    if (System.IO.File.Exists(filePathName))
                    {
                        try
                        {
                            System.IO.File.Delete(filePathName);
                        }
                        catch (Exception ex)
                        {
                            if (!bIgnoreError)
                            {
                                sMsg = ex.Message + "\r\n" + ex.StackTrace;
                                goto Outer;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the individual deletes, such as a failed name lookup or an
                // invalid path, are reported even when bIgnoreError is true.
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Takes the project name to be the name of the folder that directly holds the config
        /// database file. Example: "C:\Projects\Plant1\Config.db" gives "Plant1". A root path has
        /// no parent folder, which leaves sProjectName null rather than empty.
        /// </summary>
        public static string GetAOLProjectNameByConfigDBPathName(string sConfigDBPathName, out string sProjectName)
        {
            string sMsg = "";
            sProjectName = "";
            try
            {
                sProjectName = System.IO.Path.GetDirectoryName(sConfigDBPathName);
                sProjectName = System.IO.Path.GetFileName(sProjectName);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// Removes files ending "_VarsData.mdf" or "_VarsData_log.ldf" from the OnLine folder under
        /// the project top folder. A missing top folder is a silent no-op, but a missing OnLine
        /// folder makes GetFiles throw, and that error text is returned. All names are gathered
        /// before any delete. A file that cannot be deleted, for example one still in use, is
        /// skipped without being reported.
        /// </summary>
        public static string CleanVarListFiles(string sProjectTopDir)
        {
            string sMsg = "";
            try
            {
                List<string> lstFiles;
                if (!Directory.Exists(sProjectTopDir))
                {
                    goto Outer;
                }
                DirectoryInfo d = new DirectoryInfo(Path.Combine(sProjectTopDir, "OnLine"));
                FileInfo[] infos;

                lstFiles = new List<string>();
                infos = d.GetFiles("*_VarsData.mdf");
                foreach (FileInfo f in infos)
                {
                    lstFiles.Add(f.FullName);
                }
                infos = d.GetFiles("*_VarsData_log.ldf");
                foreach (FileInfo f in infos)
                {
                    lstFiles.Add(f.FullName);
                }
                foreach (string s in lstFiles)
                {
                    try
                    {
                        File.Delete(s);
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Locates the OffLine folder next to the configuration data file and passes the full paths
        /// of the files directly in it, not in its subfolders, to GrantCurrentUserFullControl,
        /// returning that call's message. A missing OffLine folder returns an empty message without
        /// granting anything.
        /// </summary>
        public static string GrantCurrentUserFullControlToOfflineFiles(string sCfgDataFilePathName)
        {
            string sMsg = "";
            try
            {
                List<string> lstFile;
                string sDir;

                sDir = Path.Combine(Path.GetDirectoryName(sCfgDataFilePathName), "OffLine");
                if(!Directory.Exists(sDir))
                {
                    goto Outer;
                }
                DirectoryInfo d = new DirectoryInfo(sDir);
                FileInfo[] infos = d.GetFiles();
                lstFile = new List<string>();
                foreach (FileInfo f in infos)
                {
                    lstFile.Add(f.FullName);
                }
                sMsg = GrantCurrentUserFullControl(lstFile);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
        /// <summary>
        /// Deletes client settings text files in the project top folder whose names fit
        /// "*_*_&lt;project&gt;__Client_*.txt" and whose content contains the quoted namespace
        /// string in sTarget, quotes included; files of that name without the string are kept.
        /// </summary>
        public static string CleanSettingFiles(string sProjectTopDir, string sProjectName, string sClientMachineName)
        {
            string sMsg = "";
            string sPattern;

            string sTarget = "\"http://schemas.belnelia.com/xaml/presentation/aspenonline/infrastructure\"";


            try
            {
                if (!Directory.Exists(sProjectTopDir))
                {
                    goto Outer;
                }
                sPattern = "*_*_" + sProjectName + "__Client_*.txt";
                DirectoryInfo d = new DirectoryInfo(sProjectTopDir);
                FileInfo[] infos = d.GetFiles(sPattern);
                string sPathName;
                string sFileName;
                foreach (FileInfo f in infos)
                {
                    sPathName = f.FullName;
                    sFileName = Path.GetFileName(sPathName);
                    // Each candidate is read whole and searched with a culture-sensitive IndexOf.
                    // A file that cannot be read throws out of the loop, so the error is returned
                    // and the remaining files are not examined; a failed delete, by contrast, is
                    // ignored.
                    if (File.ReadAllText(sPathName).IndexOf(sTarget) >= 0)
                    {
                        try
                        {
                            File.Delete(sPathName);
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        // The file $sModelFilePathName$.PID notifies everybody of the process that is running or has run the model
        public static string SaveModelProcessInfo(string sProjectTopDir, string sModelFilePathName, int iPID)
        {
            // The PID file is named after the model file alone and placed in the project top
            // folder, not beside the model. Example: top folder "C:\P", model
            // "C:\P\OffLine\m1.mdl" and PID 4120 give "C:\P\m1.mdl.PID" holding the text "4120". A
            // missing top folder is an error here, reported with the localized FolderDoesNotExist
            // message.
            string sMsg = "";
            try
            {
                if (!Directory.Exists(sProjectTopDir))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sProjectTopDir);
                    goto Outer;
                }
                string sFilePathName;
                string sFileName;
                string sContent;

                sFileName = Path.GetFileName(sModelFilePathName);
                sFilePathName = Path.Combine(sProjectTopDir, sFileName + ".PID");
                // Any earlier PID file is removed before writing, so the file holds only the
                // latest process id.
                if (File.Exists(sFilePathName))
                {
                    File.Delete(sFilePathName);
                }
                sContent = iPID.ToString();
                // The file is written as UTF-16 (Encoding.Unicode); MatchModelProcessInfo reads it
                // back with the same encoding, so the two must change together.
                sMsg = PutFileContentWithEncoding(sFilePathName, System.Text.Encoding.Unicode, sContent);
                if (sMsg != "")
                {
                    goto Outer;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
        /// <summary>
        /// Removes the PID file from the location SaveModelProcessInfo writes to; a missing file is
        /// not an error, but a missing top folder is.
        /// </summary>
        public static string DeleteModelProcessInfo(string sProjectTopDir, string sModelFilePathName)
        {
            string sMsg = "";
            try
            {
                if (!Directory.Exists(sProjectTopDir))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sProjectTopDir);
                    goto Outer;
                }
                string sFilePathName;
                string sFileName;

                sFileName = Path.GetFileName(sModelFilePathName);
                sFilePathName = Path.Combine(sProjectTopDir, sFileName + ".PID");
                if (File.Exists(sFilePathName))
                {
                    File.Delete(sFilePathName);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Reports in bMatches whether a model's PID file holds iPIDIn. Every early exit returns an
        /// empty message with bMatches false: a missing top folder, a model outside OffLine, or no
        /// PID file. The caller therefore sees "no record" and "another process" the same way. Only
        /// a read failure or content that does not parse returns an error.
        /// </summary>
        public static string MatchModelProcessInfo(string sProjectTopDir, string sModelFilePathName, int iPIDIn, out bool bMatches)
        {
            string sMsg = "";
            char chSeparator = Path.DirectorySeparatorChar;
            string sSeparator = chSeparator.ToString();
            string sFilePathName;
            string sFileName;
            string sFileContent;
            string sModelFolder;
            string sM;

            bMatches = false;
            try
            {
                if (!Directory.Exists(sProjectTopDir))
                {
                    goto Outer;
                }
                sM = Path.Combine(sProjectTopDir, "OffLine");
                // A separator is appended when missing, so the prefix test accepts only paths
                // inside OffLine itself. Example: with top folder "C:\P", "C:\P\OffLine\m1.mdl"
                // passes but "C:\P\OffLineOld\m1.mdl" does not; the comparison ignores case.
                if (sM.EndsWith(sSeparator, StringComparison.InvariantCultureIgnoreCase))
                    sModelFolder = sM;
                else
                    sModelFolder = sM + sSeparator;

                // Only models under OffLine are checked, so a model elsewhere reports no match
                // even when a PID file was saved for it.
                if (!sModelFilePathName.StartsWith(sModelFolder, StringComparison.InvariantCultureIgnoreCase))
                {
                    goto Outer;
                }
                sFileName = Path.GetFileName(sModelFilePathName);
                sFilePathName = Path.Combine(sProjectTopDir, sFileName + ".PID");
                if (!File.Exists(sFilePathName))
                {
                    goto Outer;
                }
                sMsg = GetFileContentWithEncoding(System.Text.Encoding.Unicode, sFilePathName, out sFileContent);
                if (sMsg != "")
                {
                    goto Outer;
                }
                Int32 iPID;

                if (!Int32.TryParse(sFileContent, out iPID))
                {
                    // Should never be here!
                    sMsg = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFileContent);
                    goto Outer;
                }
                bMatches = (iPID == iPIDIn);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }




    } // FileFolderUtils
} // WelraRel
