/*
 * Holds one tag's settings, its latest raw and conditioned reading, and a circular trend buffer of
 * past readings, and computes the tag's windowed average and steady-state deviation from that
 * buffer. SetParams copies the settings from a TagInSsd and sizes the buffer. The caller then
 * assigns ValQual before Value, because the Value setter checks the reading against the spec
 * limits using the quality already set. SetTrendQual or SetHistoricalTrendValueAndQuality writes
 * one buffer slot and flags a flat-lined signal. CalcAvg and CalcSSDev read the buffer backward
 * over a window from AppContentBase.GetWinLen, and CalcSSDev also updates shared scratch arrays,
 * counters, flags and tag lists on AppContentBase and per-section status on SecInSsd. Qualities 0,
 * 2 and 8 count as usable throughout, and -9999 marks a missing value.
 */
using System;
using System.Collections.Generic;
using AOLLocalization;

namespace WelraRel
{
    public class TagCVTB
    {
        /// <summary>Tag name to use (first data item of record)</summary>
        public string Name;

        /// <summary>Source of tag identification for tags (from VTB or other system)</summary>
        public string TID;

        /// <summary>Source of tag type for the tags.  0-normal 1-dummy</summary>
        public short TagType;

        /// <summary>Source data type of value.  0-real, 1-int, 2-bool</summary>
        public short ValueDataType;

        /// <summary>Description of tag</summary>
        public string Description;

        /// <summary>Output to IMD yes=-1, no=0,</summary>
        public bool OutputToIMD;

        /// <summary>What CIMIO to send the data to</summary>
        public string CIMIODevice;

        /// <summary>Time slice of steady state data</summary>
        public int SSTimeSpan;

        /// <summary>Point average</summary>
        public short AveragePeriod;

        /// <summary>True if the tag is to be trended</summary>
        public bool TrendOn;

        /// <summary>SS indicator 1=OS, 2=RS, 3=NC</summary>
        public short SSType;

        /// <summary>A steady state method indicator</summary>
        public short SSMethod;

        /// <summary>SS tolerance as a double</summary>
        public double SSTolDouble;

        /// <summary>Tolerance for trending in terms of window filter</summary>
        public double SSTrendTol;

        /// <summary>Tolerance for number of bad values allowed in the SSD window</summary>
        public double LightFilter;

        /// <summary>Tolerance for number of bad values allowed in the Avg window</summary>
        public double HeavyFilter;

        /// <summary>Frozen data is indicated by this value being 1</summary>
        public short BadFlagFrozenVal;

        /// <summary>Tag that steady state outputs to go to
        ///         1-0-* outpt
        ///         2-0-* report
        ///         3-0-* both</summary>
        public string SSOutTID;

        /// <summary>Outputs the average data goes to
        ///         *-0-* outpt
        ///         *-0-* report
        ///         *-0-* both</summary>
        public string AvgOutTID;

        /// <summary>
        /// Section key kept as a string. CalcSSDev and CalcAvg look it up in
        /// AppContentBase.m_dicIDSection only when it is non-empty and not "0", so "0" means no
        /// section. It must not be null when those methods run, since both read Section.Length
        /// first.
        /// </summary>
        public string Section;

        /// <summary>Spec lower limit</summary>
        public double LowerLimit;

        /// <summary>Spec upper limit</summary>
        public double UpperLimit;

        /// <summary>Clamp the value if the value is lower than the lower limit</summary>
        public short LowerLimitClampFlag;

        /// <summary>Clamp the value if the value is greater than the upper limit</summary>
        public short UpperLimitClampFlag;

        /// <summary>Action to take if the data is not good
        ///         0 = don't, 1=this point only, 2=Until mdl run, 3=Until override removed, 4=Until mdl and removed</summary>
        public short IfNotGood;

        /// <summary>"Overrides the command to the model with the name of the specified tag
        ///         0=no, 1=this point only, Until mdl run, 3=Until override removed, 4=Until mdl and removed</summary>
        public int OverrideTag;

        /// <summary>overrides the value read from VTB</summary>
        public double OverrideValue;

        /// <summary>overrides the value read from VTB</summary>
        public string OverrideValueString;

        /// <summary>Historian to get data from if data is bad (real-time)</summary>
        public string DataSource;

        /// <summary>"Boolean true indicates to use DataSource</summary>
        public bool UseDSForOnline;

        /// <summary>Boolean indicates whether this tag should be included for a DCA run</summary>
        public bool IncludeForDCRun;
        public bool OnPlot;
        /// <summary>
        /// Becomes true when Value or CharVal is assigned and returns to false only in Initialize,
        /// so it shows whether any reading has been stored since construction.
        /// </summary>
        public bool IsValueSet;

        // This is value after conditioning. It is always good.
        private float m_Value;

        // save value quality from the last good value until this point in time
        private short m_ValQualSave;

        /// <summary>
        /// CalcAvg sets this to the mean of the usable trend slots in the averaging window, or to
        /// -9999 with AvgQual 1 when too many slots are bad. InitAvg resets them to -9999 and 5.
        /// The window calculation in CalcAvg yields only 0, 1, 2 or 8, so a 5 left here shows that
        /// calculation has not run since the last reset.
        /// </summary>
        public float Average;
        public short AvgQual;
        /// <summary>
        /// Largest absolute gap between the light- and heavy-filtered series over the steady-state
        /// window, set by CalcSSDev, or by SsdMethod2 when SSMethod is not 0. With method 0,
        /// SSDQual turns "G" once at least one light-filtered point is present and stays "B"
        /// otherwise.
        /// </summary>
        public float SSDev;
        public string SSDQual;
        /// <summary>Indicates if the data reconciliation should run
        ///         0 = Run engineering SSD only
        ///         1 = Optimizer, but no reconciliation
        ///         2 = Rigorous RTO
        ///         3 = Simple RTO</summary>
        public float SsdIndicator;

        /// <summary>
        /// Copied from TagInSsd.TreatedAsDCSTag. Together with TagType 3, 5 and 6, or 4 inside the
        /// simulator, it enables the limit checking and clamping in the Value setter and in
        /// SetHistoricalTrendValueAndQuality.
        /// </summary>
        private bool m_TreatedAsDCSTag;
        /// <summary>
        /// Copied from the tag's section by CalcSSDev. When true, the tag still updates its own
        /// SSDev, indicator and section counters, but it leaves alone the global bad counts,
        /// steady-state flags, print fields and explanations on AppContentBase. Its TID is still
        /// added to the non-steady-state lists.
        /// </summary>
        public bool Excluded;
        public string VLinks;
        public bool Updated;

        /// <summary>
        /// Circular trend buffer of m_NumDataPoints slots, in which -9999 marks an empty or bad
        /// slot. SetParams allocates it only when the tag needs trending, a steady-state span or an
        /// average; otherwise it is null. m_arrTrendQual holds the quality code for the same slot
        /// index, and the two arrays are always allocated, dropped and indexed together.
        /// </summary>
        private float[] m_arrTrendVal = null;
        private short[] m_arrTrendQual = null;
        /// <summary>
        /// Bad-slot counts from the last CalcSSDev and CalcAvg windows. Each is compared with
        /// AppContentBase.m_SSMaxBadValues to decide whether the result is usable.
        /// </summary>
        private short m_NSSDBadTrendVals;
        private short m_NAvgBadTrendVals;
        /// <summary>
        /// Net change of the heavy-filtered series across the steady-state window, computed as the
        /// last usable heavy value minus the first, and 0 when none is usable. CalcSSDev compares
        /// its absolute value with SSTrendTol.
        /// </summary>
        private float m_Trend;
        /// <summary>
        /// Set to SSDev at the end of each method-0 pass of CalcSSDev, or by SsdMethod2 by
        /// reference. Read through MinTol.
        /// </summary>
        private double m_MinTol;
        public bool UsedByEng;
        public bool UsedBySSD;

