/*
 * Wraps a COM-based process data source so callers can pick a data source by name, connect to it,
 * manage its tag collection, read tag attributes, browse tag names and pull historian samples,
 * then thin those samples to a bounded set of points. One lazily created instance holds the data
 * source collection in m_dss and the currently selected data source in m_dataSource. Connect or
 * CheckConnectedStatus sets that selection, and the tag, browse and query methods then work on it.
 * Public methods catch exceptions and report them as a string that is empty on success; the two
 * connection methods instead return a bool and leave the text in DSConnectionError. The summary
 * methods split a time range into 200 buckets with GetTimeSpanList and keep only a few samples
 * from each bucket.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using AOLLocalization.Properties;
using BelneLia.ProcessData;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Attribute = BelneLia.ProcessData.Attribute;

namespace WelraRel
{
    //dependent on the installed ADSA version
    public class AOLHistorianService
    {
        #region Private Data

        /// <summary>
        /// Collection of configured data sources. It is created once in the constructor and stays
        /// null if that creation fails.
        /// </summary>
        private DataSources m_dss;
        /// <summary>
        /// Data source selected by the last Connect or CheckConnectedStatus call. AddTag,
        /// GetTagHistory, BrowseTags and the other tag and query methods all act on it, so changing
        /// the selection redirects every later call.
        /// </summary>
        private DataSource m_dataSource;
        /// <summary>
        /// Backing field for ProcessDataHelper. It is set on first access and reused afterwards.
        /// </summary>
        private static AOLHistorianService _processDataHelper;
        /// <summary>
        /// Names of the data sources, filled once by the constructor in collection order.
        /// </summary>
        private readonly List<string> _dataSourceNames = new List<string>();
        /// <summary>
        /// Starts empty. The constructor writes it only if creation fails, while Connect and
        /// CheckConnectedStatus overwrite it on every call.
        /// </summary>
        private string _dsConnectionError = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Read-only view over the names list, so callers can't add or remove data source names.
        /// </summary>
        public ReadOnlyCollection<string> DataSourceNames => _dataSourceNames.AsReadOnly();

        /// <summary>
        /// False when the collection could not be created or holds no data sources.
        /// </summary>
        public bool IsADSAConfigured => m_dss != null && m_dss.Count > 0;

        /// <summary>
        /// Last connection error text. Connect and CheckConnectedStatus set it even on success, to
        /// the data source's ErrorString plus any exception text.
        /// </summary>
        public string DSConnectionError
        {
            get => _dsConnectionError;
            private set => _dsConnectionError = value;
        }

        /// <summary>
        /// The constructor is private, so this property is the only way to get an instance. The
        /// same object, with its current selection, is shared by every caller.
        /// </summary>
        public static AOLHistorianService ProcessDataHelper
        {
            get
            {
                if (_processDataHelper == null)
                {
                    _processDataHelper = new AOLHistorianService();
                }
                return _processDataHelper;
            }
        }

        #endregion

        #region Public Methods

        #region Connection and Get data

        /// <summary>
        /// Builds the data source collection and records the name of each data source. Failures are
        /// reported through DSConnectionError instead of being thrown.
        /// </summary>
        private AOLHistorianService() 
        {
            try
            {
                // The data sources collection is created from its COM class ID. If that class is
                // missing, the COMException text is kept in DSConnectionError and m_dss stays null,
                // so IsADSAConfigured reports false and Connect returns false.
                var dsType = Marshal.GetTypeFromCLSID(new Guid("426D3A85-5C8B-11D3-B35B-0008C7A0DE24"));
                m_dss = (DataSources)Activator.CreateInstance(dsType);
                if ((m_dss == null) || (m_dss.Count <= 0))
                {
                    return;
                }

                // Items are addressed from 1 to Count here, so the names keep the collection's
                // order.
                for (int i = 1; i <= m_dss.Count; i++)
                {
                    var dataSource = m_dss.Item(i);
                    _dataSourceNames.Add(dataSource.Name);
                }
            }
            catch (COMException ex)
            {
                // Source and Message are joined with no separator.
                DSConnectionError = ex.Source + ex.Message;
            }
        }

        /// <summary>
        /// Connects the specified data source.
        /// </summary>
        /// <param name="dataSource">The Data Source.</param>
        /// <returns></returns>
        public bool Connect(string dataSource)
        {
            bool connectedStatus = false;
            string exceptionMessage = string.Empty;
            try
            {
                // Looking up the name replaces the shared selection. If m_dss is null this call
                // throws, and the error text ends up in DSConnectionError.
                m_dataSource = m_dss.Item(dataSource);
                if (m_dataSource == null)
                {
                    exceptionMessage = string.Format(Resources.CannotFindDataSource, dataSource);
                }
                else
                {
                    m_dataSource.Connect();

                    // Calling Connect() alone does not count as success. Only an apdConnected
                    // status read afterwards makes the method return true.
                    if (m_dataSource.Status == apdDataSourceStatusEnum.apdConnected)
                    {
                        connectedStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                connectedStatus = false;
                exceptionMessage = ex.Source + ex.Message;
            }
            finally
            {
                // Prefixes the data source's own ErrorString when a data source is selected. This
                // runs after both success and failure.
                DSConnectionError = m_dataSource == null ? exceptionMessage : (m_dataSource.ErrorString + exceptionMessage);
            }
            return connectedStatus;
        }

        /// <summary>
        /// Check Connect status
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        public bool CheckConnectedStatus(string dataSource)
        {
            string exceptionMessage = string.Empty;
            bool status = false;
            try
            {
                // This changes the selected data source without connecting it, so later tag and
                // history calls go to this data source.
                m_dataSource = m_dss.Item(dataSource);

                if (m_dataSource == null || m_dataSource.Status != apdDataSourceStatusEnum.apdConnected)
                {
                    status = false;
                }
                else
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                status = false;
                exceptionMessage = ex.Source + ex.Message;
            }
            finally
            {
                DSConnectionError = m_dataSource == null ? exceptionMessage : (m_dataSource.ErrorString + exceptionMessage);
            }
            return status;
        }

        /// <summary>
        /// Returns an empty string on success. It also returns an empty string when no data source
        /// is selected, since the add is then skipped.
        /// </summary>
        public string AddTag(string tagName)
        {
            string exceptionMessage = "";
            try
            {
                if (m_dataSource != null)
                {
                    m_dataSource.Tags.Add(tagName);
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                // Appends the class name and the reflected method signature. For this method that
                // gives "Routine=AOLHistorianService.System.String AddTag(System.String)".
                exceptionMessage += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return exceptionMessage;
        }

        /// <summary>
        /// Same contract as AddTag: empty on success or when no data source is selected, otherwise
        /// the error text with stack trace and routine.
        /// </summary>
        public string RemoveTag(string tagName)
        {
            string exceptionMessage = "";
            try
            {
                if (m_dataSource != null)
                {
                    m_dataSource.Tags.Remove(tagName);
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Empties the whole tag collection of the selected data source, not just one tag.
        /// </summary>
        public string RemoveAllTags()
        {
            string exceptionMessage = "";
            try
            {
                if (m_dataSource != null &&
                    m_dataSource.Tags != null)
                {
                    m_dataSource.Tags.RemoveAll();
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Get the tag list 
        /// </summary>
        /// <param name="tagList">List of tags in the data source</param>
        /// <returns></returns>
        public string GetTagList(ref List<string> tagList)
        {
            string exceptionMessage = "";
            try
            {
                // Only a connected data source refills the list. Otherwise tagList is left exactly
                // as passed and an empty message comes back.
                if (m_dataSource != null &&
                    m_dataSource.Status == apdDataSourceStatusEnum.apdConnected)
                {
                    tagList.Clear();
                    foreach (BelneLia.ProcessData.Tag tag in m_dataSource.Tags)
                    {
                        tagList.Add(tag.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            return exceptionMessage;
        }

        /// <summary>
        /// Gets the tag tag attribute.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="tagAttribute">The tag attribute.</param>
        /// <param name="attributValue">The attribut value.</param>
        /// <returns></returns>
        public string GetTagTagAttribute(string tagName, string tagAttribute, ref string attributValue)
        {
            string exceptionMessage = "";
            attributValue = "";
            try
            {
                // The tag is added to the shared Tags collection and stays there after this method
                // returns.
                m_dataSource.Tags.Add(tagName);
                BelneLia.ProcessData.Tag tag = m_dataSource.Tags.Item(tagName);

                if (tag == null)
                {
                    exceptionMessage = Resources.ProcessDataTagObjectIsNull;
                    return exceptionMessage;
                }

                // Removing earlier attributes makes the Read below fetch only the requested
                // attribute.
                if (tag.Attributes.Count > 0)
                {
                    tag.Attributes.RemoveAll();
                }

                // A null tagAttribute throws here on Length, and the error is returned as the
                // message.
                if (tagAttribute.Length <= 0)
                {
                    //Use the default attribute
                    tagAttribute = "VAL";
                }

                Attribute attribute = tag.Attributes.Add(tagAttribute);
                if (attribute == null)
                {
                    exceptionMessage = Resources.ProcessDataAttributeIsNull;
                    return exceptionMessage;
                }

                // Reads the attribute values from the data source before ValueAsString is used.
                tag.Attributes.Read(false);
                attributValue = attribute.ValueAsString;

                // Callers always get a non-null string back, even when the data source returns no
                // value.
                if (attributValue == null)
                {
                    attributValue = string.Empty;
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Gets the tag first data point stuff.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="maxPoint">The max number of points allowed in the get before we assume that something is truly wrong and quit.</param>
        /// <param name="type">The type of historian query being called for.</param>
        /// <param name="specifiedPoint">HistoryEntry to save the specific value.</param>
        /// <returns></returns>
        public string GetSpecifiedTypeDataPoint(string tagName, DateTime start, DateTime end, int maxPoint, apdHistoryTypeEnum type, ref HistorianValueQuality specifiedPoint)
        {
            var exceptionMessage = string.Empty;
            try
            {
                // The tag is added before it is looked up, so Item finds it even if it was not in
                // the collection yet.
                m_dataSource.Tags.Add(tagName);
                BelneLia.ProcessData.Tag tag = m_dataSource.Tags.Item(tagName);

                HistoryQuery historyQuery = tag.History.Query;

                if (historyQuery == null)
                {
                    throw new Exception(Resources.ErrorSettingHistoryQuery);
                }
                historyQuery.BeginTime = start;
                historyQuery.EndTime = end;

                // Only one point is requested because only the first sample is used below.
                historyQuery.MaxPoints = 1;
                historyQuery.Stepped = false;
                historyQuery.Type = type;

                // Reads repeat until the query reports complete. A cancelled or failed query ends
                // the loop early, and any samples already gathered are still used.
                while (apdQueryStatusEnum.apdQueryEndComplete != tag.History.QueryStatus.Status)
                {
                    if (tag.History.QueryStatus.Status == apdQueryStatusEnum.apdQueryEndCancelled ||
                        tag.History.QueryStatus.Status == apdQueryStatusEnum.apdQueryEndError)
                    {
                        break;
                    }
                    tag.History.Read(false);
                }
                // The samples collection is indexed from 1. With no samples, specifiedPoint keeps
                // whatever the caller passed, which is null from the summary method.
                if (tag.History.Samples.Count > 0)
                {
                    specifiedPoint = new HistorianValueQuality()
                    {
                        Time = tag.History.Samples.Item(1).Time,
                        Value = tag.History.Samples.Item(1).Value,
                        Status = tag.History.Samples.Item(1).Status,
                        Quality = "Good"
                    };
                }
                // Removes every tag from the collection, not only tagName. If an exception is
                // thrown earlier, this step is skipped.
                m_dataSource.Tags.RemoveAll();
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }

            if (exceptionMessage.Length > 0)
            {
                // The caught text is replaced by a message built from tagName, so the underlying
                // cause is not included in the return value.
                exceptionMessage = string.Format(Resources.ErrorGettingHistoricalDataForTagWithTheMessage, tagName);
                exceptionMessage += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Only for five point summary
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="maxPoint"></param>
        /// <param name="list_valueQuality"></param>
        /// <param name="pointCount"></param>
        /// <returns></returns>
        public string GetTagHistoryForFivePoint(string tagName, DateTime from, DateTime to, int maxPoint, List<HistorianValueQuality> list_valueQuality, 
               int pointCount = 1000)
        {
            string exceptionMessage = "";
            try
            {
                // from equal to to passes this check but fails later in GetTimeSpanList, because a
                // zero span makes the first bucket end before it starts.
                if (from > to)
                {
                    throw new Exception(Resources.StartTimeMustBeEarlierThanEndTime);
                }

                //1. Get start and end time data
                HistorianValueQuality startData = null;
                // The overall first and last points are fetched separately. Their returned
                // messages are not checked, so a failed query leaves the point null, and nulls are
                // removed further down.
                GetSpecifiedTypeDataPoint(tagName, from, to, maxPoint, apdHistoryTypeEnum.apdFirst, ref startData);

                HistorianValueQuality endData = null;
                GetSpecifiedTypeDataPoint(tagName, from, to, maxPoint, apdHistoryTypeEnum.apdLast, ref endData);

                //2. Divide the time range evenly into buckets
                Dictionary<DateTime, DateTime> dic = new Dictionary<DateTime, DateTime>();
                // The bucket count is fixed at 200, so one call makes 2 + 200 × 5 = 1002
                // single-point queries and produces at most 1002 points before duplicates are
                // removed.
                exceptionMessage = GetTimeSpanList(from, to, ref dic, 200);
                if (exceptionMessage.Length > 0)
                {
                    throw new Exception(exceptionMessage);
                }

                //4. Get bucket data
                if (dic != null)
                {
                    // For each bucket, five queries are run (first, last, minimum, maximum and
                    // not-good). Nulls and duplicates under HistorianEqualityComparer are removed
                    // before the bucket's points are appended.
                    foreach (var keyVal in dic)
                    {
                        DateTime startTime = keyVal.Key;
                        DateTime endTime = keyVal.Value;

                        List<HistorianValueQuality> lstData = new List<HistorianValueQuality>();

                        HistorianValueQuality start_Data = null;
                        GetSpecifiedTypeDataPoint(tagName, startTime, endTime, maxPoint, apdHistoryTypeEnum.apdFirst, ref start_Data);

                        HistorianValueQuality end_Data = null;
                        GetSpecifiedTypeDataPoint(tagName, startTime, endTime, maxPoint, apdHistoryTypeEnum.apdLast, ref end_Data);

                        HistorianValueQuality minData = null;
                        GetSpecifiedTypeDataPoint(tagName, startTime, endTime, maxPoint, apdHistoryTypeEnum.apdMinimum, ref minData);

                        HistorianValueQuality maxData = null;
                        GetSpecifiedTypeDataPoint(tagName, startTime, endTime, maxPoint, apdHistoryTypeEnum.apdMaximum, ref maxData);

                        HistorianValueQuality badData = null;
                        GetSpecifiedTypeDataPoint(tagName, startTime, endTime, maxPoint, apdHistoryTypeEnum.apdNotGood, ref badData);

                        lstData.Add(start_Data);
                        lstData.Add(end_Data);
                        lstData.Add(minData);
                        lstData.Add(maxData);
                        lstData.Add(badData);

                        //remove null
                        lstData.RemoveAll(n => n == null);

                        //remove repeated
                        lstData = lstData.Distinct(new HistorianEqualityComparer()).ToList();

                        //add to list
                        list_valueQuality.AddRange(lstData);
                    }
                }

                //3. Add total start and end time
                list_valueQuality.Insert(0, startData);
                // Entries already in list_valueQuality are not cleared, so they stay in the list
                // and are sorted along with the new points.
                list_valueQuality.Insert(list_valueQuality.Count - 1, endData);

                // Nulls from failed or empty queries are removed after both inserts. The sort
                // below then sets the final order, so the insert positions do not decide where the
                // points end up.
                list_valueQuality.RemoveAll(n => n == null);

                list_valueQuality.Sort(new CompareByDateTime());
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }

            if (exceptionMessage.Length > 0)
            {
                exceptionMessage = string.Format(Resources.ErrorGettingHistoricalDataForTagWithTheMessage, tagName);
                exceptionMessage += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Gets the tag Historical Data.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="from">From.</param>
        /// <param name="to">data source time to</param>
        /// <param name="maxPoint">The max number of points allowed in the get before we assume that something is truly wrong and quit.</param>
        /// <param name="list_valueQuality"></param>
        /// <param name="queryType"></param>
        /// <returns></returns>
        public string GetTagHistory(string tagName,DateTime from, DateTime to, int maxPoint, List<HistorianValueQuality> list_valueQuality, 
               apdHistoryTypeEnum queryType = apdHistoryTypeEnum.apdActual)
        {
            string exceptionMessage = "";

            try
            {
                if (from > to)
                {
                    throw new Exception(Resources.StartTimeMustBeEarlierThanEndTime);
                }

                // The tag is added and then looked up. It remains in the shared collection
                // afterwards.
                m_dataSource.Tags.Add(tagName);
                BelneLia.ProcessData.Tag tag = m_dataSource.Tags.Item(tagName);

                HistoryQuery historyQuery = tag.History.Query;
                if (historyQuery == null)
                {
                    throw new Exception(Resources.ErrorSettingHistoryQuery);
                }

                historyQuery.Type = queryType;
                historyQuery.BeginTime = from;
                historyQuery.EndTime = to;
                // maxPoint caps how many samples this query returns.
                historyQuery.MaxPoints = maxPoint;
                historyQuery.Stepped = false;

                // When begin and end are equal, the method returns an empty message and adds no
                // samples, even though the tag has already been added and the query set up.
                if (historyQuery.BeginTime == historyQuery.EndTime)
                {
                    return exceptionMessage;
                }

                // Same read loop as in GetSpecifiedTypeDataPoint: read until complete, and stop
                // early on cancel or error.
                while (apdQueryStatusEnum.apdQueryEndComplete != tag.History.QueryStatus.Status)
                {
                    if (tag.History.QueryStatus.Status == apdQueryStatusEnum.apdQueryEndCancelled ||
                        tag.History.QueryStatus.Status == apdQueryStatusEnum.apdQueryEndError)
                    {
                        break;
                    }
                    tag.History.Read(false);
                }


                if (tag.History.Samples.Count > 0)
                {
                    // Samples are indexed from 1 to Count. Every sample gets quality "G", and the
                    // results are appended to the caller's list without clearing it.
                    for (int i = 1; i <= tag.History.Samples.Count; i++)
                    {
                        string quality = "G";
                        HistorianValueQuality valueQuality = new HistorianValueQuality()
                        {
                            Time = tag.History.Samples.Item(i).Time,
                            Value = tag.History.Samples.Item(i).Value,
                            Status = tag.History.Samples.Item(i).Status,
                            Quality = quality
                        };
                        list_valueQuality.Add(valueQuality);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }
            if (exceptionMessage.Length > 0)
            {
                // Here the caught text is kept, after a message built from tagName.
                exceptionMessage = string.Format(Resources.ErrorGettingHistoricalDataForTagWithTheMessage, tagName) + exceptionMessage;
            }
            return exceptionMessage;
        }
        #endregion

        #region Browse Tags

        /// <summary>
        /// Browses the tags.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        public string BrowseTags(BrowserTagsRequest request, ref BrowserTagsResult results)
        {
            string exceptionMessage = "";
            try
            {
                // A null request is reported through the returned message, not thrown to the
                // caller.
                if (request == null)
                {
                    throw new ArgumentException(Resources.BrowserTagsRequestIsNull);
                }

                // Passing results by ref lets a newly created result object reach the caller.
                if (results == null)
                {
                    results = new BrowserTagsResult();
                }

                if (string.IsNullOrWhiteSpace(request.TagFilter))
                {
                    // A blank filter with IsMatchAll returns at once and adds nothing. A blank
                    // filter without it browses with the "*" pattern.
                    if (request.IsMatchAll)
                    {
                        return string.Empty;
                    }
                    m_dataSource.BrowseData.Query.Name = "*";
                }
                else
                {
                    m_dataSource.BrowseData.Query.Name = request.TagFilter;
                }
                // MaxHits is set before the connection check, so it is also applied when the data
                // source is disconnected and nothing is read.
                m_dataSource.BrowseData.Query.MaxHits = request.MaxHits;
                if (m_dataSource.Status != apdDataSourceStatusEnum.apdConnected)
                {
                    exceptionMessage = Resources.DatasourceIsNotConnected;
                }
                else
                {
                    m_dataSource.BrowseData.Read(false);

                    int count = m_dataSource.BrowseData.Count;
                    // Browse rows are indexed from 1 to Count.
                    for (int j = 1; j <= count; j++)
                    {
                        BrowseRow row = m_dataSource.BrowseData.Item(j);
                        string tag = row.TagName;
                        string mapName = row.MapName;
                        if (!string.IsNullOrEmpty(tag) && !string.IsNullOrEmpty(mapName))
                        {
                            // Rows whose map name ends with "DEF" are skipped, as are rows with no
                            // tag or map name. Matches are appended without clearing
                            // MatchedTagsNames.
                            if (!mapName.EndsWith("DEF"))
                            {
                                results.MatchedTagsNames.Add(tag);
                            }
                        }
                        // Each row is released right after its names are read, so only one row is
                        // held at a time.
                        ReleaseCOMObject(ref row);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (exceptionMessage != "")
            {
                exceptionMessage = string.Format(Resources.ErrorRetrievingTags, exceptionMessage);
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Drops this wrapper's reference with Marshal.ReleaseComObject and ignores any failure. It
        /// sets the caller's variable to null so the released object is not used again.
        /// </summary>
        private void ReleaseCOMObject(ref BrowseRow comObject)
        {
            try
            {
                if (comObject != null)
                {
                    Marshal.ReleaseComObject(comObject);
                }
            }
            catch (Exception)
            {
                //do nothing here - we need to catch here, because some of the releases may have failed
            }
            finally
            {
                comObject = null;
            }
        }

        #endregion

        #region Get tags Attribute Value

        /// <summary>
        /// Get the tag attribute value
        /// </summary>
        /// <param name="TagName">Tag</param>
        /// <param name="AttributeName">Attribute name</param>
        /// <param name="AttributeValue">Attribute value</param>
        /// <returns></returns>
        public string GetTagAttributeValue(string TagName, string AttributeName, ref string AttributeValue)
        {
            string exceptionMessage = "";

            try
            {
                // Clearing first means TagName is the only tag left in the shared collection after
                // this call.
                m_dataSource.Tags.RemoveAll();
                m_dataSource.Tags.Add(TagName);
                BelneLia.ProcessData.Tag tag = m_dataSource.Tags.Item(TagName);
                if (tag == null)
                {
                    exceptionMessage = string.Format(Resources.TagCouldNotBeAddedToDataSource, m_dataSource.Name);
                }
                else
                {
                    bool validAttributeName = false;
                    // The name must equal an available attribute name exactly, using
                    // case-sensitive string equality. The list is read from 1 to Count through i +
                    // 1.
                    AvailableAttrs avL = tag.GetAvailableAttrs();
                    int nObj = avL.Count;
                    for (int i = 0; i < nObj; i++)
                    {
                        AvailableAttr av = avL.Item(i + 1);
                        if (AttributeName == av.Name)
                        {
                            validAttributeName = true;
                            break;
                        }
                    }
                    // An unknown attribute name is not treated as an error: both the value and the
                    // returned message are empty.
                    if (!validAttributeName)
                    {
                        AttributeValue = string.Empty;
                        return exceptionMessage;
                    }

                    Attribute attribute = tag.Attributes.Add(AttributeName);
                    tag.Attributes.Read(false);
                    AttributeValue = attribute.ValueAsString;

                    // Callers always get a non-null value back.
                    if (AttributeValue == null)
                    {
                        AttributeValue = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (exceptionMessage != "")
            {
                exceptionMessage = string.Format(Resources.ErrorWhileRetrievingTagAttribute, AttributeName) + "\r\n" + exceptionMessage;
            }

            return exceptionMessage;
        }

        #endregion 

        #region Sample Historian data

        /// <summary>
        /// Keeps the samples that fall inclusively between startTime and endTime. If more than
        /// pointCount + 2 remain, they are reduced to the overall first and last samples plus up to
        /// five samples from each of 200 buckets. Results go into lstDescData, which is cleared
        /// first.
        /// </summary>
        public string SamplingHistorianData(List<HistorianValueQuality> lstSourceData, List<HistorianValueQuality> lstDescData, DateTime startTime, 
               DateTime endTime, int pointCount = 1000)
        {
            string message = string.Empty;

            // Equal times are rejected as well. lstDescData is left untouched in that case.
            if (endTime <= startTime)
            {
                message = Resources.StartTimeMustBeEarlierThanEndTime;
            }
            else
            {
                if (lstDescData == null)
                {
                    lstDescData = new List<HistorianValueQuality>();
                }
                lstDescData.Clear();

                try
                {
                    var query = from data in lstSourceData
                                where data.Time >= startTime && data.Time <= endTime
                                select data;
                    List<HistorianValueQuality> lstTempData = new List<HistorianValueQuality>();
                    lstTempData.AddRange(query.ToList());

                    List<HistorianValueQuality> lstResData = new List<HistorianValueQuality>();
                    // With pointCount 1000, up to 1002 samples are copied as they are, while 1003
                    // or more are thinned.
                    if (lstTempData.Count <= pointCount + 2)
                    {
                        lstDescData.AddRange(lstTempData);
                    }
                    else
                    {
                        HistorianValueQuality startData = null;
                        HistorianValueQuality endData = null;

                        //1. get total start and end time data
                        startData = lstTempData[0];
                        // The ends are taken in lstSourceData's order, before any sort, and then
                        // removed so that no bucket contains them.
                        endData = lstTempData[lstTempData.Count - 1];

                        lstTempData.RemoveAt(0);

                        lstTempData.RemoveAt(lstTempData.Count - 1);

                        Dictionary<DateTime, DateTime> dic = new Dictionary<DateTime, DateTime>();
                        // The bucket count is 200 no matter what pointCount is. This yields at
                        // most 200 × 5 + 2 = 1002 points.
                        message = GetTimeSpanList(startTime, endTime, ref dic, 200);
                        // If building the buckets fails, lstDescData stays empty and the error
                        // text is returned.
                        if (message.Length == 0)
                        {
                            //3. get one-one peroid data
                            lstTempData.Sort(new CompareByDateTime());

                            // The samples are sorted before bucketing because GetBucketData takes
                            // each bucket's first and last sample by position.
                            foreach (var sTime in dic.Keys)
                            {
                                DateTime eTime = dic[sTime];

                                List<HistorianValueQuality> lstData = new List<HistorianValueQuality>();
                                List<HistorianValueQuality> lstResultData = new List<HistorianValueQuality>();

                                var query1 = from data in lstTempData
                                             where data.Time >= sTime && data.Time <= eTime
                                             select data;
                                lstData.AddRange(query1.ToList());

                                if (lstData.Count > 0)
                                {
                                    GetBucketData(lstData, lstResultData);

                                    lstResData.AddRange(lstResultData);

                                    // Matched samples are removed so that later buckets scan a
                                    // shorter list.
                                    lstTempData.RemoveAll(d => d.Time >= sTime && d.Time <= eTime);
                                }
                            }

                            //4.add start and end point;
                            lstResData.Insert(0, startData);
                            lstResData.Insert(lstResData.Count - 1, endData);

                            lstResData.RemoveAll(t => t == null);

                            lstResData = lstResData.Distinct(new HistorianEqualityComparer()).ToList();

                            lstDescData.AddRange(lstResData);
                        }
                    }

                    // Every path that gets past the guard clause ends with this sort, including
                    // the copy-everything path.
                    lstDescData.Sort(new CompareByDateTime());
                }
                catch (Exception ex)
                {
                    message = ex.Message + "\r\n" + ex.StackTrace;
                }
            }

            if (message.Length > 0)
            {
                message += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return message;
        }

        /// <summary>
        /// Fills dicTimeRange with bucketCount consecutive buckets, each keyed by its start time
        /// with its end time as the value. It returns an empty string on success, or the error text
        /// with the routine appended.
        /// </summary>
        public string GetTimeSpanList(DateTime startTime, DateTime endTime, ref Dictionary<DateTime, DateTime> dicTimeRange, int bucketCount = 200)
        {
            string message = string.Empty;

            try
            {
                // For example, one hour split into 200 buckets gives 3600 / 200 = 18 seconds per
                // bucket.
                double avgTimeSpan = (endTime - startTime).TotalSeconds / bucketCount;   //average duration

                // Because the dictionary is passed by ref, a new dictionary created here reaches
                // the caller. An existing one is cleared first.
                if (dicTimeRange == null)
                {
                    dicTimeRange = new Dictionary<DateTime, DateTime>();
                }
                dicTimeRange.Clear();

                for (int i = 0; i < bucketCount; i++)
                {
                    DateTime sTime = startTime.AddSeconds(i * avgTimeSpan);
                    if (sTime > endTime || sTime < startTime)
                    {
                        // These checks throw a bare Exception, so the returned text is the default
                        // exception message plus the stack trace.
                        throw new Exception();
                    }

                    // Each bucket ends one tick before the next begins, so a sample on a
                    // boundary falls in exactly one bucket. With 0 to 2000 seconds and 200
                    // buckets, bucket 0 spans 0 to just under 10 s and bucket 1 starts at 10 s.
                    // The last bucket is stretched to endTime.
                    DateTime eTime = startTime.AddSeconds((i + 1) * avgTimeSpan).AddTicks(-1);
                    if (i == bucketCount - 1)
                    {
                        eTime = endTime;
                    }
                    // Equal start and end times give a zero span, so bucket 0 ends one tick before
                    // it starts and fails this check.
                    if (eTime < sTime || eTime > endTime)
                    {
                        throw new Exception();
                    }

                    // If two buckets get the same start time, the later one overwrites the
                    // earlier, and the count check below then fails.
                    dicTimeRange[sTime] = eTime;
                }

                // A bucketCount of 0 runs no iterations and passes this check with an empty
                // dictionary. A negative bucketCount fails the check.
                if (dicTimeRange.Count != bucketCount) 
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                message = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (message.Length > 0)
            {
                message += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return message;
        }

        /// <summary>
        ///  get maxValue,minValue, badValue and lastPoint
        /// </summary>
        /// <param name="lstData"></param>
        /// <param name="lstResData"></param>
        private void GetBucketData(List<HistorianValueQuality> lstData, List<HistorianValueQuality> lstResData)
        {
            // When there is no data, lstResData is returned unchanged instead of being cleared.
            if (lstData == null || lstData.Count == 0)
            {
                return;
            }

            if (lstResData == null)
            {
                lstResData = new List<HistorianValueQuality>();
            }
            lstResData.Clear();
            List<HistorianValueQuality> lstTemp = new List<HistorianValueQuality>();
            lstTemp.AddRange(lstResData);

            //first and last point
            HistorianValueQuality firstPoint = lstData[0];
            // First and last are read by position before the value sort below reorders lstData, so
            // they follow the order the caller supplied.
            HistorianValueQuality lastPoint = lstData[lstData.Count - 1];

            // This sorts the caller's list in place, so the per-bucket list passed in is left in
            // value order.
            lstData.Sort(new CompareByValue());
            // When several samples share the minimum or maximum value, the first one in sorted
            // order is picked.
            HistorianValueQuality minPoint = lstData.FirstOrDefault(p => p.Value == lstData.Min(t => t.Value));

            HistorianValueQuality maxPoint = lstData.FirstOrDefault(p => p.Value == lstData.Max(t => t.Value));

            // The first entry, in sorted order, whose Status is not -1. It is null when every
            // Status is -1.
            HistorianValueQuality badPoint = lstData.Find(d => d.Status != -1);

            lstTemp.Add(firstPoint);
            lstTemp.Add(lastPoint);
            lstTemp.Add(maxPoint);
            lstTemp.Add(minPoint);
            lstTemp.Add(badPoint);

            lstTemp.RemoveAll(t => t == null);
            // After nulls and duplicates are removed, at most five points are added to lstResData.
            lstTemp = lstTemp.Distinct(new HistorianEqualityComparer()).ToList(); 

            if (lstTemp.Count > 0)
            {
                lstResData.AddRange(lstTemp);
            }
        }
        #endregion 
        #endregion
    }
}
