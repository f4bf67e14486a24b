/*
 * Works out, for one tag id, the current value of a single tag setting and returns it through out
 * parameters, with one method per setting. Each method finds the Tag in dicTag, then asks the
 * PChangeGroup for a pending change under a key built as "TAGS_" + setting + "_" + sTID. A
 * DBNull.Value answer means there is no change, so the Tag's own stored field is used instead. The
 * value goes into the string, int or bool out parameter that fits its kind, and the other two keep
 * their defaults of "", 9999 and false. No exception leaves any method: each returns an empty
 * string on success, or text built from the exception message, stack trace and routine name.
 */
using Microsoft.VisualBasic;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region GetByTID
        #region GetSSOutputTagByTIDForFilter
        /// <summary>
        /// Returns the name of the tag that the SSOutputTag setting points to. The id comes from a
        /// pending change or from the Tag, and a second dicTag lookup turns it into a name. The
        /// result is only in sSSOutputTag; iSSOutputTag and bSSOutputTag keep 9999 and false on
        /// every path.
        /// </summary>
        public string GetSSOutputTagByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sSSOutputTag,
                out int iSSOutputTag, out bool bSSOutputTag)
        {
            // An empty return means success, so callers should test it for "" before they rely on
            // any out value.
            string sRes = "";
            sSSOutputTag = "";
            // The outs are given values before the try because C# needs every out assigned on all
            // paths, including the one through the catch; here 9999 is also the final value of
            // iSSOutputTag.
            iSSOutputTag = 9999;
            bSSOutputTag = false;

            // Every step is inside the try, so a missing sTID key, a failed conversion or a
            // missing referenced tag all end in the catch and become text in sRes.
            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_SSOUTPUTTAG_" + sTID);
                int iSSOutputTagID;
                // The test compares against the DBNull.Value singleton, so only that object
                // selects the stored field. A plain null goes to the else branch, where
                // Convert.ToInt32(null) gives 0 and so reads as no referenced tag.
                if (obj == DBNull.Value)
                {
                    iSSOutputTagID = xTag.SSOutputTag.GetIntValue();
                }
                else
                {
                    // The pending value may be any convertible object. For example, the string
                    // "42" gives 42, and a double 41.5 gives 42 by rounding half to even. Text
                    // that is not a number throws FormatException, which is reported through sRes.
                    iSSOutputTagID = Convert.ToInt32(obj);
                }

                // Zero is taken as no referenced tag, so the name stays empty and no lookup of key
                // "0" is tried.
                if (iSSOutputTagID == 0)
                {
                    sSSOutputTag = "";
                }
                else
                {
                    // The referenced id is looked up by its decimal text, so id 17 becomes key
                    // "17". dicTag must therefore hold tags keyed by their numeric id as text. An
                    // id with no entry throws, and sSSOutputTag stays "".
                    sSSOutputTag = dicTag[iSSOutputTagID.ToString()].TagName.GetStringValue();
                }
            }

            catch (Exception ex)
            {
                // Message and stack trace are joined with CRLF. Since the only out written inside
                // the try is assigned last, a failure leaves all three outs at their defaults.
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                // Adds the reflected class name and the method's signature text, so a caller that
                // gets many of these strings can tell which getter failed.
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetSSOutputTagByTIDForFilter(string sTID, out string sSSOutputTag, out int iSSOutputTag, out bool bSSOutputTag)
          #endregion
        #region GetAverageTagByTIDForFilter
        /// <summary>
        /// Same flow as the SSOutputTag getter, but for the AverageTag setting under key
        /// "TAGS_AVERAGETAG_" + sTID. It gives the name of the referenced tag, not its id, in
        /// sAverageTag, and iAverageTag keeps 9999.
        /// </summary>
        public string GetAverageTagByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sAverageTag,
                out int iAverageTag, out bool bAverageTag)
        {
            string sRes = "";
            sAverageTag = "";
            // iAverageTag is never overwritten below, so 9999 is what callers always get in it
            // from this method.
            iAverageTag = 9999;
            bAverageTag = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_AVERAGETAG_" + sTID);
                int iAverageTagID;
                // No pending change was recorded for this tag, so the id stored on the Tag itself
                // is used.
                if (obj == DBNull.Value)
                {
                    iAverageTagID = xTag.AverageTag.GetIntValue();
                }
                else
                {
                    // A pending change of "0" or 0 converts to 0 and therefore clears the name
                    // below, even when the Tag itself holds a non-zero id.
                    iAverageTagID = Convert.ToInt32(obj);
                }

                // Zero means no average tag is set, and the empty name is kept.
                if (iAverageTagID == 0)
                {
                    sAverageTag = "";
                }
                else
                {
                    // The second lookup depends on the referenced tag still being in dicTag; if it
                    // was removed, the key is missing, the catch runs, and sAverageTag stays "".
                    sAverageTag = dicTag[iAverageTagID.ToString()].TagName.GetStringValue();
                }
            }

            catch (Exception ex)
            {
                // Only the string out could have changed, and it is written last, so on failure it
                // is still "".
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                // The routine suffix names this getter so that the error text can be traced back
                // to the AverageTag setting.
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetAverageTagByTIDForFilter(string sTID, out string sAverageTag, out int iAverageTag, out bool bAverageTag)
          #endregion

        #region GetSSTimeSpanByTIDForFilter
        /// <summary>
        /// Reads the SSTimeSpan setting as an integer and returns it in iSSTimeSpan. Here the
        /// string and bool outs keep "" and false, and only the int out carries the result.
        /// </summary>
        public string GetSSTimeSpanByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sSSTimeSpan,
                out int iSSTimeSpan, out bool bSSTimeSpan)
        {
            string sRes = "";
            sSSTimeSpan = "";
            // If the read fails, iSSTimeSpan stays 9999, so 9999 together with a non-empty return
            // marks a failed read rather than a real time span.
            iSSTimeSpan = 9999;
            bSSTimeSpan = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_SSTIMESPAN_" + sTID);
                int iSSTimeSpanValue;
                // DBNull.Value from the change group sends the read to the Tag's stored SSTimeSpan
                // field.
                if (obj == DBNull.Value)
                {
                    iSSTimeSpanValue = xTag.SSTimeSpan.GetIntValue();
                }
                else
                {
                    // A pending value such as "30" or 30.0 converts to 30; values beyond the Int32
                    // range throw OverflowException, which the catch reports.
                    iSSTimeSpanValue = Convert.ToInt32(obj);
                }

                // Assigned only after the conversion succeeds, so a partial value is never handed
                // out.
                iSSTimeSpan = iSSTimeSpanValue;
            }

            catch (Exception ex)
            {
                // On this path iSSTimeSpan is still 9999, since the assignment above was not
                // reached.
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetSSTimeSpanByTIDForFilter(string sTID, out string sSSTimeSpan, out int iSSTimeSpan, out bool bSSTimeSpan)
          #endregion
        #region GetManualInputValueByTIDForFilter
        /// <summary>
        /// Reads ManualInputValue as a double and hands it back as formatted text in
        /// sManualInputValue. iManualInputValue and bManualInputValue keep 9999 and false.
        /// </summary>
        public string GetManualInputValueByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sManualInputValue,
                out int iManualInputValue, out bool bManualInputValue)
        {
            string sRes = "";
            sManualInputValue = "";
            // The int out is not used for this double setting, so it always comes back as 9999.
            iManualInputValue = 9999;
            bManualInputValue = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_MANUALINPUTVALUE_" + sTID);
                double dManualInputValue;
                // Without a pending change, the Tag's stored double is used.
                if (obj == DBNull.Value)
                {
                    dManualInputValue = xTag.ManualInputValue.GetDoubleValue();
                }
                else
                {
                    dManualInputValue = Convert.ToDouble(obj);
                }

                // The number is formatted with StringUtils.DigitalFormat under the current
                // culture, so callers get display text, not a value meant for parsing back.
                sManualInputValue = dManualInputValue.ToString(StringUtils.DigitalFormat);
            }

            catch (Exception ex)
            {
                // A failed lookup or parse leaves sManualInputValue at "", which callers can't
                // tell apart from an empty value unless they check the return.
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetManualInputValueByTIDForFilter(string sTID, out string sManualInputValue, out int iManualInputValue, out bool bManualInputValue)
          #endregion
        #region GetManualInputValueStringByTIDForFilter
        /// <summary>
        /// Returns the ManualInputValueString setting as text in sManualInputValueString,
        /// preferring a pending change over the Tag's stored string.
        /// </summary>
        public string GetManualInputValueStringByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sManualInputValueString,
                out int iManualInputValueString, out bool bManualInputValueString)
        {
            string sRes = "";
            sManualInputValueString = "";
            // The int out keeps 9999 because this setting is plain text.
            iManualInputValueString = 9999;
            bManualInputValueString = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_MANUALINPUTVALUESTRING_" + sTID);
                string s_ManualInputValueString;
                // DBNull.Value means no pending change, so the Tag's stored string is returned as
                // it is.
                if (obj == DBNull.Value)
                {
                    s_ManualInputValueString = xTag.ManualInputValueString.GetStringValue();
                }
                else
                {
                    // Whatever object was stored is turned into text, so a number 5 becomes "5". A
                    // null stored value throws NullReferenceException here, which the catch turns
                    // into error text.
                    s_ManualInputValueString = obj.ToString();
                }

                // The local string is copied to the out only at the end, so a failure above leaves
                // sManualInputValueString as "".
                sManualInputValueString = s_ManualInputValueString;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetManualInputValueStringByTIDForFilter(string sTID, out string sManualInputValueString, out int iManualInputValueString, out bool bManualInputValueString)
          #endregion
        #region GetAveragePeriodByTIDForFilter
        /// <summary>
        /// Reads the AveragePeriod setting as an integer into iAveragePeriod, in the same way as
        /// the SSTimeSpan getter; the string out stays "".
        /// </summary>
        public string GetAveragePeriodByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sAveragePeriod,
                out int iAveragePeriod, out bool bAveragePeriod)
        {
            string sRes = "";
            sAveragePeriod = "";
            iAveragePeriod = 9999;
            // bAveragePeriod is never written below, so it always comes back false.
            bAveragePeriod = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_AVERAGEPERIOD_" + sTID);
                int iAveragePeriodValue;
                // The Tag's stored period is the fallback when the change group has no entry for
                // this key.
                if (obj == DBNull.Value)
                {
                    iAveragePeriodValue = xTag.AveragePeriod.GetIntValue();
                }
                else
                {
                    // Convert.ToInt32 accepts strings and numeric types. For example, "15" gives
                    // 15 and 14.5 gives 14 by rounding half to even.
                    iAveragePeriodValue = Convert.ToInt32(obj);
                }
                // Written only after a successful conversion; on failure iAveragePeriod keeps
                // 9999.
                iAveragePeriod = iAveragePeriodValue;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetAveragePeriodByTIDForFilter(string sTID, out string sAveragePeriod, out int iAveragePeriod, out bool bAveragePeriod)
          #endregion

        #region GetSSTypeByTIDForFilter
        /// <summary>
        /// Reads the SSType setting as a 16-bit code and returns it widened to int in iSSType; the
        /// string and bool outs keep their defaults.
        /// </summary>
        public string GetSSTypeByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sSSType,
                out int iSSType, out bool bSSType)
        {
            string sRes = "";
            sSSType = "";
            iSSType = 9999;
            // 9999 lies inside the short range, so after a failure it could be mistaken for a real
            // code unless the return is checked.
            bSSType = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_SSTYPE_" + sTID);
                short s_SSType;
                // With no pending change, the stored short from the Tag is used.
                if (obj == DBNull.Value)
                {
                    s_SSType = xTag.SSType.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 limits the pending value to -32768..32767; for example,
                    // 40000 throws OverflowException and is reported through sRes.
                    s_SSType = Convert.ToInt16(obj);
                }

                // The short widens to int implicitly, so no value changes on the way to the out.
                iSSType = s_SSType;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetSSTypeByTIDForFilter(string sTID, out string sSSType, out int iSSType, out bool bSSType)
          #endregion
        #region GetSSMethodByTIDForFilter
        /// <summary>
        /// Reads the SSMethod setting as a short code into iSSMethod, following the same
        /// override-then-stored order as SSType.
        /// </summary>
        public string GetSSMethodByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sSSMethod,
                out int iSSMethod, out bool bSSMethod)
        {
            string sRes = "";
            sSSMethod = "";
            iSSMethod = 9999;
            // Only iSSMethod is overwritten on success; sSSMethod and bSSMethod keep "" and false.
            bSSMethod = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_SSMETHOD_" + sTID);
                short s_SSMethod;
                // DBNull.Value means no change is pending, so the Tag's own SSMethod field
                // decides.
                if (obj == DBNull.Value)
                {
                    s_SSMethod = xTag.SSMethod.GetShortValue();
                }
                else
                {
                    // A pending "3" converts to 3, while a non-numeric string throws
                    // FormatException and leaves iSSMethod at 9999.
                    s_SSMethod = Convert.ToInt16(obj);
                }

                iSSMethod = s_SSMethod;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetSSMethodByTIDForFilter(string sTID, out string sSSMethod, out int iSSMethod, out bool bSSMethod)
          #endregion

        #region GetLightFilterByTIDForFilter
        /// <summary>
        /// Reads the LightFilter setting as a double and returns it as formatted text in
        /// sLightFilter, like the ManualInputValue getter.
        /// </summary>
        public string GetLightFilterByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sLightFilter,
                out int iLightFilter, out bool bLightFilter)
        {
            string sRes = "";
            sLightFilter = "";
            iLightFilter = 9999;
            // The int out has no role for this double setting and stays 9999.
            bLightFilter = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_LIGHTFILTER_" + sTID);
                double d_LightFilter;
                // The Tag's stored filter value is used when no change was recorded for this tag.
                if (obj == DBNull.Value)
                {
                    d_LightFilter = xTag.LightFilter.GetDoubleValue();
                }
                else
                {
                    // The pending value is parsed with the current culture when it is a string, so
                    // "0.5" and "0,5" can give different results on different machines.
                    d_LightFilter = Convert.ToDouble(obj);
                }

                // Formatting with StringUtils.DigitalFormat fixes how the number is shown; the raw
                // double itself is not returned.
                sLightFilter = d_LightFilter.ToString(StringUtils.DigitalFormat);
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetLightFilterByTIDForFilter(string sTID, out string sLightFilter, out int iLightFilter, out bool bLightFilter)
          #endregion
        #region GetHeavyFilterByTIDForFilter
        /// <summary>
        /// Reads the HeavyFilter setting the same way as LightFilter, but under key
        /// "TAGS_HEAVYFILTER_" + sTID, and returns formatted text in sHeavyFilter.
        /// </summary>
        public string GetHeavyFilterByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sHeavyFilter,
                out int iHeavyFilter, out bool bHeavyFilter)
        {
            string sRes = "";
            sHeavyFilter = "";
            iHeavyFilter = 9999;
            // bHeavyFilter and iHeavyFilter are never written below.
            bHeavyFilter = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_HEAVYFILTER_" + sTID);
                double d_HeavyFilter;
                // DBNull.Value sends the read to the Tag's stored HeavyFilter double.
                if (obj == DBNull.Value)
                {
                    d_HeavyFilter = xTag.HeavyFilter.GetDoubleValue();
                }
                else
                {
                    // A null pending value would convert to 0.0 here and be shown as a zero filter
                    // rather than as an error.
                    d_HeavyFilter = Convert.ToDouble(obj);
                }

                // The text uses the current culture's decimal separator, so it is meant for
                // display rather than storage.
                sHeavyFilter = d_HeavyFilter.ToString(StringUtils.DigitalFormat);
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetHeavyFilterByTIDForFilter(string sTID, out string sHeavyFilter, out int iHeavyFilter, out bool bHeavyFilter)
          #endregion

        #region GetBadFlagFrozenValuesByTIDForFilter
        /// <summary>
        /// Reads the BadFlagFrozenValues setting as a short and returns it widened to int in
        /// iBadFlagFrozenValues.
        /// </summary>
        public string GetBadFlagFrozenValuesByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sBadFlagFrozenValues,
                out int iBadFlagFrozenValues, out bool bBadFlagFrozenValues)
        {
            string sRes = "";
            sBadFlagFrozenValues = "";
            iBadFlagFrozenValues = 9999;
            // The bool out stays false, even though this setting is a flag-like code; the result
            // is only in the int out.
            bBadFlagFrozenValues = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_BADFLAGFROZENVALUES_" + sTID);
                short s_BadFlagFrozenValues;
                // No pending change means the Tag's stored short is returned.
                if (obj == DBNull.Value)
                {
                    s_BadFlagFrozenValues = xTag.BadFlagFrozenValues.GetShortValue();
                }
                else
                {
                    // Pending values outside the short range throw OverflowException; a double
                    // such as 2.0 converts to 2.
                    s_BadFlagFrozenValues = Convert.ToInt16(obj);
                }

                iBadFlagFrozenValues = s_BadFlagFrozenValues;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetBadFlagFrozenValuesByTIDForFilter(string sTID, out string sBadFlagFrozenValues, out int iBadFlagFrozenValues, out bool bBadFlagFrozenValues)
          #endregion
        #region GetIfNotGoodByTIDForFilter
        /// <summary>
        /// Reads the IfNotGood setting as a short code into iIfNotGood, preferring a pending
        /// change.
        /// </summary>
        public string GetIfNotGoodByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sIfNotGood,
                out int iIfNotGood, out bool bIfNotGood)
        {
            string sRes = "";
            sIfNotGood = "";
            iIfNotGood = 9999;
            // On any failure iIfNotGood remains 9999, and the returned text explains why.
            bIfNotGood = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_IFNOTGOOD_" + sTID);
                short s_IfNotGood;
                // The stored IfNotGood code on the Tag applies when the change group holds
                // DBNull.Value for this key.
                if (obj == DBNull.Value)
                {
                    s_IfNotGood = xTag.IfNotGood.GetShortValue();
                }
                else
                {
                    // Convert.ToInt16 also accepts numeric strings, so a stored "1" gives 1.
                    s_IfNotGood = Convert.ToInt16(obj);
                }

                iIfNotGood = s_IfNotGood;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetIfNotGoodByTIDForFilter(string sTID, out string sIfNotGood, out int iIfNotGood, out bool bIfNotGood)
          #endregion

        #region GetOverrideTagByTIDForFilter
        /// <summary>
        /// Returns the name of the tag the OverrideTag setting points to, using the same id-to-name
        /// lookup as the SSOutputTag and AverageTag getters.
        /// </summary>
        public string GetOverrideTagByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOverrideTag,
                out int iOverrideTag, out bool bOverrideTag)
        {
            string sRes = "";
            sOverrideTag = "";
            iOverrideTag = 9999;
            // Like the other tag-reference getters, this one leaves iOverrideTag at 9999 and
            // returns only the name.
            bOverrideTag = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OVERRIDETAG_" + sTID);
                int iOverrideTagID;
                // The referenced id comes from the Tag when the change group has no pending value.
                if (obj == DBNull.Value)
                {
                    iOverrideTagID = xTag.OverrideTag.GetIntValue();
                }
                else
                {
                    iOverrideTagID = Convert.ToInt32(obj);
                }

                // An id of 0 means no override tag, and the empty name stands.
                if (iOverrideTagID == 0)
                {
                    sOverrideTag = "";
                }
                else
                {
                    // A non-zero id must match a dicTag key in its decimal form; for example, id
                    // 205 needs key "205", and a missing one lands in the catch.
                    sOverrideTag = dicTag[iOverrideTagID.ToString()].TagName.GetStringValue();
                }
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOverrideTagByTIDForFilter(string sTID, out string sOverrideTag, out int iOverrideTag, out bool bOverrideTag)
          #endregion
        #region GetOverrideValueByTIDForFilter
        /// <summary>
        /// Reads OverrideValue as a double and returns it as formatted text in sOverrideValue; the
        /// int and bool outs keep their defaults.
        /// </summary>
        public string GetOverrideValueByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOverrideValue,
                out int iOverrideValue, out bool bOverrideValue)
        {
            string sRes = "";
            sOverrideValue = "";
            iOverrideValue = 9999;
            // None of the defaults except sOverrideValue is replaced on success.
            bOverrideValue = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OVERRIDEVALUE_" + sTID);
                double dOverrideValue;
                // With no pending change, the Tag's stored override double is used.
                if (obj == DBNull.Value)
                {
                    dOverrideValue = xTag.OverrideValue.GetDoubleValue();
                }
                else
                {
                    // Strings are parsed with the current culture; a value like "abc" throws
                    // FormatException, and sOverrideValue stays "".
                    dOverrideValue = Convert.ToDouble(obj);
                }

                // Formatted for display with StringUtils.DigitalFormat in the current culture.
                sOverrideValue = dOverrideValue.ToString(StringUtils.DigitalFormat);
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOverrideValueByTIDForFilter(string sTID, out string sOverrideValue, out int iOverrideValue, out bool bOverrideValue)
          #endregion
        #region GetOverrideValueStringByTIDForFilter
        /// <summary>
        /// Returns the OverrideValueString setting as text, with a pending change winning over the
        /// Tag's stored string.
        /// </summary>
        public string GetOverrideValueStringByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOverrideValueString,
                out int iOverrideValueString, out bool bOverrideValueString)
        {
            string sRes = "";
            sOverrideValueString = "";
            iOverrideValueString = 9999;
            // This getter only fills the string out.
            bOverrideValueString = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OVERRIDEVALUESTRING_" + sTID);
                string s_OverrideValueString;
                // DBNull.Value means no change, so the stored text on the Tag is returned.
                if (obj == DBNull.Value)
                {
                    s_OverrideValueString = xTag.OverrideValueString.GetStringValue();
                }
                else
                {
                    // Any stored object is turned into text with ToString, so non-string values
                    // such as numbers come back in their default text form.
                    s_OverrideValueString = obj.ToString();
                }

                sOverrideValueString = s_OverrideValueString;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOverrideValueStringByTIDForFilter(string sTID, out string sOverrideValueString, out int iOverrideValueString, out bool bOverrideValueString)
          #endregion

        #region GetInitTagByTIDForFilter
        /// <summary>
        /// Returns the name of the tag referenced by the InitTag setting, in the same id-then-name
        /// way as the other tag-reference getters.
        /// </summary>
        public string GetInitTagByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sInitTag,
                out int iInitTag, out bool bInitTag)
        {
            string sRes = "";
            sInitTag = "";
            iInitTag = 9999;
            // iInitTag keeps 9999 because only the referenced name is passed back.
            bInitTag = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_INITTAG_" + sTID);
                int iInitTagID;
                // The id on the Tag is used when no pending change exists for this key.
                if (obj == DBNull.Value)
                {
                    iInitTagID = xTag.InitTag.GetIntValue();
                }
                else
                {
                    iInitTagID = Convert.ToInt32(obj);
                }

                // Zero means no init tag, so no second lookup is made.
                if (iInitTagID == 0)
                {
                    sInitTag = "";
                }
                else
                {
                    // The referenced tag's name comes from its own TagName field, not from any
                    // pending change for that tag.
                    sInitTag = dicTag[iInitTagID.ToString()].TagName.GetStringValue();
                }
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetInitTagByTIDForFilter(string sTID, out string sInitTag, out int iInitTag, out bool bInitTag)
          #endregion
        #region GetParameterNameByTIDForFilter
        /// <summary>
        /// Returns the ParameterName setting as text in sParameterName, preferring a pending
        /// change.
        /// </summary>
        public string GetParameterNameByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sParameterName,
                out int iParameterName, out bool bParameterName)
        {
            string sRes = "";
            sParameterName = "";
            iParameterName = 9999;
            // Only the string out carries a result here.
            bParameterName = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_PARAMETERNAME_" + sTID);
                string s_ParameterName;
                // Falls back to the Tag's stored parameter name when the change group holds
                // DBNull.Value.
                if (obj == DBNull.Value)
                {
                    s_ParameterName = xTag.ParameterName.GetStringValue();
                }
                else
                {
                    // A pending value that is not a string is given in its ToString form.
                    s_ParameterName = obj.ToString();
                }

                sParameterName = s_ParameterName;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetParameterNameByTIDForFilter(string sTID, out string sParameterName, out int iParameterName, out bool bParameterName)
          #endregion
        #region GetParamUnitsByTIDForFilter
        /// <summary>
        /// Returns the ParamUnits setting as text in sParamUnits, with a pending change winning
        /// over the stored value.
        /// </summary>
        public string GetParamUnitsByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sParamUnits,
                out int iParamUnits, out bool bParamUnits)
        {
            string sRes = "";
            sParamUnits = "";
            iParamUnits = 9999;
            // The int and bool outs are not used for this text setting.
            bParamUnits = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_PARAMUNITS_" + sTID);
                string s_ParamUnits;
                // The stored units text on the Tag applies when no change was recorded.
                if (obj == DBNull.Value)
                {
                    s_ParamUnits = xTag.ParamUnits.GetStringValue();
                }
                else
                {
                    // A null pending value throws here and is reported through sRes, and
                    // sParamUnits stays "".
                    s_ParamUnits = obj.ToString();
                }

                sParamUnits = s_ParamUnits;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetParamUnitsByTIDForFilter(string sTID, out string sParamUnits, out int iParamUnits, out bool bParamUnits)
          #endregion
        #region GetUseBasicTableUnitsByTIDForFilter
        /// <summary>
        /// Reads the UseBasicTableUnits setting as a bool into bUseBasicTableUnits;
        /// sUseBasicTableUnits stays "" and iUseBasicTableUnits stays 9999.
        /// </summary>
        public string GetUseBasicTableUnitsByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sUseBasicTableUnits,
                out int iUseBasicTableUnits, out bool bUseBasicTableUnits)
        {
            string sRes = "";
            sUseBasicTableUnits = "";
            iUseBasicTableUnits = 9999;
            // On failure bUseBasicTableUnits stays false, which can't be told apart from a real
            // false unless the return is checked.
            bUseBasicTableUnits = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_USEBASICTABLEUNITS_" + sTID);
                bool b_UseBasicTableUnits;
                // With no pending change, the Tag's stored bool is used.
                if (obj == DBNull.Value)
                {
                    b_UseBasicTableUnits = xTag.UseBasicTableUnits.GetBoolValue();
                }
                else
                {
                    // Convert.ToBoolean takes "True" or "false" in any case, and numbers as zero
                    // for false and non-zero for true; the string "1" throws FormatException.
                    b_UseBasicTableUnits = Convert.ToBoolean(obj);
                }

                bUseBasicTableUnits = b_UseBasicTableUnits;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetUseBasicTableUnitsByTIDForFilter(string sTID, out string sUseBasicTableUnits, out int iUseBasicTableUnits, out bool bUseBasicTableUnits)
          #endregion
        #region GetParamDefaultValueByTIDForFilter
        /// <summary>
        /// Reads ParamDefaultValue as a double and returns it as formatted text in
        /// sParamDefaultValue, like the other double settings.
        /// </summary>
        public string GetParamDefaultValueByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sParamDefaultValue,
                out int iParamDefaultValue, out bool bParamDefaultValue)
        {
            string sRes = "";
            sParamDefaultValue = "";
            iParamDefaultValue = 9999;
            // The int out stays 9999 for this double setting.
            bParamDefaultValue = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_PARAMDEFAULTVALUE_" + sTID);
                double dParamDefaultValue;
                // The stored default on the Tag is used when the change group has no entry.
                if (obj == DBNull.Value)
                {
                    dParamDefaultValue = xTag.ParamDefaultValue.GetDoubleValue();
                }
                else
                {
                    // String values are parsed with the current culture, so the decimal separator
                    // must match it.
                    dParamDefaultValue = Convert.ToDouble(obj);
                }

                // The formatted text is the only result; callers that need the number must parse
                // it back with the same culture.
                sParamDefaultValue = dParamDefaultValue.ToString(StringUtils.DigitalFormat);
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetParamDefaultValueByTIDForFilter(string sTID, out string sParamDefaultValue, out int iParamDefaultValue, out bool bParamDefaultValue)
          #endregion

        #region GetInputBeforeCase1ByTIDForFilter
        /// <summary>
        /// Reads the InputBeforeCase1 flag into bInputBeforeCase1, with a pending change taking
        /// priority over the Tag's stored bool.
        /// </summary>
        public string GetInputBeforeCase1ByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sInputBeforeCase1,
                out int iInputBeforeCase1, out bool bInputBeforeCase1)
        {
            string sRes = "";
            sInputBeforeCase1 = "";
            iInputBeforeCase1 = 9999;
            // bInputBeforeCase1 starts false and stays false if the read fails.
            bInputBeforeCase1 = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_INPUTBEFORECASE1_" + sTID);
                bool b_InputBeforeCase1;
                // DBNull.Value selects the flag stored on the Tag.
                if (obj == DBNull.Value)
                {
                    b_InputBeforeCase1 = xTag.InputBeforeCase1.GetBoolValue();
                }
                else
                {
                    // A pending numeric 0 gives false and any other number gives true; a pending
                    // null gives false without an error.
                    b_InputBeforeCase1 = Convert.ToBoolean(obj);
                }

                bInputBeforeCase1 = b_InputBeforeCase1;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetInputBeforeCase1ByTIDForFilter(string sTID, out string sInputBeforeCase1, out int iInputBeforeCase1, out bool bInputBeforeCase1)
          #endregion
        #region GetInputBeforeCase2ByTIDForFilter
        /// <summary>
        /// Reads the InputBeforeCase2 flag the same way as InputBeforeCase1, under key
        /// "TAGS_INPUTBEFORECASE2_" + sTID.
        /// </summary>
        public string GetInputBeforeCase2ByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sInputBeforeCase2,
                out int iInputBeforeCase2, out bool bInputBeforeCase2)
        {
            string sRes = "";
            sInputBeforeCase2 = "";
            iInputBeforeCase2 = 9999;
            // The default false is also what a failed read returns, so the returned text decides
            // whether it is real.
            bInputBeforeCase2 = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_INPUTBEFORECASE2_" + sTID);
                bool b_InputBeforeCase2;
                // Without a pending change, the Tag's stored flag is used.
                if (obj == DBNull.Value)
                {
                    b_InputBeforeCase2 = xTag.InputBeforeCase2.GetBoolValue();
                }
                else
                {
                    // Strings other than a true or false word, ignoring case and surrounding
                    // spaces, throw FormatException here.
                    b_InputBeforeCase2 = Convert.ToBoolean(obj);
                }

                bInputBeforeCase2 = b_InputBeforeCase2;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetInputBeforeCase2ByTIDForFilter(string sTID, out string sInputBeforeCase2, out int iInputBeforeCase2, out bool bInputBeforeCase2)
          #endregion
        #region GetOutputAfterCase1ByTIDForFilter
        /// <summary>
        /// Reads the OutputAfterCase1 flag into bOutputAfterCase1, with any pending change winning.
        /// </summary>
        public string GetOutputAfterCase1ByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOutputAfterCase1,
                out int iOutputAfterCase1, out bool bOutputAfterCase1)
        {
            string sRes = "";
            sOutputAfterCase1 = "";
            iOutputAfterCase1 = 9999;
            // The string and int outs keep "" and 9999 for this bool setting.
            bOutputAfterCase1 = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OUTPUTAFTERCASE1_" + sTID);
                bool b_OutputAfterCase1;
                // The Tag's stored OutputAfterCase1 value applies when no change is pending.
                if (obj == DBNull.Value)
                {
                    b_OutputAfterCase1 = xTag.OutputAfterCase1.GetBoolValue();
                }
                else
                {
                    // A pending "True" gives true and a pending 0 gives false.
                    b_OutputAfterCase1 = Convert.ToBoolean(obj);
                }

                bOutputAfterCase1 = b_OutputAfterCase1;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOutputAfterCase1ByTIDForFilter(string sTID, out string sOutputAfterCase1, out int iOutputAfterCase1, out bool bOutputAfterCase1)
          #endregion
        #region GetOutputAfterCase2ByTIDForFilter
        /// <summary>
        /// Reads the OutputAfterCase2 flag into bOutputAfterCase2, in the same way as
        /// OutputAfterCase1.
        /// </summary>
        public string GetOutputAfterCase2ByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOutputAfterCase2,
                out int iOutputAfterCase2, out bool bOutputAfterCase2)
        {
            string sRes = "";
            sOutputAfterCase2 = "";
            iOutputAfterCase2 = 9999;
            // This is also the value after a failed read, as the assignment below is then skipped.
            bOutputAfterCase2 = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OUTPUTAFTERCASE2_" + sTID);
                bool b_OutputAfterCase2;
                // DBNull.Value means the stored flag on the Tag is used.
                if (obj == DBNull.Value)
                {
                    b_OutputAfterCase2 = xTag.OutputAfterCase2.GetBoolValue();
                }
                else
                {
                    // The conversion accepts bool, numeric and true/false string values; other
                    // strings throw and are reported.
                    b_OutputAfterCase2 = Convert.ToBoolean(obj);
                }

                bOutputAfterCase2 = b_OutputAfterCase2;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOutputAfterCase2ByTIDForFilter(string sTID, out string sOutputAfterCase2, out int iOutputAfterCase2, out bool bOutputAfterCase2)
          #endregion
        #region GetOutputAfterFullCaseByTIDForFilter
        /// <summary>
        /// Reads the OutputAfterFullCase flag into bOutputAfterFullCase, preferring a pending
        /// change.
        /// </summary>
        public string GetOutputAfterFullCaseByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOutputAfterFullCase,
                out int iOutputAfterFullCase, out bool bOutputAfterFullCase)
        {
            string sRes = "";
            sOutputAfterFullCase = "";
            iOutputAfterFullCase = 9999;
            // Only bOutputAfterFullCase is overwritten on success.
            bOutputAfterFullCase = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_OUTPUTAFTERFULLCASE_" + sTID);
                bool b_OutputAfterFullCase;
                // With no pending change, the Tag's stored flag applies.
                if (obj == DBNull.Value)
                {
                    b_OutputAfterFullCase = xTag.OutputAfterFullCase.GetBoolValue();
                }
                else
                {
                    // A non-zero number such as 2 converts to true.
                    b_OutputAfterFullCase = Convert.ToBoolean(obj);
                }

                bOutputAfterFullCase = b_OutputAfterFullCase;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOutputAfterFullCaseByTIDForFilter(string sTID, out string sOutputAfterFullCase, out int iOutputAfterFullCase, out bool bOutputAfterFullCase)
          #endregion

        #region GetParamDataTypeByTIDForFilter
        /// <summary>
        /// Reads ParamDataType as a short code and returns it widened to int in iParamDataType.
        /// </summary>
        public string GetParamDataTypeByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sParamDataType,
                out int iParamDataType, out bool bParamDataType)
        {
            string sRes = "";
            sParamDataType = "";
            iParamDataType = 9999;
            // A failed read leaves iParamDataType at 9999, and the text returned says why.
            bParamDataType = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_PARAMDATATYPE_" + sTID);
                short s_ParamDataType;
                // The stored data-type code on the Tag is used when no change is pending.
                if (obj == DBNull.Value)
                {
                    s_ParamDataType = xTag.ParamDataType.GetShortValue();
                }
                else
                {
                    // Pending values outside -32768..32767 throw OverflowException, and strings
                    // must be integer text.
                    s_ParamDataType = Convert.ToInt16(obj);
                }

                iParamDataType = s_ParamDataType;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetParamDataTypeByTIDForFilter(string sTID, out string sParamDataType, out int iParamDataType, out bool bParamDataType)
          #endregion

        #region GetOnBadInputByTIDForFilter
        /// <summary>
        /// Reads the OnBadInput setting as a short code into iOnBadInput, with a pending change
        /// taking priority.
        /// </summary>
        public string GetOnBadInputByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOnBadInput,
                out int iOnBadInput, out bool bOnBadInput)
        {
            string sRes = "";
            sOnBadInput = "";
            iOnBadInput = 9999;
            // The string and bool outs are not filled for this setting.
            bOnBadInput = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_ONBADINPUT_" + sTID);
                short s_OnBadInput;
                // DBNull.Value selects the code stored on the Tag.
                if (obj == DBNull.Value)
                {
                    s_OnBadInput = xTag.OnBadInput.GetShortValue();
                }
                else
                {
                    // A pending "2" converts to 2; a null converts to 0 without an error.
                    s_OnBadInput = Convert.ToInt16(obj);
                }

                iOnBadInput = s_OnBadInput;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOnBadInputByTIDForFilter(string sTID, out string sOnBadInput, out int iOnBadInput, out bool bOnBadInput)
          #endregion
        #region GetOnNoLastGoodValueByTIDForFilter
        /// <summary>
        /// Reads OnNoLastGoodValue as a short code into iOnNoLastGoodValue, in the same
        /// override-then-stored order as OnBadInput.
        /// </summary>
        public string GetOnNoLastGoodValueByTIDForFilter(
                string sTID, PChangeGroup xPChangeGroup,
                UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup,
                out string sOnNoLastGoodValue,
                out int iOnNoLastGoodValue, out bool bOnNoLastGoodValue)
        {
            string sRes = "";
            sOnNoLastGoodValue = "";
            iOnNoLastGoodValue = 9999;
            // 9999 stays in iOnNoLastGoodValue if the tag is missing or the conversion fails.
            bOnNoLastGoodValue = false;

            try
            {
                //get Tag
                Tag xTag = dicTag[sTID];

                //Get from PChange bc the User may change it manually
                object obj = xPChangeGroup.GetValByKey("TAGS_ONNOLASTGOODVALUE_" + sTID);
                short s_OnNoLastGoodValue;
                // The Tag's own code applies when the change group holds DBNull.Value.
                if (obj == DBNull.Value)
                {
                    s_OnNoLastGoodValue = xTag.OnNoLastGoodValue.GetShortValue();
                }
                else
                {
                    // Converted with range checks to short, then widened to int when it is
                    // assigned below.
                    s_OnNoLastGoodValue = Convert.ToInt16(obj);
                }

                iOnNoLastGoodValue = s_OnNoLastGoodValue;
            }

            catch (Exception ex)
            {
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }

            #region Set sRes
            if (sRes != "")
            {
                sRes = sRes + "\r\nRoutine = " + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            #endregion Set sRes

            return sRes;
        } //GetOnNoLastGoodValueByTIDForFilter(string sTID, out string sOnNoLastGoodValue, out int iOnNoLastGoodValue, out bool bOnNoLastGoodValue)
          #endregion
        #endregion GetByTID

    } //End of Class TagGroup
} //End of Namespace
