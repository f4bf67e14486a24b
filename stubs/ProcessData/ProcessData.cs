// Stand-in for the COM historian client library BelneLia.ProcessData (data sources, tags,
// attributes, history, browsing), answering from the historian server stand-in
// (HistorianServer.cs). Collections are 1-based like the COM ones. The real objects are created
// from a CLSID, which Mono refuses; these classes are the members the callers use.
// The classes use this library's enums, which the first commit embedded in the project as
// src/BelneLia/ProcessData/ApDataAccess.cs; Stubs.csproj compiles that file, for them and the library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace BelneLia.ProcessData
{
    public class DataSources
    {
        private readonly List<DataSource> m_items;

        public DataSources()
        {
            m_items = HistorianServer.Load().Select(s => new DataSource(s.Name)).ToList();
        }

        public int Count { get { return m_items.Count; } }

        public DataSource Item(int index) { return m_items[index - 1]; }

        public DataSource Item(string name)
        {
            return m_items.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class DataSource
    {
        public DataSource(string name)
        {
            Name = name;
            Status = apdDataSourceStatusEnum.apdNotConnected;
            ErrorString = "";
            Tags = new Tags(this);
            BrowseData = new BrowseData(this);
        }

        public string Name { get; private set; }
        public apdDataSourceStatusEnum Status { get; private set; }
        public string ErrorString { get; private set; }
        public Tags Tags { get; private set; }
        public BrowseData BrowseData { get; private set; }

        public void Connect()
        {
            if (HistorianServer.Find(HistorianServer.Load(), Name) != null)
            {
                Status = apdDataSourceStatusEnum.apdConnected;
                ErrorString = "";
            }
            else
            {
                Status = apdDataSourceStatusEnum.apdNotResponding;
                ErrorString = "Data source " + Name + " is not on the historian server.";
            }
        }

        /// <summary>Reads the attributes of every tag in Tags.</summary>
        public void ReadAttributes(bool bAsync)
        {
            foreach (Tag tag in Tags)
                tag.Attributes.Read(bAsync);
        }
    }

    public class Tags : IEnumerable
    {
        private readonly DataSource m_ds;
        private readonly List<Tag> m_items = new List<Tag>();

        internal Tags(DataSource ds) { m_ds = ds; }

        public Tag Add(string name)
        {
            Tag tag = Item(name);
            if (tag == null)
            {
                tag = new Tag(m_ds, name);
                m_items.Add(tag);
            }
            return tag;
        }

        public Tag Item(string name)
        {
            return m_items.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Remove(string name) { m_items.RemoveAll(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)); }

        public void RemoveAll() { m_items.Clear(); }

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class Tag
    {
        internal static readonly string[] AttrNames = { "VAL", "IP_DESCRIPTION", "IP_ENG_UNITS", "IP_GRAPH_MAXIMUM", "IP_GRAPH_MINIMUM" };

        internal readonly DataSource m_ds;

        internal Tag(DataSource ds, string name)
        {
            m_ds = ds;
            Name = name;
            Attributes = new Attributes(this);
            History = new TagHistory(this);
        }

        public string Name { get; private set; }
        public Attributes Attributes { get; private set; }
        public TagHistory History { get; private set; }

        internal HistorianTag ServerTag { get { return HistorianServer.FindTag(m_ds.Name, Name); } }

        public AvailableAttrs GetAvailableAttrs()
        {
            return new AvailableAttrs(ServerTag == null ? new string[0] : AttrNames);
        }

        /// <summary>
        /// Writes a value of the attribute; status -1 marks the value good, any other status bad.
        /// </summary>
        public void WriteAttribute(string attrName, DateTime time, bool useCurrentTime, object value, int level, short status)
        {
            if (attrName != "VAL")
                throw new COMException("Attribute " + attrName + " cannot be written.");
            string sErr = HistorianServer.WriteValue(m_ds.Name, Name, useCurrentTime ? DateTime.Now : time.ToLocalTime(), value, status == -1);
            if (sErr != "")
                throw new COMException(sErr);
        }
    }

    public class AvailableAttrs
    {
        private readonly List<AvailableAttr> m_items;
        internal AvailableAttrs(IEnumerable<string> names) { m_items = names.Select(n => new AvailableAttr { Name = n }).ToList(); }
        public int Count { get { return m_items.Count; } }
        public AvailableAttr Item(int index) { return m_items[index - 1]; }
    }

    public class AvailableAttr
    {
        public string Name { get; internal set; }
    }

    public class AttributesQuery
    {
        public bool UseCurrentTime { get; set; }
    }

    public class Attributes
    {
        private readonly Tag m_tag;
        private readonly List<Attribute> m_items = new List<Attribute>();

        internal Attributes(Tag tag) { m_tag = tag; Query = new AttributesQuery { UseCurrentTime = true }; }

        public AttributesQuery Query { get; private set; }
        public int Count { get { return m_items.Count; } }

        public Attribute Add(string name)
        {
            Attribute attr = Item(name);
            if (attr == null)
            {
                attr = new Attribute(name);
                m_items.Add(attr);
            }
            return attr;
        }

        public Attribute Item(string name) { return m_items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)); }

        public void RemoveAll() { m_items.Clear(); }

        /// <summary>
        /// Fills every attribute from the server. VAL carries a CIM-IO quality code in Status
        /// (0 good, 1 bad); an unknown tag or attribute gives no value and status 3 (unavailable).
        /// </summary>
        public void Read(bool bAsync)
        {
            HistorianTag st = m_tag.ServerTag;
            DateTime time = DateTime.Now;
            foreach (Attribute a in m_items)
            {
                a.Value = null;
                a.Status = 3;
                if (st == null)
                    continue;
                switch (a.Name.ToUpperInvariant())
                {
                    case "VAL":
                        HistorianPoint p = st.ValueAt(time);
                        if (p != null)
                        {
                            a.Value = p.Value;
                            a.Status = (short)(p.Good ? 0 : 1);
                        }
                        continue;
                    case "IP_DESCRIPTION": a.Value = st.Description; break;
                    case "IP_ENG_UNITS": a.Value = st.Units; break;
                    case "IP_GRAPH_MAXIMUM": a.Value = st.GraphMaximum; break;
                    case "IP_GRAPH_MINIMUM": a.Value = st.GraphMinimum; break;
                    default: continue;
                }
                a.Status = 0;
            }
        }
    }

    public class Attribute
    {
        internal Attribute(string name) { Name = name; }

        public string Name { get; private set; }
        public dynamic Value { get; internal set; }
        public short Status { get; internal set; }

        public string ValueAsString
        {
            get { return Value == null ? null : Convert.ToString((object)Value, System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    public class HistoryQuery
    {
        public apdHistoryTypeEnum Type { get; set; }
        public apdHistoryMethodEnum Method { get; set; }
        public apdHistoryAnchorEnum Anchor { get; set; }
        public apdHistoryStartEnum Start { get; set; }
        public apdHistoryUnitsEnum PeriodUnits { get; set; }
        public int Period { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public int MaxPoints { get; set; }
        public bool Stepped { get; set; }
    }

    public class QueryStatus
    {
        public apdQueryStatusEnum Status { get; internal set; }
    }

    public class TagHistory
    {
        private readonly Tag m_tag;

        internal TagHistory(Tag tag)
        {
            m_tag = tag;
            Query = new HistoryQuery();
            QueryStatus = new QueryStatus { Status = apdQueryStatusEnum.apdQueryNotStarted };
            Samples = new Samples();
        }

        public HistoryQuery Query { get; private set; }
        public QueryStatus QueryStatus { get; private set; }
        public Samples Samples { get; private set; }

        /// <summary>
        /// Runs the query on the server. Actual and best-fit give the stored points; average gives
        /// the mean of each period from BeginTime on (stamped at the period's start or end by the
        /// anchor); first, last, minimum, maximum and not-good give one stored point each.
        /// History samples carry the historian's point status: -1 for a good point, 1 for a bad one.
        /// </summary>
        public void Read(bool bAsync)
        {
            Samples.Clear();
            HistoryQuery q = Query;
            HistorianTag st = m_tag.ServerTag;
            if (st == null)
            {
                QueryStatus.Status = apdQueryStatusEnum.apdQueryEndError;
                return;
            }
            List<HistorianPoint> points;
            List<HistorianPoint> all = st.Actual(q.BeginTime, q.EndTime, 0);
            switch (q.Type)
            {
                case apdHistoryTypeEnum.apdActual:
                case apdHistoryTypeEnum.apdBestFit:
                    points = st.Actual(q.BeginTime, q.EndTime, q.MaxPoints);
                    break;
                case apdHistoryTypeEnum.apdAverage:
                    double minutes = q.PeriodUnits == apdHistoryUnitsEnum.apdDay ? 1440 : q.PeriodUnits == apdHistoryUnitsEnum.apdHour ? 60 : q.PeriodUnits == apdHistoryUnitsEnum.apdMinute ? 1 : 1.0 / 60;
                    points = st.Averages(q.BeginTime, q.EndTime, TimeSpan.FromMinutes(q.Period * minutes), q.Anchor == apdHistoryAnchorEnum.apdAnchorEnd, q.MaxPoints);
                    break;
                case apdHistoryTypeEnum.apdFirst:
                    points = all.Take(1).ToList();
                    break;
                case apdHistoryTypeEnum.apdLast:
                    points = all.Skip(Math.Max(0, all.Count - 1)).ToList();
                    break;
                case apdHistoryTypeEnum.apdMinimum:
                    points = all.Where(p => p.Value is double).OrderBy(p => (double)p.Value).Take(1).ToList();
                    break;
                case apdHistoryTypeEnum.apdMaximum:
                    points = all.Where(p => p.Value is double).OrderByDescending(p => (double)p.Value).Take(1).ToList();
                    break;
                case apdHistoryTypeEnum.apdNotGood:
                    points = all.Where(p => !p.Good).Take(1).ToList();
                    break;
                default:
                    QueryStatus.Status = apdQueryStatusEnum.apdQueryEndError;
                    return;
            }
            foreach (HistorianPoint p in points)
                Samples.Add(new Sample { Time = p.Time, Value = p.Value is double ? (double)p.Value : double.NaN, Status = (short)(p.Good ? -1 : 1), Valid = p.Good });
            QueryStatus.Status = apdQueryStatusEnum.apdQueryEndComplete;
        }
    }

    public class Samples
    {
        private readonly List<Sample> m_items = new List<Sample>();
        public int Count { get { return m_items.Count; } }
        public Sample Item(int index) { return m_items[index - 1]; }
        internal void Add(Sample s) { m_items.Add(s); }
        internal void Clear() { m_items.Clear(); }
    }

    public class Sample
    {
        public DateTime Time { get; internal set; }
        public double Value { get; internal set; }
        public short Status { get; internal set; }
        public bool Valid { get; internal set; }
    }

    public class BrowseQuery
    {
        public string Name { get; set; }
        public int MaxHits { get; set; }
    }

    public class BrowseData
    {
        private readonly DataSource m_ds;
        private readonly List<BrowseRow> m_rows = new List<BrowseRow>();

        internal BrowseData(DataSource ds) { m_ds = ds; Query = new BrowseQuery { Name = "*" }; }

        public BrowseQuery Query { get; private set; }
        public int Count { get { return m_rows.Count; } }
        public BrowseRow Item(int index) { return m_rows[index - 1]; }

        /// <summary>One row per tag whose name matches Query.Name (* and ? wildcards).</summary>
        public void Read(bool bAsync)
        {
            m_rows.Clear();
            foreach (string name in HistorianServer.Browse(m_ds.Name, Query.Name, Query.MaxHits))
            {
                HistorianPoint last = HistorianServer.FindTag(m_ds.Name, name).Points.LastOrDefault();
                m_rows.Add(new BrowseRow { TagName = name, MapName = last != null && last.Value is string ? "TextMap" : "AnalogMap" });
            }
        }
    }

    public class BrowseRow
    {
        public string TagName { get; internal set; }
        public string MapName { get; internal set; }
    }
}
