/*
 * Keeps the in-memory set of model run input records and their ordering, loaded from a DataTable.
 * SetModelRunInputs creates or reuses records keyed by ID text, keeps a second index from
 * upper-case name to ID, and writes the ID order as a semicolon-joined string into a slot of
 * m_arrOrder. With arrChanged[3] set, a reload first marks every record not updated, then marks
 * each row's record, and finally deletes the unmarked ones. Lookups by ID or name, filtering the
 * order by a name pattern, and per-record property access all read these two dictionaries. Most
 * routines return an error message, empty on success, instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AOLLocalization;

namespace WelraRel
{
	/// <summary>
	/// The two dictionaries must stay in step. Every name key points at an ID key that exists, so
	/// any add, rename or removal has to touch both.
	/// </summary>
	public class ModelRunInputsGroup:GroupWithOrder,IProjectDataRecordGroup,IDisposable
	{
		//key = ID, value = record
		//the name can be changed
		public Dictionary<string, ModelRunInput> dicModelRunInput;
		//upper name, value - ID
		public Dictionary<string, string> dicModelRunInputByName;
		
		#region "Public Functions"
		/// <summary>
		/// Applies a table of rows to the cached records. arrChanged needs at least four entries,
		/// or indexing it throws and the message is returned. sIDs receives the ID order written to
		/// the name slot, or stays empty on the early return for an empty table.
		/// </summary>
		public string SetModelRunInputs(DataTable rs, bool[] arrChanged, out string sIDs)
		{
			string returnString = "";
			ModelRunInput xModelRunInput;
			
			String sF;
			bool bNew;
			short iIndexOfOrder;
			
			const string sID = "ID";
			const string sName = "Name";
			const string sFullTableName = "ModelRunInputs";
			
			List<String> lstIDs = new List<string>();
			
			sIDs = "";
			
			try {
				// Flag 2 or 3 invalidates the order. Flag 3 also clears every Updated flag, so
				// that after the loop only records present in rs are still marked.
				if (arrChanged[2] || arrChanged[3]) this.InvalidateOrder();
				if (arrChanged[3]) this.InitUpdateFlag();
				// del all
				if (rs.Rows.Count == 0) {
					// With no rows, the order is invalidated. If flag 3 is set, every record was
					// just unmarked, so the sweep deletes them all and both dictionaries end up
					// empty.
					this.InvalidateOrder();
					if (arrChanged[3]) this.DelDanglingModelRunInputs();
					return returnString;
				}
				// make additional strings
				if (arrChanged[0]) this.m_arrOrder[AOLSystemHelper.GetOrderIndex(sFullTableName, sName)] = "";
				// Each of these slots is emptied when its column changes. Only the name slot is
				// refilled after the loop.
				if (arrChanged[1]) this.m_arrOrder[AOLSystemHelper.GetOrderIndex(sFullTableName, sID)] = "";
				
				foreach (DataRow xRow in rs.Rows) {
					bNew = false;
					// The ID text is the key, so a known ID reuses its existing record object and
					// only an unseen ID creates and adds a new one.
					sF = xRow["ID"].ToString();
					if (dicModelRunInput.ContainsKey(sF)) {
						xModelRunInput = dicModelRunInput[sF];
					} else {
						xModelRunInput = new ModelRunInput();
						dicModelRunInput.Add(sF, xModelRunInput);
						bNew = true;
					}
					xModelRunInput.Updated = true;
					if (arrChanged[0]) {
						// The old upper-case name has to be removed before the rename. Otherwise
						// the old name would keep pointing at this ID after the new name is added.
						if (!bNew) this.dicModelRunInputByName.Remove(xModelRunInput.Name.ToUpper());
						if (xRow["Name"] == null) {
							xModelRunInput.Name = "";
						} else {
							xModelRunInput.Name = xRow["Name"].ToString();
						}
					}
					// The name index maps to the ID text key. Its Add throws if another record
					// already has the same upper-case name, which ends the loop and returns that text.
					if (arrChanged[1]) xModelRunInput.ID = Int32.Parse(xRow["ID"].ToString());
					//generate
					if (bNew || arrChanged[0]) this.dicModelRunInputByName.Add(xModelRunInput.Name.ToUpper(), sF);
					// IDs are collected in row order. For example, rows with IDs 4, 7 and 2
					// produce the order "4;7;2".
					lstIDs.Add(sF);
				}
				//order
				iIndexOfOrder = AOLSystemHelper.GetOrderIndex(sFullTableName, sName);
				if (lstIDs.Count > 0) {
					this.m_arrOrder[iIndexOfOrder] = String.Join(AOLConstants.StringSemicolon, lstIDs);
				} else {
					this.m_arrOrder[iIndexOfOrder] = "";
				}
				// This reads back the slot just written, so sIDs matches the stored order exactly.
				sIDs = this.m_arrOrder[iIndexOfOrder];
				//del existing but not updated rows after upate all rows
				if (arrChanged[3]) this.DelDanglingModelRunInputs();
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			//--------!!!Release resources 
			if (lstIDs != null) {
				// This cleanup does not run on the early return for an empty table, but the list
				// is still empty at that point.
				lstIDs.Clear();
				lstIDs = null;
			}
			if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			return returnString;
		}
		
		#endregion
		
		#region "Dispose Related Routines"
		//Flag: whether or not Dispose() has been called.
		private bool m_Disposed;
		
		public ModelRunInputsGroup()
		{
			// There are two order slots, filled by index from AOLSystemHelper.GetOrderIndex.
			this.m_arrOrder = new string[2];
			this.InvalidateOrder();
			dicModelRunInput = new Dictionary<string, ModelRunInput>();
			dicModelRunInputByName = new Dictionary<string, string>();
		}
		
		public void Dispose()
		{
			string returnString = "";
			try {
				this.Dispose(true);
				GC.SuppressFinalize(this);
			} catch(Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (this.m_Disposed == true) return;

			// Only an explicit Dispose empties the dictionaries. The finalizer path just sets the
			// flag.
			if (bIsdisposing == true) {
				// Dispose of managed resources.
				this.dicModelRunInput.Clear();
				this.dicModelRunInputByName.Clear();
			}
			this.m_Disposed = true;
		}
		
		~ModelRunInputsGroup()
		{
			// Simply call Dispose(False) to free unmanaged resources.
			this.Dispose(false);
		}
		#endregion
		
		#region "Public Functions"
		public void ClearDictionary()
		{
			string returnString = "";
			try {
				dicModelRunInput.Clear();
				dicModelRunInputByName.Clear();
			} catch(Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0)
			{
				returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				// Unlike the message-returning routines, this one throws on failure.
				throw new Exception(returnString);
			}
		}
		
		public void ClearCache()
		{
			// The order is invalidated before the records are dropped, so the cached order and the
			// records are emptied together.
			this.InvalidateOrder();
			this.ClearDictionary();
		}
		
		/// <summary>
		/// Returns, in sIDs, the subset of the stored order whose names match sFilter, in the same
		/// sequence. For example, with order "4;7;2" where only record 7's name matches, sIDs is
		/// "7". An empty stored order returns a not-found message, but no matches returns an empty
		/// sIDs with no message.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, string sFilter, out string sIDs)
		{
			string returnString = "";
			string sPatten;
			string[] sArrIDs;
			List<string> lstFilteredIDs = null;

			sIDs = "";
			try {
				returnString = StringUtils.FilterToPattern(sFilter, out sPatten);
				if (returnString.Length > 0) {
					goto l_r;
				}
				sIDs = this.GetOrder(iOrderIndex);
				if (sIDs.Length == 0) {
					returnString = AOLLocalization.Properties.Resources.ModelRunInputListNotFound;
					goto l_r;
				}
				sArrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
				lstFilteredIDs = new List<string>();
				for (int i = 0; i<=sArrIDs.Length - 1;i++) {
					// The match ignores case. An order entry with no record makes the lookup
					// throw, and that becomes the returned message.
					if (Regex.IsMatch(dicModelRunInput[sArrIDs[i]].Name, sPatten, RegexOptions.IgnoreCase)) {
						lstFilteredIDs.Add(sArrIDs[i]);
					}
				}
				if (lstFilteredIDs.Count > 0) {
					sIDs = String.Join(AOLConstants.StringSemicolon, lstFilteredIDs);
				} else {
					sIDs = "";
				}
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (lstFilteredIDs != null) {
					lstFilteredIDs.Clear();
					lstFilteredIDs = null;
				}
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		/// <summary>
		/// Checks the ID first so that an unknown ID gets its own message. Otherwise it forwards to
		/// the record's GetProp, whose message is passed on with this routine's name added.
		/// </summary>
		public string GetProp(string sID, string sPropertyName, out object xObj)
		{
			string returnString = "";
			xObj = null;
			try {
				if (!dicModelRunInput.ContainsKey(sID)) {
					returnString = string.Format(AOLLocalization.Properties.Resources.ModelRunInputIDNotRecognized, sID);
					goto l_r;
				}
				returnString = dicModelRunInput[sID].GetProp(sPropertyName, out xObj);
				if (returnString.Length > 0) {
					goto l_r;
				}
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		public string SetProp(string sID, string sPropertyName, object xObj)
		{
			string returnString = "";
			
			try {
				if (!dicModelRunInput.ContainsKey(sID)) {
					returnString = string.Format(AOLLocalization.Properties.Resources.ModelRunInputIDNotRecognized, sID);
					goto l_r;
				}
				// A missing ID is reported before any field mapping, and record-level failures
				// come back with a second routine suffix appended.
				returnString = dicModelRunInput[sID].SetProp(sPropertyName, xObj);
				if (returnString.Length > 0) {
					goto l_r;
				}
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		/// <summary>
		/// Deletes every record whose Updated flag is false, together with its name entry. The keys
		/// are gathered first because removing entries while iterating a Dictionary throws.
		/// </summary>
		private void DelDanglingModelRunInputs()
		{
			string returnString = "";
			List<string> lstRemovedID = null;
			List<string> lstRemovedNewNameU = null;
			
			try {
				if (dicModelRunInput.Count == 0) goto l_r;
				
				lstRemovedID = new List<string>();
				lstRemovedNewNameU = new List<string>();
				
				foreach (KeyValuePair<string, ModelRunInput> kv in dicModelRunInput) {
					ModelRunInput xModelRunInput = kv.Value;
					if (!xModelRunInput.Updated) {
						lstRemovedID.Add(kv.Key);
						// Names are stored as they are and upper-cased at removal, so the keys
						// match the name index. Removing a key that is absent does nothing.
						lstRemovedNewNameU.Add(xModelRunInput.Name);
					}
				}
				
				
				foreach (string sID in lstRemovedID) {
					dicModelRunInput.Remove(sID);
				}
				foreach (string sNewNameU in lstRemovedNewNameU) {
					this.dicModelRunInputByName.Remove(sNewNameU.ToUpper());
				}
				
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				//--------!!!Release resources 
				if (lstRemovedID != null) {
					lstRemovedID.Clear();
					lstRemovedID = null;
				}
				if (lstRemovedNewNameU != null) {
					lstRemovedNewNameU.Clear();
					lstRemovedNewNameU = null;
				}
				if (returnString.Length > 0) {
					returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
					// The throw surfaces inside SetModelRunInputs, whose catch turns it into its
					// returned message.
					throw new Exception(returnString);
				}
		}
		
		/// <summary>
		/// Marks every record as stale. The reload loop then marks the records it sees, and
		/// DelDanglingModelRunInputs removes the rest.
		/// </summary>
		public void InitUpdateFlag()
		{
			string returnString = "";
			try {
				foreach (ModelRunInput xModelRunInput in dicModelRunInput.Values) {
					xModelRunInput.Updated = false;
				}
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0) {
				returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(returnString);
			}
		}
		
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
			string returnString = "";
			xPDR = null;
			try {
				if (!dicModelRunInput.ContainsKey(sKey)) {
					returnString = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
					goto l_r;
				}
				// The caller gets the same record object that the dictionary holds, not a copy.
				xPDR = dicModelRunInput[sKey];
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		public string GetNameByID(string sID, out string sName)
		{
			string returnString = "";
			
			sName = "";
			try {
				// An ID of "0" returns an empty name with no message, without looking up the
				// dictionary.
				if (sID.Equals("0")) {
					goto l_r;
				}
				if (!dicModelRunInput.ContainsKey(sID)) {
					returnString = string.Format(AOLLocalization.Properties.Resources.ModelRunInputIDNotRecognized, sID);
					goto l_r;
				}
				sName = dicModelRunInput[sID].Name;
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		public string GetIDByName(string sName, out int iID)
		{
			string returnString = "";
			string sNameU;
			string sID = "";
			
			iID = 0;
			try {
				if (String.IsNullOrWhiteSpace(sName)) {
					returnString = AOLLocalization.Properties.Resources.NameCannotBeNullOrBlank;
					goto l_r;
				}
				
				// Name lookup ignores case because the index is keyed by the upper-case name. For
				// example, "run a" and "RUN A" find the same ID.
				sNameU = sName.ToUpper();
				
				if (!dicModelRunInputByName.ContainsKey(sNameU)) {
					returnString = string.Format(AOLLocalization.Properties.Resources.ModelRunInputNameNotRecognized, sName);
					goto l_r;
				}
				sID = dicModelRunInputByName[sNameU];
				// The index value is the row's ID text, so text that is not numeric makes Parse
				// throw and returns a message.
				iID = Int32.Parse(sID);
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		public string GetDefaultModelRunInputName(out string sDefaultName)
		{
			string returnString = "";
			sDefaultName = "";
			try {
				// Passes the existing upper-case names so that NameUtils can choose a name not
				// already in use.
				returnString = NameUtils.GetDefaultModelRunInputName(dicModelRunInputByName.Keys.ToList(), out sDefaultName);
				if (returnString.Length > 0) goto l_r;
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			l_r:
				if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
				return returnString;
		}
		
		public string NameExists(string sName, out bool bExistsAlready)
		{
			string returnString = "";
			
			bExistsAlready = false;
			try {
				// The test ignores case, matching how the name index is keyed. A null name throws
				// here and the message is returned.
				bExistsAlready = dicModelRunInputByName.ContainsKey(sName.ToUpper());
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			return returnString;
		}
		#endregion
		
		#region "Private Functions"
		/// <summary>
		/// Builds the upper-case names from the records themselves rather than from the name index.
		/// </summary>
		private string GetExistingNames(out List<string> lstExistingNameU)
		{
			string returnString = "";
			
			lstExistingNameU = new List<string>();
			try {
				foreach (ModelRunInput xModelRunInput in dicModelRunInput.Values) {
					lstExistingNameU.Add(xModelRunInput.Name.ToUpper());
				}
			} catch (Exception ex) {
				returnString = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
			}
			if (returnString.Length > 0) returnString = returnString + AOLConstants.StringCRLF + AOLConstants.StringRoutine + MethodBase.GetCurrentMethod().ReflectedType.Name + AOLConstants.StringDot + MethodBase.GetCurrentMethod().ToString();
			return returnString;
		}
		#endregion
	}
}
