/*
 * Connects a named data source and remembers the outcome per name. The name is looked up in
 * _dataSourceList, and a cached flag in _dataSourceIsConnectedMap is returned if there is one.
 * Otherwise Connect is called on the dynamic data source object, and its ServerStatus decides the
 * result. A success is cached as true. A failure with empty status text is cached as false, so
 * later calls for that name return false without retrying; a failure that has text is not cached.
 * The return value is empty when there is nothing to report, otherwise a message with the routine
 * name appended.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {
        //*******************************************************************************
        /// <summary>
        /// If there is no connection to a data source, connect to it.
        /// </summary>
        /// <param name="sDataSourceStr">
        /// The name of the data source.
        /// </param>
        /// <param name="bConnected">
        /// If True, the connection was successful. (Output)
        /// </param>
        /// <returns>
        /// A diagnostic message.
        /// </returns>
        public override string ConnectToDataSourceIfNotYet(string sDataSourceStr,
            out bool bConnected)
        {
            // These defaults are what the caller gets when there are no data sources at all (an
            // empty message and false) or when an exception is caught.
            bConnected = false;
            string sRetVal = string.Empty;
            string sDescription = "";

            try
            {
                // Diagnostic logging and the method description are produced only at debug level
                // 10 or higher.
                bool bDebugPrint = (AppContentBase.m_DebugPrintLevel >= 10);

                if (bDebugPrint)
                    sDescription = MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                        MethodBase.GetCurrentMethod().ToString();

                if (HasDataSource)
                {
                    // The match is a case-sensitive string equality on Name, and with duplicate
                    // names only the first entry is used.
                    dynamic oDataSource = _dataSourceList.FirstOrDefault(p => p.Name == sDataSourceStr);

                    if (oDataSource == null)
                    {
                        // An unknown name gives a formatted message and false, and nothing is
                        // cached, so the next call searches the list again.
                        sRetVal = string.Format(AOLLocalization.Properties.Resources.CannotFindDataSource, sDataSourceStr);
                    }
                    else
                    {
                        // A cache hit returns the stored flag, true or false, without touching the
                        // data source again.
                        if (_dataSourceIsConnectedMap.ContainsKey(sDataSourceStr))
                        {
                            if (bDebugPrint)
                                MessageUtils.LogProcessDataMessage(sDescription,
                                    "_dataSourceIsConnectedMap contains data source (" + sDataSourceStr +
                                    ").");
                            bConnected = _dataSourceIsConnectedMap[sDataSourceStr];
                            // sRetVal is still empty here, so no routine suffix is added.
                            return sRetVal;
                        }

                        //************************************************************
                        // The CxS.ProcessData.Core.Lib client API data source interface has
                        // connected a client-access DLL for this data source (e.g., PI DLL)
                        // to the application's host computer.
                        // Bad stuff happened while connecting since the last time a connect
                        // was attempted.  Retry if the error was network related.
                        if (oDataSource.ServerStatus != null &&
                            (int) oDataSource.ServerStatus.Status != 2)
                        {
                            if (bDebugPrint)
                                MessageUtils.LogProcessDataMessage(sDescription,
                                    "Service text for data source (" + sDataSourceStr + "): " +
                                    oDataSource.ServerStatus.Text);
                        }
                        // The text of an earlier failed attempt is only logged above, so the
                        // connect is tried again.
                        if (sRetVal.Length == 0)
                        {
                            //************************************************************
                            if (bDebugPrint)
                                MessageUtils.LogProcessDataMessage(sDescription,
                                    "Connecting to data source (" + sDataSourceStr + ")...");
                            // If Connect throws, control goes to the catch block with bConnected
                            // still false and no cache entry for this name.
                            oDataSource.Connect();
                            if (bDebugPrint)
                                MessageUtils.LogProcessDataMessage(sDescription,
                                    "Post Connect call for data source (" + sDataSourceStr + ")");

                            // A status code of 2 counts as connected even when StatusText is not
                            // "Connected".
                            if (oDataSource.ServerStatus != null &&
                                (oDataSource.ServerStatus.StatusText == "Connected" ||
                                 (int) oDataSource.ServerStatus.Status == 2))
                            {
                                bConnected = true;
                                // Caching true means later calls for this name return at the cache
                                // check and never reconnect.
                                _dataSourceIsConnectedMap[sDataSourceStr] = true;
                            }
                            else
                            {
                                // Changed to use just Text property because StatusText seems to be empty string at times
                                sRetVal = oDataSource.ServerStatus.Text;
                                if (bDebugPrint)
                                    MessageUtils.LogProcessDataMessage(sDescription,
                                        "Server status text for data source (" + sDataSourceStr + "): " +
                                        sRetVal);
                                // The false result is cached only when the status gives no text; a
                                // failure with text leaves the name uncached so it is tried again.
                                if (sRetVal.Length == 0)
                                {
                                    sRetVal = oDataSource.ServerStatus.Text;

                                    if (sRetVal.Length == 0)
                                    {
                                        bConnected = false;
                                        _dataSourceIsConnectedMap[sDataSourceStr] = false;
                                    }
                                }
                            }

                            // When the attempt failed and produced no message, the status text is
                            // kept in DSConnectionError, and the caller gets an empty string with
                            // bConnected false.
                            if (!bConnected && sRetVal.Length == 0)
                            {
                                DSConnectionError = oDataSource.ServerStatus.Text;

                                if (string.IsNullOrEmpty(DSConnectionError))
                                {
                                    DSConnectionError = oDataSource.ServerStatus.Text;
                                }

                                if (bDebugPrint)
                                    MessageUtils.LogProcessDataMessage(sDescription,
                                        "Connection error for data source (" + sDataSourceStr + "): " +
                                        DSConnectionError);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The stack trace is included in the returned text, and the routine suffix below
                // is still appended.
                sRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            // Every non-empty result, whether from lookup, status or exception, gets the declaring
            // type and method signature appended after a line break.
            if (sRetVal.Length > 0)
                sRetVal = sRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                          MethodBase.GetCurrentMethod().ToString();
            return sRetVal;
        }
    }
}
