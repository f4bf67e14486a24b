/*
 * Holds one signal's TID record and reads or writes its public fields by property name. GetProp
 * and SetProp first map the property name to a field name through AOLSystemHelper.GetFieldName
 * with the SIGTIDS table name, then reach the field by reflection. Both return an error string
 * that is empty on success and, when not empty, ends with the routine name. Description and TID
 * are AOLFieldValue wrappers, so SetProp writes into their TheValue instead of replacing the
 * wrapper.
 */
using System;
using System.Reflection;
using Resources = AOLLocalization.Properties.Resources;
using mb = System.Reflection.MethodBase;

namespace WelraRel
{
    public class SigTIDs : IDisposable, IProjectDataRecord
    {
        public string SigName;
        /// <summary>
        /// The wrapper objects are created once here, and SetProp only sets their TheValue, so a
        /// wrapper returned by GetProp stays tied to this record.
        /// </summary>
        public AOLFieldValue Description = new AOLFieldValue("SIGTIDS", "DESCRIPTION");
        public AOLFieldValue TID = new AOLFieldValue("SIGTIDS", "TID");
        public bool IsOutput;
        public short StatID;
        /// <summary>
        /// Table name passed to GetFieldName; it is private, so the public-field reflection lookups
        /// in GetProp and SetProp cannot reach it.
        /// </summary>
        static string m_TableNameU = "SIGTIDS";

        #region IDisposable Members

        public void Dispose() //Implements IDisposable.Dispose
        {
            string sError = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
        }
        /// <summary>
        /// Only sets the guard flag, since nothing is held to release; repeated calls and the
        /// finalizer's call return at once.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
        }
        private bool m_Disposed;
        #endregion

        #region ~ destructor

        ~SigTIDs()
        {
            Dispose(false);
        }
        #endregion

        public string GetProp(string sPropertyName, out object xObj)
        {
            string sError = "";
            FieldInfo fi = null;
            xObj = null;
            try
            {
                // An empty string from GetFieldName means the name was mapped; any other value is
                // returned unchanged as the error, apart from the routine suffix.
                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out string sFieldName);
                if (sError.Length == 0)
                {
                    fi = this.GetType().GetField(sFieldName);
                    if (fi == null)
                        sError = String.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    else
                        xObj = fi.GetValue(this);
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string sError = "";
            FieldInfo fi = null;
            try
            {
                sError = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out string sFieldName);
                if (sError.Length == 0)
                {
                    fi = this.GetType().GetField(sFieldName);
                    if (fi == null)
                    {
                        sError = String.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    }
                    else
                    {
                        // A wrapper field gets its TheValue set; a plain field such as IsOutput is
                        // overwritten, and a value of the wrong type makes SetValue throw, which
                        // the catch turns into the error string.
                        AOLFieldValue xFieldValue = fi.GetValue(this) as AOLFieldValue;
                        if (xFieldValue != null)
                            xFieldValue.TheValue = xObj;
                        else
                            fi.SetValue(this, xObj);
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

    }
}
