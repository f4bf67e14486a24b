/*
 * Holds unit and physical-type mapping data between names in HYSYS and names in AOL. HYSYSUnits
 * carries one unit's names, an A+ support flag, a base-units flag and a factor and offset.
 * HYSYSPhysicalType groups such units, keyed by HYSYS unit name, together with extra HYSYS display
 * names. Every constructor first runs a private Initialize that sets defaults, and then writes its
 * own arguments over them. The Add methods report problems through the returned string rather than
 * by throwing: an empty string means success.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public class HYSYSUnits
    {
        private string m_NameInAOL;

        public string NameInAOL
        {
            get { return m_NameInAOL; }
            set { m_NameInAOL = value; }
        }
        private string m_NameInHYSYS;

        public string NameInHYSYS
        {
            get { return m_NameInHYSYS; }
            set { m_NameInHYSYS = value; }
        }
        private bool m_IsSupportedByAPlus;

        public bool IsSupportedByAPlus
        {
            get { return m_IsSupportedByAPlus; }
            set { m_IsSupportedByAPlus = value; }
        }

        private double m_Factor;

        public double Factor
        {
            get { return m_Factor; }
            set { m_Factor = value; }
        }
        private double m_Offset;

        public double Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
        // If false we also need factor and offset
        private bool m_IsBaseUnits;

        public bool IsBaseUnits
        {
            get { return m_IsBaseUnits; }
            set { m_IsBaseUnits = value; }
        }
        /// <summary>
        /// Uses one name for both HYSYS and AOL and keeps the Initialize defaults: supported by A+,
        /// not base units, and factor and offset at 0, because Initialize never sets those two.
        /// </summary>
        public HYSYSUnits(string sNameInHYSYSandAOL)
        {
            Initialize();
            m_NameInHYSYS = sNameInHYSYSandAOL;
            m_NameInAOL = sNameInHYSYSandAOL;
        }
        public HYSYSUnits(string sNameInHYSYS, string sNameInAOL)
        {
            Initialize();
            m_NameInHYSYS = sNameInHYSYS;
            m_NameInAOL = sNameInAOL;
        }
        /// <summary>
        /// Always marks the unit as unsupported by A+, replacing the true default from Initialize.
        /// This is the only constructor that sets IsBaseUnits, Factor and Offset.
        /// </summary>
        public HYSYSUnits(string sNameInHYSYSandAOL, bool bIsBaseUnits, double dFactor, double dOffset)
        {
            Initialize();
            m_NameInHYSYS = sNameInHYSYSandAOL;
            m_NameInAOL = sNameInHYSYSandAOL;
            m_IsSupportedByAPlus = false;
            m_IsBaseUnits = bIsBaseUnits;
            m_Factor = dFactor;
            m_Offset = dOffset;
        }
        /// <summary>
        /// Must run before the constructor assigns its arguments, because it resets the names to
        /// empty strings. Unlike the Add methods, it throws on failure, so a failing construction
        /// surfaces as an exception.
        /// </summary>
        private void Initialize()
        {
            string sDebugInfo = "";
            try
            {
                m_NameInHYSYS = "";
                m_NameInAOL = "";
                m_NameInAOL = "";
                m_IsSupportedByAPlus = true;
                m_IsBaseUnits = false;
            }
            catch (Exception e)
            {
                sDebugInfo = e.Message + "\r\n" + e.StackTrace;
            }
            if (sDebugInfo.Length > 0)
            {
                // Appends the declaring type name and the method signature, so the message shows
                // where it came from, for example "HYSYSUnits." followed by the signature of
                // Initialize.
                sDebugInfo += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sDebugInfo);
            }
        }
    }
    /// <summary>
    /// Maps one physical type between its name in HYSYS and in AOL, with its HYSYS display names
    /// and the units that belong to it; the HYSYS counterpart of EDRPhysicalType and
    /// ACMPhysicalType.
    /// </summary>
    public class HYSYSPhysicalType
    {
        private string m_NameInHYSYS;
        private string m_DisplayNameInHYSYS;
        private string m_NameInAOL;
        private bool m_IsSupportedByAPlus;

        /// <summary>
        /// Public and not checked for duplicates, so the same display name can appear more than
        /// once.
        /// </summary>
        public List<string> m_lstAdditionalDisplayNameInHYSYS;
        /// <summary>
        /// Keys are unit names in HYSYS.
        /// </summary>
        public Dictionary<string, HYSYSUnits> m_dicHYSYSUnits;

        public string NameInHYSYS { get { return m_NameInHYSYS; } set { m_NameInHYSYS = value; } }
        public string DisplayNameInHYSYS { get { return m_DisplayNameInHYSYS; } set { m_DisplayNameInHYSYS = value; } }
        public string NameInAOL { get { return m_NameInAOL; } set { m_NameInAOL = value; } }
        public bool IsSupportedByAPlus { get { return m_IsSupportedByAPlus; } set { m_IsSupportedByAPlus = value; } }

        public HYSYSPhysicalType(string sNameInHYSYS, string sDisplayNameInHYSYS, string sNameInAOL)
        {
            Initialize();
            m_NameInHYSYS = sNameInHYSYS;
            m_DisplayNameInHYSYS = sDisplayNameInHYSYS;
            m_NameInAOL = sNameInAOL;
        }

        /// <summary>
        /// The chained constructor runs first, including Initialize, and only then is the A+
        /// support flag replaced by the given value.
        /// </summary>
        public HYSYSPhysicalType(string sNameInHYSYS, string sDisplayNameInHYSYS, string sNameInAOL, bool bIsSupportedByAPlus)
            : this(sNameInHYSYS, sDisplayNameInHYSYS, sNameInAOL)
        {
            m_IsSupportedByAPlus = bIsSupportedByAPlus;
        }

        private void Initialize()
        {
            string sDebugInfo = "";
            try
            {
                m_NameInHYSYS = "";
                m_DisplayNameInHYSYS = "";
                m_NameInAOL = "";
                m_IsSupportedByAPlus = true;
                m_lstAdditionalDisplayNameInHYSYS = new List<string>();
                // The list and dictionary are created here, so AddHYSYSDisplayName and
                // AddHYSYSUnits can be called straight after either constructor.
                m_dicHYSYSUnits = new Dictionary<string, HYSYSUnits>();
            }
            catch (Exception e)
            {
                sDebugInfo = e.Message + "\r\n" + e.StackTrace;
            }
            if (sDebugInfo.Length > 0)
            {
                sDebugInfo += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sDebugInfo);
            }
        }

        /// <summary>
        /// Returns an empty string on success, or the exception text plus the routine name. Display
        /// names are appended in call order.
        /// </summary>
        public string AddHYSYSDisplayName(string sDisplayName)
        {
            string sDebugInfo = "";
            try
            {
                m_lstAdditionalDisplayNameInHYSYS.Add(sDisplayName);
            }
            catch (Exception e)
            {
                sDebugInfo = e.Message + "\r\n" + e.StackTrace;
            }
            if (sDebugInfo.Length > 0)
                sDebugInfo += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sDebugInfo;
        }

        /// <summary>
        /// A unit whose HYSYS name is already held is not added again; the message says so.
        /// </summary>
        public string AddHYSYSUnits(HYSYSUnits xUnits)
        {
            string sDebugInfo = "";
            try
            {
                // A null xUnits or a null NameInHYSYS makes this line throw. The catch below turns
                // that into the returned message rather than letting it propagate.
                if (m_dicHYSYSUnits.ContainsKey(xUnits.NameInHYSYS))
                    sDebugInfo = string.Format(AOLLocalization.Properties.Resources.RedundantAOLUntisNameEncountered, xUnits.NameInHYSYS);
                else
                    m_dicHYSYSUnits.Add(xUnits.NameInHYSYS, xUnits);
            }
            catch (Exception e)
            {
                sDebugInfo = e.Message + "\r\n" + e.StackTrace;
            }
            // The routine suffix is appended to the duplicate message as well as to exception
            // text, so callers only need to test for a non-empty result.
            if (sDebugInfo.Length > 0)
                sDebugInfo += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return sDebugInfo;
        }
    }
}
