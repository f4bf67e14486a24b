/*
 * Refreshes a VarGroup's cached Var objects from a DataTable, with one method per column set that
 * all follow the same flow. Caller flags pick which columns changed. Each flagged column's order
 * slot is reset, then each row is found or created in dicVar by its VarID text and gets its
 * flagged fields copied. A renamed Var is rekeyed in dicVarByName. All row ids are joined into
 * m_arrOrder, and ids passing the model and name filter go out through sVIDs. Under arrChanged[1],
 * InitUpdateFlag before the rows and DelDanglingVars after them bracket the per-row Updated marks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        /// <summary>
        /// Applies the StartPosition through WeightTag column set, so arrChanged must have at least
        /// 22 entries, with VariableType at 20 and MID at 21. Reading an index past its end throws
        /// IndexOutOfRangeException, which the catch turns into the returned text. iOrderIndex
        /// picks the m_arrOrder slot that receives row ids in table order. iMID of 0 admits every
        /// model into sVIDs; any other value admits only Vars whose MIDB equals it. An empty return
        /// means success.
        /// </summary>
        public string SetVarGOptIn(short iOrderIndex, bool[] arrChanged, System.Data.DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            // Empty means success. Any non-empty text reaching FuncExit is treated as an error and
            // gets the routine name appended.
            string sRet = "";
            string sFilterPattern;
            // Both lists stay null until the filter pattern is built, so the early goto paths
            // reach FuncExit with nothing to clear.
            List<string> arrSorted = null;
            List<string> arrSortedFiltered = null;
            int iVarID;
            string sVarID;
            Var aVar;
            bool new_entry;
            string sVName;
            string sVKey = "";
            // Assigned before the try so the out parameter is set on every path, including early
            // exits and exceptions. It is filled only when at least one row passes both the model
            // and the name test.
            sVIDs = "";

            // shall call SetVarGOpt: make sure filter and sorting info are refreshed!
            try
            {
                // arrChanged is an array of flags that is sent to the data access layer top indicate whether certain field has been changed or not
                // arrChanged has 22 bits:
                // arrChanged[0] !! if set, need to re-sort
                // arrChanged[1] !! if set, need to remove Var that is not in the new recordset
                // arrChanged[2] - Name
                // arrChanged[3] - PhysicalTypeDisplayName
                // arrChanged[4] - VarUnitsType
                // arrChanged[5] - VariableUnits
                // arrChanged[6] - StartPosition
                // arrChanged[7] - OptDV
                // arrChanged[8] - OptDVFlag
                // arrChanged[9] - CtrlDV1
                // arrChanged[10] - CtrlDV1Flag
                // arrChanged[11] - CtrlDV2
                // arrChanged[12] - CtrlDV2Flag
                // arrChanged[13] - CtrlDV3
                // arrChanged[14] - CtrlDV3Flag
                // arrChanged[15] - ActionForOffOptOnCtrl
                // arrChanged[16] - ActionForOffOptOffCtrl
                // arrChanged[17] - ManipulatedPair
                // arrChanged[18] - ControlledPair
                // arrChanged[19] - WeightTag
                // arrChanged[20] - VariableType
                // arrChanged[21] - MID
                if (arrChanged[0] || arrChanged[1])
                {
                    // Runs before any row is read whenever either a re-sort or a prune is
                    // requested, so a prune alone also invalidates the order.
                    InvalidateOrder();
                }

                if (arrChanged[1])
                {
                    // Must run before the loop, because each row sets Updated = true on its Var
                    // and DelDanglingVars runs after the loop under the same flag. Moving either
                    // call or the per-row assignment changes which Vars count as present in this
                    // recordset.
                    InitUpdateFlag();
                }

                // An empty table still invalidates the order. With pruning on, DelDanglingVars
                // runs straight after InitUpdateFlag with no Var marked by this call. m_arrOrder
                // is not written and sVIDs stays empty.
                if (rs.Rows.Count == 0)
                {
                    // nothing to update
                    InvalidateOrder();
                    if (arrChanged[1])
                    {
                        DelDanglingVars();
                    }
                    // Skips filter conversion and list creation. FuncExit finds both lists null
                    // and sRet empty, so the method reports success.
                    goto FuncExit;
                }

                // FilterToPattern reports a problem through its return text. sFilterPattern is the
                // form later passed with each Var name to IsVarNamesMatchFilter.
                sRet = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sRet.Length > 0)
                {
                    // A filter conversion error becomes the method's error text before any row is
                    // applied, leaving dicVar and dicVarByName as they were apart from the order
                    // and flag calls already made.
                    goto FuncExit;
                }

                // instead of using (m_sOrders[iOrderIndex] = and ‎.Remove(‎.Length-1))
                // thereby by constantly creating new objects which will put pressure on garbage collecting
                // we use a List of string and fill it with values detected in the IF stream
                arrSorted = new List<string>();
                // arrSorted receives every row id, while arrSortedFiltered receives only ids
                // passing the model and name tests.
                arrSortedFiltered = new List<string>();

                //11/10/2014 2.38.2 - optimized by only calling ResetOrder when the relelated field has been changed
                if (arrChanged[2]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name")); }  // Name
                // Each flagged column's order slot, found by table and column name through
                // GetOrderIndex, is reset once before any row is copied. Columns whose flag is off
                // keep their slot untouched.
                if (arrChanged[3]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName")); }  // PhysicalTypeDN
                if (arrChanged[4]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType")); }  // VarUnitsType
                if (arrChanged[5]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits")); }  // VarUnits
                if (arrChanged[6]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "StartPosition")); }  // StartPosition
                if (arrChanged[7]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptDV")); }  // OptDV
                if (arrChanged[8]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "OptDVFlag")); }  // OptDVFlag
                if (arrChanged[9]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV1")); }  // CtrlDV1
                if (arrChanged[10]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV1Flag")); }  // CtrlDV1Flag
                if (arrChanged[11]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV2")); }  // CtrlDV2
                if (arrChanged[12]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV2Flag")); }  // CtrlDV2Flag
                if (arrChanged[13]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV3")); }  // CtrlDV3
                if (arrChanged[14]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "CtrlDV3Flag")); }  // CtrlDV3Flag
                if (arrChanged[15]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ActionForOffOptOnCtrl")); }  // ActionForOffOptOnCtrl
                if (arrChanged[16]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ActionForOffOptOffCtrl")); }  // ActionForOffOptOffCtrl
                if (arrChanged[17]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ManipulatedPair")); }  // ManipulatedPair
                if (arrChanged[18]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ControlledPair")); }  // ControlledPair
                if (arrChanged[19]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "WeightTag")); }  // WeightTag
                if (arrChanged[20]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType")); }  // VariableType
                if (arrChanged[21]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID")); }  // MID


                // Rows are handled in table order, which becomes the order of ids in both
                // m_arrOrder and sVIDs.
                foreach (System.Data.DataRow drv in rs.Rows)
                {
                    new_entry = false;
                    // VarID must hold a boxed int. DBNull or another numeric type makes the
                    // unboxing cast throw InvalidCastException, ending the loop with earlier rows
                    // already applied.
                    iVarID = (int)drv["VarID"];
                    sVarID = iVarID.ToString();
                    // dicVar is keyed by the decimal text of VarID, so VarID 42 is stored under
                    // "42". An unknown id creates a fresh Var that this row fills.
                    if (dicVar.ContainsKey(sVarID))
                    {
                        aVar = dicVar[sVarID];
                    }
                    else
                    {
                        aVar = new Var();
                        // The new Var is stored before any field is copied. If a later cast on
                        // this row throws, it stays in dicVar holding only the fields copied so
                        // far.
                        dicVar.Add(sVarID, aVar);
                        new_entry = true;
                    }

                    // Marks the Var as present in this recordset for the prune step. VarID is
                    // assigned on every row so a newly created Var carries its id.
                    aVar.Updated = true;
                    aVar.VarID = iVarID;

                    // Added before any filtering, so m_arrOrder lists every row while sVIDs lists
                    // only matches.
                    arrSorted.Add(sVarID);
                    if (arrChanged[2])
                    {
                        sVName = drv["Name"].ToString();
                        // The name key joins the row's MID column text and the name. For example,
                        // MID 3 and name "tc101" give "3_tc101", stored uppercased as "3_TC101" so
                        // lookups ignore case. The MID column is read here even when
                        // arrChanged[21] is off.
                        sVKey = drv["MID"].ToString() + "_" + sVName;
                        // The old key comes from GetVarFullName, called before Name.TheValue is
                        // overwritten, so it reflects the Var's state prior to this row. A Var
                        // created on this row has no earlier key to drop.
                        if (!new_entry)
                        {
                            // editing an existing Var record; remove the existing one in dicVarByName first
                            dicVarByName.Remove(aVar.GetVarFullName().ToUpper());
                        }
                        // Maps the uppercased name key to the same VarID text used as the dicVar
                        // key, so a name lookup leads through dicVar to the Var object.
                        dicVarByName.Add(sVKey.ToUpper(), sVarID);
                        aVar.Name.TheValue = sVName;
                        // Each UserEntered column must hold a boxed bool. A DBNull there makes the
                        // cast throw and ends the loop.
                        aVar.Name.IsUserEntered = (bool)drv["NameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        // This is the only field here with a null check: DBNull becomes an empty
                        // string, and any other cell becomes its ToString text.
                        if (drv["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // may not be available in BLT_ORACLE for Variables
                            aVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            aVar.PhysicalTypeDisplayName = drv["PhysicalTypeDisplayName"].ToString();
                        }
                    }

                    if (arrChanged[4])
                    {
                        // TheValue receives the raw cell object, so a DBNull cell is passed
                        // through unchanged, unlike PhysicalTypeDisplayName.
                        aVar.VarUnitsType.TheValue = drv["VarUnitsType"];
                        aVar.VarUnitsType.IsUserEntered = (bool)drv["VarUnitsTypeUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        aVar.VariableUnits.TheValue = drv["VariableUnits"];
                        aVar.VariableUnits.IsUserEntered = (bool)drv["VariableUnitsUserEntered"];
                    }

                    if (arrChanged[6])
                    {
                        aVar.StartPosition.TheValue = drv["StartPosition"];
                        aVar.StartPosition.IsUserEntered = (bool)drv["StartPositionUserEntered"];
                    }

                    if (arrChanged[7])
                    {
                        // Each flagged field copies its value and its UserEntered marker from the
                        // same row together. A flag set for a column absent from rs makes the
                        // DataRow indexer throw ArgumentException.
                        aVar.OptDV.TheValue = drv["OptDV"];
                        aVar.OptDV.IsUserEntered = (bool)drv["OptDVUserEntered"];
                    }

                    if (arrChanged[8])
                    {
                        aVar.OptDVFlag.TheValue = drv["OptDVFlag"];
                        aVar.OptDVFlag.IsUserEntered = (bool)drv["OptDVFlagUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        aVar.CtrlDV1.TheValue = drv["CtrlDV1"];
                        aVar.CtrlDV1.IsUserEntered = (bool)drv["CtrlDV1UserEntered"];
                    }

                    if (arrChanged[10])
                    {
                        aVar.CtrlDV1Flag.TheValue = drv["CtrlDV1Flag"];
                        aVar.CtrlDV1Flag.IsUserEntered = (bool)drv["CtrlDV1FlagUserEntered"];
                    }

                    if (arrChanged[11])
                    {
                        aVar.CtrlDV2.TheValue = drv["CtrlDV2"];
                        aVar.CtrlDV2.IsUserEntered = (bool)drv["CtrlDV2UserEntered"];
                    }

                    if (arrChanged[12])
                    {
                        aVar.CtrlDV2Flag.TheValue = drv["CtrlDV2Flag"];
                        aVar.CtrlDV2Flag.IsUserEntered = (bool)drv["CtrlDV2FlagUserEntered"];
                    }

                    if (arrChanged[13])
                    {
                        aVar.CtrlDV3.TheValue = drv["CtrlDV3"];
                        aVar.CtrlDV3.IsUserEntered = (bool)drv["CtrlDV3UserEntered"];
                    }

                    if (arrChanged[14])
                    {
                        aVar.CtrlDV3Flag.TheValue = drv["CtrlDV3Flag"];
                        aVar.CtrlDV3Flag.IsUserEntered = (bool)drv["CtrlDV3FlagUserEntered"];
                    }

                    if (arrChanged[15])
                    {
                        // The two ActionFor columns follow the same value-plus-marker pattern
                        // under flags 15 and 16.
                        aVar.ActionForOffOptOnCtrl.TheValue = drv["ActionForOffOptOnCtrl"];
                        aVar.ActionForOffOptOnCtrl.IsUserEntered = (bool)drv["ActionForOffOptOnCtrlUserEntered"];
                    }

                    if (arrChanged[16])
                    {
                        aVar.ActionForOffOptOffCtrl.TheValue = drv["ActionForOffOptOffCtrl"];
                        aVar.ActionForOffOptOffCtrl.IsUserEntered = (bool)drv["ActionForOffOptOffCtrlUserEntered"];
                    }

                    if (arrChanged[17])
                    {
                        aVar.ManipulatedPair.TheValue = drv["ManipulatedPair"];
                        aVar.ManipulatedPair.IsUserEntered = (bool)drv["ManipulatedPairUserEntered"];
                    }

                    if (arrChanged[18])
                    {
                        aVar.ControlledPair.TheValue = drv["ControlledPair"];
                        aVar.ControlledPair.IsUserEntered = (bool)drv["ControlledPairUserEntered"];
                    }

                    if (arrChanged[19])
                    {
                        aVar.WeightTag.TheValue = drv["WeightTag"];
                        aVar.WeightTag.IsUserEntered = (bool)drv["WeightTagUserEntered"];
                    }

                    // VariableType must be a boxed short in the table. An int there fails the
                    // unboxing cast even though the value would fit.
                    if (arrChanged[20]) { aVar.VariableType = (short)drv["VariableType"]; }

                    // MIDB is refreshed only under this flag. Otherwise the model test below
                    // compares iMID with whatever MIDB the Var already held.
                    if (arrChanged[21]) { aVar.MIDB = (int)drv["MID"]; }

                    // For example, iMID 0 sends every Var on to the name test, while iMID 7 keeps
                    // only Vars whose MIDB is 7, whatever their names.
                    if (iMID == 0 || aVar.MIDB == iMID)
                    {
                        // do not add to arrSortedFiltered if this Var does not belong to active Model.
                        if (StringUtils.IsVarNamesMatchFilter(aVar.Name.GetStringValue(), sFilterPattern))
                        {
                            // The tested name is the Var's current Name. It is this row's name
                            // only when arrChanged[2] is set; otherwise it is the name stored
                            // earlier.
                            arrSortedFiltered.Add(sVarID);
                        }
                    }
                }

                // 11/13/2014 2.38.2 -- optimized
                if (arrSortedFiltered.Count > 0)
                {
                    // For example, ids 5, 9 and 12 in table order with 9 filtered out give "5" and
                    // "12" joined by AOLConstants.StringSemicolon. With no match, sVIDs stays
                    // empty.
                    sVIDs = string.Join(AOLConstants.StringSemicolon, arrSortedFiltered);
                }

                //11/10/2014 2.38.2 -- optimized
                if (arrSorted.Count > 0)
                {
                    // The slot is replaced as a whole by the ids of this table only. This point is
                    // reached only with at least one row, and each row adds one id.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrSorted);
                }



                if (arrChanged[1])
                {
                    // Runs once every row has set its Updated mark, the point at which the whole
                    // recordset has been seen.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including bad casts, missing columns and short flag arrays,
                // becomes the error text with its stack trace. Changes already made to dicVar,
                // dicVarByName and the order stay in place.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            // All paths converge here: both early gotos, normal completion and the catch.
            FuncExit:
            if (arrSorted != null)
            {
                // Dropping the local lists is harmless because string.Join has already produced
                // independent strings from them.
                arrSorted.Clear();
                arrSorted = null;
            }

            if (arrSortedFiltered != null)
            {
                arrSortedFiltered.Clear();
                arrSortedFiltered = null;
            }

            if (sRet.Length > 0)
            {
                // Appends the reflected type name and the method's signature text, so a caller can
                // tell which of the four routines produced the error.
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }


        /// <summary>
        /// Same flow as SetVarGOptIn, but for the RTOResultsValue through ShadowPrice columns.
        /// arrChanged must have at least 15 entries, with VariableType at 13 and MID at 14. Flag
        /// positions therefore differ between the routines even though indices 0 to 5 mean the same
        /// in all of them.
        /// </summary>
        public string SetVarGOptOut(short iOrderIndex, bool[] arrChanged, System.Data.DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sRet = "";
            string sFilterPattern;
            List<string> arrSorted = null;
            List<string> arrSortedFiltered = null;
            int iVarID;
            string sVarID;
            Var aVar;
            bool new_entry;
            string sVName;
            string sVKey = "";
            // Empty on every path unless some row passes both the model and the name test.
            sVIDs = "";

            // shall call SetVarGOpt: make sure filter and sorting info are refreshed!
            try
            {
                // arrChanged is an array of flags that is sent to the data access layer top indicate whether certain field has been changed or not
                // arrChanged has 15 bits:
                // arrChanged[0] !! if set, need to re-sort
                // arrChanged[1] !! if set, need to remove Var that is not in the new recordset
                // arrChanged[2] - Name
                // arrChanged[3] - PhysicalTypeDisplayName
                // arrChanged[4] - VarUnitsType
                // arrChanged[5] - VariableUnits
                // arrChanged[6] - RTOResultsValue
                // arrChanged[7] - RTOResultsMove
                // arrChanged[8] - TargetTag
                // arrChanged[9] - LookAheadResult
                // arrChanged[10] - FullCaseOutTag
                // arrChanged[11] - ActiveConstraint
                // arrChanged[12] - ShadowPrice
                // arrChanged[13] - VariableType
                // arrChanged[14] - MID
                if (arrChanged[0] || arrChanged[1])
                {
                    // Re-sort and prune requests both invalidate the order before rows are read.
                    InvalidateOrder();
                }

                if (arrChanged[1])
                {
                    // Pairs with DelDanglingVars after the loop, with the per-row Updated marks
                    // between them.
                    InitUpdateFlag();
                }

                // With no rows, only order invalidation and the optional prune happen, and the
                // method returns success.
                if (rs.Rows.Count == 0)
                {
                    // nothing to update
                    InvalidateOrder();
                    if (arrChanged[1])
                    {
                        DelDanglingVars();
                    }
                    goto FuncExit;
                }

                // A bad filter stops the method here, before any Var is touched.
                sRet = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sRet.Length > 0)
                {
                    goto FuncExit;
                }

                // instead of using (m_sOrders[iOrderIndex] = and ‎.Remove(‎.Length-1))
                // thereby by constantly creating new objects which will put pressure on garbage collecting
                // we use a List of string and fill it with values detected in the IF stream
                arrSorted = new List<string>();
                arrSortedFiltered = new List<string>();

                //11/10/2014 2.38.2 - optimized by only calling ResetOrder when the relelated field has been changed
                if (arrChanged[2]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name")); }  // Name
                if (arrChanged[3]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName")); }  // PhysicalTypeDN
                if (arrChanged[4]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType")); }  // VarUnitsType
                if (arrChanged[5]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits")); }  // VarUnits
                // Flags 6 to 12 reset the order slots of the result columns from RTOResultsValue
                // to ShadowPrice. MID's slot is reset under flag 14 here, against 21 in
                // SetVarGOptIn.
                if (arrChanged[6]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsValue")); }  // RTOResultsValue
                if (arrChanged[7]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "RTOResultsMove")); }  // RTOResultsMove
                if (arrChanged[8]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "TargetTag")); }  // TargetTag
                if (arrChanged[9]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "LookAheadResult")); }  // LookAheadResult
                if (arrChanged[10]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "FullCaseOutTag")); }  // FullCaseOutTag
                if (arrChanged[11]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ActiveConstraint")); }  // ActiveConstraint
                if (arrChanged[12]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ShadowPrice")); }  // ShadowPrice
                if (arrChanged[13]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType")); }  // VariableType
                if (arrChanged[14]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID")); }  // MID


                foreach (System.Data.DataRow drv in rs.Rows)
                {
                    new_entry = false;
                    // Same unboxing rule as the other routines: VarID must be a boxed int.
                    iVarID = (int)drv["VarID"];
                    sVarID = iVarID.ToString();
                    if (dicVar.ContainsKey(sVarID))
                    {
                        aVar = dicVar[sVarID];
                    }
                    else
                    {
                        aVar = new Var();
                        // A Var created here stays in dicVar even if a later field on the same row
                        // fails.
                        dicVar.Add(sVarID, aVar);
                        new_entry = true;
                    }

                    aVar.Updated = true;
                    aVar.VarID = iVarID;

                    // Every id is kept for m_arrOrder regardless of model or filter.
                    arrSorted.Add(sVarID);
                    if (arrChanged[2])
                    {
                        sVName = drv["Name"].ToString();
                        // For example, MID 12 and name "Feed" give the key "12_FEED" after
                        // uppercasing. The MID cell is read even when flag 14 is off.
                        sVKey = drv["MID"].ToString() + "_" + sVName;
                        // The old key must be removed before the new name is stored, or
                        // GetVarFullName would be computed from the new state.
                        if (!new_entry)
                        {
                            // editing an existing Var record; remove the existing one in dicVarByName first
                            dicVarByName.Remove(aVar.GetVarFullName().ToUpper());
                        }
                        dicVarByName.Add(sVKey.ToUpper(), sVarID);
                        aVar.Name.TheValue = sVName;
                        aVar.Name.IsUserEntered = (bool)drv["NameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        // Only this column maps DBNull to an empty string. Every other field
                        // passes the cell object through.
                        if (drv["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // may not be available in BLT_ORACLE for Variables
                            aVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            aVar.PhysicalTypeDisplayName = drv["PhysicalTypeDisplayName"].ToString();
                        }
                    }

                    if (arrChanged[4])
                    {
                        aVar.VarUnitsType.TheValue = drv["VarUnitsType"];
                        aVar.VarUnitsType.IsUserEntered = (bool)drv["VarUnitsTypeUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        aVar.VariableUnits.TheValue = drv["VariableUnits"];
                        aVar.VariableUnits.IsUserEntered = (bool)drv["VariableUnitsUserEntered"];
                    }

                    if (arrChanged[6])
                    {
                        // Flags 6 to 12 each read a value column and its matching UserEntered
                        // column. Both must exist in rs whenever the flag is set.
                        aVar.RTOResultsValue.TheValue = drv["RTOResultsValue"];
                        aVar.RTOResultsValue.IsUserEntered = (bool)drv["RTOResultsValueUserEntered"];
                    }

                    if (arrChanged[7])
                    {
                        aVar.RTOResultsMove.TheValue = drv["RTOResultsMove"];
                        aVar.RTOResultsMove.IsUserEntered = (bool)drv["RTOResultsMoveUserEntered"];
                    }

                    if (arrChanged[8])
                    {
                        aVar.TargetTag.TheValue = drv["TargetTag"];
                        aVar.TargetTag.IsUserEntered = (bool)drv["TargetTagUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        aVar.LookAheadResult.TheValue = drv["LookAheadResult"];
                        aVar.LookAheadResult.IsUserEntered = (bool)drv["LookAheadResultUserEntered"];
                    }

                    if (arrChanged[10])
                    {
                        aVar.FullCaseOutTag.TheValue = drv["FullCaseOutTag"];
                        aVar.FullCaseOutTag.IsUserEntered = (bool)drv["FullCaseOutTagUserEntered"];
                    }

                    if (arrChanged[11])
                    {
                        aVar.ActiveConstraint.TheValue = drv["ActiveConstraint"];
                        aVar.ActiveConstraint.IsUserEntered = (bool)drv["ActiveConstraintUserEntered"];
                    }

                    if (arrChanged[12])
                    {
                        aVar.ShadowPrice.TheValue = drv["ShadowPrice"];
                        aVar.ShadowPrice.IsUserEntered = (bool)drv["ShadowPriceUserEntered"];
                    }

                    // The cast requires a boxed short in VariableType.
                    if (arrChanged[13]) { aVar.VariableType = (short)drv["VariableType"]; }

                    // Without flag 14, the model test uses the MIDB the Var already had.
                    if (arrChanged[14]) { aVar.MIDB = (int)drv["MID"]; }

                    // iMID 0 skips the model test; otherwise MIDB must equal iMID before the name
                    // test is applied.
                    if (iMID == 0 || aVar.MIDB == iMID)
                    {
                        // do not add to arrSortedFiltered if this Var does not belong to active Model.
                        if (StringUtils.IsVarNamesMatchFilter(aVar.Name.GetStringValue(), sFilterPattern))
                        {
                            arrSortedFiltered.Add(sVarID);
                        }
                    }
                }

                // 11/13/2014 2.38.2 -- optimized
                if (arrSortedFiltered.Count > 0)
                {
                    // Ids are joined in table order, skipping those that failed either test.
                    sVIDs = string.Join(AOLConstants.StringSemicolon, arrSortedFiltered);
                }

                //11/10/2014 2.38.2 -- optimized
                if (arrSorted.Count > 0)
                {
                    // m_arrOrder at iOrderIndex is replaced by all ids of this table.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrSorted);
                }



                if (arrChanged[1])
                {
                    // Runs after the loop so every row of rs has already been marked Updated.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Partial updates made before the exception are kept; only the error text reports
                // the failure.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncExit:
            if (arrSorted != null)
            {
                arrSorted.Clear();
                arrSorted = null;
            }

            if (arrSortedFiltered != null)
            {
                arrSortedFiltered.Clear();
                arrSortedFiltered = null;
            }

            if (sRet.Length > 0)
            {
                // The suffix names this routine through reflection.
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }


        /// <summary>
        /// Same flow for the DMCLow through ObeyStepBoundOnImpl columns. arrChanged must have at
        /// least 16 entries, with VariableType at 14 and MID at 15. A caller building flags for one
        /// routine cannot reuse them for another without remapping positions 6 and up.
        /// </summary>
        public string SetVarGDMCPSPEC(short iOrderIndex, bool[] arrChanged, System.Data.DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sRet = "";
            string sFilterPattern;
            List<string> arrSorted = null;
            List<string> arrSortedFiltered = null;
            int iVarID;
            string sVarID;
            Var aVar;
            bool new_entry;
            string sVName;
            string sVKey = "";
            // Stays empty on early exits and when nothing matches.
            sVIDs = "";

            // shall call SetVarGOpt: make sure filter and sorting info are refreshed!
            try
            {
                // arrChanged is an array of flags that is sent to the data access layer top indicate whether certain field has been changed or not
                // arrChanged has 16 bits:
                // arrChanged[0] !! if set, need to re-sort
                // arrChanged[1] !! if set, need to remove Var that is not in the new recordset
                // arrChanged[2] - Name
                // arrChanged[3] - PhysicalTypeDisplayName
                // arrChanged[4] - VarUnitsType
                // arrChanged[5] - VariableUnits
                // arrChanged[6] - DMCLow
                // arrChanged[7] - DMCLowActive
                // arrChanged[8] - DMCHigh
                // arrChanged[9] - DMCHighActive
                // arrChanged[10] - SetPoint
                // arrChanged[11] - DMCPUpdateFlag
                // arrChanged[12] - DMCCritical
                // arrChanged[13] - ObeyStepBoundOnImpl
                // arrChanged[14] - VariableType
                // arrChanged[15] - MID
                if (arrChanged[0] || arrChanged[1])
                {
                    // Invalidation happens before the empty-table check, so it also applies when
                    // rs has no rows.
                    InvalidateOrder();
                }

                if (arrChanged[1])
                {
                    // Must precede the loop, since the loop's Updated marks are what the later
                    // prune step follows.
                    InitUpdateFlag();
                }

                // With no rows there is nothing to copy, so only the order and the optional prune
                // are handled.
                if (rs.Rows.Count == 0)
                {
                    // nothing to update
                    InvalidateOrder();
                    if (arrChanged[1])
                    {
                        DelDanglingVars();
                    }
                    goto FuncExit;
                }

                // The converted pattern is reused for every row's name test.
                sRet = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sRet.Length > 0)
                {
                    goto FuncExit;
                }

                // instead of using (m_sOrders[iOrderIndex] = and ‎.Remove(‎.Length-1))
                // thereby by constantly creating new objects which will put pressure on garbage collecting
                // we use a List of string and fill it with values detected in the IF stream
                arrSorted = new List<string>();
                arrSortedFiltered = new List<string>();

                //11/10/2014 2.38.2 - optimized by only calling ResetOrder when the relelated field has been changed
                if (arrChanged[2]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name")); }  // Name
                if (arrChanged[3]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName")); }  // PhysicalTypeDN
                if (arrChanged[4]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType")); }  // VarUnitsType
                if (arrChanged[5]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits")); }  // VarUnits
                // Flags 6 to 13 reset the order slots for the DMC limit and flag columns,
                // SetPoint, DMCPUpdateFlag, DMCCritical and ObeyStepBoundOnImpl.
                if (arrChanged[6]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCLow")); }  // DMCLow
                if (arrChanged[7]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCLowActive")); }  // DMCLowActive
                if (arrChanged[8]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCHigh")); }  // DMCHigh
                if (arrChanged[9]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCHighActive")); }  // DMCHighActive
                if (arrChanged[10]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SetPoint")); }  // SetPoint
                if (arrChanged[11]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCPUpdateFlag")); }  // DMCPUpdateFlag
                if (arrChanged[12]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "DMCCritical")); }  // DMCCritical
                if (arrChanged[13]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ObeyStepBoundOnImpl")); }  // ObeyStepBoundOnImpl
                if (arrChanged[14]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType")); }  // VariableType
                if (arrChanged[15]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID")); }  // MID


                foreach (System.Data.DataRow drv in rs.Rows)
                {
                    new_entry = false;
                    // A DBNull or non-int VarID ends processing through the catch.
                    iVarID = (int)drv["VarID"];
                    sVarID = iVarID.ToString();
                    if (dicVar.ContainsKey(sVarID))
                    {
                        aVar = dicVar[sVarID];
                    }
                    else
                    {
                        aVar = new Var();
                        // Later casts on this row can fail after the insert, leaving a partly
                        // filled Var in dicVar.
                        dicVar.Add(sVarID, aVar);
                        new_entry = true;
                    }

                    aVar.Updated = true;
                    aVar.VarID = iVarID;

                    arrSorted.Add(sVarID);
                    if (arrChanged[2])
                    {
                        sVName = drv["Name"].ToString();
                        // Key example: MID 4 and name "pc2" give "4_PC2" after uppercasing.
                        sVKey = drv["MID"].ToString() + "_" + sVName;
                        if (!new_entry)
                        {
                            // editing an existing Var record; remove the existing one in dicVarByName first
                            dicVarByName.Remove(aVar.GetVarFullName().ToUpper());
                        }
                        // The uppercased key maps back to the VarID text used in dicVar.
                        dicVarByName.Add(sVKey.ToUpper(), sVarID);
                        aVar.Name.TheValue = sVName;
                        aVar.Name.IsUserEntered = (bool)drv["NameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        if (drv["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // may not be available in BLT_ORACLE for Variables
                            aVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            aVar.PhysicalTypeDisplayName = drv["PhysicalTypeDisplayName"].ToString();
                        }
                    }

                    if (arrChanged[4])
                    {
                        aVar.VarUnitsType.TheValue = drv["VarUnitsType"];
                        aVar.VarUnitsType.IsUserEntered = (bool)drv["VarUnitsTypeUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        aVar.VariableUnits.TheValue = drv["VariableUnits"];
                        aVar.VariableUnits.IsUserEntered = (bool)drv["VariableUnitsUserEntered"];
                    }

                    if (arrChanged[6])
                    {
                        // DMCLow and DMCHigh are each paired with an Active column under its own
                        // flag, so a bound and its Active state can be refreshed independently.
                        aVar.DMCLow.TheValue = drv["DMCLow"];
                        aVar.DMCLow.IsUserEntered = (bool)drv["DMCLowUserEntered"];
                    }

                    if (arrChanged[7])
                    {
                        aVar.DMCLowActive.TheValue = drv["DMCLowActive"];
                        aVar.DMCLowActive.IsUserEntered = (bool)drv["DMCLowActiveUserEntered"];
                    }

                    if (arrChanged[8])
                    {
                        aVar.DMCHigh.TheValue = drv["DMCHigh"];
                        aVar.DMCHigh.IsUserEntered = (bool)drv["DMCHighUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        aVar.DMCHighActive.TheValue = drv["DMCHighActive"];
                        aVar.DMCHighActive.IsUserEntered = (bool)drv["DMCHighActiveUserEntered"];
                    }

                    if (arrChanged[10])
                    {
                        // SetPoint and the columns after it copy the raw cell and a boxed-bool
                        // UserEntered marker.
                        aVar.SetPoint.TheValue = drv["SetPoint"];
                        aVar.SetPoint.IsUserEntered = (bool)drv["SetPointUserEntered"];
                    }

                    if (arrChanged[11])
                    {
                        aVar.DMCPUpdateFlag.TheValue = drv["DMCPUpdateFlag"];
                        aVar.DMCPUpdateFlag.IsUserEntered = (bool)drv["DMCPUpdateFlagUserEntered"];
                    }

                    if (arrChanged[12])
                    {
                        aVar.DMCCritical.TheValue = drv["DMCCritical"];
                        aVar.DMCCritical.IsUserEntered = (bool)drv["DMCCriticalUserEntered"];
                    }

                    if (arrChanged[13])
                    {
                        aVar.ObeyStepBoundOnImpl.TheValue = drv["ObeyStepBoundOnImpl"];
                        aVar.ObeyStepBoundOnImpl.IsUserEntered = (bool)drv["ObeyStepBoundOnImplUserEntered"];
                    }

                    // VariableType must be a boxed short.
                    if (arrChanged[14]) { aVar.VariableType = (short)drv["VariableType"]; }

                    // MIDB changes only under flag 15.
                    if (arrChanged[15]) { aVar.MIDB = (int)drv["MID"]; }

                    // The model test runs before the name test, so a Var from another model is
                    // left out of sVIDs regardless of its name.
                    if (iMID == 0 || aVar.MIDB == iMID)
                    {
                        // do not add to arrSortedFiltered if this Var does not belong to active Model.
                        if (StringUtils.IsVarNamesMatchFilter(aVar.Name.GetStringValue(), sFilterPattern))
                        {
                            arrSortedFiltered.Add(sVarID);
                        }
                    }
                }

                // 11/13/2014 2.38.2 -- optimized
                if (arrSortedFiltered.Count > 0)
                {
                    // Example: rows 20 and 21 both matching give "20" and "21" joined by
                    // AOLConstants.StringSemicolon.
                    sVIDs = string.Join(AOLConstants.StringSemicolon, arrSortedFiltered);
                }

                //11/10/2014 2.38.2 -- optimized
                if (arrSorted.Count > 0)
                {
                    // Written only on the path with at least one row.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrSorted);
                }



                if (arrChanged[1])
                {
                    // Prune step after all rows are marked.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Error text carries the message and the stack trace; the routine name is appended
                // at FuncExit.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            FuncExit:
            if (arrSorted != null)
            {
                arrSorted.Clear();
                arrSorted = null;
            }

            if (arrSortedFiltered != null)
            {
                arrSortedFiltered.Clear();
                arrSortedFiltered = null;
            }

            if (sRet.Length > 0)
            {
                // The reflected signature identifies SetVarGDMCPSPEC in the error text.
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }


        /// <summary>
        /// Same flow for the ImplementTarget through SetPointChangeOption columns. arrChanged must
        /// have at least 14 entries, the fewest of the four routines, with VariableType at 12 and
        /// MID at 13.
        /// </summary>
        public string SetVarGMisc(short iOrderIndex, bool[] arrChanged, System.Data.DataTable rs, int iMID, string sFilter, out string sVIDs)
        {
            string sRet = "";
            string sFilterPattern;
            List<string> arrSorted = null;
            List<string> arrSortedFiltered = null;
            int iVarID;
            string sVarID;
            Var aVar;
            bool new_entry;
            string sVName;
            string sVKey = "";
            // Out value defaults to empty so every path assigns it.
            sVIDs = "";

            // shall call SetVarGOpt: make sure filter and sorting info are refreshed!
            try
            {
                // arrChanged is an array of flags that is sent to the data access layer top indicate whether certain field has been changed or not
                // arrChanged has 14 bits:
                // arrChanged[0] !! if set, need to re-sort
                // arrChanged[1] !! if set, need to remove Var that is not in the new recordset
                // arrChanged[2] - Name
                // arrChanged[3] - PhysicalTypeDisplayName
                // arrChanged[4] - VarUnitsType
                // arrChanged[5] - VariableUnits
                // arrChanged[6] - ImplementTarget
                // arrChanged[7] - ImplementMove
                // arrChanged[8] - ImplementFlag
                // arrChanged[9] - ImplementationPeriod
                // arrChanged[10] - ImplementationDelay
                // arrChanged[11] - SetPointChangeOption
                // arrChanged[12] - VariableType
                // arrChanged[13] - MID
                if (arrChanged[0] || arrChanged[1])
                {
                    // Either re-sort or prune invalidates the order up front.
                    InvalidateOrder();
                }

                if (arrChanged[1])
                {
                    // Starts the update-flag cycle that DelDanglingVars closes after the loop.
                    InitUpdateFlag();
                }

                // An empty table skips filter conversion and leaves m_arrOrder as it was.
                if (rs.Rows.Count == 0)
                {
                    // nothing to update
                    InvalidateOrder();
                    if (arrChanged[1])
                    {
                        DelDanglingVars();
                    }
                    goto FuncExit;
                }

                // The filter error text, if any, becomes the return value after the routine suffix
                // is added.
                sRet = StringUtils.FilterToPattern(sFilter, out sFilterPattern);
                if (sRet.Length > 0)
                {
                    goto FuncExit;
                }

                // instead of using (m_sOrders[iOrderIndex] = and ‎.Remove(‎.Length-1))
                // thereby by constantly creating new objects which will put pressure on garbage collecting
                // we use a List of string and fill it with values detected in the IF stream
                arrSorted = new List<string>();
                arrSortedFiltered = new List<string>();

                //11/10/2014 2.38.2 - optimized by only calling ResetOrder when the relelated field has been changed
                if (arrChanged[2]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "Name")); }  // Name
                if (arrChanged[3]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "PhysicalTypeDisplayName")); }  // PhysicalTypeDN
                if (arrChanged[4]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VarUnitsType")); }  // VarUnitsType
                if (arrChanged[5]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableUnits")); }  // VarUnits
                // Flags 6 to 11 reset the slots for the implementation columns and
                // SetPointChangeOption. Flags 12 and 13 cover VariableType and MID.
                if (arrChanged[6]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementTarget")); }  // ImplementTarget
                if (arrChanged[7]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementMove")); }  // ImplementMove
                if (arrChanged[8]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementFlag")); }  // ImplementFlag
                if (arrChanged[9]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementationPeriod")); }  // ImplementationPeriod
                if (arrChanged[10]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "ImplementationDelay")); }  // ImplementationDelay
                if (arrChanged[11]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "SetPointChangeOption")); }  // SetPointChangeOption
                if (arrChanged[12]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "VariableType")); }  // VariableType
                if (arrChanged[13]) { ResetOrder(AOLSystemHelper.GetOrderIndex("Variables", "MID")); }  // MID
                
                              
                
                foreach (System.Data.DataRow drv in rs.Rows)
                {
                    new_entry = false;
                    // VarID must unbox as int.
                    iVarID = (int)drv["VarID"];
                    sVarID = iVarID.ToString();
                    if (dicVar.ContainsKey(sVarID))
                    {
                        aVar = dicVar[sVarID];
                    }
                    else
                    {
                        aVar = new Var();
                        // A new Var joins dicVar before its fields are filled.
                        dicVar.Add(sVarID, aVar);
                        new_entry = true;
                    }

                    aVar.Updated = true;
                    aVar.VarID = iVarID;

                    // All ids go into arrSorted, whether or not they later pass the tests.
                    arrSorted.Add(sVarID);
                    if (arrChanged[2])
                    {
                        sVName = drv["Name"].ToString();
                        // Key example: MID 9 and name "T1" give "9_T1". The MID cell is read even
                        // when flag 13 is off.
                        sVKey = drv["MID"].ToString() + "_" + sVName;
                        // Removal before assignment keeps the key taken from the Var's previous
                        // state.
                        if (!new_entry)
                        {
                            // editing an existing Var record; remove the existing one in dicVarByName first
                            dicVarByName.Remove(aVar.GetVarFullName().ToUpper());
                        }
                        dicVarByName.Add(sVKey.ToUpper(), sVarID);
                        aVar.Name.TheValue = sVName;
                        aVar.Name.IsUserEntered = (bool)drv["NameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        if (drv["PhysicalTypeDisplayName"] == DBNull.Value)
                        {
                            // may not be available in BLT_ORACLE for Variables
                            aVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            aVar.PhysicalTypeDisplayName = drv["PhysicalTypeDisplayName"].ToString();
                        }
                    }

                    if (arrChanged[4])
                    {
                        aVar.VarUnitsType.TheValue = drv["VarUnitsType"];
                        aVar.VarUnitsType.IsUserEntered = (bool)drv["VarUnitsTypeUserEntered"];
                    }

                    if (arrChanged[5])
                    {
                        aVar.VariableUnits.TheValue = drv["VariableUnits"];
                        aVar.VariableUnits.IsUserEntered = (bool)drv["VariableUnitsUserEntered"];
                    }

                    if (arrChanged[6])
                    {
                        // Flags 6 to 11 copy each implementation column with its UserEntered
                        // marker. A missing column under a set flag throws through the DataRow
                        // indexer.
                        aVar.ImplementTarget.TheValue = drv["ImplementTarget"];
                        aVar.ImplementTarget.IsUserEntered = (bool)drv["ImplementTargetUserEntered"];
                    }

                    if (arrChanged[7])
                    {
                        aVar.ImplementMove.TheValue = drv["ImplementMove"];
                        aVar.ImplementMove.IsUserEntered = (bool)drv["ImplementMoveUserEntered"];
                    }

                    if (arrChanged[8])
                    {
                        aVar.ImplementFlag.TheValue = drv["ImplementFlag"];
                        aVar.ImplementFlag.IsUserEntered = (bool)drv["ImplementFlagUserEntered"];
                    }

                    if (arrChanged[9])
                    {
                        aVar.ImplementationPeriod.TheValue = drv["ImplementationPeriod"];
                        aVar.ImplementationPeriod.IsUserEntered = (bool)drv["ImplementationPeriodUserEntered"];
                    }

                    if (arrChanged[10])
                    {
                        aVar.ImplementationDelay.TheValue = drv["ImplementationDelay"];
                        aVar.ImplementationDelay.IsUserEntered = (bool)drv["ImplementationDelayUserEntered"];
                    }

                    if (arrChanged[11])
                    {
                        aVar.SetPointChangeOption.TheValue = drv["SetPointChangeOption"];
                        aVar.SetPointChangeOption.IsUserEntered = (bool)drv["SetPointChangeOptionUserEntered"];
                    }

                    // VariableType must be a boxed short.
                    if (arrChanged[12]) { aVar.VariableType = (short)drv["VariableType"]; }

                    // MIDB updates only under flag 13, which affects the model test just below.
                    if (arrChanged[13]) { aVar.MIDB = (int)drv["MID"]; }

                    // iMID 0 skips the model test; any other iMID must equal MIDB.
                    if (iMID == 0 || aVar.MIDB == iMID)
                    {
                        // do not add to arrSortedFiltered if this Var does not belong to active Model.
                        if (StringUtils.IsVarNamesMatchFilter(aVar.Name.GetStringValue(), sFilterPattern))
                        {
                            arrSortedFiltered.Add(sVarID);
                        }
                    }
                }

                // 11/13/2014 2.38.2 -- optimized
                if (arrSortedFiltered.Count > 0)
                {
                    // sVIDs lists matching ids in table order.
                    sVIDs = string.Join(AOLConstants.StringSemicolon, arrSortedFiltered);
                }

                //11/10/2014 2.38.2 -- optimized
                if (arrSorted.Count > 0)
                {
                    // The order slot receives all ids from this table.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, arrSorted);
                }



                if (arrChanged[1])
                {
                    // Prune step after the whole recordset has been marked.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Work done before the exception is not rolled back.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Shared exit for early returns, success and the catch.
            FuncExit:
            if (arrSorted != null)
            {
                arrSorted.Clear();
                arrSorted = null;
            }

            if (arrSortedFiltered != null)
            {
                arrSortedFiltered.Clear();
                arrSortedFiltered = null;
            }

            if (sRet.Length > 0)
            {
                // The routine name is appended only to non-empty error text; success returns
                // empty.
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sRet;
        }
    }

}