        // This is the value that is read from the source. It might be bad.
        public float RawValue;
        /// <summary>
        /// Raw reading as supplied through SetRawDataInfo, reset to quality "B" and value 1e+35 by
        /// InitializeRawDataInfo. The conditioning code in this class never reads these back; they
        /// only go out through ToConditionedDataLine.
        /// </summary>
        public string RawQual;
        public string RawValueString;
        /// <summary>
        /// Starts as NotAvailable and is written out as its integer value in the Source column of
        /// ToConditionedDataLine.
        /// </summary>
        public ValueSourceEnum ValueSourceForModelRun;
        public OverrideSourceEnum OverrideSourceDuringConditionValuePass;
        public OverrideSourceEnum OverrideSourceDuringAveragePass;

        /// <summary>Rolling min</summary>
        public float RollingMin;
        /// <summary>Rolling max</summary>
        public float RollingMax;
        /// <summary>Rolling sigma</summary>
        public float RollingSigma;
        /// <summary>
        /// Number of trend slots written so far. Both trend writers cap it at m_NumDataPoints, so
        /// it stops growing once the circular buffer has wrapped. SetParams resets it when it
        /// allocates or drops the buffer, and InitializeRawDataInfo also resets it.
        /// </summary>
        public int m_TrendValueCount;
        public System.DateTime m_StartTime;
        public System.DateTime m_EndTime;
        public int m_AdditionalPointsNeeded;
        
        /// <summary>
        /// The settings fields stay at their defaults until SetParams is called, and the trend
        /// buffer is not allocated here.
        /// </summary>
        public TagCVTB ()
        {
            Initialize ();
        }

        /// <summary>
        /// Resets the raw reading to bad and the trend count to 0. It also clears DataSource,
        /// UseDSForOnline and IncludeForDCRun, so calling it after SetParams makes ReadyToBackup
        /// false until those fields are set again. The try/catch turns any failure into a new
        /// exception carrying the message, stack trace and routine name, the pattern every throwing
        /// method in this class uses.
        /// </summary>
        public void InitializeRawDataInfo()
        {
            string errorMsg = "";

            try
            {
                RawQual = "B";
                RawValue = 1e+35f;
                RawValueString = "";
                DataSource = "";
                UseDSForOnline = false;
                IncludeForDCRun = false;
                m_TrendValueCount = 0;
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
        }

        /// <summary>
        /// Stores the raw triple as given, without checks. Conditioning happens only when the
        /// caller assigns ValQual and Value.
        /// </summary>
        public void SetRawDataInfo(float fValue, string sValue, string sQual)
        {
            string errorMsg = "";

            try
            {
                RawQual = sQual;
                RawValue = fValue;
                RawValueString = sValue;
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
        }

        /// <summary>
        /// Puts the conditioned value into the bad/missing state, quality 1 and value -9999, and
        /// saves that quality, so a Value assigned before ValQual keeps quality 1. Average and SSD
        /// results are reset through InitAvg and InitSSD. The trend buffer is left null for
        /// SetParams to allocate.
        /// </summary>
        private void Initialize()
        {
            string sErrorMsg = "";

            try
            {
                UsedByEng = true;
                UsedBySSD = true;
                
                m_ValQual = 1;
                m_ValQualSave = m_ValQual;
                m_Value = -9999f;
                IsValueSet = false;

                InitAvg();
                InitSSD();
                
                m_arrTrendVal = null;
                m_arrTrendQual = null;
                OnPlot = false;

                ValueSourceForModelRun = ValueSourceEnum.NotAvailable;
            }
            catch (System.Exception e)
            {
                sErrorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sErrorMsg);
            }
        }

        /// <summary>
        /// Marks the average as not computed. SetParams calls it when ShouldHaveAverage is false,
        /// so an average from earlier settings is not reported.
        /// </summary>
        public void InitAvg()
        {
            string sErrorMsg = "";

            try
            {
                AvgQual = 5;
                Average = -9999f;
            }
            catch (System.Exception e)
            {
                sErrorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sErrorMsg);
            }
        }

        /// <summary>
        /// Resets the steady-state result to deviation -9999, quality "B" and indicator 6.
        /// CalcSSDev also leaves indicator 6 when it produces no usable result.
        /// </summary>
        public void InitSSD()
        {
            string sErrorMsg = "";

            try
            {
                SSDQual = "B";
                SSDev = -9999f;
                SsdIndicator = 6;
            }
            catch (System.Exception e)
            {
                sErrorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg = sErrorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sErrorMsg);
            }
        }

