/*
 * Models a physical type and its units, each carrying a name on the ACM side and one on the AOL
 * side. ACMPhysicalType owns a list of extra display names and a dictionary of ACMUnits filled
 * through AddACMUnits; both collections are created in its Initialize, which each constructor
 * calls first. The Add methods report errors as returned strings, empty on success, with message,
 * stack trace and routine name; the Initialize methods throw that string instead, since a
 * constructor cannot return one.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using WelraRel;

namespace WelraRel
{
    public class ACMPhysicalType
    {
        #region "Public Properties and Member Variables"
        private string m_NameInAOL;
        private string m_NameInACM;
        private string m_DisplayNameInACM;
        private bool m_IsSupportedByAPlusOrHYSYS;	//This should be TRUE when the Physical Type is supported by ACM and both A+ and HYSYS
        // Example: The Position was not supported by both A+ and HYSYS, so the value will be False and CLI Type will not being built
        #endregion
        public List<string> m_lstAdditionalDisplayNameInACM;
        /// <summary>
        /// Keyed by each unit's NameInACM and filled only through AddACMUnits.
        /// </summary>
        public Dictionary<string, ACMUnits> m_dicACMUnits;

        #region "Constructor and Properties"
        public string NameInAOL
        {
            get { return m_NameInAOL; }
            set { m_NameInAOL = value; }
        }
        public string NameInACM
        {
            get { return m_NameInACM; }
            set { m_NameInACM = value; }
        }
        public string DisplayNameInACM
        {
            get { return m_DisplayNameInACM; }
            set { m_DisplayNameInACM = value; }
        }
        public bool IsSupportedByAPlusOrHYSYS
        {
            get { return m_IsSupportedByAPlusOrHYSYS; }
            set { m_IsSupportedByAPlusOrHYSYS = value; }
        }
        /// <summary>
        /// Initialize runs first so both collections exist and its defaults are then replaced by
        /// the arguments; DisplayNameInACM starts equal to the ACM name.
        /// </summary>
        public ACMPhysicalType(string sNameInACM, string sNameInAOL, bool bIsSupportedByAplusOrHYSYS)
        {
            Initialize();
            m_NameInACM = sNameInACM;
            m_NameInAOL = sNameInAOL;
            m_IsSupportedByAPlusOrHYSYS = bIsSupportedByAplusOrHYSYS;
            m_DisplayNameInACM = sNameInACM;
        }
        /// <summary>
        /// Without the flag argument, IsSupportedByAPlusOrHYSYS keeps the true value set by
        /// Initialize.
        /// </summary>
        public ACMPhysicalType(string sNameInACM, string sNameInAOL)
        {
            Initialize();
            m_NameInAOL = sNameInAOL;
            m_NameInACM = sNameInACM;
            m_DisplayNameInACM = sNameInACM;
        }

        private void Initialize()
        {
            string sReturn = "";
            try
            {
                m_NameInACM = "";
                m_NameInAOL = "";
                m_IsSupportedByAPlusOrHYSYS = true;
                m_lstAdditionalDisplayNameInACM = new List<string>();
                m_dicACMUnits = new Dictionary<string, ACMUnits>();
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Throwing here aborts the constructor, so no partly built object reaches the
                // caller.
                throw new Exception(sReturn);
            }
        }
        #endregion

        /// <summary>
        /// Returns an empty string on success; any exception is caught and returned as message,
        /// stack trace and routine name.
        /// </summary>
        public string AddACMDisplayName(string sDisplayName)
        {
            string sReturn = "";

            try
            {
                m_lstAdditionalDisplayNameInACM.Add(sDisplayName);
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sReturn;
        }

        public string AddACMUnits(ACMUnits xUnits)
        {
            string sReturn = "";

            try
            {
                // When the dictionary already holds a key equal to the unit's NameInAOL, the
                // localized message naming it is returned and nothing is added; any exception from
                // Add is caught below and becomes the returned text.
                if (m_dicACMUnits.ContainsKey(xUnits.NameInAOL))
                    sReturn = string.Format(AOLLocalization.Properties.Resources.RedundantAOLUntisNameEncountered, xUnits.NameInAOL);
                else
                    m_dicACMUnits.Add(xUnits.NameInACM, xUnits);
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }


            if (sReturn.Length > 0)
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();


            return sReturn;
        }
    }

    /// <summary>
    /// Describes one unit by its ACM and AOL names, a base-unit flag, and a factor and offset that
    /// this class only stores and never applies.
    /// </summary>
    public class ACMUnits
    {
        #region "Public Properties and Member Variables"
        private bool m_IsSupportedByAPlusOrHYSYS;	//This should be TRUE when the Physical Type is supported by ACM and both A+ and HYSYS
        private string m_NameInAOL;
        private string m_NameInACM;
        private double m_Factor;
        private double m_Offset;
        private bool m_IsBaseUnits;
        #endregion

        #region "Constructor and Properties"
        public bool IsSupportedByAPlusOrHYSYS
        {
            get { return m_IsSupportedByAPlusOrHYSYS; }
            set { m_IsSupportedByAPlusOrHYSYS = value; }
        }
        public string NameInAOL
        {
            get { return m_NameInAOL; }
            set { m_NameInAOL = value; }
        }
        public string NameInACM
        {
            get { return m_NameInACM; }
            set { m_NameInACM = value; }
        }
        public double Factor
        {
            get { return m_Factor; }
            set { m_Factor = value; }
        }
        public double Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
        public bool IsBaseUnits
        {
            get { return m_IsBaseUnits; }
            set { m_IsBaseUnits = value; }
        }
        /// <summary>
        /// Both names take the same string; Factor and Offset stay 0 and IsBaseUnits stays false.
        /// </summary>
        public ACMUnits(string sNameInACMAndAOL)
        {
            Initialize();
            m_NameInACM = sNameInACMAndAOL;
            m_NameInAOL = sNameInACMAndAOL;
        }
        public ACMUnits(string sNameInACM, string sNameInAOL)
        {
            Initialize();
            m_NameInAOL = sNameInAOL;
            m_NameInACM = sNameInACM;
        }
        /// <summary>
        /// Sets IsSupportedByAPlusOrHYSYS to false after Initialize set it true, so units built
        /// with a factor and offset start unsupported, while the other two constructors leave it
        /// true.
        /// </summary>
        public ACMUnits(string sNameInACMAndAOL, bool bIsBaseUnits, double dFactor, double dOffset)
        {
            Initialize();
            m_NameInACM = sNameInACMAndAOL;
            m_NameInAOL = sNameInACMAndAOL;
            m_IsBaseUnits = bIsBaseUnits;
            m_Factor = dFactor;
            m_Offset = dOffset;
            m_IsSupportedByAPlusOrHYSYS = false;
        }

        /// <summary>
        /// Factor and Offset are not touched here and keep their default 0 unless the four-argument
        /// constructor sets them.
        /// </summary>
        private void Initialize()
        {
            string sReturn = "";
            try
            {
                m_NameInACM = "";
                m_NameInAOL = "";
                m_IsBaseUnits = false;
                m_IsSupportedByAPlusOrHYSYS = true;
            }
            catch (Exception ex)
            { sReturn = ex.Message + "\r\n" + ex.StackTrace; }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sReturn);
            }

        }
        #endregion
    }

}
