/*
 * Holds one variable's fields for an AOD import file and renders them as a heading line or a data
 * row, joined with the AOLConstants.StringSemicolon separator. The constructor resets every field
 * through Initialize and then sets the model type, and the properties read and write the fields
 * unchanged. GetHeadingLineForAODImport and GetLineForAODImport must be called with the same
 * bForInput value so their columns line up. Any exception in these routines is rethrown as a new
 * Exception that carries the original message, the stack trace and the routine name.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Management;

namespace WelraRel
{
    public class VariableForAODImport
    {
        private ModelTypeEnum m_ModelType;
        private string m_Name;//Name
        private string m_MID;//MID
        private string m_Description;//Description
        private string m_SourceTag;
        private string m_TargetTag;
        private string m_LookAheadResult;
        private string m_UnitsInModel;
        private string m_SpecType;
        private string m_Critical;//Critical

        public VariableForAODImport(ModelTypeEnum iModelType)
        {
            Initialize();
            // This has to run after Initialize, because Initialize sets the model type to UNKNOWN
            // and would overwrite the argument.
            m_ModelType = iModelType;
        }
        private void Initialize()
        {
            string sError = "";

            try
            {
                m_ModelType = ModelTypeEnum.UNKNOWN;
                m_Name = "";
                m_MID = "";
                m_Description = "";
                m_SourceTag = "";
                m_TargetTag = "";
                m_LookAheadResult = "";
                m_UnitsInModel = "";
                // SpecType and Critical start non-empty because data rows write them unquoted, so
                // these defaults appear in the row exactly as written here.
                m_SpecType = "-9999";
                m_Critical = "0";

            }
            catch (Exception exp)
            {
                // The error is only recorded here and rethrown below, so the message and stack
                // trace are kept together in one exception.
                sError = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (sError.Length > 0)
            {
                // Adds the declaring class name and the method signature so the rethrown message
                // shows which routine failed.
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }

        public ModelTypeEnum ModelType
        {
            set { m_ModelType = value; }
            get { return (m_ModelType); }
        }

        public string Name
        {
            set { m_Name = value; }
            get { return (m_Name); }
        }

        public string MID
        {
            set { m_MID = value; }
            get { return (m_MID); }
        }

        public string Description
        {
            set { m_Description = value; }
            get { return (m_Description); }
        }

        public string SourceTag
        {
            set { m_SourceTag = value; }
            get { return (m_SourceTag); }
        }

        public string TargetTag
        {
            set { m_TargetTag = value; }
            get { return (m_TargetTag); }
        }
        public string LookAheadResult
        {
            set { m_LookAheadResult = value; }
            get { return (m_LookAheadResult); }
        }

        public string UnitsInModel
        {
            set { m_UnitsInModel = value; }
            get { return (m_UnitsInModel); }
        }

        public string SpecType
        {
            set { m_SpecType = value; }
            get { return (m_SpecType); }
        }
        public string Critical
        {
            set { m_Critical = value; }
            get { return (m_Critical); }
        }

        public static string GetHeadingLineForAODImport(bool bForInput)
        {
            string sError = "";
            string s = "";
            List<string> list = null;

            try
            {
                list = new List<string>();
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Name"));
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("MID"));
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Description"));
                // Each layout has seven columns. Input uses SourceTag, while output uses TargetTag
                // and LookAheadResult in its place and drops Critical.
                if (bForInput == true)
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SourceTag"));
                else
                {
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("TargetTag"));
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("LookAheadResult"));
                }
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("UnitsInModel"));
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("SpecType"));
                // Critical appears only in the input layout, which matches GetLineForAODImport.
                if (bForInput == true)
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight("Critical"));
                // Every heading is wrapped in double quotes, including SpecType and Critical, even
                // though their data values are not.
                s = string.Join(AOLConstants.StringSemicolon, list);
            }
            catch (Exception exp)
            {
                sError = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return (s);
        }

        public string GetLineForAODImport(bool bForInput)
        {
            string sError = "";
            string s = "";
            List<string> list = null;

            try
            {
                list = new List<string>();
                // Double quotes inside Name are replaced before the value is wrapped in quotes, so
                // they cannot end the quoted field early. If Name is null, Replace throws and the
                // error is rethrown with the routine name.
                string sTemp = m_Name.Replace(AOLConstants.DoubleQuote, AOLConstants.DoubleQuoteReplacement);

                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(sTemp));
                // MID, the tags, LookAheadResult and UnitsInModel are quoted without replacing any
                // double quotes they contain.
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_MID));
                // Description gets the same quote replacement as Name.
                sTemp = m_Description.Replace(AOLConstants.DoubleQuote, AOLConstants.DoubleQuoteReplacement);
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(sTemp));
                if (bForInput == true)
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_SourceTag));
                else
                {
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_TargetTag));
                    list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_LookAheadResult));
                }
                list.Add(StringUtils.AddDoubleQuoteToLeftAndRight(m_UnitsInModel));
                // SpecType is added unquoted, so with the default it is written as -9999 rather
                // than "-9999".
                list.Add(m_SpecType);
                if (bForInput == true)
                    list.Add(m_Critical);
                s = string.Join(AOLConstants.StringSemicolon, list);
            }
            catch (Exception exp)
            {
                sError = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return (s);
        }
    }
}
