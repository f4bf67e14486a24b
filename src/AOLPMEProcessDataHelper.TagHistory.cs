/*
 * Reads the history of several tags in one batch through runtime-loaded types and dynamic calls,
 * returning an error string that is empty on success. One history query is set up according to the
 * requested history type. A tag object is then created for each name and data source pair and
 * registered with the shared m_PMEPDManager tag collection. History reads repeat while any tag
 * reports more data. Each tag's samples inside the window become HistorianValueQuality entries
 * appended to the caller's list, and every failure leaves through one exit label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
    {
        public override string GetMultipleTagsHistory(List<Tuple<string, string>> lstTagNameDSTuple, DateTime dtFrom, DateTime dtTo, int maxPoint,
                                                                    List<Tuple<string, string, List<HistorianValueQuality>>> lstTagNameDSListOfHValueQualityTuple,
                                                                    AOLHistoryTypeEnum historyType, int iPeriodInMinutes)
        {
            string errStr = "";
            string tempTagName = string.Empty;
            string tempDSName = string.Empty;

            string strMethodName = "";

            bool bHasCompleteData = true;

            try
            {
                //if "True" check to see if messages should be printed to the file.
                Boolean bPrintMessages = (AppContentBase.m_DebugPrintLevel >= 10 ? true : false);
                if (bPrintMessages)
                {
                    strMethodName = System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                }

                if (bPrintMessages)
                {
                    MessageUtils.LogProcessDataMessage(strMethodName, "Start of GetMultipleTagsHistory");
                }

                // A reversed range returns the localized error before any query or tag object is
                // created.
                if (dtFrom > dtTo)
                {
                    errStr = AOLLocalization.Properties.Resources.StartTimeMustBeEarlierThanEndTime;
                    goto ExitRtn;
                }

                dynamic histQuery = Activator.CreateInstance(_histQueryType);
                if (histQuery != null)
                {
                    // Actual maps to a raw query, Average to a period-averaged query, and any
                    // other history type to a time-based query.
                    if (historyType == AOLHistoryTypeEnum.Actual)
                        histQuery.Type = Enum.GetValues(_queryType).GetValue((int)PMEQueryType.Raw);
                    else if (historyType == AOLHistoryTypeEnum.Average)
                    {
                        // The helper may move dtFrom and dtTo by reference, and the adjusted
                        // values feed both the query times and the later sample filter; a
                        // non-empty result aborts.
                        errStr = PDUtils.ProcessToFromForADSAAveragedImport(iPeriodInMinutes, ref dtFrom, ref dtTo);
                        if (errStr != "")
                            goto ExitRtn;

                        histQuery.Method = Enum.GetValues(_queryMethod).GetValue((int)PMEHistoryMethod.Average);
                        histQuery.Type = Enum.GetValues(_queryType).GetValue((int)PMEQueryType.ByPeriod);
                        histQuery.Anchor = Enum.GetValues(_histAnchor).GetValue((int)PMEHistoryAnchor.TimeUTC);
                        histQuery.Start = Enum.GetValues(_histStart).GetValue((int)PMEHistoryStart.TimeBased);
                        histQuery.PeriodUnits = Enum.GetValues(_histUnits).GetValue((int)HistUnits.Minutes);
                        // The period is a count of minutes because PeriodUnits is set to Minutes
                        // on the line above.
                        histQuery.Period = iPeriodInMinutes;
                    }
                    else
                        histQuery.Type = Enum.GetValues(_queryType).GetValue((int)PMEQueryType.TimeBased);

                    // The query takes UTC times, so local inputs are converted here and again when
                    // samples are filtered.
                    histQuery.StartTimeUTC = dtFrom.ToUniversalTime();
                    histQuery.EndTimeUTC = dtTo.ToUniversalTime();
                    histQuery.MaxPoints = maxPoint;

                    histQuery.Stepped = Enum.GetValues(m_SteppedEnumType).GetValue((int)SvcHistSteppedOption.LinearCont);
                }

                List<dynamic> lstHistTags = new List<dynamic>();
                foreach (Tuple<string, string> tagNameDS in lstTagNameDSTuple)
                {
                    // Each tag is built from its name and data source and gets a fresh Guid key,
                    // so a repeated pair in the input is registered twice.
                    dynamic histTag = Activator.CreateInstance(m_PMEPDTagType, new object[] { tagNameDS.Item1, tagNameDS.Item2 });
                    if (histTag != null)
                    {
                        lstHistTags.Add(histTag);
                        // Adding the tag to the manager's collection is what makes the batch
                        // ReadHistory call below cover it.
                        m_PMEPDManager.Tags.Add(Guid.NewGuid(), histTag);
                    }
                }

                // The flag starts true so at least one read happens; after that it means another
                // read is needed.
                while (bHasCompleteData)
                {
                    m_PMEPDManager.Tags.ReadHistory(histQuery, false);

                    bHasCompleteData = false;

                    foreach (dynamic histTag in lstHistTags)
                    {
                        // One tag reporting MoreData is enough to trigger another read of the
                        // whole collection, so the inner loop stops at the first match.
                        if (histTag.HistoryRequest.QueryResult.Status == Enum.GetValues(_queryStatusType).GetValue((int)QueryStatus.MoreData))
                        {
                            bHasCompleteData = true;
                            break;
                        }

                    }

                }

                foreach (dynamic histTag in lstHistTags)
                {
                    tempTagName = histTag.Name;
                    tempDSName = histTag.DataSourceName;

                    // Only tags whose name and data source still match an input pair, ignoring
                    // case, produce output.
                    if (lstTagNameDSTuple.FirstOrDefault(p => (string.Equals(tempTagName, p.Item1, StringComparison.InvariantCultureIgnoreCase) && string.Equals(tempDSName, p.Item2, StringComparison.InvariantCultureIgnoreCase))) != null)
                    {
                        List<HistorianValueQuality> lstHistoryValueQuality = new List<HistorianValueQuality>();

                        for (int iSample = 0; iSample < histTag.HistoryRequest.Samples.Count; iSample++)
                        {
                            dynamic result = histTag.HistoryRequest.Samples.ElementAt(iSample);
                            double dValue = 0.0;

                            // A value that does not parse stays 0.0 and is still recorded.
                            double.TryParse(result.Value.ToString(), out dValue);

                            // Valid true becomes "G" and anything else "B".
                            string strQuality = (result.Valid == true ? "G" : "B");

                            // Both bounds are inclusive; for example, with a window of 10:00 to
                            // 11:00 UTC, samples at exactly 10:00 and 11:00 are kept.
                            if (result.TimeUTC >= dtFrom.ToUniversalTime() && result.TimeUTC <= dtTo.ToUniversalTime())
                            {
                                // Time is taken from the sample's Time, not the TimeUTC used for
                                // filtering.
                                HistorianValueQuality hValueQuality = new HistorianValueQuality
                                {
                                    Time = result.Time,
                                    Value = dValue,
                                    Status = result.Status,
                                    Quality = strQuality
                                };
                                lstHistoryValueQuality.Add(hValueQuality);
                            }
                        }

                        // A tuple is appended even when no sample fell inside the window, giving
                        // an empty list.
                        lstTagNameDSListOfHValueQualityTuple.Add(Tuple.Create(tempTagName, tempDSName, lstHistoryValueQuality));
                    }
                }

                if (bPrintMessages)
                {
                    MessageUtils.LogProcessDataMessage(strMethodName, "End of GetMultipleTagsHistory");
                }

            }
            catch (Exception e)
            {
                // Entries already appended to the caller's list stay there when an exception is
                // caught.
                errStr = e.Message;
            }

        // The routine name is appended after a CRLF only when an error message exists, so success
        // still returns an empty string.
        ExitRtn:
            if (errStr.Length > 0)
                errStr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return errStr;
        }
    }
}
