/*
 * Part of VarGroup that runs a table view's column filters over every Var and fills Var properties
 * from DataTable rows. GetVarPropExec first empties each filter's HsFilteredID set and notes which
 * filters are active. It then calls one per-field method for each pair of Var and active filter,
 * choosing the method by the filter's FieldName. Each SetVar method walks the rows of a DataTable,
 * finds the Var in dicVar by the text of its VarID, and copies one column into that Var. Every
 * method returns an empty string on success, or else an error message followed by the routine's
 * name.
 */
using System.Collections.Generic;
using System.Data;

namespace WelraRel
{
	public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, System.IDisposable
	{
		/// <summary>
		/// For each Var in this VarGroup, determine if it passes the filters in the table view, and collect the
		/// filtered IDs accordingly.
		/// </summary>
		public string GetVarPropExec(VarTableView xTableView, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
		{
			// ss carries the error text, and an empty ss means success. Each per-field call also
			// returns its result here, and any non-empty result stops the whole scan.
			string ss = "";
			// s holds the filter's FieldName, which picks the switch case and appears in the
			// message for an unknown field.
			string s;
			// hs collects the FieldNameU of each filter whose HasFilter is true, so the nested
			// loops below skip filters that have no condition.
			HashSet<string> hs = new HashSet<string>();

			try
			{
				// Set hash of field names to determine which fields to test for
				foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values)
				{
					// Every filter's HsFilteredID is cleared, active or not, before any Var is
					// tested. Without this, IDs from an earlier run would stay in the sets next to
					// the new results.
					xColumnFilter.HsFilteredID.Clear();                 
					if (xColumnFilter.HasFilter)
						hs.Add(xColumnFilter.FieldNameU);
				}
				// Vars form the outer loop and filters the inner loop, so the per-field methods
				// run once per Var per active filter. For example, 100 Vars and 2 active filters
				// give 200 calls. The order in which Vars are visited is the dictionary's
				// enumeration order.
				foreach (Var xVar in dicVar.Values)
				{
					foreach (ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values)
					{
						// hs was built from these same dictionary values, so this test keeps the
						// HasFilter state read in the first loop for the whole scan.
						if (hs.Contains(xColumnFilter.FieldNameU))
						{
							// Dispatch uses FieldName rather than FieldNameU. C# matches a string
							// switch by exact, case-sensitive comparison, so the case labels must
							// match FieldName character for character.
							s = xColumnFilter.FieldName;
							// Every case has the same shape: call the matching per-field method
							// with the current Var and filter plus the four shared groups, then
							// jump to Done on the first non-empty result. That jump leaves the
							// remaining filters and Vars untested.
							switch (s)
							{
								case "Name":
									// The Name filter is tested first only when it comes first in
									// the dictionary, because the case order does not set the
									// order of the calls.
									ss = GetFilteredVIDsForName(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "MID":
									ss = GetFilteredVIDsForMID(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Description":
									ss = GetFilteredVIDsForDescription(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SourceTag":
									ss = GetFilteredVIDsForSourceTag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SourceTagType":
									ss = GetFilteredVIDsForSourceTagType(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "TargetTag":
									ss = GetFilteredVIDsForTargetTag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "LookAheadResult":
									ss = GetFilteredVIDsForLookAheadResult(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BadDataFlag":
									ss = GetFilteredVIDsForBadDataFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Critical":
									ss = GetFilteredVIDsForCritical(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DefaultValue":
									ss = GetFilteredVIDsForDefaultValue(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DefaultCharVal":
									ss = GetFilteredVIDsForDefaultCharVal(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "VarUnitsType":
									ss = GetFilteredVIDsForVarUnitsType(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "PhysicalTypeDisplayName":
									ss = GetFilteredVIDsForPhysicalTypeDisplayName(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "VariableUnits":
									ss = GetFilteredVIDsForVariableUnits(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "UnitsInModel":
									ss = GetFilteredVIDsForUnitsInModel(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "UnitsTypeInModel":
									ss = GetFilteredVIDsForUnitsTypeInModel(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SpecType":
									ss = GetFilteredVIDsForSpecType(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ParameterPair":
									// ParameterPair, PairedTo, SecMeas and AlternateTo each get
									// their own case even though they sit close together in the
									// table, and each must have a matching per-field method.
									ss = GetFilteredVIDsForParameterPair(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "PairedTo":
									ss = GetFilteredVIDsForPairedTo(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SecMeas":
									ss = GetFilteredVIDsForSecMeas(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "AlternateTo":
									ss = GetFilteredVIDsForAlternateTo(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OverrideValue":
									ss = GetFilteredVIDsForOverrideValue(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OverrideFlag":
									ss = GetFilteredVIDsForOverrideFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ParamValue":
									ss = GetFilteredVIDsForParamValue(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ParamFlag":
									ss = GetFilteredVIDsForParamFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsUpper1Tag":
									ss = GetFilteredVIDsForBoundsUpper1Tag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsUpper2Tag":
									ss = GetFilteredVIDsForBoundsUpper2Tag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsLower1Tag":
									ss = GetFilteredVIDsForBoundsLower1Tag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsLower2Tag":
									ss = GetFilteredVIDsForBoundsLower2Tag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsUpper1Flag":
									ss = GetFilteredVIDsForBoundsUpper1Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsUpper2Flag":
									ss = GetFilteredVIDsForBoundsUpper2Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsLower1Flag":
									ss = GetFilteredVIDsForBoundsLower1Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "BoundsLower2Flag":
									ss = GetFilteredVIDsForBoundsLower2Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OptCaseValidityUpperLimit":
									ss = GetFilteredVIDsForOptCaseValidityUpperLimit(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OptCaseValidityLowerLimit":
									ss = GetFilteredVIDsForOptCaseValidityLowerLimit(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Step":
									ss = GetFilteredVIDsForStep(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "StepCase":
									ss = GetFilteredVIDsForStepCase(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "StartPosition":
									ss = GetFilteredVIDsForStartPosition(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OptDV":
									ss = GetFilteredVIDsForOptDV(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV1":
									// CtrlDV1 to CtrlDV3 and their Flag columns below each have
									// separate cases, so a fourth such column would need two new
									// cases.
									ss = GetFilteredVIDsForCtrlDV1(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV2":
									ss = GetFilteredVIDsForCtrlDV2(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV3":
									ss = GetFilteredVIDsForCtrlDV3(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "OptDVFlag":
									ss = GetFilteredVIDsForOptDVFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV1Flag":
									ss = GetFilteredVIDsForCtrlDV1Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV2Flag":
									ss = GetFilteredVIDsForCtrlDV2Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "CtrlDV3Flag":
									ss = GetFilteredVIDsForCtrlDV3Flag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ActionForOffOptOnCtrl":
									ss = GetFilteredVIDsForActionForOffOptOnCtrl(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ActionForOffOptOffCtrl":
									ss = GetFilteredVIDsForActionForOffOptOffCtrl(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ControlledPair":
									ss = GetFilteredVIDsForControlledPair(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ManipulatedPair":
									ss = GetFilteredVIDsForManipulatedPair(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "RTOResultsValue":
									ss = GetFilteredVIDsForRTOResultsValue(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "RTOResultsMove":
									ss = GetFilteredVIDsForRTOResultsMove(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ImplementationPeriod":
									ss = GetFilteredVIDsForImplementationPeriod(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ImplementationDelay":
									ss = GetFilteredVIDsForImplementationDelay(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCHigh":
									ss = GetFilteredVIDsForDMCHigh(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCLow":
									ss = GetFilteredVIDsForDMCLow(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SetPoint":
									ss = GetFilteredVIDsForSetPoint(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCHighActive":
									ss = GetFilteredVIDsForDMCHighActive(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCLowActive":
									ss = GetFilteredVIDsForDMCLowActive(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "SetPointChangeOption":
									ss = GetFilteredVIDsForSetPointChangeOption(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ImplementTarget":
									ss = GetFilteredVIDsForImplementTarget(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ImplementMove":
									ss = GetFilteredVIDsForImplementMove(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ImplementFlag":
									ss = GetFilteredVIDsForImplementFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ObeyStepBoundOnImpl":
									ss = GetFilteredVIDsForObeyStepBoundOnImpl(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCCritical":
									ss = GetFilteredVIDsForDMCCritical(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "DMCPUpdateFlag":
									ss = GetFilteredVIDsForDMCPUpdateFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ActiveConstraint":
									ss = GetFilteredVIDsForActiveConstraint(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ShadowPrice":
									ss = GetFilteredVIDsForShadowPrice(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "MeasProcFlag":
									ss = GetFilteredVIDsForMeasProcFlag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "FullCaseOutTag":
									ss = GetFilteredVIDsForFullCaseOutTag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "AltSourceTag":
									ss = GetFilteredVIDsForAltSourceTag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "VariableType":
									ss = GetFilteredVIDsForVariableType(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "WeightTag":
									ss = GetFilteredVIDsForWeightTag(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Miscellaneous":
									ss = GetFilteredVIDsForMiscellaneous(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Idummy":
									// Idummy and Sdummy are handled like any other column. If a
									// view filters on them, their per-field methods are called.
									ss = GetFilteredVIDsForIdummy(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "Sdummy":
									ss = GetFilteredVIDsForSdummy(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								case "ModelName":
									// ModelName is the last listed field. A filter on a field past
									// this point falls through to the default case.
									ss = GetFilteredVIDsForModelName(xVar, xColumnFilter, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup);
									if (ss != "")
										goto Done;
									break;
								// Any FieldName without a case becomes an error and ends the scan,
								// so a column added to the view also needs a case here. For
								// example, a field named Foo yields "Unexpected field name (Foo)
								// for Variables table."
								default:
									ss = "Unexpected field name (" + s + ") for Variables table.";
									goto Done;
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// An exception from any per-field call or loop step is turned into its message
				// plus stack trace. Execution then continues to Done, so the routine name is still
				// appended.
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
			// Done is reached after a goto on error, after normal completion with ss still empty,
			// or after the catch. The routine suffix is appended only when ss is non-empty.
			Done:
			if (ss != "")
				ss += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			// An empty return means every active filter ran for every Var without a reported
			// error.
			return ss;
		}

		/// <summary>
		/// Sets each listed Var's MIDB from the MID column. Rows are applied in order, so an
		/// unknown VarID or a bad value stops processing and leaves the rows before it already
		/// applied.
		/// </summary>
		public string SetVarMID(DataTable rs)
		{
			// As in every setter here, an empty ss at the end means that all rows were applied.
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// The (int) cast unboxes the cell, so VarID must hold an Int32. A DBNull or a
					// different numeric type throws InvalidCastException, which the catch below
					// reports.
					varid = (int)xRow["VarID"];
					// dicVar is keyed by the ID's decimal text, so VarID 42 is looked up as "42".
					varids = varid.ToString();
					// ContainsKey followed by the indexer costs two lookups, but it lets a missing
					// ID become a message instead of a KeyNotFoundException.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						// For example, a row with VarID 42 that has no Var gives "Variable ID(42)
						// not recognized.", and the goto skips all later rows.
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// MID goes through ToString and int.Parse, so any cell whose text is an
					// integer is accepted. A DBNull cell gives an empty string, and int.Parse then
					// throws FormatException. Unlike the other setters, this one records no
					// user-entered flag.
					xVar.MIDB = int.Parse(xRow["MID"].ToString());
				}
			}
			catch (System.Exception ex)
			{
				// Any cast, parse or lookup failure ends up here as message plus stack trace, and
				// the rows before it stay applied.
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		// Done is reached from the unknown-ID goto, from normal loop completion, or after the
		// catch.
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			// The caller must check for a non-empty result, because a partial update is not rolled
			// back.
			return ss;
		}

		/// <summary>
		/// Copies Description and DescriptionUserEntered into each listed Var, using the same
		/// lookup and error pattern as SetVarMID.
		/// </summary>
		public string SetVarDescription(DataTable rs)
		{
			// ss stays empty unless a row fails, and any failure stops the loop at that row.
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
                foreach (DataRow xRow in rs.Rows)
				{
					// VarID must be an Int32 cell, because the unboxing cast throws for any other
					// type or for DBNull.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// Every row must name a Var already in dicVar. Rows cannot create Vars.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						// The message carries the failing ID, and the goto leaves the rows after
						// it untouched.
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The raw cell object is stored without conversion, so a DBNull cell is stored
					// as DBNull.Value.
					xVar.Description.TheValue = xRow["Description"];
					// The flag column must hold a bool. A DBNull there throws
					// InvalidCastException, which the catch reports after the Description value of
					// that row has already been written.
					xVar.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];
				}
            }
			catch (System.Exception ex)
			{
				// The failure text is the exception message and stack trace, with the routine name
				// added at Done.
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
			// Done adds the routine name only when an error was recorded.
			Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			// Returns an empty string when every row was applied.
			return ss;
		}
		/// <summary>
		/// Copies SourceTag and SourceTagUserEntered into each listed Var, in the same way as
		/// SetVarDescription.
		/// </summary>
		public string SetVarSourceTag(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// The VarID cell must unbox to Int32, or the catch reports the cast failure.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// A VarID missing from dicVar ends the loop with a message instead of creating
					// a Var.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The value is written before the flag, so a bad flag cell leaves this row's
					// value updated when the error is returned.
					xVar.SourceTag.TheValue = xRow["SourceTag"];
					xVar.SourceTag.IsUserEntered = (bool)xRow["SourceTagUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				// Rows before the failing row stay applied after an exception.
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies SourceTagType and SourceTagTypeUserEntered into each listed Var, row by row.
		/// </summary>
		public string SetVarSourceTagType(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
                foreach (DataRow xRow in rs.Rows)
				{
					// An Int32 VarID cell is required for the unboxing cast.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// The Var is found through the decimal text of the ID, as in the other
					// setters.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The raw object goes into TheValue unchanged, including DBNull.
					xVar.SourceTagType.TheValue = xRow["SourceTagType"];
					// A non-bool or DBNull flag cell throws, and the catch reports it.
					xVar.SourceTagType.IsUserEntered = (bool)xRow["SourceTagTypeUserEntered"];
				}
            }
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
			Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies TargetTag and TargetTagUserEntered into each listed Var.
		/// </summary>
		public string SetVarTargetTag(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must be an Int32 cell.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// The lookup uses the ID's text, so VarID 7 looks up "7".
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						// Processing stops at the first unknown ID.
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// TheValue takes the cell object as is, and TargetTagUserEntered must be a
					// bool column.
					xVar.TargetTag.TheValue = xRow["TargetTag"];
					xVar.TargetTag.IsUserEntered = (bool)xRow["TargetTagUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies LookAheadResult and LookAheadResultUserEntered into each listed Var.
		/// </summary>
		public string SetVarLookAheadResult(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// The unboxing cast requires an Int32 VarID cell.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The raw cell is stored without conversion, and the bool flag is cast next,
					// so a DBNull flag throws after this value has been set.
					xVar.LookAheadResult.TheValue = xRow["LookAheadResult"];
					xVar.LookAheadResult.IsUserEntered = (bool)xRow["LookAheadResultUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies BadDataFlag and BadDataFlagUserEntered into each listed Var.
		/// </summary>
		public string SetVarBadDataFlag(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must unbox as Int32, or the catch returns the cast error.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// An unknown ID ends the loop, while earlier rows stay written.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// TheValue receives the cell object unchanged, whatever its type.
					xVar.BadDataFlag.TheValue = xRow["BadDataFlag"];
					xVar.BadDataFlag.IsUserEntered = (bool)xRow["BadDataFlagUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies Critical and CriticalUserEntered into each listed Var.
		/// </summary>
		public string SetVarCritical(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// An Int32 VarID cell is required.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// The dictionary lookup uses the ID's decimal text.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The value is stored as the raw cell object, and the user-entered column must
					// hold a bool.
					xVar.Critical.TheValue = xRow["Critical"];
					xVar.Critical.IsUserEntered = (bool)xRow["CriticalUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies DefaultValue and DefaultValueUserEntered into each listed Var.
		/// </summary>
		public string SetVarDefaultValue(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must unbox as Int32.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// The first unknown ID stops processing with a message naming that ID.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// No numeric conversion is done here, so TheValue holds whatever object the
					// cell contains, including DBNull.
					xVar.DefaultValue.TheValue = xRow["DefaultValue"];
					xVar.DefaultValue.IsUserEntered = (bool)xRow["DefaultValueUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies DefaultCharVal and DefaultCharValUserEntered into each listed Var.
		/// </summary>
		public string SetVarDefaultCharVal(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must unbox as Int32.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// IDs are matched as decimal text against dicVar's keys.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// The raw cell is stored, then the flag is cast to bool, and that cast throws
					// on DBNull.
					xVar.DefaultCharVal.TheValue = xRow["DefaultCharVal"];
					xVar.DefaultCharVal.IsUserEntered = (bool)xRow["DefaultCharValUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Copies VarUnitsType and VarUnitsTypeUserEntered into each listed Var.
		/// </summary>
		public string SetVarVarUnitsType(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must unbox as Int32, or the catch reports the cast error.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// Rows are applied one at a time until the first unknown ID.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// TheValue takes the unconverted cell object.
					xVar.VarUnitsType.TheValue = xRow["VarUnitsType"];
					xVar.VarUnitsType.IsUserEntered = (bool)xRow["VarUnitsTypeUserEntered"];
				}
			}
			catch (System.Exception ex)
			{
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			return ss;
		}
		/// <summary>
		/// Sets PhysicalTypeDisplayName as a string on each listed Var. This setter records no
		/// user-entered flag.
		/// </summary>
		public string SetVarPhysicalTypeDisplayName(DataTable rs)
		{
			string ss = "";

			try
			{
				int varid;
				string varids;
				Var xVar;
				foreach (DataRow xRow in rs.Rows)
				{
					// VarID must unbox as Int32.
					varid = (int)xRow["VarID"];
					varids = varid.ToString();
					// An unknown ID stops the loop, and earlier rows keep their new names.
					if (dicVar.ContainsKey(varids))
						xVar = dicVar[varids];
					else
					{
						ss = "Variable ID(" + varids + ") not recognized.";
						goto Done;
					}
					// A null cell gives an empty string. A DBNull cell takes the else branch,
					// where DBNull's ToString also yields an empty string, so the property is
					// never left null.
					if (xRow["PhysicalTypeDisplayName"] == null)
						xVar.PhysicalTypeDisplayName = "";
					else
						xVar.PhysicalTypeDisplayName = xRow["PhysicalTypeDisplayName"].ToString();
				}
			}
			catch (System.Exception ex)
			{
				// Exceptions are reported as message plus stack trace, and the routine name is
				// appended at Done.
				ss = ex.Message + "\r\n" + ex.StackTrace;
			}
		Done:
			if (ss != "")
				ss += "\r\nRoutine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			// An empty return means every row's display name was set.
			return ss;
		}
	}
}
