/*
 * Holds one tag's attributes for plant data import and renders them as semicolon-separated text.
 * The constructor fills every field except the description with defaults. Several setters
 * normalise input by trimming it or by ignoring empty values. GetHeadingLineForPlantDataImport
 * builds a header row and GetLineForPlantDataImport builds the matching data row for an instance.
 * Both take the same flag, which picks the column set, so callers must pass the same value to both
 * for the columns to line up. Any failure is turned into a plain Exception whose message ends with
 * the routine name.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Fields are written only through the setters or Initialize, so the rules the setters apply
    /// (trim, blank-to-empty, ignore-empty) decide what the two line builders later emit.
    /// </summary>
    public  class TagForPlantDataImport
    {
        private string m_TagName;
        private string m_Description;
        private string m_DcsImsUnits;
        private string m_TagType;

        //Specific to AtOnce or Cloud.
        private string m_CIMIODevice;
        /// <summary>
        /// The limits are kept as text and only parsed in GetLineForPlantDataImport with the flag
        /// set, where a non-numeric value aborts the row with an error.
        /// </summary>
        private string m_LowLimit;
        private string m_UpperLimit;
        private string m_OverrideTag;
        /// <summary>
        /// Written to the data row as the raw integer, with no lookup or quoting.
        /// </summary>
        private int m_ValueDataType;
        /// <summary>
        /// The default 1e+35 is written out in en-US format when the flag is true.
        /// </summary>
        private double m_OverrideValue;
        private string m_OverrideValueString;
        private string m_Formula;

        //Specific to OPH.
        private string m_LowerPlotScale;
        /// <summary>
        /// Plot scales default to -1e+35 and 1e+35, and are parsed with the current culture rather
        /// than the invariant culture used for the limits.
        /// </summary>
        private string m_UpperPlotScale;

        //Both AtOnce/Cloud and OPH.
        private string m_DataSource;

        //OPH.
        private string m_Scale;

        //Manual Input Data Source Attributes.
        private double m_ManualInputValue;
        /// <summary>
        /// Unlike the other string setters, this one stores null and empty values as given.
        /// </summary>
        private string m_ManualInputValueString;

        public TagForPlantDataImport()
        {
            Initialize();
        }
        
        /// <summary>
        /// Description is not assigned here, so it stays null until its setter runs; every other
        /// field gets a default.
        /// </summary>
        private void Initialize()
        {
            string strErrorMsg = "";
            try
            {
                m_TagName = "";
                m_DcsImsUnits = "";
                // The default tag type is the integer of TagTypeConst.GBLDCS stored as a string,
                // and GetLineForPlantDataImport later passes it through AOLLists.S2I.
                m_TagType = ((int)TagTypeConst.GBLDCS).ToString();
                m_ValueDataType = (int)TagDataType.DataType_Single;
                m_CIMIODevice = "None";
                double dLowLimit = -1e+20;
                m_LowLimit = dLowLimit.ToString();
                double dUpperLimit = 1e+20;
                m_UpperLimit = dUpperLimit.ToString();

                m_OverrideValueString = "";
                m_OverrideTag = "";
                m_OverrideValue = 1e+35;
                m_Formula = "";

                m_ManualInputValue = -9999d;
                m_ManualInputValueString = "";

                // The two locals are reused to build the plot-scale defaults from the wider ±1e+35
                // range.
                dLowLimit = -1e+35;
                m_LowerPlotScale = dLowLimit.ToString();
                dUpperLimit = 1e+35;
                m_UpperPlotScale = dUpperLimit.ToString();
                m_DataSource = "";
                m_Scale = "0";
            }
            catch (Exception err)
            {
                strErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (strErrorMsg.Length > 0)
            {
                // Appends the declaring class and method signature to the message before
                // rethrowing, the same pattern the two line builders use.
                strErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strErrorMsg);
            }
        }

        /// <summary>
        /// Null or whitespace-only input becomes ""; otherwise the value is trimmed, so "  FI101 "
        /// is stored as "FI101".
        /// </summary>
        public string TagName
        {
            get { return m_TagName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_TagName = "";
                }
                else
                {
                    m_TagName = value.Trim();
                }
            }
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_Description = "";
                }
                else
                {
                    m_Description = value.Trim();
                }
            }
        }
        public string DcsImsUnits
        {
            get { return m_DcsImsUnits; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_DcsImsUnits = "";
                }
                else
                {
                    m_DcsImsUnits = value.Trim();
                }
            }
        }

        /// <summary>
        /// Stored as given with no normalisation; its text must be something AOLLists.S2I accepts
        /// for the TAGTYPEENUS list.
        /// </summary>
        public string TagType 
        { 
            get { return m_TagType; }
            set { m_TagType = value; }
        }
        
        public string CIMIODevice 
        { 
            get { return m_CIMIODevice; }
            set 
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    m_CIMIODevice = "";
                }
                else
                {
                    m_CIMIODevice = value.Trim();
                }
            }
        }

        /// <summary>
        /// A null or empty value is ignored and the previous value kept; whitespace is not trimmed,
        /// so "  " is stored and then fails parsing in GetLineForPlantDataImport.
        /// </summary>
        public string LowLimit 
        { 
            get { return m_LowLimit; }
            set 
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_LowLimit = value; 
                }
            }
        }

        public string UpperLimit 
        {
            get { return m_UpperLimit; }
            set 
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_UpperLimit = value; 
                }
            }
        }

        /// <summary>
        /// Because null and empty are ignored, this setter can't clear an override tag once one is
        /// set.
        /// </summary>
        public string OverrideTag 
        {
            get { return m_OverrideTag; }
            set 
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_OverrideTag = value;
                }
            }
        }

        public int ValueDataType 
        { 
            get { return m_ValueDataType; }
            set { m_ValueDataType = value; }
        }
        
        public double OverrideValue 
        {
            get { return m_OverrideValue; }
            set { m_OverrideValue = value; }
        }
        
        /// <summary>
        /// Same ignore-empty rule as OverrideTag, so the stored string can't be reset to "" through
        /// this setter.
        /// </summary>
        public string OverrideValueString 
        {
            get { return m_OverrideValueString; }
            set 
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_OverrideValueString = value;
                }
            }
        }

        public string Formula 
        {
            get { return m_Formula; }
            set { m_Formula = value; }
        }

        public string LowerPlotScale 
        { 
            get { return m_LowerPlotScale; }
            set { m_LowerPlotScale = value; }
        }

        public string UpperPlotScale
        {
            get { return m_UpperPlotScale; }
            set { m_UpperPlotScale = value; }
        }

        public string DataSource 
        {
            get { return m_DataSource; }
            set { m_DataSource = value; }
        }
        public string Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }


        //Manual Data Source attributes.
        public double ManualInputValue
        {
            get { return m_ManualInputValue; }
            set { m_ManualInputValue = value; }
        }
        public string ManualInputValueString
        {
            get { return m_ManualInputValueString; }
            set
            {
                // The comparison doesn't change the outcome: any different value, including null,
                // is assigned.
                if (m_ManualInputValueString != value)
                {
                    m_ManualInputValueString = value;
                }
            }
        }

        /// <summary>
        /// Each column name is wrapped in double quotes and the names are joined with semicolons,
        /// with no trailing separator.
        /// </summary>
        public static string GetHeadingLineForPlantDataImport(bool bImportFromExcel)
        {
            string strReturnValue = "";
            string strErrorMsg = "";
            List<string> listAttributes = null;

            try
            {
                listAttributes = new List<string>();
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagName"));
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Description"));
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("DcsImsUnits"));
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TagType"));
                // With the flag true the header has 15 columns, ending with ManualInputValueString
                // and then DataSource; with it false it has 9, with the plot scales before
                // DataSource and Scale last.
                if (bImportFromExcel)
                {
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("CIMIODevice"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowLimit"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperLimit"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("OverrideTag"));
                }
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("ValueDataType"));
                if (bImportFromExcel)
                {
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("OverrideValue"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("OverrideValueString"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Formula"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("ManualInputValue"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("ManualInputValueString"));
                }
                if (!bImportFromExcel)
                {
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LowerPlotScale"));
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UpperPlotScale"));
                }
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("DataSource"));
                if (!bImportFromExcel)
                {
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Scale"));
                }
                // String.Join on the quoted names, so the column count equals the number of names
                // added above.
                strReturnValue = String.Join(";", listAttributes);
            }
            catch (Exception err)
            {
                strErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (strErrorMsg.Length > 0)
            {
                strErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strErrorMsg);
            }
            return strReturnValue;
        }

        /// <summary>
        /// Emits fields in the same order and under the same flag conditions as
        /// GetHeadingLineForPlantDataImport. Parse failures set a message rather than throwing at
        /// once, so the remaining columns are skipped and the method throws at the end.
        /// </summary>
        public string GetLineForPlantDataImport(bool bImportFromExcel)
        {
            string strErrorMsg = "";
            string strReturnValue = "";
            List<string> listAttributes = null;


            try
            {
                listAttributes = new List<string>();
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_TagName));
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Description));
                listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_DcsImsUnits));
                // The tag type is mapped through AOLLists.S2I and written unquoted as the
                // resulting integer's text.
                string strTagTypeInt = AOLLists.S2I(AOLConstListEnum.TAGTYPEENUS, m_TagType).ToString();
                listAttributes.Add(strTagTypeInt);
                if (bImportFromExcel)
                {
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_CIMIODevice));
                    Double dLowLimit;
                    Double dUpperLimit;
                    // The limits are parsed with the invariant culture. The first one that fails
                    // fills strErrorMsg from a localized resource with the value and the tag name,
                    // and later columns are skipped.
                    if (!Double.TryParse(m_LowLimit, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dLowLimit))
                    {
                        strErrorMsg = String.Format(Resources.LowerLimitForTagCannotBeParsedAsADouble, m_LowLimit, m_TagName);
                    }
                    else if (!Double.TryParse(m_UpperLimit, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dUpperLimit))
                    {
                        strErrorMsg = String.Format(Resources.UpperLimitForTagCannotBeParsedAsADecimal, m_UpperLimit, m_TagName);
                    }
                    else
                    {
                        // Both limits are re-emitted in en-US format, so "-1E+20" is written back
                        // as -1E+20 regardless of the machine's culture.
                        listAttributes.Add(dLowLimit.ToString(AOLConstants.Culture_enUS));
                        listAttributes.Add(dUpperLimit.ToString(AOLConstants.Culture_enUS));
                        // An empty override tag gives an empty field without quotes, unlike the
                        // quoted strings around it.
                        if (String.IsNullOrEmpty(m_OverrideTag))
                        {
                            listAttributes.Add("");
                        }
                        else
                        {
                            listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_OverrideTag));
                        }
                    }
                }
                // Only reached with an empty message when the limits parsed or the flag is false;
                // otherwise no row is built and the error is thrown below.
                if (strErrorMsg.Length == 0)
                {
                    listAttributes.Add(m_ValueDataType.ToString());
                    if (bImportFromExcel)
                    {
                        // Numeric fields go out unquoted in en-US format, and text fields are
                        // quoted.
                        listAttributes.Add(m_OverrideValue.ToString(AOLConstants.Culture_enUS));
                        listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_OverrideValueString));
                        listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Formula));
                        listAttributes.Add(m_ManualInputValue.ToString(AOLConstants.Culture_enUS));
                        listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_ManualInputValueString));
                    }
                    if (!bImportFromExcel)
                    {
                        double dPlotValue = 0;
                        // A plot scale that parses under the current culture is rewritten in
                        // en-US, so "1,5" on a German-culture machine becomes 1.5. A value that
                        // doesn't parse is copied unquoted exactly as stored.
                        if(Double.TryParse(m_LowerPlotScale, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dPlotValue))
                        {
                            listAttributes.Add(dPlotValue.ToString(AOLConstants.Culture_enUS));
                        }
                        else
                        {
                            listAttributes.Add(m_LowerPlotScale);
                        }
                        if (Double.TryParse(m_UpperPlotScale, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dPlotValue))
                        {
                            listAttributes.Add(dPlotValue.ToString(AOLConstants.Culture_enUS));
                        }
                        else
                        {
                            listAttributes.Add(m_UpperPlotScale);
                        }
                    }
                    listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_DataSource));
                    if (!bImportFromExcel)
                    {
                        // Scale is quoted even though its default, "0", is numeric.
                        listAttributes.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_Scale));
                    }
                    // The data row goes out with no trailing separator, matching the header's
                    // format.
                    strReturnValue = String.Join(";", listAttributes);
                }
            }
            catch (Exception err)
            {
                strErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            // Both a resource-based parse message and a caught exception's text get the routine
            // suffix and are thrown as a new Exception, so no partial row is ever returned.
            if (strErrorMsg.Length > 0)
            {
                strErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strErrorMsg);
            }
            return strReturnValue;
        }
    }
}
