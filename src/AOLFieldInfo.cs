/*
 * Holds the metadata of one field in an AOL ASCII record file and turns its text-held defaults
 * into typed values. Every value is fixed by the parameterised constructor and exposed through
 * read-only properties; only the text-table type is worked out later, on first read, from the data
 * type ID and the string-in-text flag. Each typed default getter accepts a single data type ID and
 * throws an Exception carrying the message, stack trace and routine name on a type mismatch or
 * parse failure, whereas GetFieldDefaultValue returns such a message instead of throwing.
 * CompareTo orders fields by attribute number, which AOLTableInfo relies on when it sorts its
 * field lists.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;

namespace WelraRel
{
    /// <summary>
    /// Contains information about a single field within an AOL ASCII record file.
    /// </summary>
    public class AOLFieldInfo : IComparable<AOLFieldInfo>
    {
        // Default constructor to be used when we cannot initialize in the class definition
        public AOLFieldInfo()
        {
        }
        /// <summary>
        /// Copies every argument straight into its field without checking it; limits, lengths and
        /// defaults stay as raw strings and are parsed only when a getter asks for them, so a
        /// malformed default surfaces then, not here.
        /// </summary>
        public AOLFieldInfo (Int32 iAttributeNumber,
            String sAttributeName, Int32 iColumnNumber, Int32 iColumnNumberInTextTable,
            String sPrompt, Boolean bHasUserEnteredFlag,
            Boolean bMustExist, Int16 iDataTypeID, Boolean bPrimaryKey, Int16 iIndexed, Boolean bRequired,
            Boolean bAllowZeroLength, String sStringLength, String sIntegerLowerLimit, 
            String sIntegerUpperLimit, String sIntegerDefault, String sRealLowerLimit,
            String sRealUpperLimit, String sRealDefault, 
			String sStringDefault,
			Boolean bGUIOnly,
            Boolean bStringInText,
            Boolean bExclInTransfer)
        {
            // Leaving this null is what makes the DataTypeInTextTable getter compute the value on
            // its first read.
            m_DataTypeInTextTable = null;   

            m_AttributeNumber = iAttributeNumber;
            m_AttributeName = sAttributeName;
            m_ColumnNumber = iColumnNumber;
            m_ColumnNumberInTextTable = iColumnNumberInTextTable;
            m_Prompt = sPrompt;
            m_HasUserEnteredFlag = bHasUserEnteredFlag;
            m_MustExist = bMustExist;
            m_DataTypeID = iDataTypeID;
            m_PrimaryKey = bPrimaryKey;
            m_Indexed = iIndexed;
            m_Required = bRequired;
            m_AllowZeroLength = bAllowZeroLength;
            m_StringLength = sStringLength;
            m_IntegerLowerLimit = sIntegerLowerLimit;
            m_IntegerUpperLimit = sIntegerUpperLimit;
            m_IntegerDefault = sIntegerDefault;
            m_RealLowerLimit = sRealLowerLimit;
            m_RealUpperLimit = sRealUpperLimit;
            m_RealDefault = sRealDefault;
            m_StringDefault = sStringDefault;
            m_GUIOnly = bGUIOnly;   
            m_StringInText = bStringInText;
            m_ExclInTransfer = bExclInTransfer; 
        }


        public String DataTypeInTextTable
        {
            // Computes once and caches: SetDataTypeInTextTable either assigns a non-null string or
            // throws, so after one successful read later reads return the stored value. A field
            // built with the default constructor has type ID 0 and makes this getter throw.
            get
            {
                // We need this property, because the attribute is only set after this class is instanciated,
                // so it is not available when the constructor is called.

                if (m_DataTypeInTextTable == null)
                {
                    SetDataTypeInTextTable();
                }
                return m_DataTypeInTextTable;
            }
        }

        /// <summary>
        /// Determines the appropriate data type in the text table in the ASCII file format.
        /// </summary>
        public void SetDataTypeInTextTable()
        {
            String sErrorMsg = "";

            try
            {
                // The string-in-text flag wins over the type ID, e.g. a field with type 1 and
                // StringInText set maps to Text, not Integer.
                if ( m_StringInText )
                {
                    m_DataTypeInTextTable = "Text";
                }
                else if (m_DataTypeID == 1)
                {
                    m_DataTypeInTextTable = "Integer";
                }
                else if (m_DataTypeID == 2)
                {
                    m_DataTypeInTextTable = "Text";
                }
                else if ((m_DataTypeID >= 3) && (m_DataTypeID <= 5))
                {
                    m_DataTypeInTextTable = "Text";
                }
                else if (m_DataTypeID == 6)
                {
                    m_DataTypeInTextTable = "LongChar";
                }
                else if ((m_DataTypeID == 7) || (m_DataTypeID == 11))
                {
                    // Types 7 and 11 share the Long mapping; IDs 0, 10 and anything above 11 fall
                    // to the error branch below and make the method throw.
                    m_DataTypeInTextTable = "Long";
                }
                else if (m_DataTypeID == 8)
                {
                    m_DataTypeInTextTable = "Text";
                }
                else if (m_DataTypeID == 9)
                {
                    m_DataTypeInTextTable = "Bit";
                }

                else
                {
                    sErrorMsg = String.Format(AOLLocalization.Properties.Resources.UnhandledDataTypeEncountered, 
                                              (m_DataTypeID).ToString());
                }
            }
            catch (Exception xException)
            {
                // Any unexpected exception is folded into the same message path, so callers see
                // one Exception type that carries the original message and stack trace.
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

            // Only an unmapped type ID or a caught exception reaches this branch; the routine name
            // is appended before the exception is thrown.
            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg); 
            }
        }


        /// <summary>
        /// Gets the actual value for the default value of the field.
        /// </summary>
        /// <param name="xObj">is an out parameter that returns the default value</param>
        public string GetFieldDefaultValue (out Object xObj)
        {

            String sErrorMsg = "";
            // Assigned before the try so the out parameter has a value on every path, including
            // unsupported types and parse failures.
            xObj = null;
            // Default value for user-supplied strings is \0, that also seems to be the value for what user left blank as string

            try
            {
                // Types 5 and 6 take the raw string default; 1 parses as short, 7 and 9 as Int32,
                // 2 as float and 8 as double, all with the invariant culture, so "1.5" reads the
                // same whatever the machine's regional settings.
                if ((m_DataTypeID == 5) || (m_DataTypeID == 6))
                    xObj = m_StringDefault;
                else if (m_DataTypeID == 1)
                    xObj = short.Parse(m_IntegerDefault, CultureInfo.InvariantCulture);
                else if ((m_DataTypeID == 7) || (m_DataTypeID == 9))
                    xObj = Int32.Parse(m_IntegerDefault, CultureInfo.InvariantCulture);
                else if (m_DataTypeID == 2)
                    xObj = float.Parse(m_RealDefault, CultureInfo.InvariantCulture);
                else if (m_DataTypeID == 8)
                    xObj = double.Parse(m_RealDefault, CultureInfo.InvariantCulture);
                else
                {
                    // Leave obj as null
                    goto FuncExit;
                }

                // Numeric parsing never yields null, so this is reached only when a type 5 or 6
                // field has a null string default; that case becomes a single space.
                if (xObj == null)
                {
                    // This code is necessary, because if an AOL Char value is blank, then it has a specified default that is saved
                    // in the default field (instead of having the default field blank), and then in the table info it is seen as ",0" 

                    if ((m_DataTypeID == 5) || (m_DataTypeID == 6))
                    {
                        xObj = " ";
                    }
                }
            }
            catch (Exception xException)
            {
                // A parse failure, e.g. IntegerDefault "abc" on a type 1 field, lands here and
                // leaves xObj null; the message is returned to the caller, not thrown.
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        // Reached after the try and directly from the goto for types such as 3, 4 or 11, which
        // return an empty message with xObj still null, so callers must check xObj to tell them
        // from a parsed default.
        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging
                sErrorMsg = sErrorMsg + "\r\nField name: " + m_AttributeName + "   Attribute number: " + m_AttributeNumber.ToString();
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();
            }

            // An empty string means success; otherwise the text also names the field, its
            // attribute number and the routine.
            return sErrorMsg;
        }

 

        /// <summary>
        /// Gets the actual value for the default value of the field.
        /// </summary>
        public Boolean GetDefaultValueForBoolean()
        {

            String sErrorMsg = "";
            // Stays false if parsing fails; overwritten on every successful path.
            Boolean bRetVal = false;
    
            try
            {
                // Only type 9 holds booleans; any other type is reported and thrown at FuncExit.
                if (m_DataTypeID != 9)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileABooleanDataTypeIsExpected, (m_DataTypeID).ToString());
                    goto FuncExit;
                }

                // Numeric text is tried first with NumberStyles.Any, so "1" or "-3" gives true and
                // "0" gives false through the comparison below.
                if (!short.TryParse(m_IntegerDefault, NumberStyles.Any, CultureInfo.InvariantCulture, out short result))
                {
                    // When the numeric parse fails, literal text such as "True" or "false" is
                    // accepted; anything else, e.g. "yes", falls through to the error below.
                    if (Boolean.TryParse(m_IntegerDefault, out bRetVal))
                    {
                        goto FuncExit;
                    }

                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.ValueCannotBeParsedAsABoolOrShortValue, m_IntegerDefault);
                    goto FuncExit;
                }
                // Reached only when the numeric parse succeeded; any non-zero number counts as
                // true.
                bRetVal = (result != 0);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return bRetVal;
        }
        public Double GetDefaultValueForDouble()
        {

            String sErrorMsg = "";
            // This starting value is never returned: a type 8 field replaces it with the parsed
            // default and every other path throws at FuncExit.
            Double dRetVal = 1.0E+35;
    
            try
            {
                if (m_DataTypeID != 8)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileADoubleDataTypeIsExpected,(m_DataTypeID).ToString());
                    goto FuncExit;
                }
               
                // Double.Parse throws on null, empty or non-numeric text, and the catch turns that
                // into the thrown message.
                dRetVal = Double.Parse (m_RealDefault, CultureInfo.InvariantCulture);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return dRetVal;
        }
       
        public float GetDefaultValueForFloat()
        {

            String sErrorMsg = "";
            // As in the double getter, this starting value is either replaced or abandoned by the
            // throw at FuncExit.
            float fRetVal = 1.0E+35f;
    
            try
            {
                if (m_DataTypeID != 2)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileAFloatDataTypeIsExpected,(m_DataTypeID).ToString());
                    goto FuncExit;
                }
               
                // Only type 2 fields get here, e.g. RealDefault "2.5" becomes 2.5f.
                fRetVal = float.Parse (m_RealDefault, CultureInfo.InvariantCulture);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return fRetVal;
        }

        public int GetDefaultValueForInt()
        {

            String sErrorMsg = "";
            // Never reaches the caller: it is replaced on success and every other path throws.
            int iRetVal = 9999;
             
            try
            {
                // Only type 7 is accepted here, although GetFieldDefaultValue also parses type 9
                // as Int32.
                if (m_DataTypeID != 7)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileAnIntegerDataTypeIsExpected, (m_DataTypeID).ToString());
                    goto FuncExit;
                }
               
                // Invariant-culture parse of the shared integer default text, e.g. "-5" returns
                // -5.
                iRetVal = int.Parse(m_IntegerDefault, CultureInfo.InvariantCulture);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return iRetVal;
        }

        public short GetDefaultValueForShort()
        {

            String sErrorMsg = "";
            // Never reaches the caller: it is replaced on success and every other path throws.
            short iRetVal = 9999;
     
            try
            {
                if (m_DataTypeID != 1)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileAShortIntegerDataTypeIsExpected, (m_DataTypeID).ToString());
                    goto FuncExit;
                }
               
                // A value outside the short range, e.g. "40000", throws OverflowException, which
                // the catch converts into the thrown message.
                iRetVal = short.Parse(m_IntegerDefault, CultureInfo.InvariantCulture);
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return iRetVal;
        }
          
         public String GetDefaultValueForString()
        {

            String sErrorMsg = "";
            String sRetVal = "";
            // Default value for user-supplied strings is \0, that also seems to be the value for what user left blank as string
     
            try
            {
                if ((m_DataTypeID < 3) && m_DataTypeID > 6)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.DataTypeIsWhileAStringDataTypeIsExpected, (m_DataTypeID).ToString());
                    goto FuncExit;
                }

                // Returns the stored default as is, including a null default, which here is not
                // replaced by a space as GetFieldDefaultValue does.
                sRetVal = m_StringDefault;
             }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg.Length > 0)
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg);
            }

            return sRetVal;

        }

        // Properties
        public Int32 AttributeNumber{get{return m_AttributeNumber;}}
        public String AttributeName { get { return m_AttributeName; } }
        public Int32 ColumnNumber { get { return m_ColumnNumber;  } }
        public Int32 ColumnNumberInTextTable { get { return m_ColumnNumberInTextTable; } }
        public String Prompt{get{return m_Prompt;}}
        public Boolean HasUserEnteredFlag { get { return m_HasUserEnteredFlag; } }
        public Boolean MustExist { get { return m_MustExist; } }
        public Int16 DataTypeID { get { return m_DataTypeID; } }
        public Boolean PrimaryKey { get { return m_PrimaryKey; } }
        public Int16 Indexed { get { return m_Indexed; } }
        public Boolean Required { get { return m_Required; } }
        public Boolean AllowZeroLength { get { return m_AllowZeroLength; } }
        public String StringLength { get { return m_StringLength; } }
        public String IntegerLowerLimit { get { return m_IntegerLowerLimit; } }
        public String IntegerUpperLimit { get { return m_IntegerUpperLimit; } }
        /// <summary>
        /// Raw text as stored; the short, int and boolean getters parse it under their own rules.
        /// </summary>
        public String IntegerDefault { get { return m_IntegerDefault; } }
        public String RealLowerLimit { get { return m_RealLowerLimit; } }
        public String RealUpperLimit { get { return m_RealUpperLimit; } }
        public String RealDefault { get { return m_RealDefault; } }
        public String StringDefault { get { return m_StringDefault; } }
		public Boolean GUIOnly { get { return m_GUIOnly; } }
        public Boolean StringInText { get { return m_StringInText; } }
        public Boolean ExclInTransfer { get {return m_ExclInTransfer;} }

        ///
        /// Private data members
        /// 
        private int m_AttributeNumber;
        private string m_AttributeName;
        private int m_ColumnNumber;
        private int m_ColumnNumberInTextTable;
        private string m_Prompt;
        private Boolean m_HasUserEnteredFlag;
        private Boolean m_MustExist;
        /// <summary>
        /// The type ID that every typed getter and the text-table mapping switch on.
        /// </summary>
        private Int16 m_DataTypeID;
        private Boolean m_PrimaryKey;
        private Int16 m_Indexed;
        private Boolean m_Required;
        private Boolean m_AllowZeroLength;
        private String m_StringLength;
        private String m_IntegerLowerLimit;
        private String m_IntegerUpperLimit;
        /// <summary>
        /// Shared by the short, int and boolean getters, so the same text is read as a short, an
        /// int or a boolean depending on m_DataTypeID.
        /// </summary>
        private String m_IntegerDefault;
        private String m_RealLowerLimit;
        private String m_RealUpperLimit;
        private String m_RealDefault;
        private String m_StringDefault;
        private Boolean m_GUIOnly;
        /// <summary>
        /// When set, forces DataTypeInTextTable to Text whatever the type ID.
        /// </summary>
        private Boolean m_StringInText;
        private Boolean m_ExclInTransfer;
        
        // Initialized elsewhere
        private String m_DataTypeInTextTable;
    

        #region IComparable<AOLFieldInfo> Members

        /// <summary>
        /// Compares the attribute numbers of this AOLFieldInfo object with another instance.
        /// </summary>
        /// <param name="xAOLFieldInfoB">AOLFieldInfo to compare with</param>
        /// <returns>Result of comparing the attribute numbers; 1 if the other instance is null</returns>
        public int CompareTo(AOLFieldInfo xAOLFieldInfoB)
        {
            int iRetVal = 0;

            // A null argument makes this instance compare greater, so nulls sort first; equal
            // attribute numbers compare as 0, and List.Sort keeps no defined order among them.
            if (xAOLFieldInfoB != null)
            {
                iRetVal = AttributeNumber.CompareTo(xAOLFieldInfoB.AttributeNumber);
            }
            else
            {
                iRetVal = 1;
            }
        
            return iRetVal;
        }


        #endregion

        /// <summary>
        /// Returns the declared string width as an int, throwing with the routine name when the
        /// stored text cannot be read as a number.
        /// </summary>
        public int GetStringLength()
        {
            String sErrorMsg = "";
            int iRetVal = -1;

            try
            {
                if ((m_DataTypeID < 3) && m_DataTypeID > 6)
                {
                    sErrorMsg = AOLLocalization.Properties.Resources.ThisMethodShouldNotBeCalledForDataTypeThatIsNotAString;
                    goto FuncExit;
                }

               
                // An empty or "0" length is treated as 50; e.g. StringLength "0" returns 50 while
                // "120" returns 120.
                if ((m_StringLength == "0") || ( m_StringLength == ""))
                {
                    // This seems to be the default for unlimited strings
                    iRetVal = 50;
                }
                else
                {
                    // Parsed with the current culture, unlike the invariant-culture getters; text
                    // such as "abc" or a null length leaves iRetVal 0 and leads to the throw at
                    // FuncExit.
                    if (!Int32.TryParse(m_StringLength, out iRetVal))
                    {
                        sErrorMsg = string.Format(AOLLocalization.Properties.Resources.StringCannotBeParsedAsAnInteger, m_StringLength);
                    }
                }
            }
            catch (Exception xException)
            {
                sErrorMsg = xException.Message + "\r\n" + xException.StackTrace;
            }

        FuncExit:

            if (sErrorMsg != "")
            {
                // Used for debugging

                sErrorMsg = sErrorMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodInfo.GetCurrentMethod().ToString();

                throw new Exception(sErrorMsg); 
            }

            return iRetVal;
        }
    }
}
