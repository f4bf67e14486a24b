/*
 * Project-folder helpers, all static, that check paths against a restricted-folder list, build
 * file and folder names, create temporary and export folders, reset and copy project data folders,
 * merge per-table dump files into one text, remap tag IDs in a tag-values text, and convert tag
 * values between cultures. Most methods catch their own exceptions and return an error string.
 * That string is empty on success; otherwise it holds the exception message, the stack trace and a
 * "Routine=" suffix naming the method, and callers stop at the first non-empty one. Shared state
 * is kept in the static fields m_lstRestrictedFolder and m_hsFileNotToBeCleaned and in
 * AOLConstants.DayOfLastCleanUp, which gates the daily cleanup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Reports through bIsUnderRestrictedFolder whether sFolderPath lies inside any entry of
        /// m_lstRestrictedFolder, using a case-insensitive prefix test. The return value carries
        /// only errors, so a false flag with a non-empty message means the check did not finish.
        /// </summary>
        public static string IsUnderRestrictedFolder(string sFolderPath, out bool bIsUnderRestrictedFolder)
        {
            string sMsg = "";
            bIsUnderRestrictedFolder = false;

            try
            {
                // Runs before the loop that reads m_lstRestrictedFolder. An exception here lands
                // in the returned message with the flag still false.
                InitializeRestrictedFolderList();

                string folderPath = sFolderPath;
                // The separator makes the prefix test match whole folder names: with an entry
                // "C:\Temp\", the path "C:\Temp" becomes "C:\Temp\" and matches, while
                // "C:\TempOld" becomes "C:\TempOld\" and does not. A path that already ends with
                // the separator is left as it is.
                if (!sFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    folderPath = sFolderPath + Path.DirectorySeparatorChar;
                }

                // One matching entry is enough, so the loop stops at the first one; an empty list
                // leaves the flag false.
                foreach(string sTmp in m_lstRestrictedFolder)
                {
                    if (folderPath.StartsWith(sTmp, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bIsUnderRestrictedFolder = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace form the error text, and the routine name is added
                // below; the other methods here follow the same pattern.
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        /// <summary>
        /// Builds the name without touching the disk: sOnlineDir "D:\P\OnLine" with sModelName "M1"
        /// gives "D:\P\OnLine\M1_DynamicModelBaseline.txt". If Path.Combine throws, for example on
        /// a null argument, the exception comes back as the message and sFilePathName stays empty.
        /// </summary>
        public static string DynamicModelBaselineTextFilePathName(string sOnlineDir, string sModelName, out string sFilePathName)
        {
            string sMsg = "";
            sFilePathName = "";

            try
            {
                sFilePathName = Path.Combine(sOnlineDir, sModelName + "_DynamicModelBaseline.txt");
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        /// <summary>
        /// Meant to be called repeatedly. It does work only when the local hour is 1 or 2 and the
        /// current day number is past AOLConstants.DayOfLastCleanUp. Its two steps are deleting old
        /// items under AppContentBase.AOLSysWorkDir and then calling
        /// SQLDBUtils.CleanUpDanglingAttachedDBs. Exceptions are caught here and do not reach the
        /// caller.
        /// </summary>
        public static void DoDailyCleanUp()
        {
            string sMsg = "";

            try
            {
                // 1. Delete all the AOL_Launch folders under AOLWorkDir which are created two days ago.
                // 2. When drop SQL Server database check and make sure the AOL files are not attached.
                int iOADateToday;
                int iCurrentHour;

                DateTime dtNow = DateTime.Now;

                // ToOADate counts days from a fixed base, with the time of day as a fraction. The
                // int cast truncates it, so 45000.75 becomes 45000 and every moment of one day
                // gives the same number.
                iOADateToday = (int)dtNow.ToOADate();

                // not same date as launching AOL
                if (iOADateToday <= AOLConstants.DayOfLastCleanUp)
                {
                    // Already done today or earlier in this run: the jump skips all work.
                    goto FuncEnd;
                }

                // not between mid-night one to two
                iCurrentHour = dtNow.Hour;
                // Hour runs from 0 to 23, so only 1:00 through 2:59 pass; 0:30 and 3:00 both
                // return without work.
                if ((iCurrentHour < 1) || (iCurrentHour > 2))
                {
                    goto FuncEnd;
                }

                // 1.
                DeleteTemporaryFolder(AppContentBase.AOLSysWorkDir, 2);

                // 2.
                SQLDBUtils.CleanUpDanglingAttachedDBs();

                // Today is recorded only after both steps finish. An exception in either step
                // leaves the day open, so a later call in the same window tries again.
                AOLConstants.DayOfLastCleanUp = iOADateToday;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return;
        }

        /// <summary>
        /// Fills m_hsFileNotToBeCleaned with upper-cased names of files that DeleteTemporaryFolder
        /// must keep. A non-empty set counts as already filled, so only the first call adds
        /// entries.
        /// </summary>
        private static string InitializeHsFileNotToBeCleaned()
        {
            string sMsg = "";

            try
            {
                // This early return keeps repeated calls from adding anything more once the set
                // holds its names.
                if (m_hsFileNotToBeCleaned.Count > 0)
                {
                    goto FuncEnd;
                }

                // Names are stored upper-cased because DeleteTemporaryFolder looks them up with
                // fil.Name.ToUpper(), which makes the match case-insensitive.
                m_hsFileNotToBeCleaned.Add(FileNames.AOLSettingsLogFileName.ToUpper());
                m_hsFileNotToBeCleaned.Add(FileNames.AOLSettingsDataFileName.ToUpper());
                m_hsFileNotToBeCleaned.Add("SelectInstance.bat".ToUpper());
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // Delete all files (except AOL logs and sql_setting) which are created 2 days ago 
        // and directories which are created 2 days ago and empty.
        private static void DeleteTemporaryFolder(string sFolderPath, double dTime)
        {
            // Walks sFolderPath depth first. It deletes files older than dTime days except the
            // protected names, recurses into every subfolder except "HtmlHelp", and then removes
            // this folder if it is now empty and older than dTime days, unless the folder is named
            // "system". Age is measured from creation time. Each recursive call catches its own
            // exceptions, so a failure stops work only in the folder where it happened and the
            // parent folders carry on.
            string sMsg = "";

            try
            {
                // The protected-name set must be filled before the file loop reads it; an error
                // here skips the whole folder.
                sMsg = InitializeHsFileNotToBeCleaned();
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                DirectoryInfo dif = new DirectoryInfo(sFolderPath);
                // The subfolder list is taken before any deletion and is read again further down,
                // after the recursion may have removed some entries.
                DirectoryInfo[] dirSubFol = dif.GetDirectories();

                // delete all files(except AOL logs and sql_setting) which are created 2 days ago
                foreach (FileInfo fil in dif.GetFiles())
                {
                    if (m_hsFileNotToBeCleaned.Contains(fil.Name.ToUpper()))
                    {
                        continue;
                    }

                    // A file counts as old when its creation time plus dTime days is before now.
                    // With dTime 2, a file created Monday at 10:00 becomes deletable after
                    // Wednesday at 10:00.
                    if (DateTime.Compare(fil.CreationTime.AddDays(dTime), DateTime.Now) < 0)
                    {
                        fil.Delete();
                    }
                }

                // AOL_WORKDIR may have folder "HtmlHelp"
                // need to handle it
                foreach (DirectoryInfo di in dirSubFol)
                {
                    // Case-insensitive compare. "HtmlHelp" and everything under it is never
                    // visited, so none of its contents are deleted.
                    if (string.Compare(di.Name, "HtmlHelp", true) == 0)
                    {
                        continue;
                    }

                    // delete the directory/directories inside folder which  creation time is 2 days before
                    DeleteTemporaryFolder(di.FullName, dTime);
                }

                // A folder named "system" is never removed itself, even when empty and old,
                // although its files and subfolders were cleaned above.
                if (string.Compare(dif.Name, "system", true) == 0)
                {
                    goto FuncEnd;
                }

                // delete folder:  invoking this function recusivly, so get new directory info object dirSubFol
                dirSubFol = dif.GetDirectories();

                // if this directory is empty and its creation time is 2 days before delete it
                if ((dif.GetFiles().Length == 0) && (dirSubFol.Length == 0))
                {
                    // Determines whether time1 represents a time that is earlier than, later than, 
                    // or the same as the time represented by time2
                    if (DateTime.Compare(dif.CreationTime.AddDays(dTime), DateTime.Now) < 0)
                    {
                        // Reached only when the folder holds no files and no subfolders, so a
                        // non-recursive Delete is enough. The top folder passed in is tested the
                        // same way and can itself be removed.
                        dif.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return;
        }

        // create unqiue temporary folder for aol itself
        // use a random name
        public static string CreateTemporaryFolderForInteractiveUser(out string sFolder)
        {
            // Tries up to 1000 random names under the user's temp path and returns in sFolder the
            // first folder it manages to create. If every attempt fails, the localized failure
            // message is returned and sFolder still holds the last name tried.
            string sMsg = "";
            string sFileName;
            string sWorkDir;
            const int INT_LOOP_LIMIT = 1000;

            sFolder = "";

            try
            {
                // GetTempPath returns the current user's temp folder, ending with a separator.
                sWorkDir = System.IO.Path.GetTempPath();

                for (int ii = 0; ii < INT_LOOP_LIMIT; ii++)
	            {
                    // GetRandomFileName yields names shaped like "x3kq1zpa.b2c"; turning the dot
                    // into an underscore gives the folder name "x3kq1zpa_b2c".
                    sFileName = Path.GetRandomFileName().Replace(".", "_");
                    sFolder = Path.Combine(sWorkDir, sFileName);
                    if (!Directory.Exists(sFolder))
                    {
                        Directory.CreateDirectory(sFolder);
                        // Existence is checked again after creation, and only then does the jump
                        // skip the failure message below.
                        if (Directory.Exists(sFolder))
                        {
                            goto FuncEnd;
                        }
                    }
	            }

                // Reached only after all 1000 names already existed or could not be created
                // without throwing.
                sMsg = AOLLocalization.Properties.Resources.FailedToCreateATemporaryFolder;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // create unqiue temporary folder for export
        public static string CreateTemporaryFolderForExport(string sProjectName, out string sExportFolder)
        {
            // Builds AOLSysWorkDir\<modified project name>\E<time suffix>, removes any folder
            // already at that path, and creates the path through CheckDir. sExportFolder is set
            // only when every step succeeds.
            string sMsg = "";
            string sExpFol;
            string sNewName;

            sExportFolder = "";

            try
            {
                // The project name goes through AppUtils.ModifyProjectName before it is used as a
                // folder name; an error from that call stops the method.
                sMsg = AppUtils.ModifyProjectName(sProjectName, out sNewName);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                // change the directory of data for output to AOLWorkDir directory
                // auto refresh model outputs both on-line and off-line

                sExpFol = Path.Combine(AppContentBase.AOLSysWorkDir, sNewName, "E" + AOLTime.TimeAsFileFolderNameSuffixShort());
                // The suffix comes from AOLTime.TimeAsFileFolderNameSuffixShort, so two calls that
                // get the same suffix aim at the same folder.
                if (Directory.Exists(sExpFol))
                {
                    // Without the recursive flag, Directory.Delete removes only an empty folder
                    // and throws otherwise; that exception ends in the catch with sExportFolder
                    // empty.
                    Directory.Delete(sExpFol);
                }

                // CheckDir's result is treated as an error string; sExportFolder stays empty
                // unless CheckDir returns "".
                sMsg = CheckDir(sExpFol);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                sExportFolder = sExpFol;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        /// <summary>
        /// Takes the stem from RemoveFileExtension and appends "." plus sNewExtension, so the new
        /// extension is given without its dot. A stem "a\b" with "csv" gives "a\b.csv", while
        /// ".csv" would give "a\b..csv".
        /// </summary>
        public static String ReplaceExtension(String sFileNameIn, String sNewExtension, out String sFileNameOut)
        {
            String sMsg;

            sMsg = "";
            sFileNameOut = "";

            try
            {
                sMsg = RemoveFileExtension(sFileNameIn, out sFileNameOut);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                // change to the new extension
                sFileNameOut = sFileNameOut + "." + sNewExtension;
            }

            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string GetWholeDump(string sWorkDir, ref string[] arrTable, string sDelimiter, out string textDB)
        {
            // Dumps for the running version by passing VersionHelper.InternalVersionInFloat as
            // fOldVersion.
            return GetWholeDump(VersionHelper.InternalVersionInFloat, sWorkDir, ref arrTable, sDelimiter, out textDB);
        }

        // Table-OfflineManualModeConfig
        // "ExecutionID";"ManualRun";"MinPLMessage";"StepToRunAsStr";"StepToRunAs"
        // "2041665";"No";"No";"Do Not Run";"Unknown"
        public static string GetWholeDump(float fOldVersion, string sWorkDir, ref string[] arrTable, string sDelimiter, out string textDB)
        {
            // Concatenates a version-specific header and then, for each table in arrTable that
            // exists in fOldVersion, a "Table-<name>" line followed by the contents of
            // <sWorkDir>\<name>.txt, everything joined with CRLF into textDB. Tables absent from
            // that version are skipped. A missing dump file for a present table aborts with a
            // message and leaves textDB empty. arrTable is passed by ref but is only read here.
            string sMsg = "";
            List<String> lstDb = null;
            textDB = "";

            try
            {
                // The current thread culture's name is passed to GetDumpFileHeader together with
                // the version and the delimiter.
                string sCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();

                // CheckWorkDir must accept sWorkDir before the folder is created or read.
                sMsg = AppUtils.CheckWorkDir(sWorkDir);
                if (sMsg.Length > 0)
                {
                    goto FuncEnd;
                }

                // A folder created here starts empty, so the first table that exists for the
                // version will find no file and end the dump with an error.
                if (!Directory.Exists(sWorkDir))
                {
                    Directory.CreateDirectory(sWorkDir);
                }

                // lines include header data
                lstDb = new List<string>();
                string sFileHeader;

                // The header depends on fOldVersion, sDelimiter and the culture name; an error
                // from it stops the dump before any table is read.
                sMsg = AOLSystemHelper.GetDumpFileHeader(fOldVersion, sDelimiter, sCurrentCulture, out sFileHeader);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                // This entry already ends in CRLF and the join adds another, so a blank line
                // follows the header in textDB.
                lstDb.Add(sFileHeader + "\r\n");

                string sTableName;

                for (int ii = 0; ii < arrTable.Length; ii++)
                {
                    sTableName = arrTable[ii];

                    // Tables that the given version does not have are left out without any
                    // message.
                    if (!AOLSystemHelper.TableExistsForGivenVersion(fOldVersion, sTableName))
                    {
                        continue;
                    }

                    // Tables "A" and "B" give: header, blank line, "Table-A", the text of A.txt,
                    // "Table-B", the text of B.txt, each separated by CRLF.
                    lstDb.Add("Table-" + sTableName);

                    // "ExecutionID";"ManualRun";"MinPLMessage";"StepToRunAsStr";"StepToRunAs"
                    // "2041665";"No";"No";"Do Not Run";"Unknown"
                    string sWorkFile = Path.Combine(sWorkDir, sTableName + ".txt");
                    string sFileContent = string.Empty;

                    // GetFileContent reports failure by returning false; the table's name goes
                    // into the localized message.
                    if (!GetFileContent(sWorkFile, out sFileContent))
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.DumpedFileForTableTextNotFound, sTableName);
                        goto FuncEnd;
                    }

                    lstDb.Add(sFileContent);
                }

                textDB = string.Join("\r\n", lstDb);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string ExtractGridID(string sLine, string sDelimiter, out int iGridID)
        {
            // Takes the first field of sLine, passes it through
            // StringUtils.RemoveDoubleQuoteForAString, and parses the result as an int into
            // iGridID. A first field such as "abc" leaves iGridID at 0 and returns the localized
            // conversion message.
            string sMsg = "";
            iGridID = 0;

            try
            {
                // Each character of sDelimiter separates on its own, because Split receives them
                // as a char array. An empty line still gives one element, so sArr[0] does not
                // throw.
                string[] sArr = sLine.Split(sDelimiter.ToCharArray());
                string sTmp = sArr[0];
                sMsg = StringUtils.RemoveDoubleQuoteForAString(ref sTmp);
                if (sMsg.Length > 0)
                {
                    goto FuncEnd;
                }

                // TryParse uses the current culture; any parse failure names the offending text in
                // the message.
                if (!int.TryParse(sTmp, out iGridID))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.CannotConvertGridIDIntoAnInteger, sTmp);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // delete old status and runtime config files
        public static String CleanupOldProjectFiles(String sPath)
        {
            // Deletes a fixed list of status and runtime-config files, plus every "stats_*.dat"
            // file, in sPath. Each file is retried while it still exists, which gives a briefly
            // locked file time to be released. A file that outlasts the retries is left in place
            // without an error.
            String sMsg = "";
            String sFile;
            // 50 tries with a 200 ms sleep after each failed one cap the wait at about 10 seconds
            // per file.
            int iMaxTries = 50;
            int iTries;

            try
            {
                List<string> lstFile = new List<string>();
                lstFile.Add("ssdstats.dat");
                lstFile.Add("ssdstats.datt");
                lstFile.Add(FileNames.EngRTConfigDataFileName);
                lstFile.Add(FileNames.EngRTConfigLogFileName);
                lstFile.Add(FileNames.SSDRTConfigDataFileName);
                lstFile.Add(FileNames.SSDRTConfigLogFileName);
                lstFile.Add("SsdStatus.txt");
                lstFile.Add("stats.dat");

                foreach (string sTmp in lstFile)
                {
                    // Names are combined with sPath; a missing file is skipped without any
                    // attempt.
                    sFile = Path.Combine(sPath, sTmp);
                    if (System.IO.File.Exists(sFile))
                    {
                        iTries = 0;

                        // Delete errors are swallowed. The finally block counts the try and sleeps
                        // only if the file is still there, and the loop ends as soon as the file
                        // is gone.
                        do
                        {
                            try
                            {
                                // next loop 
                                System.IO.File.Delete(sFile);
                            }
                            catch
                            {
                                // enter into finally
                            }
                            finally
                            {
                                iTries++;
                                if (System.IO.File.Exists(sFile))
                                {
                                    Thread.Sleep(200);
                                }
                            }
                        } while ((iTries < iMaxTries) && (System.IO.File.Exists(sFile)));
                    }
                }

                // delete files "stats_*.dat" 
                DirectoryInfo dirInfo = new DirectoryInfo(sPath);
                string sOut = "stats_*.dat";
                // GetFiles with a pattern throws when sPath does not exist; that exception lands
                // in the outer catch after the fixed list has already been handled.
                FileInfo[] arrFileInfo = dirInfo.GetFiles(sOut);
                foreach (FileInfo fileInfo in arrFileInfo)
                {
                    sFile = fileInfo.FullName;
                    // Same bounded retry as above, applied to each matched file.
                    if (System.IO.File.Exists(sFile))
                    {
                        iTries = 0;

                        do
                        {
                            try
                            {
                                // next loop 
                                System.IO.File.Delete(sFile);
                            }
                            catch
                            {
                                // enter into finally
                            }
                            finally
                            {
                                iTries++;
                                if (System.IO.File.Exists(sFile))
                                {
                                    Thread.Sleep(200);
                                }
                            }
                        } while ((iTries < iMaxTries) && (System.IO.File.Exists(sFile)));
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static String UpdateTIDsInTagVals(Dictionary<string, string> dicTIDTagNameFromOldConfig, Dictionary<string, string> dicTagNameTIDFromNewConfig, ref String sTagVals_txt, out String sInformationalMessages)
        {
            // Rewrites the tag-values text so that each data line's leading TID from the old
            // configuration becomes the TID of the same tag in the new one. The mapping goes old
            // TID to tag name through dicTIDTagNameFromOldConfig, then upper-cased tag name to new
            // TID through dicTagNameTIDFromNewConfig. The first line is kept unchanged and lines
            // with an unknown old TID are dropped. A tag name missing from the new map aborts the
            // method and leaves sTagVals_txt as it was.
            String sMsg;
            String[] arrNewLine = AOLConstants.StringArrayNewLine;

            sMsg = "";
            sInformationalMessages = "";

            try
            {
                // Blank or whitespace-only input returns at once, with no change and no error.
                String sTmp = sTagVals_txt.Trim();
                if (string.IsNullOrEmpty(sTmp))
                {
                    goto FuncEnd;
                }

                // tid;in;low;high;user;propagate;val;unit;quality;error
                String[] arr = sTmp.Split(arrNewLine, StringSplitOptions.None);

                String sLine;
                String scaledTid;
                String sOldTID;
                String sTagName;
                String sTagNameUpper;

                List<string> lstExtraMsg = new List<string>();
                List<string> lstOutput = new List<string>();

                // Keep the first line as it is
                lstOutput.Add(arr[0]);

                // Convert the remaining lines
                for (int ii = 1; ii < arr.Length; ii++)
                {
                    // Each remaining line is rebuilt from its old TID and the rest of the line.
                    sLine = arr[ii];

                    // StringUtils.GetFirstWord with the semicolon separator yields the lookup key
                    // for the old map.
                    sOldTID = StringUtils.GetFirstWord(sLine, AOLConstants.StringSemicolon);

                    // skip TIDs which are no longer available in the old configuration
                    if (!dicTIDTagNameFromOldConfig.ContainsKey(sOldTID))
                    {
                        // Lines whose TID the old map lacks are dropped from the output rather
                        // than copied.
                        continue;
                    }

                    sTagName = dicTIDTagNameFromOldConfig[sOldTID];

                    // When DM gets Aspen InfoPlus.21 tag name from Infoplus.21, it converts tag name text from lower case to upper case
                    sTagNameUpper = sTagName.ToUpper();

                    // The new map is looked up with the upper-cased tag name, so its keys must be
                    // upper case. A name absent there is a hard error, unlike an unknown old TID,
                    // which is only dropped.
                    if (!dicTagNameTIDFromNewConfig.ContainsKey(sTagNameUpper))
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.UnknownTagNameEncounteredLine, sTagName, sLine);
                        goto FuncEnd;
                    }

                    scaledTid = dicTagNameTIDFromNewConfig[sTagNameUpper];

                    // Cutting sOldTID.Length characters keeps everything after the old TID. If
                    // GetFirstWord returns "12" for "12;1;0;100" and the new TID is "340", the
                    // output line is "340;1;0;100".
                    sLine = sLine.Substring(sOldTID.Length);

                    lstOutput.Add(scaledTid + sLine);
                }

                // Output lines are joined with CRLF, whatever separators the input was split on.
                sTagVals_txt = string.Join("\r\n", lstOutput);

                if (lstExtraMsg.Count > 0)
                {
                    sInformationalMessages = string.Join("\r\n", lstExtraMsg);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // copy project contents as the same
        public static String CopyProjectContents(String sSrcDir, String sDesDir)
        {
            String sMsg = "";

            try
            {
                // Full copy with no skipped folders, no extra files and both flags off.
                // Destination OnLine and OffLine are recreated empty, and OffLine is not copied
                // from the source.
                sMsg = CopyProjectContentsEx(sSrcDir, sDesDir, new HashSet<string>(), new HashSet<string>(), false, false);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string CopyProjectContentsEx(String sSrcDir, String sDesDir, HashSet<string> hsFolderToSkip, HashSet<string> hsFileToCopy, bool bCopyToAOLProject, bool bIncludeOffLineOnSrcList)
        {
            // Resets the destination's data folders and then fills them from the source. Pass one
            // deletes and recreates nine destination folders, pass two copies each existing source
            // folder through CopyFolder, and pass three copies each named top-level file in
            // hsFileToCopy with overwrite. hsFolderToSkip is matched against upper-cased folder
            // names, so its entries must be upper case. A skipped folder is neither cleared nor
            // copied.
            String sMsg = "";
            String sFolder;
            String sFolder2;

            List<string> lstDesFolder = new List<string>();
            List<string> lstSrcFolder = new List<string>();

            try
            {
                // The destination root is created first, so the folder passes below never work
                // under a missing parent.
                if (!Directory.Exists(sDesDir))
                {
                    Directory.CreateDirectory(sDesDir);
                }

                lstDesFolder.Add("ConditionedData");
                lstDesFolder.Add("Hist");
                lstDesFolder.Add("ModelResults");
                lstDesFolder.Add("OffLine");
                lstDesFolder.Add("OnLine");
                lstDesFolder.Add("RawData");
                lstDesFolder.Add("SnapShots");
                lstDesFolder.Add("ModelRunInputs");
                lstDesFolder.Add("AI");

                // The source list has no Hist, so the destination Hist ends up empty unless it is
                // skipped. OffLine is copied only when bIncludeOffLineOnSrcList is true.
                lstSrcFolder.Add("ConditionedData");
                lstSrcFolder.Add("ModelResults");
                if (bIncludeOffLineOnSrcList)
                {
                    lstSrcFolder.Add("OffLine");
                }
                lstSrcFolder.Add("OnLine");
                lstSrcFolder.Add("RawData");
                lstSrcFolder.Add("SnapShots");
                lstSrcFolder.Add("ModelRunInputs");
                lstSrcFolder.Add("AI");

                foreach (string sDataFolder in lstDesFolder)
                {
                    if (hsFolderToSkip.Contains(sDataFolder.ToUpper()))
                    {
                        continue;
                    }

                    sFolder = Path.Combine(sDesDir, sDataFolder);
                    if (Directory.Exists(sFolder))
                    {
                        // With bCopyToAOLProject, an existing OnLine or OffLine keeps its files,
                        // and copied source content is added into it.
                        if (bCopyToAOLProject && ((string.Compare(sDataFolder, "OnLine", true) == 0) ||
                            (string.Compare(sDataFolder, "OffLine", true) == 0)))
                        {
                            // do not Delete OffLine and OnLine folder when CopyProject
                        }
                        else
                        {
                            // The recursive delete removes the folder with all its contents; the
                            // folder is recreated empty just below.
                            Directory.Delete(sFolder, true);
                        }
                    }

                    if (!Directory.Exists(sFolder))
                    {
                        Directory.CreateDirectory(sFolder);
                    }
                }

                foreach (string sDataFolder in lstSrcFolder)
                {
                    if (hsFolderToSkip.Contains(sDataFolder.ToUpper()))
                    {
                        continue;
                    }

                    sFolder = Path.Combine(sSrcDir, sDataFolder);
                    if (Directory.Exists(sFolder))
                    {
                        // The first CopyFolder error stops the method, leaving later folders
                        // uncopied and hsFileToCopy unprocessed.
                        sMsg = CopyFolder(sFolder, Path.Combine(sDesDir, sDataFolder));
                        if (sMsg != "")
                        {
                            goto FuncEnd;
                        }
                    }
                }

                foreach (string sFileName in hsFileToCopy)
                {
                    // Only files that exist in the source are copied; missing names are skipped
                    // silently and File.Copy overwrites the target.
                    sFolder = Path.Combine(sSrcDir, sFileName);
                    if (File.Exists(sFolder))
                    {
                        sFolder2 = Path.Combine(sDesDir, sFileName);
                        File.Copy(sFolder, sFolder2, true);
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // copy project contents from AOL_3 project folder to PDTemp3 project folder
        // only copy the data folders other than AppContent => ConditionedData ModelResults OnLine etc
        // AppContent folder will be copied in later routine
        public static String CopyProjectContentsFromAOL2PDTempProject(String sSrcDir, String sDesDir)
        {
            // Same reset-then-copy as CopyProjectContentsEx, but with no skip list, no extra files
            // and no OnLine/OffLine protection. All nine destination data folders are emptied, and
            // every source data folder except Hist and OffLine is copied.
            String sMsg = "";
            String sFolder;

            List<string> lstDesFolder = new List<string>();
            List<string> lstSrcFolder = new List<string>();

            try
            {
                if (!Directory.Exists(sDesDir))
                {
                    Directory.CreateDirectory(sDesDir);
                }

                lstDesFolder.Add("ConditionedData");
                lstDesFolder.Add("Hist");
                lstDesFolder.Add("ModelResults");
                lstDesFolder.Add("OffLine");
                lstDesFolder.Add("OnLine");
                lstDesFolder.Add("RawData");
                lstDesFolder.Add("SnapShots");
                lstDesFolder.Add("ModelRunInputs");
                lstDesFolder.Add("AI");

                lstSrcFolder.Add("ConditionedData");
                lstSrcFolder.Add("ModelResults");
                lstSrcFolder.Add("OnLine");
                lstSrcFolder.Add("RawData");
                lstSrcFolder.Add("SnapShots");
                lstSrcFolder.Add("ModelRunInputs");
                lstSrcFolder.Add("AI");

                foreach (string sDataFolder in lstDesFolder)
                {
                    sFolder = Path.Combine(sDesDir, sDataFolder);
                    if (Directory.Exists(sFolder))
                    {
                        // Clearing first means nothing from an earlier copy survives in these
                        // folders.
                        Directory.Delete(sFolder, true);
                    }

                    if (!Directory.Exists(sFolder))
                    {
                        Directory.CreateDirectory(sFolder);
                    }
                }

                foreach (string sDataFolder in lstSrcFolder)
                {
                    sFolder = Path.Combine(sSrcDir, sDataFolder);
                    if (Directory.Exists(sFolder))
                    {
                        // A source folder that does not exist leaves its destination folder empty;
                        // a copy error stops the remaining folders.
                        sMsg = CopyFolder(sFolder, Path.Combine(sDesDir, sDataFolder));
                        if (sMsg != "")
                        {
                            goto FuncEnd;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string DeleteFilesInAFolder(string sPath)
        {
            // Deletes every file under sPath at any depth but keeps the folder tree itself; a
            // missing sPath is not an error. The first file that cannot be deleted stops the walk
            // and its error is returned, while files already removed stay removed.
            string sMsg = "";

            try
            {
                if (Directory.Exists(sPath))
                {
                    DirectoryInfo dif = new DirectoryInfo(sPath);
                    FileInfo[] arrFile = dif.GetFiles();

                    // delete the file in the folder with the specified path
                    foreach (FileInfo fil in arrFile)
                    {
                        try
                        {
                            fil.Delete();
                        }
                        catch (Exception ex)
                        {
                            sMsg = ex.Message + "\r\n" + ex.StackTrace;
                            goto FuncEnd;
                        }
                    }

                    // invoke this function recursivly to delete all the files
                    DirectoryInfo[] arrDir = dif.GetDirectories();
                    foreach (DirectoryInfo di in arrDir)
                    {
                        // Recurses into each child path. An error from a child is passed up and
                        // gets one more Routine suffix at each level it passes through.
                        sMsg = DeleteFilesInAFolder(Path.Combine(sPath, di.Name));
                        if (sMsg != "")
                        {
                            goto FuncEnd;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // rename the folder with a "_" prefix first, then delete the renamed folder
        public static string DeleteAFolder(string sPath)
        {
            // Moves sPath to a sibling name that does not exist yet, formed by adding leading
            // underscores, and then deletes that folder recursively. sPath therefore disappears in
            // a single move even if the delete later fails partway.
            string sMsg = "";
            string sTmpPath = sPath;

            try
            {
                if (Directory.Exists(sPath))
                {
                    // Adds "_" until the name is free: "D:\P\Proj" tries "D:\P\_Proj", then
                    // "D:\P\__Proj", and so on.
                    while (Directory.Exists(sTmpPath))
                    {
                        sTmpPath = Path.Combine(Path.GetDirectoryName(sPath), @"_" + Path.GetFileName(sTmpPath));
                    }

                    // Move throws if files inside are locked; the checks below then find sPath
                    // still in place.
                    Directory.Move(sPath, sTmpPath);

                    DirectoryInfo dif = new DirectoryInfo(sTmpPath);
                    dif.Delete(true);
                }

            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Success is judged by the disk, not by exceptions. If sPath still exists, or the
            // renamed folder survived and is moved back, the localized failure message replaces
            // any exception text. A path that never existed returns "".
            if (Directory.Exists(sPath))
            {
                sMsg = string.Format(AOLLocalization.Properties.Resources.ErrorFailToDeleteFolder, sPath);
            }
            else
            {
                if (Directory.Exists(sTmpPath))
                {
                    // Moving the remains back restores sPath with whatever the partial delete
                    // left. This move runs outside the try, so an exception from it reaches the
                    // caller.
                    Directory.Move(sTmpPath, sPath);
                    sMsg = string.Format(AOLLocalization.Properties.Resources.ErrorFailToDeleteFolder, sPath);
                }
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string GetFullPath(params string[] arrPathWords)
        {
            string sMsg = "";

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        public static string PathAutoComplete(string sInitialPath, params string[] strArrPaths)
        {
            string sMsg = "";
            string sRtn = "";

            try
            {
                if (!Directory.Exists(sInitialPath))
                {
                    goto FuncEnd;
                }

                sRtn = sInitialPath;

                for (int ii = 0; ii < strArrPaths.Count() - 1; ii++)
                {
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sRtn);
        }

        public static string CopyFilesInAFolder(string sSrcDir, string sDesDir)
        {
            // Copies only the top-level files of sSrcDir into sDesDir, creating sDesDir if needed
            // and overwriting same-named files; subfolders are not copied. A missing source folder
            // returns "" with nothing done, and the first failed copy stops the loop with its
            // error.
            string sMsg = "";
            string sDesPathFile;

            try
            {
                if (!Directory.Exists(sSrcDir))
                {
                    goto FuncEnd;
                }

                if (!Directory.Exists(sDesDir))
                {
                    Directory.CreateDirectory(sDesDir);
                }

                DirectoryInfo dif = new DirectoryInfo(sSrcDir);

                // copy the file in the subfolder
                foreach (FileInfo fil in dif.GetFiles())
                {
                    // building the new path for copy
                    sDesPathFile = Path.Combine(sDesDir, fil.Name);

                    try
                    {
                        // don't care about if it has readonly attribute
                        File.Copy(fil.FullName, sDesPathFile, true);
                    }
                    catch (Exception ex)
                    {
                        sMsg = ex.Message + "\r\n" + ex.StackTrace;
                        goto FuncEnd;
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // a folder can be given as "C:\Users\" or "C:\Users"
        // return it without the ending '\' char
        public static string RemoveEndingDirectorySeparator(string sPath)
        {
            // Returns the path itself, not a message, and throws on error instead. "C:\Users\"
            // gives "C:\Users", "C:\Users" is returned as is, and null or blank input comes back
            // unchanged.
            string sMsg = "";
            string sOut = "";

            try
            {
                sOut = sPath;

                if ((string.IsNullOrWhiteSpace(sPath)) || 
                    (!sPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase)))
                {
                    goto FuncEnd;
                }

                // Only one separator is removed: "C:\Users\\" gives "C:\Users\", and "C:\" gives
                // "C:".
                sOut = sPath.Substring(0, sPath.Length - Path.DirectorySeparatorChar.ToString().Length);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                // The error text with the routine suffix becomes the message of the thrown
                // exception.
                throw (new Exception(sMsg));
            }

            return (sOut);
        }

        public static string GetUniqueNewFolderName(string sRootDir, string sNewFolderNamePrefix, out string sNewFolderName)
        {
            // Gathers the names of the direct subfolders of sRootDir and lets
            // NameUtils.GetDefaultName choose a new name based on sNewFolderNamePrefix. No folder
            // is created here.
            string sMsg = "";
            List<string> lstExistingFolderName = new List<string>();

            sNewFolderName = "";

            try
            {
                // A missing root is reported as an error rather than treated as having no folders.
                if (!Directory.Exists(sRootDir))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sRootDir);
                    goto FuncEnd;
                }

                DirectoryInfo di = new DirectoryInfo(sRootDir);

                foreach (DirectoryInfo dif in di.GetDirectories())
                {
                    lstExistingFolderName.Add(dif.Name);
                }

                sMsg = NameUtils.GetDefaultName(lstExistingFolderName, sNewFolderNamePrefix, false, out sNewFolderName);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        // A genuine model must have a configuration file "config.data" available in the folder.
        public static string GetPlantDataFolders(string sCaseFileRootDir, out List<string> lstPlantDataFolder)
        {
            // Returns the names, not full paths, of the direct subfolders of sCaseFileRootDir that
            // contain FileNames.ConfigDataFileName. Deeper levels are not searched.
            // lstPlantDataFolder is never null, and an empty list with no error means no folder
            // qualified.
            string sMsg = "";
            lstPlantDataFolder = new List<string>();

            try
            {
                if (!Directory.Exists(sCaseFileRootDir))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sCaseFileRootDir);
                    goto FuncEnd;
                }

                DirectoryInfo di = new DirectoryInfo(sCaseFileRootDir);
                string sConfigPathFile = FileNames.ConfigDataFileName;

                foreach (DirectoryInfo dif in di.GetDirectories())
                {
                    // Folders without the config file are left out silently.
                    if (!File.Exists(Path.Combine(dif.FullName, sConfigPathFile)))
                    {
                        continue;
                    }

                    lstPlantDataFolder.Add(dif.Name);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        private static string GetDefaultValueAsString(AOLTableInfo xTableInfo, string sFieldNameU, System.Globalization.CultureInfo xDesCultureForTagValueSplit, out string sDefaultValueAsString)
        {
            // Reads the field's default from xTableInfo.dicAOLFieldInfo by sFieldNameU and formats
            // it in the given culture: 1.5 under a culture with a comma decimal separator gives
            // "1,5".
            string sMsg = "";
            sDefaultValueAsString = "";

            try
            {
                object defValObj;

                sMsg = xTableInfo.dicAOLFieldInfo[sFieldNameU].GetFieldDefaultValue(out defValObj);
                if (sMsg != "")
                {
                    goto FuncEnd;
                }

                // Unboxing needs an exact boxed double; a missing key or any other boxed type
                // throws and comes back as the error message.
                double defVal = (double)defValObj;

                sDefaultValueAsString = defVal.ToString(xDesCultureForTagValueSplit);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }

        private static string SplitValueIntoDecimalAndString(System.Globalization.CultureInfo xDesCultureForTagValueSplit, string sTagName, short iValueDataType, string sValueIn, string sValueDefault, out string sValue, out string sValueString)
        {
            // Splits a tag value according to iValueDataType. For 2, the value is parsed as en-US
            // and re-formatted into xDesCultureForTagValueSplit as sValue, with sValueString left
            // empty. For 4, the raw text goes to sValueString and sValue takes sValueDefault. Any
            // other type is an error that names sTagName.
            string sMsg = "";
            sValue = "";
            sValueString = "";

            try
            {
                if (iValueDataType == 2)
                {
                    double dValue;

                    // include double quote case, then double.TryParse fail
                    bool bDoubleQuotedValue = sValueIn.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sValueIn.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);

                    string sIn = sValueIn;

                    if (bDoubleQuotedValue)
                    {
                        sMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sIn);
                        if (sMsg != "")
                        {
                            goto FuncEnd;
                        }
                    }

                    // two step conversion: us string → tag value → destination culture string
                    if (!double.TryParse(sIn, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS, out dValue))
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.CannotBeConvertedIntoADecimalInCulture, sIn, "en-US");
                        goto FuncEnd;
                    }

                    // NumberStyles.Any with en-US accepts thousands separators, so "1,234.5"
                    // parses to 1234.5. A culture with a comma decimal separator then formats it
                    // as "1234,5", without grouping.
                    sValue = dValue.ToString(xDesCultureForTagValueSplit);

                    if (bDoubleQuotedValue)
                    {
                        sValue = "\"" + sValue + "\"";
                    }
                }
                else if (iValueDataType == 4)
                {
                    sValueString = sValueIn;

                    // Filling sValue with the supplied default keeps both outputs populated for
                    // this type.
                    sValue = sValueDefault;
                }
                else
                {
                    // Other type codes are rejected; the message carries both the code and the tag
                    // name.
                    sMsg = string.Format(AOLLocalization.Properties.Resources.ValueDataTypeForTagIsInvalid, iValueDataType.ToString(), sTagName);
                    goto FuncEnd;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncEnd:

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return (sMsg);
        }
    }
}
