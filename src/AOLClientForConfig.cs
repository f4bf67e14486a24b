/*
 * Holds a process ID that callers set and read, plus a liveness check; deriving from
 * MarshalByRefObject lets other application domains reach this instance through a proxy.
 */
using System;

namespace WelraRel
{
    public class AOLClientForConfig : MarshalByRefObject
    {
        private int m_PID;
        /// <summary>
        /// Returns true whenever the call completes, since the try block only assigns the flag.
        /// </summary>
        public bool StillAlife()
        {
            bool bStillAlife = false;
            try
            {
                bStillAlife = true;
            }
            catch { }
            return bStillAlife;
        }

        public int PID
        {
            get
            {
                return m_PID;
            }
            set
            {
                m_PID = value;
            }
        }
    }
}
