// Stand-in for the PME historian client assembly BelneLia.PME.ProcessData, which the library
// loads by path (PDUtils.IsPMEProcessDataExist) and uses through reflection and dynamic calls
// (AOLPMEProcessDataHelper). It answers from the historian server stand-in
// (stubs/ProcessData/HistorianServer.cs). Callers pick enum members by position
// (Enum.GetValues(type).GetValue(i)); the project's mirrors of these positions are in src/Enums.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.ProcessData;

namespace BelneLia.PME.ProcessData
{
    public enum HistoryTypeEnum { Raw, TimeBased, ByPeriod }
    public enum HistoryMethodEnum { Average }
    /// <summary>TimeUTC: a period's sample is stamped with the (UTC) start time of its period.</summary>
    public enum HistoryAnchorEnum { TimeUTC }
    /// <summary>TimeBased: periods are counted from the query start time.</summary>
    public enum HistoryStartEnum { TimeBased }
    public enum HistoryUnitsEnum { Minutes }
    public enum SteppedEnum { Stepped, Linear, LinearCont }
    public enum QueryStatusEnum { Uninitialized, NotStarted, Processing, Error, Incomplete, Complete, Cancelled, MoreData }
    public enum FormatTypeEnum { Default }
    public enum DataSourceStatusEnum { NotConnected = 0, NotResponding = 1, Connected = 2 }

    public class Manager
    {
        public Manager()
        {
            DataSources = new Dictionary<string, DataSource>(StringComparer.OrdinalIgnoreCase);
            foreach (HistorianSource src in HistorianServer.Load())
                DataSources[src.Name] = new DataSource(src.Name);
            Tags = new TagCollection();
        }

        public Dictionary<string, DataSource> DataSources { get; private set; }
        public TagCollection Tags { get; private set; }
    }

    public class ServerStatus
    {
        public DataSourceStatusEnum Status { get; internal set; }
        public string StatusText { get; internal set; }
        /// <summary>The error text of the last failed connect; empty otherwise.</summary>
        public string Text { get; internal set; }
    }

    public class DataSource
    {
        internal DataSource(string name)
        {
            Name = name;
            ServerStatus = new ServerStatus { Status = DataSourceStatusEnum.NotConnected, StatusText = "Not connected", Text = "" };
        }

        public string Name { get; private set; }
        public ServerStatus ServerStatus { get; private set; }

        public void Connect()
        {
            bool bFound = HistorianServer.Find(HistorianServer.Load(), Name) != null;
            ServerStatus.Status = bFound ? DataSourceStatusEnum.Connected : DataSourceStatusEnum.NotResponding;
            ServerStatus.StatusText = bFound ? "Connected" : "Not responding";
            ServerStatus.Text = bFound ? "" : "Data source " + Name + " is not on the historian server.";
        }

        /// <summary>Names of the tags that match the filter (* and ? wildcards), at most maxHits.</summary>
        public List<string> Browse(string sFilter, int maxHits)
        {
            return HistorianServer.Browse(Name, sFilter, maxHits);
        }
    }

    /// <summary>
    /// A status that callers compare with a boxed QueryStatusEnum value (from Enum.GetValues).
    /// </summary>
    public sealed class QueryStatusValue
    {
        internal QueryStatusValue(QueryStatusEnum value) { Value = value; }

        public QueryStatusEnum Value { get; private set; }

        public static bool operator ==(QueryStatusValue a, object b)
        {
            if (ReferenceEquals(a, null))
                return b == null;
            return a.Equals(b);
        }

        public static bool operator !=(QueryStatusValue a, object b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            var other = obj as QueryStatusValue;
            return other != null ? other.Value == Value : Value.Equals(obj);
        }

        public override int GetHashCode() { return Value.GetHashCode(); }

        public override string ToString() { return Value.ToString(); }
    }

    public class QueryResult
    {
        internal QueryResult() { Set(QueryStatusEnum.NotStarted, ""); }

        public QueryStatusValue Status { get; private set; }
        public string Text { get; private set; }

