/*
 * Each method resolves one field of a variable for a filter view. It first finds the Var for
 * sVarID in dicVar, then asks the PChangeGroup for an override stored under "VARIABLES_<FIELD>_"
 * plus the id, and uses the Var's own field value only when that lookup returns DBNull.Value. What
 * the method does next depends on the field: flag-like codes go into the int output, numeric tag
 * ids are turned into tag names through TagGroup.dicTag, double limits are formatted as text, and
 * the controlled pair becomes a variable name. The returned string is the error channel: "" on
 * success, or the message, stack trace and routine name when anything throws. Every method writes
 * its out defaults before its try block, so callers see "", 9999 and false for any output the
 * method did not fill.
 */
using AOLLocalization;

using Microsoft.VisualBasic;

using System;

using static WelraRel.StringUtils;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Reads the parameter flag of one variable into iParamFlag and returns "" on success or an
        /// error report on failure. On every path sParamFlag stays "" and bParamFlag stays false.
        /// iParamFlag changes only when the Var lookup, the override lookup and the conversion all
        /// succeed.
        /// </summary>
        public string GetParamFlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sParamFlag,
                                            out int iParamFlag,
                                            out bool bParamFlag)
        {
            // The return value doubles as the error flag. It stays "" unless the catch block fills
            // it, and the check after the try relies on that emptiness.
            string functionReturnValue = "";
            // An out parameter must be definitely assigned before the method returns. Setting
            // these before the try means a failure part-way through still hands the caller these
            // defaults and never leaves an output unassigned.
            sParamFlag = "";

            // iParamFlag keeps this 9999 whenever anything in the try throws, so callers see it
            // whenever the returned string is non-empty.
            iParamFlag = 9999;
            bParamFlag = false;

            try
            {
                // The Var is fetched before the override lookup because the DBNull branch below
                // reads its field. If this indexer throws for an unknown sVarID, control jumps to
                // the catch and GetValByKey is never called.
                Var tVar = dicVar[sVarID];

                // The override key is the field tag followed by the id, so sVarID "12" gives
                // "VARIABLES_PARAMFLAG_12". A value found under that key takes precedence over the
                // Var's stored ParamFlag.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_PARAMFLAG_" + sVarID);
                short i;
                // Only DBNull.Value selects the stored field. A plain null result goes to
                // Convert.ToInt16, which turns null into 0, so null and DBNull lead to different
                // flags.
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.ParamFlag.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 accepts boxed numbers and numeric strings. A value outside
                    // -32768..32767, such as 40000, throws OverflowException, and text such as
                    // "abc" throws FormatException. Both end in the catch with iParamFlag still
                    // 9999.
                    i = Convert.ToInt16(objtemp);
                }
                // Widening the short into the int output cannot fail, so once this line runs the
                // method returns "".
                iParamFlag = i;

            }
            catch (Exception ex)
            {
                // The report puts the exception message first and its stack trace after it,
                // separated by CR LF so a message box or log shows them on separate lines.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                // The suffix is added only to non-empty reports. GetCurrentMethod is evaluated
                // inside this method, so ReflectedType.Name gives "VarGroup" and ToString gives
                // this method's signature text with its parameter types. The caller can therefore
                // tell which getter failed.
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            // Callers should test this string for emptiness before trusting iParamFlag.
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves the first upper-bound tag of a variable to a tag name in sBoundsUpper1Tag. The
        /// stored value is a numeric tag id: 0 yields "", and any other id yields the name of that
        /// entry in xTagGroup.dicTag. On every path iBoundsUpper1Tag keeps 9999 and
        /// bBoundsUpper1Tag keeps false, so the string output carries the only result.
        /// </summary>
        public string GetBoundsUpper1TagByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sBoundsUpper1Tag,
                                           out int iBoundsUpper1Tag,
                                           out bool bBoundsUpper1Tag)
        {
            string functionReturnValue = "";
            // Starting from "" makes the output empty both when the id is 0 and when any lookup
            // below throws before the assignment.
            sBoundsUpper1Tag = "";

            iBoundsUpper1Tag = 9999;
            bBoundsUpper1Tag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // For sVarID "7" the key is "VARIABLES_BOUNDSUPPER1TAG_7". A value stored there
                // replaces the Var's own BoundsUpper1Tag before the zero test.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSUPPER1TAG_" + sVarID);
                // Tag ids are held as int, not short, so Convert.ToInt32 accepts overrides up to
                // 2147483647 before it throws OverflowException.
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsUpper1Tag.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }
                // Zero is tested before the tag lookup, so a variable with no tag never reaches
                // xTagGroup.dicTag. Without this branch, id 0 would be looked up under the key
                // "0".
                if (i == 0)
                {
                    sBoundsUpper1Tag = "";
                }
                else
                {
                    // dicTag is keyed by the decimal text of the id, so id 57 is looked up as
                    // "57". If the indexer throws for an id with no entry, sBoundsUpper1Tag stays
                    // "" and the error report is returned.
                    sBoundsUpper1Tag = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                // Failures from the Var lookup, the override conversion and the tag lookup all
                // arrive here and are handled the same way.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                // Each getter builds this suffix from its own MethodBase, so a copied block still
                // names the method it sits in.
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Follows the same steps as the first upper-bound tag getter, but for the second
        /// upper-bound tag. An override under "VARIABLES_BOUNDSUPPER2TAG_" plus the id wins, 0 maps
        /// to "", and any other id becomes that tag's name in sBoundsUpper2Tag.
        /// </summary>
        public string GetBoundsUpper2TagByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sBoundsUpper2Tag,
                                           out int iBoundsUpper2Tag,
                                           out bool bBoundsUpper2Tag)
        {
            string functionReturnValue = "";
            sBoundsUpper2Tag = "";

            iBoundsUpper2Tag = 9999;
            bBoundsUpper2Tag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override replaces the stored value before the zero test. So for id "3", an
                // override of 0 yields "" even when the Var's own BoundsUpper2Tag is nonzero.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSUPPER2TAG_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsUpper2Tag.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }
                // Zero short-circuits the dictionary access exactly as in the first upper-bound
                // tag getter.
                if (i == 0)
                {
                    sBoundsUpper2Tag = "";
                }
                else
                {
                    // A nonzero id such as 12 reads dicTag["12"] and returns its TagName through
                    // GetStringValue.
                    sBoundsUpper2Tag = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                // The int and bool outputs still hold 9999 and false here, as they do on success.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves the first lower-bound tag of a variable to a tag name in sBoundsLower1Tag. It
        /// uses the same override-then-stored order and the same rule that 0 means no tag.
        /// </summary>
        public string GetBoundsLower1TagByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sBoundsLower1Tag,
                                           out int iBoundsLower1Tag,
                                           out bool bBoundsLower1Tag)
        {
            string functionReturnValue = "";
            sBoundsLower1Tag = "";

            iBoundsLower1Tag = 9999;
            bBoundsLower1Tag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: sVarID "20" becomes "VARIABLES_BOUNDSLOWER1TAG_20".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSLOWER1TAG_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    // GetIntValue supplies the stored id only when no override exists. A stored 0
                    // then takes the empty-name branch below.
                    i = tVar.BoundsLower1Tag.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }
                if (i == 0)
                {
                    sBoundsLower1Tag = "";
                }
                else
                {
                    // The tag name is fetched through xTagGroup, not through this group, so the
                    // TagGroup passed in must hold the ids this variable refers to.
                    sBoundsLower1Tag = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                // Partial results are not kept: an exception raised at the tag lookup leaves
                // sBoundsLower1Tag at the "" set on entry.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves the second lower-bound tag to a tag name in sBoundsLower2Tag. It matches the
        /// first lower-bound tag getter except for the override key and the Var field it reads.
        /// </summary>
        public string GetBoundsLower2TagByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sBoundsLower2Tag,
                                           out int iBoundsLower2Tag,
                                           out bool bBoundsLower2Tag)
        {
            string functionReturnValue = "";
            sBoundsLower2Tag = "";

            iBoundsLower2Tag = 9999;
            bBoundsLower2Tag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // A string override such as "45" is parsed by Convert.ToInt32 to 45 and then
                // looked up as dicTag["45"].
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSLOWER2TAG_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsLower2Tag.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }
                // Both 0 from the override and 0 from the stored field produce "".
                if (i == 0)
                {
                    sBoundsLower2Tag = "";
                }
                else
                {
                    // Only this branch touches TagGroup, so a zero id succeeds even when the tag
                    // dictionary is empty.
                    sBoundsLower2Tag = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads the first upper-bound flag as a short code into iBoundsUpper1Flag. No tag lookup
        /// is involved: the number is handed back unchanged, and the string and bool outputs keep
        /// "" and false.
        /// </summary>
        public string GetBoundsUpper1FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sBoundsUpper1Flag,
                                            out int iBoundsUpper1Flag,
                                            out bool bBoundsUpper1Flag)
        {
            string functionReturnValue = "";
            sBoundsUpper1Flag = "";

            iBoundsUpper1Flag = 9999;
            bBoundsUpper1Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // For sVarID "7" the key is "VARIABLES_BOUNDSUPPER1FLAG_7", a different key from
                // the tag getter for the same bound.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSUPPER1FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsUpper1Flag.GetShortValue();
                }
                else
                {
                    // A flag override is limited to the short range, so an override of 70000
                    // throws here and iBoundsUpper1Flag keeps 9999.
                    i = Convert.ToInt16(objtemp);
                }

                // A stored or overridden flag of 0 is passed through as 0 and is not treated as
                // empty, unlike the tag getters.
                iBoundsUpper1Flag = i;
            }
            catch (Exception ex)
            {
                // The caller can tell a real flag from the 9999 default only by the non-empty
                // return value.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads the second upper-bound flag into iBoundsUpper2Flag, with the same short conversion
        /// and the same defaults as the first upper-bound flag getter.
        /// </summary>
        public string GetBoundsUpper2FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sBoundsUpper2Flag,
                                            out int iBoundsUpper2Flag,
                                            out bool bBoundsUpper2Flag)
        {
            string functionReturnValue = "";
            sBoundsUpper2Flag = "";

            iBoundsUpper2Flag = 9999;
            bBoundsUpper2Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override is looked up under "VARIABLES_BOUNDSUPPER2FLAG_" plus the id, so
                // the two upper-bound flags can be changed independently.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSUPPER2FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsUpper2Flag.GetShortValue();
                }
                else
                {
                    // Boxed values of any numeric type are accepted as long as they fit in a
                    // short. For example, a boxed double 2.6 becomes 3 because Convert rounds to
                    // the nearest integer.
                    i = Convert.ToInt16(objtemp);
                }

                // The flag is copied to the int output with no range check beyond the short
                // conversion.
                iBoundsUpper2Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads the first lower-bound flag into iBoundsLower1Flag and follows the same steps as
        /// the upper-bound flag getters.
        /// </summary>
        public string GetBoundsLower1FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sBoundsLower1Flag,
                                            out int iBoundsLower1Flag,
                                            out bool bBoundsLower1Flag)
        {
            string functionReturnValue = "";
            sBoundsLower1Flag = "";

            iBoundsLower1Flag = 9999;
            bBoundsLower1Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Example key: "VARIABLES_BOUNDSLOWER1FLAG_12" for sVarID "12".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSLOWER1FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    // With no override, GetShortValue on the Var's BoundsLower1Flag supplies the
                    // code directly.
                    i = tVar.BoundsLower1Flag.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // After this assignment nothing else in the try can throw, so the method returns
                // "".
                iBoundsLower1Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads the second lower-bound flag into iBoundsLower2Flag. It is the fourth flag getter
        /// of this shape and differs only in key and field.
        /// </summary>
        public string GetBoundsLower2FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sBoundsLower2Flag,
                                            out int iBoundsLower2Flag,
                                            out bool bBoundsLower2Flag)
        {
            string functionReturnValue = "";
            sBoundsLower2Flag = "";

            iBoundsLower2Flag = 9999;
            bBoundsLower2Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // A DBNull result for "VARIABLES_BOUNDSLOWER2FLAG_" plus the id means the stored
                // BoundsLower2Flag is used.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_BOUNDSLOWER2FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.BoundsLower2Flag.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // Callers that read the int output without checking the return value will see 9999
                // after any failure.
                iBoundsLower2Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads the upper validity limit of an optimisation case as a double and returns it as
        /// text in sOptCaseValidityUpperLimit. iOptCaseValidityUpperLimit keeps 9999 and
        /// bOptCaseValidityUpperLimit keeps false on every path.
        /// </summary>
        public string GetOptCaseValidityUpperLimitByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sOptCaseValidityUpperLimit,
                                            out int iOptCaseValidityUpperLimit,
                                            out bool bOptCaseValidityUpperLimit)
        {
            string functionReturnValue = "";
            sOptCaseValidityUpperLimit = "";

            iOptCaseValidityUpperLimit = 9999;
            bOptCaseValidityUpperLimit = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key is "VARIABLES_OPTCASEVALIDITYUPPERLIMIT_" plus the id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_OPTCASEVALIDITYUPPERLIMIT_" + sVarID);
                // The value is held as double, so no zero or tag handling applies, and 0 is
                // formatted like any other number.
                double j;
                if (objtemp == System.DBNull.Value)
                {
                    j = tVar.OptCaseValidityUpperLimit.GetDoubleValue();
                }
                else
                {
                    j = Convert.ToDouble(objtemp);
                }

                // The text is produced with the DigitalFormat format string and the current
                // culture. The same double can therefore appear differently on machines with
                // different regional settings.
                sOptCaseValidityUpperLimit = j.ToString(DigitalFormat);
            }
            catch (Exception ex)
            {
                // On failure sOptCaseValidityUpperLimit stays "", which callers cannot tell apart
                // from a missing value unless they check the return string.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Lower-limit counterpart of the upper validity limit getter. It uses the same double
        /// conversion and the same formatting into sOptCaseValidityLowerLimit.
        /// </summary>
        public string GetOptCaseValidityLowerLimitByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sOptCaseValidityLowerLimit,
                                            out int iOptCaseValidityLowerLimit,
                                            out bool bOptCaseValidityLowerLimit)
        {
            string functionReturnValue = "";
            sOptCaseValidityLowerLimit = "";

            iOptCaseValidityLowerLimit = 9999;
            bOptCaseValidityLowerLimit = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: sVarID "5" gives "VARIABLES_OPTCASEVALIDITYLOWERLIMIT_5".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_OPTCASEVALIDITYLOWERLIMIT_" + sVarID);
                double j;
                if (objtemp == System.DBNull.Value)
                {
                    // GetDoubleValue reads the stored limit when no override is present.
                    j = tVar.OptCaseValidityLowerLimit.GetDoubleValue();
                }
                else
                {
                    j = Convert.ToDouble(objtemp);
                }

                // Formatting uses the same DigitalFormat as the upper limit, so both limits of one
                // variable appear in the same number format.
                sOptCaseValidityLowerLimit = j.ToString(DigitalFormat);
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves the Step_Renamed field through the tag path: 0 yields "" and any other id
        /// yields that tag's name in sStep_Renamed. iStep_Renamed keeps 9999 and bStep_Renamed
        /// keeps false.
        /// </summary>
        public string GetStepByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sStep_Renamed,
                                           out int iStep_Renamed,
                                           out bool bStep_Renamed)
        {
            string functionReturnValue = "";
            sStep_Renamed = "";

            iStep_Renamed = 9999;
            bStep_Renamed = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key uses "VARIABLES_STEP_" even though the Var field is named
                // Step_Renamed.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_STEP_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.Step_Renamed.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }

                // As in the bound-tag getters, zero means no tag and avoids any dictionary access.
                if (i == 0)
                {
                    sStep_Renamed = "";
                }
                else
                {
                    // A nonzero step id such as 9 is looked up as dicTag["9"].
                    sStep_Renamed = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads StepCase as a short code into iStepCase. Unlike Step_Renamed, this value is not
        /// mapped through the tag dictionary.
        /// </summary>
        public string GetStepCaseByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sStepCase,
                                            out int iStepCase,
                                            out bool bStepCase)
        {
            string functionReturnValue = "";
            sStepCase = "";

            iStepCase = 9999;
            bStepCase = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Override key example: "VARIABLES_STEPCASE_4" for sVarID "4".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_STEPCASE_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.StepCase.GetShortValue();
                }
                else
                {
                    // An override outside the short range throws OverflowException and leaves
                    // iStepCase at 9999.
                    i = Convert.ToInt16(objtemp);
                }

                iStepCase = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves StartPosition as a tag id to a tag name in sStartPosition, with 0 producing "".
        /// </summary>
        public string GetStartPositionByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sStartPosition,
                                            out int iStartPosition,
                                            out bool bStartPosition)
        {
            string functionReturnValue = "";
            sStartPosition = "";

            iStartPosition = 9999;
            bStartPosition = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override is looked up under "VARIABLES_STARTPOSITION_" plus the id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_STARTPOSITION_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.StartPosition.GetIntValue();
                }
                else
                {
                    // The int conversion allows any tag id that fits in 32 bits.
                    i = Convert.ToInt32(objtemp);
                }

                // A zero start position returns "" and succeeds without consulting xTagGroup.
                if (i == 0)
                {
                    sStartPosition = "";
                }
                else
                {
                    // Only nonzero ids depend on xTagGroup holding a matching entry.
                    sStartPosition = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves OptDV as a tag id to a tag name in sOptDV. It uses the same zero rule and tag
        /// lookup as the other tag getters.
        /// </summary>
        public string GetOptDVByVIDForFilter(string sVarID,
                                             PChangeGroup xPChangeGroup,
                                             TagGroup xTagGroup,
                                             UnitsGroup xUnitsGroup,
                                             ModelGroup xModelGroup,
                                            out string sOptDV,
                                            out int iOptDV,
                                        out bool bOptDV)
        {
            string functionReturnValue = "";
            sOptDV = "";

            iOptDV = 9999;
            bOptDV = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: sVarID "30" gives "VARIABLES_OPTDV_30".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_OPTDV_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.OptDV.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }

                // Zero means no tag, so sOptDV is left as "" and the method still returns success.
                if (i == 0)
                {
                    sOptDV = "";
                }
                else
                {
                    // For id 101 this returns the name of dicTag["101"].
                    sOptDV = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves CtrlDV1 as a tag id to a tag name in sCtrlDV1. The three CtrlDV getters differ
        /// only in the number in their key and field.
        /// </summary>
        public string GetCtrlDV1ByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sCtrlDV1,
                                           out int iCtrlDV1,
                                       out bool bCtrlDV1)
        {
            string functionReturnValue = "";
            sCtrlDV1 = "";

            iCtrlDV1 = 9999;
            bCtrlDV1 = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override is looked up under "VARIABLES_CTRLDV1_" plus the id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV1_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV1.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }

                // A CtrlDV1 of 0 yields an empty name without any tag access.
                if (i == 0)
                {
                    sCtrlDV1 = "";
                }
                else
                {
                    // A nonzero id reads the tag name from dicTag through GetStringValue.
                    sCtrlDV1 = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves CtrlDV2 to a tag name in sCtrlDV2 by the same steps as CtrlDV1.
        /// </summary>
        public string GetCtrlDV2ByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sCtrlDV2,
                                           out int iCtrlDV2,
                                        out bool bCtrlDV2)
        {
            string functionReturnValue = "";
            sCtrlDV2 = "";

            iCtrlDV2 = 9999;
            bCtrlDV2 = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key "VARIABLES_CTRLDV2_" plus the id keeps it separate from the
                // other two CtrlDV fields.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV2_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV2.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }

                // An override of 0 clears the name even when the stored CtrlDV2 is nonzero.
                if (i == 0)
                {
                    sCtrlDV2 = "";
                }
                else
                {
                    // The string form of the id is the dictionary key, so id 8 reads dicTag["8"].
                    sCtrlDV2 = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves CtrlDV3 to a tag name in sCtrlDV3. It is the last of the three CtrlDV tag
        /// getters.
        /// </summary>
        public string GetCtrlDV3ByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sCtrlDV3,
                                           out int iCtrlDV3,
                                       out bool bCtrlDV3)
        {
            string functionReturnValue = "";
            sCtrlDV3 = "";

            iCtrlDV3 = 9999;
            bCtrlDV3 = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: sVarID "2" gives "VARIABLES_CTRLDV3_2".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV3_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV3.GetIntValue();
                }
                else
                {
                    i = Convert.ToInt32(objtemp);
                }

                // Zero yields "" as in the other tag getters.
                if (i == 0)
                {
                    sCtrlDV3 = "";
                }
                else
                {
                    // If this lookup throws, sCtrlDV3 stays "" and the error report names this
                    // routine.
                    sCtrlDV3 = xTagGroup.dicTag[i.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads OptDVFlag as a short code into iOptDVFlag. It is the flag that goes with OptDV and
        /// is returned as a number, not mapped to a name.
        /// </summary>
        public string GetOptDVFlagByVIDForFilter(string sVarID,
                                                     PChangeGroup xPChangeGroup,
                                                     TagGroup xTagGroup,
                                                     UnitsGroup xUnitsGroup,
                                                     ModelGroup xModelGroup,
                                                        out string sOptDVFlag,
                                                        out int iOptDVFlag,
                                                        out bool bOptDVFlag)
        {
            string functionReturnValue = "";
            sOptDVFlag = "";

            iOptDVFlag = 9999;
            bOptDVFlag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override is looked up under "VARIABLES_OPTDVFLAG_" plus the id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_OPTDVFLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.OptDVFlag.GetShortValue();
                }
                else
                {
                    // An override value must fit in a short, otherwise the conversion throws.
                    i = Convert.ToInt16(objtemp);
                }

                // A flag of 0 is a valid result here, not a marker for "no value".
                iOptDVFlag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads CtrlDV1Flag as a short code into iCtrlDV1Flag, with the same shape as the other
        /// flag getters.
        /// </summary>
        public string GetCtrlDV1FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sCtrlDV1Flag,
                                            out int iCtrlDV1Flag,
                                            out bool bCtrlDV1Flag)
        {
            string functionReturnValue = "";
            sCtrlDV1Flag = "";

            iCtrlDV1Flag = 9999;
            bCtrlDV1Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: "VARIABLES_CTRLDV1FLAG_6" for sVarID "6".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV1FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV1Flag.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // On success iCtrlDV1Flag holds the flag from the override or from the stored
                // field.
                iCtrlDV1Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads CtrlDV2Flag into iCtrlDV2Flag, mirroring the CtrlDV1 flag getter.
        /// </summary>
        public string GetCtrlDV2FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sCtrlDV2Flag,
                                            out int iCtrlDV2Flag,
                                            out bool bCtrlDV2Flag)
        {
            string functionReturnValue = "";
            sCtrlDV2Flag = "";

            iCtrlDV2Flag = 9999;
            bCtrlDV2Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key uses "VARIABLES_CTRLDV2FLAG_".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV2FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV2Flag.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // The other outputs keep "" and false.
                iCtrlDV2Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads CtrlDV3Flag into iCtrlDV3Flag, the third CtrlDV flag getter.
        /// </summary>
        public string GetCtrlDV3FlagByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sCtrlDV3Flag,
                                            out int iCtrlDV3Flag,
                                            out bool bCtrlDV3Flag)
        {
            string functionReturnValue = "";
            sCtrlDV3Flag = "";

            iCtrlDV3Flag = 9999;
            bCtrlDV3Flag = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key uses "VARIABLES_CTRLDV3FLAG_" plus the id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CTRLDV3FLAG_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.CtrlDV3Flag.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // Any failure before this line leaves iCtrlDV3Flag at 9999.
                iCtrlDV3Flag = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads ActionForOffOptOnCtrl as a short code into iActionForOffOptOnCtrl. The number is
        /// returned as it is, with no mapping.
        /// </summary>
        public string GetActionForOffOptOnCtrlByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sActionForOffOptOnCtrl,
                                            out int iActionForOffOptOnCtrl,
                                            out bool bActionForOffOptOnCtrl)
        {
            string functionReturnValue = "";
            sActionForOffOptOnCtrl = "";

            iActionForOffOptOnCtrl = 9999;
            bActionForOffOptOnCtrl = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // Key example: sVarID "11" gives "VARIABLES_ACTIONFOROFFOPTONCTRL_11".
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_ACTIONFOROFFOPTONCTRL_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.ActionForOffOptOnCtrl.GetShortValue();
                }
                else
                {
                    // Values outside the short range throw OverflowException, which the catch
                    // turns into the returned report.
                    i = Convert.ToInt16(objtemp);
                }

                // The string and bool outputs keep "" and false.
                iActionForOffOptOnCtrl = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Reads ActionForOffOptOffCtrl into iActionForOffOptOffCtrl by the same steps as its
        /// OnCtrl counterpart.
        /// </summary>
        public string GetActionForOffOptOffCtrlByVIDForFilter(string sVarID,
                                                PChangeGroup xPChangeGroup,
                                                TagGroup xTagGroup,
                                                UnitsGroup xUnitsGroup,
                                                ModelGroup xModelGroup,
                                            out string sActionForOffOptOffCtrl,
                                            out int iActionForOffOptOffCtrl,
                                            out bool bActionForOffOptOffCtrl)
        {
            string functionReturnValue = "";
            sActionForOffOptOffCtrl = "";

            iActionForOffOptOffCtrl = 9999;
            bActionForOffOptOffCtrl = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The key ends in "OFFCTRL_" followed by the id, so it differs from the OnCtrl key
                // only in that segment.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_ACTIONFOROFFOPTOFFCTRL_" + sVarID);
                short i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.ActionForOffOptOffCtrl.GetShortValue();
                }
                else
                {
                    i = Convert.ToInt16(objtemp);
                }

                // On success the action code comes from the override when one exists, otherwise
                // from the Var.
                iActionForOffOptOffCtrl = i;
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Resolves ControlledPair, a variable id, to that variable's name in sControlledPair. The
        /// name is fetched through GetVNameByVID, its stored quote placeholder is turned back into
        /// a double quote, and the name is then passed through NameUtils.RemoveVarPrefix.
        /// iControlledPair keeps 9999 and bControlledPair keeps false.
        /// </summary>
        public string GetControlledPairByVIDForFilter(string sVarID,
                                               PChangeGroup xPChangeGroup,
                                               TagGroup xTagGroup,
                                               UnitsGroup xUnitsGroup,
                                               ModelGroup xModelGroup,
                                           out string sControlledPair,
                                           out int iControlledPair,
                                       out bool bControlledPair)
        {
            string functionReturnValue = "";
            sControlledPair = "";

            iControlledPair = 9999;
            bControlledPair = false;

            try
            {
                Var tVar = dicVar[sVarID];

                // The override key is "VARIABLES_CONTROLLEDPAIR_" plus the id. The value it holds
                // is another variable's id, not a tag id.
                object objtemp = xPChangeGroup.GetValByKey("VARIABLES_CONTROLLEDPAIR_" + sVarID);
                int i;
                if (objtemp == System.DBNull.Value)
                {
                    i = tVar.ControlledPair.GetIntValue();
                }
                else
                {
                    // Unlike the tag getters, there is no zero test after this conversion, so 0 is
                    // passed to GetVNameByVID like any other id.
                    i = Convert.ToInt32(objtemp);
                }

                string sSgnName; string sNewName;
                // sSgnPrefix starts as "" so it is definitely assigned before being passed by ref.
                string sSgnPrefix = "";

                // Occurrences of AOLConstants.DoubleQuoteReplacement in the name are replaced with
                // a literal double quote character before the name is used further.
                sControlledPair = GetVNameByVID(i).Replace(AOLConstants.DoubleQuoteReplacement, "\"");

                sSgnName = sControlledPair;
                // Both arguments are passed by ref. sSgnName carries the name in, and whatever
                // RemoveVarPrefix leaves in it becomes the output. Any prefix written to
                // sSgnPrefix is not returned to the caller.
                NameUtils.RemoveVarPrefix(ref sSgnName, ref sSgnPrefix);
                // If RemoveVarPrefix or GetVNameByVID throws, sControlledPair keeps the value it
                // held at that point, either "" or the unprocessed name, because the catch does
                // not reset it.
                sControlledPair = sSgnName;
            }
            catch (Exception ex)
            {
                // Errors from the name lookup or the prefix handling are reported the same way as
                // lookup errors in the other getters.
                functionReturnValue = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (functionReturnValue != "")
            {
                functionReturnValue = functionReturnValue + "\r\n" + "Routine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return functionReturnValue;
        }

    }
}
