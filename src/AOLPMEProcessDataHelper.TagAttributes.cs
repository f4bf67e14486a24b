/*
 * Reads a tag's default attributes through a dynamically created process-data tag object and
 * returns them in a fixed order. It also forwards multi-tag history requests to an overload that
 * takes one more argument. Errors come back as a returned message rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {

        /// <summary>
        /// Returns an empty string on success, or the exception message and stack trace plus the
        /// routine name. On success, attrValues holds Description, Units, graph maximum and graph
        /// minimum, in that order.
        /// </summary>
        public override string GetTagAttributeValues(string tagName, string dataSourceName, List<string> attrNames, List<object> attrValues)
        {
            string errorMsg = string.Empty;
            string location = "";

            // When no names are requested, this returns at once and leaves attrValues untouched.
            if (null == attrNames || attrNames.Count == 0) return errorMsg; //there is nothing to retrieve

            if (attrValues == null)
                attrValues = new List<object>();
            else
                attrValues.Clear();

            try
            {
                // The location string is built only at debug level 10 or higher, so lower levels
                // skip the reflection cost.
                bool bLogMessage = AppContentBase.m_DebugPrintLevel >= 10 ? true : false;
                if (bLogMessage)
                    location = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

                if (bLogMessage)
                    MessageUtils.LogProcessDataMessage(location, "Start of GetTagAttributeValues");

                /*ask POF to refresh its internal cache*/
                m_PMEPDManager.Tags.Clear();

                //needs PME reference 
                if (PDUtils.PMEAssembly != null)
                {
                    dynamic pmetag = Activator.CreateInstance(m_PMEPDTagType, tagName, dataSourceName);
                    if (pmetag != null)
                    {
                        // The tag collection was cleared just above, so after this add it holds
                        // only this tag, under a fresh Guid key.
                        m_PMEPDManager.Tags.Add(Guid.NewGuid(), pmetag);

                        var defaultAttrs = pmetag.DefaultAttributes;
                        // Update is called before any property is read, so the values below are
                        // current.
                        defaultAttrs.Update();

                        attrValues.Add(defaultAttrs.Description);
                        attrValues.Add(defaultAttrs.Units);
                        // A NaN bound is replaced with a large sentinel. For example, a NaN
                        // maximum becomes 1e+35 and a NaN minimum becomes -1e+35, so both range
                        // values are always numeric.
                        if (double.IsNaN(defaultAttrs.GraphMaximum))
                        {
                            attrValues.Add(1e+35);
                        }
                        else
                        {
                            attrValues.Add(defaultAttrs.GraphMaximum);
                        }
                        if (double.IsNaN(defaultAttrs.GraphMinimum))
                        {
                            attrValues.Add(-1e+35);
                        }
                        else
                        {
                            attrValues.Add(defaultAttrs.GraphMinimum);
                        }
                    }
                }

                if (bLogMessage)
                    MessageUtils.LogProcessDataMessage(location, "End of GetTagAttributeValues");
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (errorMsg.Length > 0)
            {
                // A routine suffix is added only when an error occurred, which keeps the success
                // result an empty string.
                errorMsg = errorMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return errorMsg;
        }

        public override string GetMultipleTagsHistory(List<Tuple<string, string>> lstTagNameDSTuple, DateTime from, DateTime to, int maxPoint, List<Tuple<string, string, List<HistorianValueQuality>>> lstTagNameDSListOfHValueQualityTuple, AOLHistoryTypeEnum historyType)
        {
            // Calls the fuller overload with the same arguments and a final value of 1.
            return GetMultipleTagsHistory(lstTagNameDSTuple, from, to, maxPoint, lstTagNameDSListOfHValueQualityTuple, historyType, 1);
        }
    }
}
