using System;
using System.Reflection;


namespace WelraRel
{
    /// <summary>
    /// Static helpers that map data quality between numeric codes, letter codes, localized text,
    /// optimizer target words and plant interface qualities; each mapping must be kept in step when
    /// a quality constant is added.
    /// </summary>
    public class QualUtils
    {

        /// <summary>
        /// Return true if Data Quality is GOOD
        /// </summary>
        /// <param name="iQual">Numeric data quality</param>
        public static short GoodQual(short iQual)
        {
            // Returns 1 or 0 rather than a bool, so callers can compare or store the result as a
            // short flag.
            short iRet = 0;
            
            // Good, Clamped, Alternate, ClampedAlternateUpper and Overridden count as good; Bad,
            // ExceedsValLimit, Static, NeverSet and any unlisted value give 0.
            switch (iQual)
            {
                case (short)Constants.AOLQualConstants.AOLQual_Good:
                    iRet = 1;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Clamped:
                    iRet = 1;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Alternate:
                    iRet = 1;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_ClampedAlternateUpper:
                case (short)Constants.AOLQualConstants.AOLQual_Overridden:
                    iRet = 1;
                    break;
                default:
                    iRet = 0;
                    break;
            }

            return iRet;
        }


        /// <summary>
        /// Convert internal quality to AOL Quality codes.
        /// </summary>
        /// <param name="iQual">Numeric log quality.</param>
        public static void ToAOLQual(short iQual, out short iQualOut)
        {
            // Every good quality from GoodQual maps to 0 except Overridden, which maps to the
            // Clamped code; every other value, including unknown ones, maps to 1.
            switch (iQual)
            {
                case (short)Constants.AOLQualConstants.AOLQual_Good:
                    iQualOut = 0;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Clamped:
                    iQualOut = 0;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Alternate:
                    iQualOut = 0;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_ClampedAlternateUpper:
                    iQualOut = 0;
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Overridden:
                    // Overridden is the only input whose output is a named constant rather than a
                    // literal 0 or 1, so its result depends on the numeric value of Clamped.
                    iQualOut = (short)Constants.AOLQualConstants.AOLQual_Clamped;
                    break;
                default:
                    iQualOut = 1;
                    break;
            }

            return;
        }  //End of ToAOLQual()


        /// <summary>
        /// Convert AOL quality to user readbale string.
        /// </summary>
        /// <param name="iQual">Numeric AOL log quality</param>
        /// <returns>Text reporesentation of the value of the argument.</returns>
        /// <remarks>The returned string is already localized</remarks>
        public static string GetQualStr(short iQual)
        {
            // Each branch below assigns a resource string, so this initial empty value never
            // reaches the caller.
            string sRes = "";

            if (iQual == (short)Constants.AOLQualConstants.AOLQual_Good)
            {
                sRes = AOLLocalization.Properties.Resources.Good;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_Clamped)
            {
                sRes = AOLLocalization.Properties.Resources.Clamped;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_ExceedsValLimit)
            {
                sRes = AOLLocalization.Properties.Resources.ExceedsValLimit;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_Bad)
            {
                sRes = AOLLocalization.Properties.Resources.Bad;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_Static)
            {
                sRes = AOLLocalization.Properties.Resources.Frozen;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_NeverSet)
            {
                sRes = AOLLocalization.Properties.Resources.NeverSet;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_Alternate)
            {
                sRes = AOLLocalization.Properties.Resources.Alternate;
            }
            else if (iQual == (short)Constants.AOLQualConstants.AOLQual_ClampedAlternateUpper)
            {
                sRes = AOLLocalization.Properties.Resources.ClampedAlternateUpper;
            }
            else if (iQual == (short) Constants.AOLQualConstants.AOLQual_Overridden)
            {
                sRes = AOLLocalization.Properties.Resources.Overridden;
            }
            else
            {
                // Any value outside the known qualities yields the localized unknown text, so this
                // method never returns an empty string because of the input.
                sRes = AOLLocalization.Properties.Resources.UnknownStatus;
            } //End if iQual=0


            return sRes;

        }  //End of GetQualStr


