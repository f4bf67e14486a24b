/*
 * Supplies version strings for the running build and maps between internal and external version
 * strings for several simulator types. InitializeM_Version builds the current version lazily from
 * the assembly version, with the external major fixed at 12, and derives a previous version from
 * it. Both are kept in static fields that every version property reads. Per-simulator tables of
 * ATVersion entries, keyed by internal version, are filled on first use by InitializeVersions and
 * then queried by the lookup helpers. Two further methods name older configuration database files,
 * using the edition label V11 and the current internal version.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

using Microsoft.Win32;
using Microsoft.VisualBasic;

namespace WelraRel
{
    public class VersionHelper
    {
        /// <summary>
        /// Null until InitializeM_Version runs; every property that reads either field calls that
        /// method first.
        /// </summary>
        static ATVersion m_Version = null;
        static ATVersion m_VersionPrevious = null;
        /// <summary>
        /// Empty until BuildNumber first runs; BuildNumberInt relies on that emptiness to trigger
        /// the same fill.
        /// </summary>
        static string m_BuildNumber = "";
        static int m_BuildNumberInt = 0;
        static string m_ExecutableNameSuffix = "";

        /// <summary>
        /// Each table starts empty and is filled once by its Initialize method. An empty table is
        /// the only signal that it still needs filling.
        /// </summary>
        static private Dictionary<string, ATVersion> m_dicAspenOnLineVersion = new Dictionary<string, ATVersion>();
        /// <summary>
        /// GetAOLCurVer uses this as a cache; when it is empty, that method reads the registry.
        /// </summary>
        static private string m_AOLCurVer = "";

        static private Dictionary<string, ATVersion> m_dicAPlusVersion = new Dictionary<string, ATVersion>();
        static private Dictionary<string, ATVersion> m_dicACMVersion = new Dictionary<string, ATVersion>();

        /// <summary>
        /// Returns at once when m_Version is set, so the assembly version is read only on the first
        /// call. The previous version keeps the internal minor and lowers the internal major by
        /// one. For example, with internal major 38 and minor 0 the previous internal string is
        /// "37.0", paired with external major 11. Exceptions are rethrown with the routine name
        /// appended.
        /// </summary>
        static void InitializeM_Version()
        {
            string sErrorString = "";
            int iExternalVersionMajor = 12;
            try
            {
                if (m_Version != null)
                {
                    goto Finished;
                }
                int iExternalVersionMajorPrevious = iExternalVersionMajor - 1;
                m_Version = new ATVersion(iExternalVersionMajor, 0, GetInternalVersion());
                m_VersionPrevious = new ATVersion(iExternalVersionMajorPrevious, 0, (m_Version.InternalVersionMajor-1).ToString() + "." + m_Version.InternalVersionMinor.ToString());
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
        }

        public static string BuildNumber
        {
            get
            {
                string sErrorString = "";
                try
                {
                    if (String.IsNullOrEmpty(m_BuildNumber))
                    {
                        m_BuildNumberInt = MethodBase.GetCurrentMethod().ReflectedType.Assembly.GetName().Version.Revision;
                        m_BuildNumber = m_BuildNumberInt.ToString();
                    }
                }
                catch (Exception ex)
                {
                    sErrorString = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (sErrorString != "")
                {
                    sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorString);
                }
                return m_BuildNumber;
            }
        }

        public static int BuildNumberInt
        {
            get
            {
                string sErrorString = "";
                try
                {
                    // Reads BuildNumber only for its side effect of filling m_BuildNumberInt. Once
                    // m_BuildNumber is set, the cached int is returned directly.
                    if (String.IsNullOrEmpty(m_BuildNumber))
                    {
                        string s = BuildNumber;
                    }
                }
                catch (Exception ex)
                {
                    sErrorString = ex.Message + "\r\n" + ex.StackTrace;
                }
                if (sErrorString != "")
                {
                    sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorString);
                }
                return m_BuildNumberInt;
            }
        }

        /// <summary>
        /// Uses only the assembly version's major and minor; build and revision play no part in the
        /// internal version.
        /// </summary>
        static string GetInternalVersion()
        {
            Version xVersion = MethodBase.GetCurrentMethod().ReflectedType.Assembly.GetName().Version;
            return ATVersion.GetInternalVersion(xVersion.Major, xVersion.Minor);
        }

        public static string ExternalVersion
        {
            get
            {
                // Version No.:X.Y
                InitializeM_Version();
                return m_Version.ExternalVersion;
            }
        }

        public static string ExternalVersionPrettyEdition
        {
            get
            {
                InitializeM_Version();
                return m_Version.ExternalVersionPrettyEdition;
            }
        }

        /// <summary>
        /// Reads the derived previous version, which exists only after InitializeM_Version has
        /// built it from the current one.
        /// </summary>
        public static string ExternalVersionPrettyEditionPrevious
        {
            get
            {
                InitializeM_Version();
                return m_VersionPrevious.ExternalVersionPrettyEdition;
            }
        }

        public static string ExternalVersionMajor
        {
            get
            {
                InitializeM_Version();
                return m_Version.ExternalVersionMajor.ToString();
            }
        }

        public static string ExternalVersionMinor
        {
            get
            {
                InitializeM_Version();
                return m_Version.ExternalVersionMinor.ToString();
            }
        }

        public static string InternalVersion
        {
            get
            {
                InitializeM_Version();
                return m_Version.InternalVersion;
            }
        }

        public static string InternalVersionPrevious
        {
            get
            {
                InitializeM_Version();
                return m_VersionPrevious.InternalVersion;
            }
        }
        /// <summary>
        /// Numeric form of the current internal version; GetOldConfigDBFileName compares it with
        /// 37.
        /// </summary>
        public static float InternalVersionInFloat
        {
            get
            {
                InitializeM_Version();
                return m_Version.InternalVersionInFloat;
            }
        }

        public static double InternalVersionInDouble
        {
            get
            {
                InitializeM_Version();
                return m_Version.InternalVersionInDouble;
            }
        }

        public static string InternalVersionMajor
        {
            get
            {
                InitializeM_Version();
                return m_Version.InternalVersionMajor.ToString();
            }
        }

        public static string InternalVersionMinor
        {
            get
            {
                InitializeM_Version();
                return m_Version.InternalVersionMinor.ToString();
            }
        }

        public static string ExecutableNameSuffix
        {
            get
            {
                // Cached after the first read. A blank suffix from ATVersion is not remembered, so
                // it is fetched again on each call.
                if (String.IsNullOrWhiteSpace(m_ExecutableNameSuffix))
                {
                    InitializeM_Version();
                    m_ExecutableNameSuffix = m_Version.ExecutableNameSuffix;
                }
                return m_ExecutableNameSuffix;
            }
        }

        /// <summary>
        /// Same value as InternalVersion; both read m_Version.
        /// </summary>
        public static string DefaultSimulatorInternalVersion
        {
            get
            {
                // Default version of AOL
                InitializeM_Version();
                return m_Version.InternalVersion;
            }
        }

        public static string DefaultSimulatorExternalVersion
        {
            get
            {
                // Default version of AOL
                InitializeM_Version();
                return m_Version.ExternalVersion;
            }
        }

        private static void InitializeAspenOnLineVersions()
        {
            // Fills the table only while it is empty; InitializeVersions repeats the same check.
            if (m_dicAspenOnLineVersion.Count == 0)
            {
                InitializeVersions(ref m_dicAspenOnLineVersion, SimulatorType.AspenOnLine);
            }
        }

        public static string GetAspenOnLineExternalVersionByInernalVersion(string sInternalVersion)
        {
            InitializeAspenOnLineVersions();
            return GetExternalVersionByInernalVersion(m_dicAspenOnLineVersion, sInternalVersion);
        }

        /// <summary>
        /// Unlike the one-argument overload, this returns error text (empty on success) rather than
        /// the external version. The matching ATVersion comes back in xVer, which is null when the
        /// internal version is not in the table.
        /// </summary>
        public static string GetAspenOnLineExternalVersionByInernalVersion(string sInternalVersion, out ATVersion xVer)
        {
            xVer = null;
            InitializeAspenOnLineVersions();
            return GetExternalVersionByInernalVersion(m_dicAspenOnLineVersion, sInternalVersion, out xVer);
        }

        public static string GetAspenOnLineInternalVersionByExernalVersion(string sExternalVersion)
        {
            InitializeAspenOnLineVersions();
            return GetInternalVersionByExernalVersion(m_dicAspenOnLineVersion, sExternalVersion);
        }

        /// <summary>
        /// Appends ".0" when the text has no dot, e.g. "V11" becomes "V11.0", while "8.4" is left
        /// as it is. Null input throws inside the try and is rethrown with the routine name.
        /// </summary>
        public static string GetExternalVersionByExternalVersionPrettyEdition(string sExternalVersionPrettyEdition)
        {
            string sErrorString = "";
            string sExternalVersion = "";
            try
            {
                sExternalVersion = sExternalVersionPrettyEdition;
                if(!sExternalVersion.Contains("."))
                {
                    sExternalVersion = sExternalVersion + ".0";
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
            return sExternalVersion;
        }

        /// <summary>
        /// Normalises the label first, then searches the AspenOnLine table by external version. A
        /// label with no matching entry yields an empty string, not an error.
        /// </summary>
        public static string GetInternalVersionByExternalVersionPrettyEdition(string sExternalVersionPrettyEdition)
        {
            string sErrorString = "";
            string sInternalVersion = "";
            try
            {
                sInternalVersion = GetAspenOnLineInternalVersionByExernalVersion(GetExternalVersionByExternalVersionPrettyEdition(sExternalVersionPrettyEdition));
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
            return sInternalVersion;
        }

        /// <summary>
        /// Keeps the integer part and only the first decimal digit, truncating rather than
        /// rounding. For example, 37.5 gives "37.5" and 37.25 gives "37.2".
        /// </summary>
        public static string GetInternalVersionByFloatVersion(float fVersion)
        {
            string sErrorString = "";
            string sInternalVersion = "";
            try
            {
                int iDigit1 = (int)fVersion;
                string s1 = iDigit1.ToString();
                float fDigit2 = ((float)iDigit1);
                string s2 = ((int)((fVersion - fDigit2) * 10d)).ToString();
                sInternalVersion = s1 + "." + s2;
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
            return sInternalVersion;
        }

        /// <summary>
        /// Returns error text and passes the value back through sAOLCurVer. A non-empty m_AOLCurVer
        /// is returned without touching the registry; otherwise the value is read under
        /// HKEY_LOCAL_MACHINE at the key path from RegUtils.
        /// </summary>
        public static string GetAOLCurVer(out string sAOLCurVer)
        {
            string sErrorString = "";
            sAOLCurVer = "";
            try
            {
                if (m_AOLCurVer.Length > 0)
                {
                    sAOLCurVer = m_AOLCurVer;
                    goto Finished;
                }
                string sKeyPath = RegUtils.GetKeyPathAspenOnLineCurVer();
                string sValueName = "";
                sErrorString = RegUtils.GetRegValue(Registry.LocalMachine, sKeyPath, sValueName, out sAOLCurVer);
                if (sErrorString.Length > 0)
                {
                    goto Finished;
                }
                // A successful read of a blank value still counts as an error; the message names
                // the key path joined with the value name.
                if (sAOLCurVer.Length <= 0)
                {
                    sErrorString = string.Format(AOLLocalization.Properties.Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyPath, sValueName));
                }

            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }

        private static void InitializeAPlusVersions()
        {
            if (m_dicAPlusVersion.Count == 0)
            {
                InitializeVersions(ref m_dicAPlusVersion, SimulatorType.AspenPlus);
            }
        }

        public static string GetAPlusExternalVersionByInernalVersion(string sInternalVersion)
        {
            InitializeAPlusVersions();
            return GetExternalVersionByInernalVersion(m_dicAPlusVersion, sInternalVersion);
        }

        public static string GetAPlusInternalVersionByExernalVersion(string sExternalVersion)
        {
            InitializeAPlusVersions();
            return GetInternalVersionByExernalVersion(m_dicAPlusVersion, sExternalVersion);
        }

        /// <summary>
        /// Same lazy pattern as the AspenOnLine and APlus tables, here for the AspenCustomModeler
        /// entries.
        /// </summary>
        private static void InitializeACMVersions()
        {
            if (m_dicACMVersion.Count == 0)
            {
                InitializeVersions(ref m_dicACMVersion, SimulatorType.AspenCustomModeler);
            }
        }

        public static string GetACMExternalVersionByInernalVersion(string sInternalVersion)
        {
            InitializeACMVersions();
            return GetExternalVersionByInernalVersion(m_dicACMVersion, sInternalVersion);
        }

        public static string GetACMInternalVersionByExernalVersion(string sExternalVersion)
        {
            InitializeACMVersions();
            return GetInternalVersionByExernalVersion(m_dicACMVersion, sExternalVersion);
        }

        /// <summary>
        /// Appends the VersionString of the ACM entry after a space. An unknown internal version
        /// leaves only sAppName followed by a trailing space.
        /// </summary>
        public static string GetACMAppName(string sAppName, string sInternalVersion)
        {
            InitializeACMVersions();
            return sAppName + " " + GetVersionStringByInernalVersion(m_dicACMVersion, sInternalVersion);

        }

        /// <summary>
        /// Fills dicVersion in place, keyed by each entry's InternalVersion, and does nothing if it
        /// already has entries. Most entries are shared, and the SimulatorType decides the rest.
        /// AspenOnLine adds the entries whose first two arguments are (8, 7) and (8, 5), and omits
        /// (2004, 1), (11, 1) and (10, 2). AspenHysys and AspenPlus add (8, 6), and only AspenHysys
        /// adds (8, 3). Dictionary.Add throws if two entries give the same internal version, and
        /// that exception is rethrown with the routine name.
        /// </summary>
        private static void InitializeVersions(ref Dictionary<string, ATVersion> dicVersion, SimulatorType iSimulatorType)
        {
            ATVersion xVersion;
            string sErrorString = "";
            try
            {
                if (dicVersion.Count > 0)
                {
                    goto Finished;
                }
                xVersion = new ATVersion(12, 0, 38, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(11, 0, 37, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(10, 0, 36, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(9, 0, 35, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(8, 8, 34, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                if (iSimulatorType == SimulatorType.AspenOnLine)
                {
                    xVersion = new ATVersion(8, 7, 33, 0);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
                if (iSimulatorType == SimulatorType.AspenHysys || iSimulatorType == SimulatorType.AspenPlus)
                {
                    xVersion = new ATVersion(8, 6, 32, 0);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
                if (iSimulatorType == SimulatorType.AspenOnLine)
                {
                    xVersion = new ATVersion(8, 5, 31, 0);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
                xVersion = new ATVersion(8, 4, 30, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                if (iSimulatorType == SimulatorType.AspenHysys)
                {
                    xVersion = new ATVersion(8, 3, 29, 0);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
                xVersion = new ATVersion(8, 2, 28, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(8, 0, 27, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(7, 3, 25, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(7, 2, 24, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(7, 1, 23, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(7, 0, 22, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(2006, 5, 21, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(2006, 0, 20, 0);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                if (iSimulatorType != SimulatorType.AspenOnLine)
                {
                    xVersion = new ATVersion(2004, 1, 13, 2);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
                xVersion = new ATVersion(2004, 0, 13, 1);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                xVersion = new ATVersion(12, 1, 12, 1);
                dicVersion.Add(xVersion.InternalVersion, xVersion);
                if (iSimulatorType != SimulatorType.AspenOnLine)
                {
                    xVersion = new ATVersion(11, 1, 11, 1);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                    xVersion = new ATVersion(10, 2, 10, 2);
                    dicVersion.Add(xVersion.InternalVersion, xVersion);
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErrorString.Length > 0)
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorString);
            }
        }

        /// <summary>
        /// Returns an empty string when sInternalVersion is not a key. A null key makes ContainsKey
        /// throw, and this overload has no catch.
        /// </summary>
        private static string GetExternalVersionByInernalVersion(Dictionary<string, ATVersion> xDic, string sInternalVersion)
        {
            string sExternalVersion = "";
            if (xDic.ContainsKey(sInternalVersion))
            {
                sExternalVersion = xDic[sInternalVersion].ExternalVersion;
            }
            return sExternalVersion;
        }

        /// <summary>
        /// Here a null key is caught and turned into returned error text instead of an exception.
        /// </summary>
        private static string GetExternalVersionByInernalVersion(Dictionary<string, ATVersion> xDic, string sInternalVersion, out ATVersion xVer)
        {
            string sErrorString = "";
            xVer = null;
            try
            {
                if (xDic.ContainsKey(sInternalVersion))
                {
                    xVer = xDic[sInternalVersion];
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString.Length > 0)
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }

        /// <summary>
        /// Scans every entry and compares external versions ignoring case, so "v12.0" would match
        /// an entry whose ExternalVersion is "V12.0". Returns the first match found, or an empty
        /// string when none matches.
        /// </summary>
        private static string GetInternalVersionByExernalVersion(Dictionary<string, ATVersion> xDic, string sExternalVersion)
        {
            string sInternalVersion = "";
            foreach(ATVersion xVer in xDic.Values)
            {
                if(xVer.ExternalVersion.Equals(sExternalVersion, StringComparison.InvariantCultureIgnoreCase))
                {
                    sInternalVersion = xVer.InternalVersion;
                    break;
                }
            }
            return sInternalVersion;
        }

        /// <summary>
        /// Public and works on any table; returns an empty string for an unknown internal version.
        /// </summary>
        public static string GetVersionStringByInernalVersion(Dictionary<string, ATVersion> xDic, string sInternalVersion)
        {
            string sVersionString = "";
            if (xDic.ContainsKey(sInternalVersion))
            {
                sVersionString = xDic[sInternalVersion].VersionString;
            }
            return sVersionString;
        }

        /// <summary>
        /// Returns its argument unchanged, so the OOMF and APlus internal versions are the same
        /// string.
        /// </summary>
        public static string GetOOMFInternalVersion(string sAPlusInternalVersion)
        {
            return sAPlusInternalVersion;
        }

        /// <summary>
        /// Looks in sTopDir for configuration database files from the listed older editions,
        /// currently only V11, and stops at the first edition whose config .mdf exists. An .mdf
        /// whose _log.ldf partner is missing is an error. The run-info pair is optional, so its
        /// output stays empty when its .mdf is absent. Returned file names carry no folder. When no
        /// candidate is found, every output stays empty and so does the return.
        /// </summary>
        public static string GetOldMDFFiles(string sTopDir, 
                                            out string sOldConfigDataFileName, 
                                            out string sOldRunInfoDataFileName, 
                                            out string sOldConfigDBInternalVersion,
                                            out string sOldConfigDBExternalVersion)
        {
            string sErrorString = "";
            List<string> sVersionPrettyExternalVersions = new List<string>();
            sOldConfigDataFileName = "";
            sOldRunInfoDataFileName = "";
            sOldConfigDBInternalVersion = ""; 
            sOldConfigDBExternalVersion = ""; 
            try
            {
                sVersionPrettyExternalVersions.Add("V11");
                string sOldFileName = "";
                string sOldLogFileName = "";
                string sOldConfigDataFileNameQualified = "";
                string sOldConfigLogFileNameQualified = "";
                string sOldRunInfoDataFileNameQualified = "";
                string sOldRunInfoLogFileNameQualified = "";
                foreach(string sVersionPrettyExternalVersion in sVersionPrettyExternalVersions)
                {
                    // For V11 the pair is FileNames.ConfigData + "V11.mdf" and
                    // FileNames.ConfigData + "V11_log.ldf"; run-info names below follow the same
                    // pattern.
                    sOldFileName = FileNames.ConfigData + sVersionPrettyExternalVersion + ".mdf";
                    sOldLogFileName = FileNames.ConfigData + sVersionPrettyExternalVersion + "_log.ldf";
                    sOldConfigDataFileNameQualified = Path.Combine(sTopDir, sOldFileName);
                    sOldConfigLogFileNameQualified = Path.Combine(sTopDir, sOldLogFileName);
                    if (File.Exists(sOldConfigDataFileNameQualified))
                    {
                        if (File.Exists(sOldConfigLogFileNameQualified) == false)
                        {
                            sErrorString = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sOldConfigLogFileNameQualified);
                            goto Finished;
                        }
                        sOldConfigDataFileName = sOldFileName;
                        sOldFileName = FileNames.RunInfoData + sVersionPrettyExternalVersion + ".mdf";
                        sOldRunInfoDataFileNameQualified = Path.Combine(sTopDir, sOldFileName);
                        sOldLogFileName = FileNames.RunInfoData + sVersionPrettyExternalVersion + "_log.ldf";
                        sOldRunInfoLogFileNameQualified = Path.Combine(sTopDir, sOldLogFileName);
                        if (File.Exists(sOldRunInfoDataFileNameQualified))
                        {
                            if (File.Exists(sOldRunInfoLogFileNameQualified) == false)
                            {
                                sErrorString = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sOldRunInfoLogFileNameQualified);
                                goto Finished;
                            }
                            sOldRunInfoDataFileName = sOldFileName;
                        }
                        // Both versions come from the edition label. "V11" gives external "V11.0",
                        // and the internal version is that of whichever AspenOnLine entry has that
                        // external version, or empty if none does.
                        sOldConfigDBInternalVersion = GetInternalVersionByExternalVersionPrettyEdition(sVersionPrettyExternalVersion);
                        sOldConfigDBExternalVersion = GetExternalVersionByExternalVersionPrettyEdition(sVersionPrettyExternalVersion);

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
        Finished:
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }

        /// <summary>
        /// Builds file names only, with no folder and no existence check. The .mdb names depend on
        /// the two flags. The V11 .mdf and _log.ldf names are added only when the current internal
        /// version is above 37, so 38.0 adds them and 37.0 does not.
        /// </summary>
        public static string GetOldConfigDBFileName(bool bIncludePreV10, bool bIncludeV10, 
                                          out List<string> lstOldConfigMDBFileName, 
                                          out List<string> lstOldConfigMDFFileName, 
                                          out List<string> lstOldConfigLDFFileName)
        {
            string sErrorString = "";
            lstOldConfigMDBFileName = new List<string>();
            lstOldConfigMDFFileName = new List<string>();
            lstOldConfigLDFFileName = new List<string>();
            try
            {
                if (bIncludePreV10)
                {
                    lstOldConfigMDBFileName.Add(FileNames.Config + ".mdb");
                }
                if (bIncludeV10)
                {
                    lstOldConfigMDBFileName.Add("ConfigV10.mdb");
                }
                if (VersionHelper.InternalVersionInFloat > 37)
                {
                    lstOldConfigMDFFileName.Add(FileNames.ConfigData + "V11.mdf");
                    lstOldConfigLDFFileName.Add(FileNames.ConfigData + "V11_log.ldf");
                }
            }
            catch (Exception ex)
            {
                sErrorString = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErrorString != "")
            {
                sErrorString = sErrorString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorString;
        }
    }
}
