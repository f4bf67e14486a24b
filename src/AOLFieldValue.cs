/*
 * Holds one field's raw value with the names of its table and field, and converts that value to
 * typed results on request. The metadata is looked up lazily: TheFieldInfo reads TheTableInfo,
 * which resolves TableNameU through AOLSystemHelper.dicAOLTableInfo, and then resolves FieldNameU
 * in that table's dicAOLFieldInfo. Each typed getter first checks the field's DataTypeID against
 * the type it returns, then casts or parses the stored value. Failures in the lookups and getters
 * are caught and rethrown as a plain Exception carrying the original message, stack trace and
 * routine name, so both names must be set before any getter runs.
 */
using System;
using System.Reflection;

namespace WelraRel
{
    public class AOLFieldValue
    {
        private string m_TableNameU;
        private string m_FieldNameU;
        private object m_TheValue;
        /// <summary>
        /// Cached metadata: null means not yet resolved. The getter fills it once and keeps it, and
        /// the setter can supply it directly.
        /// </summary>
        private AOLTableInfo m_TheTableInfo;
        private AOLFieldInfo m_TheFieldInfo;
        private bool m_IsUserEntered;

        public AOLFieldValue()
        {
            Initialize();
        }

        /// <summary>
        /// Stores the names only. No lookup happens here, so an unknown table or field name
        /// surfaces on the first metadata or value access.
        /// </summary>
        public AOLFieldValue(string sTableNameU, string sFieldNameU)
        {
            Initialize();

            m_TableNameU = sTableNameU;
            m_FieldNameU = sFieldNameU;
        }

        /// <summary>
        /// Resets every field to empty strings, null and false. It follows the same
        /// collect-then-throw error pattern as the other members.
        /// </summary>
        private void Initialize()
        {
            string sErrorSummary = "";
            string sErrorNow;

            try
            {
                m_TableNameU = "";
                m_FieldNameU = "";
                m_TheTableInfo = null;
                m_TheFieldInfo = null;
                m_TheValue = null;
                m_IsUserEntered = false;
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            // A non-empty summary means a step failed. It is rethrown with the routine appended
            // after a line break.
            if (sErrorSummary.Length > 0)
            {
                // ToString gives the method signature, so the tail reads like
                // "Routine=AOLFieldValue.Void Initialize()". Inside a property getter it reads
                // like "AOLTableInfo get_TheTableInfo()".
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }
        }

        public string TableNameU
        {
            get { return m_TableNameU; }
            set { m_TableNameU = value; }
        }

        public string FieldNameU
        {
            get { return m_FieldNameU; }
            set { m_FieldNameU = value; }
        }

        public object TheValue
        {
            get { return m_TheValue; }
            set { m_TheValue = value; }
        }

        public AOLTableInfo TheTableInfo
        {
            get
            {
                string sErrorSummary = "";
                string sErrorNow;

                try
                {
                    // The lookup runs only while the cache is empty. Changing TableNameU after the
                    // first successful read does not refresh it unless the setter is used to clear
                    // or replace it.
                    if (m_TheTableInfo == null)
                    {
                        // Any exception from this lookup, such as an unknown name, is caught below
                        // and rethrown with this getter's routine name.
                        m_TheTableInfo = AOLSystemHelper.dicAOLTableInfo[this.m_TableNameU];
                    }
                }
                catch (Exception ex)
                {
                    sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrorSummary.Length > 0)
                {
                    sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorSummary + sErrorNow);
                }

                return m_TheTableInfo;
            }
            set { m_TheTableInfo = value; }
        }

        public AOLFieldInfo TheFieldInfo
        {
            get
            {
                string sErrorSummary = "";
                string sErrorNow;

                try
                {
                    if (m_TheFieldInfo == null)
                    {
                        // This goes through the TheTableInfo property, so the table is resolved
                        // first. A table failure arrives here already wrapped and is wrapped
                        // again, and its message then names both routines.
                        m_TheFieldInfo = this.TheTableInfo.dicAOLFieldInfo[m_FieldNameU];
                    }
                }
                catch (Exception ex)
                {
                    sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrorSummary.Length > 0)
                {
                    sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorSummary + sErrorNow);
                }

                return m_TheFieldInfo;
            }
            set { m_TheFieldInfo = value; }
        }

        public bool IsUserEntered
        {
            get { return m_IsUserEntered; }
            set { m_IsUserEntered = value; }
        }

        /// <summary>
        /// Returns the value as text for string-typed fields. An unset or database-null value
        /// yields an empty string instead of an error.
        /// </summary>
        public string GetStringValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            string theStringToReturn = "";

            try
            {
                // Only DataTypeID 4 through 6 are accepted as string types. Any other id is a type
                // mismatch.
                if (this.TheFieldInfo.DataTypeID >= 4 && this.TheFieldInfo.DataTypeID <= 6)
                {
                    // Unlike the numeric getters, DBNull is not an error here. Both DBNull and
                    // null leave the empty default.
                    if (this.m_TheValue != DBNull.Value && this.m_TheValue != null)
                        theStringToReturn = this.m_TheValue.ToString();
                }
                else
                {
                    // The mismatch message is built from the field's attribute name and the
                    // requested type name. It is thrown by the check after the catch, not here.
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "string");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return theStringToReturn;
        }

