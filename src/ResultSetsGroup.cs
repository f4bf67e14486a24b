/*
 * Keeps an in-memory cache of result sets built from DataTable rows. It holds one dictionary keyed
 * by ID and a second index from upper-cased name to ID, and the merge, rename and dangling-removal
 * steps keep the two in step. SetResultSets merges rows field by field under a change mask, blanks
 * per-field slots in the inherited m_arrOrder, and writes the retrieval order as a semicolon list.
 * A full refresh pairs InitUpdateFlag with DelDanglingResultSets to drop sets no longer returned.
 * Display filtering first rebuilds each column filter's matching-ID set, preferring pending values
 * from a PChangeGroup over stored ones, then keeps the ordered IDs that pass every active filter.
 */
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using AOLLocalization;


namespace WelraRel
{
	/// <summary>
	/// Order strings kept in the inherited m_arrOrder list result set IDs joined by semicolons,
	/// such as "7;3;12", and that same ID text is both the key of dicResultSet and the value stored
	/// in dicResultSetByName.
	/// </summary>
	public class ResultSetsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{

		/// <summary>
		/// Key = ID, Value = ResultSet object.
		/// </summary>
		public Dictionary<string, ResultSet> dicResultSet;

		/// <summary>
		/// Key = name, all in UPPERCASE, Value = ResultSet ID.
		/// </summary>
		public Dictionary<string, string> dicResultSetByName;

		/// <summary>
		/// Set by Dispose(bool), so a second dispose call returns at once without touching the
		/// dictionaries again.
		/// </summary>
		private bool m_Disposed;

		/// <summary>
		/// Merges the rows of rs into the cache and returns error text, empty on success.
		/// arrChanged needs at least 18 entries: entries 0 to 15 pick the columns to copy, 16 and
		/// 17 make it call InvalidateOrder, and 17 also marks a full refresh that removes cached
		/// sets absent from rs. sResultSetIDs receives the new order string for iOrderIndex.
		/// </summary>
		public string SetResultSets(short iOrderIndex, DataTable rs, bool[] arrChanged, out string sResultSetIDs)
		{
			// Collects error text returned by the localization calls while the loop goes on; a
			// caught exception replaces whatever was gathered so far.
			string sErrCapsule = "";
			ResultSet xResultSet = null;
			string sResultSetID;
			bool bNew;
			List<string> lstResultSetIDs = new List<string>();

			sResultSetIDs = "";
			try
			{

				if (arrChanged[16] || arrChanged[17])
					InvalidateOrder();

				// Clearing every Updated flag first means only sets touched by a row below end up
				// true, so DelDanglingResultSets can tell which ones rs no longer holds.
				if (arrChanged[17])
					InitUpdateFlag();

				// If no data retrieved, invalidate order _that is why data retrieval by IDs.
				if (rs.Rows.Count == 0)
				{
					// With no rows on a full refresh every flag was just cleared, so the dangling
					// pass empties both dictionaries; the slot at iOrderIndex is not assigned here
					// and sResultSetIDs stays empty.
					InvalidateOrder();
					if (arrChanged[17])
						// Dispose Dangling ResultSet Names.
						DelDanglingResultSets();
					goto L99;
				}


				// If Name got changed, re-order.
				if (arrChanged[0])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Name")] = "";

				// If Active changed, remove the field order - this is because filtering for Active.
				if (arrChanged[1])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Active")] = "";

				// If SeqID changed, remove the field order.
				if (arrChanged[2])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "SeqID")] = "";

