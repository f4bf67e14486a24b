/*
 * Gathers time-stamped, quality-tagged values for one signal and renders them as delimited text
 * lines. The value type fixed by the constructor decides whether AddAConditionedDataPoint takes a
 * TagCVTB's float Value or its CharVal string, and whether GetDataAsContent writes TheValue or
 * ValueString. The point list stays null until the first add. Both public methods return an error
 * message with stack trace and routine name instead of throwing; an empty string means success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraRel
{
    // This collects data points destined for a single signal
    public class TagConditionedData
    {
        #region member variables

        public TagDataType ValueDataType;
        public List<TagConditionedDataPoint> m_lstConditionedDataPoint;

        #endregion

        #region constructors

        public TagConditionedData(TagDataType iValueDataType)  // _TagConditionedData
        {
            // Initialize runs first so the type passed here replaces its DataType_Single default.
            Initialize();
            this.ValueDataType = iValueDataType;
        }

        #endregion

        private void Initialize()  // Initialize
        {
            string sErr = "";

            try
            {
                this.m_lstConditionedDataPoint = null;
                this.ValueDataType = TagDataType.DataType_Single;
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            // Unlike the public methods, this rethrows with the routine name appended, because a
            // constructor has no return value to carry the message.
            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }

            return;
        }
        public string AddAConditionedDataPoint(DateTime dTime, TagCVTB xTagCVTB)  // AddAConditionedDataPoint
        {
            string sErr = "";

            try
            {
                // Created on first use, so a fresh instance holds null rather than an empty list.
                if (this.m_lstConditionedDataPoint == null)
                {
                    this.m_lstConditionedDataPoint = new List<TagConditionedDataPoint>();
                }

                TagConditionedDataPoint x;

                // Any type other than DataType_Single is treated as text and stored from CharVal.
                if (this.ValueDataType == TagDataType.DataType_Single)
                {
                    x = new TagConditionedDataPoint(dTime, xTagCVTB.OnPlot, QualUtils.QualInt2C(xTagCVTB.ValQual), xTagCVTB.Value);
                }
                else
                {
                    x = new TagConditionedDataPoint(dTime, xTagCVTB.OnPlot, QualUtils.QualInt2C(xTagCVTB.ValQual), xTagCVTB.CharVal);
                }

                this.m_lstConditionedDataPoint.Add(x);
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            // Empty on success; on failure no point was added and the message names this routine.
            return sErr;

        }

        /// <summary>
        /// Lines are appended to the caller's list, which is never cleared here; a null or empty
        /// point list adds nothing and returns an empty string.
        /// </summary>
        public string GetDataAsContent(ref List<string> lstLine)  // GetDataAsContent
        {
            string sErr = "";
            List<string> lstTempLine = new List<string>();

            try
            {
                //  if nothing to do then return
                if (this.m_lstConditionedDataPoint == null)
                {
                    return sErr;
                }
                else if (this.m_lstConditionedDataPoint.Count == 0)
                {
                    return sErr;
                }

                foreach (TagConditionedDataPoint x in this.m_lstConditionedDataPoint)
                {
                    // The scratch list is reused per point, so each output line holds exactly four
                    // fields: timestamp, Y or N for OnPlot, quality, value.
                    lstTempLine.Clear();

                    lstTempLine.Add(
                        x.TimeStamp.ToString(new System.Globalization.DateTimeFormatInfo() { FullDateTimePattern = "MMM-dd-yyyy HH:mm:ss" })
                    );

                    lstTempLine.Add(x.OnPlot ? "Y" : "N");

                    lstTempLine.Add(x.Qual);

                    if (this.ValueDataType == TagDataType.DataType_Single)
                    {
                        lstTempLine.Add(x.TheValue.ToString(AOLConstants.Culture_enUS));
                    }
                    else
                    {
                        lstTempLine.Add(x.ValueString);
                    }
                    
                    // Example: a point with OnPlot false, quality "G" and value 1.5 yields the
                    // timestamp, "N", "G" and "1.5" joined by AOLConstants.StringSemicolon.
                    lstLine.Add(string.Join(AOLConstants.StringSemicolon, lstTempLine));
                }
            }
            catch (Exception e)
            {
                // Lines already appended for earlier points stay in the caller's list when a later
                // point fails.
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErr;

        } // method
    } // class
} // namespace
