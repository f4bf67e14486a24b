// Stand-in for the plant historian server behind both historian client APIs (the COM client
// BelneLia.ProcessData and the PME client BelneLia.PME.ProcessData) and behind the data source
// locator (BelneLia.ADSA). It keeps nothing of its own: every request reads the small text file
// named by the environment variable HISTORIAN_STANDIN_FILE, and a write appends a line to it.
// Without the variable (or the file) the server has no data sources.
//
// File format: one record a line, fields separated by '|', blank lines and lines starting with
// '#' are skipped, names are matched ignoring case.
//   source|<data source>|<service category id>[,<service category id>…]
//   tag|<data source>|<tag>|<description>|<units>|<graph minimum>|<graph maximum>
//   value|<data source>|<tag>|<local time yyyy-MM-dd HH:mm:ss[.fff]>|<value>|<quality G or B>
// A value that does not parse as a number (invariant culture) is a text value; an empty graph
// limit is unset (NaN). The current value of a tag is its value with the latest time stamp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneLia.ProcessData
{
    public static class HistorianServer
    {
        public const string FileVariable = "HISTORIAN_STANDIN_FILE";
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable(FileVariable); }
        }

        /// <summary>Reads the data file as it is now.</summary>
        public static List<HistorianSource> Load()
        {
            var sources = new List<HistorianSource>();
            string path = FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return sources;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split('|').Select(s => s.Trim()).ToArray();
                string kind = f[0].ToLowerInvariant();
                if (kind == "source" && f.Length >= 2)
                {
                    var src = new HistorianSource { Name = f[1] };
                    if (f.Length > 2)
                        src.Services.AddRange(f[2].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
                    sources.Add(src);
                    continue;
                }
                if ((kind == "tag" && f.Length >= 3) || (kind == "value" && f.Length >= 6))
                {
                    HistorianSource src = Find(sources, f[1]);
                    if (src == null)
                        throw new FormatException(path + " line " + lineNo + ": unknown data source " + f[1]);
                    HistorianTag tag = src.FindTag(f[2]);
                    if (kind == "tag")
                    {
                        if (tag == null)
                        {
                            tag = new HistorianTag { Name = f[2] };
                            src.Tags.Add(tag);
                        }
                        tag.Description = f.Length > 3 ? f[3] : "";
                        tag.Units = f.Length > 4 ? f[4] : "";
                        tag.GraphMinimum = f.Length > 5 ? ParseLimit(f[5]) : double.NaN;
                        tag.GraphMaximum = f.Length > 6 ? ParseLimit(f[6]) : double.NaN;
                    }
                    else
                    {
                        if (tag == null)
                            throw new FormatException(path + " line " + lineNo + ": unknown tag " + f[2]);
                        DateTime time = DateTime.Parse(f[3], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                        tag.Points.Add(new HistorianPoint { Time = time, Value = ParseValue(f[4]), Good = f[5].ToUpperInvariant() == "G" });
                    }
                    continue;
                }
                throw new FormatException(path + " line " + lineNo + ": unexpected record: " + line);
            }
            foreach (var src in sources)
                foreach (var tag in src.Tags)
                    tag.Points.Sort((a, b) => a.Time.CompareTo(b.Time));
            return sources;
        }

        public static HistorianSource Find(List<HistorianSource> sources, string name)
        {
            return sources.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Looks up one tag; null when the source or the tag is not on the server.</summary>
        public static HistorianTag FindTag(string dataSource, string tagName)
        {
            HistorianSource src = Find(Load(), dataSource);
            return src == null ? null : src.FindTag(tagName);
        }

        /// <summary>Stores a new value of a tag; returns an error text, empty when stored.</summary>
        public static string WriteValue(string dataSource, string tagName, DateTime time, object value, bool good)
        {
            if (FindTag(dataSource, tagName) == null)
                return "Tag " + tagName + " not found in data source " + dataSource + ".";
            string sValue = value is IFormattable ? ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            File.AppendAllText(FilePath, string.Join("|", "value", dataSource, tagName, time.ToString(TimeFormat, CultureInfo.InvariantCulture), sValue, good ? "G" : "B") + Environment.NewLine);
            return "";
        }

        /// <summary>Tag names of a source that match a pattern with * and ? wildcards.</summary>
        public static List<string> Browse(string dataSource, string pattern, int maxHits)
        {
            var names = new List<string>();
            HistorianSource src = Find(Load(), dataSource);
            if (src == null)
                return names;
            var re = new Regex("^" + Regex.Escape(pattern ?? "*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            foreach (var tag in src.Tags)
            {
                if (maxHits > 0 && names.Count >= maxHits)
                    break;
                if (re.IsMatch(tag.Name))
                    names.Add(tag.Name);
            }
            return names;
        }

        private static double ParseLimit(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
        }

        private static object ParseValue(string s)
        {
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d;
            return s;
        }
    }

    public class HistorianSource
    {
        public string Name;
        public readonly List<string> Services = new List<string>();
        public readonly List<HistorianTag> Tags = new List<HistorianTag>();

        public HistorianTag FindTag(string name)
        {
            return Tags.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class HistorianTag
    {
        public string Name;
        public string Description = "";
        public string Units = "";
        public double GraphMinimum = double.NaN;
        public double GraphMaximum = double.NaN;
        /// <summary>Sorted by time.</summary>
        public readonly List<HistorianPoint> Points = new List<HistorianPoint>();

        /// <summary>The value with the latest time stamp not after the given time.</summary>
        public HistorianPoint ValueAt(DateTime time)
        {
            return Points.LastOrDefault(p => p.Time <= time);
        }

        /// <summary>Stored points with begin &lt;= time &lt;= end, at most maxPoints of them.</summary>
        public List<HistorianPoint> Actual(DateTime begin, DateTime end, int maxPoints)
        {
            var q = Points.Where(p => p.Time >= begin && p.Time <= end);
            return (maxPoints > 0 ? q.Take(maxPoints) : q).ToList();
        }

        /// <summary>
        /// One point per period of the given length from begin on, the mean of the good numeric
        /// values in begin &lt;= time &lt; begin + period; a period with none is a bad point with
        /// value NaN. Each point is stamped at the start or at the end of its period.
        /// </summary>
        public List<HistorianPoint> Averages(DateTime begin, DateTime end, TimeSpan period, bool stampAtEnd, int maxPoints)
        {
            var result = new List<HistorianPoint>();
            if (period <= TimeSpan.Zero)
                return result;
            for (DateTime t = begin; t < end; t += period)
            {
                if (maxPoints > 0 && result.Count >= maxPoints)
                    break;
                DateTime tEnd = t + period;
                var values = Points.Where(p => p.Good && p.Value is double && p.Time >= t && p.Time < tEnd).Select(p => (double)p.Value).ToList();
                result.Add(new HistorianPoint
                {
                    Time = stampAtEnd ? tEnd : t,
                    Value = values.Count > 0 ? values.Average() : double.NaN,
                    Good = values.Count > 0
                });
            }
            return result;
        }
    }

    public class HistorianPoint
    {
        public DateTime Time;
        /// <summary>A double, or a string for a text value.</summary>
        public object Value;
        public bool Good;
    }
}
