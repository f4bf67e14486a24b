/*
 * Represents one timestamped raw sample of a tag, with an on-plot flag, a quality letter and
 * either a float or a string value. LineToObject turns a delimited line into a point: it checks
 * for four fields, parses the timestamp in the en-US culture, reads the flag and the first letter
 * of the quality, then builds a float point or a string point depending on the requested type and
 * whether the value field is empty. Errors come back as a returned message with the routine name
 * appended, and the out point then stays null.
 */
using System;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class TagRawDataPoint
    {
        public DateTime TimeStamp;
        public bool OnPlot;
        public string Qual;
        public float TheValue;
        public string ValueString;
        public TagDataType ValueDataType;

        /// <summary>
        /// Constructor
        /// </summary>
        public TagRawDataPoint()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public TagRawDataPoint(DateTime dtTimeStamp, bool bOnPlot, string sQual, float fValue)
        {
            // Initialize runs first, so fields not set here keep its defaults: ValueDataType stays
            // DataType_Single and ValueString stays empty.
            Initialize();
            this.TimeStamp = dtTimeStamp;
            this.OnPlot = bOnPlot;
            this.Qual = sQual;
            this.TheValue = fValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TagRawDataPoint(DateTime dtTimeStamp, bool bOnPlot, string sQual, string sValue)
        {
            // Here TheValue keeps its -9999f default and the type is always DataType_Char,
            // whatever type the caller parsed for.
            Initialize();
            this.TimeStamp = dtTimeStamp;
            this.OnPlot = bOnPlot;
            this.Qual = sQual;
            this.ValueString = sValue;
            this.ValueDataType = TagDataType.DataType_Char;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            string sMsg = "";
            try
            {
                this.OnPlot = true;
                this.Qual = "B";
                // The parameterless constructor skips Initialize, so its points get plain CLR
                // defaults (null Qual, false OnPlot, 0 value) instead of these.
                this.TheValue = -9999f;
                this.ValueString = "";
                this.ValueDataType = TagDataType.DataType_Single;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }

        /// <summary>
        /// Transform the TagRawData delimitered line into TagRawData object
        /// </summary>
        /// <param name="sLine">
        /// Timestamp, on-plot flag, quality and value delimited by tab
        /// 2015-12-05 11:30:00	Y	B	7967
        /// </param>
        public static string LineToObject(string sLine, TagDataType iValueDataType, out TagRawDataPoint xTagRawDataPoint)
        {
            DateTime dtTimeStamp;
            bool bOnPlot;
            string quality;
            float fValue;

            string sMessage = "";
            // Cleared up front so every early exit leaves the caller with no point.
            xTagRawDataPoint = null;
            try
            {
                if (string.IsNullOrWhiteSpace(sLine))
                {
                    sMessage = Resources.ALineForTagRawDataCannotBeBlank;
                    // goto CheckMessage skips the rest of the parsing and lands after the catch,
                    // where the routine name is appended.
                    goto CheckMessage;
                }
                var tmpArray = sLine.Split(AOLConstants.CharTabArray);
                // Any field count other than four is rejected, e.g. a line with an extra trailing
                // delimiter yields five fields.
                if (tmpArray.Length != 4)
                {
                    sMessage = string.Format(Resources.ExactlyFourFieldsDelimiteredByTabAreExpectedForALineForTagRawDataLineHasFields, sLine, tmpArray.Length.ToString());
                    goto CheckMessage;
                }

                // Parse fields and assign to TagRawData object
                // Timestamp
                if (!DateTime.TryParse(tmpArray[0], AOLConstants.Culture_enUS, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out dtTimeStamp))
                {
                    sMessage = string.Format(Resources.StringCannotBeParsedAsDateTime, tmpArray[0]);
                    goto CheckMessage;
                }

                // Boolean for OnPlot
                bOnPlot = tmpArray[1].StartsWith("Y", StringComparison.InvariantCultureIgnoreCase);

                // Qual
               
                if(string.IsNullOrEmpty(tmpArray[2]))
                {
                    sMessage = Resources.QualityStringCannotBeBlank; 
                    goto CheckMessage;
                }
                else
                    quality =  tmpArray[2].Substring(0,1).ToUpper();

                // TheValue
                if (iValueDataType == TagDataType.DataType_Single)
                {
                    if(string.IsNullOrEmpty(tmpArray[3]))
                    {
                        // An empty value in a single-typed line does not fail: it builds a string
                        // point, so the type becomes DataType_Char and TheValue stays -9999f.
                        xTagRawDataPoint = new TagRawDataPoint(dtTimeStamp, bOnPlot, quality, tmpArray[3]);
                    }
                    else
                    {
                        // NumberStyles.Any also accepts thousands separators and exponents, so
                        // "7,967" parses to 7967.
                        if (float.TryParse(tmpArray[3], System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS, out fValue) == false)
                        {
                            sMessage = string.Format(Resources.ValueStringCannotBeParsedAsAFloat, tmpArray[3]);
                            goto CheckMessage;
                        }
                        xTagRawDataPoint = new TagRawDataPoint(dtTimeStamp, bOnPlot, quality, fValue);
                    }
                }
                else
                {
                    // For any non-single type the raw value text is kept unparsed, even when
                    // empty.
                    xTagRawDataPoint = new TagRawDataPoint(dtTimeStamp, bOnPlot, quality, tmpArray[3]);
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions become the returned message instead of propagating to the
                // caller.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        CheckMessage:
            if (sMessage.Length > 0)
            {
                sMessage += "\r\n" + "Routine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            // An empty string means the line parsed and xTagRawDataPoint is set.
            return (sMessage);
        }
    }
}
