/*
 * Keeps the TrainingResult records loaded from a DataTable, indexed by AutoID string and by
 * uppercase full variable name, and serves filtered ID lists and per-record property access.
 * SetTrainingResults is the refresh path: arrChanged flags say which columns to copy, the cached
 * orders for those columns are emptied, and when the sweep flag is set InitUpdateFlag first marks
 * every record stale so DelDanglingVars can drop records missing from the new table. The two
 * dictionaries must stay in step, and every add, rename and removal here updates both. Most
 * methods return error text, while ClearDictionary, DelDanglingVars and InitUpdateFlag throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using AOLLocalization.Properties;

namespace WelraRel
{
	public class TrainingResultsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Records keyed by the AutoID value as a string, for example "12".
		/// </summary>
		public Dictionary<string, TrainingResult> dicTrainingResult;

		/// <summary>
		/// Maps the uppercase full variable name, such as "7_FLOW", to the AutoID key in
		/// dicTrainingResult.
		/// </summary>
		public Dictionary<string, string> dicTrainingResultByName;

		private bool m_Disposed;

		/// <summary>
		/// Index 85 of arrChanged turns on the stale sweep, and either 84 or 85 invalidates the
		/// whole order cache. Indexes 0 to 7 each stand for one column: Name, Description,
		/// OverallStatus, Convergence, StatusText, TrainingObjID, Miscellaneous, AutoID. An array
		/// shorter than 86 entries throws on the first check, which comes back as error text.
		/// </summary>
		public string SetTrainingResults(DataTable rs, bool[] arrChanged)
		{
			string emsg = "";
			TrainingResult trainingResult;
			string key;
			bool flag;
			short orderIndex;
			List<string> list = new List<string>();
			try
			{
				if (arrChanged[84] || arrChanged[85])
				{
					InvalidateOrder();
				}
				if (arrChanged[85])
				{
					InitUpdateFlag();
				}
				// With the sweep flag set, an empty table removes every record, since
				// InitUpdateFlag has just marked them all stale and no row marks them again.
				if (rs.Rows.Count == 0)
				{
					InvalidateOrder();
					if (arrChanged[85])
					{
						DelDanglingVars();
					}
				}
				else
				{
					// Each changed column empties its cached order string in the sort slot for
					// that column.
					if (arrChanged[0])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "Name")] = "";
					}
					if (arrChanged[1])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "Description")] = "";
					}
					if (arrChanged[2])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "OverallStatus")] = "";
					}
					if (arrChanged[3])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "Convergence")] = "";
					}
					if (arrChanged[4])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "StatusText")] = "";
					}
					if (arrChanged[5])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "TrainingObjID")] = "";
					}
					if (arrChanged[6])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "Miscellaneous")] = "";
					}
					if (arrChanged[7])
					{
						m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainingResults", "AutoID")] = "";
					}
					foreach (DataRow row in rs.Rows)
					{
						flag = false;
						// Rows are matched to records by AutoID, so a row whose AutoID is already
						// loaded updates that record in place.
						key = row["AutoID"].ToString();
						if (dicTrainingResult.ContainsKey(key))
						{
							trainingResult = dicTrainingResult[key];
						}
						else
						{
							trainingResult = new TrainingResult();
							dicTrainingResult.Add(key, trainingResult);
							flag = true;
						}
						// Marks the record as present in this table so DelDanglingVars keeps it.
						trainingResult.Updated = true;
						// The UserEntered casts and the int.Parse calls below throw on a DBNull
						// cell, because DBNull turns into an empty string; the catch then ends the
						// whole call, with the rows before it already applied.
						if (arrChanged[0])
						{
							trainingResult.Name.TheValue = row["Name"];
							trainingResult.Name.IsUserEntered = (bool)row["NameUserEntered"];
						}
						if (arrChanged[1])
						{
							trainingResult.Description.TheValue = row["Description"];
							trainingResult.Description.IsUserEntered = (bool)row["DescriptionUserEntered"];
						}
						if (arrChanged[2])
						{
							trainingResult.OverallStatus = int.Parse(row["OverallStatus"].ToString());
						}
						if (arrChanged[3])
						{
							trainingResult.Convergence = int.Parse(row["Convergence"].ToString());
						}
						if (arrChanged[4])
						{
							// A DataRow gives DBNull rather than null for an empty cell, and
							// DBNull.ToString() returns "", so both branches store an empty
							// string.
							if (row["StatusText"] == null)
							{
								trainingResult.StatusText = "";
							}
							else
							{
								trainingResult.StatusText = row["StatusText"].ToString();
							}
						}
						if (arrChanged[5])
						{
							trainingResult.TrainingObjID = int.Parse(row["TrainingObjID"].ToString());
						}
						if (arrChanged[6])
						{
							trainingResult.Miscellaneous.TheValue = row["Miscellaneous"];
							trainingResult.Miscellaneous.IsUserEntered = (bool)row["MiscellaneousUserEntered"];
						}
						if (arrChanged[7])
						{
							trainingResult.AutoID = int.Parse(row["AutoID"].ToString());
						}
						// New records enter the name index, and existing ones are re-indexed when
						// Name or the training object changes. A duplicate name makes Add throw,
						// which stops the loop, and the error comes back as text.
						if (flag)
						{
							// A new record needs a TrainingObjID of at least 1 and a non-empty
							// Name at this point, so its first load must flag columns 0 and 5, or
							// GetVarFullName throws.
							dicTrainingResultByName.Add(trainingResult.GetVarFullName().ToUpper(), key);
						}
						else if (arrChanged[0] || arrChanged[5])
						{
							string sNewName = trainingResult.GetVarFullName().ToUpper();
							// Iterates over a copy of the keys, because removing from the
							// dictionary while enumerating it would throw.
							foreach (string sOldName in new List<string>(dicTrainingResultByName.Keys))
							{
								if (dicTrainingResultByName[sOldName] == key) dicTrainingResultByName.Remove(sOldName);
							}
							dicTrainingResultByName.Add(sNewName, key);
						}
						list.Add(key);
					}
					// The AutoID keys of this table, in row order, are joined with semicolons into
					// a single order slot; rows with AutoID 3 and 5 give "3;5".
					orderIndex = AOLSystemHelper.GetOrderIndex("Variables", "Name");
					if (list.Count > 0)
					{
						m_arrOrder[orderIndex] = string.Join(AOLConstants.StringSemicolon, list);
					}
					else
					{
						m_arrOrder[orderIndex] = "";
					}
					// The sweep runs after the loop so that every row has set its Updated flag
					// first.
					if (arrChanged[85])
					{
						DelDanglingVars();
					}
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (list != null)
			{
				list.Clear();
				list = null;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}

		/// <summary>
		/// Starts with empty dictionaries and an 84-slot order cache reset through InvalidateOrder.
		/// </summary>
		public TrainingResultsGroup()
		{
			m_arrOrder = new string[84];
			InvalidateOrder();
			dicTrainingResult = new Dictionary<string, TrainingResult>();
			dicTrainingResultByName = new Dictionary<string, string>();
		}

		public void Dispose()
		{
			string emsg = "";
			try
			{
				Dispose(bIsdisposing: true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		/// <summary>
		/// Only the explicit Dispose path clears the dictionaries; the finalizer path leaves other
		/// managed objects alone, as they may already have been finalized.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (!m_Disposed)
			{
				if (bIsdisposing)
				{
					dicTrainingResult.Clear();
					dicTrainingResultByName.Clear();
				}
				m_Disposed = true;
			}
		}

		~TrainingResultsGroup()
		{
			Dispose(bIsdisposing: false);
		}

		/// <summary>
		/// Empties both indexes together so they stay in step; unlike GetProp and SetProp, it
		/// throws on error.
		/// </summary>
		public void ClearDictionary()
		{
			string emsg = "";
			try
			{
				dicTrainingResult.Clear();
				dicTrainingResultByName.Clear();
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(emsg);
			}
		}

		/// <summary>
		/// Drops both the cached orders and all records, so the next SetTrainingResults call
		/// creates a fresh record for every row.
		/// </summary>
		public void ClearCache()
		{
			InvalidateOrder();
			ClearDictionary();
		}

		/// <summary>
		/// Takes the cached ID list for iOrderIndex and keeps, in the same order, only the IDs
		/// whose record Name matches the pattern built from sFilter. An empty cache returns
		/// VariableListNotFound, and no match returns an empty sIDs with no error. A cached ID that
		/// is not in dicTrainingResult makes the indexer throw, which comes back as error text.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
		{
			string emsg = "";
			string sPattern;
			string[] split;
			List<string> list = null;
			sIDs = "";
			try
			{
				emsg = StringUtils.FilterToPattern(sFilter, out sPattern);
				if (emsg.Length == 0)
				{
					sIDs = GetOrder(iOrderIndex);
					if (sIDs.Length == 0)
					{
						emsg = Resources.VariableListNotFound;
					}
					else
					{
						split = sIDs.Split(AOLConstants.CharArraySemicolon);
						list = new List<string>();
						for (int i = 0; i < split.Length; i++)
						{
							if (StringUtils.IsVarNamesMatchFilter(dicTrainingResult[split[i]].Name.GetStringValue(), sPattern))
							{
								list.Add(split[i]);
							}
						}
						if (list.Count > 0)
						{
							sIDs = string.Join(AOLConstants.StringSemicolon, list);
						}
						else
						{
							sIDs = "";
						}
					}
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (list != null)
			{
				list.Clear();
				list = null;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}

		/// <summary>
		/// Forwards to the record stored under AutoID key sID; an unknown key returns
		/// IDNotRecognized and leaves xObj null.
		/// </summary>
		public string GetProp(string sID, string sPropertyName, out object xObj)
		{
			string emsg = "";
			xObj = null;
			try
			{
				if (dicTrainingResult.ContainsKey(sID))
				{
					emsg = dicTrainingResult[sID].GetProp(sPropertyName, out xObj);
					_ = emsg.Length;
				}
				else
				{
					emsg = string.Format(Resources.IDNotRecognized, sID);
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}

		/// <summary>
		/// Forwards to the record's SetProp; an unknown key returns IDNotRecognized.
		/// </summary>
		public string SetProp(string sID, string sPropertyName, object xObj)
		{
			string emsg = "";
			try
			{
				if (dicTrainingResult.ContainsKey(sID))
				{
					emsg = dicTrainingResult[sID].SetProp(sPropertyName, xObj);
					_ = emsg.Length;
				}
				else
				{
					emsg = string.Format(Resources.IDNotRecognized, sID);
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}

		/// <summary>
		/// Collects the stale keys and their full names first and removes them afterwards, since a
		/// dictionary cannot change while it is enumerated. Names are uppercased to match the index
		/// keys. If GetVarFullName throws for a stale record, nothing has been removed yet and the
		/// error is rethrown.
		/// </summary>
		private void DelDanglingVars()
		{
			string emsg = "";
			List<string> list = null;
			List<string> list2 = null;
			try
			{
				if (dicTrainingResult.Count == 0)
				{
					return;
				}
				list = new List<string>();
				list2 = new List<string>();
				foreach (KeyValuePair<string, TrainingResult> pair in dicTrainingResult)
				{
					TrainingResult value = pair.Value;
					if (!value.Updated)
					{
						list.Add(pair.Key);
						list2.Add(value.GetVarFullName());
					}
				}
				foreach (string item in list)
				{
					dicTrainingResult.Remove(item);
				}
				foreach (string item2 in list2)
				{
					dicTrainingResultByName.Remove(item2.ToUpper());
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (list != null)
			{
				list.Clear();
				list = null;
			}
			if (list2 != null)
			{
				list2.Clear();
				list2 = null;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(emsg);
			}
		}

		/// <summary>
		/// Clears Updated on every record; SetTrainingResults sets it again for each row it sees.
		/// </summary>
		public void InitUpdateFlag()
		{
			string emsg = "";
			try
			{
				foreach (TrainingResult value in dicTrainingResult.Values)
				{
					value.Updated = false;
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(emsg);
			}
		}

		/// <summary>
		/// Returns the record for an AutoID key as IProjectDataRecord; an unknown key gives
		/// KeyNotRecognized and a null xPDR.
		/// </summary>
		public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
		{
			string emsg = "";
			xPDR = null;
			try
			{
				if (dicTrainingResult.ContainsKey(sKey))
				{
					xPDR = dicTrainingResult[sKey];
				}
				else
				{
					emsg = string.Format(Resources.KeyNotRecognized, sKey);
				}
			}
			catch (Exception ex)
			{
				emsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (emsg.Length > 0)
			{
				emsg = emsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return emsg;
		}
	}
}
