/*
 * Holds the start and end time of one match; the constructor copies both values as given, and the
 * properties let either be replaced later.
 */
using System;
using System.Reflection;

namespace WelraRel {
    /// <summary>
    /// PMatchInSSD
    /// </summary>
    public class PMatchInSSD {
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        public DateTime StartTime {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }
        public DateTime EndTime {
            get { return m_EndTime; }
            set { m_EndTime = value; }
        }
        /// <summary>
        /// No check is made that the start comes before the end, so an inverted or zero-length span
        /// is stored unchanged.
        /// </summary>
        public PMatchInSSD(DateTime dtStartTime, DateTime dtEndTime) {
            string sMsg = "";
            try {
                m_StartTime = dtStartTime;
                m_EndTime = dtEndTime;
            } catch (System.Exception e) {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sMsg != "") {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
    }
}
