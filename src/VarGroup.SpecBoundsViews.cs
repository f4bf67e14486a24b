using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
namespace WelraRel
{
    ////// A group of variables.
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        ////// Store variable related information retrieved from the source data table into dicVar.
        public string SetVarGSpec(Int16 iOrderIndex, bool[] arrChanged, DataTable rs,
            Int32 iMID, string sFilter, out string sVIDs)
        {
            // The return value is the error text. An empty string means success, and any other
            // value is a message with the routine name appended at FuncExit. Callers test its
            // length, so nothing here throws back to them.
            string sErrMsg = "";
            string sFilterPattern;
            List<string> lsIDs = null;
            List<string> lsMatchedIDs = null;
            int iVID;
            string sVID;
            Var oVar;
            bool bNew;
            string sName = "";
            string sFullName = "";

            // The out value starts empty so that it is defined on every exit path, including the
            // early gotos and the catch block. It stays empty when no variable passes the process
            // and name checks.
            sVIDs = "";
            try
            {
                /// first change m_arrOrder to be empty, so that the orders are not computed until later (if needed)
                /// ordering by default should not take long
                if ((arrChanged[0] == true) || (arrChanged[1] == true))
                {
                    // arrChanged[0] and arrChanged[1] are general flags, while arrChanged[2]
                    // onward map one to one to the columns in the ResetOrder list below. The array
                    // must reach index 21 here. A shorter array throws IndexOutOfRangeException,
                    // which the catch turns into the returned message.
                    InvalidateOrder();
                }
                /// clear update flag
                if (arrChanged[1] == true)
                {
                    // This is the first half of a full refresh. Every DelDanglingVars call below
                    // is gated by the same arrChanged[1] flag, so it only runs after this call in
                    // the same pass. The loop sets Updated on each returned row in between, and
                    // that marks which variables are kept.
                    InitUpdateFlag();
                }
                /// handle empty input table
                if (rs.Rows.Count == 0)
                {
                    // A full refresh with no rows removes the variables that lost their update
                    // flag above. That can be every variable in the group.
                    InvalidateOrder();
                    if (arrChanged[1] == true)
                    {
                        /// table is empty which also means no variables are returned by the query
                        DelDanglingVars();
                    }
                    // On an empty table, sVIDs stays empty and m_arrOrder[iOrderIndex] is not
                    // rewritten.
                    goto FuncExit;
                }
                /// use filter to narrow down the number of variables
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                // A bad filter leaves the method before any row is read. If arrChanged[1] was set,
                // the update flags are already cleared, but DelDanglingVars does not run on this
                // path, so no variable is dropped.
                if (sErrMsg.Length > 0)
                {
                    goto FuncExit;
                }
                ///----------------------------------------
                /// set collection and other intermediate variables
                ///----------------------------------------
                lsIDs = new List<string>();
                lsMatchedIDs = new List<string>();

                if (arrChanged[2] == true)
                {
                    // Only the sort orders of columns whose values are about to be overwritten are
                    // reset, so cached orders for untouched columns stay usable. Each index here
                    // must match the column written under the same arrChanged index in the row
                    // loop.
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[3] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Description"));
                }
                if (arrChanged[4] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName"));
                }
                if (arrChanged[5] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType"));
                }
                if (arrChanged[6] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits"));
                }
                if (arrChanged[7] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTag"));
                }
                if (arrChanged[8] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "AltSourceTag"));
                }
                if (arrChanged[9] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Critical"));
                }
                if (arrChanged[10] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MeasProcFlag"));
                }
                if (arrChanged[11] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ParameterPair"));
                }
                if (arrChanged[12] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SecMeas"));
                }
                if (arrChanged[13] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PairedTo"));
                }
                if (arrChanged[14] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "AlternateTo"));
                }
                if (arrChanged[15] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "UnitsInModel"));
                }
                if (arrChanged[16] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SpecType"));
                }
                if (arrChanged[17]  == true)
                {
                   ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SourceTagType"));
                }
                if (arrChanged[18] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag"));
                }
                if (arrChanged[19] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue"));
                }
                if (arrChanged[20] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }
                if (arrChanged[21] == true)
                {
                    // The MID order is reset because MIDB can change under arrChanged[21] below.
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }

                ///----------------------------------------
                /// process each of the rows one at a time
                ///----------------------------------------
                foreach (DataRow aRow in rs.Rows)
                {
                    bNew = false;

                    // These direct casts require VarID to be a non-null int column. A DBNull or
                    // another type throws, the catch turns it into the returned message, and rows
                    // already processed keep their new values.
                    iVID = (int)aRow["VarID"];

                    // Variables are keyed by the decimal text of VarID. For example, VarID 42 is
                    // stored under "42", and that same text goes into lsIDs and the joined id
                    // strings.
                    sVID = iVID.ToString();

                    ///----------------------------------------
                    /// get corresponding variable from vg dictionary
                    /// create if not found
                    ///----------------------------------------
                    if (dicVar.ContainsKey(sVID))
                    {
                        oVar = dicVar[sVID];
                    }
                    else
                    {
                        oVar = new Var();
                        // A row whose VarID is not yet known creates an empty Var. Only the
                        // columns flagged in arrChanged are filled in, so a new variable loaded
                        // with few flags set has default values for the rest.
                        dicVar.Add(sVID, oVar);
                        bNew = true;
                    }
                    // This marks the variable as still present in the result, so a later
                    // DelDanglingVars leaves it in place.
                    oVar.Updated = true;

                    oVar.VarID = iVID;

                    /// keep track of the webIDs of the new set
                    ///  so that the ones in the group but no longer in 
                    ///  the new set can be removed
                    lsIDs.Add(sVID);

                    if (arrChanged[2] == true)
                    {
                        /// since dicVarByName contains the names of varibles from different processes
                        ///  identify the varible names by its full name
                        /// full name is process name (in args[0]) + "_" + var name
                        ///default filter is all varibles from all processes
                        /// var name may be changed if it has revision and therefore both
                        ///  the full name prior to revising and the one after the revision
                        ///  in the xref table
                        sName = aRow["Name"].ToString();
                        // The lookup key joins the MID column text, an underscore and the name.
                        // For example, MID 3 and Name "FeedRate" give "3_FeedRate", stored as
                        // "3_FEEDRATE", so lookups ignore case.
                        sFullName = aRow["MID"].ToString() + "_" + sName;

                        /// fill in lookup dictionary
                        if (!bNew)
                        {
                            // The old key must be removed before Name is overwritten below,
                            // because GetVarFullName is read from the variable's current state. If
                            // the new name were assigned first, the stale key would stay in
                            // dicVarByName.
                            dicVarByName.Remove(oVar.GetVarFullName().ToUpper());
                        }
                        // Dictionary.Add throws ArgumentException if the upper-cased key already
                        // exists, for example when two rows share MID and name apart from letter
                        // case. The catch then ends the whole load partway through.
                        dicVarByName.Add(sFullName.ToUpper(), sVID);

                        oVar.Name.TheValue = sName;
                        // Each value column is paired with a "<column>UserEntered" column. That
                        // column is cast straight to bool, so a DBNull there throws.
                        oVar.Name.IsUserEntered = (bool)aRow["NameUserEntered"];                        
                    }
                    if (arrChanged[3] == true)
                    {
                        oVar.Description.TheValue = aRow["Description"];
                        oVar.Description.IsUserEntered = (bool)aRow["DescriptionUserEntered"];  
                    }
                    if (arrChanged[4] == true)
                    {
                        if (aRow["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // A null display name is stored as "" rather than DBNull, unlike the
                            // TheValue fields, which receive the raw cell, DBNull included.
                            oVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            oVar.PhysicalTypeDisplayName = aRow["PhysicalTypeDisplayName"].ToString();
                        }
                    }
                    if (arrChanged[5] == true)
                    {
                        oVar.VarUnitsType.TheValue = aRow["VarUnitsType"];
                        oVar.VarUnitsType.IsUserEntered = (bool)aRow["VarUnitsTypeUserEntered"];                        
                    }
                    if (arrChanged[6] == true)
                    {
                        oVar.VariableUnits.TheValue = aRow["VariableUnits"];
                        oVar.VariableUnits.IsUserEntered = (bool)aRow["VariableUnitsUserEntered"];                        
                    }
                    if (arrChanged[7] == true)
                    {
                        oVar.SourceTag.TheValue = aRow["SourceTag"];
                        oVar.SourceTag.IsUserEntered = (bool)aRow["SourceTagUserEntered"];
                    }
                    if (arrChanged[8] == true)
                    {
                        oVar.AltSourceTag.TheValue = aRow["AltSourceTag"];
                        oVar.AltSourceTag.IsUserEntered = (bool)aRow["AltSourceTagUserEntered"];                        
                    }
                    if (arrChanged[9] == true)
                    {
                        oVar.Critical.TheValue = aRow["Critical"];
                        oVar.Critical.IsUserEntered = (bool)aRow["CriticalUserEntered"];                        
                    }
                    if (arrChanged[10] == true)
                    {
                        oVar.MeasProcFlag.TheValue = aRow["MeasProcFlag"];
                        oVar.MeasProcFlag.IsUserEntered = (bool)aRow["MeasProcFlagUserEntered"];
                    }
                    if (arrChanged[11] == true)
                    {
                        oVar.ParameterPair.TheValue = aRow["ParameterPair"];
                        oVar.ParameterPair.IsUserEntered = (bool)aRow["ParameterPairUserEntered"];                        
                    }
                    if (arrChanged[12] == true)
                    {
                        oVar.SecMeas.TheValue = aRow["SecMeas"];
                        oVar.SecMeas.IsUserEntered = (bool)aRow["SecMeasUserEntered"];                        
                    }
                    if (arrChanged[13] == true)
                    {
                        oVar.PairedTo.TheValue = aRow["PairedTo"];
                        oVar.PairedTo.IsUserEntered = (bool)aRow["PairedToUserEntered"];                        
                    }
                    if (arrChanged[14] == true)
                    {
                        oVar.AlternateTo.TheValue = aRow["AlternateTo"];
                        oVar.AlternateTo.IsUserEntered = (bool)aRow["AlternateToUserEntered"];                        
                    }
                    if (arrChanged[15] == true)
                    {
                        if (aRow["UnitsInModel"] == DBNull.Value)
                        {
                            // UnitsInModel gets the same treatment: a null cell becomes "".
                            oVar.UnitsInModel = "";
                        }
                        else
                        {
                            oVar.UnitsInModel = aRow["UnitsInModel"].ToString();
                        }
                    }
                    if (arrChanged[16] == true)
                    {
                        // SpecType is cast directly to int, so the column must not be null and
                        // must be a boxed int. A different integer width also throws here.
                        oVar.SpecType = (int)aRow["SpecType"];
                    }
                    if (arrChanged[17] == true)
                    {
                        oVar.SourceTagType.TheValue = aRow["SourceTagType"];
                        oVar.SourceTagType.IsUserEntered = (bool)aRow["SourceTagTypeUserEntered"];
                    }
                    if (arrChanged[18] == true)
                    {
                        oVar.TargetTag.TheValue = aRow["TargetTag"];
                        oVar.TargetTag.IsUserEntered = (bool)aRow["TargetTagUserEntered"];
                    }
                    if (arrChanged[19] == true)
                    {
                        oVar.RTOResultsValue.TheValue = aRow["RTOResultsValue"];
                        oVar.RTOResultsValue.IsUserEntered = (bool)aRow["RTOResultsValueUserEntered"];
                    }
                    if (arrChanged[20] == true)
                    {
                        // VariableType must arrive as a 16-bit integer. Unboxing an Int32 cell to
                        // Int16 throws InvalidCastException.
                        oVar.VariableType = (Int16)aRow["VariableType"];
                    }
                    if (arrChanged[21] == true)
                    {
                        ///----------------------------------------
                        /// iMID == -1                                          unknown - not required
                        /// iMID == 0   - "All Processes"   -> update MIDs
                        /// iMID >= start of suite ids      -> equal MIDs
                        ///----------------------------------------
                        oVar.MIDB = (int)aRow["MID"];
                    }

                    ///----------------------------------------
                    /// if it is clear update, skip comparison b/c iMID value set to 0
                    ///  more properly should set flag also, but not needed cause later
                    ///  code checks flag first
                    /// also skip condition check if it retrieved based on ID
                    ///----------------------------------------
                    if ((iMID == 0) || (oVar.MIDB == iMID))
                    {
                        ///----------------------------------------
                        /// Update varIDs to be displayed hiddenly in grid view control
                        ///  these are the ids of the variables satisfying the filter condition
                        ///  presumably all variables created are added regardless whether they are matching filter
                        ///  this is used to pass ids to Bounds view to highlight the variables
                        ///  in this view already set 
                        ///----------------------------------------
                        if (StringUtils.IsVarNamesMatchFilter(oVar.Name.GetStringValue(), sFilterPattern) == true)
                        {
                            lsMatchedIDs.Add(sVID);
                        }
                    }
                }

                ///  if the filter resulted  non-blank name display field of the view
                ///  then set the variable ids of matched filter condition in the view
                ///  this is used by Graph view
                ///  the filter condition is assumed to be the same in both views
                if (lsMatchedIDs.Count > 0)
                {
                    // The matched ids are joined with AOLConstants.StringSemicolon, for example
                    // "3;7;12", in table row order. If nothing matched, sVIDs stays "".
                    sVIDs = String.Join(AOLConstants.StringSemicolon, lsMatchedIDs);
                }
                if (lsIDs.Count > 0)
                {
                    // The cached order for this view is replaced with the ids in the order the
                    // query returned them. Any earlier entry at iOrderIndex is overwritten.
                    m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lsIDs);
                }
                ///----------------------------------------
                /// find out if there are variables that need to be removed
                /// remove later if any to preserve original order as much possible
                ///----------------------------------------
                if (arrChanged[1] == true)
                {
                    // Removal runs only after every row has been seen, so that any variable
                    // flagged Updated in this pass is kept. An exception in the loop skips this
                    // step, so earlier variables stay in the group.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including bad casts, missing columns and duplicate name keys,
                // becomes text here. Changes made to dicVar and dicVarByName before the failure
                // are not rolled back.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        FuncExit:
            if (lsIDs != null)
            {
                lsIDs.Clear();
                lsIDs = null;
            }
            if (lsMatchedIDs != null)
            {
                lsMatchedIDs.Clear();
                lsMatchedIDs = null;
            }
            if (sErrMsg.Length > 0)
            {
                // For example, a failed call returns the message, its stack trace, and then a line
                // of the form "Routine=VarGroup.<method signature>".
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }    

        ////// Store variable related information retrieved from the source data table into dicVar.
        public string SetVarGBackUp(Int16 iOrderIndex, bool[] arrChanged, DataTable rs,
            Int32 iMID, string sFilter, out string sVIDs)
        {
            // This works the same way as SetVarGSpec but for backup-value columns. The arrChanged
            // indexes from 2 onward map to a different column list, and the array must reach index
            // 14.
            string sErrMsg = "";
            string sFilterPattern;
            List<string> lsIDs = null;
            List<string> lsMatchedIDs = null;
            int iVID;
            string sVID;
            Var oVar;
            bool bNew;
            string sName = "";
            string sFullName = "";

            sVIDs = "";
            try
            {
                /// first change m_arrOrder to be empty, so that the orders are not computed until later (if needed)
                /// ordering by default should not take long
                if ((arrChanged[0] == true) || (arrChanged[1] == true))
                {
                    InvalidateOrder();
                }
                /// clear update flag
                if (arrChanged[1] == true)
                {
                    InitUpdateFlag();
                }
                /// handle empty input table
                if (rs.Rows.Count == 0)
                {
                    // With no rows, a full refresh drops every variable that was not marked
                    // Updated after InitUpdateFlag. Because the loop never runs, no variable is
                    // marked.
                    InvalidateOrder();
                    if (arrChanged[1] == true)
                    {
                        /// table is empty which also means no variables are returned by the query
                        DelDanglingVars();
                    }
                    goto FuncExit;
                }
                /// use filter to narrow down the number of variables
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                // A filter error exits after the update flags may already be cleared, but without
                // deleting anything.
                if (sErrMsg.Length > 0)
                {
                    goto FuncExit;
                }
                ///----------------------------------------
                /// set collection and other intermediate variables
                ///----------------------------------------
                lsIDs = new List<string>();
                lsMatchedIDs = new List<string>();

                if (arrChanged[2] == true)
                {
                    // Each ResetOrder index must match the column written under the same
                    // arrChanged index in the loop below. In this method, index 3 is
                    // PhysicalTypeDisplayName, not Description.
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[3] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName"));
                }
                if (arrChanged[4] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType"));
                }
                if (arrChanged[5] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits"));
                }
                if (arrChanged[6] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BadDataFlag"));
                }
                if (arrChanged[7] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DefaultValue"));
                }
                if (arrChanged[8] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DefaultCharVal"));
                }
                if (arrChanged[9] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OverrideFlag"));
                }
                if (arrChanged[10] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OverrideValue"));
                }
                if (arrChanged[11] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ParamFlag"));
                }
                if (arrChanged[12] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ParamValue"));
                }
                if (arrChanged[13] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }
                if (arrChanged[14] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }

                ///----------------------------------------
                /// process each of the rows one at a time
                ///----------------------------------------
                foreach (DataRow aRow in rs.Rows)
                {
                    bNew = false;

                    // A null or non-int VarID throws, and the catch keeps the rows already
                    // applied.
                    iVID = (int)aRow["VarID"];

                    sVID = iVID.ToString();

                    ///----------------------------------------
                    /// get corresponding variable from vg dictionary
                    /// create if not found
                    ///----------------------------------------
                    if (dicVar.ContainsKey(sVID))
                    {
                        oVar = dicVar[sVID];
                    }
                    else
                    {
                        oVar = new Var();
                        dicVar.Add(sVID, oVar);
                        // A new variable only gets the columns flagged in this call. The rest keep
                        // their defaults until another load sets them.
                        bNew = true;
                    }
                    oVar.Updated = true;

                    oVar.VarID = iVID;

                    /// keep track of the webIDs of the new set
                    ///  so that the ones in the group but no longer in 
                    ///  the new set can be removed
                    lsIDs.Add(sVID);

                    if (arrChanged[2] == true)
                    {
                        /// since dicVarByName contains the names of varibles from different processes
                        ///  identify the varible names by its full name
                        /// full name is process name (in args[0]) + "_" + var name
                        ///default filter is all varibles from all processes
                        /// var name may be changed if it has revision and therefore both
                        ///  the full name prior to revising and the one after the revision
                        ///  in the xref table
                        sName = aRow["Name"].ToString();
                        // The key is built as MID text plus "_" plus name and upper-cased. For
                        // example, MID 5 and "Temp" give "5_TEMP".
                        sFullName = aRow["MID"].ToString() + "_" + sName;

                        /// fill in lookup dictionary
                        if (!bNew)
                        {
                            // The key built from the old full name must be removed while Name
                            // still holds the previous value. Once Name is set below, it could no
                            // longer be found.
                            dicVarByName.Remove(oVar.GetVarFullName().ToUpper());
                        }
                        // A duplicate key throws, which ends the load with an error message and
                        // leaves the rows before it applied.
                        dicVarByName.Add(sFullName.ToUpper(), sVID);
                        oVar.Name.TheValue = sName;
                        oVar.Name.IsUserEntered = (bool)aRow["NameUserEntered"];                        
                    }
                    if (arrChanged[3] == true)
                    {
                        if (aRow["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // A null display name becomes "". Other value columns keep DBNull in
                            // TheValue.
                            oVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            oVar.PhysicalTypeDisplayName = aRow["PhysicalTypeDisplayName"].ToString();
                        }
                    }
                    if (arrChanged[4] == true)
                    {
                        oVar.VarUnitsType.TheValue = aRow["VarUnitsType"];
                        oVar.VarUnitsType.IsUserEntered = (bool)aRow["VarUnitsTypeUserEntered"];                        
                    }
                    if (arrChanged[5] == true)
                    {
                        oVar.VariableUnits.TheValue = aRow["VariableUnits"];
                        oVar.VariableUnits.IsUserEntered = (bool)aRow["VariableUnitsUserEntered"];                        
                    }
                    if (arrChanged[6] == true)
                    {
                        oVar.BadDataFlag.TheValue = aRow["BadDataFlag"];
                        oVar.BadDataFlag.IsUserEntered = (bool)aRow["BadDataFlagUserEntered"];  
                    }
                    if (arrChanged[7] == true)
                    {
                        oVar.DefaultValue.TheValue = aRow["DefaultValue"];
                        oVar.DefaultValue.IsUserEntered = (bool)aRow["DefaultValueUserEntered"];  
                    }
                    if (arrChanged[8] == true)
                    {
                        oVar.DefaultCharVal.TheValue = aRow["DefaultCharVal"];
                        oVar.DefaultCharVal.IsUserEntered = (bool)aRow["DefaultCharValUserEntered"];                        
                    }
                    if (arrChanged[9] == true)
                    {
                        oVar.OverrideFlag.TheValue = aRow["OverrideFlag"];
                        oVar.OverrideFlag.IsUserEntered = (bool)aRow["OverrideFlagUserEntered"];                        
                    }
                    if (arrChanged[10] == true)
                    {
                        oVar.OverrideValue.TheValue = aRow["OverrideValue"];
                        oVar.OverrideValue.IsUserEntered = (bool)aRow["OverrideValueUserEntered"];                        
                    }
                    if (arrChanged[11] == true)
                    {
                        oVar.ParamFlag.TheValue = aRow["ParamFlag"];
                        oVar.ParamFlag.IsUserEntered = (bool)aRow["ParamFlagUserEntered"];
                    }
                    if (arrChanged[12] == true)
                    {
                        oVar.ParamValue.TheValue = aRow["ParamValue"];
                        oVar.ParamValue.IsUserEntered = (bool)aRow["ParamValueUserEntered"];                        
                    }
                    if (arrChanged[13] == true)
                    {
                        // This unbox needs an Int16 cell. An Int32 or DBNull cell throws.
                        oVar.VariableType = (Int16)aRow["VariableType"];
                    }
                    if (arrChanged[14] == true)
                    {
                        ///----------------------------------------
                        /// iMID == -1                                          unknown - not required
                        /// iMID == 0   - "All Processes"   -> update MIDs
                        /// iMID >= start of suite ids      -> equal MIDs
                        ///----------------------------------------
                        oVar.MIDB = (int)aRow["MID"];
                    }

                    ///----------------------------------------
                    /// if it is clear update, skip comparison b/c iMID value set to 0
                    ///  more properly should set flag also, but not needed cause later
                    ///  code checks flag first
                    /// also skip condition check if it retrieved based on ID
                    ///----------------------------------------
                    if ((iMID == 0) || (oVar.MIDB == iMID))
                    {
                        ///----------------------------------------
                        /// Update varIDs to be displayed hiddenly in grid view control
                        ///  these are the ids of the variables satisfying the filter condition
                        ///  presumably all variables created are added regardless whether they are matching filter
                        ///  this is used to pass ids to Bounds view to highlight the variables
                        ///  in this view already set 
                        ///----------------------------------------
                        if (StringUtils.IsVarNamesMatchFilter(oVar.Name.GetStringValue(), sFilterPattern) == true)
                        {
                            lsMatchedIDs.Add(sVID);
                        }
                    }
                }

                ///  if the filter resulted  non-blank name display field of the view
                ///  then set the variable ids of matched filter condition in the view
                ///  this is used by Graph view
                ///  the filter condition is assumed to be the same in both views
                if (lsMatchedIDs.Count > 0)
                {
                    // The ids are semicolon-joined in row order, or left as "" when nothing
                    // matched.
                    sVIDs = String.Join(AOLConstants.StringSemicolon, lsMatchedIDs);
                }
                if (lsIDs.Count > 0)
                {
                    // The cached order at iOrderIndex is overwritten with the returned row order.
                    m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lsIDs);
                }
                ///----------------------------------------
                /// find out if there are variables that need to be removed
                /// remove later if any to preserve original order as much possible
                ///----------------------------------------
                if (arrChanged[1] == true)
                {
                    // This runs after the loop so that every returned variable has Updated set
                    // first. On an exception it is skipped.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Partial updates made before the exception remain in dicVar and dicVarByName.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        FuncExit:
            if (lsIDs != null)
            {
                lsIDs.Clear();
                lsIDs = null;
            }
            if (lsMatchedIDs != null)
            {
                lsMatchedIDs.Clear();
                lsMatchedIDs = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        ////// Store variable related information retrieved from the source data table into dicVar.
        public string SetVarGBounds(Int16 iOrderIndex, bool[] arrChanged, DataTable rs,
            Int32 iMID, string sFilter, out string sVIDs)
        {
            // This works the same way as SetVarGSpec but for bounds columns. The arrChanged array
            // must reach index 19, and indexes 6 to 17 map to the bounds, step and validity-limit
            // columns.
            string sErrMsg = "";
            string sFilterPattern;
            List<string> lsIDs = null;
            List<string> lsMatchedIDs = null;
            int iVID;
            string sVID;
            Var oVar;
            bool bNew;
            string sName = "";
            string sFullName = "";

            sVIDs = "";
            try
            {
                ///----------------------------------------
                /// first change var group arrOrder to be empty, so that the orders 
                ///  are not computed until later (if needed)
                /// ordering by default should be fast, so there may not be the need for delayed 
                ///  calculation, but this is here for easy extension to include other fields
                ///----------------------------------------
                if ((arrChanged[0] == true) || (arrChanged[1] == true))
                {
                    InvalidateOrder();
                }
                if (arrChanged[1] == true)
                {
                    InitUpdateFlag();
                }
                if (rs.Rows.Count == 0)
                {
                    // An empty result under a full refresh drops every variable, because none is
                    // marked Updated in this pass.
                    InvalidateOrder();
                    if (arrChanged[1] == true)
                    {
                        DelDanglingVars();
                    }
                    goto FuncExit;
                }

                /// use filter to narrow down the number of variables
                sErrMsg = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sErrMsg.Length > 0)
                {
                    // A filter error exits after the update flags may already be cleared, but
                    // without deleting anything.
                    goto FuncExit;
                }

                ///----------------------------------------
                /// set temp variables
                ///  lsIDs         keep track of the ids of the updated records
                ///----------------------------------------
                lsIDs = new List<string>();
                lsMatchedIDs = new List<string>();

                if (arrChanged[2] == true)
                {
                    // Each index here must match the column written under the same arrChanged
                    // index below. A mismatch leaves a stale cached order for the column that
                    // changed.
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name"));
                }
                if (arrChanged[3] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName"));
                }
                if (arrChanged[4] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType"));
                }
                if (arrChanged[5] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits"));
                }
                if (arrChanged[6] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper1Tag"));
                }
                if (arrChanged[7] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper1Flag"));
                }
                if (arrChanged[8] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper2Tag"));
                }
                if (arrChanged[9] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsUpper2Flag"));
                }
                if (arrChanged[10] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower1Tag"));
                }
                if (arrChanged[11] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower1Flag"));
                }
                if (arrChanged[12] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower2Tag"));
                }
                if (arrChanged[13] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "BoundsLower2Flag"));
                }
                if (arrChanged[14] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Step"));
                }
                if (arrChanged[15] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "StepCase"));
                }
                if (arrChanged[16] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptCaseValidityLowerLimit"));
                }
                if (arrChanged[17] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptCaseValidityUpperLimit"));
                }
                if (arrChanged[18] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType"));
                }
                if (arrChanged[19] == true)
                {
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID"));
                }

                ///----------------------------------------
                /// process each of the rows one at a time
                ///----------------------------------------
                foreach (DataRow aRow in rs.Rows)
                {
                    bNew = false;

                    // A null or non-int VarID throws here, and earlier rows stay applied.
                    iVID = (int)aRow["VarID"];

                    sVID = iVID.ToString();

                    ///----------------------------------------
                    /// get corresponding variable from dictionary
                    /// create if not found
                    ///----------------------------------------
                    if (dicVar.ContainsKey(sVID))
                    {
                        oVar = dicVar[sVID];
                    }
                    else
                    {
                        oVar = new Var();
                        dicVar.Add(sVID, oVar);
                        bNew = true;
                    }
                    oVar.Updated = true;

                    oVar.VarID = iVID;

                    /// keep track of the webIDs of the new set
                    ///  so that the ones in the group but no longer in 
                    ///  the new set can be removed
                    lsIDs.Add(sVID);

                    if (arrChanged[2] == true)
                    {
                        /// since dicVarByName contains the names of varibles from different processes
                        ///  identify the varible names by its full name
                        /// full name is process name (in args[0]) + "_" + var name
                        ///  default filter is all varibles from all processes
                        /// if filter specifies
                        ///  1. process name, the first portion of full name, will match the process name
                        ///  2. pattern specified with percentile signs, the second portion will match the
                        ///  pattern
                        /// var name may be changed if it has revision and therefore both
                        ///  the full name prior to revising and the one after the revision
                        ///  The xref table should be consulted frist before retrieving the data of mlids

                        sName = aRow["Name"].ToString();
                        // The MID text plus "_" plus name, upper-cased, is the dicVarByName key.
                        // For example, MID 2 and "Flow" give "2_FLOW".
                        sFullName = aRow["MID"].ToString() + "_" + sName;

                        /// fill in lookup dictionary
                        if (!bNew)
                        {
                            // The old key is removed before Name changes, since the key to remove
                            // is rebuilt from the variable's current state.
                            dicVarByName.Remove(oVar.GetVarFullName().ToUpper());
                        }
                        // If another variable already holds this upper-cased key, Add throws and
                        // the load stops with an error message.
                        dicVarByName.Add(sFullName.ToUpper(), sVID);
                        oVar.Name.TheValue = sName;
                        oVar.Name.IsUserEntered = (bool)aRow["NameUserEntered"];                        
                    }
                    if (arrChanged[3] == true)
                    {
                        if (aRow["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // A null display name is stored as "". Bounds values below keep DBNull
                            // as read.
                            oVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            oVar.PhysicalTypeDisplayName = aRow["PhysicalTypeDisplayName"].ToString();
                        }
                    }
                    if (arrChanged[4] == true)
                    {
                        oVar.VarUnitsType.TheValue = aRow["VarUnitsType"];
                        oVar.VarUnitsType.IsUserEntered = (bool)aRow["VarUnitsTypeUserEntered"];                        
                    }
                    if (arrChanged[5] == true)
                    {
                        oVar.VariableUnits.TheValue = aRow["VariableUnits"];
                        oVar.VariableUnits.IsUserEntered = (bool)aRow["VariableUnitsUserEntered"];                        
                    }
                    if (arrChanged[6] == true)
                    {
                        oVar.BoundsUpper1Tag.TheValue = aRow["BoundsUpper1Tag"];
                        oVar.BoundsUpper1Tag.IsUserEntered = (bool)aRow["BoundsUpper1TagUserEntered"];                        
                    }
                    if (arrChanged[7] == true)
                    {
                        oVar.BoundsUpper1Flag.TheValue = aRow["BoundsUpper1Flag"];
                        oVar.BoundsUpper1Flag.IsUserEntered = (bool)aRow["BoundsUpper1FlagUserEntered"];                        
                    }
                    if (arrChanged[8] == true)
                    {
                        oVar.BoundsUpper2Tag.TheValue = aRow["BoundsUpper2Tag"];
                        oVar.BoundsUpper2Tag.IsUserEntered = (bool)aRow["BoundsUpper2TagUserEntered"];                        
                    }
                    if (arrChanged[9] == true)
                    {
                        oVar.BoundsUpper2Flag.TheValue = aRow["BoundsUpper2Flag"];
                        oVar.BoundsUpper2Flag.IsUserEntered = (bool)aRow["BoundsUpper2FlagUserEntered"];                        
                    }
                    if (arrChanged[10] == true)
                    {
                        oVar.BoundsLower1Tag.TheValue = aRow["BoundsLower1Tag"];
                        oVar.BoundsLower1Tag.IsUserEntered = (bool)aRow["BoundsLower1TagUserEntered"];  
                    }
                    if (arrChanged[11] == true)
                    {
                        oVar.BoundsLower1Flag.TheValue = aRow["BoundsLower1Flag"];
                        oVar.BoundsLower1Flag.IsUserEntered = (bool)aRow["BoundsLower1FlagUserEntered"];  
                    }
                    if (arrChanged[12] == true)
                    {
                        oVar.BoundsLower2Tag.TheValue = aRow["BoundsLower2Tag"];
                        oVar.BoundsLower2Tag.IsUserEntered = (bool)aRow["BoundsLower2TagUserEntered"];                        
                    }
                    if (arrChanged[13] == true)
                    {
                        oVar.BoundsLower2Flag.TheValue = aRow["BoundsLower2Flag"];
                        oVar.BoundsLower2Flag.IsUserEntered = (bool)aRow["BoundsLower2FlagUserEntered"];                        
                    }
                    if (arrChanged[14] == true)
                    {
                        // The Step column is stored in the Step_Renamed member. Its sort order is
                        // the "Step" entry reset under arrChanged[14].
                        oVar.Step_Renamed.TheValue = aRow["Step"];
                        oVar.Step_Renamed.IsUserEntered = (bool)aRow["StepUserEntered"];  
                    }
                    if (arrChanged[15] == true)
                    {
                        oVar.StepCase.TheValue = aRow["StepCase"];
                        oVar.StepCase.IsUserEntered = (bool)aRow["StepCaseUserEntered"];                        
                    }
                    if (arrChanged[16] == true)
                    {
                        oVar.OptCaseValidityLowerLimit.TheValue = aRow["OptCaseValidityLowerLimit"];
                        oVar.OptCaseValidityLowerLimit.IsUserEntered = (bool)aRow["OptCaseValidityLowerLimitUserEntered"];                        
                    }
                    if (arrChanged[17] == true)
                    {
                        oVar.OptCaseValidityUpperLimit.TheValue = aRow["OptCaseValidityUpperLimit"];
                        oVar.OptCaseValidityUpperLimit.IsUserEntered = (bool)aRow["OptCaseValidityUpperLimitUserEntered"];
                    }
                    if (arrChanged[18] == true)
                    {
                        // VariableType must be a 16-bit integer cell. Any other boxed type throws
                        // on unboxing.
                        oVar.VariableType = (Int16)aRow["VariableType"];
                    }
                    if (arrChanged[19] == true)
                    {
                        ///----------------------------------------
                        /// iMID == -1                                          unknown - not required
                        /// iMID == 0   - "All Processes"   -> update MIDs
                        /// iMID >= start of suite ids      -> equal MIDs
                        ///----------------------------------------
                        oVar.MIDB = (int)aRow["MID"];
                    }

                    ///----------------------------------------
                    /// if it is clear update, skip comparison b/c iMID value set to 0
                    ///  more properly should set flag also, but not needed cause later
                    ///  code checks flag first
                    /// also skip condition check if it retrieved based on ID
                    ///----------------------------------------
                    if ((iMID == 0) || (oVar.MIDB == iMID))
                    {
                        // The test uses the current Name, which comes from an earlier load when
                        // arrChanged[2] is not set. A non-match only leaves the id out of sVIDs
                        // and keeps the variable in the group.
                        if (StringUtils.IsVarNamesMatchFilter(oVar.Name.GetStringValue(), sFilterPattern) == true)
                        {
                            /// let use do filtering since capabilities for SQL and (smo?) names to assume
                            ///  an object is in the filter but actually not in the would-be filter the object
                            ///  will be present if included anyway
                            lsMatchedIDs.Add(sVID);
                        }
                    }
                }

                ///  if the filter resulted  non-blank name display field of the view
                ///  then set the variable ids of matched filter condition in the view
                ///  this is used by Graph view
                ///  the filter condition is assumed to be the same in both views
                if (lsMatchedIDs.Count > 0)
                {
                    // For example, matched VarIDs 4 and 9 give "4;9". With no match, sVIDs stays
                    // "".
                    sVIDs = String.Join(AOLConstants.StringSemicolon, lsMatchedIDs);
                }
                if (lsIDs.Count > 0)
                {
                    // The order string follows the table's row order, and a repeated VarID appears
                    // in it twice.
                    m_arrOrder[iOrderIndex] = String.Join(AOLConstants.StringSemicolon, lsIDs);
                }

                ///----------------------------------------
                /// find out if there is records that need to be removed
                /// remove later if any to preserve original order as much possible
                ///----------------------------------------
                if (arrChanged[1] == true)
                {
                    // This must follow the loop so that each returned variable is marked Updated
                    // before removal. An exception skips it.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace are returned instead of thrown. Changes applied
                // before the failure remain.
                sErrMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        FuncExit:
            if (lsIDs != null)
            {
                lsIDs.Clear();
                lsIDs = null;
            }
            if (lsMatchedIDs != null)
            {
                lsMatchedIDs.Clear();
                lsMatchedIDs = null;
            }
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name +
                    "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
    }

}
