using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// In-memory record for one RESULTSPLOTS row. ResultsPlotsGroup.SetResultsPlots fills it.
    /// GetProp and SetProp read or write it by property name and return an error text that is empty
    /// on success.
    /// </summary>
    public class ResultsPlot : IDisposable, IProjectDataRecord
    {
        #region Class level variables
        //If a column is added/deleted/renamed from the ResultsPlots 
        //table, the class defn for ResultsPlots MUST BE altered to reflect that change.
        //m_TableNameU is VERY IMPORTANT. Do not change it.
        private static string m_TableNameU = "RESULTSPLOTS";
        /// <summary>
        /// Columns with a user-entered flag in the table are AOLFieldValue wrappers. Yvariables and
        /// YActiveFlags are plain strings and ID is a plain int, so SetProp assigns those directly.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
        public AOLFieldValue IncludedResultsSets = new AOLFieldValue(m_TableNameU, "INCLUDEDRESULTSSETS");
        public AOLFieldValue ExcludedResultsSets = new AOLFieldValue(m_TableNameU, "EXCLUDEDRESULTSSETS");
        public AOLFieldValue TimeAsXAxis = new AOLFieldValue(m_TableNameU, "TIMEASXAXIS");
        public AOLFieldValue Xvariable = new AOLFieldValue(m_TableNameU, "XVARIABLE");
        public string Yvariables;
        public AOLFieldValue StartTimeFilterOn = new AOLFieldValue(m_TableNameU, "STARTTIMEFILTERON");
        public AOLFieldValue StartTimeDate = new AOLFieldValue(m_TableNameU, "STARTTIMEDATE");
        public AOLFieldValue StartTimeTime = new AOLFieldValue(m_TableNameU, "STARTTIMETIME");
        public AOLFieldValue EndTimeFilterOn = new AOLFieldValue(m_TableNameU, "ENDTIMEFILTERON");
        public AOLFieldValue EndTimeDate = new AOLFieldValue(m_TableNameU, "ENDTIMEDATE");
        public AOLFieldValue EndTimeTime = new AOLFieldValue(m_TableNameU, "ENDTIMETIME");
        public string YActiveFlags;

        /// <summary>
        /// Must equal the number used as this plot's dictionary key in ResultsPlotsGroup, because
        /// the dangling cleanup removes entries by this value as text.
        /// </summary>
        public int ID;

        public bool Updated;
        private bool m_Disposed;
        #endregion

        public ResultsPlot()
        {
            // A new plot starts as updated, so it survives the next dangling cleanup unless
            // InitUpdateFlag clears the flag first.
            Updated = true;
        }

        #region "Dispose pattern"

        public void Dispose()
        {
            string s = "";
            try
            {
                Dispose(true);
                // Use SupressFinalize in case a subclass 
                // of this type implements a finalizer.
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            // After the first call, Dispose does nothing.
            if (m_Disposed)
                return;
            m_Disposed = true;

        }

        //Use C# destructor syntax for finalization code. 
        ~ResultsPlot()
        {
            //Simply call Dispose(false). 
            Dispose(false);

        }

        #endregion


        #region Set/Get properties by name

        /// <summary>
        /// Reads a public field by mapped name. For wrapper columns, xObj is the AOLFieldValue
        /// itself and callers read TheValue from it. For Yvariables, YActiveFlags and ID it is the
        /// raw value.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string s = "";
            string sFieldName;
            string sFieldNameWithPrefix;
            FieldInfo fi = null;
            xObj = null;
            try
            {
                //Get field name from static property name, 
                //using property names defined in the 10 PP tables
                s = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (s.Length > 0)
                    goto Handler;

                //Remap field name to handle use of C# reserved word and
                //unavoidable field name duplication across tables
                //Map to class field names used in this class
                if (sFieldName.Equals(AOLConstants.PPFldNameStep, StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix = sFieldName + "_Renamed";
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix = "MIDB";
                else
                    sFieldNameWithPrefix = sFieldName;

                // Type.GetField is case-sensitive and sees only public fields. A mapped name
                // spelled differently from the declared field is reported as not recognized.
                fi = GetType().GetField(sFieldNameWithPrefix);

                if (fi == null)
                {
                    s = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Handler;
                }

                //Get fieldvalue
                xObj = fi.GetValue(this);

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return s;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string s = "";
            string sFieldName;
            string sFieldNameWithPrefix;
            FieldInfo fi = null;
            try
            {
                //Get dbfieldname from static property name, 
                //using property names defined in the 10 PP tables
                s = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (s.Length > 0)
                    goto Handler;

                //Remap field name to handle use of C# reserved word and
                //unavoidable field name duplication across tables
                //Map to class field names used in this class
                if (sFieldName.Equals(AOLConstants.PPFldNameStep, StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix = sFieldName + "_Renamed";
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix = "MIDB";
                else
                    sFieldNameWithPrefix = sFieldName;

                fi = GetType().GetField(sFieldNameWithPrefix);

                if (fi == null)
                {
                    s = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Handler;
                }

                //Set field value
                AOLFieldValue xObjVal = fi.GetValue(this) as AOLFieldValue;
                // Wrapper columns keep their instance and only TheValue changes. IsUserEntered is
                // not touched here.
                if (xObjVal != null)
                {
                    xObjVal.TheValue = xObj;
                }
                else
                {
                    // Plain fields are overwritten by reflection, so xObj must already have the
                    // field's type: an int for ID, a string for Yvariables. Passing the string "5"
                    // for ID makes SetValue throw, and the message comes back as the error text.
                    fi.SetValue(this, xObj);
                }

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return s;

        }

        #endregion



    }
}
