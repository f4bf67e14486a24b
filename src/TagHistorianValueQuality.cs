/*
 * Groups one tag's name and data source with its list of historized value and quality samples.
 */
using System.Collections.Generic;

namespace WelraRel
{
    /// <summary>
    /// Historized values and qualities of one tag
    /// </summary>
    public class TagHistorianValueQuality
    {
        private readonly List<HistorianValueQuality> _values = new List<HistorianValueQuality>();
        
        public string TagName
        {
            get;
            set;
        }

        public string DataSourceName
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the live list, so callers add samples to it directly; the list itself cannot be
        /// replaced.
        /// </summary>
        public List<HistorianValueQuality> QualityValues
        {
            get { return _values; }
        }
    }
}
