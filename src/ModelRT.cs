/*
 * Holds the runtime settings of one model: id, name, model type, A-plus run type, mode flag, init
 * timeout and a dictionary of signals keyed by name. Setting Name also derives ModelType through
 * TypeUtils.GetModelType, and IsAPlusModel is computed from that type on its first read. The
 * constructor calls Initialize to set defaults and fill the signal dictionary through SignalUtils,
 * and throws with the routine name appended if Initialize returns error text.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public class ModelRT
    {
        private int m_MID;
        private string m_Name;
        private ModelTypeEnum m_ModelType;
        private APlusRunType m_APRunType;
        private bool m_RunModelInRTOMode;
        private float m_InitTimeOut ;
        private bool? m_IsAPlusModel;
        /// <summary>
        /// Filled by SignalUtils.InitializeSignalDictionary during construction, passed by ref so
        /// that call can assign the field itself.
        /// </summary>
        public Dictionary<string, AOLSignal> m_dicSigNameUAOLSingal;

        #region "property"
        public int MID
        {
            get { return m_MID; }
            set { m_MID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // ModelType has no setter; it changes only through this call, so it always follows
                // the last Name assigned after construction.
                m_ModelType = (ModelTypeEnum) TypeUtils.GetModelType(m_Name);
            }
        }

        public ModelTypeEnum ModelType { get { return m_ModelType; } }

        public APlusRunType APRunType
        {
            get { return m_APRunType; }
            set { m_APRunType = value; }
        }

        public bool RunModelInRTOMode
        {
            get { return m_RunModelInRTOMode; }
            set { m_RunModelInRTOMode = value; }
        }

        public float InitTimeOut
        {
            get { return m_InitTimeOut; }
            set { m_InitTimeOut = value; }
        }

        public bool IsAPlusModel
        {
            get
            {
                // The result is cached on first read, so a Name set afterwards does not change
                // IsAPlusModel. For example, with type APW the first read stores and returns true.
                if (m_IsAPlusModel == null)
                    m_IsAPlusModel = (m_ModelType == ModelTypeEnum.BKP ||
                                      m_ModelType == ModelTypeEnum.APW ||
                                      m_ModelType == ModelTypeEnum.APWZ);

                return (bool)m_IsAPlusModel; 
            }
        }


        #endregion

        #region "private procedures"

        private string Initialize()
        {
            string sz_Msg = "";
            try
            {
                // Fields are assigned directly, so the Name setter and its type lookup do not run
                // here; ModelType stays BKP until Name is set.
                m_Name = "";
                m_MID = 0;
                m_APRunType = APlusRunType.UNDEF;
                m_InitTimeOut = 1e+35f;
                m_ModelType = ModelTypeEnum.BKP;
                m_RunModelInRTOMode = false;
                // A non-empty return from SignalUtils counts as failure and gets the routine name
                // appended below.
                sz_Msg = SignalUtils.InitializeSignalDictionary(ref m_dicSigNameUAOLSingal);
            }
            catch (Exception e)
            {
                sz_Msg = e.Message + "\r\n" + e.StackTrace;
            }
            // routine
            if (sz_Msg.Length > 0)
            {
                sz_Msg = sz_Msg + "\r\nRoutine=" + System.Reflection.MethodBase
                        .GetCurrentMethod().ReflectedType.Name
                        + "." + System.Reflection.MethodBase.
                        GetCurrentMethod().ToString();
            }
            return sz_Msg;
        }
        #endregion

        #region constructors
        public ModelRT()
        {
            string sz_Msg = "";
            try
            {
                sz_Msg = Initialize();
            }
            catch (Exception e)
            {
                sz_Msg = e.Message + "\r\n" + e.StackTrace;
            }

            // routine
            if (sz_Msg != "")
            {
                sz_Msg = sz_Msg + "\r\nRoutine=" + System.Reflection.MethodBase
                        .GetCurrentMethod().ReflectedType.Name
                        + "." + System.Reflection.MethodBase.
                        GetCurrentMethod().ToString();
                // Any failure in Initialize, returned as text or raised as an exception, ends
                // here, so no instance is returned.
                throw new Exception(sz_Msg);
            }
        }
        #endregion

    }
}
