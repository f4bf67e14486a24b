using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using Properties = AOLLocalization.Properties;


namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Looks in sRegFolder for the V10-named config database first and falls back to the
        /// unversioned names only when it is absent. A run-info name is reported only together with
        /// a config name of the same naming generation. Both out names stay empty when neither
        /// config file exists, and the return value is empty unless an exception occurred.
        /// </summary>
        public static string GetPreV11DBNames(string sRegFolder, out string sOldConfigMDBName, out string sOldRunInfoMDBName)
        {
            string sTheInfo = string.Empty;
            sOldConfigMDBName = string.Empty;
            sOldRunInfoMDBName = "";
            try
            {
                string sConfigV10FilesPathName = Path.Combine(sRegFolder, FileNames.ConfigV10_mdb);
                string sRunInfoV10FilePathName = Path.Combine(sRegFolder, FileNames.RunInfoV10_mdb);
                // When the V10 config exists, the unversioned files are never checked, even if
                // they are also present.
                if(File.Exists(sConfigV10FilesPathName))
                {
                    sOldConfigMDBName = FileNames.ConfigV10_mdb;
                    // A missing run-info file leaves its out name empty while the config name is
                    // still set, so callers must check the two names separately.
                    if (File.Exists(sRunInfoV10FilePathName))
                    {
                        sOldRunInfoMDBName = FileNames.RunInfoV10_mdb;
                    }
                    return sTheInfo;
                }
                else
                {
                    string sConfigFilesPathName = Path.Combine(sRegFolder, FileNames.Config_mdb);
                    string sRunInfoFilePathName = Path.Combine(sRegFolder, FileNames.RunInfo_mdb);
                    // Without a config file of either generation, a lone run-info file is not
                    // reported.
                    if (File.Exists(sConfigFilesPathName))
                    {
                        sOldConfigMDBName = FileNames.Config_mdb;
                        if (File.Exists(sRunInfoFilePathName))
                        {
                            sOldRunInfoMDBName = FileNames.RunInfo_mdb;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sTheInfo = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheInfo.Length > 0)
            {
                sTheInfo += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheInfo;
        }

        /// <summary>
        /// Parses one DEFINE-UOM sentence of four or five blank-separated words (unit type, unit,
        /// base unit, multiplier, optional offset) and appends one entry to each of the five ref
        /// lists. A blank sentence returns success and adds nothing. Example: 'TEMP MYC K 1 273.15'
        /// adds TEMP, MYC, K, 1.0 and 273.15, and 'PRESSURE MYBAR PA 1E5' adds PRESSURE, MYBAR, PA,
        /// 100000.0 and an offset of 0.0.
        /// </summary>
        private static string ProcessAnAPlusDefineUOMSentence(string sSentenceIn, ref List<string> lstUnitTypeName,
            ref List<string> lstUnitName, ref List<string> lstBaseUnitName,
            ref List<double> lstMultiplier, ref List<double> lstOffset)
        {
            string sTheMessage = "";
            try
            {
                string sSentence = sSentenceIn.Trim();
                if (string.IsNullOrEmpty(sSentence))
                {
                    return sTheMessage;
                }
                // Runs of blanks are collapsed so that Split below yields no empty words. A loop
                // is needed because one Replace turns four blanks into two, not one.
                while (sSentence.Contains("  "))
                {
                    sSentence = sSentence.Replace("  ", " ");
                }
                string sSentence_Escaped;
                // Blanks inside double-quoted text are swapped for BlankReplacement so a quoted
                // name containing spaces stays one word through the split. A non-empty result here
                // is an error message from StringUtils.
                sTheMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sSentence, ' ', AOLConstants.BlankReplacement, out sSentence_Escaped);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                string[] arr = sSentence_Escaped.Split(AOLConstants.CharArrayBlank);
                for (int i = 0; i < arr.Length; i++)
                {
                    // Puts the masked blanks back inside each word once the split is done.
                    arr[i] = arr[i].Replace(AOLConstants.BlankReplacement, " ");
                }
                int nLength = arr.Length;
                // Only four or five words are accepted. The fourth word is the multiplier and the
                // fifth, when present, is the offset.
                if (nLength != 4 && nLength != 5)
                {
                    sTheMessage = string.Format(Properties.Resources.ADEFINEUOMSentenceMustContain4Or5Words, sSentence);
                    if (sTheMessage != "")
                    {
                        return sTheMessage;
                    }
                }
                double MulPlier;
                // Numbers are read with NumberStyles.Any under the en-US culture, so a period is
                // the decimal point and forms such as 1E5 or 1,000 parse on any machine's locale.
                if (!double.TryParse(arr[3], NumberStyles.Any, AOLConstants.Culture_enUS, out MulPlier))
                {
                    sTheMessage = string.Format(Properties.Resources.FailedToConvertToADecimal, arr[3]);
                    return sTheMessage;
                }
                double dOffset;
                if (nLength == 5)
                {
                    if (!double.TryParse(arr[4], NumberStyles.Any, AOLConstants.Culture_enUS, out dOffset))
                    {
                        sTheMessage = string.Format(Properties.Resources.FailedToConvertToADecimal, arr[4]);
                        return sTheMessage;
                    }
                }
                else
                {
                    // A four-word sentence gets an offset of zero.
                    dOffset = 0.0;
                }

                // Quote stripping runs only after both numbers have parsed, so a bad number leaves
                // all lists untouched. Each of the three names is stripped of its surrounding
                // double quotes by StringUtils and then appended.
                sTheMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arr[0]);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                lstUnitTypeName.Add(arr[0]);
                sTheMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arr[1]);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                lstUnitName.Add(arr[1]);
                sTheMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arr[2]);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                lstBaseUnitName.Add(arr[2]);
                // Multiplier and offset go in last, at the same index as the three names added
                // just before.
                lstMultiplier.Add(MulPlier);
                lstOffset.Add(dOffset);

            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }



        /// <summary>
        /// Finds the CUSTOM-UOM block in the input file, joins its lines into one text and splits
        /// that text into DEFINE-UOM sentences, each parsed into the five parallel lists. The lists
        /// are created before any check, so they are non-null on every return that is not caused by
        /// an exception. A file without such a block yields empty lists and an empty message.
        /// Processing stops at the first bad sentence, and entries from earlier sentences stay in
        /// the lists.
        /// </summary>
        public static string ReadAllAspenPlusCustomUOMFromInpFile(string sInpFilePathName,
            out List<string> lstUnitTypeName, out List<string> lstUnitName, out List<string> lstBaseUnitName,
            out List<double> lstMultiplier, out List<double> lstOffset)
        {
            string sTheMessage = "";
            lstUnitTypeName = null;
            lstUnitName = null;
            lstBaseUnitName = null;
            lstMultiplier = null;
            lstOffset = null;
            try
            {
                lstUnitTypeName = new List<string>();
                lstUnitName = new List<string>();
                lstBaseUnitName = new List<string>();
                lstMultiplier = new List<double>();
                lstOffset = new List<double>();
                if (!File.Exists(sInpFilePathName))
                {
                    sTheMessage = string.Format(Properties.Resources.FileDoesNotExist, sInpFilePathName);
                    return sTheMessage;
                }

                string sFileContent;
                // This overload takes the path first and returns a bool. It reads with
                // Encoding.Default.
                if (!FileFolderUtils.GetFileContentWithEncoding(sInpFilePathName, Encoding.Default, out sFileContent))
                {
                    sTheMessage = string.Format(Properties.Resources.FailedToGetContentFromFile, sInpFilePathName);
                    return sTheMessage;
                }

                if (string.IsNullOrWhiteSpace(sFileContent))
                {
                    sTheMessage = string.Format(Properties.Resources.TheContentOfFileIsBlank, sInpFilePathName);
                    return sTheMessage;
                }

                // Blocks are separated by a blank line written as two CRLF pairs. A file with bare
                // LF line endings has no such separator and is searched as one block.
                string[] sarrBlocks = sFileContent.Split(new string[] { "\r\n\r\n" }, StringSplitOptions.None);
                string sTheCustomUOMBlock = "";
                for (int i = 0; i < sarrBlocks.Length; i++)
                {
                    // The first test ignores case, but the second one, for a block whose
                    // CUSTOM-UOM line follows other lines, matches only upper case. Only the first
                    // matching block is used.
                    if (sarrBlocks[i].StartsWith("CUSTOM-UOM", StringComparison.InvariantCultureIgnoreCase) || 
                        sarrBlocks[i].Contains("\r\nCUSTOM-UOM"))
                    {
                        sTheCustomUOMBlock = sarrBlocks[i].Trim();
                        break;
                    }
                }
                if (string.IsNullOrWhiteSpace(sTheCustomUOMBlock))
                {
                    return sTheMessage;
                }

                // Splitting on AOLConstants.StringArrayNewLine with RemoveEmptyEntries drops blank
                // lines inside the block.
                string[] sarrAPlusDefineUOMLines = sTheCustomUOMBlock.Split(AOLConstants.StringArrayNewLine,
                    StringSplitOptions.RemoveEmptyEntries);

                if (sarrAPlusDefineUOMLines.Length == 0)
                {
                    return sTheMessage;
                }

                List<string> lstLinesCombined = new List<string>();
                for (int i = 0; i < sarrAPlusDefineUOMLines.Length; i++)
                {
                    if (i == 0)
                    {
                        // A block found by the embedded CUSTOM-UOM test but starting with other
                        // text is rejected here.
                        if (!sarrAPlusDefineUOMLines[i].StartsWith("CUSTOM-UOM",
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            sTheMessage = string.Format(Properties.Resources.ThePKWInFileForDefiningCustomUnitsMustStartWithCUSTOMUOM,
                                sInpFilePathName);
                            return sTheMessage;
                        }
                        string sLine = sarrAPlusDefineUOMLines[i];
                        // CUSTOM-UOM and DEFINE-UOM are both 10 characters long, which is why
                        // Substring(10) cuts off the keyword.
                        sLine = sLine.Substring(10);
                        sLine = sLine.Trim();
                        if (string.IsNullOrEmpty(sLine))
                        {
                            continue;
                        }
                        // Text after CUSTOM-UOM on the same line may begin with DEFINE-UOM, and
                        // that keyword is removed the same way.
                        if (sLine.StartsWith("DEFINE-UOM",
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            sLine = sLine.Substring(10);
                            sLine = sLine.Trim();
                            if (string.IsNullOrEmpty(sLine))
                            {
                                continue;
                            }
                        }
                        lstLinesCombined.Add(sLine);
                    }
                    else if (i == 1)
                    {
                        // The second line gets the same keyword removal as the first but no slash
                        // is put in front of it.
                        string sLine = sarrAPlusDefineUOMLines[i];
                        sLine = sLine.Trim();
                        if (string.IsNullOrEmpty(sLine))
                        {
                            continue;
                        }
                        if (sLine.StartsWith("DEFINE-UOM", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sLine = sLine.Substring(10);
                            sLine = sLine.Trim();
                            if (string.IsNullOrEmpty(sLine))
                            {
                                continue;
                            }
                        }
                        lstLinesCombined.Add(sLine);
                    }
                    else
                    {
                        string sLine = sarrAPlusDefineUOMLines[i];
                        sLine = sLine.Trim();
                        if (sLine.StartsWith("DEFINE-UOM", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // From the third line on, a leading DEFINE-UOM is replaced by a slash,
                            // the sentence separator used by the split below. Trim then drops the
                            // leading blank, leaving text such as '/ TEMP ...'.
                            sLine = " / " + sLine.Substring(10);
                            sLine = sLine.Trim();
                        }
                        // The blank check comes after the keyword handling, so a line holding only
                        // DEFINE-UOM still adds a lone slash. That slash yields an empty sentence,
                        // which the parser skips.
                        if (string.IsNullOrEmpty(sLine))
                        {
                            continue;
                        }
                        lstLinesCombined.Add(sLine);
                    }
                }

                // Lines are joined with single blanks and a trailing & is dropped; lines are
                // joined either way, so only a DEFINE-UOM slash starts a new sentence. Example:
                // 'CUSTOM-UOM', 'DEFINE-UOM PRESSURE MYBAR PA 100000' and 'DEFINE-UOM TEMP MYC K 1
                // 273.15' become the sentences 'PRESSURE MYBAR PA 100000' and 'TEMP MYC K 1
                // 273.15' once split on the slash and trimmed by the parser.
                string sAPlusDefineUOM = "";
                foreach(string sLine in lstLinesCombined)
                {
                    string sLine2 = sLine.Trim();
                    if (sLine2.EndsWith("&", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sAPlusDefineUOM = sAPlusDefineUOM + " " + sLine2.Substring(0, sLine2.Length - 1);
                    }
                    else
                    {
                        sAPlusDefineUOM = sAPlusDefineUOM + " " + sLine2;
                    }
                }
                
                if (string.IsNullOrEmpty(sAPlusDefineUOM))
                {
                    return sTheMessage;
                }

                string sAPlusDefineUOM_Escaped;
                // Slashes inside double quotes are masked with ForwardSlashReplacement so that a
                // quoted name containing '/' is not cut in two. They are restored in each sentence
                // before it is parsed.
                sTheMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sAPlusDefineUOM, '/',
                    AOLConstants.ForwardSlashReplacement, out sAPlusDefineUOM_Escaped);
                if (sTheMessage.Length > 0)
                {
                    return sTheMessage;
                }

                string[] sarrDefineUOMSentences = sAPlusDefineUOM_Escaped.Split(AOLConstants.CharArrayForwardSlash);
                for (int i = 0; i < sarrDefineUOMSentences.Length; i++)
                {
                    sarrDefineUOMSentences[i] = sarrDefineUOMSentences[i].Replace(AOLConstants.ForwardSlashReplacement, "/");
                    // The same list instances are passed by ref to every call, so entries build up
                    // across sentences in file order.
                    sTheMessage = ProcessAnAPlusDefineUOMSentence(sarrDefineUOMSentences[i], ref lstUnitTypeName,
                        ref lstUnitName, ref lstBaseUnitName, ref lstMultiplier, ref lstOffset);
                    if (sTheMessage != "")
                    {
                        return sTheMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }



        /// <summary>
        /// Reads an optional integer from the first line of the tag-name-length file under
        /// AppContentBase.ProjectTopDir. The value is stored in iMaxTagNameLengthFromFile only when
        /// it lies in 48 to 254 inclusive. A missing file, blank content, non-integer text or an
        /// out-of-range value returns an empty message and leaves the ref argument as the caller
        /// set it, null included. Example: '64' sets 64, while '300' or 'abc' changes nothing.
        /// </summary>
        public static string GetMaxTagNameLengthFromFile(ref int? iMaxTagNameLengthFromFile)
        {
            string sTheMessage = "";
            try
            {
                string sPathFileName = Path.Combine(AppContentBase.ProjectTopDir, AOLConstants.MaximumTagNameLengthFileNameSharedWith_Python);
                if (!File.Exists(sPathFileName))
                {
                    return sTheMessage;
                }

                // File.ReadAllText detects the encoding from a byte-order mark and otherwise reads
                // UTF-8.
                string sstr = File.ReadAllText(sPathFileName);
                sstr = sstr.Trim();
                if (string.IsNullOrWhiteSpace(sstr))
                {
                    return sTheMessage;
                }

                string[] sarr = sstr.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if (sarr == null)
                {
                    return sTheMessage;
                }
                if (sarr.Length == 0)
                {
                    return sTheMessage;
                }
                // Only the first non-empty line counts, and any later lines are ignored.
                string sMaxTagNameLength = sarr[0];
                sMaxTagNameLength = sMaxTagNameLength.Trim();
                if (string.IsNullOrWhiteSpace(sMaxTagNameLength))
                {
                    return sTheMessage;
                }
                int n;
                // int.TryParse accepts only whole numbers in the current culture, so text such as
                // 64.0 fails and is ignored like any other bad value.
                if (!int.TryParse(sMaxTagNameLength, out n))
                {
                    return sTheMessage;
                }

                if (n >= 48 && n <= 254)
                {
                    iMaxTagNameLengthFromFile = n;
                }
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage.Length > 0)
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }



        /// <summary>
        /// This routine is shared with Python routines.
        /// Check the routine in Python routines for more information.
        /// Also check python code ExcelManual070.py, under "def ProcessOneExcelFile(sFilePathName):", where the variable
        /// sTagNamePathFileName gets created. The file name is "SecondsToWaitForImportingTagValueToTable.txt".
        /// </summary>
        /// <param name="nSecondsToWaitForImportingTagValueToTable"></param>
        public static string GetSecondsToWaitForImportingTagValueToTable(string sProjectTopDir, out int nSecondsToWaitForImportingTagValueToTable)
        {
            string sTheMessage = "";
            // The default of 25 seconds goes into the out value before anything can fail, so every
            // return, errors included, hands back a usable number.
            int iDefault = 25;
            nSecondsToWaitForImportingTagValueToTable = iDefault;
            try
            {
                // The file is looked up under the sProjectTopDir argument, not under
                // AppContentBase.ProjectTopDir as in GetMaxTagNameLengthFromFile.
                string sPathFileName = Path.Combine(sProjectTopDir, AOLConstants.SecondsToWaitForImportingTagValueToTableFileNameSharedWith_Python);
                if (!File.Exists(sPathFileName))
                {
                    return sTheMessage;
                }

                string sstr = File.ReadAllText(sPathFileName);
                sstr = sstr.Trim();
                if (string.IsNullOrWhiteSpace(sstr))
                {
                    return sTheMessage;
                }

                string[] sarr = sstr.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if (sarr == null)
                {
                    return sTheMessage;
                }
                if (sarr.Length == 0)
                {
                    return sTheMessage;
                }
                string sSecondsToWaitForImportingTagValueToTable = sarr[0];
                sSecondsToWaitForImportingTagValueToTable = sSecondsToWaitForImportingTagValueToTable.Trim();
                if (string.IsNullOrWhiteSpace(sSecondsToWaitForImportingTagValueToTable))
                {
                    return sTheMessage;
                }
                int n;
                if (!int.TryParse(sSecondsToWaitForImportingTagValueToTable, out n))
                {
                    return sTheMessage;
                }

                // Values outside 13 to 600 seconds are ignored and the default is kept. Example:
                // '120' gives 120, while '10' or '900' gives 25.
                if (n >= 13 && n <= 600)
                {
                    nSecondsToWaitForImportingTagValueToTable = n;
                }
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage.Length > 0)
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }


        /// <summary>
        /// A blank sPath causes an exception to be thrown.
        ///
        /// If the passed folder name already ends with the directory separator, then
        ///     return the passed sPath.
        /// Otherwise return sPath + the directory separator.
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static string ToFolderNameWithDirectorySeparator(string sPath)
        {
            string sTheMessage = "";
            string sDirSeparator;
            string sFolderWithDirectorySeparator = "";
            try
            {
                if (string.IsNullOrWhiteSpace(sPath))
                {
                    // The blank-path error is thrown into the catch below, which adds the stack
                    // trace and routine name before the final rethrow. Callers therefore get an
                    // Exception, never a message string.
                    sTheMessage = string.Format(Properties.Resources.BlankFolderNameEncountered);
                    throw new Exception(sTheMessage);
                }

                sDirSeparator = Path.DirectorySeparatorChar.ToString();

                // Only Path.DirectorySeparatorChar is tested. On Windows 'C:\Data' becomes
                // 'C:\Data\', while 'C:/Data/' gains a backslash and becomes 'C:/Data/\'.
                if (sPath.EndsWith(sDirSeparator, StringComparison.InvariantCultureIgnoreCase))
                {
                    sFolderWithDirectorySeparator = sPath;
                }
                else
                {
                    sFolderWithDirectorySeparator = sPath + sDirSeparator;
                }
            }
            catch(Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(sTheMessage);
            }

            return sFolderWithDirectorySeparator;
        }

        /// <summary>
        /// Builds the path of a new text file for this model's output in the
        /// OutputToFilesFolderName folder under xModel.OnLinePath. It first prunes older output
        /// files there and creates the folder when needed. The name is a time-based prefix from
        /// AOLTime, a blank, the model file name without its extension, that extension with its dot
        /// turned into an underscore, and then .txt. Example: a model named Plant.bkp gives
        /// '&lt;prefix&gt; Plant_bkp.txt'. No file is created at that path here.
        /// </summary>
        public static string GetOutputFilePathName(IEngModel xModel, out string sOutputToFilesFolderPathName, 
            out string sOutFilePathName)
        {
            string sTheMessage = "";
            sOutputToFilesFolderPathName = "";
            sOutFilePathName = "";
            try
            {
                sOutputToFilesFolderPathName = Path.Combine(xModel.OnLinePath, AOLConstants.OutputToFilesFolderName);
                // Pruning runs before the new name is built, and if it fails the method returns
                // with sOutFilePathName still empty.
                sTheMessage = FileFolderUtils.DeleteOldOutputFiles(xModel);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                if (!Directory.Exists(sOutputToFilesFolderPathName))
                {
                    Directory.CreateDirectory(sOutputToFilesFolderPathName);
                }
                // Path.GetExtension keeps the dot, which Replace turns into an underscore so the
                // model's extension survives inside the name. A model name without an extension
                // adds nothing here.
                string sFileNameWithoutExt = AOLTime.TimeAsFileFolderNameSuffixWithSeparator("_") +
                    " " + Path.GetFileNameWithoutExtension(xModel.ModelName) +
                    Path.GetExtension(xModel.ModelName).Replace(".", "_") + ".txt";
                sOutFilePathName = Path.Combine(sOutputToFilesFolderPathName, sFileNameWithoutExt);
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Returns the file's last write time in local time, formatted by DateTime.ToString under
        /// the current culture, so the text differs between machines with different regional
        /// settings. A missing file returns a message and leaves sModifiedTime empty.
        /// </summary>
        public static string GetModifiedTime(string sFilePathName, out string sModifiedTime)
        {
            string sTheInfo = "";
            sModifiedTime = "";
            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sTheInfo = string.Format(Properties.Resources.FileDoesNotExist, sFilePathName);
                    return sTheInfo;
                }
                sModifiedTime = File.GetLastWriteTime(sFilePathName).ToString();
            }
            catch (Exception ex)
            {
                sTheInfo = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheInfo != "")
            {
                sTheInfo += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheInfo;
        }

        /// <summary>
        /// Deletes .txt files in the model's output folder whose names start with eight digits, an
        /// underscore, nine digits and a blank, and skips files written recently. A missing folder
        /// is not an error.
        /// </summary>
        public static string DeleteOldOutputFiles(IEngModel xModel)
        {
            string sTheMessage = "";
            string sFolder;
            double iElapsedSecsBeforeThisFileIsDeletedFromFolder = 2.0;
            try
            {
                double dLastWriteTime;
                string sPattern = "^\\d{8}_\\d{9} ";
                // Times are compared as OLE Automation dates, whose unit is one day, so the 2.0
                // threshold keeps every file whose last write is under two days old. Example: a
                // file written 36 hours ago gives a difference of 1.5 and is kept.
                double dNow = DateTime.Now.ToOADate();
                sFolder = Path.Combine(xModel.OnLinePath, AOLConstants.OutputToFilesFolderName);
                if (!Directory.Exists(sFolder))
                {
                    return sTheMessage;
                }
                DirectoryInfo dirInfo = new DirectoryInfo(sFolder);
                FileInfo[] fInfo = dirInfo.GetFiles();
                foreach (FileInfo file in fInfo)
                {
                    // A file that cannot be read or deleted is skipped by the empty catch, so one
                    // locked file does not stop the rest and never produces a message.
                    try
                    {
                        dLastWriteTime = file.LastWriteTime.ToOADate();
                        if ((dNow - dLastWriteTime) < iElapsedSecsBeforeThisFileIsDeletedFromFolder)
                        {
                            continue;
                        }
                        // Other files in the folder, including .txt files without the digit
                        // prefix, are left alone.
                        if (file.Name.EndsWith(".txt", StringComparison.InvariantCultureIgnoreCase) &&
                            Regex.IsMatch(file.Name, sPattern, RegexOptions.None))
                        {
                            file.Delete();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage.Length > 0)
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Builds the path of the RawDataFromExcel_and_NoSSD text file in RawDataFolder under
        /// AppContentBase.ProjectTopDir without checking that the file exists. A message comes back
        /// only if Path.Combine throws, for example on a null part.
        /// </summary>
        public static string Get_RawDataFromExcel_and_NoSSD_FilePathName(out string sRawDataFromExcel_and_NoSSD_FilePathName)
        {
            string sTheMessage = "";
            sRawDataFromExcel_and_NoSSD_FilePathName = "";
            try
            {
                sRawDataFromExcel_and_NoSSD_FilePathName = Path.Combine(AppContentBase.ProjectTopDir, AOLConstants.RawDataFolder, AOLConstants.RawDataFromExcel_and_NoSSD_txtFileName);
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Deletes the RawDataFromExcel_and_NoSSD file only when that file exists and the
        /// tag-values subfolder used by Excel also exists and holds no .txt file. If the subfolder
        /// is missing, the file is kept.
        /// </summary>
        public static string DeleteRawDataFromExcel_and_NoSSD_FileIfNoRawDataFileLeft()
        {
            string sTheMessage = "";
            string sRawDataFromExcel_and_NoSSD_FilePathName, sRawDataFolder;
            int iMaxRetry = 30;
            try
            {
                sTheMessage = Get_RawDataFromExcel_and_NoSSD_FilePathName(out sRawDataFromExcel_and_NoSSD_FilePathName);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                if (!File.Exists(sRawDataFromExcel_and_NoSSD_FilePathName))
                {
                    return sTheMessage;
                }
                sRawDataFolder = Path.Combine(AppContentBase.ProjectTopDir, AOLConstants.RawDataFolder, AOLConstants.TagValuesSubFolderUsedByExcel);
                if (!Directory.Exists(sRawDataFolder))
                {
                    return sTheMessage;
                }

                DirectoryInfo dirInfo = new DirectoryInfo(sRawDataFolder);
                // Only the top level of the subfolder is searched, and files with any other
                // extension do not block the deletion.
                FileInfo[] fInfoArr = dirInfo.GetFiles("*.txt");
                if (fInfoArr.Length != 0)
                {
                    return sTheMessage;
                }
                File.Delete(sRawDataFromExcel_and_NoSSD_FilePathName);
                int n = 0;
                // On Windows a deleted file can stay visible while another handle still has it
                // open, so the loop polls until it is gone. n counts the checks that still find
                // the file, and the 31st such check exceeds iMaxRetry and returns
                // CannotConfirmDeletionOfFile. That allows at most 30 sleeps of 200 ms, about 6
                // seconds.
                do
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_FilePathName))
                    {
                        n = n + 1;
                        if (n > iMaxRetry)
                        {
                            sTheMessage = string.Format(Properties.Resources.CannotConfirmDeletionOfFile,
                                sRawDataFromExcel_and_NoSSD_FilePathName);
                            return sTheMessage;
                        }
                        Thread.Sleep(200);
                    }
                } while(File.Exists(sRawDataFromExcel_and_NoSSD_FilePathName));
            }
            catch(Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }


        /// <summary>
        /// Writes the two header lines 'AveragePeriodInHours:&lt;value&gt;' and
        /// 'IntervalInDays:&lt;value&gt;' in en-US format, separated by CRLF with no trailing
        /// newline, in UTF-16 through PutFileContentWithEncoding. Example: 1.5 and 7 give
        /// 'AveragePeriodInHours:1.5' and 'IntervalInDays:7'.
        /// AveragePeriodIntervalEndDateTimeListFromFile reads these lines back.
        /// </summary>
        public static string AveragePeriodIntervalToFile(string sFilePathName, double dAveragePeriodInHours, double dIntervalInDays)
        {
            string sTheMessage = "";
            try
            {
                List<string> lstLines = new List<string>();
                lstLines.Add("AveragePeriodInHours:" + dAveragePeriodInHours.ToString(AOLConstants.Culture_enUS));
                lstLines.Add("IntervalInDays:" + dIntervalInDays.ToString(AOLConstants.Culture_enUS));
                string sFileContent = String.Join(AOLConstants.StringCRLF, lstLines);
                sTheMessage = FileFolderUtils.PutFileContentWithEncoding(sFilePathName, Encoding.Unicode, sFileContent);
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Appends the end times as CRLF-separated lines after the existing content. The leading
        /// CRLF puts the first new entry on its own line, since AveragePeriodIntervalToFile leaves
        /// no trailing newline. A null or empty list returns at once and writes nothing.
        /// </summary>
        public static string AppendEndDateTimeListToFile(string sFilePathName, List<string> lstEndDateTime)
        {
            string sTheMessage = "";
            try
            {
                if (lstEndDateTime == null)
                {
                    return sTheMessage;
                }
                if (lstEndDateTime.Count == 0)
                {
                    return sTheMessage;
                }
                string str = AOLConstants.StringCRLF + String.Join(AOLConstants.StringCRLF, lstEndDateTime);
                // UTF-16 matches the encoding used to write and read this file, and
                // File.AppendAllText creates the file when it is absent.
                File.AppendAllText(sFilePathName, str, Encoding.Unicode);

            }
            catch(Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Reads the file written by AveragePeriodIntervalToFile and AppendEndDateTimeListToFile.
        /// The first two non-empty lines give the average period and the interval, and each later
        /// line must parse as a DateTime. A key missing from those two lines leaves its out value
        /// at Constants.RMiss. A bad number or date returns a message, and the dates before the bad
        /// line stay in lstEndDateTime, which is never null.
        /// </summary>
        public static string AveragePeriodIntervalEndDateTimeListFromFile(string sFilePathName,
            out double dAveragePeriodInHours, out double dIntervalInDays,
            out List<DateTime> lstEndDateTime)
        {
            string sTheMessage = "";
            dAveragePeriodInHours = Constants.RMiss;
            dIntervalInDays = Constants.RMiss;
            lstEndDateTime = new List<DateTime>();
            try
            {
                if (string.IsNullOrWhiteSpace(sFilePathName))
                {
                    sTheMessage = Properties.Resources.BlankFileNameEncountered;
                    return sTheMessage;
                }
                if (!File.Exists(sFilePathName))
                {
                    sTheMessage = string.Format(Properties.Resources.FileDoesNotExist, sFilePathName);
                    return sTheMessage;
                }
                string sFileContent;
                // This GetFileContentWithEncoding overload takes the encoding first and returns a
                // message string, unlike the bool-returning overload used for the input file
                // above.
                sTheMessage = FileFolderUtils.GetFileContentWithEncoding(Encoding.Unicode, sFilePathName,
                    out sFileContent);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }

                if (string.IsNullOrWhiteSpace(sFileContent))
                {
                    sTheMessage = Properties.Resources.ReturnedFileContentIsBlank;
                    return sTheMessage;
                }

                // RemoveEmptyEntries drops blank lines, so the two header lines are the first two
                // non-empty lines, not physical lines one and two.
                string[] sarrLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if(sarrLines.Length<2)
                {
                    sTheMessage = string.Format(Properties.Resources.FileMustContainAtLeast2Lines, sFilePathName);
                    return sTheMessage;
                }
                double dVal;
                string sline, sLineValue;
                for(int i=0;i<2;i++)
                {
                    sline = sarrLines[i];
                    if (string.IsNullOrWhiteSpace(sline))
                    {
                        continue;
                    }
                    sLineValue = "";
                    // Both keys are tested on both lines, so either order is accepted, and a line
                    // with neither key is skipped without error.
                    if (sline.StartsWith("AveragePeriodInHours:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sLineValue = sline.Replace("AveragePeriodInHours:", "");
                        if(!double.TryParse(sLineValue, NumberStyles.Any, AOLConstants.Culture_enUS, out dVal))
                        {
                            sTheMessage = string.Format(Properties.Resources.StringCannotBeParsedAsADouble, sLineValue);
                            return sTheMessage;
                        }
                        dAveragePeriodInHours = dVal;
                    }
                    else if (sline.StartsWith("IntervalInDays:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sLineValue = sline.Replace("IntervalInDays:", "");
                        if (!double.TryParse(sLineValue, NumberStyles.Any, AOLConstants.Culture_enUS, out dVal))
                        {
                            sTheMessage = string.Format(Properties.Resources.StringCannotBeParsedAsADouble, sLineValue);
                            return sTheMessage;
                        }
                        dIntervalInDays = dVal;
                    }
                }
                // A file holding only the two header lines is valid and returns an empty date
                // list.
                if(sarrLines.Length<3)
                {
                    return sTheMessage;
                }
                string strTime;
                DateTime dt;
                for(int i=2; i<sarrLines.Length; i++)
                {
                    strTime = sarrLines[i];
                    if(string.IsNullOrWhiteSpace(strTime))
                    {
                        continue;
                    }
                    // This overload takes AOLTime.RawdataDTFormat as an IFormatProvider, which
                    // sets culture conventions rather than one exact pattern. Each date line must
                    // parse under it.
                    if(!DateTime.TryParse(strTime, AOLTime.RawdataDTFormat,
                        DateTimeStyles.None, out dt))
                    {
                        sTheMessage = string.Format(Properties.Resources.StartTimeCannotBeParsedAsDateTime,
                            strTime);
                        return sTheMessage;
                    }
                    lstEndDateTime.Add(dt);
                }
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// This routine is the same across all C#-based applications.
        /// Therefote it is under WelraRel.
        /// The routine gets called in SolveM() and DynamicSimulation().
        /// </summary>
        /// <returns></returns>
        public static string SynchWithTimeStampsOnplot()
        {
            string sTheMessage = "";
            try
            {
                string sRawDataFromExcel_and_NoSSD_txt_FilePathName;
                sTheMessage = FileFolderUtils.Get_RawDataFromExcel_and_NoSSD_FilePathName(out sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                bool bHasRawData;
                // The bHasRawData result is not passed on, so callers of this overload learn only
                // about errors.
                sTheMessage = SynchWithTimeStampsOnplot(sRawDataFromExcel_and_NoSSD_txt_FilePathName, out bHasRawData);
            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }

        /// <summary>
        /// Keeps in the RawDataFromExcel_and_NoSSD file only the 2 default rows and the rows whose tag
        /// is listed in TimeStampsOnplot.txt. The file is deleted when no raw data is left.
        /// 
        /// You can think it as a final catch to determine whether to do a simulation.
        /// </summary>
        /// <returns></returns>
        public static string SynchWithTimeStampsOnplot(string sRawDataFromExcel_and_NoSSD_txt_FilePathName, out bool bHasRawData)
        {
            string sTheMessage = "";
            // bHasRawData starts true and is set false only where the raw-data file is deleted. A
            // missing raw-data file, an error return or an exception therefore still reports true.
            bHasRawData = true;
            try
            {
                if (!File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                {
                    return sTheMessage;
                }
                string sPathFileName = Path.Combine(AppContentBase.ProjectTopDir, AOLConstants.RawDataFolder,
                    AOLConstants.TimeStampsOnplotTxtFileName);
                // Without a TimeStampsOnplot file no tag can qualify, so the raw-data file is
                // removed outright.
                if (!File.Exists(sPathFileName))
                {
                    if(File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                string sstr;
                sTheMessage = FileFolderUtils.GetFileContent(out sstr, sPathFileName);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                sstr = sstr.Trim();
                if (string.IsNullOrWhiteSpace(sstr))
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                string[] sarr = sstr.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if (sarr == null)
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }
                if (sarr.Length == 0)
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                string[] sarr0;
                string sline;
                HashSet<string> hsetTags = new HashSet<string>();
                // Each non-blank line must have exactly two tab-separated fields. The trimmed
                // first field is collected as a tag and the second is not used. Trim also removes
                // a trailing tab, so a line with an empty second field has one field and is
                // rejected. One malformed line ends the method with the raw-data file unchanged.
                // Example: 'T1<tab>a' and 'T2<tab>b' give the tags T1 and T2.
                for (int i = 0; i < sarr.Length; i++)
                {
                    sline = sarr[i].Trim();
                    if (!string.IsNullOrWhiteSpace(sline))
                    {
                        sarr0 = sline.Split(AOLConstants.CharTabArray);
                        if (sarr0.Length != 2)
                        {
                            sTheMessage = string.Format(Properties.Resources.ErroneousLineEncounteredEachLineMustHaveExactlyTwoFields,
                                sarr[i]);
                            return sTheMessage;
                        }
                        hsetTags.Add(sarr0[0].Trim());
                    }
                }

                sTheMessage = FileFolderUtils.GetFileContent(out sstr, sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                if (sTheMessage != "")
                {
                    return sTheMessage;
                }
                sstr = sstr.Trim();
                if (string.IsNullOrWhiteSpace(sstr))
                {
                    if(File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                sarr = sstr.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                if(sarr == null)
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                // Two or fewer non-empty lines means only the two default rows are present, so the
                // file counts as holding no raw data and is deleted.
                if (sarr.Length <= 2)
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }
                List<string> lstLineToPrint = new List<string>();
                // Add the 2 default rows to lstLineToPrint.
                lstLineToPrint.Add(sarr[0]); 
                lstLineToPrint.Add(sarr[1]);

                bool bRemoveExected = false;
                // A row is kept only when its whole trimmed text equals a collected tag. Example:
                // with tags T1 and T2, the rows header1, header2, T1 and T3 keep header1, header2
                // and T1, and the file is rewritten with those three lines.
                for (int i = 2; i < sarr.Length; i++)
                {
                    sline = sarr[i].Trim();
                    if(hsetTags.Contains(sline))
                    {
                        lstLineToPrint.Add(sarr[i]);
                    }
                    else
                    {
                        bRemoveExected=true;
                    }
                }
                // When every row was kept, the file is left exactly as it was, with no rewrite
                // that could change its line endings or encoding.
                if(bRemoveExected == false)
                {
                    return sTheMessage;
                }

                // Stop printing and return when there is nothing extra other than the 2 default rows.
                if (lstLineToPrint.Count == 2)
                {
                    if (File.Exists(sRawDataFromExcel_and_NoSSD_txt_FilePathName))
                    {
                        File.Delete(sRawDataFromExcel_and_NoSSD_txt_FilePathName);
                    }
                    bHasRawData = false;
                    return sTheMessage;
                }

                // Rows are rejoined with CRLF, without the blank lines the split removed, and
                // written in UTF-16.
                sstr = String.Join(AOLConstants.StringCRLF, lstLineToPrint);

                sTheMessage = FileFolderUtils.PutFileContentWithEncoding(sRawDataFromExcel_and_NoSSD_txt_FilePathName, Encoding.Unicode, sstr);

            }
            catch (Exception ex)
            {
                sTheMessage = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (sTheMessage != "")
            {
                sTheMessage += AOLConstants.StringCRLF +
                    "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sTheMessage;
        }
    }
}
