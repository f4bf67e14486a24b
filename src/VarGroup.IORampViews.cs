using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region Public Functions

        /// <summary>
        /// Set the values of the variables based on the recordset - 
        ///     in this funtion, only assign the IO link properties to Var
        /// </summary>
        /// <param name="iOrderIndex">the order index of the variable orders</param>
        /// <param name="arrChanged">an array that tells which coloumn need to be updated</param>
        /// <param name="rs">the record set that contains all the variables</param>
        /// <param name="iMID">the ID of the model, could be 0</param>
        /// <param name="sFilter"> the filter used to select which variables are returned in sVIDs, 
        ///     empty string if no filter is to be applied</param>
        /// <param name="sVIDs">the VIDs of the variables that belong to the model and pass the filter,
        ///     empty string if no variable was read out of the record set</param>
        /// <returns>error message, empty string if no error</returns>
        public string SetVarIOLink(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID,
            string sFilter, out string sVIDs)
        {
            string sErrMsg = "";
            string sPattern; // a pattern built from sFilter used to match the variable names
            List<string> lOrder = null; // a temporary list to store all the VIDs
            List<string> lVIDsForDisplay = null; // a temporary list to store all the VIDs whose names pass the filter
            int iVID; // the ID of a variable
            string sVID; // the string variant of iVID
            Var theVariable;
            bool bNewlyCreated;
            string sName = "";
            string sVarName = "";

            sVIDs = "";

            try
            {
                //
                // invalidate the order for these variables
                //
                if (arrChanged[(short)VarIOLinkItem.Addition] ||
                    arrChanged[(short)VarIOLinkItem.Remap])
                {
                    // An addition or a remap changes which variables exist, so any cached order is
                    // stale before the rows are read.
                    this.InvalidateOrder();
                }
                //
                // initialize the boolean UpdateFlag
                //
                if (arrChanged[(short)VarIOLinkItem.Remap])
                {
                    // The update flags are cleared before the loop marks each row's variable as
                    // updated; DelDanglingVars later drops the ones still unmarked.
                    this.InitUpdateFlag();
                }
                //
                // when the record set is empty, do not assign all the variables to this group
                // reset the order as well as the UpdateFlag.
                //
                if (rs.Rows.Count == 0)
                {
                    // With no rows nothing is marked updated, so on a remap every variable counts
                    // as dangling and is removed.
                    this.InvalidateOrder();
                    if (arrChanged[(short)VarIOLinkItem.Remap])
                    {
                        this.DelDanglingVars();
                    }
                    // sVIDs stays empty and no error is returned for an empty record set.
                    goto Cleanup;
                }                
                //
                // get the pattern for mething the variable names
                //
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                // A bad filter stops the load before any variable is touched.
                if (sErrMsg.Length > 0)
                {
                    goto Cleanup;
                }
                //
                // initialize the temporary data
                //
                lOrder = new List<string>();
                lVIDsForDisplay = new List<string>();
                //
                // reset the orders of the columns to be updated
                // 
                if (arrChanged[(short)VarIOLinkItem.Rename])
                {
                    // Each changed column's cached order is reset because the values it was sorted
                    // by are about to change.
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[(short)VarIOLinkItem.SourceTag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                }
                if (arrChanged[(short)VarIOLinkItem.AltSourceTag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "AltSourceTag"));
                }
                if (arrChanged[(short)VarIOLinkItem.TargetTag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                }
                if (arrChanged[(short)VarIOLinkItem.RTOResultsValue])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                }
                if (arrChanged[(short)VarIOLinkItem.VariableType])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }
                if (arrChanged[(short)VarIOLinkItem.MID])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }
                //
                // loop through all the rows in the record set to get the information of the variables
                //
                foreach (DataRow row in rs.Rows)
                {
                    bNewlyCreated = false;
                    // VarID must be a non-null int column; any other type makes the cast throw and
                    // aborts the load.
                    iVID = (int)row["VarID"];
                    sVID = iVID.ToString();
                    if (dicVar.ContainsKey(sVID)) // if already exists
                    {
                        theVariable = dicVar[sVID];
                    }
                    else // if not already exist
                    {
                        theVariable = new Var();
                        dicVar.Add(sVID, theVariable);
                        bNewlyCreated = true;
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables
                    //
                    theVariable.Updated = true;
                    // Every row is marked updated, whatever the filter, so a remap keeps it.
                    theVariable.VarID = iVID;
                    // lOrder holds every row's ID in record-set order, filtered or not.
                    lOrder.Add(sVID);                    
                    //
                    // assign other properties to this properties
                    // user values will always be set first
                    //
                    if (arrChanged[(short)VarIOLinkItem.Rename])
                    {
                        sName = row["Name"].ToString();
                        // The key for a new variable is built from the row's MID and name, so the
                        // "MID" column must be present in rs even when the MID flag is off.
                        sVarName = row["MID"].ToString() + "_" + sName;
                        if (!bNewlyCreated)
                        {
                            // An existing variable's old key is its full name before this row's
                            // name is written below, so that entry is removed and the key built
                            // from the row's MID and name is added in its place.
                            dicVarByName.Remove(theVariable.GetVarFullName().ToUpper());
                        }
                        // Add throws if two rows, or an existing variable, map to the same
                        // upper-cased key; the exception aborts the loop and leaves the rows read
                        // so far applied.
                        dicVarByName.Add(sVarName.ToUpper(), sVID);
                        theVariable.Name.TheValue = sName;
                        // The user-entered flag columns must be non-null booleans, or the cast
                        // throws.
                        theVariable.Name.IsUserEntered = (bool)row["NameUserEntered"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.SourceTag])
                    {
                        theVariable.SourceTag.TheValue = row["SourceTag"];
                        theVariable.SourceTag.IsUserEntered = (bool)row["SourceTagUserEntered"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.AltSourceTag])
                    {
                        theVariable.AltSourceTag.TheValue = row["AltSourceTag"];
                        theVariable.AltSourceTag.IsUserEntered = (bool)row["AltSourceTagUserEntered"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.TargetTag])
                    {
                        theVariable.TargetTag.TheValue = row["TargetTag"];
                        theVariable.TargetTag.IsUserEntered = (bool)row["TargetTagUserEntered"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.RTOResultsValue])
                    {
                        theVariable.RTOResultsValue.TheValue = row["RTOResultsValue"];
                        theVariable.RTOResultsValue.IsUserEntered = (bool)row["RTOResultsValueUserEntered"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.VariableType])
                    {
                        // VariableType must be a short column, not a wider integer, or the
                        // unboxing cast throws.
                        theVariable.VariableType = (short)row["VariableType"];
                    }
                    if (arrChanged[(short)VarIOLinkItem.MID])
                    {
                        // MIDB must be set before the model test below for that test to see this
                        // row's model.
                        theVariable.MIDB = (int)row["MID"];
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables that
                    //     pass the filter
                    //
                    if (iMID == 0 || theVariable.MIDB == iMID)
                    {
                        if (StringUtils.IsVarNamesMatchFilter(theVariable.Name.GetStringValue(), sPattern))
                        {
                            lVIDsForDisplay.Add(sVID);
                        }
                    }
                }
                //
                // get the order of the variables
                //
                if (lVIDsForDisplay.Count > 0)
                {
                    // For example the IDs 4, 9 and 12 give "4;9;12" if the semicolon constant is
                    // ";".
                    sVIDs = string.Join(AOLConstants.StringSemicolon, lVIDsForDisplay);
                }
                //
                // update the global order of the variables
                //
                if (lOrder.Count > 0)
                {
                    // The stored order is only replaced when rows were read; an empty load keeps
                    // whatever was there.
                    m_arrOrder[iOrderIndex] =
                        string.Join(AOLConstants.StringSemicolon, lOrder);
                }
                //
                // delete all the dandling variables
                // 
                if (arrChanged[(short)VarIOLinkItem.Remap])
                {
                    this.DelDanglingVars();
                }
            }
            catch (Exception e)
            {
                // Changes made before the exception are kept; only the message reports the
                // failure.
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

Cleanup:
            if (lOrder != null)
            {
                lOrder.Clear();
                lOrder = null;
            }
            if (lVIDsForDisplay != null)
            {
                lVIDsForDisplay.Clear();
                lVIDsForDisplay = null;
            }
            if (sErrMsg.Length > 0)
            {
                // The class and method name are appended so the caller can tell where the error
                // arose.
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Set the values of the variables based on the recordset - 
        ///     in this funtion, only assign the ramp configuration properties
        ///     to Var
        /// </summary>
        /// <param name="iOrderIndex">the order index of the variable orders</param>
        /// <param name="arrChanged">an array that tells which coloumn need to be updated</param>
        /// <param name="rs">the record set that contains all the variables</param>
        /// <param name="iMID">the ID of the model, could be 0</param>
        /// <param name="sFilter"> the filter used to select which variables are returned in sVIDs, 
        ///     empty string if no filter is to be applied</param>
        /// <param name="sVIDs">the VIDs of the variables that belong to the model and pass the filter,
        ///     empty string if no variable was read out of the record set</param>
        /// <returns>error message, empty string if no error</returns>
        public string SetRampCfg(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID,
            string sFilter, out string sVIDs)
        {
            string sErrMsg = "";
            string sPattern; // a pattern built from sFilter used to match the variable names
            List<string> lOrder = null; // a temporary list to store all the VIDs
            List<string> lVIDsForDisplay = null; // a temporary list to store all the VIDs whose names pass the filter
            int iVID; // the ID of a variable
            string sVID; // the string variant of iVID
            Var theVariable;
            bool bNewlyCreated;
            string sName = "";
            string sVarName = "";

            sVIDs = "";

            try
            {
                //
                // invalidate the order for these variables
                //
                if (arrChanged[(short)RampCfgItem.Addition] ||
                    arrChanged[(short)RampCfgItem.Remap])
                {
                    // An addition or remap changes the set of variables, so any cached order is
                    // invalid.
                    this.InvalidateOrder();
                }
                //
                // initialize the boolean UpdateFlag
                //
                if (arrChanged[(short)RampCfgItem.Remap])
                {
                    // Clearing the flags first lets the loop mark present rows, and
                    // DelDanglingVars removes the rest.
                    this.InitUpdateFlag();
                }
                //
                // when the record set is empty, do not assign all the variables to this group
                // reset the order as well as the UpdateFlag.
                //
                if (rs.Rows.Count == 0)
                {
                    // An empty record set on a remap removes every variable, since none was
                    // marked.
                    this.InvalidateOrder();
                    if (arrChanged[(short)RampCfgItem.Remap])
                    {
                        this.DelDanglingVars();
                    }
                    goto Cleanup;
                }
                //
                // get the pattern for mething the variable names
                //
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    goto Cleanup;
                }
                //
                // initialize the temporary data
                //
                lOrder = new List<string>();
                lVIDsForDisplay = new List<string>();
                //
                // reset the orders of the columns to be updated
                // 
                if (arrChanged[(short)RampCfgItem.Rename])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[(short)RampCfgItem.RTOResultsValue])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                }
                if (arrChanged[(short)RampCfgItem.RTOResultsMove])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsMove"));
                }
                if (arrChanged[(short)RampCfgItem.SetPoint])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SetPoint"));
                }
                if (arrChanged[(short)RampCfgItem.DMCHigh])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCHigh"));
                }
                if (arrChanged[(short)RampCfgItem.DMCLow])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCLow"));
                }
                if (arrChanged[(short)RampCfgItem.OptDV])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptDV"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlDV1])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV1"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlDV2])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV2"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlDV3])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV3"));
                }
                if (arrChanged[(short)RampCfgItem.ImplementFlag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementFlag"));
                }
                if (arrChanged[(short)RampCfgItem.ImplementMove])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementMove"));
                }
                if (arrChanged[(short)RampCfgItem.ImplementTarget])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementTarget"));
                }
                if (arrChanged[(short)RampCfgItem.StartPosition])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "StartPosition"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlLastRunTime1])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastRunTime1"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlLastRunTime2])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastRunTime2"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlLastUpdateTime1])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime1"));
                }
                if (arrChanged[(short)RampCfgItem.CtrlLastUpdateTime2])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime2"));
                }
                if (arrChanged[(short)RampCfgItem.DMCPUpdateFlag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCPUpdateFlag"));
                }
                if (arrChanged[(short)RampCfgItem.ImplementationPeriod])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementationPeriod"));
                }
                if (arrChanged[(short)RampCfgItem.ImplementationDelay])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementationDelay"));
                }
                if (arrChanged[(short)RampCfgItem.DMCCritical])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCCritical"));
                }
                if (arrChanged[(short)RampCfgItem.MID])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }
                //
                // loop through all the rows in the record set to get the information of the variables
                //
                foreach (DataRow row in rs.Rows)
                {
                    bNewlyCreated = false;
                    // VarID must be a non-null int, or the cast throws and stops the load.
                    iVID = (int)row["VarID"];
                    sVID = iVID.ToString();
                    if (dicVar.ContainsKey(sVID)) // if already exists
                    {
                        theVariable = dicVar[sVID];
                    }
                    else // if not already exist
                    {
                        theVariable = new Var();
                        dicVar.Add(sVID, theVariable);
                        bNewlyCreated = true;
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables
                    //
                    theVariable.Updated = true;
                    theVariable.VarID = iVID;
                    lOrder.Add(sVID);
                    //
                    // assign other properties to this properties
                    // user values will always be set first
                    //
                    if (arrChanged[(short)RampCfgItem.Rename])
                    {
                        sName = row["Name"].ToString();
                        // The key for a new variable comes from the row's MID and name, so rs must
                        // carry a "MID" column whenever Rename is set.
                        sVarName = row["MID"].ToString() + "_" + sName;
                        if (!bNewlyCreated)
                        {
                            // An existing variable's key is its full name before this row's name
                            // is written, so the old entry is the one removed.
                            dicVarByName.Remove(theVariable.GetVarFullName().ToUpper());
                        }
                        // Duplicate upper-cased keys make Add throw, which stops the loop partway
                        // with earlier rows already applied.
                        dicVarByName.Add(sVarName.ToUpper(), sVID);
                        theVariable.Name.TheValue = sName;
                        theVariable.Name.IsUserEntered = (bool)row["NameUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.RTOResultsValue])
                    {
                        theVariable.RTOResultsValue.TheValue = row["RTOResultsValue"];
                        theVariable.RTOResultsValue.IsUserEntered = (bool)row["RTOResultsValueUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.RTOResultsMove])
                    {
                        theVariable.RTOResultsMove.TheValue = row["RTOResultsMove"];
                        theVariable.RTOResultsMove.IsUserEntered = (bool)row["RTOResultsMoveUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.SetPoint])
                    {
                        theVariable.SetPoint.TheValue = row["SetPoint"];
                        theVariable.SetPoint.IsUserEntered = (bool)row["SetPointUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.DMCHigh])
                    {
                        theVariable.DMCHigh.TheValue = row["DMCHigh"];
                        theVariable.DMCHigh.IsUserEntered = (bool)row["DMCHighUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.DMCLow])
                    {
                        theVariable.DMCLow.TheValue = row["DMCLow"];
                        theVariable.DMCLow.IsUserEntered = (bool)row["DMCLowUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.OptDV])
                    {
                        theVariable.OptDV.TheValue = row["OptDV"];
                        theVariable.OptDV.IsUserEntered = (bool)row["OptDVUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlDV1])
                    {
                        theVariable.CtrlDV1.TheValue = row["CtrlDV1"];
                        theVariable.CtrlDV1.IsUserEntered = (bool)row["CtrlDV1UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlDV2])
                    {
                        theVariable.CtrlDV2.TheValue = row["CtrlDV2"];
                        theVariable.CtrlDV2.IsUserEntered = (bool)row["CtrlDV2UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlDV3])
                    {
                        theVariable.CtrlDV3.TheValue = row["CtrlDV3"];
                        theVariable.CtrlDV3.IsUserEntered = (bool)row["CtrlDV3UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.ImplementFlag])
                    {
                        theVariable.ImplementFlag.TheValue = row["ImplementFlag"];
                        theVariable.ImplementFlag.IsUserEntered = (bool)row["ImplementFlagUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.ImplementMove])
                    {
                        theVariable.ImplementMove.TheValue = row["ImplementMove"];
                        theVariable.ImplementMove.IsUserEntered = (bool)row["ImplementMoveUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.ImplementTarget])
                    {
                        theVariable.ImplementTarget.TheValue = row["ImplementTarget"];
                        theVariable.ImplementTarget.IsUserEntered = (bool)row["ImplementTargetUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.StartPosition])
                    {
                        theVariable.StartPosition.TheValue = row["StartPosition"];
                        theVariable.StartPosition.IsUserEntered = (bool)row["StartPositionUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlLastRunTime1])
                    {
                        theVariable.CtrlLastRunTime1.TheValue = row["CtrlLastRunTime1"];
                        theVariable.CtrlLastRunTime1.IsUserEntered = (bool)row["CtrlLastRunTime1UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlLastRunTime2])
                    {
                        theVariable.CtrlLastRunTime2.TheValue = row["CtrlLastRunTime2"];
                        theVariable.CtrlLastRunTime2.IsUserEntered = (bool)row["CtrlLastRunTime2UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlLastUpdateTime1])
                    {
                        theVariable.CtrlLastUpdateTime1.TheValue = row["CtrlLastUpdateTime1"];
                        theVariable.CtrlLastUpdateTime1.IsUserEntered = (bool)row["CtrlLastUpdateTime1UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.CtrlLastUpdateTime2])
                    {
                        theVariable.CtrlLastUpdateTime2.TheValue = row["CtrlLastUpdateTime2"];
                        theVariable.CtrlLastUpdateTime2.IsUserEntered = (bool)row["CtrlLastUpdateTime2UserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.DMCPUpdateFlag])
                    {
                        theVariable.DMCPUpdateFlag.TheValue = row["DMCPUpdateFlag"];
                        theVariable.DMCPUpdateFlag.IsUserEntered = (bool)row["DMCPUpdateFlagUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.ImplementationPeriod])
                    {
                        theVariable.ImplementationPeriod.TheValue = row["ImplementationPeriod"];
                        theVariable.ImplementationPeriod.IsUserEntered = (bool)row["ImplementationPeriodUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.ImplementationDelay])
                    {
                        theVariable.ImplementationDelay.TheValue = row["ImplementationDelay"];
                        theVariable.ImplementationDelay.IsUserEntered = (bool)row["ImplementationDelayUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.DMCCritical])
                    {
                        theVariable.DMCCritical.TheValue = row["DMCCritical"];
                        theVariable.DMCCritical.IsUserEntered = (bool)row["DMCCriticalUserEntered"];
                    }
                    if (arrChanged[(short)RampCfgItem.MID])
                    {
                        // MIDB is written before the model test so that test uses this row's
                        // model.
                        theVariable.MIDB = (int)row["MID"];
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables that
                    //     pass the filter
                    //
                    if (iMID == 0 || theVariable.MIDB == iMID)
                    {
                        if (StringUtils.IsVarNamesMatchFilter(theVariable.Name.GetStringValue(), sPattern))
                        {
                            lVIDsForDisplay.Add(sVID);
                        }
                    }
                }
                //
                // get the order of the variables
                //
                if (lVIDsForDisplay.Count > 0)
                {
                    sVIDs = string.Join(AOLConstants.StringSemicolon, lVIDsForDisplay);
                }
                //
                // update the global order of the variables
                //
                if (lOrder.Count > 0)
                {
                    // The order is replaced only when at least one row was read.
                    m_arrOrder[iOrderIndex] =
                        string.Join(AOLConstants.StringSemicolon, lOrder);
                }
                //
                // delete all the dandling variables
                // 
                if (arrChanged[(short)RampCfgItem.Remap])
                {
                    this.DelDanglingVars();
                }
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

        Cleanup:
            if (lOrder != null)
            {
                lOrder.Clear();
                lOrder = null;
            }
            if (lVIDsForDisplay != null)
            {
                lVIDsForDisplay.Clear();
                lVIDsForDisplay = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Set the values of the variables based on the recordset - 
        ///     in this funtion, only assign the output tag properties to Var
        /// </summary>
        /// <param name="iOrderIndex">the order index of the variable orders</param>
        /// <param name="arrChanged">an array that tells which coloumn need to be updated</param>
        /// <param name="rs">the record set that contains all the variables</param>
        /// <param name="iMID">the ID of the model, could be 0</param>
        /// <param name="sFilter"> the filter used to select which variables are returned in sVIDs, 
        ///     empty string if no filter is to be applied</param>
        /// <param name="sVIDs">the VIDs of the variables that belong to the model and pass the filter,
        ///     empty string if no variable was read out of the record set</param>
        /// <returns>error message, empty string if no error</returns>
        public string SetOutputTag(short iOrderIndex, bool[] arrChanged, DataTable rs, int iMID,
            string sFilter, out string sVIDs)
        {
            string sErrMsg = "";
            string sPattern; // a pattern built from sFilter used to match the variable names
            List<string> lOrder = null; // a temporary list to store all the VIDs
            List<string> lVIDsForDisplay = null; // a temporary list to store all the VIDs whose names pass the filter
            int iVID; // the ID of a variable
            string sVID; // the string variant of iVID
            Var theVariable;
            bool bNewlyCreated;
            string sName = "";
            string sVarName = "";

            sVIDs = "";

            try
            {
                //
                // invalidate the order for these variables
                //
                if (arrChanged[(short)OutputTagItem.Addition] ||
                    arrChanged[(short)OutputTagItem.Remap])
                {
                    // An addition or remap invalidates the cached order before loading.
                    this.InvalidateOrder();
                }
                //
                // initialize the boolean UpdateFlag
                //
                if (arrChanged[(short)OutputTagItem.Remap])
                {
                    // Flags are cleared so only rows in this record set survive the later
                    // DelDanglingVars.
                    this.InitUpdateFlag();
                }
                //
                // when the record set is empty, do not assign all the variables to this group
                // reset the order as well as the UpdateFlag.
                //
                if (rs.Rows.Count == 0)
                {
                    // A remap with no rows removes every variable.
                    this.InvalidateOrder();
                    if (arrChanged[(short)OutputTagItem.Remap])
                    {
                        this.DelDanglingVars();
                    }
                    goto Cleanup;
                }
                //
                // get the pattern for mething the variable names
                //
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sPattern);
                if (sErrMsg.Length > 0)
                {
                    goto Cleanup;
                }
                //
                // initialize the temporary data
                //
                lOrder = new List<string>();
                lVIDsForDisplay = new List<string>();
                //
                // reset the orders of the columns to be updated
                // 
                if (arrChanged[(short)OutputTagItem.Rename])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[(short)OutputTagItem.TargetTag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                }
                if (arrChanged[(short)OutputTagItem.RTOResultsValue])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                }
                if (arrChanged[(short)OutputTagItem.FullCaseOutTag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "FullCaseOutTag"));
                }
                if (arrChanged[(short)OutputTagItem.ShadowPrice])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ShadowPrice"));
                }
                if (arrChanged[(short)OutputTagItem.ActiveConstraint])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ActiveConstraint"));
                }
                if (arrChanged[(short)OutputTagItem.RTOResultsMove])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsMove"));
                }
                if (arrChanged[(short)OutputTagItem.ImplementFlag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementFlag"));
                }
                if (arrChanged[(short)OutputTagItem.ImplementMove])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementMove"));
                }
                if (arrChanged[(short)OutputTagItem.ImplementTarget])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementTarget"));
                }
                if (arrChanged[(short)OutputTagItem.CtrlLastUpdateTime1])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime1"));
                }
                if (arrChanged[(short)OutputTagItem.CtrlLastUpdateTime2])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlLastUpdateTime2"));
                }
                if (arrChanged[(short)OutputTagItem.DMCPUpdateFlag])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCPUpdateFlag"));
                }
                if (arrChanged[(short)OutputTagItem.VariableType])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }
                if (arrChanged[(short)OutputTagItem.MID])
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }
                //
                // loop through all the rows in the record set to get the information of the variables
                //
                foreach (DataRow row in rs.Rows)
                {
                    bNewlyCreated = false;
                    iVID = (int)row["VarID"];
                    sVID = iVID.ToString();
                    if (dicVar.ContainsKey(sVID)) // if already exists
                    {
                        theVariable = dicVar[sVID];
                    }
                    else // if not already exist
                    {
                        theVariable = new Var();
                        dicVar.Add(sVID, theVariable);
                        bNewlyCreated = true;
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables
                    //
                    theVariable.Updated = true;
                    theVariable.VarID = iVID;
                    lOrder.Add(sVID);
                    //
                    // assign other properties to this properties
                    // user values will always be set first
                    //
                    if (arrChanged[(short)OutputTagItem.Rename])
                    {
                        sName = row["Name"].ToString();
                        // A new variable's key is built from the row's MID and name, so rs needs a
                        // "MID" column whenever Rename is set.
                        sVarName = row["MID"].ToString() + "_" + sName;
                        if (!bNewlyCreated)
                        {
                            // The existing variable's full name is read before its Name is
                            // overwritten, so the entry removed is the old one.
                            dicVarByName.Remove(theVariable.GetVarFullName().ToUpper());
                        }
                        // Add throws on a duplicate upper-cased key and stops the loop with
                        // earlier rows already applied.
                        dicVarByName.Add(sVarName.ToUpper(), sVID);
                        theVariable.Name.TheValue = sName;
                        theVariable.Name.IsUserEntered = (bool)row["NameUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.TargetTag])
                    {
                        theVariable.TargetTag.TheValue = row["TargetTag"];
                        theVariable.TargetTag.IsUserEntered = (bool)row["TargetTagUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.RTOResultsValue])
                    {
                        theVariable.RTOResultsValue.TheValue = row["RTOResultsValue"];
                        theVariable.RTOResultsValue.IsUserEntered = (bool)row["RTOResultsValueUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.FullCaseOutTag])
                    {
                        theVariable.FullCaseOutTag.TheValue = row["FullCaseOutTag"];
                        theVariable.FullCaseOutTag.IsUserEntered = (bool)row["FullCaseOutTagUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.ShadowPrice])
                    {
                        theVariable.ShadowPrice.TheValue = row["ShadowPrice"];
                        theVariable.ShadowPrice.IsUserEntered = (bool)row["ShadowPriceUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.ActiveConstraint])
                    {
                        theVariable.ActiveConstraint.TheValue = row["ActiveConstraint"];
                        theVariable.ActiveConstraint.IsUserEntered = (bool)row["ActiveConstraintUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.RTOResultsMove])
                    {
                        theVariable.RTOResultsMove.TheValue = row["RTOResultsMove"];
                        theVariable.RTOResultsMove.IsUserEntered = (bool)row["RTOResultsMoveUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.ImplementFlag])
                    {
                        theVariable.ImplementFlag.TheValue = row["ImplementFlag"];
                        theVariable.ImplementFlag.IsUserEntered = (bool)row["ImplementFlagUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.ImplementMove])
                    {
                        theVariable.ImplementMove.TheValue = row["ImplementMove"];
                        theVariable.ImplementMove.IsUserEntered = (bool)row["ImplementMoveUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.ImplementTarget])
                    {
                        theVariable.ImplementTarget.TheValue = row["ImplementTarget"];
                        theVariable.ImplementTarget.IsUserEntered = (bool)row["ImplementTargetUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.CtrlLastUpdateTime1])
                    {
                        theVariable.CtrlLastUpdateTime1.TheValue = row["CtrlLastUpdateTime1"];
                        theVariable.CtrlLastUpdateTime1.IsUserEntered = (bool)row["CtrlLastUpdateTime1UserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.CtrlLastUpdateTime2])
                    {
                        theVariable.CtrlLastUpdateTime2.TheValue = row["CtrlLastUpdateTime2"];
                        theVariable.CtrlLastUpdateTime2.IsUserEntered = (bool)row["CtrlLastUpdateTime2UserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.DMCPUpdateFlag])
                    {
                        theVariable.DMCPUpdateFlag.TheValue = row["DMCPUpdateFlag"];
                        theVariable.DMCPUpdateFlag.IsUserEntered = (bool)row["DMCPUpdateFlagUserEntered"];
                    }
                    if (arrChanged[(short)OutputTagItem.VariableType])
                    {
                        // VariableType must be a short column for the unboxing cast to work.
                        theVariable.VariableType = (short)row["VariableType"];
                    }
                    if (arrChanged[(short)OutputTagItem.MID])
                    {
                        theVariable.MIDB = (int)row["MID"];
                    }
                    //
                    // add the VID to the temporary storage of the order of the variables that
                    //     pass the filter
                    //
                    if (iMID == 0 || theVariable.MIDB == iMID)
                    {
                        if (StringUtils.IsVarNamesMatchFilter(theVariable.Name.GetStringValue(), sPattern))
                        {
                            lVIDsForDisplay.Add(sVID);
                        }
                    }
                }
                //
                // get the order of the variables
                //
                if (lVIDsForDisplay.Count > 0)
                {
                    sVIDs = string.Join(AOLConstants.StringSemicolon, lVIDsForDisplay);
                }
                //
                // update the global order of the variables
                //
                if (lOrder.Count > 0)
                {
                    // An empty load never reaches here, so the previous order is kept.
                    m_arrOrder[iOrderIndex] =
                        string.Join(AOLConstants.StringSemicolon, lOrder);
                }
                //
                // delete all the dandling variables
                // 
                if (arrChanged[(short)OutputTagItem.Remap])
                {
                    this.DelDanglingVars();
                }
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

        Cleanup:
            if (lOrder != null)
            {
                lOrder.Clear();
                lOrder = null;
            }
            if (lVIDsForDisplay != null)
            {
                lVIDsForDisplay.Clear();
                lVIDsForDisplay = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }


        /// <summary>
        /// sort the variable list by name
        /// </summary>
        /// <param name="sVIDs">the VIDs of all the variables in the variable group sorted by name,
        ///     empty string if the group holds no variable</param>
        /// <returns>error message, emptry string if no error</returns>
        public string SortVarListByName(out string sVIDs)
        {
            string sErrMsg = "";

            sVIDs = "";

            try
            {
                // An empty group returns an empty sVIDs and no error.
                if (this.dicVar.Count == 0)
                {
                    goto Cleanup;
                }

                int[] arrVIDs = new int[this.dicVar.Count];
                string[] arrVarNames = new string[this.dicVar.Count];

                int i = 0;
                foreach (Var var in this.dicVar.Values)
                {
                    arrVIDs[i] = var.VarID;
                    arrVarNames[i] = var.Name.GetStringValue();

                    i += 1;
                }

                // The names and IDs are sorted as parallel arrays, so each ID stays paired with
                // its name; names compare case-insensitively.
                sErrMsg = AOLSort.ShellSortStrings(ref arrVarNames, ref arrVIDs, StringComparison.InvariantCultureIgnoreCase);

                if (sErrMsg.Length > 0)
                {
                    goto Cleanup;
                }

                // The name array is reused to hold the sorted IDs as strings, e.g. IDs 7, 3 become
                // "7" and "3" joined with the semicolon constant.
                for (int j = 0; j < arrVIDs.Length; j ++)
                {
                    arrVarNames[j] = arrVIDs[j].ToString();
                }

                sVIDs = string.Join(AOLConstants.StringSemicolon, arrVarNames);
                // The sorted ID list is stored as the order for the Name column so later reads can
                // reuse it.
                this.SetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"), sVIDs);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

        Cleanup:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// get all the source tags and the variable IDs that link
        /// to the variables
        /// </summary>
        /// <param name="dicSourceTag">the dictionary with source tags and the variable IDs
        ///     that the variables are based on</param>
        /// <returns>error message, empty string if no error</returns>
        public string GetAllSourceTags(out Dictionary<string, string> dicSourceTag)
        {
            string sErrMsg = "";

            dicSourceTag = null;

            try
            {
                dicSourceTag = new Dictionary<string, string>();
                foreach (Var theVar in this.dicVar.Values)
                {
                    // Only positive integer source tags are listed; zero or negative values are
                    // skipped.
                    if (theVar.SourceTag.GetIntValue() > 0)
                    {
                        string sKey = theVar.SourceTag.GetIntValue().ToString();
                        
                        // When several variables share one source tag, the first one enumerated
                        // keeps it and later ones are ignored.
                        if (!dicSourceTag.ContainsKey(sKey))
                        {
                            dicSourceTag.Add(sKey, theVar.VarID.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Check whether the variable exists
        /// </summary>
        /// <param name="iMID">the model ID the variable belongs to</param>
        /// <param name="sName">the current variable name</param>
        /// <returns>whether the variable exists</returns>
        public bool VariableExists(int iMID, string sName)
        {
            string sErrMsg = "";
            bool bExists = false;

            try
            {
                // The name is upper-cased because the lookup keys are stored in upper case when
                // variables are loaded.
                string sKey = StringUtils.GetKey(iMID.ToString(), sName.ToUpper());
                bExists = this.dicVarByName.ContainsKey(sKey);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();

                // Unlike the other members, this one throws instead of returning the message,
                // since its return value is the answer itself.
                throw new Exception(sErrMsg);
            }

            return bExists;
        }

        /// <summary>
        /// Check whether the variable exists
        /// </summary>
        /// <param name="iVID">the variable ID</param>
        /// <param name="bExists">whether the variable ID can be found in the variable collection</param>
        /// <returns>error messgae, empty string if no error</returns>
        public string VariableExistsForGivenVID(int iVID, out bool bExists)
        {
            string sErrMsg = "";

            bExists = false;

            try
            {
                string sVID = iVID.ToString();
                bExists = this.dicVar.ContainsKey(sVID);
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// rename the variable corresponding to a variable ID
        /// </summary>
        /// <param name="sVID">the variable ID</param>
        /// <param name="sModelName">the model name</param>
        /// <param name="iMID">the model ID</param>
        /// <param name="sOldNameInDB">the variable name in the database</param>
        /// <param name="sNewNameInDB">the custom variable name that the user has chosen</param>
        /// <returns>error message, empty string if no error</returns>
        public string RenameAVariable(string sVID, string sModelName, int iMID, string sOldNameInDB, string sNewNameInDB)
        {
            string sErrMsg = "";

            try
            {
                if (!this.dicVar.ContainsKey(sVID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.VariableIDNotRecognized, sVID);
                    goto Cleanup;
                }

                Var theVar = this.dicVar[sVID];
                // The name comparison ignores case, so a caller may pass the old name in any case.
                if (string.Compare(theVar.Name.GetStringValue(), sOldNameInDB, true) != 0)
                {
                    // Stored names hold a replacement token for double quotes; it is turned back
                    // into a quote only for the message.
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheRetrievedVariableNameDoesNotMatchThePassedInValue,
                        theVar.Name.GetStringValue().Replace(AOLConstants.DoubleQuoteReplacement, "\""),
                        sOldNameInDB.Replace(AOLConstants.DoubleQuoteReplacement, "\""));
                    goto Cleanup;
                }

                string sModelID = iMID.ToString();
                string sOldKeyValue = StringUtils.GetKey(sModelID, sOldNameInDB);
                string sNewKeyValue = StringUtils.GetKey(sModelID, sNewNameInDB);

                if (!this.dicVarByName.ContainsKey(sOldKeyValue))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.TheRetrievedVariableNameDoesNotExistInTheCurrentVariableNameCollection,
                        sOldKeyValue.Replace(AOLConstants.DoubleQuoteReplacement, "\""));
                    goto Cleanup;
                }
                //
                // once everything is all right, do the lookup keys and names update
                //
                // The containment check above guarantees Remove finds the old key. The new key is
                // added first: Add throws if another variable already holds sNewKeyValue, and the
                // exception is caught below while Name and the old key still stand.
                if (sNewKeyValue != sOldKeyValue)
                {
                    this.dicVarByName.Add(sNewKeyValue, sVID);
                    this.dicVarByName.Remove(sOldKeyValue);
                }
                theVar.Name.TheValue = sNewNameInDB;
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }
        Cleanup:
            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodInfo.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        } 

        #endregion

        #region Private Types

        /// <summary>
        /// the positions of the flags in arrChanged used by SetVarIOLink
        /// </summary>
        private enum VarIOLinkItem : short
        {
            Addition = 0,
            Remap = 1,
            Rename = 2,
            SourceTag = 3,
            AltSourceTag = 4,
            TargetTag = 5,
            RTOResultsValue = 6,
            VariableType = 7,
            MID = 8
        }

        /// <summary>
        /// the positions of the flags in arrChanged used by SetRampCfg
        /// </summary>
        private enum RampCfgItem : short
        {
            Addition = 0,
            Remap = 1,
            Rename = 2,
            RTOResultsValue = 3,
            RTOResultsMove = 4,
            SetPoint = 5,
            DMCHigh = 6,
            DMCLow = 7,
            OptDV = 8,
            CtrlDV1 = 9,
            CtrlDV2 = 10,
            CtrlDV3 = 11,
            ImplementFlag = 12,
            ImplementMove = 13,
            ImplementTarget = 14,
            StartPosition = 15,
            CtrlLastRunTime1 = 16,
            CtrlLastRunTime2 = 17,
            CtrlLastUpdateTime1 = 18,
            CtrlLastUpdateTime2 = 19,
            DMCPUpdateFlag = 20,
            ImplementationPeriod = 21,
            ImplementationDelay = 22,
            DMCCritical = 23,
            MID = 24
        }

        /// <summary>
        /// the positions of the flags in arrChanged used by SetOutputTag
        /// </summary>
        private enum OutputTagItem : short
        {
            Addition = 0,
            Remap = 1,
            Rename = 2,
            TargetTag = 3,
            RTOResultsValue = 4,
            FullCaseOutTag = 5,
            ShadowPrice = 6,
            ActiveConstraint = 7,
            RTOResultsMove = 8,
            ImplementFlag = 9,
            ImplementMove = 10,
            ImplementTarget = 11,
            CtrlLastUpdateTime1 = 12,
            CtrlLastUpdateTime2 = 13,
            DMCPUpdateFlag = 14,
            VariableType = 15,
            MID = 16
        }

        #endregion
    }
}
