/*
 * Holds one tag's name, data type, numeric value, character value, quality and write-out flag as
 * plain get/set properties. The constructor first resets every field to defaults through
 * Initialize, then applies the supplied name and data type. Initialize reports a failure as a
 * returned message string rather than throwing. The constructor turns any non-empty message, with
 * the class and method name appended, into a thrown Exception, so a partly set-up object is never
 * handed back.
 */
using System;
using System.Reflection;

namespace WelraRel
{
    public class TagPDIO
    {
        //Private vars
        private string m_TagName;
        private TagDataType m_ValueDataType;
        private float m_Value;
        private string m_CharVal;
        private Int16 m_ValQual;
        private bool m_WriteOut;
        //Public properties
        public string TagName
        {
            set { m_TagName = value; }
            get { return m_TagName; }
        }
        public TagDataType ValueDataType
        {
            set { m_ValueDataType = value; }
            get { return m_ValueDataType; }
        }
        public float Value
        {
            set { m_Value = value; }
            get { return m_Value; }
        }
        public string CharVal
        {
            set { m_CharVal = value; }
            get { return m_CharVal; }
        }
        public Int16 ValQual
        {
            set { m_ValQual = value; }
            get { return m_ValQual; }
        }
        public bool WriteOut
        {
            set { m_WriteOut = value; }
            get { return m_WriteOut; }
        }
        private string Initialize()
        {
            string sMsg = "";
            try
            {
                m_TagName = "";
                m_ValueDataType = TagDataType.DataType_Single;
                // Value starts at 1e+35f rather than zero until a caller assigns it.
                m_Value = 1e+35f;
                m_CharVal = "";
                m_ValQual = 1;
                m_WriteOut = false;  
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine name is appended only on failure; on success an empty string is
            // returned, which callers treat as "no error".
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return (sMsg);
        }



        public TagPDIO(string sTagName, TagDataType iValueDataType)
        {
            string sMsg = "";
            // The do/while(false) body runs exactly once; it lets break jump straight to the error
            // check below.
            do
            {
                try
                {
                    sMsg = Initialize();
                    // If Initialize reported an error, the supplied name and data type are not
                    // applied.
                    if (sMsg != "")
                    {
                        break;
                    }
                    m_TagName = sTagName;
                    m_ValueDataType = iValueDataType;
                }
                catch (Exception ex)
                {
                    sMsg = ex.Message + "\r\n" + ex.StackTrace;
                }
            } while (false);
            // Errors from both Initialize and the assignments end up here and are rethrown as one
            // Exception carrying the message and stack text.
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }
    }
}
