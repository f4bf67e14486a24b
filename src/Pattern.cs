/*
 * Holds one row of the PATTERNS table as named field values, plus an integer AutoID and an Updated
 * flag, and lets callers read or write any of them by property name. GetProp and SetProp both
 * resolve the property name through AOLSystemHelper.GetFieldName, apply the same renaming and find
 * the public field by reflection. They report failure as a non-empty returned message ending with
 * the routine name; an empty string means success.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace WelraRel
{
    public class Pattern : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// PatternsGroup keys its maps by the row's AutoID text and sets this field only when the
        /// AutoID column is flagged as changed.
        /// </summary>
        public int AutoID;
        private bool m_Disposed = false;
        /// <summary>
        /// Cleared by PatternsGroup.InitUpdateFlag before a reload and set again for each row
        /// found; patterns still false afterwards are dropped by DelDanglingPatterns.
        /// </summary>
        public bool Updated;
        /// <summary>
        /// SetProp writes into TheValue of these AOLFieldValue objects rather than replacing the
        /// objects.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue("PATTERNS", "NAME");
        public AOLFieldValue Description = new AOLFieldValue("PATTERNS", "DESCRIPTION");
        public AOLFieldValue StartTime = new AOLFieldValue("PATTERNS", "STARTTIME");
        public AOLFieldValue EndTime = new AOLFieldValue("PATTERNS", "ENDTIME");
        public AOLFieldValue Miscellaneous = new AOLFieldValue("PATTERNS", "MISCELLANEOUS");

        private static string m_TableNameU = "PATTERNS";
        private string m_APEOVarCxsFullName;
        // Equation Oriented variable CXS full name

        public string APEOVarCxsFullName
        {
            get
            {
                return m_APEOVarCxsFullName;
            }
            set
            {
                // A value that is null, empty or lacks the prefix is ignored without an error and
                // the previous value stays; the prefix test ignores case, so 'top.appmodel.eo
                // flowsheet.appmodel.X' is accepted and 'Top.appModel.X' is not.
                string Msg = "";

                try
                {
                    // Only a path beginning with Top.appModel.EO Flowsheet.appModel. is accepted
                    if (string.IsNullOrEmpty(value) || !value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
                        goto Cleanup;

                    // OK
                    m_APEOVarCxsFullName = value;
                }
                catch (Exception ex)
                {
                    Msg = ex.Message + "\r\n" + ex.StackTrace;
                }

            // Only a caught exception fills Msg here, and unlike GetProp the setter throws it with
            // the routine name appended instead of returning it.
            Cleanup:

                if (Msg != "")
                {
                    Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    throw new Exception(Msg);
                }
            }
        }

        public Pattern()
        {
            // A new pattern starts as updated, so one created during a reload is not treated as
            // dangling.
            Updated = true;
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool bIsDisposing) below.
            string Msg = "";

            try
            {
                // Dispose(bool) here only sets m_Disposed; SuppressFinalize then keeps the
                // finalizer from calling Dispose(false) later.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            // Check to see if Dispose has already been called.
            if (m_Disposed)
                return;

            // Indicate that the instance has been disposed.
            m_Disposed = true;
        }

        // This destructor will run only if the Dispose method 
        // does not get called.
        ~Pattern()
        {
            Dispose(false);
        }
        public string GetProp(string sPropertyName, out object xObj)
        {
            string Msg = "";
            string sFieldName;
            FieldInfo fi = null;

            // xObj stays null on every failure path, so callers must check the returned message
            // first.
            xObj = null;

            try
            {
                Msg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (Msg.Length > 0)
                    goto Cleanup;

                // The STEP test looks at the resolved field name but the MID test at the caller's
                // property name; a property resolving to field STEP is read from STEP_Renamed.
                string NormFieldName;

                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    NormFieldName = sFieldName + "_Renamed";
                // STEP is a reserved word in VB and C#
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    NormFieldName = "MIDB";
                // Handles an ambiguity that exists in + streams in AE
                else
                    NormFieldName = sFieldName;

                // GetField with only a name finds public fields and matches case exactly, so the
                // resolved name must match a field such as Name or AutoID in spelling and case.
                fi = GetType().GetField(NormFieldName);
                if (fi == null)
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Cleanup;
                }

                // For the AOLFieldValue fields this returns the AOLFieldValue object itself, not
                // its TheValue; for AutoID and Updated it returns the boxed value.
                xObj = fi.GetValue(this);
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:

            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string Msg = "";
            string sFieldName;
            FieldInfo fi = null;

            try
            {
                Msg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (Msg.Length > 0)
                    goto Cleanup;

                string NormFieldName;

                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                    NormFieldName = sFieldName + "_Renamed";
                // STEP is a reserved word in VB and C#
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                    NormFieldName = "MIDB";
                // Handles an ambiguity that exists in + streams in AE
                else
                    NormFieldName = sFieldName;

                fi = GetType().GetField(NormFieldName);
                if (fi == null)
                {
                    Msg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto Cleanup;
                }

                // AOLFieldValue fields keep their object and only TheValue changes; other fields
                // such as AutoID are replaced, and an xObj of the wrong type makes SetValue throw,
                // which the catch turns into the returned message.
                var Value = fi.GetValue(this) as AOLFieldValue;
                if (Value != null)
                    Value.TheValue = xObj;
                else
                    fi.SetValue(this, xObj);
            }
            catch (Exception ex)
            {
                Msg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (Msg.Length > 0)
                Msg += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return Msg;
        }

    }
}
