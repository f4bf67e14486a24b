/*
 * Holds one time-stamped sample with its plot flag, quality code and either a float or a string
 * value. Each constructor first applies Initialize's defaults, then overwrites timestamp, flag,
 * quality and the one value it receives, so the other value keeps its default.
 */
using System;

namespace WelraRel
{
    public class TagConditionedDataPoint
    {
        #region member variables

        public DateTime TimeStamp;
        public bool OnPlot;
        public string Qual;
        public float TheValue;
        public string ValueString;

        /// <summary>
        /// Neither constructor sets this, so it stays DataType_Single even for string points;
        /// TagConditionedData picks the value field by its own type instead.
        /// </summary>
        public TagDataType ValueDataType;

        #endregion

        #region constructors

        public TagConditionedDataPoint(DateTime dtTimeStamp, bool bOnPlot, string sQual, float fValue)  // _TagConditionedDataPoint
        {
            Initialize();
            this.TimeStamp = dtTimeStamp;
            this.OnPlot = bOnPlot;
            this.Qual = sQual;
            this.TheValue = fValue;

        }

        public TagConditionedDataPoint(DateTime dtTimeStamp, bool bOnPlot, string sQual, string sValue)  // _TagConditionedDataPoint
        {
            Initialize();
            this.TimeStamp = dtTimeStamp;
            this.OnPlot = bOnPlot;
            this.Qual = sQual;
            this.ValueString = sValue;
        }

        #endregion

        private void Initialize()  // Initialize
        {
            string sErr = "";

            try
            {
                // Defaults: plotted, quality "B", value -9999 and an empty string, so a string
                // point still reports TheValue as -9999.
                this.OnPlot = true;
                this.Qual = "B";
                this.TheValue = -9999f;
                this.ValueString = "";
                this.ValueDataType = TagDataType.DataType_Single;
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErr);
            }

            return;
        }
    } // class
} // namespace
