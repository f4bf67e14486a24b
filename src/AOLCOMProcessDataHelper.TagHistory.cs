/*
 * Reads historian samples for a list of tag and data-source name pairs and appends each tag's
 * time-stamped values to a list the caller supplies. It can also remove registered tags from one
 * or every data source, expose the default attribute names, and release a browse-row COM object.
 * Both string-returning methods signal success with an empty string. On failure they catch the
 * exception and return its text with the routine name appended. Each method finds data sources by
 * Name in the shared _dataSourceList, and logging happens only when the debug level is 10 or
 * higher.
 */
using AOLLocalization.Properties;
using BelneLia.ProcessData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WelraRel
{
	public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
	{
		#region Public Method

		/// <summary>
		/// Get multiple tag histories
		/// </summary>
		/// <param name="tagNamesAndDataSourceNames"></param>
		/// <param name="dtFrom"></param>
		/// <param name="dtTo"></param>
		/// <param name="maxPoint"></param>
		/// <param name="tagNameDataSourceNameValueMaps"></param>
		/// <param name="historyType"></param>
		/// <param name="iPeriodInMinutes"></param>
		/// <returns></returns>
		public override string GetMultipleTagsHistory(List<Tuple<string, string>> tagNamesAndDataSourceNames, DateTime dtFrom, DateTime dtTo, int maxPoint,
			List<Tuple<string, string, List<HistorianValueQuality>>> tagNameDataSourceNameValueMaps, AOLHistoryTypeEnum historyType, int iPeriodInMinutes)
		{
			// An empty result means success; any text here is an error message returned to the
			// caller.
			string returnStr = "";
			string sMsgName = "";

			try
			{
				bool debugPrintLevel10Plus = (AppContentBase.m_DebugPrintLevel >= 10);

				if (debugPrintLevel10Plus)
				{
					sMsgName = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				}

				if (debugPrintLevel10Plus)
				{
					MessageUtils.LogProcessDataMessage(sMsgName, "Retrieving multiple tag history...");
				}

				// Equal start and end times pass this check, but the read further down is then
				// skipped.
				if (dtFrom > dtTo)
				{
					returnStr = Resources.StartTimeMustBeEarlierThanEndTime;
					goto returnFunc;
				}

				foreach (Tuple<string, string> tagNameAndDataSourceName in tagNamesAndDataSourceNames)
				{
					// A pair whose data source name matches nothing in the list is skipped
					// silently and adds no entry to the output list.
					dynamic dataSource = _dataSourceList.FirstOrDefault(p => p.Name == tagNameAndDataSourceName.Item2);

					if (dataSource != null)
					{
						// The tag must be added to the data source before Item can look it up by
						// name.
						dataSource.Tags.Add(tagNameAndDataSourceName.Item1);

						BelneLia.ProcessData.Tag poTag = dataSource.Tags.Item(tagNameAndDataSourceName.Item1);

						HistoryQuery oQuery = poTag.History.Query;

						// Leaving early here keeps the entries already added for earlier pairs in
						// the output list.
						if (oQuery == null)
						{
							returnStr = Resources.ErrorSettingHistoryQuery;
							goto returnFunc;
						}

						if (historyType == AOLHistoryTypeEnum.Actual)
						{
							oQuery.Type = apdHistoryTypeEnum.apdActual;
						}
						else if (historyType == AOLHistoryTypeEnum.Average)
						{
							// dtFrom and dtTo are passed by ref and may be adjusted. Because they
							// are the method's own parameters, the adjusted values carry over to
							// every later tag in the loop. They are also adjusted again for each
							// averaged tag.
							returnStr = PDUtils.ProcessToFromForADSAAveragedImport(iPeriodInMinutes, ref dtFrom, ref dtTo);

							if (returnStr != "")
							{
								goto returnFunc;
							}

							oQuery.Type = apdHistoryTypeEnum.apdAverage;
							oQuery.Method = apdHistoryMethodEnum.apdIntegral;
							oQuery.Anchor = apdHistoryAnchorEnum.apdAnchorEnd;
							oQuery.Start = apdHistoryStartEnum.apdStartTime;
							oQuery.PeriodUnits = apdHistoryUnitsEnum.apdMinute;
							oQuery.Period = iPeriodInMinutes;
						}
						else
						{
							oQuery.Type = apdHistoryTypeEnum.apdBestFit;
						}

						oQuery.BeginTime = dtFrom;
						oQuery.EndTime = dtTo;
						oQuery.MaxPoints = maxPoint;
						oQuery.Stepped = false;

						// A zero-length range reads nothing, and no entry is added for this tag.
						if (oQuery.BeginTime != oQuery.EndTime)
						{
							// The read is repeated as long as the query status reports that more
							// data is pending.
							do
							{
								poTag.History.Read(false);
							}
							while (poTag.History.QueryStatus.Status == apdQueryStatusEnum.apdQueryEndMoreData);

							List<HistorianValueQuality> vqs = new List<HistorianValueQuality>();
							if (poTag.History.Samples.Count > 0)
							{
								// The Samples collection is indexed from 1, so the loop runs from
								// 1 to Count inclusive.
								for (int piSampleIndex = 1; piSampleIndex <= poTag.History.Samples.Count; piSampleIndex++)
								{
									Sample sample = poTag.History.Samples.Item(piSampleIndex);

									if (sample != null)
									{
										// A valid sample is marked "G" and any other sample "B".
										string quality = (sample.Valid) ? "G" : "B";

										HistorianValueQuality vq = new HistorianValueQuality
										{
											Time = sample.Time,
											Value = sample.Value,
											Status = sample.Status,
											Quality = quality
										};

										vqs.Add(vq);
									}
								}
							}

							tagNameDataSourceNameValueMaps.Add(new Tuple<string, string, List<HistorianValueQuality>>(tagNameAndDataSourceName.Item1,
								tagNameAndDataSourceName.Item2, vqs));
						}
					}
				}

				if (debugPrintLevel10Plus)
				{
					MessageUtils.LogProcessDataMessage(sMsgName, "Multiple tag history retrieved.");
				}
			}
			catch (Exception ex)
			{
				// Only the message is kept here, while ClearTags also appends the stack trace.
				returnStr = ex.Message;
			}

			// Both the early gotos and normal completion reach this label, so every path returns
			// through the same formatting.
			returnFunc:

			if (returnStr.Length > 0)
			{
				// The routine name is appended only to error messages, so success still returns an
				// empty string.
				returnStr = returnStr + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}

			return returnStr;
		}

		#endregion

		#region Private Method

		/// <summary>
		/// Release COM  object
		/// </summary>
		/// <param name="comObject"></param>
		void ReleaseCOMObject(ref BrowseRow comObject)
		{
			// Releases the COM object only if it is not null and ignores any exception from that
			// step. The finally block then sets the caller's reference to null through ref, so the
			// caller cannot use the released object again.
			string sMsgName = "";

			try
			{
				bool debugPrintLevel10Plus = (AppContentBase.m_DebugPrintLevel >= 10);

				if (debugPrintLevel10Plus)
				{
					sMsgName = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				}

				if (debugPrintLevel10Plus)
				{
					MessageUtils.LogProcessDataMessage(sMsgName, "Releasing COM object...");
				}

				if (comObject != null)
				{
					Marshal.ReleaseComObject(comObject);
				}

				if (debugPrintLevel10Plus)
				{
					MessageUtils.LogProcessDataMessage(sMsgName, "COM object released.");
				}
			}
			catch (Exception)
			{

			}
			finally
			{
				comObject = null;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get default attribute names
		/// </summary>
		public override List<string> DefaulAttrNames
		{
			get
			{
				// The same list instance stored in lstAttrs is returned, so changes a caller makes
				// to it are seen by every other user of this property.
				return lstAttrs;
			}
		}

		#endregion

		#region Public Function

		/// <summary>
		/// Clear tags
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <returns></returns>
		public override string ClearTags(string dataSourceName)
		{
			string strErrorMsg = string.Empty;
			string sMsgName = "";

			try
			{
				bool debugPrintLevel10Plus = (AppContentBase.m_DebugPrintLevel >= 10);

				if (debugPrintLevel10Plus)
				{
					sMsgName = MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				}

				// A null or empty name clears every data source on the list. A name that matches
				// none of them does nothing and still returns an empty string.
				if (!string.IsNullOrEmpty(dataSourceName))
				{
					dynamic dataSource = _dataSourceList.FirstOrDefault(p => p.Name == dataSourceName);

					if (dataSource != null)
					{
						if (debugPrintLevel10Plus)
						{
							MessageUtils.LogProcessDataMessage(sMsgName, "Clearing tags for data source (" + dataSourceName + ")...");
						}

						dataSource.Tags.RemoveAll();

						if (debugPrintLevel10Plus)
						{
							MessageUtils.LogProcessDataMessage(sMsgName, "Tags for data source (" + dataSourceName + ") cleared.");
						}
					}
				}
				else
				{
					if (debugPrintLevel10Plus)
					{
						MessageUtils.LogProcessDataMessage(sMsgName, "Clearing all tags of all data sources on list...");
					}

					foreach (dynamic dataSource in _dataSourceList)
					{
						dataSource.Tags.RemoveAll();
					}

					if (debugPrintLevel10Plus)
					{
						MessageUtils.LogProcessDataMessage(sMsgName, "All tags of all data sources on list cleared.");
					}
				}
			}
			catch (Exception ex)
			{
				// The stack trace is included so the caller can locate the failing step.
				strErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (strErrorMsg.Length > 0)
			{
				strErrorMsg = strErrorMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}

			return strErrorMsg;
		}

		#endregion
	}
}
