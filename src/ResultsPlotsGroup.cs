using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    /// <summary>
    /// Cache of RESULTSPLOTS rows keyed by each row's ID as text, plus the order strings kept by
    /// GroupWithOrder. Most methods return an error text that is empty on success. ClearDictionary,
    /// InitUpdateFlag, DelDanglingResultsPlots and ResultsPlotNameExist throw instead.
    /// </summary>
    public class ResultsPlotsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Keys are ID values as text, for example "42". Every lookup by ID must use the same text
        /// form.
        /// </summary>
        public Dictionary<String, ResultsPlot> dicResultsPlot;
        private bool m_Disposed;

        /// <summary>
        /// Syncs the cache from table rows. arrChanged[0..13] flag which columns changed, in the
        /// column order used below. [14] only invalidates the order. [15] also makes this a full
        /// resync that removes cached plots whose rows are gone. The array needs at least 16
        /// entries. sIDs returns the row IDs in row order joined by semicolons, so rows with IDs 3
        /// and 7 give "3;7".
        /// </summary>
        public string SetResultsPlots(DataTable rs, bool[] arrChanged,out string sIDs)
        {
            string s = "";
            ResultsPlot xRSPlot;
            string sKey;
            short iOrderIndexResultsPlotsID;
            List<String> lstIDs = new List<string>();

            sIDs = "";

            try
            {

                //Before updating the cache, we want to intelligently invalidate 
                //the sort order list as needed
                if (arrChanged[14] || arrChanged[15])
                    InvalidateOrder();

                //Prepare for updating the dictionary based on table records
                if (arrChanged[15])
                    InitUpdateFlag();

                // With no rows and arrChanged[15] set, every cached plot has just been marked not
                // updated, so the dangling cleanup empties the dictionary.
                if (rs.Rows.Count == 0)
                {
                    //Under normal circumstances, this should never happen
                    InvalidateOrder();
                    if (arrChanged[15])
                        DelDanglingResultsPlots();
                    goto Handler;
                }

                //Update order list using selected fields
                //The bit setting with field index follows the convention
                //followed the class constructor of PP_Obj_XXX where XXX 
                //is the name of the table whose fields the class encapsulates.
                if (arrChanged[0]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "Name")] = ""; };
                // Each changed column, including Name above, clears its own slot in the order
                // array. GetOrderIndex must return an index below the 14 slots allocated in the
                // constructor.
                if (arrChanged[1]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "IncludedResultsSets")] = ""; };
                if (arrChanged[2]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "ExcludedResultsSets")] = ""; };
                if (arrChanged[3]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "TimeAsXAxis")] = ""; };
                if (arrChanged[4]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "Xvariable")] = ""; };
                if (arrChanged[5]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "Yvariables")] = ""; };
                if (arrChanged[6]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "StartTimeFilterOn")] = ""; };
                if (arrChanged[7]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "StartTimeDate")] = ""; };
                if (arrChanged[8]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "StartTimeTime")] = ""; };
                if (arrChanged[9]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "EndTimeFilterOn")] = ""; };
                if (arrChanged[10]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "EndTimeDate")] = ""; };
                if (arrChanged[11]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "EndTimeTime")] = ""; };
                if (arrChanged[12]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "YActiveFlags")] = ""; };
                if (arrChanged[13]) { m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("ResultsPlots", "ID")] = ""; };


                //Update the dictionary, using key named "ID"
                //The recordset should have a "ID" to be able to update the dictionary.
                //The bit setting with field index follows the convention
                //followed the class constructor of PP_Obj_XXX where XXX 
                //is the name of the table whose fields the class encapsulates.
                foreach (DataRow row in rs.Rows)
                {
                    sKey = row["ID"].ToString();
                    // A row whose ID is not cached yet gets a new plot. An existing plot is
                    // updated in place, so columns not flagged as changed keep their cached
                    // values. The *UserEntered columns are cast straight to bool, so a DBNull
                    // there throws and ends the loop. Rows before it stay applied, and the
                    // dangling cleanup is skipped.
                    if (dicResultsPlot.ContainsKey(sKey))
                    {
                        xRSPlot = dicResultsPlot[sKey];
                    }
                    else
                    {
                        xRSPlot = new ResultsPlot();
                        dicResultsPlot.Add(sKey, xRSPlot);
                    }

                    //Default
                    xRSPlot.Updated = true;

                    //Name, String(255), R/W Flag N     
                    if (arrChanged[0])
                    {
                        //First set the value
                        xRSPlot.Name.TheValue = row["Name"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.Name.IsUserEntered = (bool)row["NameUserEntered"];
                    };

                    //IncludedResultsSets, String(500), R/W Flag N     
                    if (arrChanged[1])
                    {
                        //First set the value
                        xRSPlot.IncludedResultsSets.TheValue = row["IncludedResultsSets"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.IncludedResultsSets.IsUserEntered = (bool)row["IncludedResultsSetsUserEntered"];
                    };

                    //ExcludedResultsSets, String(500), R/W Flag N     
                    if (arrChanged[2])
                    {
                        //First set the value
                        xRSPlot.ExcludedResultsSets.TheValue = row["ExcludedResultsSets"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.ExcludedResultsSets.IsUserEntered = (bool)row["ExcludedResultsSetsUserEntered"];
                    };

                    //TimeAsXAxis, Boolean, R/W Flag N     
                    if (arrChanged[3])
                    {
                        //First set the value
                        xRSPlot.TimeAsXAxis.TheValue = row["TimeAsXAxis"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.TimeAsXAxis.IsUserEntered = (bool)row["TimeAsXAxisUserEntered"];
                    };
                    
                    //Xvariable, String(5000), R/W Flag N     
                    if (arrChanged[4])
                    {
                        //First set the value
                        xRSPlot.Xvariable.TheValue = row["Xvariable"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.Xvariable.IsUserEntered = (bool)row["XvariableUserEntered"];
                    };
                                       
                    //Yvariables, String, R/W Flag N     
                    if (arrChanged[5])
                    {
                        //First set the value
                        if (row["Yvariables"] == null)
                        {
                            xRSPlot.Yvariables = "";
                        }
                        else
                        {
                            xRSPlot.Yvariables = row["Yvariables"].ToString();
                        }
                    };
                                     
                    //StartTimeFilterOn, Boolean, R/W Flag N     
                    if (arrChanged[6])
                    {
                        //First set the value
                        xRSPlot.StartTimeFilterOn.TheValue = row["StartTimeFilterOn"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.StartTimeFilterOn.IsUserEntered = (bool)row["StartTimeFilterOnUserEntered"];
                    };

                    //StartTimeDate, String(20), R/W Flag N     
                    if (arrChanged[7])
                    {
                        //First set the value
                        xRSPlot.StartTimeDate.TheValue = row["StartTimeDate"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.StartTimeDate.IsUserEntered = (bool)row["StartTimeDateUserEntered"];
                    };
                    
                    //StartTimeTime, String(20), R/W Flag N     
                    if (arrChanged[8])
                    {
                        //First set the value
                        xRSPlot.StartTimeTime.TheValue = row["StartTimeTime"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.StartTimeTime.IsUserEntered = (bool)row["StartTimeTimeUserEntered"];
                    };

                    //EndTimeFilterOn, Boolean, R/W Flag N     
                    if (arrChanged[9])
                    {
                        //First set the value
                        xRSPlot.EndTimeFilterOn.TheValue = row["EndTimeFilterOn"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.EndTimeFilterOn.IsUserEntered = (bool)row["EndTimeFilterOnUserEntered"];
                    };
                    
                    //EndTimeDate, String(20), R/W Flag N     
                    if (arrChanged[10])
                    {
                        //First set the value
                        xRSPlot.EndTimeDate.TheValue = row["EndTimeDate"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.EndTimeDate.IsUserEntered = (bool)row["EndTimeDateUserEntered"];
                    };
                    
                    //EndTimeTime, String(20), R/W Flag N     
                    if (arrChanged[11])
                    {
                        //First set the value
                        xRSPlot.EndTimeTime.TheValue = row["EndTimeTime"];
                        //Then assign the "UserEntered" flag
                        xRSPlot.EndTimeTime.IsUserEntered = (bool)row["EndTimeTimeUserEntered"];
                    };
                    
                    //YActiveFlags, String, R/W Flag N     
                    if (arrChanged[12])
                    {
                        //First set the value
                        if (row["YActiveFlags"] == null)
                        {
                            xRSPlot.YActiveFlags = "";
                        }
                        else
                        {
                            xRSPlot.YActiveFlags = row["YActiveFlags"].ToString();
                        }
                    };

                    
                    //ID, Integer, R/W Flag N     
                    if (arrChanged[13])
                    {
                        //First set the value
                        xRSPlot.ID = int.Parse(row["ID"].ToString());
                    };

                    //Add order list entry
                    lstIDs.Add(sKey);

                }//foreach

                //Update order list entry
                iOrderIndexResultsPlotsID = AOLSystemHelper.GetOrderIndex("ResultsPlots", "Name");
                // The joined ID list is stored in the slot GetOrderIndex returns for "Name", the
                // slot arrChanged[0] clears, and the same string is returned as sIDs.
                if (lstIDs.Count > 0)
                    m_arrOrder[iOrderIndexResultsPlotsID] = string.Join(AOLConstants.StringSemicolon, lstIDs);
                else
                    m_arrOrder[iOrderIndexResultsPlotsID] = "";
                sIDs = m_arrOrder[iOrderIndexResultsPlotsID];

                // Cleanup runs only after every row has been applied. A failure part-way through
                // therefore leaves stale plots cached rather than deleting any.
                if (arrChanged[15])
                    DelDanglingResultsPlots();

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            //Release all resources
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return s;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsPlotsGroup()
        {
            //The convention regarding how to count array index for the order array
            //is the same as the convenion deployed with the dictionary key at the
            //PP_Obj_XXX class constructor where XXX is the name of the PP table

            //See class DBChangedHandler for an example on using it.
            m_arrOrder = new string[14];
            // Every slot starts invalid until SetResultsPlots fills it.
            InvalidateOrder();

            dicResultsPlot = new Dictionary<string, ResultsPlot>();

        }

        #region "Dispose pattern"

        public void Dispose()
        {
            string s = "";
            try
            {
                Dispose(true);
                // Use SupressFinalize in case a subclass 
                // of this type implements a finalizer.
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            // When called from the finalizer the dictionary is left alone, since other managed
            // objects must not be used during finalization.
            if (bIsdisposing)
            {
                //If disposing equals true, dispose all managed resources. 
                dicResultsPlot.Clear();
            }

            m_Disposed = true;

        }

        //Use C# destructor syntax for finalization code. 
        ~ResultsPlotsGroup()
        {
            //Simply call Dispose(false). 
            Dispose(false);
        }

        #endregion



        /// <summary>
        /// Destroy dictionary
        /// </summary>
        public void ClearDictionary()
        {
            string s = "";
            try
            {
                dicResultsPlot.Clear();
            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
            if (s.Length > 0)
            {
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(s);
            }

        }

        /// <summary>
        /// Destroy the cache
        /// </summary>
        public void ClearCache()
        {
            // The order is reset first, so it stays reset even if clearing the dictionary throws.
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Returns the order string at iOrderIndex after checking every ID in it against the cache.
        /// An empty order string is reported as an error. An unknown ID is also returned as an
        /// error, with sIDs still holding the unchecked string.
        /// </summary>
        public string GetOrderEx(short iOrderIndex,out string sIDs)
        {
            string s = "";
            string[] sArray;
            List<String> lstIDs = null;

            sIDs = "";

            try
            {
                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    s = Resources.CleanupSpecificationListNotFound;
                    goto Handler;
                }

                //Validate all IDs; an unknown ID raises an error
                sArray = sIDs.Split(AOLConstants.CharArraySemicolon);
                lstIDs = new List<string>();
                for (int i = 0; i < sArray.Length; i++)
                {
                    // The lookup result is unused. The indexer throws KeyNotFoundException for any
                    // ID not in the cache, including an empty entry from "3;;7".
                    ResultsPlot xRSPlot = dicResultsPlot[sArray[i]];
                    lstIDs.Add(sArray[i]);
                }

                //Reset the order as needed
                if (lstIDs.Count > 0)
                    sIDs = string.Join(AOLConstants.StringSemicolon, lstIDs);
                else
                    sIDs = "";

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            //Release all resources
            if (lstIDs != null)
            {
                lstIDs.Clear();
                lstIDs = null;
            }

            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return s;

        }

        /// <summary>
        /// Return specific field in the ResultsPlot specified by sID from the dictionary
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="sPropertyName"></param>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string s = "";
            xObj = null;
            try
            {
                if (!dicResultsPlot.ContainsKey(sID))
                {
                    s = string.Format(Resources.CleanupSpecificaitonIDNotFound, sID);
                    goto Handler;
                }

                // For AOLFieldValue columns, xObj is the wrapper object rather than its value.
                s = dicResultsPlot[sID].GetProp(sPropertyName, out xObj);
                if (s.Length > 0)
                    goto Handler;

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;

        }


        /// <summary>
        /// Set specific field in the ResultsPlot specified by sID
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="sPropertyName"></param>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string s = "";
            try
            {
                if (!dicResultsPlot.ContainsKey(sID))
                {
                    s = string.Format(Resources.CleanupSpecificaitonIDNotFound, sID);
                    goto Handler;
                }

                // Only the field value changes here. Marking a name as user-entered is done
                // separately, as in RenameAResultSet.
                s = dicResultsPlot[sID].SetProp(sPropertyName, xObj);
                if (s.Length > 0)
                    goto Handler;

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;

        }

        /// <summary>
        /// Cleanup left over ResultsPlots in the dictionary such that the records in 
        /// the dictionary and the records in the table are in synch
        /// </summary>
        private void DelDanglingResultsPlots()
        {
            string s = "";
            List<string> lstDanglingKeys = null;

            try
            {
                //If the dictionary is empty, do nothing
                if (dicResultsPlot.Count == 0)
                    goto Handler;

                //Collect a list of dangling ResultsPlots
                lstDanglingKeys = new List<string>();
                // Keys are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating its Values throws InvalidOperationException.
                foreach (KeyValuePair<string, ResultsPlot> kv in dicResultsPlot)
                {
                    if (!kv.Value.Updated)
                        lstDanglingKeys.Add(kv.Key);
                }

                //Delete all dangling ResultsPlots
                foreach (string sKey in lstDanglingKeys)
                {
                    dicResultsPlot.Remove(sKey);
                }

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            //Release all resources
            if (lstDanglingKeys != null)
            {
                lstDanglingKeys.Clear();
                lstDanglingKeys = null;
            }

            if (s.Length > 0)
            {
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(s);
            }

        }
        
        /// <summary>
        /// Initialize the Updated field for all items in the dicResultsPlot dictionary
        /// </summary>
        public void InitUpdateFlag()
        {
            string s = "";

            try
            {
                //Set the updated field for all entries to false by default
                //This is to allow the cache building process to set to
                //true for only those entries updated, if (and only if) the
                //cache build is successful. In other words, we do not trust
                //the dicionary until last minute when we are positive that
                //all is well.
                foreach (ResultsPlot xRSPlot in dicResultsPlot.Values)
                    xRSPlot.Updated = false;

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (s.Length > 0)
            {
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(s);
            }

        }

        /// <summary>
        /// Return the object whose key is sKey
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="xPDR"></param>
        /// <returns></returns>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string s = "";
            xPDR = null;
            try
            {
                if (!dicResultsPlot.ContainsKey(sKey))
                {
                    s = string.Format(Resources.KeyNotRecognized, sKey);
                    goto Handler;
                }
                xPDR = dicResultsPlot[sKey];

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;
        }

        /// <summary>
        /// See if any ResultsPlot in the dictionary is named sName
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public bool ResultsPlotNameExist(string sName)
        {
            string s = "";
            bool bFound = false;

            try
            {
                foreach (ResultsPlot xRSPlot in dicResultsPlot.Values)
                {
                    // The comparison ignores case, so "Plot 1" and "PLOT 1" count as the same
                    // name.
                    if (xRSPlot.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bFound = true;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

            if (s.Length > 0)
            {
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(s);
            }

            return bFound;
        }

        /// <summary>
        /// Return ResultsPlots name by its id
        /// </summary>
        /// <param name="sRSPlotID"></param>
        /// <param name="sName"></param>
        /// <returns></returns>
        public string GetRSPlotNameByID(string sRSPlotID,out string sName)
        {
            string s = "";
            sName = "";

            try
            {
                //An ID of "0" means no ResultsPlot
                if (sRSPlotID.Equals("0"))
                    goto Handler;

                if (!dicResultsPlot.ContainsKey(sRSPlotID))
                {
                    s = string.Format(Resources.ResultsPlotsIDNotRecognized, sRSPlotID);
                    goto Handler;
                }

                sName =  dicResultsPlot[sRSPlotID].Name.GetStringValue();

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

            return s;
        }

        /// <summary>
        /// rsId is looked up in the ResultsPlot cache. Renaming also sets IsUserEntered, which
        /// SetProp alone would leave unchanged.
        /// </summary>
        public string RenameAResultSet(string rsId,string sNewName)
        {
            string s = "";

            try
            {
                if (!dicResultsPlot.ContainsKey(rsId))
                {
                    s = string.Format(Resources.ResultSetIDNotRecognized, rsId);
                    goto Handler;
                }

                dicResultsPlot[rsId].Name.TheValue = sNewName;
                dicResultsPlot[rsId].Name.IsUserEntered = true;

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:

            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;

        }


        /// <summary>
        /// Builds a list of taken names from the cached plot names plus pending names not yet
        /// saved, then passes it to NameUtils to choose sDefaultName. All names are upper-cased, so
        /// duplicates differing only in case are added once.
        /// </summary>
        public string GetDefaultResultsPlotName(List<string> lstPendingRSNames, out string sDefaultName)
        {
            string s=string.Empty;
            List<String> lstNamesU = new List<string>();

            sDefaultName = string.Empty;

            try
            {
                //Add names of existing ResultsPlots to the list
                foreach (ResultsPlot xRSPlot in dicResultsPlot.Values)
                {
                    lstNamesU.Add(xRSPlot.Name.GetStringValue().ToUpper());
                }

                //Add remaining default ResultsPlot names
                foreach (string sPendingRSName in lstPendingRSNames)
                {
                    if (!lstNamesU.Contains(sPendingRSName.ToUpper()))
                        lstNamesU.Add(sPendingRSName.ToUpper());
                }

                s = WelraRel.NameUtils.GetDefaultResultsPlotName(lstNamesU, out sDefaultName);
                if (s != "")
                    goto Handler;

            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }

        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;

        }

        /// <summary>
        /// Applies names and values in pairs by index, so arrPropertyValue needs at least as many
        /// entries as arrPropertyName. An unknown sTID throws and comes back as the error text.
        /// Processing stops at the first failing property, and properties set before it stay set.
        /// </summary>
        public string EditResultsPlot(string sTID, string[] arrPropertyName, string[] arrPropertyValue)
        {
            string s = "";
            try
            {
                ResultsPlot xRSPlot = dicResultsPlot[sTID];
                for (int i = 0; i < arrPropertyName.Length; i++)
                {
                    object xObj = arrPropertyValue[i];
                    s = xRSPlot.SetProp(arrPropertyName[i], xObj);
                    if (s.Length > 0)
                        goto Handler;
                }
            }
            catch (Exception ex)
            {
                s = ex.Message + AOLConstants.StringCRLF + ex.StackTrace;
            }
        Handler:
            if (s.Length > 0)
                s = s + AOLConstants.StringCRLF + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            return s;

        }
    }
}
