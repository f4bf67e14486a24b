/*
 * Reads the requested attributes of one tag from a named data source into a caller-supplied list,
 * and forwards a multi-tag history request to an overload with an extra resolution argument. The
 * attribute reader reports problems through its returned string: empty means success, otherwise it
 * holds the error text and the routine name.
 */
using AOLLocalization;
using BelneLia.ProcessData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
        /// <summary>
        /// Appends exactly one string to attrValues per entry of attrNames, in the same order, so
        /// callers can pair them by index; failed or null reads become "".
        /// </summary>
        public override string GetTagAttributeValues(string tagName, string dataSourceName, System.Collections.Generic.List<string> attrNames, System.Collections.Generic.List<Object> attrValues)
        {
            string res = "";

            try
            {
                string routineName = "";
                if (AppContentBase.m_DebugPrintLevel >= 10)
                {
                    routineName = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                if (AppContentBase.m_DebugPrintLevel >= 10)
                {
                    MessageUtils.LogProcessDataMessage(routineName, "Retrieving attribute values for tag (" + tagName + ")...");
                }

                // If no data source has this name, control jumps to the exit with res still empty,
                // so the caller sees success while attrValues stays unchanged.
                dynamic dataSource = _dataSourceList.FirstOrDefault(p => p.Name == dataSourceName);

                if (dataSource == null)
                {
                    goto ExitAction;
                }

                // Clear the read buffer
                dataSource.Tags.RemoveAll();

                // Because the collection was just cleared, this tag is its only member when it is
                // looked up by name below.
                dataSource.Tags.Add(tagName);
                BelneLia.ProcessData.Tag tag = dataSource.Tags.Item(tagName);
                if (tag == null)
                {
                    res = String.Format(AOLLocalization.Properties.Resources.TagCouldNotBeAddedToDataSource, dataSourceName);
                    goto ExitAction;
                }

                tag.GetAvailableAttrs();

                string val = "";
                foreach (string attrName in attrNames)
                {
                    val = "";
                    // A failure on one attribute is swallowed so val stays "" and the remaining
                    // names are still read, keeping the output aligned.
                    try
                    {
                        BelneLia.ProcessData.Attribute attribute = tag.Attributes.Add(attrName);
                        tag.Attributes.Read(false);
                        val = attribute.ValueAsString;
                        // A NaN graph limit is replaced by a large sentinel: maximum becomes
                        // "1e+35" and minimum "-1e+35".
                        if (attrName == "IP_GRAPH_MAXIMUM" && Double.IsNaN(attribute.Value))
                            val = "1e+35";
                        else if (attrName == "IP_GRAPH_MINIMUM" && Double.IsNaN(attribute.Value))
                            val = "-1e+35";
                    }
                    catch (Exception)
                    {
                    }
                    if (val == null)
                        val = "";
                    attrValues.Add(val);
                }

                if (AppContentBase.m_DebugPrintLevel >= 10)
                {
                    MessageUtils.LogProcessDataMessage(routineName, "Attribute values for tag (" + tagName + ") retrieved.");
                }
            }
            catch (Exception e)
            {
                // Any other failure returns the message plus stack trace; values already appended
                // stay in attrValues.
                res = e.Message + "\r\n" + e.StackTrace;
            }

        ExitAction:
            if (res.Length > 0)
            {
                // The routine name is appended only when there is an error, so success still
                // returns "".
                res = res + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return res;
        }

        public override string GetMultipleTagsHistory(System.Collections.Generic.List<System.Tuple<string, string>> tagNamesAndDataSourceNames, DateTime from, DateTime to, int maxPoint, List<Tuple<string, string, List<HistorianValueQuality>>> tagNameDataSourceNameValueMaps, AOLHistoryTypeEnum historyType)
        {
            return GetMultipleTagsHistory(tagNamesAndDataSourceNames, from, to, maxPoint, tagNameDataSourceNameValueMaps, historyType, 1);// 1 minute resolution
        }
    }
}
