using System;
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// One historized point of a tag: time stamp, value, the historian's status code and the
    /// quality text ("G"/"B") that the process-data helpers give it.
    /// </summary>
    public class HistorianValueQuality
    {
        public DateTime Time { get; set; }

        public double Value { get; set; }

        public int Status { get; set; }

        public string Quality { get; set; }
    }

    /// <summary>
    /// Two points are the same point when time, value and status agree; used to drop a point that
    /// is picked twice (for example first and minimum of one bucket).
    /// </summary>
    public class HistorianEqualityComparer : IEqualityComparer<HistorianValueQuality>
    {
        public bool Equals(HistorianValueQuality x, HistorianValueQuality y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.Time == y.Time && x.Value.Equals(y.Value) && x.Status == y.Status;
        }

        public int GetHashCode(HistorianValueQuality obj)
        {
            return obj == null ? 0 : obj.Time.GetHashCode() ^ obj.Value.GetHashCode();
        }
    }

    /// <summary>
    /// Orders points by time stamp.
    /// </summary>
    public class CompareByDateTime : IComparer<HistorianValueQuality>
    {
        public int Compare(HistorianValueQuality x, HistorianValueQuality y)
        {
            return x.Time.CompareTo(y.Time);
        }
    }

    /// <summary>
    /// Orders points by value.
    /// </summary>
    public class CompareByValue : IComparer<HistorianValueQuality>
    {
        public int Compare(HistorianValueQuality x, HistorianValueQuality y)
        {
            return x.Value.CompareTo(y.Value);
        }
    }
}