        internal void Set(QueryStatusEnum status, string text)
        {
            Status = new QueryStatusValue(status);
            Text = text;
        }
    }

    public class AttributeData
    {
        public object Value { get; set; }
        /// <summary>Read: CIM-IO quality code (0 good, 1 bad, 3 unavailable). Write: -1 marks the value good.</summary>
        public short Status { get; set; }
        public int Level { get; set; }
        public bool UseCurrentTime { get; set; }
        public bool Valid { get; set; }
    }

    public class AttributeRequest
    {
        private readonly Tag m_tag;

        internal AttributeRequest(Tag tag, string attributeName)
        {
            m_tag = tag;
            AttributeName = attributeName;
            Data = new AttributeData();
            QueryResult = new QueryResult();
        }

        public string AttributeName { get; set; }
        public AttributeData Data { get; private set; }
        public QueryResult QueryResult { get; private set; }

        /// <summary>Reads the attribute as it stood at the given time.</summary>
        public void Read(DateTime time, bool bSynchronous, object stepped)
        {
            HistorianTag st = HistorianServer.FindTag(m_tag.DataSourceName, m_tag.Name);
            Data = new AttributeData { Value = null, Status = 3, Valid = false };
            if (st == null)
            {
                QueryResult.Set(QueryStatusEnum.Error, "Tag " + m_tag.Name + " not found in data source " + m_tag.DataSourceName + ".");
                return;
            }
            switch ((AttributeName ?? "").ToUpperInvariant())
            {
                case "VAL":
                    HistorianPoint p = st.ValueAt(time);
                    if (p != null)
                        Data = new AttributeData { Value = p.Value, Status = (short)(p.Good ? 0 : 1), Valid = p.Good };
                    break;
                case "DSCR": Data = new AttributeData { Value = st.Description, Status = 0, Valid = true }; break;
                case "UNITS": Data = new AttributeData { Value = st.Units, Status = 0, Valid = true }; break;
                case "HIP": Data = new AttributeData { Value = st.GraphMaximum, Status = 0, Valid = true }; break;
                case "LOWP": Data = new AttributeData { Value = st.GraphMinimum, Status = 0, Valid = true }; break;
                default:
                    QueryResult.Set(QueryStatusEnum.Error, "Attribute " + AttributeName + " not found.");
                    return;
            }
            QueryResult.Set(QueryStatusEnum.Complete, "");
        }

        /// <summary>Writes Data.Value as the new value of the tag (VAL only).</summary>
        public void Write(DateTime time, bool bSynchronous)
        {
            if (!string.Equals(AttributeName, "VAL", StringComparison.OrdinalIgnoreCase))
            {
                QueryResult.Set(QueryStatusEnum.Error, "Attribute " + AttributeName + " cannot be written.");
                return;
            }
            string sErr = HistorianServer.WriteValue(m_tag.DataSourceName, m_tag.Name, Data.UseCurrentTime ? DateTime.Now : time, Data.Value, Data.Status == -1);
            QueryResult.Set(sErr == "" ? QueryStatusEnum.Complete : QueryStatusEnum.Error, sErr);
        }
    }

    public class DefaultAttributes
    {
        private readonly Tag m_tag;

        internal DefaultAttributes(Tag tag)
        {
            m_tag = tag;
            Description = "";
            Units = "";
            GraphMaximum = double.NaN;
            GraphMinimum = double.NaN;
        }

        public string Description { get; private set; }
        public string Units { get; private set; }
        public double GraphMaximum { get; private set; }
        public double GraphMinimum { get; private set; }

        /// <summary>Fetches the tag's description, units and graph limits from the server.</summary>
        public void Update()
        {
            HistorianTag st = HistorianServer.FindTag(m_tag.DataSourceName, m_tag.Name);
            if (st == null)
                return;
            Description = st.Description;
            Units = st.Units;
            GraphMaximum = st.GraphMaximum;
            GraphMinimum = st.GraphMinimum;
        }
    }

