/*
 * Resolves Variables-table column values for one variable and decides whether a variable passes a
 * column filter in a DataGridView, always preferring a pending value held in a PChangeGroup over
 * the stored Var property. The pending value is looked up under a key of the form
 * "VARIABLES_<COLUMN>_<VarID>", and DBNull.Value means no pending value exists.
 * GetVarPropByVIDExec maps a column name to a per-column getter that returns its result through
 * string, int and bool out parameters; GetSdummyByVIDForFilter is one of those getters. The
 * GetFilteredVIDsFor... methods each build the display text of one column, upper-case it, test it
 * with the ColumnFilter and record the VarID in HsFilteredID on a match. Each method returns an
 * error string that is empty on success, so callers must check it before trusting any out value or
 * filter result.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Data.SqlClient;
using AOLLocalization;

namespace WelraRel
{
    #region VarGroup Code
    //____________________________________________________________________

    public partial class VarGroup : WelraRel.GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region VarGroup-PChange Filter for DataGridView

        /// <summary>
        /// Getter for the Sdummy column of one variable, with the same signature as the other
        /// column getters so GetVarPropByVIDExec can call it in its "Sdummy" case. Only sSdummy
        /// carries a result; iSdummy and bSdummy keep their defaults of 9999 and false. The result
        /// is the pending value from xPChangeGroup if one exists, otherwise the Sdummy property of
        /// the Var found in dicVar. Returns "" on success, or the exception text followed by a
        /// routine suffix.
        /// </summary>
        public string GetSdummyByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup,
            out string sSdummy, out int iSdummy, out bool bSdummy)
        {
            // Error text for the caller: stays "" on success, and is set only in the catch block
            // below.
            string sem = "";

            // The out parameters must be assigned before any exit, so all three get default values
            // first; if an exception occurs before the assignments inside the try, the caller
            // still receives "", 9999 and false alongside the error text.
            sSdummy = "";
            iSdummy = 9999;
            bSdummy = false;
            try
            {
                // The variable is looked up by its VarID string; a lookup that throws is caught
                // below and reported through sem instead of reaching the caller.
                Var xVar = dicVar[sVarID];

                // Pending edits are keyed by table, column and VarID, so VarID "42" is looked up
                // as "VARIABLES_SDUMMY_42".
                object val = xPChangeGroup.GetValByKey("VARIABLES_SDUMMY_" + sVarID);
                // DBNull.Value is the marker for no pending change, so the value already stored on
                // the Var is used.
                if (val == DBNull.Value)
                {
                    sSdummy = xVar.Sdummy;
                }
                else
                {
                    // A pending value of any type is turned into text with ToString, so a boxed
                    // number 5 would come back as "5".
                    sSdummy = val.ToString();
                }
            }
            catch (Exception err)
            {
                // The message and stack trace are joined with CRLF so the caller gets a single
                // string describing the failure.
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                // Appends the owning type and the method signature. For example, an error becomes
                // "<message>\r\n<stack>\r\nRoutine = VarGroup.System.String
                // GetSdummyByVIDForFilter(...)", because MethodBase.ToString returns the return
                // type followed by the signature.
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
        }
        /// <summary>
        /// Dispatches a request for one Variables column to the matching
        /// Get&lt;Column&gt;ByVIDForFilter getter and passes its three out values through
        /// unchanged. Each getter fills whichever of sValue, iValue or bValue suits its column. The
        /// column name must match a case label exactly, because a C# string switch is ordinal and
        /// case-sensitive; any other name yields an "Unexpected field name" error. The returned
        /// string is the getter's error text, or the text of an exception thrown here, with a
        /// "Routine=" suffix added whenever it is non-empty.
        /// </summary>
        public string GetVarPropByVIDExec(string sFieldName, string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup,
            out string sValue, out int iValue, out bool bValue)
        {
            string sem = "";
            // Defaults are assigned before the switch so the out parameters are definitely
            // assigned even when the default case runs or an exception is thrown before a getter
            // is reached.
            sValue = "";
            iValue = 9999;
            bValue = false;

            try
            {
                // sFieldName is used as the switch value directly, so a null name matches no case
                // label and falls into the default branch with an empty name inside the
                // parentheses.
                switch (sFieldName)
                {
                    #region Columns in Variables
                    // Each case passes the same six inputs and three out parameters to its getter
                    // and stores the getter's error text in sem. The inner check on sem leads to
                    // the same break either way, so every case ends after the single call.
                    case ("Name"):
                        {
                            sem = GetNameByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("MID"):
                        {
                            sem = GetMIDByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("Description"):
                        {
                            sem = GetDescriptionByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                    out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("SourceTag"):
                        {
                            sem = GetSourceTagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                    out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("SourceTagType"):
                        {
                            sem = GetSourceTagTypeByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("TargetTag"):
                        {
                            sem = GetTargetTagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("LookAheadResult"):
                        {
                            sem = GetLookAheadResultByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("BadDataFlag"):
                        {
                            sem = GetBadDataFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("Critical"):
                        {
                            sem = GetCriticalByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("DefaultValue"):
                        {
                            sem = GetDefaultValueByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("DefaultCharVal"):
                        {
                            sem = GetDefaultCharValByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    // From here on most cases call their getter and break without the inner check;
                    // the result is the same, because sem is returned as it is in both forms.
                    case ("VarUnitsType"):
                        {
                            sem = GetVarUnitsTypeByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    // The display-name column has its own getter here, while the filter path for
                    // units type below computes a physical type display name itself through
                    // UnitsGroup.
                    case ("PhysicalTypeDisplayName"):
                        {
                            sem = GetPhysicalTypeDisplayNameByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("VariableUnits"):
                        {
                            sem = GetVariableUnitsByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            if (sem != "")
                            {
                                break;
                            }
                            break;
                        }
                    case ("UnitsInModel"):
                        {
                            sem = GetUnitsInModelByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("UnitsTypeInModel"):
                        {
                            sem = GetUnitsTypeInModelByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("SpecType"):
                        {
                            sem = GetSpecTypeByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ParameterPair"):
                        {
                            sem = GetParameterPairByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("PairedTo"):
                        {
                            sem = GetPairedToByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("SecMeas"):
                        {
                            sem = GetSecMeasByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("AlternateTo"):
                        {
                            sem = GetAlternateToByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OverrideValue"):
                        {
                            sem = GetOverrideValueByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OverrideFlag"):
                        {
                            sem = GetOverrideFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ParamValue"):
                        {
                            sem = GetParamValueByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ParamFlag"):
                        {
                            sem = GetParamFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsUpper1Tag"):
                        {
                            sem = GetBoundsUpper1TagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsUpper2Tag"):
                        {
                            sem = GetBoundsUpper2TagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsLower1Tag"):
                        {
                            sem = GetBoundsLower1TagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsLower2Tag"):
                        {
                            sem = GetBoundsLower2TagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsUpper1Flag"):
                        {
                            sem = GetBoundsUpper1FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsUpper2Flag"):
                        {
                            sem = GetBoundsUpper2FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsLower1Flag"):
                        {
                            sem = GetBoundsLower1FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("BoundsLower2Flag"):
                        {
                            sem = GetBoundsLower2FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OptCaseValidityUpperLimit"):
                        {
                            sem = GetOptCaseValidityUpperLimitByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OptCaseValidityLowerLimit"):
                        {
                            sem = GetOptCaseValidityLowerLimitByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("Step"):
                        {
                            sem = GetStepByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("StepCase"):
                        {
                            sem = GetStepCaseByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("StartPosition"):
                        {
                            sem = GetStartPositionByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OptDV"):
                        {
                            sem = GetOptDVByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV1"):
                        {
                            sem = GetCtrlDV1ByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV2"):
                        {
                            sem = GetCtrlDV2ByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV3"):
                        {
                            sem = GetCtrlDV3ByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("OptDVFlag"):
                        {
                            sem = GetOptDVFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV1Flag"):
                        {
                            sem = GetCtrlDV1FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV2Flag"):
                        {
                            sem = GetCtrlDV2FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("CtrlDV3Flag"):
                        {
                            sem = GetCtrlDV3FlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ActionForOffOptOnCtrl"):
                        {
                            sem = GetActionForOffOptOnCtrlByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ActionForOffOptOffCtrl"):
                        {
                            sem = GetActionForOffOptOffCtrlByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ControlledPair"):
                        {
                            sem = GetControlledPairByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ManipulatedPair"):
                        {
                            sem = GetManipulatedPairByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("RTOResultsValue"):
                        {
                            sem = GetRTOResultsValueByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("RTOResultsMove"):
                        {
                            sem = GetRTOResultsMoveByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ImplementationPeriod"):
                        {
                            sem = GetImplementationPeriodByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ImplementationDelay"):
                        {
                            sem = GetImplementationDelayByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCHigh"):
                        {
                            sem = GetDMCHighByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCLow"):
                        {
                            sem = GetDMCLowByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("SetPoint"):
                        {
                            sem = GetSetPointByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCHighActive"):
                        {
                            sem = GetDMCHighActiveByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCLowActive"):
                        {
                            sem = GetDMCLowActiveByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("SetPointChangeOption"):
                        {
                            sem = GetSetPointChangeOptionByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ImplementTarget"):
                        {
                            sem = GetImplementTargetByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ImplementMove"):
                        {
                            sem = GetImplementMoveByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ImplementFlag"):
                        {
                            sem = GetImplementFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ObeyStepBoundOnImpl"):
                        {
                            sem = GetObeyStepBoundOnImplByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCCritical"):
                        {
                            sem = GetDMCCriticalByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("DMCPUpdateFlag"):
                        {
                            sem = GetDMCPUpdateFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ActiveConstraint"):
                        {
                            sem = GetActiveConstraintByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ShadowPrice"):
                        {
                            sem = GetShadowPriceByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("MeasProcFlag"):
                        {
                            sem = GetMeasProcFlagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("FullCaseOutTag"):
                        {
                            sem = GetFullCaseOutTagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("AltSourceTag"):
                        {
                            sem = GetAltSourceTagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("VariableType"):
                        {
                            sem = GetVariableTypeByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("WeightTag"):
                        {
                            sem = GetWeightTagByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("Miscellaneous"):
                        {
                            sem = GetMiscellaneousByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("Idummy"):
                        {
                            sem = GetIdummyByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    // Routes to GetSdummyByVIDForFilter defined above in this file, which fills
                    // only the string out value.
                    case ("Sdummy"):
                        {
                            sem = GetSdummyByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    case ("ModelName"):
                        {
                            sem = GetModelNameByVIDForFilter(sVarID, xPChangeGroup, xTagGroup, xUnitsGroup, xModelGroup,
                                out sValue, out iValue, out bValue);
                            break;
                        }
                    #endregion
                    // An unknown column is reported as an error rather than thrown, and the out
                    // values keep their defaults of "", 9999 and false.
                    default:
                        {
                            sem = "Unexpected field name (" + sFieldName + ") for Variables table.";
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                // An exception from a getter replaces any error text it had already returned,
                // because sem is overwritten here rather than appended to.
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                // This suffix is written "Routine=" with no spaces, while the other methods in
                // this file use "Routine = ", so code that parses these messages has to accept
                // both forms.
                sem += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
        }

        /// <summary>
        /// Adds the VarID of xVar to xColumnFilter.HsFilteredID when the physical type display name
        /// of its units type matches the filter. The units type ID and the variable type come from
        /// pending changes when present, otherwise from the Var. The model type comes from the text
        /// returned by GetModelNameByMID for the variable's MIDB. That model type, or BKP when the
        /// variable type is 9, is passed with the type name and the units type ID to
        /// UnitsGroup.GetPhysicalTypeDisplayNameByUTIDByModelType. Returns "" on success; on any
        /// callee error it returns at once with a routine suffix and leaves the filter unchanged.
        /// </summary>
        public string GetFilteredVIDsForVarUnitsType(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
        {
            #region
            string sem = "";

            try
            {
                // The VarID is used in string form both to build the pending-change keys and as
                // the entry added to HsFilteredID.
                string sVarID = xVar.VarID.ToString();
                object val;
                int varUnitsT;
                string type;
                short varType;
                string s;

                // MIDB is the model ID used to find the model record whose text determines the
                // model type for the units lookup.
                int modelID = xVar.MIDB;

                string modelType;

                // Only the out string is used from this call; it is handed to
                // TypeUtils.GetModelType, so this method relies on what GetModelNameByMID puts in
                // that out parameter.
                sem = xModelGroup.GetModelNameByMID(modelID.ToString(), out modelType);
                // An error from the model lookup returns here with its own suffix, skipping the
                // shared suffix block at the end so the suffix is not added twice.
                if (sem.Length > 0)
                {
                    return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }

                // GetModelType's result is cast to ModelTypeEnum; mte is later used both to pick
                // the fallback type name and as the model type for the display-name lookup.
                ModelTypeEnum mte = (ModelTypeEnum)TypeUtils.GetModelType(modelType);
                
                // The variable type is read with pending changes taking priority, because it
                // decides which model type the display-name lookup uses.
                val = xPChangeGroup.GetValByKey("VARIABLES_VARIABLETYPE_" + sVarID);
                if (val == DBNull.Value)
                {
                    varType = xVar.VariableType;
                }
                else
                {
                    // The pending value is unboxed straight to short, so it has to be stored as a
                    // boxed short; a boxed int or any other type throws InvalidCastException,
                    // which the catch block turns into the returned error text.
                    varType = (short)val;
                }
                // The type name starts as the stored display name and has no pending-change
                // override in this method.
                type = xVar.PhysicalTypeDisplayName;

                // The units type ID has pending changes taking priority; it is both a condition
                // for the fallback name and the ID passed to the display-name lookup.
                val = xPChangeGroup.GetValByKey("VARIABLES_VARUNITSTYPE_" + sVarID);
                if (val == DBNull.Value)
                {
                    varUnitsT = xVar.VarUnitsType.GetIntValue();
                }
                else
                {
                    // Unlike the variable type above, the pending units type goes through
                    // Convert.ToInt32, so any numeric boxed type or numeric string is accepted.
                    varUnitsT = Convert.ToInt32(val);
                }

                // When there is no stored display name (null, empty or whitespace only) and the
                // units type ID is 44, a fallback type name is chosen from the model type; with
                // any other ID, or a non-blank name, the stored name is passed on unchanged.
                if (string.IsNullOrWhiteSpace(type) && varUnitsT == 44)
                {
                    // HSC and HSCZ models get "Unitless"; every other model type gets the literal
                    // "Dimensionles", exactly as written here.
                    if (mte == ModelTypeEnum.HSC || mte == ModelTypeEnum.HSCZ)
                    {
                        type = "Unitless";
                    }
                    else
                    {
                        type = "Dimensionles";
                    }
                }

                s = xVar.PhysicalTypeDisplayName;
                // A variable type value of 9 forces ModelTypeEnum.BKP for the lookup whatever
                // model the variable belongs to; for example, a type-9 variable in an HSC model is
                // still resolved as BKP.
                if (varType == 9)
                {
                    // The display name comes back through the out parameter s; APlusRunType.UNDEF
                    // is passed in both branches, so only the model type differs between them.
                    sem = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByModelType(type, ModelTypeEnum.BKP, APlusRunType.UNDEF, varUnitsT.ToString(), out s);
                    if (sem.Length > 0)
                    {
                        return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    }
                }
                else
                {
                    // For every variable type other than 9, the model type derived from the
                    // variable's own model is used.
                    sem = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByModelType(type, mte, APlusRunType.UNDEF, varUnitsT.ToString(), out s);
                    if (sem.Length > 0)
                    {
                        return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    }
                }
                // The resolved name is upper-cased before it is passed to ContainsStringU; a null
                // name would throw here and be returned as error text instead of being treated as
                // a non-match.
                if (xColumnFilter.ContainsStringU(s.ToUpper()))
                {
                    // Only matching variables are recorded; a variable that does not match leaves
                    // HsFilteredID unchanged and still returns "".
                    xColumnFilter.HsFilteredID.Add(sVarID);
                }
            }
            catch (Exception err)
            {
                // Any exception, including a failed cast or a null dereference above, becomes the
                // returned message and gets the routine suffix below.
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
            #endregion
        }

        /// <summary>
        /// Adds the VarID of xVar to xColumnFilter.HsFilteredID when the name of its variable units
        /// matches the filter. The units type ID and units ID come from pending changes when
        /// present, otherwise from the Var. The stored VariableType then decides which
        /// UnitsGroup.GetUNameByIDs overload resolves the pair of IDs to a units name. Returns ""
        /// on success, or an error text with a routine suffix.
        /// </summary>
        public string GetFilteredVIDsForVariableUnits(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
        {
            #region
            string sem = "";

            try
            {
                string sVarID = xVar.VarID.ToString();

                object val;
                // The units type ID is read first, with a pending change taking priority; both IDs
                // are needed together for the name lookup.
                val = xPChangeGroup.GetValByKey("VARIABLES_VARUNITSTYPE_" + sVarID);
                int varUnitsT;
                if (val == DBNull.Value)
                {
                    varUnitsT = xVar.VarUnitsType.GetIntValue();
                }
                else
                {
                    varUnitsT = Convert.ToInt32(val);
                }

                // The units ID follows the same pending-change rule, under the key
                // "VARIABLES_VARIABLEUNITS_" plus the VarID.
                val = xPChangeGroup.GetValByKey("VARIABLES_VARIABLEUNITS_" + sVarID);
                int varUnits;
                if (val == DBNull.Value)
                {
                    varUnits = xVar.VariableUnits.GetIntValue();
                }
                else
                {
                    // A pending units value is unboxed straight to short before widening to int,
                    // so it has to be stored as a boxed short; other boxed types throw
                    // InvalidCastException and end in the catch block.
                    varUnits = (short)val;
                }

                // Only the stored VariableType is used here; a pending change to the variable type
                // is not consulted when choosing how to resolve the units name.
                VariableTypeEnum vte = (VariableTypeEnum)xVar.VariableType;

                string unitsName;
                // HYSYSEO, AspenPlusEO and AspenPlusSM variables resolve their units in the BKP
                // model-type context; HYSYSSM resolves them in the HSC context; every other type
                // falls through to the UOMPurposeEnum.Var overload.
                if (vte == VariableTypeEnum.HYSYSEO || vte == VariableTypeEnum.AspenPlusEO || vte == VariableTypeEnum.AspenPlusSM)
                {
                    sem = xUnitsGroup.GetUNameByIDs(ModelTypeEnum.BKP, varUnitsT, varUnits, out unitsName);
                    if (sem != "")
                    {
                        return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    }
                }
                else if (vte == VariableTypeEnum.HYSYSSM)
                {
                    // The same integer IDs are passed here as in the branch above; only the
                    // model-type context differs.
                    sem = xUnitsGroup.GetUNameByIDs(ModelTypeEnum.HSC, varUnitsT, varUnits, out unitsName);
                    if (sem != "")
                    {
                        return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    }
                }
                else
                {
                    // This overload takes the IDs as strings, so they are converted with ToString;
                    // for example, units type 3 and units 12 are passed as "3" and "12".
                    sem = xUnitsGroup.GetUNameByIDs(UOMPurposeEnum.Var, varUnitsT.ToString(), varUnits.ToString(), out unitsName);
                    if (sem != "")
                    {
                        return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                    }
                }
                // The units name is upper-cased before the filter test; the VarID is added only on
                // a match.
                if (xColumnFilter.ContainsStringU(unitsName.ToUpper()))
                {
                    xColumnFilter.HsFilteredID.Add(sVarID);
                }
            }
            catch (Exception err)
            {
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
            #endregion
        }

        /// <summary>
        /// Adds the VarID of xVar to xColumnFilter.HsFilteredID when the text returned by
        /// GetModelNameByMID for the variable's MIDB matches the filter. The model ID has no
        /// pending-change override, so only the stored MIDB is used. Returns "" on success, or the
        /// lookup or exception text with a routine suffix.
        /// </summary>
        public string GetFilteredVIDsForMID(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
        {
            #region
            string sem = "";

            try
            {
                string sVarID = xVar.VarID.ToString();
                // MIDB is converted to a string for the lookup, so model 7 is requested as "7".
                int modelID = xVar.MIDB;

                string modelName;
                // A non-empty result from the lookup means failure, and the method returns before
                // the filter is touched.
                sem = xModelGroup.GetModelNameByMID(modelID.ToString(), out modelName);
                if (sem.Length > 0)
                {
                    return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
                // The model text is upper-cased before the test; a null text would throw and be
                // reported through the catch block.
                if (xColumnFilter.ContainsStringU(modelName.ToUpper()))
                {
                    xColumnFilter.HsFilteredID.Add(sVarID);
                }
            }
            catch (Exception err)
            {
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
            #endregion
        }

        /// <summary>
        /// Adds the VarID of xVar to xColumnFilter.HsFilteredID when its model name matches the
        /// filter. It follows the same steps as GetFilteredVIDsForMID: the stored MIDB is resolved
        /// with GetModelNameByMID, the out text is upper-cased and passed to ContainsStringU, so
        /// both columns filter on the same text. Returns "" on success, or an error text with a
        /// routine suffix.
        /// </summary>
        public string GetFilteredVIDsForModelName(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
        {
            #region

            string sem = "";

            try
            {
                string sVarID = xVar.VarID.ToString();
                int modelID = xVar.MIDB;

                string modelName;
                sem = xModelGroup.GetModelNameByMID(modelID.ToString(), out modelName);
                if (sem.Length > 0)
                {
                    return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }
                if (xColumnFilter.ContainsStringU(modelName.ToUpper()))
                {
                    xColumnFilter.HsFilteredID.Add(sVarID);
                }
            }
            catch (Exception err)
            {
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
            #endregion
        }

        /// <summary>
        /// Adds the VarID of xVar to xColumnFilter.HsFilteredID when its variable name, taken from
        /// a pending change if present and otherwise from the stored Name, matches the filter.
        /// Before the test, the stored double-quote replacement is turned back into real double
        /// quotes and NameUtils.RemoveVarPrefix strips a prefix from the name. Returns "" on
        /// success, or the error from prefix removal or from an exception, with a routine suffix.
        /// </summary>
        public string GetFilteredVIDsForName(Var xVar, ColumnFilter xColumnFilter, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup)
        {
            #region
            string sem = "";

            string sVarID;
            object val;
            string name;
            string varName;
            // var is initialised because it is passed by ref to RemoveVarPrefix, and C# requires
            // ref arguments to be definitely assigned before the call.
            string var = "";

            try
            {
                sVarID = xVar.VarID.ToString();

                // A pending rename takes priority, so the filter matches the name the user has
                // edited rather than the stored one.
                val = xPChangeGroup.GetValByKey("VARIABLES_NAME_" + sVarID);
                if (val == DBNull.Value)
                {
                    // With no pending change, the stored Name is read through GetStringValue.
                    name = xVar.Name.GetStringValue();
                }
                else
                {
                    name = val.ToString();
                }
                // Names hold AOLConstants.DoubleQuoteReplacement in place of double quotes; it is
                // turned back into a literal " so the filter test sees the real character.
                varName = name.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
                // RemoveVarPrefix rewrites varName in place and receives the second ref argument;
                // a non-empty result is an error and returns before the filter is touched.
                sem = NameUtils.RemoveVarPrefix(ref varName, ref var);
                if (sem.Length > 0)
                {
                    return sem + "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                }

                // Matching is done on the upper-cased name after prefix removal, so filter text
                // that includes the prefix will not match through this path.
                if (xColumnFilter.ContainsStringU(varName.ToUpper()))
                {
                    // The VarID string, not the name, is what gets recorded for a matching row.
                    xColumnFilter.HsFilteredID.Add(sVarID);
                }
            }
            catch (Exception err)
            {
                // Failures from reading the name or from the replacement step are reported here,
                // with the routine suffix appended below.
                sem = err.Message + "\r\n" + err.StackTrace;
            }
            if (sem != "")
            {
                sem += "\r\nRoutine = " + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sem;
            #endregion
        }
        #endregion
    }
    //____________________________________________________________________
    #endregion
}
