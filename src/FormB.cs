/*
 * Holds one record of the FORMS table. FormName and Description are AOLFieldValue wrappers, and
 * BackColor, Left_Renamed, Top, Width, Height, WindowState and FID are plain numbers. GetProp and
 * SetProp read and write these members by name through AOLSystemHelper.GetFieldName and
 * reflection, returning an empty string on success or an error text. FormGroup creates and fills
 * these records and uses Updated to tell which ones a reload saw.
 */
using System;
using System.Data;
using System.Reflection;
using AOLLocalization;
using System.Diagnostics;

namespace WelraRel
{
    public class FormB : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// Static so the field initialisers below can pass it. Every name lookup resolves against
        /// FORMS.
        /// </summary>
        static private string m_TableNameU = "FORMS";  //uppercase table name

        public AOLFieldValue FormName = new AOLFieldValue(m_TableNameU, "FORMNAME");
        public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");

        /// <summary>
        /// Plain fields, written by SetProp with FieldInfo.SetValue. A string or a wider number
        /// type is rejected, so the value must be an int, or a short for WindowState.
        /// </summary>
        public int BackColor;
        public int Left_Renamed;
        public int Top;
        public int Width;
        public int Height;
        public short WindowState;

        public int FID;

        /// <summary>
        /// FormGroup.InitUpdateFlag clears this, and a reload that reads this record's FID sets it
        /// again. Records still false are removed by FormGroup.DelDanglingForms.
        /// </summary>
        public bool Updated;

        public string RunTimeTIDs;

        private bool m_Disposed;
        /// <summary>
        /// Catches any failure, so disposing never throws.
        /// </summary>
        public void Dispose()
        {
            string sErrMsg = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
            finally
            {
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

        }

        /// <summary>
        /// Only sets the flag. A second call returns at once.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;  //already disposed

            m_Disposed = true;
        }
        ~FormB()
        {
            Dispose(false);
        }


        /// <summary>
        /// For FormName and Description, xObj receives the AOLFieldValue object rather than its
        /// TheValue. For the numeric fields it receives a boxed copy, so changing it does not
        /// change the record.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErrMsg = "";
            string sFN;
            FieldInfo xFieldInfo = null;

            // Null on every error path.
            xObj = null;

            try
            {
                // The name from GetFieldName is used as is, apart from Left (below). GetField
                // matches it case-sensitively against public fields.
                sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFN);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }

                // The Left column is held in the member Left_Renamed.
                if (sFN.Equals("Left", StringComparison.InvariantCultureIgnoreCase)) sFN = "Left_Renamed";
                xFieldInfo = this.GetType().GetField(sFN);
                if (xFieldInfo == null)
                {
                    // Reports the property name as passed in, which may differ from the resolved
                    // member name.
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto THE_EXIT;
                }

                xObj = xFieldInfo.GetValue(this);
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Uses the same name resolution as GetProp. Wrapper columns keep their object and only
        /// TheValue changes, so the table and column they were built with stay in place.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sErrMsg = "";
            string sFN;
            FieldInfo xFieldInfo = null;

            try
            {
                sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFN);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }

                // The Left column is held in the member Left_Renamed.
                if (sFN.Equals("Left", StringComparison.InvariantCultureIgnoreCase)) sFN = "Left_Renamed";
                xFieldInfo = this.GetType().GetField(sFN);
                if (xFieldInfo == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto THE_EXIT;
                }

                AOLFieldValue xFieldObj = xFieldInfo.GetValue(this) as AOLFieldValue;
                if (xFieldObj != null)
                {
                    xFieldObj.TheValue = xObj;
                }
                else
                {
                    // A type mismatch throws ArgumentException, which comes back as the error text
                    // and leaves the field unchanged.
                    xFieldInfo.SetValue(this, xObj);
                }

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        // Every failure gets the class name and method signature appended. An empty string means
        // success.
        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }
    }
}
