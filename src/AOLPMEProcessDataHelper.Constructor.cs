/*
 * Builds the helper by resolving PME process-data types from PDUtils.PMEAssembly through
 * reflection and, when that assembly is loaded, creating a Manager instance and copying its data
 * sources into the helper's lists. Field initializers run before the constructor body, so the
 * types are already resolved when the Manager is created. The Manager and its collections are
 * reached through dynamic binding, so their members are looked up at run time. Progress is logged
 * only at a debug print level of 10 or more.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {
        /// <summary>
        /// These types are resolved by name from the loaded PME assembly. If PDUtils.PMEAssembly is
        /// null, they stay null and the constructor's null check skips loading the data sources.
        /// </summary>
        private Type _managerType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.Manager");
        private Type m_PMEPDTagType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.Tag");
        private Type _histQueryType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryQuery");
        private Type _queryType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryTypeEnum");
        private Type m_SteppedEnumType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.SteppedEnum");
        private Type _queryStatusType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.QueryStatusEnum");
        private Type _queryMethod = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryMethodEnum");
        private Type _histUnits = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryUnitsEnum");
        private Type _histAnchor = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryAnchorEnum");
        private Type _histStart = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.HistoryStartEnum");
        private Type m_FormatEnumType = PDUtils.PMEAssembly?.GetType("BelneLia.PME.ProcessData.FormatTypeEnum");

        private readonly Dictionary<string, bool> _dataSourceIsConnectedMap = new Dictionary<string, bool>();
        private readonly List<string> lstAttrs = new List<string>() { "DSCR", "UNITS", "HIP", "LOWP" };

        public AOLPMEProcessDataHelper()
        {
            try
            {
                var msg = "";
                // A level of 9 logs nothing, while 10 or higher logs each step below.
                var debugFlag = AppContentBase.m_DebugPrintLevel >= 10;
                if (debugFlag)
                {
                    // The method name is built once and reused as the prefix for every log message
                    // in this constructor.
                    msg = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                if (PDUtils.PMEAssembly != null)
                {
                    if (debugFlag)
                        MessageUtils.LogProcessDataMessage(msg,
                        "Loading data source from ADSA...");
                    var m = 0;
                    // The instance is kept in m_PMEPDManager rather than a local, so it stays on
                    // the object after construction.
                    m_PMEPDManager = Activator.CreateInstance(_managerType);
                    if (m_PMEPDManager != null) // load data sources from ADSA
                    {
                        dynamic datasourcesFromADSA = m_PMEPDManager.DataSources;
                        if (datasourcesFromADSA != null)
                        {
                            dynamic values = datasourcesFromADSA.Values;
                            // A null or empty collection skips the loop, which leaves m at 0.
                            if (values != null && values.Count > 0)
                            {
                                foreach (var value in values)
                                {
                                    if (debugFlag) MessageUtils.LogProcessDataMessage(msg, "Adding data source name: " + value.Name + "...");
                                    // Each data source and its name are appended in the same pass,
                                    // so both lists grow by one entry per source.
                                    _dataSourceList.Add(value);
                                    m_lstDataSourceName.Add(value.Name);
                                    if (debugFlag) MessageUtils.LogProcessDataMessage(msg, "Data source name (" + value.Name + ") added.");
                                    m++;
                                }
                            }
                        }
                    }
                    // The count m only chooses which debug message to write and has no other
                    // effect.
                    if (m == 0)
                    {
                        if (debugFlag) MessageUtils.LogProcessDataMessage(msg, "No data source name is added.");
                    }
                    else
                    {
                        if (debugFlag) MessageUtils.LogProcessDataMessage(msg, "Data source from ADSA loaded.");
                    }
                }
            }
            catch (COMException) { }
        }
    }
}
