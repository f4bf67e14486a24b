using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace WelraRel
{
    //This class contains routines to read from a file, write to a file, or delete files
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Reads an average period, in hours, from the first two lines of the file whose path comes
        /// from Get_RawDataFromExcel_and_NoSSD_FilePathName, and converts it to whole minutes
        /// through NumericalUtils.AveragePeriodDoubleToInt. A missing file is not an error: the
        /// method returns an empty string with bAveragePeriodFixed false and
        /// iAveragePeriodInMinutes 0, so callers must check the flag as well as the returned error.
        /// </summary>
        public static string GetFixedAveragePeriodFlagAndValue(out bool bAveragePeriodFixed, out int iAveragePeriodInMinutes)
        {
            string sError = "";
            string sUnitStatusFilePathName = "";
            string sFilecontent = "";
            string[] Lines_Sta;
            string sLine;
            string stemp;
            double dv;
            double dAveragePeriodInHours = 0;

            // Outputs are set before the try, so any exit taken before the value is found leaves
            // them at false and 0.
            iAveragePeriodInMinutes = 0;
            bAveragePeriodFixed = false;

            try
            {
                // The file path is resolved first. An error from that lookup, or a blank path,
                // stops the method before anything is deleted or read.
                sError = Get_RawDataFromExcel_and_NoSSD_FilePathName(out sUnitStatusFilePathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                if (string.IsNullOrWhiteSpace(sUnitStatusFilePathName))
                {
                    sError = AOLLocalization.Properties.Resources.BlankFileNameEncountered;
                    goto EndRoutine;
                }

                // The cleanup call runs before the existence check. If it removes the file, the
                // File.Exists test below ends the method quietly, exactly as if the file had never
                // been written.
                sError = DeleteRawDataFromExcel_and_NoSSD_FileIfNoRawDataFileLeft();

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                if (File.Exists(sUnitStatusFilePathName) == false)
                {
                    goto EndRoutine;
                }

                // The file is read with Encoding.Unicode, which is UTF-16 little-endian.
                sError = GetFileContentWithEncoding(Encoding.Unicode, sUnitStatusFilePathName, out sFilecontent);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                if (string.IsNullOrWhiteSpace(sFilecontent))
                {
                    sError = AOLLocalization.Properties.Resources.ReturnedFileContentIsBlank;
                    goto EndRoutine;
                }

                // Empty lines are dropped before counting, so blank lines at the top do not use up
                // the two-line window searched below.
                Lines_Sta = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                if (Lines_Sta.Length < 2)
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.FileMustContainAtLeast2Lines, sUnitStatusFilePathName);
                    goto EndRoutine;
                }

                bool bFoundAveragePeriodInHours = false;
                // Only the first two non-empty lines are searched, so a setting on the third line
                // or later is not found. If both lines carry the prefix, the second value wins
                // because the loop does not stop on a match.
                for (int i = 0; i < 2; i++)
                {
                    sLine = Lines_Sta[i];
                    if (string.IsNullOrWhiteSpace(sLine))
                    {
                        continue;
                    }

                    if (sLine.StartsWith("AveragePeriodInHours:", StringComparison.InvariantCultureIgnoreCase) == false)
                    {
                        continue;
                    }

                    //AveragePeriodInHours
                    stemp = sLine.Replace("AveragePeriodInHours:", "");

                    // Parsing uses the en-US culture with NumberStyles.Any, so a value such as 0.5
                    // is read with a dot as the decimal separator whatever the machine culture is.
                    // In that case 0.5 hours is then passed on for conversion to minutes.
                    if (Double.TryParse(stemp, NumberStyles.Any, AOLConstants.Culture_enUS, out dv) == false)
                    {
                        sError = String.Format(AOLLocalization.Properties.Resources.StringCannotBeParsedAsADouble, stemp);
                        goto EndRoutine;
                    }

                    dAveragePeriodInHours = dv;

                    bFoundAveragePeriodInHours = true;
                }

                if (bFoundAveragePeriodInHours == false)
                {
                    sError = String.Format(AOLLocalization.Properties.Resources.FileDoesNotContainExpectedString, sUnitStatusFilePathName, "AveragePeriodInHours:");
                    goto EndRoutine;

                }

                // The flag is raised as soon as a valid value is found, before the minute
                // conversion runs.
                bAveragePeriodFixed = true;

                sError = NumericalUtils.AveragePeriodDoubleToInt(dAveragePeriodInHours, out iAveragePeriodInMinutes);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

            }
            catch (Exception ex)
            {
                // Unexpected exceptions become the returned error together with their stack trace,
                // so callers see every failure as a non-empty string rather than a throw.
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                // Every routine in this class ends this way. The message gets the reflected class
                // name and the method signature, for example Routine=FileFolderUtils.System.String
                // DeleteRawDataFiles(), so an error passed up a chain of calls names each routine
                // it went through.
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Clears the RawData area of the current project in four steps, in this order: the
        /// contents of RawData\TagValues, RawData\TimeStampsOnplot.txt, the file named by
        /// Get_RawDataFromExcel_and_NoSSD_FilePathName, and RawData\FirstLastTimeStamps.txt. The
        /// steps stop at the first error, so a failure leaves the later files in place.
        /// </summary>
        public static string DeleteRawDataFiles()
        {
            string sError = "";
            try
            {
                string sFilePathName;
                string sFoldePathName = Path.Combine(AppContentBase.ProjectTopDir, "RawData");
                string sPathName;

                sPathName = Path.Combine(sFoldePathName, "TagValues");
                sError = DeleteFilesInAFolder(sPathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                 sPathName = Path.Combine(sFoldePathName, "TimeStampsOnplot.txt");
                sError = DeleteFileIfExists(sPathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }


                //DeleteRawDataFromExcel_and_NoSSD.txt file
                sError = Get_RawDataFromExcel_and_NoSSD_FilePathName(out sFilePathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                sError = DeleteFileIfExists(sFilePathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                // This last file is removed directly with File.Exists and File.Delete, so any IO
                // exception here lands in the catch below instead of coming back as a helper's
                // error string.
                sPathName = Path.Combine(AppContentBase.ProjectTopDir, "RawData", "FirstLastTimeStamps.txt");

                if (File.Exists(sPathName))
                {
                    File.Delete(sPathName);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        public static string GetLeadingAndEndingContent(string sFilePathName, out string sLeading, out string sEnding)
        {
            string sError = "";
            sLeading = "";
            sEnding = "";
            try
            {
                string sFilecontent;

                // This overload reports success as a bool, unlike the string-returning form used
                // elsewhere in the class, and reads the file as UTF-8.
                if (GetFileContentWithEncoding(sFilePathName, Encoding.UTF8, out sFilecontent) == false)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }
                }

                //sleading and sEnding contain "\r\n"
                sLeading = StringUtils.GetSubStringInFrontOfDelimiter(sFilecontent, "#region Auto-Generated code");
                sEnding = StringUtils.GetSubStringAfterLastDelimiterOccurance(sFilecontent, "#endregion");
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Rebuilds a file in this order: sLeading, the region marker and a line break, sMiddle,
        /// another line break, the indentation, "#endregion", then sEnding. Both markers are
        /// written here, so the two outer parts should be the marker-free pieces that
        /// GetLeadingAndEndingContent returns.
        /// </summary>
        public static string CombineFilecontent(string sLeading, string sMiddle, string sEnding, out string sFilecontent)
        {
            //sLeading and sEnding contain "\r\n" 
            string sError = "";
            sFilecontent = "";
            string sLeadinginTheMiddle;

            try
            {
                //get real leading
                int iPos = sLeading.LastIndexOf("\r\n");
                sLeadinginTheMiddle = sLeading.Substring(iPos + "\r\n".Length);

                //Put them together
                sFilecontent = sLeading + "#region Auto-Generated code\r\n" + sMiddle
                    + "\r\n" + sLeadinginTheMiddle + "#endregion" + sEnding;
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        //Text output file is <sOnDir>\<model name>.txt
        public static string GetOffToOnTextOutpuFilePathName(string sOnDir, string sModelName, out string sOffToOnTextOutpuFilePathName)
        {
            string sError = "";

            sOffToOnTextOutpuFilePathName = "";
            try
            {
                // Path.GetFileNameWithoutExtension drops any folder part and the last extension.
                // So Boiler.mdl or sub\Boiler.mdl both give <sOnDir>\Boiler.txt, while A.B.mdl
                // keeps A.B.
                string sFileNameWithoutExtension = Path.GetFileNameWithoutExtension(sModelName);

                sOffToOnTextOutpuFilePathName = Path.Combine(sOnDir, sFileNameWithoutExtension + ".txt");
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }




        /// <summary>
        /// Appends sContent plus a line break to the file as UTF-16, creating the file if needed.
        /// When the write throws, for instance while another process holds the file, it waits and
        /// tries again.
        /// </summary>
        public static string AppendTextToFile(string sFilePathName, string sContent)
        {
            string sError = "";

            int iWaitInSec = 5;
            try
            {
                int iCount = 0;

                // iCount starts at 1 and the loop continues while it is at most 5, so there are up
                // to six attempts with a 250 ms pause after each failure, about 1.5 seconds in
                // all. A successful write jumps straight to EndRoutine and skips the pause. If all
                // six attempts throw, the loop simply ends, because the swallowed exceptions never
                // reach sError.
                do
                {
                    iCount++;
                    try
                    {
                        File.AppendAllText(sFilePathName, sContent + "\r\n", Encoding.Unicode);
                        goto EndRoutine;
                    }
                    catch
                    {
                        //Ignore error, try again
                    }

                    Thread.Sleep(250);

                } while (iCount <= iWaitInSec);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Deletes the per-model text output file. Its path is built with
        /// GetOffToOnTextOutpuFilePathName, so the name matches the one that routine produces. A
        /// file that is not there is not an error.
        /// </summary>
        public static string DeleteOffToOnTextOutputFile(string sOnDir, string sModelName)
        {
            string sError = "";
            try
            {
                string sTxtFilePathName;

                sError = GetOffToOnTextOutpuFilePathName(sOnDir, sModelName, out sTxtFilePathName);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                if (File.Exists(sTxtFilePathName))
                {
                    File.Delete(sTxtFilePathName);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Polls a message file and returns the lines written after sPreviousMessage. dtLastFetch
        /// is both input and output: the file is read only when its last write time is later than
        /// dtLastFetch, and dtLastFetch moves forward to that write time after a successful read.
        /// Repeated calls with the same variable therefore return nothing until the file changes
        /// again.
        /// </summary>
        public static string GetNewMessage(string sFilePathName, string sPreviousMessage, ref DateTime dtLastFetch, out List<string> lstMessage)
        {
            string sError = "";

            DateTime dtLastWrite;
            string sFileContent = "";

            int iWaitInSec = 5;
            lstMessage = new List<string>();

            try
            {
                // A missing file, or a write time no later than the last fetch, returns an empty
                // list and no error.
                if (File.Exists(sFilePathName) == false)
                {
                    goto EndRoutine;
                }

                dtLastWrite = File.GetLastWriteTime(sFilePathName);

                if (dtLastWrite <= dtLastFetch)
                {
                    goto EndRoutine;
                }

                int iCount = 0;

                // GetFileContent errors are cleared and retried while iCount is 5 or less. On the
                // sixth failing attempt the error is kept and the method ends, which gives up to
                // six reads with 550 ms between them. Exceptions thrown inside the attempt are
                // swallowed and also retried.
                do
                {
                    iCount++;
                    try
                    {
                        sError = GetFileContent(out sFileContent, sFilePathName);

                        if (sError.Length > 0)
                        {
                            if (iCount > iWaitInSec)
                            {
                                goto EndRoutine;
                            }
                            else
                            {
                                sError = "";
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch
                    {
                        //Ignore error, try again
                    }

                    Thread.Sleep(550);

                } while (iCount <= iWaitInSec);

                // An empty or blank file returns no messages and leaves dtLastFetch unchanged, so
                // the next call reads the file again.
                if (string.IsNullOrWhiteSpace(sFileContent))
                {
                    goto EndRoutine;
                }

                // Blank lines are dropped, so the matching below sees only non-empty lines.
                string[] Lines_Sta = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                //No sPreviousMessage
                if (string.IsNullOrEmpty(sPreviousMessage))
                {
                    // Without a previous message, every non-empty line in the file is returned.
                    lstMessage = Lines_Sta.ToList();
                }
                else
                {
                    //Need to search for message newer than sPreviousMessage
                    bool bSkip = false;

                    // Matching ignores case, and every later occurrence of the previous message
                    // restarts the collection, so only lines after the last match are returned.
                    // If the message is no longer in the file, nothing is returned.
                    for (int i = 0; i < Lines_Sta.Length; i++)
                    {
                        if (string.Compare(sPreviousMessage, Lines_Sta[i], true) == 0)
                        {
                            bSkip = true;
                            lstMessage.Clear();
                        }
                        else
                        {
                            if (bSkip)
                            {
                                lstMessage.Add(Lines_Sta[i]);
                            }
                        }
                    }
                }

                // dtLastFetch is advanced only here, after the lines have been collected. Every
                // early exit above leaves it untouched.
                dtLastFetch = dtLastWrite;
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Fills the shared m_ProjectSubfolder list with the nine fixed project subfolder names the
        /// first time it is called. Later calls find a non-empty list and return at once, so the
        /// names are never added twice. CreateProjectSubFolders and CopyProjectSubfolders both call
        /// it before walking the list.
        /// </summary>
        private static string InitializeProjectSubfolderList()
        {
            string sError = "";
            try
            {
                if (m_ProjectSubfolder.Count > 0)
                {
                    goto EndRoutine;
                }

                m_ProjectSubfolder.Add("OffLine");
                m_ProjectSubfolder.Add("OnLine");
                m_ProjectSubfolder.Add("Hist");
                m_ProjectSubfolder.Add("RawData");
                m_ProjectSubfolder.Add("ConditionedData");
                m_ProjectSubfolder.Add("ModelResults");
                m_ProjectSubfolder.Add("SnapShots");
                m_ProjectSubfolder.Add("ModelRunInputs");
                m_ProjectSubfolder.Add("AI");
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Creates each project subfolder under sProjectTopDir when it is missing, and also creates
        /// Datasets and TagValues inside RawData. Folders that already exist are left with their
        /// contents, so the method can be run again on an existing project.
        /// </summary>
        public static string CreateProjectSubFolders(string sProjectTopDir)
        {
            string sError = "";

            try
            {
                sError = InitializeProjectSubfolderList();

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                string sSubPathName, sRawDataSubPathName;

                foreach (string s in m_ProjectSubfolder)
                {
                    sSubPathName = Path.Combine(sProjectTopDir, s);

                    if (Directory.Exists(sSubPathName) == false)
                    {
                        Directory.CreateDirectory(sSubPathName);
                    }

                    // The comparison is exact and case-sensitive, and it matches the name added in
                    // InitializeProjectSubfolderList.
                    if (s == "RawData")
                    {
                        sRawDataSubPathName = Path.Combine(sSubPathName, "Datasets");

                        if (Directory.Exists(sRawDataSubPathName) == false)
                        {
                            Directory.CreateDirectory(sRawDataSubPathName);
                        }

                        sRawDataSubPathName = Path.Combine(sSubPathName, "TagValues");

                        if (Directory.Exists(sRawDataSubPathName) == false)
                        {
                            Directory.CreateDirectory(sRawDataSubPathName);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Copies each project subfolder to the folder of the same name under the destination
        /// through CopyFolder, in list order, and stops at the first error. Folders copied before a
        /// failure stay copied.
        /// </summary>
        public static string CopyProjectSubfolders(string sSrcProjectTopDir, string sDesProjectTopDir)
        {
            string sError = "";

            try
            {
                // The list is filled here as well, so copying works even when
                // CreateProjectSubFolders has not run in this process.
                sError = InitializeProjectSubfolderList();

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                string sSrcPathName, sDesPathName;

                foreach (string s in m_ProjectSubfolder)
                {
                    sSrcPathName = Path.Combine(sSrcProjectTopDir, s);
                    sDesPathName = Path.Combine(sDesProjectTopDir, s);

                    sError = CopyFolder(sSrcPathName, sDesPathName);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }



        /// <summary>
        /// Reads delimited time-series text in which the first column is a timestamp and other
        /// columns hold tag values. It returns one list of points for each entry of lstTagName, in
        /// the same order, holding the rows whose time lies between dtStartTime and dtEndTime
        /// inclusive. Rows must be in ascending time order, because the scan stops at the first row
        /// later than dtEndTime.
        /// </summary>
        public static string GetTagDataFromFile(string sFilePathName, string sDelimiter, int idxHeader, int idxFirstDataLine,
            DateTime dtStartTime, DateTime dtEndTime, List<string> lstTagName, 
            out List<List<TagRawDataPoint>> lstTagValueList)
        {
            string sError = "";

            // The output is created before any check, so on error the caller gets an empty list,
            // or partly filled lists if a bad row is met later, rather than null.
            lstTagValueList = new List<List<TagRawDataPoint>>();

            try
            {
                if (dtStartTime > dtEndTime)
                {
                    sError = "Start time (" + dtStartTime.ToString() + ") is greater than end time (" + dtEndTime + ").";
                    goto EndRoutine;
                }

                if (File.Exists(sFilePathName) == false)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFilePathName);
                    goto EndRoutine;
                }

                string sFilecontent;

                if (GetFileContent(sFilePathName, out sFilecontent) == false)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFilePathName);
                    goto EndRoutine;
                }

                if (sFilecontent == "")
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFilePathName);
                    goto EndRoutine;
                }

                // Only a single-character delimiter is accepted. An empty delimiter passes this
                // test, but delimiter[0] then throws, and the catch turns that into the returned
                // error.
                if (sDelimiter.Length > 1)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto EndRoutine;
                }

                char[] delimiter = sDelimiter.ToCharArray();

                char cDelimiter = delimiter[0];

                //sFilecontent contains header information for all output, split them to multiple lines (one line per model)
                string[] Lines_Sta = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);

                // StringSplitOptions.None keeps blank lines, so idxHeader and idxFirstDataLine are
                // zero-based positions counted over every line of the file, blank ones included.
                // Example: idxHeader 0 needs at least one line, and idxFirstDataLine 1 needs at
                // least two.
                if (Lines_Sta.Length < (idxHeader + 1))
                {
                    sError = "The file does not contain a header line.";
                    goto EndRoutine;
                }


                List<int> lstIndex;
                DateTime dt;
                int ic;

                // GetFieldIndexInAHeader maps each tag name to its column. ic receives the
                // header's column count, and every data line must match that count exactly.
                sError = FileFolderUtils.GetFieldIndexInAHeader(Lines_Sta[idxHeader],sDelimiter, lstTagName, out lstIndex, out ic);

                if (sError != "")
                {
                    goto EndRoutine;
                }

                // At least two columns are required: the timestamp plus one value column.
                if (ic <= 1)
                {
                    sError = "There are only " + ic.ToString() + " in the file.";
                    goto EndRoutine;
                }

                if (Lines_Sta.Length < (idxFirstDataLine + 1))
                {
                    sError = "The file does not have real content.";
                    goto EndRoutine;
                }

                lstTagValueList = new List<List<TagRawDataPoint>>();

                string sv;
                float fv;
                TagRawDataPoint tagRawDataPoint;

                for (int j = 0; j < lstTagName.Count; j++)
                {
                    lstTagValueList.Add(new List<TagRawDataPoint>());
                }

                string[] sField;
                // Empty lines, such as the one left by a trailing line break, are skipped rather
                // than failing the column-count check.
                for (int i = idxFirstDataLine; i < Lines_Sta.Length; i++)
                {
                    if (string.IsNullOrEmpty(Lines_Sta[i]))
                    {
                        continue;
                    }

                    //The data line
                    sField = Lines_Sta[i].Split(cDelimiter);

                    if (sField.Length != ic)
                    {
                        sError = "The header has " + ic.ToString() + ") fields, but line (" + Lines_Sta[i] + ") has " + sField.Length.ToString() + " fields.";
                        goto EndRoutine;
                    }

                    // DateTime.TryParse and float.TryParse below use the current culture, so the
                    // file's date and number formats must match the machine settings. This differs
                    // from the en-US parse used for the average period.
                    if (DateTime.TryParse(sField[0], out dt) == false)
                    {
                        sError = sField[0] + " cannot be parsed as DateTime.";
                        goto EndRoutine;
                    }

                    // Stopping here relies on ascending timestamps. Rows after the first one past
                    // dtEndTime are never read, even if their times fall in range.
                    if (dt > dtEndTime)
                    {
                        break;
                    }

                    if (dt < dtStartTime)
                    {
                        continue;
                    }

                    // Worked example: header Time,A,B with lstTagName [B] gives lstIndex [2] and
                    // ic 3. A row whose time is in range and whose fields are time,1.5,2.5 adds a
                    // point with value 2.5 to lstTagValueList[0]. One unparsable value ends the
                    // whole read with an error.
                    for (int j = 0; j < lstTagName.Count; j++)
                    {
                        sv = sField[lstIndex[j]];

                        if (float.TryParse(sv, out fv) == false)
                        {
                            sError = sv + " for tag (" + lstTagName[j] + ") with time (" + sField[0] + ") cannot be parsed as a float.";
                            goto EndRoutine;
                        }

                        tagRawDataPoint = new TagRawDataPoint(dt, true, "G", fv);
                        lstTagValueList[j].Add(tagRawDataPoint);
                    }

                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Finds, for each requested field name, its zero-based column in a delimited header,
        /// ignoring case, and returns the header's column count in nColumns. Results in lstFieldIdx
        /// follow the order of lstFieldName, not the order of the header.
        /// </summary>
        public static string GetFieldIndexInAHeader(string sHeader, string sDelimiter, List<string> lstFieldName, out List<int> lstFieldIdx, out int nColumns)
        {
            string sError = "";
            string[] sField;
            char[] delimiter;
            char cDelimiter;
            string stemp;
            Dictionary<string, int> dic = new Dictionary<string, int>();


            nColumns = 0;
            lstFieldIdx = new List<int>();

            try
            {
                delimiter = sDelimiter.ToCharArray();
                cDelimiter = delimiter[0];

                // The header is split on every character of sDelimiter, while GetTagDataFromFile
                // splits data lines on the first character only. That caller allows only one
                // character, so the two splits agree there.
                sField = sHeader.Split(delimiter);

                nColumns = sField.Length;

                for (int i =0; i < lstFieldName.Count; i++)
                {
                    //Make field name upper case, so they are case insensitive
                    stemp = lstFieldName[i].ToUpper();
                    // Dictionary.Add throws on a repeated key. Two requested names that differ
                    // only in case therefore end the call through the catch with an error.
                    dic.Add(stemp, -1);
                }

                for (int i=0; i < nColumns; i++)
                {
                    //Make field name upper case, so they are case insensitive
                    stemp = sField[i].ToUpper();

                    // If the header repeats a column name, the later column wins, because each
                    // match overwrites the stored index.
                    if (dic.ContainsKey(stemp))
                    {
                        dic[stemp] = i;
                    }

                }

                for (int i = 0; i < lstFieldName.Count; i++)
                {
                    //Make field name upper case, so they are case insensitive
                    stemp = lstFieldName[i].ToUpper();

                   // A -1 left from the first loop means the name never appeared, and the first
                   // missing name stops the method. Example: header Time;A;b with names [B, a]
                   // gives lstFieldIdx [2, 1] and nColumns 3.
                   if (dic[stemp]<0)
                   {
                       sError = "Header line (" + sHeader + ") does not contain (" + lstFieldName[i] + ")";
                       goto EndRoutine;
                   }

                    lstFieldIdx.Add(dic[stemp]);

                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Copies the var list files of every model in the project's Models table from
        /// sSrcDir\OnLine to sDesDir\OnLine. A missing source OnLine folder, an empty Models table
        /// or an empty file list each end the method with no error and nothing copied.
        /// </summary>
        public static string CopyVarListFilesForModels(string sProjectName, string sConfigDataFilePathName,
               string sSrcDir, string sDesDir)
        {
            string sError = "";
            SqlConnection cnn = null;
            System.Data.DataTable dt = null;

            try
            {
                string sOnLineFolder = Path.Combine(sSrcDir, "OnLine");

                if (Directory.Exists(sOnLineFolder) == false)
                {
                    goto EndRoutine;
                }

                // The database is opened only after the source folder is known to exist. The
                // connection and the result table are released at EndRoutine on every path,
                // including paths where cnn is still null.
                sError = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(sProjectName, sConfigDataFilePathName, out cnn);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                string sQuery;
                sQuery = "SELECT ModelName FROM Models ORDER BY ModelName";

                sError = SQLDBUtils.GetCliRS(cnn, sQuery, out dt);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                if (dt.Rows.Count == 0)
                {
                    goto EndRoutine;
                }

                List<string> lstToCopy = new List<string>();

                // AddVarListFileToCopyForAModel appends file names to lstToCopy. Model types it
                // does not handle add nothing, and a failure for any single model stops the whole
                // copy.
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    //Look for varlist files for Model(s), 1st pass
                    sError = AddVarListFileToCopyForAModel(r["ModelName"].ToString(), sOnLineFolder, ref lstToCopy);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                }

                //Nothing to copy, return to caller
                if (lstToCopy.Count == 0)
                {
                    goto EndRoutine;
                }

                string sDesOnLineFolderPathName = Path.Combine(sDesDir, "OnLine");

                //Create the folder if it does not previously exist
                if (Directory.Exists(sDesOnLineFolderPathName) == false)
                {
                    // The destination OnLine folder is created only when at least one file is
                    // listed, so projects without var list files do not get an empty folder.
                    Directory.CreateDirectory(sDesOnLineFolderPathName);
                }

                string sSrcFilePath;
                string sDesFilePath;

                foreach (string sVarListFilename in lstToCopy)
                {
                    sSrcFilePath = Path.Combine(sOnLineFolder, sVarListFilename);

                    // Listed files that are missing from the source are skipped, and copy failures
                    // are swallowed, so one bad file does not stop the rest. Existing destination
                    // files are overwritten.
                    if (File.Exists(sSrcFilePath))
                    {
                        sDesFilePath = Path.Combine(sDesOnLineFolderPathName, sVarListFilename);

                        try
                        {
                            File.Copy(sSrcFilePath, sDesFilePath, true);
                        }
                        catch (Exception)
                        {
                            //ignore error if file does not exist
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (dt != null)
            {
                dt.Clear();
                dt.Dispose();
                dt = null;
            }

            SQLDBUtils.CloseDBConnection(ref cnn, true);

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Adds the var list file names for one model to lstFileToCopy. How many lists it adds
        /// depends on the model type that TypeUtils.GetModelType returns for the name. HSC and HSCZ
        /// contribute var list 1, while APW, BKP and APWZ contribute lists 1 and 2. Each list adds
        /// two names, sVarListOpcFileName and sVarListPdbFileName from GetVarListDBName. Any other
        /// type adds nothing and is not an error.
        /// </summary>
        public static string AddVarListFileToCopyForAModel(string sModelName, string sSrcOnlineDir, ref List<string> lstFileToCopy)
        {
            string sError = "";

            try
            {
                short iModelType = TypeUtils.GetModelType(sModelName);

                ModelTypeEnum emodelType;

                emodelType = (ModelTypeEnum)iModelType;

                switch (emodelType)
                {
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APWZ:

                        string sVarListDBName, sVarListOpcFileName, sVarListPdbFileName;

                        //Varlist 1, exists for HSC, HSCZ, APW, BKP and APWZ
                        sError = GetVarListDBName(iModelType, 1, sModelName, out sVarListDBName, out sVarListOpcFileName, out sVarListPdbFileName);

                        if (sError != "")
                        {
                            goto EndRoutine;
                        }

                        lstFileToCopy.Add(sVarListOpcFileName);
                        lstFileToCopy.Add(sVarListPdbFileName);

                        // The inner switch narrows the outer case. HSC and HSCZ stop after list 1,
                        // and every other type that reached this point also gets list 2.
                        switch (emodelType)
                        {
                            case ModelTypeEnum.HSC:
                            case ModelTypeEnum.HSCZ:
                                break;
                            default:

                                //Varlist 2, exists for APW, BKP and APWZ
                                sError = GetVarListDBName(iModelType, 2, sModelName, out sVarListDBName, out sVarListOpcFileName, out sVarListPdbFileName);

                                if (sError != "")
                                {
                                    goto EndRoutine;
                                }

                                lstFileToCopy.Add(sVarListOpcFileName);
                                lstFileToCopy.Add(sVarListPdbFileName);
                                break;
                        }

                        break;

                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Carries a model rename into the current project's text files, first the ModelRunInputs
        /// files and then the SnapShots files. The second pass runs only if the first succeeded,
        /// and files already rewritten before an error keep their changes. bAlwaysRepalce chooses
        /// between setting every model field to the new name and replacing only fields that hold
        /// the old name.
        /// </summary>
        public static string UpdateModelNameForModelRunInputsAndSnapshots(int iMID, string sOldModelName, string sNewModelName, 
            bool bAlwaysRepalce)
        {
            string sError = "";

            try
            {
                // ProjectTopDir is read once and passed down, so both passes work on the same
                // project folder. A missing top folder is an error here, whereas a missing
                // subfolder inside it is not.
                string sFolder = AppContentBase.ProjectTopDir;
                if (Directory.Exists(sFolder) == false)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.FolderDoesNotExist, sFolder);

                    goto EndRoutine;
                }

                sError = UpdateModelNameForModelRunInputs(sFolder, iMID, sOldModelName, sNewModelName, bAlwaysRepalce);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }

                sError = UpdateModelNameForSnapshots(sFolder, iMID, sOldModelName, sNewModelName, bAlwaysRepalce);

                if (sError.Length > 0)
                {
                    goto EndRoutine;
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Rewrites each .txt file in ModelRunInputs whose content
        /// UpdateModelNameForAModelInputFile reports as changed; unchanged files are not written. A
        /// missing ModelRunInputs folder means there is nothing to update and is not an error. The
        /// first read, update or write error stops the loop and leaves later files untouched.
        /// </summary>
        private static string UpdateModelNameForModelRunInputs(string sProjectTopDir, int iMID, string sOldModelName, string sNewModelName,
            bool bAlwaysRepalce)
        {
            string sError = "";

            try
            {

                string sInputFoldePathName = Path.Combine(sProjectTopDir, "ModelRunInputs");

                if (Directory.Exists(sInputFoldePathName) == false)
                {
                    goto EndRoutine;
                }

                //Get File.
                DirectoryInfo di = new DirectoryInfo(sInputFoldePathName);
                string sFilePathName;
                string sFilecontent;
                bool bUpdated;

                foreach (var file in di.GetFiles("*.txt"))
                {
                    sFilePathName = file.FullName;

                    sError = GetFileContent(out sFilecontent, sFilePathName);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                    sError = UpdateModelNameForAModelInputFile(iMID, sOldModelName, sNewModelName, ref sFilecontent, bAlwaysRepalce, out bUpdated);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                    if (bUpdated)
                    {
                        //write back, the file has been updated
                        sError = PutFileContent(sFilePathName, sFilecontent);

                        if (sError.Length > 0)
                        {
                            goto EndRoutine;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }

        /// <summary>
        /// Works on the content of one run-input file held in memory. The content is cut into
        /// tables at each blank line followed by "Table-". Only tables whose text starts with a
        /// VARIABLES or MODELS line are passed to UpdateModelNameForVariablesOrModelTable, the
        /// first kind using the MID column and the second the ModelName column.
        /// </summary>
        private static string UpdateModelNameForAModelInputFile(int iMID, string sOldModelName, string sNewModelName,
            ref string sFilecontent, bool bAlwaysRepalce, out bool bUpdated)
        {
            string sError = "";

            string[] Tables;
            // The header constants include the line break, so a table named VARIABLES2 or MODELSX
            // does not match. The comparison itself ignores case.
            string sVariablesTableHeaderLine = "VARIABLES\r\n";
            string sModelsTableHeaderLine = "MODELS\r\n";

            bUpdated = false;
            try
            {
                if (string.IsNullOrWhiteSpace(sFilecontent))
                {
                    goto EndRoutine;
                }

                // These search strings find the old name as a whole semicolon-delimited field,
                // plain or in double quotes, such as ;Old; or ;"Old";. They are used only when
                // bAlwaysRepalce is false, to skip tables that cannot contain the name.
                string sJoinedSearchString = AOLConstants.StringSemicolon + sOldModelName + AOLConstants.StringSemicolon;
                string sQuoteJoinedSearchString = AOLConstants.StringSemicolon + "\"" + sOldModelName + "\"" + AOLConstants.StringSemicolon;

                Tables = sFilecontent.Split(new string[] { "\r\n\r\nTable-" }, StringSplitOptions.None);

                string stablename;
                string sFieldName;
                for (int i = 0; i < Tables.Length; i++)
                {
                    if (Tables[i].StartsWith(sVariablesTableHeaderLine, StringComparison.InvariantCultureIgnoreCase)  ||
                        Tables[i].StartsWith(sModelsTableHeaderLine, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (Tables[i].StartsWith(sVariablesTableHeaderLine, StringComparison.InvariantCultureIgnoreCase))
                        {
                            stablename = "Variables";
                            sFieldName = "MID";
                        }
                        else
                        {
                            stablename = "Models";
                            sFieldName = "ModelName";
                        }

                        // In always-replace mode every matching table is rewritten, and bUpdated
                        // is set even when no value changed, so the file is written back.
                        if (bAlwaysRepalce)
                        {
                            string stemp = Tables[i];
                            sError = UpdateModelNameForVariablesOrModelTable(iMID, sOldModelName, sNewModelName, stablename, sFieldName, 
                                ref stemp, bAlwaysRepalce);

                            if (sError.Length > 0)
                            {
                                goto EndRoutine;
                            }

                            Tables[i] = stemp;
                            bUpdated = true;
                        }
                        else
                        {
                            // IndexOf here is case-sensitive and must find the name past position
                            // 0. A table that passes this screen is then matched field by field,
                            // ignoring case.
                            if (Tables[i].IndexOf(sJoinedSearchString) > 0 ||
                                Tables[i].IndexOf(sQuoteJoinedSearchString) > 0)
                            {
                                string stemp = Tables[i];
                                sError = UpdateModelNameForVariablesOrModelTable(iMID, sOldModelName, sNewModelName, stablename, sFieldName,
                                    ref stemp, bAlwaysRepalce);

                                if (sError.Length > 0)
                                {
                                    goto EndRoutine;
                                }

                                Tables[i] = stemp;
                                bUpdated = true;
                            }
                        }
                    }
                }

                // Joining with the same separator used to split restores the text between tables
                // exactly, so only edited tables differ from the original.
                if (bUpdated)
                {
                    //Put them back together
                    sFilecontent = string.Join("\r\n\r\nTable-", Tables);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Replaces the model name in one table's text. The first line is the table name, the
        /// second the semicolon-separated field names, and every later line a row of values. The
        /// column whose name matches sFieldName, with quotes stripped and case ignored, is the one
        /// edited, and sTable is rewritten only if at least one row changed.
        /// </summary>
        private static string UpdateModelNameForVariablesOrModelTable(int iMID, string sOldModelName, string sNewModelName,
            string sTableName, string sFieldName, ref string sTable, bool bAlwaysRepalce)
        {
            string sError = "";

            string[] lines;
            string[] fields;
            int idxField;
            string sOldModelNameNoQuote, sOldModelNameDoubleQuote, sNewModelNameNoQuote, sNewModelNameDoubleQuote;

            bool bChanged = false;

            try
            {

                if (string.IsNullOrWhiteSpace(sTable))
                {
                    goto EndRoutine;
                }

                //Table name line, field name line, then value lines
                lines = sTable.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);

                //Find  MID; if it is Variables table, or ModelName if it is the Models table
                fields = lines[1].Split(AOLConstants.CharArraySemicolon);
                // idxField stays -1 if no field name matches, which is reported as a missing field
                // below. A table with only one line throws when the field-name line is read, and
                // the catch reports it.
                idxField = -1;

                for (int i = 0; i < fields.Length; i++)
                {
                    //Get rid of double quote at the beginning and the end
                    sError = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref fields[i]);

                    if (sError != "")
                    {
                        goto EndRoutine;
                    }

                    // Only the local copy of the field names loses its quotes. The field-name line
                    // in lines keeps its original text, because it is never rejoined.
                    if (string.Compare(fields[i],sFieldName, true) ==0)
                    {
                        idxField = i;
                        break;
                    }
                }

                if (idxField < 0)
                {
                    sError = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, sTableName, sFieldName);
                    goto EndRoutine;
                }

                sOldModelNameNoQuote = sOldModelName;
                sOldModelNameDoubleQuote = "\"" + sOldModelName + "\"";
                sNewModelNameNoQuote = sNewModelName;
                sNewModelNameDoubleQuote = "\"" + sNewModelName + "\"";

                // Value rows start after the table-name and field-name lines. Each row must have
                // more than idxField fields; a shorter row throws and ends the update through the
                // catch.
                for (int i = 2; i < lines.Length; i++)
                {
                    bool bLinechanged = false;

                    //Value line
                    fields = lines[i].Split(AOLConstants.CharArraySemicolon);

                    if (bAlwaysRepalce)
                    {
                        // Always-replace keeps each field's quoting: "Old" or any other quoted
                        // value becomes "New" in quotes, and an unquoted value becomes New. A
                        // field already equal to the target is left as it is, so it does not count
                        // as a change.
                        if (fields[idxField].StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && 
                            fields[idxField].EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (fields[idxField] != sNewModelNameDoubleQuote)
                            {
                                fields[idxField] = sNewModelNameDoubleQuote;
                                bLinechanged = true;
                            }
                        }
                        else
                        {
                            if (fields[idxField] != sNewModelNameNoQuote)
                            {
                                fields[idxField] = sNewModelNameNoQuote;
                                bLinechanged = true;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise only exact matches of the old name, ignoring case, are
                        // replaced. Old or OLD becomes New, "old" becomes "New", and any other
                        // value is untouched.
                        if (string.Compare(fields[idxField], sOldModelNameNoQuote, true) == 0)
                        {
                            fields[idxField] = sNewModelNameNoQuote;
                            bLinechanged = true;
                        }
                        else if (string.Compare(fields[idxField], sOldModelNameDoubleQuote, true) == 0)
                        {
                            fields[idxField] = sNewModelNameDoubleQuote;
                            bLinechanged = true;
                        }
                    }


                    if (bLinechanged)
                    {
                        bChanged = true;
                        // Only changed rows are rejoined with semicolons, so every other row keeps
                        // its original text exactly.
                        lines[i] = string.Join(AOLConstants.StringSemicolon, fields);
                    }
                }

                if (bChanged == false)
                {
                    goto EndRoutine;
                }

                // The table is rejoined with "\r\n" only when a row changed, so a table with no
                // matching rows comes back exactly as it was passed in.
                sTable = string.Join("\r\n", lines);

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }


        /// <summary>
        /// Runs the same read, update and write-back loop as the ModelRunInputs pass over the .txt
        /// files in SnapShots, with UpdateModelNameForASnapshot editing each file's content. A
        /// missing SnapShots folder is not an error.
        /// </summary>
        private static string UpdateModelNameForSnapshots(string sProjectTopDir, int iMID, string sOldModelName, string sNewModelName,
            bool bAlwaysRepalce)
        {
            string sError = "";

            try
            {

                string sFoldePathName = Path.Combine(sProjectTopDir, "SnapShots");

                if (Directory.Exists(sFoldePathName) == false)
                {
                    goto EndRoutine;
                }

                //Get File.
                DirectoryInfo di = new DirectoryInfo(sFoldePathName);
                string sFilePathName;
                string sFilecontent;
                bool bUpdated;

                foreach (var file in di.GetFiles("*.txt"))
                {
                    sFilePathName = file.FullName;

                    sError = GetFileContent(out sFilecontent, sFilePathName);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                    sError = UpdateModelNameForASnapshot(iMID, sOldModelName, sNewModelName, ref sFilecontent, bAlwaysRepalce, out bUpdated);

                    if (sError.Length > 0)
                    {
                        goto EndRoutine;
                    }

                    if (bUpdated)
                    {
                        //write back, the file has been updated
                        sError = PutFileContent(sFilePathName, sFilecontent);

                        if (sError.Length > 0)
                        {
                            goto EndRoutine;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:

            if (sError.Length > 0)
            {
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }





    }




}