    public class Sample
    {
        public DateTime Time { get; internal set; }
        public DateTime TimeUTC { get; internal set; }
        /// <summary>A double, or the text of a text value.</summary>
        public object Value { get; internal set; }
        /// <summary>The historian's point status: -1 for a good point, 1 for a bad one.</summary>
        public short Status { get; internal set; }
        public bool Valid { get; internal set; }
    }

    public class Samples
    {
        private readonly List<Sample> m_items = new List<Sample>();
        public int Count { get { return m_items.Count; } }
        public Sample ElementAt(int index) { return m_items[index]; }
        internal void Add(Sample s) { m_items.Add(s); }
        internal void Clear() { m_items.Clear(); }
    }

    public class HistoryQuery
    {
        public object Type { get; set; }
        public object Method { get; set; }
        public object Anchor { get; set; }
        public object Start { get; set; }
        public object PeriodUnits { get; set; }
        public object Stepped { get; set; }
        public int Period { get; set; }
        public DateTime StartTimeUTC { get; set; }
        public DateTime EndTimeUTC { get; set; }
        public int MaxPoints { get; set; }
    }

    public class HistoryRequest
    {
        private readonly Tag m_tag;

        internal HistoryRequest(Tag tag)
        {
            m_tag = tag;
            QueryResult = new QueryResult();
            Samples = new Samples();
        }

        public QueryResult QueryResult { get; private set; }
        public Samples Samples { get; private set; }

        /// <summary>
        /// Raw and time-based queries give the stored points; by-period queries give the average
        /// of each period (Period minutes) counted from the start time, stamped at the period start.
        /// </summary>
        internal void Run(HistoryQuery q)
        {
            Samples.Clear();
            HistorianTag st = HistorianServer.FindTag(m_tag.DataSourceName, m_tag.Name);
            if (st == null)
            {
                QueryResult.Set(QueryStatusEnum.Error, "Tag " + m_tag.Name + " not found in data source " + m_tag.DataSourceName + ".");
                return;
            }
            DateTime begin = q.StartTimeUTC.ToLocalTime();
            DateTime end = q.EndTimeUTC.ToLocalTime();
            List<HistorianPoint> points;
            if (q.Type is HistoryTypeEnum && (HistoryTypeEnum)q.Type == HistoryTypeEnum.ByPeriod)
                points = st.Averages(begin, end, TimeSpan.FromMinutes(q.Period), false, q.MaxPoints);
            else
                points = st.Actual(begin, end, q.MaxPoints);
            foreach (HistorianPoint p in points)
                Samples.Add(new Sample { Time = p.Time, TimeUTC = p.Time.ToUniversalTime(), Value = p.Value, Status = (short)(p.Good ? -1 : 1), Valid = p.Good });
            QueryResult.Set(QueryStatusEnum.Complete, "");
        }
    }

    public class Tag
    {
        public Tag(string name, string dataSourceName) : this(name, dataSourceName, "", "VAL", FormatTypeEnum.Default) { }

        public Tag(string name, string dataSourceName, string server, string attributeName, FormatTypeEnum format)
        {
            Name = name;
            DataSourceName = dataSourceName;
            DefaultAttributes = new DefaultAttributes(this);
            AttributeRequest = new AttributeRequest(this, attributeName);
            HistoryRequest = new HistoryRequest(this);
        }

        public string Name { get; private set; }
        public string DataSourceName { get; private set; }
        public DefaultAttributes DefaultAttributes { get; private set; }
        public AttributeRequest AttributeRequest { get; private set; }
        public HistoryRequest HistoryRequest { get; private set; }
    }

    public class TagCollection : Dictionary<Guid, Tag>
    {
        public void ReadHistory(HistoryQuery query, bool bAsynchronous)
        {
            foreach (Tag tag in Values)
                tag.HistoryRequest.Run(query);
        }

        public void ReadAttributes(DateTime time, bool bSynchronous, object stepped)
        {
            foreach (Tag tag in Values)
                tag.AttributeRequest.Read(time, bSynchronous, stepped);
        }

        public void WriteAttributes()
        {
            foreach (Tag tag in Values)
                tag.AttributeRequest.Write(DateTime.Now, true);
        }
    }
}
