/*
 * Holds one XFILES record: its name, numeric IDs and three case values. Each case value is wrapped
 * in an AOLFieldValue that carries the table and column names. GetProp and SetProp reach a value
 * by property name. The name is first turned into a field name for the XFILES table through
 * AOLSystemHelper.GetFieldName, and the public field is then found by reflection. Both return an
 * empty string on success, or an error text ending in a routine suffix, instead of throwing.
 * Dispose only sets a flag, since the record owns nothing to release.
 */
using System;
using System.Reflection;


namespace WelraRel
{
    public class Xfiles: IDisposable, IProjectDataRecord
    {
        public string Name;
        public short ID;
        public int MIDB;
        /// <summary>
        /// Each wrapper is created per instance with the XFILES table and its own column name, and
        /// SetProp changes the value inside it rather than replacing it.
        /// </summary>
        public AOLFieldValue Case1 = new AOLFieldValue("XFILES", "CASE1");
        public AOLFieldValue Case2 = new AOLFieldValue("XFILES", "CASE2");
        public AOLFieldValue FullCase = new AOLFieldValue("XFILES", "FULLCASE");
        public int AutoID;

        public void Dispose()
        {
            string sMsg = "";

            try
            {
                Dispose(true);
                // Stops the finalizer from running once Dispose(true) has run.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Guard that makes a second Dispose call, or the finalizer after an explicit Dispose, do
        /// nothing.
        /// </summary>
        bool m_Disposed = false;

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }
        
        ~Xfiles()
        {
            Dispose(false);
        }

        public string GetProp(string sPropertyName, out object xObj)
        {
            string sMsg = "";
            string sFieldName;
            FieldInfo aField = null;
            xObj = null;

            try
            {
                // Maps the caller's property name to a field name for the XFILES table; a
                // non-empty result is the error and skips the reflection lookup.
                sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sMsg.Length == 0)
                {
                    Type myType = GetType();
                    // The MID column is held in the member MIDB.
                    if (sFieldName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sFieldName = "MIDB";
                    // Type.GetField with only a name finds public fields by exact, case-sensitive
                    // name, so the mapped name must match the field's spelling.
                    aField = myType.GetField(sFieldName);

                    if (aField == null)
                    {
                        sMsg = AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass; 
                        sMsg = string.Format(sMsg, sPropertyName, GetType().Name);
                    }
                    else
                    {
                        // For Case1, Case2 and FullCase this hands back the AOLFieldValue wrapper
                        // itself, not its TheValue.
                        xObj = aField.GetValue(this);
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string sMsg = "";
            string sFieldName;
            FieldInfo aField = null;

            try
            {
                sMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sMsg.Length == 0)
                {
                    Type myType = GetType();
                    // The MID column is held in the member MIDB.
                    if (sFieldName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sFieldName = "MIDB";
                    aField = myType.GetField(sFieldName);

                    if (aField == null)
                    {
                        sMsg = AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass;
                        sMsg = string.Format(sMsg, sPropertyName, GetType().Name);
                    }
                    else
                    {
                        // The as cast yields null for plain fields such as ID or Name, which sends
                        // the value to SetValue instead.
                        AOLFieldValue myAOLFieldValue = aField.GetValue(this) as AOLFieldValue;
                        if (myAOLFieldValue != null)
                        {
                            // The wrapper object stays in the field; only its held value is
                            // replaced.
                            myAOLFieldValue.TheValue = xObj;
                        }
                        else
                        {
                            // A value whose type the field can't take makes SetValue throw, and
                            // the catch turns that into the returned message.
                            aField.SetValue(this, xObj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
        /// <summary>
        /// Table name passed to GetFieldName by both GetProp and SetProp, shared by all instances.
        /// </summary>
        private static string m_TableNameU = "XFILES";

    }
}