        /// <summary>
        /// Returns a short for DataTypeID 1. DBNull raises an error, and null returns the 9999
        /// default.
        /// </summary>
        public short GetShortValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            // Returned when the value is null. For example, a null value on a type-1 field gives
            // 9999.
            short theValueToReturn = (short)9999;

            try
            {
                if (this.TheFieldInfo.DataTypeID == 1)
                {
                    if (this.m_TheValue == DBNull.Value)
                    {
                        sErrorSummary = string.Format(AOLLocalization.Properties.Resources.DBNullValueIsEncountered);
                    }
                    else
                    {
                        // Unboxing needs a boxed short exactly. A boxed int of the same number
                        // throws InvalidCastException, which the outer catch wraps.
                        if (this.m_TheValue != null)
                            theValueToReturn = ((short)this.m_TheValue);
                    }
                }
                else
                {
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "short");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return theValueToReturn;
        }

        /// <summary>
        /// Returns an int for DataTypeID 7 or 11. DBNull raises an error, and null returns 9999.
        /// </summary>
        public int GetIntValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            int iValueToReturn = 9999;

            try
            {
                if (this.TheFieldInfo.DataTypeID == 7 || this.TheFieldInfo.DataTypeID == 11)
                {
                    if (this.m_TheValue == DBNull.Value)
                    {
                        sErrorSummary = string.Format(AOLLocalization.Properties.Resources.DBNullValueIsEncountered);
                    }
                    else
                    {
                        if (this.m_TheValue != null)
                        {
                            try
                            {
                                // Unboxing succeeds only for a boxed int. Any other boxed type,
                                // such as a long or a string, falls to the parse below.
                                iValueToReturn = ((int)this.m_TheValue);
                            }
                            catch
                            {
                                // Parses the value's text with the current culture. A boxed long
                                // 42 becomes "42" and then 42. A parse failure propagates to the
                                // outer catch and is wrapped.
                                iValueToReturn = int.Parse(this.m_TheValue.ToString());
                            }
                        }
                    }
                }
                else
                {
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "Integer");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return iValueToReturn;
        }

        /// <summary>
        /// Returns a float for DataTypeID 2. DBNull raises an error, and null returns 1e35f.
        /// </summary>
        public float GetFloatValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            float theValueToReturn = 1e35f;

            try
            {
                if (this.TheFieldInfo.DataTypeID == 2)
                {
                    if (this.m_TheValue == DBNull.Value)
                    {
                        sErrorSummary = string.Format(AOLLocalization.Properties.Resources.DBNullValueIsEncountered);
                    }
                    else
                    {
                        if (this.m_TheValue != null)
                        {
                            try
                            {
                                // Succeeds only for a boxed float. A boxed double 2.5 throws here
                                // and is recovered by the parse below.
                                theValueToReturn = ((float)this.m_TheValue);
                            }
                            catch
                            {
                                // Formatting and parsing both use the invariant culture, so the
                                // decimal separator stays "." whatever the machine's culture. A
                                // boxed double 2.5 becomes "2.5" and then 2.5f.
                                theValueToReturn = float.Parse(Convert.ToString(this.m_TheValue, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else
                {
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "float");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return theValueToReturn;
        }

        /// <summary>
        /// Returns a double for DataTypeID 8. DBNull raises an error, and null returns
        /// Constants.RMiss.
        /// </summary>
        public double GetDoubleValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            double theValueToReturn = Constants.RMiss;

            try
            {
                if (this.TheFieldInfo.DataTypeID == 8)
                {
                    if (this.m_TheValue == DBNull.Value)
                    {
                        sErrorSummary = string.Format(AOLLocalization.Properties.Resources.DBNullValueIsEncountered);
                    }
                    else
                    {
                        if (this.m_TheValue != null)
                        {
                            try
                            {
                                // Succeeds only for a boxed double. A boxed float or decimal goes
                                // to the invariant-culture parse below.
                                theValueToReturn = ((double)this.m_TheValue);
                            }
                            catch
                            {
                                // Going through text keeps the decimal digits shown. A boxed 0.1f
                                // formats as "0.1" and parses to the double 0.1, not the widened
                                // 0.100000001490116.
                                theValueToReturn = double.Parse(Convert.ToString(this.m_TheValue, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                else
                {
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "double");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return theValueToReturn;
        }

        /// <summary>
        /// Returns a bool for DataTypeID 9. DBNull raises an error, and null returns false.
        /// </summary>
        public bool GetBoolValue()
        {
            string sErrorSummary = "";
            string sErrorNow;
            bool brnValueToReturn = false;

            try
            {
                if (this.TheFieldInfo.DataTypeID == 9)
                {
                    if (this.m_TheValue == DBNull.Value)
                    {
                        sErrorSummary = string.Format(AOLLocalization.Properties.Resources.DBNullValueIsEncountered);
                    }
                    else
                    {
                        // There is no parse fallback here. A boxed string such as "True" throws
                        // InvalidCastException, which is wrapped and rethrown.
                        if (this.m_TheValue != null)
                            brnValueToReturn = ((bool)this.m_TheValue);
                    }
                }
                else
                {
                    sErrorSummary = string.Format(AOLLocalization.Properties.Resources.TheDataTypeForFieldIsNot, this.TheFieldInfo.AttributeName, "bool");
                }
            }
            catch (Exception ex)
            {
                sErrorSummary = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorSummary.Length > 0)
            {
                sErrorNow = "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorSummary + sErrorNow);
            }

            return brnValueToReturn;
        }
    }
}
