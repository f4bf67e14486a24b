/*
 * Keeps an in-memory cache of trained-variable records loaded from a DataTable. Records are keyed
 * by the AutoID column text, and a second dictionary maps each record's upper-cased full name back
 * to that AutoID. SetTrainedVars is the loader. On a full reload (flag 13) it first clears every
 * record's Updated flag, then re-marks each row it reads, and DelDanglingTrainedVars sweeps out
 * any record left unmarked. The loaded AutoIDs are also joined into an order slot, which
 * GetOrderEx later splits and filters by name. TrainedVar holds one row and exposes its fields by
 * name through reflection in GetProp and SetProp.
 */
#region Imports

using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

#endregion

namespace WelraRel
{
	/// <summary>
	/// Entries in dicTrainedVarByName point back to keys of dicTrainedVar, and the sweep and
	/// re-index code finds records through both, so a change to one needs the matching change to
	/// the other.
	/// </summary>
	public class TrainedVarsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		/// <summary>
		/// Keyed by the AutoID column text. DelDanglingTrainedVars removes by this key.
		/// </summary>
		public Dictionary<string, TrainedVar> dicTrainedVar; // <AutoID, Obj>
		/// <summary>
		/// Keys are "MID_TrainingObjID_Name" upper-cased, as built by TrainedVar.GetVarFullName;
		/// e.g. model 1, training object 7, name "Gain" gives "1_7_GAIN". Two records resolving to
		/// the same key make the Add in SetTrainedVars throw.
		/// </summary>
		public Dictionary<string, string> dicTrainedVarByName; // <VarFullName, AutoID>

