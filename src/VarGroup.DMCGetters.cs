/*
 * Works out, for one variable found by its ID in dicVar, the value of a single field for use in a
 * filter. A value that xPChangeGroup holds under the key "VARIABLES_<FIELD>_" plus the ID takes
 * precedence, and the Var's own property is used when that lookup gives DBNull.Value. Fields
 * handled as tag IDs are turned into that tag's name through xTagGroup.dicTag, with ID 0 giving an
 * empty name; the other fields are converted to float text, short, int, bool or plain text. Every
 * getter presets its three out parameters to "", 9999 and false and then fills only one of them,
 * and it catches any exception, returning the message, stack trace and a Routine suffix instead,
 * so an empty return means success.
 */
using System;
using System.Drawing.Design;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using AOLLocalization;
using WelraRel;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Puts in sManipulatedPair the name of the variable that this variable's paired field
        /// points to. The field holds a variable ID rather than a tag ID, so it is resolved with
        /// GetVNameByVID and not through xTagGroup. Unlike the tag getters, an ID of 0 gets no
        /// special case and is passed to GetVNameByVID like any other. iManipulatedPair and
        /// bManipulatedPair are never written after their defaults, so they always come back as
        /// 9999 and false.
        /// </summary>
        public string GetManipulatedPairByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sManipulatedPair, out int iManipulatedPair, out bool bManipulatedPair)
        {
            string sRet = "";

            // C# requires out parameters to be assigned on every path, including the one through
            // the catch. Setting them before the try means a failure that happens before the name
            // is found leaves them at these defaults.
            sManipulatedPair = "";
            iManipulatedPair = 9999;
            bManipulatedPair = false;

            try
            {
                // Indexing dicVar throws KeyNotFoundException for an ID it does not contain. The
                // catch below turns that into the returned message, so callers must test the
                // return value instead of expecting an exception.
                Var xVar = dicVar[sVarID];

                // For sVarID "17" the key is "VARIABLES_MANIPULATEDPAIR_17". Only DBNull.Value
                // selects the stored property; any other result, including a zero, is used as the
                // ID.
                object vValue = xPChangeGroup.GetValByKey("VARIABLES_MANIPULATEDPAIR_" + sVarID);
                int iVarID;
                if (vValue == DBNull.Value)
                {
                    iVarID = xVar.ManipulatedPair.GetIntValue();
                }
                else
                {
                    // Convert.ToInt32 accepts numbers and numeric strings. A double such as 12.5
                    // rounds to the nearest even integer, 12, while a non-numeric string throws
                    // FormatException, which is reported through the catch.
                    iVarID = System.Convert.ToInt32(vValue);
                }

                string sRealVarName = "";
                string sV;

                // The name can carry AOLConstants.DoubleQuoteReplacement where a double quote
                // belongs, and each occurrence is turned back into a literal quote before the
                // prefix step runs.
                sManipulatedPair = GetVNameByVID(iVarID).Replace(AOLConstants.DoubleQuoteReplacement, "\"");

                sV = sManipulatedPair;
                // RemoveVarPrefix takes its arguments by ref, so the name goes through the local
                // sV and the edited sV is copied back. Only that edited name reaches the caller.
                NameUtils.RemoveVarPrefix(ref sV, ref sRealVarName);
                sManipulatedPair = sV;
            }
            catch (Exception ex)
            {
                // Any exception stops here, so the method does not throw for an unknown ID or a
                // bad value. The message and the stack trace, joined by CRLF, become the return
                // value.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                // This is added only on failure. It names the reflected class and the method's
                // signature text, so a logged error shows which getter failed, while a successful
                // call returns exactly "".
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Puts in sRTOResultsValue the name of the tag whose ID is stored for this field. For
        /// example, tag ID 42 gives the TagName of dicTag["42"]. ID 0 gives an empty string without
        /// touching dicTag. A non-zero ID that dicTag lacks throws, and the error is returned with
        /// the string still "". The int and bool outputs keep 9999 and false.
        /// </summary>
        public string GetRTOResultsValueByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sRTOResultsValue, out int iRTOResultsValue, out bool bRTOResultsValue)
        {
            string sRet = "";

            sRTOResultsValue = "";
            iRTOResultsValue = 9999;
            bRTOResultsValue = false;

            try
            {
                Var xVar = dicVar[sVarID];

                // A non-DBNull value here takes precedence over xVar.RTOResultsValue, even when it
                // differs from the stored ID.
                object vValue = xPChangeGroup.GetValByKey("VARIABLES_RTORESULTSVALUE_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.RTOResultsValue.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                // 0 is tested before indexing, so a field with no tag yields "" and never reaches
                // dicTag or the catch.
                if (iTagID == 0)
                {
                    sRTOResultsValue = "";
                }
                else
                {
                    // dicTag is keyed by text, so the integer ID is converted with ToString. A
                    // stored 42 is looked up as "42".
                    sRTOResultsValue = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the RTO results move field to a tag name in sRTOResultsMove, in the same way as
        /// the results value getter but with its own change key and property. A negative ID such as
        /// -5 is not 0, so it is looked up as "-5" and fails unless dicTag has that key.
        /// </summary>
        public string GetRTOResultsMoveByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sRTOResultsMove, out int iRTOResultsMove, out bool bRTOResultsMove)
        {
            string sRet = "";

            sRTOResultsMove = "";
            iRTOResultsMove = 9999;
            bRTOResultsMove = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_RTORESULTSMOVE_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.RTOResultsMove.GetIntValue();
                }
                else
                {
                    // A value that does not fit an int, such as 3000000000, makes Convert.ToInt32
                    // throw OverflowException. The method then returns an error with
                    // sRTOResultsMove left as "".
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sRTOResultsMove = "";
                }
                else
                {
                    sRTOResultsMove = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the implementation period as text in sImplementationPeriod, not as a number. The
        /// float, from either source, is formatted with StringUtils.DigitalFormat, so both sources
        /// give text in one format. iImplementationPeriod and bImplementationPeriod stay 9999 and
        /// false.
        /// </summary>
        public string GetImplementationPeriodByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sImplementationPeriod, out int iImplementationPeriod, out bool bImplementationPeriod)
        {
            string sRet = "";

            sImplementationPeriod = "";
            iImplementationPeriod = 9999;
            bImplementationPeriod = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IMPLEMENTATIONPERIOD_" + sVarID);
                float fValue;
                if (vValue == DBNull.Value)
                {
                    // With no value in xPChangeGroup, the stored property supplies the float
                    // directly and no parsing takes place.
                    fValue = xVar.ImplementationPeriod.GetFloatValue();
                }
                else
                {
                    // The value is parsed from its string form with en-US culture and
                    // NumberStyles.Any, so the string "1,234.5" reads as 1234.5 whatever the
                    // machine's culture. Text that is not a number throws FormatException, which
                    // the catch reports.
                    fValue = float.Parse(vValue.ToString(), System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                }

                sImplementationPeriod = fValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the implementation delay as formatted text in sImplementationDelay, following
        /// the same float path as the period getter but with the IMPLEMENTATIONDELAY key and
        /// property. An empty string from xPChangeGroup is not DBNull.Value, so it reaches
        /// float.Parse, throws FormatException and comes back as an error.
        /// </summary>
        public string GetImplementationDelayByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sImplementationDelay, out int iImplementationDelay, out bool bImplementationDelay)
        {
            string sRet = "";

            sImplementationDelay = "";
            iImplementationDelay = 9999;
            bImplementationDelay = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IMPLEMENTATIONDELAY_" + sVarID);
                float fValue;
                if (vValue == DBNull.Value)
                {
                    fValue = xVar.ImplementationDelay.GetFloatValue();
                }
                else
                {
                    fValue = float.Parse(vValue.ToString(), System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                }

                // Formatting happens only after a float was obtained, so on any failure
                // sImplementationDelay stays "" instead of holding partial text.
                sImplementationDelay = fValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the DMC high field, handled as a tag ID, to that tag's name in sDMCHigh. ID 0
        /// gives "". A non-zero ID missing from xTagGroup.dicTag ends in an error return. Only the
        /// string output changes.
        /// </summary>
        public string GetDMCHighByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCHigh, out int iDMCHigh, out bool bDMCHigh)
        {
            string sRet = "";

            sDMCHigh = "";
            iDMCHigh = 9999;
            bDMCHigh = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCHIGH_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.DMCHigh.GetIntValue();
                }
                else
                {
                    // A boolean value from xPChangeGroup would convert to 1 or 0 here, and 0 then
                    // takes the empty-name branch.
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sDMCHigh = "";
                }
                else
                {
                    sDMCHigh = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the DMC low field to a tag name in sDMCLow, with the same 0-means-empty rule
        /// and error return as the DMC high getter. Each call reads its own key, so the high and
        /// low results can come from different sources.
        /// </summary>
        public string GetDMCLowByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCLow, out int iDMCLow, out bool bDMCLow)
        {
            string sRet = "";

            sDMCLow = "";
            iDMCLow = 9999;
            bDMCLow = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCLOW_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.DMCLow.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sDMCLow = "";
                }
                else
                {
                    sDMCLow = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the set point field to a tag name in sSetPoint. If xPChangeGroup holds 0 for
        /// this variable, the result is "" even when xVar.SetPoint stores a real tag ID, because a
        /// non-DBNull value always takes precedence.
        /// </summary>
        public string GetSetPointByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSetPoint, out int iSetPoint, out bool bSetPoint)
        {
            string sRet = "";

            sSetPoint = "";
            iSetPoint = 9999;
            bSetPoint = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_SETPOINT_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.SetPoint.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sSetPoint = "";
                }
                else
                {
                    sSetPoint = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the DMC high active flag as a number in iDMCHighActive; sDMCHighActive stays ""
        /// and bDMCHighActive stays false. A value outside short's range, such as 40000, makes
        /// Convert.ToInt16 throw OverflowException. iDMCHighActive then keeps 9999, which is also a
        /// valid short, so only the non-empty return shows that the call failed.
        /// </summary>
        public string GetDMCHighActiveByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCHighActive, out int iDMCHighActive, out bool bDMCHighActive)
        {
            string sRet = "";

            sDMCHighActive = "";
            iDMCHighActive = 9999;
            bDMCHighActive = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCHIGHACTIVE_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.DMCHighActive.GetShortValue();
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                // The short widens to the int out parameter without loss, so -1 comes back as -1.
                iDMCHighActive = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the DMC low active flag as a number in iDMCLowActive, read as a short from the
        /// property or from the value held for the DMCLOWACTIVE key. A boolean value converts to 1
        /// for true and 0 for false.
        /// </summary>
        public string GetDMCLowActiveByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCLowActive, out int iDMCLowActive, out bool bDMCLowActive)
        {
            string sRet = "";

            sDMCLowActive = "";
            iDMCLowActive = 9999;
            bDMCLowActive = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCLOWACTIVE_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.DMCLowActive.GetShortValue();
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                iDMCLowActive = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the set point change option as a number in iSetPointChangeOption. A string value
        /// "3" converts to 3, but "3.0" is not an integer string, so Convert.ToInt16 throws
        /// FormatException and the error is returned.
        /// </summary>
        public string GetSetPointChangeOptionByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSetPointChangeOption, out int iSetPointChangeOption, out bool bSetPointChangeOption)
        {
            string sRet = "";

            sSetPointChangeOption = "";
            iSetPointChangeOption = 9999;
            bSetPointChangeOption = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_SETPOINTCHANGEOPTION_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.SetPointChangeOption.GetShortValue();
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                iSetPointChangeOption = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the implement target field to a tag name in sImplementTarget. ID 0 gives "",
        /// and any other ID must be a key of xTagGroup.dicTag or the call returns an error. The int
        /// and bool outputs are not used.
        /// </summary>
        public string GetImplementTargetByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sImplementTarget, out int iImplementTarget, out bool bImplementTarget)
        {
            string sRet = "";

            sImplementTarget = "";
            iImplementTarget = 9999;
            bImplementTarget = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IMPLEMENTTARGET_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.ImplementTarget.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sImplementTarget = "";
                }
                else
                {
                    sImplementTarget = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the implement move field to a tag name in sImplementMove, with the same 0 check
        /// and dicTag lookup as the other tag getters. The field's value is read once, and the tag
        /// lookup happens only when that value is non-zero.
        /// </summary>
        public string GetImplementMoveByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sImplementMove, out int iImplementMove, out bool bImplementMove)
        {
            string sRet = "";

            sImplementMove = "";
            iImplementMove = 9999;
            bImplementMove = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IMPLEMENTMOVE_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.ImplementMove.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sImplementMove = "";
                }
                else
                {
                    sImplementMove = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the implement flag field through the tag-ID path, so sImplementFlag receives a
        /// tag name, or "" for ID 0, and not a numeric flag.
        /// </summary>
        public string GetImplementFlagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sImplementFlag, out int iImplementFlag, out bool bImplementFlag)
        {
            string sRet = "";

            sImplementFlag = "";
            iImplementFlag = 9999;
            bImplementFlag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IMPLEMENTFLAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.ImplementFlag.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sImplementFlag = "";
                }
                else
                {
                    sImplementFlag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the obey step bound on implementation setting as a number in
        /// iObeyStepBoundOnImpl. Both sources are read as a short, and the short is then widened to
        /// the int output.
        /// </summary>
        public string GetObeyStepBoundOnImplByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sObeyStepBoundOnImpl, out int iObeyStepBoundOnImpl, out bool bObeyStepBoundOnImpl)
        {
            string sRet = "";

            sObeyStepBoundOnImpl = "";
            iObeyStepBoundOnImpl = 9999;
            bObeyStepBoundOnImpl = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_OBEYSTEPBOUNDONIMPL_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.ObeyStepBoundOnImpl.GetShortValue();
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                iObeyStepBoundOnImpl = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the DMC critical setting in bDMCCritical, the one getter in this file that fills
        /// the bool output. Convert.ToBoolean accepts a bool, a number (any nonzero value gives
        /// true) or the strings "True" and "False" in any case. A string such as "1" throws
        /// FormatException, and bDMCCritical then keeps false, which looks like a real false unless
        /// the return value is checked.
        /// </summary>
        public string GetDMCCriticalByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCCritical, out int iDMCCritical, out bool bDMCCritical)
        {
            string sRet = "";

            sDMCCritical = "";
            iDMCCritical = 9999;
            bDMCCritical = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCCRITICAL_" + sVarID);
                bool bValue;
                if (vValue == DBNull.Value)
                {
                    bValue = xVar.DMCCritical.GetBoolValue();
                }
                else
                {
                    bValue = System.Convert.ToBoolean(vValue);
                }

                bDMCCritical = bValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the DMC P update flag field through the tag-ID path into sDMCPUpdateFlag: ID 0
        /// gives "", and any other ID is looked up in dicTag by its decimal text.
        /// </summary>
        public string GetDMCPUpdateFlagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDMCPUpdateFlag, out int iDMCPUpdateFlag, out bool bDMCPUpdateFlag)
        {
            string sRet = "";

            sDMCPUpdateFlag = "";
            iDMCPUpdateFlag = 9999;
            bDMCPUpdateFlag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_DMCPUPDATEFLAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.DMCPUpdateFlag.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sDMCPUpdateFlag = "";
                }
                else
                {
                    sDMCPUpdateFlag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the active constraint field to a tag name in sActiveConstraint. If the stored
        /// ID and a value in xPChangeGroup both exist, the tag named by the xPChangeGroup value is
        /// the one returned.
        /// </summary>
        public string GetActiveConstraintByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sActiveConstraint, out int iActiveConstraint, out bool bActiveConstraint)
        {
            string sRet = "";

            sActiveConstraint = "";
            iActiveConstraint = 9999;
            bActiveConstraint = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_ACTIVECONSTRAINT_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.ActiveConstraint.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sActiveConstraint = "";
                }
                else
                {
                    sActiveConstraint = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the shadow price field as a tag ID into the tag's name in sShadowPrice, so the
        /// result is a name and not a price figure. ID 0 gives "".
        /// </summary>
        public string GetShadowPriceByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sShadowPrice, out int iShadowPrice, out bool bShadowPrice)
        {
            string sRet = "";

            sShadowPrice = "";
            iShadowPrice = 9999;
            bShadowPrice = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_SHADOWPRICE_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.ShadowPrice.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sShadowPrice = "";
                }
                else
                {
                    sShadowPrice = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the measurement processing flag as a number in iMeasProcFlag, using the same
        /// short conversion as the other flag getters. An out-of-range or non-integer value gives
        /// an error return, and the output keeps 9999.
        /// </summary>
        public string GetMeasProcFlagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sMeasProcFlag, out int iMeasProcFlag, out bool bMeasProcFlag)
        {
            string sRet = "";

            sMeasProcFlag = "";
            iMeasProcFlag = 9999;
            bMeasProcFlag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_MEASPROCFLAG_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.MeasProcFlag.GetShortValue();
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                iMeasProcFlag = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the full case out tag field to a tag name in sFullCaseOutTag. A dicTag miss
        /// throws KeyNotFoundException, which the catch turns into the return value.
        /// </summary>
        public string GetFullCaseOutTagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sFullCaseOutTag, out int iFullCaseOutTag, out bool bFullCaseOutTag)
        {
            string sRet = "";

            sFullCaseOutTag = "";
            iFullCaseOutTag = 9999;
            bFullCaseOutTag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_FULLCASEOUTTAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.FullCaseOutTag.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sFullCaseOutTag = "";
                }
                else
                {
                    sFullCaseOutTag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the alternate source tag field to a tag name in sAltSourceTag, with ID 0
        /// meaning no tag and giving "".
        /// </summary>
        public string GetAltSourceTagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sAltSourceTag, out int iAltSourceTag, out bool bAltSourceTag)
        {
            string sRet = "";

            sAltSourceTag = "";
            iAltSourceTag = 9999;
            bAltSourceTag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_ALTSOURCETAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.AltSourceTag.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sAltSourceTag = "";
                }
                else
                {
                    sAltSourceTag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the variable type as a number in iVariableType. The fallback reads
        /// xVar.VariableType directly as a short, with no GetShortValue call. A value held for
        /// VARIABLES_VARIABLETYPE_ still takes precedence and must fit a short.
        /// </summary>
        public string GetVariableTypeByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sVariableType, out int iVariableType, out bool bVariableType)
        {
            string sRet = "";

            sVariableType = "";
            iVariableType = 9999;
            bVariableType = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_VARIABLETYPE_" + sVarID);
                short iValue;
                if (vValue == DBNull.Value)
                {
                    // This is a plain short member of Var, so no conversion step can fail on this
                    // branch; only the dicVar lookup can throw.
                    iValue = xVar.VariableType;
                }
                else
                {
                    iValue = System.Convert.ToInt16(vValue);
                }

                iVariableType = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Resolves the weight tag field to a tag name in sWeightTag. Tag ID 7 would be read from
        /// dicTag["7"], and ID 0 gives "".
        /// </summary>
        public string GetWeightTagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sWeightTag, out int iWeightTag, out bool bWeightTag)
        {
            string sRet = "";

            sWeightTag = "";
            iWeightTag = 9999;
            bWeightTag = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_WEIGHTTAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = xVar.WeightTag.GetIntValue();
                }
                else
                {
                    iTagID = System.Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sWeightTag = "";
                }
                else
                {
                    sWeightTag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the miscellaneous field as plain text in sMiscellaneous, with no conversion or
        /// tag lookup. A number 5 held in xPChangeGroup becomes "5" through ToString. A null result
        /// is not DBNull.Value, so calling ToString on it throws NullReferenceException, which
        /// comes back as an error.
        /// </summary>
        public string GetMiscellaneousByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sMiscellaneous, out int iMiscellaneous, out bool bMiscellaneous)
        {
            string sRet = "";

            sMiscellaneous = "";
            iMiscellaneous = 9999;
            bMiscellaneous = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_MISCELLANEOUS_" + sVarID);
                string sValue;
                if (vValue == DBNull.Value)
                {
                    // The stored property is read through GetStringValue, so what a missing value
                    // gives here depends on that accessor, not on this method.
                    sValue = xVar.Miscellaneous.GetStringValue();
                }
                else
                {
                    sValue = vValue.ToString();
                }

                sMiscellaneous = sValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }

        /// <summary>
        /// Returns the Idummy field as an int in iIdummy. The fallback reads xVar.Idummy directly,
        /// and a value held in xPChangeGroup goes through Convert.ToInt32, so a string such as "12"
        /// becomes 12 and a non-integer string becomes an error return.
        /// </summary>
        public string GetIdummyByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sIdummy, out int iIdummy, out bool bIdummy)
        {
            string sRet = "";

            sIdummy = "";
            iIdummy = 9999;
            bIdummy = false;

            try
            {
                Var xVar = dicVar[sVarID];

                object vValue = xPChangeGroup.GetValByKey("VARIABLES_IDUMMY_" + sVarID);
                int iValue;
                if (vValue == DBNull.Value)
                {
                    iValue = xVar.Idummy;
                }
                else
                {
                    iValue = System.Convert.ToInt32(vValue);
                }

                // This is the only step that changes iIdummy from 9999, so a failure before it
                // leaves the default in place alongside a non-empty return.
                iIdummy = iValue;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet += "\r\nRoutine = " + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod();
            }

            return sRet;
        }
    }
}
