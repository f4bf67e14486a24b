/*
 * Collects a tag's timestamp-text/value pairs for one data source; callers add to the single
 * exposed list rather than replacing it.
 */
using System.Collections.Generic;

namespace WelraRel
{
    public class TagTimestampValue
    {
        public List<KeyValuePair<string, double>> TimestampValues
        {
            get
            {
                return _values;
            }
        }

        public string TagName { get; set; }

        public string DataSourceName { get; set; }

        private readonly List<KeyValuePair<string, double>> _values = new List<KeyValuePair<string, double>>();
    }
}