		/// <summary>
		/// arrChanged holds one flag per column in the order checked below (0 Name through 11
		/// AutoID), plus flags 12 and 13; flag 13 treats rs as the full record set, so cached
		/// records absent from it are deleted. Returns "" on success, otherwise the message with
		/// the routine name; an array shorter than 14 throws inside the try and comes back as that
		/// message.
		/// </summary>
		public string SetTrainedVars(DataTable rs, bool[] arrChanged)
		{
			string xRetVal = "";
			TrainedVar TRAINEDVARS = null;
			string sAutoIDStr = "";
			bool bJustAdded = false;
			List<string> colNew;
			short iVarOrderIndex;

			colNew = new List<string>();

			try
			{
				// Flags 12 and 13 both reset the order state before any row is read.
				if (arrChanged[12] || arrChanged[13])
				{
					InvalidateOrder();
				}

				if (arrChanged[13])
				{
					// Mark phase: clears every cached record's Updated flag so the rows in rs can
					// re-mark those that still exist.
					InitUpdateFlag();
				}

				// With no rows, a full reload (flag 13) deletes every cached record, since none
				// were re-marked; a partial load leaves the records as they are.
				if (rs.Rows.Count == 0)
				{
					InvalidateOrder();
					if (arrChanged[13])
					{
						DelDanglingTrainedVars();
					}
					xRetVal = "";
					goto ProcExit;	 // No records returned, just exit
				}

				// Each changed column blanks the order slot found for its table and column name.
				if (arrChanged[0])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "Name")] = "";
				}
				if (arrChanged[1])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "VID")] = "";
				}
				if (arrChanged[2])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "LowerLimit")] = "";
				}
				if (arrChanged[3])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "UpperLimit")] = "";
				}
				if (arrChanged[4])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "InitialGuess")] = "";
				}
				if (arrChanged[5])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "Scale")] = "";
				}
				if (arrChanged[6])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "TrainedValue")] = "";
				}
				if (arrChanged[7])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "OutputLayerActivationFunction")] = "";
				}
				if (arrChanged[8])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "OutputLayerActivationParameter")] = "";
				}
				if (arrChanged[9])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "TrainingObjID")] = "";
				}
				if (arrChanged[10])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "Miscellaneous")] = "";
				}
				if (arrChanged[11])
				{
					m_arrOrder[AOLSystemHelper.GetOrderIndex("TrainedVars", "AutoID")] = "";
				}

				foreach (DataRow dr in rs.Rows)
				{
					bJustAdded = false;
					// The AutoID column text is the dictionary key; two rows with the same AutoID
					// update one record, and the later row's values win.
					sAutoIDStr = dr["AutoID"].ToString();
					if (dicTrainedVar.ContainsKey(sAutoIDStr))
					{
						TRAINEDVARS = dicTrainedVar[sAutoIDStr];
					}
					else
					{
						TRAINEDVARS = new TrainedVar();
						dicTrainedVar.Add(sAutoIDStr, TRAINEDVARS);
						bJustAdded = true;
					}

					// Re-marks the record as present so DelDanglingTrainedVars keeps it.
					TRAINEDVARS.Updated = true;

					// A field is copied only when its column flag is set; other fields keep the
					// value the record already had. The UserEntered casts throw
					// InvalidCastException when that column holds DBNull.
					if (arrChanged[0])
					{
						TRAINEDVARS.Name.TheValue = dr["Name"];
						TRAINEDVARS.Name.IsUserEntered = (bool)dr["NameUserEntered"];
					}
					if (arrChanged[1])
					{
						TRAINEDVARS.VID.TheValue = dr["VID"];
						TRAINEDVARS.VID.IsUserEntered = (bool)dr["VIDUserEntered"];
					}
					if (arrChanged[2])
					{
						TRAINEDVARS.LowerLimit.TheValue = dr["LowerLimit"];
						TRAINEDVARS.LowerLimit.IsUserEntered = (bool)dr["LowerLimitUserEntered"];
					}
					if (arrChanged[3])
					{
						TRAINEDVARS.UpperLimit.TheValue = dr["UpperLimit"];
						TRAINEDVARS.UpperLimit.IsUserEntered = (bool)dr["UpperLimitUserEntered"];
					}
					if (arrChanged[4])
					{
						TRAINEDVARS.InitialGuess.TheValue = dr["InitialGuess"];
						TRAINEDVARS.InitialGuess.IsUserEntered = (bool)dr["InitialGuessUserEntered"];
					}
					if (arrChanged[5])
					{
						TRAINEDVARS.Scale.TheValue = dr["Scale"];
						TRAINEDVARS.Scale.IsUserEntered = (bool)dr["ScaleUserEntered"];
					}
					if (arrChanged[6])
					{
						TRAINEDVARS.TrainedValue = System.Convert.ToDouble(dr["TrainedValue"].ToString());
					}
					if (arrChanged[7])
					{
						TRAINEDVARS.OutputLayerActivationFunction.TheValue = dr["OutputLayerActivationFunction"];
						TRAINEDVARS.OutputLayerActivationFunction.IsUserEntered = (bool)dr["OutputLayerActivationFunctionUserEntered"];
					}
					if (arrChanged[8])
					{
						TRAINEDVARS.OutputLayerActivationParameter.TheValue = dr["OutputLayerActivationParameter"];
						TRAINEDVARS.OutputLayerActivationParameter.IsUserEntered = (bool)dr["OutputLayerActivationParameterUserEntered"];
					}
					if (arrChanged[9])
					{
						// Same string round trip as TrainedValue; text that is not an integer
						// throws FormatException.
						TRAINEDVARS.TrainingObjID = System.Convert.ToInt32(dr["TrainingObjID"].ToString());
					}
					if (arrChanged[10])
					{
						TRAINEDVARS.Miscellaneous.TheValue = dr["Miscellaneous"];
						TRAINEDVARS.Miscellaneous.IsUserEntered = (bool)dr["MiscellaneousUserEntered"];
					}
					if (arrChanged[11])
					{
						// The integer AutoID field is set only under flag 11, while the dictionary
						// key above is always taken from the row.
						TRAINEDVARS.AutoID = System.Convert.ToInt32(dr["AutoID"].ToString());
					}

					if (bJustAdded)
					{
						// New entries are indexed by name, and existing ones are re-indexed when Name
						// or the training object changes. GetVarFullName throws on a blank
						// Name, and Add throws on a name already present. Either is caught and
						// returned as the error after the entry is already in dicTrainedVar.
						dicTrainedVarByName.Add(TRAINEDVARS.GetVarFullName().ToUpper(), sAutoIDStr);
					}
					else if (arrChanged[0] || arrChanged[9])
					{
						// The new name is computed before the old index entry is removed, so if
						// GetVarFullName throws, the old entry stays in place. RemoveNameIndex
						// works by AutoID, so the old name need not be known.
						string sNewFullName = TRAINEDVARS.GetVarFullName().ToUpper();
						RemoveNameIndex(sAutoIDStr);
						dicTrainedVarByName.Add(sNewFullName, sAutoIDStr);
					}

					// Collects each row's AutoID in row order, including a repeated AutoID each
					// time it appears.
					colNew.Add(sAutoIDStr);
				}

				iVarOrderIndex = AOLSystemHelper.GetOrderIndex("Variables", "Name");
				if (colNew.Count > 0)
				{
					// The IDs are joined with the semicolon constant; GetOrderEx splits this list
					// back into IDs using the matching character array.
					m_arrOrder[iVarOrderIndex] = string.Join(AOLConstants.StringSemicolon, colNew);
				}
				else
				{
					m_arrOrder[iVarOrderIndex] = "";
				}

				if (arrChanged[13])
				{
					// Sweep phase, run only after every row has re-marked its record.
					DelDanglingTrainedVars();
				}

				xRetVal = "";
			}
			catch (System.Exception exc)
			{
				// An exception stops the loop at the row where it happened; records handled before
				// that keep their new values.
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}

			// Reached both on normal completion and from the empty-table goto.
			ProcExit:
			if (colNew != null)
			{
				colNew.Clear();
				colNew = null;
			}
			if (xRetVal.Length > 0)
			{
				// Appends the class and method signature so the caller can tell which routine
				// produced the message.
				xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}
			return xRetVal;
		}
        /// <summary>
        /// The order array is sized before InvalidateOrder runs, and both dictionaries exist before
        /// any loader call.
        /// </summary>
        public TrainedVarsGroup()
        {
            m_arrOrder = new string[AOLConstants.NumberOfOrderIndicesForTrainedVars];
            InvalidateOrder();
            dicTrainedVar = new Dictionary<string, TrainedVar>();
            dicTrainedVarByName = new Dictionary<string, string>();
        }

        #region #(begin) IDisposable Support

        private bool m_Disposed;

        /// <summary>
        /// Dispose(true) empties both dictionaries, and GC.SuppressFinalize keeps the finalizer
        /// from running later.
        /// </summary>
        public void Dispose()
        {
            string xRetVal = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// m_Disposed turns repeat calls into no-ops. The dictionaries are touched only on the
        /// Dispose path, not from the finalizer, where other managed objects may already be
        /// finalized.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }
            if (bIsdisposing)
            {
                dicTrainedVar.Clear();
                dicTrainedVarByName.Clear();
            }
            m_Disposed = true;
        }

        ~TrainedVarsGroup()
        {
            Dispose(false);
        }

        #endregion //(End) IDisposable Support

        /// <summary>
        /// Unlike the loader, this rethrows any failure as an Exception carrying the message and
        /// routine name.
        /// </summary>
        public void ClearDictionary()
        {
            string xRetVal = "";

            try
            {
                dicTrainedVar.Clear();
                dicTrainedVarByName.Clear();
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(xRetVal);
            }
        }

        /// <summary>
        /// Drops both the order state and every cached record, so the next SetTrainedVars call
        /// builds all records from scratch.
        /// </summary>
        public void ClearCache()
        {
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Returns "" on success with sIDs set to the matching IDs, otherwise a message. An empty
        /// match list still counts as success and leaves sIDs as "".
        /// </summary>
        public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
        {
            string xRetVal = "";
            string RegExPatRevised;
            List<string> tempcol = null;
            string[] IDarray;
            int i;

            sIDs = "";

            try
            {
                // Turns the filter into a regex pattern first; a filter the helper rejects ends
                // the call with that helper's message.
                xRetVal = StringUtils.FilterToPattern(sFilter, out RegExPatRevised);

                if (xRetVal.Length > 0)
                {
                    goto ProcExit;
                }

                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    xRetVal = AOLLocalization.Properties.Resources.VariableListNotFound;
                    goto ProcExit;
                }

                // Each ID must be a key of dicTrainedVar. A missing ID makes the indexer throw
                // KeyNotFoundException, which comes back as the returned message.
                IDarray = sIDs.Split(AOLConstants.CharArraySemicolon);
                tempcol = new List<string>();

                for (i = 0; i < IDarray.Length; i++)
                {
					TrainedVar TRAINEDVARS = dicTrainedVar[IDarray[i]];
					// Only the Name field is matched; e.g. with sIDs "4;9" and only record 9's
					// name fitting the filter, sIDs becomes "9".
					if (StringUtils.IsVarNamesMatchFilter(TRAINEDVARS.Name.GetStringValue(), RegExPatRevised))
					{
						tempcol.Add(IDarray[i]);
					}
                }

                if (tempcol.Count > 0)
                {
                    sIDs = string.Join(AOLConstants.StringSemicolon, tempcol);
                }
                else
                {
                    sIDs = "";
                }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            ProcExit:
            if (tempcol != null)
            {
                tempcol.Clear();
                tempcol = null;
            }
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return xRetVal;
        }

        /// <summary>
        /// The value comes straight from TrainedVar.GetProp; an unknown ID is reported as a message
        /// rather than thrown.
        /// </summary>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string xRetVal = "";

            xObj = null;

            try
            {
                if (!dicTrainedVar.ContainsKey(sID))
                {
                    xRetVal = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto ProcExit;
                }

                xRetVal = dicTrainedVar[sID].GetProp(sPropertyName, out xObj);
                if (xRetVal.Length > 0) { }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            ProcExit:
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return xRetVal;
        }

        /// <summary>
        /// Same ID check as GetProp, after which TrainedVar.SetProp writes the value.
        /// </summary>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string xRetVal = "";

            try
            {
                if (!dicTrainedVar.ContainsKey(sID))
                {
                    xRetVal = string.Format(AOLLocalization.Properties.Resources.IDNotRecognized, sID);
                    goto ProcExit;
                }

                xRetVal = dicTrainedVar[sID].SetProp(sPropertyName, xObj);
                if (xRetVal.Length > 0) { }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            ProcExit:
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return xRetVal;
        }

        /// <summary>
        /// Sweep half of the mark-and-sweep started by InitUpdateFlag. It removes each record whose
        /// Updated flag is still false, together with its name index entry.
        /// </summary>
        private void DelDanglingTrainedVars()
        {
            string xRetVal = "";
            List<string> colDelIDs = null;
            List<string> colDelNames = null;

            try
            {
                if (dicTrainedVar.Count == 0)
                {
                    goto ProcExit;
                }

                colDelIDs = new List<string>();
                colDelNames = new List<string>();

                // Keys and names are gathered first and removed afterwards, because a Dictionary
                // cannot be changed while it is being enumerated.
                foreach (KeyValuePair<string, TrainedVar> kv in dicTrainedVar)
                {
                    if (!kv.Value.Updated)
                    {
                        colDelIDs.Add(kv.Key);
                        // The name is read while the record still exists and is upper-cased at
                        // removal to match the keys SetTrainedVars added.
                        colDelNames.Add(kv.Value.GetVarFullName());
                    }
                }

                foreach (string s in colDelIDs)
                {
                    dicTrainedVar.Remove(s);
                }

                foreach (string s in colDelNames)
                {
                    dicTrainedVarByName.Remove(s.ToUpper());
                }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            ProcExit:
            if (colDelIDs != null)
            {
                colDelIDs.Clear();
                colDelIDs = null;
            }
            if (colDelNames != null)
            {
                colDelNames.Clear();
                colDelNames = null;
            }
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Failures here propagate to SetTrainedVars, which turns them into its returned
                // message.
                throw new Exception(xRetVal);
            }
        }

        /// <summary>
        /// Starts a mark pass; any record still unmarked when DelDanglingTrainedVars next runs is
        /// deleted.
        /// </summary>
        public void InitUpdateFlag()
        {
            string xRetVal = "";

            try
            {
                foreach (TrainedVar TRAINEDVARS in dicTrainedVar.Values)
                {
                    TRAINEDVARS.Updated = false;
                }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(xRetVal);
            }
        }

        /// <summary>
        /// Reverse lookup by value: scans the whole name index and removes every key pointing at
        /// sAutoIDStr, so the cost grows with the number of records. Keys are gathered first
        /// because the dictionary cannot change during the scan.
        /// </summary>
        private void RemoveNameIndex(string sAutoIDStr)
        {
            List<string> colKeys = new List<string>();
            foreach (KeyValuePair<string, string> kv in dicTrainedVarByName)
            {
                if (kv.Value == sAutoIDStr)
                {
                    colKeys.Add(kv.Key);
                }
            }
            foreach (string s in colKeys)
            {
                dicTrainedVarByName.Remove(s);
            }
        }

        /// <summary>
        /// Returns the cached record object itself, so changes made through xPDR change the record
        /// held in dicTrainedVar.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string xRetVal = "";

            xPDR = null;

            try
            {
                if (!dicTrainedVar.ContainsKey(sKey))
                {
                    xRetVal = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto ProcExit;
                }

                xPDR = dicTrainedVar[sKey];
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }

            ProcExit:
            if (xRetVal.Length > 0)
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return xRetVal;
        }

        /// <summary>
        /// Reads each record's integer AutoID field, which SetTrainedVars fills only when column
        /// flag 11 was set; a record created without it holds 0. IDs come out in dictionary
        /// enumeration order.
        /// </summary>
        public string GetTrainedVars(int iTrainingObjectID, out List<string> lstTrainedVarID)
        {
            string xRetVal = "";

            lstTrainedVarID = new List<string>();

            try
            {
                foreach (TrainedVar TRAINEDVARS in dicTrainedVar.Values)
                {
                    if (TRAINEDVARS.TrainingObjID == iTrainingObjectID)
                    {
                        lstTrainedVarID.Add(TRAINEDVARS.AutoID.ToString());
                    }
                }
            }
            catch (System.Exception exc)
            {
                xRetVal = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (xRetVal != "")
            {
                xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return xRetVal;
        }
	}

	/// <summary>
	/// One trained-variable row. Most columns are AOLFieldValue wrappers tagged with the table name
	/// and the upper-cased column name, while TrainedValue, TrainingObjID and AutoID are plain
	/// values.
	/// </summary>
	public class TrainedVar : IDisposable, IProjectDataRecord
	{
		public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
		public AOLFieldValue VID = new AOLFieldValue(m_TableNameU, "VID");
		public AOLFieldValue LowerLimit = new AOLFieldValue(m_TableNameU, "LOWERLIMIT");
		public AOLFieldValue UpperLimit = new AOLFieldValue(m_TableNameU, "UPPERLIMIT");
		public AOLFieldValue InitialGuess = new AOLFieldValue(m_TableNameU, "INITIALGUESS");
		public AOLFieldValue Scale = new AOLFieldValue(m_TableNameU, "SCALE");
		public AOLFieldValue OutputLayerActivationFunction = new AOLFieldValue(m_TableNameU, "OUTPUTLAYERACTIVATIONFUNCTION");
		public AOLFieldValue OutputLayerActivationParameter = new AOLFieldValue(m_TableNameU, "OUTPUTLAYERACTIVATIONPARAMETER");
		public AOLFieldValue Miscellaneous = new AOLFieldValue(m_TableNameU, "MISCELLANEOUS");
		public double TrainedValue;
		public int TrainingObjID;
		public int AutoID;
		/// <summary>
		/// Mark flag for the mark-and-sweep in TrainedVarsGroup.
		/// </summary>
		public bool Updated;

		string m_APEOVarCxsFullName;
		/// <summary>
		/// The setter ignores null, empty, or values not starting with the fixed prefix (compared
		/// case-insensitively) and keeps the previous value; e.g. "top.appmodel.eo
		/// flowsheet.appmodel.X1" is stored, "Top.X1" is not.
		/// </summary>
		public string APEOVarCxsFullName
		{
			get
			{
				return m_APEOVarCxsFullName;
			}
			set
			{
				string xRetVal = "";

				try
				{
					if (string.IsNullOrEmpty(value))
					{
						goto ProcExit;
					}

					if (!value.StartsWith("Top.appModel.EO Flowsheet.appModel.", StringComparison.InvariantCultureIgnoreCase))
					{
						goto ProcExit;
					}

					m_APEOVarCxsFullName = value;
				}
				catch (System.Exception exc)
				{
					xRetVal = exc.Message + "\r\n" + exc.StackTrace;
				}

				ProcExit:
				if (xRetVal != "")
				{
					xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
					throw new System.Exception(xRetVal);
				}
			}
		}

		#region Constructors, Destructor, and IDisposable support

		/// <summary>
		/// Updated starts true, the same mark a row gets when it is loaded, so a new record
		/// survives the next sweep.
		/// </summary>
		public TrainedVar()
		{
			Updated = true;
		}

		public void Dispose()
		{
			string xRetVal = "";

			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (System.Exception exc)
			{
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}
			if (xRetVal.Length > 0)
			{
				xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
			}
		}

		private bool m_Disposed;
		/// <summary>
		/// The guard flag is the only state this changes.
		/// </summary>
		protected virtual void Dispose(bool bIsdisposing)
		{
			if (m_Disposed)
			{
				return;
			}

			m_Disposed = true;
		}

		~TrainedVar()
		{
			Dispose(false);
		}

		#endregion

		/// <summary>
		/// Builds the name with the model ID fixed at 1 and rethrows any failure with this
		/// routine's name added.
		/// </summary>
		public string GetVarFullName()
		{
			string xRetVal = "";
			string sVarFullName = "";

			try
			{
				sVarFullName = GetVarFullName(1, TrainingObjID, Name.GetStringValue());
			}
			catch (System.Exception exc)
			{
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}
			if (xRetVal != "")
			{
				xRetVal = xRetVal + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
				throw new System.Exception(xRetVal);
			}

			return sVarFullName;
		}

		/// <summary>
		/// Joins the parts with underscores; e.g. (1, 7, "Gain") gives "1_7_Gain". A model ID of 0
		/// or less, or an empty name, throws; a null name fails on the Length access, and that
		/// failure is rethrown with its message.
		/// </summary>
		public static string GetVarFullName(int iMID, int trainingObjectID, string sName)
		{
			string xRetVal = "";
			string xVarFullname = "";

			try
			{
				if (iMID <= 0)
				{
					xRetVal = string.Format(AOLLocalization.Properties.Resources.InvalidModelIDEncountered, iMID.ToString());
					goto ProcExit;
				}

				if (sName.Length == 0)
				{
					xRetVal = AOLLocalization.Properties.Resources.BlankVariableNameEncountered;
					goto ProcExit;
				}

				xVarFullname = string.Format("{0}_{1}_{2}", iMID, trainingObjectID, sName);
			}
			catch (System.Exception exc)
			{
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}

			ProcExit:
			if (xRetVal.Length > 0)
			{
				xRetVal = xRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(xRetVal);
			}

			return xVarFullname;
		}

		/// <summary>
		/// Maps the property name to a field name through the table metadata, then reads the public
		/// field of that name by reflection. For AOLFieldValue fields, xObj receives the wrapper
		/// object, not its TheValue.
		/// </summary>
		public string GetProp(string sPropertyName, out object xObj)
		{
			string xRetVal = "";
			string xFieldName;
			FieldInfo fieldinfo = null;

			xObj = null;

			try
			{
				xRetVal = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out xFieldName);
				if (xRetVal.Length > 0)
				{
					goto ProcExit;
				}

				string xPublicClassVarName;
				// A STEP column is looked up as field STEP_Renamed, and the property MID as field
				// MIDB.
				if (xFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
				{
					xPublicClassVarName = xFieldName + "_Renamed";
				}
				else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
				{
					xPublicClassVarName = "MIDB";
				}
				else
				{
					xPublicClassVarName = xFieldName;
				}
				// Type.GetField matches public fields by exact case, so the mapped name must match
				// the declared spelling.
				fieldinfo = this.GetType().GetField(xPublicClassVarName);
				if (fieldinfo == null)
				{
					xRetVal = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ProcExit;
				}

				xObj = fieldinfo.GetValue(this);
			}
			catch (System.Exception exc)
			{
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}

			ProcExit:
			if (xRetVal.Length > 0)
			{
				xRetVal = xRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return xRetVal;
		}

		public string SetProp(string sPropertyName, object xObj)
		{
			string xRetVal = "";
			string xFieldName;
			FieldInfo fieldinfo = null;

			try
			{
				xRetVal = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out xFieldName);
				if (xRetVal.Length > 0)
				{
					goto ProcExit;
				}

				string xPublicClassVarName;
				if (xFieldName.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
				{
					xPublicClassVarName = xFieldName + "_Renamed";
				}
				else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
				{
					xPublicClassVarName = "MIDB";
				}
				else
				{
					xPublicClassVarName = xFieldName;
				}
				fieldinfo = this.GetType().GetField(xPublicClassVarName);
				if (fieldinfo == null)
				{
					xRetVal = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
					goto ProcExit;
				}

				// A wrapper field keeps its object and only TheValue changes, so IsUserEntered
				// stays as it was. Plain fields are set directly, and a value of the wrong type
				// makes SetValue throw ArgumentException, which is returned as the message.
				AOLFieldValue fv = fieldinfo.GetValue(this) as AOLFieldValue;
				if (fv != null)
				{
					fv.TheValue = xObj;
				}
				else
				{
					fieldinfo.SetValue(this, xObj);
				}
			}
			catch (System.Exception exc)
			{
				xRetVal = exc.Message + "\r\n" + exc.StackTrace;
			}

			ProcExit:
			if (xRetVal.Length > 0)
			{
				xRetVal = xRetVal + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return xRetVal;
		}

		/// <summary>
		/// Static fields are initialized before any instance is created, so the field initializers
		/// above can use this value even though it is declared last.
		/// </summary>
		private static string m_TableNameU = "TRAINEDVARS";
	}
}
