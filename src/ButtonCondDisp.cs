/*
 * Holds one conditional-display row for a button as plain public fields filled by
 * ButtonCondDispGroup, with a disposal pattern that only sets a flag.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class ButtonCondDisp : IDisposable
    {

        /// <summary>
        /// Parsed from ButtonID. Several conditions can name the same button, because the group
        /// keys them by CondID.
        /// </summary>
        public int ButtonID;
        public string DisplayState;
        public int TID;
        /// <summary>
        /// Read from the MID column; it is 0 when that column is DBNull.
        /// </summary>
        public int MIDB;
        public string Operator;
        public string CompareValue;
        /// <summary>
        /// Its string form is also the group's dictionary key.
        /// </summary>
        public int CondID;
        //MRC
        private bool m_Disposed;
        //End MRC


        //MRC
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


        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }
        //End MRC

        //MCR
        ~ButtonCondDisp()
        {
            Dispose(false);
        }
        //End MCR
        private static string m_TableNameU = "BUTTONCONDDISP";
    }
}
