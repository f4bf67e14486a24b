/*
 * Copies rows of a DataTable into the group's Var objects, keyed in dicVar by each row's VarID
 * text, and copies only the columns whose entries in arrChanged are true, so a caller can push a
 * partial update without touching other fields. Before the rows are read, each flagged column's
 * cached string in m_arrOrder is blanked; after them, the Name slot is rebuilt from the VarIDs in
 * row order. Vars missing from dicVar are created and registered in dicVarByName under their
 * upper-cased full name, and renamed ones are moved there. When Records is flagged, InitUpdateFlag
 * runs before the rows, every row's Var is marked Updated, and DelDanglingVars runs after them.
 * Errors are caught and returned as text; an empty string means success, and changes made before a
 * failure stay in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace WelraRel
{
    // A object model of the AOL variable list module
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {

        // Update the variable list using the specified datatable for a specific columns.
        // arrChanged specifies which columns are changed.
        public string SetVariables(System.Data.DataTable rs, bool[] arrChanged)
        {
            // Stays empty on every successful path, the empty-table return included, so a caller
            // tells success from failure by its length. Only the catch block gives it text, and
            // the routine suffix is then appended before it is returned.
            string sRes = "";
            Var aVar;
            string varId;
            // Lives outside the loop, so it keeps its value from row to row. It is only read in
            // the rename branch, which needs an existing Var and the Name flag. Those are exactly
            // the conditions under which it is refreshed for the current row, so a name left over
            // from an earlier row is never compared.
            string sOldName = "";
            // Set per row and true only when the row's VarID was not yet a key of dicVar. That
            // sends the Var's name into dicVarByName through a plain Add instead of the rename
            // path.
            bool bNewVar;
            // Holds the m_arrOrder index of the Name slot. GetOrderIndex's result is stored here
            // without a cast, so it fits a short, and it is widened to int only to index the
            // array.
            short iName;
            // Gathers the VarID text of each processed row in table order, repeats included, and
            // is later joined into the Name slot of m_arrOrder. It starts empty, so a failure
            // before the loop leaves nothing to join.
            System.Collections.Generic.List<string> keptVarIDs = 
                new System.Collections.Generic.List<string>();

            // The whole update sits inside this try, including the reads of arrChanged and
            // rs.Rows. A null table, a null or too short flag array, a column the row lacks, or a
            // cell that fails a cast or parse therefore ends the call with returned error text
            // rather than a thrown exception. Work already done at that point is not undone.
            try
            {
                // Invalidate sort order cache if the columns that need to be sorted on is changed.
                if (arrChanged[(int)Variables_Column.Order] ||
                   arrChanged[(int)Variables_Column.Records])
                {
                    // Order and Records have no slot of their own blanked in the per-column list
                    // below, so this call is this method's only response, before the rows, to a
                    // change in either of them.
                    InvalidateOrder();
                }

                if (arrChanged[(int)Variables_Column.Records])
                {
                    // This call, the Updated mark each row sets in the loop, and DelDanglingVars
                    // after the loop all depend on the same Records flag and must keep this order:
                    // this call first, the marks in between, DelDanglingVars last. Moving either
                    // call into or past the loop would change which Vars are marked at the time it
                    // runs.
                    InitUpdateFlag();
                }

                // If no variable in the model, set everything to default.
                if (rs.Rows.Count == 0)
                {
                    // With no rows this runs whatever the flags are, so a call that flags only,
                    // say, Description still reaches InvalidateOrder here. When Order or Records
                    // is flagged too, InvalidateOrder has then run twice. The per-column blanking
                    // and the Name slot rebuild are both skipped on this path.
                    InvalidateOrder();
                    if (arrChanged[(int)Variables_Column.Records])
                    {
                        // No row marks a Var Updated on this path, so DelDanglingVars runs with
                        // nothing marked since InitUpdateFlag was called at the top under the same
                        // flag.
                        DelDanglingVars();
                    }
                    // Returns the still empty sRes, meaning success. This return leaves the try
                    // directly, so the list cleanup and the routine suffix after the try do not
                    // run, and no Name slot string is built.
                    return sRes;
                }

                if (arrChanged[(int)Variables_Column.Name])
                {
                    // Each flagged column blanks only its own cached string in m_arrOrder, found
                    // by GetOrderIndex with the table name "Variables" and the column id, then
                    // cast to int for the index; unflagged columns keep whatever their slot held.
                    // For Name this blank is short-lived, because after the loop the Name slot is
                    // overwritten with the joined VarIDs whether or not Name was flagged. Example:
                    // flags true only for Description and SetPoint blank those two slots, and the
                    // Name slot is rewritten after the rows.
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Name)] = "";
                }
                if (arrChanged[(int)Variables_Column.MID])
                {
                    // MID's cells are stored in the Var's MIDB property further down, so the slot
                    // and the property differ in name; the slot is found by the column id
                    // VariablesTable.MID.
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.MID)] = "";
                }
                if (arrChanged[(int)Variables_Column.Description])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Description)] = "";
                }
                if (arrChanged[(int)Variables_Column.SourceTag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SourceTag)] = "";
                }
                if (arrChanged[(int)Variables_Column.SourceTagType])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SourceTagType)] = "";
                }
                if (arrChanged[(int)Variables_Column.TargetTag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.TargetTag)] = "";
                }
                if (arrChanged[(int)Variables_Column.LookAheadResult])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.LookAheadResult)] = "";
                }
                if (arrChanged[(int)Variables_Column.BadDataFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BadDataFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.Critical])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Critical)] = "";
                }
                if (arrChanged[(int)Variables_Column.TestFrozenValues])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.TestFrozenValues)] = "";
                }
                if (arrChanged[(int)Variables_Column.DefaultValue])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DefaultValue)] = "";
                }
                if (arrChanged[(int)Variables_Column.DefaultCharVal])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DefaultCharVal)] = "";
                }
                if (arrChanged[(int)Variables_Column.VarUnitsType])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.VarUnitsType)] = "";
                }
                if (arrChanged[(int)Variables_Column.PhysicalTypeDisplayName])
                {
                    // PhysicalTypeDisplayName, like UnitsInModel, UnitsTypeInModel and Sdummy, is
                    // kept on the Var as a plain string without a user-entered mark, yet its slot
                    // is blanked the same way as the paired columns.
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.PhysicalTypeDisplayName)] = "";
                }
                if (arrChanged[(int)Variables_Column.VariableUnits])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.VariableUnits)] = "";
                }
                if (arrChanged[(int)Variables_Column.UnitsInModel])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.UnitsInModel)] = "";
                }
                if (arrChanged[(int)Variables_Column.UnitsTypeInModel])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.UnitsTypeInModel)] = "";
                }
                if (arrChanged[(int)Variables_Column.ObjectType])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ObjectType)] = "";
                }
                if (arrChanged[(int)Variables_Column.SpecType])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SpecType)] = "";
                }
                if (arrChanged[(int)Variables_Column.ParameterPair])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ParameterPair)] = "";
                }
                if (arrChanged[(int)Variables_Column.PairedTo])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.PairedTo)] = "";
                }
                if (arrChanged[(int)Variables_Column.SecMeas])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SecMeas)] = "";
                }
                if (arrChanged[(int)Variables_Column.AlternateTo])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.AlternateTo)] = "";
                }
                if (arrChanged[(int)Variables_Column.OverrideValue])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OverrideValue)] = "";
                }
                if (arrChanged[(int)Variables_Column.OverrideFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OverrideFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.ParamValue])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ParamValue)] = "";
                }
                if (arrChanged[(int)Variables_Column.ParamFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ParamFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsUpper1Tag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsUpper1Tag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsUpper2Tag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsUpper2Tag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsLower1Tag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsLower1Tag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsLower2Tag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsLower2Tag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsUpper1Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsUpper1Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsUpper2Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsUpper2Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsLower1Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsLower1Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.BoundsLower2Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.BoundsLower2Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.OptCaseValidityUpperLimit])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OptCaseValidityUpperLimit)] = "";
                }
                if (arrChanged[(int)Variables_Column.OptCaseValidityLowerLimit])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OptCaseValidityLowerLimit)] = "";
                }
                if (arrChanged[(int)Variables_Column.Step])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Step)] = "";
                }
                if (arrChanged[(int)Variables_Column.StepCase])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.StepCase)] = "";
                }
                if (arrChanged[(int)Variables_Column.StartPosition])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.StartPosition)] = "";
                }
                if (arrChanged[(int)Variables_Column.OptDV])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OptDV)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV1)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV2)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV3])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV3)] = "";
                }
                if (arrChanged[(int)Variables_Column.OptDVFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.OptDVFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV1Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV1Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV2Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV2Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlDV3Flag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlDV3Flag)] = "";
                }
                if (arrChanged[(int)Variables_Column.ActionForOffOptOnCtrl])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ActionForOffOptOnCtrl)] = "";
                }
                if (arrChanged[(int)Variables_Column.ActionForOffOptOffCtrl])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ActionForOffOptOffCtrl)] = "";
                }
                if (arrChanged[(int)Variables_Column.ControlledPair])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ControlledPair)] = "";
                }
                if (arrChanged[(int)Variables_Column.ManipulatedPair])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ManipulatedPair)] = "";
                }
                if (arrChanged[(int)Variables_Column.RTOResultsValue])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.RTOResultsValue)] = "";
                }
                if (arrChanged[(int)Variables_Column.RTOResultsMove])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.RTOResultsMove)] = "";
                }
                if (arrChanged[(int)Variables_Column.ImplementationPeriod])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ImplementationPeriod)] = "";
                }
                if (arrChanged[(int)Variables_Column.ImplementationDelay])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ImplementationDelay)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCHigh])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCHigh)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCLow])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCLow)] = "";
                }
                if (arrChanged[(int)Variables_Column.SetPoint])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SetPoint)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCHighActive])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCHighActive)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCLowActive])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCLowActive)] = "";
                }
                if (arrChanged[(int)Variables_Column.SetPointChangeOption])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.SetPointChangeOption)] = "";
                }
                if (arrChanged[(int)Variables_Column.ImplementTarget])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ImplementTarget)] = "";
                }
                if (arrChanged[(int)Variables_Column.ImplementMove])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ImplementMove)] = "";
                }
                if (arrChanged[(int)Variables_Column.ImplementFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ImplementFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.ObeyStepBoundOnImpl])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ObeyStepBoundOnImpl)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCCritical])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCCritical)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlLastRunTime1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlLastRunTime1)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlLastRunTime2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlLastRunTime2)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlLastUpdateTime1])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlLastUpdateTime1)] = "";
                }
                if (arrChanged[(int)Variables_Column.CtrlLastUpdateTime2])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.CtrlLastUpdateTime2)] = "";
                }
                if (arrChanged[(int)Variables_Column.DMCPUpdateFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.DMCPUpdateFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.ActiveConstraint])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ActiveConstraint)] = "";
                }
                if (arrChanged[(int)Variables_Column.ShadowPrice])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.ShadowPrice)] = "";
                }
                if (arrChanged[(int)Variables_Column.MeasProcFlag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.MeasProcFlag)] = "";
                }
                if (arrChanged[(int)Variables_Column.FullCaseOutTag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.FullCaseOutTag)] = "";
                }
                if (arrChanged[(int)Variables_Column.AltSourceTag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.AltSourceTag)] = "";
                }
                if (arrChanged[(int)Variables_Column.VariableType])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.VariableType)] = "";
                }
                if (arrChanged[(int)Variables_Column.XID])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.XID)] = "";
                }
                if (arrChanged[(int)Variables_Column.WeightTag])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.WeightTag)] = "";
                }
                if (arrChanged[(int)Variables_Column.Miscellaneous])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Miscellaneous)] = "";
                }
                if (arrChanged[(int)Variables_Column.Idummy])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Idummy)] = "";
                }
                if (arrChanged[(int)Variables_Column.Sdummy])
                {
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Sdummy)] = "";
                }
                if (arrChanged[(int)Variables_Column.VarID])
                {
                    // VarID gets its slot blanked like any other column, but its cell is read in
                    // the loop for the dicVar key on every row, flagged or not; only the int copy
                    // into the Var depends on this flag.
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.VarID)] = "";
                }


                // Process the datatable
                foreach (System.Data.DataRow dr in rs.Rows)
                {
                    // Cleared at the top of each row because the variable is shared across
                    // iterations, and a true left over from a previous new Var would send an
                    // existing one through Add.
                    bNewVar = false;

                    // The key is read on every row whatever the flags, as cell text. A database
                    // null gives an empty string through DBNull.ToString. Texts such as "07" and
                    // "7" are two different keys, even though both become 7 when the VarID flag
                    // copies the int into the Var.
                    varId = dr[VariablesTable.VarID].ToString();

                    // See if we can find this variable
                    if (dicVar.ContainsKey(varId))
                    {
                        // An existing Var is updated in place, so columns not flagged in this call
                        // keep the values an earlier call gave them.
                        aVar = dicVar[varId];
                        // The old full name is captured, upper-cased, before the Name copy below
                        // overwrites it. For example, a Var whose full name is "Feed1" records
                        // "FEED1", the same upper-cased form this method uses for keys in
                        // dicVarByName.
                        if (arrChanged[(int)Variables_Column.Name])
                            sOldName = aVar.GetVarFullName().ToUpper();
                    }
                    else // Make a new variable object
                    {
                        // A new Var receives only the flagged columns; every other field keeps
                        // whatever a freshly constructed Var holds until a later call flags it.
                        aVar = new Var();
                        // The Var is registered in dicVar before any column is copied. If a cast
                        // or parse later in this same row throws, the Var stays in dicVar without
                        // reaching the dicVarByName Add below, and the call returns the error
                        // text.
                        dicVar.Add(varId, aVar);
                        bNewVar = true;
                    }

                    // Every row that gets this far marks its Var, new or existing, before any
                    // column is copied, so a Var whose row then fails a cast or parse is still
                    // marked.
                    aVar.Updated = true;

                    if (arrChanged[(int)Variables_Column.Name])
                    {
                        // TheValue takes the cell object as it is, with no conversion, so a
                        // database null is stored as DBNull.Value; each paired column below does
                        // the same.
                        aVar.Name.TheValue = dr[VariablesTable.Name];
                        // The companion UserEntered column is unboxed with a direct cast, so it
                        // must hold a boxed bool. A database null or any other type throws
                        // InvalidCastException, which ends the whole call with the error text
                        // while rows before this one stay applied. Every TheValue and
                        // IsUserEntered pair below follows this rule.
                        aVar.Name.IsUserEntered = (bool)dr[VariablesTable.NameUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.MID])
                    {
                        // MID goes through text into int.Parse. "15" gives 15 and " -3 " gives -3,
                        // since the default style allows surrounding white space and a leading
                        // sign. A database null becomes "" and throws FormatException, "15.0"
                        // throws FormatException too, and a value past the Int32 range throws
                        // OverflowException. ObjectType, SpecType, XID, Idummy and VarID are
                        // parsed the same way.
                        aVar.MIDB = int.Parse(dr[VariablesTable.MID].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.Description])
                    {
                        aVar.Description.TheValue = dr[VariablesTable.Description];
                        aVar.Description.IsUserEntered = (bool)dr[VariablesTable.DescriptionUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.SourceTag])
                    {
                        aVar.SourceTag.TheValue = dr[VariablesTable.SourceTag];
                        aVar.SourceTag.IsUserEntered = (bool)dr[VariablesTable.SourceTagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.SourceTagType])
                    {
                        aVar.SourceTagType.TheValue = dr[VariablesTable.SourceTagType];
                        aVar.SourceTagType.IsUserEntered = (bool)dr[VariablesTable.SourceTagTypeUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.TargetTag])
                    {
                        aVar.TargetTag.TheValue = dr[VariablesTable.TargetTag];
                        aVar.TargetTag.IsUserEntered = (bool)dr[VariablesTable.TargetTagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.LookAheadResult])
                    {
                        aVar.LookAheadResult.TheValue = dr[VariablesTable.LookAheadResult];
                        aVar.LookAheadResult.IsUserEntered = (bool)dr[VariablesTable.LookAheadResultUserEntered];

                    }
                    if (arrChanged[(int)Variables_Column.BadDataFlag])
                    {
                        aVar.BadDataFlag.TheValue = dr[VariablesTable.BadDataFlag];
                        aVar.BadDataFlag.IsUserEntered = (bool)dr[VariablesTable.BadDataFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.Critical])
                    {
                        aVar.Critical.TheValue = dr[VariablesTable.Critical];
                        aVar.Critical.IsUserEntered = (bool)dr[VariablesTable.CriticalUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.TestFrozenValues])
                    {
                        aVar.TestFrozenValues.TheValue = dr[VariablesTable.TestFrozenValues];
                        aVar.TestFrozenValues.IsUserEntered = (bool)dr[VariablesTable.TestFrozenValuesUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DefaultValue])
                    {
                        aVar.DefaultValue.TheValue = dr[VariablesTable.DefaultValue];
                        aVar.DefaultValue.IsUserEntered = (bool)dr[VariablesTable.DefaultValueUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DefaultCharVal])
                    {
                        aVar.DefaultCharVal.TheValue = dr[VariablesTable.DefaultCharVal];
                        aVar.DefaultCharVal.IsUserEntered = (bool)dr[VariablesTable.DefaultCharValUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.VarUnitsType])
                    {
                        aVar.VarUnitsType.TheValue = dr[VariablesTable.VarUnitsType];
                        aVar.VarUnitsType.IsUserEntered = (bool)dr[VariablesTable.VarUnitsTypeUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.PhysicalTypeDisplayName])
                    {
                        // The DataRow indexer returns DBNull.Value for a database null rather than
                        // a null reference, so such a cell takes the else branch.
                        // DBNull.Value.ToString() is an empty string, so the field ends up "" on
                        // either branch. A value of another type is stored as the text its
                        // ToString gives, and this column keeps no user-entered mark.
                        if (dr[VariablesTable.PhysicalTypeDisplayName] == null)
                        {
                            aVar.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            aVar.PhysicalTypeDisplayName = dr[VariablesTable.PhysicalTypeDisplayName].ToString();
                        }
                    }
                    if (arrChanged[(int)Variables_Column.VariableUnits])
                    {
                        aVar.VariableUnits.TheValue = dr[VariablesTable.VariableUnits];
                        aVar.VariableUnits.IsUserEntered = (bool)dr[VariablesTable.VariableUnitsUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.UnitsInModel])
                    {
                        // Same null handling as PhysicalTypeDisplayName: a database null reaches
                        // the else branch and still ends up as an empty string.
                        if (dr[VariablesTable.UnitsInModel] == null)
                        {
                            aVar.UnitsInModel = "";
                        }
                        else
                        {
                            aVar.UnitsInModel = dr[VariablesTable.UnitsInModel].ToString();
                        }
                    }
                    if (arrChanged[(int)Variables_Column.UnitsTypeInModel])
                    {
                        if (dr[VariablesTable.UnitsTypeInModel] == null)
                        {
                            aVar.UnitsTypeInModel = "";
                        }
                        else
                        {
                            aVar.UnitsTypeInModel = dr[VariablesTable.UnitsTypeInModel].ToString();
                        }
                    }
                    if (arrChanged[(int)Variables_Column.ObjectType])
                    {
                        // ObjectType follows the MID parsing rules, so a cell holding a
                        // non-integer or an empty value stops the call with the parse error as the
                        // returned text.
                        aVar.ObjectType = int.Parse(dr[VariablesTable.ObjectType].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.SpecType])
                    {
                        aVar.SpecType = int.Parse(dr[VariablesTable.SpecType].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.ParameterPair])
                    {
                        // ParameterPair, PairedTo, SecMeas and AlternateTo, like the other paired
                        // columns, store the raw cell object. Any reference they hold stays in the
                        // cell's own form and is not looked up in dicVar here.
                        aVar.ParameterPair.TheValue = dr[VariablesTable.ParameterPair];
                        aVar.ParameterPair.IsUserEntered = (bool)dr[VariablesTable.ParameterPairUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.PairedTo])
                    {
                        aVar.PairedTo.TheValue = dr[VariablesTable.PairedTo];
                        aVar.PairedTo.IsUserEntered = (bool)dr[VariablesTable.PairedToUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.SecMeas])
                    {
                        aVar.SecMeas.TheValue = dr[VariablesTable.SecMeas];
                        aVar.SecMeas.IsUserEntered = (bool)dr[VariablesTable.SecMeasUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.AlternateTo])
                    {
                        aVar.AlternateTo.TheValue = dr[VariablesTable.AlternateTo];
                        aVar.AlternateTo.IsUserEntered = (bool)dr[VariablesTable.AlternateToUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OverrideValue])
                    {
                        aVar.OverrideValue.TheValue = dr[VariablesTable.OverrideValue];
                        aVar.OverrideValue.IsUserEntered = (bool)dr[VariablesTable.OverrideValueUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OverrideFlag])
                    {
                        aVar.OverrideFlag.TheValue = dr[VariablesTable.OverrideFlag];
                        aVar.OverrideFlag.IsUserEntered = (bool)dr[VariablesTable.OverrideFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ParamValue])
                    {
                        aVar.ParamValue.TheValue = dr[VariablesTable.ParamValue];
                        aVar.ParamValue.IsUserEntered = (bool)dr[VariablesTable.ParamValueUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ParamFlag])
                    {
                        aVar.ParamFlag.TheValue = dr[VariablesTable.ParamFlag];
                        aVar.ParamFlag.IsUserEntered = (bool)dr[VariablesTable.ParamFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsUpper1Tag])
                    {
                        aVar.BoundsUpper1Tag.TheValue = dr[VariablesTable.BoundsUpper1Tag];
                        aVar.BoundsUpper1Tag.IsUserEntered = (bool)dr[VariablesTable.BoundsUpper1TagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsUpper2Tag])
                    {
                        aVar.BoundsUpper2Tag.TheValue = dr[VariablesTable.BoundsUpper2Tag];
                        aVar.BoundsUpper2Tag.IsUserEntered = (bool)dr[VariablesTable.BoundsUpper2TagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsLower1Tag])
                    {
                        aVar.BoundsLower1Tag.TheValue = dr[VariablesTable.BoundsLower1Tag];
                        aVar.BoundsLower1Tag.IsUserEntered = (bool)dr[VariablesTable.BoundsLower1TagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsLower2Tag])
                    {
                        aVar.BoundsLower2Tag.TheValue = dr[VariablesTable.BoundsLower2Tag];
                        aVar.BoundsLower2Tag.IsUserEntered = (bool)dr[VariablesTable.BoundsLower2TagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsUpper1Flag])
                    {
                        aVar.BoundsUpper1Flag.TheValue = dr[VariablesTable.BoundsUpper1Flag];
                        aVar.BoundsUpper1Flag.IsUserEntered = (bool)dr[VariablesTable.BoundsUpper1FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsUpper2Flag])
                    {
                        aVar.BoundsUpper2Flag.TheValue = dr[VariablesTable.BoundsUpper2Flag];
                        aVar.BoundsUpper2Flag.IsUserEntered = (bool)dr[VariablesTable.BoundsUpper2FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsLower1Flag])
                    {
                        aVar.BoundsLower1Flag.TheValue = dr[VariablesTable.BoundsLower1Flag];
                        aVar.BoundsLower1Flag.IsUserEntered = (bool)dr[VariablesTable.BoundsLower1FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.BoundsLower2Flag])
                    {
                        aVar.BoundsLower2Flag.TheValue = dr[VariablesTable.BoundsLower2Flag];
                        aVar.BoundsLower2Flag.IsUserEntered = (bool)dr[VariablesTable.BoundsLower2FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OptCaseValidityUpperLimit])
                    {
                        aVar.OptCaseValidityUpperLimit.TheValue = dr[VariablesTable.OptCaseValidityUpperLimit];
                        aVar.OptCaseValidityUpperLimit.IsUserEntered = (bool)dr[VariablesTable.OptCaseValidityUpperLimitUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OptCaseValidityLowerLimit])
                    {
                        aVar.OptCaseValidityLowerLimit.TheValue = dr[VariablesTable.OptCaseValidityLowerLimit];
                        aVar.OptCaseValidityLowerLimit.IsUserEntered = (bool)dr[VariablesTable.OptCaseValidityLowerLimitUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.Step])
                    {
                        // The Step column is copied into the property Step_Renamed, while its
                        // user-entered mark comes from StepUserEntered, named after the column
                        // rather than the property, so a search by one name alone misses the
                        // other.
                        aVar.Step_Renamed.TheValue = dr[VariablesTable.Step];
                        aVar.Step_Renamed.IsUserEntered = (bool)dr[VariablesTable.StepUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.StepCase])
                    {
                        aVar.StepCase.TheValue = dr[VariablesTable.StepCase];
                        aVar.StepCase.IsUserEntered = (bool)dr[VariablesTable.StepCaseUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.StartPosition])
                    {
                        aVar.StartPosition.TheValue = dr[VariablesTable.StartPosition];
                        aVar.StartPosition.IsUserEntered = (bool)dr[VariablesTable.StartPositionUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OptDV])
                    {
                        aVar.OptDV.TheValue = dr[VariablesTable.OptDV];
                        aVar.OptDV.IsUserEntered = (bool)dr[VariablesTable.OptDVUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV1])
                    {
                        aVar.CtrlDV1.TheValue = dr[VariablesTable.CtrlDV1];
                        aVar.CtrlDV1.IsUserEntered = (bool)dr[VariablesTable.CtrlDV1UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV2])
                    {
                        aVar.CtrlDV2.TheValue = dr[VariablesTable.CtrlDV2];
                        aVar.CtrlDV2.IsUserEntered = (bool)dr[VariablesTable.CtrlDV2UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV3])
                    {
                        aVar.CtrlDV3.TheValue = dr[VariablesTable.CtrlDV3];
                        aVar.CtrlDV3.IsUserEntered = (bool)dr[VariablesTable.CtrlDV3UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.OptDVFlag])
                    {
                        aVar.OptDVFlag.TheValue = dr[VariablesTable.OptDVFlag];
                        aVar.OptDVFlag.IsUserEntered = (bool)dr[VariablesTable.OptDVFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV1Flag])
                    {
                        aVar.CtrlDV1Flag.TheValue = dr[VariablesTable.CtrlDV1Flag];
                        aVar.CtrlDV1Flag.IsUserEntered = (bool)dr[VariablesTable.CtrlDV1FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV2Flag])
                    {
                        aVar.CtrlDV2Flag.TheValue = dr[VariablesTable.CtrlDV2Flag];
                        aVar.CtrlDV2Flag.IsUserEntered = (bool)dr[VariablesTable.CtrlDV2FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlDV3Flag])
                    {
                        aVar.CtrlDV3Flag.TheValue = dr[VariablesTable.CtrlDV3Flag];
                        aVar.CtrlDV3Flag.IsUserEntered = (bool)dr[VariablesTable.CtrlDV3FlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ActionForOffOptOnCtrl])
                    {
                        aVar.ActionForOffOptOnCtrl.TheValue = dr[VariablesTable.ActionForOffOptOnCtrl];
                        aVar.ActionForOffOptOnCtrl.IsUserEntered =
                            (bool)dr[VariablesTable.ActionForOffOptOnCtrlUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ActionForOffOptOffCtrl])
                    {
                        aVar.ActionForOffOptOffCtrl.TheValue = dr[VariablesTable.ActionForOffOptOffCtrl];
                        aVar.ActionForOffOptOffCtrl.IsUserEntered =
                            (bool)dr[VariablesTable.ActionForOffOptOffCtrlUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ControlledPair])
                    {
                        aVar.ControlledPair.TheValue = dr[VariablesTable.ControlledPair];
                        aVar.ControlledPair.IsUserEntered = (bool)dr[VariablesTable.ControlledPairUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ManipulatedPair])
                    {
                        aVar.ManipulatedPair.TheValue = dr[VariablesTable.ManipulatedPair];
                        aVar.ManipulatedPair.IsUserEntered = (bool)dr[VariablesTable.ManipulatedPairUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.RTOResultsValue])
                    {
                        aVar.RTOResultsValue.TheValue = dr[VariablesTable.RTOResultsValue];
                        aVar.RTOResultsValue.IsUserEntered = (bool)dr[VariablesTable.RTOResultsValueUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.RTOResultsMove])
                    {
                        aVar.RTOResultsMove.TheValue = dr[VariablesTable.RTOResultsMove];
                        aVar.RTOResultsMove.IsUserEntered = (bool)dr[VariablesTable.RTOResultsMoveUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ImplementationPeriod])
                    {
                        aVar.ImplementationPeriod.TheValue = dr[VariablesTable.ImplementationPeriod];
                        aVar.ImplementationPeriod.IsUserEntered = (bool)dr[VariablesTable.ImplementationPeriodUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ImplementationDelay])
                    {
                        aVar.ImplementationDelay.TheValue = dr[VariablesTable.ImplementationDelay];
                        aVar.ImplementationDelay.IsUserEntered = (bool)
                            dr[VariablesTable.ImplementationDelayUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCHigh])
                    {
                        aVar.DMCHigh.TheValue = dr[VariablesTable.DMCHigh];
                        aVar.DMCHigh.IsUserEntered = (bool)dr[VariablesTable.DMCHighUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCLow])
                    {
                        aVar.DMCLow.TheValue = dr[VariablesTable.DMCLow];
                        aVar.DMCLow.IsUserEntered = (bool)dr[VariablesTable.DMCLowUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.SetPoint])
                    {
                        aVar.SetPoint.TheValue = dr[VariablesTable.SetPoint];
                        aVar.SetPoint.IsUserEntered = (bool)dr[VariablesTable.SetPointUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCHighActive])
                    {
                        aVar.DMCHighActive.TheValue = dr[VariablesTable.DMCHighActive];
                        aVar.DMCHighActive.IsUserEntered = (bool)dr[VariablesTable.DMCHighActiveUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCLowActive])
                    {
                        aVar.DMCLowActive.TheValue = dr[VariablesTable.DMCLowActive];
                        aVar.DMCLowActive.IsUserEntered = (bool)dr[VariablesTable.DMCLowActiveUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.SetPointChangeOption])
                    {
                        aVar.SetPointChangeOption.TheValue = dr[VariablesTable.SetPointChangeOption];
                        aVar.SetPointChangeOption.IsUserEntered = (bool)dr[VariablesTable.SetPointChangeOptionUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ImplementTarget])
                    {
                        aVar.ImplementTarget.TheValue = dr[VariablesTable.ImplementTarget];
                        aVar.ImplementTarget.IsUserEntered = (bool)dr[VariablesTable.ImplementTargetUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ImplementMove])
                    {
                        aVar.ImplementMove.TheValue = dr[VariablesTable.ImplementMove];
                        aVar.ImplementMove.IsUserEntered = (bool)dr[VariablesTable.ImplementMoveUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ImplementFlag])
                    {
                        aVar.ImplementFlag.TheValue = dr[VariablesTable.ImplementFlag];
                        aVar.ImplementFlag.IsUserEntered = (bool)dr[VariablesTable.ImplementFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ObeyStepBoundOnImpl])
                    {
                        aVar.ObeyStepBoundOnImpl.TheValue = dr[VariablesTable.ObeyStepBoundOnImpl];
                        aVar.ObeyStepBoundOnImpl.IsUserEntered = (bool)dr[VariablesTable.ObeyStepBoundOnImplUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCCritical])
                    {
                        aVar.DMCCritical.TheValue = dr[VariablesTable.DMCCritical];
                        aVar.DMCCritical.IsUserEntered = (bool)dr[VariablesTable.DMCCriticalUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlLastRunTime1])
                    {
                        aVar.CtrlLastRunTime1.TheValue = dr[VariablesTable.CtrlLastRunTime1];
                        aVar.CtrlLastRunTime1.IsUserEntered = (bool)dr[VariablesTable.CtrlLastRunTime1UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlLastRunTime2])
                    {
                        aVar.CtrlLastRunTime2.TheValue = dr[VariablesTable.CtrlLastRunTime2];
                        aVar.CtrlLastRunTime2.IsUserEntered = (bool)dr[VariablesTable.CtrlLastRunTime2UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlLastUpdateTime1])
                    {
                        aVar.CtrlLastUpdateTime1.TheValue = dr[VariablesTable.CtrlLastUpdateTime1];
                        aVar.CtrlLastUpdateTime1.IsUserEntered = (bool)dr[VariablesTable.CtrlLastUpdateTime1UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.CtrlLastUpdateTime2])
                    {
                        aVar.CtrlLastUpdateTime2.TheValue = dr[VariablesTable.CtrlLastUpdateTime2];
                        aVar.CtrlLastUpdateTime2.IsUserEntered = (bool)dr[VariablesTable.CtrlLastUpdateTime2UserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.DMCPUpdateFlag])
                    {
                        aVar.DMCPUpdateFlag.TheValue = dr[VariablesTable.DMCPUpdateFlag];
                        aVar.DMCPUpdateFlag.IsUserEntered = (bool)dr[VariablesTable.DMCPUpdateFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ActiveConstraint])
                    {
                        aVar.ActiveConstraint.TheValue = dr[VariablesTable.ActiveConstraint];
                        aVar.ActiveConstraint.IsUserEntered = (bool)dr[VariablesTable.ActiveConstraintUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.ShadowPrice])
                    {
                        aVar.ShadowPrice.TheValue = dr[VariablesTable.ShadowPrice];
                        aVar.ShadowPrice.IsUserEntered = (bool)dr[VariablesTable.ShadowPriceUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.MeasProcFlag])
                    {
                        aVar.MeasProcFlag.TheValue = dr[VariablesTable.MeasProcFlag];
                        aVar.MeasProcFlag.IsUserEntered = (bool)dr[VariablesTable.MeasProcFlagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.FullCaseOutTag])
                    {
                        aVar.FullCaseOutTag.TheValue = dr[VariablesTable.FullCaseOutTag];
                        aVar.FullCaseOutTag.IsUserEntered = (bool)dr[VariablesTable.FullCaseOutTagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.AltSourceTag])
                    {
                        aVar.AltSourceTag.TheValue = dr[VariablesTable.AltSourceTag];
                        aVar.AltSourceTag.IsUserEntered = (bool)dr[VariablesTable.AltSourceTagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.VariableType])
                    {
                        // VariableType is parsed with short.Parse, so besides the int.Parse
                        // failures it accepts only -32768 to 32767. A cell holding 40000 throws
                        // OverflowException, and the call returns that error.
                        aVar.VariableType = short.Parse(dr[VariablesTable.VariableType].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.XID])
                    {
                        // XID is parsed into an int with the same rules as MID.
                        aVar.XID = int.Parse(dr[VariablesTable.XID].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.WeightTag])
                    {
                        aVar.WeightTag.TheValue = dr[VariablesTable.WeightTag];
                        aVar.WeightTag.IsUserEntered = (bool)dr[VariablesTable.WeightTagUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.Miscellaneous])
                    {
                        aVar.Miscellaneous.TheValue = dr[VariablesTable.Miscellaneous];
                        aVar.Miscellaneous.IsUserEntered = (bool)dr[VariablesTable.MiscellaneousUserEntered];
                    }
                    if (arrChanged[(int)Variables_Column.Idummy])
                    {

                        // Idummy is parsed into an int with the same rules as MID.
                        aVar.Idummy = int.Parse(dr[VariablesTable.Idummy].ToString());
                    }
                    if (arrChanged[(int)Variables_Column.Sdummy])
                    {
                        // Sdummy is a plain string too, and a database null likewise ends up as an
                        // empty string through the else branch.
                        if (dr[VariablesTable.Sdummy] == null)
                        {
                            aVar.Sdummy = "";
                        }
                        else
                        {
                            aVar.Sdummy = dr[VariablesTable.Sdummy].ToString();
                        }
                    }
                    if (arrChanged[(int)Variables_Column.VarID])
                    {

                        // VarID is parsed from the same cell that gave the dicVar key, so the Var
                        // holds the int while the dictionaries hold the text; a row with "07" is
                        // keyed "07" but gets VarID 7. An empty key from a database null throws
                        // FormatException here, but only when this flag is set.
                        aVar.VarID = int.Parse(dr[VariablesTable.VarID].ToString());
                    }

                    // New Vars take this branch whether or not Name was flagged. Without the flag,
                    // the key is whatever GetVarFullName gives for a Var whose Name this call did
                    // not set.
                    if (bNewVar)
                    {
                        // This runs only for variables created in this call, after all flagged
                        // columns are copied. The name key is upper-cased full name text, and the
                        // value is the row's VarID text, the same key as in dicVar. A second
                        // variable with the same upper-cased full name makes Add throw
                        // ArgumentException, and the method then returns that as error text.
                        dicVarByName.Add(aVar.GetVarFullName().ToUpper(), varId);
                    }
                    else if (arrChanged[(int)Variables_Column.Name] &&
                             sOldName != aVar.GetVarFullName().ToUpper())
                    {
                        // Reached only for an existing Var when Name is flagged and the
                        // upper-cased full name differs from the one captured before the copy; a
                        // change of case alone, such as "Feed" to "FEED", leaves the key as it
                        // was. The old key is removed before the new one is added, and Remove on a
                        // missing key returns false without throwing. If another Var already holds
                        // the new name, Add throws ArgumentException after the old key is gone.
                        // The check runs only under the Name flag, so a full-name change while
                        // Name is unflagged leaves dicVarByName untouched.
                        dicVarByName.Remove(sOldName);
                        dicVarByName.Add(aVar.GetVarFullName().ToUpper(), varId);
                    }

                    // Every finished row appends its key, in table order. A VarID repeated in two
                    // rows is listed twice, and its single Var ends up with the later row's value
                    // for each flagged column.
                    keptVarIDs.Add(varId);
                }

                // The Name slot index is fetched again after the rows, since the Name slot is
                // rebuilt on every non-empty call whether or not Name was flagged.
                iName = AOLSystemHelper.GetOrderIndex("Variables", VariablesTable.Name);

                if (keptVarIDs.Count > 0)
                {
                    // Example: rows with VarIDs "12", "5" and "30" give those three texts in that
                    // order, with AOLConstants.StringSemicolon between each pair, replacing any
                    // blank set before the loop. The slot thus follows the row order of the latest
                    // non-empty table, repeats included.
                    m_arrOrder[(int)iName] = string.Join(AOLConstants.StringSemicolon, keptVarIDs);
                }
                else
                {
                    m_arrOrder[(int)iName] = "";
                }

                if (arrChanged[(int)Variables_Column.Records])
                {
                    // Runs after every row is copied and marked, closing the bracket opened by
                    // InitUpdateFlag. A row that throws skips it, so on a failed call
                    // InitUpdateFlag has run but DelDanglingVars has not.
                    DelDanglingVars();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the try lands here and becomes the message, a CRLF, and the
                // stack trace. Nothing is rolled back: earlier rows' Vars, new dicVar and
                // dicVarByName entries, and blanked m_arrOrder slots all stay as they were when
                // the exception was thrown.
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (keptVarIDs!=null)
            {
                // This runs on success and after a caught failure, but not after the empty-table
                // return, which leaves the try directly.
                keptVarIDs.Clear();
                keptVarIDs = null;
            }


            if (sRes.Length > 0)
            {
                // Only failures get this suffix: a CRLF, "Routine=", the simple class name that
                // ReflectedType reports (no namespace), a dot, and MethodBase's ToString text,
                // which gives the return type, method name and parameter types. A failed result
                // therefore holds the message, the stack trace and the routine line, separated by
                // CRLF.
                sRes = sRes + "\r\n" + "Routine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();

            }
            // An empty string here means the rows were applied without error; any other text is
            // the error report built above.
            return sRes;
        }

    }
}
