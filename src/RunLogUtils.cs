/*
 * Reads per-client run logs and groups the parsed records into dictionaries keyed by upper-cased
 * model name. GetRunLog reads RunLog_<client>.log and, if present, RunLog_<client>.bak from a
 * model folder, parses each with the blank-line-separated ParseRunLog overload, and merges the
 * records whose Client matches, backup records first. GetRunLogFromOutputToFiles instead reads
 * every .txt file under OnLine/OutputToFiles, one record per file, through the single-record
 * ParseRunLog overload. Both parsers share ParseTimeStampModelNameLine for header lines and
 * ParseVariableTagInfoLine for variable lines, and they build RunLog and RunLogVariableTagInfo
 * objects. Every method reports failure through a returned message string, which is empty on
 * success and has the routine name appended otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WelraRel
{
    /// <summary>
    /// Holds only static methods and no fields, so each call reads the files afresh and keeps
    /// nothing between calls.
    /// </summary>
    public class RunLogUtils
    {
        //获取某个模型执行的runlog
        public static string GetRunLog(string sModelPath, string sClientID, out Dictionary<string, List<RunLog>> dicModelNameURunLog)
        {
            // The current log is read and parsed first, so if that read or parse returns an error,
            // the method returns before it looks at the backup. A missing backup file is not an
            // error.
            var sErr = string.Empty;
            dicModelNameURunLog = new Dictionary<string, List<RunLog>>();
            try
            {
                // A null or empty client id falls back to "0". That value is used both in the file
                // names and as the Client text that every record must match.
                if (string.IsNullOrEmpty(sClientID))
                {
                    sClientID = "0";
                }
                // With client "3", the files are RunLog_3.log and RunLog_3.bak in sModelPath.
                var sRunLogFileName = string.Format(@"RunLog_{0}.log", sClientID );
                var sBackupRunLogFileName = string.Format(@"RunLog_{0}.bak", sClientID);

                var sRunLogFilePath = Path.Combine( sModelPath, sRunLogFileName );
                var sBackupRunLogFilePath = Path.Combine(sModelPath, sBackupRunLogFileName);

                string sRunLog;
                sErr = FileFolderUtils.GetFileContent(out sRunLog, sRunLogFilePath);
                if(sErr != "")
                {
                    goto outF;
                }
                // Keys from ParseRunLog are already upper-cased, so the merges below join backup
                // and current records of the same model whatever its letter case in the log.
                Dictionary<string, List<RunLog>> dicModelNameRunLog;
                sErr = ParseRunLog(sRunLog, out dicModelNameRunLog);
                if(sErr != "")
                {
                    goto outF;
                }
                //RunLog.bak文件
                if(File.Exists(sBackupRunLogFilePath))
                {
                    string sBackupRunLog;
                    sErr = FileFolderUtils.GetFileContent(out sBackupRunLog, sBackupRunLogFilePath);
                    if (sErr != "")
                    {
                        goto outF;
                    }
                    Dictionary<string, List<RunLog>> dicBackupModelNameRunLog ;
                    sErr = ParseRunLog(sBackupRunLog, out dicBackupModelNameRunLog);
                    if(sErr != "")
                    {
                        goto outF;
                    }

                    // Only records whose Client text equals the requested id are kept, compared
                    // exactly and case-sensitively. A model whose records all belong to other
                    // clients still gets an entry with an empty list.
                    if(dicBackupModelNameRunLog.Keys.Count > 0)
                    {
                        foreach(var sModeName in dicBackupModelNameRunLog.Keys)
                        {
                            if (dicModelNameURunLog.ContainsKey(sModeName))
                            {
                                dicModelNameURunLog[sModeName].AddRange(
                                    dicBackupModelNameRunLog[sModeName].Where(l => l.Client.Equals(sClientID)));
                            }
                            else
                            {
                                dicModelNameURunLog.Add(sModeName, 
                                    dicBackupModelNameRunLog[sModeName].Where(l => l.Client.Equals(sClientID)).ToList());
                            }
                        }
                    }
                }
                // Current-log records are appended after the backup ones, so each list holds
                // backup records first and then current ones, each in file order.
                if(dicModelNameRunLog.Keys.Count > 0)
                {
                    foreach (var sModeName in dicModelNameRunLog.Keys)
                    {
                        if (dicModelNameURunLog.ContainsKey(sModeName))
                        {
                            dicModelNameURunLog[sModeName].AddRange(
                                dicModelNameRunLog[sModeName].Where(l => l.Client.Equals(sClientID)));
                        }
                        else
                        {
                            dicModelNameURunLog.Add(sModeName,
                                dicModelNameRunLog[sModeName].Where(l => l.Client.Equals(sClientID)).ToList());
                        }
                    }
                }
            }
            catch(Exception e)
            {
                sErr = e.Message;
            }

        // Every exit passes here, whether by goto, by the catch or by normal flow, so any
        // non-empty error gets the routine name appended.
        outF:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Builds records from blocks laid out as an empty line, a header such as "&lt;time&gt;
        /// Client 3 Running Mix1", optionally an "Input Variables" line with its variable lines,
        /// and optionally an "Output Variables" line with its variable lines. That example header
        /// is stored under key MIX1.
        /// </summary>
        private static string ParseRunLog(string sRunLogContent, out Dictionary<string,List<RunLog>> dicModelNameURunLog)
        {
            var sErr = string.Empty;
            dicModelNameURunLog = new Dictionary<string, List<RunLog>>();
            try
            {
                // StringSplitOptions.None keeps the empty lines, because a header is recognised
                // only on the line directly after an empty one. Removing them would leave no
                // header detectable.
                var arrRunLog = sRunLogContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                string[] arrWord;
                var i = 0;
                while (i < arrRunLog.Length)
                {
                    if (string.IsNullOrEmpty(arrRunLog[i]))
                    {
                        i++;
                        if (i >= arrRunLog.Length)
                        {
                            break;
                        }
                        RunLog runLog;
                        // If the line after an empty line is not a header, that line is passed
                        // over and scanning resumes on the line after it.
                        if (Regex.IsMatch(arrRunLog[i], ".*Client.*Running.*"))
                        {
                            // The regex only needs "Client" followed later by "Running", while the
                            // header parser needs both words with a trailing space. A line that
                            // matches here but lacks those spaces ends the whole parse with an
                            // error.
                            sErr = ParseTimeStampModelNameLine(arrRunLog[i], out arrWord);
                            if (sErr != "")
                            {
                                goto outF;
                            }
                            // RunLog takes model, client and timestamp, the reverse of the order
                            // the header parser returns them. A timestamp that DateTime.Parse
                            // cannot read throws, and the catch below ends the parse.
                            runLog = new RunLog(arrWord[2], arrWord[1], arrWord[0]);
                        }
                        else
                        {
                            i++;
                            continue;
                        }
                        i++;
                        // A header on the last line is dropped, because this break leaves the loop
                        // before the record is added to the dictionary.
                        if (i >= arrRunLog.Length)
                        {
                            break;
                        }
                        if (arrRunLog[i].StartsWith(@"Input Variables"))
                        {
                            i++;
                            // Input lines run until an "Output Variables" line, an empty line or
                            // the end of the text. Each line must have five fields, or the parse
                            // stops with an error.
                            while (i < arrRunLog.Length && !arrRunLog[i].StartsWith(@"Output Variables") && !string.IsNullOrEmpty(arrRunLog[i]))
                            {
                                sErr = ParseVariableTagInfoLine(arrRunLog[i], out arrWord);
                                if (sErr != "")
                                {
                                    goto outF;
                                }
                                var varTagInfo = new RunLogVariableTagInfo();
                                varTagInfo.VariableName = arrWord[0];
                                double dDefaultValue = -9999;
                                double.TryParse(arrWord[1], out dDefaultValue);
                                varTagInfo.Value = dDefaultValue;
                                varTagInfo.PhysicalType = arrWord[2];
                                varTagInfo.Units = arrWord[3];
                                varTagInfo.TagName = arrWord[4];
                                runLog.InputVariableList.Add(varTagInfo);
                                i++;
                            }
                        }
                        // If the input block ran to the end of the file, i now equals the array
                        // length, so the bound is checked first and the record is still kept.
                        if (i < arrRunLog.Length && arrRunLog[i].StartsWith(@"Output Variables"))
                        {
                            i++;
                            // Output lines run until the next empty line. That line is left
                            // unconsumed so the outer loop can treat it as the separator before
                            // another header.
                            while (i < arrRunLog.Length && !string.IsNullOrEmpty(arrRunLog[i]))
                            {
                                sErr = ParseVariableTagInfoLine(arrRunLog[i], out arrWord);
                                if (sErr != "")
                                {
                                    goto outF;
                                }
                                var varTagInfo = new RunLogVariableTagInfo();
                                varTagInfo.VariableName = arrWord[0];
                                double dDefaultValue = -9999;
                                double.TryParse(arrWord[1], out dDefaultValue);
                                varTagInfo.Value = dDefaultValue;
                                varTagInfo.PhysicalType = arrWord[2];
                                varTagInfo.Units = arrWord[3];
                                varTagInfo.TagName = arrWord[4];
                                runLog.OutputVariableList.Add(varTagInfo);
                                i++;
                            }
                        }
                        // A header followed by neither block still yields a record with empty
                        // lists. Upper-casing makes "Mix1" and "MIX1" share one list.
                        if (!dicModelNameURunLog.ContainsKey(runLog.ModelName.ToUpper()))
                        {
                            dicModelNameURunLog.Add(runLog.ModelName.ToUpper(), new List<RunLog>());
                        }
                        dicModelNameURunLog[runLog.ModelName.ToUpper()].Add(runLog);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                // The catch falls through to outF, so records added before the failure stay in the
                // output dictionary even though an error is returned.
                sErr = e.Message;
            }

            outF:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Splits a header into the text before the first "Client ", the text between that and the
        /// first "Running ", and the rest. For "&lt;time&gt; Client 3 Running Mix1" the words are
        /// "&lt;time&gt;", "3" and "Mix1". If either marker with its space is missing, or "Running
        /// " comes first, Substring gets a negative index or length, and the exception message
        /// becomes the returned error.
        /// </summary>
        private static string ParseTimeStampModelNameLine(string strLine, out string[] arrWord)
        {
            var sErr = string.Empty;
            arrWord = new string[3];
            try
            {
                var index = strLine.IndexOf(@"Client ");
                arrWord[0] = strLine.Substring(0, index).Trim();
                var index1 = strLine.IndexOf(@"Running ");
                arrWord[1] = strLine.Substring(index + "Client".Length, index1 - (index + "Client".Length)).Trim();
                arrWord[2] = strLine.Substring(index1 + "Running".Length).Trim();
            }
            catch (Exception e)
            {
                sErr = e.Message;
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Splits a variable line into five fields: four space-delimited tokens, then all remaining
        /// text as the tag name, which may itself contain spaces. "Temp 12.5 Temperature degC Tag
        /// A" gives Temp, 12.5, Temperature, degC and "Tag A". With fewer than five tokens, IndexOf
        /// returns -1 and Substring throws, and the message is returned. Tabs do not act as
        /// separators.
        /// </summary>
        private static string ParseVariableTagInfoLine(string strLine, out string[] arrWord)
        {
            var sErr = string.Empty;
            arrWord = new string[5];
            try
            {
                var index = strLine.IndexOf(@" ");
                arrWord[0] = strLine.Substring(0, index).Trim();
                // index1 to index4 hold the remaining text, not positions. TrimStart on each makes
                // a run of spaces count as one separator.
                var index1 = strLine.Substring(index).TrimStart();
                index = index1.IndexOf(@" ");
                arrWord[1] = index1.Substring(0, index).Trim();
                var index2 = index1.Substring(index).TrimStart();
                index = index2.IndexOf(@" ");
                arrWord[2] = index2.Substring(0, index).Trim();
                var index3 = index2.Substring(index).TrimStart();
                index = index3.IndexOf(@" ");
                arrWord[3] = index3.Substring(0, index).Trim();
                var index4 = index3.Substring(index).TrimStart();
                arrWord[4] = index4.Trim();
            }
            catch(Exception e)
            {
                sErr = e.Message;
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        //从OutputToFiles目录获取runlog
        public static string GetRunLogFromOutputToFiles(string sModelPath, string sClientID, out Dictionary<string, List<RunLog>> dicModelNameURunLog)
        {
            // Reads every .txt file in OnLine/OutputToFiles under the model folder, each giving at
            // most one record, in sorted file-name order, so each model's list follows that order.
            // An empty file list returns no error and an empty dictionary. A read or parse error
            // in any file stops the loop, and the records gathered so far are left in the
            // dictionary.
            var sErr = string.Empty;
            dicModelNameURunLog = new Dictionary<string, List<RunLog>>();
            try
            {
                if (string.IsNullOrEmpty(sClientID))
                {
                    sClientID = "0";
                }
                var sOutputToFilesPath = Path.Combine(sModelPath, "OnLine", "OutputToFiles");
                string sFileList;
                sErr = FileFolderUtils.GetFileList(sOutputToFilesPath, ".txt", out sFileList);
                if(sErr != "")
                {
                    goto outF;
                }
                if(string.IsNullOrEmpty(sFileList))
                {
                    goto outF;
                }

                // The file list arrives as one string with names separated by
                // AOLConstants.StringVerticalBar. Sort uses the default string comparer.
                var sArrFile = sFileList.Split(AOLConstants.StringVerticalBar.ToCharArray(), StringSplitOptions.None).ToList();
                sArrFile.Sort();
                foreach(var sFile in sArrFile)
                {
                    var sPath = Path.Combine(sOutputToFilesPath, sFile);
                    string sConternt;
                    sErr = FileFolderUtils.GetFileContent(out sConternt, sPath);
                    if(sErr != "")
                    {
                        goto outF;
                    }
                    RunLog runLog;
                    sErr = ParseRunLog(sConternt, out runLog);
                    if(sErr != "")
                    {
                        goto outF;
                    }
                    // A file with no header line yields null and is skipped without error.
                    if(runLog == null)
                    {
                        continue;
                    }
                    var sModelName = runLog.ModelName.ToUpper();
                    // Records of other clients are dropped. Unlike GetRunLog, no empty list is
                    // created for their model.
                    if(runLog.Client.Equals(sClientID))
                    {
                        if (dicModelNameURunLog.ContainsKey(sModelName))
                        {
                            dicModelNameURunLog[sModelName].Add(runLog);
                        }
                        else
                        {
                            dicModelNameURunLog.Add(sModelName, new List<RunLog>());
                            dicModelNameURunLog[sModelName].Add(runLog);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                sErr = e.Message;
            }

        outF:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// The split removes empty lines here, so a header is recognised on any line, including the
        /// first, and an output block runs to the end of the text. Only one RunLog is returned: if
        /// the outer loop reaches another header, the new record replaces the earlier one. A header
        /// on the last line still yields a record with empty lists, because runLog is assigned
        /// before the end-of-array break.
        /// </summary>
        private static string ParseRunLog(string sRunLogContent, out RunLog runLog)
        {
            var sErr = string.Empty;
            runLog = null;
            try
            {
                var arrRunLog = sRunLogContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                string[] arrWord;
                var i = 0;
                while (i < arrRunLog.Length)
                {
                    if (!string.IsNullOrEmpty(arrRunLog[i]))
                    {
                        if (Regex.IsMatch(arrRunLog[i], ".*Client.*Running.*"))
                        {
                            sErr = ParseTimeStampModelNameLine(arrRunLog[i], out arrWord);
                            if (sErr != "")
                            {
                                goto outF;
                            }
                            runLog = new RunLog(arrWord[2], arrWord[1], arrWord[0]);
                        }
                        else
                        {
                            i++;
                            continue;
                        }
                        i++;
                        if (i >= arrRunLog.Length)
                        {
                            break;
                        }
                        if (arrRunLog[i].StartsWith(@"Input Variables"))
                        {
                            i++;
                            while (i < arrRunLog.Length && !arrRunLog[i].StartsWith(@"Output Variables") && !string.IsNullOrEmpty(arrRunLog[i]))
                            {
                                sErr = ParseVariableTagInfoLine(arrRunLog[i], out arrWord);
                                if (sErr != "")
                                {
                                    goto outF;
                                }
                                var varTagInfo = new RunLogVariableTagInfo();
                                varTagInfo.VariableName = arrWord[0];
                                double dDefaultValue = -9999;
                                double.TryParse(arrWord[1], out dDefaultValue);
                                varTagInfo.Value = dDefaultValue;
                                varTagInfo.PhysicalType = arrWord[2];
                                varTagInfo.Units = arrWord[3];
                                varTagInfo.TagName = arrWord[4];
                                runLog.InputVariableList.Add(varTagInfo);
                                i++;
                            }
                        }
                        // If there is no "Output Variables" line after the inputs, i equals the
                        // array length here, so the bound is checked first and the record is kept.
                        if (i < arrRunLog.Length && arrRunLog[i].StartsWith(@"Output Variables"))
                        {
                            i++;
                            while (i < arrRunLog.Length && !string.IsNullOrEmpty(arrRunLog[i]))
                            {
                                sErr = ParseVariableTagInfoLine(arrRunLog[i], out arrWord);
                                if (sErr != "")
                                {
                                    goto outF;
                                }
                                var varTagInfo = new RunLogVariableTagInfo();
                                varTagInfo.VariableName = arrWord[0];
                                double dDefaultValue = -9999;
                                double.TryParse(arrWord[1], out dDefaultValue);
                                varTagInfo.Value = dDefaultValue;
                                varTagInfo.PhysicalType = arrWord[2];
                                varTagInfo.Units = arrWord[3];
                                varTagInfo.TagName = arrWord[4];
                                runLog.OutputVariableList.Add(varTagInfo);
                                i++;
                            }
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                sErr = e.Message;
            }

        outF:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }
    }

    /// <summary>
    /// One parsed run: the model, client and timestamp from its header, plus the input and output
    /// variables listed under it. Both constructors create the two lists, so neither is null after
    /// construction.
    /// </summary>
    public class RunLog
    {
        public string ModelName { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Client { get; set; }

        public List<RunLogVariableTagInfo> InputVariableList;
        public List<RunLogVariableTagInfo> OutputVariableList;

        public RunLog()
        {
            InputVariableList = new List<RunLogVariableTagInfo>();
            OutputVariableList = new List<RunLogVariableTagInfo>();
        }

        /// <summary>
        /// Arguments come in model, client, timestamp order. DateTime.Parse uses the current
        /// culture and throws FormatException on unreadable text, which the callers' catch blocks
        /// turn into their error string.
        /// </summary>
        public RunLog(string sModelName, string sClient, string strTimeStamp)
        {
            ModelName = sModelName;
            Client = sClient;
            TimeStamp = DateTime.Parse(strTimeStamp);

            InputVariableList = new List<RunLogVariableTagInfo>();
            OutputVariableList = new List<RunLogVariableTagInfo>();
        }
    }

    /// <summary>
    /// One variable line of a run log. Its columns appear in the log in the order name, value,
    /// physical type, units, tag name; Value holds the parsed number.
    /// </summary>
    public class RunLogVariableTagInfo
    {
        public string VariableName { get; set; }
        public string TagName { get; set; }
        public double Value { get; set; }
        public string PhysicalType { get; set; }
        public string Units { get; set; }
    }
}
