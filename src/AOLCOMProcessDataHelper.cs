/*
 * Wraps a COM process-data sources collection, created by class ID, so callers can look up named
 * data sources and connect to them. The constructor creates the collection, adds each data source
 * object to _dataSourceList and its name to m_lstDataSourceName, and swallows COM failures so
 * construction still completes. ConnectToDataSourceIfNotYet later checks a requested name against
 * DataSourceNames, fetches the object from the same m_dss collection, and connects only when it is
 * not already connected. Diagnostic logging in both methods happens only when the debug print
 * level is 10 or more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
        /// <summary>
        /// COM collection created in the constructor and reused by ConnectToDataSourceIfNotYet to
        /// fetch data sources by name; it stays null if creating it throws.
        /// </summary>
        BelneLia.ProcessData.DataSources m_dss;
        private readonly List<string> lstAttrs = new List<string> { "IP_DESCRIPTION", "IP_ENG_UNITS", "IP_GRAPH_MAXIMUM", "IP_GRAPH_MINIMUM" };

        public AOLCOMProcessDataHelper()
            :
            base()
        {
            string sMethodPath = "";
            try
            {
                // At level 10 or above every step is logged; at 9 or below nothing is, and
                // sMethodPath stays empty.
                bool bOutputDebugInfo = AppContentBase.m_DebugPrintLevel >= 10;
                if (bOutputDebugInfo)
                {
                    sMethodPath = MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
                // Retrieve Process Data sources from Aspen ADSA
                if (bOutputDebugInfo)
                {
                    MessageUtils.LogProcessDataMessage(sMethodPath, "Creating BelneLia.ProcessData.DataSources object m_dss...");
                }
                Guid clsid = new Guid("{426D3A85-5C8B-11D3-B35B-0008C7A0DE24}"); //apdDataSources73.clsid 
                // If creation throws a COMException, the catch below ends the constructor quietly
                // and m_dss is left null.
                m_dss = (BelneLia.ProcessData.DataSources)Activator.CreateInstance (System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(clsid));
                if (bOutputDebugInfo)
                {
                    MessageUtils.LogProcessDataMessage(sMethodPath, "BelneLia.ProcessData.DataSources object m_dss created.");
                    MessageUtils.LogProcessDataMessage(sMethodPath, "Loading data source from ADSA...");
                }
                // Counts added sources only to choose which closing message to log.
                int iI = 0;
                if (m_dss != null && m_dss.Count > 0)
                {
                    // Indices run from 1 through Count, so the collection is read one-based; with
                    // Count 3 the items at 1, 2 and 3 are each added, in that order, to both
                    // lists.
                    for (int j = 1; j <= m_dss.Count; j++)
                    {
                        BelneLia.ProcessData.DataSource ds = m_dss.Item(j);
                        _dataSourceList.Add(ds);
                        if (bOutputDebugInfo)
                        {
                            MessageUtils.LogProcessDataMessage(sMethodPath, "Adding data source name: " + ds.Name + "...");
                        }
                        m_lstDataSourceName.Add(ds.Name);
                        if (bOutputDebugInfo)
                        {
                            MessageUtils.LogProcessDataMessage(sMethodPath, "Data source name (" + ds.Name + ") added.");
                        }
                        iI++;
                    }
                }
                if (iI == 0)
                {
                    if (bOutputDebugInfo)
                    {
                        MessageUtils.LogProcessDataMessage(sMethodPath, "No data source name is added.");
                    }
                }
                else
                {
                    if (bOutputDebugInfo)
                    {
                        MessageUtils.LogProcessDataMessage(sMethodPath, "Data source from ADSA loaded.");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // By pass no ADSA filter exception
            }
        }

        /// <summary>
        /// Returns an error message, empty when nothing failed, and reports through bConnected
        /// whether the named source ends up connected. An empty return does not mean connected:
        /// when HasDataSource is false, or Connect leaves the source unconnected, the result is
        /// empty and bConnected is false, the latter case recording the source's error text in
        /// DSConnectionError.
        /// </summary>
        public override string ConnectToDataSourceIfNotYet(string dataSourceStr, out bool bConnected)
        {
            bConnected = false;
            string sErr = "";
            string sMethodPath = "";
            try
            {
                bool bOutputDebugInfo = AppContentBase.m_DebugPrintLevel >= 10;
                if (bOutputDebugInfo)
                {
                    sMethodPath = MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
                if (HasDataSource)
                {
                    // The name check ignores case, so "abc" matches a listed "ABC"; an unknown
                    // name jumps straight to RetMsg with the not-found message.
                    if (!DataSourceNames.Contains(dataSourceStr, StringComparer.InvariantCultureIgnoreCase))
                    {
                        sErr = string.Format(AOLLocalization.Properties.Resources.CannotFindDataSource, dataSourceStr);
                        goto RetMsg;
                    }
                    if (bOutputDebugInfo)
                    {
                        MessageUtils.LogProcessDataMessage(sMethodPath, "Retrieving data source object by name (" + dataSourceStr + ")...");
                    }
                    // The lookup by name goes to m_dss itself rather than _dataSourceList, and a
                    // null result is reported with the same not-found message.
                    BelneLia.ProcessData.DataSource ds = m_dss.Item(dataSourceStr);
                    if (ds == null)
                    {
                        sErr = string.Format(AOLLocalization.Properties.Resources.CannotFindDataSource, dataSourceStr);
                    }
                    else
                    {
                        if (bOutputDebugInfo)
                        {
                            MessageUtils.LogProcessDataMessage(sMethodPath, "Data source object for (" + dataSourceStr + ") retrieved.");
                        }
                        // An already connected source is not reconnected; otherwise Connect is
                        // called once and Status is read again to decide bConnected.
                        if (ds.Status == BelneLia.ProcessData.apdDataSourceStatusEnum.apdConnected)
                        {
                            if (bOutputDebugInfo)
                            {
                                MessageUtils.LogProcessDataMessage(sMethodPath, "Data source (" + dataSourceStr + ") is connected.");
                            }
                            bConnected = true;
                        }
                        else
                        {
                            if (bOutputDebugInfo)
                            {
                                MessageUtils.LogProcessDataMessage(sMethodPath, "Connecting data source (" + dataSourceStr + ")...");
                            }
                            ds.Connect();
                            if (ds.Status == BelneLia.ProcessData.apdDataSourceStatusEnum.apdConnected)
                            {
                                if (bOutputDebugInfo)
                                {
                                    MessageUtils.LogProcessDataMessage(sMethodPath, "Data source (" + dataSourceStr + ") is connected.");
                                }
                                bConnected = true;
                            }
                        }
                        if (!bConnected)
                        {
                            if (bOutputDebugInfo)
                            {
                                MessageUtils.LogProcessDataMessage(sMethodPath, "Data source (" + dataSourceStr + ") is NOT connected.\r\nError string: " + ds.ErrorString);
                            }
                            DSConnectionError = ds.ErrorString;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception thrown in the block becomes Source followed directly by Message
                // with no separator, and bConnected keeps whatever value it had reached.
                sErr = exc.Source + exc.Message;
            }
        RetMsg:
            if (sErr.Length > 0)
            {
                // The routine name is computed here regardless of debug level, so every non-empty
                // error ends with a new line naming this class and method signature, while an
                // empty result gets nothing appended.
                sErr += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErr;
        }
    }
}
