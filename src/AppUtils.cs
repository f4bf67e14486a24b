using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Management;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.Data.SqlClient;
using Microsoft.VisualBasic.FileIO;
using Microsoft.SqlServer.Management.Smo;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Data;
using AOLLocalization.Properties;
using System.Reflection;
using System.Runtime.InteropServices;
using AspenCustomModelerLibrary;

namespace WelraRel
{
    /// <summary>
    /// Holds only static members, so every cached field below is shared by all callers in the
    /// process, including the background launch thread.
    /// </summary>
    public class AppUtils
    {
        /// <summary>
        /// 1440 is the number of twips in an inch. The conversions below combine it with the screen
        /// DPI, so at 96 DPI one pixel is 1440 / 96 = 15 twips.
        /// </summary>
        private const float Twips_Per_Inch = 1440;

        /// <summary>
        /// InitializeUISizeConversion fills the DPI and twips-per-pixel values once. Every
        /// conversion method and property calls it first, so these values are zero only until the
        /// first conversion.
        /// </summary>
        private static float m_GraphicsDpiY;
        private static float m_GraphicsDpiX;
        private static int m_TwipsPerPixelX;
        private static int m_TwipsPerPixelY;

        /// <summary>
        /// LaunchSimulatorInBackground stores the executable path and arguments here because the
        /// ThreadStart delegate for LaunchSimulator takes no parameters. A second launch overwrites
        /// both before its new thread starts.
        /// </summary>
        private static string m_SimulatorExePathName = "";

        private static string m_SimulatorArguments = "";

        /// <summary>
        /// Only one launch thread is tracked. Starting a new launch aborts the previous thread, if
        /// there is one, before this reference is replaced.
        /// </summary>
        private static System.Threading.Thread m_ThreadForLaunchSimulator = null;

        #region 'launching simulator in background
        //Reference:
        //http://support.microsoft.com/kb/323833/
        //http://support.microsoft.com/kb/323853
        //Returns the running object table
        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(int reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot);

        // Creates a new file moniker.
        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(int reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc);

