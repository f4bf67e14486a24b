/*
 * Holds one row of tag data as plain mutable fields: a name, a description, a UOM, a tag type, a
 * formula, an integer data type and a public list of TagValueQuality entries. The constructor runs
 * Initialize, which sets defaults so callers can read the strings and add to the list without null
 * checks. Formula is the exception: Initialize does not set it, so it stays null until assigned.
 * The properties are direct get/set pairs with no validation.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public class ExcelDataRow
    {
        private string m_TagName;
        private string m_Description;
        private string m_UOM;
        private string m_TagType;
        private string m_Formula;
        /// <summary>
        /// This is a public field rather than a property, so callers add entries to it directly.
        /// Initialize creates it empty, so it is not null after construction unless a caller
        /// reassigns it.
        /// </summary>
        public List<TagValueQuality> m_lstTagValueQuality; 
        private int m_DataType;

        public ExcelDataRow()
        {
            Initialize();
        }

        private void Initialize()
        {
            string sMsg = "";
            try
            {
                m_TagName = "";
                m_Description = "";
                m_UOM = "";
                m_TagType = "";
                m_DataType = 2;
                m_lstTagValueQuality = new List<TagValueQuality>();
            }
            catch (Exception exc)
            {
                // Any exception while setting defaults is turned into its message plus stack
                // trace. It is then rethrown below with the class and method name appended, so
                // construction fails instead of returning a half-initialized row.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        public string TagName
        {
            get
            {
                return m_TagName;
            }
            set
            {
                m_TagName = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        public string UOM
        {
            get
            {
                return m_UOM;
            }
            set
            {
                m_UOM = value;
            }
        }
        public string TagType
        {
            get
            {
                return m_TagType;
            }
            set
            {
                m_TagType = value;
            }
        }
        public string Formula
        {
            get
            {
                return m_Formula;
            }
            set
            {
                m_Formula = value;
            }
        }
        public int DataType
        {
            get
            {
                return m_DataType;
            }
            set
            {
                m_DataType = value;
            }
        }
    }
}
