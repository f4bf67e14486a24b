/*
 * Reads a process-data tag's default attributes on a background task and returns its description,
 * units and plot limits as strings; it also empties the tag collection and exposes an
 * attribute-name list. GetTagDescUnitsPlotMinMax builds a tag object by late binding from
 * m_PMEPDTagType, adds it to m_PMEPDManager.Tags, then reads its attributes, and ClearTags empties
 * that same collection. Both methods turn an exception into a message with the routine name
 * appended: the async method throws it, while ClearTags returns it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper:ProcessDataHelperBase
    {
        #region Fields


        #endregion Fields

        #region Methods

        void ReleaseCOMObject(ref object comObject)
        {
        }

        #region PMEProcessData Tag Methods

        public Task<Tuple<string,string,string,string>> GetTagDescUnitsPlotMinMax(string tagName, string dataSourceStr)
        {
            // The work runs on a thread-pool thread, so any exception reaches the caller only when
            // the returned task is awaited.
            return Task.Run(() =>
            {
                string retMsg = string.Empty;
                string desc = string.Empty;
                string units = string.Empty;
                double plotMin = 0.0;
                double plotMax = 0.0;
                dynamic graphMin, graphMax;

                //Log messages for debug
                String mstrFullMethodName = "";

                try
                {
                    //Log messages for debug
                    if (AppContentBase.m_DebugPrintLevel >= (int)DebugPrintLever.Routine_Enter_Exit_Parameters)
                    {
                        mstrFullMethodName = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                        MessageUtils.LogProcessDataMessage(mstrFullMethodName, "Start of GetTagDescUnitsPlotMinMax");
                    }

                    // If no object is created, the defaults stand: empty description and units,
                    // and limits of 0.
                    dynamic oPDTag = Activator.CreateInstance(m_PMEPDTagType, tagName, dataSourceStr);
                    if (oPDTag != null)
                    {
                        // Each call adds an entry under a new Guid, so repeated calls for the same
                        // tag keep adding entries until ClearTags runs.
                        m_PMEPDManager.Tags.Add(Guid.NewGuid(), oPDTag);
                        dynamic defaultAttrs = oPDTag.DefaultAttributes;
                        defaultAttrs.Update();

                        desc = defaultAttrs.Description;
                        units = defaultAttrs.Units;

                        graphMax = defaultAttrs.GraphMaximum;
                        // A null limit keeps its 0.0 default; a non-null value must be convertible
                        // to double or the cast throws into the catch below.
                        if (graphMax != null)
                        {
                            plotMax = (double)graphMax;
                        }

                        graphMin = defaultAttrs.GraphMinimum;
                        if (graphMin != null)
                        {
                            plotMin = (double)graphMin;
                        }

                        // A NaN limit is widened to ±1.0e+35, so a NaN maximum is returned as
                        // "1E+35".
                        if (Double.IsNaN(plotMax))
                        {
                            plotMax = 1.0e+35;
                        }

                        if (Double.IsNaN(plotMin))
                        {
                            plotMin = -1.0e+35;
                        }
                    }

                    //Log messages for debug
                    if (AppContentBase.m_DebugPrintLevel >= (int)DebugPrintLever.Routine_Enter_Exit_Parameters)
                    {
                        MessageUtils.LogProcessDataMessage(mstrFullMethodName, "End of GetTagDescUnitsPlotMinMax");
                    }
                }
                catch (Exception Ex)
                {
                    // The exception is captured as text rather than rethrown here, so the single
                    // throw below can add the routine name.
                    retMsg = Ex.Message + "\r\n" + Ex.StackTrace;

                }
                if (retMsg.Length > 0)
                {
                    retMsg = retMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    // Throwing inside Task.Run faults the task; only the message text is kept, not
                    // the original exception type.
                    throw new System.Exception(retMsg);
                }
                else
                {

                    // The limits are formatted with the current culture, so 1.5 may come out as
                    // "1,5" on some systems.
                    return Tuple.Create<string, string, string, string>(desc, units, plotMin.ToString(), plotMax.ToString());
                }
            });
        }
       

        #endregion PMEProcessData Tag Methods

        public override string ClearTags(string dataSourceName)
        {
            string retMsg = string.Empty;
            try
            {
                // With no manager there is nothing to clear, and the method reports success.
                if (m_PMEPDManager != null)
                {
                    m_PMEPDManager.Tags.Clear();
                }
                
            }
            catch (Exception Ex)
            {
                retMsg = Ex.Message + "\r\n" + Ex.StackTrace;

            }
            if (retMsg.Length > 0)
            {
                retMsg = retMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            // An empty string means success; otherwise it holds the message, stack trace and
            // routine name.
            return retMsg;
        }
        #endregion Methods


        #region All String Attribute Name
        public override List<String> DefaulAttrNames
        {
            get
            {
                // Returns the lstAttrs instance itself, so changes a caller makes to the list are
                // seen by this class.
                return lstAttrs;
            }
        }
        #endregion
    }
}