        /// <summary>
        /// Walks the COM running object table and binds each registered moniker to an object. The
        /// first object that casts to IAspenModelerDocument and whose FullName equals
        /// sModelFilePathName, compared without regard to case, is returned in xSimulatorObj. When
        /// no entry matches, xSimulatorObj stays null and the returned message is empty, so callers
        /// must test the object as well as the message.
        /// </summary>
        public static string GetSimulatorInstance(string sProgID, string sModelFilePathName, out object xSimulatorObj)
        {
            string sMsg = "";
            System.Runtime.InteropServices.ComTypes.IRunningObjectTable xROT = null;
            System.Runtime.InteropServices.ComTypes.IEnumMoniker xEnumMon = null;
            xSimulatorObj = null;

            System.Guid id;
            System.Runtime.InteropServices.ComTypes.IMoniker[] xMon = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
            IntPtr fetchd = new IntPtr();
            System.Runtime.InteropServices.ComTypes.IBindCtx xBC;

            object obj;
            try
            {
                string sGuid = Type.GetTypeFromProgID(sProgID).GUID.ToString().ToUpper();

                // The table comes back through the out parameter. The HRESULT return value is not
                // examined, so a failure shows up only as a null table here.
                GetRunningObjectTable(0, out xROT);
                if (xROT == null)
                {
                    sMsg = String.Format(Resources.RetrievedRunningObjectTableIsNull);
                    goto FINISH;
                }

                xROT.EnumRunning(out xEnumMon);
                if (xEnumMon == null)
                {
                    sMsg = String.Format(Resources.RetrievedIEnumMonikerIsNull);
                    goto FINISH;
                }

                // Reset moves the enumerator to the first entry, so the loop below sees every
                // registered moniker from the start.
                xEnumMon.Reset();

                CreateBindCtx(0, out xBC);
                if (xBC == null)
                {
                    sMsg = "";
                    goto FINISH;
                }


                // Next is asked for one moniker at a time into the single-slot array. COM allows a
                // null fetched-count pointer only when exactly one element is requested, which is
                // why fetchd is a zero IntPtr. Next returns zero while it still delivers an
                // element, so the loop ends at the end of the table.
                while (xEnumMon.Next(1, xMon, fetchd) == 0)
                {
                    // Each entry is bound and tested inside its own try. A failure to bind or
                    // query one moniker is ignored and the search moves on to the next one.
                    try
                    {
                        // This is the IID of IUnknown, so BindToObject returns the base COM
                        // interface. The cast to IAspenModelerDocument below does the real type
                        // test.
                        id = new System.Guid("{00000000-0000-0000-C000-000000000046}");
                        xMon[0].BindToObject(xBC, null, ref id, out obj);
                        //<--
                        if (obj != null)
                        {
                            IAspenModelerDocument modelerDoc = obj as IAspenModelerDocument;
                            if (modelerDoc != null)
                            {
                                // With ignoreCase set to true, String.Compare returns 0 for paths
                                // that differ only in letter case, so C:\Models\x.dat and
                                // c:\models\X.DAT match.
                                if (String.Compare(modelerDoc.FullName, sModelFilePathName, true) == 0)
                                {
                                    xSimulatorObj = obj;
                                    break;
                                }
                            }
                        }
                        //<--
                    }
                    catch (Exception) { ; }
                }
            }
            catch (Exception e)
            {
                // An exception outside the per-moniker loop ends the search with its text and
                // stack trace. One example is an unknown ProgID: GetTypeFromProgID then returns
                // null, and reading GUID throws.
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        // Every early exit arrives here. The routine name is appended only when there is a
        // message, so success still returns an empty string.
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Stores the launch target in the static fields and starts a new thread that runs
        /// LaunchSimulator, so the caller returns at once. The returned message covers only storing
        /// the values and starting the thread, not the launch itself.
        /// </summary>
        public static string LaunchSimulatorInBackground(string sAUExePathName, string sArguments)
        {
            string sMsg = "";
            try
            {
                m_SimulatorExePathName = sAUExePathName;
                m_SimulatorArguments = sArguments;

                // Any previous launch thread is aborted and dropped first. An exception from Abort
                // is swallowed, so the new launch still goes ahead.
                if (m_ThreadForLaunchSimulator != null)
                {
                    try
                    {
                        m_ThreadForLaunchSimulator.Abort();
                    }
                    catch { ; }
                    m_ThreadForLaunchSimulator = null;
                }

                // The static fields are assigned above, before Start, so the new thread reads this
                // call's executable and arguments.
                m_ThreadForLaunchSimulator = new System.Threading.Thread(new System.Threading.ThreadStart(LaunchSimulator));
                m_ThreadForLaunchSimulator.Start();
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Runs on the launch thread. It starts the program without waiting for it, then keeps this
        /// thread alive for about 30 seconds in one-second sleeps, calling DoEvents after each
        /// sleep.
        /// </summary>
        public static void LaunchSimulator()
        {
            string sMsg = "";
            try
            {
                string sOutput;
                // Because bWaitForExit is false, ExecuteFile returns right after starting the
                // process and sOutput stays empty.
                sMsg = AppUtils.ExecuteFile(m_SimulatorExePathName, m_SimulatorArguments, null, false, out sOutput);
                if (sMsg != "")
                    goto FINISH;

                //<--
                for (int i = 0; i < 30; ++i)
                {
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
                }
                //<--
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

        }

        #endregion //'launching simulator in background



        #region 'product information related

        private static short m_CopyRightFrom = 1998;
        public static short CopyRightFrom
        {
            get { return m_CopyRightFrom; }
        }

        private static short m_CopyRightTo = 2020;
        public static short CopyRightTo
        {
            get { return m_CopyRightTo; }
        }

        /// <summary>
        /// The product name properties below are built lazily. Each one fills its backing field on
        /// the first read, while the field is still empty, and returns the cached text afterwards,
        /// so each field reads the version text from VersionHelper only once.
        /// </summary>
        private static string m_ProductName = "Aspen OnLine";
        private static string m_ProductFullName = "";
        public static string ProductFullName
        {
            get
            {
                if (m_ProductFullName.Length == 0)
                {
                    m_ProductFullName = m_ProductName + " " + VersionHelper.ExternalVersion;
                }
                return m_ProductFullName;
            }
        }

        private static string m_ProductFullNamePrettyEdition = "";
        public static string ProductFullNamePrettyEdition
        {
            get
            {
                if (m_ProductFullNamePrettyEdition.Length == 0)
                {
                    m_ProductFullNamePrettyEdition = m_ProductName + " " + VersionHelper.ExternalVersionPrettyEdition;
                }
                return m_ProductFullNamePrettyEdition;
            }
        }

        private static string m_ProductFullNamePrettyEditionWithA1 = "";
        private static string m_A1Suffix = " - aspenONE";
        /// <summary>
        /// Reading this also fills ProductFullNamePrettyEdition, because the result is that text
        /// followed by m_A1Suffix.
        /// </summary>
        public static string ProductFullNamePrettyEditionWithA1
        {
            get
            {
                if (m_ProductFullNamePrettyEditionWithA1.Length == 0)
                {
                    m_ProductFullNamePrettyEditionWithA1 = AppUtils.ProductFullNamePrettyEdition + m_A1Suffix;
                }
                return m_ProductFullNamePrettyEditionWithA1;
            }
        }

        /// <summary>
        /// Returns the bare m_ProductName, the same value as ProductName.
        /// </summary>
        public static string ProductNameWithR
        {
            get { return m_ProductName; }
        }

        private static string m_ProductNameWOBlank = "";
        public static string ProductNameWOBlank
        {
            get
            {
                if (m_ProductNameWOBlank.Length == 0)
                {
                    // Every blank is removed, so a two-word name such as "A B" becomes "AB".
                    m_ProductNameWOBlank = m_ProductName.Replace(" ", "");
                }
                return m_ProductNameWOBlank;
            }
        }

        private static string m_ProductFullNameWOBlank = "";
        public static string ProductFullNameWOBlank
        {
            get
            {
                if (m_ProductFullNameWOBlank.Length == 0)
                {
                    // Built from ProductNameWOBlank, so the blank-free name is followed directly
                    // by the external version with no separator.
                    m_ProductFullNameWOBlank = ProductNameWOBlank + VersionHelper.ExternalVersion;
                }
                return m_ProductFullNameWOBlank;
            }
        }

        public static string ProductName
        {
            get { return m_ProductName; }
        }

        //Project Manager name related
        private static string m_ProjectManagerName = m_ProductName + " " + Resources.ProjectManager;
        public static string ProjectManagerName
        {
            get { return m_ProjectManagerName; }
        }

        /// <summary>
        /// These project manager names are static field initializers, which C# runs in textual
        /// order, so each one may read only fields declared above it. m_ProjectManagerName uses
        /// m_ProductName, this field uses m_ProjectManagerName, and the next field uses m_A1Suffix.
        /// Moving a declaration below the field that uses it would make that part read null, and
        /// the concatenation would silently drop it.
        /// </summary>
        private static string m_ProjectManagerFullNamePrettyEdition = m_ProjectManagerName + " " + VersionHelper.ExternalVersionPrettyEdition;
        public static string ProjectManagerFullNamePrettyEdition
        {
            get { return m_ProjectManagerFullNamePrettyEdition; }
        }

        private static string m_ProjectManagerFullNamePrettyEditionWithA1 = m_ProjectManagerFullNamePrettyEdition + m_A1Suffix;
        public static string ProjectManagerFullNamePrettyEditionWithA1
        {
            get { return m_ProjectManagerFullNamePrettyEditionWithA1; }
        }

        #endregion

        #region 'AOL installation and working folders related'

        /// <summary>
        /// Cache for the install directory. When it is non-empty, GetAOLXeqDir returns it without
        /// reading the registry.
        /// </summary>
        private static string m_AOLXeqDir = "";
        /// <summary>
        /// Reads the XeqDir value under the internal-version key in HKEY_LOCAL_MACHINE. An empty
        /// value is treated as failure, and the message names the key path.
        /// </summary>
        public static string GetAOLXeqDir(out string sXeqDir)
        {
            string sMsg = "";
            sXeqDir = "";
            if (m_AOLXeqDir.Length > 0)
            {
                sXeqDir = m_AOLXeqDir;
                goto FINISH;
            }

            try
            {
                string sKeyWithPath = RegUtils.GetKeyPathAspenOnLineInternalVersion();
                string sKey = "XeqDir";
                sMsg = RegUtils.GetRegValue(Registry.LocalMachine, sKeyWithPath, sKey, out sXeqDir);
                if (sMsg.Length > 0)
                    goto FINISH;
                if (sXeqDir.Length <= 0)
                {
                    // Path.Combine is used here only to show the key path and value name together
                    // in the message, so key path K and value XeqDir give K\XeqDir.
                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyWithPath, sKey));
                    goto FINISH;
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        private static string m_BelneLiaDir = "";
        /// <summary>
        /// Follows the same pattern as GetAOLXeqDir. It reads ASPENROOT under the setup key in
        /// HKEY_LOCAL_MACHINE and checks m_BelneLiaDir as a cache first.
        /// </summary>
        public static string GetBelneLiaDir(out string sBelneLiaDir)
        {
            string sMsg = "";
            sBelneLiaDir = "";

            if (m_BelneLiaDir.Length > 0)
            {
                sBelneLiaDir = m_BelneLiaDir;
                goto FINISH;
            }

            try
            {
                string sKeyWithPath = RegUtils.GetKeyPathBelneLiaSetup();
                string sKey = "ASPENROOT";
                sMsg = RegUtils.GetRegValue(Registry.LocalMachine, sKeyWithPath, sKey, out sBelneLiaDir);
                if (sMsg.Length > 0)
                    goto FINISH;
                if (sBelneLiaDir.Length <= 0)
                {
                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyWithPath, sKey));
                    goto FINISH;
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        #endregion //'AOL installation and working folders related

        #region 'steam cost related'

        /// <summary>
        /// Steam cost is linear in pressure, K * p + B, with both coefficients taken from
        /// GetSteamCostParameters. For example, at p = 32.04773 the K terms cancel and the result
        /// is 3 * 3.69 = 11.07.
        /// </summary>
        public static double SteamCostPerKLB(double dPresInBar)
        {
            double K_SteamCost, B_SteamCost;
            GetSteamCostParameters(out K_SteamCost, out B_SteamCost);
            return K_SteamCost * dPresInBar + B_SteamCost;
        }

        /// <summary>
        /// B is computed from K before any scaling, so the unscaled line passes through 3.69 at
        /// 32.04773. Multiplying both coefficients by 3 then scales every cost by three, giving
        /// 11.07 at that pressure. Scaling K before computing B would change B, so the order of the
        /// four assignments matters.
        /// </summary>
        public static void GetSteamCostParameters(out double K_SteamCost, out double B_SteamCost)
        {
            K_SteamCost = 0.0013533336716667523;
            B_SteamCost = 3.69 - 32.04773 * K_SteamCost;
            K_SteamCost = K_SteamCost * 3.0;
            B_SteamCost = B_SteamCost * 3.0;
        }

        #endregion //'steam cost related'

        #region 'Coolant cost related'
        /// <summary>
        /// B is derived from K so that K * x + B equals 0.01 at x = -60. With K = -5e-5, K * -60 =
        /// 0.003 and B = 0.01 - 0.003 = 0.007.
        /// </summary>
        public static void GetCoolantPropyleneCostParameters(out double K_C3H6Cost, out double B_C3H6Cost)
        {
            K_C3H6Cost = -5.000000000000004E-05;
            B_C3H6Cost = 0.01 + 60.0 * K_C3H6Cost;
        }
        #endregion //'Coolant cost related'


        #region 'for updating workspace using AOLServer'

        // the purpose of a few global variables is that 
        // the code need to be ported to HEO so that it is running under apodsvr.exe
        // under such an environment, there is no commobvessel and no AppContent ...
        public static string m_APXeqDir = "";
        public static string m_APrSystemXeqDir = "";
        public static string m_OOMFXeqDir = "";
        public static string m_APXeqDrive = "";
        /// <summary>
        /// m_EOModelType holds a ModelTypeEnum value stored as a short. GetCaseText casts it back
        /// to decide how solution modes are formatted.
        /// </summary>
        public static short m_EOModelType = 0;
        /// <summary>
        /// The numeric solution modes for case 1 and case 2 start at -1. GetCaseText reads them for
        /// the numeric model types, and it reads the m_HEO strings, in forms such as "2" or
        /// "A:1|B:2", for the HSC and HSCZ types.
        /// </summary>
        public static short m_Case1_Solution_Mode = (short)-1;
        public static short m_Case2_Solution_Mode = (short)-1;
        public static string m_HEOCase1_Solution_Mode = "";
        public static string m_HEOCase2_Solution_Mode = "";

        /// <summary>
        /// Reads a process environment variable. Both a missing variable and an empty value count
        /// as failure: a message is returned and sValue stays empty.
        /// </summary>
        public static string GetEnv(string sEnvVarName, out string sValue)
        {
            string sMsg = "";
            sValue = "";
            try
            {
                string s = System.Environment.GetEnvironmentVariable(sEnvVarName);
                if (String.IsNullOrEmpty(s))
                {
                    sMsg = String.Format(Resources.FailedToRetrieveEnviromentVariable, sEnvVarName);
                    if (sMsg.Length > 0)
                        goto FINISH;
                }
                sValue = s;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Trimming is forced whenever the trailing separator is to be removed, so blanks after a
        /// final backslash cannot hide it: " C:\Data\ " becomes "C:\Data". Only one separator is
        /// removed, so "C:\Data\\" becomes "C:\Data\".
        /// </summary>
        public static string GetPathFromEnvVar(string sEnvVarName, bool bTrim, bool bRemoveTrailingSeperator, out string sValue)
        {
            string sMsg = "";
            sValue = "";
            try
            {
                string s;
                sMsg = GetEnv(sEnvVarName, out s);
                if (sMsg.Length > 0)
                    goto FINISH;

                if (bTrim || bRemoveTrailingSeperator)
                    s = s.Trim();

                if (bRemoveTrailingSeperator)
                {
                    string sSeparator;
                    sSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
                    if (s.EndsWith(sSeparator))
                    {
                        s = s.Substring(0, s.Length - 1);
                    }
                }

                sValue = s;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Convenience overload that always trims the value and removes one trailing separator.
        /// </summary>
        public static string GetPathFromEnvVar(string sEnvVarName, out string sValue)
        {
            string sMsg = "";
            sValue = "";
            try
            {
                sMsg = GetPathFromEnvVar(sEnvVarName, true, true, out sValue);
                if (sMsg.Length > 0)
                    goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
               sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        #endregion //'for updating workspace using AOLServer'

        #region 'for apo catalog data source related'

        /// <summary>
        /// The entry name looked up in the services file: ProductFullName with its blanks removed,
        /// upper-cased.
        /// </summary>
        public static string TCPIPEntryName
        {
            get { return ProductFullName.Replace(" ", "").ToUpper(); }
        }


        /// <summary>
        /// Looks up the port under TCPIPEntryName, the entry name built from the running version.
        /// </summary>
        public static string GetAOLTcpPort(out int iPort)
        {
            string sMsg = "";
            iPort = 0;
            try
            {
                sMsg = AppUtils.GetAOLTcpPort(AppUtils.TCPIPEntryName, out iPort);
                if (sMsg.Length > 0)
                    goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Scans the system services file line by line for an entry whose first word equals
        /// sTCPIPEntryName, ignoring case, and parses the number before the first "/" in the rest
        /// of that line. If no line matches, the message is empty and iPort stays 0, so a zero port
        /// means the entry was not found.
        /// </summary>
        public static string GetAOLTcpPort(string sTCPIPEntryName, out int iPort)
        {
            string sMsg = "";
            iPort = 0;
            try
            {
                //1. get the "services" file name
                string sTcpIpServiceFilePathName;
                sMsg = WelraRel.FileFolderUtils.GetSystemFilePathName(SystemFileNameEnum.SystemFile_Services, out sTcpIpServiceFilePathName);
                if (sMsg.Length > 0)
                    goto FINISH;

                //2. check existence
                if (!File.Exists(sTcpIpServiceFilePathName))
                {
                    sMsg = String.Format(Resources.FileDoesNotExist, sTcpIpServiceFilePathName);
                    goto FINISH;
                }

                //3. get content
                string[] sContentArray = File.ReadAllLines(sTcpIpServiceFilePathName);
                // An empty file is reported as a failure rather than as a missing entry.
                try
                {
                    if (sContentArray == null)
                    {
                        sMsg = String.Format(Resources.FailedToRetrieveContentFromFile, sTcpIpServiceFilePathName);
                    }
                    else if (sContentArray.Length == 0)
                    {
                        sMsg = String.Format(Resources.FailedToRetrieveContentFromFile, sTcpIpServiceFilePathName);
                    }
                }
                catch { ; }
                if (sMsg.Length > 0)
                    goto FINISH;

                //4. look through the content
                string sLine;
                string sName;
                for (int i = 0; i < sContentArray.Length; ++i)
                {
                    sLine = sContentArray[i];
                    // Tabs become blanks and the line is upper-cased, so the words can be
                    // separated on blanks. For example, "name<TAB>1234/tcp" becomes "NAME
                    // 1234/TCP".
                    sLine = sLine.Replace("\t", " ");
                    sLine = sLine.Trim().ToUpper();
                    if (sLine.Length > 0)
                    {
                        // The first word is split off into sName for comparison with the entry
                        // name, and the port and protocol part is left in sLine.
                        sMsg = StringUtils.GetRemoveFirstWord(ref sLine, out sName);   //the combination of name/port/protocol
                        if (sMsg.Length > 0)
                            goto FINISH;

                        if (sTCPIPEntryName.Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The text before "/" is the port, so "1234/TCP" gives "1234". The
                            // search ends at the first matching line whether or not the parse
                            // succeeds; a parse failure returns the error message.
                            sName = StringUtils.GetFirstWord(sLine, "/");   //need to trip off the protocol part,=tcp etc
                            if (!Int32.TryParse(sName, out iPort))
                            {
                                sMsg = String.Format(Resources.TcpPortSpecificationForInIsIncorrectAndCannotBeParsedAsAnInteger, sName, ProductFullName, sTcpIpServiceFilePathName);
                            }                            
                            goto FINISH;
                        }
                    }
                } //for (int i = 0; i < sContentArray.Length; ++i)
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Builds the entry name for a given version. For example, major "12" and minor "1" give
        /// m_ProductName followed by "V12.1", upper-cased with its blanks removed.
        /// </summary>
        public static string GetTCPIPEntryName(string sMajor, string sMinor)
        {
            return (AppUtils.ProductName + "V" + sMajor + "." + sMinor).ToUpper().Replace(" ", "");
        }


        #endregion //'for APO-SQOnLine catalog data source related'


        #region 'auto clean up related'
        /// <summary>
        /// Lists the name and PID of every running process with the given image name, without
        /// extension as GetProcessesByName expects. The two lists are filled in step, so index i
        /// refers to the same process in both. If reading one process fails, its error text is
        /// added and the loop goes on.
        /// </summary>
        public static string CollectProcessesByName(string sExeNameWOExt, out List<string> lstName, out List<int> lstPID)
        {
            string sMsg = "";
            lstName = new List<string>();
            lstPID = new List<int>();
            try
            {
                // When nothing matches, GetProcessesByName returns an empty array, so both lists
                // stay empty and no message is returned.
                Process[] ps = Process.GetProcessesByName(sExeNameWOExt);
                if (ps == null)
                    goto FINISH;
                foreach (Process p in ps)
                {
                    try
                    {
                        lstName.Add(p.ProcessName);
                        lstPID.Add(p.Id);
                    }
                    catch (Exception e)
                    {
                        if (sMsg.Length > 0)
                            sMsg = sMsg + "\r\n" + e.Message;
                        else
                            sMsg = e.Message;

                    }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Appends the CollectProcessesByName results for each name in lstNameIn, in input order.
        /// It stops at the first name whose lookup returns a message and keeps the lists gathered
        /// up to that point.
        /// </summary>
        public static string CollectProcessesByNames(List<string> lstNameIn, out List<string> lstName, out List<int> lstPID)
        {
            string sMsg = "";
            lstName = new List<string>();
            lstPID = new List<int>();
            try
            {
                List<string> th_lstName = new List<string>();
                List<int> th_lstPID = new List<int>();
                for (int i = 0; i < lstNameIn.Count; ++i)
                {
                    th_lstName.Clear();
                    th_lstPID.Clear();
                    sMsg = CollectProcessesByName(lstNameIn[i], out th_lstName, out th_lstPID);
                    if (sMsg != "")
                        goto FINISH;
                    lstName.AddRange(th_lstName);
                    lstPID.AddRange(th_lstPID);
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Kills every process with the given image name. bTerminated becomes true when at least
        /// one Kill call returns without error; errors from the other calls are joined into the
        /// message while the loop continues.
        /// </summary>
        public static string KillProcessesByName(string sExeNameWOExt, out bool bTerminated)
        {
            string sMsg = "";
            bTerminated = false;
            try
            {
                Process[] ps = Process.GetProcessesByName(sExeNameWOExt);
                if (ps == null)
                    goto FINISH;
                foreach (Process p in ps)
                {
                    try
                    {
                        p.Kill();
                        bTerminated = true;
                    }
                    catch (Exception e)
                    {
                        if (sMsg.Length > 0)
                            sMsg = sMsg + "\r\n" + e.Message;
                        else
                            sMsg = e.Message;

                    }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        //'Note, Apsparse.exe for example may at the same time have one Apsparsea.exe, but they 
        //'have the same process id, meaning, one Apsparsea.exe is the master for Apsparse.exe, 
        //'i.e. it starters/creates Apsparse.exe.  Therefore the returned process ID from this 
        //'function is not uniqued.
        public static string GetPIDByName(string sExeNameWOExt, out HashSet<int> hsPID)
        {
            // The HashSet keeps each PID only once, even if the same id is seen more than once.
            string sMsg = "";
            hsPID = new HashSet<int>();
            try
            {
                Process[] ps = Process.GetProcessesByName(sExeNameWOExt);
                if (ps == null)
                    goto FINISH;

                int iPID;
                foreach (Process p in ps)
                {
                    try
                    {
                        iPID = p.Id;
                        if (!hsPID.Contains(iPID))
                            hsPID.Add(iPID);
                    }
                    catch (Exception) { ; }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }


        /// <summary>
        /// Kills the process only when the PID belongs to a process with the given executable name,
        /// with the extension removed and compared without regard to case. A name mismatch returns
        /// no message and bTerminated stays false. A PID with no running process makes
        /// GetProcessById throw, so that case comes back as a message.
        /// </summary>
        public static string KillProcessesByNameAndPID(string sExeName, int iPID, out bool bTerminated)
        {
            string sMsg = "";
            bTerminated = false;
            try
            {
                string sExeNameWOExt;
                sMsg = FileFolderUtils.RemoveFileExtension(sExeName, out sExeNameWOExt);
                if (sMsg.Length > 0)
                    goto FINISH;

                Process p = Process.GetProcessById(iPID);
                if (!p.ProcessName.Equals(sExeNameWOExt, StringComparison.InvariantCultureIgnoreCase))
                    goto FINISH;

                p.Kill();
                bTerminated = true;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Calls KillProcessesByNameAndPID for each PID. Each failure, and each process left
        /// running because its name did not match, becomes an entry in lstMessage. The returned
        /// message is reset after each failure, so one bad PID does not stop the rest.
        /// </summary>
        public static string KillListOfProcesses(string sExeNameWOExt, string sExeName, List<int> lstPID, out List<string> lstMessage)
        {
            string sMsg = "";
            lstMessage = new List<string>();
            try
            {
                bool bTerminated;
                foreach (int iPID in lstPID)
                {
                    sMsg = KillProcessesByNameAndPID(sExeName, iPID, out bTerminated);
                    if (sMsg != "")
                    {
                        lstMessage.Add(sMsg);
                        sMsg = "";
                        continue;
                    }
                    if (!bTerminated)
                    {
                        lstMessage.Add(sExeName + " process (PID=" + iPID.ToString() + ") not terminated.");
                    }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }
        #endregion //'auto clean up related

        #region 'AOL WorkDir related'
        //'Note: in the future, we may be able to support independent AOL Service instances, and 
        //'each instance has its own working folders
        public static string GetAOLSysWorkDir(out string sAOLSysWorkDir)
        {
            // Finds the system working folder and creates it. It then copies the settings and
            // system database files, each with its log file, from the install folder into the
            // working folder when they are not there yet. Non-interactive service types take the
            // folder from the registry; InvisibleInteractive builds
            // AppData\BelneLia\AOLV<major>\Sys under the roaming profile. Copies already in the
            // working folder are not replaced.
            string sMsg = "";
            string sXeqDir = "";
            sAOLSysWorkDir = "";
            try
            {
                if (AppContentBase.AOLServiceType != AOLServiceRunnerEnum.InvisibleInteractive)
                {
                    sMsg = GetAOLSysWorkDirUnderProgramData(out sAOLSysWorkDir);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    // A registry value skips the AppData branch and jumps to FINISH2, so both
                    // sources go through the same validation, creation and seeding steps.
                    if (sAOLSysWorkDir.Length > 0)
                        goto FINISH2;

                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, sAOLSysWorkDir);
                    goto FINISH;
                }

                string sFolderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                sFolderpath = Path.Combine(sFolderpath, "BelneLia");

                // CheckWorkDir creates each folder level in turn before the next level is
                // appended, and it also rejects blanks in the path.
                sMsg = CheckWorkDir(sFolderpath);
                if (sMsg.Length > 0)
                    goto FINISH;

                sFolderpath = Path.Combine(sFolderpath, "AOLV" + VersionHelper.ExternalVersionMajor);

                sMsg = CheckWorkDir(sFolderpath);
                if (sMsg.Length > 0)
                    goto FINISH;

                sAOLSysWorkDir = Path.Combine(sFolderpath, "Sys");

            FINISH2:

                sMsg = ValidateWorkDir(ref sAOLSysWorkDir);
                if (sMsg.Length > 0)
                    goto FINISH;

                //---
                sMsg = CheckWorkDir(sAOLSysWorkDir);
                if (sMsg.Length > 0)
                    goto FINISH;

                //--copy system settings and log db over
                // it's possible that they're ... inacesssible ...... like permission issue
                sMsg = GetAOLXeqDir(out sXeqDir);
                if (sMsg.Length > 0)
                    goto FINISH;

                //--AOLSettings.db
                string sFullFile1 = Path.Combine(sXeqDir, FileNames.AOLSettingsDataFileName);
                // Both install copies, data and log, must exist before anything is copied, so a
                // missing log file stops the method before the data file is placed.
                if (!File.Exists(sFullFile1))
                {
                    sMsg = String.Format(Resources.FileDoesNotExistThisFileComesWithInstallationPleaseCheck, sFullFile1);
                    goto FINISH;
                }
                string sFullFile1L = Path.Combine(sXeqDir, FileNames.AOLSettingsLogFileName);
                if (!File.Exists(sFullFile1L))
                {
                    sMsg = String.Format(Resources.FileDoesNotExistThisFileComesWithInstallationPleaseCheck, sFullFile1L);
                    goto FINISH;
                }

                // File.Copy without overwrite runs only when the target is missing, so a database
                // already in the working folder is kept as it is.
                string sFullFile2 = Path.Combine(sAOLSysWorkDir, FileNames.AOLSettingsDataFileName);
                if (!File.Exists(sFullFile2))
                {
                    File.Copy(sFullFile1, sFullFile2);
                }
                string sFullFile2L = Path.Combine(sAOLSysWorkDir, FileNames.AOLSettingsLogFileName);
                if (!File.Exists(sFullFile2L))
                {
                    File.Copy(sFullFile1L, sFullFile2L);
                }

                //--AOLSys.db
                string sFullFile3 = Path.Combine(sXeqDir, FileNames.AOLSysDataFileName);
                if (!File.Exists(sFullFile3))
                {
                    sMsg = String.Format(Resources.FileDoesNotExistThisFileComesWithInstallationPleaseCheck, sFullFile3);
                    goto FINISH;
                }
                string sFullFile3L = Path.Combine(sXeqDir, FileNames.AOLSysLogFileName);
                if (!File.Exists(sFullFile3L))
                {
                    sMsg = String.Format(Resources.FileDoesNotExistThisFileComesWithInstallationPleaseCheck, sFullFile3L);
                    goto FINISH;
                }

                string sFullFile4 = Path.Combine(sAOLSysWorkDir, FileNames.AOLSysDataFileName);
                if (!File.Exists(sFullFile4))
                {
                    File.Copy(sFullFile3, sFullFile4);
                }
                string sFullFile4L = Path.Combine(sAOLSysWorkDir, FileNames.AOLSysLogFileName);
                if (!File.Exists(sFullFile4L))
                {
                    File.Copy(sFullFile3L, sFullFile4L);
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }


        /// <summary>
        /// Reads AOLSysWorkDir under the internal-version key. An empty value is a failure, and the
        /// message gives the key path.
        /// </summary>
        public static string GetAOLSysWorkDirUnderProgramData(out string sAOLSysWorkDirUnderProgramData)
        {
            string sMsg = "";
            sAOLSysWorkDirUnderProgramData = "";
            try
            {
                string sKeyWithPath = RegUtils.GetKeyPathAspenOnLineInternalVersion();
                string sKey = "AOLSysWorkDir";
                sMsg = RegUtils.GetRegValue(sKeyWithPath, sKey, out sAOLSysWorkDirUnderProgramData);
                if (sMsg.Length > 0)
                    goto FINISH;
                if (sAOLSysWorkDirUnderProgramData.Length <= 0)
                {
                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyWithPath, sKey));
                    goto FINISH;
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Reads HtmlHelpRoot under the internal-version key. An empty value is a failure, and the
        /// message gives the key path.
        /// </summary>
        public static string GetAOLHtmlHelpRoot(out string sAOLHtmlHelpRoot)
        {
            string sMsg = "";
            sAOLHtmlHelpRoot = "";

            try
            {
                string sKeyWithPath = RegUtils.GetKeyPathAspenOnLineInternalVersion();
                string sKey = "HtmlHelpRoot";
                sMsg = RegUtils.GetRegValue(sKeyWithPath, sKey, out sAOLHtmlHelpRoot);
                if (sMsg.Length > 0)
                    goto FINISH;
                if (sAOLHtmlHelpRoot.Length <= 0)
                {
                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyWithPath, sKey));
                    goto FINISH;
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Non-interactive service types read AOLProjWorkDir from the registry.
        /// InvisibleInteractive uses the roaming AppData folder BelneLia\AOLV&lt;major&gt; and
        /// creates it if needed.
        /// </summary>
        public static string GetAOLProjWorkDir(out string sAOLProjWorkDir)
        {
            string sMsg = "";
            sAOLProjWorkDir = "";

            try
            {
                if (AppContentBase.AOLServiceType != AOLServiceRunnerEnum.InvisibleInteractive)
                {
                    string sKeyWithPath = RegUtils.GetKeyPathAspenOnLineInternalVersion();
                    string sKey = "AOLProjWorkDir";
                    sMsg = RegUtils.GetRegValue(sKeyWithPath, sKey, out sAOLProjWorkDir);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    // A non-empty registry value is returned exactly as read, without going
                    // through ValidateWorkDir or CheckWorkDir.
                    if (sAOLProjWorkDir.Length > 0)
                        goto FINISH2;

                    //3. use program data
                    sAOLProjWorkDir = Path.Combine(FileFolderUtils.GetProgramDataDir(), "BelneLia", ProductFullNameWOBlank);

                    // A blank registry value still fills sAOLProjWorkDir with
                    // ProgramData\BelneLia\<ProductFullNameWOBlank>, and it also returns a message
                    // saying that this default will be used. Callers that stop on any message will
                    // not pick up the default.
                    sMsg = String.Format(Resources.TheRetrievedValueForIsBlank, Path.Combine(sKeyWithPath, sKey));
                    sMsg = sMsg + "\r\n" + String.Format(Resources.DefaultProjectWorkingFolderWillBeUsed, sAOLProjWorkDir);
                    goto FINISH;
                }

                string sFolderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                sFolderpath = Path.Combine(sFolderpath, "BelneLia");

                // Under InvisibleInteractive the two AppData levels are created one at a time.
                // Unlike GetAOLSysWorkDir, there is no "Sys" level and no ValidateWorkDir call.
                sMsg = CheckWorkDir(sFolderpath);
                if (sMsg.Length > 0)
                    goto FINISH;

                sAOLProjWorkDir = Path.Combine(sFolderpath, "AOLV" + VersionHelper.ExternalVersionMajor);

                sMsg = CheckWorkDir(sAOLProjWorkDir);
                if (sMsg.Length > 0)
                    goto FINISH;

            FINISH2: ;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }



        /// <summary>
        /// Cleans and checks a working folder path. It trims the path and drops one trailing
        /// backslash, then requires 1 to 240 characters, no blanks, a drive letter with a colon
        /// followed by a backslash, no doubled backslash, and only letters, digits, dots and
        /// backslashes after the drive. For example, " C:\Work\Run.1\ " becomes "C:\Work\Run.1" and
        /// passes, "C:/Work" fails the backslash test, "C:\My Work" fails the blank test, and an
        /// underscore also fails.
        /// </summary>
        public static string ValidateWorkDir(ref string sWorkDir)
        {
            string sMsg = "";
            //<--one letter and one colon, c:
            string sLetterAndColon;
            sLetterAndColon = Path.VolumeSeparatorChar.ToString(); //":"
            //<--one blackslash, or one forward slash
            string sSlash;
            sSlash = Path.DirectorySeparatorChar.ToString(); //"\"

            try
            {
                if (sWorkDir == null)
                {
                    sMsg = Resources.WorkingFolderIsNull;
                    goto FINISH;
                }

                sWorkDir = sWorkDir.Trim();
                if (sWorkDir.EndsWith(sSlash)) //--remove any ending slash
                {
                    // Only one trailing backslash is removed, and it happens before the other
                    // tests. So "C:\" becomes "C:" and then fails the backslash check further
                    // down.
                    sWorkDir = sWorkDir.Substring(0, sWorkDir.Length - 1);
                }
                if (sWorkDir.Length == 0)
                {
                    sMsg = Resources.WorkingFolderMustNotBeBlank;
                    goto FINISH;
                }
                // The 240-character limit applies to the path after trimming and after the
                // trailing backslash has been removed.
                if (sWorkDir.Length > 240)
                {
                    sMsg = String.Format(Resources.WorkingFolderExceedsCharactersInLength, sWorkDir, 240.ToString());
                    goto FINISH;
                }

                //dmo folder can not contain blank characters
                if (sWorkDir.Contains(' '))
                {
                    sMsg = String.Format(Resources.WorkingFolderContainsOneOrMoreBlanksWhichIsNotAllowed, sWorkDir);
                    goto FINISH;
                }

                //starts with drive letter and colon, and the rest must no use / but use \ as the separator
                Regex xFirst = new Regex(@"\A[a-zA-Z]{1}" + sLetterAndColon);
                // \A anchors at the very start, so the path must begin with exactly one ASCII
                // letter and the volume separator, as in "D:". Relative paths and UNC paths fail
                // here.
                if (!xFirst.IsMatch(sWorkDir))
                {
                    sMsg = String.Format(Resources.WorkingFolderIsInvalid, sWorkDir);
                    goto FINISH;
                }

                //the character after ":" must be blackslash
                string sOthers = sWorkDir.Substring(1 + sLetterAndColon.Length);
                // sOthers is everything after the letter and the colon, so "C:\Work" gives
                // "\Work".
                if (!sOthers.StartsWith(sSlash))
                {
                    sMsg = String.Format(Resources.WorkingFolderIsInvalid, sWorkDir);
                    goto FINISH;
                }

                //must not contain two consecutive slashes
                if (sOthers.Contains(sSlash + sSlash))
                {
                    sMsg = String.Format(Resources.WorkingFolderIsInvalid, sWorkDir);
                    goto FINISH;
                }

                //all the characters after removing dots and slashes must be alphanumeric
                sOthers = sOthers.Replace(sSlash, "");
                // Once backslashes and dots are removed, "\Work\Run.1" leaves "WorkRun1" for the
                // alphanumeric test. A path made only of separators and dots leaves an empty
                // string, which the + in the pattern rejects.
                sOthers = sOthers.Replace(".", "");
                Regex xOthers = new Regex("^[a-zA-Z0-9]+$");
                if (!xOthers.IsMatch(sOthers)) //<--only alphanumeric characters
                {
                    sMsg = String.Format(Resources.WorkingFolderIsInvalidWorkingFolderCanOnlyContainsAlphanumericCharactersAndDots, sWorkDir, ProductName);
                    goto FINISH;
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }



        /// <summary>
        /// Overload that does not allow blanks in the path.
        /// </summary>
        public static string CheckWorkDir(string sWorkDir)
        {
            string sMsg = "";
            try
            {
                sMsg = CheckWorkDir(sWorkDir, false);
                if (sMsg.Length > 0)
                    goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Rejects blanks unless bAllowBlank is set, creates the folder and any missing parents,
        /// then clears the folder's ReadOnly attribute if it is set.
        /// </summary>
        public static string CheckWorkDir(string sWorkDir, bool bAllowBlank)
        {
            string sMsg = "";
            try
            {
                if ((!bAllowBlank) && sWorkDir.Contains(' '))
                {
                    sMsg = String.Format(Resources.WorkingFolderContainsOneOrMoreBlanksWhichIsNotAllowed, sWorkDir);
                    goto FINISH;
                }
                if (!Directory.Exists(sWorkDir))
                {
                    DirectoryInfo di = Directory.CreateDirectory(sWorkDir);  //<--create if not exist
                }

                DirectoryInfo xDir = new DirectoryInfo(sWorkDir);
                FileAttributes fa = xDir.Attributes;
                if ((xDir.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    try
                    {
                        // XOR flips the bit, so it is applied only inside this test, where the bit
                        // is known to be set. Outside the test, the same expression would turn
                        // ReadOnly on.
                        xDir.Attributes = xDir.Attributes ^ FileAttributes.ReadOnly;
                    }
                    catch (Exception e)
                    {
                        sMsg = String.Format(Resources.ErrorEncoutnteredWhenTriedToClearTheReadOnlyFlagForWorkingFolder, sWorkDir) + "\r\n" + e.Message;
                        goto FINISH;
                    }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();


            return sMsg;
        }

        /// <summary>
        /// Keeps the last two decimal digits of the enum value, so 305 gives 5 and 12 gives 12.
        /// </summary>
        public static short GetPhysicalTabID(TabIDEnum iTab)
        {
            return (short)(((int)iTab) % 100);
        }

        #endregion  //'AOL Work dir related'

        #region 'executable and help related'

        /// <summary>
        /// Directory of the assembly that holds this class, taken from its load location.
        /// </summary>
        public static string GetExecutingAssemblyPath(out string sExecutingAssemblyPath)
        {
            string sMsg = "";
            sExecutingAssemblyPath = "";
            try
            {
                sExecutingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Directory of the entry assembly, taken from its CodeBase URI. UnescapeDataString turns
        /// escapes such as %20 back into characters before the directory is taken.
        /// </summary>
        public static string GetExecutablePath(out string sExecutablePath)
        {
            string sMsg = "";
            sExecutablePath = "";
            try
            {
                Uri xUri = new Uri(Assembly.GetEntryAssembly().GetName().CodeBase);
                string sPath = Uri.UnescapeDataString(xUri.AbsolutePath);
                sExecutablePath = Path.GetDirectoryName(sPath);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// The returned value is always a path, never an error message. It is the help file name
        /// joined to this assembly's folder, or the bare file name when that folder cannot be
        /// found.
        /// </summary>
        public static string GetHelpFilePathName()
        {
            string sMsg = "";
            string sExecutingAssemblyPath;
            string sHelpFilePathName = FileNames.AspenOnLineHelp_chm;
            try
            {
                sMsg = GetExecutingAssemblyPath(out sExecutingAssemblyPath);
                if (sMsg.Length > 0)
                    goto FINISH;

                if (sExecutingAssemblyPath.Length > 0)
                    sHelpFilePathName = Path.Combine(sExecutingAssemblyPath, sHelpFilePathName);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sHelpFilePathName;
        }

        /// <summary>
        /// Unknown_HelpID falls back to the introduction topic. Any other id uses its enum name as
        /// the page name, so an id named X gives "/html/X.htm".
        /// </summary>
        public static string GetHelpURL(HelpIDEnum iHelpID)
        {
            string sTopic = "Introducing_Aspen_OnLine";
            if (iHelpID != HelpIDEnum.Unknown_HelpID)
                sTopic = iHelpID.ToString();

            return "/html/" + sTopic + ".htm";
        }

        #endregion //'executable and help related'


        #region 'graphical related'

        private static int m_ExtraHeight = -1;   //<--the height difference between form.size and client area size
        /// <summary>
        /// Computed once from the OS version and then cached: version 6.1 gives 8, and version 5.0
        /// gives 0. The finally block sets 0 if reading the version failed, so the property never
        /// returns -1.
        /// </summary>
        public static int ExtraHeight
        {
            get
            {
                System.Version xVersion;
                try
                {
                    if (m_ExtraHeight < 0)
                    {
                        xVersion = Environment.OSVersion.Version;
                        if (xVersion.Major >= 5 && xVersion.Minor > 0) //' XP or WIN7?
                        {
                            m_ExtraHeight = 8;
                        }
                        else
                        {
                            m_ExtraHeight = 0; //win 2000/98/ME <--buttom drag bar height is 1 twips only
                        }
                    }
                }
                catch
                {
                    ; //<--do nothing
                }
                finally
                {
                    if (m_ExtraHeight < 0)
                        m_ExtraHeight = 0;
                    xVersion = null;
                }
                return m_ExtraHeight;
            }
        }


        #endregion //'form size related'

        #region 'service log display related'
        // note: this function just gets log from  local machine, not from AOLServer
        //'      this function does not return undisplayable lines from log file
        public static string GetServiceLog(bool bAlwaysGetLocalServiceLog, out string sContent, out string sServerName)
        {
            // The remote log is used only when a remote service object exists,
            // bAlwaysGetLocalServiceLog is false and that object's server name is not the local
            // host. Every other case reads the local database through GetLocalServiceLog and
            // reports the local host name in sServerName.
            string sMsg = "";
            bool isLocalHost = false;

            sContent = "";
            sServerName = "";
            try
            {
                if (AppContentBase.theAOLDCom != null && !bAlwaysGetLocalServiceLog)
                {
                    sServerName = AppContentBase.theAOLDCom.ServerName();
                    sMsg = NetUtils.IsLocalHost(sServerName, out isLocalHost);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    //<--
                    if (!isLocalHost)
                    {
                        sMsg = AppContentBase.theAOLDCom.GetServiceLog(out sContent);
                        if (sMsg.Length > 0)
                            goto FINISH;

                        // On remote success, the jump to FINISH2 returns directly. The message is
                        // empty at that point anyway.
                        goto FINISH2;
                    }
                }

                sServerName = NetUtils.LocalHostName;
                sMsg = GetLocalServiceLog(out sContent);
                if (sMsg.Length > 0)
                    goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        FINISH2:
            return sMsg;
        }

        /// <summary>
        /// Reads every row of AOLSysLog from the settings database in the system working folder,
        /// ordered by MessageID. Each row becomes one line: long date, blank, long time, tab,
        /// message. The lines are joined with CRLF. Line breaks inside a message become three
        /// blanks so each row stays on one line; with no rows, sContent stays empty.
        /// </summary>
        public static string GetLocalServiceLog(out string sContent)
        {
            string sMsg = "";
            SqlConnection xConn = null;
            DataTable xData = null;
            string sDBFilePathName = "";
            string sDBQuery;
            DateTime x;
            string sDateTime, sMessage;
            List<string> lstOut = null;

            string sAOLSysWorkDir;

            // iWhichFile records progress: 1 once the database file is known to exist, and 2 once
            // the connection is open. An exception while it is 1, that is during the name check or
            // while opening the connection, gets an extra explanatory message placed in front.
            int iWhichFile = 0;

            sContent = "";
            try
            {
                // The work folder comes from AppContentBase, not from this class's
                // GetAOLSysWorkDir.
                sMsg = AppContentBase.GetAOLSysWorkDir(out sAOLSysWorkDir);
                if (sMsg.Length > 0)
                    goto FINISH;

                sMsg = CheckWorkDir(sAOLSysWorkDir);
                if (sMsg.Length > 0)
                    goto FINISH;

                sDBFilePathName = Path.Combine(sAOLSysWorkDir, FileNames.AOLSettingsDataFileName);
                if (!File.Exists(sDBFilePathName))
                {
                    sMsg = String.Format(Resources.FileDoesNotExist, sDBFilePathName);
                    goto FINISH;
                }
                iWhichFile = 1;

                sMsg = ProjectUtils.CheckDataFileFullName(sDBFilePathName);
                if (sMsg != "")
                    goto FINISH;


                xConn = new SqlConnection(SQLDBUtils.GetConnectionString(sDBFilePathName));
                xConn.Open();
                iWhichFile = 2;
                sDBQuery = "SELECT Dtime, Message FROM AOLSysLog ORDER BY MessageID";
                sMsg = SQLDBUtils.GetCliRS(xConn, sDBQuery, out xData);
                if (sMsg.Length > 0)
                    goto FINISH;
                // The connection is closed as soon as the rows are in the DataTable. The call at
                // FINISH closes it again on the early-exit paths.
                SQLDBUtils.CloseDBConnection(ref xConn);
                ////<--convert to file style
                lstOut = new List<string>();
                IEnumerator theEnum = xData.Rows.GetEnumerator();
                while (theEnum.MoveNext())
                {
                    DataRow rowx = (DataRow)theEnum.Current;
                    // Dtime holds an OLE Automation date: a double counting days, with the
                    // fractional part giving the time of day, so a fraction of .5 is noon.
                    x = DateTime.FromOADate((double)rowx["Dtime"]);
                    sDateTime = x.ToLongDateString() + " " + x.ToLongTimeString();
                    sMessage = rowx["Message"].ToString();
                    sMessage = sMessage.Replace("\r\n", "   ");
                    //<--
                    lstOut.Add(sDateTime + "\t" + sMessage);
                }
                if (lstOut.Count > 0)
                    sContent = String.Join("\r\n", lstOut);

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
                if (iWhichFile == 1)
                    sMsg = String.Format(Resources.ErrorEncounteredWhileOpeningDatabaseThisIsPossiblyDueToTheFactThatTheInteractiveUserAccouBBB, sDBFilePathName) + "\r\n" + sMsg;
            }
        // Cleanup runs on every path, whether success, early exit or exception: the list and the
        // DataTable are released and the connection is closed.
        FINISH:
            ArrayUtils.NullAStringList(ref lstOut);

            if (xData != null)
            {
                xData.Clear();
                xData.Dispose();
                xData = null;
            }

            SQLDBUtils.CloseDBConnection(ref xConn, false);

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }


        #endregion // 'service log display related'



        #region 'misc.'

        /// <summary>
        /// Changes the variable for this process only. Passing a null value removes the variable.
        /// </summary>
        public static string SetEnv(string sName, string sValue)
        {
            string sMsg = "";
            try
            {
                System.Environment.SetEnvironmentVariable(sName, sValue);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        //'replace char(which is not alphabetic) in project name by _ to make it a valid SQL Server DB name.
        public static string ModifyProjectName(string sProjNameIn, out string sProjNameOut)
        {
            // Replaces every character that is not an ASCII digit or letter with "_" and keeps the
            // length, so "My-Proj 1" becomes "My_Proj_1". Accented and other non-ASCII letters are
            // replaced as well.
            string sMsg = "";
            sProjNameOut = "";
            //<--
            try
            {
                char[] chars = sProjNameIn.ToCharArray();
                int asciicod;
                for (int i = 0; i < chars.Length; ++i)
                {
                    asciicod = chars[i];
                    if ((asciicod >= (int)('0') && asciicod <= (int)('9'))   //'0-9
                        || (asciicod >= (int)('A') && asciicod <= (int)('Z'))//'A-Z
                        || (asciicod >= (int)('a') && asciicod <= (int)('z')) //'a-z
                        )
                    {
                        //'do nothing, we accept only 0~9 or A~Z or a~z, no Chinese charaters!
                    }
                    else
                        chars[i] = '_';
                }
                sProjNameOut = new string(chars);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        public static string CreateVarDB(string sProjectName, string sOnDir, string sVarDBDataFileName, string sVarDBLogFileName)
        {
            // Rebuilds a project's variable database from the template files in the install
            // folder. The order matters: the database is detached from the server before its files
            // are deleted, because the server holds attached files open. The templates are then
            // copied in with overwrite, and the database is created again from them under the name
            // derived from the project and data file.
            string sMsg = "";

            try
            {
                string sXeqDir;
                //'A. check form/path name
                string sVarDBDataFilePathName = Path.Combine(sOnDir, sVarDBDataFileName);
                string sVarDBLogFilePathName = Path.Combine(sOnDir, sVarDBLogFileName);
                sMsg = ProjectUtils.CheckDataFileFullName(sVarDBDataFilePathName);
                if (sMsg != "") goto FINISH;

                string sSqlDBName;
                sMsg = SQLDBUtils.GetDBNameByProjectNameDataFileFullName(sProjectName, sVarDBDataFilePathName, out sSqlDBName);
                if (sMsg != "") goto FINISH;

                //'B1. detach it 
                SQLDBUtils.DetachDBAfterConnectionClosure(sSqlDBName);

                //'C. delete old file(s)
                if (File.Exists(sVarDBDataFilePathName)) File.Delete(sVarDBDataFilePathName);
                if (File.Exists(sVarDBLogFilePathName)) File.Delete(sVarDBLogFilePathName);

                //'1. copy files from exe dir
                sMsg = GetAOLXeqDir(out sXeqDir);
                if (sMsg.Length > 0)
                    goto FINISH;


                File.Copy(Path.Combine(sXeqDir, FileNames.VarListDataFileName), sVarDBDataFilePathName, true);
                File.Copy(Path.Combine(sXeqDir, FileNames.VarListLogFileName), sVarDBLogFilePathName, true);

                //and create DB from these 2 files
                sMsg = SQLDBUtils.CreateSqlDBFromProjectNameExistingFiles(sProjectName, sVarDBDataFilePathName, sVarDBLogFilePathName);
                if (sMsg != "") goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();


            return sMsg;
        }

        //<--this function can determine whether Excel is installed or not
        public static bool HasExcel()
        {
            // GetTypeFromProgID returns null when the ProgID is not registered. This therefore
            // only tells whether the COM class is registered, not whether it can actually be
            // started.
            bool bExists = false;

            try
            {
                Type xHasExcel = Type.GetTypeFromProgID("Excel.Application");
                if (xHasExcel == null)
                {
                    bExists = false;
                }
                else
                {
                    bExists = true;
                }
            }
            catch { ; }
            return bExists;
        }

        /// <summary>
        /// bExists is true only when a process with iPID is running under the given name, compared
        /// without regard to case. A PID of 0, a PID with no process, or a different name all give
        /// false with no message. The name check keeps a reused PID that now belongs to another
        /// program from counting.
        /// </summary>
        public static string ProcessExists(int iPID, string sExeNameWOExt, out bool bExists)
        {
            string sMsg = "";
            Process theProcess = null;

            bExists = false;

            try
            {
                if (iPID == 0)
                    goto FINISH;

                try
                {
                    theProcess = Process.GetProcessById(iPID);
                }
                catch
                {
                    goto FINISH;
                }

                if (theProcess == null)
                {
                    goto FINISH;
                }

                if (!theProcess.ProcessName.Equals(sExeNameWOExt, StringComparison.InvariantCultureIgnoreCase))
                {
                    goto FINISH;
                }

                bExists = true;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();


            return sMsg;
        }

        /// <summary>
        /// Kills the process with iPID. When bMatchName is set, its name must equal sExeName; a
        /// process named FileNames.APSPAR_1 is also accepted when sExeName is
        /// FileNames.APSPARSEEXE. A name mismatch returns no message with bDone false. A PID that
        /// cannot be opened returns a message. A failed Kill is swallowed and leaves bDone false.
        /// </summary>
        public static string KillProcess(int iPID, string sExeName, bool bMatchName, out bool bDone)
        {
            string sMsg = "";
            Process theProcess = null;

            bDone = false;

            try
            {
                if (iPID == 0)
                    goto FINISH;

                try
                {
                    theProcess = Process.GetProcessById(iPID);
                }
                catch
                {
                    sMsg = String.Format(Resources.FailedToGetProcessObjectForGivenProcessID, iPID.ToString());
                    goto FINISH;
                }

                if (theProcess == null)
                {
                    sMsg = String.Format(Resources.FailedToGetProcessObjectForGivenProcessID, iPID.ToString());
                    goto FINISH;
                }

                if (bMatchName)
                {
                    if (!theProcess.ProcessName.Equals(sExeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        //---apsparse special, as parent may have another name because the real run is side by side
                        if (!sExeName.Equals(FileNames.APSPARSEEXE, StringComparison.InvariantCultureIgnoreCase) || !theProcess.ProcessName.Equals(FileNames.APSPAR_1, StringComparison.InvariantCultureIgnoreCase))
                            goto FINISH;
                    }
                }

                try
                {
                    theProcess.Kill();
                    bDone = true;
                }
                catch { ; }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }


        /// <summary>
        /// Kills the process only if its upper-cased name is a key of
        /// FileNames.AOLRelatedExecutableNames. Process.EnterDebugMode first enables the debug
        /// privilege for this process, which lets Kill reach processes owned by other accounts when
        /// the current account holds that privilege.
        /// </summary>
        public static string KillProcessInDebugMode(int iPID)
        {
            string sMsg = "";
            Process theProcess = null;

            try
            {
                theProcess = Process.GetProcessById(iPID);

                if (theProcess == null)
                {
                    sMsg = String.Format(Resources.FailedRetrieveProcessForGivenID, iPID.ToString());
                    goto FINISH;
                }

                if (FileNames.AOLRelatedExecutableNames.ContainsKey(theProcess.ProcessName.ToUpper()))
                {
                    Process.EnterDebugMode();
                    theProcess.Kill();
                }
                else
                {
                    sMsg = String.Format(Resources.ProcessIsNotAssociatedWithAndThereforeCannotBeTerminated, theProcess.ProcessName, ProductFullName);
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }


        /// <summary>
        /// Kills a listed process, trying up to six times. i counts failed tries, and the loop
        /// sleeps 300 ms after each of the first five failures. A process that cannot be killed
        /// therefore costs about 1.5 seconds of waiting, and then the last exception's message is
        /// returned with bProcStillExists still true.
        /// </summary>
        public static string TerminateAnAOLProcess(int iPID, out bool bProcStillExists)
        {
            string sMsg = "";
            Process theProcess = null;
            string theProcessNameUC;
            short i;
            short iMaxRetryTimes = 5;

            bProcStillExists = true;
            try
            {
                theProcess = Process.GetProcessById(iPID);

                if (theProcess == null)
                {
                    bProcStillExists = false;
                    sMsg = String.Format(Resources.FailedRetrieveProcessForGivenID, iPID.ToString());
                    goto FINISH;
                }

                theProcessNameUC = theProcess.ProcessName.ToUpper();
                if (!FileNames.AOLRelatedExecutableNames.ContainsKey(theProcessNameUC))
                {
                    sMsg = String.Format(Resources.TheAssociatedExecutableNameIsNotRelatedToAspenOnLineThereforeTheProcessWonTBeTerminated, theProcessNameUC);
                    goto FINISH;
                }

                i = 0;
                do
                {
                    //note, no search path is used on server, therefore it'll throw exception again...
                    try
                    {
                        theProcess.Kill();
                        bProcStillExists = false;
                        sMsg = "";
                        break;
                    }
                    catch (Exception e)
                    {
                        sMsg = e.Message + "\r\n" + e.StackTrace;
                        if (i < iMaxRetryTimes)
                        {
                            i++;
                            System.Threading.Thread.Sleep(300);
                        }
                        else
                            break;
                    }

                } while (true);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Null until the first read. The current process name is then compared with two executable
        /// names and the answer is cached. If the process name cannot be read, the property answers
        /// true.
        /// </summary>
        private static bool? m_IsAOLConfigExeOrDataSvrExe = null;
        public static bool IsAOLConfigExeOrDataSvrExe
        {
            get
            {
                if (!m_IsAOLConfigExeOrDataSvrExe.HasValue)
                {
                    try
                    {
                        string sProcessName = Process.GetCurrentProcess().ProcessName;
                        m_IsAOLConfigExeOrDataSvrExe = sProcessName.Equals(FileNames.APOConfigNNN, StringComparison.InvariantCultureIgnoreCase) || sProcessName.Equals(FileNames.APODSvrNNN, StringComparison.InvariantCultureIgnoreCase);
                    }
                    catch
                    {
                        m_IsAOLConfigExeOrDataSvrExe = true;
                    }
                }
                return m_IsAOLConfigExeOrDataSvrExe.Value;
            }
        }

        private static bool m_IsAnalyticsProject = false;
        public static bool IsAnalyticsProject
        {
            get { return m_IsAnalyticsProject; }
            set { m_IsAnalyticsProject = value; }
        }

        #endregion //'other'

        #region 'UI size conversion'

        private static bool m_bUISizeConversionInitialized = false;

        /// <summary>
        /// Creates a Form only to get a Graphics object whose DpiX and DpiY give the screen
        /// resolution. The twips-per-pixel integers are truncated, so 96 DPI gives 15, 120 gives 12
        /// and 144 gives 10.
        /// </summary>
        private static void InitializeUISizeConversion()
        {
            if (m_bUISizeConversionInitialized)
                return;

            Form xForm = new Form();
            Graphics xGraphics = xForm.CreateGraphics();
            m_GraphicsDpiY = xGraphics.DpiY;
            m_GraphicsDpiX = xGraphics.DpiX;
            m_TwipsPerPixelY = (int)(Twips_Per_Inch / m_GraphicsDpiY);
            m_TwipsPerPixelX = (int)(Twips_Per_Inch / m_GraphicsDpiX);
            // The flag is set last, after all four values, so a call that fails part way leaves it
            // false and the next call tries again.
            m_bUISizeConversionInitialized = true;
        }

        public static int TwipsPerPixelX
        {
            get
            {
                InitializeUISizeConversion();
                return m_TwipsPerPixelX;
            }
        }

        public static int TwipsPerPixelY
        {
            get
            {
                InitializeUISizeConversion();
                return m_TwipsPerPixelY;
            }
        }

        /// <summary>
        /// Converts with the float DPI rather than the truncated twips-per-pixel value, then
        /// truncates the result. At 96 DPI, 1440 twips give 96 pixels, and 100 twips give 6.67,
        /// which truncates to 6.
        /// </summary>
        public static int TwipsToPixelsY(int YinTwips)
        {
            InitializeUISizeConversion();
            return (int)(YinTwips * m_GraphicsDpiY / Twips_Per_Inch);
        }

        public static int TwipsToPixelsX(int XinTwips)
        {
            InitializeUISizeConversion();
            return (int)(XinTwips * m_GraphicsDpiX / Twips_Per_Inch);
        }

        /// <summary>
        /// The inverse conversion, also truncated. At 96 DPI, 7 pixels give 7 * 1440 / 96 = 105
        /// twips.
        /// </summary>
        public static int PixelsToTwipsY(int YinPixels)
        {
            InitializeUISizeConversion();
            return (int)(YinPixels * Twips_Per_Inch / m_GraphicsDpiY);
        }

        public static int PixelsToTwipsX(int XinPixels)
        {
            InitializeUISizeConversion();
            return (int)(XinPixels * Twips_Per_Inch / m_GraphicsDpiX);
        }

        #endregion //'UI size conversion'

        #region 'process, device and data source information'

        /// <summary>
        /// Runs TaskList with verbose CSV output and finds the "CPU Time" column in the header. It
        /// sums the CPU time of every process, then rebuilds each line tab-separated with a CPU
        /// percent column inserted right after CPU time. The percent is truncated to an integer, so
        /// 30 s out of a total of 120 s gives 25.
        /// </summary>
        public static string GetAllProcessInfo(out string sAllProcessInfo)
        {
            char[] chNewLine = new char[] { '\r', '\n' };
            string sMsg = "";
            string[] arrFields, arrLines;
            List<string> lstFields = null;
            List<string> lstOut = null;
            sAllProcessInfo = "";
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "TaskList.exe";
                p.StartInfo.Arguments = "/v /fo CSV";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                string sCPUPercent;
                TimeSpan tsTotal, tsProcess;
                double dTotalDays;
                int iCPUTimeColumn;
                // Standard output is read to the end before WaitForExit, so the child cannot block
                // on a full pipe. Any text on standard error is treated as failure.
                string sOutput = p.StandardOutput.ReadToEnd();
                sMsg = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (sMsg.Length > 0)
                    goto FINISH;

                arrLines = sOutput.Split(chNewLine, StringSplitOptions.RemoveEmptyEntries);

                //find the CPU time column from the header
                arrFields = arrLines[0].Replace("\",\"", "\t").Split(new char[] { '\t' });
                // Fields are split by turning the "," between quoted CSV fields into tabs. At this
                // stage the first and last fields still carry one quote each; those quotes are
                // stripped only later, in the output loop.
                iCPUTimeColumn = -1;
                for (int i = 0; i < arrFields.Length; i++)
                {
                    if (arrFields[i].Equals("CPU Time", StringComparison.InvariantCultureIgnoreCase))
                    {
                        iCPUTimeColumn = i;
                        break;
                    }
                }
                if (iCPUTimeColumn < 0)
                {
                    sMsg = Resources.TheColumnForCPUTimeIsNotFoundInTheStandardOutOfTaskListExe;
                    goto FINISH;
                }

                //total CPU time of all processes
                tsTotal = new TimeSpan(0L);
                // The header at index 0 is skipped. Each later line's CPU time is parsed with
                // StringUtils.StringToTimeSpan and added to the total; a single unparsable value
                // ends the method with its message.
                for (int i = 1; i < arrLines.Length; i++)
                {
                    arrFields = arrLines[i].Replace("\",\"", "\t").Split(new char[] { '\t' });
                    sMsg = StringUtils.StringToTimeSpan(arrFields[iCPUTimeColumn], out tsProcess);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    tsTotal = tsTotal.Add(tsProcess);
                }
                dTotalDays = tsTotal.TotalDays;

                //insert the CPU percent column after the CPU time column
                lstFields = new List<string>();
                lstOut = new List<string>();
                for (int i = 0; i < arrLines.Length; i++)
                {
                    // Stripping the outer quotes first leaves every field clean, so a line "a","b"
                    // becomes the fields a and b.
                    if (arrLines[i].StartsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        arrLines[i] = arrLines[i].Substring(1);
                    if (arrLines[i].EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        arrLines[i] = arrLines[i].Substring(0, arrLines[i].Length - 1);

                    arrFields = arrLines[i].Replace("\",\"", "\t").Split(new char[] { '\t' });
                    if (i == 0)
                    {
                        // The header row gets the localized column title in place of a percent.
                        sCPUPercent = Resources.CPUPercent;
                    }
                    else
                    {
                        sMsg = StringUtils.StringToTimeSpan(arrFields[iCPUTimeColumn], out tsProcess);
                        if (sMsg.Length > 0)
                            goto FINISH;
                        sCPUPercent = ((int)(100.0 * tsProcess.TotalDays / dTotalDays)).ToString();
                    }

                    lstFields.Clear();
                    // Fields up to and including the CPU time column are copied first, then the
                    // percent, then the remaining fields, so the new column sits at index
                    // iCPUTimeColumn + 1.
                    for (int j = 0; j <= iCPUTimeColumn; j++)
                        lstFields.Add(arrFields[j]);
                    lstFields.Add(sCPUPercent);
                    for (int j = iCPUTimeColumn + 1; j < arrFields.Length; j++)
                        lstFields.Add(arrFields[j]);

                    lstOut.Add(String.Join("\t", lstFields));
                }

                sAllProcessInfo = String.Join("\r\n", lstOut);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Reads the logical device definition file under the CIMIOROOT folder, found through
        /// RegUtils.GetReg32ViewValue. It returns device names in row 0 and hosts in row 1 of a 2 x
        /// n array, headed by a "None" entry with an empty host. dTime works as a timestamp: after
        /// a read it is set to now, and a later positive dTime skips the read when the file has not
        /// changed since.
        /// </summary>
        public static string GetAllCIMIODeviceFromLocalMachine(ref double dTime, ref string[,] arrDeviceInfo)
        {
            string sMsg = "";
            string sCimioRoot, sDefFilePathName, sDeviceName, sDeviceHost, sDeviceType;
            List<string> lstDeviceName = new List<string>();
            List<string> lstDeviceHost = new List<string>();
            try
            {
                sMsg = RegUtils.GetReg32ViewValue(RegUtils.GetKeyPathCIMIO(), "CIMIOROOT", out sCimioRoot);
                if (sMsg.Length > 0)
                    goto FINISH;

                sDefFilePathName = Path.Combine(sCimioRoot, "etc", "cimio_logical_devices.def");

                //only re-read when the file changed since the given time
                if (dTime > 0.0)
                {
                    if (!File.Exists(sDefFilePathName))
                    {
                        sMsg = String.Format(Resources.FileDoesNotExistOnServerMachine, sDefFilePathName);
                        goto FINISH;
                    }
                    // The file is read again only when its last write time is at or after dTime.
                    // An older file returns at once, leaving arrDeviceInfo and dTime unchanged.
                    if (dTime > File.GetLastWriteTime(sDefFilePathName).ToOADate())
                        goto FINISH;
                }

                // Index 0 of both rows holds "None" and an empty host, placed ahead of the file's
                // devices.
                lstDeviceName.Add("None");
                lstDeviceHost.Add("");

                string[] sContentArray = File.ReadAllLines(sDefFilePathName);
                string sHeaderPattern;
                // The result is used as a case-insensitive regular expression to skip the header
                // lines that match the "*LogicalDeviceName*" filter.
                sMsg = StringUtils.FilterToPattern("*LogicalDeviceName*", out sHeaderPattern);
                if (sMsg.Length > 0)
                    goto FINISH;

                string sLine;
                for (int i = 0; i < sContentArray.Length; i++)
                {
                    sLine = sContentArray[i];
                    sLine = sLine.Replace('\t', ' ');
                    sLine = sLine.Trim();
                    if (sLine.Length == 0 || Regex.IsMatch(sLine, sHeaderPattern, RegexOptions.IgnoreCase))
                        continue;

                    // Each data line gives the device name, host and type as its first three
                    // words.
                    sMsg = StringUtils.GetRemoveFirstWord(ref sLine, out sDeviceName);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    sLine = sLine.Trim();
                    sMsg = StringUtils.GetRemoveFirstWord(ref sLine, out sDeviceHost);
                    if (sMsg.Length > 0)
                        goto FINISH;
                    sMsg = StringUtils.GetRemoveFirstWord(ref sLine, out sDeviceType);
                    if (sMsg.Length > 0)
                        goto FINISH;

                    // Devices of type CIMIORTO, compared without regard to case, are left out;
                    // every other type is listed.
                    if (String.Compare(sDeviceType, "CIMIORTO", true) != 0)
                    {
                        lstDeviceName.Add(sDeviceName);
                        lstDeviceHost.Add(sDeviceHost);
                    }
                }

                dTime = DateTime.Now.ToOADate();
                arrDeviceInfo = new string[2, lstDeviceName.Count];
                for (int i = 0; i < lstDeviceName.Count; i++)
                {
                    arrDeviceInfo[0, i] = lstDeviceName[i];
                    arrDeviceInfo[1, i] = lstDeviceHost[i];
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            ArrayUtils.NullAStringList(ref lstDeviceName);
            ArrayUtils.NullAStringList(ref lstDeviceHost);

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Reports availability in sADSAIfo rather than in the message. When a check fails, that
        /// text says why, arrDataSources stays null and the message is empty. When process data is
        /// not installed, the method skips the helper checks and also leaves the array null.
        /// </summary>
        public static string GetAllADSADataSourcesFromLocalMachine(ref string sADSAIfo, out string[] arrDataSources)
        {
            string sMsg = "";
            arrDataSources = null;
            try
            {
                if (!PDUtils.IsADSAInstalled)
                {
                    sADSAIfo = "ADSA has not been installed.";
                    goto FINISH;
                }

                if (!PDUtils.IsPDInstalled())
                {
                    sADSAIfo = "Process Data has not been installed.";
                }
                else
                {
                    if (PDUtils.ProcessDataHelper == null)
                    {
                        sADSAIfo = "Process Data Helper is null.";
                        goto FINISH;
                    }
                    if (!PDUtils.ProcessDataHelper.HasDataSource)
                    {
                        sADSAIfo = "Process Data Source is empty.";
                        goto FINISH;
                    }
                    if (PDUtils.ProcessDataHelper.DataSourceNames != null)
                        arrDataSources = PDUtils.ProcessDataHelper.DataSourceNames.ToArray();
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Appends a timestamped entry only to a log file that already exists, so logging is
        /// switched on by creating the file. A missing file writes nothing and returns an empty
        /// message.
        /// </summary>
        public static string LogDebugInfo(string sPathName, string sMsg)
        {
            string sRetMsg = "";
            StreamWriter xWriter = null;
            try
            {
                //only log when the file already exists
                if (!File.Exists(sPathName))
                    goto FINISH;

                xWriter = new StreamWriter(sPathName, true);
                xWriter.Write("\r\n" + AOLTime.AOLTimeStamp() + "\r\n" + sMsg);
            }
            catch (Exception e)
            {
                sRetMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (xWriter != null)
            {
                // The writer is closed here, so the file is released after both success and
                // failure.
                xWriter.Close();
                xWriter = null;
            }

            if (sRetMsg.Length > 0)
                sRetMsg = sRetMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sRetMsg;
        }

        #endregion //'process, device and data source information'



        #region 'AOL, Plus, and OOMF installation dir related'
        /// <summary>
        /// Fills the three cached install folders for the given internal version, each only while
        /// it is still empty, by appending "xeq" to the root read from the registry. Any failure
        /// clears all four cached fields, the drive included, so the next call reads everything
        /// again instead of mixing old and new values.
        /// </summary>
        public static string GetAPAPROOMFXeqDir(string sAPlusInternalVersion)
        {
            string sMsg = "";
            try
            {
                //Plus root dir
                if (m_APXeqDir.Length == 0)
                {
                    sMsg = GetAPXeqDir(sAPlusInternalVersion);
                    if (sMsg.Length > 0)
                        goto FINISH;
                }

                //APrSystem root dir
                if (m_APrSystemXeqDir.Length == 0)
                {
                    sMsg = RegUtils.GetRegValue(RegUtils.GetKeyPathAPrSystemInternalVersionAPlus(sAPlusInternalVersion), "asptop", out m_APrSystemXeqDir);
                    if (sMsg.Length > 0)
                    {
                        sMsg = String.Format(Resources.FailedToGetAprSystemXeqDirectoryFromRegistry, sMsg);
                        goto FINISH;
                    }
                    m_APrSystemXeqDir = Path.Combine(m_APrSystemXeqDir, "xeq");
                }

                //OOMF root dir
                if (m_OOMFXeqDir.Length == 0)
                {
                    sMsg = RegUtils.GetRegValue(RegUtils.GetKeyPathOOMFInternalVersion(sAPlusInternalVersion), "OOMFTOP", out m_OOMFXeqDir);
                    if (sMsg.Length > 0)
                    {
                        sMsg = String.Format(Resources.FailedToGetOOMFXeqDirectoryFromRegistry, sMsg);
                        goto FINISH;
                    }
                    m_OOMFXeqDir = Path.Combine(m_OOMFXeqDir, "xeq");
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
            {
                m_APrSystemXeqDir = "";
                m_APXeqDir = "";
                m_APXeqDrive = "";
                m_OOMFXeqDir = "";
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }


        /// <summary>
        /// Reads the root for the given version, appends "xeq" and keeps the drive root as well.
        /// For example, "D:\Root" gives "D:\Root\xeq" and the drive "D:\".
        /// </summary>
        public static string GetAPXeqDir(string sAPlusInternalVersion)
        {
            string sMsg = "";
            try
            {
                //Plus root dir
                if (m_APXeqDir.Length == 0)
                {
                    sMsg = RegUtils.GetRegValue(RegUtils.GetKeyPathAspenPlusInternalVersionAPlus(sAPlusInternalVersion), "asptop", out m_APXeqDir);
                    if (sMsg.Length > 0)
                    {
                        sMsg = String.Format(Resources.FailedToGetAspenPlusXeqDirectoryFromRegistry, sMsg);
                        goto FINISH;
                    }
                    m_APXeqDir = Path.Combine(m_APXeqDir, "xeq");
                    m_APXeqDrive = Path.GetPathRoot(m_APXeqDir);
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        #endregion


        //ADMViewer app-browser sharing 
        public static string SaveAppSettings(string sClientLayoutFilePathName, string sFilecontent)
        {
            // An empty path or empty content does nothing and returns an empty message. Otherwise
            // any existing file is deleted first, and the content is written through
            // FileFolderUtils.PutFileContent.
            string sMsg = "";

            try
            {
                if (String.IsNullOrEmpty(sClientLayoutFilePathName))
                    goto FINISH;

                if (String.IsNullOrEmpty(sFilecontent))
                    goto FINISH;

                if (File.Exists(sClientLayoutFilePathName))
                {
                    File.Delete(sClientLayoutFilePathName);
                }

                sMsg = FileFolderUtils.PutFileContent(sClientLayoutFilePathName, sFilecontent);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Concatenates the input files, in array order, into sNameOut, which is created or
        /// truncated first; inputs of 3 and 2 bytes give 5 bytes. If an input cannot be opened or
        /// read, the error is written to the console and that file is skipped. The bytes copied
        /// from it before the failure stay in the output, and the method still returns an empty
        /// message.
        /// </summary>
        public static string MergeFile(string[] sNamesIn, string sNameOut)
        {
            string sMsg = "";
            try
            {
                //...open output file & translate each input file to output file.
                int tempByte;
                int nFiles = sNamesIn.Length;

                FileStream[] arrFileStreams = new FileStream[nFiles];
                using (FileStream fsOutput = new FileStream(sNameOut, FileMode.Create))
                {
                    for (int i = 0; i < nFiles; i++)
                    {
                        try
                        {
                            arrFileStreams[i] = new FileStream(sNamesIn[i], FileMode.Open);
                            while ((tempByte = arrFileStreams[i].ReadByte()) != -1)
                                fsOutput.WriteByte((byte)tempByte);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                        finally
                        {
                            // Each input stream is closed in finally, whether or not its copy
                            // succeeded.
                            if (arrFileStreams[i] != null)
                                arrFileStreams[i].Close();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        #region 'process user name '

        /// <summary>
        ///  get user name from PID
        /// </summary>
        /// <param name="iPID"></param>
        /// <param name="sProcessUserName"></param>
        /// <returns></returns>
        public static string GetProcessUserName(int iPID, out string sProcessUserName)
        {
            // Passes true, so a failed WMI lookup gives "Unknown" instead of an empty name. bFound
            // is not passed back to the caller.
            string sMsg = "";
            sProcessUserName = string.Empty;
            bool bFound = false;
            try
            {
                sMsg = GetProcessUserName(iPID, true, out sProcessUserName, out bFound);
                if (sMsg != "")
                    goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            FINISH:
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }

        /// <summary>
        /// Queries WMI Win32_Process for the PID, calls GetOwner on the first match and takes its
        /// User value. Zero matches leave the name empty and bFound false. Any WMI error is
        /// swallowed, and the name becomes "Unknown" when bSetToUnknownIfNotFound is set, so this
        /// method returns a message only for errors outside that inner block.
        /// </summary>
        public static string GetProcessUserName(int iPID, bool bSetToUnknownIfNotFound, out string sProcessUserName, out bool bFound)
        {
            string sMsg = "";
            bFound = false;
            sProcessUserName = string.Empty;
            try
            {
                try
                {
                    ManagementObjectSearcher query = new ManagementObjectSearcher("Select * from Win32_Process WHERE processID=" + iPID);
                    foreach (ManagementObject o in query.Get())
                    {
                        //'possible users
                        ManagementBaseObject obj = null;
                        ManagementBaseObject outParams = null;
                        obj = o.GetMethodParameters("GetOwner");
                        outParams = o.InvokeMethod("GetOwner", obj, null);
                        sProcessUserName = outParams["User"].ToString();
                        bFound = true;
                        break; //get the first one
                    }
                }
                catch
                {
                    if (bSetToUnknownIfNotFound)
                        sProcessUserName = "Unknown";
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMsg;
        }


        #endregion // 'process user name '


        
        #region 'process ended by user'

        /// <summary>
        /// Polls every 250 ms, for up to 100 polls or about 25 seconds, until no process with the
        /// given name has iPID. bEndedByItself becomes true as soon as the process is gone and
        /// stays false on timeout. fTimeWaited counts only the polls completed before the one that
        /// found it gone: gone at the third poll gives 2 * 0.25 = 0.5 s, and a timeout gives 25.0.
        /// </summary>
        public static string WaitForProcessToEnd(string sExeNameWOExt, int iPID, out bool bEndedByItself, out float fTimeWaited)
        {
            string sMsg = "";
            Process[] ps;
            int iTimeInQuarterSecond = 100;  //25 seconds
            int iWaitTime = 0;
            bEndedByItself = false;
            fTimeWaited = 0.0f;

            try
            {
                // A PID of 0 is treated as already ended, with no waiting.
                if (iPID == 0)
                {
                    bEndedByItself = true;
                    goto FINISH;
                }

                do
                {
                    System.Threading.Thread.Sleep(250); 

                    ps = Process.GetProcessesByName(sExeNameWOExt);
                    if (ps == null)
                    {
                        bEndedByItself = true;
                        goto FINISH;
                    }
                    if (ps.Length == 0)
                    {
                        bEndedByItself = true;
                        goto FINISH;
                    }

                    Process p = null;
                    for (int i = 0; i < ps.Length; ++i)
                    {
                        if (ps[i].Id == iPID)
                        {
                            p = ps[i];
                            break;
                        }
                    }

                    if (p == null)
                    {
                        bEndedByItself = true;
                        goto FINISH;
                    }

                    iWaitTime++;
                } while (iWaitTime < iTimeInQuarterSecond);

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            fTimeWaited = (float)(0.25 * iWaitTime); //sec
            if (sMsg != "")
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        #endregion // 'process ended by user'

        #region 'get AP, AM, BKP-Base AspenModeler Model's associate process name'

        /// <summary>
        /// Maps a model type to the process name to look for. For the first three types, the run
        /// type chooses FileNames.APCONSVR when it is EO and FileNames.ASPENPLUS otherwise. An
        /// unknown type returns a message and leaves sProcessName empty.
        /// </summary>
        public static string GetModelProcessName(ModelTypeEnum iModelType, APlusRunType iAPlusRunType, out string sProcessName)
        {
            string sMsg = "";
            sProcessName = "";
            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        if (iAPlusRunType == APlusRunType.EO)
                        {
                            sProcessName = FileNames.APCONSVR;
                        }
                        else
                        {
                            sProcessName = FileNames.ASPENPLUS;
                        }   
                        break;
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        sProcessName = FileNames.ASPENHYSYS;
                        break;
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        sProcessName = FileNames.ASPENMODELER;
                        break;
                    //EDR support
                    case ModelTypeEnum.EDR:
                        sProcessName = FileNames.ASPENEDR;
                        break;
                    default:
                        sMsg = String.Format(Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                        break;
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Maps a model type to the simulator's display name. It handles the same set of types as
        /// GetModelProcessName, so the two switches need to be extended together; any other type
        /// returns a message and an empty name.
        /// </summary>
        public static string GetSimulatorName(ModelTypeEnum iModelType, out string sSimulatorName)
        {
            string sMsg = "";
            sSimulatorName = "";
            try
            {
                switch (iModelType)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        sSimulatorName = "Aspen Plus";
                        break;
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        sSimulatorName = "Aspen HYSYS";
                        break;
                    //--------Support Utilities Base Module
                    case ModelTypeEnum.AUF:
                        sSimulatorName = "Aspen Utilities Planner";
                        break;
                    case ModelTypeEnum.ACMF:
                        sSimulatorName = "Aspen Custom Modeler";
                        break;
                    case ModelTypeEnum.AMRF:
                        sSimulatorName = "Aspen Model Runner";
                        break;
                    case ModelTypeEnum.DYNF:
                        sSimulatorName = "Aspen Plus Dynamics";
                        break;
                    //EDR Support
                    case ModelTypeEnum.EDR:
                        sSimulatorName = "Aspen Exchanger Design and Rating";
                        break;
                    default:
                        sMsg = String.Format(Resources.UnexpectedModelTypeEncountered, iModelType.ToString());
                        break;
                }



            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }
        #endregion //'get AP, AM, BKP-Base AspenModeler Model's associate process name'

        #region 'win32 command buffer'

        /// <summary>
        /// Waits for the program to finish and runs it in the current working directory.
        /// </summary>
        public static string ExecuteFile(string sFilename, string sArguments, out string sOutput)
        {
            return ExecuteFile(sFilename, sArguments, null, true, out sOutput);
        }

        /// <summary>
        /// Runs a program without a window. When waiting, it returns standard output in sOutput and
        /// treats any text on standard error as failure, even if the exit code is zero. When not
        /// waiting, sOutput is always empty and the redirected pipes are drained and discarded.
        /// </summary>
        public static string ExecuteFile(string sFilename, string sArguments, string workingDir, bool bWaitForExit, out string sOutput)
        {
            string sMsg = "";
            sOutput = "";

            try
            {
                Process p = new Process();

                p.StartInfo.FileName = sFilename;
                p.StartInfo.Arguments = sArguments;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                // An empty working directory leaves StartInfo at its default, which with
                // UseShellExecute set to false means the caller's current directory.
                if (!string.IsNullOrEmpty(workingDir))
                {
                    p.StartInfo.WorkingDirectory = workingDir;
                }
                p.Start();

                if (bWaitForExit)
                {
                    // Standard output is read to the end before WaitForExit, so the program cannot
                    // block on a full output pipe.
                    sOutput = p.StandardOutput.ReadToEnd();
                    sMsg = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                }
                else
                {
                    p.BeginOutputReadLine();
                    p.BeginErrorReadLine();
                }


            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();


            return sMsg;
        }

        #endregion // 'win32 command buffer'

        #region 'client title'

        /// <summary>
        /// Returns the title text itself, not a message. The project and server name are placed
        /// into the localized On format, followed by " - " and ProductFullNamePrettyEditionWithA1.
        /// On failure the result is an empty string.
        /// </summary>
        public static string GetAOlClientTitle(string sProjectName, string sServerName)
        {
            string sMsg = string.Empty;
            string sTitle = string.Empty;
            try
            {
                sTitle = String.Format(Resources.On, sProjectName, sServerName) + " - " + ProductFullNamePrettyEditionWithA1;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sTitle;
        }

        #endregion // 'client title'

        #region '--process private memory size'

        /// <summary>
        /// get the private memory size of a given process using the given process id
        /// </summary>
        /// <param name="sExeNameWOExt"></param>
        /// <param name="iPID"></param>
        /// <param name="dPrivateMemInKB"></param>
        /// <param name="dWorkingSetInKB"></param>
        /// <returns></returns>
        public static string GetExecutablePrivateMemSize(string sExeNameWOExt, int iPID, out double dPrivateMemInKB, out double dWorkingSetInKB)
        {
            // The byte counts are divided by 1024 as 64-bit integers before being stored as
            // double, so fractions are dropped: 1536 bytes give 1, not 1.5. If the PID belongs to
            // a process with a different name, a message is returned and both values stay zero.
            string sMsg = "";
            dPrivateMemInKB = 0;
            dWorkingSetInKB = 0;
            try
            {
                Process theProcess = null;
                theProcess = Process.GetProcessById(iPID);

                if (theProcess == null)
                {
                    sMsg = String.Format(Resources.FailedToGetProcessObjectForGivenProcessID, iPID.ToString());
                    goto FINISH;
                }

                if (String.Equals(theProcess.ProcessName, sExeNameWOExt, StringComparison.InvariantCultureIgnoreCase))
                {
                    dPrivateMemInKB = theProcess.PrivateMemorySize64 / 1024;
                    dWorkingSetInKB = theProcess.WorkingSet64 / 1024;
                }
                else
                {
                    sMsg = String.Format(Resources.ProcessNameAndProcessIDDoNotMatch, sExeNameWOExt, iPID.ToString());
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        #endregion //

        #region '   UID of current process'

        public static string GetUIDOfCurrentProcess(out string sUID)
        {
            string sMsg = "";
            sUID = "";

            try
            {
                string sThisCurrentUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Trim();
                if (String.IsNullOrWhiteSpace(sThisCurrentUser))
                {
                    sMsg = Resources.RetrievedUserNameIsBlank;
                    goto FINISH;
                }
                // This ensures that we have only the user value, and not the domain or other pathing.
                int iLocation = sThisCurrentUser.LastIndexOf(Path.DirectorySeparatorChar);
                if (iLocation < 0)
                    sUID = sThisCurrentUser;
                else
                    sUID = sThisCurrentUser.Substring(iLocation + 1);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        #endregion // '   UID of current process'

        #region ' solution status text'

        /// <summary>
        /// Builds display text for a status signal. Only SigApoStatus is handled, using the value
        /// truncated to a short. Codes 7, 32 and 31 use the case 1 text; 10, 34 and 33 the case 2
        /// text; 14, 36 and 35 the case 3 text. Any other code from -4 to 40 reads gApoStTxt at
        /// code + 4, so -4 reads entry 0 and 40 reads entry 44. Other signal names and out-of-range
        /// codes return the asterisk filler; ostat is always 0.
        /// </summary>
        public static string ApoSigTxt(string SigName, float rVal, out string sVal, out int ostat)
        {
            string sMsg = "";

            short i;
            string sAPData1_Text = "";
            string sAPData2_Text = "";
            string sWork;
            sVal = "";
            ostat = 0;

            sWork = "*****************************************************"; //'Filler

            try
            {
                if (SigName.Equals("SigApoStatus", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The cast truncates toward zero, so 7.9 gives 7 and -0.5 gives 0.
                    i = (short)rVal;
                    if (i >= -4 && i <= 40)
                    {
                        if (i == 7)
                        {
                            sAPData1_Text = GetCaseText(1);
                            sWork = String.Format(Resources.SolvingCase1, sAPData1_Text);
                        }
                        else if (i == 32)
                        {
                            sAPData1_Text = GetCaseText(1);
                            sWork = String.Format(Resources.Case1Aborted, sAPData1_Text);
                        }
                        else if (i == 31)
                        {
                            sAPData1_Text = GetCaseText(1);
                            sWork = String.Format(Resources.Case1DidNotSolve, sAPData1_Text);
                        }
                        else if (i == 10)
                        {
                            sAPData2_Text = GetCaseText(2);
                            sWork = String.Format(Resources.SolvingCase2, sAPData2_Text);
                        }
                        else if (i == 34)
                        {
                            sAPData2_Text = GetCaseText(2);
                            sWork = String.Format(Resources.Case2AbortedCase2Aborted, sAPData2_Text);
                        }
                        else if (i == 33)
                        {
                            sAPData2_Text = GetCaseText(2);
                            sWork = String.Format(Resources.Case2DidNotSolve, sAPData2_Text);
                        }
                        else if (i == 14)
                        {
                            sAPData2_Text = GetCaseText(3); //'case 3 runs the 2nd case
                            sWork = String.Format(Resources.SolvingFullCase, sAPData2_Text);
                        }
                        else if (i == 36)
                        {
                            sAPData2_Text = GetCaseText(3);
                            sWork = String.Format(Resources.FullCaseAborted, sAPData2_Text);
                        }
                        else if (i == 35)
                        {
                            sAPData2_Text = GetCaseText(3);
                            sWork = String.Format(Resources.FullCaseDidNoSolve, sAPData2_Text);
                        }
                        else
                        {
                            sWork = AOLConstants.gApoStTxt[i + 4];
                        }
                    }
                }

                sVal = sWork;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sMsg.Length > 0)
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            return sMsg;
        }

        /// <summary>
        /// Returns the solution mode text for case 1, 2 or 3, not a message, and a failure while
        /// parsing gives an empty string. Case 3 always formats mode 3 with convergence index 1 and
        /// returns at once. For HSC and HSCZ, a plain number such as "2" is formatted directly, and
        /// "A:1|B:2" becomes "A:&lt;text for 1&gt;|B:&lt;text for 2&gt;". Model types in neither
        /// list, such as DYNF and EDR, give an empty string.
        /// </summary>
        private static string GetCaseText(short iCase)
        {
            string sMsg = "";
            string rstr = "";

            try
            {
                short i;
                string s;
                string sSolModeRet;

                short iSolutionModeRun;
                string sSolutionModeHEO;
                ModelTypeEnum iModelType = (ModelTypeEnum)AppUtils.m_EOModelType;
                if (iCase == 1)
                {
                    iSolutionModeRun = AppUtils.m_Case1_Solution_Mode;
                    // i is the convergence index passed to GetSolModeStr: 0 for case 1, and 1 for
                    // case 2 and case 3.
                    i = (short)0;
                    sSolutionModeHEO = AppUtils.m_HEOCase1_Solution_Mode;
                }
                else if (iCase == 2)
                {
                    iSolutionModeRun = AppUtils.m_Case2_Solution_Mode;
                    i = (short)1;
                    sSolutionModeHEO = AppUtils.m_HEOCase2_Solution_Mode;
                }
                else
                {
                    //'this case only happens to Aspen plus. for the 2nd case. the 1st type must be plus
                    iSolutionModeRun = 3;
                    i = (short)1; //'This is because Case 3 is a case where case 2 runs so we have to use 2 convergence RT = 1
                    sSolutionModeHEO = AppUtils.m_HEOCase2_Solution_Mode;

                    FileFolderUtils.GetSolModeStr(iSolutionModeRun, i, out rstr, out s);
                    goto FINISH;
                }

                //note HSC also returns SolutionMode in the format of "SubflowsheetName:SolutionModeFactor..."
                if (iModelType == ModelTypeEnum.BKP || iModelType == ModelTypeEnum.APW || iModelType == ModelTypeEnum.APWZ || iModelType == ModelTypeEnum.AUF || iModelType == ModelTypeEnum.ACMF || iModelType == ModelTypeEnum.AMRF)
                {
                    FileFolderUtils.GetSolModeStr(iSolutionModeRun, i, out rstr, out s);
                }
                else if (iModelType == ModelTypeEnum.HSC || iModelType == ModelTypeEnum.HSCZ)
                {
                    if (String.IsNullOrWhiteSpace(sSolutionModeHEO))
                    {
                        sMsg = Resources.BlankSolutionModeSpecificationEncountered;
                        goto FINISH;
                    }

                    // Without a "|", the whole text must be a plain number. A lone "Name:1" pair
                    // fails Int16.TryParse and returns an empty string.
                    if (sSolutionModeHEO.IndexOf('|') < 0)   //H:1 is never allowed
                    {
                        if (!Int16.TryParse(sSolutionModeHEO, out iSolutionModeRun))
                        {
                            sMsg = String.Format(Resources.FailedToParseSolutionModelSpecificationIntoAnInteger, sSolutionModeHEO);
                            goto FINISH;
                        }

                        FileFolderUtils.GetSolModeStr(iSolutionModeRun, i, out rstr, out s);
                    }
                    else
                    {
                        string[] arrStr = sSolutionModeHEO.Trim().Split(AOLConstants.CharArrayVerticalBar);
                        string[] arrStr2;
                        List<string> lst = new List<string>();
                        for (int j = 0; j < arrStr.Length; ++j)
                        {
                            //Subflowsheet:Mode...Convergence (index base 2)
                            arrStr2 = arrStr[j].Trim().Split(AOLConstants.CharArrayColon); //Subflowsheet:Mode...Convergence
                            // Each part must split into exactly two pieces at ":", so a part such
                            // as "A:1:2" or "A" stops the whole parse.
                            if (arrStr2.Length != 2)
                            {
                                sMsg = String.Format(Resources.IncorrectSolutionModeSpecificationEncountneredExpectHYSYSEOSubflowsheetNameAndAnIntegerFoBBB, arrStr[j].Trim());
                                goto FINISH;
                            }
                            sSolutionModeHEO = arrStr2[0].Trim(); //Subflowsheet
                            if (!Int16.TryParse(arrStr2[1].Trim(), out iSolutionModeRun))
                            {
                                sMsg = String.Format(Resources.FailedToParseSolutionModelSpecificationForHYSYSEOSubflowsheetIntoAnInteger, arrStr2[1].Trim(), sSolutionModeHEO);
                                goto FINISH;
                            }

                            FileFolderUtils.GetSolModeStr(iSolutionModeRun, i, out sSolModeRet, out s);
                            lst.Add(sSolutionModeHEO + AOLConstants.StringColon + sSolModeRet);
                        }  //for (int j = 0; j < arrStr.Length; ++j)

                        if (lst.Count > 0)
                            rstr = String.Join(AOLConstants.StringVerticalBar, lst);
                    }
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return rstr;
        }

        #endregion  // 'solution status text'

        #region '--get process id by exe name and argument'

        /// <summary>
        /// gets the porcess IDs using the given exe name (with extension) and the exe's argument
        /// </summary>
        /// <param name="sExeNameWithExt"></param>
        /// <param name="sArgument"></param>
        /// <param name="lstPID"></param>
        /// <returns></returns>
        public static string GetProcessIDByExeNameAndArgument(string sExeNameWithExt, string sArgument, out List<int> lstPID)
        {
            string sMsg = "";
            lstPID = new List<int>();

            try
            {
                ////'get process id from handle

                int i;
                string sPID;
                string sCommandLineBuffer;
                // iLen is the exe name length. The first iLen characters of a matching command
                // line are dropped without being checked, so the match assumes the command line
                // begins with the bare exe name.
                int iLen = sExeNameWithExt.Length;

                ManagementClass mngmtClass = new ManagementClass("Win32_Process");
                foreach (ManagementObject theobj in mngmtClass.GetInstances())
                {
                    //'Name=CommandLine, HANDLE=PID, we have to get the handle, 
                    //'which represents the process id
                    if (String.Compare(theobj["Name"].ToString(), sExeNameWithExt, true) == 0)
                    {
                        // Processes that WMI cannot read the command line for return null here.
                        // Such a null is read as empty, so that process does not match.
                        sCommandLineBuffer = Convert.ToString(theobj["CommandLine"]).ToUpper();
                        // For the name "x.exe" and the command line "x.exe -run", the upper-cased
                        // text "X.EXE -RUN" loses its first 5 characters and is trimmed to "-RUN",
                        // which equals "-run" ignoring case. A command line no longer than the
                        // name never matches.
                        if (sCommandLineBuffer.Length > iLen)
                        {
                            sCommandLineBuffer = sCommandLineBuffer.Substring(iLen).Trim();
                            if (String.Compare(sArgument, sCommandLineBuffer, true) == 0)
                            {
                                // The Handle property of Win32_Process holds the process id as
                                // text, so it is parsed to an int. A single unparsable value ends
                                // the whole search with a message.
                                sPID = theobj["Handle"].ToString();
                                if (!Int32.TryParse(sPID, out i))
                                {
                                    sMsg = String.Format(Resources.FailedToParseValueIntoAnInteger, sPID);
                                    goto FINISH;
                                }
                                lstPID.Add(i);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }

        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sMsg;
        }

        #endregion //'--get process id by exe name and argument'

        #region 'call stack'
        /// <summary>
        /// Lists method names one per line, starting with the caller of GetCallStack and moving
        /// outward, most recent call first. Frame 0, which is GetCallStack itself, is skipped.
        /// </summary>
        public static string GetCallStack(out string sCallStack)
        {
            string sMsg = "";
            sCallStack = "";
            try
            {
                StackFrame[] sFrames = new StackTrace().GetFrames();
                List<string> lstOut = new List<string>();
                for (int i = 1; i < sFrames.Length; i++)
                {
                    lstOut.Add(sFrames[i].GetMethod().Name);
                }
                sCallStack = String.Join("\r\n", lstOut);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        #endregion //'call stack'

        #region 'RegUtils'
        /// <summary>
        /// Gets the version data for the file at RegUtils.AtProcessDataDLLPathName without loading
        /// it.
        /// </summary>
        public static string GetAtProcessDataDLLVersionInfo(out FileVersionInfo xFileVersionInfo)
        {
            string sMsg = "";
            xFileVersionInfo = null;

            try
            {
                sMsg = GetAssemblyVersionInfoWOLoading(RegUtils.AtProcessDataDLLPathName, out xFileVersionInfo);
                if (sMsg != "") goto FINISH;
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// FileVersionInfo reads the version resource straight from the file, so the assembly is
        /// not loaded into the process. A missing file returns a message and leaves the result
        /// null.
        /// </summary>
        public static string GetAssemblyVersionInfoWOLoading(string sFilePathName, out FileVersionInfo xFileVersionInfo)
        {
            string sMsg = "";
            xFileVersionInfo = null;

            try
            {
                if (!File.Exists(sFilePathName))
                {
                    sMsg = String.Format(Resources.FileDoesNotExist, sFilePathName);
                    goto FINISH;
                }

                xFileVersionInfo = FileVersionInfo.GetVersionInfo(sFilePathName);
            }
            catch (Exception e)
            {
                sMsg = e.Message + "\r\n" + e.StackTrace;
            }
        FINISH:
            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
        #endregion // 'RegUtils'
    }
}
