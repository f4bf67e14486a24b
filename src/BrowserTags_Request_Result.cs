/*
 * Carries a tag-browse request's filter, hit limit and match-all flag, and a result that collects
 * matched tag names. Setting TagFilter keeps the given text as RawFilter.
 */
using System.Collections.Generic;

namespace WelraRel
{
    public class BrowserTagsRequest
    {
        private string _tagFilter;
        private string _rawFilter;
        private bool _isMatchAll;

        public int MaxHits { get; set; } = 100;

        public string TagFilter
        {
            get { return _tagFilter; }
            set
            {
                if (value == "" || value == null)
                {
                    // An empty or null value becomes "*" when match-all is off, and is stored as
                    // given when match-all is on.
                    _tagFilter = _isMatchAll ? value : "*";
                    _rawFilter = string.Empty;
                }
                else
                {
                    string tFilter = value;
                    // IsMatchAll is read only at this assignment, so set it first; for example
                    // "pump" becomes "*pump*" while "pu?p" stays unchanged.
                    if (!IsMatchAll)
                    {
                        if (!tFilter.Contains("*") && !tFilter.Contains("?"))
                            tFilter = "*" + value + "*";
                    }
                    _tagFilter = tFilter;
                    _rawFilter = value;
                }
            }
        }

        public string RawFilter { get { return _rawFilter; } }

        public bool IsMatchAll
        {
            get { return _isMatchAll; }
            set { _isMatchAll = value; }
        }
    }

    public class BrowserTagsResult
    {
        private readonly List<string> _matchedTagNames = new List<string>();

        public List<string> MatchedTagsNames { get { return _matchedTagNames; } }
    }
}
