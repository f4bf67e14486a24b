/*
 * Browses a named data source for tags through late-bound COM calls and fills the results with
 * matching tag names, reporting problems as a returned message instead of throwing. The source is
 * looked up in _dataSourceList, its browse query gets a name pattern and hit limit, and rows are
 * read only when it is connected. Every failure path ends at ExitAction, which wraps the message
 * and appends the routine name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BelneLia.ProcessData;
using static System.Double;
using static System.FormattableString;
using System.Linq;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel {
    public partial class AOLCOMProcessDataHelper : ProcessDataHelperBase
    {
        /// <summary>
        /// Browses the tags of the data source whose names match request.TagFilter and adds them
        /// to results; rows whose map name ends in "DEF" are left out. Returns "" on success.
        /// </summary>
        public override string BrowseTags(string dataSourceName, BrowserTagsRequest request, BrowserTagsResult results)
        {
            // An empty message means success; anything else is formatted at ExitAction.
            string exceptionMessage = "";
            try
            {
                if (request == null)
                {
                    // Thrown inside the try, so the catch turns it into the returned message with
                    // a stack trace.
                    throw new ArgumentException(Resources.BrowserTagsRequestIsNull);
                }

                // Members on dynamic are bound at run time; the first source whose Name equals
                // dataSourceName exactly is used.
                dynamic dataSource = _dataSourceList.FirstOrDefault(p => p.Name == dataSourceName);
                if (dataSource == null)
                {
                    exceptionMessage = string.Format(Resources.CannotFindDataSource, dataSourceName);
                    // Skips browsing and goes straight to formatting the error.
                    goto ExitAction;
                }

                if (string.IsNullOrWhiteSpace(request.TagFilter))
                {
                    // With an empty filter and match-all set, nothing is browsed.
                    if (request.IsMatchAll)
                    {
                        return string.Empty;
                    }
                    dataSource.BrowseData.Query.Name = "*";
                }
                else
                {
                    dataSource.BrowseData.Query.Name = request.TagFilter;
                }
                // The query is set before the status check, so it changes even when the source is
                // not connected.
                dataSource.BrowseData.Query.MaxHits = request.MaxHits;
                if (dataSource.Status != apdDataSourceStatusEnum.apdConnected)
                {
                    exceptionMessage = Resources.DatasourceIsNotConnected;
                }
                else
                {
                    dataSource.BrowseData.Read(false);

                    int count = dataSource.BrowseData.Count;
                    // The COM collection is indexed from 1 through Count inclusive, so a Count of
                    // 3 reads items 1, 2 and 3.
                    for (int j = 1; j <= count; j++)
                    {
                        BrowseRow row = dataSource.BrowseData.Item(j);
                        string tag = row.TagName;
                        string mapName = row.MapName;
                        // Rows with an empty tag or map name are skipped.
                        if (!string.IsNullOrEmpty(tag) && !string.IsNullOrEmpty(mapName))
                        {
                            if (!mapName.EndsWith("DEF"))
                            {
                                results.MatchedTagsNames.Add(tag);
                            }
                        }
                        // Each row is released after use, skipped rows included.
                        ReleaseCOMObject(ref row);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        ExitAction:
            if (exceptionMessage != "")
            {
                exceptionMessage = string.Format(Resources.ErrorRetrievingTags, exceptionMessage);
                // The method's signature text follows the declaring type name.
                exceptionMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return exceptionMessage;
        }
    }
}
