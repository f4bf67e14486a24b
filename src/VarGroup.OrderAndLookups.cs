/*
 * Keeps an in-memory cache of variable records, keyed by VarID string in dicVar, with a second
 * index in dicVarByName from upper-cased "MID_Name" keys to VarIDs, plus cached semicolon-joined
 * VarID orderings in m_arrOrder. InitVarList and SetRSForAVariablesView upsert rows into both
 * dictionaries, steered by a bool[] of change flags. On a full reload (flag 1) they clear every
 * Updated flag first and call DelDanglingVars at the end to drop variables absent from the load.
 * Lookup and filter methods then read only from the dictionaries and cached orderings. Most
 * methods return an error string that is empty on success and has the routine name appended, while
 * ClearDictionary, InitUpdateFlag, DelDanglingVars and the int overload of GetVNameByVID throw
 * instead.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace WelraRel
{
	public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{

		public VarGroup()
		{
			// Each slot holds one cached ordering, indexed by an order index; the load methods
			// write a slot or blank it to drop that single ordering.
			m_arrOrder = new string[84];
			InvalidateOrder();
			// Keyed by the VarID written as a decimal string, for example "42".
			dicVar = new Dictionary<string, Var>();
			// Maps the upper-cased "MID_Name" text of a variable, for example "3_FEED" for MID 3
			// and name Feed, to its VarID string; it must be kept in step with dicVar and with
			// each Var's current name.
			dicVarByName = new Dictionary<string, string>();
		}

		#region IDisposable Support
		public void Dispose()
		{
			string sError = "";

			try
			{
				// Dispose(true) clears both dictionaries, and SuppressFinalize stops the finalizer
				// from running Dispose(false) afterwards.
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
		}

		// IDisposable
		protected virtual void Dispose(bool bIsdisposing)
		{
			// The m_Disposed guard makes repeated calls no-ops; dictionaries are cleared only on
			// the explicit path, as the finalizer path (false) follows the standard pattern of not
			// touching other managed objects.
			if (!m_Disposed)
			{
				if (bIsdisposing)
				{
					dicVar.Clear();
					dicVarByName.Clear();
				}
			}
			m_Disposed = true;
		}

		~VarGroup()
		{
			Dispose(false);
		}
		#endregion

		public void ClearDictionary()
		{
			string sError = "";
			try
			{
				dicVar.Clear();
				dicVarByName.Clear();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
			{
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sError);
			}
		}
		
		/// <summary>
		/// Drops every cached ordering and every Var, so the next load rebuilds both dictionaries
		/// from scratch rather than updating existing entries.
		/// </summary>
		public void ClearCache()
		{
			InvalidateOrder();
			ClearDictionary();
		}

		/// <summary>
		/// Narrows the cached ordering at iOrderIndex by model and by name, keeping the original
		/// order. MFilter 0 means any model, and sFilter "*" keeps every name without pattern
		/// matching. Example: ordering "5;9;12", MFilter 3, vars 5 and 12 have MIDB 3, filter "*"
		/// gives sIDs "5;12". An empty ordering is an error, but an ordering with no matches
		/// returns sIDs "" with no error.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
		{
			string sError = "";
			string sPattern;
			string[] arrIDs;
			List<string> lstIDs = null;
			sIDs = "";
			try
			{
				// The filter is converted to a pattern before anything else, so a filter that
				// FilterToPattern rejects fails the call even when it is "*".
				sError = StringUtils.FilterToPattern(sFilter, out sPattern);
				if (sError.Length > 0)
					goto ExitHandler;

				sIDs = GetOrder(iOrderIndex);
				if (sIDs.Length == 0)
				{
					sError = AOLLocalization.Properties.Resources.VariableListNotFound;
					goto ExitHandler;
				}
				arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);

				lstIDs = new List<string>();
				Var x;
				for (int i = 0; i < arrIDs.Length; i++)
				{
					// Every ID in the ordering must exist in dicVar; a missing one throws
					// KeyNotFoundException, which the catch turns into the returned error text.
					x = dicVar[arrIDs[i]];
					if (MFilter == 0 || x.MIDB == MFilter)
					{
						if (sFilter.Equals("*"))
							lstIDs.Add(arrIDs[i]);
						else if (StringUtils.IsVarNamesMatchFilter(x.Name.GetStringValue(), sPattern))
							lstIDs.Add(arrIDs[i]);
					}
				}
				if (lstIDs.Count > 0)
					sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
				else
					sIDs = "";
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (lstIDs != null)
			{
				lstIDs.Clear();
				lstIDs = null;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Starts from the cached ordering at iOrderIndex, runs GetVarPropExec with the view and
		/// groups, then keeps only IDs that pass every active column filter of the view. Example:
		/// ordering "1;2;3", one active filter holding {2,3} and another holding {3}, gives "3".
		/// </summary>
		public string GetDisplayedIDs(VarTableView xTableView, short iOrderIndex, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sIDs)
		{
			string sError = "";
			string[] arrIDs;
			List<string> lstIDs = null;
			sIDs = "";
			try
			{
				sIDs = GetOrder(iOrderIndex);
				arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);

				lstIDs = new List<string>();
				// Any error text from this call is still returned at the end, but the filtering
				// below runs regardless.
				sError = GetVarPropExec(xTableView, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);

				bool bValid;
				for (int i = 0; i < arrIDs.Length; i++)
				{
					bValid = true;
					// An ID survives only if the HsFilteredID set of each filter with HasFilter
					// contains it; the first filter that lacks it ends the check for that ID.
					foreach (ColumnFilter xCF in xTableView.DicFieldNameUFilter.Values)
					{
						if (xCF.HasFilter)
							if (!xCF.HsFilteredID.Contains(arrIDs[i]))
							{
								bValid = false;
								break;
							}
					}
					if (bValid)
						lstIDs.Add(arrIDs[i]);
				}
				if (lstIDs.Count > 0)
					sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
				else
					sIDs = "";
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (lstIDs != null)
			{
				lstIDs.Clear();
				lstIDs = null;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Confirms the ID exists, then hands the property read to that Var's own GetProp and
		/// returns its error text unchanged.
		/// </summary>
		public string GetProp(string sVID, string sPropertyName, out object xObj)
		{
			string sError = "";
			xObj = null;
			try
			{
				if (!dicVar.ContainsKey(sVID))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVID);
					goto ExitHandler;
				}
				sError = dicVar[sVID].GetProp(sPropertyName, out xObj);
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Same check as GetProp, then delegates the write to the Var's SetProp.
		/// </summary>
		public string SetProp(string sVID, string sPropertyName, object xObj)
		{
			string sError = "";
			try
			{
				if (!dicVar.ContainsKey(sVID))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVID);
					goto ExitHandler;
				}
				sError = dicVar[sVID].SetProp(sPropertyName, xObj);
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Normalises the input name by replacing double quotes with DoubleQuoteReplacement and
		/// upper-casing it, then builds a lookup key with the model ID. The key must match the form
		/// stored in dicVarByName. On a hit, sNameOut is the name as stored on the Var, with quotes
		/// restored, so a caller typing "feed" gets back the stored casing such as "Feed".
		/// </summary>
		public string ValidateVarName(int iMID, string sName, out string sNameOut)
		{
			string sError = "";
			sNameOut = "";
			try
			{
				string sNewQuot = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);
				sNewQuot = sNewQuot.ToUpper();
				string sKey = StringUtils.GetKey(iMID.ToString(), sNewQuot);
				if (!dicVarByName.ContainsKey(sKey))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableNameIsInvalid, sName);
					goto ExitHandler;
				}

				string sVID = dicVarByName[sKey];
				sNameOut = dicVar[sVID].Name.GetStringValue();
				sNameOut = sNameOut.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		#region Private Methods
		/// <summary>
		/// Removes every Var whose Updated flag stayed false through the latest load, from both
		/// dictionaries. Example: cached vars 1, 2 and 3, flags cleared, then a load containing 1
		/// and 3 leaves var 2 false, so it is removed. Keys are collected first, because removing
		/// from a Dictionary while enumerating it throws InvalidOperationException.
		/// </summary>
		private void DelDanglingVars()
		{
			string sError = "";
			List<string> lstDanglingKeys = null;
			List<string> lstDanglingNames = null;
			try
			{
				if (dicVar.Count == 0)
					goto ExitHandler;

				lstDanglingKeys = new List<string>();
				lstDanglingNames = new List<string>();
				foreach (KeyValuePair<string, Var> kv in dicVar)
				{
					Var xVar = kv.Value;
					if (!xVar.Updated)
					{
						lstDanglingKeys.Add(kv.Key);
						// The name key is taken from GetVarFullName now, while the Var still
						// exists, and it must match the upper-cased "MID_Name" key added during
						// loading.
						lstDanglingNames.Add(xVar.GetVarFullName());
					}
				}
				foreach (string sKey in lstDanglingKeys)
					dicVar.Remove(sKey);
				foreach (string sName in lstDanglingNames)
					dicVarByName.Remove(sName.ToUpper());
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (lstDanglingKeys != null)
			{
				lstDanglingKeys.Clear();
				lstDanglingKeys = null;
			}
			if (lstDanglingNames != null)
			{
				lstDanglingNames.Clear();
				lstDanglingNames = null;
			}
			if (sError.Length > 0)
			{
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sError);
			}
		}

		/// <summary>
		/// Must run before the rows of a full reload are applied, so that afterwards only variables
		/// missing from the load still read false for DelDanglingVars.
		/// </summary>
		public void InitUpdateFlag()
		{
			string sError = "";
			try
			{
				foreach (Var xVar in dicVar.Values)
					xVar.Updated = false;
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sError.Length > 0)
			{
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sError);
			}
		}
		#endregion

		#region Utilities
		public string GetVNameByVID(string sVID, out string sName)
		{
			string sError = "";
			sName = "";
			try
			{
				// VarID "0" yields an empty name and no error.
				if (sVID.Equals("0"))
					goto ExitHandler;

				if (!dicVar.ContainsKey(sVID))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVID);
					goto ExitHandler;
				}
				sName = dicVar[sVID].Name.GetStringValue();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Same lookup as the overload above, but it returns the name directly and throws on an
		/// unknown ID; 0 returns "" without throwing.
		/// </summary>
		public string GetVNameByVID(int iVarID)
		{
			string sError = "";
			string sName = "";
			try
			{
				if (iVarID == 0)
					goto ExitHandler;

				string sVarID = iVarID.ToString();
				if (!dicVar.ContainsKey(sVarID))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVarID);
					goto ExitHandler;
				}
				sName = dicVar[sVarID].Name.GetStringValue();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
			{
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sError);
			}
			return sName;
		}

		public string GetMIDByVID(string sVID, out int iMID)
		{
			string sError = "";
			iMID = 0;
			try
			{
				// VarID "0" leaves iMID at 0 and reports no error.
				if (sVID.Equals("0"))
					goto ExitHandler;

				if (!dicVar.ContainsKey(sVID))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVID);
					goto ExitHandler;
				}
				iMID = dicVar[sVID].MIDB;
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Gathers every positive integer value of the listed tag-link properties across all cached
		/// variables and wraps each in brackets. Example: one var with SourceTag 7 and TargetTag 12
		/// and no others gives "[7][12]". Duplicates are kept, order follows dicVar enumeration and
		/// then the property order below, and with no positive values sTLinks stays "".
		/// </summary>
		public string AllTagLinks(out string sTLinks)
		{
			string sError = "";
			List<string> lstTags = null;
			sTLinks = "";
			try
			{
				lstTags = new List<string>();
				foreach (Var xVar in dicVar.Values)
				{
					if (xVar.SourceTag.GetIntValue() > 0)
						lstTags.Add(xVar.SourceTag.GetIntValue().ToString());
					if (xVar.TargetTag.GetIntValue() > 0)
						lstTags.Add(xVar.TargetTag.GetIntValue().ToString());
					if (xVar.RTOResultsValue.GetIntValue() > 0)
						lstTags.Add(xVar.RTOResultsValue.GetIntValue().ToString());
					if (xVar.FullCaseOutTag.GetIntValue() > 0)
						lstTags.Add(xVar.FullCaseOutTag.GetIntValue().ToString());
					if (xVar.BoundsLower1Tag.GetIntValue() > 0)
						lstTags.Add(xVar.BoundsLower1Tag.GetIntValue().ToString());
					if (xVar.BoundsLower2Tag.GetIntValue() > 0)
						lstTags.Add(xVar.BoundsLower2Tag.GetIntValue().ToString());
					if (xVar.BoundsUpper1Tag.GetIntValue() > 0)
						lstTags.Add(xVar.BoundsUpper1Tag.GetIntValue().ToString());
					if (xVar.BoundsUpper2Tag.GetIntValue() > 0)
						lstTags.Add(xVar.BoundsUpper2Tag.GetIntValue().ToString());
					if (xVar.Step_Renamed.GetIntValue() > 0)
						lstTags.Add(xVar.Step_Renamed.GetIntValue().ToString());
					if (xVar.ShadowPrice.GetIntValue() > 0)
						lstTags.Add(xVar.ShadowPrice.GetIntValue().ToString());
					if (xVar.ActiveConstraint.GetIntValue() > 0)
						lstTags.Add(xVar.ActiveConstraint.GetIntValue().ToString());
					if (xVar.RTOResultsMove.GetIntValue() > 0)
						lstTags.Add(xVar.RTOResultsMove.GetIntValue().ToString());
					if (xVar.SetPoint.GetIntValue() > 0)
						lstTags.Add(xVar.SetPoint.GetIntValue().ToString());
					if (xVar.DMCHigh.GetIntValue() > 0)
						lstTags.Add(xVar.DMCHigh.GetIntValue().ToString());
					if (xVar.DMCLow.GetIntValue() > 0)
						lstTags.Add(xVar.DMCLow.GetIntValue().ToString());
					if (xVar.OptDV.GetIntValue() > 0)
						lstTags.Add(xVar.OptDV.GetIntValue().ToString());
					if (xVar.CtrlDV1.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlDV1.GetIntValue().ToString());
					if (xVar.CtrlDV2.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlDV2.GetIntValue().ToString());
					if (xVar.CtrlDV3.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlDV3.GetIntValue().ToString());
					if (xVar.ImplementFlag.GetIntValue() > 0)
						lstTags.Add(xVar.ImplementFlag.GetIntValue().ToString());
					if (xVar.ImplementMove.GetIntValue() > 0)
						lstTags.Add(xVar.ImplementMove.GetIntValue().ToString());
					if (xVar.ImplementTarget.GetIntValue() > 0)
						lstTags.Add(xVar.ImplementTarget.GetIntValue().ToString());
					if (xVar.StartPosition.GetIntValue() > 0)
						lstTags.Add(xVar.StartPosition.GetIntValue().ToString());
					if (xVar.CtrlLastRunTime1.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlLastRunTime1.GetIntValue().ToString());
					if (xVar.CtrlLastRunTime2.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlLastRunTime2.GetIntValue().ToString());
					if (xVar.CtrlLastUpdateTime1.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlLastUpdateTime1.GetIntValue().ToString());
					if (xVar.CtrlLastUpdateTime2.GetIntValue() > 0)
						lstTags.Add(xVar.CtrlLastUpdateTime2.GetIntValue().ToString());
					if (xVar.DMCPUpdateFlag.GetIntValue() > 0)
						lstTags.Add(xVar.DMCPUpdateFlag.GetIntValue().ToString());
					if (xVar.AltSourceTag.GetIntValue() > 0)
						lstTags.Add(xVar.AltSourceTag.GetIntValue().ToString());
				}
				if (lstTags.Count > 0)
					sTLinks = "[" + string.Join("][", lstTags) + "]";
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (lstTags != null)
			{
				lstTags.Clear();
				lstTags = null;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}
		#endregion

		#region IProjectDataRecordGroup Interface

		/// <summary>
		/// Returns the cached Var for the key as the interface record; an unknown key gives
		/// KeyNotRecognized and leaves xPDR null.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
			string sError = "";
			xPDR = null;
			try
			{
				if (!dicVar.ContainsKey(sKey))
				{
					sError = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
					goto ExitHandler;
				}
				xPDR = dicVar[sKey];
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}
		#endregion

		/// <summary>
		/// Upserts variables from a DataTable. arrChanged needs at least 7 entries: 0 or 1
		/// invalidates every ordering, and 1 also means a full reload that clears flags first and
		/// removes dangling vars last. Entries 2 to 6 mark the Name, Description, VariableType, MID
		/// and XID columns, each blanking its own ordering and copying that column. Columns not
		/// flagged are not read.
		/// </summary>
		public string InitVarList(DataTable rs, bool[] arrChanged)
		{
			string sError = "";
			List<string> lstIDs = null;
			int iVarID;
			String sVarID;
			Var xVar;
			bool bNewVar;
			string sName;
			string sVarFullName = "";
			try
			{
				if (rs.Rows.Count == 0)
					InvalidateOrder();

				lstIDs = new List<string>();
				if (arrChanged[0] || arrChanged[1])
					InvalidateOrder();
				if (arrChanged[1])
					InitUpdateFlag();
				if (arrChanged[2])
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "Name")] = "";
				if (arrChanged[3])
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "Description")] = "";
				if (arrChanged[4])
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "VariableType")] = "";
				if (arrChanged[5])
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "MID")] = "";
				if (arrChanged[6])
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "XID")] = "";

				foreach (DataRow dr in rs.Rows)
				{
					bNewVar = false;
					iVarID = (int)dr["VarID"];
					sVarID = iVarID.ToString();
					if (dicVar.ContainsKey(sVarID))
						xVar = dicVar[sVarID];
					else
					{
						xVar = new Var();
						// New IDs are added, and existing Var objects are updated in place, so
						// per-Var state not covered by the flags survives the load.
						dicVar.Add(sVarID, xVar);
						bNewVar = true;
					}
					xVar.Updated = true;
					xVar.VarID = iVarID;
					lstIDs.Add(sVarID);

					if (arrChanged[2])
					{
						sName = dr["Name"].ToString();
						// The new key uses the row's MID, not MIDB, which is updated only later
						// and only when flag 5 is set.
						sVarFullName = dr["MID"].ToString() + "_" + sName;
						if (!bNewVar)
						{
							// The old key is removed before Name is overwritten below, while
							// GetVarFullName still gives the previous name; reversing the two
							// steps would leave a stale entry. A duplicate name key (same MID and
							// name, any case) makes Add throw, ending the load partway with an
							// error.
							dicVarByName.Remove(xVar.GetVarFullName().ToUpper());
						}
						dicVarByName.Add(sVarFullName.ToUpper(), sVarID);

						xVar.Name.TheValue = sName;
						xVar.Name.IsUserEntered = (bool)dr["NameUserEntered"];
					}

					if (arrChanged[3])
					{
						xVar.Description.TheValue = dr["Description"];
						xVar.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
					}
					if (arrChanged[4])
						xVar.VariableType = (short)dr["VariableType"];
					if (arrChanged[5])
						xVar.MIDB = (int)dr["MID"];
					if (arrChanged[6])
						xVar.XID = (int)dr["XID"];

				}

				// The IDs in table row order become the cached ordering for the MID order index.
				if (lstIDs.Count > 0)
					m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", "MID")] = string.Join(AOLConstants.StringSemicolon, lstIDs);

				// Runs after the loop, so every variable present in the table is already marked
				// Updated and only absent ones are removed.
				if (arrChanged[1])
					DelDanglingVars();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (lstIDs != null)
			{
				lstIDs.Clear();
				lstIDs = null;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return sError;
		}

		/// <summary>
		/// Does the same upsert as InitVarList from a text block: newline-separated rows, where the
		/// first row is a header of quoted field names and each later row holds semicolon-separated
		/// values. arrChanged[2 + i] pairs with FieldNameListForData[i], so it needs at least that
		/// list's count plus 2 entries. Changed fields other than the first go to SetVarPropExec
		/// row by row, and the resulting ID order is stored at iOrderIndex.
		/// </summary>
		public string SetRSForAVariablesView(VarTableView xVarTableView, short iOrderIndex, bool[] arrChanged, string sVariableTexts)
		{
			string sError = "";
			List<string> lstIDs = null;
			int iVarID;
			String sVarID;
			Var xVar;
			bool bNewVar;
			string sName;
			string sVarFullName = "";
			List<string> lstUFieldNs = new List<string>();
			Dictionary<string, int> dicVarSelectedView = new Dictionary<string, int>();
			try
			{
				if (arrChanged[0] || arrChanged[1])
					InvalidateOrder();
				if (arrChanged[1])
					InitUpdateFlag();

				//construct the rs from the big string
				string[] arrRows = sVariableTexts.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
				// With only the header or nothing, there are no data rows; on a full reload
				// InitUpdateFlag has already cleared every flag, so DelDanglingVars then removes
				// every cached variable.
				if (arrRows == null || arrRows.Length <= 1)
				{
					InvalidateOrder();
					if (arrChanged[1])
						DelDanglingVars();
					goto ExitHandler;
				}

				lstIDs = new List<string>();

				// Blanks the ordering for every changed field, including index 0, while the next
				// loop starts at 1 to collect field names for SetVarPropExec.
				for (int i = 0; i < xVarTableView.FieldNameListForData.Count; i++)
				{
					if (arrChanged[2 + i])
						m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", xVarTableView.FieldNameListForData[i])] = "";
				}

				for (int i = 1; i < xVarTableView.FieldNameListForData.Count; i++) // w/o VarID
				{
					if (arrChanged[2 + i])
						lstUFieldNs.Add(xVarTableView.FieldNameListForData[i]);
				}

				string[] arrV;
				for (int i = 0; i < arrRows.Length; i++)
				{
					if(i == 0)// the first row of variable texts contains field names, not data
					{ 
						arrV = arrRows[i].Split(AOLConstants.StringSemicolon.ToCharArray());
						for (int j = 0; j < arrV.Length; j++)
						{
							// Header names arrive in double quotes, which must be stripped so the
							// upper-cased name can serve as a lookup key such as "VARID".
							sError = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arrV[j]);
							if (sError != "")
								goto ExitHandler;
							string sFieldName = arrV[j].ToUpper();
							// A repeated header name, compared in upper case, makes Add throw and
							// fails the whole load.
							dicVarSelectedView.Add(sFieldName,j);  //set up the mapping between field name and column#
						}
						continue;
					}
					
					// Null characters are removed before splitting; data values are used as they
					// are, without the quote stripping done for the header.
					arrV = arrRows[i].Replace("\0", "").Split(AOLConstants.StringSemicolon.ToCharArray());

					bNewVar = false;
					// The header must contain a VarID column; without it the lookup throws and the
					// load fails with an error.
					sVarID = arrV[dicVarSelectedView["VARID"]];
					iVarID = Convert.ToInt32(sVarID);
					if (dicVar.ContainsKey(sVarID))
						xVar = dicVar[sVarID];
					else
					{
						xVar = new Var();
						dicVar.Add(sVarID, xVar);
						bNewVar = true;
					}
					xVar.Updated = true;
					xVar.VarID = iVarID;
					lstIDs.Add(sVarID);

					if (arrChanged[2])
					{
						sName = arrV[dicVarSelectedView["NAME"]];
						sVarFullName = arrV[dicVarSelectedView["MID"]] + "_" + sName;
						if (!bNewVar)
						{
							dicVarByName.Remove(xVar.GetVarFullName().ToUpper());
						}
						dicVarByName.Add(sVarFullName.ToUpper(), sVarID);

						xVar.Name.TheValue = sName;
						// Only the text "0" means not user-entered; any other value, including
						// empty, counts as user-entered.
						xVar.Name.IsUserEntered = (arrV[dicVarSelectedView["NameUserEntered".ToUpper()]] == "0") ? false : true;
					}
					if (lstUFieldNs.Count > 0)
					{
						// An error here jumps to ExitHandler, leaving earlier rows applied and
						// skipping the ordering update and dangling-var removal.
						sError = SetVarPropExec(lstUFieldNs, arrV, dicVarSelectedView);
						if (sError != "")
							goto ExitHandler;
					}
				}
				// Unlike InitVarList, the row order is stored at the caller's iOrderIndex rather
				// than in the MID slot.
				if (lstIDs.Count > 0)
					m_arrOrder[(int)iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstIDs);

				if (arrChanged[1])
					DelDanglingVars();
			}
			catch (Exception ex)
			{
				sError = ex.Message + "\r\n" + ex.StackTrace;
			}
		ExitHandler:
			if (lstIDs != null)
			{
				lstIDs.Clear();
				lstIDs = null;
			}
			if (sError.Length > 0)
				sError += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			return (sError);
		}
	}
}
