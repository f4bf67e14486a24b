/*
 * Provides two static operations for the COM wrappers. The first converts a plant-data Excel
 * workbook into an .xlsm template. The second fetches per-tag averaged history from process-data
 * sources into rectangular arrays. Both return an empty string on success; on failure they jump to
 * a FuncExit label that appends the routine name to the message. GetTagAverageValues groups tags
 * by data source, checks each tag with IsValidTagname and requests history in batches, then maps
 * results back to the caller's tag order through a parallel index list. TimeTraceUtils keeps
 * static stopwatches and one log buffer shared by every caller, and needs StartTracing, then any
 * WriteLine calls, then StopTracing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Data.SqlClient;
using System.Diagnostics;
using WelraRel.BaseClasses;

namespace WelraRel
{
    /// <summary>
    /// Holds only static methods and no instance state; the COM wrapper calls it directly.
    /// </summary>
    class AOLExcelUtils
    {
        /// <summary>
        /// Validates the paths, orientations and misc key/value pairs, then reads the input with
        /// one Excel helper, unloads it, and writes the result with a second helper. The misc
        /// output arrays and sMessage are never filled here, so callers always receive null outputs
        /// and an empty message.
        /// </summary>
        public static string ParseDataToTemplate(string sInputFilePathName, string sOutputFilePathName,
                                                 short iInputOrientation, short iOutputOrientation,
                                                 string[] arrMiscInputKeys, object[] arrMiscInputValues,
                                                 out string[] arrMiscOutputKeys, out object[] arrMiscOutputValues,
                                                 out string sMessage)
        {
            // Empty means success; whatever text is here at FuncExit is returned with the routine
            // name appended.
            string sErrorList = "";

            bool bSuccess = false;
            string sInputDir;
            string sTempOutputFileName;
            string sTempOutputFilePathName;
            string sFinalOutputFileName;
            string sFinalOutputFilePathName;

            string sErrMsg = string.Empty;

            WelraRel.BaseClasses.IAOLExcelHelper theExcelHelper = null;
            ICallBackAgent callBackAgent;

            ExcelDatasets theExcelDatasets;
            Dictionary<int, TagForPlantDataImport> dictImportedTags;
            TemplateTypeEnum templateType;

            Dictionary<string, object> dictMisc;

            string sFirstTagNameLocation = "";
            string sFirstTagDescriptionLocation = "";
            string sFirstUOMLocation = "";
            string sFirstDatasetLocation = "";

            arrMiscOutputKeys = null;
            arrMiscOutputValues = null;
            sMessage = "";

            try
            {
                // Check the file exists
                if (!File.Exists(sInputFilePathName))
                {
                    sErrorList = "The specified input file does not exist. Please provide a full path to the Excel file.";
                    goto FuncExit;
                }
                // The extension is upper-cased before comparing, so ".xlsx" and ".XLSX" both pass,
                // while ".xls" or ".xlsm" input is rejected.
                if (Path.GetExtension(sInputFilePathName).ToUpper() != ".XLSX")
                {
                    sErrorList = "The input file must be an Excel (*.xlsx) file.";
                    goto FuncExit;
                }


                // Despite the variable name, this is the directory of the output path; both the
                // temporary text file and the final workbook are placed there.
                sInputDir = Path.GetDirectoryName(sOutputFilePathName);
                // The temporary name is the input's base name, an underscore, a millisecond
                // timestamp and ".txt". For example, input "Plant.xlsx" gives
                // "Plant_<yyyyMMddHHmmssfff>.txt", so repeated runs get distinct names.
                sTempOutputFileName = Path.GetFileNameWithoutExtension(sInputFilePathName) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
                sTempOutputFilePathName = Path.Combine(sInputDir, sTempOutputFileName);

                // Whatever extension the output path has is replaced by .xlsm, so "Report.xlsx"
                // and "Report" both become "Report.xlsm".
                sFinalOutputFileName = Path.GetFileNameWithoutExtension(sOutputFilePathName) + ".xlsm";
                sFinalOutputFilePathName = Path.Combine(sInputDir, sFinalOutputFileName);

                if (!Directory.Exists(sInputDir))
                {
                    sErrorList = "The specified output directory does not exist.";
                    goto FuncExit;
                }

                // An existing final workbook is refused rather than overwritten.
                if (File.Exists(sFinalOutputFilePathName))
                {                    
                    sErrorList = "The output file already exists.";
                    goto FuncExit;
                }

                // Keys and values are paired by index, so the lengths must match; the COM wrapper
                // substitutes two empty arrays when both are null.
                if (arrMiscInputKeys.Length != arrMiscInputValues.Length)
                {
                    sErrorList = "The misc input key and value arrays have different lengths.";
                    goto FuncExit;
                }

                // Keys are compared case-sensitively, and a repeated key stops the routine before
                // any Excel work.
                dictMisc = new Dictionary<string, object>();
                for (int idx = 0; idx < arrMiscInputKeys.Length; idx++)
                {
                    if (dictMisc.ContainsKey(arrMiscInputKeys[idx]))
                    {
                        sErrorList = "Duplicate key found: " + arrMiscInputKeys[idx];
                        goto FuncExit;
                    }

                    dictMisc.Add(arrMiscInputKeys[idx], arrMiscInputValues[idx]);                    
                }

                // Only four keys are read; other keys are accepted and ignored. A null value
                // counts as not given, and any other value is taken through ToString.
                if (dictMisc.ContainsKey("FirstTagNameLocation") && dictMisc["FirstTagNameLocation"] != null)
                {
                    sFirstTagNameLocation = dictMisc["FirstTagNameLocation"].ToString();
                }

                if (dictMisc.ContainsKey("FirstTagDescriptionLocation") && dictMisc["FirstTagDescriptionLocation"] != null)
                {
                    sFirstTagDescriptionLocation = dictMisc["FirstTagDescriptionLocation"].ToString();
                }

                if (dictMisc.ContainsKey("FirstUOMLocation") && dictMisc["FirstUOMLocation"] != null)
                {
                    sFirstUOMLocation = dictMisc["FirstUOMLocation"].ToString();
                }

                if (dictMisc.ContainsKey("FirstDatasetLocation") && dictMisc["FirstDatasetLocation"] != null)
                {
                    sFirstDatasetLocation = dictMisc["FirstDatasetLocation"].ToString();
                }

                // The tag-name and dataset locations are required; the description and UOM
                // locations may stay empty.
                if (sFirstTagNameLocation == "")
                {
                    sErrorList = "First tag name location must be specified.";
                    goto FuncExit;
                }
                if (sFirstDatasetLocation == "")
                {
                    sErrorList = "First dataset location must be specified";
                    goto FuncExit;
                }

                // Input orientation 1 selects the tag-as-row layout and 2 the time-as-row layout;
                // any other value is rejected here.
                if (iInputOrientation == 1)
                {
                    templateType = TemplateTypeEnum.TagAsRow;
                }
                else if (iInputOrientation == 2)
                {
                    templateType = TemplateTypeEnum.TimeAsRow;
                }
                else
                {
                    sErrorList = "Unexpected input orientation value of (" + iInputOrientation + ")";
                    goto FuncExit;
                }

                // Output orientation is only range-checked here; later it becomes a flag where 2
                // means time-as-row output.
                if (iOutputOrientation != 1 && iOutputOrientation != 2)
                {
                    sErrorList = "Unexpected output orientation value of (" + iOutputOrientation + ")";
                    goto FuncExit;
                }


                // The helper is stored in theExcelHelper straight away so that FuncExit can unload
                // it if reading fails.
                theExcelHelper = new AOLExcelHelper1(sInputFilePathName, "Plant Data");
                callBackAgent = new CallBackAgent();
                callBackAgent.MessageQueue = null;

                // The imported tags and datasets produced by the read are passed unchanged to the
                // write step below.
                sErrorList = theExcelHelper.ReadExcelCustomFormat(callBackAgent, out bSuccess, sFirstTagNameLocation,sFirstTagDescriptionLocation,sFirstUOMLocation, sFirstDatasetLocation, 
                                                                  templateType, out dictImportedTags, out theExcelDatasets);

                if (sErrorList != "")
                {
                    goto FuncExit;
                }

                // The reading helper must be unloaded before theExcelHelper is reassigned, because
                // after that nothing refers to it.
                if (theExcelHelper != null)
                {
                    theExcelHelper.UnloadExcel();
                }

                bool bOutputAsTimeFromRow = iOutputOrientation == 2;

                // The second helper is created with no file or sheet and is used only for writing.
                // ExcelType is set before WriteDataToExcel runs.
                theExcelHelper = new AOLExcelHelper1("", "");
                theExcelHelper.ExcelType = HistDataExcelTypeEnum.Normal;
                sErrorList = theExcelHelper.WriteDataToExcel(callBackAgent, sTempOutputFilePathName, sFinalOutputFilePathName, dictImportedTags, theExcelDatasets, out sErrMsg, bOutputAsTimeFromRow);

                if (sErrorList != "")
                {
                    goto FuncExit;
                }

                if (theExcelHelper != null)
                {
                    theExcelHelper.UnloadExcel();
                }

            }
            catch (Exception ex)
            {
                // The stack trace is kept with the message so the caller can see where the failure
                // happened.
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncExit:

            if (theExcelHelper != null)
            {
                theExcelHelper.UnloadExcel();
            }
            if (sErrorList != "")
            {
                // Produces a suffix such as "Routine=AOLExcelUtils.System.String
                // ParseDataToTemplate(System.String, ...)", because MethodBase.ToString includes
                // the return type and parameter types.
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }


        /// <summary>
        /// Start and end are OLE Automation date doubles, and the interval and average period are
        /// in minutes. Results come back as a timestamp row shared by all tags plus value and
        /// quality matrices indexed [tag, row]. With the ValidateOnly misc key, it only checks
        /// sources and tags, collecting every problem instead of stopping at the first.
        /// </summary>
        public static string GetTagAverageValues(string[] arrTagName, string[] arrDataSource, 
                                                 double dStartDateTime, double dEndDateTime,
                                                 int iAveragePeriod, int iInterval,
                                                 string[] arrMiscInputKeys, object[] arrMiscInputValues,
                                                 out string[] arrDescription, out string[] arrUOM, out string[] arrType, 
                                                 out double[] arrTimeStamp, out double[,] arrValue, out string[,] arrQuality,
                                                 out string[] arrMiscOutputKeys, out object[] arrMiscOutputValues,
                                                 out string sMessage)
        {

            string sErrorList = "";
            string sErrMsg = "";
            int iTotalTags;
            HashSet<string> hsMiscInputKeys;
            List<Tuple<string, string>> lstBulkTagDataSource;
            DateTime dtStart, dtEnd;
            List<Tuple<string, string, List<HistorianValueQuality>>> lstBulkTagHistoryByDataSource;
            List<int> lstBulkTagIndex = new List<int>();

            ProcessDataHelperBase theProcessData = null;
            DateTime dtFirstDataTime = DateTime.MinValue;
            
            DateTime dtRunningTime;
            string sDataSource;
            Dictionary<string, List<int>> dictDataSourceAndRelativeTag;
            List<int> lstRelativeTags;
            int iGroupSize;
            int iTotalGroups;
            
            int iIterations = 1;
            bool bIsConnected = false;
            string sTagName;
            BrowserTagsRequest browserTagsRequest;
            BrowserTagsResult browserTagsResult;
            List<object> lstAttributeValues;
            int iResultsFirstRow;
            bool bValidateOnly = false;

            arrDescription = null;
            arrUOM = null;
            arrType = null;
            arrTimeStamp = null;
            arrValue = null;
            arrQuality = null;
            arrMiscOutputKeys = null;
            arrMiscOutputValues = null;

            sMessage = "";

            try
            {
                // These three arrays are sized to the tag count, so entry i always belongs to tag
                // i of the caller's array.
                iTotalTags = arrTagName.Length;
                arrDescription = new string[iTotalTags];
                arrUOM = new string[iTotalTags];
                arrType = new string[iTotalTags];

                // For example, an interval of 60 with a period of 15 passes, while an interval of
                // 50 with a period of 15 fails because 50 % 15 = 5.
                if (iAveragePeriod < 1)
                {
                    sErrorList = "Average period must be at least 1 minute.";
                    goto FuncExit;
                }

                if (iInterval < 1)
                {
                    sErrorList = "Interval must be at least 1 minute.";
                    goto FuncExit;
                }

                if (iInterval % iAveragePeriod != 0)
                {
                    sErrorList = "Interval must be an integer multiple of average period.";
                    goto FuncExit;
                }

                if (arrTagName.Length != arrDataSource.Length)
                {
                    sErrorList = "Tag and data source arrays are different lengths.";
                    goto FuncExit;
                }

                if (arrMiscInputKeys.Length != arrMiscInputValues.Length)
                {
                    sErrorList = "The misc input key and value arrays have different lengths.";
                    goto FuncExit;
                }

                // Duplicates are found in a separate pass before any key is interpreted.
                hsMiscInputKeys = new HashSet<string>();

                for (int idx = 0; idx < arrMiscInputKeys.Length; idx++)
                {
                    if (hsMiscInputKeys.Contains(arrMiscInputKeys[idx]))
                    {
                        sErrorList = "Duplicate key found: " + arrMiscInputKeys[idx];
                        goto FuncExit;
                    }

                    hsMiscInputKeys.Add(arrMiscInputKeys[idx]);
                }

                // "ValidateOnly" is the only accepted key. Its value is cast to bool, so a
                // non-bool value throws and is reported by the catch below, and false leaves
                // validation mode off.
                for (int idx = 0; idx < arrMiscInputKeys.Length; idx++)
                {
                    string sKey = arrMiscInputKeys[idx];

                    if (sKey == "ValidateOnly")
                    {
                        if ((bool)arrMiscInputValues[idx])
                        {
                            bValidateOnly = true;
                        }
                    }
                    else
                    {
                        sErrorList = "Unexpected value (" + arrMiscInputKeys[idx] + ") found in misc inputs array.";
                        goto FuncExit;
                    }
                }

                dictDataSourceAndRelativeTag = new Dictionary<string, List<int>>();

                // For performance reasons we want to query data from a datasource in one call.
                // So we create a dictionary that holds all tags and their related datasource
                // dictDataSourceAndRelativeTag is dictionary holding datasource name and a list of its tags
                // (before doing the query we need to retrieve the values in the same order
                // therefore we hold tags' index in tags array in a list
                for (int i = 0; i < arrTagName.Length; i++)
                {
                    // Source names are trimmed and then compared case-sensitively. Sources [A, B,
                    // A] give A → [0, 2] and B → [1].
                    sDataSource = arrDataSource[i].Trim();
                    if (!dictDataSourceAndRelativeTag.ContainsKey(sDataSource))
                    {
                        dictDataSourceAndRelativeTag.Add(sDataSource, new List<int>());
                    }
                    dictDataSourceAndRelativeTag[sDataSource].Add(i);
                }

                // FromOADate reads the doubles as whole days plus a fraction of a day.
                dtStart = DateTime.FromOADate(dStartDateTime);
                dtEnd = DateTime.FromOADate(dEndDateTime);
                lstBulkTagHistoryByDataSource = new List<Tuple<string, string, List<HistorianValueQuality>>>();

                #region Get data from resolver/datasource
                // This check runs before any source is touched and stops the routine even in
                // validate-only mode.
                if (!PDUtils.IsADSAInstalled || !PDUtils.IsPDInstalled())
                {
                    sErrorList = AOLLocalization.Properties.Resources.PleaseEnsureADSAIsInstalledCorrectly;
                    goto FuncExit;
                }

                foreach (var kvp in dictDataSourceAndRelativeTag)
                {
                    sDataSource = kvp.Key;
                    lstRelativeTags = kvp.Value;

                    // In validate-only mode a failing source is skipped and the loop continues;
                    // otherwise the first failure exits. This step adds no marker to sMessage.
                    sErrMsg = PDUtils.GetProcessDataHelper(sDataSource, out theProcessData);
                    if (sErrMsg != "")
                    {
                        sErrorList += sErrMsg + "\r\n";
                        if(bValidateOnly)
                        {
                            continue;
                        }
                        goto FuncExit;
                    }
                    if (theProcessData == null || !theProcessData.HasDataSource)
                    {
                        sErrorList += sDataSource + ": No datasources found.\r\n";
                        // Marks every tag of the failed source by its index in the caller's array;
                        // tags 0 and 2 give "Datasource:0;Datasource:2;".
                        sMessage += "Datasource:" + string.Join(";Datasource:", lstRelativeTags) + ";";
                        if (bValidateOnly)
                        {
                            continue;
                        }
                        goto FuncExit;
                    }

                    // An error returned by the call and a connection that stays closed are
                    // reported separately; the second case uses the helper's DSConnectionError
                    // text.
                    sErrMsg = theProcessData.ConnectToDataSourceIfNotYet(sDataSource, out bIsConnected);
                    if (sErrMsg.Length > 0)
                    {
                        sErrorList += sDataSource + ": " + sErrMsg + "\r\n";
                        sMessage += "Datasource:" + string.Join(";Datasource:", lstRelativeTags) + ";";
                        if (bValidateOnly)
                        {
                            continue;
                        }
                        goto FuncExit;
                    }

                    if (!bIsConnected)
                    {
                        sErrorList += sDataSource + ": " + theProcessData.DSConnectionError + "\r\n";
                        sMessage += "Datasource:" + string.Join(";Datasource:", lstRelativeTags) + ";";
                        if (bValidateOnly)
                        {
                            continue;
                        }
                        goto FuncExit;
                    }

                    foreach (int iTag in lstRelativeTags)                    
                    {
                        if (!IsValidTagname(arrTagName[iTag], out sErrMsg))
                        {
                            sErrorList += sErrMsg;
                            sMessage += "Tag:" + iTag + ";";
                        }
                        // IsValidTagname clears its message at the start, so sErrMsg here reflects
                        // only the current tag; in validate-only mode, continue skips just this
                        // tag's browse.
                        if (sErrMsg.Length > 0)
                        {
                            if (bValidateOnly)
                            {
                                continue;
                            }
                            goto FuncExit;
                        }
                                               
                        sTagName = arrTagName[iTag];
                        // The tag name is used as a match-all filter, and exactly one match is
                        // accepted.
                        browserTagsRequest = new BrowserTagsRequest()
                        {
                            IsMatchAll = true,
                            TagFilter = sTagName,
                        };
                        browserTagsResult = new BrowserTagsResult();
                        theProcessData.BrowseTags(sDataSource, browserTagsRequest, browserTagsResult);

                        if (browserTagsResult.MatchedTagsNames.Count == 0)
                        {
                            sErrorList += string.Format(AOLLocalization.Properties.Resources.FailedToValidateTagInDatasource, sTagName, sDataSource) + "\r\n";
                            sMessage += "Tag:" + iTag + ";";
                            if (bValidateOnly)
                            {
                                continue;
                            }
                            goto FuncExit;
                        }
                        
                        if (browserTagsResult.MatchedTagsNames.Count > 1)
                        {
                            sErrorList += "More than one tag is found for tag (" + sTagName + ") in datasource (" + sDataSource + ")\r\n";
                            sMessage += "Tag:" + iTag + ";";
                            if (!bValidateOnly)
                            {                                
                                goto FuncExit;
                            }
                            
                        }
                    }

                    // Validate-only mode fetches neither attributes nor history, so execution
                    // falls through to the early exit after the loop.
                    if (!bValidateOnly)
                    {
                        // get each tag's description and its unit
                        foreach (int iTag in lstRelativeTags)
                        {
                            lstAttributeValues = new List<object>();
                            // Attributes are requested in the order DSCR, UNITS, so index 0 fills
                            // the description and index 1 fills the UOM. A null becomes an empty
                            // string, and a non-string value becomes null through "as". On error,
                            // sMessage is replaced rather than appended.
                            sErrorList = theProcessData.GetTagAttributeValues(arrTagName[iTag], sDataSource, new List<string>() { "DSCR", "UNITS" }, lstAttributeValues);
                            if (sErrorList.Length > 0)
                            {
                                sMessage = "Tag:" + iTag;
                                goto FuncExit;
                            }

                            arrDescription[iTag] = lstAttributeValues[0] != null ? (lstAttributeValues[0] as string) : string.Empty;
                            arrUOM[iTag] = lstAttributeValues[1] != null ? (lstAttributeValues[1] as string) : string.Empty;
                        }


                        // Sources with up to 30 tags are requested two tags at a time, and larger
                        // sources thirty at a time.
                        iGroupSize = lstRelativeTags.Count <= 30 ? 2 : 30;
                        // Ceiling division: 5 tags with a group size of 2 gives (5 - 1) / 2 + 1 =
                        // 3 groups, namely [0, 1], [2, 3] and [4]; 40 tags with a group size of 30
                        // gives 2 groups.
                        iTotalGroups = (lstRelativeTags.Count - 1) / iGroupSize + 1;

                        lstBulkTagDataSource = new List<Tuple<string, string>>();
                        for (int iGroup = 0; iGroup < iTotalGroups; iGroup++)
                        {
                            // One list is reused for every group, so it is cleared before filling;
                            // each history call sees only its own group.
                            lstBulkTagDataSource.Clear();

                            for (int iTagInGroup = 0; iTagInGroup < iGroupSize; iTagInGroup++)
                            {
                                if (iGroup * iGroupSize + iTagInGroup < lstRelativeTags.Count)
                                {
                                    lstBulkTagDataSource.Add(Tuple.Create<string, string>(arrTagName[lstRelativeTags[iGroup * iGroupSize + iTagInGroup]], sDataSource));
                                    // lstBulkTagIndex grows across all groups and sources in
                                    // request order. The mapping after the loop pairs it by
                                    // position with the entries of lstBulkTagHistoryByDataSource.
                                    lstBulkTagIndex.Add(lstRelativeTags[iGroup * iGroupSize + iTagInGroup]);
                                }
                            }
                            // Asks for average values at iAveragePeriod-minute spacing over the
                            // whole range. The same result list is passed on every call and is
                            // read after the loop.
                            sErrorList = theProcessData.GetMultipleTagsHistory(lstBulkTagDataSource, dtStart, dtEnd, 100 * 1000, lstBulkTagHistoryByDataSource, AOLHistoryTypeEnum.Average, iAveragePeriod);
                            if (sErrorList != "")
                            {
                                goto FuncExit;
                            }

                        }
                    }
                }

                // When no errors were collected, validate-only returns success with the timestamp,
                // value and quality outputs still null.
                if (bValidateOnly)
                {
                    goto FuncExit;
                }

                // The time axis starts at the first sample of the first non-empty series in list
                // order.
                foreach (var kvp in lstBulkTagHistoryByDataSource)
                {
                    if (kvp.Item3 != null && kvp.Item3.Count > 0)
                    {
                        dtFirstDataTime = kvp.Item3[0].Time;
                        break;
                    }
                }

                if (dtFirstDataTime == DateTime.MinValue)
                {
                    sErrorList = "No data was found.";
                    goto FuncExit;
                }

                // Use date time value of first historical data as start time for display
                TimeSpan theTimeSpan = (dtEnd - dtFirstDataTime);
                iResultsFirstRow = (int)(Math.Floor(theTimeSpan.TotalMinutes)) / iInterval;
                iResultsFirstRow++; // Add 1 because we always have the start row and the increments.

                arrTimeStamp = new double[iResultsFirstRow];
                dtRunningTime = dtFirstDataTime;
                for (int i = 0; i < iResultsFirstRow; i++)
                {
                    arrTimeStamp[i] = dtRunningTime.ToOADate();
                    dtRunningTime = dtRunningTime.AddMinutes(iInterval);
                }

                // Cells not written below keep 0 and null until the padding loop fills the tail.
                arrValue = new double[iTotalTags, iResultsFirstRow];
                arrQuality = new string[iTotalTags, iResultsFirstRow];


                // For example, a 60-minute interval with a 15-minute period gives 4, so every
                // fourth average becomes one output row.
                iIterations = iInterval / iAveragePeriod;

                for (int iTagIdx = 0; iTagIdx < lstBulkTagHistoryByDataSource.Count; iTagIdx++)
                {
                    int i = 0;
                    // Traced with 4 iterations and 10 samples: samples 0, 4 and 8 fill rows 0, 1
                    // and 2. The final i is 9 / 4 + 1 = 3, so padding starts at row 3.
                    for (int iHistIdx = 0; iHistIdx < lstBulkTagHistoryByDataSource[iTagIdx].Item3.Count; iHistIdx++)
                    {
                        i = iHistIdx / iIterations;
                        if (iHistIdx % iIterations == 0)
                        {
                            arrValue[lstBulkTagIndex[iTagIdx], i] = lstBulkTagHistoryByDataSource[iTagIdx].Item3[iHistIdx].Value;
                            // Only the quality code "G" maps to "Good"; every other code becomes
                            // "Bad".
                            arrQuality[lstBulkTagIndex[iTagIdx], i] = lstBulkTagHistoryByDataSource[iTagIdx].Item3[iHistIdx].Quality == "G" ? "Good" : "Bad";
                        }
                        i++;
                    }

                    // Rows after the last filled one are set to Constants.RMiss with "Bad"
                    // quality.
                    for (int j = i; j < iResultsFirstRow; j++)
                    {
                        arrValue[lstBulkTagIndex[iTagIdx], j] = Constants.RMiss;
                        arrQuality[lstBulkTagIndex[iTagIdx], j] = "Bad";
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

        FuncExit:
            if (sErrorList != "")
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }

        /// <summary>
        /// Returns false with an empty message for a null or empty name. Otherwise, it accepts
        /// letters, digits, characters in AOLConstants.CharArraySpecialCharacters, '\r' and '\b',
        /// and reports the first character outside that set.
        /// </summary>
        public static bool IsValidTagname(string sTagname, out string errorMessage)
        {
            bool bIsValid = false;
            errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(sTagname))
            {
                char[] chArr = sTagname.ToCharArray();
                foreach (char c in chArr)
                {
                    if (!char.IsLetterOrDigit(c) && !AOLConstants.CharArraySpecialCharacters.ToList().Contains(c) && c != '\r' && c != '\b')
                    {
                        // Array.IndexOf returns the first occurrence of c, so the character placed
                        // in the message is the offending character itself.
                        errorMessage = string.Format(AOLLocalization.Properties.Resources.InvalidCharacterInTagName, sTagname[Array.IndexOf(chArr, c)]);
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    bIsValid = false;
                }
                else
                {
                    bIsValid = true;
                }
            }

            return bIsValid;
        }
    }

    /// <summary>
    /// The stopwatches and the log buffer are static, so every caller in the process writes to one
    /// shared trace.
    /// </summary>
    public class TimeTraceUtils
    {
        private static Stopwatch m_MainWatch = new Stopwatch();
        private static Stopwatch m_SubRoutineWatch = new Stopwatch();
        /// <summary>
        /// The log folder is fixed and is created by StartTracing when it is missing.
        /// </summary>
        private static string m_LogFolderPath = @"C:\TimeTrace";
        private static List<string> m_TraceLog = new List<string>();

        public static string StartTracing(string sMessage)
        {
            string sErrorList = "";
            try
            {
                if (!Directory.Exists(m_LogFolderPath))
                {
                    Directory.CreateDirectory(m_LogFolderPath);
                }

                // Clearing the buffer discards any entries left from a session that was never
                // stopped.
                m_TraceLog.Clear();               

                string sOut = string.Format("*********************************************{0}*********************************************", sMessage);
                m_TraceLog.Add(sOut);
                m_MainWatch.Restart();
                m_SubRoutineWatch.Restart();

            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorList.Length > 0)
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }


        public static string WriteLine(string sMessage)
        {
            string sErrorList = "";
            try
            {
                // Each entry records the milliseconds since the previous StartTracing or
                // WriteLine, then restarts the sub-routine stopwatch for the next step.
                m_SubRoutineWatch.Stop();
                string sOut = string.Format("{0}\t\t\t\t\t\t{1} miliseconds", sMessage, m_SubRoutineWatch.ElapsedMilliseconds);
                m_TraceLog.Add(sOut);
                m_SubRoutineWatch.Restart();

            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorList.Length > 0)
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }

        public static string StopTracing(string sMessage)
        {
            string sErrorList = "";
            try
            {
                // The last entry records the final step; the total line covers everything since
                // StartTracing.
                m_SubRoutineWatch.Stop();
                m_MainWatch.Stop();

                string sOut = string.Format("{0}\t\t\t\t\t\t{1} miliseconds", sMessage, m_SubRoutineWatch.ElapsedMilliseconds);
                m_TraceLog.Add(sOut);
                sOut = string.Format("{0}\t\t\t\t\t\t{1} miliseconds", "Total Time", m_MainWatch.ElapsedMilliseconds);
                m_TraceLog.Add(sOut);

                string sFinalPathName;
                // Every stop writes a new timestamped file, and the buffer is only cleared by the
                // next StartTracing.
                string sFileName = string.Format("TimeTrace_{0}.log", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                string sFullPathName = Path.Combine(m_LogFolderPath, sFileName);                
                
                sFinalPathName = string.Join("\r\n", m_TraceLog);

                File.WriteAllText(sFullPathName, sFinalPathName);
            }
            catch (Exception ex)
            {
                sErrorList = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorList.Length > 0)
            {
                sErrorList += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorList;
        }
    }
}
