/*
 * Merges batches of variable rows from a DataTable into the group's Var cache and answers name and
 * order lookups over that cache. Four loaders (SetVTLinks, SetTVMapSum, SetVarSourceTagLink,
 * SetXPair) share one flow: optionally invalidate orderings, create or reuse a Var per VarID, copy
 * only the columns flagged in arrChanged, then store the row order and the filtered VIDs as
 * semicolon-joined strings. They keep three structures in step: dicVar maps VID text to Var,
 * dicVarByName maps upper-cased "MID_Name" keys to VID text, and m_arrOrder holds one joined VID
 * list per order index. GetVIDByName and Get1stVID read what the loaders build. Errors come back
 * as message strings with the routine name appended, except in GetVIDByName, which throws.
 */
using System;
using System.Data;
using System.Collections.Generic;
using AOLLocalization.Properties;
using System.Reflection;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        /// <summary>
        /// Loads the tag-link columns of each row into its Var and reports which Vars pass the
        /// model and name filters. arrChanged[0] and [1] are batch-level switches and [2] through
        /// [35] each select one column, so the array needs at least 36 entries once rows exist.
        /// Returns an empty string on success, otherwise the error text plus the routine name.
        /// sVIDs is set only after every row has been processed.
        /// </summary>
        public string SetVTLinks(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sMsg = "";
            string sRegExpTokens;

            List<string> lstVID = null;
            List<string> lstMatchVID = null;

            sVIDs = "";
            try
            {
                // Either batch switch drops the cached orderings before loading. Switch [1] also
                // runs InitUpdateFlag before any row sets Updated, so the cleanup at the end sees
                // only this batch's marks.
                if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
                if (arrChanged[1]) InitUpdateFlag();

                // With no rows the orderings are dropped again and, for a [1] batch,
                // DelDanglingVars runs with no Var marked Updated by this call. The filter is
                // never parsed, and sVIDs stays empty.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();

                    if (arrChanged[1]) DelDanglingVars();
                }

                else
                {
                    #region data rows exist

                    // A non-empty message from FilterToPattern means the filter could not be used.
                    // The empty branch then skips all loading, and the message is returned with
                    // the routine name. The invalidation and InitUpdateFlag calls above have
                    // already run by then.
                    sMsg = StringUtils.FilterToPattern(sFilter, out sRegExpTokens);
                    if (sMsg.Length > 0)
                    {
                    }
                    else
                    {
                        lstVID = new List<string>();
                        lstMatchVID = new List<string>();

                        // Each changed column drops its cached ordering so it can be rebuilt from
                        // the new values. These flag indexes must match the copy blocks in the
                        // loop: for example, flag 7 resets BoundsLower1Tag here and copies
                        // BoundsLower1Tag there.
                        if (arrChanged[2]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                        if (arrChanged[3]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                        if (arrChanged[4]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                        if (arrChanged[5]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                        if (arrChanged[6]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "FullCaseOutTag"));
                        if (arrChanged[7])
                            ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower1Tag"));
                        if (arrChanged[8])
                            ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower2Tag"));
                        if (arrChanged[9])
                            ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper1Tag"));
                        if (arrChanged[10])
                            ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper2Tag"));
                        if (arrChanged[11]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Step"));

                        if (arrChanged[12]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "LookAheadResult"));
                        if (arrChanged[13]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ShadowPrice"));
                        if (arrChanged[14]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ActiveConstraint"));

                        if (arrChanged[15]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsMove"));
                        if (arrChanged[16]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SetPoint"));

                        if (arrChanged[17]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCHigh"));
                        if (arrChanged[18]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCLow"));
                        if (arrChanged[19]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptDV"));

                        if (arrChanged[20]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV1"));
                        if (arrChanged[21]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV2"));
                        if (arrChanged[22]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV3"));

                        if (arrChanged[23]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementFlag"));
                        if (arrChanged[24]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementMove"));
                        if (arrChanged[25]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementTarget"));

                        if (arrChanged[26]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "StartPosition"));
                        if (arrChanged[27]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastRunTime1"));
                        if (arrChanged[28]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastRunTime2"));
                        if (arrChanged[29]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime1"));
                        if (arrChanged[30]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime2"));
                        if (arrChanged[31]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCPUpdateFlag"));

                        if (arrChanged[32]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "AltSourceTag"));
                        if (arrChanged[33]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "WeightTag"));

                        if (arrChanged[34]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));

                        foreach (DataRow dr in rs.Rows)
                        {
                            bool bToAdd = false;

                            // These are direct casts, so a DBNull or non-int VarID throws. The
                            // catch turns that into the returned message, leaving earlier rows
                            // already merged and m_arrOrder unchanged. dicVar is keyed by the text
                            // form, e.g. VarID 17 gives "17".
                            int iVID = (int)dr["VarID"];
                            string sVID = iVID.ToString();


                            Var tempVar;
                            // An existing Var is reused and only its flagged columns are
                            // overwritten. A missing one is created and registered at once, and
                            // bToAdd records that it has no earlier name key to remove.
                            if (dicVar.ContainsKey(sVID))
                            {
                                tempVar = dicVar[sVID];
                            }
                            else
                            {
                                tempVar = new Var();
                                dicVar.Add(sVID, tempVar);
                                bToAdd = true;
                            }

                            // Updated marks the Var as present in this batch. The VID is appended
                            // in table row order, and that list becomes the stored ordering;
                            // nothing here sorts it.
                            tempVar.Updated = true;
                            tempVar.VarID = iVID;
                            lstVID.Add(sVID);


                            // When flag 2 is off, a newly created Var gets no dicVarByName entry,
                            // and its Name keeps whatever the new Var starts with.
                            if (arrChanged[2])
                            {
                                string sName = dr["Name"].ToString();
                                // The key uses the row's MID column rather than MIDB, because MIDB
                                // is copied later (flag 35). For example, MID 3 and Name "Feed"
                                // give "3_Feed", stored as "3_FEED" mapped to "17".
                                string sVarFullName = dr["MID"].ToString() + "_" + sName;

                                // The old key is removed before Name is overwritten below, so
                                // GetVarFullName still reflects the values the Var held before
                                // this row. Moving the Name assignment above this would leave the
                                // previous key behind.
                                if (!bToAdd)
                                {
                                    dicVarByName.Remove(tempVar.GetVarFullName().ToUpper());
                                }
                                // Dictionary.Add throws if another VID already holds this
                                // upper-cased key. The exception ends the batch through the catch,
                                // with the earlier rows already applied.
                                dicVarByName.Add(sVarFullName.ToUpper(), sVID);

                                tempVar.Name.TheValue = sName;
                                // Every copied column is paired with a bool "UserEntered" column
                                // of the same stem. A DBNull or missing pair column throws on this
                                // cast.
                                tempVar.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                            }

                            if (arrChanged[3])
                            {
                                // TheValue receives the raw cell object, DBNull.Value included; no
                                // conversion happens here.
                                tempVar.SourceTag.TheValue = dr["SourceTag"];
                                tempVar.SourceTag.IsUserEntered = (bool)dr["SourceTagUserEntered"];
                            }

                            if (arrChanged[4])
                            {
                                tempVar.TargetTag.TheValue = dr["TargetTag"];
                                tempVar.TargetTag.IsUserEntered = (bool)dr["TargetTagUserEntered"];
                            }

                            if (arrChanged[5])
                            {
                                tempVar.RTOResultsValue.TheValue = dr["RTOResultsValue"];
                                tempVar.RTOResultsValue.IsUserEntered = (bool)dr["RTOResultsValueUserEntered"];
                            }

                            if (arrChanged[6])
                            {
                                tempVar.FullCaseOutTag.TheValue = dr["FullCaseOutTag"];
                                tempVar.FullCaseOutTag.IsUserEntered = (bool)dr["FullCaseOutTagUserEntered"];
                            }

                            if (arrChanged[7])
                            {
                                tempVar.BoundsLower1Tag.TheValue = dr["BoundsLower1Tag"];
                                tempVar.BoundsLower1Tag.IsUserEntered = (bool)dr["BoundsLower1TagUserEntered"];
                            }

                            if (arrChanged[8])
                            {
                                tempVar.BoundsLower2Tag.TheValue = dr["BoundsLower2Tag"];
                                tempVar.BoundsLower2Tag.IsUserEntered = (bool)dr["BoundsLower2TagUserEntered"];
                            }

                            if (arrChanged[9])
                            {
                                tempVar.BoundsUpper1Tag.TheValue = dr["BoundsUpper1Tag"];
                                tempVar.BoundsUpper1Tag.IsUserEntered = (bool)dr["BoundsUpper1TagUserEntered"];
                            }

                            if (arrChanged[10])
                            {
                                tempVar.BoundsUpper2Tag.TheValue = dr["BoundsUpper2Tag"];
                                tempVar.BoundsUpper2Tag.IsUserEntered = (bool)dr["BoundsUpper2TagUserEntered"];
                            }

                            if (arrChanged[11])
                            {
                                // The Step column is stored in the member named Step_Renamed, and
                                // its UserEntered flag comes from StepUserEntered.
                                tempVar.Step_Renamed.TheValue = dr["Step"];
                                tempVar.Step_Renamed.IsUserEntered = (bool)dr["StepUserEntered"];
                            }


                            if (arrChanged[12])
                            {
                                tempVar.LookAheadResult.TheValue = dr["LookAheadResult"];
                                tempVar.LookAheadResult.IsUserEntered = (bool)dr["LookAheadResultUserEntered"];
                            }
                            if (arrChanged[13])
                            {
                                tempVar.ShadowPrice.TheValue = dr["ShadowPrice"];
                                tempVar.ShadowPrice.IsUserEntered = (bool)dr["ShadowPriceUserEntered"];
                            }
                            if (arrChanged[14])
                            {
                                tempVar.ActiveConstraint.TheValue = dr["ActiveConstraint"];
                                tempVar.ActiveConstraint.IsUserEntered = (bool)dr["ActiveConstraintUserEntered"];
                            }

                            if (arrChanged[15])
                            {
                                tempVar.RTOResultsMove.TheValue = dr["RTOResultsMove"];
                                tempVar.RTOResultsMove.IsUserEntered = (bool)dr["RTOResultsMoveUserEntered"];
                            }
                            if (arrChanged[16])
                            {
                                tempVar.SetPoint.TheValue = dr["SetPoint"];
                                tempVar.SetPoint.IsUserEntered = (bool)dr["SetPointUserEntered"];
                            }

                            if (arrChanged[17])
                            {
                                tempVar.DMCHigh.TheValue = dr["DMCHigh"];
                                tempVar.DMCHigh.IsUserEntered = (bool)dr["DMCHighUserEntered"];
                            }
                            if (arrChanged[18])
                            {
                                tempVar.DMCLow.TheValue = dr["DMCLow"];
                                tempVar.DMCLow.IsUserEntered = (bool)dr["DMCLowUserEntered"];
                            }
                            if (arrChanged[19])
                            {
                                tempVar.OptDV.TheValue = dr["OptDV"];
                                tempVar.OptDV.IsUserEntered = (bool)dr["OptDVUserEntered"];
                            }

                            if (arrChanged[20])
                            {
                                tempVar.CtrlDV1.TheValue = dr["CtrlDV1"];
                                tempVar.CtrlDV1.IsUserEntered = (bool)dr["CtrlDV1UserEntered"];
                            }
                            if (arrChanged[21])
                            {
                                tempVar.CtrlDV2.TheValue = dr["CtrlDV2"];
                                tempVar.CtrlDV2.IsUserEntered = (bool)dr["CtrlDV2UserEntered"];
                            }
                            if (arrChanged[22])
                            {
                                tempVar.CtrlDV3.TheValue = dr["CtrlDV3"];
                                tempVar.CtrlDV3.IsUserEntered = (bool)dr["CtrlDV3UserEntered"];
                            }


                            if (arrChanged[23])
                            {
                                tempVar.ImplementFlag.TheValue = dr["ImplementFlag"];
                                tempVar.ImplementFlag.IsUserEntered = (bool)dr["ImplementFlagUserEntered"];
                            }
                            if (arrChanged[24])
                            {
                                tempVar.ImplementMove.TheValue = dr["ImplementMove"];
                                tempVar.ImplementMove.IsUserEntered = (bool)dr["ImplementMoveUserEntered"];
                            }
                            if (arrChanged[25])
                            {
                                tempVar.ImplementTarget.TheValue = dr["ImplementTarget"];
                                tempVar.ImplementTarget.IsUserEntered = (bool)dr["ImplementTargetUserEntered"];
                            }
                            if (arrChanged[26])
                            {
                                tempVar.StartPosition.TheValue = dr["StartPosition"];
                                tempVar.StartPosition.IsUserEntered = (bool)dr["StartPositionUserEntered"];
                            }
                            if (arrChanged[27])
                            {
                                tempVar.CtrlLastRunTime1.TheValue = dr["CtrlLastRunTime1"];
                                tempVar.CtrlLastRunTime1.IsUserEntered = (bool)dr["CtrlLastRunTime1UserEntered"];
                            }
                            if (arrChanged[28])
                            {
                                tempVar.CtrlLastRunTime2.TheValue = dr["CtrlLastRunTime2"];
                                tempVar.CtrlLastRunTime2.IsUserEntered = (bool)dr["CtrlLastRunTime2UserEntered"];
                            }
                            if (arrChanged[29])
                            {
                                tempVar.CtrlLastUpdateTime1.TheValue = dr["CtrlLastUpdateTime1"];
                                tempVar.CtrlLastUpdateTime1.IsUserEntered = (bool)dr["CtrlLastUpdateTime1UserEntered"];
                            }
                            if (arrChanged[30])
                            {
                                tempVar.CtrlLastUpdateTime2.TheValue = dr["CtrlLastUpdateTime2"];
                                tempVar.CtrlLastUpdateTime2.IsUserEntered = (bool)dr["CtrlLastUpdateTime2UserEntered"];
                            }
                            if (arrChanged[31])
                            {
                                tempVar.DMCPUpdateFlag.TheValue = dr["DMCPUpdateFlag"];
                                tempVar.DMCPUpdateFlag.IsUserEntered = (bool)dr["DMCPUpdateFlagUserEntered"];
                            }

                            if (arrChanged[32])
                            {
                                tempVar.AltSourceTag.TheValue = dr["AltSourceTag"];
                                tempVar.AltSourceTag.IsUserEntered = (bool)dr["AltSourceTagUserEntered"];
                            }
                            if (arrChanged[33])
                            {
                                tempVar.WeightTag.TheValue = dr["WeightTag"];
                                tempVar.WeightTag.IsUserEntered = (bool)dr["WeightTagUserEntered"];
                            }

                            // VariableType and MID are unboxed directly, so the columns must hold
                            // short and int values respectively, or the cast throws.
                            if (arrChanged[34]) tempVar.VariableType = (short)dr["VariableType"];
                            if (arrChanged[35]) tempVar.MIDB = (int)dr["MID"];

                            // An iMID of 0 accepts every model. MIDB holds this row's MID only
                            // when flag 35 is set; otherwise it keeps the Var's previous value.
                            // The name test likewise uses the stored Name, which is the earlier
                            // name when flag 2 is off. For example, with iMID 3, a matching Var
                            // with MIDB 3 is listed and one with MIDB 5 is skipped.
                            if (iMID == 0 || tempVar.MIDB == iMID)
                            {
                                if (StringUtils.IsVarNamesMatchFilter(tempVar.Name.GetStringValue(), sRegExpTokens))
                                {
                                    lstMatchVID.Add(sVID);
                                }
                            }

                        }//for each dataRow

                        // string.Join builds new strings, so clearing the lists in finally leaves
                        // sVIDs and m_arrOrder intact. For example, rows 17, 4 and 9 with 4
                        // filtered out give sVIDs "17;9" while the stored order is "17;4;9".
                        if (lstMatchVID.Count > 0) sVIDs = string.Join(AOLConstants.StringSemicolon, lstMatchVID);

                        // iOrderIndex must be a valid index into m_arrOrder, and the whole row
                        // sequence, filtered or not, is stored there.
                        if (lstVID.Count > 0) m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstVID);
                        // This runs after every row has set Updated, so the cleanup sees the
                        // complete batch rather than a partial one.
                        if (arrChanged[1]) DelDanglingVars();

                    }//regex exp matched
                    #endregion
                }//if recordset contains rows

            }//try

            catch (Exception exc)
            {
                // The exception text and stack trace replace any earlier message. Rows merged
                // before the failure stay in dicVar and dicVarByName.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            finally
            {
                // The lists are local, and their contents were already copied into the joined
                // strings, so clearing them has no effect on the results.
                if (lstVID != null)
                {
                    lstVID.Clear();
                    lstVID = null;
                }
                if (lstMatchVID != null)
                {
                    lstMatchVID.Clear();
                    lstMatchVID = null;
                }
            }

            if (sMsg.Length > 0)
            {
                // The routine name is appended once, whether the message came from the filter or
                // from an exception. MethodBase reports the declaring type and this method's
                // signature.
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// Follows the same load-and-filter flow as SetVTLinks over a narrower column set. Flags 2
        /// to 6 copy Name, SourceTag, TargetTag, RTOResultsValue and FullCaseOutTag, flag 7 copies
        /// VariableType and flag 8 copies MIDB, so arrChanged needs at least nine entries when rows
        /// exist.
        /// </summary>
        public string SetTVMapSum(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sMsg = "";
            string sRegExpTokens;

            List<string> lstVID = null;
            List<string> lstMatchVID = null;

            sVIDs = "";
            try
            {
                // Switch [0] or [1] invalidates the orderings; only [1] resets the update flags
                // that DelDanglingVars later relies on.
                if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
                if (arrChanged[1]) InitUpdateFlag();

                // An empty table returns an empty message and empty sVIDs, after the orderings are
                // dropped and the optional cleanup has run.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();

                    if (arrChanged[1]) DelDanglingVars();
                }

                else
                {
                    #region data rows exist

                    // A filter error skips the whole load. Because the lists stay null, the
                    // finally block has nothing to clear.
                    sMsg = StringUtils.FilterToPattern(sFilter, out sRegExpTokens);
                    if (sMsg.Length > 0)
                    {
                    }
                    else
                    {
                        lstVID = new List<string>();
                        lstMatchVID = new List<string>();

                        if (arrChanged[2]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                        if (arrChanged[3]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                        if (arrChanged[4]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                        if (arrChanged[5]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                        if (arrChanged[6]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "FullCaseOutTag"));
                        if (arrChanged[7]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));

                        foreach (DataRow dr in rs.Rows)
                        {
                            bool bToAdd = false;

                            // A VarID that is not a boxed int throws here and aborts the batch,
                            // with the earlier rows kept.
                            int iVID = (int)dr["VarID"];
                            string sVID = iVID.ToString();


                            Var tempVar;
                            // A Var created here is visible in dicVar immediately, even if a later
                            // row fails.
                            if (dicVar.ContainsKey(sVID))
                            {
                                tempVar = dicVar[sVID];
                            }
                            else
                            {
                                tempVar = new Var();
                                dicVar.Add(sVID, tempVar);
                                bToAdd = true;
                            }

                            tempVar.Updated = true;
                            tempVar.VarID = iVID;
                            lstVID.Add(sVID);


                            // The name key is rebuilt only when Name changes. A MID change alone
                            // (flag 8) leaves the existing "MID_NAME" key as it was.
                            if (arrChanged[2])
                            {
                                string sName = dr["Name"].ToString();
                                string sVarFullName = dr["MID"].ToString() + "_" + sName;

                                // The removal must come before Name.TheValue is reassigned, so
                                // that the key computed from the old values is the one dropped.
                                if (!bToAdd)
                                {
                                    dicVarByName.Remove(tempVar.GetVarFullName().ToUpper());
                                }
                                // A duplicate upper-cased key from another VID makes Add throw,
                                // and the batch stops there.
                                dicVarByName.Add(sVarFullName.ToUpper(), sVID);

                                tempVar.Name.TheValue = sName;
                                tempVar.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                            }

                            if (arrChanged[3])
                            {
                                tempVar.SourceTag.TheValue = dr["SourceTag"];
                                tempVar.SourceTag.IsUserEntered = (bool)dr["SourceTagUserEntered"];
                            }

                            if (arrChanged[4])
                            {
                                tempVar.TargetTag.TheValue = dr["TargetTag"];
                                tempVar.TargetTag.IsUserEntered = (bool)dr["TargetTagUserEntered"];
                            }

                            if (arrChanged[5])
                            {
                                tempVar.RTOResultsValue.TheValue = dr["RTOResultsValue"];
                                tempVar.RTOResultsValue.IsUserEntered = (bool)dr["RTOResultsValueUserEntered"];
                            }

                            if (arrChanged[6])
                            {
                                tempVar.FullCaseOutTag.TheValue = dr["FullCaseOutTag"];
                                tempVar.FullCaseOutTag.IsUserEntered = (bool)dr["FullCaseOutTagUserEntered"];
                            }


                            // VariableType is unboxed as short and MID as int, so the column types
                            // must match exactly.
                            if (arrChanged[7]) tempVar.VariableType = (short)dr["VariableType"];
                            if (arrChanged[8]) tempVar.MIDB = (int)dr["MID"];


                            // iMID 0 means all models. Otherwise, only Vars whose stored MIDB
                            // equals iMID and whose stored Name matches the filter tokens are
                            // reported.
                            if (iMID == 0 || tempVar.MIDB == iMID)
                            {
                                if (StringUtils.IsVarNamesMatchFilter(tempVar.Name.GetStringValue(), sRegExpTokens))
                                {
                                    lstMatchVID.Add(sVID);
                                }
                            }

                        }//for each dataRow

                        // sVIDs stays "" when no row matched, which is also its value after any
                        // error.
                        if (lstMatchVID.Count > 0) sVIDs = string.Join(AOLConstants.StringSemicolon, lstMatchVID);

                        // The stored ordering for iOrderIndex becomes exactly the table's row
                        // sequence, joined with the semicolon constant.
                        if (lstVID.Count > 0) m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstVID);
                        // The dangling cleanup comes last, after all rows of the batch have been
                        // marked.
                        if (arrChanged[1]) DelDanglingVars();

                    }//regex exp matched
                    #endregion
                }//if recordset contains rows

            }//try

            catch (Exception exc)
            {
                // Any failure, including a bad cast or a duplicate name key, becomes the returned
                // message instead of propagating.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            finally
            {
                // The finally block runs on both success and failure; it releases only local
                // lists.
                if (lstVID != null)
                {
                    lstVID.Clear();
                    lstVID = null;
                }
                if (lstMatchVID != null)
                {
                    lstMatchVID.Clear();
                    lstMatchVID = null;
                }
            }

            // The suffix names the failing routine so callers can tell which loader produced the
            // message.
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// Resolves a variable name within a model to its VID text through dicVarByName. Unlike the
        /// loaders, it throws on failure instead of returning a message. A null or empty name
        /// returns "".
        /// </summary>
        public string GetVIDByName(string sName, int iMID)
        {
            string sMsg = "";
            string sVID = "";

            try
            {
                // An empty or null name is not an error; callers get "" back with no exception.
                if (string.IsNullOrEmpty(sName)) return sVID;

                // Double quotes are replaced and the name is upper-cased before the key is built.
                // The lookup succeeds only if Var.GetVarFullName produces the same form the
                // loaders store, e.g. "3_FEED" for model 3 and name "feed".
                string sFullVarKey = Var.GetVarFullName(iMID, sName.Replace("\"", AOLConstants.DoubleQuoteReplacement)
                    .ToUpper());

                // An unknown key produces a localized message naming sName and iMID, which is then
                // thrown below with the routine name.
                if (!dicVarByName.ContainsKey(sFullVarKey))
                {
                    sMsg = string.Format(AOLLocalization.Properties.Resources.VariabeNameForModelNotRecognized, sName, iMID.ToString());
                }
                else
                {
                    sVID = dicVarByName[sFullVarKey];
                }
            }
            catch (Exception exc)
            {
                // Exceptions raised inside the try are also rethrown below as a plain Exception
                // carrying the text and stack trace.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // The only way this method reports a failure is by throwing; a returned value is
                // either "" for an empty name or a found VID.
                throw new Exception(sMsg);
            }
            return sVID;
        }


        /// <summary>
        /// Returns, in sVID, the first VID in the MID ordering whose Var passes the model and name
        /// filters. The return value is an error message or "". An empty ordering and a search with
        /// no match both give "" for sVID and for the message.
        /// </summary>
        public string Get1stVID(string sFilter, int MFilter, out string sVID)
        {
            string sMsg = "";
            sVID = "";

            try
            {
                // The ordering stored at the MID index decides which Var counts as first. An empty
                // string means no ordering, and the method returns with no error.
                string sArrOrder = m_arrOrder[AOLSystemHelper.GetOrderIndex("Variables", "MID")];
                if (sArrOrder.Length == 0) return sMsg;

                // For example, "17;4;9" splits into three VID strings, which are checked in that
                // order.
                string[] arrSort = sArrOrder.Split(AOLConstants.CharArraySemicolon);

                string sRegExpTokens;
                // The filter is parsed only after a non-empty ordering is found, so an empty
                // ordering never reports a bad filter.
                sMsg = StringUtils.FilterToPattern(sFilter, out sRegExpTokens);
                if (sMsg.Length > 0)
                {
                    // Returning from inside the try skips the suffix at the end, so the routine
                    // name appears only once.
                    return sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                for (int i = 0; i < arrSort.Length; i++)
                {
                    // If the ordering holds a VID that dicVar no longer contains, the indexer
                    // throws KeyNotFoundException, and the catch returns it as the message.
                    Var v = dicVar[arrSort[i]];
                    // MFilter 0 accepts every model; otherwise, Vars from other models are passed
                    // over without testing their names.
                    if (MFilter != 0 && MFilter != v.MIDB) continue;

                    // The first match wins. For example, with the order "17;4;9" and MFilter 3, if
                    // only Var 4 is in model 3 and matches, sVID is "4".
                    if (StringUtils.IsVarNamesMatchFilter(v.Name.GetStringValue(), sRegExpTokens))
                    {
                        sVID = arrSort[i];
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                // After an exception, sVID keeps whatever it held at that point, which is ""
                // unless a match had already been assigned.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }



        /// <summary>
        /// Loads the source-tag link columns using the same flow as SetVTLinks. Flag 2 copies Name,
        /// 3 SourceTag, 4 Critical, 5 XID, 6 VariableType and 7 MIDB; each flag resets the ordering
        /// of the same column. arrChanged therefore needs at least eight entries once rows exist.
        /// </summary>
        public string SetVarSourceTagLink(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sMsg = "";
            string sRegExpTokens;

            List<string> lstVID = null;
            List<string> lstMatchVID = null;

            sVIDs = "";
            try
            {
                // The orderings are dropped before loading, so stale orderings are not left in
                // place while new values arrive.
                if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
                if (arrChanged[1]) InitUpdateFlag();

                // With no rows, nothing is merged and sVIDs stays empty; a [1] batch still runs
                // the dangling cleanup.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();

                    if (arrChanged[1]) DelDanglingVars();
                }

                else
                {
                    #region data rows exist

                    // The filter is turned into regex tokens once per batch and reused for every
                    // row below.
                    sMsg = StringUtils.FilterToPattern(sFilter, out sRegExpTokens);
                    if (sMsg.Length > 0)
                    {
                    }
                    else
                    {
                        lstVID = new List<string>();
                        lstMatchVID = new List<string>();

                        // The indexes here line up with the copy blocks in the loop, e.g. flag 5
                        // resets the XID ordering and copies XID.
                        if (arrChanged[2]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                        if (arrChanged[3]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                        if (arrChanged[4]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Critical"));

                        if (arrChanged[5]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "XID"));
                        if (arrChanged[6]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                        if (arrChanged[7]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));

                        foreach (DataRow dr in rs.Rows)
                        {
                            bool bToAdd = false;

                            // The VarID cell must hold a boxed int; anything else throws and ends
                            // the batch through the catch.
                            int iVID = (int)dr["VarID"];
                            string sVID = iVID.ToString();

                            Var tempVar;
                            // An existing Var is updated in place, so columns not flagged keep
                            // their previous values.
                            if (dicVar.ContainsKey(sVID))
                            {
                                tempVar = dicVar[sVID];
                            }
                            else
                            {
                                tempVar = new Var();
                                dicVar.Add(sVID, tempVar);
                                bToAdd = true;
                            }

                            // The Updated mark and the VID append happen for every row, even when
                            // no column flag is set.
                            tempVar.Updated = true;
                            tempVar.VarID = iVID;
                            lstVID.Add(sVID);


                            // Renaming needs the old key removed and the new one added, so that
                            // dicVarByName keeps a single entry per Var.
                            if (arrChanged[2])
                            {
                                string sName = dr["Name"].ToString();
                                string sVarFullName = dr["MID"].ToString() + "_" + sName;

                                // bToAdd is true only for a Var created in this call; such a Var
                                // has no earlier key to remove.
                                if (!bToAdd)
                                {
                                    dicVarByName.Remove(tempVar.GetVarFullName().ToUpper());
                                }
                                // For example, MID 7 with Name "Flow" adds "7_FLOW" mapped to this
                                // VID; a second VID with the same key makes Add throw.
                                dicVarByName.Add(sVarFullName.ToUpper(), sVID);

                                tempVar.Name.TheValue = sName;
                                tempVar.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                            }

                            if (arrChanged[3])
                            {
                                // The raw cell is stored as TheValue, and the UserEntered cast
                                // requires a non-null bool column.
                                tempVar.SourceTag.TheValue = dr["SourceTag"];
                                tempVar.SourceTag.IsUserEntered = (bool)dr["SourceTagUserEntered"];
                            }

                            if (arrChanged[4])
                            {
                                // Critical follows the same value-and-flag pairing, read from
                                // Critical and CriticalUserEntered.
                                tempVar.Critical.TheValue = dr["Critical"];
                                tempVar.Critical.IsUserEntered = (bool)dr["CriticalUserEntered"];
                            }

                            // XID and MID are unboxed as int and VariableType as short, and they
                            // are assigned directly rather than through TheValue.
                            if (arrChanged[5]) tempVar.XID = (int)dr["XID"];
                            if (arrChanged[6]) tempVar.VariableType = (short)dr["VariableType"];
                            if (arrChanged[7]) tempVar.MIDB = (int)dr["MID"];


                            // The reported set depends on MIDB and Name as they stand after this
                            // row's updates, so unflagged columns keep their earlier values.
                            if (iMID == 0 || tempVar.MIDB == iMID)
                            {
                                if (StringUtils.IsVarNamesMatchFilter(tempVar.Name.GetStringValue(), sRegExpTokens))
                                {
                                    lstMatchVID.Add(sVID);
                                }
                            }


                        }//for each dataRow

                        // The matching VIDs are joined in row order; when none matched, sVIDs
                        // stays "".
                        if (lstMatchVID.Count > 0) sVIDs = string.Join(AOLConstants.StringSemicolon, lstMatchVID);

                        // The ordering is replaced only when at least one row was read, which is
                        // always the case in this branch.
                        if (lstVID.Count > 0) m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstVID);
                        // The cleanup follows the full loop, so every VID in this table was marked
                        // before it runs.
                        if (arrChanged[1]) DelDanglingVars();

                    }//regex exp matched
                    #endregion
                }//if recordset contains rows

            }//try

            catch (Exception exc)
            {
                // A failure partway through keeps the rows already merged and leaves the new
                // ordering unwritten.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            finally
            {
                // Only local lists are cleared here; shared state is left as the try block left
                // it.
                if (lstVID != null)
                {
                    lstVID.Clear();
                    lstVID = null;
                }
                if (lstMatchVID != null)
                {
                    lstMatchVID.Clear();
                    lstMatchVID = null;
                }
            }

            // The routine suffix is added for both filter errors and exceptions before the message
            // is returned.
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


        /// <summary>
        /// Loads the pairing columns of each variable using the same flow as SetVTLinks. Flag 2
        /// copies Name, flags 3 to 8 copy ParameterPair, SecMeas, PairedTo, AlternateTo,
        /// ManipulatedPair and ControlledPair, 9 copies VariableType and 10 copies MIDB. arrChanged
        /// therefore needs at least eleven entries once rows exist.
        /// </summary>
        public string SetXPair(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sMsg = "";
            string sRegExpTokens;

            List<string> lstVID = null;
            List<string> lstMatchVID = null;

            sVIDs = "";
            try
            {
                // Batch switches come first, so orderings and update flags are reset before any
                // Var is touched.
                if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
                if (arrChanged[1]) InitUpdateFlag();

                // With zero rows, no filter parsing or merging happens, and the result is an empty
                // message unless the cleanup throws.
                if (rs.Rows.Count == 0)
                {
                    InvalidateOrder();

                    if (arrChanged[1]) DelDanglingVars();
                }

                else
                {
                    #region data rows exist

                    // A filter error stops the load before any ordering is reset for individual
                    // columns.
                    sMsg = StringUtils.FilterToPattern(sFilter, out sRegExpTokens);
                    if (sMsg.Length > 0)
                    {
                    }
                    else
                    {
                        lstVID = new List<string>();
                        lstMatchVID = new List<string>();

                        // Each changed pairing column drops its ordering so it can be rebuilt;
                        // flag 10 covers the MID ordering.
                        if (arrChanged[2]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                        if (arrChanged[3]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ParameterPair"));
                        if (arrChanged[4]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SecMeas"));

                        if (arrChanged[5]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PairedTo"));
                        if (arrChanged[6]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "AlternateTo"));
                        if (arrChanged[7]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ManipulatedPair"));
                        if (arrChanged[8]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ControlledPair"));

                        if (arrChanged[9]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                        if (arrChanged[10]) ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));

                        foreach (DataRow dr in rs.Rows)
                        {
                            bool bToAdd = false;

                            // The row's VarID identifies the Var across batches, and its text form
                            // is the shared key in dicVar, dicVarByName values and m_arrOrder.
                            int iVID = (int)dr["VarID"];
                            string sVID = iVID.ToString();

                            Var tempVar;
                            // A Var loaded here may already carry columns from the other loaders;
                            // only this batch's flagged columns change.
                            if (dicVar.ContainsKey(sVID))
                            {
                                tempVar = dicVar[sVID];
                            }
                            else
                            {
                                tempVar = new Var();
                                dicVar.Add(sVID, tempVar);
                                bToAdd = true;
                            }

                            // VarID is reassigned on every row so a newly created Var gets its
                            // identity before any column is copied.
                            tempVar.Updated = true;
                            tempVar.VarID = iVID;
                            lstVID.Add(sVID);


                            // The name block is identical across the loaders, so a Var renamed
                            // here is found by GetVIDByName under its new key.
                            if (arrChanged[2])
                            {
                                string sName = dr["Name"].ToString();
                                string sVarFullName = dr["MID"].ToString() + "_" + sName;

                                if (!bToAdd)
                                {
                                    // The removal relies on the Var's previous values, so it must
                                    // stay above the Name assignment.
                                    dicVarByName.Remove(tempVar.GetVarFullName().ToUpper());
                                }
                                dicVarByName.Add(sVarFullName.ToUpper(), sVID);

                                tempVar.Name.TheValue = sName;
                                tempVar.Name.IsUserEntered = (bool)dr["NameUserEntered"];
                            }

                            if (arrChanged[3])
                            {
                                // Each pairing column stores the raw cell with its user-entered
                                // flag, read from the matching "UserEntered" column.
                                tempVar.ParameterPair.TheValue = dr["ParameterPair"];
                                tempVar.ParameterPair.IsUserEntered = (bool)dr["ParameterPairUserEntered"];
                            }

                            if (arrChanged[4])
                            {
                                tempVar.SecMeas.TheValue = dr["SecMeas"];
                                tempVar.SecMeas.IsUserEntered = (bool)dr["SecMeasUserEntered"];
                            }

                            if (arrChanged[5])
                            {
                                tempVar.PairedTo.TheValue = dr["PairedTo"];
                                tempVar.PairedTo.IsUserEntered = (bool)dr["PairedToUserEntered"];
                            }

                            if (arrChanged[6])
                            {
                                tempVar.AlternateTo.TheValue = dr["AlternateTo"];
                                tempVar.AlternateTo.IsUserEntered = (bool)dr["AlternateToUserEntered"];
                            }

                            if (arrChanged[7])
                            {
                                tempVar.ManipulatedPair.TheValue = dr["ManipulatedPair"];
                                tempVar.ManipulatedPair.IsUserEntered = (bool)dr["ManipulatedPairUserEntered"];
                            }

                            if (arrChanged[8])
                            {
                                tempVar.ControlledPair.TheValue = dr["ControlledPair"];
                                tempVar.ControlledPair.IsUserEntered = (bool)dr["ControlledPairUserEntered"];
                            }

                            // VariableType and MIDB are set last in the row, so the model test
                            // below sees this row's MID when flag 10 is set.
                            if (arrChanged[9]) tempVar.VariableType = (short)dr["VariableType"];
                            if (arrChanged[10]) tempVar.MIDB = (int)dr["MID"];


                            // iMID 0 lists every Var whose name passes the filter; a non-zero iMID
                            // narrows that to one model.
                            if (iMID == 0 || tempVar.MIDB == iMID)
                            {
                                if (StringUtils.IsVarNamesMatchFilter(tempVar.Name.GetStringValue(), sRegExpTokens))
                                {
                                    lstMatchVID.Add(sVID);
                                }
                            }


                        }//for each dataRow

                        // sVIDs lists only the filtered VIDs, while the stored ordering below
                        // keeps them all.
                        if (lstMatchVID.Count > 0) sVIDs = string.Join(AOLConstants.StringSemicolon, lstMatchVID);

                        // For example, rows 12 and 30 store "12;30" at iOrderIndex even if only 30
                        // passed the filters.
                        if (lstVID.Count > 0) m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstVID);
                        // The dangling cleanup runs only for a [1] batch, and only after the loop
                        // completes without error.
                        if (arrChanged[1]) DelDanglingVars();

                    }//regex exp matched
                    #endregion
                }//if recordset contains rows

            }//try

            catch (Exception exc)
            {
                // An exception anywhere in the batch, including in DelDanglingVars, is reported as
                // text rather than thrown.
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            finally
            {
                // Clearing the local lists does not touch sVIDs or m_arrOrder, which already hold
                // independent strings.
                if (lstVID != null)
                {
                    lstVID.Clear();
                    lstVID = null;
                }
                if (lstMatchVID != null)
                {
                    lstMatchVID.Clear();
                    lstMatchVID = null;
                }
            }

            // The suffix identifies this routine in the message that goes back to the caller.
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

    }
}
