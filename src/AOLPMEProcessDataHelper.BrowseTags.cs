using System;
using System.Linq;
using System.Reflection;
using AOLLocalization.Properties;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.VisualBasic;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace WelraRel
{
	public partial class AOLPMEProcessDataHelper : ProcessDataHelperBase
	{
		/// <summary>
		/// Asks the data source for the names of its tags that match request.TagFilter (at most
		/// request.MaxHits) and adds them to results. Returns "" on success.
		/// </summary>
		public override string BrowseTags(string dataSourceName, BrowserTagsRequest request, BrowserTagsResult results)
		{
			string errorMsg = string.Empty;
			try
			{
				if (request == null)
				{
					throw new ArgumentException(Resources.BrowserTagsRequestIsNull);
				}

				dynamic oDataSource = _dataSourceList.FirstOrDefault(p => p.Name == dataSourceName);
				if (oDataSource == null)
				{
					errorMsg = string.Format(Resources.CannotFindDataSource, dataSourceName);
					goto ExitRtn;
				}

				string sFilter = request.TagFilter;
				if (string.IsNullOrWhiteSpace(sFilter))
				{
					// With an empty filter and match-all set, nothing is browsed.
					if (request.IsMatchAll)
					{
						return string.Empty;
					}
					sFilter = "*";
				}

				foreach (dynamic tagName in oDataSource.Browse(sFilter, request.MaxHits))
				{
					results.MatchedTagsNames.Add((string)tagName);
				}
			}
			catch (Exception ex)
			{
				errorMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

		ExitRtn:
			if (errorMsg.Length > 0)
			{
				errorMsg = string.Format(Resources.ErrorRetrievingTags, errorMsg);
				errorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return errorMsg;
		}
	}
}