        /// <summary>
        /// Returns the numeric quality equivalent of the AOL letter code
        /// </summary>
        /// <param name="sQual">Letter quality code</param>
        /// <returns>0 if sQual is empty string, -1 if unable to interpret the argument</returns>
        public static short QualC2Int(string sQual)
        {
            // The documented mapping of an empty string to 0 is not done here: "" falls into the
            // default branch and yields -1, as does null.
            short iRet = 0;

            // The match is exact and case-sensitive: "g" or "G " give -1.
            switch (sQual)
            {
                case "G":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Good;
                    break;
                case "B":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Bad;
                    break;
                case "C":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Clamped;
                    break;
                case "V":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_ExceedsValLimit;
                    break;
                case "F":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Static;
                    break;
                case "N":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_NeverSet;
                    break;
                case "A":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Alternate;
                    break;
                case "D":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_ClampedAlternateUpper;
                    break;
                case "O":
                    iRet = (short)Constants.AOLQualConstants.AOLQual_Overridden;
                    break;
                default:
                    // -1 is the only result for input that cannot be read, so callers test for it
                    // before using the code as a quality.
                    iRet = -1;
                    break;
            }
            return iRet;

        }  //End: QualC2Int()


        /// <summary>
        /// Converts a numeric quality code to its AOL letter equivalent
        /// </summary>
        /// <param name="iQual">Numeric Quality Code</param>
        /// <returns> 
        /// <para>The AOL equivalent letter code; if the input is not valid (less than 0 or more than 8),</para>
        /// <para>the return will an empty string</para> 
        /// </returns>
        public static string QualInt2C(short iQual)
        {
            string sRet;

            // The letters must mirror QualC2Int so that a code converted to a letter and back
            // comes out unchanged; a letter changed in one method must change in the other.
            switch (iQual)
            {
                case (short)Constants.AOLQualConstants.AOLQual_Good:
                    sRet = "G";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Bad:
                    sRet = "B";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Clamped:
                    sRet = "C";
                    break;
                case (short) Constants.AOLQualConstants.AOLQual_ExceedsValLimit:
                    sRet = "V";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Static:
                    sRet = "F";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_NeverSet:
                    sRet = "N";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Alternate:
                    sRet = "A";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_ClampedAlternateUpper:
                    sRet = "D";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Overridden:
                    sRet = "O";
                    break;
                default:
                    // An empty string marks a code with no letter; QualC2Int turns it back into
                    // -1, not the original value.
                    sRet = "";
                    break;
            }


            return sRet;

        } //End: QualInt2C


        /// <summary>
        /// Converts a numeric quality code to its APEO target quality equivalent
        /// </summary>
        /// <param name="iQual">Numeric AOL Quality Code</param>
        /// <returns> 
        /// <para>The APEO target quality equivalent; if the input is not valid (less than 0 or more than 3),</para>
        /// <para>the return will an empty string</para> 
        /// </returns>
        public static string APEOQualInt2C(short iQual)
        {
            string sRet;

            // Only four qualities have a target word; Clamped maps to OVERRIDE, while Overridden,
            // Alternate and the rest give an empty string.
            switch (iQual)
            {
                case (short)Constants.AOLQualConstants.AOLQual_Good:
                    sRet = "GOOD";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Bad:
                    sRet = "BAD";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_ExceedsValLimit:
                    sRet = "BADIGNORE";
                    break;
                case (short)Constants.AOLQualConstants.AOLQual_Clamped:
                    sRet = "OVERRIDE";
                    break;
                default:
                    sRet = "";
                    break;
            }


            return sRet;

        } //End: APEOQualInt2C


