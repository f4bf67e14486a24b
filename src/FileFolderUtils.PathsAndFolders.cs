/*
 * Static helpers for splitting and building paths, listing folder contents, and patching a run's
 * input text file when newer tables are missing. Most methods return an error string that is empty
 * on success and hand their results back through out or ref parameters. On failure, that string
 * holds the exception message and stack trace plus a "Routine=" suffix naming the class and
 * method. Folder listings are carried as two parallel vertical-bar-joined strings, one of names
 * and one of type markers. The filter, remove and add methods each split that pair, rebuild it
 * entry by entry and join it again, so the two strings must stay in step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using AOLLocalization.Properties;

namespace WelraRel
{
    public partial class FileFolderUtils
	{
        /// <summary>
        /// Opens ConditionedData\&lt;run&gt;\InputForDCRun.txt under the project folder and checks
        /// which of the newer tables are absent. For each missing table it inserts a
        /// "Table-&lt;name&gt;" header line and one default record, then writes the whole file
        /// back. A missing folder or file, empty content, or a file that already has both the
        /// BADDATASLICETAGS and PATTERNS headers ends the method with "" and no write. If
        /// BADDATASLICETAGS is missing, five tables are added after the SECTIONS block. If only
        /// PATTERNS is missing, three are added after the BADDATASLICETAGS block.
        /// </summary>
        public static string AddBlankRecordForNewlyAddedTables(string sProjectTopDir, string sDCRunName)
        {
            string sRet = "";
            string sDCRunDir = "";
            string sFilePathName = "";
            string sFileContent = "";
            // Splitting on a blank line followed by "Table-" cuts the content into table blocks.
            // The header prefix is consumed by the split, so each block after the first starts
            // with the bare table name.
            string[] arrTableName = new string[] { "\r\n\r\nTable-" };
            string[] arrLine = null;
            string sNameValue = "";
            List<string> lstFullFileContentNamValue = new List<string>();
            string[] arrTableContent = null;
            string[] arrNewTableFlds1 = null;
            string[] arrNewTableFlds5 = null;
            List<string> lstLine = new List<string>();
            List<string> lstRecValue = new List<string>();
            string[] arrFlds = null;
            string[] arrRec = null;
            int idxInsertSEC = -1;
            int idxInsertBAD = -1;
            int idxInsertPAT = -1;
            int idxInsert = -1;
            List<string> lstNewAddedTableName = new List<string>();

			try
			{
                do
                {
                    sDCRunDir = Path.Combine(sProjectTopDir, "ConditionedData", sDCRunName);
                    if (!Directory.Exists(sDCRunDir))
                    {
                        break;
                    }
                    sFilePathName = Path.Combine(sDCRunDir, "InputForDCRun.txt");
                    if (!File.Exists(sFilePathName))
                    {
                        break;
                    }
                    sRet = FileFolderUtils.GetFileContent(out sFileContent, sFilePathName);
                    if (sRet != "")
                    {
                        break;
                    }
                    if (string.IsNullOrWhiteSpace(sFileContent))
                    {
                        break;
                    }
                    // The line list built from this split is what gets edited and rejoined. The
                    // table blocks from the later split are used only to count how many lines a
                    // block spans.
                    arrLine = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                    if (arrLine.Length == 0)
                    {
                        break;
                    }
                    lstFullFileContentNamValue = arrLine.ToList<string>();
                    // IndexOf needs an exact whole-line match and gives -1 when the header is
                    // absent. The two later checks depend on that value to choose which set of
                    // tables to add.
                    idxInsertSEC = lstFullFileContentNamValue.IndexOf("Table-SECTIONS");
                    idxInsertBAD = lstFullFileContentNamValue.IndexOf("Table-BADDATASLICETAGS");
                    idxInsertPAT = lstFullFileContentNamValue.IndexOf("Table-PATTERNS");

                    arrTableContent = sFileContent.Split(arrTableName, StringSplitOptions.None);
                    if (arrTableContent.Length == 0)
                    {
                        break;
                    }
                    // The code takes block 3 as the SECTIONS block. The insert point is the
                    // SECTIONS header index plus the block's line count plus one, which steps past
                    // the blank line that ends the block. For example, with the header at 40 and a
                    // block that splits into 3 lines, idxInsert is 44. If the file has fewer than
                    // four blocks, the indexing throws and the catch returns the error.
                    if (idxInsertBAD < 0)
                    {
                        arrNewTableFlds1 = arrTableContent[3].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                        if (arrNewTableFlds1 != null)
                        {
                            idxInsert = idxInsertSEC + arrNewTableFlds1.Length + 1;
                        }
                        lstNewAddedTableName = new List<string> { "BADDATASLICES", "BADDATASLICETAGS", "PATTERNS", "PATTERNTAGS", "PATTERNMATCHS" };
                    }
                    else if(idxInsertPAT < 0)
                    {
                        arrNewTableFlds5 = arrTableContent[5].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                        if (arrNewTableFlds5 != null)
                        {
                            idxInsert = idxInsertBAD + arrNewTableFlds5.Length + 1;
                        }
                        lstNewAddedTableName = new List<string> { "PATTERNS", "PATTERNTAGS", "PATTERNMATCHS" };
                    }
                    else
                    {
                        break;
                    }
                    // Both lines of each table are inserted with a post-increment, so the tables
                    // end up one after another in the order of lstNewAddedTableName.
                    foreach (string sTableName in lstNewAddedTableName)
                    {
                        lstLine.Clear();
                        lstRecValue.Clear();
                        sNameValue = "Table-" + sTableName;
                        // arrRec holds the default record values for the table, and arrFlds is not
                        // used here. A non-empty sRet stops the loop, and the check after the loop
                        // then skips the write, so a partly patched file is never saved.
                        sRet = AOLSystemHelper.GetTextTableFlds(sTableName, out arrFlds, out arrRec);
                        if (sRet.Length > 0)
                        {
                            break;
                        }
                        foreach (string item in arrRec)
                        {
                            lstLine.Add(StringUtils.AddDoubleQuoteToLeftAndRight(item));
                        }
                        lstFullFileContentNamValue.Insert(idxInsert++, sNameValue);
                        // The record is written as double-quoted values joined by semicolons. The
                        // extra CRLF it carries becomes the blank line after the block once the
                        // list is rejoined, which keeps the "blank line then Table-" layout that
                        // the split at the top relies on.
                        lstFullFileContentNamValue.Insert(idxInsert++, string.Join(AOLConstants.StringSemicolon, lstLine) + AOLConstants.StringCRLF);
                    }
                    if (sRet.Length > 0)
                    {
                        break;
                    }

                    // Rejoining with CRLF rebuilds the entire file, including the untouched lines,
                    // before it is overwritten in one call.
                    sFileContent = string.Join(AOLConstants.StringCRLF, lstFullFileContentNamValue);

                    sRet = FileFolderUtils.PutFileContent(sFilePathName, sFileContent);
                } while (false);
			}
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

			if (sRet.Length > 0)
			{
                // The reflection suffix gives the declaring class name and the full method
                // signature, so a caller can tell which routine failed.
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			}
			return sRet;
        }

        /// <summary>
        /// Strips the text from the last dot onward, but only when that dot lies after the last
        /// directory separator. For example, "report.tar.x" becomes "report.tar", while
        /// "C:\a.b\file" is left as is because its dot sits in a folder name.
        /// </summary>
        public static string RemoveFileExtension(string sFileName, out string sFileNameWOExt)
        {
            string sRet = "";
            // Trim runs outside the try, so a null argument raises its exception to the caller
            // instead of coming back as an error string. Blank input leaves the output as "".
            sFileNameWOExt = sFileName.Trim();

            try
            {
                do
                {
                    if (sFileNameWOExt.Length == 0)
                        break;

                    Int32 idx1;
                    Int32 idx2;

                    // Only Path.DirectorySeparatorChar is checked, so on Windows a forward-slash
                    // path is treated as one name.
                    idx2 = sFileNameWOExt.LastIndexOf(Path.DirectorySeparatorChar);
                    idx1 = sFileNameWOExt.LastIndexOf('.');
                    if (idx1 < 0)
                        break;
                    if (idx1 < idx2)
                        break;

                    sFileNameWOExt = sFileNameWOExt.Substring(0, idx1);
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Reduces a full path to its bare name by running ExtractFileName and then
        /// RemoveFileExtension. An error from the first call stops the chain and is returned with
        /// this routine's suffix added as well.
        /// </summary>
        public static string ExtractFileNameWOExt(string sFilePathName, out string sFileNameWOExt)
        {
            string sRet = "";
            sFileNameWOExt = "";

            try
            {
                do
                {
                    string sFileName = "";

                    sRet = FileFolderUtils.ExtractFileName(sFilePathName, out sFileName);
                    if (0 != sRet.Length)
                        break;

                    sRet = FileFolderUtils.RemoveFileExtension(sFileName, out sFileNameWOExt);
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Returns the trimmed text after the last directory separator, such as "run.x" from
        /// "C:\data\run.x". Input with no separator comes back whole but trimmed, and a path that
        /// ends in a separator gives "".
        /// </summary>
        public static string ExtractFileName(string sFilePathName, out string sFileName)
        {
            string sRet = "";
            sFileName = "";

            try
            {
                do
                {
                    sFileName = sFilePathName.Trim();
                    if (sFileName.Length == 0)
                        break;
                    Int32 idx1 = sFileName.LastIndexOf(Path.DirectorySeparatorChar);
                    if (idx1 < 0)
                        break;
                    sFileName = sFileName.Substring(idx1 + 1);
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Returns the root of the Windows system folder, for example "C:\" when the system folder
        /// is C:\Windows\system32.
        /// </summary>
        public static string GetSystemDrive()
        {
            return Directory.GetDirectoryRoot(Environment.SystemDirectory);
        }

        /// <summary>
        /// Builds the ProgramData path from the system drive root instead of reading the
        /// environment.
        /// </summary>
        public static string GetProgramDataDir()
        {
            return Path.Combine(GetSystemDrive(), "ProgramData");
        }

        /// <summary>
        /// The out parameter, despite its name, receives the temp folder path. The return value is
        /// the error text, which is empty when GetTempPath succeeds.
        /// </summary>
        public static string GetCurrentUserTempDir(out string sRet)
        {
            sRet = "";
            string sErr = "";

            try
            {
                sRet = Path.GetTempPath();
            }
            catch (Exception ex)
            {
                sErr = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;
        }

        /// <summary>
        /// Reads the SYSTEMROOT environment variable through AppUtils. Its error text is passed on
        /// with this routine's suffix appended.
        /// </summary>
        public static string GetSystemRootDir(out string sSystemRootDir)
        {
            string sRet = "";

            sSystemRootDir = "";

            try
            {
                sRet = AppUtils.GetPathFromEnvVar("SYSTEMROOT", out sSystemRootDir);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the full path of one of two known system files. The services file is found
        /// under the system root in system32\drivers\etc. The CIMIO device file is found under the
        /// CIMIOROOT value read from the 32-bit registry view. Any other enum value returns a
        /// localized error and leaves the path as "".
        /// </summary>
        public static string GetSystemFilePathName(SystemFileNameEnum iFileType, out string sFilePathName)
        {
            string sRet = "";
            sFilePathName = "";
            string sSystemRootDir = "";
            string sPath = "";

            try
            {
                switch (iFileType)
                {
                    case SystemFileNameEnum.SystemFile_Services:
                        sRet = GetSystemRootDir(out sSystemRootDir);
                        if (0 != sRet.Length)
                            break;
                        sFilePathName = Path.Combine(sSystemRootDir, "system32", "drivers");
                        sFilePathName = Path.Combine(sFilePathName, "etc", "services");
                        break;
                    case SystemFileNameEnum.SystemFile_CIMIO_Logical_Devices:
                        sRet = RegUtils.GetReg32ViewValue(RegUtils.GetKeyPathCIMIO(), "CIMIOROOT", out sPath);
                        if (0 != sRet.Length)
                            break;
                        sFilePathName = Path.Combine(sPath, "etc", "cimio_logical_devices.def");
                        break;
                    default:
                        sRet = String.Format(AOLLocalization.Properties.Resources.UnexpectedSystemFileTypeEncountered, iFileType.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }

        /// <summary>
        /// Path.GetTempFileName creates a zero-byte file to reserve a unique name. Deleting it
        /// straight away means the caller gets only a fresh path and must create the file itself.
        /// </summary>
        public static string GetTempPathName(out string sPathName)
        {
            string sRet = "";
            sPathName = "";
            string sTempPathName = "";

            try
            {
                sTempPathName = Path.GetTempFileName();
                if (File.Exists(sTempPathName))
                {
                    File.Delete(sTempPathName);
                }
                sPathName = sTempPathName;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Maps file IDs 1 to 15 onto table names. IDs 3 to 6, 7 to 10 and 12 to 15 repeat the
        /// DCS/VC/Input/Results pattern for three solution groups. Any other ID returns "".
        /// </summary>
        public static string XTableName(short FilID)
        {
            string sRet = "";

            switch (FilID)
            {
                case 1:
                    sRet = "VarList";
                    break;
                case 2:
                    sRet = "StartValues";
                    break;
                case 3:
                    sRet = "ParDCS";
                    break;
                case 4:
                    sRet = "ParVC";
                    break;
                case 5:
                    sRet = "ParInput";
                    break;
                case 6:
                    sRet = "ParResults";
                    break;
                case 7:
                    sRet = "OptDCS";
                    break;
                case 8:
                    sRet = "OptVC";
                    break;
                case 9:
                    sRet = "OptInput";
                    break;
                case 10:
                    sRet = "OptResults";
                    break;
                case 11:
                    sRet = "BaseValues";
                    break;
                case 12:
                    sRet = "FODCS";
                    break;
                case 13:
                    sRet = "FOVC";
                    break;
                case 14:
                    sRet = "FOInput";
                    break;
                case 15:
                    sRet = "FOResults";
                    break;
            }

            return sRet;
        }

        /// <summary>
        /// Builds a display caption for a file ID. The three mode arguments are turned into
        /// localized labels by GetSolModeStr2 with case flags 0, 1 and 2, so only the third group
        /// can show the full-optimisation label. IDs 3 to 6 use the first mode, 7 to 10 the second
        /// and 12 to 15 the third. An unknown ID returns "".
        /// </summary>
        public static string XFileCaption(
            short FilID,
            short SolMode1,
            short SolMode2,
            short SolMode3)
        {

            string sRet = "";
            string smode1 = "";
            string smode2 = "";
            string smode3 = "";

            FileFolderUtils.GetSolModeStr2(SolMode1, 0, out smode1);
            FileFolderUtils.GetSolModeStr2(SolMode2, 1, out smode2);
            FileFolderUtils.GetSolModeStr2(SolMode3, 2, out smode3);


            switch (FilID)
            {
                case 1:
                    sRet = AOLLocalization.Properties.Resources.ModelFile;
                    break;
                case 2:
                    sRet = AOLLocalization.Properties.Resources.StartValues;
                    break;
                case 3:
                    sRet = smode1 + " DCS";
                    break;
                case 4:
                    sRet = smode1 + " VC";
                    break;
                case 5:
                    sRet = smode1 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Input;
                    break;
                case 6:
                    sRet = smode1 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Results;
                    break;
                case 7:
                    sRet = smode2 + " DCS";
                    break;
                case 8:
                    sRet = smode2 + " VC";
                    break;
                case 9:
                    sRet = smode2 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Input;
                    break;
                case 10:
                    sRet = smode2 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Results;
                    break;
                case 11:
                    sRet = AOLLocalization.Properties.Resources.BaseValues;
                    break;
                case 12:
                    sRet = smode3 + " DCS";
                    break;
                case 13:
                    sRet = smode3 + " VC";
                    break;
                case 14:
                    sRet = smode3 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Input;
                    break;
                case 15:
                    sRet = smode3 + AOLConstants.StringSpace + AOLLocalization.Properties.Resources.Results;
                    break;
            }

            return sRet;
        }

        /// <summary>
        /// Turns a solution-mode code into a short mode tag and a file-name stem: 0 gives sim, 1
        /// par, 2 rec and 3 opt. A CaseFlag of 2 with mode 3 gives the stem "full_opt". Mode -1
        /// gives "" for both outputs, and any other code gives "none".
        /// </summary>
        public static string GetSolModeStr(short SolMode, short CaseFlag,  out string sMode, out string sFileNameWOExt)
        {
            string sRet = "";

            sMode = "";
            sFileNameWOExt = "";

            try
            {
                switch (SolMode)
                {
                    case(2):
                        sMode = "rec";
                        sFileNameWOExt = sMode;
                        break;
                    case(3):
                        sMode = "opt";
                        if (CaseFlag == 2)
                        {
                            sFileNameWOExt = "full_" + sMode;
                        }
                        else
                        {
                            sFileNameWOExt = sMode;
                        }
                        break;
                        case(0):
                        sMode = "sim";
                        sFileNameWOExt = sMode;
                        break;
                        case(1):
                        sMode = "par";
                        sFileNameWOExt = sMode;
                        break;
                        case(-1):
                        sMode = "";
                        sFileNameWOExt = sMode;
                        break;
                        default:
                        sMode = "none";
                        sFileNameWOExt = sMode;
                        break;
                } 
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }

        /// <summary>
        /// Localized counterpart of GetSolModeStr for captions. Mode -1 and any unlisted code give
        /// "" here rather than "none".
        /// </summary>
        public static void GetSolModeStr2(short SolMode, short CaseFlag, out string sRet)
        {
            switch (SolMode)
            {
                case (2):
                    sRet = AOLLocalization.Properties.Resources.Rec;
                    break;
                case (3):
                    if (CaseFlag == 2)
                    {
                        sRet = AOLLocalization.Properties.Resources.FullOpt;
                    }
                    else
                    {
                        sRet = AOLLocalization.Properties.Resources.Opt;
                    }
                    break;
                case (0):
                    sRet = AOLLocalization.Properties.Resources.Sim;
                    break;
                case (1):
                    sRet = AOLLocalization.Properties.Resources.Par;
                    break;
                default:
                    sRet = "";
                    break;
            } 
        }
        
        /// <summary>
        /// Builds the ".x" file name for a file ID, optionally inside sDirName. The stem comes from
        /// the mode group that matches the ID, with a suffix of _dcs, _vc, _pre or _res. For
        /// example, ID 7 with SolMode2 = 3 gives "opt_dcs.x", and ID 12 with SolMode3 = 3 gives
        /// "full_opt_dcs.x" because the third group is passed case flag 2. IDs 1 and 2 both map to
        /// "base.x" and ID 11 to "baseref.x".
        /// </summary>
        public static string XFileName(
            short FilID,
            short SolMode1,
            short SolMode2,
            short SolMode3,
            string sDirName,
            out string sName, 
            out Int32 ostat
            )
        {
            string sRet = "";
            short iHasDir;
            string smode1 = "";
            string smode2 = "";
            string smode3 = "";
            string sname = "";
            string smode4 = "";
            string smode6 = "";

            sName = "";
            ostat = 0;

            try
            {
                do
                {
                    // Each group gets its own case flag, 0, 1 or 2. Only the flag of 2 for the
                    // third group lets mode 3 turn into the "full_opt" stem.
                    FileFolderUtils.GetSolModeStr(SolMode1, 0, out smode1, out sname);
                    FileFolderUtils.GetSolModeStr(SolMode2, 1, out smode2, out smode4);
                    FileFolderUtils.GetSolModeStr(SolMode3, 2, out smode3, out smode6);

                    string sNameWOExt = "";

                    switch (FilID)
                    {
                        case 1:
                        case 2:
                            sNameWOExt = "base";
                            break;
                        case 11:
                            sNameWOExt = "baseref";
                            break;
                        case 3:
                            sNameWOExt = sname + "_dcs";
                            break;
                        case 4:
                            sNameWOExt = sname + "_vc";
                            break;
                        case 5:
                            sNameWOExt = sname + "_pre";
                            break;
                        case 6:
                            sNameWOExt = sname + "_res";
                            break;

                        case 7:
                            sNameWOExt = smode4 + "_dcs";
                            break;
                        case 8:
                            sNameWOExt = smode4 + "_vc";
                            break;

                        case 9:
                            sNameWOExt = smode4 + "_pre";
                            break;

                        case 10:
                            sNameWOExt = smode4 + "_res";
                            break;

                        case 12:
                            sNameWOExt = smode6 + "_dcs";
                            break;
                        case 13:
                            sNameWOExt = smode6 + "_vc";
                            break;

                        case 14:
                            sNameWOExt = smode6 + "_pre";
                            break;

                        case 15:
                            sNameWOExt = smode6 + "_res";
                            break;
                        default:
                            // An unknown ID sets ostat to -2 and returns a localized error. sName
                            // stays "" so the caller gets no usable path.
                            ostat = -2;
                            sRet = String.Format(AOLLocalization.Properties.Resources.InvalidFileID, FilID.ToString());
                            break;
                    }
                    if (0 != sRet.Length)
                        break;

                    iHasDir = 0;
                    // A null or empty folder gives a bare file name. Otherwise Path.Combine places
                    // the name in that folder.
                    if (sDirName != null && sDirName.Length > 0)
                    {
                        iHasDir = 1;
                    }

                    if (iHasDir > 0)
                    {
                        sName = Path.Combine(sDirName, sNameWOExt + ".x");
                    }
                    else
                    {
                        sName = sNameWOExt + ".x";
                    }
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Returns true only for a fixed drive, so removable, network, optical and RAM drives give
        /// false. An ArgumentException from DriveInfo, as for an invalid drive name, also gives
        /// false with no error text. Any other exception sets sErr and returns false.
        /// </summary>
        public static bool IsLocalDrive(string sDrive, out string sErr)
        {
            bool bRet = false;
            sErr = "";

            try
            {
                DriveInfo di = new DriveInfo(sDrive);
                bRet = (di.DriveType == DriveType.Fixed);
            }
            catch (ArgumentException)
            {
                bRet = false;
            }
            catch (Exception ex)
            {
                sErr = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return bRet;
        }

        /// <summary>
        /// Keeps only the entries of the name/type pair whose names match at least one wildcard
        /// filter. sFilters is split on semicolons, and an empty string counts as "*". An empty
        /// sNames returns at once and leaves both strings unchanged. If no entry matches, both come
        /// back as "".
        /// </summary>
        public static string FilterFileFolderList(
                    string sFilters,
                    bool bFileOnly,
             ref string sNames,
             ref string sTypes
        )
        {
            string sRet = "";
            string[] arrNames = null;
            string[] arrTypes = null;
            string[] arrFilters = null;
            List<string> slPatternList = null;
            List<string> slNamesTemp = null;
            List<string> slTypesTemp = null;

            try
            {
                do
                {
                    if (sNames.Length == 0)
                        break;
                    arrNames = sNames.Split(AOLConstants.CharArrayVerticalBar);
                    arrTypes = sTypes.Split(AOLConstants.CharArrayVerticalBar);
                    if (sFilters.Length == 0)
                    {
                        arrFilters = new string[1];
                        arrFilters[0] = "*";
                    }
                    else
                    {
                        arrFilters = sFilters.Split(AOLConstants.CharArraySemicolon);
                    }
                    slPatternList = new List<string>();
                    for (int ii = 0; ii < arrFilters.Length; ii++)
                    {
                        string sRegExPattern;
                        arrFilters[ii] = arrFilters[ii].Trim();
                        // Each trimmed wildcard is turned into a regular expression by
                        // StringUtils. The first conversion that fails stops the loop and the
                        // method, leaving sNames and sTypes as they were.
                        sRet = StringUtils.FilterToPattern(arrFilters[ii], out sRegExPattern);
                        if (0 != sRet.Length)
                            break;
                        slPatternList.Add(sRegExPattern);
                    }
                    if (0 != sRet.Length)
                        break;

                    slNamesTemp = new List<string>();
                    slTypesTemp = new List<string>();

                    // Types are read by the same index as names, so sTypes needs at least as many
                    // entries as sNames. Otherwise the index throws and the catch turns it into
                    // the error result.
                    for (int ii = 0; ii < arrNames.Length; ii++)
                    {
                        // With bFileOnly set, entries carrying the folder type marker used by
                        // GetFolderContents are dropped before any pattern is tried.
                        if (bFileOnly && arrTypes[ii].Equals(AOLConstants.StringARRAY_01_T, StringComparison.InvariantCultureIgnoreCase))
                            continue;

                        foreach (string sPattern in slPatternList)
                        {
                            // Matching ignores case. The break after the first match adds each
                            // entry once, even when several patterns match it.
                            if (System.Text.RegularExpressions.Regex.IsMatch(arrNames[ii], sPattern, RegexOptions.IgnoreCase))
                            {
                                slNamesTemp.Add(arrNames[ii]);
                                slTypesTemp.Add(arrTypes[ii]);
                                break;
                            }
                        }
                    }

                    if (slNamesTemp.Count == 0)
                    {
                        sNames = "";
                        sTypes = "";
                    }
                    else
                    {
                        sNames = string.Join(AOLConstants.StringVerticalBar, slNamesTemp);
                        sTypes = string.Join(AOLConstants.StringVerticalBar, slTypesTemp);
                    }
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            // The temporary lists are cleared through ArrayUtils on both the success path and the
            // error path.
            ArrayUtils.NullAStringList(ref slNamesTemp);
            ArrayUtils.NullAStringList(ref slTypesTemp);
            ArrayUtils.NullAStringList(ref slPatternList);

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        /// <summary>
        /// Drops folder entries whose names are in hsFolderToRemove. Keys must be built as the
        /// folder type marker, a vertical bar and the upper-case folder name, so "Temp" is looked
        /// up as that marker plus "|TEMP". File entries are always kept. Whether keys match
        /// ignoring case depends on the comparer the set was built with.
        /// </summary>
        public static string RemoveDisallowedFolder(
             ref string sNames,
             ref string sTypes,
             HashSet<string> hsFolderToRemove)
        {
            string sRet = "";

            try
            {
                do
                {
                    if (string.IsNullOrWhiteSpace(sNames))
                        break;
                    if (string.IsNullOrWhiteSpace(sTypes))
                        break;

                    List<string> lstNames, lstTypes;
                    string[] arrNames = sNames.Split(AOLConstants.CharArrayVerticalBar);
                    string[] arrTypes = sTypes.Split(AOLConstants.CharArrayVerticalBar);
                    // When the name and type counts differ, a localized error that quotes the
                    // names is returned and both strings are left untouched.
                    if (arrNames.Length != arrTypes.Length)
                    {
                        sRet = String.Format(AOLLocalization.Properties.Resources.NamesAndTypesMustContainTheSameNumberOfEntries, sNames);
                        break;
                    }
                    lstNames = new List<string>();
                    lstTypes = new List<string>();

                    for (int ii = 0; ii < arrNames.Length; ii++)
                    {
                        if (
                               (arrTypes[ii] == AOLConstants.StringARRAY_01_T) &&
                               hsFolderToRemove.Contains(AOLConstants.StringARRAY_01_T + AOLConstants.StringVerticalBar + arrNames[ii].ToUpper())
                        )
                        {
                        }
                        else
                        {
                            lstNames.Add(arrNames[ii]);
                            lstTypes.Add(arrTypes[ii]);
                        }
                    }
                    // Removing every entry leaves both strings empty rather than a lone separator,
                    // which matches what GetFolderContents returns for an empty folder.
                    if (lstNames.Count > 0)
                    {
                        sNames = string.Join(AOLConstants.StringVerticalBar, lstNames);
                        sTypes = string.Join(AOLConstants.StringVerticalBar, lstTypes);
                    }
                    else
                    {
                        sNames = AOLConstants.StringEmpty;
                        sTypes = AOLConstants.StringEmpty;
                    }
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }

        /// <summary>
        /// Removes every file entry whose name equals sModelName and sets bModelNameRemoved when at
        /// least one was dropped. String.Compare is case-sensitive here and uses the current
        /// culture, so "Model.x" and "model.x" are treated as different. Folder entries with the
        /// same name are kept.
        /// </summary>
        public static string RemoveModelName(
             ref string sNames,
             ref string sTypes,
             string sModelName,
             out Boolean bModelNameRemoved
        )
        {
            string sRet = "";

            bModelNameRemoved = false;

            try
            {
                do
                {
                    if (String.IsNullOrWhiteSpace(sNames))
                        break;
                    if (String.IsNullOrWhiteSpace(sTypes))
                        break;

                    List<string> lstNames, lstTypes;
                    string[] arrNames = sNames.Split(AOLConstants.CharArrayVerticalBar);
                    string[] arrTypes = sTypes.Split(AOLConstants.CharArrayVerticalBar);
                    if (arrNames.Length != arrTypes.Length)
                    {
                        sRet = String.Format(AOLLocalization.Properties.Resources.NamesAndTypesMustContainTheSameNumberOfEntries, sNames);
                        break;
                    }
                    lstNames = new List<string>();
                    lstTypes = new List<string>();

                    for (int ii = 0; ii < arrNames.Length; ii++)
                    {
                        if (
                               (arrTypes[ii] == AOLConstants.StringARRAY_01_F) &&
                               (String.Compare(arrNames[ii], sModelName) == 0)
                        )
                        {
                            bModelNameRemoved = true;
                        }
                        else
                        {
                            lstNames.Add(arrNames[ii]);
                            lstTypes.Add(arrTypes[ii]);
                        }
                    }
                    if (lstNames.Count > 0)
                    {
                        sNames = string.Join(AOLConstants.StringVerticalBar, lstNames);
                        sTypes = string.Join(AOLConstants.StringVerticalBar, lstTypes);
                    }
                    else
                    {
                        sNames = AOLConstants.StringEmpty;
                        sTypes = AOLConstants.StringEmpty;
                    }
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }

        /// <summary>
        /// Adds sModelName as a file entry at the end of the pair unless an equal file entry
        /// already exists, in which case both strings are left as they are. If either string is
        /// blank, both are replaced by a one-entry list holding just the model name with the file
        /// type marker.
        /// </summary>
        public static string AddModelName(
            ref string sNames,
            ref string sTypes,
            string sModelName)
        {
            string sRet = "";
            List<string> slNamesTemp;
            List<string> slTypesTemp;
            Boolean bModelNameFound;

            try
            {
                do
                {
                    slNamesTemp = new List<string>();
                    slTypesTemp = new List<string>();

                    if (string.IsNullOrWhiteSpace(sNames) || string.IsNullOrWhiteSpace(sTypes))
                    {
                        sNames = sModelName;
                        sTypes = AOLConstants.StringARRAY_01_F;
                        break;
                    }

                    string[] arrNames = sNames.Split(AOLConstants.CharArrayVerticalBar);
                    string[] arrTypes = sTypes.Split(AOLConstants.CharArrayVerticalBar);
                    if (arrNames.Length != arrTypes.Length)
                    {
                        sRet = String.Format(AOLLocalization.Properties.Resources.NamesAndTypesMustContainTheSameNumberOfEntries, sNames);
                        break;
                    }

                    slNamesTemp.Clear();
                    slTypesTemp.Clear();

                    bModelNameFound = false;

                    for (int ii = 0; ii < arrNames.Length; ii++)
                    {
                        if (
                               (arrTypes[ii] == AOLConstants.StringARRAY_01_F) &&
                               (String.Compare(arrNames[ii], sModelName) == 0)
                              )
                        {
                            bModelNameFound = true;
                        }

                        slNamesTemp.Add(arrNames[ii]);
                        slTypesTemp.Add(arrTypes[ii]);
                    }

                    // A duplicate is found by the same case-sensitive, file-only test that
                    // RemoveModelName uses, so the add and remove calls match entries in the same
                    // way.
                    if (bModelNameFound)
                        break;

                    slNamesTemp.Add(sModelName);
                    slTypesTemp.Add(AOLConstants.StringARRAY_01_F);
                    sNames = string.Join(AOLConstants.StringVerticalBar, slNamesTemp.ToArray());
                    sTypes = string.Join(AOLConstants.StringVerticalBar, slTypesTemp.ToArray());
                } while (false);

            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

		/// <summary>
		/// Lists the names directly inside sDir, without recursion, as a vertical-bar-joined name
		/// string with a matching type string. Subfolders come first and carry the folder marker,
		/// unless bIgnoreSubFolders is set; files follow and carry the file marker. A missing
		/// folder returns a localized error. An empty folder returns "" for both outputs.
		/// </summary>
		public static string GetFolderContents(
			string sDir,
			out string sNames,
			out string sTypes,
            bool bIgnoreSubFolders
			)
		{

			string sRet = "";
			System.Collections.Generic.List<string> slNames = null;
			System.Collections.Generic.List<string> slTypes = null;

			sNames = "";
			sTypes = "";

			try
			{
				do
				{
					if (!(System.IO.Directory.Exists(sDir)))
					{
						sRet = String.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sDir);
						break;
					}

					DirectoryInfo di = new DirectoryInfo(sDir);

					slNames = new List<string>();
					slTypes = new List<string>();

					if ( !bIgnoreSubFolders )
					{
						foreach (DirectoryInfo subdi in di.GetDirectories())
						{
							// A subfolder is skipped only when its attributes equal Hidden, System
							// and Directory exactly. A hidden system folder that also has another
							// flag, such as Archive, is still listed.
							if (subdi.Attributes == (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory))
							{
							}
							else
							{
								slNames.Add(subdi.Name);
								slTypes.Add(AOLConstants.StringARRAY_01_T);
							}
						}
					}

					foreach (FileInfo fi in di.GetFiles())
					{
						slNames.Add(fi.Name);
						slTypes.Add(AOLConstants.StringARRAY_01_F);
					}

					if (slNames.Count > 0)
					{
						sNames = string.Join(AOLConstants.StringVerticalBar, slNames);
						sTypes = string.Join(AOLConstants.StringVerticalBar, slTypes);
					}
				} while (false);
			}
			catch (Exception ex)
			{
				sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}

			ArrayUtils.NullAStringList(ref slNames);
			ArrayUtils.NullAStringList(ref slTypes);

			if (0 != sRet.Length)
			{
				sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			}
			return sRet;
		}

        /// <summary>
        /// Returns the upper-case names of the direct subfolders, for use in case-insensitive
        /// lookups such as the folder keys RemoveDisallowedFolder expects. The list is created
        /// before any check, so a caller gets an empty list, not null, when the folder does not
        /// exist.
        /// </summary>
        public static string GetSubfolderList(string sFolderPathName, out List<string> lstSubfolderName)
        {
            string sRet = "";

            lstSubfolderName = new List<string>();

            try
            {
                do
                {
                    if (!(Directory.Exists(sFolderPathName)))
                    {
                        sRet = String.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sFolderPathName);
                        break;
                    }

                    DirectoryInfo dInfo = new DirectoryInfo(sFolderPathName);

                    foreach (DirectoryInfo subdi in dInfo.GetDirectories())
                    {
                        lstSubfolderName.Add(subdi.Name.ToUpper());
                    }
                } while (false);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (0 != sRet.Length)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

		/// <summary>
		/// Lists subfolders and then files of sDir as five parallel vertical-bar-joined strings.
		/// The folder flag is "1" for an empty subfolder, "2" for a non-empty one and "0" for a
		/// file. Sizes are file lengths in bytes and blank for folders. The type string is always
		/// blank for every entry. Dates are LastWriteTime formatted with the current culture.
		/// </summary>
		public static string GetFolderContentsEx(
			string sDir,
			out string sNames,
			out string sSizes,
			out string sTypes,
			out string sDates,
			out string sFolderFlags)
		{

			string sRet = "";
			List<string> slNames = null;
			List<string> slTypes = null;
			List<string> slDates = null;
			List<string> slSizes = null;
			List<string> slFolderFlags = null;

			sNames = "";
			sSizes = "";
			sDates = "";
			sFolderFlags = "";
			sTypes = "";

			try
			{
				do
				{
					if (!(Directory.Exists(sDir)))
					{
						sRet = String.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sDir);
						break;
					}

					DirectoryInfo di = new DirectoryInfo(sDir);

					slNames = new List<string>();
					slTypes = new List<string>();
					slSizes = new List<string>();
					slDates = new List<string>();
					slFolderFlags = new List<string>();

					foreach (DirectoryInfo subdi in di.GetDirectories())
					{
						slNames.Add(subdi.Name);
						// Deciding whether a subfolder is empty means reading its contents. A
						// subfolder that cannot be read throws, and the whole listing then fails
						// with that error instead of skipping the entry.
						if ((subdi.GetDirectories().Length == 0) && (subdi.GetFiles().Length == 0))
						{
							slFolderFlags.Add("1");
						}
						else
						{
							slFolderFlags.Add("2");
						}
						slDates.Add(subdi.LastWriteTime.ToString());
						slSizes.Add(AOLConstants.StringEmpty);
						slTypes.Add(AOLConstants.StringEmpty);
					}

					foreach (FileInfo fi in di.GetFiles())
					{
						slNames.Add(fi.Name);
						slFolderFlags.Add("0");
						slDates.Add(fi.LastWriteTime.ToString());
						slSizes.Add(fi.Length.ToString());
						slTypes.Add(AOLConstants.StringEmpty);
					}

					if (slNames.Count > 0)
					{
						sNames = string.Join(AOLConstants.StringVerticalBar, slNames);
						sFolderFlags = string.Join(AOLConstants.StringVerticalBar, slFolderFlags);
						sDates = string.Join(AOLConstants.StringVerticalBar, slDates);
						sSizes = string.Join(AOLConstants.StringVerticalBar, slSizes);
						sTypes = string.Join(AOLConstants.StringVerticalBar, slTypes);
					}
				} while (false);

			}
			catch (Exception ex)
			{
				sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			
			ArrayUtils.NullAStringList(ref slNames);
			ArrayUtils.NullAStringList(ref slFolderFlags);
			ArrayUtils.NullAStringList(ref slSizes);
			ArrayUtils.NullAStringList(ref slDates);
			ArrayUtils.NullAStringList(ref slTypes);
			if (sRet.Length > 0)
			{
				sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			}
			return sRet;
		}
        
        /// <summary>
        /// Splits a path into its last segment and the part before it. For example,
        /// "data\run\base.x" gives "base.x" and "data\run", while "C:\data\base.x" gives "base.x"
        /// and "C:\data". Input without a directory separator is returned whole as the file, with
        /// an empty path.
        /// </summary>
        public static string DividePath(
            string sFilePath,
            out string sTheFile,
            out string sThePath)
        {
            string sRet = "";

            sTheFile = "";
            sThePath = "";

            try
            {
                DirectoryInfo ddir;
                DirectoryInfo pdir;
                string sPath = sFilePath;

                if (sPath.LastIndexOf(Path.DirectorySeparatorChar.ToString()) >= 0)
                {
                    ddir = new DirectoryInfo(sFilePath);
                    pdir = ddir.Parent;
                    sTheFile = ddir.Name;
                    if (pdir == null)
                    {
                        // When DirectoryInfo finds no parent, the path part is cut from the input
                        // string instead. The cut removes the file name and one separator.
                        sThePath = sFilePath.Substring(0, ((sFilePath.Length - sTheFile.Length) - Path.DirectorySeparatorChar.ToString().Length));
                    }
                    else
                    {
                        // A rooted input takes its parent's full name. A relative input is cut
                        // from the original string, which keeps it relative instead of resolving
                        // it against the current directory.
                        if (Path.IsPathRooted(sFilePath))
                        {
                            sThePath = pdir.FullName;
                        }
                        else
                        {
                            sThePath = sFilePath.Substring(0, ((sFilePath.Length - sTheFile.Length) - Path.DirectorySeparatorChar.ToString().Length));
                        }
                    }
                }
                else
                {
                    sTheFile = sFilePath;
                    sThePath = "";
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet = sRet + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }
    }
}
