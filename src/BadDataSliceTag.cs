/*
 * Models one bad-data-slice record whose fields mirror columns of the BADDATASLICETAGS table. Two
 * of the fields are AOLFieldValue wrappers that also carry a user-entered flag. GetProp and
 * SetProp reach fields by column name through AOLSystemHelper.GetFieldName and reflection.
 * GetVarFullName builds the "SliceID_TID" name that BadDataSliceTagsGroup matches filters against.
 * The Updated flag is the state the group uses to find records that are missing from a reload.
 * Errors are caught, given the stack trace and a "Routine=Class.Method" suffix, and then either
 * returned as a non-empty string or rethrown, depending on the method.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class BadDataSliceTag : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// Used as the grouping key in BadDataSliceTagsGroup.CollectInfoForDCRun and as the name
        /// part of GetVarFullName; the group fills it with Int32.Parse of the TID column.
        /// </summary>
        public int TID;
        /// <summary>
        /// The code here and in the group loader only sets TheValue and IsUserEntered on this
        /// wrapper and never replaces the instance, so its table and column binding stays fixed.
        /// </summary>
        public AOLFieldValue Active = new AOLFieldValue("BADDATASLICETAGS", "ACTIVE");
        /// <summary>
        /// Passed as the id to the static GetVarFullName, so a SliceID of 0 or below makes
        /// GetVarFullName throw.
        /// </summary>
        public int SliceID;
        public AOLFieldValue Miscellaneous = new AOLFieldValue("BADDATASLICETAGS", "MISCELLANEOUS");
        /// <summary>
        /// Parsed from the same AutoID column whose string form keys this record in
        /// BadDataSliceTagsGroup.
        /// </summary>
        public int AutoID;

        /// <summary>
        /// True after construction and after each row load. InitUpdateFlag clears it, and records
        /// still false when the group sweeps for dangling records are removed.
        /// </summary>
        public bool Updated;

        private bool m_Disposed;
        //Bad Data Slice
        private string m_APEOVarCxsFullName;
        public string APEOVarCxsFullName
        {
            get { return m_APEOVarCxsFullName; }
            // Only a non-empty value that starts with the fixed prefix, compared ignoring case, is
            // stored. Any other value, null included, is dropped silently and the previous value
            // is kept.
            set
            {
                string sErrorMessage = "";
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        goto EndSet;
                    }
                    else if (!value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
                    {
                        goto EndSet;
                    }

                    m_APEOVarCxsFullName = value;
                }
                catch (Exception xError)
                {
                    sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
                }
                EndSet:
                if (sErrorMessage != "")
                {
                    sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorMessage);
                }
            }
        }
        //~Bad Data Slice


        private static string m_TableNameU = "BADDATASLICETAGS";
        public BadDataSliceTag()
        {
            Updated = true;
        }

        public void Dispose()
        {
            string sErrorMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }


        /// <summary>
        /// Holds nothing to release; m_Disposed only turns a second call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }

        ~BadDataSliceTag()
        {
            Dispose(false);
        }

        public string GetVarFullName()
        {
            string sErrorMessage = "";
            string sVarFullName = "";

            try
            {
                // Passes SliceID as the id and TID as the name, so SliceID 12 with TID 5 yields
                // "12_5". A failure from the static overload is wrapped a second time, which adds
                // a second Routine line.
                sVarFullName = GetVarFullName(SliceID, TID.ToString());
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }
            return sVarFullName;
        }

        /// <summary>
        /// Joins id and name with an underscore. It throws with a localized message when iMID is 0
        /// or negative or sName is empty; a null sName fails at the Length check and is rethrown
        /// wrapped.
        /// </summary>
        public static string GetVarFullName(int iMID, string sName)
        {
            string sErrorMessage = "";
            string sVarFullName = "";

            try
            {
                if (iMID <= 0)
                {
                    sErrorMessage = string.Format(Resources.InvalidModelIDEncountered, iMID.ToString());
                    goto EndGetVarFullName;
                }
                // TID 0 still gives the non-empty name "0", so this check does not reject it.
                if (sName.Length == 0)
                {
                    sErrorMessage = Resources.BlankVariableNameEncountered;
                    goto EndGetVarFullName;
                }
                sVarFullName = iMID.ToString() + "_" + sName;
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetVarFullName:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }
            return sVarFullName;
        }
        //++MRC
        //MPC
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErrorMessage;
            string sFieldName;
            FieldInfo xFI = null;

            xObj = null;
            try
            {
                // A non-empty result from the column-name lookup is an error and ends the call
                // with xObj left null.
                sErrorMessage = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sErrorMessage.Length > 0)
                {
                    goto EndGetProp;
                }
                string sPropertyNameActualField;
                // STEP maps to a STEP_Renamed member. The MID test looks at the requested name,
                // not the resolved field name.
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameActualField = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameActualField = "MIDB";
                }
                else
                {
                    sPropertyNameActualField = sFieldName;
                }
                // Type.GetField with only a name finds public members by exact, case-sensitive
                // name, so the resolved name must match the declared field's casing.
                xFI = GetType().GetField(sPropertyNameActualField);
                if (xFI == null)
                {
                    sErrorMessage = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto EndGetProp;
                }
                // For Active and Miscellaneous this returns the AOLFieldValue object itself, not
                // its TheValue.
                xObj = xFI.GetValue(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetProp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
        //~MPC
        public string SetProp(string sPropertyName, object xObj)
        {
            string sErrorMessage;
            string sFieldName;
            FieldInfo xFI = null;
            AOLFieldValue xAOLFieldValue;

            try
            {
                // Resolves the column the same way as GetProp. Neither method changes Updated.
                sErrorMessage = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sErrorMessage.Length > 0)
                {
                    goto EndSetProp;
                }
                string sPropertyNameActualField;
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameActualField = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyNameActualField = "MIDB";
                }
                else
                {
                    sPropertyNameActualField = sFieldName;
                }
                xFI = GetType().GetField(sPropertyNameActualField);
                if (xFI == null)
                {
                    sErrorMessage = string.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto EndSetProp;
                }
                // A wrapped field gets only its TheValue replaced; a plain field is set directly.
                // FieldInfo.SetValue throws ArgumentException when xObj's type does not fit, for
                // example a long for an int field, and that comes back as an error string.
                xAOLFieldValue = xFI.GetValue(this) as AOLFieldValue;
                if (xAOLFieldValue != null)
                {
                    xAOLFieldValue.TheValue = xObj;
                }
                else
                {
                    xFI.SetValue(this, xObj);
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndSetProp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
        //~MRC
    }
}
