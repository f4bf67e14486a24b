/*
 * Caches signal records in memory and answers lookups on them. dicSigTIDMID maps each record's
 * AutoID string to its SigTIDMID, and dicSigTIDMIDByName maps the upper-cased "<MID>_<SigName>" to
 * that AutoID string. SetSigTIDMIDs rebuilds both maps from a DataTable. Lookups by ID hand
 * property access to the record, while GetOrderEx filters the ID lists kept by the GroupWithOrder
 * base. InitUpdateFlag and DelDanglingVars first mark records and then drop those left unmarked.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace WelraRel
{
	public class SigTIDMIDsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Keyed by AutoID string; the IDs in the semicolon-separated order lists must be these
		/// keys.
		/// </summary>
		public Dictionary<string, SigTIDMID> dicSigTIDMID;
		public Dictionary<string, string> dicSigTIDMIDByName;

		private bool m_Disposed = false;

		/// <summary>
		/// Replaces the whole cache with the rows of rs. If a row repeats an AutoID, Dictionary.Add
		/// throws, and a bad value makes a parse or cast throw. Either way the loop stops, the rows
		/// read before it stay loaded, and the message is returned. A repeated full name only
		/// overwrites its index entry, so the later row wins.
		/// </summary>
		public string SetSigTIDMIDs(DataTable rs)
		{
			string sRet = "";

			try
			{
				ClearDictionary();

				SigTIDMID xSigTIDMID;
				string sKey;

				foreach (DataRow xRow in rs.Rows)
				{
					sKey = xRow["AutoID"].ToString();
					xSigTIDMID = new SigTIDMID();
					// Added before its fields are filled, so a row that fails partway stays in the
					// dictionary, partly filled and with no name index entry.
					dicSigTIDMID.Add(sKey, xSigTIDMID);

					// A database null arrives as DBNull.Value, whose ToString() is also empty, so
					// both give a blank SigName, and GetVarFullName then throws for this row.
					if (xRow["SigName"] == null)
						xSigTIDMID.SigName = "";
					else
						xSigTIDMID.SigName = xRow["SigName"].ToString();

					xSigTIDMID.MIDB = int.Parse(xRow["MID"].ToString());

					xSigTIDMID.Description.TheValue = xRow["Description"];
					// These flag columns must already hold booleans: the direct cast throws
					// InvalidCastException for text or DBNull, unlike the parsed columns.
					xSigTIDMID.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];

					xSigTIDMID.TID.TheValue = xRow["TID"];
					xSigTIDMID.TID.IsUserEntered = (bool)xRow["TIDUserEntered"];

					xSigTIDMID.IsOutput = bool.Parse(xRow["IsOutput"].ToString());	// Is stored as a string by BldXmlDoc.
					xSigTIDMID.StatID = short.Parse(xRow["StatID"].ToString());		// Is stored as a string by BldXmlDoc.
					xSigTIDMID.AutoID = int.Parse(xRow["AutoID"].ToString());		// Is stored as a string by BldXmlDoc.
					// Name index: full name "<MID>_<SigName>" upper-cased (= StringUtils.GetKey) -> AutoID.
					dicSigTIDMIDByName[xSigTIDMID.GetVarFullName().ToUpper()] = sKey;
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string SetSigTIDMIDs (DataTable rs)

		public SigTIDMIDsGroup()
		{
			m_arrOrder = new string[84];	// 21 sensors, 21 inferreds, 21 analyzers, and 21 additional for safe margin.
			InvalidateOrder();

			dicSigTIDMID = new Dictionary<string, SigTIDMID>();
			dicSigTIDMIDByName = new Dictionary<string, string>();
		}

		#region IDisposable Members

		public void Dispose()
		{
			string sRet = "";

			try
			{
				// Dispose of this instance. 
				Dispose(true);
				// Suppress finalize for this instance. 
				GC.SuppressFinalize(this);
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}
		}// public void Dispose()

		/// <summary>
		/// Clears the dictionaries only when called from Dispose, since a finalizer must not touch
		/// other managed objects.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			// Already been disposed, just return.
			if (m_Disposed == true)
			{
				return;
			}

			// Free any managaed resources, if any.
			if (bIsdisposing)
			{
				dicSigTIDMID.Clear();
				dicSigTIDMIDByName.Clear();
			}

			m_Disposed = true;
		}// protected virtual void Dispose (bool bIsdisposing)

		~SigTIDMIDsGroup()
		{
			// Do not change this code. Put Dispose logic in Dispose(bool bIsdisposing) above.
			Dispose(false);
		}// ~SigTIDMIDsGroup()

		#endregion

		public void ClearDictionary()
		{
			string sRet = "";

			try
			{
				dicSigTIDMID.Clear();
				dicSigTIDMIDByName.Clear();
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new System.Exception(sRet);
			}
		}// public void ClearDictionary()

		/// <summary>
		/// Resets the base class's order data and both dictionaries; IDs do not resolve again until
		/// SetSigTIDMIDs reloads.
		/// </summary>
		public void ClearCache()
		{
			InvalidateOrder();
			ClearDictionary();
		}// public void ClearCache()

		#region Public instance methods [GroupWithOrder]

		/// <summary>
		/// Returns, in sIDs, the IDs of slot iOrderIndex whose record is in model MFilter and whose
		/// SigName matches sFilter, keeping their order. Take the slot "12;15;20" with MFilter 3.
		/// Records 12 and 20 are in model 3, and 15 is in model 4. If only 12 matches the pattern,
		/// sIDs becomes "12". An empty slot is an error, while no matches returns an empty sIDs
		/// without one.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
		{
			// MFilter 0 matches every model; any other value must equal the record's MIDB.

			string sRet = "";
			string sPattern;
			string[] arrIDs;
			List<string> lstIDs = null;

			sIDs = "";

			try
			{
				sRet = StringUtils.FilterToPattern(sFilter, out sPattern);
				if (sRet.Length > 0) goto Error_Handler;

				sIDs = GetOrder(iOrderIndex);
				if (sIDs.Length == 0)
				{
					sRet = global::AOLLocalization.Properties.Resources.VariableListNotFound;
					goto Error_Handler;
				}

				arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);

				lstIDs = new List<string>();
				for (int iIndex = 0; iIndex < arrIDs.Length; iIndex++)
				{
					// An ID missing from dicSigTIDMID throws KeyNotFoundException, which comes
					// back as the error text.
					SigTIDMID xSigTIDMID = dicSigTIDMID[arrIDs[iIndex]];

					if (MFilter == 0 || xSigTIDMID.MIDB == MFilter)
					{
						if (StringUtils.IsVarNamesMatchFilter(xSigTIDMID.SigName, sPattern))
						{
							lstIDs.Add(arrIDs[iIndex]);
						}
					}
				}

				if (lstIDs.Count > 0)
				{
					sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
				}
				else
				{
					sIDs = "";
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (lstIDs != null)
			{
				lstIDs.Clear();
				lstIDs = null;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)

		/// <summary>
		/// Checks the ID first so an unknown one gets its own message; the record's GetProp then
		/// maps STEP and MID to its actual field names.
		/// </summary>
		public string GetProp(string sID, string sPropertyName, out object xObj)
		{
			string sRet = "";

			xObj = null;

			try
			{
				if (!dicSigTIDMID.ContainsKey(sID))
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
					goto Error_Handler;
				}

				sRet = dicSigTIDMID[sID].GetProp(sPropertyName, out xObj);
				if (sRet.Length > 0) goto Error_Handler;
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetProp(string sID, string sPropertyName, out object xObj)

		/// <summary>
		/// For an AOLFieldValue field, the record's SetProp replaces only TheValue and leaves
		/// IsUserEntered unchanged.
		/// </summary>
		public string SetProp(string sID, string sPropertyName, object xObj)
		{
			string sRet = "";

			try
			{
				if (!dicSigTIDMID.ContainsKey(sID))
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
					goto Error_Handler;
				}

				sRet = dicSigTIDMID[sID].SetProp(sPropertyName, xObj);
				if (sRet.Length > 0) goto Error_Handler;
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string SetProp(string sID, string sPropertyName, object xObj)

		#endregion

		/// <summary>
		/// Checks, ignoring case, that a name exists in model iMID and returns the stored spelling.
		/// Before the lookup, double quotes become AOLConstants.DoubleQuoteReplacement, and on
		/// return the replacement becomes double quotes again. The lookup works only if
		/// StringUtils.GetKey yields the index form, so model 7 and "flow" must give "7_FLOW".
		/// </summary>
		public string ValidateVarName(int iMID, string sName, out string sNameOut)
		{
			string sRet = "";
			string sKey;

			sNameOut = "";

			try
			{
				string sNameIn = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);
				sNameIn = sNameIn.ToUpper();

				sKey = StringUtils.GetKey(iMID.ToString(), sNameIn);
				if (!dicSigTIDMIDByName.ContainsKey(sKey))
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.VariableNameIsInvalid, sName);
					goto Error_Handler;
				}

				string sID = dicSigTIDMIDByName[sKey];
				sNameOut = "";

				// Just in case... sNameOut.Replace("\"", AOLConstants.DoubleQuoteReplacement).
				sNameOut = dicSigTIDMID[sID].SigName.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string ValidateVarName(int iMID, string sName, out string sNameOut)

		/// <summary>
		/// Drops every record whose Updated flag is still false from both dictionaries. Keys are
		/// collected first because removing from a Dictionary while enumerating it throws
		/// InvalidOperationException. The record key is rebuilt from AutoID and the index key from
		/// the current full name, so both must still match what SetSigTIDMIDs built.
		/// </summary>
		private void DelDanglingVars()
		{
			string sRet = "";
			List<string> lstKeys = null;
			List<string> lstVarFullNames = null;

			try
			{
				if (dicSigTIDMID.Count == 0) goto Error_Handler;

				lstKeys = new List<string>();
				lstVarFullNames = new List<string>();
				foreach (SigTIDMID xTIDMID in this.dicSigTIDMID.Values)
				{
					if (!xTIDMID.Updated)
					{
						lstKeys.Add(xTIDMID.AutoID.ToString());
						lstVarFullNames.Add(xTIDMID.GetVarFullName());
					}
				}

				foreach (string sKey in lstKeys)
				{
					this.dicSigTIDMID.Remove(sKey);
				}

				foreach (string sVarFullName in lstVarFullNames)
				{
					this.dicSigTIDMIDByName.Remove(sVarFullName.ToUpper());
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (lstKeys != null)
			{
				lstKeys.Clear();
				lstKeys = null;
			}
			if (lstVarFullNames != null)
			{
				lstVarFullNames.Clear();
				lstVarFullNames = null;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new System.Exception(sRet);
			}
		}// private void DelDanglingVars()

		/// <summary>
		/// New records start with Updated true from their constructor; after this reset, records
		/// left false are what DelDanglingVars removes.
		/// </summary>
		public void InitUpdateFlag()
		{
			string sRet = "";

			try
			{
				foreach (SigTIDMID xTIDMID in this.dicSigTIDMID.Values)
				{
					xTIDMID.Updated = false;
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
				throw new System.Exception(sRet);
			}
		}// public void InitUpdateFlag()

		/// <summary>
		/// Returns the cached record itself, not a copy, so changes made through the interface
		/// change this cache.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
			string sRet = "";

			xPDR = null;

			try
			{
				if (!dicSigTIDMID.ContainsKey(sKey))
				{
					sRet = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
					goto Error_Handler;
				}

				xPDR = dicSigTIDMID[sKey];
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet.Length > 0)
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)

		#region GetRefName support.
		/// <summary>
		/// Stops at the first signal whose TID equals iTIDIn and builds a message with the tag,
		/// signal and model names. Dictionary order is not defined, so the signal named may vary
		/// when several share the tag. A MIDB missing from xModelGroup.dicModel throws
		/// KeyNotFoundException, which is returned as the error.
		/// </summary>
		public string IsTagReferenced(ModelGroup xModelGroup, int iTIDIn, string sTagName, out bool bReferenced, out string sMessage)
		{
			string sRet = "";

			bReferenced = false;
			sMessage = "";

			try
			{
				string sMID;
				string sModelName;
				foreach (KeyValuePair<string, SigTIDMID> kvp in this.dicSigTIDMID)
				{
					if (kvp.Value.TID.GetIntValue() == iTIDIn)
					{
						sMID = kvp.Value.MIDB.ToString();
						sModelName = xModelGroup.dicModel[sMID].ModelName.GetStringValue();

						sMessage = string.Format(AOLLocalization.Properties.Resources.TagIsReferencedBySignalInModel, sTagName, kvp.Value.SigName, sModelName);
						bReferenced = true;
						goto Error_Handler;
					}
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

		Error_Handler:

			if (sRet != "")
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string IsTagReferenced(ModelGroup xModelGroup, int iTIDIn, string sTagName, out bool bReferenced, out string sMessage)
		#endregion GetRefName support.

		#region GetSignalsWOTID

		/// <summary>
		/// Collects the SigName of each signal in model iMID whose TID reads as 0. The list exists
		/// before the try block, so on error it holds the names found so far.
		/// </summary>
		public string GetSignalsWOTID(int iMID, out List<string> lstSigNameWOTID)
		{
			string sRet = "";
			lstSigNameWOTID = new List<string>();

			try
			{
				foreach (SigTIDMID xSigTIDMID in this.dicSigTIDMID.Values)
				{
					if ((xSigTIDMID.MIDB == iMID) && (xSigTIDMID.TID.GetIntValue() == 0))
					{
						lstSigNameWOTID.Add(xSigTIDMID.SigName);
					}
				}
			}
			catch (Exception exc)
			{
				sRet = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (sRet != "")
			{
				sRet += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			}

			return sRet;
		}// public string GetSignalsWOTID(int iMID, out List<string> lstSigNameWOTID)

		#endregion GetSignalsWOTID
	}// public class SigTIDMIDsGroup : GroupWithOrder
}