				// If Dataset Name changed, remove the field order.
				if (arrChanged[3])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "ConditionedDatasetName")] = "";

				// If Explanation changed, remove the field order.
				if (arrChanged[4])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Explanation")] = "";

				// If DCRunID changed, remove the field order.
				if (arrChanged[5])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "DCRunID")] = "";

				// If TimeStamp changed, remove the field order.
				if (arrChanged[6])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "TimeStamp")] = "";

				// If Description changed, remove the field order.
				if (arrChanged[7])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Description")] = "";

				// If Reinitialization changed, remove the field order - this is because filtering for Reinitialization.
				if (arrChanged[8])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Reinitialization")] = "";

				// If Order changed, remove the field order.
				if (arrChanged[9])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Order")] = "";

				// If ModelRunInputID changed, remove the field order.
				if (arrChanged[10])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "ModelRunInputID")] = "";

				// If PreRunSnapshotID changed, remove the field order.
				if (arrChanged[11])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "PreRunSnapshotID")] = "";

				// If PostRunSnapshotID changed, remove the field order.
				if (arrChanged[12])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "PostRunSnapshotID")] = "";

				// If Status changed, remove the field order - this is because filtering for Status.
				if (arrChanged[13])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "Status")] = "";

				// If ModelRunInfo changed, remove the field order.
				if (arrChanged[14])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "ModelRunInfo")] = "";

				// If ResultSetID changed, remove the field order.
				if (arrChanged[15])
					m_arrOrder[AOLSystemHelper.GetOrderIndex("ResultSets", "ResultSetID")] = "";

				// Each row is matched by its ResultSetID text: an existing set is updated in
				// place, otherwise a new one is created, added and flagged bNew, and either way
				// Updated is set so the dangling pass keeps it.
				foreach (DataRow o in rs.Rows)
				{

					bNew = false;
					sResultSetID = o["ResultSetID"].ToString();
					if (dicResultSet.ContainsKey(sResultSetID))
						xResultSet = dicResultSet[sResultSetID];
					else
					{
						xResultSet = new ResultSet();
						dicResultSet.Add(sResultSetID, xResultSet);
						bNew = true;
					}
					xResultSet.Updated = true;

					if (arrChanged[0])
					{
						// The old upper-cased name must leave the index before the new name is
						// copied in, since the index is keyed by name; a new set has no entry yet,
						// so nothing is removed for it.
						if (!bNew) dicResultSetByName.Remove(xResultSet.Name.GetStringValue().ToUpper());
						xResultSet.Name.TheValue = o["Name"];
						// The cast needs NameUserEntered to hold a bool; a DBNull there throws
						// InvalidCastException and the catch turns it into the returned error,
						// leaving rows already processed merged.
						xResultSet.Name.IsUserEntered = (bool)o["NameUserEntered"];

					}

					if (arrChanged[1])
					{
						// Active, Name, Description and Reinitialization each keep a value
						// together with a user-entered flag read from a paired column.
						xResultSet.Active.TheValue = o["Active"];
						xResultSet.Active.IsUserEntered = (bool)o["ActiveUserEntered"];
					}


					if (arrChanged[2])
					{
						// int.Parse works on the column's text form, so a DBNull, which gives
						// empty text, or any non-integer throws FormatException and ends the merge
						// with error text.
						xResultSet.SeqID = int.Parse(o["SeqID"].ToString());
					}


					if (arrChanged[3])
					{
						// ConditionedDatasetName is kept as a plain string; a DBNull cell reaches
						// the else branch and becomes empty text through ToString.
						if (o["ConditionedDatasetName"] == null) xResultSet.ConditionedDatasetName = ""; else xResultSet.ConditionedDatasetName = o["ConditionedDatasetName"].ToString();
					}


					if (arrChanged[4])
					{
						if (o["Explanation"] == null)
						{
							xResultSet.Explanation = "";
						}
						else
						{
							xResultSet.Explanation = o["Explanation"].ToString();
							// Localization takes the field by ref, so it may rewrite Explanation
							// in place; any error text it returns is appended and the loop
							// continues with the next column.
							sErrCapsule += L10nUtils.Localization(ref xResultSet.Explanation);
						}
					}


					if (arrChanged[5])
					{
						xResultSet.DCRunID = int.Parse(o["DCRunID"].ToString());
					}


					if (arrChanged[6])
					{
						if (o["TimeStamp"] == null) xResultSet.TimeStamp = ""; else xResultSet.TimeStamp = o["TimeStamp"].ToString();
					}


					if (arrChanged[7])
					{
						xResultSet.Description.TheValue = o["Description"];
						xResultSet.Description.IsUserEntered = (bool)o["DescriptionUserEntered"];
					}


					if (arrChanged[8])
					{
						xResultSet.Reinitialization.TheValue = o["Reinitialization"];
						xResultSet.Reinitialization.IsUserEntered = (bool)o["ReinitializationUserEntered"];
					}


					if (arrChanged[9])
					{
						xResultSet.Order = int.Parse(o["Order"].ToString());
					}


					if (arrChanged[10])
					{
						xResultSet.ModelRunInputID = int.Parse(o["ModelRunInputID"].ToString());
					}


					if (arrChanged[11])
					{
						xResultSet.PreRunSnapshotID = int.Parse(o["PreRunSnapshotID"].ToString());
					}


					if (arrChanged[12])
					{
						xResultSet.PostRunSnapshotID = int.Parse(o["PostRunSnapshotID"].ToString());
					}


					if (arrChanged[13])
					{
						// Status is parsed as a short, so a value outside -32768 to 32767 throws
						// OverflowException and ends the merge with error text.
						xResultSet.Status = short.Parse(o["Status"].ToString());
					}


					if (arrChanged[14])
					{
						if (o["ModelRunInfo"] == null)
						{
							xResultSet.ModelRunInfo = "";
						}
						else
						{
							xResultSet.ModelRunInfo = o["ModelRunInfo"].ToString();
							sErrCapsule += L10nUtils.Localization(ref xResultSet.ModelRunInfo);
						}
					}


					if (arrChanged[15])
					{
						// ResultSetID holds the numeric form of the dictionary key; the filter and
						// display methods rebuild the key text from this property.
						xResultSet.ResultSetID = int.Parse(o["ResultSetID"].ToString());
					}

					// The name lookup is filled for new sets and for sets whose name changed, keyed
					// by the upper-cased name, with the ResultSetID text key as value.
					// Dictionary.Add throws on a duplicate upper-cased name, which ends the merge
					// with error text.
					if (bNew || arrChanged[0])
						dicResultSetByName.Add(xResultSet.Name.GetStringValue().ToUpper(), sResultSetID);
					// IDs are collected in row order, so the order string mirrors the row sequence
					// of rs, and an ID repeated in rs appears in it twice.
					lstResultSetIDs.Add(sResultSetID);
				}

				// Set the field Order.
				if (lstResultSetIDs.Count > 0)
					m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstResultSetIDs);
				else
					m_arrOrder[iOrderIndex] = "";

				// For rows with IDs 7, 3 and 12 both the slot and sResultSetIDs become "7;3;12".
				sResultSetIDs = m_arrOrder[iOrderIndex];

				// The dangling pass runs only after all rows are merged, so every set present in
				// rs already has Updated set; it throws on failure, which the catch turns into
				// returned text.
				if (arrChanged[17])
					// Dispose Dangling ResultSet Names.
					DelDanglingResultSets();

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		// Reached both normally and by the early goto; the error suffix names this class and the
		// method signature so the caller can trace where the text came from.
		L99:

			lstResultSetIDs?.Clear();
			lstResultSetIDs = null;


			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}



		/// <summary>
		/// Allocates sixteen order slots, then calls InvalidateOrder; every iOrderIndex and
		/// GetOrderIndex result used with m_arrOrder must fall in 0 to 15, or the access throws
		/// IndexOutOfRangeException.
		/// </summary>
		public ResultSetsGroup()
		{
			m_arrOrder = new string[16];

			InvalidateOrder();

			dicResultSet = new Dictionary<string, ResultSet>();
			dicResultSetByName = new Dictionary<string, string>();

		}

		/// <summary>
		/// Runs Dispose(true) and tells the runtime not to run the finalizer later; any exception
		/// is caught here and not rethrown to the caller.
		/// </summary>
		public void Dispose()
		{
			string sErrCapsule = "";

			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		}

		/// <summary>
		/// Only the managed path clears the two dictionaries; the finalizer path just sets the
		/// flag. m_Disposed makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (m_Disposed)
				return;

			if (bIsdisposing)
			{
				dicResultSet.Clear();
				dicResultSetByName.Clear();
			}

			m_Disposed = true;
		}

		~ResultSetsGroup()
		{
			Dispose(false);
		}


		/// <summary>
		/// Empties the ID map and the name index together so neither refers to sets the other
		/// lacks; unlike most methods here it throws on failure instead of returning text.
		/// </summary>
		public void ClearDictionary()
		{
			string sErrCapsule = "";

			try
			{
				dicResultSet.Clear();
				dicResultSetByName.Clear();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}
		}

		/// <summary>
		/// Full reset: InvalidateOrder runs first, then both dictionaries are emptied through
		/// ClearDictionary, which throws on failure.
		/// </summary>
		public void ClearCache()
		{
			InvalidateOrder();
			ClearDictionary();
		}

		/// <summary>
		/// Narrows the order string at iOrderIndex to IDs whose set name matches the pattern built
		/// from sFilter, ignoring case, and, when iSeqIDFilter is not 0, whose SeqID equals it.
		/// With order "4;9", set 4 at SeqID 2 and set 9 at SeqID 3, a filter of 2 can keep only
		/// "4". Kept IDs stay in the order's sequence.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, int iSeqIDFilter, string sFilter, out string sIDs)
		{
			string sErrCapsule = "";
			string pattern;
			string[] sArray;
			List<string> filteredIDs = null;

			sIDs = "";
			try
			{

				// A filter the pattern helper rejects ends the call with its error text and an
				// empty sIDs.
				sErrCapsule = StringUtils.FilterToPattern(sFilter, out pattern);
				if (sErrCapsule.Length > 0)
					goto L99;

				sIDs = GetOrder(iOrderIndex);
				if (sIDs.Length == 0)
					goto L99;

				sArray = sIDs.Split(AOLConstants.CharArraySemicolon);
				filteredIDs = new List<string>();
				ResultSet xResultSet;
				for (int i = 0; i < sArray.Length; i++)
				{
					// Every ID in the order must still be in dicResultSet; a missing one throws
					// KeyNotFoundException and the call returns that text.
					xResultSet = dicResultSet[sArray[i]];
					if (iSeqIDFilter == 0 || xResultSet.SeqID == iSeqIDFilter)
						if (Regex.IsMatch(xResultSet.Name.GetStringValue(), pattern, RegexOptions.IgnoreCase))
							filteredIDs.Add(sArray[i]);
				}

				if (filteredIDs.Count > 0)
					sIDs = string.Join(AOLConstants.StringSemicolon, filteredIDs);
				else
					sIDs = "";
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:

			filteredIDs?.Clear();
			filteredIDs = null;

			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		// This routine will return IDs of which all the column filters are satisfied.
		// 1. Update the filtered IDs of each column filter, taking pending changes into account.
		// 2. Get resultset IDs from the order, and create a list with the resultset IDs of the table view
		//    which satisfy all the column filters.
		// 3. Return the result string(resultset IDs concatenated with ";").

		public string GetDisplayedIDs(TableView xTableView, short iOrderIndex, PChangeGroup xPChangeGroup, out string sIDs)
		{
			// The order string comes from GetOrder and an empty one returns at once with sIDs
			// empty and no error.
			string sErrCapsule = "";
			string[] sArray;
			ResultSet xResultSet;
			bool bDisplay;
			List<string> lstResultSetIDs = null;

			sIDs = "";
			try
			{
				sIDs = GetOrder(iOrderIndex);
				if (string.IsNullOrEmpty(sIDs))
					goto L99;

				sArray = sIDs.Split(AOLConstants.CharArraySemicolon);

				lstResultSetIDs = new List<string>();

				// The filter refresh must run before the loop below, because the per-column
				// methods clear and rebuild HsFilteredID from current values and pending edits;
				// the first error stops the whole call.
				foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values)
				{
					sErrCapsule = GetResultsetPropExec(xColumnFilter, xPChangeGroup);
					if (sErrCapsule != "") goto L99;
				}

				for (int i = 0; i < sArray.Length; i++)
				{
					xResultSet = dicResultSet[sArray[i]];
					// Only sets whose SeqID text equals the table view's Name are shown, so a view
					// named "3" lists sets with SeqID 3 only.
					if (xResultSet != null && xResultSet.SeqID.ToString() != xTableView.Name) continue;

					bDisplay = true;
					// An ID is kept only if every filter that HasFilter holds it; filters without
					// criteria are ignored. With a Name filter matching 4 and 9 and an Active
					// filter matching only 9, just 9 passes.
					foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values)
					{
						if (xColumnFilter.HasFilter)
						{
							if (!xColumnFilter.HsFilteredID.Contains(sArray[i]))
							{
								bDisplay = false;
								break;
							}
						}
					}

					if (bDisplay)
						lstResultSetIDs.Add(sArray[i]);


				}
				// No passing ID gives sIDs as empty text with no error.
				if (lstResultSetIDs.Count > 0)
					sIDs = string.Join(AOLConstants.StringSemicolon, lstResultSetIDs);
				else
					sIDs = "";

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:

			lstResultSetIDs?.Clear();
			lstResultSetIDs = null;

			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}


		// The routines are setting columnfilter.HsFilteredID which contains the IDs satisfying the filter.
		public string GetResultsetPropExec(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			// Dispatches on the filter's FieldName, case-sensitively, to the per-column method
			// that rebuilds HsFilteredID; eight columns are filterable and any other name returns
			// the localized unexpected-field text.
			string sErrCapsule = "";

			try
			{
				string sFieldNameU = xColumnFilter.FieldName;
				switch (sFieldNameU)
				{

					case "Name":
						sErrCapsule = GetFilteredResultSetIDsForName(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "Description":
						sErrCapsule = GetFilteredResultSetIDsForDescription(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "TimeStamp":
						sErrCapsule = GetFilteredResultSetIDsForTimeStamp(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "ConditionedDatasetName":
						sErrCapsule = GetFilteredResultSetIDsForConditionedDatasetName(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "Active":
						sErrCapsule = GetFilteredResultSetIDsForActive(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "Status":
						sErrCapsule = GetFilteredResultSetIDsForStatus(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "Reinitialization":
						sErrCapsule = GetFilteredResultSetIDsForReinitialization(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;

					case "Order":
						sErrCapsule = GetFilteredResultSetIDsForOrder(xColumnFilter, xPChangeGroup);
						if (sErrCapsule != "")
							goto L99;
						break;
					default:
						sErrCapsule = string.Format(AOLLocalization.Properties.Resources.UnexpectedFieldNameForResultSetsTable, sFieldNameU);
						break;
				}
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;

		}

		/// <summary>
		/// Rebuilds HsFilteredID with the ID text of each set whose name, or its pending edit,
		/// passes the filter. Clearing first means a filter without criteria leaves the set empty,
		/// which GetDisplayedIDs ignores because it checks HasFilter.
		/// </summary>
		public string GetFilteredResultSetIDsForName(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sComparand, sKey;
			object xValue;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					// A pending edit stored under "RESULTSETS_" + FieldNameU + "_" + ID wins over
					// the stored value, and DBNull.Value means none exists; a filter whose
					// FieldNameU is "NAME" reads "RESULTSETS_NAME_12" for ID 12, the same key
					// GetNameByResultsetIDForFilter builds.
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						sComparand = xResultSet.Name.GetStringValue();
					else
						sComparand = xValue.ToString();
					// The comparand is upper-cased before ContainsStringU, so matching ignores
					// case whether the text came from the set or from a pending edit.
					if (xColumnFilter.ContainsStringU(sComparand.ToUpper()))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Same scheme as the Name filter, reading the Description value when no pending edit
		/// exists for the set.
		/// </summary>
		public string GetFilteredResultSetIDsForDescription(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sComparand, sKey;
			object xValue;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						sComparand = xResultSet.Description.GetStringValue();
					else
						sComparand = xValue.ToString();
					if (xColumnFilter.ContainsStringU(sComparand.ToUpper()))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}
		/// <summary>
		/// The timestamp is compared as upper-cased text, so matching follows its string form
		/// rather than any date value.
		/// </summary>
		public string GetFilteredResultSetIDsForTimeStamp(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sComparand, sKey;
			object xValue;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						sComparand = xResultSet.TimeStamp;
					else
						sComparand = xValue.ToString();
					if (xColumnFilter.ContainsStringU(sComparand.ToUpper()))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}
		/// <summary>
		/// Same scheme as the Name filter, using the plain ConditionedDatasetName string when no
		/// pending edit exists.
		/// </summary>
		public string GetFilteredResultSetIDsForConditionedDatasetName(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sComparand, sKey;
			object xValue;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						sComparand = xResultSet.ConditionedDatasetName;
					else
						sComparand = xValue.ToString();
					if (xColumnFilter.ContainsStringU(sComparand.ToUpper()))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// A set passes when its Active value, or a pending edit converted with Convert.ToBoolean,
		/// is in HsSelectedBoolean; selecting both true and false lets every set pass.
		/// </summary>
		public string GetFilteredResultSetIDsForActive(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sKey;
			object xValue;
			bool bComparand;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						bComparand = xResultSet.Active.GetBoolValue();
					else
						bComparand = Convert.ToBoolean(xValue);
					if (xColumnFilter.HsSelectedBoolean.Contains(bComparand))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Status is compared as a short; a pending value outside the short range makes
		/// Convert.ToInt16 throw, and the call returns error text with HsFilteredID only partly
		/// filled.
		/// </summary>
		public string GetFilteredResultSetIDsForStatus(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sKey;
			object xValue;
			short iComparand;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						iComparand = xResultSet.Status;
					else
						iComparand = Convert.ToInt16(xValue);
					if (xColumnFilter.ContainsInteger(iComparand))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}
		/// <summary>
		/// Reinitialization is compared as an int, taken from the stored value or from a pending
		/// edit through Convert.ToInt32.
		/// </summary>
		public string GetFilteredResultSetIDsForReinitialization(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sKey;
			object xValue;
			int iComparand;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						iComparand = xResultSet.Reinitialization.GetIntValue();
					else
						iComparand = Convert.ToInt32(xValue);
					if (xColumnFilter.ContainsInteger(iComparand))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}
		/// <summary>
		/// Order is stored as an int, but a pending edit goes through Convert.ToInt16, so a pending
		/// value above 32767 throws OverflowException and ends the filter with error text.
		/// </summary>
		public string GetFilteredResultSetIDsForOrder(ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup)
		{
			string sErrCapsule = "";
			string sKey;
			object xValue;
			int iComparand;

			try
			{
				xColumnFilter.HsFilteredID.Clear();

				if (!xColumnFilter.HasFilter)
					goto L99;
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					sKey = xResultSet.ResultSetID.ToString();
					xValue = xPChangeGroup.GetValByKey("RESULTSETS_" + xColumnFilter.FieldNameU + "_" + sKey);
					if (xValue == DBNull.Value)
						iComparand = xResultSet.Order;
					else
						iComparand = Convert.ToInt16(xValue);

					if (xColumnFilter.ContainsInteger(iComparand))
						xColumnFilter.HsFilteredID.Add(sKey);
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Reads one column of one set, with pending edits winning. Only the out value matching the
		/// column type is filled: text columns set sValue, Active sets bValue, and Status,
		/// Reinitialization and Order set iValue, while the others keep "", 9999 and false.
		/// "Active" for a set with a pending true gives "", 9999, true.
		/// </summary>
		public string GetResultsetPropByIDExec(string sFieldName, string sID, PChangeGroup xPChangeGroup, out string sValue, out int iValue, out bool bValue)
		{
			string sErrCapsule = "";

			sValue = "";
			iValue = 9999;
			bValue = false;
			try
			{
				switch (sFieldName)
				{
					case "Name":
						sErrCapsule = GetNameByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "Description":
						sErrCapsule = GetDescriptionByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "TimeStamp":
						sErrCapsule = GetTimeStampByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "ConditionedDatasetName":
						sErrCapsule = GetConditionedDatasetNameByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "Active":
						sErrCapsule = GetActiveByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "Status":
						sErrCapsule = GetStatusByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "Reinitialization":
						sErrCapsule = GetReinitializationByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					case "Order":
						sErrCapsule = GetOrderByResultsetIDForFilter(sID, xPChangeGroup, out sValue, out iValue, out bValue);
						if (sErrCapsule != "") goto L99;
						break;
					default:
						sErrCapsule = string.Format(AOLLocalization.Properties.Resources.UnexpectedFieldNameForResultSetsTable, sFieldName);
						break;
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			L99:
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

			return sErrCapsule;
		}


		/// <summary>
		/// The set is looked up before the pending edit, so an unknown sID throws
		/// KeyNotFoundException and comes back as error text even when a pending edit exists.
		/// </summary>
		public string GetNameByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sName, out int iName, out bool bName)
		{
			string sErrCapsule = "";
			object xVal;

			sName = "";
			iName = 9999;
			bName = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_NAME_" + sID);
				if (xVal == DBNull.Value)
					sName = xResultSet.Name.GetStringValue();
				else
					sName = xVal.ToString();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Fills only sDescription, from the stored Description or the pending edit's text.
		/// </summary>
		public string GetDescriptionByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sDescription, out int iDescription, out bool bDescription)
		{
			string sErrCapsule = "";
			object xVal;

			sDescription = "";
			iDescription = 9999;
			bDescription = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_DESCRIPTION_" + sID);
				if (xVal == DBNull.Value)
					sDescription = xResultSet.Description.GetStringValue();
				else
					sDescription = xVal.ToString();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Fills only sTimeStamp, from the stored text or the pending edit's text.
		/// </summary>
		public string GetTimeStampByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sTimeStamp, out int iTimeStamp, out bool bTimeStamp)
		{
			string sErrCapsule = "";
			object xVal;

			sTimeStamp = "";
			iTimeStamp = 9999;
			bTimeStamp = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_TIMESTAMP_" + sID);
				if (xVal == DBNull.Value)
					sTimeStamp = xResultSet.TimeStamp;
				else
					sTimeStamp = xVal.ToString();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Fills only sConditionedDatasetName, from the stored name or the pending edit's text.
		/// </summary>
		public string GetConditionedDatasetNameByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sConditionedDatasetName, out int iConditionedDatasetName, out bool bConditionedDatasetName)
		{
			string sErrCapsule = "";
			object xVal;

			sConditionedDatasetName = "";
			iConditionedDatasetName = 9999;
			bConditionedDatasetName = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_CONDITIONEDDATASETNAME_" + sID);
				if (xVal == DBNull.Value)
					sConditionedDatasetName = xResultSet.ConditionedDatasetName;
				else
					sConditionedDatasetName = xVal.ToString();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Only bActive is filled; sActive and iActive keep "" and 9999.
		/// </summary>
		public string GetActiveByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sActive, out int iActive, out bool bActive)
		{
			string sErrCapsule = "";
			object xVal;

			sActive = "";
			iActive = 9999;
			bActive = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_ACTIVE_" + sID);
				if (xVal == DBNull.Value)
					bActive = xResultSet.Active.GetBoolValue();
				else
					bActive = Convert.ToBoolean(xVal);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// The stored short widens to int; a pending edit passes through Convert.ToInt16 first, so
		/// it must fit in a short.
		/// </summary>
		public string GetStatusByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sStatus, out int iStatus, out bool bStatus)
		{
			string sErrCapsule = "";
			object xVal;

			sStatus = "";
			iStatus = 9999;
			bStatus = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_STATUS_" + sID);
				if (xVal == DBNull.Value)
					iStatus = xResultSet.Status;
				else
					iStatus = Convert.ToInt16(xVal);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Fills only iReinitialization, from the stored value or a pending edit converted with
		/// Convert.ToInt32.
		/// </summary>
		public string GetReinitializationByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sReinitialization, out int iReinitialization, out bool bReinitialization)
		{
			string sErrCapsule = "";
			object xVal;

			sReinitialization = "";
			iReinitialization = 9999;
			bReinitialization = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_REINITIALIZATION_" + sID);
				if (xVal == DBNull.Value)
					iReinitialization = xResultSet.Reinitialization.GetIntValue();
				else
					iReinitialization = Convert.ToInt32(xVal);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Fills only iOrder, from the stored Order or a pending edit converted with
		/// Convert.ToInt32.
		/// </summary>
		public string GetOrderByResultsetIDForFilter(string sID, PChangeGroup xPChangeGroup, out string sOrder, out int iOrder, out bool bOrder)
		{
			string sErrCapsule = "";
			object xVal;

			sOrder = "";
			iOrder = 9999;
			bOrder = false;
			try
			{

				ResultSet xResultSet = dicResultSet[sID];
				xVal = xPChangeGroup.GetValByKey("RESULTSETS_Order_" + sID);
				if (xVal == DBNull.Value)
					iOrder = xResultSet.Order;
				else
					iOrder = Convert.ToInt32(xVal);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule != "")
				sErrCapsule = sErrCapsule + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}


		/// <summary>
		/// Checks the ID first, so an unknown ID returns the localized not-recognized text instead
		/// of an exception; the property lookup is left to ResultSet.GetProp, whose error text is
		/// passed through.
		/// </summary>
		public string GetProp(string sResultSetID, string sPropertyName, out object xObj)
		{

			string sErrCapsule = "";
			xObj = null;

			try
			{
				if (!dicResultSet.ContainsKey(sResultSetID))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetIDNotRecognized, sResultSetID);
					goto L99;
				}

				sErrCapsule = dicResultSet[sResultSetID].GetProp(sPropertyName, out xObj);
				if (sErrCapsule.Length > 0)
					goto L99;

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:

			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;

		}

		/// <summary>
		/// Same ID check as GetProp, then ResultSet.SetProp does the write and its error text is
		/// passed through.
		/// </summary>
		public string SetProp(string sResultSetID, string sPropertyName, object xObj)
		{

			string sErrCapsule = "";

			try
			{
				if (!dicResultSet.ContainsKey(sResultSetID))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetIDNotRecognized, sResultSetID);
					goto L99;
				}

				sErrCapsule = dicResultSet[sResultSetID].SetProp(sPropertyName, xObj);
				if (sErrCapsule.Length > 0)
					goto L99;

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;


		}

		// This routine is to remove resultset names that are left out from the current main retrieval(ModelRunInputsGroup).
		// Calling this may cause modifitaion of the dictionariies.
		// The dictionariies are exposed to the caller side.
		//    Make sure it is not affected.
		private void DelDanglingResultSets()
		{

			// Keys and names are gathered first and removed afterwards, because removing from a
			// Dictionary while enumerating it throws InvalidOperationException. Names are removed
			// in upper case to match the index keys. On failure it throws rather than returning
			// text.
			string sErrCapsule = "";
			List<string> sKeys = null;
			List<string> sValues = null;

			try
			{

				// An empty cache cannot hold dangling sets, so the lists are never built.
				if (dicResultSet.Count == 0)
					goto L99;

				sKeys = new List<string>();
				sValues = new List<string>();

				foreach (KeyValuePair<string, ResultSet> kv in dicResultSet)
				{
					ResultSet xResultSet = kv.Value;
					if (xResultSet.Updated == false)
					{
						sKeys.Add(kv.Key);
						sValues.Add(xResultSet.Name.GetStringValue());
					}
				}
				foreach (string sKey in sKeys)
				{
					dicResultSet.Remove(sKey);
				}
				foreach (string sValue in sValues)
				{
					dicResultSetByName.Remove(sValue.ToUpper());
				}
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			sKeys?.Clear();
			sKeys = null;
			sValues?.Clear();
			sValues = null;

			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}


		}

		/// <summary>
		/// Marks every cached set as not updated; SetResultSets calls it before a full-refresh
		/// merge so that DelDanglingResultSets afterwards removes sets no row touched. Throws on
		/// failure.
		/// </summary>
		public void InitUpdateFlag()
		{

			string sErrCapsule = "";

			try
			{
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					xResultSet.Updated = false;

				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}

		}

		// This routine is to check if the "sName" already exists in the "dicResultSet".
		public bool ResultSetNameExists(string sName)
		{
			// Scans the sets rather than the name index and compares with invariant-culture
			// ignore-case, so "base" finds a set named "Base"; throws on failure.
			string sErrCapsule = "";
			bool bResult = false;

			try
			{
				foreach (ResultSet xResultSet in dicResultSet.Values)
				{
					// xResultSet.Name.GetStringValue() is NOT in UPPER case.
					if (xResultSet.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
					{
						bResult = true;
						goto L99;
					}
				}

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:


			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}

			return bResult;

		}


		// This routine is to rename a resultset that exists in "dicResultSet" and "dicResultSetByName".
		// Calling this may cause modifitaion of the dictionariies.
		// The dictionariies are exposed to the caller side.
		//    Make sure it is not affected.
		public string RenameAResultSet(string rsId, string sOldName, string sNewName)
		{
			// The old name leaves the index before the ID is checked, so with an unknown rsId that
			// entry is already gone when the not-recognized text is returned. If the upper form of
			// sNewName is already indexed, Add throws after Name was changed and the caught text
			// is returned.
			string sErrCapsule = "";

			try
			{
				dicResultSetByName.Remove(sOldName.ToUpper());

				if (!dicResultSet.ContainsKey(rsId))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetIDNotRecognized, rsId);
					goto L99;
				}

				dicResultSet[rsId].Name.TheValue = sNewName;
				// The new name is marked user-entered because it comes from this call rather than
				// from a row.
				dicResultSet[rsId].Name.IsUserEntered = true;
				dicResultSetByName.Add(sNewName.ToUpper(), rsId);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:

			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sErrCapsule;


		}


		/// <summary>
		/// ID 0 returns an empty name without a lookup; an unknown ID throws with the
		/// not-recognized text rather than returning it.
		/// </summary>
		public string GetResultSetNameByResultSetID(int iResultSetID)
		{

			string sErrCapsule = "";
			string sName = "";

			try
			{

				if (iResultSetID == 0)
					goto L99;

				string sResultSetID = iResultSetID.ToString();
				if (!dicResultSet.ContainsKey(sResultSetID))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetIDNotRecognized, sResultSetID);
					goto L99;
				}

				sName = dicResultSet[sResultSetID].Name.GetStringValue();
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}
			return sName;
		}

		/// <summary>
		/// ID text "0" returns with iRunSequenceID 0 and no error; an unknown ID returns the
		/// not-recognized text with iRunSequenceID still 0; otherwise the set's SeqID is given.
		/// </summary>
		public string GetRunSequenceIDByResultSetID(string sResultSetID,out int iRunSequenceID)
		{

			string sErrCapsule = "";
			iRunSequenceID = 0;
			try
			{

				if (sResultSetID.Equals("0"))
					goto L99;
	
				if (!dicResultSet.ContainsKey(sResultSetID))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetIDNotRecognized, sResultSetID);
					goto L99;
				}

				iRunSequenceID = dicResultSet[sResultSetID].SeqID;
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			return sErrCapsule;
		}

		/// <summary>
		/// isDisplay is true when the set's Status is 1 or less, so 0 or 1 gives true and 2 gives
		/// false; an unknown ID returns the KeyNotFoundException text with isDisplay false.
		/// </summary>
		public string IsResulstSetsWithoutErr(int sResultSetID, out bool isDisplay)
		{
			string sErrCapsule = "";
			isDisplay = false;
			try
			{

				if (dicResultSet[sResultSetID.ToString()].Status <= 1)
				{
					isDisplay = true;
				}
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
			return sErrCapsule;
		}

		/// <summary>
		/// Hands out the cached ResultSet itself as IProjectDataRecord; an unknown key returns the
		/// localized key-not-recognized text with xPDR null.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{

			string sErrCapsule = "";
			xPDR = null;

			try
			{

				if (!dicResultSet.ContainsKey(sKey))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
					goto L99;
				}

				xPDR = dicResultSet[sKey];

			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:

			if (sErrCapsule.Length > 0) sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;

		}


		/// <summary>
		/// Looks the name up in the upper-cased index, so "base" and "BASE" find the same ID; an
		/// unknown name throws rather than returning text.
		/// </summary>
		public string GetResultSetIDByName(string sName)
		{


			string sErrCapsule = "";
			string sResultSetID = "";

			try
			{

				string sNameU = sName.ToUpper();
				if (!dicResultSetByName.ContainsKey(sNameU))
				{
					sErrCapsule = string.Format(AOLLocalization.Properties.Resources.ResultSetNameNotRecognized, sName);
					goto L99;
				}

				sResultSetID = dicResultSetByName[sNameU];
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule.Length > 0)
			{
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(sErrCapsule);
			}
			return sResultSetID;

		}

		/// <summary>
		/// Lists the upper-cased dataset names of all sets with the given SeqID; the list is
		/// created before the scan, so it is never null, and duplicates are kept.
		/// </summary>
		public string GetExistingDataSets(int iSeqID, out List<string> lstExistingDatasetU)
		{

			string sErrCapsule = "";
			lstExistingDatasetU = new List<string>();

			try
			{
				foreach (ResultSet xResultSet in dicResultSet.Values)
					if (xResultSet.SeqID == iSeqID)
						lstExistingDatasetU.Add(xResultSet.ConditionedDatasetName.ToUpper());
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

			return sErrCapsule;
		}

		/// <summary>
		/// Same as GetExistingDataSets, but the names keep their original case.
		/// </summary>
		public string GetExistingDataSetOriginalNames(int iSeqID, out List<string> lstExistingDataset)
		{

			string sErrCapsule = "";
			lstExistingDataset = new List<string>();

			try
			{
				foreach (ResultSet xResultSet in dicResultSet.Values)
					if (xResultSet.SeqID == iSeqID)
						lstExistingDataset.Add(xResultSet.ConditionedDatasetName);
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

			return sErrCapsule;
		}

		/// <summary>
		/// Leaves sName as it is when its upper form is not indexed; otherwise
		/// NameUtils.GetDefaultName picks a replacement from the stub, compared against all index
		/// keys, which are upper-cased, and writes it back into sName.
		/// </summary>
		public string ConfirmResultsetName(ref string sName)
		{
			string sErrCapsule = "";
			try
			{
				if (dicResultSetByName.ContainsKey(sName.ToUpper()))
				{
					List<string> lstCompare = dicResultSetByName.Keys.ToList();
					string sStub = sName;
					sErrCapsule = NameUtils.GetDefaultName(lstCompare, sStub, out sName);
					if (sErrCapsule != "") goto L99;
				}
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
		L99:
			if (sErrCapsule.Length > 0)
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}

		/// <summary>
		/// Returns the ResultSetID of the first set in dictionary enumeration order whose
		/// PreRunSnapshotID matches; iResultSetID stays 0 when none does.
		/// </summary>
		public string GetResultSetIDByPreRunSnapshotID(int iPreRunSnapshotID, out int iResultSetID)
		{
			string sErrCapsule = "";
			iResultSetID = 0;
			try
			{
				foreach (ResultSet xResultSet in dicResultSet.Values)
					if (xResultSet.PreRunSnapshotID == iPreRunSnapshotID)
					{
						iResultSetID = xResultSet.ResultSetID;
						break;
					}
			}
			catch (Exception e) { sErrCapsule = e.Message + "\r\n" + e.StackTrace; }
			if (sErrCapsule.Length > 0)
				sErrCapsule = sErrCapsule + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			return sErrCapsule;
		}




	}
}
