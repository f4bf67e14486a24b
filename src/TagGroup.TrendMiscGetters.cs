/*
 * Resolves one tag field per method for filtering, from a tag identifier and a PChangeGroup. Each
 * method fetches the Tag from dicTag, then asks the PChangeGroup for a key of the form "TAGS_" +
 * upper-case field name + "_" + identifier. A DBNull answer means no override, so the tag's own
 * stored value is used; any other answer is converted to the field's type. Results go into one of
 * three out slots chosen by type: doubles are formatted into the string slot, text goes to the
 * string slot, whole numbers go to the int slot and flags go to the bool slot. The unused slots
 * keep "", 9999 and false. Exceptions thrown during lookup or conversion are caught and returned
 * as text, so callers test the returned string instead of catching.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Returns "" when the value was resolved, otherwise the exception message and stack trace
        /// plus a routine line. Only sTestValue is filled; iTestValue stays 9999 and bTestValue
        /// stays false on every path, so callers must read the string slot for this field.
        /// </summary>
        public string GetTestValueByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTestValue, out int iTestValue, out bool bTestValue)
        {
            string sErrorMsg = "";
            sTestValue = "";
            // 9999 is the int slot's value whenever this method does not write it, which here is
            // always; callers comparing int slots across fields see it for every non-integer
            // field.
            iTestValue = 9999;
            bTestValue = false;
            try
            {
                // An identifier missing from dicTag makes the indexer throw, and the catch below
                // turns that into the returned message with all out values still at their
                // defaults.
                Tag xTag = dicTag[sTID];
                // The key is built from the field name and the identifier, so tag "T1" is looked
                // up as "TAGS_TESTVALUE_T1"; each field has its own key, and an override for one
                // field does not affect the others.
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TESTVALUE_" + sTID);
                double dTestValue;
                if (voOverride == System.DBNull.Value)
                {
                    dTestValue = xTag.TestValue.GetDoubleValue();
                }
                else
                {
                    dTestValue = System.Convert.ToDouble(voOverride);
                }
                // The string slot is written only after the value was obtained, so a failed
                // conversion leaves it at "" and not at a half-computed value.
                sTestValue = dTestValue.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception err)
            {
                // The stack trace is kept alongside the message so the returned text shows where
                // inside the lookup or conversion the failure arose.
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                // GetCurrentMethod().ToString() gives the full signature with parameter types, so
                // the tail reads like "Routine = TagGroup.System.String
                // GetTestValueByTIDForFilter(System.String, ...)". That identifies this exact
                // overload in logs.
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // An empty return is the success signal; any non-empty string means the out values
            // must not be trusted.
            return sErrorMsg;
        }

        /// <summary>
        /// A text field, so only sTestValueString is written; iTestValueString and bTestValueString
        /// keep 9999 and false.
        /// </summary>
        public string GetTestValueStringByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTestValueString, out int iTestValueString, out bool bTestValueString)
        {
            string sErrorMsg = "";
            sTestValueString = "";
            iTestValueString = 9999;
            bTestValueString = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TESTVALUESTRING_" + sTID);
                string sTestValueString2;
                if (voOverride == System.DBNull.Value)
                {
                    // The stored value is passed through unformatted, unlike the numeric fields,
                    // because it is already text.
                    sTestValueString2 = xTag.TestValueString.GetStringValue();
                }
                else
                {
                    // Any non-DBNull override type is accepted here because ToString never needs a
                    // conversion rule; a numeric override of 5 comes back as "5".
                    sTestValueString2 = voOverride.ToString();
                }
                sTestValueString = sTestValueString2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A status read as a short and widened into the int slot; sTestValueStatus stays "" and
        /// bTestValueStatus stays false.
        /// </summary>
        public string GetTestValueStatusByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTestValueStatus, out int iTestValueStatus, out bool bTestValueStatus)
        {
            string sErrorMsg = "";
            sTestValueStatus = "";
            iTestValueStatus = 9999;
            bTestValueStatus = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TESTVALUESTATUS_" + sTID);
                short iTestValueStatus2;
                if (voOverride == System.DBNull.Value)
                {
                    iTestValueStatus2 = xTag.TestValueStatus.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 throws OverflowException for overrides outside
                    // -32768..32767, such as 40000, and the catch returns that as the error text.
                    // A string override such as "3" is parsed.
                    iTestValueStatus2 = System.Convert.ToInt16(voOverride);
                }
                // The implicit widening from short to int cannot lose data, so the int slot holds
                // the status exactly.
                iTestValueStatus = iTestValueStatus2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Same short-to-int path as the status getter, reading the scale field and its
        /// "TAGS_SCALE_" key; only iScale is written.
        /// </summary>
        public string GetScaleByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sScale, out int iScale, out bool bScale)
        {
            string sErrorMsg = "";
            sScale = "";
            iScale = 9999;
            bScale = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_SCALE_" + sTID);
                short iScale2;
                if (voOverride == System.DBNull.Value)
                {
                    iScale2 = xTag.Scale.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 rounds a fractional override to the nearest even integer, so
                    // 2.5 becomes 2 and 3.5 becomes 4, rather than truncating.
                    iScale2 = System.Convert.ToInt16(voOverride);
                }
                iScale = iScale2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// The upper plot scale is a double, so it is returned as formatted text in
        /// sUpperPlotScale, with iUpperPlotScale at 9999 and bUpperPlotScale at false.
        /// </summary>
        public string GetUpperPlotScaleByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUpperPlotScale, out int iUpperPlotScale, out bool bUpperPlotScale)
        {
            string sErrorMsg = "";
            sUpperPlotScale = "";
            iUpperPlotScale = 9999;
            bUpperPlotScale = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_UPPERPLOTSCALE_" + sTID);
                double dUpperPlotScale;
                if (voOverride == System.DBNull.Value)
                {
                    dUpperPlotScale = xTag.UpperPlotScale.GetDoubleValue();
                }
                else
                {
                    dUpperPlotScale = System.Convert.ToDouble(voOverride);
                }
                // Formatting with StringUtils.DigitalFormat gives the override and the stored
                // value the same text shape, so filter comparisons on this string do not depend on
                // which source supplied it.
                sUpperPlotScale = dUpperPlotScale.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Mirrors the upper plot scale getter for the lower bound, using key
        /// "TAGS_LOWERPLOTSCALE_" + identifier. The two are resolved independently, so an override
        /// can change one bound without the other.
        /// </summary>
        public string GetLowerPlotScaleByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sLowerPlotScale, out int iLowerPlotScale, out bool bLowerPlotScale)
        {
            string sErrorMsg = "";
            sLowerPlotScale = "";
            iLowerPlotScale = 9999;
            bLowerPlotScale = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_LOWERPLOTSCALE_" + sTID);
                double dLowerPlotScale;
                if (voOverride == System.DBNull.Value)
                {
                    dLowerPlotScale = xTag.LowerPlotScale.GetDoubleValue();
                }
                else
                {
                    dLowerPlotScale = System.Convert.ToDouble(voOverride);
                }
                // As with the other doubles, the numeric value is not kept; callers needing a
                // number must parse this string back.
                sLowerPlotScale = dLowerPlotScale.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A text field returned in sDataSource; an override replaces the stored text entirely
        /// rather than being merged with it.
        /// </summary>
        public string GetDataSourceByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sDataSource, out int iDataSource, out bool bDataSource)
        {
            string sErrorMsg = "";
            sDataSource = "";
            iDataSource = 9999;
            bDataSource = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_DATASOURCE_" + sTID);
                string sDataSource2;
                if (voOverride == System.DBNull.Value)
                {
                    sDataSource2 = xTag.DataSource.GetStringValue();
                }
                else
                {
                    // An empty-string override is not DBNull, so it replaces the stored data
                    // source with "" instead of falling back to the tag's value.
                    sDataSource2 = voOverride.ToString();
                }
                sDataSource = sDataSource2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A flag returned only through bUseDSForOnline; sUseDSForOnline stays "" and
        /// iUseDSForOnline stays 9999.
        /// </summary>
        public string GetUseDSForOnlineByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sUseDSForOnline, out int iUseDSForOnline, out bool bUseDSForOnline)
        {
            string sErrorMsg = "";
            sUseDSForOnline = "";
            iUseDSForOnline = 9999;
            bUseDSForOnline = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_USEDSFORONLINE_" + sTID);
                bool bUseDSForOnline2;
                if (voOverride == System.DBNull.Value)
                {
                    bUseDSForOnline2 = xTag.UseDSForOnline.GetBoolValue();
                }
                else
                {
                    // Convert.ToBoolean turns any non-zero numeric override into true and 0 into
                    // false. A string override must read "True" or "False", in any letter case, or
                    // it throws FormatException, so a string "1" ends up as an error message.
                    bUseDSForOnline2 = System.Convert.ToBoolean(voOverride);
                }
                bUseDSForOnline = bUseDSForOnline2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// An int field returned in iMeasDelay, read through GetIntValue with no narrowing to
        /// short, so values beyond the short range are kept.
        /// </summary>
        public string GetMeasDelayByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sMeasDelay, out int iMeasDelay, out bool bMeasDelay)
        {
            string sErrorMsg = "";
            sMeasDelay = "";
            iMeasDelay = 9999;
            bMeasDelay = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_MEASDELAY_" + sTID);
                int iMeasDelay2;
                if (voOverride == System.DBNull.Value)
                {
                    iMeasDelay2 = xTag.MeasDelay.GetIntValue();
                }
                else
                {
                    // Convert.ToInt32 rounds a fractional override half to even, so an override of
                    // 2.5 gives 2 and 7.5 gives 8, and values beyond the int range raise
                    // OverflowException.
                    iMeasDelay2 = System.Convert.ToInt32(voOverride);
                }
                iMeasDelay = iMeasDelay2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A text field like the data source; the stored value comes from GetStringValue and is
        /// returned as is in sParamDefaultCharValue.
        /// </summary>
        public string GetParamDefaultCharValueByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sParamDefaultCharValue, out int iParamDefaultCharValue, out bool bParamDefaultCharValue)
        {
            string sErrorMsg = "";
            sParamDefaultCharValue = "";
            iParamDefaultCharValue = 9999;
            bParamDefaultCharValue = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_PARAMDEFAULTCHARVALUE_" + sTID);
                string sParamDefaultCharValue2;
                if (voOverride == System.DBNull.Value)
                {
                    sParamDefaultCharValue2 = xTag.ParamDefaultCharValue.GetStringValue();
                }
                else
                {
                    // Because the override is turned to text with ToString, a numeric override is
                    // rendered with the current culture's number format.
                    sParamDefaultCharValue2 = voOverride.ToString();
                }
                sParamDefaultCharValue = sParamDefaultCharValue2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Tag flags are resolved as one int in iTagFlags. Individual bits are not separated here,
        /// so callers test them on the returned value.
        /// </summary>
        public string GetTagFlagsByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTagFlags, out int iTagFlags, out bool bTagFlags)
        {
            string sErrorMsg = "";
            sTagFlags = "";
            iTagFlags = 9999;
            bTagFlags = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TAGFLAGS_" + sTID);
                int iTagFlags2;
                if (voOverride == System.DBNull.Value)
                {
                    iTagFlags2 = xTag.TagFlags.GetIntValue();
                }
                else
                {
                    // An override replaces the whole flag set; it is not combined with the stored
                    // flags, so an override of 0 clears every flag for this tag.
                    iTagFlags2 = System.Convert.ToInt32(voOverride);
                }
                iTagFlags = iTagFlags2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Although the name suggests a yes/no setting, the value is read as a short and returned
        /// in the int slot, so callers must test iDCSReadIgnore and not bDCSReadIgnore.
        /// </summary>
        public string GetDCSReadIgnoreByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sDCSReadIgnore, out int iDCSReadIgnore, out bool bDCSReadIgnore)
        {
            string sErrorMsg = "";
            sDCSReadIgnore = "";
            iDCSReadIgnore = 9999;
            bDCSReadIgnore = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_DCSREADIGNORE_" + sTID);
                short iDCSReadIgnore2;
                if (voOverride == System.DBNull.Value)
                {
                    iDCSReadIgnore2 = xTag.DCSReadIgnore.GetShortValue();
                }
                else
                {
                    // A boolean override converts to 1 or 0 through Convert.ToInt16, so both
                    // numeric and boolean overrides are accepted for this field.
                    iDCSReadIgnore2 = System.Convert.ToInt16(voOverride);
                }
                iDCSReadIgnore = iDCSReadIgnore2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A flag resolved the same way as UseDSForOnline, using key "TAGS_TRENDON_" + identifier;
        /// only bTrendOn is written.
        /// </summary>
        public string GetTrendOnByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTrendOn, out int iTrendOn, out bool bTrendOn)
        {
            string sErrorMsg = "";
            sTrendOn = "";
            iTrendOn = 9999;
            bTrendOn = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TRENDON_" + sTID);
                bool bTrendOn2;
                if (voOverride == System.DBNull.Value)
                {
                    bTrendOn2 = xTag.TrendOn.GetBoolValue();
                }
                else
                {
                    // On a conversion failure bTrendOn stays false, so a false result is only
                    // meaningful when the returned string is empty.
                    bTrendOn2 = System.Convert.ToBoolean(voOverride);
                }
                bTrendOn = bTrendOn2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A double returned as formatted text in sTolerance; the int and bool slots keep 9999 and
        /// false.
        /// </summary>
        public string GetToleranceByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTolerance, out int iTolerance, out bool bTolerance)
        {
            string sErrorMsg = "";
            sTolerance = "";
            iTolerance = 9999;
            bTolerance = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TOLERANCE_" + sTID);
                double dTolerance;
                if (voOverride == System.DBNull.Value)
                {
                    dTolerance = xTag.Tolerance.GetDoubleValue();
                }
                else
                {
                    dTolerance = System.Convert.ToDouble(voOverride);
                }
                sTolerance = dTolerance.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// Resolved independently of Tolerance through its own "TAGS_TRENDTOLERANCE_" key, so
        /// overriding one tolerance leaves the other on the tag's stored value.
        /// </summary>
        public string GetTrendToleranceByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sTrendTolerance, out int iTrendTolerance, out bool bTrendTolerance)
        {
            string sErrorMsg = "";
            sTrendTolerance = "";
            iTrendTolerance = 9999;
            bTrendTolerance = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_TRENDTOLERANCE_" + sTID);
                double dTrendTolerance;
                if (voOverride == System.DBNull.Value)
                {
                    dTrendTolerance = xTag.TrendTolerance.GetDoubleValue();
                }
                else
                {
                    dTrendTolerance = System.Convert.ToDouble(voOverride);
                }
                // The same DigitalFormat is applied here as for Tolerance, so the two tolerance
                // strings can be compared as text when both come from this class.
                sTrendTolerance = dTrendTolerance.ToString(StringUtils.DigitalFormat);
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A flag returned in bIncludeForDCRun; as with the other flags, the int slot keeps 9999
        /// even when the flag is true.
        /// </summary>
        public string GetIncludeForDCRunByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sIncludeForDCRun, out int iIncludeForDCRun, out bool bIncludeForDCRun)
        {
            string sErrorMsg = "";
            sIncludeForDCRun = "";
            iIncludeForDCRun = 9999;
            bIncludeForDCRun = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_INCLUDEFORDCRUN_" + sTID);
                bool bIncludeForDCRun2;
                if (voOverride == System.DBNull.Value)
                {
                    bIncludeForDCRun2 = xTag.IncludeForDCRun.GetBoolValue();
                }
                else
                {
                    // A boxed bool override is returned unchanged, while a numeric override such
                    // as 2 becomes true under Convert.ToBoolean's non-zero rule.
                    bIncludeForDCRun2 = System.Convert.ToBoolean(voOverride);
                }
                bIncludeForDCRun = bIncludeForDCRun2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMsg;
        }

        /// <summary>
        /// A free-text field returned in sMiscellaneous; with no override it is whatever
        /// GetStringValue yields for the tag.
        /// </summary>
        public string GetMiscellaneousByTIDForFilter(string sTID, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sMiscellaneous, out int iMiscellaneous, out bool bMiscellaneous)
        {
            string sErrorMsg = "";
            sMiscellaneous = "";
            iMiscellaneous = 9999;
            bMiscellaneous = false;
            try
            {
                Tag xTag = dicTag[sTID];
                object voOverride = xPChangeGroup.GetValByKey("TAGS_MISCELLANEOUS_" + sTID);
                string sMiscellaneous2;
                if (voOverride == System.DBNull.Value)
                {
                    sMiscellaneous2 = xTag.Miscellaneous.GetStringValue();
                }
                else
                {
                    // As with the other text fields, an empty-string override wins over the stored
                    // text because only DBNull falls back to the tag.
                    sMiscellaneous2 = voOverride.ToString();
                }
                sMiscellaneous = sMiscellaneous2;
            }
            catch (Exception err)
            {
                sErrorMsg = err.Message + "\r\n" + err.StackTrace;
            }
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // The same contract as every getter here: "" means sMiscellaneous holds the resolved
            // text, and any other string explains why it does not.
            return sErrorMsg;
        }
    }
}
