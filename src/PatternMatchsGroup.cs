/*
 * Keeps the PATTERNMATCHS rows in memory as PatternMatch records keyed by AutoID text, with a
 * second index from upper-cased name to AutoID. SetPatternMatchs merges a query result into these
 * dictionaries, guided by an array of change flags. One flag per column decides which fields are
 * copied, and flag 14 turns the load into a mark-and-sweep: InitUpdateFlag clears every Updated
 * flag, each loaded row sets its record's flag again, and DelDanglingPatternMatchs drops the rest.
 * The load also writes the AutoID order into m_arrOrder, from GroupWithOrder, which GetOrderEx
 * later filters by name. Lookups, property access, name validation, default names and time windows
 * read these dictionaries.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AOLLocalization.Properties;


namespace WelraRel
{
	//This class contains table data retrieved from database;
	//It also performs data manipulation, data initialization and data validation
	public class PatternMatchsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
	{
		#region Public Fields
        /// <summary>
        /// Records keyed by AutoID as text; the name index stores these same keys as its values.
        /// </summary>
        public Dictionary<string, PatternMatch> dicPatternMatch;
        /// <summary>
        /// Keyed by the upper-cased name (pattern matches belong to no model); value is the AutoID.
        /// </summary>
        public Dictionary<string, string> dicPatternMatchByName;
		#endregion

		#region Private Fields
		private bool m_Disposed;
		#endregion
		
		#region Public Methods

		//Convert query resultset of PatternMatchs to a PatternMatchsGroup object
		public string SetPatternMatchs(DataTable rs, bool[] arrChanged)
		{
			// Returns an empty string on success. arrChanged needs at least 15 entries because
			// index 14 is read, and a shorter array throws inside the try and comes back as the
			// message.
			string sMsg="";
            PatternMatch patternmatch = null;
			string sID;
			short iOrderIndex;
            List<string> lstIDs = new List<string>();

            try
			{
				do
				{
				// Flags 13 and 14 invalidate every cached order; flag 14 also clears all Updated
				// flags before the rows are read, so only records seen again survive the later
				// sweep.
				if(arrChanged[   13] || arrChanged[   14]) InvalidateOrder();

				if (arrChanged[14]) InitUpdateFlag();
				
				// With no rows and flag 14 set, every record is still unmarked and the sweep
				// empties both dictionaries; without flag 14 the records stay.
				if(rs.Rows.Count == 0)
				{
					InvalidateOrder();
					if (arrChanged[14]) DelDanglingPatternMatchs();
					break;
				}
				
                // Blanks the cached order string of each changed column. Flags 0 to 12 follow the
                // columns Name, Active, TID, PatternID, StartTime, EndTime, the five similarity
                // scores, Miscellaneous and AutoID.
                if (arrChanged[0]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","Name")]="";
                if (arrChanged[0+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","Active")]="";
                if (arrChanged[1+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","TID")]="";
                if (arrChanged[2+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","PatternID")]="";
                if (arrChanged[3+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","StartTime")]="";
                if (arrChanged[4+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","EndTime")]="";
                if (arrChanged[5+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","HorizontalScaleSimilarity")]="";
                if (arrChanged[6+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","VerticalScaleSimilarity")]="";
                if (arrChanged[7+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","QualitativeShapeSimilarity")]="";
                if (arrChanged[8+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","QuantitativeShapeSimilarity")]="";
                if (arrChanged[9+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","OverallSimilarity")]="";
                if (arrChanged[10+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","Miscellaneous")]="";
                if (arrChanged[11+1]) m_arrOrder[AOLSystemHelper.GetOrderIndex("PatternMatchs","AutoID")]="";
				
				foreach(DataRow rw in rs.Rows)
				{
                    // Rows are matched to records by AutoID text, so a known AutoID updates the
                    // existing record, whose fields with flags off keep their previous values.
                    sID = rw["AutoID"].ToString();
					if(dicPatternMatch.ContainsKey(sID))
					{
                        patternmatch = dicPatternMatch[sID];
					}
					else
					{
                        patternmatch = new PatternMatch();

                        dicPatternMatch.Add(sID, patternmatch);
					}
                    // Marks the record as present in this load so DelDanglingPatternMatchs keeps
                    // it.
                    patternmatch.Updated = true;
                    if (arrChanged[0])
                    {
                        if (rw["Name"]==null)
                            patternmatch.Name = "";
                        else
                            patternmatch.Name = rw["Name"].ToString();
                    }
                    if (arrChanged[0+1])
                    {
                        patternmatch.Active.TheValue = rw["Active"];
                        // Each wrapped column also reads a companion UserEntered column cast to
                        // bool; a database null there fails the cast, and the catch ends the load
                        // at that row.
                        patternmatch.Active.IsUserEntered = (bool)rw["ActiveUserEntered"];
                    }
                    // Numeric columns go through ToString and Parse, so a null or unparsable value
                    // throws FormatException and stops the load; float.Parse follows the current
                    // culture.
                    if (arrChanged[1+1])
                           patternmatch.TID=int.Parse(rw["TID"].ToString());
                    
                    if (arrChanged[2+1])
                           patternmatch.PatternID=int.Parse(rw["PatternID"].ToString());
                    
                    if (arrChanged[3+1])
                    {
                        patternmatch.StartTime.TheValue = rw["StartTime"];
                        patternmatch.StartTime.IsUserEntered = (bool)rw["StartTimeUserEntered"];
                    }
                    if (arrChanged[4+1])
                    {
                        patternmatch.EndTime.TheValue = rw["EndTime"];
                        patternmatch.EndTime.IsUserEntered = (bool)rw["EndTimeUserEntered"];
                    }
                    if (arrChanged[5+1])
                           patternmatch.HorizontalScaleSimilarity=float.Parse(rw["HorizontalScaleSimilarity"].ToString());
                    
                    if (arrChanged[6+1])
                           patternmatch.VerticalScaleSimilarity=float.Parse(rw["VerticalScaleSimilarity"].ToString());
                    
                    if (arrChanged[7+1])
                           patternmatch.QualitativeShapeSimilarity=float.Parse(rw["QualitativeShapeSimilarity"].ToString());
                    
                    if (arrChanged[8+1])
                           patternmatch.QuantitativeShapeSimilarity=float.Parse(rw["QuantitativeShapeSimilarity"].ToString());
                    
                    if (arrChanged[9+1])
                           patternmatch.OverallSimilarity=float.Parse(rw["OverallSimilarity"].ToString());
                    
                    if (arrChanged[10+1])
                    {
                        patternmatch.Miscellaneous.TheValue = rw["Miscellaneous"];
                        patternmatch.Miscellaneous.IsUserEntered = (bool)rw["MiscellaneousUserEntered"];
                    }
                    if (arrChanged[11+1])
                           patternmatch.AutoID=int.Parse(rw["AutoID"].ToString());

                    // Collects AutoIDs in row order for the AutoID order string.
                    lstIDs.Add(sID);
                    // Name index: upper-case name -> AutoID (pattern matches belong to no model).
                    if (arrChanged[0]) dicPatternMatchByName[patternmatch.Name.ToUpper()] = sID;

				}	//foreach

                // A load that completes rebuilds the AutoID order whatever the flags are; rows
                // with AutoIDs 3, 1 and 7 give those IDs joined by AOLConstants.StringSemicolon in
                // that order.
                iOrderIndex = AOLSystemHelper.GetOrderIndex("PatternMatchs","AutoID");
				if (lstIDs.Count > 0)
					m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon,lstIDs);
				else
					m_arrOrder[iOrderIndex] = "";

                // The sweep runs only after every row has been marked, so it removes just the
                // records missing from this result.
                if (arrChanged[14]) DelDanglingPatternMatchs();
				} while (false);
			}
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

            //Cleanup
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            //Handle Exceptions: Raise Error Back to the caller
            if (sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sMsg;
		}
		
		#endregion

		#region New/Delete

		public PatternMatchsGroup()
		{
			m_arrOrder = new string[84];
			InvalidateOrder();
            dicPatternMatch = new Dictionary<string, PatternMatch>();
            dicPatternMatchByName = new Dictionary<string, string>();
		}

		public void Dispose()
		{
			string sMsg="";
			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch(Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if(sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
			}
		}

		protected virtual void Dispose(bool bIsdisposing)
		{
			if(m_Disposed) return;

			// The dictionaries are cleared only on an explicit Dispose; when called from the
			// finalizer, other managed objects may already be finalized, so they are left alone.
			if(bIsdisposing)
			{
                dicPatternMatch.Clear();
                dicPatternMatchByName.Clear();
			}

			m_Disposed = true;
		}

		~PatternMatchsGroup()
		{
			Dispose(false);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Empties both indexes together so that no name key points to a removed record; failures
		/// are thrown, not returned.
		/// </summary>
		public void ClearDictionary ()
		{
			string sMsg = "";

			try
            {
                dicPatternMatch.Clear();
                dicPatternMatchByName.Clear();
            }
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}
			if (sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
										 + "." + MethodBase.GetCurrentMethod().ToString();
				throw new Exception(sMsg);
			}
		}
		public void ClearCache()
		{
			// Order strings are invalidated as well, since they hold AutoIDs of the records about
			// to be removed.
			InvalidateOrder();
			ClearDictionary ();
		}
		/// <summary>
		/// Converts sFilter to a regular expression with StringUtils.FilterToPattern, reads the
		/// cached order at iOrderIndex, and keeps only the IDs whose record Name matches, ignoring
		/// case and preserving their order.
		/// </summary>
		public string GetOrderEx(short iOrderIndex, int MFilter, string sFilter, out string sIDs)
		{
			string sMsg = "";
			string sPattern;
			string[] arrIDs;
			sIDs = "";
            List<string> lstIDs = null;

			try
			{
				do
				{
				if ((sMsg = StringUtils.FilterToPattern(sFilter, out sPattern)).Length > 0) break;
				
				// An empty order string is reported as an error, not as an empty result.
				if((sIDs = GetOrder(iOrderIndex)).Length == 0)
				{
					sMsg = Resources.VariableListNotFound;
					break;
				}

				arrIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();

                for (int i = 0; i < arrIDs.Length; i++)
                {
                    // The indexer throws when an ID in the order has no record, and the catch
                    // returns that as the message.
                    PatternMatch patternMatch = dicPatternMatch[arrIDs[i]];
                    if (Regex.IsMatch(patternMatch.Name, sPattern, RegexOptions.IgnoreCase))
                        lstIDs.Add(arrIDs[i]);
                }
				
				// When nothing matches, sIDs is empty and no error message is returned.
				if (lstIDs.Count > 0)
					sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
				else
					sIDs = "";
				} while (false);

			}
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

            //Cleanup
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            //Raise Error back to the caller
            if (sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sMsg;
		}

		public string GetProp(string sID, string sPropertyName, out object xObj)
		{
			string sMsg = "";
			xObj = null;

			try
			{
				do
				{
				if(!dicPatternMatch.ContainsKey(sID))
				{
					sMsg = string.Format(Resources.IDNotRecognized, sID);
					break;
				}
				
				// The record's message already ends with its own routine name, and this method
				// appends its own, so a failure names both routines.
				if((sMsg=dicPatternMatch[sID].GetProp(sPropertyName,out xObj)).Length > 0) break;
				} while (false);
			}
			catch(Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if(sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sMsg;
		}

		public string SetProp(string sID, string sPropertyName, object xObj)
		{
			string sMsg = "";
			
			try
			{
				do
				{
                if (!dicPatternMatch.ContainsKey(sID))
                {
                    sMsg = string.Format(Resources.IDNotRecognized, sID);
                    break;
                }

                if ((sMsg = dicPatternMatch[sID].SetProp(sPropertyName, xObj)).Length > 0) break;
				} while (false);
			}
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if(sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sMsg;

		}

		/// <summary>
		/// Looks a name up without regard to case and returns it as stored. Double quotes in sName
		/// become AOLConstants.DoubleQuoteReplacement before upper-casing, and the stored name has
		/// the replacement turned back into quotes, so an input of pmh-1 finds a record named PMH-1
		/// and returns PMH-1.
		/// </summary>
		public string ValidateVarName(int iMID, string sName, out string sNameOut)
		{
			string sMsg = "";
			string xKey;
			sNameOut = "";
			
			try
			{
				do
				{
				string sTmp;
				sTmp = sName.Replace("\"", AOLConstants.DoubleQuoteReplacement);

				xKey = sTmp.ToUpper();
				// A name that is not in the index yields VariableNameIsInvalid and leaves sNameOut
				// empty.
				if (!dicPatternMatchByName.ContainsKey(xKey))
				{
					sMsg = string.Format(Resources.VariableNameIsInvalid, sName);
					break;
				}
				
				sNameOut = dicPatternMatch[dicPatternMatchByName[xKey]].Name.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
				} while (false);
				
			}
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

			if (sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
										 + "." + MethodBase.GetCurrentMethod().ToString();
			}
			return sMsg;
		}

		#endregion

		#region Private Members
		/// <summary>
		/// Removes records whose Updated flag is still false. Keys are gathered first because a
		/// Dictionary cannot change while its values are being enumerated. Records are removed by
		/// the key they were stored under.
		/// </summary>
		private void DelDanglingPatternMatchs()
		{
			string sMsg = "";
            List<string> lstChangedKey = null;
            List<string> lstChangedName = null;

			try
			{
				do
				{
                // An empty dictionary means nothing to sweep; both helper lists stay null and the
                // cleanup skips them.
                if (dicPatternMatch.Count == 0)
                    break;
                
                lstChangedKey = new List<string>();
                lstChangedName = new List<string>();

                //find Dangling patternmatch
                foreach (KeyValuePair<string, PatternMatch> kv in dicPatternMatch)
                {
                    PatternMatch patternMatch = kv.Value;
                    if (patternMatch.Updated == false)
                    {
                        lstChangedKey.Add(kv.Key);
                        // Names are gathered so the name index can be pruned by the same
                        // upper-cased key it was filled with.
                        if (patternMatch.Name != null) lstChangedName.Add(patternMatch.Name);
                    }
                }

                //Remove Dangling patternmatch
                foreach (string s in lstChangedKey)
                    dicPatternMatch.Remove(s);

                foreach (string s in lstChangedName)
                    dicPatternMatchByName.Remove(s.ToUpper());
				} while (false);

            }
			catch (Exception ex)
			{
				sMsg = ex.Message + "\r\n" + ex.StackTrace;
			}

            //Cleanup
            if (lstChangedKey != null)
            {
                lstChangedKey.Clear();
                lstChangedKey = null;
            }
            if (lstChangedName != null)
            {
                lstChangedName.Clear();
                lstChangedName = null;
            }

            //Raise back the error
            if (sMsg.Length > 0)
			{
				sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
						          + "." + MethodBase.GetCurrentMethod().ToString();
				// A failure here is thrown, unlike in the string-returning methods;
				// SetPatternMatchs catches it and turns it into its returned message.
				throw new Exception(sMsg);
			}
		}

        /// <summary>
        /// First half of the mark-and-sweep: after this call every record counts as dangling until
        /// a loaded row marks it again.
        /// </summary>
        public void InitUpdateFlag ()
        {
            string sMsg = "";

            try
            {
                foreach (PatternMatch patternMatch in dicPatternMatch.Values)
                    patternMatch.Updated = false;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        /// <summary>
        /// Returns the record stored under the AutoID key as IProjectDataRecord; an unknown key
        /// yields KeyNotRecognized and leaves xPDR null.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sMsg = "";
            xPDR = null;

            try
            {
                do
                {
                if (!dicPatternMatch.ContainsKey(sKey))
                {
                    sMsg = string.Format(Resources.KeyNotRecognized, sKey);
                    break;
                }

                xPDR = dicPatternMatch[sKey];
                } while (false);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;

        }

        /// <summary>
        /// Groups the time windows of active records by TID and skips inactive ones. The output
        /// dictionary is created before the try, so it is never null, even when a failure leaves it
        /// only partly filled.
        /// </summary>
        public string CollectInfoForDCRun(out Dictionary<int, List<Tuple<DateTime, DateTime>>> dicTIDStartEndTimeList)
        {
            string sMsg = "";

            dicTIDStartEndTimeList = new Dictionary<int, List<Tuple<DateTime, DateTime>>>();

            try
            {
                int iTID;
                foreach (PatternMatch onePM in dicPatternMatch.Values)
                {
                    if (onePM.Active.GetBoolValue())
                    {
                        iTID = onePM.TID;
                        if (!dicTIDStartEndTimeList.ContainsKey(iTID))
                            dicTIDStartEndTimeList.Add(iTID, new List<Tuple<DateTime, DateTime>>());

                        // Start and end are read as doubles and converted from OLE Automation
                        // dates; a value that FromOADate rejects throws and ends the scan.
                        dicTIDStartEndTimeList[iTID].Add(new Tuple<DateTime, DateTime>(DateTime.FromOADate(onePM.StartTime.GetDoubleValue()), DateTime.FromOADate(onePM.EndTime.GetDoubleValue())));
                    }
                }

            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Produces nCount new names with the prefix PMH- that avoid both the upper-cased keys of
        /// the name index and the caller's exitingNames; an nCount of 0 or less returns an empty
        /// list.
        /// </summary>
        public string GetDefaultName(int nCount, List<string> exitingNames, out List<string> lstDefaultName)
        {
            List<string> lstExistingName;
            string sMsg = "";
           
            lstDefaultName = new List<string>();
            try
            {
                lstExistingName = dicPatternMatchByName.Keys.ToList();
                // Caller names are added only when absent; Contains compares exactly, so a caller
                // name that differs from an index key only in case is added as a separate entry.
                exitingNames.ForEach(x => { if (!lstExistingName.Contains(x)) lstExistingName.Add(x); });

                string sTmp;
                for (int i = 0; i < nCount; i++)
                {
                    sMsg = NameUtils.GetDefaultName(lstExistingName, "PMH-", out sTmp);
                    if (sMsg.Length > 0) break;

                    lstDefaultName.Add(sTmp);
                    // Each new name joins the taken list so the next call to
                    // NameUtils.GetDefaultName sees it; the first error stops the loop, and
                    // lstDefaultName keeps the names made so far.
                    lstExistingName.Add(sTmp);
                }

            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg != "")
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;

        }
        #endregion
    }
}
