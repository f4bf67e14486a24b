using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;

using AOLLocalization;

namespace WelraRel
{
    public class PublishUtils
    {
        /// <summary>
        /// Get all the recordset objects to be used for generating a new .mst file based on an existing or temperary "ConfigMDBName.mdf"
        /// </summary>
        /// <param name="sMSDBPathName">the existing or temperary "ConfigMDBName.mdf" file</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="rsSigTIDs">table SigTIDs from the database</param>
        /// <param name="rsSigTIDMIDs">table SigTIDMIDs from the database</param>
        /// <param name="rsModels">table Models from the database</param>
        /// <param name="rsTags">table Tags from the database</param>
        /// <returns>error message</returns>
        private static string GetRSsForPublication(string sMSDBPathName, bool bDetachAfterUse, string sPw, out DataTable rsSigTIDs, out DataTable rsSigTIDMIDs, out DataTable rsModels, out DataTable rsTags)
        {
            string sMessage = "";
            SqlConnection cn = null;

            //__set the default output
            rsSigTIDs = null;
            rsSigTIDMIDs = null;
            rsModels = null;
            rsTags = null;

            try
            {
                //__open a new SQL connection
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sMSDBPathName, out cn);
                // The connection is closed at errHandle on success and on failure alike, detaching
                // the file if bDetachAfterUse is set.
                if (sMessage != "") goto errHandle;

                //__get the recordset from the SQL database
                sMessage = GetProjectSigTag(cn, out rsSigTIDs, out rsSigTIDMIDs, out rsModels, out rsTags);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            // The routine name is added only on error, so an empty string still means success to
            // callers.
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Get all the recordset objects from the database for generating a new .mst file
        /// </summary>
        /// <param name="cn">connection to a database</param>
        /// <param name="rsSigTIDs">table SigTIDs from the database</param>
        /// <param name="rsSigTIDMIDs">table SigTIDMIDs from the database</param>
        /// <param name="rsModels">table Models from the database</param>
        /// <param name="rsTags">table Tags from the database</param>
        /// <returns>error message</returns>
        private static string GetProjectSigTag(SqlConnection cn, out DataTable rsSigTIDs, out DataTable rsSigTIDMIDs, out DataTable rsModels, out DataTable rsTags)
        {
            string sMessage = "";

            //__set the default output
            rsSigTIDs = null;
            rsSigTIDMIDs = null;
            rsModels = null;
            rsTags = null;

            try
            {
                string sSql;

                //__get the rows of the SigTIDs table
                sSql = "SELECT SigName, TID, TIDUserEntered FROM SigTIDs ORDER BY SigName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsSigTIDs);
                if (sMessage != "") goto errHandle;

                //__get the rows of the SigTIDMIDs table
                sSql = "SELECT SigName, MID, TID, TIDUserEntered FROM SigTIDMIDs ORDER BY SigName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsSigTIDMIDs);
                if (sMessage != "") goto errHandle;

                //__get the rows of the Models table
                sSql = "SELECT MID, ModelName FROM Models ORDER BY ModelName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsModels);
                if (sMessage != "") goto errHandle;

                //__get the rows of the Tags table
                sSql = "SELECT TID, TagName, TagType, CIMIODevice, DataSource FROM Tags ORDER BY TagName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsTags);
                if (sMessage != "") goto errHandle;
            }
            catch (Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Collect Signal TIDs, model MIDs, tags information in dictionary format
        /// </summary>
        /// <param name="cn">the connection to the AOL database</param>
        /// <param name="hsTIDDomain">TIDs referenced in plant data</param>
        /// <param name="dicTagNameUTagTypeDeviceDS">a dictionary of tagname-> Tuple(tagname as entered, tagtype, device and datasource None is converted as "") from Tags table whose TIDs are referanced in Plant Data that uses the AOL or exists in Plant Data but not referenced by Plant Data</param>
        /// <param name="dicTagNameUTagTypeDeviceDSOther">a dictionary of tagname-> Tuple(tagname as entered, tagtype, device and datasource) from Tags table whose TIDs are not referanced by Plant Data</param>
        /// <param name="dicPWSigNameTagNameU">a dictionary of pwsignalname -> Tuple(tagname, userenterd) from SigTIDs</param>
        /// <param name="dicMWModelNameUSigNameTagNameU">a dictionary of modelname-> (signame->Tuple(tagname, userenterd)) from the SigTIDs table</param>
        /// <param name="dicUsedTagnameUTID">a dictionary of tagname-> TID from Tags table whose TIDs are referenced by plant data</param>
        /// <returns>error message</returns>
        public static string CollectProjectSigTagInfo(SqlConnection cn, HashSet<int> hsTIDDomain, out Dictionary<string, Tuple<string, short, string, string>> dicTagNameUTagTypeDeviceDS, out Dictionary<string, Tuple<string, short, string, string>> dicTagNameUTagTypeDeviceDSOther, out Dictionary<string, Tuple<string, bool>> dicPWSigNameTagNameU, out Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicMWModelNameUSigNameTagNameU, out Dictionary<string, int> dicUsedTagnameUTID)
        {
            string sMessage = "";

            //__set default output
            DataTable rsSigTIDs = null;
            DataTable rsSigTIDMIDs = null;
            DataTable rsModels = null;
            DataTable rsTags = null;

            string sDevice, sDS, sTagNameU;
            int iMID, iTID;
            string sModelNameU;
            bool bTIDUserEntered;

            Dictionary<int, string> dicMIDModelNameU = new Dictionary<int, string>();
            Dictionary<string, int> dicModelNameUMID = new Dictionary<string, int>();
            Dictionary<int, string> dicTIDTagnameU = new Dictionary<int, string>();

            dicTagNameUTagTypeDeviceDS = new Dictionary<string, Tuple<string, short, string, string>>();
            dicTagNameUTagTypeDeviceDSOther = new Dictionary<string, Tuple<string, short, string, string>>();
            dicPWSigNameTagNameU = new Dictionary<string, Tuple<string, bool>>();
            dicMWModelNameUSigNameTagNameU = new Dictionary<string, Dictionary<string, Tuple<string, bool>>>();
            dicUsedTagnameUTID = new Dictionary<string, int>();

            try
            {
                sMessage = GetProjectSigTag(cn, out rsSigTIDs, out rsSigTIDMIDs, out rsModels, out rsTags);
                if (sMessage != "") goto errHandle;

                //__build the dictionary that maps modelname to MID
                foreach (DataRow dr in rsModels.Rows)
                {
                    sModelNameU = dr["ModelName"].ToString().ToUpper();
                    iMID = (int)dr["MID"];
                    dicModelNameUMID.Add(sModelNameU, iMID);
                    dicMIDModelNameU.Add(iMID, sModelNameU);
                }

                //__build the dictionary that maps tagname to TID for only TIDs used by Plant Data
                foreach (DataRow dr in rsTags.Rows)
                {
                    string sTagName = dr["TagName"].ToString();
                    sTagNameU = sTagName.ToUpper();
                    iTID = (int)dr["TID"];

                    // A NULL device or data source, or the literal "None" in any case, is stored
                    // as an empty string, so the two compare as equal.
                    if (dr["CIMIODevice"] != DBNull.Value)
                    {
                        sDevice = dr["CIMIODevice"].ToString();
                        if (string.Compare(sDevice, "None", true) == 0) sDevice = "";
                    }
                    else sDevice = "";
                    if (dr["DataSource"] != DBNull.Value)
                    {
                        sDS = dr["DataSource"].ToString();
                        if (string.Compare(sDS, "None", true) == 0) sDS = "";
                    }
                    else sDS = "";

                    var tuple = new Tuple<string, short, string, string>(sTagName, (short)dr["TagType"], sDevice, sDS);
                    // With no TID domain, every tag counts as used. Otherwise tags outside the
                    // domain go only into the Other dictionary and get no TID entry.
                    if (hsTIDDomain == null)
                    {
                        // Keys are upper-cased tag names. Two tags whose names differ only in case
                        // make Add throw, and the catch returns that as the message.
                        dicTagNameUTagTypeDeviceDS.Add(sTagNameU, tuple);
                        dicUsedTagnameUTID.Add(sTagNameU, iTID);
                    }
                    else
                    {
                        if(hsTIDDomain.Contains(iTID))
                        {
                            dicTagNameUTagTypeDeviceDS.Add(sTagNameU, tuple);
                            dicUsedTagnameUTID.Add(sTagNameU, iTID);
                        }
                        else
                        {
                            dicTagNameUTagTypeDeviceDSOther.Add(sTagNameU, tuple);
                        }
                    }

                    dicTIDTagnameU.Add(iTID, sTagNameU);
                }

                //__build the dictionary that maps signame to TID for PW
                foreach (DataRow dr in rsSigTIDs.Rows)
                {
                    sTagNameU = dr["SigName"].ToString();
                    iTID = (int)dr["TID"];
                    bTIDUserEntered = (bool)dr["TIDUserEntered"];
                    // A TID of zero or less means no tag is assigned, and the signal maps to an
                    // empty tag name. A positive TID with no Tags row throws KeyNotFoundException.
                    if (iTID > 0)
                        dicPWSigNameTagNameU.Add(sTagNameU, new Tuple<string, bool>(dicTIDTagnameU[iTID], bTIDUserEntered));
                    else
                        dicPWSigNameTagNameU.Add(sTagNameU, new Tuple<string, bool>("", bTIDUserEntered));
                }

                //__build the dictionary that maps signame to TID for Multiple work
                foreach (DataRow dr in rsSigTIDMIDs.Rows)
                {
                    iMID = (int)dr["MID"];
                    iTID = (int)dr["TID"];
                    // Every SigTIDMIDs MID must exist in Models, or the lookup throws.
                    sModelNameU = dicMIDModelNameU[iMID];
                    bTIDUserEntered = (bool)dr["TIDUserEntered"];

                    // Signals are grouped per model. A model with no signals gets no entry at all.
                    if (!dicMWModelNameUSigNameTagNameU.ContainsKey(sModelNameU)) dicMWModelNameUSigNameTagNameU.Add(sModelNameU, new Dictionary<string, Tuple<string, bool>>());

                    sTagNameU = dr["SigName"].ToString();
                    if (iTID == 0)
                        dicMWModelNameUSigNameTagNameU[sModelNameU].Add(sTagNameU, new Tuple<string, bool>("", bTIDUserEntered));
                    else
                        dicMWModelNameUSigNameTagNameU[sModelNameU].Add(sTagNameU, new Tuple<string, bool>(dicTIDTagnameU[iTID], bTIDUserEntered));
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (rsModels != null)
            {
                rsModels.Clear();
                rsModels.Dispose();
                rsModels = null;
            }

            if (rsSigTIDMIDs != null)
            {
                rsSigTIDMIDs.Clear();
                rsSigTIDMIDs.Dispose();
                rsSigTIDMIDs = null;
            }

            if (rsSigTIDs != null)
            {
                rsSigTIDs.Clear();
                rsSigTIDs.Dispose();
                rsSigTIDs = null;
            }

            if (rsTags != null)
            {
                rsTags.Clear();
                rsTags.Dispose();
                rsTags = null;
            }

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Collect Signal TIDs, model MIDs, tags information in dictionary format
        /// </summary>
        /// <param name="sMSDBPathName">the existing or temperary "ConfigMDBName.mdf" file</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="dicTagNameUTagTypeDeviceDS">a dictionary of tagname-> Tuple(tagname as entered, tagtype, device and datasource None is converted as "") whose TIDs are referenced by Plant Data</param>
        /// <param name="dicPWSigNameTagNameU">a dictionary of pwsignalname -> Tuple(tagname, userenterd)</param>
        /// <param name="dicMWModelNameUSigNameTagNameU">a dictionary of modelname-> (signame->Tuple(tagname, userenterd))</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID whose TIDs are referenced by Plant Data from the database</param>
        /// <returns>error message</returns>
        public static string CollectProjectSigTagInfo(string sMSDBPathName, bool bDetachAfterUse, string sPw, out Dictionary<string, Tuple<string, short, string, string>> dicTagNameUTagTypeDeviceDS, out Dictionary<string, Tuple<string, bool>> dicPWSigNameTagNameU, out Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicMWModelNameUSigNameTagNameU, out Dictionary<string, int> dicAOLTagnameUTID)
        {
            string sMessage = "";
            SqlConnection cn = null;

            dicTagNameUTagTypeDeviceDS = new Dictionary<string, Tuple<string, short, string, string>>();
            dicPWSigNameTagNameU = new Dictionary<string, Tuple<string, bool>>();
            dicMWModelNameUSigNameTagNameU = new Dictionary<string, Dictionary<string, Tuple<string, bool>>>();
            dicAOLTagnameUTID = new Dictionary<string, int>();

            try
            {
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                Dictionary<string, Tuple<string, short, string, string>> dicTagNameUTagTypeDeviceDSOther;
                // A null domain puts every tag into the main dictionary, so the Other dictionary
                // comes back empty and is ignored.
                sMessage = CollectProjectSigTagInfo(cn, null, out dicTagNameUTagTypeDeviceDS, out dicTagNameUTagTypeDeviceDSOther, out dicPWSigNameTagNameU, out dicMWModelNameUSigNameTagNameU, out dicAOLTagnameUTID);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Check for possible signal tag conflicts before publishing the plant data to the Aspen OnLine's databse
        /// The possible conflict include:
        ///   conflicts between plant data signal tag specifications and signal tag specifications in the Aspen OnLine's databse (error)
        ///   conflicts between plant data signal tag specifications and signal tag specifications in the Aspen OnLine's databse not referenced by the model to be updated by the plant data (in which case rename the tag and keep the reference from the plant data)
        /// </summary>
        /// <param name="cn">a connection to the database.</param>
        /// <param name="sMappedModelName">name of the model to be replaced (wiped clean) and re-add in the Aspen On-Line's db.</param>
        /// <param name="hsTIDReferenedByMappedModel">hash set of TIDs referenced by all the models in the model database</param>
        /// <param name="dicAOLTagNameUTagTypeDeviceDS">a dictionary of tagname-> Tuple(tagname as entered, tagtype, device and datasource) for tags in the Tags table referenced by this model, indexed by TID</param>
        /// <param name="dicAOLPWSigNameTagNameU">a dictionary of SigName-TagName-TIDUserEntered for the PW table</param>
        /// <param name="dicAOLMWModelNameUSigNameTagNameU">a dictionary of modelname-> (signame->Tuple(tagname, userenterd)) from the SigTIDs table</param>
        /// <param name="hsSigTagnameUInAOLNotInUse">a hash set of Signal tagnames contained in the AOL project but is no longer referenced by the PW or MW</param>
        /// <param name="lstMessage">a collection of messages about the conflicts.</param>
        /// <param name="bPWSigTagRenamed">bPWSigTagRenamed</param>
        /// <param name="bMWSigTagRenamed">bMWSigTagRenamed</param>
        /// <param name="dicPDReferredTagnameUTID">a dictionary of tagname-> TID whose TIDs are referenced by Plant Data from the database</param>
        /// <returns>error message</returns>
        public static string CheckConflictsBeforePublish(SqlConnection cn, string sMappedModelName, HashSet<int> hsTIDReferenedByMappedModel, Dictionary<string, Tuple<string, short, string, string>> dicAOLTagNameUTagTypeDeviceDS, Dictionary<string, Tuple<string, bool>> dicAOLPWSigNameTagNameU, Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicAOLMWModelNameUSigNameTagNameU, HashSet<string> hsSigTagnameUInAOLNotInUse, out List<string> lstMessage, out bool bPWSigTagRenamed, out bool bMWSigTagRenamed, out Dictionary<string, int> dicPDReferredTagnameUTID)
        {
            string sMessage = "";

            Dictionary<string, Tuple<string, short, string, string>> dicPDTagNameUTagTypeDeviceDS, dicPDTagNameUTagTypeDeviceDSOther;
            Dictionary<string, Tuple<string, bool>> dicPDPWSigNameTagNameU;
            Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicPDMWModelNameUSigNameTagNameU;
            Dictionary<string, Tuple<string, bool>> dicAOLPWSigNameTagNameUUpdated;
            string sModelNameUToPublish, sSigNameUInPD;
            List<string> lstConflicts = new List<string>();
            bool bContainConflicts;
            Dictionary<string, string> dicConflictingPWSigNameU__TagNameU__PD = new Dictionary<string, string>();
            Dictionary<string, string> dicRenamedPWSigName__TagNameU__AOL;
            Dictionary<string, string> dicConflictingMWModelSigNameU__TagNameU__PD = new Dictionary<string, string>();
            Dictionary<string, string> dicRenamedMWModelSigName__TagNameU__AOL;

            //__set the default output
            lstMessage = new List<string>();
            bPWSigTagRenamed = false;
            bMWSigTagRenamed = false;
            dicPDReferredTagnameUTID = new Dictionary<string, int>();

            try
            {
                sModelNameUToPublish = sMappedModelName.ToUpper();

                //__collect tag, pw signal and mw signal information from plant datra (including the TIDs unused by plant data)
                sMessage = CollectProjectSigTagInfo(cn, hsTIDReferenedByMappedModel, out dicPDTagNameUTagTypeDeviceDS, out dicPDTagNameUTagTypeDeviceDSOther, out dicPDPWSigNameTagNameU, out dicPDMWModelNameUSigNameTagNameU, out dicPDReferredTagnameUTID);
                if (sMessage != "") goto errHandle;

                //__expand AOL's PW signal specifications to include all the signals in the signal name hashset
                dicAOLPWSigNameTagNameUUpdated = new Dictionary<string, Tuple<string, bool>>();
                foreach (KeyValuePair<string, Tuple<string, bool>> item in dicAOLPWSigNameTagNameU)
                {
                    sSigNameUInPD = item.Key;
                    // The plant data value is taken whenever its TIDUserEntered flag is set. A
                    // signal present in the target but missing from the plant data makes this
                    // indexer throw KeyNotFoundException.
                    if (dicPDPWSigNameTagNameU[sSigNameUInPD].Item2)
                    {
                        dicAOLPWSigNameTagNameUUpdated.Add(sSigNameUInPD, dicPDPWSigNameTagNameU[sSigNameUInPD]);
                    }
                    else
                    {
                        dicAOLPWSigNameTagNameUUpdated.Add(sSigNameUInPD, item.Value);
                    }
                }

                //__find conflicting PW signals
                foreach (KeyValuePair<string, Tuple<string, bool>> item in dicPDPWSigNameTagNameU)
                {
                    // Only PW signals whose TID was entered by the user take part in the conflict
                    // check. Signals left at default, or with no tag, carry no tag to clash.
                    if (item.Value.Item2 && item.Value.Item1 != "")
                    {
                        // The PW check passes an empty model name, while the MW check below passes
                        // the model being published. A tag the mapped model does not reference is
                        // read from dicPDTagNameUTagTypeDeviceDSOther.
                        Tuple<string, short, string, string> tupTagInfo;
                        if (!dicPDTagNameUTagTypeDeviceDS.TryGetValue(item.Value.Item1, out tupTagInfo)) tupTagInfo = dicPDTagNameUTagTypeDeviceDSOther[item.Value.Item1];
                        sMessage = SignalUtils.CheckConflict(sModelNameUToPublish, item.Key, "", item.Value, tupTagInfo, dicAOLPWSigNameTagNameUUpdated, dicAOLMWModelNameUSigNameTagNameU, ref lstConflicts, out bContainConflicts);
                        if (sMessage != "") goto errHandle;
                        if (bContainConflicts)
                        {
                            dicConflictingPWSigNameU__TagNameU__PD.Add(item.Key, item.Value.Item1);
                        }
                    }
                }

                //__find conflicting MW signals
                foreach (KeyValuePair<string, Tuple<string, bool>> item in dicPDMWModelNameUSigNameTagNameU[sModelNameUToPublish])
                {
                    if (!dicPDTagNameUTagTypeDeviceDS.ContainsKey(item.Value.Item1))
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.DoesNotContainKey, "dicPDTagNameUTagTypeDeviceDS", item.Value.Item1);
                        goto errHandle;
                    }
                    sMessage = SignalUtils.CheckConflict(sModelNameUToPublish, item.Key, sModelNameUToPublish, item.Value, dicPDTagNameUTagTypeDeviceDS[item.Value.Item1], dicAOLPWSigNameTagNameUUpdated, dicAOLMWModelNameUSigNameTagNameU, ref lstConflicts, out bContainConflicts);
                    if (sMessage != "") goto errHandle;
                    if (bContainConflicts)
                    {
                        dicConflictingMWModelSigNameU__TagNameU__PD.Add(item.Key, item.Value.Item1);
                    }
                }

                //__if we have any conflict w.r.t the existing AOL databse, they can't be addressed automatically, in which cases, bail and report back to the call for resolutions
                if (lstConflicts.Count > 0)
                {
                    lstMessage.AddRange(lstConflicts);
                    sMessage = AOLLocalization.Properties.Resources.ThereAreConflictsBetweenSignalTagSpecificationsInPlantDataAndTheExistingAspenOnLineProjecBBB;
                    sMessage = sMessage + "\r\n" + string.Join("\r\n", lstMessage);
                    goto errHandle;
                }

                //__rename any PW and MW tag contained in the PD (including unused) if there is a signal tag conflicts w/ tags not reference by this model
                if (dicConflictingPWSigNameU__TagNameU__PD.Count > 0 || dicConflictingMWModelSigNameU__TagNameU__PD.Count > 0)
                {
                    var arrSqlCommand = new List<string>();

                    //__collect all the existing tag names in AOL
                    var hsTagNameURunningAfterRenaming = new HashSet<string>();
                    foreach (string sTagNameU in dicAOLTagNameUTagTypeDeviceDS.Keys)
                    {
                        if (!hsTagNameURunningAfterRenaming.Contains(sTagNameU))
                            hsTagNameURunningAfterRenaming.Add(sTagNameU);
                    }
                    foreach (string sTagNameU in dicPDTagNameUTagTypeDeviceDS.Keys)
                    {
                        if (!hsTagNameURunningAfterRenaming.Contains(sTagNameU))
                            hsTagNameURunningAfterRenaming.Add(sTagNameU);
                    }
                    foreach (string sTagNameU in dicPDTagNameUTagTypeDeviceDSOther.Keys)
                    {
                        if (!hsTagNameURunningAfterRenaming.Contains(sTagNameU))
                            hsTagNameURunningAfterRenaming.Add(sTagNameU);
                    }

                    //__rename any PW tag contained in the PD (including unused)
                    if (dicConflictingPWSigNameU__TagNameU__PD.Count > 0)
                    {
                        sMessage = SignalUtils.GetNewPWSignalTagNames(hsTagNameURunningAfterRenaming, dicConflictingPWSigNameU__TagNameU__PD, hsSigTagnameUInAOLNotInUse, out dicRenamedPWSigName__TagNameU__AOL);
                        if (sMessage != "") goto errHandle;
                        foreach (KeyValuePair<string, string> item in dicRenamedPWSigName__TagNameU__AOL)
                        {
                            if (!hsTagNameURunningAfterRenaming.Contains(item.Value)) hsTagNameURunningAfterRenaming.Add(item.Value);
                            // The rename is done in SQL on the Tags table behind this connection,
                            // matching on the old tag name. The new name is added to the running
                            // set first so later picks avoid it.
                            arrSqlCommand.Add("UPDATE Tags SET TagName='" + EscapeSqlText(item.Value) + "' WHERE TagName='" + EscapeSqlText(dicConflictingPWSigNameU__TagNameU__PD[item.Key]) + "'");
                        }
                        bPWSigTagRenamed = true;
                    }

                    //__rename any MW tag contained in the PD (including unused)
                    if (dicConflictingMWModelSigNameU__TagNameU__PD.Count > 0)
                    {
                        sMessage = SignalUtils.GetNewMWSignalTagNames(hsTagNameURunningAfterRenaming, dicConflictingMWModelSigNameU__TagNameU__PD, hsSigTagnameUInAOLNotInUse, out dicRenamedMWModelSigName__TagNameU__AOL);
                        if (sMessage != "") goto errHandle;
                        foreach (KeyValuePair<string, string> item in dicRenamedMWModelSigName__TagNameU__AOL)
                        {
                            arrSqlCommand.Add("UPDATE Tags SET TagName='" + EscapeSqlText(item.Value) + "' WHERE TagName='" + EscapeSqlText(dicConflictingMWModelSigNameU__TagNameU__PD[item.Key]) + "'");
                        }
                        bMWSigTagRenamed = true;
                    }

                    if (arrSqlCommand.Count > 0)
                    {
                        // The PW and MW renames go out together in one call, and only after all
                        // the new names have been chosen.
                        sMessage = SQLDBUtils.ExecuteCommands(cn, arrSqlCommand.ToArray());
                        if (sMessage.Length > 0) goto errHandle;
                    }
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Delete a model in the Aspen's on-line configuration database (AOLPublishConfig.mdf)
        /// </summary>
        /// <param name="sConfigMDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="sModelName">name of the model to be deleted</param>
        /// <returns>error message</returns>
        public static string DeleteAModel(string sConfigMDBPathName, bool bDetachAfterUse, string sPw, string sModelName)
        {
            string sMessage = "";
            SqlConnection cn = null;

            try
            {
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sConfigMDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                sMessage = DeleteAModel(cn, sModelName);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// aDelete a model from the ModeliD table in an Aspen on line configuration databse (AOLPublishConfig.mdf)
        /// </summary>
        /// <param name="cn">connection to the database</param>
        /// <param name="sModelName">name of the model to be deleted</param>
        /// <returns>error message</returns>
        public static string DeleteAModel(SqlConnection cn, string sModelName)
        {
            string sMessage = "";

            try
            {
                int iMID;

                //__get the MID of the model
                sMessage = SQLDBUtils.GetMIDByModelName(cn, sModelName, out iMID);
                if (sMessage != "") goto errHandle;
                // A model that is not found is not an error: the method returns an empty message
                // and changes nothing.
                if (iMID == 0) goto errHandle;

                //__reset the historian to the MSMSTemplate database as we are about to delete a record in the Models table
                List<string> arrSqlStatements = new List<string>();
                // Setup.EOModel is reset before the Models row is deleted, so it never points at a
                // missing MID.
                arrSqlStatements.Add("UPDATE Setup SET EOModel=0 WHERE EOModel=" + iMID.ToString());
                sMessage = SQLDBUtils.ExecuteCommands(cn, arrSqlStatements.ToArray());
                if (sMessage.Length > 0) goto errHandle;

                //__delete the record from the Models table for the given model name
                string sMID = iMID.ToString();
                arrSqlStatements.Clear();
                arrSqlStatements.Add("DELETE FROM Models WHERE MID=" + sMID);
                sMessage = SQLDBUtils.ExecuteCommands(cn, arrSqlStatements.ToArray());
                if (sMessage.Length > 0) goto errHandle;

                //__confirm that the model id has actually been removed
                string sSql = "SELECT COUNT(*) As MyCount FROM Models WHERE MID=" + sMID;
                // An empty change statement makes ChangeAndConfirm only check the count, which
                // must now be zero.
                sMessage = SQLDBUtils.ChangeAndConfirm(cn, "", sSql, 0);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Retrieve rsUnitsTypes and rsUnits objects from the UOM database
        /// </summary>
        /// <param name="sConfigMDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="rsUnitsTypes">rsUnitsTypes object retrieved from the UOM database</param>
        /// <param name="rsUnits">rsUnits object retrieved from the UOM database</param>
        /// <returns>error message</returns>
        public static string GetCustomUOMRSs(string sConfigMDBPathName, bool bDetachAfterUse, string sPw, out DataTable rsUnitsTypes, out DataTable rsUnits)
        {
            string sMessage = "";
            SqlConnection cn = null;

            rsUnitsTypes = null;
            rsUnits = null;
            try
            {
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sConfigMDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                sMessage = GetCustomUOMRSs(cn, out rsUnitsTypes, out rsUnits);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Retrieve rsUnitsTypes and rsUnits objects from the UOM database
        /// </summary>
        /// <param name="cn">a connection to the UOM database</param>
        /// <param name="rsUnitsTypes">rsUnitsTypes object retrieved from the UOM database</param>
        /// <param name="rsUnits">rsUnits object retrieved from the UOM database</param>
        /// <returns>error message</returns>
        public static string GetCustomUOMRSs(SqlConnection cn, out DataTable rsUnitsTypes, out DataTable rsUnits)
        {
            string sMessage = "";
            rsUnitsTypes = null;
            rsUnits = null;
            try
            {

                // Only rows whose Removable flag is set are read. AddCustomUnitType and
                // AddCustomUnit insert with Removable=1.
                string sSql = "SELECT * FROM UnitsTypes WHERE NOT Removable=0 ORDER BY Name";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsUnitsTypes);
                if (sMessage != "") goto errHandle;

                // The join brings in columns from both tables, which the merge reads with
                // table-prefixed names such as "Units.Name".
                sSql = "SELECT * FROM Units INNER JOIN UnitsTypes ON Units.TypeID=ID WHERE NOT Units.Removable=0 ORDER BY UnitsTypes.Name, Units.Name";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsUnits);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the recordset objects to be used for generating a new .mst file based on an existing or temperary "ConfigMDBName.mdf"
        /// </summary>
        /// <param name="sConfigMDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="rsUnitsTypes">rsUnitsTypes object retrieved from the UOM database</param>
        /// <param name="rsUnits">rsUnits object retrieved from the UOM database</param>
        /// <returns>error message</returns>
        public static string MergeCustomUOMRSs(string sConfigMDBPathName, bool bDetachAfterUse, string sPw, DataTable rsUnitsTypes, DataTable rsUnits)
        {
            string sMessage = "";
            SqlConnection cn = null;

            try
            {
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sConfigMDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                sMessage = MergeCustomUOMRSs(cn, rsUnitsTypes, rsUnits);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the recordset objects to be used for generating a new .mst file based on an existing or temperary "ConfigMDBName.mdf"
        /// </summary>
        /// <param name="cn">a conneciton to the Aspen On Line database</param>
        /// <param name="rsUnitsTypes">rsUnitsTypes object retrieved from the UOM database</param>
        /// <param name="rsUnits">rsUnits object retrieved from the UOM database</param>
        /// <returns>error messages</returns>
        public static string MergeCustomUOMRSs(SqlConnection cn, DataTable rsUnitsTypes, DataTable rsUnits)
        {
            string sMessage = "";

            string sSql;
            DataTable rs = null;

            string sUnitTypeName, sUnitTypeNameU;
            int iUTID;
            string sUTID;
            string sUnitName;
            string sUID;
            string sUnitNameInHYSYS, sUnitNameInACM, sUnitNameInEDR;

            Dictionary<string, string> dicCustomUnitTypeNameUID = new Dictionary<string, string>();

            try
            {
                //__merge the custom unit types
                sMessage = MergeCustomUnitTypes(cn, rsUnitsTypes, dicCustomUnitTypeNameUID);
                if (sMessage != "") goto errHandle;

                //__merge the custom units 
                foreach (DataRow dr in rsUnits.Rows)
                {
                    sUnitTypeName = dr["UnitsTypes.Name"].ToString();
                    sUnitTypeNameU = sUnitTypeName.ToUpper();
                    // The unit's type is not among the custom types passed in, so it must already
                    // exist in the target, and GetIDByName reports an error if it does not.
                    if (!dicCustomUnitTypeNameUID.ContainsKey(sUnitTypeNameU))
                    {
                        sMessage = GetIDByName(cn, "UnitsTypes", "Name", "ID", sUnitTypeName, out iUTID);
                        if (sMessage != "") goto errHandle;
                        dicCustomUnitTypeNameUID.Add(sUnitTypeNameU, iUTID.ToString());
                    }

                    sUTID = dicCustomUnitTypeNameUID[sUnitTypeNameU];

                    sUnitName = dr["Units.Name"].ToString();
                    sSql = "SELECT Name, UID FROM Units WHERE Name='" + EscapeSqlText(sUnitName) + "' AND TypeID=" + sUTID;
                    sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rs);
                    if (sMessage != "") goto errHandle;
                    // More than one unit with the same name under one type is treated as an error,
                    // not merged.
                    if (rs.Rows.Count > 1)
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.ExpectedOneOrZeroNumberOfRowsForUnitOfUnitTypeWhileThereAreRows, sUnitName, sUnitTypeName, rs.Rows.Count.ToString());
                        goto errHandle;
                    }

                    //__add the unit if it doesn't exist yet
                    if (rs.Rows.Count == 0)
                    {
                        sMessage = AddCustomUnit(cn, sUnitName, sUTID);
                        if (sMessage != "") goto errHandle;
                    }

                    rs.Clear();
                    rs.Dispose();
                    rs = null;

                    // iUTID is reused here to hold the unit's UID, not a type ID.
                    sMessage = GetUIDByName(cn, sUnitName, sUTID, out iUTID);
                    if (sMessage != "") goto errHandle;

                    sUID = iUTID.ToString();

                    string sUnitUsedInAPlus = (bool)dr["Units.UsedInAPlus"] ? "1" : "0";
                    double dFactor = (double)dr["Factor"];
                    string sFactorUserEntered = (bool)dr["FactorUserEntered"] ? "1" : "0";
                    double dOffset = (double)dr["Offset"];
                    string sOffsetUserEntered = (bool)dr["OffsetUserEntered"] ? "1" : "0";
                    string sIsBaseUnits = (bool)dr["IsBaseUnits"] ? "1" : "0";
                    if (dr["Units.NameInHYSYS"] == DBNull.Value)
                        sUnitNameInHYSYS = "";
                    else
                        sUnitNameInHYSYS = dr["Units.NameInHYSYS"].ToString();
                    if (dr["Units.NameInACM"] == DBNull.Value)
                        sUnitNameInACM = "";
                    else
                        sUnitNameInACM = dr["Units.NameInACM"].ToString();
                    if (dr["Units.NameInEDR"] == DBNull.Value)
                        sUnitNameInEDR = "";
                    else
                        sUnitNameInEDR = dr["Units.NameInEDR"].ToString();

                    // Factor and Offset are written with invariant-culture ToString. Only UID and
                    // TypeID select the row.
                    sSql = "UPDATE Units SET Factor=" + dFactor.ToString(CultureInfo.InvariantCulture) + ", FactorUserEntered=" + sFactorUserEntered + ", Offset=" + dOffset.ToString(CultureInfo.InvariantCulture) + ", OffsetUserEntered=" + sOffsetUserEntered + ", IsBaseUnits=" + sIsBaseUnits + ", UsedInAPlus=" + sUnitUsedInAPlus + ", NameInHYSYS='" + EscapeSqlText(sUnitNameInHYSYS) + "', NameInACM='" + EscapeSqlText(sUnitNameInACM) + "', NameInEDR='" + EscapeSqlText(sUnitNameInEDR) + "' WHERE UID=" + sUID + " AND TypeID=" + sUTID;
                    sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                    if (sMessage != "") goto errHandle;
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the custom unit types in the custom UOM database into the Aspen On Line database
        /// </summary>
        /// <param name="cn">a conneciton to the Aspen On Line database</param>
        /// <param name="rsUnitsTypes">rsUnitsTypes object retrieved from the UOM database</param>
        /// <param name="dicCustomUnitTypeNameUID">a dictionary of custom unit name-> its UID from the Aspen On Line database</param>
        /// <returns>error message</returns>
        public static string MergeCustomUnitTypes(SqlConnection cn, DataTable rsUnitsTypes, Dictionary<string, string> dicCustomUnitTypeNameUID)
        {
            string sMessage = "";

            string sSql;
            DataTable rs = null;

            try
            {
                string sUnitTypeName, sUnitTypeNameU;
                int iUTID;
                string sUTID;
                string sUnitNameInHYSYS, sUnitNameInACM, sUnitNameInEDR;
                foreach (DataRow dr in rsUnitsTypes.Rows)
                {
                    //__add the custom unit type to the database if it doesn't exist
                    sUnitTypeName = dr["Name"].ToString();

                    sSql = "SELECT Name, ID FROM UnitsTypes WHERE Name='" + EscapeSqlText(sUnitTypeName) + "'";
                    sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rs);
                    if (sMessage != "") goto errHandle;
                    // A unit type name may match zero rows, in which case it is added, or one row,
                    // in which case it is updated. More than one is an error.
                    if (rs.Rows.Count > 1)
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.ExpectedOneOrZeroNumberOfRowsForUnitTypeNameWhileThereAreRows, sUnitTypeName, rs.Rows.Count.ToString());
                        goto errHandle;
                    }
                    if (rs.Rows.Count == 0)
                    {
                        //__add the unit type if it doesn't exist yet
                        sMessage = AddCustomUnitType(cn, sUnitTypeName);
                        if (sMessage != "") goto errHandle;
                    }

                    rs.Clear();
                    rs.Dispose();
                    rs = null;

                    //__for every custom unit type, update the custom unit type table with new information

                    //__collect information about the custom unit type
                    sUnitTypeNameU = sUnitTypeName.ToUpper();
                    // The same type name twice in the input is an error, not a silent overwrite.
                    if (dicCustomUnitTypeNameUID.ContainsKey(sUnitTypeNameU))
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.CustomUnitTypeAppearsMoreThanOnce, sUnitTypeName);
                        goto errHandle;
                    }

                    sMessage = GetIDByName(cn, "UnitsTypes", "Name", "ID", sUnitTypeName, out iUTID);
                    if (sMessage != "") goto errHandle;

                    sUTID = iUTID.ToString();
                    dicCustomUnitTypeNameUID.Add(sUnitTypeNameU, sUTID);

                    if (dr["NameInHYSYS"] == DBNull.Value)
                        sUnitNameInHYSYS = "";
                    else
                        sUnitNameInHYSYS = dr["NameInHYSYS"].ToString();
                    if (dr["NameInACM"] == DBNull.Value)
                        sUnitNameInACM = "";
                    else
                        sUnitNameInACM = dr["NameInACM"].ToString();
                    if (dr["NameInEDR"] == DBNull.Value)
                        sUnitNameInEDR = "";
                    else
                        sUnitNameInEDR = dr["NameInEDR"].ToString();
                    sSql = "UPDATE UnitsTypes SET UsedInAPlus=" + ((bool)dr["UsedInAPlus"]?"1":"0") + ", NameInHYSYS='" + EscapeSqlText(sUnitNameInHYSYS) + "', NameInACM='" + EscapeSqlText(sUnitNameInACM) + "', NameInEDR='" + EscapeSqlText(sUnitNameInEDR) + "' WHERE ID=" + sUTID;
                    sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                    if (sMessage != "") goto errHandle;
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Add a new Custom Unit Type
        /// </summary>
        /// <param name="cn">a connection to an AOL database</param>
        /// <param name="sName">unit type name</param>
        /// <returns>error message</returns>
        public static string AddCustomUnitType(SqlConnection cn, string sName)
        {
            string sMessage = "";

            try
            {
                string sSql, sSqlConfirm;

                // Adding attributs Removable="1" to allow the unit to be revoked
                sSql = "INSERT INTO UnitsTypes (Name, NameUserEntered, UnitsType, UnitsTypeUserEntered, Removable) Values('" + EscapeSqlText(sName) + "', 1, '" + EscapeSqlText(sName) + "', 1, 1)";
                sSqlConfirm = "SELECT COUNT(*) As MyCount FROM UnitsTypes WHERE Name='" + EscapeSqlText(sName) + "'";
                // The count must be exactly 1 after the insert, so a name that already exists
                // fails here.
                sMessage = SQLDBUtils.ChangeAndConfirm(cn, sSql, sSqlConfirm, 1);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Get the value of a primary key field for a record by its name
        /// </summary>
        /// <param name="cn">connection to the database</param>
        /// <param name="sTableName">table name</param>
        /// <param name="sNameFieldName">name field name</param>
        /// <param name="sIDFieldName">id field name</param>
        /// <param name="sNameValue">name of the name field value</param>
        /// <param name="iID">a primary key field value for this record</param>
        /// <returns>error message</returns>
        public static string GetIDByName(SqlConnection cn, string sTableName, string sNameFieldName, string sIDFieldName, string sNameValue, out int iID)
        {
            string sMessage = "";
            string sSql;
            DataTable rs = null;

            //__set the default output
            iID = 0;
            try
            {
                // The table and column names are joined in as they are, and only the value is
                // escaped, so callers must pass fixed identifiers.
                sSql = "SELECT " + sIDFieldName + " FROM " + sTableName + " WHERE " + sNameFieldName + "='" + EscapeSqlText(sNameValue) + "'";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rs);
                if (sMessage != "") goto errHandle;

                // Exactly one match is required. Zero or several rows return an error that
                // includes the SQL.
                if (rs.Rows.Count != 1)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, rs.Rows.Count.ToString());
                    sMessage = sMessage + "\r\nSQL: " + sSql;
                    goto errHandle;
                }

                // The ID column must be a 32-bit int, or the cast throws.
                iID = (int)rs.Rows[0][sIDFieldName];
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Add a new Unit
        /// </summary>
        /// <param name="cn">connection to the database</param>
        /// <param name="sName">unit name</param>
        /// <param name="sUTID">unit type ID the unit is be based on</param>
        /// <returns>error message</returns>
        public static string AddCustomUnit(SqlConnection cn, string sName, string sUTID)
        {
            string sMessage = "";

            try
            {
                string sSql, sSqlConfirm;

                // Adding attribute Removable="1" to allow the unit to be revoked
                sSql = "INSERT INTO Units (Name, NameUserEntered, TypeID, Removable) Values('" + EscapeSqlText(sName) + "', 1, " + sUTID + ", 1)";
                // The count is per name within one type, so the same unit name under another type
                // does not affect it.
                sSqlConfirm = "SELECT COUNT(*) As MyCount FROM Units WHERE Name='" + EscapeSqlText(sName) + "' AND TypeID=" + sUTID;
                sMessage = SQLDBUtils.ChangeAndConfirm(cn, sSql, sSqlConfirm, 1);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Get the unit ID by an unit name from an SQL connection
        /// </summary>
        /// <param name="cn">connection to the database</param>
        /// <param name="sName">unit name</param>
        /// <param name="sUTID">unit type ID the unit is be based on</param>
        /// <param name="iUID">returned unit ID</param>
        /// <returns>error message</returns>
        public static string GetUIDByName(SqlConnection cn, string sName, string sUTID, out int iUID)
        {
            string sMessage = "";
            string sSql;
            DataTable rs = null;

            //__set the default output
            iUID = 0;
            try
            {
                sSql = "SELECT UID FROM Units WHERE Name='" + EscapeSqlText(sName) + "' AND TypeID=" + sUTID;
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rs);
                if (sMessage != "") goto errHandle;
                // Exactly one matching unit is required.
                if (rs.Rows.Count != 1)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, rs.Rows.Count.ToString());
                    sMessage = sMessage + "\r\nSQL: " + sSql;
                    goto errHandle;
                }

                iUID = (int)rs.Rows[0]["UID"];
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Update the Tags.txt .dmp file to ignore records that reference Tag Names unused or not referenced by this plant data (since the tags are the same as those in the AOL database we can ignore, and this will make importing the file 100 times faster as well)
        /// </summary>
        /// <param name="sFilecontentIn">input file content of the Tags.txt .dmp file</param>
        /// <param name="dicPDReferredTagnameUTID">a dictionary of PD referenced tagname-> TID</param>
        /// <param name="sFilecontentOut">output file content of the Tags.txt .dmp file</param>
        /// <param name="hsTagNameUToIgnore">a hashset of tagnames in the PD that are as entered whose TIDs are unreferenced by the PD</param>
        /// <returns>error message</returns>
        public static string UpdateTagsTxt(string sFilecontentIn, Dictionary<string, int> dicPDReferredTagnameUTID, out string sFilecontentOut, out HashSet<string> hsTagNameUToIgnore)
        {
            string sMessage = "";
            string sDelimiter = AOLConstants.StringSemicolon;
            char cDelimiter;
            char[] charsDelimiter;
            string[] arrFlds;
            string sFld;
            string[] arrLines;
            // The dump file has three header lines before the field-name line. Lines 0 to 3 are
            // copied unchanged and data starts at line 4.
            int iTagNameCol = 3;
            string sLine;
            string sLineEscaped;
            string sTagName, sTagNameU;
            List<string> lstLines;
            int iTagNameColumn;
            string sSemicolunRepacement = AOLConstants.SemicolonReplacementEx;


            //__set the default output
            sFilecontentOut = "";
            hsTagNameUToIgnore = new HashSet<string>();


            try
            {
                charsDelimiter = sDelimiter.ToCharArray();
                cDelimiter = charsDelimiter[0];



                //__figure out which line contains titles for fields
                arrLines = sFilecontentIn.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None );

                //__determine which column contains TagName
                sLine = arrLines[iTagNameCol];
                arrFlds = sLine.Split(charsDelimiter);
                iTagNameColumn = -1;
                for (int i = 0; i < arrFlds.Length; i++)
                {
                    sFld = arrFlds[i];
                    sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFld);
                    if (sMessage != "") goto errHandle;

                    // The first column whose unquoted name equals TagName, ignoring case, is used.
                    if (iTagNameColumn < 0 && sFld.Equals("TagName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTagNameColumn = i;
                        break;
                    }
                }
                if (iTagNameColumn < 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.FieldNotFound, "TagName");
                    goto errHandle;
                }

                //__parse out every lines based on column delems and compare with TID records using the TagName column, if they match, output this record, otherwise ignore it
                lstLines = new List<string>();
                for (int i = 0; i <= iTagNameCol; i++)
                {
                    lstLines.Add(arrLines[i]);
                }
                for (int i = iTagNameCol + 1; i < arrLines.Length; i++)
                {
                    sLine = arrLines[i];

                    // Blank and whitespace-only lines are dropped, so the output has no empty
                    // trailing line.
                    if (!string.IsNullOrWhiteSpace(sLine))
                    {
                        // Delimiters inside quoted values are replaced first so that Split keeps
                        // the fields aligned. Example: "a;b";x would otherwise split into three
                        // fields.
                        sMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, cDelimiter, sSemicolunRepacement, out sLineEscaped);
                        if (sMessage.Length > 0) goto errHandle;

                        arrFlds = sLineEscaped.Split(charsDelimiter);
                        sFld = arrFlds[iTagNameColumn];
                        sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFld);
                        if (sMessage != "") goto errHandle;

                        sTagName = sFld;
                        sTagNameU = sTagName.ToUpper();
                        // Rows for tags the plant data does not reference are dropped and their
                        // names gathered in hsTagNameUToIgnore. The original line is kept, not the
                        // escaped one.
                        if (!dicPDReferredTagnameUTID.ContainsKey(sTagNameU))
                        {
                            if (!hsTagNameUToIgnore.Contains(sTagNameU))
                            {
                                hsTagNameUToIgnore.Add(sTagNameU);
                            }
                        }
                        else
                        {
                            lstLines.Add(arrLines[i]);
                        }
                    }
                }

                // Lines are joined with CRLF whatever newline the input used.
                sFilecontentOut = string.Join("\r\n", lstLines);
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Get Setup Models recordset objects from an SQL connection
        /// </summary>
        /// <param name="cn">conneciton to the database</param>
        /// <param name="iMID">MID to the model to be retrieved</param>
        /// <param name="rsSetup">returned Setup recordset object</param>
        /// <param name="rsModels">returned Models recordset object</param>
        /// <returns>error message</returns>
        public static string GetSetupModelsRSs(SqlConnection cn, int iMID, out DataTable rsSetup, out DataTable rsModels)
        {
            string sMessage = "";

            //__set the default output
            rsSetup = null;
            rsModels = null;

            try
            {
                string sSql;

                sSql = "SELECT * FROM Setup";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsSetup);
                if (sMessage != "") goto errHandle;
                // Setup must hold exactly one row, and the model must exist exactly once.
                if (rsSetup.Rows.Count != 1)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, rsSetup.Rows.Count.ToString());
                    sMessage = sMessage + "\r\nSQL: " + sSql;
                    goto errHandle;
                }

                sSql = "SELECT * FROM Models WHERE MID=" + iMID.ToString();
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsModels);
                if (sMessage != "") goto errHandle;
                if (rsModels.Rows.Count != 1)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.IncorrectNumberOfRowsReturnedThereShouldExactlyOneRow, rsModels.Rows.Count.ToString());
                    sMessage = sMessage + "\r\nSQL: " + sSql;
                    goto errHandle;
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the Setup and Models recodset objects from the plant data database into the Aspen On Line database
        /// </summary>
        /// <param name="sConfigMDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <param name="dicPDReferredTIDTagnameU">a dictionary of TID->tagname for tags only referenced by the model in plant data</param>
        /// <param name="rsSetup">the Setup recordset object from the database of plant data</param>
        /// <param name="rsrsModelsUnits">the Models recordset object from the database of plant data</param>
        /// <param name="iMIDInAOL">the MID of the model recorded by the Aspen OnLine</param>
        /// <returns>error message</returns>
        public static string MergeSetupModelsRSs(string sConfigMDBPathName, bool bDetachAfterUse, string sPw, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSetup, DataTable rsrsModelsUnits, out int iMIDInAOL)
        {
            string sMessage = "";
            SqlConnection cn = null;

            //__set the default output
            iMIDInAOL = 0;

            try
            {
                //__open a new SQL connection
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sConfigMDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                string sProjectTopDir = System.IO.Path.GetDirectoryName(sConfigMDBPathName);

                sMessage = MergeSetupModelsRSs(cn, sProjectTopDir, dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsSetup, rsrsModelsUnits, out iMIDInAOL);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the Setup and Models recodset objects from the plant data database into the Aspen On Line database
        /// </summary>
        /// <param name="cn">the connection to the Aspen On Line database</param>
        /// <param name="sProjectTopDir">the project top directory containing the folder that contains this .mst file, fir example, the MSMSTemplate folder for a "AspenOnLineProject.app" folder created by the Aspen's OnLine Configuration Utility</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <param name="dicPDReferredTIDTagnameU">a dictionary of TID->tagname for tags only referenced by the model in plant data</param>
        /// <param name="rsSetup">the Setup recordset object from the database of plant data</param>
        /// <param name="rsModels">the Models recordset object from the database of plant data</param>
        /// <param name="iMIDInAOL">the MID of the model recorded by the Aspen OnLine</param>
        /// <returns>error messages</returns>
        public static string MergeSetupModelsRSs(SqlConnection cn, string sProjectTopDir, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSetup, DataTable rsModels, out int iMIDInAOL)
        {
            string sMessage = "";

            string sSql, sSqlConfirm;
            DataTable rs = null;

            iMIDInAOL = 0;

            try
            {
                //__assume that the EOModel MID in the Setup table always reference the MID of the model in Models table avoids the complexity in publish and saving as a new model
                DataRow drModel = rsModels.Rows[0];
                DataRow drSetup = rsSetup.Rows[0];

                int iMIDInPD = (int)drModel["MID"];
                string sModelName = drModel["ModelName"].ToString();
                int iEOModelInPD = (int)drSetup["EOModel"];

                //__add a new model into AOL's Models table
                sSql = "INSERT INTO Models (ModelName, ModelNameUserEntered) VALUES ('" + EscapeSqlText(sModelName) + "', 1)";
                sSqlConfirm = "SELECT COUNT(*) As MyCount FROM Models WHERE ModelName='" + EscapeSqlText(sModelName) + "'";
                sMessage = SQLDBUtils.ChangeAndConfirm(cn, sSql, sSqlConfirm, 1);
                if (sMessage != "") goto errHandle;

                //__get the MID of the newly added model
                sMessage = GetIDByName(cn, "Models", "ModelName", "MID", sModelName, out iMIDInAOL);
                if (sMessage != "") goto errHandle;


                //__for every table field in the Setup table and the Models table for the given model ID,
                //__  ,except for the fields to ignore

                //__for the Setup table:
                //__fields to ignore when processing the setup table
                HashSet<string> hsSetupColNameUToIgnore = new HashSet<string>();
                hsSetupColNameUToIgnore.Add("ProjectName".ToUpper());
                hsSetupColNameUToIgnore.Add("Version".ToUpper());
                hsSetupColNameUToIgnore.Add("Description".ToUpper());
                hsSetupColNameUToIgnore.Add("AmbientPressure".ToUpper());
                hsSetupColNameUToIgnore.Add("FTPassword".ToUpper());
                hsSetupColNameUToIgnore.Add("UpdateInterval".ToUpper());
                hsSetupColNameUToIgnore.Add("EOModel".ToUpper());
                hsSetupColNameUToIgnore.Add("URLforWSDLFile".ToUpper());
                hsSetupColNameUToIgnore.Add("Miscellaneous".ToUpper());

                //__process every field in the Setup table
                AOLTableInfo aolTableInfo = AOLSystemHelper.dicAOLTableInfo["SETUP"];
                List<string> lstSqlArgumentName = new List<string>();
                List<string> lstSqlArgumentValue = new List<string>();
                string sValue;
                // Fields are taken from the table metadata, not from the DataTable, so a metadata
                // field missing from the row throws.
                foreach (AOLFieldInfo afi in aolTableInfo.dicAOLFieldInfo.Values)
                {
                    string sAttributeName = afi.AttributeName;
                    string sAUAttributeName = sAttributeName.ToUpper();
                    if (!hsSetupColNameUToIgnore.Contains(sAUAttributeName))
                    {
                        string sAUserEntered = sAttributeName + "UserEntered";
                        // A Setup field whose UserEntered flag is false is left out entirely, so
                        // the target keeps its own value. A true flag writes the flag as 1
                        // together with the value.
                        if (afi.HasUserEnteredFlag)
                        {
                            if ((bool)drSetup[sAUserEntered])
                            {
                                lstSqlArgumentName.Add(sAUserEntered);
                                lstSqlArgumentValue.Add("1");
                            }
                            else continue;
                        }

                        short iAOLDataType = afi.DataTypeID;

                        lstSqlArgumentName.Add(sAttributeName);
                        sMessage = GetFieldValueForSQL(drSetup, sAttributeName, iAOLDataType, out sValue);
                        if (sMessage != "") goto errHandle;
                        lstSqlArgumentValue.Add(sValue);
                    }
                }
                List<string> lstWhereClause = new List<string>();
                // When every Setup field is skipped, no UPDATE is issued.
                if(lstSqlArgumentValue.Count > 0)
                {
                    for (int i = 0; i < lstSqlArgumentName.Count; i++)
                    {
                        lstWhereClause.Add(lstSqlArgumentName[i] + "=" + lstSqlArgumentValue[i]);
                    }
                    sSql = "UPDATE Setup SET " + string.Join(", ", lstWhereClause);
                    sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                    if (sMessage != "") goto errHandle;
                }

                //__finally set up the default model
                if(iEOModelInPD == iMIDInPD)
                {
                    // This UPDATE has no WHERE clause. The Setup table is expected to hold a
                    // single row, as GetSetupModelsRSs checks on the plant data side.
                    sSql = "UPDATE Setup SET EOModel=" + iMIDInAOL.ToString();
                    sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                    if (sMessage != "") goto errHandle;
                }

                //__for the Models table:
                //__field names with Link
                var hsModelsFldWLnkNameU = new HashSet<string>();
                // Empty entries in the link-field list are skipped.
                foreach (string s in AOLConstants.garrMTLinkFldName)
                {
                    if (!string.IsNullOrEmpty(s)) hsModelsFldWLnkNameU.Add(s.ToUpper());
                }

                //__fields to ignore when processing the models table
                HashSet<string> hsMdlsColNameUToIgnore = new HashSet<string>();
                hsMdlsColNameUToIgnore.Add("ModelPath".ToUpper());
                hsMdlsColNameUToIgnore.Add("OnLinePath".ToUpper());
                hsMdlsColNameUToIgnore.Add("HistoryRoot".ToUpper());
                hsMdlsColNameUToIgnore.Add("MID".ToUpper());

                //__process every field in the Models table
                aolTableInfo = AOLSystemHelper.dicAOLTableInfo["MODELS"];

                lstSqlArgumentName.Clear();
                lstSqlArgumentValue.Clear();
                foreach (AOLFieldInfo afi in aolTableInfo.dicAOLFieldInfo.Values)
                {
                    string sAttributeName = afi.AttributeName;
                    string sAUAttributeName = sAttributeName.ToUpper();
                    if (!hsMdlsColNameUToIgnore.Contains(sAUAttributeName))
                    {
                        string sAUserEntered = sAttributeName + "UserEntered";
                        // Unlike Setup, every Models UserEntered flag is copied as 1 or 0, and the
                        // value is written whatever the flag.
                        if (afi.HasUserEnteredFlag)
                        {
                            bool bUserEntered = (bool)drModel[sAUserEntered];
                            lstSqlArgumentName.Add(sAUserEntered);
                            lstSqlArgumentValue.Add(bUserEntered?"1":"0");
                        }

                        short iAOLDataType = afi.DataTypeID;

                        lstSqlArgumentName.Add(sAttributeName);
                        if (hsModelsFldWLnkNameU.Contains(sAUAttributeName))
                        {
                            //__for a field only has a Link attribute, get the TID from the Models table of the PD, find the corresponding tag name, then get AOL's TID for the tag name
                            int TID_InPD = (int)drModel[sAttributeName];
                            int TID_InAOL;
                            if (TID_InPD == 0)
                                TID_InAOL = 0;
                            else
                            {
                                string sTagName = dicPDReferredTIDTagnameU[TID_InPD];
                                TID_InAOL = dicAOLTagnameUTID[sTagName];
                            }
                            sValue = TID_InAOL.ToString();
                        }
                        else
                        {
                            sMessage = GetFieldValueForSQL(drModel, sAttributeName, iAOLDataType, out sValue);
                            if (sMessage != "") goto errHandle;
                        }
                        lstSqlArgumentValue.Add(sValue);
                    }
                }
                lstWhereClause.Clear();
                if (lstSqlArgumentValue.Count > 0)
                {
                    for (int i = 0; i < lstSqlArgumentName.Count; i++)
                    {
                        lstWhereClause.Add(lstSqlArgumentName[i] + "=" + lstSqlArgumentValue[i]);
                    }
                    // Despite its name, lstWhereClause holds the SET assignments.
                    sSql = "UPDATE Models SET " + string.Join(", ", lstWhereClause) + " WHERE MID=" + iMIDInAOL.ToString();
                    sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                    if (sMessage != "") goto errHandle;
                }

                //__save the model top dir to the Models table of AOL
                string sModelPath = System.IO.Path.Combine(sProjectTopDir, "OffLine");
                string sOnLinePath = System.IO.Path.Combine(sProjectTopDir, "OnLine");
                string sHistDir = System.IO.Path.Combine(sProjectTopDir, "Hist");
                // The N prefix makes these Unicode literals, so non-ASCII characters in the paths
                // survive.
                sSql = "UPDATE Models SET ModelPath = N'" + EscapeSqlText(sModelPath) + "', OnLinePath = N'" + EscapeSqlText(sOnLinePath) + "', HistoryRoot = N'" + EscapeSqlText(sHistDir) + "' WHERE MID=" + iMIDInAOL.ToString();
                sMessage = SQLDBUtils.ExecuteNonQuery(cn, sSql);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Retrieve tag information from an Aspen On Line database 
        /// </summary>
        /// <param name="sMSDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <returns>error message</returns>
        public static string RetrieveTagInfo(string sMSDBPathName, bool bDetachAfterUse, string sPw, out Dictionary<string, int> dicAOLTagnameUTID)
        {
            string sMessage = "";
            SqlConnection cn = null;

            //__set the default output
            dicAOLTagnameUTID = new Dictionary<string, int>();

            try
            {
                //__open a new SQL connection 
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sMSDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                sMessage = RetrieveTagInfo(cn, out dicAOLTagnameUTID);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }


        /// <summary>
        /// Retrieve tag information from database
        /// </summary>
        /// <param name="cn">a connection to an Aspen On Line database</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <returns>error message</returns>
        public static string RetrieveTagInfo(SqlConnection cn, out Dictionary<string, int> dicAOLTagnameUTID)
        {
            string sMessage = "";

            string sSql;
            DataTable rs = null;

            //__set the default output
            dicAOLTagnameUTID = new Dictionary<string, int>();

            try
            {
                //__build the dictionary that maps tag name to TID from the Tags table
                sSql = "SELECT TID, TagName FROM Tags ORDER BY TagName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rs);
                if (sMessage != "") goto errHandle;

                string sTagNameU;
                int iTID;
                foreach (DataRow dr in rs.Rows)
                {
                    sTagNameU = dr["TagName"].ToString().ToUpper();
                    iTID = (int)dr["TID"];

                    dicAOLTagnameUTID.Add(sTagNameU, iTID);
                }

            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Retrieve the value of a field from a DataRow object for SQL
        /// </summary>
        /// <param name="dr">a DataRow object</param>
        /// <param name="sFieldName">name of the table field</param>
        /// <param name="iAOLDataType">AOL data type for the field</param>
        /// <param name="sValue">value of the table field</param>
        /// <returns>error message</returns>
        private static string GetFieldValueForSQL(DataRow dr, string sFieldName, short iAOLDataType, out string sValue)
        {
            string sMessage = "";

            //__set the default output
            sValue = "";
            try
            {
                // The type codes come from the table metadata: 3 to 6 are quoted text, 1 is Int16,
                // 7 is Int32, 9 is bool, 2 is float and 8 is double. Any other code returns an
                // error message. A NULL text value becomes an empty string literal, but a NULL in
                // a numeric or bool field makes the cast throw.
                if(iAOLDataType >= 3 && iAOLDataType <= 6)
                {//__text fields that need to be wrapped by single quote for an SQL statement
                    if (dr[sFieldName] == DBNull.Value)
                        sValue = "''";
                    else
                        sValue = "'" + EscapeSqlText(dr[sFieldName].ToString()) + "'";
                }
                else if(iAOLDataType == 1)
                {//__fields of data types Short that do not need to be wrapped by single quote for an SQL statement
                    sValue = ((Int16)dr[sFieldName]).ToString();
                }
                else if(iAOLDataType == 7)
                {//__fields of data types Long that do not need to be wrapped by single quote for an SQL statement
                    sValue = ((Int32)dr[sFieldName]).ToString();
                }
                else if(iAOLDataType == 9)
                {//__fields of data types Boolean that do not need to be wrapped by single quote for an SQL statement
                    sValue = ((bool)dr[sFieldName])?"1":"0";
                }
                else if(iAOLDataType == 2)
                {//__fields of data types Single that do not need to be wrapped by single quote for an SQL statement
                    // ToString uses the invariant culture, so the decimal separator is always a
                    // period and the number parses as an SQL literal.
                    sValue = ((float)dr[sFieldName]).ToString(CultureInfo.InvariantCulture);
                }
                else if (iAOLDataType == 8)
                {//__fields of data types Double that do not need to be wrapped by single quote for an SQL statement
                    sValue = ((double)dr[sFieldName]).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.UnexpectedDataTypeEncounteredArgs, iAOLDataType.ToString());
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }
        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Double the single quotes of a text value to be placed inside a quoted SQL string literal
        /// </summary>
        /// <param name="sText">the text value</param>
        /// <returns>the escaped text value</returns>
        private static string EscapeSqlText(string sText)
        {
            // Doubling each single quote lets a value like O'Brien sit inside '...' as 'O''Brien'.
            // A null input returns null, and concatenation then turns it into an empty string.
            return sText == null ? null : sText.Replace("'", "''");
        }

        /// <summary>
        /// Get Signal TIDMIDs, CaseScripts, ReadSupScripts, Journals, and XFiles recordset objects from the database of plant data
        /// </summary>
        /// <param name="cn">a conneciton to the database</param>
        /// <param name="iMID">MID to the model to be retrieved</param>
        /// <param name="rsSigTIDMIDs">the SigTIDMIDs recordset object from the database of plant data</param>
        /// <param name="rsCaseScripts">the CaseScripts recordset object from the database of plant data</param>
        /// <param name="rsReadSupScripts">the ReadSupScripts recordset object from the database of plant data</param>
        /// <param name="rsJournals">the Journals recordset object from the database of plant data</param>
        /// <param name="rsXFiles">the XFiles recordset object from the database of plant data</param>
        /// <returns>error message</returns>
        public static string GetCRJXandSigTIDMIDsRSs(SqlConnection cn, int iMID, out DataTable rsSigTIDMIDs, out DataTable rsCaseScripts, out DataTable rsReadSupScripts, out DataTable rsJournals, out DataTable rsXFiles)
        {
            string sMessage = "";

            //__set the default output
            rsSigTIDMIDs = null;
            rsCaseScripts = null;
            rsReadSupScripts = null;
            rsJournals = null;
            rsXFiles = null;

            try
            {
                string sSql;
                string sMID = iMID.ToString();

                sSql = "SELECT * FROM SigTIDMIDs WHERE MID=" + sMID + " ORDER BY SigName";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsSigTIDMIDs);
                if (sMessage.Length > 0) goto errHandle;

                sSql = "SELECT * FROM CaseScripts WHERE MID=" + sMID + " ORDER BY ID";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsCaseScripts);
                if (sMessage.Length > 0) goto errHandle;

                sSql = "SELECT * FROM ReadSupScripts WHERE MID=" + sMID + " ORDER BY ID";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsReadSupScripts);
                if (sMessage.Length > 0) goto errHandle;

                sSql = "SELECT * FROM Journals WHERE MID=" + sMID + " ORDER BY ID";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsJournals);
                if (sMessage.Length > 0) goto errHandle;

                sSql = "SELECT * FROM XFiles WHERE MID=" + sMID + " ORDER BY ID";
                sMessage = SQLDBUtils.GetCliRS(cn, sSql, out rsXFiles);
                if (sMessage.Length > 0) goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the Signal TIDMIDs, CaseScripts, ReadSupScripts, Journals, and XFiles recordset objects from the plant data database into the Aspen On Line database
        /// </summary>
        /// <param name="sConfigMDBPathName">name of the configuration database used by Aspen OnLine</param>
        /// <param name="bDetachAfterUse">whether we should detach the "ConfigMDBName.mdf" from the SQL Server Express LocalDB menory instance after use </param>
        /// <param name="sPw">the password for the "ConfigMDBName.mdf" </param>
        /// <param name="iMIDInAOL">the MID of the model recorded by the Aspen OnLine</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <param name="dicPDReferredTIDTagnameU">a dictionary of TID->tagname for tags only referenced by the model in plant data</param>
        /// <param name="rsSigTIDMIDs">the SigTIDMIDs recordset object from the database of plant data</param>
        /// <param name="rsCaseScripts">the CaseScripts recordset object from the database of plant data</param>
        /// <param name="rsReadSupScripts">the ReadSupScripts recordset object from the database of plant data</param>
        /// <param name="rsJournals">the Journals recordset object from the database of plant data</param>
        /// <param name="rsXFiles">the XFiles recordset object from the database of plant data</param>
        /// <returns>error message</returns>
        public static string MergeCRJXandSigTIDMIDsRSs(string sConfigMDBPathName, bool bDetachAfterUse, string sPw, int iMIDInAOL, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSigTIDMIDs, DataTable rsCaseScripts, DataTable rsReadSupScripts, DataTable rsJournals, DataTable rsXFiles)
        {
            string sMessage = "";
            SqlConnection cn = null;

            try
            {
                //__open a new SQL connection
                sMessage = SQLDBUtils.ConnectToDBForTempUse(sConfigMDBPathName, out cn);
                if (sMessage != "") goto errHandle;

                string sProjectTopDir = System.IO.Path.GetDirectoryName(sConfigMDBPathName);

                // sProjectTopDir is computed but not passed on, because this merge writes no
                // paths.
                sMessage = MergeCRJXandSigTIDMIDsRSs(cn, iMIDInAOL, dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsSigTIDMIDs, rsCaseScripts, rsReadSupScripts, rsJournals, rsXFiles);
                if (sMessage != "") goto errHandle;
            }

            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            SQLDBUtils.CloseDBConnection(ref cn, bDetachAfterUse);

            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the Signal TIDMIDs, CaseScripts, ReadSupScripts, Journals, and XFiles recordset objects from the plant data database into the Aspen On Line database
        /// </summary>
        /// <param name="cn">conneciton to the database</param>
        /// <param name="iMIDInAOL">the MID of the model recorded by the Aspen OnLine</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <param name="dicPDReferredTIDTagnameU">a dictionary of TID->tagname for tags only referenced by the model in plant data</param>
        /// <param name="rsSigTIDMIDs">the SigTIDMIDs recordset object from the database of plant data</param>
        /// <param name="rsCaseScripts">the CaseScripts recordset object from the database of plant data</param>
        /// <param name="rsReadSupScripts">the ReadSupScripts recordset object from the database of plant data</param>
        /// <param name="rsJournals">the Journals recordset object from the database of plant data</param>
        /// <param name="rsXFiles">the XFiles recordset object from the database of plant data</param>
        /// <returns>error message</returns>
        public static string MergeCRJXandSigTIDMIDsRSs(SqlConnection cn, int iMIDInAOL, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSigTIDMIDs, DataTable rsCaseScripts, DataTable rsReadSupScripts, DataTable rsJournals, DataTable rsXFiles)
        {
            string sMessage = "";


            try
            {
                string sMIDInAOL = iMIDInAOL.ToString();

                //__for every records in the SigTIDMIDs table, find the corresponding tag name in the PD's SigTIDMIDs for the TID, then get thc new TID for the tag name in the AOL, and then update the TID field with the new TID and generate a INSERT statement, finally call command obj to execute the INSERT
                sMessage = MergeCRJXRorSigTIDMIDsRS(cn, sMIDInAOL, "SigTIDMIDs", dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsSigTIDMIDs);
                if (sMessage != "") goto errHandle;

                sMessage = MergeCRJXRorSigTIDMIDsRS(cn, sMIDInAOL, "CaseScripts", dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsCaseScripts);
                if (sMessage != "") goto errHandle;

                sMessage = MergeCRJXRorSigTIDMIDsRS(cn, sMIDInAOL, "ReadSupScripts", dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsReadSupScripts);
                if (sMessage != "") goto errHandle;

                sMessage = MergeCRJXRorSigTIDMIDsRS(cn, sMIDInAOL, "Journals", dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsJournals);
                if (sMessage != "") goto errHandle;

                sMessage = MergeCRJXRorSigTIDMIDsRS(cn, sMIDInAOL, "XFiles", dicAOLTagnameUTID, dicPDReferredTIDTagnameU, rsXFiles);
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// Merge the Signal TIDMIDsTable, CaseScripts, ReadSupScripts, Journals, and XFiles recordset objects from the plant data database into the Aspen On Line database
        /// </summary>
        /// <param name="cn">conneciton to the database</param>
        /// <param name="sMIDInAOL">the MID of the model recorded by the Aspen OnLine</param>
        /// <param name="sTableName">name of the table to be merged</param>
        /// <param name="dicAOLTagnameUTID">a dictionary of tagname-> TID of all the tags in the database</param>
        /// <param name="dicPDReferredTIDTagnameU">a dictionary of TID->tagname for tags only referenced by the model in plant data</param>
        /// <param name="rs">the recordset object from the database of plant data</param>
        /// <returns>error message</returns>
        private static string MergeCRJXRorSigTIDMIDsRS(SqlConnection cn, string sMIDInAOL, string sTableName, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rs)
        {
            string sMessage = "";
            AOLTableInfo aolTableInfo;
            string sAttributeName;
            string sAUserEntered;
            bool bUserEnteredFlag;
            short iAOLDataType;
            string sValue;
            List<string> lstSqlCommand;
            List<string> lstSqlArgumentName;
            List<string> lstFieldName;
            List<string> lstSqlArgumentValue;

            int iTID, iTIDInAOL;
            string sTagName;
            bool bSQLTransactionStarted = false;

            try
            {
                // The flag is set before any row is read, so the UserEntered skip below never
                // fires here, and every UserEntered flag is copied with its own value, whether 1
                // or 0.
                bSQLTransactionStarted = true;

                lstSqlCommand = new List<string>();
                lstFieldName = new List<string>();
                lstSqlArgumentValue = new List<string>();
                lstSqlArgumentName = new List<string>();

                //__field information of the table
                aolTableInfo = AOLSystemHelper.dicAOLTableInfo[sTableName.ToUpper()];

                foreach (DataRow dr in rs.Rows)
                {
                    lstFieldName.Clear();
                    lstSqlArgumentValue.Clear();
                    lstSqlArgumentName.Clear();

                    //__go through all the fields of the table
                    foreach (AOLFieldInfo afi in aolTableInfo.dicAOLFieldInfo.Values)
                    {
                        sAttributeName = afi.AttributeName;
                        // AutoID is skipped so the target database assigns it.
                        if (String.Compare(sAttributeName, "AutoID", true) != 0) // skip AutoID field
                        {
                            sAUserEntered = sAttributeName + "UserEntered";
                            if (afi.HasUserEnteredFlag)
                            {
                                bUserEnteredFlag = (bool)dr[sAUserEntered];
                                // A field whose UserEntered flag is false is skipped only when the
                                // flag above is false; in that case the field keeps the column
                                // default in the target row.
                                if (!bSQLTransactionStarted && !bUserEnteredFlag)
                                    continue;
                                lstFieldName.Add(sAUserEntered);
                                lstSqlArgumentValue.Add(bUserEnteredFlag ? "1" : "0");
                            }

                            iAOLDataType = afi.DataTypeID;

                            lstFieldName.Add(sAttributeName);

                            //__For the MID fld
                            if (sAttributeName == "MID")
                            {
                                //__for the field of MID, always set as the AOL's MID
                                sValue = sMIDInAOL;
                            }
                            else if (sAttributeName == "TID")
                            {
                                //__for the field of TID, always set as the AOL's TID
                                iTID = (int)dr[sAttributeName];
                                if (iTID == 0)
                                    iTIDInAOL = 0;
                                else
                                {
                                    sTagName = dicPDReferredTIDTagnameU[iTID];
                                    iTIDInAOL = dicAOLTagnameUTID[sTagName];
                                }
                                sValue = iTIDInAOL.ToString();
                            }
                            else
                            {
                                sMessage = GetFieldValueForSQL(dr, sAttributeName, iAOLDataType, out sValue);
                                if (sMessage != "") goto errHandle;
                            }
                            lstSqlArgumentValue.Add(sValue);
                        }
                    }

                    if (lstSqlArgumentValue.Count > 0)
                    {
                        List<string> lstFieldNameWithBrackts = new List<string>();
                        for (int i = 0; i < lstFieldName.Count; i++)
                        {
                            // "Default" is a reserved word in T-SQL, so a column with that name
                            // must be bracketed to be used as an identifier.
                            if (String.Compare(lstFieldName[i], "Default", true) == 0)
                                lstFieldNameWithBrackts.Add("[" + lstFieldName[i] + "]");
                            else
                                lstFieldNameWithBrackts.Add(lstFieldName[i]);

                            // lstFieldName and lstSqlArgumentValue grow in step, with a
                            // UserEntered name and value added just before the attribute they
                            // belong to, so index i pairs each name with its value.
                            lstSqlArgumentName.Add(lstFieldNameWithBrackts[i] + "=" + lstSqlArgumentValue[i]);
                        }

                        string sSQLStatement = "INSERT INTO " + sTableName + "(" + string.Join(", ", lstFieldNameWithBrackts) + ") VALUES(" + string.Join(", ", lstSqlArgumentValue) + ")";
                        lstSqlCommand.Add(sSQLStatement);
                    }
                }

                //__execute all the INSERT commands
                sMessage = SQLDBUtils.ExecuteCommands(cn, lstSqlCommand.ToArray());
                if (sMessage != "") goto errHandle;
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }

        errHandle:
            if (sMessage != "") sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

        /// <summary>
        /// write the content to a file under the given directory, create the folder if it doesn't exist
        /// </summary>
        /// <param name="sWorkDirTop">the top directory the folder is under</param>
        /// <param name="sClientFolderName">the folder name</param>
        /// <param name="sTableName">name of the table this file content to be saved as the file content for the .dmp file</param>
        /// <param name="sDelimiter">column delimiter of the MST file, ";" or "[Tab]"</param>
        /// <param name="sFielContent">the content of the .dmp file</param>
        /// <param name="sVer">the dump version for the AOL database</param>
        /// <param name="arrFld"> the file columns, extended when a physical type display name column is added</param>
        /// <param name="arrFldToLoad"></param>
        /// <param name="arrDTypeToLoad"></param>
        /// <returns>error message</returns>
        public static string PutDump(string sWorkDirTop, string sClientFolderName, string sTableName, string sDelimiter, string sFielContent, string sVer, ref string[] arrFld, ref string[] arrFldToLoad, ref string[] arrDTypeToLoad)
        {
            string sMessage = "";

            try
            {
                //__attempt to create such a directory if it doesn't exist

                string sWorkDir;
                sWorkDir = Path.Combine(sWorkDirTop, sClientFolderName);
                sMessage = AppUtils.CheckWorkDir(sWorkDir);
                if (sMessage.Length > 0) goto errHandle;

                string sWorkDirWithEndSlash;
                sWorkDirWithEndSlash = sWorkDir + Path.DirectorySeparatorChar;
                if (!Directory.Exists(sWorkDir))
                    Directory.CreateDirectory(sWorkDir);

                //__export the given table
                string sOutput;
                sOutput = sWorkDirWithEndSlash + sTableName + ".txt";

                // Any existing dump is deleted first, so a failed write never leaves old content
                // behind.
                if(File.Exists(sOutput)) File.Delete(sOutput);

                // Only Tags and Variables get their field names quoted and their defaults
                // processed before writing. Other tables are written as given.
                if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("Variables", StringComparison.InvariantCultureIgnoreCase))
                {//_check whether this is Tags or Variables table, process the content if it is, otherwise simply save the content to the .dmp file
                    sMessage = StringUtils.AddDoubleQuotesAroundFieldNames(sDelimiter, ref sFielContent);
                    if (sMessage != "") goto errHandle;

                    sMessage = TypeUtils.ProcessDefaultForFieldsWithFixList(sTableName, sDelimiter, 0, ref sFielContent);
                    if (sMessage != "") goto errHandle;

                    if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase))
                    {//__fix the Units in the Tags table 
                        // This step runs only for Tags.
                        sMessage = StringUtils.ConvertStringValueToInt(sTableName, sDelimiter, 0, ref sFielContent);
                        if (sMessage != "") goto errHandle;
                    }
                }

                sMessage = FileFolderUtils.PutFileContent(sWorkDirWithEndSlash + sTableName + ".txt", sFielContent);
                if (sMessage.Length > 0) goto errHandle;

                //__fix the Units in the Tags table and Variables table only
                if (sTableName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("Variables", StringComparison.InvariantCultureIgnoreCase))
                {
                    // When either array is null, the unit names and the extra column are left as
                    // they are. This allows a first pass that only adds missing custom units.
                    if (arrFld != null && arrFldToLoad != null)
                    {//__only change these two arrays if they are not null to allow two-phase dump that first adds missing custom units to the custom UOM db before exporting signal tag data information
                        sMessage = FileFolderUtils.FixUnitsNameInDump(sTableName, sWorkDirWithEndSlash, sDelimiter, out bool bUnitListChanged);
                        if (sMessage != "") goto errHandle;

                        //__add a new field showing the physical type display name of each record
                        sMessage = FileFolderUtils.AddPhysicalTypeDisplayNameToDump(sTableName, sWorkDirWithEndSlash, sDelimiter, out bool bColumnAdded);
                        if (sMessage != "") goto errHandle;

                        // Each array gets a PhysicalTypeDisplayName entry so it still matches the
                        // file, which now has an added column. The field and load lists stay in
                        // step, and the load type is Text.
                        if (bColumnAdded)
                        {//_create new arrays to include the newly added field

                            //__create surrogate arrays to construct the new filed lists
                            List<string> lstFld = new List<string>();
                            List<string> lstFldToLoad = new List<string>();
                            List<string> lstDTypeToLoad = new List<string>();
                            for (int i = 0; i < arrFld.Length; i++)
                            {
                                lstFld.Add(arrFld[i]);
                            }
                            for (int i = 0; i < arrFldToLoad.Length; i++)
                            {
                                lstFldToLoad.Add(arrFldToLoad[i]);
                            }
                            for (int i = 0; i < arrDTypeToLoad.Length; i++)
                            {
                                lstDTypeToLoad.Add(arrDTypeToLoad[i]);
                            }

                            //__add filed name for PhysicalTypeDisplayName
                            lstFld.Add("PhysicalTypeDisplayName");
                            lstFldToLoad.Add("PhysicalTypeDisplayName");
                            lstDTypeToLoad.Add("Text");

                            arrFld = lstFld.ToArray();
                            arrFldToLoad = lstFldToLoad.ToArray();
                            arrDTypeToLoad = lstDTypeToLoad.ToArray();
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                sMessage = exc.Message + "\r\n" + exc.StackTrace;
                goto errHandle;
            }
        errHandle:
            if (sMessage.Length > 0) sMessage = sMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }

    }
}
