/*
 * Holds one run sequence record as public fields and lets callers read or write those fields by
 * column name through reflection. Name, Description and Active are AOLFieldValue wrappers bound to
 * the RUNSEQUENCES table, while MIDB, Status, Order and SeqID are plain values. GetProp and
 * SetProp first map the incoming name with AOLSystemHelper.GetFieldName, then adjust it to a field
 * name and look that field up on the runtime type. Both report failure as a returned message
 * rather than an exception, with the routine name appended; an empty string means success.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class RunSequence :IDisposable, IProjectDataRecord
    {
        #region "Public Variables"
        public AOLFieldValue Name = new AOLFieldValue("RUNSEQUENCES", "NAME");
        /// <summary>
        /// Holds the value of the MID column; GetProp and SetProp redirect the name MID to this
        /// field.
        /// </summary>
        public int MIDB; 
        public AOLFieldValue Description = new AOLFieldValue("RUNSEQUENCES", "DESCRIPTION");
        public AOLFieldValue Active = new AOLFieldValue("RUNSEQUENCES", "ACTIVE");
        public string Status;
        public int Order;
        public int SeqID;
        /// <summary>
        /// Set by the constructor and by each row in RunSequencesGroup.SetRunSequences;
        /// InitUpdateFlag clears it so that records not refreshed in a full reload can be found and
        /// removed.
        /// </summary>
        public bool Updated;
        #endregion //Public Variables

        #region "Private Variables"
        /// <summary>
        /// Table name passed to AOLSystemHelper.GetFieldName by both accessors.
        /// </summary>
        private static string m_TableNameU = "RUNSEQUENCES";
        #endregion //Private Variables

        #region "Constructors"
        public RunSequence()
        {
            Updated = true;//Done to identify new records for cache updating purpose
        }
        #endregion //Constructors

        #region "IDisposable Methods"
        private bool m_Disposed = false;

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            //No user callable routine returns output, thus no need to define sOutput
            string sError = "";

            try
            {
                // Runs the shared routine with disposing true; GC.SuppressFinalize then keeps the
                // finalizer from running it a second time.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sError = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
        /// <summary>
        /// IDisposable implementation
        /// </summary>
        /// <param name="bIsdisposing"></param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            // Repeated calls return at once, so disposal runs at most once per instance.
            if (m_Disposed)
                return;

            m_Disposed = true;
        }
        /// <summary>
        /// IDisposable implementation
        /// </summary>
        ~RunSequence()
        {
            //Do not change.
            Dispose(false);
        }
        #endregion //IDisposable Methods

        #region "IProjectDataRecord Methods"
        //Performance related note: use the specific field access whenever possible since
        //Reflection is not efficient
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sMessage = "";
            string sPropertyNameValue;
            FieldInfo xFieldInfo = null;
            xObj = null;

            try
            {
                // A non-empty message from the name lookup ends the call with that message; on
                // success sPropertyNameValue holds the name used for the field search.
                sMessage = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sPropertyNameValue);
                if (sMessage.Length > 0)
                    goto Cleanup;

                string sPropertyNameVV;
                // A mapped name of STEP in any case is looked up as STEP_Renamed. The MID test
                // checks the caller's name as passed, not the mapped one, so a caller name of MID
                // resolves to MIDB unless its mapped name is STEP.
                if (sPropertyNameValue.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameVV = sPropertyNameValue + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameVV = "MIDB";
                }
                else
                {
                    sPropertyNameVV = sPropertyNameValue;
                }

                // GetField with no binding flags searches public members with a case-sensitive
                // match, so the resolved name must equal a public field name exactly.
                xFieldInfo = this.GetType().GetField(sPropertyNameVV);
                if (xFieldInfo == null)
                {
                    sMessage = String.Format(Resources.PropertyNameIsNotRecognizedForClass,
                        sPropertyName, this.GetType().Name);
                    goto Cleanup;
                }

                // For Name, Description and Active this returns the AOLFieldValue object itself,
                // not its inner value; int fields come back boxed.
                xObj = xFieldInfo.GetValue(this);
            }
            catch (Exception ex)
            {
                // Exceptions become the returned message with their stack trace, so callers must
                // check the string.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                // Appends Routine= with the declaring class name and the method signature so the
                // message shows where it arose.
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        //Performance related note: use the specific field access whenever possible since
        //Reflection is not efficient
        public string SetProp(string sPropertyName, object xObj)
        {
            string sMessage = "";
            string sPropertyNameValue;
            FieldInfo xFieldInfo = null;

            try
            {
                sMessage = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sPropertyNameValue);
                if (sMessage.Length > 0)
                    goto Cleanup;

                string sPropertyNameVV;
                // Same name mapping as GetProp, so both accessors resolve a column to the same
                // field.
                if (sPropertyNameValue.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameVV = sPropertyNameValue + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameVV = "MIDB";
                }
                else
                {
                    sPropertyNameVV = sPropertyNameValue;
                }

                xFieldInfo = this.GetType().GetField(sPropertyNameVV);
                if (xFieldInfo == null)
                {
                    sMessage = String.Format(Resources.PropertyNameIsNotRecognizedForClass,
                        sPropertyName, this.GetType().Name);
                    goto Cleanup;
                }

                // Wrapper fields are updated in place through TheValue, keeping the existing
                // AOLFieldValue instance and its table and column binding. Plain fields are
                // replaced with SetValue, which throws if xObj does not fit the field type, for
                // example a string for Order; that exception becomes the message.
                AOLFieldValue xAOLFieldValue = xFieldInfo.GetValue(this) as AOLFieldValue;
                if (xAOLFieldValue != null)
                {
                    xAOLFieldValue.TheValue = xObj;
                }
                else
                {
                    xFieldInfo.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMessage;
        }
        #endregion //IProjectDataRecord Methods
    }
}
