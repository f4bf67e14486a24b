/*
 * Resolves one display value of a variable, chosen by its ID string, for filtering. Each getter
 * looks the variable up in dicVar and asks the PChangeGroup for a pending value under "VARIABLES_"
 * + field name + "_" + ID. When that call returns DBNull.Value, the getter falls back to the value
 * stored on the Var. The raw value is then converted, or resolved through the TagGroup,
 * UnitsGroup, ModelGroup or GetVNameByVID, into a string, int or bool out parameter. All getters
 * share one parameter list and set their three outs to "", 9999 and false first, so any out a
 * getter never assigns keeps that value. Each returns an empty string on success and otherwise
 * exception text plus the name and signature of the failing routine.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public partial class VarGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Variables keyed by their ID string. Every getter below indexes this with the [] operator
        /// rather than TryGetValue, so an unknown ID throws KeyNotFoundException, which the
        /// getter's catch turns into its returned error text.
        /// </summary>
        public Dictionary<string, Var> dicVar;
        public Dictionary<string, string> dicVarByName;
        private bool m_Disposed;

        /// <summary>
        /// Finds the display name of the variable's physical units type. The model ID (MIDB) is
        /// first resolved to a model class through the ModelGroup, and that class gives a
        /// ModelTypeEnum. The variable type and units type ID come from the change group or the
        /// stored Var. The UnitsGroup then maps the units type ID to a display name for either the
        /// BKP model type or the variable's own model type. sVarUnitsType gets the name and
        /// iVarUnitsType the resolved units type ID; bVarUnitsType is never set.
        /// </summary>
        public string GetVarUnitsTypeByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sVarUnitsType,
            out int iVarUnitsType, out bool bVarUnitsType)
        {
            // Outs start at the shared defaults, so on any early failure the caller sees "", 9999
            // and false rather than unassigned values.
            var sErrorInfo = "";
            sVarUnitsType = "";
            iVarUnitsType = 9999;
            bVarUnitsType = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var iModelMID = rVar.MIDB;
                var sModelClass = "";
                // If the model lookup reports an error, the whole block below is skipped:
                // sVarUnitsType stays "", iVarUnitsType stays 9999, and that error text becomes
                // the return value.
                sErrorInfo = xModelGroup.GetModelNameByMID(iModelMID.ToString(), out sModelClass);
                if (sErrorInfo.Length == 0)
                {
                    // TypeUtils gives a number that is cast straight to ModelTypeEnum; the
                    // HSC/HSCZ test and the units lookup further down both depend on it.
                    var iModelType = TypeUtils.GetModelType(sModelClass);
                    var modelType = (ModelTypeEnum)iModelType;
                    // A pending change for the variable type takes priority over the stored
                    // VariableType.
                    var vValue = xPChangeGroup.GetValByKey("VARIABLES_VARIABLETYPE_" + sVarID);
                    short iVariableType;
                    if (vValue == DBNull.Value)
                    {
                        iVariableType = rVar.VariableType;
                    }
                    else
                    {
                        // This is an unboxing cast, not a conversion, so it succeeds only if the
                        // change group holds a boxed short; any other boxed type throws
                        // InvalidCastException, which the catch reports.
                        iVariableType = (short)vValue;
                    }
                    var variableType = iVariableType;
                    // The session name is read from the stored Var only; no pending
                    // VARIABLES_PHYSICALTYPEDISPLAYNAME_ change is consulted here.
                    var sSessionOfVar = rVar.PhysicalTypeDisplayName;
                    // Unlike the variable type, the units type override goes through
                    // Convert.ToInt32, so any numeric or numeric-string value is accepted.
                    vValue = xPChangeGroup.GetValByKey("VARIABLES_VARUNITSTYPE_" + sVarID);
                    if (vValue == DBNull.Value)
                    {
                        iVarUnitsType = rVar.VarUnitsType.GetIntValue();
                    }
                    else
                    {
                        iVarUnitsType = Convert.ToInt32(vValue);
                    }
                    // A blank session name with units type 44 gets a substitute name chosen by
                    // model type. For example, with an HSC model and no stored name, "Unitless" is
                    // passed on together with units type ID "44"; for any other model type the
                    // string "Dimensionles" is passed exactly as written.
                    if (String.IsNullOrWhiteSpace(sSessionOfVar) && iVarUnitsType == 44)
                    {
                        if (modelType == ModelTypeEnum.HSC || modelType == ModelTypeEnum.HSCZ) // HSC
                        {
                            sSessionOfVar = "Unitless";
                        }
                        else
                        {
                            sSessionOfVar = "Dimensionles";
                        }
                    }
                    // Pre-filled with the stored display name, but both branches below pass this
                    // variable as the out argument of the units lookup, which overwrites it.
                    sVarUnitsType = rVar.PhysicalTypeDisplayName;
                    // Variable type 9 always looks the units up under ModelTypeEnum.BKP. Every
                    // other value uses the model type derived from the variable's model class.
                    if (variableType == 9)
                    {
                        sErrorInfo = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByModelType(sSessionOfVar,
                            ModelTypeEnum.BKP,
                            APlusRunType.UNDEF, iVarUnitsType.ToString(), out sVarUnitsType);
                    }
                    else
                    {
                        sErrorInfo = xUnitsGroup.GetPhysicalTypeDisplayNameByUTIDByModelType(sSessionOfVar,
                            modelType,
                            APlusRunType.UNDEF, iVarUnitsType.ToString(), out sVarUnitsType);
                    }
                }
            }
            catch (Exception oEcp)
            {
                // Any exception from the dictionary lookups, casts or group calls ends up here as
                // message and stack trace. The outs keep whatever they held when it was thrown, so
                // iVarUnitsType may already hold the resolved ID.
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                // Appends the declaring class name and the method's signature text so the caller
                // can tell which getter failed; this uses "\r\n" while the exception text above
                // uses Environment.NewLine.
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }


        /// <summary>
        /// Finds the name of the variable's units of measure. The units type ID and units ID are
        /// resolved, pending change first and stored value second. The UnitsGroup lookup variant is
        /// then chosen from the stored variable type. sVariableUnits receives the name and
        /// iVariableUnits the resolved units ID; bVariableUnits is never set.
        /// </summary>
        public string GetVariableUnitsByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sVariableUnits,
            out int iVariableUnits, out bool bVariableUnits)
        {
            var sErrorInfo = "";
            sVariableUnits = "";
            iVariableUnits = 9999;
            bVariableUnits = false;
            try
            {
                // Like every getter here, the Var must exist even when a pending change would
                // supply the value, because the fallback path and the variable type both need it.
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_VARUNITSTYPE_" + sVarID);
                int iVarUnitsType;
                if (vValue == DBNull.Value)
                {
                    iVarUnitsType = rVar.VarUnitsType.GetIntValue();
                }
                else
                {
                    iVarUnitsType = Convert.ToInt32(vValue);
                }

                // The units ID override is unboxed as a short, so it must be stored as exactly
                // that type; the units type above, by contrast, is converted with Convert.ToInt32.
                vValue = xPChangeGroup.GetValByKey("VARIABLES_VARIABLEUNITS_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    iVariableUnits = rVar.VariableUnits.GetIntValue();
                }
                else
                {
                    iVariableUnits = (short)vValue;
                }

                // The branch depends on the stored VariableType only; a pending
                // VARIABLES_VARIABLETYPE_ change, which GetVarUnitsTypeByVIDForFilter does honour,
                // has no effect here.
                var iVariableType = rVar.VariableType;
                var variableType = (VariableTypeEnum)iVariableType;
                // All three of these variable types resolve their units under ModelTypeEnum.BKP
                // with integer IDs.
                if (variableType == VariableTypeEnum.HYSYSEO || variableType == VariableTypeEnum.AspenPlusEO ||
                    variableType == VariableTypeEnum.AspenPlusSM)
                {
                    sErrorInfo = xUnitsGroup.GetUNameByIDs(ModelTypeEnum.BKP, iVarUnitsType, iVariableUnits,
                        out sVariableUnits);
                }
                else if (variableType == VariableTypeEnum.HYSYSSM)
                {
                    // HYSYSSM variables resolve their units under ModelTypeEnum.HSC.
                    sErrorInfo = xUnitsGroup.GetUNameByIDs(ModelTypeEnum.HSC, iVarUnitsType, iVariableUnits,
                        out sVariableUnits);
                }
                else
                {
                    // Any other variable type uses the UOMPurposeEnum.Var overload, which takes
                    // both IDs as strings.
                    sErrorInfo = xUnitsGroup.GetUNameByIDs(UOMPurposeEnum.Var, iVarUnitsType.ToString(),
                        iVariableUnits.ToString(), out sVariableUnits);
                }
            }
            catch (Exception oEcp)
            {
                // A missing variable, a bad cast or a failing units lookup all land here;
                // iVariableUnits may already hold the resolved units ID.
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the variable's model ID in iMID and, in sMID, the name the ModelGroup reports
        /// for that ID, not the ID as text. No pending change is consulted; the stored MIDB is
        /// always used.
        /// </summary>
        public string GetMIDByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sMID, out int iMID, out bool bMID)
        {
            var sErrorInfo = "";
            sMID = "";
            iMID = 9999;
            bMID = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                // iMID is set before the name lookup, so it holds the real ID even if the
                // ModelGroup then reports an error.
                iMID = rVar.MIDB;
                sErrorInfo = xModelGroup.GetModelNameByMID(iMID.ToString(), out sMID);
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the variable's name in sName, taking a pending VARIABLES_NAME_ change over the
        /// stored Name.
        /// </summary>
        public string GetNameByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sName, out int iName, out bool bName)
        {
            var sErrorInfo = "";
            sName = "";
            iName = 9999;
            bName = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_NAME_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sName = rVar.Name.GetStringValue();
                }
                else
                {
                    sName = vValue.ToString();
                }

                // Names are held with AOLConstants.DoubleQuoteReplacement standing in for double
                // quotes; this turns each occurrence back into a literal quote for display,
                // whether the name came from the change group or from storage.
                sName = sName.Replace(AOLConstants.DoubleQuoteReplacement, "\"");
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Same model-name lookup as GetMIDByVIDForFilter, but only the name is returned;
        /// iModelName stays 9999 and bModelName stays false.
        /// </summary>
        public string GetModelNameByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sModelName,
            out int iModelName, out bool bModelName)
        {
            var sErrorInfo = "";
            sModelName = "";
            iModelName = 9999;
            bModelName = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                // The ModelGroup is keyed by the model ID as a string, so the int MIDB is
                // converted first.
                var sMID = rVar.MIDB.ToString();
                sErrorInfo = xModelGroup.GetModelNameByMID(sMID, out sModelName);
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the variable's description, preferring a pending VARIABLES_DESCRIPTION_ change.
        /// Unlike the name, it is returned without any quote replacement.
        /// </summary>
        public string GetDescriptionByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDescription,
            out int iDescription, out bool bDescription)
        {
            var sErrorInfo = "";
            sDescription = "";
            iDescription = 9999;
            bDescription = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_DESCRIPTION_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sDescription = rVar.Description.GetStringValue();
                }
                else
                {
                    sDescription = vValue.ToString();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the name of the variable's source tag. The tag ID comes from a pending change or
        /// the stored SourceTag and is resolved through the TagGroup; the ID itself is not
        /// returned, so iSourceTag stays 9999.
        /// </summary>
        public string GetSourceTagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSourceTag,
            out int iSourceTag, out bool bSourceTag)
        {
            var sErrorInfo = "";
            sSourceTag = "";
            iSourceTag = 9999;
            bSourceTag = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_SOURCETAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = rVar.SourceTag.GetIntValue();
                }
                else
                {
                    iTagID = Convert.ToInt32(vValue);
                }

                // A tag ID of 0 means no tag is assigned and gives an empty name without touching
                // the TagGroup.
                if (iTagID == 0)
                {
                    sSourceTag = "";
                }
                else
                {
                    // Any other ID must exist in dicTag under its string form; an ID with no tag
                    // throws KeyNotFoundException, and the getter returns that as its error
                    // instead of a name.
                    sSourceTag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the source tag type as a number in iSourceTagType; the string and bool outs are
        /// left at "" and false.
        /// </summary>
        public string GetSourceTagTypeByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSourceTagType,
            out int iSourceTagType, out bool bSourceTagType)
        {
            var sErrorInfo = "";
            sSourceTagType = "";
            iSourceTagType = 9999;
            bSourceTagType = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_SOURCETAGTYPE_" + sVarID);
                int iSourceTagTypeValue;
                if (vValue == DBNull.Value)
                {
                    iSourceTagTypeValue = rVar.SourceTagType.GetIntValue();
                }
                else
                {
                    // Convert.ToInt32 accepts any convertible value; a string that does not parse
                    // throws FormatException, which the catch reports.
                    iSourceTagTypeValue = Convert.ToInt32(vValue);
                }

                iSourceTagType = iSourceTagTypeValue;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Same tag resolution as the source tag getter, applied to the TargetTag field and its
        /// VARIABLES_TARGETTAG_ change key: 0 gives "", and any other ID must be present in dicTag.
        /// </summary>
        public string GetTargetTagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sTargetTag,
            out int iTargetTag, out bool bTargetTag)
        {
            var sErrorInfo = "";
            sTargetTag = "";
            iTargetTag = 9999;
            bTargetTag = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_TARGETTAG_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = rVar.TargetTag.GetIntValue();
                }
                else
                {
                    iTagID = Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sTargetTag = "";
                }
                else
                {
                    sTargetTag = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// The look-ahead result field holds a tag ID and is resolved exactly like the source and
        /// target tags, so the output is a tag name, or "" for ID 0.
        /// </summary>
        public string GetLookAheadResultByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sLookAheadResult,
            out int iLookAheadResult, out bool bLookAheadResult)
        {
            var sErrorInfo = "";
            sLookAheadResult = "";
            iLookAheadResult = 9999;
            bLookAheadResult = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_LOOKAHEADRESULT_" + sVarID);
                int iTagID;
                if (vValue == DBNull.Value)
                {
                    iTagID = rVar.LookAheadResult.GetIntValue();
                }
                else
                {
                    iTagID = Convert.ToInt32(vValue);
                }

                if (iTagID == 0)
                {
                    sLookAheadResult = "";
                }
                else
                {
                    sLookAheadResult = xTagGroup.dicTag[iTagID.ToString()].TagName.GetStringValue();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the bad data flag as a number in iBadDataFlag, read as a short from the change
        /// group or the stored field and then widened to int.
        /// </summary>
        public string GetBadDataFlagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sBadDataFlag,
            out int iBadDataFlag, out bool bBadDataFlag)
        {
            var sErrorInfo = "";
            sBadDataFlag = "";
            iBadDataFlag = 9999;
            bBadDataFlag = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_BADDATAFLAG_" + sVarID);
                short iBadDataFlagValue;
                if (vValue == DBNull.Value)
                {
                    iBadDataFlagValue = rVar.BadDataFlag.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 throws OverflowException for a value outside the short
                    // range, for example 40000; the catch turns that into the error text and
                    // iBadDataFlag stays 9999.
                    iBadDataFlagValue = Convert.ToInt16(vValue);
                }

                iBadDataFlag = iBadDataFlagValue;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the critical flag in bCritical only; sCritical and iCritical keep "" and 9999.
        /// </summary>
        public string GetCriticalByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sCritical,
            out int iCritical, out bool bCritical)
        {
            var sErrorInfo = "";
            sCritical = "";
            iCritical = 9999;
            bCritical = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_CRITICAL_" + sVarID);
                bool bCriticalValue;
                if (vValue == DBNull.Value)
                {
                    bCriticalValue = rVar.Critical.GetBoolValue();
                }
                else
                {
                    // Convert.ToBoolean maps any nonzero number to true and zero to false, and
                    // parses the strings "True" and "False" in any letter case; other strings
                    // throw FormatException.
                    bCriticalValue = Convert.ToBoolean(vValue);
                }

                bCritical = bCriticalValue;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the default value as text. The double comes from a pending change or the stored
        /// DefaultValue and is formatted with StringUtils.DigitalFormat, so the string shows that
        /// format, not the raw stored value.
        /// </summary>
        public string GetDefaultValueByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDefaultValue,
            out int iDefaultValue, out bool bDefaultValue)
        {
            var sErrorInfo = "";
            sDefaultValue = "";
            iDefaultValue = 9999;
            bDefaultValue = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_DEFAULTVALUE_" + sVarID);
                double vDefaultValue;
                if (vValue == DBNull.Value)
                {
                    vDefaultValue = rVar.DefaultValue.GetDoubleValue();
                }
                else
                {
                    vDefaultValue = Convert.ToDouble(vValue);
                }

                sDefaultValue = vDefaultValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the character default value as a string, taking a pending change over the stored
        /// DefaultCharVal; no conversion is applied.
        /// </summary>
        public string GetDefaultCharValByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sDefaultCharVal,
            out int iDefaultCharVal, out bool bDefaultCharVal)
        {
            var sErrorInfo = "";
            sDefaultCharVal = "";
            iDefaultCharVal = 9999;
            bDefaultCharVal = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_DEFAULTCHARVAL_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sDefaultCharVal = rVar.DefaultCharVal.GetStringValue();
                }
                else
                {
                    sDefaultCharVal = vValue.ToString();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the physical type display name, honouring a pending change. It reads the stored
        /// PhysicalTypeDisplayName directly rather than through a GetStringValue call.
        /// </summary>
        public string GetPhysicalTypeDisplayNameByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup,
            TagGroup xTagGroup, UnitsGroup xUnitsGroup, ModelGroup xModelGroup,
            out string sPhysicalTypeDisplayName, out int iPhysicalTypeDisplayName,
            out bool bPhysicalTypeDisplayName)
        {
            var sErrorInfo = "";
            sPhysicalTypeDisplayName = "";
            iPhysicalTypeDisplayName = 9999;
            bPhysicalTypeDisplayName = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_PHYSICALTYPEDISPLAYNAME_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sPhysicalTypeDisplayName = rVar.PhysicalTypeDisplayName;
                }
                else
                {
                    sPhysicalTypeDisplayName = vValue.ToString();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the units-in-model string, taking a pending VARIABLES_UNITSINMODEL_ change over
        /// the stored UnitsInModel.
        /// </summary>
        public string GetUnitsInModelByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sUnitsInModel,
            out int iUnitsInModel, out bool bUnitsInModel)
        {
            var sErrorInfo = "";
            sUnitsInModel = "";
            iUnitsInModel = 9999;
            bUnitsInModel = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_UNITSINMODEL_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sUnitsInModel = rVar.UnitsInModel;
                }
                else
                {
                    sUnitsInModel = vValue.ToString();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the units-type-in-model string the same way, using the
        /// VARIABLES_UNITSTYPEINMODEL_ key and the stored UnitsTypeInModel.
        /// </summary>
        public string GetUnitsTypeInModelByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sUnitsTypeInModel,
            out int iUnitsTypeInModel, out bool bUnitsTypeInModel)
        {
            var sErrorInfo = "";
            sUnitsTypeInModel = "";
            iUnitsTypeInModel = 9999;
            bUnitsTypeInModel = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_UNITSTYPEINMODEL_" + sVarID);
                if (vValue == DBNull.Value)
                {
                    sUnitsTypeInModel = rVar.UnitsTypeInModel;
                }
                else
                {
                    sUnitsTypeInModel = vValue.ToString();
                }
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the spec type as a number in iSpecType. The stored SpecType is assigned
        /// directly, without a GetIntValue call.
        /// </summary>
        public string GetSpecTypeByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSpecType,
            out int iSpecType, out bool bSpecType)
        {
            var sErrorInfo = "";
            sSpecType = "";
            iSpecType = 9999;
            bSpecType = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_SPECTYPE_" + sVarID);
                int iSpecTypeValue;
                if (vValue == DBNull.Value)
                {
                    iSpecTypeValue = rVar.SpecType;
                }
                else
                {
                    iSpecTypeValue = Convert.ToInt32(vValue);
                }

                iSpecType = iSpecTypeValue;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        public string GetParameterPairByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sParameterPair,
            out int iParameterPair, out bool bParameterPair)
        {
            var sErrorInfo = "";
            sParameterPair = "";
            iParameterPair = 9999;
            bParameterPair = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_PARAMETERPAIR_" + sVarID);
                int iParameterPairValue;
                if (vValue == DBNull.Value)
                {
                    iParameterPairValue = rVar.ParameterPair.GetIntValue();
                }
                else
                {
                    iParameterPairValue = Convert.ToInt32(vValue);
                }

                var sOriName = "";
                var sRemoveVarPrefix = "";
                // The quote replacement runs before the prefix is removed, so RemoveVarPrefix sees
                // the name with literal quotes.
                sParameterPair = GetVNameByVID(iParameterPairValue).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
                sOriName = sParameterPair;
                // The prefix that RemoveVarPrefix hands back through sRemoveVarPrefix is not used;
                // only the shortened name in sOriName is kept.
                NameUtils.RemoveVarPrefix(ref sOriName, ref sRemoveVarPrefix);
                sParameterPair = sOriName;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        public string GetPairedToByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sPairedTo,
            out int iPairedTo, out bool bPairedTo)
        {
            var sErrorInfo = "";
            sPairedTo = "";
            iPairedTo = 9999;
            bPairedTo = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_PAIREDTO_" + sVarID);
                int iPairedToValue;
                if (vValue == DBNull.Value)
                {
                    iPairedToValue = rVar.PairedTo.GetIntValue();
                }
                else
                {
                    iPairedToValue = Convert.ToInt32(vValue);
                }

                var sOriName = "";
                var sRemoveVarPrefix = "";
                sPairedTo = GetVNameByVID(iPairedToValue).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
                sOriName = sPairedTo;
                NameUtils.RemoveVarPrefix(ref sOriName, ref sRemoveVarPrefix);
                sPairedTo = sOriName;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Resolves the SecMeas field the same way: the referenced variable ID becomes a name
        /// through GetVNameByVID, with the quotes restored and the prefix stripped.
        /// </summary>
        public string GetSecMeasByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sSecMeas, out int iSecMeas,
            out bool bSecMeas)
        {
            var sErrorInfo = "";
            sSecMeas = "";
            iSecMeas = 9999;
            bSecMeas = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_SECMEAS_" + sVarID);
                int iSecMeasValue;
                if (vValue == DBNull.Value)
                {
                    iSecMeasValue = rVar.SecMeas.GetIntValue();
                }
                else
                {
                    iSecMeasValue = Convert.ToInt32(vValue);
                }

                var sOriName = "";
                var sRemoveVarPrefix = "";
                sSecMeas = GetVNameByVID(iSecMeasValue).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
                sOriName = sSecMeas;
                NameUtils.RemoveVarPrefix(ref sOriName, ref sRemoveVarPrefix);
                sSecMeas = sOriName;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Resolves the AlternateTo field the same way. The referenced ID itself is not returned,
        /// so iAlternateTo stays 9999.
        /// </summary>
        public string GetAlternateToByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sAlternateTo,
            out int iAlternateTo, out bool bAlternateTo)
        {
            var sErrorInfo = "";
            sAlternateTo = "";
            iAlternateTo = 9999;
            bAlternateTo = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_ALTERNATETO_" + sVarID);
                int iAlternateToValue;
                if (vValue == DBNull.Value)
                {
                    iAlternateToValue = rVar.AlternateTo.GetIntValue();
                }
                else
                {
                    iAlternateToValue = Convert.ToInt32(vValue);
                }

                var sOriName = "";
                var sRemoveVarPrefix = "";
                sAlternateTo = GetVNameByVID(iAlternateToValue).Replace(AOLConstants.DoubleQuoteReplacement, "\"");
                sOriName = sAlternateTo;
                NameUtils.RemoveVarPrefix(ref sOriName, ref sRemoveVarPrefix);
                sAlternateTo = sOriName;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the override value as text formatted with StringUtils.DigitalFormat, taking a
        /// pending VARIABLES_OVERRIDEVALUE_ change over the stored OverrideValue.
        /// </summary>
        public string GetOverrideValueByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sOverrideValue,
            out int iOverrideValue, out bool bOverrideValue)
        {
            var sErrorInfo = "";
            sOverrideValue = "";
            iOverrideValue = 9999;
            bOverrideValue = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_OVERRIDEVALUE_" + sVarID);
                double vOverrideValue;
                if (vValue == DBNull.Value)
                {
                    vOverrideValue = rVar.OverrideValue.GetDoubleValue();
                }
                else
                {
                    vOverrideValue = Convert.ToDouble(vValue);
                }

                sOverrideValue = vOverrideValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the override flag as a number in iOverrideFlag; a pending value outside the
        /// short range throws OverflowException and is reported as the error.
        /// </summary>
        public string GetOverrideFlagByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sOverrideFlag,
            out int iOverrideFlag, out bool bOverrideFlag)
        {
            var sErrorInfo = "";
            sOverrideFlag = "";
            iOverrideFlag = 9999;
            bOverrideFlag = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_OVERRIDEFLAG_" + sVarID);
                short iOverrideFlagValue;
                if (vValue == DBNull.Value)
                {
                    iOverrideFlagValue = rVar.OverrideFlag.GetShortValue();
                }
                else
                {
                    iOverrideFlagValue = Convert.ToInt16(vValue);
                }

                iOverrideFlag = iOverrideFlagValue;
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }

        /// <summary>
        /// Returns the parameter value as text in DigitalFormat, preferring a pending
        /// VARIABLES_PARAMVALUE_ change; like the other numeric getters, it returns the formatted
        /// string, not the double.
        /// </summary>
        public string GetParamValueByVIDForFilter(string sVarID, PChangeGroup xPChangeGroup, TagGroup xTagGroup,
            UnitsGroup xUnitsGroup, ModelGroup xModelGroup, out string sParamValue,
            out int iParamValue, out bool bParamValue)
        {
            var sErrorInfo = "";
            sParamValue = "";
            iParamValue = 9999;
            bParamValue = false;
            try
            {
                var rVar = this.dicVar[sVarID];
                var vValue = xPChangeGroup.GetValByKey("VARIABLES_PARAMVALUE_" + sVarID);
                double vParamValue;
                if (vValue == DBNull.Value)
                {
                    vParamValue = rVar.ParamValue.GetDoubleValue();
                }
                else
                {
                    vParamValue = Convert.ToDouble(vValue);
                }

                sParamValue = vParamValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception oEcp)
            {
                sErrorInfo = oEcp.Message + Environment.NewLine + oEcp.StackTrace;
            }

            if (sErrorInfo != "")
            {
                sErrorInfo = sErrorInfo + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                             MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorInfo;
        }
    }
}
