using System;

namespace WelraRel
{
    /// <summary>
    /// This class represents the conditional display formatting for a single property label
    /// </summary>
    public class TagLabelCondDisp : IDisposable
    {
        // Table name.
        private static string m_TableNameU = "TAGLABELCONDDISP";

        /// <summary>
        /// Field names match the TAGLABELCONDDISP columns read by TagLabelCondDispGroup. TID,
        /// CondTID and CondMID hold 0 when the column was DBNull.
        /// </summary>
        public int TID;
        public int FID;
        /// <summary>
        /// DisplayState, Operator and CompareValue keep the raw column text; an empty string stands
        /// for DBNull.
        /// </summary>
        public string DisplayState;
        public int CondTID;
        public int CondMID;
        public string Operator;
        public string CompareValue;
        public int CondID;

        // Internal flag to indicate if Dispose() has executed.
        private bool m_Disposed;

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
                     System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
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
        ~TagLabelCondDisp()
        {
            Dispose(false);
        }
    }
}
