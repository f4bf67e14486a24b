using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace WelraRel
{
    /// <summary>
    /// A location for functions which apply to registry.
    /// <para>This is a non-graphical utility. </para>
    /// </summary>
    public class RegUtils
    {
        /// <summary> Registry value name ASPENROOT64 </summary>
        public const string RegValueName_ASPENROOT64 = "ASPENROOT64";
        /// <summary> Registry value name AOLSysWorkDir </summary>
        public const string RegValueName_AOLSysWorkDir = "AOLSysWorkDir";
        /// <summary> Registry value name AOLProjWorkDir </summary>
        public const string RegValueName_AOLProjWorkDir = "AOLProjWorkDir";
        /// <summary> Registry value name HtmlHelpRoot </summary>
        public const string RegValueName_HtmlHelpRoot = "HtmlHelpRoot";
        /// <summary> Registry value name AspenPlusRTOLicenseOption </summary>
        public const string RegValueName_AspenPlusRTOLicenseOption = "AspenPlusRTOLicenseOption";
        /// <summary> Registry value name LanguageForServerMessages </summary>
        public const string RegValueName_LanguageForServerMessages = "LanguageForServerMessages";

        /// <summary>
        /// Internal Function to compute the registry key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathBelneLia()
        {
            // The path is built on first use and cached in a static field. An empty string is the
            // "not yet built" marker. On Windows the result is "SOFTWARE\BelneLia", relative to
            // whatever hive the caller opens.
            if (m_KeyPathBelneLia.Length == 0)
            {
                m_KeyPathBelneLia = Path.Combine("SOFTWARE", "BelneLia");
            }
            return m_KeyPathBelneLia;
        }


        /// <summary>
        /// Internal Function to compute the registry key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia\CIM-IO"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathCIMIO()
        {
            if (m_KeyPathCIMIO.Length == 0)
            {
                // Example: "SOFTWARE\BelneLia\CIM-IO".
                m_KeyPathCIMIO = Path.Combine(GetKeyPathBelneLia(),
                    "CIM-IO");
            }
            return m_KeyPathCIMIO;
        }


        /// <summary>
        /// Internal function to compute the registry key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\
        /// Aspen OnLine"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathAspenOnLine()
        {
            if (m_KeyPathAspenOnLine.Length == 0)
            {
                // The key name is whatever AppUtils.ProductName returns when this is first called.
                // Later changes to it are not reflected.
                m_KeyPathAspenOnLine = Path.Combine(GetKeyPathBelneLia(),
                    AppUtils.ProductName);
            }

            return m_KeyPathAspenOnLine;
        }


        /// <summary>
        /// Internal function to compute the registry key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\
        /// Aspen OnLine\9.1.0.XXX"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathAspenOnLineInternalVersion()
        {
            if (m_KeyPathAspenOnLineInternalVersion.Length == 0)
            {
                // Example: if InternalVersion is "V", the path is
                // "SOFTWARE\BelneLia\<ProductName>\V". This is the key that holds the
                // AspenPlusRTOLicenseOption value.
                m_KeyPathAspenOnLineInternalVersion = Path.Combine(GetKeyPathAspenOnLine(),
                    VersionHelper.InternalVersion);
            }
            return m_KeyPathAspenOnLineInternalVersion;
        }


        /// <summary>
        /// Internal function to compute the registry key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\
        /// Aspen OnLine\CurVer"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathAspenOnLineCurVer()
        {
            if (m_KeyPathAspenOnLineCurVer.Length == 0)
            {
                // Example: "SOFTWARE\BelneLia\<ProductName>\CurVer".
                m_KeyPathAspenOnLineCurVer = Path.Combine(GetKeyPathAspenOnLine(), "CurVer");
            }
            return m_KeyPathAspenOnLineCurVer;
        }


        /// <summary>
        /// Internal function which computes the registry key name, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 32.0\aplus"
        /// </summary>
        /// <param name="sAPlusInternalVersion">A string of Aspen Plus version, i.e. "36.0".</param>
        /// <returns>The registry key, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 32.0\aplus"</returns>
        public static string GetKeyPathAspenPlusInternalVersionAPlus(string sAPlusInternalVersion)
        {
            // Example: a version of "36.0" gives "SOFTWARE\BelneLia\Aspen Plus\36.0\aplus".
            string sKeyPath = Path.Combine(GetKeyPathBelneLia(), "Aspen Plus",
                sAPlusInternalVersion, "aplus");
            m_KeyPathAspenPlusInternalVersionAPlus = sKeyPath;
            return sKeyPath;
        }


        /// <summary>
        /// Internal function which computes the registry key name, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 32.0\mm"
        /// </summary>
        /// <param name="sAPlusInternalVersion">A string of Aspen Plus version, i.e. "36.0".
        /// For use by external users, this version can be retrieved from the first 2 place
        /// of OnLineVersion string.</param>
        /// <returns>The registry key, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 32.0\mm"</returns>
        public static string GetKeyPathAspenPlusInternalVersionMM(string sAPlusInternalVersion)
        {
            // Example: a version of "36.0" gives "SOFTWARE\BelneLia\Aspen Plus\36.0\mm".
            string sKeyPath = Path.Combine(GetKeyPathBelneLia(), "Aspen Plus",
                sAPlusInternalVersion, "mm");
            m_KeyPathAspenPlusInternalVersionMM = sKeyPath;
            return sKeyPath;
        }


        /// <summary>
        /// To compute the registry key name for Aspen Exchanger Design and Rating.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia\Aspen Exchanger Design and Rating\12.1"
        /// </summary>
        /// <returns>The registry key, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Exchanger Design and Rating\
        /// 12.1"</returns>
        public static string GetKeyPathAspenEDRInternalVersion()
        {
            // IsNullOrEmpty is used as the not-yet-built test. Path.Combine never returns null
            // here, so it has the same effect as the Length checks elsewhere.
            if (string.IsNullOrEmpty(m_KeyPathAspenEDRInternalVersion))
            {
                // The version part is this product's InternalVersion, not a version of the
                // exchanger product passed in.
                m_KeyPathAspenEDRInternalVersion = Path.Combine(GetKeyPathBelneLia(),
                    "Aspen Exchanger Design and Rating",VersionHelper.InternalVersion);
            }
            return m_KeyPathAspenEDRInternalVersion;
        }



        public static string HYSYS_SimulationCase_NewInstance_VNN_N_CLSID
        {
            get
            {
                string sErr = "";
                try
                {
                    // if the CLSID has not been retrieved from the registry, retrieve it here
                    if (string.IsNullOrEmpty(m_HYSYS_SimulationCase_NewInstance_VNN_N_CLSID))
                    {
                        // The ProgID ends with VersionHelper.ExternalVersion, and only the default
                        // (64-bit on a 64-bit process) view is searched. A non-empty result is
                        // cached in the static field, so the registry is read once per process.
                        sErr = GetCLSIDByProgID("HYSYS.SimulationCase.NewInstance." + 
                            VersionHelper.ExternalVersion, true, out m_HYSYS_SimulationCase_NewInstance_VNN_N_CLSID);
                        if (sErr != "")
                        {
                            // On failure nothing is cached, so the next access tries the registry
                            // again.
                            goto EndRoutine;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    sErr = ex.Message + "\r\n" + ex.StackTrace;
                }
                EndRoutine:
                if (sErr != "")
                {
                    // Every error path appends "Routine=Class.Signature". As nested calls return,
                    // the text grows into a chain from the innermost method outward.
                    sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    // Unlike the methods returning error strings, this property reports failure by
                    // throwing, with the routine name appended to the message.
                    throw new Exception(sErr);
                }
                return m_HYSYS_SimulationCase_NewInstance_VNN_N_CLSID;
            }
        }


        /// <summary>
        /// Function which computes the registry key name, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\APrSystem\
        /// 32.0\aplus"
        /// </summary>
        /// <param name="sAPlusInternalVersion">A string of Aspen Plus version, i.e. "36.0".
        /// For use by external users, this version can be retrieved from the first 2 place
        /// of OnLineVersion string.</param>
        /// <returns>The registry key, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\APrSystem\
        /// 32.0\aplus"</returns>
        public static string GetKeyPathAPrSystemInternalVersionAPlus(string sAPlusInternalVersion)
        {
            // Example: a version of "36.0" gives "SOFTWARE\BelneLia\APrSystem\36.0\aplus".
            string sKeyPath =
                Path.Combine(GetKeyPathBelneLia(), "APrSystem",
                sAPlusInternalVersion, "aplus");
            m_KeyPathAPrSystemInternalVersionAPlus = sKeyPath;
            return sKeyPath;
        }


        /// <summary>
        /// Internal function to compute the registery key name string, i.e. "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\
        /// OOMF\37.0"
        /// Every register key which is presented in this class is a leaf located under the value to which this function evaluates.
        /// </summary>
        /// <param name="sAPlusInternalVersion">A string of Aspen Plus version, i.e. "36.0".
        /// For use by external users, this version can be retrieved from the first 2 place
        /// of OnLineVersion string.</param>
        /// <returns>A constant string to be used as the base for composing full names of registry keys
        /// and registry value names. </returns>
        public static string GetKeyPathOOMFInternalVersion(string sAPlusInternalVersion)
        {
            // The last part is not sAPlusInternalVersion itself. It is the value
            // VersionHelper.GetOOMFInternalVersion derives from it.
            string sKeyPath = Path.Combine(GetKeyPathBelneLia(), "OOMF",
                VersionHelper.GetOOMFInternalVersion(sAPlusInternalVersion));
            m_KeyPathOOMFInternalVersion = sKeyPath;
            return sKeyPath;
        }


        /// <summary>
        /// To compute the registry key name for the Setup key.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia\Setup"
        /// </summary>
        /// <returns>The registry key, i.e.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Setup"
        /// </returns>
        public static string GetKeyPathBelneLiaSetup()
        {
            if (m_KeyPathBelneLiaSetup.Length == 0)
            {
                // Example: "SOFTWARE\BelneLia\Setup". GetAtProcessDataDLLPathName and
                // GetProcessDataClientFileName build the same path directly.
                m_KeyPathBelneLiaSetup =
                    Path.Combine(GetKeyPathBelneLia(), "Setup");
            }
            return m_KeyPathBelneLiaSetup;
        }


        /// <summary> Function to get the data of a specified value, under
        /// a specified registry key.
        /// <para>An empty string will be returned in case fail. </para>
        /// </summary>
        /// <param name="rgkTop">The top-level registry key </param>
        /// <param name="sPath">The path of the key.
        /// <para>For example, "SOFTWARE\BelneLia\AspenOnLine", here
        /// the top-level key should be HKEY_LOCAL_MACHINE </para></param>
        /// <param name="regValueName">The name the value whose data is to be returned. </param>
        /// <param name="regValueValue">Returns the value of the data of the named value. </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string GetRegValue(RegistryKey rgkTop, string sPath, string regValueName, out string regValueValue)
        {
            string sErr = "";
            object vTemp;
            RegistryKey rgkResult = null;   // a temporary variable to hold the returned value from OpenSubKey(),
                                            // which could be null instead  of an object of RegistryKey.
            regValueValue = "";
            try
            {
                // retrieve the result from opening the registry key.
                rgkResult = rgkTop.OpenSubKey(sPath, false);
                // if the result is null, go to null result section to assign an error string;
                if (rgkResult == null)
                {
                    sErr =
                        string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, rgkTop.Name);
                    goto EndRoutine;
                }

                // An object of RegistryKey is created succesfully, now get the version info.
                vTemp = rgkResult.GetValue(regValueName);
                if (vTemp == null)
                {
                    sErr = string.Format(AOLLocalization.Properties.Resources.RetrievedValueDataForRegistryValueOfKeyUnderIsNull,
                        regValueName, sPath, rgkTop.Name);
                    goto EndRoutine;
                }
                // Now the data has been retrieved, convert to string
                regValueValue = vTemp.ToString();
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (rgkResult != null)
            {
                // The sub-key handle is closed on every path that opened it, including error and
                // goto exits. rgkTop itself stays open for the caller.
                rgkResult.Close();
                rgkResult = null;
            }
            if (sErr != "")
            {
                // The suffix is added only when there is an error, so an empty string still means
                // success for callers.
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary> Function to get the data of a specified value, under
        /// a specified registry key.
        /// <para>This function check the registry in "HKEY_LOCAL_MACHINE",
        /// with the key provided as sPath</para>
        /// <para>An empty string will be returned in case fail. </para>
        /// </summary>
        /// <param name="sPath">The path of the key.
        /// <para>For example, "SOFTWARE\BelneLia\AspenOnLine", here
        /// the top-level key should be HKEY_LOCAL_MACHINE </para></param>
        /// <param name="regValueName">The name the value whose data is to be returned. </param>
        /// <param name="regValueValue">Returns the value of the data of the named value. </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string GetRegValue(string sPath, string regValueName, out string regValueValue)
        {
            string sErr = "";

            regValueValue = "";
            try
            {
                // This overload only fixes the hive to HKEY_LOCAL_MACHINE in the default view for
                // this process. It adds its own routine name to any error text returned by the
                // inner call.
                sErr = GetRegValue(
                    Microsoft.Win32.Registry.LocalMachine,  // registry key
                    sPath,  // the path of the subkey
                    regValueName,       // name of the value whose data is to be retrieved
                    out regValueValue);
                if (sErr.Length > 0)
                {
                    goto EndRoutine;
                }

            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// To get the value from the registry, using Registry View of WOW 32 bit, under HEY_LOCAL_MACHINE.
        /// </summary>
        /// <param name="sPath">String of the registry path, i.e.
        /// "SOFTWARE\Belnelia\Aspen Plus\ 36.0\aplus".</param>
        /// <param name="regValueName">The name of registry value, i.e. "ProgramFilesDir64".</param>
        /// <param name="regValueValue">The value of retrieved registry value, i.e. "C:\Programs (x64)\".</param>
        /// <returns>A string of error if function does not complete successfully; otherwise, an empty string.</returns>
        public static string GetReg32ViewValue(string sPath, string regValueName, out string regValueValue)
        {
            string sErr = "";

            regValueValue = "";
            try
            {
                sErr = GetRegValue(
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32),  // registry key
                    sPath,  // the path of the subkey
                    regValueName,       // name of the value whose data is to be retrieved
                    out regValueValue);
                if (sErr.Length > 0)
                {
                    goto EndRoutine;
                }

            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// <para>A function to get DWORD value from registry under a specified topkey. </para>
        /// <para>If regValueValue is null, then getting the value fails. </para>
        /// </summary>
        /// <param name="rgkTop">The toplevel key.</param>
        /// <param name="sPath">The path to the registry key</param>
        /// <param name="regValueName">The name of the registry value.</param>
        /// <param name="regValueValue">The data of the registry value, if failed to find the value, 9999
        /// is returned. </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully.
        /// </returns>
        public static string GetRegDWORDValue(RegistryKey rgkTop, string sPath, string regValueName, out int regValueValue)
        {
            string sErr = "";
            object vTemp;
            RegistryKey rgkResult = null;   // a temporary variable to hold the returned value from OpenSubKey()
                                            // which could be null instead  of an object of RegistryKey.
            regValueValue = 9999;
            try
            {
                rgkResult = rgkTop.OpenSubKey(sPath, false);
                // if the result is null, go to null result section to assign an error string;
                if (rgkResult == null)
                {
                    sErr =
                        string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, rgkTop.Name);
                    goto EndRoutine;
                }

                // An object of RegistryKey is created succesfully, now get the version info.
                vTemp = rgkResult.GetValue(regValueName);
                if (vTemp == null)
                {
                    sErr = string.Format(AOLLocalization.Properties.Resources.RetrievedValueDataForRegistryValueOfKeyUnderIsNull,
                        regValueName, sPath, rgkTop.Name);
                    goto EndRoutine;
                }
                // Now the data has been retrieved, convert to string
                regValueValue = (int)vTemp;
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (rgkResult != null)
            {
                rgkResult.Close();
                rgkResult = null;
            }

            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// <para>A function to get DWORD value from registry under "HKEY_LOCAL_MACHINE". </para>
        /// </summary>
        /// <param name="sPath">The path to the registry key</param>
        /// <param name="regValueName">The name of the registry value.</param>
        /// <param name="regValueValue">The data of the registry value, if failed to find the value, 9999
        /// is returned. </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully.
        /// </returns>
        public static string GetRegDWORDValue(string sPath, string regValueName, out int regValueValue)
        {
            string sErr = "";

            regValueValue = 9999;
            try
            {
                sErr = GetRegDWORDValue(
                    Microsoft.Win32.Registry.LocalMachine,  // registry key
                    sPath,  // the path of the subkey
                    regValueName,       // name of the value whose data is to be retrieved
                    out regValueValue);
                if (sErr.Length > 0)
                {
                    goto EndRoutine;
                }

            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// Function to write string value into the registry
        /// <para> sPath, regValueName and regValueValue are not supposed to be null or empty </para>
        /// </summary>
        /// <param name="sPath">Subkey under registry key</param>
        /// <param name="regValueName">Name of the value</param>
        /// <param name="regValueValue">The value to be written to registry</param>
        /// <returns>Whether an error string; if there is an error, an error string is returned, else, an empty string is returned. </returns>
        public static string SetRegValue(string sPath, string regValueName, string regValueValue)
        {
            string sErr = "";

            // The result of registry key.
            RegistryKey rgkResult = null;

            try
            {
                // First, write keys to the Registry
                // from Microsoft--OpenSubKey Method
                // Opens a subkey with write access. - Read-write access. 
                // It is set to true for writing out the subkey.
                rgkResult = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sPath, true);

                if (rgkResult == null)
                {
                    sErr = string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, "HKEY_LOCAL_MACHINE");
                    goto EndRoutine;
                }

                // Write the input into the registry
                rgkResult.SetValue(regValueName, regValueValue);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (rgkResult != null)
            {
                rgkResult.Close();
                rgkResult = null;
            }
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// Function to delete a string registry value 
        /// <para> sPath and regValueName are not supposed to be null or empty </para>
        /// </summary>
        /// <param name="rgkTop">Registry key</param>
        /// <param name="sPath">Subkey under registry key</param>
        /// <param name="regValueName">Name of the value</param>
        /// <returns>Whether an error string; if there is an error, an error string is returned, else, an empty string is returned. </returns>
        public static string DeleteRegValue(RegistryKey rgkTop, string sPath, string regValueName)
        {
            string sErr = "";

            // The result of registry key.
            RegistryKey rgkResult = null;

            try
            {
                // First, write keys to the Registry
                // from Microsoft--OpenSubKey Method
                // Opens a subkey with write access. - Read-write access. 
                // It is set to true for writing out the subkey.
                rgkResult = rgkTop.OpenSubKey(sPath, true);

                if (rgkResult == null)
                {
                    // The text always names HKEY_LOCAL_MACHINE, even when rgkTop is another hive.
                    sErr = string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, "HKEY_LOCAL_MACHINE");
                    goto EndRoutine;
                }

                // delete the value into the registry
                rgkResult.DeleteValue(regValueName);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (rgkResult != null)
            {
                rgkResult.Close();
                rgkResult = null;
            }
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// Function to write DWORD value into the registry
        /// <para> sPath, regValueName and regValueValue are not supposed to be null or empty </para>
        /// </summary>
        /// <param name="sPath">Subkey under registry key</param>
        /// <param name="regValueName">Name of the value</param>
        /// <param name="regValueValue">The value to be written to registry</param>
        /// <returns>Whether an error string; if there is an error, an error string is returned, else, an empty string is returned. </returns>
        public static string SetDWORDRegValue(string sPath, string regValueName, int regValueValue)
        {
            string sErr = "";

            // The result of registry key.
            RegistryKey rgkResult = null;

            try
            {
                // First, write keys to the Registry
                // from Microsoft--OpenSubKey Method
                // Opens a subkey with write access. - Read-write access. 
                // It is set to true for writing out the subkey.
                rgkResult = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sPath, true);

                if (rgkResult == null)
                {
                    sErr = string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, "HKEY_LOCAL_MACHINE");
                    goto EndRoutine;
                }

                // Write the input into the registry
                rgkResult.SetValue(regValueName, regValueValue, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// To get the value of AspenPlusRTOLicenseOption registry value
        /// </summary>
        /// <param name="CreateIfNotExist">true=create the regitry if not exist</param>
        /// <param name="iAspenPlusRTOLicenseOptionVal">
        /// iAspenPlusRTOLicenseOptionVal= 0 --> AL service will look for basecase license first=
        ///                            1 --> AL service will look for engineering cases first
        ///                            AOLConstants.APRTOKeyDefaultOption -> not found => default value to 0.
        /// </param>
        /// <returns>An error string. No error should happen.</returns>
        public static string GetAspenPlusRTOLicenseOptionRegValue(
            bool CreateIfNotExist, out int iAspenPlusRTOLicenseOptionVal)
        {
            string sErr = "";
            RegistryKey regkey;
            object regValue = null;
            string APOLVersionPath = string.Empty;

            bool bWarningMessages = false; // used to indicate if the registry key
                                           // has already been created or needs to be updated
                                           // with the new warning messages level

            iAspenPlusRTOLicenseOptionVal = AOLConstants.APRTOKeyDefaultOption;

            try
            {
                // Retrieve the registry path for Aspen OnLine Version
                APOLVersionPath = GetKeyPathAspenOnLineInternalVersion();
                // Open a registry directory with the access needed
                // from Microsoft--OpenSubKey Method
                // Opens a subkey with write access. - Read-write access. 
                // It is set to true for writing out the subkey.
                // if the specified subkey does not exist, OpenSubKey() returns null.
                // if the specified subkey exists, OpenSubKey() opens the subkey
                // with the requested access and returns it as a RegistryKey object.
                regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(APOLVersionPath, CreateIfNotExist);

                if (regkey == null)
                {
                    sErr =
                        string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        APOLVersionPath, "HKEY_LOCAL_MACHINE");
                    goto EndRoutine;
                }
                // Check the registry "AspenPlusRTOLicenseOption"
                // Get the registry
                regValue = regkey.GetValue(RegValueName_AspenPlusRTOLicenseOption);

                // If there is no registry value created, then create one
                if (regValue == null)
                {
                    // A missing value is not an error. It marks the value for creation with the
                    // default option.
                    bWarningMessages = true;
                }
                else
                {
                    try
                    {
                        // check to verify value
                        iAspenPlusRTOLicenseOptionVal = (int)regValue;
                        // Only 0 and 1 are kept. Any other number, for example 2, is replaced in
                        // the registry by the default option.
                        if (iAspenPlusRTOLicenseOptionVal != 0 && iAspenPlusRTOLicenseOptionVal != 1)
                        {
                            // also write out default value into registry
                            // Only write out value 0 or 1
                            bWarningMessages = true;
                        }
                    }
                    catch
                    {
                        // A value of the wrong kind is overwritten with a DWORD default, not
                        // reported to the caller.
                        bWarningMessages = true;
                    }
                }

                if (bWarningMessages)
                {
                    // Write the default RTO string to registry
                    // the extrnal apps should resepect this
                    iAspenPlusRTOLicenseOptionVal = AOLConstants.APRTOKeyDefaultOption;
                    // The default is written back as a DWORD. The next read then passes the cast
                    // and range check, and no repair is needed.
                    regkey.SetValue(RegValueName_AspenPlusRTOLicenseOption, iAspenPlusRTOLicenseOptionVal,
                        RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// This function returns an array of two values, that 
        /// should contain the feature attributes (in RTO level, i.e. "/RTO", "/SVC1") needed
        /// to check out for Aspen RTO product.
        /// </summary>
        /// <param name="arrAttribute">An array of string, with two items.</param>
        /// <param name="iAspenPlusRTOLicenseOptionVal"></param>
        /// <returns>An error string, an empty string if successful.</returns>
        public static string GetAspenPlusRTOLicenseOptionAndAttributeArray(
            out string[] arrAttribute, out int iAspenPlusRTOLicenseOptionVal)
        {
            string sErr = "";

            // Set the default value first
            iAspenPlusRTOLicenseOptionVal = AOLConstants.APRTOKeyDefaultOption;
            arrAttribute = null;
            try
            {
                // default level, still give "/ENGRTO" as the first priority token.
                arrAttribute = new string[] {
                    "/ENGRTO",
                    "/RTO",
                    "" }; // add another "" to protect the array index

                // Retrieve the licensing sequence setting
                sErr = GetAspenPlusRTOLicenseOptionRegValue(true,
                    out iAspenPlusRTOLicenseOptionVal);
                // On error arrAttribute still holds the default order. The option holds whatever
                // the registry read left in it.
                if (sErr.Length > 0)
                {
                    goto EndRoutine;
                }
                // Option 1 swaps the first two entries, giving { "/RTO", "/ENGRTO", "" }. Option
                // 0, and any error path before this point, keep the default order.
                if (iAspenPlusRTOLicenseOptionVal == 1)
                {
                    // Move "/RTO" up as first priority license level.
                    arrAttribute[0] = "/RTO";
                    arrAttribute[1] = "/ENGRTO";
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        // The goto reaches here with the attribute array already filled, so callers get a usable
        // order even when an error string is returned.
        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }




        /// <summary>
        /// A Function to read the registry value.
        /// 1. If the registry exists, return the value.
        /// 2. If the registry does not exist, create it with the 
        ///    default value given, and return the value.
        /// </summary>
        /// <param name="sPath">The path of the key.
        /// <para>For example, "SOFTWARE\BelneLia\AspenOnLine", here
        /// the top-level key should be HKEY_LOCAL_MACHINE </para></param>
        /// <param name="regValueName">The name the value whose data is to be returned. </param>
        /// <param name="sDefault">The default value if registry value does not exist.</param>
        /// <param name="regValueValue">Returns the value of the data of the named value. </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string GetRegValueIfNotExistCreateWithDefault(
            string sPath, string regValueName, string sDefault, out string regValueValue)
        {
            string sErr = "";
            RegistryKey regkey;
            object regValue = null;
            regValueValue = string.Empty;

            try
            {
                // Open a registry directory with the access needed
                // from Microsoft--OpenSubKey Method
                // Opens a subkey with write access. - Read-write access. 
                // It is set to true for writing out the subkey.
                // if the specified subkey does not exist, OpenSubKey() returns null.
                // if the specified subkey exists, OpenSubKey() opens the subkey
                // with the requested access and returns it as a RegistryKey object.
                regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sPath, true);

                if (regkey == null)
                {
                    sErr =
                        string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists,
                        sPath, "HKEY_LOCAL_MACHINE");
                    goto EndRoutine;
                }
                // Get the registry
                regValue = regkey.GetValue(regValueName);

                // If there is no registry value
                if (regValue == null)
                {
                    // if there is a default value, write the default value into the registry
                    // and return the default value.
                    if (sDefault != "")
                    {
                        // The default is stored as REG_SZ. If sDefault is "", nothing is written
                        // and the missing value is reported as an error instead.
                        regkey.SetValue(regValueName, sDefault, RegistryValueKind.String);
                        regValueValue = sDefault;
                    }
                    else
                    {
                        // Otherwise, return with error messages indicating no
                        // valid value.
                        sErr = string.Format(AOLLocalization.Properties.Resources.RetrievedValueDataForRegistryValueOfKeyUnderIsNull,
                        regValueName, sPath, regkey.Name);
                        goto EndRoutine;
                    }
                }
                else
                {
                    regValueValue = regValue.ToString();
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// To clean all the CLSID under sKeyName if the data of any sub-key / regsitry value contains
        /// sPattern. 
        /// <para>1. This function checks the sub-keys under sKeyName, and if any sub-key data contains
        /// sPattern(case-insensitive), this sub-key will be deleted.</para>
        /// <para>2. User should make sure the sPattern is unique for the installer assemblies</para>
        /// </summary>
        /// <param name="sKeyName">The root key string, i.e. "CLSID"</param>
        /// <param name="sPattern">Regular string search pattern.
        /// sKeyName=HEY_CLASSES_ROOT\CLSID, and sPath=
        /// HEY_CLASSES_ROOT\CLSID\{3BA37A0A-8CA3-11d2-89CB-00C0A90FFFE4}
        /// The values are as the following:
        /// hosting=gac, 
        /// codebase=AcInstallCustAction.dll
        /// codebase=AcInstallObjectAction.dll
        /// codebase=AcInstallObjectActionUI.dll
        /// codebase=AcInstallSIM.dll
        /// codebase=CustActLoadHtml.dll
        /// codebase=AcInstallInstallActions.dll
        ///
        /// Given sPattern = AcInstallObjectActionUI, only the sub-key containing 
        /// HEY_CLASSES_ROOT\CLSID\{3BA37A0A-8CA3-11d2-89CB-00C0A90FFFE4}
        /// is deleted.
        /// Given sPattern = BelneLia, no sub-key is deleted.
        /// </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string CleanCLSID(string sKeyName, string sPattern, bool bIsFor64Bit)
        {
            string sErr = "";

            try
            {
                bool bContainsPattern;
                List<string> lstDelete;

                RegistryKey rgRootKey;
                // true reads the default view of HKEY_CLASSES_ROOT. false forces the 32-bit view,
                // which on 64-bit Windows maps to the WOW6432Node entries, so 32-bit COM
                // registrations are cleaned separately.
                if (bIsFor64Bit)
                {
                    rgRootKey = Registry.ClassesRoot.OpenSubKey(sKeyName, true);
                }
                else
                {   // Wow6432Node
                    rgRootKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
                        RegistryHive.ClassesRoot, RegistryView.Registry32).OpenSubKey(sKeyName, true);
                }

                // Create an empty list for the sub-key names containing strings needed to be deleted
                // We cannot change the collection while iterating over rgRootKey.getSubKeyNames()
                // so, create a list, and in the end remove the keys in this list
                lstDelete = new List<string>();

                // For each sub-key of CLSID
                foreach (string sSubKeyName in rgRootKey.GetSubKeyNames())
                {
                    // containsPattern will check sPattern with the sub-keys and their values recursively
                    sErr = RegKeyContainsPattern(rgRootKey.OpenSubKey(sSubKeyName), sPattern,
                        out bContainsPattern);
                    // The first error from a sub-tree search ends the scan before any deletion. If
                    // that happens, no key is removed.
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                    // if sPattern is found, add to the deletion list
                    if (bContainsPattern)
                    {
                        // Remove the subkey at the end of the function
                        lstDelete.Add(sSubKeyName);
                    }
                }

                // Now, remove the subkeys found in the deletion list
                foreach (string sName in lstDelete)
                {
                    // Deletes the matching child with all of its sub-keys. This needs the write
                    // access requested when rgRootKey was opened.
                    rgRootKey.DeleteSubKeyTree(sName);
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// To get the CLSID associated with a ProgID
        /// </summary>
        /// <param name="sProgID">The name of the progID, such as
        /// HYSYS.SimulationCase.NewInstance.VNN.N  NOTE: VNN will be replaced with the real version.
        /// </param>
        /// <param name="bIsFor64Bit">True -> if for 64 bit architecture.
        /// False -> for 32 bit architecture. </param>
        /// <param name="sCLSID">A string of CLSID value, which is retrieved from the registry.</param>
        /// <returns>A string of error if function does not complete successfully; otherwise, an empty string.</returns>
        public static string GetCLSIDByProgID(string sProgID, bool bIsFor64Bit, out string sCLSID)
        {
            string sErr = "";
            sCLSID = "";
            try
            {
                // Example: "HYSYS.SimulationCase.NewInstance.X" becomes
                // "HYSYS.SimulationCase.NewInstance.X\CLSID".
                string sRegPath = Path.Combine(sProgID, "CLSID");

                if(bIsFor64Bit)
                {
                    // An empty value name reads the key's default value. For a ProgID this is the
                    // CLSID string stored under "<ProgID>\CLSID".
                    sErr = GetRegValue(Microsoft.Win32.Registry.ClassesRoot, sRegPath, "", out sCLSID);
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                }
                else
                {
                    // The 32-bit view of HKEY_CLASSES_ROOT holds registrations made by 32-bit
                    // installers on 64-bit Windows.
                    sErr = GetRegValue(Microsoft.Win32.RegistryKey.OpenBaseKey(
                        RegistryHive.ClassesRoot, RegistryView.Registry32), sRegPath, "", out sCLSID);
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// To get the command line of a application associated with a CLSID
        /// </summary>
        /// <param name="sCLSID">The name of the CLSID, such as
        /// {EADCD55C-FF32-43B9-A38E-CBB377B1DE36}. </param>
        /// <param name="bIsFor64Bit">True -> if for 64 bit architecture.
        /// False -> for 32 bit architecture. </param>
        /// <param name="sCommandLine">A string of Command Line value, which is retrieved from the registry.</param>
        /// <returns>A string of error if function does not complete successfully; otherwise, an empty string.</returns>
        public static string GetCommandLineByCLSID(string sCLSID, bool bIsFor64Bit, out string sCommandLine)
        {
            string sErr = "";
            sCommandLine = "";
            try
            {
                // Command Line registry path.
                string sRegPath = Path.Combine("CLSID", sCLSID, "LocalServer32","");

                if (bIsFor64Bit)
                {
                    // The default value of LocalServer32 is the command line that starts the
                    // out-of-process server. It may include quotes or arguments, and it is
                    // returned exactly as stored.
                    sErr = GetRegValue(Microsoft.Win32.Registry.ClassesRoot, sRegPath, "", out sCommandLine);
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                }
                else
                {
                    sErr = GetRegValue(Microsoft.Win32.RegistryKey.OpenBaseKey(
                        RegistryHive.ClassesRoot, RegistryView.Registry32), sRegPath, "", out sCommandLine);
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }

        EndRoutine:
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }



        /// <summary>
        /// A function to check if for the current registry key, any of its registry value or any
        /// of the sub-keys and their registry values contain a certain string pattern.
        /// </summary>
        /// <param name="xKey">Registry key</param>
        /// <param name="sPattern">Regular string search pattern
        /// Users are supposed to make sure it is unique for CLSID deleted from this function</param>
        /// <param name="bContainsPattern">output --
        /// Whether the registry key or one of its sub-key's value contain the pattern.</param>
        /// <returns>Whether an error string; if there is an error, an error string is returned, else, an empty string is returned. </returns>
        public static string RegKeyContainsPattern(RegistryKey xKey, string sPattern, out bool bContainsPattern)
        {
            string sErr = "";
            bContainsPattern = false;

            try
            {
                // for each value of the registry key
                foreach (string sValueName in xKey.GetValueNames())
                {
                    object oValue = xKey.GetValue(sValueName);
                    // if oValue is not null and it contains the substring in it
                    if (oValue != null && Regex.IsMatch(oValue.ToString(), sPattern, RegexOptions.IgnoreCase))
                    {
                        bContainsPattern = true;
                        // Stop at the first value whose text matches. bContainsPattern stays true,
                        // so the caller sees a match without the sub-keys being searched.
                        goto EndRoutine;
                    }
                }

                // for each sub-key of the current registry key
                foreach (string sSubKeyName in xKey.GetSubKeyNames())
                {
                    // recursive check (sub-key and its sub-keys' names)
                    sErr = RegKeyContainsPattern(xKey.OpenSubKey(sSubKeyName), sPattern, out bContainsPattern);
                    // An error deeper in the tree ends the search and is passed up.
                    // bContainsPattern then holds the last child's result and must not be used.
                    if (sErr != "")
                    {
                        goto EndRoutine;
                    }
                    // if sPattern is found, return
                    if (bContainsPattern)
                    {
                        goto EndRoutine;
                    }
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;
        }


        /// <summary>
        /// To clean all the sub-keys under HEY_CHASSES_ROOT
        /// \ Installer \ Assemblies if the name of any sub-key contains
        /// sPattern. 
        /// <para>1. This function checks the sub-keys under Assemblies, and if any sub-key 
        /// (case-insensitive), this sub-key will be deleted.</para>
        /// <para>2. User should make sure the sPattern is unique for the installer assemblies</para>
        /// </summary>
        /// <param name="sPattern">Regular string search pattern.
        /// "HKEY_CLASSES_ROOT\Installer\Assemblies\C:\Program Files\BelneLia\MES Common\9.0\TextService\AcInstallObjectActionUI,policy,1.0,Custom,,AcInstal,"
        /// Given sPattern = AcInstallObjectActionUI, only the sub-key containing 
        /// AcInstallObjectActionUI string is deleted.
        /// Given sPattern =AcInstal, only the sub-keys containing AcInstal string are deleted.
        /// </param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string CleanInstallerAssembliesUnderHEY_CLASSES_ROOT(string sPattern)
        {
            string sErr = "";

            try
            {
                List<string> lstDelete;

                RegistryKey InstallerAssembly;
                // Both levels are opened writable, because DeleteSubKeyTree below needs write
                // access on the parent key.
                InstallerAssembly = Registry.ClassesRoot.OpenSubKey("Installer", true).OpenSubKey("Assemblies", true);

                // Create an empty list for the sub-key names containing strings needed to be deleted
                lstDelete = new List<string>();


                // For each sub-key of "HEY_CLASSES_ROOT" installer \ assemblies
                foreach (string sSubKeyName in InstallerAssembly.GetSubKeyNames())
                {
                    // Only the sub-key name is tested here, not its values. As in CleanCLSID,
                    // sPattern is a case-insensitive regular expression, so a short pattern such
                    // as "AcInstal" can match many assembly entries.
                    if (Regex.IsMatch(sSubKeyName, sPattern, RegexOptions.IgnoreCase))
                    {
                        // if sPattern is found, add to the deletion list
                        lstDelete.Add(sSubKeyName);
                    }
                }

                // Now, remove the subkeys found in the deletion list
                foreach (string sName in lstDelete)
                {
                    // Deletion runs after the enumeration for the same reason as in CleanCLSID:
                    // the name list must not change while it is being walked.
                    InstallerAssembly.DeleteSubKeyTree(sName);
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// This function retrieves the path of AtProcessData.dll, which is used by many applications
        /// including Aspen MES Manager and MES Client Control.
        /// It should locate at:
        /// C:\Program Files\BelneLia\MES\ProcessData
        /// </summary>
        public static string AtProcessDataDLLPathName
        {
            get
            {
                string sErr = "";
                try
                {
                    // if the value has not been retrieved from the registry, retrieve it here
                    if (string.IsNullOrEmpty(m_AtProcessDataDLLPathName))
                    {
                        string sPathName;
                        // get and record in a static variable. 
                        sErr = GetAtProcessDataDLLPathName(out sPathName);
                        if (sErr != "")
                        {
                            goto EndRoutine;
                        }
                        // Only a successful result is cached. A failure leaves the field empty, so
                        // the next access retries.
                        m_AtProcessDataDLLPathName = sPathName;
                    }
                }
                catch (Exception ex)
                {
                    sErr = ex.Message + "\r\n" + ex.StackTrace;
                }
            EndRoutine:
                if (sErr.Length > 0)
                {
                    sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                        + MethodBase.GetCurrentMethod().ToString();
                    // The property throws rather than returning an error string. Callers must
                    // catch, or use GetAtProcessDataDLLPathName instead.
                    throw new Exception(sErr);
                }
                return m_AtProcessDataDLLPathName;
            }
        }

        /// <summary>
        /// This function retrieves path of AtProcessData.dll, which is used by many applications
        /// including Aspen MES Manager and MES Client Control.
        /// It should locate at:
        /// C:\Program Files\BelneLia\MES\ProcessData.
        /// </summary>
        /// <param name="sAtProcessDataDLLPathName">The name of retrieved AtProcessData.dll</param>
        /// <returns></returns>
        public static string GetAtProcessDataDLLPathName(out string sAtProcessDataDLLPathName)
        {
            string sErr = "";
            sAtProcessDataDLLPathName = "";
            try
            {
                // key code:
                // Aspen MES (64 bit version)
                // HEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Setup
                // entry = AspenRoot64
                // ex: C:\Program Files\ ---> this root
                // An entry called   AspenRoot64     with value      C:\Program Files\  

                //Path is:
                // C:\Program Files\ BelneLia \MES\ProcessData\

                // The key path is SOFTWARE\Belnelia\Setup, and the registry value name is "AspenRoot64"
                string sKeyPathBelneLiaSetup;
                // This builds the same path that GetKeyPathBelneLiaSetup returns, but without
                // using its cached field.
                sKeyPathBelneLiaSetup = Path.Combine(
                    GetKeyPathBelneLia(), 
                    "Setup");
                // Get the value associated with the registry value name "AspenRoot64", i.e.
                // the root folder for Aspen Plus 64 bit
                string sAspenRoot64Value;
                // The value read is ASPENROOT64 under SOFTWARE\BelneLia\Setup. A missing key or
                // missing value comes back as an error from GetRegValue.
                sErr = GetRegValue(Microsoft.Win32.Registry.LocalMachine, sKeyPathBelneLiaSetup, RegValueName_ASPENROOT64, out sAspenRoot64Value);
                if (sErr.Length > 0)
                {
                    goto EndRoutine;
                }

                // Example: a root of "C:\Program Files" gives "C:\Program
                // Files\MES\ProcessData\AtProcessData.dll". If the stored root is "", Path.Combine
                // gives the relative "MES\ProcessData\AtProcessData.dll".
                sAtProcessDataDLLPathName = Path.Combine(
                    sAspenRoot64Value,
                    "MES",
                    "ProcessData",
                    "AtProcessData.dll");
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (sErr != "")
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// This function retrieves the full path of the process data client, ProcessDataAdministrator.exe.
        /// It should locate at:
        /// C:\Program Files\BelneLia\MES\ProcessData
        /// </summary>
        /// <param name="sProcessDataClientName">The full path of ProcessDataAdministrator.exe;
        /// an empty string if the root folder is not found.</param>
        /// <returns>An error string, an empty string is returned if the task is accomplished successfully. </returns>
        public static string GetProcessDataClientFileName(out string sProcessDataClientName)
        {
            string sErr = "";
            string sKeyPathBelneLiaSetup = "";
            string sAspenRoot64Value = "";
            sProcessDataClientName = "";
            try
            {
                // The key path is SOFTWARE\Belnelia\Setup, and the registry value name is "AspenRoot64"
                sKeyPathBelneLiaSetup = Path.Combine(GetKeyPathBelneLia(), "Setup");
                sErr = GetRegValue(Microsoft.Win32.Registry.LocalMachine, sKeyPathBelneLiaSetup, RegValueName_ASPENROOT64, out sAspenRoot64Value);
                if (sErr != "")
                {
                    goto EndRoutine;
                }
                // no root folder, nothing to compose
                if (string.IsNullOrEmpty(sAspenRoot64Value))
                {
                    goto EndRoutine;
                }

                // Example: a root of "C:\Program Files" gives "C:\Program
                // Files\MES\ProcessData\ProcessDataAdministrator.exe".
                sProcessDataClientName = Path.Combine(
                    sAspenRoot64Value,
                    "MES",
                    "ProcessData",
                    "ProcessDataAdministrator.exe");
            }
            catch (Exception ex)
            {
                sErr = ex.Message + "\r\n" + ex.StackTrace;
            }
        EndRoutine:
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }


        /// <summary>
        /// The key name for BelneLia.
        /// </summary>
        static string m_KeyPathBelneLia = "";
        /// <summary>
        /// The key name for CIM-IO.
        /// </summary>
        static string m_KeyPathCIMIO = "";
        /// <summary>
        /// The key name for Aspen OnLine
        /// </summary>
        static string m_KeyPathAspenOnLine = "";
        /// <summary>
        /// The key name for "Setup" path under BelneLia.
        /// </summary>
        static string m_KeyPathBelneLiaSetup = "";
        /// <summary>
        /// The key name for the internal version under Aspen OnLine.
        /// </summary>
        static string m_KeyPathAspenOnLineInternalVersion = "";
        /// <summary>
        /// The key name for "CurVer" under Aspen OnLine.
        /// </summary>
        static string m_KeyPathAspenOnLineCurVer = "";
        /// <summary>
        /// For internal use: the key name for Aspen Plus internal version, i.e. "aplus"
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 36.0\aplus"
        /// </summary>
        static string m_KeyPathAspenPlusInternalVersionAPlus = "";
        /// <summary>
        /// For internal use: the key name for Aspen Plus internal version, i.e. "mm"
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\Aspen Plus\
        /// 36.0\mm"
        /// </summary>
        static string m_KeyPathAspenPlusInternalVersionMM = "";
        /// <summary>
        /// For internal use: the key name for APrSystem for internal Version.
        /// <para>For example:  "aplus" under HKEY_LOCAL_MACHINE\SOFTWARE\Belnelia\APrSystem\36.0 </para>
        /// </summary>
        static string m_KeyPathAPrSystemInternalVersionAPlus = "";
        /// <summary>
        /// For internal use: the key name for OOMF for internal Version.
        /// <para>For example: "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia\OOMF" </para>
        /// </summary>
        static string m_KeyPathOOMFInternalVersion = "";
        /// <summary>
        /// For internal use: the key name for Aspen Exchanger Design and Rating
        /// <para>For example: "HKEY_LOCAL_MACHINE\SOFTWARE\BelneLia\Aspen Exchanger Design and Rating".
        /// Note: This key already contains internal version " 11.1".
        /// </para>
        /// </summary>
        static string m_KeyPathAspenEDRInternalVersion = "";
        /// <summary>
        /// For internal use: the key name for HYSYS.SimulationCase.NewInstance.11.1
        /// <para>For example: "HKEY_CLASSES_ROOT\CLSID\{EADCD55C-FF32-43B9-A38E-CBB377B1DE36}",
        /// if the CLSID is "{EADCD55C-FF32-43B9-A38E-CBB377B1DE36}"
        /// </para>
        /// </summary>
        static string m_HYSYS_SimulationCase_NewInstance_VNN_N_CLSID = "";
        /// <summary>
        /// The full path name of "AtProcessData.dll", including the file name itself, i.e.
        /// <para>C:\Program Files\BelneLia\MES\ProcessData\AtProcessData.dll </para>
        /// </summary>
        static string m_AtProcessDataDLLPathName = "";
    }
}
