using System;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// This class represents the snapshots in AOL project.
    /// </summary>
    public class Snapshot : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// For internal use.
        /// </summary>
        public int MIDB;
        /// <summary>
        /// For internal use.
        /// </summary>
        public short VariableType;
        /// <summary>
        /// For internal use.
        /// </summary>
        public string TimeStamp;
        /// <summary>
        /// For internal use.
        /// </summary>
        public int SnapshotType;
        /// <summary>
        /// For internal use.
        /// </summary>
        public int ResultSetID;
        public int SnapshotID;
        /// <summary>
        /// If a snapshot has been updated, Updated must be true.
        /// Otherwise, you set it false.
        /// </summary>
        public bool Updated;
        /// <summary>
        /// SetProp never replaces these instances; it only writes into their TheValue.
        /// </summary>
        public AOLFieldValue Name = new AOLFieldValue("SNAPSHOTS", "NAME");
        public AOLFieldValue Description = new AOLFieldValue("SNAPSHOTS", "DESCRIPTION");

        // Internal use only.
        private static string m_TableNameU = "SNAPSHOTS";

        private bool m_Disposed;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Snapshot()
        {
            // A new snapshot starts flagged as updated.
            Updated = true;
        }

        /// <summary>
        /// This is public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            string xsMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// </summary>
        /// <param name="bIsdisposing">If disposing equals true, the method has been called directly or indirectly by 
        /// a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you 
        /// should not reference other objects. Only unmanaged resources can be disposed.</param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            //If you need thread safety, use a lock around this check and the assignment of Disposed=true.
            if (m_Disposed)
            {
                return;
            }

            // Nothing is held here to release; the flag only makes a second Dispose return early.
            m_Disposed = true;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~Snapshot()
        {
            Dispose(false);
        }


        // Internal use only.
        public string GetProp(string sPropertyName, out object xObj)
        {
            // Reads a field by property name through reflection. Returns an empty string on
            // success, otherwise the error text with the routine name appended. xObj stays null on
            // any failure.
            string xsMessage = "";
            string sFieldName;
            FieldInfo fi = null;
            xObj = null;

            try
            {
                //(1).Check if it's property name
                xsMessage = AOLSystemHelper.GetFieldName(
                    m_TableNameU, sPropertyName, out sFieldName);
                // A non-empty message from the name lookup is returned as is, and no field is
                // read.
                if (xsMessage.Length > 0)
                {
                    goto LabelExit;
                }

                //(2).It's field name. 
                string xsFieldName;
                // Maps the name to a public field. STEP becomes STEP_Renamed, a property named MID
                // becomes MIDB, and every other name is used unchanged. The STEP test looks at the
                // mapped field name, but the MID test looks at the caller's property name.
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    xsFieldName = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID",StringComparison.InvariantCultureIgnoreCase))
                {
                    xsFieldName = "MIDB";
                }
                else
                {
                    xsFieldName = sFieldName;
                }

                // GetField finds public fields only and matches the name case-sensitively, so the
                // mapped name must match the declared field's casing exactly.
                fi = GetType().GetField(xsFieldName);
                if (fi == null)
                {
                    xsMessage = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass,
                        sPropertyName, this.GetType().Name);
                    goto LabelExit;
                }

                // For Name or Description this returns the AOLFieldValue wrapper itself, not its
                // TheValue.
                xObj = fi.GetValue(this);
            }
            catch (Exception ex)
            {
                //Because this function can be called by consumers, there may be exception.
                //We can not let it go to the consumer, because VBA does not allow exception to
                //pass through.
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            LabelExit:

            //If something wrong, Add the class/routine name.
            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return xsMessage;
        }

        // Internal use only.
        public string SetProp(string sPropertyName, object xObj)
        {
            // Writes a field by property name, using the same name mapping as GetProp. Returns an
            // empty string on success, otherwise the error text with the routine name appended.
            string xsMessage = "";
            string sFieldName;
            FieldInfo fi = null;

            try
            {
                //(1).Check if it's property name
                xsMessage = AOLSystemHelper.GetFieldName(
                    m_TableNameU, sPropertyName, out sFieldName);
                if (xsMessage.Length > 0)
                {
                    goto LabelExit;
                }

                //(2).It's field name.
                string xsFieldName;
                if (sFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    xsFieldName = sFieldName + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    xsFieldName = "MIDB";
                }
                else
                {
                    xsFieldName = sFieldName;
                }

                fi = GetType().GetField(xsFieldName);
                if (fi == null)
                {
                    xsMessage = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass,
                        sPropertyName, this.GetType().Name);
                    goto LabelExit;
                }

                //(3).Set value
                object xTmp = fi.GetValue(this);
                // Wrapper fields keep their instance and only TheValue changes. Any other field is
                // replaced with xObj, and a value whose type does not fit the field throws
                // ArgumentException, which comes back as message text.
                AOLFieldValue xFV = xTmp as AOLFieldValue;
                if (xFV != null)
                {
                    //I cassed out AOLFieldValue class
                    xFV.TheValue = xObj;
                }
                else
                {
                    fi.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            LabelExit:
            //If something wrong, Add the class/routine name.
            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return xsMessage;
        }
    }
}
