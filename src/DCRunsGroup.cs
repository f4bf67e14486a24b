/*
 * Keeps an in-memory cache of DCRun objects built from DataTable rows and indexes it two ways:
 * dicDCRun by the DCRunID text, and dicDCRunByName from the upper-cased run name back to that ID
 * text, so every name lookup ignores letter case. SetDCRunsForCompleteUpdate and SetDCRuns merge
 * rows into the cache. They copy only the columns whose arrChanged flag is set, and they store the
 * row IDs, in row order, as the semicolon-joined order string at the Name order index. When the
 * last flag is set, a sweep clears every run's Updated flag before the rows are read and
 * afterwards drops the runs the rows did not touch. GetOrderEx filters a cached order by a name
 * pattern, and the other methods read, write, rename or look up single runs. Most public methods
 * return an empty string on success and otherwise error text ending in a Routine= line, while
 * ClearDictionary, InitUpdateFlag and the private sweep throw instead.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;


namespace WelraRel
{
    /// <summary>
    /// Serves the DCRun cache as an IProjectDataRecordGroup; the order strings live in m_arrOrder
    /// from the base GroupWithOrder, which this class sizes to 26 slots.
    /// </summary>
    public class DCRunsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        // this section is for Dispose()
        bool m_Disposed;

        /// <summary>
        /// Runs keyed by DCRunID as text, e.g. "42"; the key is read from each row's DCRunID
        /// column, not from the run's DCRunID field, so the key exists even when that field is not
        /// copied.
        /// </summary>
        public Dictionary<string, DCRun> dicDCRun;
        /// <summary>
        /// Upper-cased run name to DCRunID text, kept in step with dicDCRun by both Set methods,
        /// RenameDCRun and the sweep; "Run A" and "run a" share the key "RUN A", so they cannot
        /// both be stored.
        /// </summary>
        public Dictionary<string, string> dicDCRunByName;

        /// <summary>
        /// Flags 0 to 25 each stand for one column, in the order of the checks below. Flag 26 or 27
        /// forces the order cache to be rebuilt, and 27 also turns the call into a full replacement
        /// in which runs absent from rs are deleted, so arrChanged needs at least 28 entries. sIDs
        /// receives the new Name order string, or stays empty on an empty table or an error.
        /// </summary>
        public string SetDCRunsForCompleteUpdate(DataTable rs, bool[] arrChanged, out string sIDs)
        {
            string sResult = "";
            DCRun xDCRun;

            string sID;
            bool bNew;
            short iIndex;
            List<string> lstID = new List<string>();

            sIDs = "";

            try
            {
                // Either control flag voids every cached order string before any row is read.
                if (arrChanged[26] || arrChanged[27])
                {
                    InvalidateOrder();
                }

                // Clearing Updated on every run before the rows are read is what lets the final
                // DelDanglingDCRuns tell untouched runs apart; without this step, runs marked by
                // an earlier update would survive the sweep.
                if (arrChanged[27])
                {
                    InitUpdateFlag();
                }

                // An empty table still honours the sweep: with flag 27 all Updated flags were just
                // cleared, so every cached run is removed; without it the cache is left as it was
                // and sIDs stays empty.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[27])
                    {
                        DelDanglingDCRuns();
                    }
                    goto CleanUp;
                }

                // Each changed column voids the order string sorted by that column, since the sort
                // it recorded may no longer hold.
                if (arrChanged[0])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Name")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Description")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "StartTime")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "EndTime")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Duration")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "PercentAtSteadyState")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "PercentGood")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Noutlier")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Nborder")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Ncore")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "NExcludedBySS")] = "";
                }
                if (arrChanged[11])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "NKeptBySS")] = "";
                }
                if (arrChanged[12])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Status")] = "";
                }
                if (arrChanged[13])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "MaxEpsilonAll")] = "";
                }
                if (arrChanged[14])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "MaxEpsilonPerHour")] = "";
                }
                if (arrChanged[15])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "MaxEpsilonPerDay")] = "";
                }
                if (arrChanged[16])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfEpsilonOD")] = "";
                }
                if (arrChanged[17])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfNPointsInDiskOD")] = "";
                }
                if (arrChanged[18])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfDataToIncludeOD")] = "";
                }
                if (arrChanged[19])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfParallelActiveOD")] = "";
                }
                if (arrChanged[20])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfEpsilonSS")] = "";
                }
                if (arrChanged[21])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfNPointsInDiskSS")] = "";
                }
                if (arrChanged[22])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfDataToIncludeSS")] = "";
                }
                if (arrChanged[23])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WahtIfMaxNPoints")] = "";
                }
                if (arrChanged[24])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "WhatIfParallelActiveSS")] = "";
                }
                if (arrChanged[25])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "DCRunID")] = "";
                }

                // Rows are merged one at a time; an exception from any row (a failed cast or
                // parse, a duplicate name key) ends the loop, leaving earlier rows applied and the
                // sweep not run.
                foreach (DataRow xRow in rs.Rows)
                {
                    bNew = false;
                    sID = xRow["DCRunID"].ToString();

                    // Existing runs are updated in place, so fields whose flag is off keep their
                    // earlier values, while a new run keeps whatever a fresh DCRun holds for them.
                    if (dicDCRun.ContainsKey(sID))
                    {
                        xDCRun = dicDCRun[sID];
                    }
                    else
                    {
                        xDCRun = new DCRun();
                        dicDCRun.Add(sID, xDCRun);
                        bNew = true;
                    }

                    // Marks the run as seen in this update so the sweep keeps it.
                    xDCRun.Updated = true;

                    // The old name's key must leave the by-name map before Name is overwritten,
                    // because afterwards it can no longer be computed; a new run has no key yet.
                    if (arrChanged[0] && !bNew) dicDCRunByName.Remove(xDCRun.Name.GetStringValue().ToUpper());
                    // The *UserEntered columns are cast straight to bool, so each must hold a
                    // boolean in every row where the matching flag is set.
                    if (arrChanged[0]) { xDCRun.Name.TheValue = xRow["Name"]; xDCRun.Name.IsUserEntered = (bool)xRow["NameUserEntered"]; }
                    if (arrChanged[1]) { xDCRun.Description.TheValue = xRow["Description"]; xDCRun.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"]; }

                    if (arrChanged[2]) { if (xRow["StartTime"] == null) { xDCRun.StartTime = ""; } else { xDCRun.StartTime = xRow["StartTime"].ToString(); } }
                    if (arrChanged[3]) { if (xRow["EndTime"] == null) { xDCRun.EndTime = ""; } else { xDCRun.EndTime = xRow["EndTime"].ToString(); } }
                    if (arrChanged[4]) { if (xRow["Duration"] == null) { xDCRun.Duration = ""; } else { xDCRun.Duration = xRow["Duration"].ToString(); } }

                    // Numeric columns go through text and Parse, both using the current culture,
                    // e.g. 12.5 becomes "12.5" and parses back to 12.5f; text that does not parse
                    // throws and ends the merge.
                    if (arrChanged[5]) { xDCRun.PercentAtSteadyState = float.Parse(xRow["PercentAtSteadyState"].ToString()); }
                    if (arrChanged[6]) { xDCRun.PercentGood = float.Parse(xRow["PercentGood"].ToString()); }
                    if (arrChanged[7]) { xDCRun.Noutlier = Int32.Parse(xRow["Noutlier"].ToString()); }
                    if (arrChanged[8]) { xDCRun.Nborder = Int32.Parse(xRow["Nborder"].ToString()); }
                    if (arrChanged[9]) { xDCRun.Ncore = Int32.Parse(xRow["Ncore"].ToString()); }
                    if (arrChanged[10]) { xDCRun.NExcludedBySS = Int32.Parse(xRow["NExcludedBySS"].ToString()); }
                    if (arrChanged[11]) { xDCRun.NKeptBySS = Int32.Parse(xRow["NKeptBySS"].ToString()); }
                    if (arrChanged[12]) { if (xRow["Status"] == null) { xDCRun.Status = ""; } else { xDCRun.Status = xRow["Status"].ToString(); } }

                    if (arrChanged[13]) { xDCRun.MaxEpsilonAll.TheValue = xRow["MaxEpsilonAll"]; xDCRun.MaxEpsilonAll.IsUserEntered = (bool)xRow["MaxEpsilonAllUserEntered"]; }
                    if (arrChanged[14]) { xDCRun.MaxEpsilonPerHour.TheValue = xRow["MaxEpsilonPerHour"]; xDCRun.MaxEpsilonPerHour.IsUserEntered = (bool)xRow["MaxEpsilonPerHourUserEntered"]; }
                    if (arrChanged[15]) { xDCRun.MaxEpsilonPerDay.TheValue = xRow["MaxEpsilonPerDay"]; xDCRun.MaxEpsilonPerDay.IsUserEntered = (bool)xRow["MaxEpsilonPerDayUserEntered"]; }

                    if (arrChanged[16]) { xDCRun.WhatIfEpsilonOD.TheValue = xRow["WhatIfEpsilonOD"]; xDCRun.WhatIfEpsilonOD.IsUserEntered = (bool)xRow["WhatIfEpsilonODUserEntered"]; }
                    if (arrChanged[17]) { xDCRun.WhatIfNPointsInDiskOD.TheValue = xRow["WhatIfNPointsInDiskOD"]; xDCRun.WhatIfNPointsInDiskOD.IsUserEntered = (bool)xRow["WhatIfNPointsInDiskODUserEntered"]; }
                    if (arrChanged[18]) { xDCRun.WhatIfDataToIncludeOD.TheValue = xRow["WhatIfDataToIncludeOD"]; xDCRun.WhatIfDataToIncludeOD.IsUserEntered = (bool)xRow["WhatIfDataToIncludeODUserEntered"]; }
                    if (arrChanged[19]) { xDCRun.WhatIfParallelActiveOD.TheValue = xRow["WhatIfParallelActiveOD"]; xDCRun.WhatIfParallelActiveOD.IsUserEntered = (bool)xRow["WhatIfParallelActiveODUserEntered"]; }

                    if (arrChanged[20]) { xDCRun.WhatIfEpsilonSS.TheValue = xRow["WhatIfEpsilonSS"]; xDCRun.WhatIfEpsilonSS.IsUserEntered = (bool)xRow["WhatIfEpsilonSSUserEntered"]; }
                    if (arrChanged[21]) { xDCRun.WhatIfNPointsInDiskSS.TheValue = xRow["WhatIfNPointsInDiskSS"]; xDCRun.WhatIfNPointsInDiskSS.IsUserEntered = (bool)xRow["WhatIfNPointsInDiskSSUserEntered"]; }
                    if (arrChanged[22]) { xDCRun.WhatIfDataToIncludeSS.TheValue = xRow["WhatIfDataToIncludeSS"]; xDCRun.WhatIfDataToIncludeSS.IsUserEntered = (bool)xRow["WhatIfDataToIncludeSSUserEntered"]; }
                    if (arrChanged[23]) { xDCRun.WahtIfMaxNPoints.TheValue = xRow["WahtIfMaxNPoints"]; xDCRun.WahtIfMaxNPoints.IsUserEntered = (bool)xRow["WahtIfMaxNPointsUserEntered"]; }
                    if (arrChanged[24]) { xDCRun.WhatIfParallelActiveSS.TheValue = xRow["WhatIfParallelActiveSS"]; xDCRun.WhatIfParallelActiveSS.IsUserEntered = (bool)xRow["WhatIfParallelActiveSSUserEntered"]; }

                    // Updates the stored DCRunID field only; the dictionary key stays the sID text
                    // read above.
                    if (arrChanged[25]) { xDCRun.DCRunID = Int32.Parse(xRow["DCRunID"].ToString()); }

                    // New runs and runs whose name changed get a by-name entry, with the DCRunID
                    // text key as value. A second run whose name upper-cases to the same key makes
                    // Add throw, which ends the loop with error text.
                    if (bNew || arrChanged[0])
                    {
                        dicDCRunByName.Add(xDCRun.Name.GetStringValue().ToUpper(), sID);
                    }

                    // IDs are collected in the order the rows arrive, and that order becomes the
                    // cached Name order.
                    lstID.Add(sID);
                }

                // The Name order slot is rebuilt from this call's row order whatever arrChanged[0]
                // says, e.g. rows with IDs 7, 2 and 5 give "7;2;5".
                iIndex = AOLSystemHelper.GetOrderIndex("DCRuns", "Name");
                if (lstID.Count > 0)
                {
                    m_arrOrder[iIndex] = string.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    m_arrOrder[iIndex] = "";
                }

                sIDs = m_arrOrder[iIndex];

                // The sweep runs last, after every row has set Updated, so only runs missing from
                // rs are deleted.
                if (arrChanged[27])
                {
                    DelDanglingDCRuns();
                }
            }
            catch (Exception e)
            {
                // Errors are returned, not thrown; DelDanglingDCRuns throws with its own Routine
                // line, so its message arrives here already carrying that line before this
                // method's line is appended.
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (!(lstID == null))
            {
                lstID.Clear();
                lstID = null;
            }
            if (sResult.Length > 0)
            {
                // Appends the reflected declaring type name and the method signature text, so the
                // error text names the method it came from.
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// The order slots are created before InvalidateOrder runs, and both dictionaries start
        /// empty, so the group can be queried before any Set call.
        /// </summary>
        public DCRunsGroup()
        {
            m_arrOrder = new string[26];
            InvalidateOrder();

            dicDCRun = new Dictionary<string, DCRun>();
            dicDCRunByName = new Dictionary<string, string>();
        }

        /// <summary>
        /// Runs the shared dispose logic and then stops the finalizer from running it a second
        /// time; an exception here is caught and formatted but neither returned nor rethrown.
        /// </summary>
        public void Dispose()  // Implementation of IDisposable.Dispose
        {
            string sResult = "";

            try
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// m_Disposed turns repeat calls into no-ops; only the explicit path (true) clears the
        /// dictionaries, because on the finalizer path the managed objects they hold may already
        /// have been collected.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)  // custom dispose logic in derived class
        {
            if (m_Disposed)
            {
                return;
            }

            if (bIsdisposing)
            {
                // free all object references held by our members
                dicDCRun.Clear();
                dicDCRunByName.Clear();
            }

            m_Disposed = true;
        }

        /// <summary>
        /// Finalizer path: passes false so no managed members are touched.
        /// </summary>
        ~DCRunsGroup()
        {
            Dispose(false);
        }

        // cache       
        public void ClearDictionary()
        {
            string sResult = "";

            try
            {
                // Empties both maps together so that no name key outlives its run; unlike most
                // methods here, a failure is rethrown with the Routine line.
                dicDCRun.Clear();
                dicDCRunByName.Clear();
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sResult);
            }
        }

        public void ClearCache()
        {
            // Voids the cached orders first, then drops every run, leaving the group as it was
            // right after construction apart from m_Disposed.
            InvalidateOrder();
            ClearDictionary();
        }

        /// <summary>
        /// Takes the cached order at iOrderIndex and keeps only the IDs whose run name matches
        /// sFilter, ignoring case and keeping their order. sFilter is first turned into a regular
        /// expression by StringUtils.FilterToPattern, and any non-empty text it returns is treated
        /// as an error. An empty cached order is an error, while a filter that matches nothing
        /// succeeds with an empty sIDs.
        /// </summary>
        public string GetOrderEx(short iOrderIndex, string sFilter, out string sIDs)
        {
            string sResult = "";
            string sPattern;

            string[] arrID = null;

            List<string> lstIDs = null;

            sIDs = "";

            try
            {
                sResult = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sResult.Length > 0)
                {
                    goto CleanUp;
                }

                // sIDs already holds the unfiltered list from here on, so after a later exception
                // the caller gets that list alongside the error text; sResult must be checked
                // before sIDs is used.
                sIDs = GetOrder(iOrderIndex);
                if (sIDs.Length == 0)
                {
                    sResult = Resources.DCRunListNotFound;
                    goto CleanUp;
                }

                arrID = sIDs.Split(AOLConstants.CharArraySemicolon);

                lstIDs = new List<string>();

                for (int i = 0; i <= arrID.Length - 1; i++)
                {
                    // Every ID in the order must be in dicDCRun, since a missing one throws
                    // KeyNotFoundException and comes back as error text. IsMatch finds a match
                    // anywhere in the name unless the pattern is anchored, e.g. order "3;8" with
                    // names "Alpha" and "Beta" and a pattern for "beta" gives "8".
                    if (Regex.IsMatch(dicDCRun[arrID[i]].Name.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
                    {
                        lstIDs.Add(arrID[i]);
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
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (!(lstIDs == null))
            {
                lstIDs.Clear();
                lstIDs = null;
            }
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sResult = "";
            xObj = null;

            try
            {
                // An unknown ID is reported as DCRunIDNotRecognized text; otherwise the property
                // name goes straight to DCRun.GetProp, and its error text comes back with this
                // method's Routine line added.
                if (!dicDCRun.ContainsKey(sID))
                {
                    sResult = string.Format(Resources.DCRunIDNotRecognized, sID);
                    goto CleanUp;
                }

                sResult = dicDCRun[sID].GetProp(sPropertyName, out xObj);
                if (sResult.Length > 0)
                {
                    goto CleanUp;
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sResult = "";

            try
            {
                // Same ID check as GetProp; the value and property name are passed unchanged to
                // DCRun.SetProp, which does the actual write and validation.
                if (!dicDCRun.ContainsKey(sID))
                {
                    sResult = string.Format(Resources.DCRunIDNotRecognized, sID);
                    goto CleanUp;
                }

                sResult = dicDCRun[sID].SetProp(sPropertyName, xObj);
                if (sResult.Length > 0)
                {
                    goto CleanUp;
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Deletes every run whose Updated flag is false, together with its by-name key. Keys and
        /// names are gathered first and removed in separate passes, because a Dictionary cannot be
        /// changed while it is being enumerated. Errors are thrown, and the Set methods' catch
        /// blocks turn them into result text.
        /// </summary>
        private void DelDanglingDCRuns()
        {
            string sResult = "";

            List<string> lstDeletedDCRunIDs = null;
            List<string> lstDeletedDCRunNames = null;

            try
            {
                // No runs means nothing to sweep, and the lists are never created.
                if (dicDCRun.Count == 0)
                {
                    goto CleanUp;
                }

                lstDeletedDCRunIDs = new List<string>();
                lstDeletedDCRunNames = new List<string>();

                foreach (KeyValuePair<string, DCRun> kv in dicDCRun)
                {
                    DCRun xDCRun = kv.Value;
                    if (xDCRun.Updated == false)
                    {
                        lstDeletedDCRunIDs.Add(kv.Key);
                        // The name is captured now, while the run is still reachable, because the
                        // run is gone from dicDCRun before the by-name pass.
                        lstDeletedDCRunNames.Add(xDCRun.Name.GetStringValue());
                    }
                }

                foreach (string sDCRunID in lstDeletedDCRunIDs)
                {
                    dicDCRun.Remove(sDCRunID);
                }

                foreach (string sDCRunName in lstDeletedDCRunNames)
                {
                    // Upper-cased to match the keys stored by the Set methods and RenameDCRun; a
                    // name with no key is ignored by Remove.
                    dicDCRunByName.Remove(sDCRunName.ToUpper());
                }

            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (!(lstDeletedDCRunIDs == null))
            {
                lstDeletedDCRunIDs.Clear();
                lstDeletedDCRunIDs = null;
            }

            if (!(lstDeletedDCRunNames == null))
            {
                lstDeletedDCRunNames.Clear();
                lstDeletedDCRunNames = null;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sResult);
            }
        }

        public void InitUpdateFlag()
        {
            string sResult = "";

            try
            {
                // Within this class only DelDanglingDCRuns reads these flags, so clearing them
                // matters only when the sweep runs afterwards.
                foreach (DCRun xDCRun in dicDCRun.Values)
                {
                    xDCRun.Updated = false;
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sResult);
            }
        }

        public string RenameDCRun(string runid, string sOldName, string sNewName)
        {
            string sResult = "";

            try
            {
                // The old key is removed before the new one is added, so a change in letter case
                // alone, e.g. "run a" to "Run A", removes and re-adds the same key "RUN A" instead
                // of colliding. sOldName comes from the caller rather than from the run, and
                // Remove ignores an absent key.
                dicDCRunByName.Remove(sOldName.ToUpper());
                dicDCRun[runid].Name.TheValue = sNewName;
                // A rename always counts as user-entered, whatever the flag held before.
                dicDCRun[runid].Name.IsUserEntered = true;
                // A new name whose upper-cased key already belongs to another run makes Add throw,
                // and the call returns error text.
                dicDCRunByName.Add(sNewName.ToUpper(), runid);
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sResult = "";

            xPDR = null;

            try
            {
                // An unknown key gives KeyNotRecognized text and leaves xPDR null; otherwise the
                // cached DCRun itself is returned, typed as the record interface.
                if (!dicDCRun.ContainsKey(sKey))
                {
                    sResult = string.Format(Resources.KeyNotRecognized, sKey);
                    goto CleanUp;
                }

                xPDR = dicDCRun[sKey];
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string GetNameByID(string sID, out string sName)
        {
            string sResult = "";

            sName = "";

            try
            {
                // "0" succeeds with an empty name; any other unknown ID is an error.
                if (sID.Equals("0"))
                {
                    //LastDCRunID = 0 .... never been set nothing is valid
                    goto CleanUp;
                }

                if (!dicDCRun.ContainsKey(sID))
                {
                    sResult = string.Format(Resources.DCRunIDNotRecognized, sID);
                    goto CleanUp;
                }

                sName = dicDCRun[sID].Name.GetStringValue();
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Resolves a name to its numeric ID through the upper-cased by-name map, so "run1" and
        /// "RUN1" find the same run, and the stored ID text is parsed with Int32.Parse, e.g. "42"
        /// gives 42. iID stays 0 on any error.
        /// </summary>
        public string GetIDByName(string sName, out int iID)
        {
            string sResult = "";
            string sNameU;

            string sID = "";

            iID = 0;

            try
            {
                // Null, empty or whitespace-only names are rejected before ToUpper, which would
                // throw on null.
                if (string.IsNullOrWhiteSpace(sName))
                {
                    sResult = Resources.NameCannotBeNullOrBlank;
                    goto CleanUp;
                }

                sNameU = sName.ToUpper();

                if (!dicDCRunByName.ContainsKey(sNameU))
                {
                    sResult = string.Format(Resources.DataConditioningRunNameNotRecognized, sName);
                    goto CleanUp;
                }

                sID = dicDCRunByName[sNameU];
                iID = Int32.Parse(sID);
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string GetDefaultDCRunName(out string sDefaultName)
        {
            string sResult = "";

            sDefaultName = "";

            try
            {
                // The upper-cased names in use go to NameUtils.GetDefaultDCRunName, which picks
                // the name; its error text is passed back with this method's Routine line.
                sResult = NameUtils.GetDefaultDCRunName(dicDCRunByName.Keys.ToList(), out sDefaultName);
                if (sResult != "")
                {
                    goto CleanUp;
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        public string NameExists(string sName, out bool bExistsAlready)
        {
            string sResult = "";

            bExistsAlready = false;

            try
            {
                // Case-insensitive check against the by-name map; a null sName throws inside the
                // try, giving error text with bExistsAlready left false.
                bExistsAlready = dicDCRunByName.ContainsKey(sName.ToUpper());
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        //private
        private string GetExistingNames(out List<string> lstExistingNameU)
        {
            string sResult = "";

            lstExistingNameU = new List<string>();

            try
            {
                // Builds the upper-cased names from the runs themselves rather than from
                // dicDCRunByName, one entry per cached run.
                foreach (DCRun xDCRun in dicDCRun.Values)
                {
                    lstExistingNameU.Add(xDCRun.Name.GetStringValue().ToUpper());
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        //from fetching

        public string SetDCRuns(DataTable rs, bool[] arrChanged, out string sIDs)
        {
            string sResult = "";
            DCRun xDCRun;

            string sID;
            bool bNew;

            short iIndex;
            List<string> lstID = new List<string>();

            sIDs = "";

            try
            {
                // This variant handles nine column flags, 0 to 8, with Status at 7. The two
                // control flags are read from the end of the array, so their positions follow
                // arrChanged's length, e.g. a length of 11 puts them at 9 and 10. Fields outside
                // these nine columns are never copied here, so an existing run keeps what a
                // complete update last stored.
                int t = arrChanged.Length;
                if (arrChanged[t - 2] || arrChanged[t - 1])
                {
                    InvalidateOrder();
                }

                if (arrChanged[t - 1])
                {
                    InitUpdateFlag();
                }

                // Same empty-table handling as the complete update: every run is removed only when
                // the last flag is set.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();
                    if (arrChanged[t - 1])
                    {
                        DelDanglingDCRuns();
                    }
                    goto CleanUp;
                }

                if (arrChanged[0])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Name")] = "";
                }
                if (arrChanged[1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Description")] = "";
                }
                if (arrChanged[2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "StartTime")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "EndTime")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Duration")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "PercentAtSteadyState")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "PercentGood")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "Status")] = "";
                }
                // DCRunID sits at entry 8 here.
                if (arrChanged[8])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("DCRuns", "DCRunID")] = "";
                }

                foreach (DataRow xRow in rs.Rows)
                {
                    bNew = false;
                    sID = xRow["DCRunID"].ToString();

                    if (dicDCRun.ContainsKey(sID))
                    {
                        xDCRun = dicDCRun[sID];
                    }
                    else
                    {
                        xDCRun = new DCRun();
                        dicDCRun.Add(sID, xDCRun);
                        bNew = true;
                    }

                    xDCRun.Updated = true;

                    // As in the complete update, the old key leaves the by-name map before the
                    // name is replaced.
                    if (arrChanged[0] && !bNew) dicDCRunByName.Remove(xDCRun.Name.GetStringValue().ToUpper());
                    if (arrChanged[0]) { xDCRun.Name.TheValue = xRow["Name"]; xDCRun.Name.IsUserEntered = (bool)xRow["NameUserEntered"]; }
                    if (arrChanged[1]) { xDCRun.Description.TheValue = xRow["Description"]; xDCRun.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"]; }

                    if (arrChanged[2]) { if (xRow["StartTime"] == null) { xDCRun.StartTime = ""; } else { xDCRun.StartTime = xRow["StartTime"].ToString(); } }
                    if (arrChanged[3]) { if (xRow["EndTime"] == null) { xDCRun.EndTime = ""; } else { xDCRun.EndTime = xRow["EndTime"].ToString(); } }
                    if (arrChanged[4]) { if (xRow["Duration"] == null) { xDCRun.Duration = ""; } else { xDCRun.Duration = xRow["Duration"].ToString(); } }

                    if (arrChanged[5]) { xDCRun.PercentAtSteadyState = float.Parse(xRow["PercentAtSteadyState"].ToString()); }
                    if (arrChanged[6]) { xDCRun.PercentGood = float.Parse(xRow["PercentGood"].ToString()); }
                    if (arrChanged[7]) { if (xRow["Status"] == null) { xDCRun.Status = ""; } else { xDCRun.Status = xRow["Status"].ToString(); } }

                    if (arrChanged[8]) { xDCRun.DCRunID = Int32.Parse(xRow["DCRunID"].ToString()); }

                    // A new or renamed run gets its key here; an equal upper-cased key already
                    // present makes Add throw and ends the merge with error text.
                    if (bNew || arrChanged[0])
                    {
                        dicDCRunByName.Add(xDCRun.Name.GetStringValue().ToUpper(), sID);
                    }

                    lstID.Add(sID);
                }

                // The Name order is rebuilt from this call's row order, as in the complete update.
                iIndex = AOLSystemHelper.GetOrderIndex("DCRuns", "Name");
                if (lstID.Count > 0)
                {
                    m_arrOrder[iIndex] = string.Join(AOLConstants.StringSemicolon, lstID);
                }
                else
                {
                    m_arrOrder[iIndex] = "";
                }

                sIDs = m_arrOrder[iIndex];

                // Sweep last, after all rows have been marked as updated.
                if (arrChanged[t - 1])
                {
                    DelDanglingDCRuns();
                }
            }
            catch (Exception e)
            {
                sResult = e.Message + "\r\n" + e.StackTrace;
            }

            CleanUp:
            if (!(lstID == null))
            {
                lstID.Clear();
                lstID = null;
            }
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }
    }
}
