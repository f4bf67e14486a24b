using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// In-memory record for one RESULTSETS row. GetProp and SetProp reach any public field by
    /// property name and return an error text, which is empty on success, instead of throwing.
    /// </summary>
    public class ResultSet : IDisposable, IProjectDataRecord
    {
        #region Class level variables
        //If a column is added/deleted/renamed from the RESULTSETS 
        //table, the class defn for RESULTSETS MUST BE altered to reflect that change.
        //m_TableNameU is VERY IMPORTANT. Do not change it.
        private static string m_TableNameU = "RESULTSETS";
        /// <summary>
        /// Fields of type AOLFieldValue carry the table and column they map to. The plain fields
        /// such as SeqID, Order or Status hold raw values that SetProp assigns directly.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
        public int SeqID;
        public AOLFieldValue Active = new AOLFieldValue(m_TableNameU, "ACTIVE");
        public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");
        public string ConditionedDatasetName;
        public string Explanation;
        public int DCRunID;
        public string TimeStamp;
        public int Order;
        public int ModelRunInputID;
        public int PreRunSnapshotID;
        public int PostRunSnapshotID;
        public short Status;
        public string ModelRunInfo;
        public AOLFieldValue Reinitialization = new AOLFieldValue(m_TableNameU, "REINITIALIZATION");

        public int ResultSetID;
        public bool Updated;
        private bool m_Disposed;
        #endregion

        public ResultSet()
        {
            // A new record starts as updated, so a sync pass that removes records not marked
            // updated keeps it.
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
        ~ResultSet()
        {
            //Simply call Dispose(false). 
            Dispose(false);

        }

        #endregion

        #region Set/Get properties by name

        /// <summary>
        /// Maps the property name to a field name through the table's mapping, then reads the
        /// public field by reflection. For an AOLFieldValue field, xObj is the wrapper object
        /// itself, not its TheValue.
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
                if (sFieldName.Equals(AOLConstants.PPFldNameStep,StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix=sFieldName+"_Renamed";
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    sFieldNameWithPrefix = "MIDB";
                else
                    sFieldNameWithPrefix = sFieldName;

                // Type.GetField is case-sensitive and sees only public fields, so the mapped name
                // must match the declared field exactly. Otherwise the property is reported as not
                // recognized.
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
                // Wrapped fields keep their AOLFieldValue instance and only TheValue changes.
                // SetProp itself never touches IsUserEntered.
                if (xObjVal != null)
                {
                    xObjVal.TheValue = xObj;
                }
                else
                {
                    // Plain fields are overwritten by reflection, so xObj must already have the
                    // field's type, for example an int for ResultSetID. Otherwise SetValue throws
                    // and the message comes back as the error text.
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
