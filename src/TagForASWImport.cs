/*
 * Holds one tag's settings and current value and turns them into a semicolon-separated line for an
 * import file, with a static method that builds the matching header line. The constructor loads
 * defaults through Initialize before applying the model type. GetHeadingLineForASWImport and
 * GetLineForASWImport must list the same eleven columns in the same order; Description, ModelType,
 * Value and StringValue are held but never written. SetTagValue stores incoming text either as a
 * string or as a parsed number, depending on ValueDataType. It reports problems through its return
 * value instead of throwing, while the other methods rethrow failures as a new Exception that
 * carries the routine name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// Class containing the item needed for one line of tag configuration ready for CSV output
    /// </summary>
    public class TagForASWImport
    {
        #region members

        private ModelTypeEnum m_ModelType;

        private string m_TagName;
        private string m_DcsImsUnits;                           // IMD compatible dcs tag units
        private string m_Description;
        private string m_TagType;                               // (1=DMCC_IOTAG; 2=DMCC_PVTAG; 4=DMCC_ALGTAG)
        private string m_OutPutToIMD;                           // (0=Private; 1=IMD)
        private string m_CIMIODevice;                           // (0 = DBVL, 1 = FieldProcessor, 2 = ExtDevice, 3 = None)
        private string m_CIMIOSource;                           // Source name or IP address of the Field Historian

        private string m_LowLimit;
        private string m_LowLimitClampFlag;                     // (0=No Clamping; 1=Clamp)
        private string m_UpperLimit;
        private string m_UpperLimitClampFlag;                   // (0=No Clamping; 1=Clamp)

        /// <summary>
        /// Holds the decimal text of an AOL_DATATYPE_IMD member; SetTagValue compares it as a
        /// string, so it must match that form exactly, with no padding and not the member's name.
        /// </summary>
        private string m_ValueDataType;
        /// <summary>
        /// Changed only by SetTagValue, and only for the numeric data type; Initialize starts it at
        /// Constants.RMiss.
        /// </summary>
        private double m_Value;
        private string m_StringValue;

        #endregion

        /// <summary>
        /// Initialize runs first because it resets m_ModelType; the argument assigned afterwards is
        /// what remains.
        /// </summary>
        public TagForASWImport(ModelTypeEnum iModelType)
        {
            Initialize();

            m_ModelType = iModelType;
        }

        private void Initialize()
        {
            string sMessage = "";

            try 
            {
                m_ModelType = ModelTypeEnum.UNKNOWN;
                m_TagName = "";
                m_Description = "";
                m_DcsImsUnits = "";
                m_TagType = ((Int16)AopType.AOP_INPUT).ToString();      //"4";
                m_OutPutToIMD = "No";                                   // (0=Private; 1=IMD)
                m_CIMIODevice = "None";                                 // (0 = DBVL, 1 = FieldProcessor, 2 = ExtDevice, 3 = None) 
                m_CIMIOSource = "DBVL";                                 // Source name or IP address of the device to which the tag is to be connected 
                m_LowLimit = "-1.0e+20";
                m_LowLimitClampFlag = "0";
                m_UpperLimit = "1.0e+20";
                m_UpperLimitClampFlag = "0";

                // Written without quotes into the ValueDataType column, and used by SetTagValue to
                // decide how to store an incoming value.
                m_ValueDataType = "2";
                m_Value = Constants.RMiss;
                m_StringValue = "";
            }
            catch (Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMessage.Length > 0)
            {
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

        public string DcsImsUnits
        {
            get { return m_DcsImsUnits; }
            set { m_DcsImsUnits = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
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

        public string ValueDataType
        {
            get { return m_ValueDataType; }
            set { m_ValueDataType = value; }
        }

        public double Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string StringValue
        {
            get { return m_StringValue; }
            set { m_StringValue = value; }
        }

        #endregion

        /// <summary>
        /// Returns the header row as 11 quoted names joined by ';'. Here the device and source
        /// columns come last, after the limit columns, which is not the order the fields are
        /// declared in.
        /// </summary>
        public static string GetHeadingLineForASWImport()
        {
            string sOutput = "";
            string sLine = "";
            List<string> TagsList = null;

            try 
            {
                TagsList = new List<string>();

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagName"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("DcsImsUnits"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagType"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("OutPutToIMD"));
                // ValueDataType sits between OutPutToIMD and LowLimit, and GetLineForASWImport
                // must write it at the same position.
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("ValueDataType"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowLimit"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowLimitClampFlag"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperLimit"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperLimitClampFlag"));

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("CIMIODevice"));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight("CIMIOSource"));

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
        /// Builds one data row that matches the header. TagName, DcsImsUnits, OutPutToIMD,
        /// CIMIODevice and CIMIOSource are quoted, and the rest are written as stored. With the
        /// default values, the part after OutPutToIMD reads ;2;-1.0e+20;0;1.0e+20;0; followed by
        /// the quoted device and source.
        /// </summary>
        public string GetLineForASWImport()
        {
            string sOutput = "";
            string sLine = "";
            List<string> TagsList = null;

            try
            {
                TagsList = new List<string>();

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_TagName));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_DcsImsUnits));
                TagsList.Add(m_TagType);
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_OutPutToIMD));

                TagsList.Add(m_ValueDataType);
                TagsList.Add(m_LowLimit);
                TagsList.Add(m_LowLimitClampFlag);
                TagsList.Add(m_UpperLimit);
                TagsList.Add(m_UpperLimitClampFlag);

                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_CIMIODevice));
                TagsList.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_CIMIOSource));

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
        /// Stores sValue according to ValueDataType and returns an error message, or an empty
        /// string on success. Callers must check the result because nothing is thrown, and
        /// ValueDataType must be set before the call.
        /// </summary>
        public string SetTagValue(string sValue)
        {
            string sOutput = "";


            try
            {
                // The enum member is cast to Int16 and turned into digits so it can be compared
                // with the stored text.
                if (m_ValueDataType == ((Int16)AOL_DATATYPE_IMD.STRING).ToString())
                {
                    m_StringValue = sValue;
                }
                else if (m_ValueDataType == ((Int16)AOL_DATATYPE_IMD.VALUE).ToString())
                {
                    double dValue = 0.0;
                    // NumberStyles.Any accepts signs, exponents, group separators, currency
                    // symbols and parentheses. With a culture that uses ',' for groups and '.' for
                    // decimals, "1,234.5" gives 1234.5 and "(5)" gives -5; a null or empty sValue
                    // fails to parse.
                    if (!double.TryParse(sValue, NumberStyles.Any, AOLConstants.Culture_enUS, out dValue))
                    {
                        // After a failed parse, m_Value keeps its previous value, for example
                        // Constants.RMiss on a new tag.
                        sOutput = string.Format(Resources.FailedToConvertToADecimal, sValue);
                    }
                    else
                    {
                        m_Value = dValue;
                    }
                }
                else
                {
                    // Any other data type stores nothing, and the message names both the data type
                    // and the tag.
                    sOutput = string.Format(Resources.UnexpectedValueDataTypeEncounteredForTag, m_ValueDataType, m_TagName);
                }
            }
            catch (Exception exc)
            {
                sOutput = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sOutput != "")
            {
                // The routine name is added only to non-empty messages, so success still returns
                // an empty string.
                sOutput = sOutput + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sOutput;
        }

        #endregion
    }
}
