/*
 * Holds one product version in two forms, an external major.minor pair and an internal
 * "major.minor" string, and derives display strings and numeric forms from them. Each constructor
 * fills the major and minor fields first and then calls SetExternalVersion. That method parses
 * m_InternalVersion, so the internal string must already be set; the integer constructor builds it
 * through SetInternalVersion for this reason. Every value except Revision is fixed at construction
 * and exposed through read-only properties. Any failure while deriving the strings reaches the
 * caller as a plain Exception carrying the inner message, the stack trace and the routine name.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;


namespace WelraRel
{
    /// <summary>
    /// ATVersion
    /// </summary>
    public class ATVersion
    {
        /// <summary>
        /// External version text, prefixed with "V" when the internal major is 22 or more, e.g.
        /// "V5.0".
        /// </summary>
        private string	m_ExternalVersion;
        /// <summary>
        /// Same text as m_ExternalVersion with one trailing ".0" removed, e.g. "V5.0" becomes "V5".
        /// </summary>
        private string	m_ExternalVersionPrettyEdition;
        private int		m_ExternalVersionMajor;
        private int		m_ExternalVersionMinor;
        private string	m_InternalVersion;
        /// <summary>
        /// Internal version parsed as a float with the en-US culture. The double field below is
        /// this float widened, so it carries float precision, not the result of a separate double
        /// parse.
        /// </summary>
        private float	m_InternalVersionInFloat;
        private double  m_InternalVersionInDouble;
        private int		m_InternalVersionMajor;
        private int		m_InternalVersionMinor;
        /// <summary>
        /// Neither constructor sets this, so it stays 0 until the Revision setter is used.
        /// </summary>
        private int		m_Revision;
        /// <summary>
        /// Internal major times 100 plus internal minor, e.g. 22 and 3 give 2203.
        /// </summary>
        private int		m_ReleaseSequence;
        private string	m_VersionString;
        
        /// <summary>
        /// ATVersion
        /// </summary>
	    public ATVersion(int iExternalVersionMajor, int iExternalVersionMinor, string sInternalVersion)
        {
		    m_InternalVersion = sInternalVersion;
            // Only the first two dot-separated parts are parsed. A string with no dot makes
            // strArray[1] throw IndexOutOfRangeException, and a non-numeric part makes int.Parse
            // throw. The full string, including any further parts, stays unchanged in
            // m_InternalVersion.
            string[] strArray = sInternalVersion.Split('.');
            m_ExternalVersionMajor = iExternalVersionMajor;
            m_ExternalVersionMinor = iExternalVersionMinor;
            m_InternalVersionMajor = int.Parse(strArray[0]);
            m_InternalVersionMinor = int.Parse(strArray[1]);
            // Same formula as SetInternalVersion, written inline so the given internal string is
            // kept and not rebuilt from the integers.
            m_ReleaseSequence = (m_InternalVersionMajor * 100) + m_InternalVersionMinor;
            m_VersionString = m_ReleaseSequence.ToString();
            this.SetExternalVersion();
        }
        /// <summary>
        /// ATVersion
        /// </summary>
        public ATVersion(int iExternalVersionMajor, int iExternalVersionMinor, int iInternalVersionMajor, int iInternalVersionMinor)
        {
	        m_ExternalVersionMajor = iExternalVersionMajor;
	        m_ExternalVersionMinor = iExternalVersionMinor;
	        m_InternalVersionMajor = iInternalVersionMajor;
	        m_InternalVersionMinor = iInternalVersionMinor;
	        // Must run before SetExternalVersion, which parses m_InternalVersion. Without it that
	        // field is null, float.Parse fails, and the constructor ends in the rethrown
	        // Exception.
	        this.SetInternalVersion();
	        this.SetExternalVersion();
        }
        /// <summary>
        /// SetExternalVersion
        /// </summary>
        private void SetExternalVersion()
        {
            string Message = "";
            try
            {
                // The "V" prefix depends on the internal major, not the external one. Internal
                // 22.3 with external 5.0 gives "V5.0"; internal 21.9 with the same external pair
                // gives "5.0".
                if (m_InternalVersionMajor >= 22)
                {
                    m_ExternalVersion = "V";
                }
                else
                {
                    m_ExternalVersion = "";
                }
                m_ExternalVersion = m_ExternalVersion + m_ExternalVersionMajor.ToString() + "." + m_ExternalVersionMinor.ToString();
                m_ExternalVersionPrettyEdition = m_ExternalVersion;
                // Only a literal ".0" ending is trimmed, so "5.0" becomes "5" while "5.10" is left
                // as it is.
                if (m_ExternalVersionPrettyEdition.EndsWith(".0", StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ExternalVersionPrettyEdition = m_ExternalVersionPrettyEdition.Substring(0, m_ExternalVersionPrettyEdition.Length - 2);
                }
                // NumberStyles.Any with a fixed en-US culture reads the dot as the decimal
                // separator on any machine culture, e.g. "22.3" gives 22.3f.
                m_InternalVersionInFloat = float.Parse(m_InternalVersion, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                m_InternalVersionInDouble = m_InternalVersionInFloat;
            }
            catch (Exception exc)
            {
                // The caught exception is not rethrown as is. Its message and stack trace are
                // folded into a new Exception below, so callers only ever see the base Exception
                // type.
                Message = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (Message != "")
            {
                Message = Message + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(Message);
            }
        }
        /// <summary>
        /// SetInternalVersion
        /// </summary>
	    private void SetInternalVersion()
        {
	        this.m_ReleaseSequence = (this.m_InternalVersionMajor * 100) + this.m_InternalVersionMinor;
	        this.m_VersionString   = this.m_ReleaseSequence.ToString();
	        // Rebuilds the dotted string from the integers, e.g. 22 and 3 give "22.3", so
	        // SetExternalVersion has text to parse.
	        this.m_InternalVersion = GetInternalVersion(this.m_InternalVersionMajor, this.m_InternalVersionMinor);
        }

        /// <summary>
        /// GetInternalVersion
        /// </summary>
	    public static string GetInternalVersion(int iInternalVersionMajor, int iInternalVersionMinor)
        {
		    return (iInternalVersionMajor.ToString() + "." + iInternalVersionMinor.ToString());
        }
        
        /// <summary>
        /// ExternalVersion
        /// </summary>
	    public string ExternalVersion
        {
		    get { return m_ExternalVersion; } 
        }
        /// <summary>
        /// ExternalVersionPrettyEdition
        /// </summary>
	    public string ExternalVersionPrettyEdition
        {
		    get { return m_ExternalVersionPrettyEdition; } 
        }
        /// <summary>
        /// ExternalVersionMajor
        /// </summary>
	    public int ExternalVersionMajor
        {
		    get { return m_ExternalVersionMajor; } 
        }
        /// <summary>
        /// ExternalVersionMinor
        /// </summary>
	    public int ExternalVersionMinor
        {
		    get { return this.m_ExternalVersionMinor; } 
        }
        /// <summary>
        /// InternalVersion
        /// </summary>
	    public string InternalVersion
        {
		    get { return this.m_InternalVersion; } 
        }
        /// <summary>
        /// InternalVersionInFloat
        /// </summary>
	    public float InternalVersionInFloat
        {
		    get { return this.m_InternalVersionInFloat; } 
        }
        /// <summary>
        /// InternalVersionInDouble
        /// </summary>
	    public double InternalVersionInDouble
        {
		    get { return this.m_InternalVersionInDouble; } 
        }
        /// <summary>
        /// InternalVersionMajor
        /// </summary>
	    public int InternalVersionMajor
        {
		    get { return this.m_InternalVersionMajor; } 
        }
        /// <summary>
        /// InternalVersionMinor
        /// </summary>
	    public int InternalVersionMinor
        {
		    get { return this.m_InternalVersionMinor; } 
        }
        /// <summary>
        /// Revision
        /// </summary>
	    public int Revision
        {
		    get { return this.m_Revision; }
            set { m_Revision = value; }
        }
        /// <summary>
        /// ExecutableNameSuffix
        /// </summary>
	    public string ExecutableNameSuffix
        {
		    // The digits are joined with no separator, e.g. 22 and 3 give "223".
		    get { return this.m_InternalVersionMajor.ToString() + this.m_InternalVersionMinor.ToString(); } 
        }
        /// <summary>
        /// VersionString
        /// </summary>
	    public string VersionString
        {
		    // Holds the release sequence as text, e.g. "2203", not the dotted form.
		    get { return this.m_VersionString; } 
        }
    }
}
