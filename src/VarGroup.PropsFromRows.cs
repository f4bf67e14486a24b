/*
 * Copies one row of text values into an existing Var object held in the class's dicVar dictionary.
 * The caller passes the row's cells as arrWord and a map from upper-case column name to cell
 * index. It also passes the list of property names to set from that row. The method first finds
 * the Var by the text in the VARID column. It then walks the list in order, converting each cell
 * to the property's type (int, short, double, float, bool or string) and, for most properties,
 * also setting an IsUserEntered flag read from a second column. Errors are not thrown to the
 * caller: every failure becomes the returned text. Processing stops at the first failing or
 * unknown field, with no rollback of the fields already written.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using System.Windows.Forms;


using System.Reflection;
using System.Globalization;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Updates one Var from one row. dicVar must already hold the Var under the same ID text
        /// before this is called, because no Var is ever created here. Every name in lstFieldName
        /// must match a case label exactly. Every column those cases read must be a key in
        /// dicFieldNameUColumnIndex, and its index must fall inside arrWord. The return value is ""
        /// when the update completed, or a message followed by the routine name.
        /// </summary>
        public string SetVarPropExec(List<string> lstFieldName, string[] arrWord, Dictionary<string, int> dicFieldNameUColumnIndex)
        {
            // The empty string is the success marker. Every later check compares against "" and
            // not against null.
            string sErr = "";

            // The try wraps the ID check and the lookup as well as the field loop. A missing
            // "VARID" key, a VARID index past the end of arrWord, or a non-numeric ID all come
            // back as returned text in the same way as a field failure.
            try
            {
                // If either argument is null, nothing is changed and an empty string comes back,
                // the same result as a successful update. A null lstFieldName is not checked here.
                // Its foreach throws a NullReferenceException, which is reported through the catch
                // block.
                if (arrWord != null && dicFieldNameUColumnIndex != null)
                {

                    // 尋找Var
                    string sVarID = arrWord[dicFieldNameUColumnIndex["VARID"]];
                    // The converted number is thrown away. The call only rejects an ID that is not
                    // a 32-bit integer, such as "abc" or "99999999999". Its FormatException or
                    // OverflowException is caught below and becomes the returned error text, so a
                    // bad ID never reaches the dictionary lookup.
                    System.Convert.ToInt32(sVarID);

                    // Starting at null lets the not-found branch leave objVar unset. The sErr
                    // check below then keeps it from being used.
                    Var objVar = null;
                    // The lookup uses the raw text, not the parsed number. "007" and " 7" pass the
                    // integer check above but do not match a key stored as "7", so they end up as
                    // "not recognized".
                    if ((dicVar.ContainsKey(sVarID) == true))
                    {
                        // Var is assigned null above, so it is a reference type, and objVar refers
                        // to the object stored in dicVar. Every assignment in the switch below
                        // therefore changes the Var held by the group directly, and nothing needs
                        // to be stored back into the dictionary afterwards.
                        objVar = dicVar[sVarID];
                    }
                    else
                    {
                        // Setting sErr here skips all field assignments below, because objVar
                        // stays null and must not be dereferenced.
                        sErr = ("Variable ID(" + (sVarID + ") not recognized."));
                    }

                    // This guard is what keeps the switch from using a null objVar when the ID was
                    // not found.
                    if ((sErr == ""))
                    {
                        // 設定各欄位值
                        foreach (String sFieldName in lstFieldName)
                        {
                            // Each case name in lstFieldName matches a property name, but the
                            // column key is the upper-case form. "Step" is the exception: it
                            // writes to Step_Renamed and reads column "STEP". A case with a
                            // user-entered flag reads two columns, the value and the same key
                            // followed by "USERENTERED". Both keys must exist in
                            // dicFieldNameUColumnIndex. If a field name appears twice in the list,
                            // the same columns are read again and the result is unchanged.
                            switch (sFieldName)
                            {
                                // An empty lstFieldName skips every case here, so a call with a
                                // known ID and no fields only checks the ID and returns "". For
                                // MID, "12" gives 12, but "1,000" throws a FormatException,
                                // because the integer parse style has no thousands separator.
                                case "MID":
                                    // MID is written to MIDB and has no user-entered flag.
                                    // int.Parse with the default integer style accepts a leading
                                    // sign and surrounding white space, so " -3 " parses, but
                                    // "3.0" throws.
                                    objVar.MIDB = int.Parse(arrWord[dicFieldNameUColumnIndex["MID"]], CultureInfo.InvariantCulture);
                                    break;

                                // For Description, the value and its flag come from two different
                                // cells found through two separate keys. If only the flag key is
                                // missing, TheValue has already been replaced when the
                                // KeyNotFoundException is raised.
                                case "Description":
                                    // String fields are copied as they are, with no trimming. An
                                    // empty column gives an empty description.
                                    objVar.Description.TheValue = arrWord[dicFieldNameUColumnIndex["DESCRIPTION"]];
                                    // A user-entered flag is false only for the exact text "0".
                                    // Any other text, including "", " 0", "false" or "00", counts
                                    // as true.
                                    objVar.Description.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DESCRIPTIONUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "SourceTag":
                                    // Values are parsed with the invariant culture, so the result
                                    // does not depend on the Windows regional settings of the
                                    // machine running the form.
                                    objVar.SourceTag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["SOURCETAG"]], CultureInfo.InvariantCulture);
                                    // The flag test compares the cell with "0" by value. A null
                                    // cell in arrWord is not equal to "0", so it also sets
                                    // IsUserEntered to true.
                                    objVar.SourceTag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SOURCETAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "SourceTagType":
                                    // A leading sign and surrounding spaces are allowed, so "+7"
                                    // and " 7 " both give 7. "7.0" throws a FormatException, which
                                    // ends the loop and comes back as the returned message.
                                    objVar.SourceTagType.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["SOURCETAGTYPE"]], CultureInfo.InvariantCulture);
                                    objVar.SourceTagType.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SOURCETAGTYPEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "TargetTag":
                                    // The value is written before the flag is read. If the
                                    // TARGETTAGUSERENTERED key is missing or its index is past the
                                    // end of arrWord, TargetTag.TheValue keeps the new number
                                    // while IsUserEntered keeps its old state.
                                    objVar.TargetTag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["TARGETTAG"]], CultureInfo.InvariantCulture);
                                    objVar.TargetTag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["TARGETTAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "LookAheadResult":
                                    // The int range is -2147483648 to 2147483647. "2147483648"
                                    // throws an OverflowException, and that message is returned.
                                    objVar.LookAheadResult.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["LOOKAHEADRESULT"]], CultureInfo.InvariantCulture);
                                    objVar.LookAheadResult.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["LOOKAHEADRESULTUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BadDataFlag":
                                    // short fields accept only -32768 to 32767. For example,
                                    // "40000" throws an OverflowException and aborts the remaining
                                    // fields.
                                    objVar.BadDataFlag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["BADDATAFLAG"]], CultureInfo.InvariantCulture);
                                    // The flag cell for BadDataFlag is read only after the short
                                    // parse succeeds. An out-of-range value therefore leaves both
                                    // the value and the flag unchanged.
                                    objVar.BadDataFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BADDATAFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "Critical":
                                    // Critical is itself a boolean, and it uses the same rule as
                                    // the flags: only "0" is false. "1", "2" and "" all give true.
                                    objVar.Critical.TheValue = ((arrWord[dicFieldNameUColumnIndex["CRITICAL"]] == "0") ? false : true);
                                    // The flag of Critical is independent of its value. For
                                    // example, value "0" with flag "1" gives TheValue false and
                                    // IsUserEntered true.
                                    objVar.Critical.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CRITICALUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "DefaultValue":
                                    // double.Parse with the invariant culture expects '.' as the
                                    // decimal point. It also allows ',' as a thousands separator,
                                    // so "1,5" is read as 15, not 1.5.
                                    objVar.DefaultValue.TheValue = double.Parse(arrWord[dicFieldNameUColumnIndex["DEFAULTVALUE"]], CultureInfo.InvariantCulture);
                                    // The flag is read from its own column even when the value
                                    // above parsed from an empty-looking cell. An empty value cell
                                    // would already have thrown a FormatException before this
                                    // line.
                                    objVar.DefaultValue.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DEFAULTVALUEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "DefaultCharVal":
                                    // DefaultCharVal is stored without trimming, so " A " keeps
                                    // both spaces. An empty cell stores "".
                                    objVar.DefaultCharVal.TheValue = arrWord[dicFieldNameUColumnIndex["DEFAULTCHARVAL"]];
                                    objVar.DefaultCharVal.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DEFAULTCHARVALUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "VarUnitsType":
                                    // VarUnitsType is parsed as an int from VARUNITSTYPE. It is a
                                    // separate column from VARIABLEUNITS, which is handled in its
                                    // own case further down.
                                    objVar.VarUnitsType.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["VARUNITSTYPE"]], CultureInfo.InvariantCulture);
                                    objVar.VarUnitsType.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["VARUNITSTYPEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "PhysicalTypeDisplayName":
                                    // PhysicalTypeDisplayName is a plain string property. No
                                    // user-entered flag column is read for it.
                                    objVar.PhysicalTypeDisplayName = arrWord[dicFieldNameUColumnIndex["PHYSICALTYPEDISPLAYNAME"]];
                                    break;

                                // VariableUnits reads VARIABLEUNITS and VARIABLEUNITSUSERENTERED.
                                // Listing both VariableUnits and VarUnitsType sets two separate
                                // properties from two separate cells.
                                case "VariableUnits":
                                    objVar.VariableUnits.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["VARIABLEUNITS"]], CultureInfo.InvariantCulture);
                                    objVar.VariableUnits.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["VARIABLEUNITSUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "UnitsInModel":
                                    // UnitsInModel and UnitsTypeInModel are stored as raw text,
                                    // not parsed, so any content is accepted.
                                    objVar.UnitsInModel = arrWord[dicFieldNameUColumnIndex["UNITSINMODEL"]];
                                    break;

                                // Because UnitsTypeInModel is text, a cell such as "abc" is
                                // accepted here, while the same text in VARUNITSTYPE would throw
                                // and stop the loop.
                                case "UnitsTypeInModel":
                                    objVar.UnitsTypeInModel = arrWord[dicFieldNameUColumnIndex["UNITSTYPEINMODEL"]];
                                    break;

                                case "SpecType":
                                    // SpecType is a plain integer property. It has no user-entered
                                    // flag and reads only the SPECTYPE column.
                                    objVar.SpecType = int.Parse(arrWord[dicFieldNameUColumnIndex["SPECTYPE"]], CultureInfo.InvariantCulture);
                                    break;

                                // ParameterPair and PairedTo each parse their own column as an
                                // int. No check ties one to the other, so either can be listed
                                // without the other.
                                case "ParameterPair":
                                    objVar.ParameterPair.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["PARAMETERPAIR"]], CultureInfo.InvariantCulture);
                                    objVar.ParameterPair.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["PARAMETERPAIRUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "PairedTo":
                                    objVar.PairedTo.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["PAIREDTO"]], CultureInfo.InvariantCulture);
                                    objVar.PairedTo.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["PAIREDTOUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // SecMeas follows the common pattern: an int value from SECMEAS,
                                // then the "0" rule on SECMEASUSERENTERED.
                                case "SecMeas":
                                    objVar.SecMeas.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["SECMEAS"]], CultureInfo.InvariantCulture);
                                    objVar.SecMeas.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SECMEASUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // AlternateTo is an int. A blank cell throws a FormatException
                                // rather than giving 0.
                                case "AlternateTo":
                                    objVar.AlternateTo.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["ALTERNATETO"]], CultureInfo.InvariantCulture);
                                    objVar.AlternateTo.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["ALTERNATETOUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The double parse style also accepts exponents, so "1e3" gives
                                // 1000. With the invariant culture, the texts "NaN" and "Infinity"
                                // are accepted as well.
                                case "OverrideValue":
                                    objVar.OverrideValue.TheValue = double.Parse(arrWord[dicFieldNameUColumnIndex["OVERRIDEVALUE"]], CultureInfo.InvariantCulture);
                                    objVar.OverrideValue.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OVERRIDEVALUEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // OverrideFlag is a short, so "1.0" throws a FormatException and
                                // "70000" throws an OverflowException, even though both would pass
                                // the double parse used for OverrideValue just above.
                                case "OverrideFlag":
                                    objVar.OverrideFlag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["OVERRIDEFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.OverrideFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OVERRIDEFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // ParamValue is a double and ParamFlag in the next case is a
                                // short. The two are parsed separately, so one can succeed while
                                // the other fails.
                                case "ParamValue":
                                    objVar.ParamValue.TheValue = double.Parse(arrWord[dicFieldNameUColumnIndex["PARAMVALUE"]], CultureInfo.InvariantCulture);
                                    objVar.ParamValue.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["PARAMVALUEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ParamFlag":
                                    objVar.ParamFlag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["PARAMFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.ParamFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["PARAMFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // Each of the four bounds tag cases parses an int from its own
                                // column and sets its own flag. For example, BOUNDSUPPER1TAG and
                                // BOUNDSUPPER2TAG are never mixed.
                                case "BoundsUpper1Tag":
                                    objVar.BoundsUpper1Tag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER1TAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsUpper1Tag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER1TAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsUpper2Tag":
                                    objVar.BoundsUpper2Tag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER2TAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsUpper2Tag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER2TAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsLower1Tag":
                                    objVar.BoundsLower1Tag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER1TAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsLower1Tag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER1TAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsLower2Tag":
                                    objVar.BoundsLower2Tag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER2TAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsLower2Tag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER2TAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The four bounds flag cases use short, unlike the int tag cases
                                // above. A cell of "32768" throws here but would be accepted for a
                                // tag.
                                case "BoundsUpper1Flag":
                                    objVar.BoundsUpper1Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER1FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsUpper1Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER1FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsUpper2Flag":
                                    objVar.BoundsUpper2Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER2FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsUpper2Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSUPPER2FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsLower1Flag":
                                    objVar.BoundsLower1Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER1FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsLower1Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER1FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "BoundsLower2Flag":
                                    objVar.BoundsLower2Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER2FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.BoundsLower2Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["BOUNDSLOWER2FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The upper and lower validity limits are parsed as doubles from
                                // their own columns. Each limit depends only on its own cell and
                                // is not compared with the other.
                                case "OptCaseValidityUpperLimit":
                                    objVar.OptCaseValidityUpperLimit.TheValue = double.Parse(arrWord[dicFieldNameUColumnIndex["OPTCASEVALIDITYUPPERLIMIT"]], CultureInfo.InvariantCulture);
                                    objVar.OptCaseValidityUpperLimit.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OPTCASEVALIDITYUPPERLIMITUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "OptCaseValidityLowerLimit":
                                    objVar.OptCaseValidityLowerLimit.TheValue = double.Parse(arrWord[dicFieldNameUColumnIndex["OPTCASEVALIDITYLOWERLIMIT"]], CultureInfo.InvariantCulture);
                                    objVar.OptCaseValidityLowerLimit.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OPTCASEVALIDITYLOWERLIMITUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "Step":
                                    // The property is Step_Renamed while the case label and column
                                    // stay "Step" and "STEP". Renaming either side breaks the
                                    // match.
                                    objVar.Step_Renamed.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["STEP"]], CultureInfo.InvariantCulture);
                                    objVar.Step_Renamed.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["STEPUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // StepCase is a short while Step is an int. For example, "40000"
                                // is accepted for STEP but throws for STEPCASE.
                                case "StepCase":
                                    objVar.StepCase.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["STEPCASE"]], CultureInfo.InvariantCulture);
                                    objVar.StepCase.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["STEPCASEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // StartPosition follows the int pattern with its own
                                // STARTPOSITIONUSERENTERED flag.
                                case "StartPosition":
                                    objVar.StartPosition.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["STARTPOSITION"]], CultureInfo.InvariantCulture);
                                    objVar.StartPosition.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["STARTPOSITIONUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // OptDV and the three CtrlDV cases are ints. Their matching
                                // ...Flag cases below are shorts, so each value and its flag
                                // property are separate fields, each with its own user-entered
                                // column.
                                case "OptDV":
                                    objVar.OptDV.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["OPTDV"]], CultureInfo.InvariantCulture);
                                    objVar.OptDV.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OPTDVUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV1":
                                    objVar.CtrlDV1.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV1"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV1.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV1USERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV2":
                                    objVar.CtrlDV2.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV2"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV2.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV2USERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV3":
                                    objVar.CtrlDV3.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV3"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV3.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV3USERENTERED"]] == "0") ? false : true);
                                    break;

                                // OptDVFlag and the CtrlDV1Flag to CtrlDV3Flag cases parse shorts,
                                // so each is limited to -32768 to 32767.
                                case "OptDVFlag":
                                    objVar.OptDVFlag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["OPTDVFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.OptDVFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OPTDVFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV1Flag":
                                    objVar.CtrlDV1Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV1FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV1Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV1FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV2Flag":
                                    objVar.CtrlDV2Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV2FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV2Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV2FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "CtrlDV3Flag":
                                    objVar.CtrlDV3Flag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["CTRLDV3FLAG"]], CultureInfo.InvariantCulture);
                                    objVar.CtrlDV3Flag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CTRLDV3FLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The two ActionForOffOpt cases are shorts that differ only in
                                // their column names, ACTIONFOROFFOPTONCTRL and
                                // ACTIONFOROFFOPTOFFCTRL.
                                case "ActionForOffOptOnCtrl":
                                    objVar.ActionForOffOptOnCtrl.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["ACTIONFOROFFOPTONCTRL"]], CultureInfo.InvariantCulture);
                                    objVar.ActionForOffOptOnCtrl.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["ACTIONFOROFFOPTONCTRLUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ActionForOffOptOffCtrl":
                                    objVar.ActionForOffOptOffCtrl.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["ACTIONFOROFFOPTOFFCTRL"]], CultureInfo.InvariantCulture);
                                    objVar.ActionForOffOptOffCtrl.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["ACTIONFOROFFOPTOFFCTRLUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // ControlledPair and ManipulatedPair are ints read from their own
                                // columns, each with its own flag column.
                                case "ControlledPair":
                                    objVar.ControlledPair.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["CONTROLLEDPAIR"]], CultureInfo.InvariantCulture);
                                    objVar.ControlledPair.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["CONTROLLEDPAIRUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ManipulatedPair":
                                    objVar.ManipulatedPair.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["MANIPULATEDPAIR"]], CultureInfo.InvariantCulture);
                                    objVar.ManipulatedPair.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["MANIPULATEDPAIRUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // RTOResultsValue and RTOResultsMove are both parsed as ints, so a
                                // decimal cell such as "0.5" throws for either.
                                case "RTOResultsValue":
                                    objVar.RTOResultsValue.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["RTORESULTSVALUE"]], CultureInfo.InvariantCulture);
                                    objVar.RTOResultsValue.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["RTORESULTSVALUEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "RTOResultsMove":
                                    objVar.RTOResultsMove.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["RTORESULTSMOVE"]], CultureInfo.InvariantCulture);
                                    objVar.RTOResultsMove.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["RTORESULTSMOVEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ImplementationPeriod":
                                    // ImplementationPeriod and ImplementationDelay are floats.
                                    // Invariant parsing applies, so "0.5" works and "0,5" is read
                                    // as 5.
                                    objVar.ImplementationPeriod.TheValue = float.Parse(arrWord[dicFieldNameUColumnIndex["IMPLEMENTATIONPERIOD"]], CultureInfo.InvariantCulture);
                                    objVar.ImplementationPeriod.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["IMPLEMENTATIONPERIODUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The float parse keeps only about seven significant digits, so
                                // "0.123456789" is stored rounded.
                                case "ImplementationDelay":
                                    objVar.ImplementationDelay.TheValue = float.Parse(arrWord[dicFieldNameUColumnIndex["IMPLEMENTATIONDELAY"]], CultureInfo.InvariantCulture);
                                    objVar.ImplementationDelay.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["IMPLEMENTATIONDELAYUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // DMCHigh, DMCLow and SetPoint are ints. "12.5" throws a
                                // FormatException and stops the remaining fields.
                                case "DMCHigh":
                                    objVar.DMCHigh.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["DMCHIGH"]], CultureInfo.InvariantCulture);
                                    objVar.DMCHigh.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCHIGHUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "DMCLow":
                                    objVar.DMCLow.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["DMCLOW"]], CultureInfo.InvariantCulture);
                                    objVar.DMCLow.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCLOWUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "SetPoint":
                                    objVar.SetPoint.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["SETPOINT"]], CultureInfo.InvariantCulture);
                                    objVar.SetPoint.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SETPOINTUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // The two DMC active cases are shorts. Their values are parsed
                                // numbers, not booleans, so "1" and "2" stay distinct values.
                                case "DMCHighActive":
                                    objVar.DMCHighActive.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["DMCHIGHACTIVE"]], CultureInfo.InvariantCulture);
                                    objVar.DMCHighActive.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCHIGHACTIVEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "DMCLowActive":
                                    objVar.DMCLowActive.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["DMCLOWACTIVE"]], CultureInfo.InvariantCulture);
                                    objVar.DMCLowActive.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCLOWACTIVEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // SetPointChangeOption is a short with its own flag column.
                                case "SetPointChangeOption":
                                    objVar.SetPointChangeOption.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["SETPOINTCHANGEOPTION"]], CultureInfo.InvariantCulture);
                                    objVar.SetPointChangeOption.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SETPOINTCHANGEOPTIONUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // ImplementTarget, ImplementMove and ImplementFlag are all ints.
                                // ImplementFlag is parsed as an int, unlike the short flag fields,
                                // so "40000" fits here but would throw for OverrideFlag.
                                case "ImplementTarget":
                                    objVar.ImplementTarget.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["IMPLEMENTTARGET"]], CultureInfo.InvariantCulture);
                                    objVar.ImplementTarget.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["IMPLEMENTTARGETUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ImplementMove":
                                    objVar.ImplementMove.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["IMPLEMENTMOVE"]], CultureInfo.InvariantCulture);
                                    objVar.ImplementMove.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["IMPLEMENTMOVEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ImplementFlag":
                                    objVar.ImplementFlag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["IMPLEMENTFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.ImplementFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["IMPLEMENTFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // ObeyStepBoundOnImpl is a numeric short, not a boolean. "1" gives
                                // 1, and "true" throws a FormatException.
                                case "ObeyStepBoundOnImpl":
                                    objVar.ObeyStepBoundOnImpl.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["OBEYSTEPBOUNDONIMPL"]], CultureInfo.InvariantCulture);
                                    objVar.ObeyStepBoundOnImpl.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["OBEYSTEPBOUNDONIMPLUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "DMCCritical":
                                    // DMCCritical uses the same rule as Critical: only "0" gives
                                    // false.
                                    objVar.DMCCritical.TheValue = ((arrWord[dicFieldNameUColumnIndex["DMCCRITICAL"]] == "0") ? false : true);
                                    objVar.DMCCritical.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCCRITICALUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // DMCPUpdateFlag is parsed as an int, in the same way as
                                // ImplementFlag.
                                case "DMCPUpdateFlag":
                                    objVar.DMCPUpdateFlag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["DMCPUPDATEFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.DMCPUpdateFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["DMCPUPDATEFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // ActiveConstraint and ShadowPrice are ints, so "0.25" throws for
                                // ShadowPrice.
                                case "ActiveConstraint":
                                    objVar.ActiveConstraint.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["ACTIVECONSTRAINT"]], CultureInfo.InvariantCulture);
                                    objVar.ActiveConstraint.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["ACTIVECONSTRAINTUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "ShadowPrice":
                                    objVar.ShadowPrice.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["SHADOWPRICE"]], CultureInfo.InvariantCulture);
                                    objVar.ShadowPrice.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["SHADOWPRICEUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // MeasProcFlag is a short and follows the "0" rule for its flag.
                                case "MeasProcFlag":
                                    objVar.MeasProcFlag.TheValue = short.Parse(arrWord[dicFieldNameUColumnIndex["MEASPROCFLAG"]], CultureInfo.InvariantCulture);
                                    objVar.MeasProcFlag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["MEASPROCFLAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                // FullCaseOutTag and AltSourceTag are ints with their own flag
                                // columns, in the same way as SourceTag.
                                case "FullCaseOutTag":
                                    objVar.FullCaseOutTag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["FULLCASEOUTTAG"]], CultureInfo.InvariantCulture);
                                    objVar.FullCaseOutTag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["FULLCASEOUTTAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "AltSourceTag":
                                    objVar.AltSourceTag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["ALTSOURCETAG"]], CultureInfo.InvariantCulture);
                                    objVar.AltSourceTag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["ALTSOURCETAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "VariableType":
                                    // VariableType is a plain short with no user-entered flag. A
                                    // value outside the short range throws.
                                    objVar.VariableType = short.Parse(arrWord[dicFieldNameUColumnIndex["VARIABLETYPE"]], CultureInfo.InvariantCulture);
                                    break;

                                case "XID":
                                    // XID is a plain integer with no user-entered flag column.
                                    objVar.XID = int.Parse(arrWord[dicFieldNameUColumnIndex["XID"]], CultureInfo.InvariantCulture);
                                    break;

                                // WeightTag is the last int field with a user-entered flag. It
                                // follows the same two-cell pattern.
                                case "WeightTag":
                                    objVar.WeightTag.TheValue = int.Parse(arrWord[dicFieldNameUColumnIndex["WEIGHTTAG"]], CultureInfo.InvariantCulture);
                                    objVar.WeightTag.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["WEIGHTTAGUSERENTERED"]] == "0") ? false : true);
                                    break;

                                case "Miscellaneous":
                                    // Miscellaneous is copied as raw text, and its user-entered
                                    // flag follows the "0" rule.
                                    objVar.Miscellaneous.TheValue = arrWord[dicFieldNameUColumnIndex["MISCELLANEOUS"]];
                                    objVar.Miscellaneous.IsUserEntered = ((arrWord[dicFieldNameUColumnIndex["MISCELLANEOUSUSERENTERED"]] == "0") ? false : true);
                                    break;

                                default:
                                    // An unknown name in lstFieldName stops processing at that
                                    // point. Fields listed before it have already been written to
                                    // objVar and stay changed. The match is case-sensitive, so
                                    // "description" lands here even though "Description" is
                                    // handled.
                                    sErr = ("Unexpected field name (" + (sFieldName + ") for Variables table."));
                                    // This break leaves only the switch. The check right after the
                                    // switch is what ends the loop.
                                    break;
                            }

                            // For a handled field, sErr is still "" at this point, so the loop
                            // goes on to the next name. Only the default case sets it inside the
                            // loop.
                            if ((sErr != ""))
                            {
                                // This break leaves only the foreach loop. Once sErr is set, no
                                // later field in lstFieldName is applied.
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Every exception from the block above ends up here. That includes a column key
                // missing from dicFieldNameUColumnIndex (KeyNotFoundException), an index past the
                // end of arrWord (IndexOutOfRangeException), a value that will not parse
                // (FormatException) and a value out of range (OverflowException). Fields handled
                // before the failing one keep their new values. Nothing is rolled back, so the Var
                // can be left partly updated.
                sErr = (ex.Message + ("\r\n" + ex.StackTrace));
            }

            // Every way sErr can become non-empty passes through this one step: the not-found
            // message, the unknown-field message and the exception text from the catch block. The
            // reflection calls run only when there is an error, so a successful call does not pay
            // for them.
            if ((sErr != ""))
            {
                // Appends the class and method signature to any error. Example: "Variable ID(5)
                // not recognized.\r\nRoutine=VarGroup.System.String SetVarPropExec(...)", with the
                // parameter types listed in place of the dots. A successful call returns "" with
                // no suffix.
                sErr = (sErr + ("\r\nRoutine=" + (MethodBase.GetCurrentMethod().ReflectedType.Name + ("." + (MethodBase.GetCurrentMethod().ToString())))));
            }

            // An empty string means success, or that one of the two arguments checked above was
            // null. Any other value is an error message ending with the routine name.
            return sErr;
        }
    }
}