        /// <summary>
        /// Interprets the data returned by function GetSSDIndicator
        /// </summary>
        /// <param name="fVal">Floating point number interpreted as a sum of bit ored integers</param>
        /// <returns>
        /// <para>A user readable string; as folllow:</para>
        /// <para> 1: Stready States Detected</para>
        /// <para> 2: Not Steady States: Statistical / CUSUM</para>
        /// <para> 3: Not Steady States: StatisticalHeuristic / Deviation</para>
        /// <para> 4: Not Steady States: StatisticalHeuristic / Ramp Change</para>
        /// <para> 5: Not Steady States: StatisticalHeuristic / Both d &amp; r</para>
        /// <para> 6: Bad Input data Quality</para>
        /// <para>Empty string if the input parameter fVal can not be interpreted as one of the integers above</para>
        /// </returns>
        /// <remarks> 
        /// Reminder: this IM data value is sumintized in the CF database in a text format provided by this function only for CUSUM
        /// (Statistical test) at the moment
        /// </remarks>
        public static string SSDIndicatorF2C(float fVal)
        {
            string sRet;

            // The float is rounded to the nearest whole number before matching, so 1.4 reads as 1
            // and 1.6 as 2. Math.Round on a double rounds halves to even: 2.5 gives 2 and 3.5
            // gives 4. The cast to short happens after rounding, so a value outside the short
            // range or NaN does not produce a meaningful case.
            switch ((short)Math.Round(fVal, 0))
            {
                case 1:
                    sRet = AOLLocalization.Properties.Resources.Steady;
                    break;
                case 2:
                    sRet = AOLLocalization.Properties.Resources.NotSteadyStatistical;
                    break;
                case 3:
                    sRet = AOLLocalization.Properties.Resources.NotSteadyHeuristicalDeviation;
                    break;
                case 4:
                    sRet = AOLLocalization.Properties.Resources.NotSteadyHeuristicalRamp;
                    break;
                case 5:
                    sRet = AOLLocalization.Properties.Resources.NotSteadyBoth;
                    break;
                case 6:
                    sRet = AOLLocalization.Properties.Resources.BadQuality;
                    break;
                default:
                    // Rounded values other than 1 to 6, including 0 and negatives, give an empty
                    // string instead of a localized text.
                    sRet = "";
                    break;
            }  //End of switch...
            return sRet;
        } //End of SSDIndicatorF2C


        /// <summary>
        /// Converts CIM-IO quality to AOL data quality 
        /// </summary>
        /// <param name="iCIMIOQual">CIM-IO data quality</param>
        /// <param name="iTreatSuspectedAsGood">
        /// <para>A zero if CIM-IO SUSPECT quality is to be considered as Bad</para>
        /// <para>And any non 0 flag if CIM-IO SUSPECT quality is to be considered as Good</para>
        /// </param>
        /// <param name="iAOLQual">Output; Converted quality; 0 if Good; 1 if Bad</param>
        /// <returns>Error string if unsuccessful, empty string ("") otherwise</returns>
        public static string CIMIOQual2AOLQual(short iCIMIOQual, int iTreatSuspectedAsGood, out short iAOLQual)
        {
            string sRes = "";
            // The output starts as Bad, so it already holds Bad if an exception is thrown before a
            // branch assigns it.
            iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Bad;

            try
            {

                // if Quality = CONSTANT or AVERAGE or MINIMUM
                if ((iCIMIOQual == Constants.CIMQual_Constant) || (iCIMIOQual == Constants.CIMQual_Good) || (iCIMIOQual == Constants.CIMQual_Average) || (iCIMIOQual == Constants.CIMQual_Minimum))
                {
                    iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Good;
                }
                else if (iCIMIOQual == Constants.CIMQual_Bad)
                {
                    iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Bad;
                }
                else if (iCIMIOQual == Constants.CIMQual_Suspected)
                {
                    // Suspect quality is the only case controlled by the caller: zero means Bad,
                    // any other value means Good.
                    if (iTreatSuspectedAsGood == 0)
                    {
                        iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Bad;
                    }
                    else
                    {
                        iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Good;
                    }
                }
                else if (iCIMIOQual == Constants.CIMQual_ValueUnavailable)
                {
                    // An unavailable value is treated as Bad.
                    iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Bad;
                }
                else
                {
                    //Quality = UNCERTAIN or UNKNOWN or anything else
                    iAOLQual = (short)Constants.AOLQualConstants.AOLQual_Bad;
                }  //End: if ((iCIMIOQual == CIMQual_Constant)...

            } catch (Exception ex)
            {
                // The message and stack trace are joined with CR LF so the caller gets one
                // multi-line error text.
                sRes = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine name is appended only when an error occurred, so success still returns
            // exactly "".
            if (sRes != "")
            {
                // This builds the class name and method signature by reflection, so the error text
                // stays correct if the method is moved or renamed.
                sRes += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sRes;
        }
    }



}
