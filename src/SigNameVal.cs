/*
 * Holds a signal's name, numeric ID, float value and boolean value as settable properties;
 * deriving from MarshalByRefObject lets remoting or cross-app-domain callers reach one instance by
 * reference.
 */
using System;

namespace WelraRel
{
    public class SigNameVal : MarshalByRefObject
    {
        private string m_SigName;
        /// <summary>
        /// SigVal reads -9999 until a value is assigned.
        /// </summary>
        private float m_SigVal = -9999f;
        private short m_SignalID;
        private bool m_bVal = false;

        public string SigName
        {
            get { return m_SigName; }
            set { m_SigName = value; }
        }
        public float SigVal
        {
            get { return m_SigVal; }
            set { m_SigVal = value; }
        }
        public short SignalID
        {
            get { return m_SignalID; }
            set { m_SignalID = value; }
        }
        public bool bVal
        {
            get { return m_bVal; }
            set { m_bVal = value; }
        }
    }
}
