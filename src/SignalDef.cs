using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Net.Mail;
using System.Windows.Forms;
using System.Management;
using AOLLocalization;

namespace WelraRel
{
    /// <summary>
    /// SignalDef
    /// </summary>
    public class SignalDef
    {
        /// <summary>
        /// Expected to run from 1 through MXSIGNUM. The constructor does not check the range.
        /// </summary>
        private int m_SigNumber; // 1 thru MXSIGNUM. Index into SigDefs array)
        private string m_SigName; // Txt used to identify the item in messages etc.)
        private string m_Prompt; // Label for user control on Signals Lookup form)
        private string m_DefaultTagName; // Preferred Tag Name used just to start the application)
        private bool m_IsOutput; // This signal gets written to database SigHist table and CXS Tags)
        private short m_StatID; // Plot status ID of the signal)
        private bool m_IsModelWise; // This signal is a model type signal.  It will be "Modelwise" on reports)
        private bool m_MayBeMissing; // This signal is not essential to running the tool)

        public int SigNumber {
            get { return m_SigNumber; }
            set { m_SigNumber = value; }
        }
        public string SigName {
            get { return m_SigName; }
            set { m_SigName = value; }
        }
        public string Prompt {
            get { return m_Prompt; }
            set { m_Prompt = value; }
        }
        public string DefaultTagName {
            get { return m_DefaultTagName; }
            set { m_DefaultTagName = value; }
        }
        public bool IsOutput {
            get { return m_IsOutput; }
            set { m_IsOutput = value; }
        }
        public short StatID {
            get { return m_StatID; }
            set { m_StatID = value; }
        }
        public bool IsModelWise {
            get { return m_IsModelWise; }
            set { m_IsModelWise = value; }
        }
        public bool MayBeMissing {
            get { return m_MayBeMissing; }
            set { m_MayBeMissing = value; }
        }

        /// <summary>
        /// The fields are assigned only when Initialize reports no error. Otherwise the signal
        /// keeps the cleared defaults from Initialize.
        /// </summary>
        public SignalDef(int iSigNumber, string sSigName, string sPrompt, string sDefaultTagName, bool bIsOutput,
                short iStatID, bool bIsModelWise, bool bMayBeMissing) {
            string sMsg = "";
            try {
                sMsg = Initialize();
                if (sMsg == "") {
                    m_SigNumber = iSigNumber;
                    m_SigName = sSigName;
                    m_Prompt = sPrompt;
                    m_DefaultTagName = sDefaultTagName;
                    m_IsOutput = bIsOutput;
                    m_StatID = iStatID;
                    m_IsModelWise = bIsModelWise;
                    m_MayBeMissing = bMayBeMissing;
                }
            }
            catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg != "") {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }
        /// <summary>
        /// Returns error text instead of throwing, and an empty string means success. StatID is not
        /// cleared here and keeps its previous value.
        /// </summary>
        private string Initialize() {
            string sMsg = "";
            try {
                m_SigNumber = 0;
                m_SigName = "";
                m_Prompt = "";
                m_DefaultTagName = "";
                m_IsOutput = false;
                m_IsModelWise = false;
                m_MayBeMissing = false;
            }
            catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg != "") {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
    }
}