        /// <summary>
        /// Copies the settings from a TagInSsd. TID, SSOutTID, Section and AvgOutTID become strings
        /// through ToString, and AveragePeriod is narrowed to short. Outside the simulator it then
        /// clears results the tag no longer needs and sizes the trend buffer.
        /// </summary>
        public void SetParams(TagInSsd xTag)
        {
            string errorMsg = "";

            try
            {
                Name = xTag.Name;
                Description = xTag.Description;
                TID = xTag.TID.ToString();
                TagType = xTag.TagType;
                ValueDataType = xTag.ValueDataType;
                OutputToIMD = xTag.OutputToIMD;
                CIMIODevice = xTag.CIMIODevice;
                SSTimeSpan = xTag.SSTimeSpan;
                AveragePeriod = (short)xTag.AveragePeriod;
                TrendOn = xTag.TrendOn;
                BadFlagFrozenVal = xTag.BadFlagFrozenVal;
                SSType = xTag.SSType;
                SSMethod = xTag.SSMethod;
                SSTolDouble = xTag.SSTol;
                SSTrendTol = xTag.SSTrendTol;

                LightFilter = xTag.LightFilter;
                HeavyFilter = xTag.HeavyFilter;

                SSOutTID = xTag.SSOutTID.ToString();
                Section = xTag.Section.ToString();
                AvgOutTID = xTag.AvgOutTID.ToString();
                LowerLimit = xTag.LowLimit;
                UpperLimit = xTag.UpperLimit;
                LowerLimitClampFlag = xTag.LLimitClampFlag;
                UpperLimitClampFlag = xTag.ULimitClampFlag;
                m_TreatedAsDCSTag = xTag.TreatedAsDCSTag;
                IfNotGood = xTag.IfNotGood;
                OverrideTag = xTag.OverrideTag;
                OverrideValue = xTag.OverrideValue;
                OverrideValueString = xTag.OverrideValueString;
                DataSource = xTag.DataSource;
                UseDSForOnline = xTag.UseDSForOnline;

                // The checks below read SSTimeSpan, and through ShouldHaveAverage also
                // AveragePeriod and ValueDataType, so they must stay after the copies above. In
                // the simulator the buffer is neither allocated nor dropped here.
                if (!AppContentBase.IsInSimulator)
                { //In Simulator, DCSDataMatrix does not exist yet.
                    if (SSTimeSpan <= 0 )
                    {
                        InitSSD();
                    }
                    if (!ShouldHaveAverage)
                    {
                        InitAvg();
                    }
                    // A buffer is needed when any user of it exists: a positive steady-state span,
                    // trending, or an average. An existing buffer is kept with its contents, so
                    // calling SetParams again does not reset history. A new buffer starts with
                    // every slot at -9999 and quality 1.
                    if (SSTimeSpan > 0 || TrendOn || ShouldHaveAverage)
                    {
                        if (m_arrTrendVal == null)
                        {
                            m_TrendValueCount = 0;

                            // Buffer length is taken from AppContentBase.m_NumDataPoints at
                            // allocation. Every wrap-around and scan in this class uses the same
                            // global, so the two must agree.
                            m_arrTrendVal = new float[AppContentBase.m_NumDataPoints];
                            m_arrTrendQual = new short[AppContentBase.m_NumDataPoints];
                            for (int i = 0; i < m_arrTrendVal.Length; i++)
                            {
                                m_arrTrendVal[i] = -9999f;
                                m_arrTrendQual[i] = 1; //bad/missing
                            }
                        }
                    }
                    else
                    {
                        // With no user left, both arrays are dropped, so IsTrended and
                        // CanBeTrended report the tag as untrended and the trend writers cannot be
                        // used.
                        m_TrendValueCount = 0;
                        if (m_arrTrendVal != null)
                        {
                            m_arrTrendVal = null;
                            m_arrTrendQual = null;
                        }
                    }
                } //if (!IsInSimulator)
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
        }

        /// <summary>
        /// Reads a slot directly with no checks. A null buffer throws NullReferenceException, and
        /// an index outside 0 to m_NumDataPoints-1 throws IndexOutOfRangeException; GetTrendQual
        /// behaves the same.
        /// </summary>
        public float GetTrendVal(int iIndex)
        {
            return m_arrTrendVal[iIndex];
        }


        public short GetTrendQual (int iIndex)
        {
            return m_arrTrendQual[iIndex];
        }

        public Int16 NSSDBadTrendVals
        {
            get { return m_NSSDBadTrendVals; }
            set { m_NSSDBadTrendVals = value; }
        }

        public float Trend
        {
            get { return m_Trend; }
            set { m_Trend = value; }
        }

        public double MinTol
        {
            get { return m_MinTol; }
            set { m_MinTol = value; }
        }

        public Int16 NAvgBadTrendVals
        {
            get
            {
                return m_NAvgBadTrendVals;
            }
            set
            {
                m_NAvgBadTrendVals = value;
            }
        }

        /// <summary>
        /// Setting Value conditions the reading against the current ValQual. For usable quality in
        /// the limit-checked group, a value below LowerLimit is replaced by the limit with quality
        /// 2 when LowerLimitClampFlag is non-zero, or kept with quality 3 otherwise; UpperLimit
        /// works the same way. Example: limits 0 to 100 with clamping on, ValQual 0 and Value = 120
        /// gives m_Value 100 and ValQual 2. With clamping off, the same input gives m_Value 120 and
        /// ValQual 3.
        /// </summary>
        public float Value
        {
            get { return m_Value; }
            set
            {
                var errorMsg = "";
                var bClamped = false;
                try
                {
                    if (m_TreatedAsDCSTag || TagType == 5 ||
                        TagType == 6 || TagType == 3 ||
                        (TagType == 4 && AppContentBase.IsInSimulator))
                    {
                        // In the limit-checked group, quality 1 stores the value untouched and
                        // skips the limit checks. The final block also leaves it alone, because it
                        // acts only on quality other than 1.
                        if (m_ValQual == 1)
                        {
                            m_Value = value;
                        }
                        else if (!NumericalUtils.EqualsToRMiss(value))
                        {
                            // Values matching NumericalUtils.EqualsToRMiss skip the limit checks
                            // here and are handled by the final block.
                            if (value < LowerLimit)
                            {
                                if (LowerLimitClampFlag != 0)
                                {
                                    // Here we clamp the value.  We put the
                                    // clamped value into m_Value but do NOT change SSDualite
                                    // because we want that tag to go into the FLAT category
                                    // m_Value is what is used in steady state.
                                    m_Value = (float)LowerLimit;
                                    // bClamped stops the final block from overwriting the clamped
                                    // value with the raw one. The clamped quality is also saved,
                                    // so SetTrendQual can restore it later.
                                    bClamped = true;
                                    if (m_ValQual != 1)
                                    {
                                        m_ValQual = 2;
                                        m_ValQualSave = m_ValQual;
                                    }
                                }
                                else if (m_ValQual != 1)
                                {
                                    m_ValQual = 3;
                                    m_ValQualSave = m_ValQual;
                                }
                            }
                            else if (value > UpperLimit)
                            {
                                if (UpperLimitClampFlag != 0)
                                {
                                    // Here we clamp the value.  We put the
                                    // clamped value into m_Value but do NOT change SSDualite
                                    // because we want that tag to go into the FLAT category
                                    // m_Value is what is used in steady state.
                                    m_Value = (float)UpperLimit;
                                    bClamped = true;
                                    if (m_ValQual != 1)
                                    {
                                        m_ValQual = 2;
                                        m_ValQualSave = m_ValQual;
                                    }
                                }
                                else if (m_ValQual != 1)
                                {
                                    m_ValQual = 3;
                                    m_ValQualSave = m_ValQual;
                                }
                            }
                        }

                    }

                    // Runs for every tag type. With a quality other than 1, a value matching
                    // EqualsToRMiss becomes -9999 with quality 1, and any other unclamped value is
                    // stored as given. For tags outside the limit-checked group, a value assigned
                    // while ValQual is 1 leaves m_Value unchanged. The switch to quality 1 here
                    // does not update m_ValQualSave.
                    if (!bClamped)
                    {
                        if (m_ValQual != 1)
                        {
                            if (NumericalUtils.EqualsToRMiss(value))
                            {
                                m_Value = -9999f;
                                m_ValQual = 1;
                            }
                            else
                            {
                                m_Value = value;
                            }
                        }
                    }

                    IsValueSet = true;
                }
                catch (System.Exception e)
                {
                    errorMsg = e.Message + "\r\n" + e.StackTrace;
                }

                if (errorMsg.Length > 0)
                {
                    errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(errorMsg);
                }
            }
        }

        private string m_CharVal;
        /// <summary>
        /// String form of the conditioned reading, written to the ConditionedValueString column.
        /// Assigning it sets IsValueSet just as Value does.
        /// </summary>
        public string CharVal
        {
            get { return m_CharVal; }
            set
            {
                m_CharVal = value; IsValueSet = true;
            }
        }

        private short m_ValQual;
        /// <summary>
        /// Assigning the quality also records it in m_ValQualSave, which SetTrendQual restores when
        /// a frozen flag (4) is present while CIMIO is disabled. Internal changes to m_ValQual,
        /// such as the frozen flag or the missing-value case in the Value setter, bypass this and
        /// leave the saved copy as it was.
        /// </summary>
        public short ValQual
        {
            get { return m_ValQual; }
            set { m_ValQual = value; m_ValQualSave = m_ValQual; }
        }

        /// <summary>
        /// Sets the quality of the value in the trend array
        /// </summary>
        /// <param name="iIndex">Index of Trend Array</param>
        public void SetTrendQual(int iIndex)
        {
            // The caller picks slot iIndex, and the buffer must already be allocated. User-data
            // tags (ValueDataType 4) are skipped entirely, so neither the slot nor
            // m_TrendValueCount changes for them. errorInt records the last step reached, and the
            // error message reports it along with both indices, the identical-value count and the
            // tag name.
            string errorMsg = "";
            int iCurrDataPointIndex = 0;
            int NIdenticalValuesInDataWindow = 0;
            short j;
            int errorInt = 0;
            try
            {
                errorInt = 10;

                //USER DATA TAGS ARE HANDLED BY VALUE CONDITIONING PATH SO WE WILL NEVER GET TO DO THIS.
                if (ValueDataType != 4)
                    {
                        // Usable qualities 0, 2 and 8 store m_Value. The flat-line check then
                        // walks back m_SSFlatLineCount slots, wrapping from 0 to
                        // m_NumDataPoints-1, and counts slots exactly equal to the new value.
                        // Example: with 10 slots and a flat count of 3, iIndex 1 compares slots 0,
                        // 9 and 8. If all three match, m_ValQual becomes 4; that quality goes into
                        // the quality slot below while the value stays in the value slot.
                        if (m_ValQual == 0 || m_ValQual == 2 || m_ValQual == 8)
                        {
                            errorInt = 20;
                            m_arrTrendVal[iIndex] = m_Value;
                            errorInt = 30;
                            if (BadFlagFrozenVal == 1 && AppContentBase.m_DisableCimio == 0)
                            {
                                iCurrDataPointIndex = iIndex;
                                NIdenticalValuesInDataWindow = 0;
                                for (j = 1; j <= AppContentBase.m_SSFlatLineCount; j++)
                                {
                                    iCurrDataPointIndex--;
                                    if (iCurrDataPointIndex < 0)
                                    {
                                        iCurrDataPointIndex = AppContentBase.m_NumDataPoints - 1;
                                    }
                                    errorInt = 40;
                                    if (m_Value == m_arrTrendVal[iCurrDataPointIndex])
                                    {
                                        NIdenticalValuesInDataWindow++;
                                    }
                                    errorInt = 50;
                                }
                                if (NIdenticalValuesInDataWindow >= AppContentBase.m_SSFlatLineCount)
                                {
                                    m_ValQual = 4;
                                }
                            }
                        }
                        else if (m_ValQual == 4 && AppContentBase.m_DisableCimio != 0)
                        {
                            // Don't set trend when the data came in frozen    
                            // while CIMIO is turned off
                            m_ValQual = m_ValQualSave;
                        }
                        else
                        {
                            // Any other quality, meaning 1, 3, or 4 while CIMIO is enabled, marks
                            // the slot value as missing. In the branch just above, quality 4 with
                            // CIMIO disabled is swapped back to the last saved quality, and the
                            // slot value is left as it was.
                            errorInt = 60;
                            m_arrTrendVal[iIndex] = -9999f;
                            errorInt = 70;
                        }

                        errorInt = 80;
                        // The quality slot is written on every path, including the restored
                        // quality from the CIMIO-disabled branch, and it also carries the 4 set by
                        // the flat-line check.
                        m_arrTrendQual[iIndex] = m_ValQual;

                        errorInt = 90;
                        m_TrendValueCount++;

                        // The count saturates at the buffer size, so it counts filled slots rather
                        // than total writes.
                        if (m_TrendValueCount > AppContentBase.m_NumDataPoints)
                        {
                            m_TrendValueCount = AppContentBase.m_NumDataPoints;
                        }
                    }
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                errorMsg = errorMsg + "\r\nEI=" + errorInt.ToString() + ".  Index=" + iIndex.ToString() +
                    ".  Index2=" +
                    iCurrDataPointIndex.ToString() + ".  nIdenticalValueCount=" + NIdenticalValuesInDataWindow.ToString() +
                    ".  Tag name: " + Name;
                throw new System.Exception(errorMsg);
            }
        }


        /// <summary>
        /// Conditions a historical reading and writes it straight into slot iIndex, leaving m_Value
        /// and m_ValQual untouched. The clamping and limit rules match the Value setter but act on
        /// the passed value and quality. Errors come back as a message string, empty on success,
        /// rather than being thrown. An error from CheckForFrozenValues jumps to LError so the
        /// routine name is appended.
        /// </summary>
        public string SetHistoricalTrendValueAndQuality(int iIndex, float fValueIn, short iQualIn)
        {
            string errorMsg = "";
            bool bClamped = false;

            try
            {
                //USER DATA TAGS ARE HANDLED BY VALUE CONDITIONING PATH SO WE WILL NEVER GET TO DO THIS.  
                //User Auxiliary process does Filtering Algorithm to Historical Values.  
                
                if (ValueDataType != 4)
                {
                    // Working copies: the branches below may replace the value with a limit or
                    // -9999 and the quality with 1, 2 or 3 before anything is stored.
                    float fValueToSet = fValueIn;
                    short iQualityToSet = iQualIn;

                    if (m_TreatedAsDCSTag || TagType == 5 || TagType == 6 || TagType == 3 || (TagType == 4 && AppContentBase.IsInSimulator))
                    {
                        if (iQualIn == 1)
                        {
                            fValueToSet = fValueIn;
                        }
                        else if (NumericalUtils.EqualsToRMiss(fValueIn))
                        {
                            fValueToSet = m_arrTrendVal[iIndex];
                        }
                        else if (fValueIn < LowerLimit)
                        {
                            if (LowerLimitClampFlag != 0)
                            {
                                // Here we clamp the value.  We put the
                                // clamped value into m_Value but do NOT change SSDualite
                                // because we want that tag to go into the FLAT category
                                // m_Value is what is used in steady state.
                                fValueToSet = (float)LowerLimit;
                                bClamped = true;
                                if (iQualityToSet != 1)
                                {
                                    iQualityToSet = 2;
                                }
                            }
                            else if (iQualIn != 1)
                            {
                                iQualityToSet = 3;
                            }
                        }
                        else if (fValueIn > UpperLimit)
                        {
                            if (UpperLimitClampFlag != 0)
                            {
                                // Here we clamp the value.  We put the
                                // clamped value into m_Value but do NOT change SSDualite
                                // because we want that tag to go into the FLAT category
                                // m_Value is what is used in steady state.
                                fValueToSet = (float)UpperLimit;
                                bClamped = true;
                                if (iQualIn != 1)
                                {
                                    iQualityToSet = 2;
                                }
                            }
                            else if (iQualIn != 1)
                            {
                                iQualityToSet = 3;
                            }
                        }
                    }

                    // As in the Value setter, for input quality other than 1, a missing marker
                    // becomes -9999 with quality 1, and any other unclamped value passes through.
                    // Example: with limits 0 to 100 and upper clamping on, input 130 with quality
                    // 0 stores 100 with quality 2. Input 50 with quality 8 stores 50 with quality
                    // 8.
                    if (!bClamped)
                    {
                        if (iQualIn != 1)
                        {
                            if (NumericalUtils.EqualsToRMiss(fValueIn))
                            {
                                fValueToSet = -9999f;
                                iQualityToSet = 1;
                            }
                            else
                            {
                                fValueToSet = fValueIn;
                            }
                        }
                    }


                    // Only usable qualities keep their value and run the flat-line check, which
                    // may raise the slot quality to 4. Any other quality stores -9999, so CalcAvg
                    // and CanBeTrended see the slot as empty.
                    if (iQualityToSet == 0 || iQualityToSet == 2 || iQualityToSet == 8)
                    {
                        m_arrTrendVal[iIndex] = fValueToSet;
                        m_arrTrendQual[iIndex] = iQualityToSet;

                        errorMsg = CheckForFrozenValues(iIndex);
                        if (errorMsg != "")
                        {
                            goto LError;
                        }
                    }
                    else
                    {
                        //set the quality and always a bad value
                        m_arrTrendQual[iIndex] = iQualityToSet;
                        m_arrTrendVal[iIndex] = -9999f;
                    }

                    m_TrendValueCount++;

                    if (m_TrendValueCount > AppContentBase.m_NumDataPoints)
                    {
                        m_TrendValueCount = AppContentBase.m_NumDataPoints;
                    }
                }

            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }
            LError:;

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return errorMsg;
        }

        /// <summary>
        /// Flags slot iIndex with quality 4 when it equals each of the previous m_SSFlatLineCount
        /// slots, walking backward with wrap-around as SetTrendQual does, and changes only the
        /// quality array. It does nothing for user-data tags, when BadFlagFrozenVal is not 1, or
        /// when CIMIO is disabled. Comparison is exact float equality, so a reading that differs in
        /// its last bit breaks the run.
        /// </summary>
        public string CheckForFrozenValues(int iIndex)
        {
            string errorMsg = "";
            int iCurrDataPointIndex = iIndex;
            short NIdenticalValuesInDataWindow = 0;

            try
            {
                //Historical Data is filled by Aux/IMRT and is already conditioinned
                if (ValueDataType != 4)
                {
                    if (BadFlagFrozenVal == 1 && AppContentBase.m_DisableCimio == 0)
                    {
                        for (short j = 1; j <= AppContentBase.m_SSFlatLineCount; j++)
                        {
                            iCurrDataPointIndex--;
                            if (iCurrDataPointIndex < 0)
                            {
                                iCurrDataPointIndex = AppContentBase.m_NumDataPoints - 1;
                            }

                            if (m_arrTrendVal[iIndex] == m_arrTrendVal[iCurrDataPointIndex])
                            {
                                NIdenticalValuesInDataWindow++;
                            }
                        }

                        if (NIdenticalValuesInDataWindow >= AppContentBase.m_SSFlatLineCount)
                        {
                            m_arrTrendQual[iIndex] = 4;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return errorMsg;
        }


        /// <summary>calculate the steady state or shutdown of a tag</summary>
        public void CalcSSDev()
        {
            // Runs the steady-state test for this tag over the window GetWinLen(SSTimeSpan) and
            // records the outcome both on the tag and on shared AppContentBase state. The filter
            // output arrays m_arrHeavy and m_arrLight are shared scratch space refilled on each
            // call, so tags are processed one at a time. Errors are thrown, including explanation
            // failures that reach LError.
            string errorMsg = "";
            int nLightWindowSize;
            int iEndTrendID = -1;
            int iStartTrendID = -1;

            try
            {
                // When m_SameAvgPeriodAndNoSSD is set, the scratch arrays are not reset and the
                // SSD calculation further down is skipped. Only the indicator reset, the section
                // lookup and the point count run, and SSDev and SSDQual keep their previous
                // values.
                if (!AppContentBase.m_SameAvgPeriodAndNoSSD)  //The filtered data is only used for SSD calculation.    
                {
                    for (int i = 0; i < AppContentBase.m_NumDataPoints; i++)
                    {
                        AppContentBase.m_arrHeavy[i] = -9999f;
                        AppContentBase.m_arrLight[i] = -9999f;
                    }
                }

                // SsdIndicator ends as 1 when every method-0 test passes, 3 when only the
                // deviation exceeds SSTolDouble, 4 when the trend exceeds SSTrendTol but the
                // deviation does not, and 5 when both do. It stays 6 when too many slots are bad
                // and neither tolerance fails.
                SsdIndicator = 6f;
                nLightWindowSize = AppContentBase.GetWinLen(SSTimeSpan);
                Excluded = false;

                // An empty key or "0" means no section. A key missing from m_dicIDSection also
                // leaves xSection null; Excluded then stays false and all per-section updates are
                // skipped. A found section counts this point even when it is excluded.
                SecInSsd xSection = null;
                if (Section.Length > 0 && Section != "0")
                {
                    if (AppContentBase.m_dicIDSection.ContainsKey(Section))
                    {
                        xSection = (SecInSsd)AppContentBase.m_dicIDSection[Section];
                        Excluded = xSection.Excluded;
                    }
                }
                if (xSection != null)
                    xSection.IncrNumSsdPoints();

                if (!AppContentBase.m_SameAvgPeriodAndNoSSD)
                {
                    // Method 0 filters the trend buffer twice, with HeavyFilter and LightFilter,
                    // into the shared heavy and light arrays. SSDev is then the largest
                    // light-minus-heavy gap over the first nLightWindowSize entries, and missing
                    // light entries count as bad. Example: light 1.0, -9999, 1.2 against heavy
                    // 1.1, any, 1.0 gives gaps 0.1 and 0.2, so SSDev is 0.2 with quality "G" and
                    // one bad slot.
                    if (SSMethod == 0)
                    {
                        AppContentBase.SsdFilter(ref m_arrTrendVal, ref m_arrTrendQual, ref HeavyFilter, ref AppContentBase.m_arrHeavy, nLightWindowSize);
                        AppContentBase.SsdFilter(ref m_arrTrendVal, ref m_arrTrendQual, ref LightFilter, ref AppContentBase.m_arrLight, nLightWindowSize);
                        m_NSSDBadTrendVals = 0;
                        SSDev = 0f; //Start off at no deviation.
                        SSDQual = "B";

                        int iCount;
                        float fDev;
                        for (iCount = 0; iCount < nLightWindowSize; iCount++)
                        {
                            if (AppContentBase.m_arrLight[iCount] > -9999f)
                            {
                                fDev = Math.Abs(AppContentBase.m_arrLight[iCount] - AppContentBase.m_arrHeavy[iCount]);
                                // Using >= rather than > lets the first usable point set the
                                // quality to "G" even when its gap is zero.
                                if (fDev >= SSDev)
                                {
                                    SSDev = fDev;
                                    SSDQual = "G";
                                }
                            }
                            else
                            {
                                m_NSSDBadTrendVals++;
                            }
                        } //for each Light DP

                        // Generate some bad flags for Excel bad value display
                        if (m_NSSDBadTrendVals > AppContentBase.m_SSMaxBadValues)
                        {
                            // With too many bad slots, SSType 1 counts against m_NBadOpt, 2
                            // against m_NBadRpt, 3 against neither, and any other type against
                            // both. Excluded tags skip the global counts and explanation but still
                            // count in their section. A non-empty result from AddExplanation
                            // aborts through LError and is thrown with the routine name.
                            SsdIndicator = 6f;
                            if (SSType == 1)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_NBadOpt++;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, m_NSSDBadTrendVals);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                    xSection.IncrBadOpt();
                            }
                            else if (SSType == 2)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_NBadRpt++;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, m_NSSDBadTrendVals);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                    xSection.IncrBadRpt();
                            }
                            else if (SSType != 3)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_NBadOpt++; //For MVC permenance, The effect bad flags will be combined within m_NBadOptand m_NBadRpt
                                    AppContentBase.m_NBadRpt++;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, m_NSSDBadTrendVals);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                {
                                    xSection.IncrBadOpt();
                                    xSection.IncrBadRpt();
                                }
                            }
                        } //if (m_NSSDBadTrendVals > SSMaxBadValues

                        // Running maximum of SSDev over the tags processed; this method only ever
                        // raises it.
                        if (AppContentBase.m_MaximumDeviation < SSDev)
                        {
                            AppContentBase.m_MaximumDeviation = SSDev;
                        }

                        //Now look at to see if heavy deviation exceeds tolerance
                        if (SSDev > SSTolDouble)
                        {
                            // When the deviation is over tolerance, the SSType mapping is the same
                            // as for bad slots: m_SteadyState, m_RampSS or both are cleared, and
                            // the matching H* print fields and section statuses are marked. The
                            // TID goes into m_lstHNonSSTagTID for every SSType, including 3 and
                            // excluded tags, and the section's deviation count rises.
                            SsdIndicator = 3f;
                            if (SSType == 1)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_SteadyState = 0;
                                    AppContentBase.m_HO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.AddExplanation(SSType, Name, SSDev, SSTolDouble);
                                }
                                if (xSection != null)
                                {
                                    xSection.rOptSS = 0;
                                    xSection.HODevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                            else if (SSType == 2)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_RampSS = 0;
                                    AppContentBase.m_HR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.AddExplanation(SSType, Name, SSDev, SSTolDouble);
                                }
                                if (xSection != null)
                                {
                                    xSection.rRampSS = 0;
                                    xSection.HRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                                //This is not the only list of TID's that don't meet optimization steady state.
                                //Whenever TIDs are added to the list m_lstHNonSSTagTID, conditioning of the tag is remove 
                                //from steady state optimization.
                            else if (SSType != 3)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_HO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.m_HR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.m_SteadyState = 0;
                                    AppContentBase.m_RampSS = 0;
                                    AppContentBase.AddExplanation(SSType, Name, SSDev, SSTolDouble);
                                }
                                if (xSection != null)
                                {
                                    xSection.rOptSS = 0;
                                    xSection.rRampSS = 0;
                                    xSection.HODevStatus = AOLLocalization.Properties.Resources.NotOK;
                                    xSection.HRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                            string stid;
                            stid = TID.ToString();
                            AppContentBase.m_lstHNonSSTagTID.Add(stid);
                            // We add the record as a tag that does not meet HISS.
                            if (xSection != null)
                                xSection.IncrNumHDev();
                        }  //If (SSDev > SSTolDouble)


                        m_MinTol = SSDev; //Set the m_MinTol for ydim determination

                        //Calculate SSTrend(here it is supposed as slope)
                        for (iCount = 0; iCount < nLightWindowSize; iCount++)
                        {
                            // Finds the first and last usable heavy-filtered entries in the
                            // window, and m_Trend is their difference. Example: heavy values
                            // -9999, 2.0, 2.3, 2.5, -9999 give start 1, end 3 and a trend of 0.5.
                            // A single usable entry gives 0, and with none both indices stay -1
                            // and the trend is 0.
                            if (AppContentBase.m_arrHeavy[iCount] > -9999f)
                            {
                                iStartTrendID = iCount;
                                break;
                            }
                        }
                        for (iCount = (nLightWindowSize - 1); iCount >= 0; iCount--)
                        {
                            if (AppContentBase.m_arrHeavy[iCount] > -9999f)
                            {
                                iEndTrendID = iCount;
                                break;
                            }
                        }
                        if (iEndTrendID < 0 || iStartTrendID < 0)
                        {
                            m_Trend = 0;
                        }
                        else
                        {
                            m_Trend = AppContentBase.m_arrHeavy[iEndTrendID] - AppContentBase.m_arrHeavy[iStartTrendID];
                        }

                        float fTrendDev;
                        fTrendDev = Math.Abs(m_Trend);
                        if (AppContentBase.m_MaximumVariation < fTrendDev)
                        {
                            AppContentBase.m_MaximumVariation = fTrendDev;
                        }

                        // A trend over tolerance upgrades indicator 3 to 5 and sets 4 in every
                        // other case, including when the indicator is still 6 from too many bad
                        // slots. The SSType mapping and section handling follow the deviation test
                        // but use the R* print fields and m_lstTNonSSTagTID.
                        if (fTrendDev > SSTrendTol)
                        {
                            if (SsdIndicator == 3f)
                            {
                                SsdIndicator = 5f;
                            }
                            else
                            {
                                SsdIndicator = 4f;
                            }
                            if (SSType == 1)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_SteadyState = 0;
                                    AppContentBase.m_RO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    errorMsg = AppContentBase.AddExplanation(SSType, fTrendDev, SSTrendTol, Name);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                {
                                    xSection.rOptSS = 0;
                                    xSection.RODevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                            else if (SSType == 2)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_RampSS = 0;
                                    AppContentBase.m_RR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    errorMsg = AppContentBase.AddExplanation(SSType, fTrendDev, SSTrendTol, Name);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                {
                                    xSection.rRampSS = 0;
                                    xSection.RRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                                //This is not the only list of TID's that don't meet optimization steady state.
                                //Whenever TIDs are added to the list m_lstHNonSSTagTID, conditioning of the tag is remove 
                                //from steady state optimization.
                            else if (SSType != 3)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_RO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.m_RR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.m_SteadyState = 0;
                                    AppContentBase.m_RampSS = 0;
                                    errorMsg = AppContentBase.AddExplanation(SSType, fTrendDev, SSTrendTol, Name);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                {
                                    xSection.rOptSS = 0;
                                    xSection.RODevStatus = AOLLocalization.Properties.Resources.NotOK;
                                    xSection.rRampSS = 0;
                                    xSection.RRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }

                            string stid;
                            stid = TID.ToString();
                            AppContentBase.m_lstTNonSSTagTID.Add(stid);
                            // We add the record as a tag that does not meet TISS.
                            if (xSection != null)
                                xSection.IncrNumTDev();
                        }

                        // Indicator 1 is set only if no earlier test moved it from 6 and the
                        // bad-slot count is within the limit.
                        if (m_NSSDBadTrendVals <= AppContentBase.m_SSMaxBadValues)
                        {
                            if (SsdIndicator == 6f) //if not overridden, do this
                            {
                                SsdIndicator = 1f;
                            }
                        }
                    } //(SSMethod == 0 )
                    else
                    {
                        // Any other SSMethod hands the buffer to SsdMethod2, which updates SSDev,
                        // m_MinTol, SSDQual, the bad count and the indicator by reference. Here
                        // any positive SSDev counts as a failure: the S* print fields and section
                        // statuses are marked and the TID is added to m_lstSNonSSTagTID. This
                        // branch does not change m_SteadyState or m_RampSS itself.
                        AppContentBase.SsdMethod2(Name, ref xSection, Excluded, ref m_arrTrendVal, ref m_arrTrendQual,
                            SSType, ref SSDev, ref SSTolDouble, ref m_MinTol, ref SSDQual, nLightWindowSize,
                            ref m_NSSDBadTrendVals, ref SsdIndicator);

                        if (SSDev > 0)
                        {
                            if (SSType == 1)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_SO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, SSDev);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                    xSection.SODevStatus = AOLLocalization.Properties.Resources.NotOK;
                            }
                            else if (SSType == 2)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_SR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, SSDev);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                    xSection.SRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                            }
                                //This is not the only list of TID's that don't meet optimization steady state.
                                //Whenever TIDs are added to the list m_lstHNonSSTagTID, conditioning of the tag is remove 
                                //from steady state optimization.
                            else if (SSType != 3)
                            {
                                if (!Excluded)
                                {
                                    AppContentBase.m_SO_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    AppContentBase.m_SR_Prt = AOLLocalization.Properties.Resources.NOTOK2;
                                    errorMsg = AppContentBase.AddExplanation(SSType, Name, SSDev);
                                    if (errorMsg != "")
                                    {
                                        goto LError;
                                    }
                                }
                                if (xSection != null)
                                {
                                    xSection.SODevStatus = AOLLocalization.Properties.Resources.NotOK;
                                    xSection.SRDevStatus = AOLLocalization.Properties.Resources.NotOK;
                                }
                            }
                            string stid;
                            stid = TID.ToString();
                            AppContentBase.m_lstSNonSSTagTID.Add(stid);
                            // We add the record as a tag that does not meet SISS.
                            if (xSection != null)
                                xSection.IncrNumSDev();
                        } //if (SSDev > 0 )
                    } //If (SSMethod == 0 ) Else
                }

            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }
            LError:;

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
        }


        /// <summary>Calculate the average of a tag</summary>
        public void CalcAvg()
        {
            // Averages the usable trend slots over the window GetWinLen(AveragePeriod) and derives
            // the rolling minimum, maximum and population standard deviation of those slots. The
            // rolling values start at 1e+35 and keep it whenever no statistics are computed: for
            // user-data tags, when m_SameAvgPeriodAndNoSSD is set, or when too many slots are bad.
            string errorMsg = "";
            try
            {
                RollingMin = 1e+35f;
                RollingMax = 1e+35f;
                RollingSigma = 1e+35f;

                if (ValueDataType != 4)
                {
                    int nLightWindowSize;
                    nLightWindowSize = AppContentBase.GetWinLen(AveragePeriod);

                    // Section lookup as in CalcSSDev, but Excluded is not consulted here. A found
                    // section counts an average point on every call that gets this far.
                    SecInSsd xSection = null;
                    if (Section.Length > 0 && Section != "0")
                    {
                        if (AppContentBase.m_dicIDSection.ContainsKey(Section))
                        {
                            xSection = (SecInSsd)AppContentBase.m_dicIDSection[Section];
                        }
                    }
                    if (xSection != null)
                        xSection.IncrNumAvgPoints();

                    // In this mode the conditioned value and quality are copied as the average
                    // instead of summing the buffer. With AveragePeriod 0 or less nothing is set,
                    // leaving whatever InitAvg or an earlier call left.
                    if (AppContentBase.m_SameAvgPeriodAndNoSSD)
                    { //TID SSWindow == AveragePeriod then use the rass filtered value
                        if (AveragePeriod > 0)
                        {
                            AvgQual = ValQual;
                            Average = Value;
                        }
                    }
                    else
                    {
                        
                        // The index is decremented before each read with wrap-around, so the first
                        // slot read is m_CurrentTrendID and the loop walks backward
                        // nLightWindowSize slots. Example: with 10 slots, m_CurrentTrendID 1 and a
                        // window of 4, the loop reads slots 1, 0, 9 and 8.
                        int iCurrDataPointIndex = AppContentBase.m_CurrentTrendID + 1; //Start from the oldest data points

                        float fSum = 0;
                        m_NAvgBadTrendVals = 0;
                        short nFlaggedData = 0;
                        short nFlaggedData2 = 0;

                        int iCount;
                        for (iCount = 0; iCount < nLightWindowSize; iCount++)
                        {
                            if (iCurrDataPointIndex == 0)
                            {
                                iCurrDataPointIndex = AppContentBase.m_NumDataPoints - 1;
                            }
                            else
                            {
                                iCurrDataPointIndex--;
                            }

                            // A slot is bad when its value is -9999 or its quality is not 0, 2 or
                            // 8. Good slots add to the sum, and qualities 2 and 8 are tallied so
                            // the result can inherit them.
                            if (m_arrTrendVal[iCurrDataPointIndex] == -9999f ||
                                ((m_arrTrendQual[iCurrDataPointIndex] != 0) &&
                                  (m_arrTrendQual[iCurrDataPointIndex] != 2) &&
                                  (m_arrTrendQual[iCurrDataPointIndex] != 8)))
                            {
                                m_NAvgBadTrendVals++;
                            }
                            else
                            {
                                fSum = fSum + m_arrTrendVal[iCurrDataPointIndex];

                                if (m_arrTrendQual[iCurrDataPointIndex] == 2)
                                {
                                    nFlaggedData++;
                                }
                                if (m_arrTrendQual[iCurrDataPointIndex] == 8)
                                {
                                    nFlaggedData2++;
                                }
                            }
                        } //Count the bad values in the window

                        // The second test also covers a window of 0, where zero bad slots already
                        // equals the window size. The divisor below is therefore always at least
                        // 1.
                        if ((m_NAvgBadTrendVals > AppContentBase.m_SSMaxBadValues || m_NAvgBadTrendVals >= nLightWindowSize))
                        {
                            AvgQual = 1;
                            Average = -9999f;
                        }
                        else
                        {
                            // Average quality is 0, raised to 2 if any slot was clamped and to 8
                            // if any slot had quality 8, which wins over 2. Example: window 4,
                            // slots 10, 12, -9999 and 14 with qualities 0, 2, 1 and 0, and
                            // m_SSMaxBadValues 1. That gives one bad slot, an average of 36 / 3 =
                            // 12, and quality 2.
                            AvgQual = 0;
                            double ddSum, ddDev;
                            float ftmp = (nLightWindowSize - m_NAvgBadTrendVals);
                            Average = fSum / ftmp;
                            if (nFlaggedData > 0)
                            {
                                AvgQual = 2; //limit clamped
                            }
                            if (nFlaggedData2 > 0)
                            {
                                AvgQual = 8;
                            }

                            //Calculate rolling sigma.
                            iCurrDataPointIndex = AppContentBase.m_CurrentTrendID + 1;
                            // Second pass over the same slots with the same good-slot test,
                            // collecting squared gaps from the average and the minimum and
                            // maximum. Continuing the example, gaps -2, 0 and 2 give 8 / 3, so
                            // RollingSigma is about 1.633, RollingMin 10 and RollingMax 14.
                            ddSum = 0;
                            float fmin = 1e35f;
                            float fmax = -1e35f;
                            for (iCount = 0; iCount < nLightWindowSize; iCount++)
                            {
                                if (iCurrDataPointIndex == 0)
                                {
                                    iCurrDataPointIndex = AppContentBase.m_NumDataPoints - 1;
                                }
                                else
                                {
                                    iCurrDataPointIndex--;
                                }

                                if (m_arrTrendVal[iCurrDataPointIndex] != -9999f)
                                {
                                    if (m_arrTrendQual[iCurrDataPointIndex] == 0 ||
                                        m_arrTrendQual[iCurrDataPointIndex] == 2 ||
                                        m_arrTrendQual[iCurrDataPointIndex] == 8)
                                    {
                                        ddDev = m_arrTrendVal[iCurrDataPointIndex] - Average;
                                        ddSum += ddDev * ddDev;

                                        if (m_arrTrendVal[iCurrDataPointIndex] < fmin)
                                        {
                                            fmin = m_arrTrendVal[iCurrDataPointIndex];
                                        }
                                        if (m_arrTrendVal[iCurrDataPointIndex] > fmax)
                                        {
                                            fmax = m_arrTrendVal[iCurrDataPointIndex];
                                        }
                                    } //If doesn't equal Limit and is a good flag
                                } //If value doesn't equal MISSING
                            } //For i = 0 to NLightWindowSize

                            // Divides by the good-slot count, not one less, so this is the
                            // population form of the standard deviation.
                            ddSum = ddSum / ftmp; //float
                            RollingSigma = (float) Math.Sqrt(ddSum);
                            RollingMin = fmin;
                            RollingMax = fmax;
                        }  //if ((m_NAvgBadTrendVals > SsdParam::GetSSMaxBadValues() || m_NAvgBadTrendVals >= nLightWindowSize)} else
                    } //if (SSWindow = Average_Period)
                }
            }
            catch(System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
        }


        /// <summary>
        /// True only when the tag needs a buffer (positive SSTimeSpan, TrendOn or an average) and
        /// SetParams has allocated it. SetParams skips allocation inside the simulator.
        /// </summary>
        public bool IsTrended()
        {
            string errorMsg = "";
            bool vRet = false;
            try
            {
                if (SSTimeSpan > 0 || TrendOn || ShouldHaveAverage)
                    if (m_arrTrendVal != null)
                    {
                        vRet = true;
                        return vRet;
                    }
                
                vRet = false;

            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }
            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
            return vRet;
        }

        /// <summary>
        /// Returns 0 when IsTrended would be false, -1 when the buffer exists but every slot is
        /// still -9999, and 1 as soon as one slot holds a value.
        /// </summary>
        public short CanBeTrended()
        {
            string errorMsg = "";
            short vRet = 0;
            try
            {
                if (SSTimeSpan > 0 || TrendOn || ShouldHaveAverage)
                    if (m_arrTrendVal != null)
                    {
                        vRet = -1;
                        for (int i = 0; i < AppContentBase.m_NumDataPoints; i++)
                        {
                            if (m_arrTrendVal[i] != -9999f)
                            {
                                vRet = 1;
                                break;
                            }
                        }
                        return vRet;
                    }
                vRet = 0;
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }
            return vRet;
        }

        /// <summary>
        /// Setting it changes which readings the Value setter and SetHistoricalTrendValueAndQuality
        /// check against the limits. SetParams overwrites it from the TagInSsd.
        /// </summary>
        public bool TreatedAsDCSTag
        {
            get { return m_TreatedAsDCSTag; }
            set { m_TreatedAsDCSTag = value; }
        }

        /// <summary>
        /// Builds the header row of 16 columns joined with AOLConstants.StringSemicolon.
        /// ToConditionedDataLine writes its values in the same order, so a column added or moved
        /// here must be added or moved there too.
        /// </summary>
        static public string ConditionedDataHeading()
        {
            string errorMsg = "";
            string str = "";
            List<string> list = new List<string>();
            try
            {
                list.Add("TagName");
                list.Add("RawValue");
                list.Add("RawValueString");
                list.Add("QualityOfRawValue");
                list.Add("ConditionedValue");
                list.Add("ConditionedValueString");
                list.Add("Quality");
                list.Add("AverageValue");
                list.Add("AverageQuality");
                list.Add("Source");
                list.Add("RollingMinimum");
                list.Add("RollingMaximum");
                list.Add("StandardDeviation");
                list.Add("Deviation");
                list.Add("Indicator");
                list.Add("SSDQuality");
                str = string.Join(AOLConstants.StringSemicolon, list);
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(errorMsg);
            }

            return str;
        }

        /// <summary>
        /// Writes the tag's row into sLine, which stays empty if building it fails, and returns the
        /// error text rather than throwing; the text is empty on success. Numbers are formatted
        /// with the fixed AOLConstants.Culture_enUS rather than the current culture, the two string
        /// values are wrapped in double quotes, and qualities go through QualUtils.QualInt2C.
        /// </summary>
        public string ToConditionedDataLine(out string sLine)
        {
            string errorMsg = "";
            List<string> list = new List<string>();
            sLine = "";
            try
            {
                list.Add(this.Name);
                list.Add(this.RawValue.ToString(AOLConstants.Culture_enUS));
                list.Add("\"" + this.RawValueString + "\"");
                list.Add(this.RawQual);
                list.Add(this.m_Value.ToString(AOLConstants.Culture_enUS));
                list.Add("\"" + this.m_CharVal + "\"");
                list.Add(QualUtils.QualInt2C(this.m_ValQual));
                list.Add(this.Average.ToString(AOLConstants.Culture_enUS));
                list.Add(QualUtils.QualInt2C(this.AvgQual));
                list.Add(((int) this.ValueSourceForModelRun).ToString());
                list.Add(this.RollingMin.ToString(AOLConstants.Culture_enUS));
                list.Add(this.RollingMax.ToString(AOLConstants.Culture_enUS));
                list.Add(this.RollingSigma.ToString(AOLConstants.Culture_enUS));
                list.Add(this.SSDev.ToString(AOLConstants.Culture_enUS));
                list.Add(this.SsdIndicator.ToString(AOLConstants.Culture_enUS));
                list.Add(this.SSDQual);
                sLine = string.Join(AOLConstants.StringSemicolon, (IEnumerable<string>)list);
            }
            catch (System.Exception e)
            {
                errorMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (errorMsg.Length > 0)
            {
                errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return errorMsg;
        }

        /// <summary>
        /// True only for a positive AveragePeriod on a tag whose ValueDataType is not 4; each goto
        /// skips to the return with false. SetParams, IsTrended and CanBeTrended use it to decide
        /// whether the trend buffer is needed.
        /// </summary>
        public bool ShouldHaveAverage
        {
            get
            {
                string errorMsg = "";
                bool bRet = false;

                try
                {
                    if (AveragePeriod <= 0)
                    {
                        goto LError;
                    }
                    if (ValueDataType == 4)
                    {
                        goto LError;
                    }
                    bRet = true;
                }
                catch (System.Exception e)
                {
                    errorMsg = e.Message + "\r\n" + e.StackTrace;
                }
                LError:;

                if (errorMsg != "")
                {
                    errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(errorMsg);
                }
                return bRet;
            }
        }

        /// <summary>
        /// True when the tag is set to use its DataSource and that source is non-empty.
        /// InitializeRawDataInfo clears both, so this is false after that call until SetParams sets
        /// them again.
        /// </summary>
        public bool ReadyToBackup
        {
            get
            {
                string errorMsg = "";
                bool bRet = false;

                try
                {
                    bRet = this.UseDSForOnline && !string.IsNullOrEmpty(this.DataSource);
                }
                catch (System.Exception e)
                {
                    errorMsg = e.Message + "\r\n" + e.StackTrace;
                }

                if (errorMsg != "")
                {
                    errorMsg = errorMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(errorMsg);
                }
                return bRet;
            }
        }
    }
}
