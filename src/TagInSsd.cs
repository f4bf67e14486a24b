/*
 * Holds one tag's configuration and runs its processing for each time step. It loads raw values
 * from a per-tag text file and publishes one raw point per requested time. It also substitutes
 * override values when quality is poor, decides which value a model run uses, and writes
 * conditioned values back to a per-tag file. Live per-tag state is kept in TagCVTB objects in the
 * shared AppContentBase.m_dicTIDTagCVTB dictionary, keyed by the tag's TID as a decimal string;
 * override tags are found the same way through OverrideTag. The two override passes record which
 * source they applied in that TagCVTB, and SetValueSourceForModelRun reads those records. Each
 * method that returns a string catches its exceptions and returns a message that is empty on
 * success; a non-empty message gets a Routine= line naming the class and method.
 */
using AOLLocalization.Properties;
using WelraRel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// One configured tag. The public fields are plain settings that are not checked when assigned.
    /// Raw data, conditioned data and the colon-free file name are private state built by the
    /// methods below.
    /// </summary>
    public class TagInSsd
    {
        #region Additions_for_IMS to defining derivation points.
        public string Description;
        /// <summary>
        /// Its decimal string is the key for this tag's TagCVTB in AppContentBase.m_dicTIDTagCVTB.
        /// A missing key throws a KeyNotFoundException, which the methods catch and return as their
        /// message.
        /// </summary>
        public int TID;
        public string DcsImsUnits;
        /// <summary>
        /// A value of TagTypeConst.GBLMANUAL makes the tag use its manual input values and skip
        /// both override passes. SetTreatedAsDCSTag compares it with 1, and ConditionedDataToFile
        /// writes its TagTypeConst name.
        /// </summary>
        public short TagType;
        public short Scale;
        public Double UpperPlotScale;
        public Double LowerPlotScale;
        /// <summary>
        /// Cast to TagDataType. GetARawDataPoint treats anything other than DataType_Single as
        /// character, while the override code treats anything other than DataType_Char as numeric.
        /// A tag and its override tag must hold the same value here before one can feed the other.
        /// </summary>
        public short ValueDataType;
        public bool OutputToIMD;
        /// <summary>
        /// A non-empty device name is enough for SetTreatedAsDCSTag to mark the tag as DCS-sourced,
        /// whatever its TagType.
        /// </summary>
        public string CIMIODevice;
        public string CIMIOSource;
        public string CIMIOUnit;
        public string CIMIOFormat;
        public bool ValidationOption;
        public double LowLimit;
        public double UpperLimit;
        public short LLimitClampFlag;
        public short ULimitClampFlag;
        public Double TestValue;
        public string TestValueChar;
        public short TestValueStatus;
        /// <summary>
        /// Stored as short and cast to IfTagNotGoodEnum. It selects how poor quality is handled by
        /// CheckQualityToRun, both override passes and SetValueSourceForModelRun. Initialize
        /// defaults it to OverrideOnBad.
        /// </summary>
        public short IfNotGood;
        /// <summary>
        /// TID of another tag whose current value or average may replace this tag's value; 0 means
        /// there is no override tag.
        /// </summary>
        public int OverrideTag;
        /// <summary>
        /// Constant numeric override. Initialize sets it to Constants.RMiss, and every use goes
        /// through NumericalUtils.EqualsToRMiss, so that value counts as no constant override.
        /// </summary>
        public Double OverrideValue;
        /// <summary>
        /// Constant text override for character tags. No value in this code marks it as missing, so
        /// the override code treats it as available even when it is empty.
        /// </summary>
        public string OverrideValueString;
        public short SSType;
        public short SSMethod;
        public double SSTol;
        public double SSTrendTol;
        public double LightFilter;
        public double HeavyFilter;
        public short BadFlagFrozenVal;
        public int SSOutTID;
        public int Section;
        public int AvgOutTID;
        public int SSTimeSpan;
        /// <summary>
        /// A value of 0 makes most of the quality and override methods read ValQual and Value from
        /// the TagCVTB. Any other value makes them read AvgQual and Average instead. The rule is
        /// applied separately to this tag and to its override tag.
        /// </summary>
        public int AveragePeriod;
        public bool TrendOn;
        #endregion

        #region Additions to tags as in XcPlot ? Parameters
        public string ParameterName;
        public short ParamDataType;
        public Double ParamDefaultValue;
        public string ParamDefaultCharValue;
        public bool UseBasicTableUnits;
        public string ParamUnits;
        public bool InputBeforeCase1;
        public bool InputBeforeCase2;
        public bool OutputAfterCase1;
        public bool OutputAfterCase2;
        public bool OutputAfterFullCase;
        public short OnBadInput;
        public short OnNoLastGoodValue;
        public bool IncludeForDCRun;
        public bool IncludeForDCRunIndirectly;
        public string VLinks;
        public string Formula;


        /// <summary>
        /// GetARawDataPoint uses this for GBLMANUAL tags: the number, cast to float, for
        /// DataType_Single tags and ManualInputValueString for all others.
        /// </summary>
        public double ManualInputValue;
        public string ManualInputValueString;
        public int InitTag;
        /// <summary>
        /// Together with UseDSForOnline, this decides ReadyToBackup.
        /// </summary>
        public string DataSource;
        public bool UseDSForOnline;
        /// <summary>
        /// Minutes added to the requested time before a raw point is looked up; only positive
        /// values shift the time.
        /// </summary>
        public int MeasDelay;
        /// <summary>
        /// Bad-data slices appended by ProcessBadDataSlices, with each call's batch in start-time
        /// order. ReadRawDataFromFile passes the list to the raw data reader.
        /// </summary>
        public List<BasDataSliceInSSD> m_lstBasDataSlice;
        /// <summary>
        /// Pattern matches appended by ProcessMatches, with each call's batch in start-time order.
        /// ReadRawDataFromFile passes the list to the raw data reader.
        /// </summary>
        public List<PMatchInSSD> m_lstPMatchInSSD;
        public short DCSReadIgnore;
        /// <summary>
        /// Null until ReadRawDataFromFile succeeds. While it is null, GetARawDataPoint reports
        /// quality "B" and InitializeCurrentPosition does nothing.
        /// </summary>
        private TagRawData m_RawData;
        /// <summary>
        /// Created on the first AddAConditionedDataPoint call. While it is null,
        /// ConditionedDataToFile writes nothing.
        /// </summary>
        private TagConditionedData m_ConditionedData;
        /// <summary>
        /// Setting the name also rebuilds m_ModifiedName, the form used for the raw and conditioned
        /// data file names. A null or whitespace-only name gives an empty modified name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_ModifiedName = "";
                    return;
                }
                // Every colon becomes AOLConstants.ColonReplacement; for example "U1:FI100"
                // becomes "U1" + ColonReplacement + "FI100". The getter still returns the
                // unmodified name.
                m_ModifiedName = m_Name.Replace(":", AOLConstants.ColonReplacement);
            }
        }
        private string m_Name;
        /// <summary>
        /// Only the Name setter writes this field, so assign the name through the property to keep
        /// the two in step.
        /// </summary>
        private string m_ModifiedName;
        private int m_UnitType;

        private int m_SourceUnits;
        private string m_PhysicalTypeDisplayName;
        /// <summary>
        /// Computed by SetTreatedAsDCSTag; the TreatedAsDCSTag setter can also overwrite it
        /// directly.
        /// </summary>
        private bool m_TreatedAsDCSTag;

        public int UnitType { get { return m_UnitType; } set { m_UnitType = value; } }

        public int SourceUnits { get { return m_SourceUnits; } set { m_SourceUnits = value; } }

        public string PhysicalTypeDisplayName { get { return m_PhysicalTypeDisplayName; } set { m_PhysicalTypeDisplayName = value; } }

        #endregion


        /// <summary>
        /// Fields that Initialize does not set keep their C# defaults, so TagType, ValueDataType,
        /// AveragePeriod and TID all start at 0.
        /// </summary>
        public TagInSsd()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Assigned through the property so that m_ModifiedName also starts as an empty string.
            Name = "";
            Scale = 0;

            LowerPlotScale = -1e+35;
            UpperPlotScale = 1e+35;

            Description = "";
            DcsImsUnits = "";
            CIMIODevice = "";
            CIMIOSource = "";
            CIMIOUnit = "";
            CIMIOFormat = "";
            ValidationOption = false;
            TestValueChar = "";
            ManualInputValueString = "";
            InitTag = 0;
            // A new tag overrides on bad quality, has no override tag (OverrideTag 0) and no
            // numeric override value (RMiss).
            IfNotGood = (short)IfTagNotGoodEnum.OverrideOnBad;
            OverrideTag = 0;
            OverrideValueString = "";
            OverrideValue = Constants.RMiss;
            ParameterName = "";
            ParamDefaultCharValue = "";
            ParamUnits = "";
            VLinks = "";
            Formula = "";
            m_RawData = null;
            m_ConditionedData = null;
            DataSource = "";
            UseDSForOnline = false;
            MeasDelay = 0;
            IncludeForDCRun = false;
            IncludeForDCRunIndirectly = false;
            // Both lists start empty, not null, so ReadRawDataFromFile can always pass them on.
            m_lstBasDataSlice = new List<BasDataSliceInSSD>();
            m_lstPMatchInSSD = new List<PMatchInSSD>();
        }

        public bool TreatedAsDCSTag { get { return m_TreatedAsDCSTag; } set { m_TreatedAsDCSTag = value; } }

        /// <summary>
        /// Marks the tag as DCS-sourced when TagType is 1 or CIMIODevice is non-empty. If
        /// CIMIODevice has been set to null, reading its Length throws; the message is returned and
        /// m_TreatedAsDCSTag keeps its previous value.
        /// </summary>
        public string SetTreatedAsDCSTag()
        {
            string sMessage = "";
            int iTagType;
            bool bTreatedAsDCS = false;

            try
            {
                iTagType = TagType;

                if (iTagType == 1)
                    bTreatedAsDCS = true;
                else if (CIMIODevice.Length > 0)
                    bTreatedAsDCS = true;

                m_TreatedAsDCSTag = bTreatedAsDCS;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                // The suffix joins the reflected type name and MethodBase.ToString, for example
                // "TagInSsd.System.String SetTreatedAsDCSTag()". Each routine that receives a
                // message from a callee appends its own line, so messages build up a call trail.
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Loads raw values from ProjectPath\RawData\TagValues\&lt;modified name&gt;.txt after
        /// FileNames.HandleSpecialChaInFileName adjusts the name. The bad-data slices and pattern
        /// matches gathered so far are passed to the reader, so ProcessBadDataSlices and
        /// ProcessMatches must run before this call for their results to be included.
        /// </summary>
        public string ReadRawDataFromFile()
        {
            string sMessage = "";
            string sFilePath;
            string sFileName = "";
            try
            {
                sFileName = m_ModifiedName;
                FileNames.HandleSpecialChaInFileName(ref sFileName);
                sFilePath = Path.Combine(AppContentBase.ProjectPath, "RawData", "TagValues", sFileName + ".txt");
                // A missing file is not an error. The method returns an empty message and leaves
                // m_RawData as it was.
                if (File.Exists(sFilePath))
                {
                    m_RawData = new TagRawData((TagDataType)ValueDataType);
                    sMessage = m_RawData.RawDataFromFile(sFilePath, m_lstBasDataSlice, m_lstPMatchInSSD);
                    if (sMessage != "")
                    {
                        // A failed read discards the partly built raw data, so later calls treat
                        // the tag as having none.
                        m_RawData = null;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Publishes this tag's raw value for one time step. It fills the tag's TagCVTB and reports
        /// quality and value through AppContentBase.GetAValueForDataServer. Manual tags use their
        /// configured manual value. Tags with no raw data, or no point at the adjusted time, report
        /// quality "B". Otherwise the point returned by TagRawData.GetARawDataPoint is used.
        /// </summary>
        public string GetARawDataPoint(DateTime dtTime)
        {
            string sMessage = "";
            object xValue = null;
            TagRawDataPoint xTagRawDataPoint;
            TagCVTB xTagCVTB;
            // Passed by reference to every data-server call below; its value is not read
            // afterwards.
            short iErrCode = 2;

            try
            {
                // The lookup comes before the manual-tag check, so even manual tags need an entry
                // in m_dicTIDTagCVTB.
                xTagCVTB = AppContentBase.m_dicTIDTagCVTB[TID.ToString()];
                // InitializeRawDataInfo runs before any branch, so each early exit below starts
                // from that initial raw-data state.
                xTagCVTB.InitializeRawDataInfo();

                // Manual tags bypass raw data entirely and exit without reporting anything to the
                // data server.
                if (TagType == (int)TagTypeConst.GBLMANUAL)
                {
                    xTagCVTB.ValQual = 0;
                    if (ValueDataType == (int)TagDataType.DataType_Single)
                    {
                        xTagCVTB.Value = (float)ManualInputValue;
                    }
                    else
                    {
                        xTagCVTB.CharVal = ManualInputValueString;
                    }
                    goto ExitHandler;
                }

                // With no raw data loaded, only a "B" quality for RawValue is reported; the
                // TagCVTB keeps its initialised values.
                if (m_RawData == null)
                {
                    AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality,
                        (int)DataServerDataTypeEnumConst.RawValue, TID, 0, -9999f,
                        "B", ref iErrCode, ref xValue);
                    goto ExitHandler;
                }

                DateTime dTimeForRaw;
                // Example: a request for 10:00 with MeasDelay 5 reads the raw point stamped 10:05;
                // a zero or negative delay reads at 10:00.
                if (MeasDelay > 0)
                {
                    dTimeForRaw = dtTime.AddMinutes((double)MeasDelay);
                }
                else
                {
                    dTimeForRaw = dtTime;
                }

                // An error from the raw lookup skips all publishing for this step and is returned
                // with this routine's name added.
                sMessage = m_RawData.GetARawDataPoint(dTimeForRaw, out xTagRawDataPoint);
                if (sMessage != "")
                    goto ExitHandler;

                // No point at the adjusted time: RawValue and RawPublished are both reported with
                // quality "B", and the tag is taken off the plot.
                if (xTagRawDataPoint == null)
                {
                    AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality,
                        (int)DataServerDataTypeEnumConst.RawValue, TID, 0, -9999f,
                        "B", ref iErrCode, ref xValue);
                    xTagCVTB.OnPlot = false;
                    AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality,
                        (int)DataServerDataTypeEnumConst.RawPublished, TID, 0,
                        -9999f, "B", ref iErrCode, ref xValue);
                    goto ExitHandler;
                }

                // With a point, the TagCVTB receives its value, text and quality, and the quality
                // is reported. Then either the number goes to RawPublished or the text goes to
                // RawCharValue, chosen by ValueDataType.
                xTagCVTB.SetRawDataInfo(xTagRawDataPoint.TheValue, xTagRawDataPoint.ValueString, xTagRawDataPoint.Qual);
                xTagCVTB.OnPlot = xTagRawDataPoint.OnPlot;
                AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality, (int)DataServerDataTypeEnumConst.RawValue,
                    TID, 0, -9999f, xTagRawDataPoint.Qual, ref iErrCode, ref xValue);
                if (ValueDataType == (int)TagDataType.DataType_Single)
                {
                    AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality, (int)DataServerDataTypeEnumConst.RawPublished,
                        TID, 0, xTagRawDataPoint.TheValue, "", ref iErrCode, ref xValue);
                }
                else
                {
                    AppContentBase.GetAValueForDataServer((int)AOLDataTypeEnum.TagQuality, (int)DataServerDataTypeEnumConst.RawCharValue,
                        TID, 0, -9999f, xTagRawDataPoint.ValueString, ref iErrCode, ref xValue);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Error paths and early exits both arrive here. The routine name is appended only when
        // there is a message, so success still returns an empty string.
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Passes the position reset on to the raw data, if any. Unlike most methods here, it
        /// throws on failure instead of returning a message.
        /// </summary>
        public void InitializeCurrentPosition(bool bSameAvgPeriodAndNoSSD, int idxStartActual)
        {
            string sMessage = "";
            try
            {
                if (m_RawData != null)
                {
                    m_RawData.InitializeCurrentPosition( bSameAvgPeriodAndNoSSD, idxStartActual);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }

        /// <summary>
        /// Add one conditioned data into m_ConditionedData ArrayList
        /// </summary>
        /// <param name="dTime">DateTime of this new condtioned data point</param>
        /// <param name="xTagCVTB">TagCVTB that includes following values
        /// Value, CharVal, AvgQual, ValQual, RawAvg, AdjAvg
        /// </param>
        /// <returns>Success(ok)/Failed(with error message)</returns>
        public string AddAConditionedDataPoint(DateTime dTime, TagCVTB xTagCVTB)
        {
            string sMessage = "";
            try
            {
                if (m_ConditionedData == null)
                {
                    // The container's data type is fixed from ValueDataType on first use; later
                    // changes to ValueDataType do not affect the existing container.
                    m_ConditionedData = new TagConditionedData((TagDataType)ValueDataType);
                }
                sMessage = m_ConditionedData.AddAConditionedDataPoint(dTime, xTagCVTB);
                if (sMessage != "")
                    goto ExitHandler;

            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Save Conditioned Data of this tag into a file
        /// File Directory: ProjectPath\ConditionedData\DCRunName\ConditionedByTagNames
        /// </summary>
        /// <param name="sDCRunName">DCRunName</param>
        /// <returns>Success(ok)/Failed(with error message)</returns>
        public string ConditionedDataToFile(string sDCRunName)
        {
            string sMessage = "";
            string sFileFullName;
            string sFileFullContent;
            List<string> lstDataDescriptor = new List<string>();
            List<string> lstContent = new List<string>();
            string sModifiedTagName = string.Empty;
            try
            {
                // With nothing conditioned yet, no file is written and an empty message is
                // returned.
                if (m_ConditionedData == null)
                {
                    goto ExitHandler;
                }
                sModifiedTagName = m_ModifiedName;
                FileNames.HandleSpecialChaInFileName(ref sModifiedTagName);
                // The file name uses the colon-replaced name, while the header inside the file
                // uses the unmodified Name.
                sFileFullName = Path.Combine(AppContentBase.ProjectPath, "ConditionedData", sDCRunName, "ConditionedByTagNames", sModifiedTagName + ".txt");
                // The header is four lines: name, description, units, and TagType as its
                // TagTypeConst name (an undefined value prints as its number). A fifth line holds
                // the column names TimeStamp, OnPlot, Quality and Value, joined with
                // AOLConstants.StringSemicolon.
                lstContent.Add(Name);
                lstContent.Add(Description);
                lstContent.Add(DcsImsUnits);
                lstContent.Add(((TagTypeConst)TagType).ToString());
                lstDataDescriptor.Clear();
                lstDataDescriptor.Add("TimeStamp"); 
                lstDataDescriptor.Add("OnPlot");
                lstDataDescriptor.Add("Quality");
                lstDataDescriptor.Add("Value");
                lstContent.Add(string.Join(AOLConstants.StringSemicolon, lstDataDescriptor));

                // GetDataAsContent appends the data rows to the same list, so they follow the
                // header. All lines are then joined with CRLF and written in one call.
                sMessage = m_ConditionedData.GetDataAsContent(ref lstContent);
                if (sMessage != "")
                    goto ExitHandler;

                sFileFullContent = string.Join("\r\n", lstContent);

                sMessage = FileFolderUtils.PutFileContent(sFileFullName, sFileFullContent);
                if (sMessage != "")
                    goto ExitHandler;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Finds an override for the given tag without changing any TagCVTB. It tries the override
        /// tag's current value or average first, then the tag's own constant override. The value
        /// goes into dValue or sValueString; iValueSource becomes OverrideTagValue only when the
        /// override tag supplied it, and bOverrideValueAvailable tells whether anything was found.
        /// </summary>
        public static string GetOverrideValue(TagInSsd xTagInSsd, ref Double dValue, ref string sValueString,
            ref ValueSourceEnum iValueSource, out bool bOverrideValueAvailable)
        {
            string sMessage = "";
            bOverrideValueAvailable = false;
            try
            {
                int iOverrideTagID = xTagInSsd.OverrideTag;
                if (iOverrideTagID != 0)
                {
                    string sKeyTID = iOverrideTagID.ToString();
                    TagInSsd xTagInSsdOverrideTag;
                    // Data-server and configuration applications look the override tag up in the
                    // application-wide dictionary; any other application type uses the current DC
                    // run's inputs.
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp
                        || AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        xTagInSsdOverrideTag = AppContentBase.m_dicTIDTagInSsd[sKeyTID];
                    else
                        xTagInSsdOverrideTag = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sKeyTID];
                    // A tag and its override tag must share ValueDataType. A mismatch returns a
                    // formatted error, leaves bOverrideValueAvailable false and leaves the other
                    // outputs untouched.
                    if (xTagInSsdOverrideTag.ValueDataType != xTagInSsd.ValueDataType)
                    {
                        sMessage = string.Format(Resources.TagAndItsOverrideTagHaveDifferentDataType,
                            xTagInSsd.Name, xTagInSsdOverrideTag.Name);
                        goto ExitHandler;
                    }
                    TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[sKeyTID];
                    // An override tag with AveragePeriod 0 offers its current Value when ValQual
                    // is Good, ContainsRecentChanges or ManuallyEntered. An averaged override tag
                    // offers its Average only when AvgQual is Good or ContainsRecentChanges, so a
                    // ManuallyEntered average is not accepted here. Character override tags always
                    // supply CharVal.
                    if (xTagInSsdOverrideTag.AveragePeriod == 0)
                    {
                        if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverrideTag.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTB.CharVal;
                            }
                            else
                            {
                                dValue = xTagCVTB.Value;
                            }
                            iValueSource = ValueSourceEnum.OverrideTagValue;
                            bOverrideValueAvailable = true;
                        }
                    }
                    else
                    {
                        if (xTagCVTB.AvgQual == (int)TagQualityType.Good || xTagCVTB.AvgQual == (int)TagQualityType.ContainsRecentChanges)
                        {
                            if (xTagInSsdOverrideTag.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTB.CharVal;
                            }
                            else
                            {
                                dValue = xTagCVTB.Average;
                            }
                            iValueSource = ValueSourceEnum.OverrideTagValue;
                            bOverrideValueAvailable = true;
                        }
                    }
                }

                // Because iValueSource is passed by reference, a caller that passes
                // OverrideTagValue in skips this fallback. A character tag always gets
                // OverrideValueString, even an empty one; a numeric tag gets OverrideValue only
                // when it is not RMiss. The fallback does not change iValueSource.
                if (iValueSource != ValueSourceEnum.OverrideTagValue)
                {
                    if (xTagInSsd.ValueDataType == (int)TagDataType.DataType_Char)
                    {
                        sValueString = xTagInSsd.OverrideValueString;
                        bOverrideValueAvailable = true;
                    }
                    else
                    {
                        if (!NumericalUtils.EqualsToRMiss(xTagInSsd.OverrideValue))
                        {
                            bOverrideValueAvailable = true;
                            dValue = xTagInSsd.OverrideValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Decides where a model run takes this tag's value from and stores that in
        /// TagCVTB.ValueSourceForModelRun. Any override value it picks is written into the TagCVTB
        /// with ManuallyEntered quality. It reuses the sources recorded by the two override passes.
        /// Several branches act only while ValueSourceForModelRun is still NotAvailable, so a
        /// source left from an earlier step is kept unless that field was reset, for example by
        /// ApplyOverrideToCalculateConditionedValue(true).
        /// </summary>
        public string SetValueSourceForModelRun()
        {
            string sMessage = "";
            try
            {
                TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[TID.ToString()];

                if (TagType == (int)TagTypeConst.GBLMANUAL)
                {
                    xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagValue;
                    goto ExitHandler;
                }

                IfTagNotGoodEnum iOption = (IfTagNotGoodEnum)IfNotGood;
                // Critical tags need exactly Good quality: ValQual, or AvgQual when AveragePeriod
                // is non-zero. Anything else makes the value NotAvailable, and no override is
                // tried.
                if (iOption ==  IfTagNotGoodEnum.CriticalAbortExecution)
                {
                    if (AveragePeriod == 0)
                    {
                        if (xTagCVTB.ValQual == (int)TagQualityType.Good)
                        {
                            xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagValue;
                        }
                        else
                        {
                            xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
                        }
                    }
                    else
                    {
                        if (xTagCVTB.AvgQual == (int)TagQualityType.Good)
                        {
                            xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagAverageValue;
                        }
                        else
                        {
                            xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
                        }
                    }
                    goto ExitHandler;
                }
                else if (iOption == IfTagNotGoodEnum.LastGoodValue)
                {
                    // LastGoodValue tags always use the last good value, whatever their current
                    // quality.
                    xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.LastGoodValue;
                    goto ExitHandler;
                }

                // bOverrideValueAvailable becomes true only when an override tag or a constant
                // supplies a value. dValue starts at RMiss and is written to the TagCVTB only when
                // that flag is set.
                bool bOverrideValueAvailable = false;
                bool bOverrideTagValue = false;
                Double dValue = Constants.RMiss;
                string sValueString = "";

                switch ((IfTagNotGoodEnum)IfNotGood)
                {
                    case IfTagNotGoodEnum.OverrideOnBadLastGoodValue:
                    case IfTagNotGoodEnum.OverrideOnBad:
                         // When the tag's own quality is acceptable (Good, ContainsRecentChanges
                         // or ManuallyEntered), the source is set only if none has been chosen
                         // yet; otherwise the override search below runs.
                         if (AveragePeriod == 0)
                        {
                            if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                                || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                            {
                                if (xTagCVTB.ValueSourceForModelRun == ValueSourceEnum.NotAvailable)
                                {
                                    // ManuallyEntered quality is treated as coming from an
                                    // override pass, so the source recorded by that pass is
                                    // reused. The average pass takes precedence over the
                                    // conditioned-value pass. The cast converts by underlying
                                    // integer value. If neither pass recorded a source, the field
                                    // stays NotAvailable.
                                    if (xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                                    {
                                        if (xTagCVTB.OverrideSourceDuringAveragePass != OverrideSourceEnum.NotAvailable)
                                        {
                                            xTagCVTB.ValueSourceForModelRun = (ValueSourceEnum)xTagCVTB.OverrideSourceDuringAveragePass;
                                        }
                                        else if (xTagCVTB.OverrideSourceDuringConditionValuePass != OverrideSourceEnum.NotAvailable)
                                        {
                                            xTagCVTB.ValueSourceForModelRun = (ValueSourceEnum)xTagCVTB.OverrideSourceDuringConditionValuePass;
                                        }
                                    }
                                    else
                                    {
                                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagValue;
                                    }
                                }
                            }
                            else
                            {
                                // The tag's own quality is not acceptable, so the override search
                                // below runs.
                                bOverrideTagValue = true;
                            }
                        }
                        else
                        {
                            if (xTagCVTB.AvgQual == (int)TagQualityType.Good || xTagCVTB.AvgQual == (int)TagQualityType.ContainsRecentChanges
                                || xTagCVTB.AvgQual == (int)TagQualityType.ManuallyEntered)
                            {
                                // For averaged tags, any acceptable AvgQual, including
                                // ManuallyEntered, selects TagAverageValue.
                                if (xTagCVTB.ValueSourceForModelRun == ValueSourceEnum.NotAvailable)
                                {
                                    if (xTagCVTB.AvgQual == (int)TagQualityType.ManuallyEntered)
                                    {
                                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagAverageValue;
                                    }
                                    else
                                    {
                                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.TagAverageValue;
                                    }
                                }
                            }
                            else
                            {
                                bOverrideTagValue = true;
                            }
                        }
                        break;
                    case IfTagNotGoodEnum.OverrideAlways:
                        bOverrideTagValue = true;
                        break;
                }

                // Tags whose own quality was acceptable end here. So do IfNotGood values that no
                // case above handles.
                if (!bOverrideTagValue)
                {
                    goto ExitHandler;
                }

                // This follows the override-tag rule of GetOverrideValue with two differences. An
                // averaged override tag is also accepted with ManuallyEntered AvgQual. A numeric
                // averaged override records OverrideTagAverageValue instead of OverrideTagValue.
                if (OverrideTag != 0)
                {
                    string sKeyTID = OverrideTag.ToString();
                    TagInSsd xTagInSsdOverride;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp
                        || AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        xTagInSsdOverride = AppContentBase.m_dicTIDTagInSsd[sKeyTID];
                    else
                        xTagInSsdOverride = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sKeyTID];
                    if (xTagInSsdOverride.ValueDataType != ValueDataType)
                    {
                        sMessage = string.Format(Resources.TagAndItsOverrideTagHaveDifferentDataType,
                            Name, xTagInSsdOverride.Name);
                        goto ExitHandler;
                    }
                    TagCVTB xTagCVTBOverride = AppContentBase.m_dicTIDTagCVTB[sKeyTID];
                    if (xTagInSsdOverride.AveragePeriod == 0)
                    {
                        if (xTagCVTBOverride.ValQual == (int)TagQualityType.Good 
                            || xTagCVTBOverride.ValQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTBOverride.ValQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverride.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTBOverride.CharVal;
                            }
                            else
                            {
                                dValue = xTagCVTBOverride.Value;
                            }
                            xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.OverrideTagValue;
                            bOverrideValueAvailable = true;
                        }
                    }
                    else
                    {
                        if (xTagCVTBOverride.AvgQual == (int)TagQualityType.Good
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverride.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTBOverride.CharVal;
                                xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.OverrideTagValue;
                            }
                            else
                            {
                                dValue = xTagCVTBOverride.Average;
                                xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.OverrideTagAverageValue;
                            }
                            bOverrideValueAvailable = true;
                        }
                    }
                }

                // The early exit needs both a chosen source and an acceptable own ValQual. A tag
                // whose ValQual is still bad goes on to the constant override, which replaces any
                // source set above whenever a constant is available.
                if (xTagCVTB.ValueSourceForModelRun != ValueSourceEnum.NotAvailable)
                {
                    if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                        || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                    {
                        goto ExitHandler;
                    }
                }

                // Character tags always take OverrideValueString; numeric tags take OverrideValue
                // only when it is not RMiss.
                if (ValueDataType == (int)TagDataType.DataType_Char)
                {
                    xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.OverrideValueString;
                    sValueString = OverrideValueString;
                    bOverrideValueAvailable = true;
                }
                else
                {
                    if (!NumericalUtils.EqualsToRMiss(OverrideValue))
                    {
                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.OverrideValue;
                        bOverrideValueAvailable = true;
                        dValue = OverrideValue;
                    }
                }

                // When nothing was found, OverrideOnBadLastGoodValue tags fall back to the last
                // good value and all other tags become NotAvailable.
                if (!bOverrideValueAvailable)
                {
                    if (iOption == IfTagNotGoodEnum.OverrideOnBadLastGoodValue)
                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.LastGoodValue;
                    else
                        xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
                    goto ExitHandler;
                }

                // The chosen value is written as if entered manually, cast to float for numeric
                // tags. For example, an override of 12.5 gives Value 12.5 with ValQual
                // ManuallyEntered.
                xTagCVTB.ValQual = (int)TagQualityType.ManuallyEntered;
                if (ValueDataType == (int)TagDataType.DataType_Char)
                {
                    xTagCVTB.CharVal = sValueString;
                }
                else
                {
                    xTagCVTB.Value = (float)dValue;
                }
                if (xTagCVTB.ValQual != (int)TagQualityType.Good
                    && xTagCVTB.ValQual != (int)TagQualityType.ContainsRecentChanges
                    && xTagCVTB.ValQual != (int)TagQualityType.ManuallyEntered)
                {
                    xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Conditioned-value pass of the override logic. When this tag's ValQual is not acceptable,
        /// or IfNotGood is OverrideAlways, it replaces Value or CharVal with an override-tag value
        /// or the constant override and marks it ManuallyEntered. The source is recorded in
        /// OverrideSourceDuringConditionValuePass for SetValueSourceForModelRun. Passing true first
        /// clears the model-run source and both recorded override sources.
        /// </summary>
        public string ApplyOverrideToCalculateConditionedValue(bool bInitializeValueSourceAndOverrideStatus)
        {
            string sMessage = "";
            try
            {
                TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[TID.ToString()];
                if (bInitializeValueSourceAndOverrideStatus)
                {
                    xTagCVTB.ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
                    xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.NotAvailable;
                    xTagCVTB.OverrideSourceDuringAveragePass = OverrideSourceEnum.NotAvailable;
                }
                // Manual tags are never overridden, though the reset above still applies to them.
                if (TagType == (int)TagTypeConst.GBLMANUAL)
                {
                    goto ExitHandler;
                }

                bool bOverrideValueAvailable = false;
                bool bOverrideTagValue = false;
                Double dValue = Constants.RMiss;
                string sValueString = "";
                ValueSourceEnum iValueSource = ValueSourceEnum.NotAvailable;

                // Only ValQual is tested here, even for averaged tags. LastGoodValue and
                // CriticalAbortExecution tags are never overridden in this pass.
                switch ((IfTagNotGoodEnum)IfNotGood)
                {
                    case IfTagNotGoodEnum.OverrideOnBadLastGoodValue:
                    case IfTagNotGoodEnum.OverrideOnBad:
                        if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                        {
                        }
                        else
                        {
                            bOverrideTagValue = true;
                        }
                        break;
                    case IfTagNotGoodEnum.OverrideAlways:
                        bOverrideTagValue = true;
                        break;
                    case IfTagNotGoodEnum.LastGoodValue:
                    case IfTagNotGoodEnum.CriticalAbortExecution:
                        break;
                }

                if (!bOverrideTagValue)
                {
                    goto ExitHandler;
                }

                if (OverrideTag != 0)
                {
                    string sKeyTID = OverrideTag.ToString();
                    TagInSsd xTagInSsdOverride;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp
                        || AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        xTagInSsdOverride = AppContentBase.m_dicTIDTagInSsd[sKeyTID];
                    else
                        xTagInSsdOverride = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sKeyTID];
                    // A type mismatch returns an error before any value is written, although a
                    // true reset flag has already cleared the sources.
                    if (xTagInSsdOverride.ValueDataType != ValueDataType)
                    {
                        sMessage = string.Format(Resources.TagAndItsOverrideTagHaveDifferentDataType,
                            Name, xTagInSsdOverride.Name);
                        goto ExitHandler;
                    }
                    TagCVTB xTagCVTBOverride = AppContentBase.m_dicTIDTagCVTB[sKeyTID];
                    // The override tag supplies its current Value when AveragePeriod is 0, its
                    // Average when it is averaged and numeric, and CharVal when it is a character
                    // tag. Each case requires Good, ContainsRecentChanges or ManuallyEntered
                    // quality.
                    if (xTagInSsdOverride.AveragePeriod == 0)
                    {
                        if (xTagCVTBOverride.ValQual == (int)TagQualityType.Good 
                             || xTagCVTBOverride.ValQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTBOverride.ValQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverride.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTBOverride.CharVal;
                            }
                            else
                            {
                                dValue = xTagCVTBOverride.Value;
                            }
                            iValueSource = ValueSourceEnum.OverrideTagValue;
                            xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.OverrideTagValue;
                            bOverrideValueAvailable = true;
                        }
                    }
                    else
                    {
                        if (xTagCVTBOverride.AvgQual == (int)TagQualityType.Good 
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverride.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTBOverride.CharVal;
                                iValueSource = ValueSourceEnum.OverrideTagValue;
                                xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.OverrideTagValue;
                            }
                            else
                            {
                                dValue = xTagCVTBOverride.Average;
                                iValueSource = ValueSourceEnum.OverrideTagAverageValue;
                                xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.OverrideTagAverageValue;
                            }
                            bOverrideValueAvailable = true;
                        }
                    }
                }

                // Constant fallback when the override tag gave nothing: character tags always take
                // OverrideValueString, and numeric tags take OverrideValue unless it is RMiss.
                if (iValueSource != ValueSourceEnum.OverrideTagValue && iValueSource != ValueSourceEnum.OverrideTagAverageValue)
                {
                    if (ValueDataType == (int)TagDataType.DataType_Char)
                    {
                        sValueString = OverrideValueString;
                        bOverrideValueAvailable = true;
                        iValueSource = ValueSourceEnum.OverrideValueString;
                        xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.OverrideValueString;
                    }
                    else
                    {
                        if (!NumericalUtils.EqualsToRMiss(OverrideValue))
                        {
                            bOverrideValueAvailable = true;
                            dValue = OverrideValue;
                            iValueSource = ValueSourceEnum.OverrideValue;
                            xTagCVTB.OverrideSourceDuringConditionValuePass = OverrideSourceEnum.OverrideValue;
                        }
                    }
                }

                // With nothing available, OverrideAlways tags lose their value and become
                // Unavailable. OverrideOnBad tags keep their bad value and quality unchanged.
                if (!bOverrideValueAvailable)
                {
                    if (IfNotGood == (int)IfTagNotGoodEnum.OverrideAlways)
                    {
                        xTagCVTB.Value = -9999f;
                        xTagCVTB.ValQual = (int)TagQualityType.Unavailable;
                        xTagCVTB.CharVal = "";
                    }
                }
                else
                {
                    xTagCVTB.ValQual = (int)TagQualityType.ManuallyEntered;
                    if (ValueDataType == (int)TagDataType.DataType_Char)
                    {
                        xTagCVTB.CharVal = sValueString;
                    }
                    else
                    {
                        xTagCVTB.Value = (float)dValue;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitHandler:

            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Average pass of the override logic. For tags whose ValQual is not acceptable, or that
        /// are OverrideAlways, it copies an averaged override tag's Average into this tag's TagCVTB
        /// with ManuallyEntered quality; character tags take CharVal instead. The source is
        /// recorded in OverrideSourceDuringAveragePass. Constant overrides are ignored, and nothing
        /// changes when no value is found.
        /// </summary>
        public string ApplyOverrideForAverageRelatedTags()
        {
            string sMessage = "";
            try
            {
                TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[TID.ToString()];
                if (TagType == (int)TagTypeConst.GBLMANUAL)
                {
                    goto ExitHandler;
                }
                // LastGoodValue and critical tags are never overridden in this pass.
                if (IfNotGood == (int)IfTagNotGoodEnum.LastGoodValue
                    || IfNotGood == (int)IfTagNotGoodEnum.CriticalAbortExecution)
                {
                    goto ExitHandler;
                }

                bool bOverrideValueAvailable = false;
                bool bOverrideTagValue = false;
                Double dValue = Constants.RMiss;
                string sValueString = "";

                switch ((IfTagNotGoodEnum)IfNotGood)
                {
                    case IfTagNotGoodEnum.OverrideOnBadLastGoodValue:
                    case IfTagNotGoodEnum.OverrideOnBad:
                        // If an earlier pass already wrote an override and set ValQual to
                        // ManuallyEntered, OverrideOnBad tags count as acceptable and are skipped
                        // here.
                        if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                        {
                        }
                        else
                        {
                            bOverrideTagValue = true;
                        }
                        break;
                    case IfTagNotGoodEnum.OverrideAlways:
                        bOverrideTagValue = true;
                        break;
                }

                if (!bOverrideTagValue)
                {
                    goto ExitHandler;
                }

                if (OverrideTag != 0)
                {
                    string sKeyTID = OverrideTag.ToString();
                    TagInSsd xTagInSsdOverride;
                    if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.DataServerApp
                        || AppContentBase.AOLApplicationType == AOLAppTypeEnum.ConfigurationApp)
                        xTagInSsdOverride = AppContentBase.m_dicTIDTagInSsd[sKeyTID];
                    else
                        xTagInSsdOverride = AppContentBase.m_CurrentDCRunInputs.m_dicTIDTagInSsd[sKeyTID];
                    if (xTagInSsdOverride.ValueDataType != ValueDataType)
                    {
                        sMessage = string.Format(Resources.TagAndItsOverrideTagHaveDifferentDataType,
                            Name, xTagInSsdOverride.Name);
                        goto ExitHandler;
                    }
                    TagCVTB xTagCVTBOverride = AppContentBase.m_dicTIDTagCVTB[sKeyTID];
                    // Only override tags with a non-zero AveragePeriod are used here; an override
                    // tag with AveragePeriod 0 leaves this tag unchanged.
                    if (xTagInSsdOverride.AveragePeriod != 0)
                    {
                        if (xTagCVTBOverride.AvgQual == (int)TagQualityType.Good 
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ContainsRecentChanges
                            || xTagCVTBOverride.AvgQual == (int)TagQualityType.ManuallyEntered)
                        {
                            if (xTagInSsdOverride.ValueDataType == (int)TagDataType.DataType_Char)
                            {
                                sValueString = xTagCVTBOverride.CharVal;
                                xTagCVTB.OverrideSourceDuringAveragePass = OverrideSourceEnum.OverrideTagValue;
                            }
                            else
                            {
                                dValue = xTagCVTBOverride.Average;
                                xTagCVTB.OverrideSourceDuringAveragePass = OverrideSourceEnum.OverrideTagAverageValue;
                            }
                            bOverrideValueAvailable = true;
                        }
                    }
                }

                if (bOverrideValueAvailable)
                {
                    xTagCVTB.ValQual = (int)TagQualityType.ManuallyEntered;
                    if (ValueDataType == (int)TagDataType.DataType_Char)
                    {
                        xTagCVTB.CharVal = sValueString;
                    }
                    else
                    {
                        xTagCVTB.Value = (float)dValue;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitHandler:

            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Answers whether this tag lets a run proceed and gives a localised reason when it does
        /// not. It reads the TagCVTB qualities and override settings but changes nothing, and
        /// GBLMANUAL tags get no special case. The returned string is only for errors. An IfNotGood
        /// value no case handles leaves bHasGoodQuality false with an empty reason.
        /// </summary>
        public string CheckQualityToRun( out bool bHasGoodQuality, out string sReason)
        {
            string sMessage = "";
            bHasGoodQuality = false;
            sReason = "";
            try
            {
                TagCVTB xTagCVTB = AppContentBase.m_dicTIDTagCVTB[TID.ToString()];
                int iAveragePeriod;
                bool bQualityGoodAsOverrideTag;

                switch ((IfTagNotGoodEnum)IfNotGood)
                {
                    // LastGoodValue tags, and likewise OverrideOnBadLastGoodValue tags below,
                    // never block a run.
                    case IfTagNotGoodEnum.LastGoodValue:
                        bHasGoodQuality = true;
                        break;
                    // Critical tags need exactly Good quality. The reason names the actual
                    // quality, converted by QualUtils.QualInt2C.
                    case IfTagNotGoodEnum.CriticalAbortExecution:
                        if (AveragePeriod == 0)
                        {
                            if (xTagCVTB.ValQual == (int)TagQualityType.Good)
                            {
                                bHasGoodQuality = true;
                            }
                            else
                            {
                                sReason = string.Format(Resources.TagIsCriticalAndItsQualityIs, m_Name, QualUtils.QualInt2C(xTagCVTB.ValQual));
                            }
                        }
                        else
                        {
                            if (xTagCVTB.AvgQual == (int)TagQualityType.Good)
                            {
                                bHasGoodQuality = true;
                            }
                            else
                            {
                                sReason = string.Format(Resources.TagIsCriticalAndItsAverageQualityIs, m_Name, QualUtils.QualInt2C(xTagCVTB.AvgQual));
                            }
                        }
                        break;
                    case IfTagNotGoodEnum.OverrideOnBadLastGoodValue:
                        bHasGoodQuality = true;
                        break;
                    case IfTagNotGoodEnum.OverrideOnBad:
                        // Character tags always pass, matching the override passes, which always
                        // accept OverrideValueString.
                        if (ValueDataType == (int)TagDataType.DataType_Char)
                        {
                            bHasGoodQuality = true;
                            break;
                        }

                        if (AveragePeriod == 0)
                        {
                            if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                                || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                            {
                                bHasGoodQuality = true;
                            }
                        }
                        else
                        {
                            if (xTagCVTB.AvgQual == (int)TagQualityType.Good || xTagCVTB.AvgQual == (int)TagQualityType.ContainsRecentChanges
                                || xTagCVTB.AvgQual == (int)TagQualityType.ManuallyEntered)
                            {
                                bHasGoodQuality = true;
                            }
                        }

                        // A bad numeric tag passes if OverrideValue is not RMiss; otherwise it
                        // needs an override tag, whose quality decides. Example: bad ValQual,
                        // OverrideValue RMiss and OverrideTag 0 give false with the
                        // lack-of-override reason.
                        if (!bHasGoodQuality)
                        {
                            if (!NumericalUtils.EqualsToRMiss(OverrideValue))
                            {
                                bHasGoodQuality = true;
                            }
                            else
                            {
                                if (OverrideTag == 0)
                                {
                                    bHasGoodQuality = false;
                                    sReason = string.Format(Resources.QualityOfTagNotGoodToRunDueToLackOfOverrideTagAndOverrideValue, m_Name);
                                }
                                else
                                {
                                    // The override tag's AveragePeriod, returned alongside the
                                    // result, chooses between the current-value and average-value
                                    // wording of the reason.
                                    sMessage = GetQualityAsOverrideTag(OverrideTag, out iAveragePeriod, out bQualityGoodAsOverrideTag);
                                    if (sMessage != "")
                                        goto ExitHandler;
                                    if (bQualityGoodAsOverrideTag)
                                    {
                                        bHasGoodQuality = true;
                                    }
                                    else
                                    {
                                        bHasGoodQuality = false;
                                        if (iAveragePeriod == 0)
                                            sReason = string.Format(Resources.QualityOfTagNotGoodToRunSinceTheQualityOfItsOverrideTagIsNotGoodEnough, m_Name);
                                        else
                                            sReason = string.Format(Resources.QualityOfTagNotGoodToRunSinceTheQualityOfTheAverageValueOfItsOverrideTagIsNotGoodEnough, m_Name);
                                    }
                                }
                            }
                        }
                        break;
                    case IfTagNotGoodEnum.OverrideAlways:
                        // OverrideAlways ignores the tag's own quality and checks only whether
                        // some override could be supplied.
                        if (ValueDataType == (int)TagDataType.DataType_Char)
                        {
                            bHasGoodQuality = true;
                        }
                        else
                        {
                            // A constant numeric override is enough; otherwise the override tag's
                            // quality decides, as for OverrideOnBad.
                            if (!NumericalUtils.EqualsToRMiss(OverrideValue))
                            {
                                bHasGoodQuality = true;
                            }
                            else
                            {
                                if (OverrideTag == 0)
                                {
                                    bHasGoodQuality = false;
                                    sReason = string.Format(Resources.QualityOfTagNotGoodToRunDueToLackOfOverrideTagAndOverrideValue, m_Name);
                                }
                                else
                                {
                                    sMessage = GetQualityAsOverrideTag(OverrideTag, out iAveragePeriod, out bQualityGoodAsOverrideTag);
                                    if (sMessage != "")
                                        goto ExitHandler;
                                    if (bQualityGoodAsOverrideTag)
                                    {
                                        bHasGoodQuality = true;
                                    }
                                    else
                                    {
                                        bHasGoodQuality = false;
                                        if (iAveragePeriod == 0)
                                            sReason = string.Format(Resources.QualityOfTagNotGoodToRunSinceTheQualityOfItsOverrideTagIsNotGoodEnough, m_Name);
                                        else
                                            sReason = string.Format(Resources.QualityOfTagNotGoodToRunSinceTheQualityOfTheAverageValueOfItsOverrideTagIsNotGoodEnough, m_Name);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Reports whether an override tag offers an acceptable value: ValQual when its
        /// AveragePeriod is 0, AvgQual otherwise, with Good, ContainsRecentChanges and
        /// ManuallyEntered all accepted. It uses AppContentBase.m_dicTIDTagInSsd whatever the
        /// application type. An unknown TID becomes a returned error with iAveragePeriod left at 0.
        /// </summary>
        private static string GetQualityAsOverrideTag(int iOverrideTagID, out int iAveragePeriod, out bool bQualityGoodAsOverrideTag)
        {
            string sMessage = "";
            bQualityGoodAsOverrideTag = false;
            iAveragePeriod = 0;
            try
            {
                string sKeyTID = iOverrideTagID.ToString();
                TagCVTB xTagCVTB;
                TagInSsd xTagInSsd = AppContentBase.m_dicTIDTagInSsd[sKeyTID];
                xTagCVTB = AppContentBase.m_dicTIDTagCVTB[sKeyTID];
                iAveragePeriod = xTagInSsd.AveragePeriod;
                if (iAveragePeriod == 0)
                {
                    if (xTagCVTB.ValQual == (int)TagQualityType.Good || xTagCVTB.ValQual == (int)TagQualityType.ContainsRecentChanges
                        || xTagCVTB.ValQual == (int)TagQualityType.ManuallyEntered)
                    {
                        bQualityGoodAsOverrideTag = true;
                    }
                }
                else
                {
                    if (xTagCVTB.AvgQual == (int)TagQualityType.Good || xTagCVTB.AvgQual == (int)TagQualityType.ContainsRecentChanges
                        || xTagCVTB.AvgQual == (int)TagQualityType.ManuallyEntered)
                    {
                        bQualityGoodAsOverrideTag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage != "")
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// True only when UseDSForOnline is set and DataSource is neither null nor empty. Any
        /// exception is rethrown with the routine name instead of being returned.
        /// </summary>
        public bool ReadyToBackup
        {
            get
            {
                string sMessage = "";
                bool bReady = false;
                try
                {
                    if (UseDSForOnline && !string.IsNullOrEmpty(DataSource))
                        bReady = true;
                }
                catch (Exception ex)
                {
                    sMessage = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (sMessage != "")
                {
                    sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sMessage);
                }
                return bReady;
            }
        }

        /// <summary>
        /// Turns the slice IDs in lstSlice into BasDataSliceInSSD entries taken from the group's
        /// dictionary. It appends them to m_lstBasDataSlice in start-time order and rejects
        /// reversed or overlapping slices with a formatted message. An empty list does nothing.
        /// </summary>
        public string ProcessBadDataSlices(BadDataSlicesGroup xBadDataSlicesGroup, List<int> lstSlice)
        {
            string sMessage = "";
            DateTime dtStart;
            DateTime dtEnd;
            try
            {
                if (lstSlice.Count == 0)
                    goto ExitHandler;

                List<BasDataSliceInSSD> lstTemp = new List<BasDataSliceInSSD>();
                Double dStartTime, dEndTime;
                int iDataOption;
                int i;
                BadDataSlice xBadDataSlice;

                foreach (var iSlice in lstSlice)
                {
                    // IDs are looked up by their decimal string; an unknown ID throws and is
                    // returned as the caught message.
                    xBadDataSlice = xBadDataSlicesGroup.dicBadDataSlice[iSlice.ToString()];
                    dStartTime = xBadDataSlice.StartTime.GetDoubleValue();
                    dEndTime = xBadDataSlice.EndTime.GetDoubleValue();
                    // Checked before anything is appended, so a reversed slice leaves
                    // m_lstBasDataSlice unchanged. A slice whose start equals its end is accepted.
                    if (dStartTime > dEndTime)
                    {
                        dtStart = DateTime.FromOADate(dStartTime);
                        dtEnd = DateTime.FromOADate(dEndTime);
                        sMessage = string.Format(Resources.StartTimeIsLaterThanEndTime, 
                            dtStart.ToString(AOLTime.RawdataDTFormat), dtEnd.ToString(AOLTime.RawdataDTFormat));
                        goto ExitHandler;
                    }
                    iDataOption = xBadDataSlice.DataOption.GetIntValue();
                    // The slice keeps its ID so the overlap check below can look up its name for
                    // the message.
                    lstTemp.Add(new BasDataSliceInSSD(iSlice, dStartTime, dEndTime, iDataOption));
                }

                int iCountOfSlices;
                Double[] dBasicRawKeys;
                int[] iIndexForBasicRawKeys;

                iCountOfSlices = lstTemp.Count;
                dBasicRawKeys = new Double[iCountOfSlices];
                iIndexForBasicRawKeys = new int[iCountOfSlices];
                // Sort keys are the OLE Automation dates of the start times. The index array
                // follows the keys through ShellSortDoubles, so entry i names the slice with the
                // i-th earliest start; for example, starts 3.0, 1.0 and 2.0 give indices 1, 2, 0.
                for (i = 0; i < iCountOfSlices; i++)
                {
                    dBasicRawKeys[i] = lstTemp[i].StartTime.ToOADate();
                    iIndexForBasicRawKeys[i] = i;
                }
                // A sort error is returned before anything is appended.
                sMessage = AOLSort.ShellSortDoubles(ref dBasicRawKeys, ref iIndexForBasicRawKeys);
                if (sMessage != "")
                    goto ExitHandler;

                for (i = 0; i < iCountOfSlices; i++)
                {
                    // Slices are appended after any already in the list, which is not cleared
                    // between calls.
                    m_lstBasDataSlice.Add(lstTemp[iIndexForBasicRawKeys[i]]);
                }
                
                string sSliceName1;
                string sSliceName2;
                // Each list position from 1 to iCountOfSlices - 1 is compared with the entry
                // before it. A start strictly earlier than the previous end is an error; intervals
                // that only touch are allowed. Example: 01:00-02:00 followed by 01:30-03:00 fails,
                // reporting 01:30 with the later slice's name and 02:00 with the earlier slice's.
                // The slices have already been appended when this error is returned.
                for (i = 1; i < iCountOfSlices; i++)
                {
                    if (m_lstBasDataSlice[i].StartTime < m_lstBasDataSlice[i-1].EndTime)
                    {
                        sSliceName2 = xBadDataSlicesGroup.dicBadDataSlice[m_lstBasDataSlice[i-1].SliceID.ToString()].Name.GetStringValue();
                        sSliceName1 = xBadDataSlicesGroup.dicBadDataSlice[m_lstBasDataSlice[i].SliceID.ToString()].Name.GetStringValue();
                        dtEnd = m_lstBasDataSlice[i - 1].EndTime;
                        dtStart = m_lstBasDataSlice[i].StartTime;
                        sMessage = string.Format(Resources.TimeIntervalOverlapEncounteredTheStartTimeOfSliceIsEarlierThanTheEndTimeOfSlice,
                            dtStart.ToString(AOLTime.RawdataDTFormat), sSliceName1, dtEnd.ToString(AOLTime.RawdataDTFormat), sSliceName2);
                        goto ExitHandler;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage != "")
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }

        /// <summary>
        /// Appends one PMatchInSSD per start/end pair to m_lstPMatchInSSD, ordered by start time
        /// with the same index sort as ProcessBadDataSlices. Unlike the slices, the pairs are not
        /// checked for reversed or overlapping intervals. An empty list does nothing.
        /// </summary>
        public string ProcessMatches(PatternMatchsGroup xPatternMatchsGroup,
            List<Tuple<DateTime, DateTime>> lstMatchStartEndTime)
        {
            string sMessage = "";
            try
            {
                if (lstMatchStartEndTime.Count == 0)
                    goto ExitHandler;
                List<PMatchInSSD> lstTemp = new List<PMatchInSSD>();
                int iCountOfTime;

                for (int i = 0; i < lstMatchStartEndTime.Count; i++)
                {
                    // Item1 is used as the start and Item2 as the end of each match.
                    lstTemp.Add(new PMatchInSSD(lstMatchStartEndTime[i].Item1, lstMatchStartEndTime[i].Item2));
                }
                iCountOfTime = lstTemp.Count;

                Double[] dBasicRawKeys = new Double[iCountOfTime];
                int[] iIndexForBasicRawKeys = new int[iCountOfTime];
                for (int i = 0; i < iCountOfTime; i++)
                {
                    dBasicRawKeys[i] = lstTemp[i].StartTime.ToOADate();
                    iIndexForBasicRawKeys[i] = i;
                }
                sMessage = AOLSort.ShellSortDoubles(ref dBasicRawKeys, ref iIndexForBasicRawKeys);
                if (sMessage != "")
                    goto ExitHandler;

                for (int i = 0; i < iCountOfTime; i++)
                {
                    m_lstPMatchInSSD.Add(lstTemp[iIndexForBasicRawKeys[i]]);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        ExitHandler:
            if (sMessage != "")
            {
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMessage;
        }
    }
}
