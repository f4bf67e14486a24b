/*
 * Chooses, caches and uses the helper object that reads and writes process data tags, picking
 * between a COM-based helper and a PME helper backed by an assembly loaded from the .NET 4 GAC
 * folder under the Windows directory. IsPMEProcessDataExist loads that assembly once and keeps it;
 * ProcessDataHelper and GetProcessDataHelper use it to choose a helper, and GetProcessDataHelper
 * also asks whether the named data source has a process data service. ReadCurrentValue and
 * WriteCurrentValue get a helper, connect if needed, check the connection and then hand the tag
 * call to the helper. Every member is static, so the cached assembly and helpers are shared by all
 * callers and created on first use. String-returning routines report failure as a message with the
 * routine name appended, while the property getters and install checks throw an exception built
 * from the same kind of message.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
    public class PDUtils
    {
        //---------------------------------------
        // class properties of PDUtils
        //---------------------------------------
        public static float m_PDBackupInUseForReading = 0;

        /// <summary>
        /// Called by ProcessDataHelper only for the standalone, Aspen Plus and HYSYS application
        /// types when the PME assembly exists but no PME helper has been made yet; a non-empty
        /// returned string makes that getter throw, and when this is null the getter skips the call
        /// and can return null.
        /// </summary>
        static public WelraRel.ShowLoadDataSourceDialogDelegate ShowLoadDataSourceDialogDelegateObj;

        /// <summary>
        /// Cached PME assembly; once non-null, IsPMEProcessDataExist returns true without searching
        /// the disk again, and nothing shown here clears it.
        /// </summary>
        private static System.Reflection.Assembly m_PMEAssembly;

        /// <summary>
        /// Helper handed out by ProcessDataHelper; once non-null that getter returns it as is.
        /// CreatePMEProcessDataHelper overwrites it with the PME helper whatever it held before.
        /// </summary>
        private static ProcessDataHelperBase m_ProcessDataHelper;
        /// <summary>
        /// Created by the COMProcessDataHelper getter on first access and then reused.
        /// </summary>
        private static AOLCOMProcessDataHelper m_COMProcessDataHelper;
        /// <summary>
        /// Created by the PMEProcessDataHelper getter on first access; ProcessDataHelper checks it
        /// to decide whether the load dialog is still needed.
        /// </summary>
        private static AOLPMEProcessDataHelper m_PMEProcessDataHelper;

        /// <summary>
        /// Set to true at the end of CreatePMEProcessDataHelper, which is also reached when an
        /// error was swallowed because bThrowError was false; it stays unset when that method
        /// throws.
        /// </summary>
        public static bool DataSourceLoadedCompleted;

        public static System.Reflection.Assembly PMEAssembly
        {
            get
            {
                return m_PMEAssembly;
            }
        }

        /// <summary>
        /// True when the PME process data assembly is loaded or can be loaded now; a missing
        /// folder, no matching file or a failed load gives false, while other errors are thrown.
        /// </summary>
        public static bool IsPMEProcessDataExist
        {
            get
            {
                string sErrMsg = "";
                bool bRetVal = false;
                string sMessage = "";

                try
                {
                    // Logging happens only at debug level 10 or more; sMessage then holds the
                    // routine name used as the log prefix.
                    bool bDebug = (AppContentBase.m_DebugPrintLevel >= 10);

                    if (bDebug)
                    {
                        sMessage = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                            + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    }

                    // A previously loaded assembly short-circuits the whole search.
                    if (m_PMEAssembly != null)
                    {
                        bRetVal = true;
                        goto Finish;
                    }

                    // The root is the Windows folder; beneath it the GAC_MSIL path holds MSIL
                    // assemblies of .NET 4, each installed version in its own subfolder.
                    string programfilesdir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                    string theBasePath = Path.Combine(programfilesdir, @"Microsoft.NET\assembly\GAC_MSIL\BelneLia.PME.ProcessData");

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "GAC path for BelneLia.PME.ProcessData: " + theBasePath);
                    }

                    // No folder means no PME install, so the getter returns false without an
                    // error.
                    if (System.IO.Directory.Exists(theBasePath))
                    {
                        // The search covers all subfolders because each installed version of the
                        // assembly lives in a separate version-named folder.
                        string[] files = System.IO.Directory.GetFiles(theBasePath, "BelneLia.PME.ProcessData.dll", System.IO.SearchOption.AllDirectories);
                        string dllFile = "";
                        // Zero matches give an empty path and a false result, one match is used
                        // directly, and several matches are narrowed by the installed major
                        // version below.
                        if (files == null)
                            dllFile = "";
                        else if (files.Length == 0)
                            dllFile = "";
                        else if (files.Length == 1)
                            dllFile = files[0];
                        else
                        {
                            // Failure to read the version info jumps to Finish with the message
                            // set, so the getter throws instead of guessing a version.
                            sErrMsg = AppUtils.GetAtProcessDataDLLVersionInfo(out FileVersionInfo versionInfo);
                            if (sErrMsg != "")
                                goto Finish;

                            // For an installed major version of 12 the prefix is "v4.0_12."; the
                            // trailing dot keeps it from matching a folder for version 120 or 1.
                            string versionString = "v4.0_" + versionInfo.FileMajorPart.ToString() + ".";

                            dllFile = "";
                            //get the one whose folder matches the installed major version
                            for (int idx = 0; idx < files.Length; idx++)
                            {
                                // The first folder whose name starts with the prefix wins,
                                // compared without regard to case; if none matches, dllFile stays
                                // empty and the result is false.
                                if (Path.GetFileName(Path.GetDirectoryName(files[idx])).StartsWith(versionString, System.StringComparison.InvariantCultureIgnoreCase))
                                {
                                    dllFile = files[idx];
                                    break;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(dllFile))
                        {
                            if (bDebug)
                            {
                                MessageUtils.LogProcessDataMessage(sMessage, "Loading (" + dllFile + ")...");
                            }
                            try
                            {
                                // On success the assembly is cached in m_PMEAssembly, so later
                                // calls skip the search.
                                m_PMEAssembly = Assembly.LoadFrom(dllFile);
                            }
                            catch (System.Exception e)
                            {
                                // A load failure is only logged at debug level and then cleared,
                                // so the getter reports false rather than throwing.
                                sErrMsg = e.Message + "\r\n" + e.StackTrace;
                                if (bDebug)
                                {
                                    MessageUtils.LogProcessDataMessage(sMessage, sErrMsg);
                                }

                                sErrMsg = "";
                            }

                            bRetVal = (m_PMEAssembly != null);
                            if (bDebug)
                            {
                                if (bRetVal)
                                {
                                    MessageUtils.LogProcessDataMessage(sMessage, "DLL (" + dllFile + ") loaded.");
                                }
                                else
                                {
                                    MessageUtils.LogProcessDataMessage(sMessage, "DLL (" + dllFile + ") failed to load.");
                                }
                            }
                        }
                    }
                }
                catch (System.Exception err)
                {
                    // Any other exception is rethrown below with the routine name appended.
                    sErrMsg = err.Message + "\r\n" + err.StackTrace;
                }

            Finish:
                if (sErrMsg.Length > 0)
                {
                    sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(sErrMsg);
                }

                return bRetVal;
            }
        }

        /// <summary>
        /// Widens the from/to window for an averaged import so that it covers a whole number of
        /// periods ending at dtTo, and returns an error message or an empty string. Only whole
        /// seconds are removed from both times; milliseconds stay. Example with a 15-minute period,
        /// from 10:07:20 to 11:00:40: the times become 10:07 and 11:00, the span is 53 minutes,
        /// 53/15 truncates to 3, plus 1 gives 4 periods, so dtFrom becomes 10:00 plus one tick.
        /// </summary>
        public static string ProcessToFromForADSAAveragedImport(int iPeriodInMinutes, ref DateTime dtFrom, ref DateTime dtTo)
        {
            string sErrMsg = string.Empty;

            try
            {
                dtTo = dtTo.AddSeconds((-1) * dtTo.Second);
                dtFrom = dtFrom.AddSeconds((-1) * dtFrom.Second);

                TimeSpan ts = dtTo - dtFrom;

                // The added period means an exact multiple still reaches one period further back:
                // 60 minutes at 15 gives 5 periods and a start 75 minutes before dtTo.
                int iNumberOfPeriods = (int)(ts.TotalMinutes / iPeriodInMinutes) + 1;
                dtFrom = dtTo.AddMinutes(-1 * iNumberOfPeriods * iPeriodInMinutes);
                // One tick is added so the new start lies just after a period boundary, not on it.
                dtFrom = dtFrom.AddTicks(1);
            }
            catch (System.Exception e)
            {
                // An exception, such as a date moved out of range, becomes the returned message;
                // dtFrom and dtTo may already have been changed by then.
                sErrMsg = e.Message;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

#region get process data helper

        /// <summary>
        /// Picks the helper once and caches it in m_ProcessDataHelper. With the PME assembly
        /// present, an existing PME helper is used; otherwise the listed application types go
        /// through the load dialog delegate, and every other type creates the PME helper at once.
        /// Without the assembly the COM helper is used. Errors, including a non-empty message from
        /// the dialog delegate, are thrown.
        /// </summary>
        public static ProcessDataHelperBase ProcessDataHelper
        {
            get
            {
                string sErrMsg = "";
                bool bDebug;

                // Only this variable decides whether the getter throws; sErrMsg here serves only
                // as the log prefix.
                string sErrMsgForStandaloneClient = "";

                try
                {
                    bDebug = (AppContentBase.m_DebugPrintLevel >= 10);
                    if (bDebug)
                    {
                        sErrMsg = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                            + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    }

                    if (m_ProcessDataHelper == null)
                    {
                        if (bDebug)
                        {
                            MessageUtils.LogProcessDataMessage(sErrMsg, "Retrieving _processdataHelper object...");
                        }

                        // This check can throw; the exception is caught below and rethrown with
                        // the routine name.
                        if (PDUtils.IsPMEProcessDataExist)
                        {
                            if (m_PMEProcessDataHelper == null)
                            {
                                // AppContentBase.AOLApplicationType is StandaloneClient, InAspenPlus, or InHYSYS
                                // it should not be normal Datasource workbook
                                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.StandaloneClient ||
                                        AppContentBase.AOLApplicationType == AOLAppTypeEnum.InAspenPlus ||
                                        AppContentBase.AOLApplicationType == AOLAppTypeEnum.InHYSYS)
                                {
                                    if (PDUtils.ShowLoadDataSourceDialogDelegateObj != null)
                                    {
                                        // The delegate path assigns no helper here, so unless the
                                        // delegate's own code sets one, the getter returns null
                                        // and logs that.
                                        sErrMsgForStandaloneClient = PDUtils.ShowLoadDataSourceDialogDelegateObj();
                                        if (sErrMsgForStandaloneClient != "")
                                        {
                                            goto Finish;
                                        }
                                    }
                                }
                                else
                                {
                                    // Sets m_ProcessDataHelper to the PME helper and throws on
                                    // failure because bThrowError is true.
                                    CreatePMEProcessDataHelper(true);
                                }
                            }
                            else
                            {
                                m_ProcessDataHelper = m_PMEProcessDataHelper;
                            }
                        }
                        else
                        {
                            m_ProcessDataHelper = PDUtils.COMProcessDataHelper;
                        }

                        // Unlike the other logging, these two messages are written whatever the
                        // debug level, with an empty prefix when debugging is off.
                        if (m_ProcessDataHelper == null)
                        {
                            MessageUtils.LogProcessDataMessage(sErrMsg, "Retrieved _processdataHelper object is null.");
                        }
                        else
                        {
                            MessageUtils.LogProcessDataMessage(sErrMsg, "_processdataHelper object retrieved.");
                        }
                    }
                }
                catch (System.Exception e)
                {
                    sErrMsgForStandaloneClient = e.Message + "\r\n" + e.StackTrace;
                }

            Finish:
                if (sErrMsgForStandaloneClient.Length > 0)
                {
                    sErrMsgForStandaloneClient += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                    throw new System.Exception(sErrMsgForStandaloneClient);
                }

                return m_ProcessDataHelper;
            }
        }

        /// <summary>
        /// Returns the single shared COM helper, creating it on first access; it does not change
        /// which helper ProcessDataHelper hands out.
        /// </summary>
        public static AOLCOMProcessDataHelper COMProcessDataHelper
        {
            get
            {
                string sErrMsg = "";
                bool bDebug;

                bDebug = (AppContentBase.m_DebugPrintLevel >= 10);
                if (bDebug)
                {
                    sErrMsg = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                        + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }

                if (m_COMProcessDataHelper == null)
                {
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "Creating _processDataHelper object...");
                    }

                    m_COMProcessDataHelper = new AOLCOMProcessDataHelper();

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "_processDataHelper object created.");
                    }
                }

                return m_COMProcessDataHelper;
            }
        }

        /// <summary>
        /// Returns the single shared PME helper, creating it on first access; it neither checks nor
        /// loads the PME assembly itself.
        /// </summary>
        public static AOLPMEProcessDataHelper PMEProcessDataHelper
        {
            get
            {
                string sErrMsg = "";
                bool bDebug;

                bDebug = (AppContentBase.m_DebugPrintLevel >= 10);
                if (bDebug)
                {
                    sErrMsg = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                        + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }

                if (m_PMEProcessDataHelper == null)
                {
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "Creating AOLPMEProcessDataHelper object...");
                    }

                    m_PMEProcessDataHelper = new AOLPMEProcessDataHelper();

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "AOLPMEProcessDataHelper object created.");
                    }
                }

                return m_PMEProcessDataHelper;
            }
        }

        /// <summary>
        /// Makes the PME helper the active one in m_ProcessDataHelper. When bThrowError is true a
        /// failure is thrown; when false it is dropped and the method still marks the data source
        /// load as completed.
        /// </summary>
        public static void CreatePMEProcessDataHelper(bool bThrowError)
        {
            string sErrMsg = "";
            bool bDebug;
            string sErrMsgToThrow = "";

            try
            {
                bDebug = (AppContentBase.m_DebugPrintLevel >= 10);
                if (bDebug)
                {
                    sErrMsg = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                        + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }

                if (bDebug)
                {
                    MessageUtils.LogProcessDataMessage(sErrMsg, "Retrieving AOLPMEProcessDataHelper.ProcessDataHelper object...");
                }

                // Replaces whatever helper was active before, including a COM helper chosen
                // earlier.
                m_ProcessDataHelper = PDUtils.PMEProcessDataHelper;

                if (m_ProcessDataHelper == null)
                {
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "Retrieved AOLPMEProcessDataHelper.ProcessDataHelper object is null.");
                    }
                }
                else
                {
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sErrMsg, "AOLPMEProcessDataHelper.ProcessDataHelper object retrieved.");
                    }
                }
            }
            catch (System.Exception e)
            {
                sErrMsgToThrow = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsgToThrow.Length > 0)
            {
                sErrMsgToThrow += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // With bThrowError false the built message is discarded and execution goes on to
                // set DataSourceLoadedCompleted.
                if (bThrowError)
                {
                    throw new System.Exception(sErrMsgToThrow);
                }
            }

            DataSourceLoadedCompleted = true;
        }

#endregion

#region generic PD routines

        /// <summary>
        /// Chooses a helper for one data source without touching the cached m_ProcessDataHelper.
        /// The PME helper is chosen only when the data source has a process data service and the
        /// PME assembly exists; otherwise the COM helper is used. On error the out value stays null
        /// and the message is returned.
        /// </summary>
        public static string GetProcessDataHelper(string sDataSourceName, out ProcessDataHelperBase xPDHelper)
        {
            string sErrMsg = "";

            xPDHelper = null;

            try
            {
                bool bContainsCxPDService;
                // An error from this check skips the choice, leaving xPDHelper null.
                sErrMsg = ProcessDataHelperBase.ContainsProcessDataService(sDataSourceName, out bContainsCxPDService);
                if (sErrMsg != "")
                {
                    goto Finish;
                }

                bool bPMEExist;
                // This getter may throw; the catch below turns that into a returned message.
                bPMEExist = PDUtils.IsPMEProcessDataExist;
                if (!bContainsCxPDService || !bPMEExist)
                {
                    xPDHelper = PDUtils.COMProcessDataHelper;
                }
                else
                {
                    xPDHelper = PDUtils.PMEProcessDataHelper;
                }

            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

        Finish:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

#endregion

#region specific PD routines
        //----------------------------------------------------------------------------
        // Function IsPDInstalled
        // 
        // Desc: This function retrieves the BelneLia top directory and checks whether
        //                    AtPDDotNet.dll and AtProcessData.dll exist in its ProcessData folder
        // 
        // Parameters:
        //          
        // 
        // Returns: true if both files exist; false otherwise
        //----------------------------------------------------------------------------
        public static bool IsPDInstalled()
        {
            // An empty path passed to File.Exists gives false, so leaving both paths empty is how
            // a missing top directory ends in a false result.
            string sErrMsg = "";
            string atPDDotNetDll = "";
            string atProcessDataDll = "";
            string sMessage = "";
            bool bRetVal = false;
            string sMachine;

            try
            {
                bool bDebug = (AppContentBase.m_DebugPrintLevel >= 10);

                if (bDebug)
                {
                    sMessage = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                        + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }

                if (bDebug)
                {
                    MessageUtils.LogProcessDataMessage(sMessage, "Retrieving BelneLia top directory...");
                }

                // An error from this lookup ends the call with false at once, without throwing and
                // without appending the routine name.
                sErrMsg = AppUtils.GetBelneLiaDir(out sMachine);

                if (sErrMsg.Length != 0)
                {
                    return false;
                }

                if (!sMachine.Equals(string.Empty))
                {
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "BelneLia top directory retrieved (" + sMachine + ").");
                    }

                    atPDDotNetDll = Path.Combine(sMachine, "ProcessData", "AtPDDotNet.dll");

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "m_AtPDDotNetDll: " + atPDDotNetDll);
                    }

                    atProcessDataDll = Path.Combine(sMachine, "ProcessData", "AtProcessData.dll");

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "m_AtProcessDataDll: " + atProcessDataDll);
                    }
                }

                // Both files must be present; one without the other gives false.
                bRetVal = (File.Exists(atPDDotNetDll) && File.Exists(atProcessDataDll));
            }
            catch (System.Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sErrMsg);
            }

            return bRetVal;
        }

        /// <summary>
        /// True only when the process data client file path read through RegUtils names a file that
        /// exists. An empty path or a missing file gives false; an error from the lookup or any
        /// exception is thrown with the routine name appended.
        /// </summary>
        public static bool IsADSAInstalled
        {
            get
            {
                string sErrMsg = "";
                bool bRetVal = false;
                string sMessage = "";
                bool bDebug;

                string sFile = "";

                try
                {
                    bDebug = (AppContentBase.m_DebugPrintLevel >= 10);

                    if (bDebug)
                    {
                        sMessage = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                                            + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    }

                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "Retrieving registry key (SOFTWARE\\BelneLia\\ADSA)...");
                    }

                    sErrMsg = RegUtils.GetProcessDataClientFileName(out sFile);
                    if (sErrMsg != "")
                    {
                        goto Finish;
                    }

                    if (string.IsNullOrEmpty(sFile))
                    {
                        // An empty path counts as not installed, not as an error.
                        goto Finish;
                    }

                    if (File.Exists(sFile))
                    {
                        bRetVal = true;

                        goto Finish;
                    }

                    // This message is logged when the path is set but the file does not exist.
                    if (bDebug)
                    {
                        MessageUtils.LogProcessDataMessage(sMessage, "Registry key (SOFTWARE\\BelneLia\\ADSA) does not exist.");
                    }
                }
                catch (System.Exception err)
                {
                    sErrMsg = err.Message + "\r\n" + err.StackTrace;
                }

            Finish:
                if (sErrMsg != "")
                {
                    sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(sErrMsg);
                }

                return bRetVal;
            }
        }

        //------------------------------------------------
        //
        // Function GetTagsBlockSize
        // 
        // Desc: This function returns the block size for reading data for large number of tags.
        // 
        // Parameters:        
        //          nTotal: total number of tags passed to this read function.
        // 
        // Returns:      number of tags in one block
        //------------------------------------------------
        public static int GetTagsBlockSize(int nTotal)
        {
            string sErrMsg = "";
            // Totals of 30 or fewer, including zero or negative values, give blocks of 2 tags;
            // anything larger gives 30. For nTotal 25 the result is 2, for 31 it is 30.
            int nBlock = 30; // default number of tags to read in each block

            try
            {
                if (nTotal <= 30)
                {
                    nBlock = 2;
                }
            }
            catch (System.Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sErrMsg);
            }

            return nBlock;
        }

        /// <summary>
        /// Reads one tag's current value in four steps: get the helper for the data source, connect
        /// if not yet connected, check the connection, then call the helper's ReadCurrentValue.
        /// Each failure step returns a message and skips the rest.
        /// </summary>
        public static string ReadCurrentValue(string sDataSourceName,
                                                                    string sTagName, TagDataType iAOLDataType,
                                                                    out float fValue,
                                                                    out string sValue,
                                                                    out short iAOLQual)
        {
            string sErrMsg = "";

            // These out values are what the caller receives when the call fails before the
            // helper's read runs.
            fValue = 1e+35f;
            sValue = "";
            iAOLQual = 1;

            try
            {
                string  reqDS;
                reqDS = sDataSourceName;

                ProcessDataHelperBase pdHelperObj;
                sErrMsg = PDUtils.GetProcessDataHelper(reqDS, out pdHelperObj);
                if (sErrMsg != "")
                {
                    // The localized text naming the data source is put before the helper's own
                    // message.
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotRetrieveProcessDataHelperObjectForDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                bool bGood;

                sErrMsg = pdHelperObj.ConnectToDataSourceIfNotYet(reqDS, out bGood);
                if (sErrMsg != "")
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotConnectToDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                // The connect call can return no error yet report the connection as bad; the
                // helper's DSConnectionError then supplies the detail.
                if (!bGood)
                {
                    sErrMsg = pdHelperObj.DSConnectionError;
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotConnectToDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                // The helper fills the out values and its message is returned unchanged apart from
                // the routine name.
                sErrMsg = pdHelperObj.ReadCurrentValue(reqDS, sTagName, iAOLDataType, out fValue, out sValue, out iAOLQual);
                if (sErrMsg != "")
                {
                    goto Finish;
                }
            }
            catch (System.Exception err)
            {
                // Exceptions from any step become the returned message instead of propagating.
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finish:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        //------------------------------------------------
        //
        // Function WriteCurrentValue
        // 
        // Desc: write the current value for single tag to the data source
        // 
        // Parameters:
        //                  sDataSourceName: data source 
        //                 sTagName: tag name
        //                  iAOLDataType: data type of the tag
        //                  fValue: the float value to be written
        //                  sValue: the string value to be written
        // 
        // Returns:      empty string if no error occurs; error message otherwise
        //------------------------------------------------
        public static string WriteCurrentValue(string sDataSourceName,
                                                                    string sTagName, TagDataType iAOLDataType,
                                                                    float fValue, string sValue)
        {
            // Writes one tag's value following the same sequence as ReadCurrentValue: get the
            // helper, connect if needed, check the connection state, then pass the write to the
            // helper, returning the first error met with the routine name appended.
            string sErrMsg = "";

            try
            {
                string reqDS;
                reqDS = sDataSourceName;

                ProcessDataHelperBase pdHelperObj;
                sErrMsg = PDUtils.GetProcessDataHelper(reqDS, out pdHelperObj);
                if (sErrMsg != "")
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotRetrieveProcessDataHelperObjectForDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                bool bGood;

                sErrMsg = pdHelperObj.ConnectToDataSourceIfNotYet(reqDS, out bGood);
                if (sErrMsg != "")
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotConnectToDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                // A connection reported as not good stops the write before the helper is asked to
                // write anything.
                if (!bGood)
                {
                    sErrMsg = pdHelperObj.DSConnectionError;
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.CannotConnectToDataSource, reqDS) + "\r\n" + sErrMsg;

                    goto Finish;
                }

                // Both the float and the string value are passed on; which one is used for the
                // given data type is left to the helper.
                sErrMsg = pdHelperObj.WriteCurrentValue(reqDS, sTagName, iAOLDataType, fValue, sValue);
                if (sErrMsg != "")
                {
                    goto Finish;
                }
            }
            catch (System.Exception err)
            {
                sErrMsg = err.Message + "\r\n" + err.StackTrace;
            }

        Finish:
            if (sErrMsg != "")
            {
                sErrMsg += "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

#endregion
    }
}
