/*
 * Holds the settings for one tag and turns them into one semicolon-separated line for an import
 * file, with a static method that builds the matching header line. The constructor runs Initialize
 * to load defaults and then applies the model type, so every property has a value before callers
 * change it through the plain get/set properties. GetHeadingLineForAODImport and
 * GetLineForAODImport take the same bForInput flag and must list their columns in the same order.
 * With true, both add eight input-only columns; with false, they leave them out. All three methods
 * turn any exception into a new Exception whose message holds the original text, its stack trace
 * and the name of the failing routine.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// Class containing the item needed for one line of tag configuration ready for CSV output
    /// </summary>
    public class TagForAODImport
    {
        #region members

        /// <summary>
        /// Not written to either output line; it is only kept so callers can read which model the
        /// tag was built for.
        /// </summary>
        private ModelTypeEnum m_ModelType;

        private string m_TagName;
        /// <summary>
        /// Held as the text of a number; GetLineForAODImport writes it without quotes, so it must
        /// stay a bare number.
        /// </summary>
        private string m_TagType;                   // 1=DMCC_IOTAG; 2=DMCC_PVTAG; 4=DMCC_ALGTAG;

        private string m_OutPutToIMD;               // (0=Private; 1=IMD)
        private string m_CIMIODevice;               // (0 = DBVL, 1 = FieldProcessor, 2 = ExtDevice, 3 = None)
        private string m_CIMIOSource;               // Source name or IP address of the Field Historian

        /// <summary>
        /// Written only when the line is built with bForInput true.
        /// </summary>
        private string m_BadFlagFrozenValues;       // (0=No; 1=Yes)
        private string m_LowLimit;                  // -1.0e+20
        private string m_LowLimitClampFlag;         // (0=No Clamping; 1=Clamp)
        private string m_UpperLimit;                // 1.0e+20
        private string m_UpperLimitClampFlag;       // (0=No Clamping; 1=Clamp)

        /// <summary>
        /// This field and the six after it appear only in input lines (bForInput true), in this
        /// order.
        /// </summary>
        private string m_AveragePeriod;             // (Seconds)
        private string m_SSTimeSpan;                // (Seconds)
        private string m_SSMethod;                  // (0:Tracking, 1:Linear Regression, 2:Filtered-4:Iterative)
        private string m_Tolerance;                 // percent
        private string m_TrendTolerance;            // percent
        private string m_LightFilter;               // Filter Time constant in seconds
        private string m_HeavyFilter;               // Filter Time constant in seconds

        /// <summary>
        /// The two plot scales close every line, whether or not it is an input line.
        /// </summary>
        private string m_UpperPlotScale;            // 1e+35
        private string m_LowerPlotScale;            // -1e+35

        #endregion

        /// <summary>
        /// Initialize must run first because it resets m_ModelType to UNKNOWN; assigning iModelType
        /// afterwards is what keeps the caller's value.
        /// </summary>
        public TagForAODImport(ModelTypeEnum iModelType)
        {
            Initialize();

            m_ModelType = iModelType;
        }

        private void Initialize()
        {
            // Stays empty unless the try block fails; a non-empty value is the signal to rethrow
            // below.
            string sMessage = "";

            try 
            {
                m_ModelType = ModelTypeEnum.UNKNOWN;
                m_TagName = "";
                // The enum member is cast to Int16 and written as its decimal digits, so the
                // column holds a number and not the enum name.
                m_TagType = ((Int16)AopType.AOP_INPUT).ToString();      //"4";
                m_OutPutToIMD = "No";                                   // (0=Private; 1=IMD)
                m_CIMIODevice = "None";                                 // (0 = DBVL, 1 = FieldProcessor, 2 = ExtDevice, 3 = None)
                m_CIMIOSource = "DBVL";                                 // Source name or IP address of the device to which the tag is to be connected
                m_BadFlagFrozenValues = "0";                            // (0=No; 1=Yes)
                m_LowLimit = "-1.0e+20";
                m_LowLimitClampFlag = "0";
                m_UpperLimit = "1.0e+20";
                m_UpperLimitClampFlag = "0";
                m_AveragePeriod = "0";
                m_SSTimeSpan = "0";                                     // (Seconds)
                // Stored as the numeric code of SSMethodEnum.TRACKING, in the same way as TagType.
                m_SSMethod = ((Int16)SSMethodEnum.TRACKING).ToString(); // (0:Tracking, 1:Linear Regression, 2:Filtered-4:Iterative)
                m_Tolerance = "0.0";                                    // percent
                m_TrendTolerance = "0.0";                               // percent
                m_LightFilter = "0.8";                                  // Filter Time constant in seconds
                m_HeavyFilter = "0.2";                                  // Filter Time constant in seconds
                m_UpperPlotScale = "1e+35";
                m_LowerPlotScale = "-1e+35";
            }
            catch (Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMessage.Length > 0)
            {
                // Appends the declaring class name and the method's signature text, for example
                // "TagForAODImport.Void Initialize()", so the message shows where it failed; the
                // original exception type is lost because a plain Exception is thrown.
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMessage);
            }
        }


        #region PublicMethods

        #region PublicProperties

        public ModelTypeEnum ModelType
        {
            get { return m_ModelType; }
            set { m_ModelType = value; }
        }

        public string TagName
        {
            get { return m_TagName; }
            set { m_TagName = value; }
        }

        public string TagType
        {
            get { return m_TagType; }
            set { m_TagType = value; }
        }

        public string OutPutToIMD
        {
            get { return m_OutPutToIMD; }
            set { m_OutPutToIMD = value; }
        }

        public string CIMIODevice
        {
            get { return m_CIMIODevice; }
            set { m_CIMIODevice = value; }
        }

        public string CIMIOSource
        {
            get { return m_CIMIOSource; }
            set { m_CIMIOSource = value; }
        }

        public string BadFlagFrozenValues
        {
            get { return m_BadFlagFrozenValues; }
            set { m_BadFlagFrozenValues = value; }
        }

        public string LowLimit
        {
            get { return m_LowLimit; }
            set { m_LowLimit = value; }
        }

        public string LowLimitClampFlag
        {
            get { return m_LowLimitClampFlag; }
            set { m_LowLimitClampFlag = value; }
        }

        public string UpperLimit
        {
            get { return m_UpperLimit; }
            set { m_UpperLimit = value; }
        }

        public string UpperLimitClampFlag
        {
            get { return m_UpperLimitClampFlag; }
            set { m_UpperLimitClampFlag = value; }
        }

        public string AveragePeriod
        {
            get { return m_AveragePeriod; }
            set { m_AveragePeriod = value; }
        }

        public string SSTimeSpan
        {
            get { return m_SSTimeSpan; }
            set { m_SSTimeSpan = value; }
        }

        public string SSMethod
        {
            get { return m_SSMethod; }
            set { m_SSMethod = value; }
        }

        public string Tolerance
        {
            get { return m_Tolerance; }
            set { m_Tolerance = value; }
        }

        public string TrendTolerance
        {
            get { return m_TrendTolerance; }
            set { m_TrendTolerance = value; }
        }

        public string LightFilter
        {
            get { return m_LightFilter; }
            set { m_LightFilter = value; }
        }

        public string HeavyFilter
        {
            get { return m_HeavyFilter; }
            set { m_HeavyFilter = value; }
        }

        public string UpperPlotScale
        {
            get { return m_UpperPlotScale; }
            set { m_UpperPlotScale = value; }
        }

        public string LowerPlotScale
        {
            get { return m_LowerPlotScale; }
            set { m_LowerPlotScale = value; }
        }

        #endregion

        /// <summary>
        /// Returns the header row as quoted column names joined by ';'. With bForInput true it has
        /// 19 columns; with false it has 11, because BadFlagFrozenValues and the seven averaging,
        /// steady-state and filter columns are dropped.
        /// </summary>
        public static string GetHeadingLineForAODImport(bool bForInput)
        {
            string sOutput = "";
            string sLine = "";
            List<string> TagsList = null;

            try 
            {
                TagsList = new List<string>();

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagName"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagType"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("OutPutToIMD"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("CIMIODevice"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("CIMIOSource"));
                // Uses the same condition and position as GetLineForAODImport; moving a column in
                // only one of the two methods would put every later value under the wrong heading.
                if (bForInput)
                {
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("BadFlagFrozenValues"));
                }
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowLimit"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowLimitClampFlag"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperLimit"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperLimitClampFlag"));
                if (bForInput)
                {
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("AveragePeriod"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SSTimeSpan"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SSMethod"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Tolerance"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TrendTolerance"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LightFilter"));
                    TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("HeavyFilter"));
                }
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperPlotScale"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowerPlotScale"));

                // No trailing separator and no line break are added, so the caller supplies the
                // line endings.
                sLine = string.Join(";", TagsList);
            }
            catch (Exception exc)
            {
                sOutput = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sOutput.Length > 0)
            {
                sOutput = sOutput + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sOutput);
            }

            return sLine;
        }

        /// <summary>
        /// Builds one data row from the current field values, in the header's column order. Text
        /// fields (TagName, OutPutToIMD, CIMIODevice, CIMIOSource) are quoted and numeric fields
        /// are written as stored. With the default values and bForInput false, the line ends with
        /// ;-1.0e+20;0;1.0e+20;0;1e+35;-1e+35.
        /// </summary>
        public string GetLineForAODImport(bool bForInput)
        {
            string sOutput = "";
            string sLine = "";
            List<string> TagsList = null;

            try
            {
                TagsList = new List<string>();

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_TagName));
                // Written without quotes, unlike the text columns next to it; a null value becomes
                // an empty column, because string.Join writes null elements as empty strings.
                TagsList.Add(m_TagType);
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_OutPutToIMD));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_CIMIODevice));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_CIMIOSource));
                if (bForInput)
                {
                    TagsList.Add(m_BadFlagFrozenValues);
                }
                TagsList.Add(m_LowLimit);
                TagsList.Add(m_LowLimitClampFlag);
                TagsList.Add(m_UpperLimit);
                TagsList.Add(m_UpperLimitClampFlag);
                if (bForInput)
                {
                    TagsList.Add(m_AveragePeriod);
                    TagsList.Add(m_SSTimeSpan);
                    TagsList.Add(m_SSMethod);
                    TagsList.Add(m_Tolerance);
                    TagsList.Add(m_TrendTolerance);
                    TagsList.Add(m_LightFilter);
                    TagsList.Add(m_HeavyFilter);
                }
                TagsList.Add(m_UpperPlotScale);
                TagsList.Add(m_LowerPlotScale);

                // Unquoted values are joined as stored, so none of them may contain ';' itself or
                // the column count would shift.
                sLine = string.Join(";", TagsList);
            }
            catch (Exception exc)
            {
                sOutput = exc.Message + "\r\n" + exc.StackTrace;
            }

            // Any failure, for example in the quoting helper, ends up here and is rethrown with
            // this routine's name; no partial line is returned.
            if (sOutput.Length > 0)
            {
                sOutput = sOutput + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sOutput);
            }

            return sLine;
        }


        #endregion
    }
}
