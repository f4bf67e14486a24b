/*
 * Robust statistics for scaling a series of tag values. NormalizedTagValue drives the work:
 * ConstantDetection decides whether the series is effectively constant, and
 * CalculateTransParameters derives the lower quartile and the interquartile spread through
 * QuantileInplace and SelectInplace. The values are then either divided by the lower quartile, or
 * shifted by it and divided by the spread. Methods work on copies of the input or fill new arrays,
 * except where a zero lower quartile makes them return the input itself. Apart from SelectInplace,
 * they report errors through a returned message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public class DataUtils
    {
        /// <summary>
        /// Decides whether a series is effectively constant from three measures: the mean of
        /// absolute values, the mean, and the gap between the upper quartile and the mean. All-zero
        /// input is constant; otherwise a zero mean is not. When the mean magnitude is within
        /// order, the absolute gap is compared with Q1Torlerance; otherwise the gap relative to the
        /// mean is compared with Q2Tolerance. For example, ten values of 5 give a gap of 0, so the
        /// series counts as constant.
        /// </summary>
        public static (string sMessage, bool bConstantDetected) 
            ConstantDetection(float[] x, float order, float Q1Torlerance, float Q2Tolerance)
        {
            float[] xOrdered = new float[x.Length];
            bool bConstantDetected = false;
            string sMessage = "";
            int iLength = -1;
            try
            {
                float sampleQ3 = float.NaN;
                iLength = x.Length;
                // Fewer than ten samples is an error, and the exit path then also forces the
                // result to true, as it does for any message.
                if (iLength < 10)
                {
                    sMessage += string.Format(AOLLocalization.Properties.Resources.TheSampleSizeIsTooSmallPleaseCheckDataInput2, iLength);
                    goto L_0;
                }
                for (int ii = 0; ii < x.Length; ii++)
                    xOrdered[ii] = x[ii];
                float[] absoluteData;
                absoluteData = new float[xOrdered.Length];
                for (int ii = 0; ii < xOrdered.Length; ii++)
                    absoluteData[ii] = Math.Abs(xOrdered[ii]);
                Array.Sort(xOrdered);
                (sMessage, sampleQ3) = QuantileInplace(xOrdered, 0.75f);
                if (sMessage != "")
                    goto L_0;
                // NaN values are left out of both averages. If every value is NaN, Average
                // receives an empty sequence and throws, and the catch turns that into a message.
                float diffSample_AveAbs = absoluteData.Where(y => !float.IsNaN(y)).Average();
                float sampleAveData = xOrdered.Where(t => !float.IsNaN(t)).Average();
                float diffSample_Ave = Math.Abs(sampleQ3 - sampleAveData);
                // tau_2 becomes infinite or NaN when the mean is zero, which is why the zero-mean
                // test below runs before tau_2 is used.
                float tau_2 = Math.Abs(diffSample_Ave / sampleAveData);


                if (diffSample_AveAbs == 0)
                {
                    bConstantDetected = true;
                    goto L_0;
                }
                if (sampleAveData == 0)
                {
                    bConstantDetected = false;
                    goto L_0;
                }
                if (diffSample_AveAbs <= order)
                {
                    if (diffSample_Ave <= Q1Torlerance)
                    {
                        bConstantDetected = true;
                    }
                    else
                    {
                        bConstantDetected = false;
                    }
                }
                else if (tau_2 <= Q2Tolerance)
                {
                    bConstantDetected = true;
                }
                else
                {
                    bConstantDetected = false;
                }
            }
            catch(Exception ex)
            {
                sMessage += "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage.Length > 0)
            {
                bConstantDetected = true;
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            }
            return (sMessage, bConstantDetected);
        }
        
        /// <summary>
        /// Estimates the tau quantile by linear interpolation between neighbouring order statistics
        /// at rank (n + 1/3) times tau plus 1/3. For the ten values 1 to 10 with tau 0.75, the rank
        /// is 8.083, so the result is 8 + 0.083 times (9 − 8), about 8.08. With tau 0.25 the rank
        /// is 2.917, giving 2 + 0.917 times (3 − 2), about 2.92.
        /// </summary>
        public static (string sMessage, float q) QuantileInplace(float[] data, float tau)
        {
            string sMessage = "";
            float q = float.NaN;
            try
            {
                if (tau < 0 || tau > 1 || data.Length == 0)
                {
                    q = float.NaN;
                }

                var rank = (data.Length + 1f / 3f) * tau + 1f / 3f;
                var integerRank = (int)rank;

                if (integerRank <= 0 || tau == 0)
                {
                    q = data.Min();
                }

                if (integerRank >= data.Length || tau == 1)
                {
                    q = data.Max();
                }

                var lowValue = SelectInplace(data, integerRank - 1);
                var highValue = SelectInplace(data, integerRank);

                q = (float)(lowValue + (rank - integerRank) * (highValue - lowValue));
            }
            catch (Exception ex)
            {
                sMessage += "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMessage.Length > 0)
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return (sMessage, q);
        }


        /// <summary>
        /// Given an unsorted array, return the element that would be in the same location 
        /// if the array were sorted. In other words, find 
        /// workingData.OrderBy(a=>a).ToArray()[rank]. Rank is zero-based.
        /// </summary>
        /// <param name="workingData"></param>
        /// <param name="rank">Ordered rank desired </param>
        /// <returns></returns>
        public static float SelectInplace(float[] workingData, int rank)
        {
            try
            {
                // sanity check
                if (rank <= 0)
                    return workingData.Min();
                // Ranks from Length − 1 upward return the maximum, and zero or negative ranks
                // return the minimum, so the index below always stays in range.
                if (rank >= workingData.Length - 1)
                    return workingData.Max();

                // Sorting a clone leaves the caller's array untouched, so nothing is changed in
                // place; each call sorts afresh.
                var workStorage = (float[])workingData.Clone();

                Array.Sort(workStorage);
                return workStorage[rank];
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// Returns the lower quartile as fNormalizationMin and, despite its name, the interquartile
        /// spread Q3 − Q1 as fNormalizationMax. For the values 1 to 10 these are 2.92 and 8.08 −
        /// 2.92 = 5.17. Fewer than ten samples returns 0 and 1 together with a message.
        /// </summary>
        public static (string sMessage, float fNormalizationMin, float fNormalizationMax) 
            CalculateTransParameters(float[] x)
        {
            string sMessage = "";
            float fNormalizationMax = 1;
            float fNormalizationMin = 0;
            float p75;
            float[] xOrdered = null;
            int iLength = -1;
            try
            {
                
                iLength = x.Length;
                if (iLength < 10)
                {
                    sMessage += AOLLocalization.Properties.Resources.TheSampleSizeIsTooSmallPleaseCheckDataInput;
                    fNormalizationMax = 1;
                    fNormalizationMin = 0;
                    goto L_0;
                }
                xOrdered = new float[iLength];
                for (int ii = 0; ii < xOrdered.Length; ii++)
                    xOrdered[ii] = x[ii];
                Array.Sort(xOrdered);
                (sMessage, fNormalizationMin) = QuantileInplace(xOrdered, 0.25f);
                if (sMessage.Length > 0)
                    goto L_0;
                (sMessage, p75) = QuantileInplace(xOrdered, 0.75f);
                if (sMessage.Length > 0)
                    goto L_0;
                fNormalizationMax = p75 - fNormalizationMin;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return (sMessage, fNormalizationMin, fNormalizationMax);
        }

        /// <summary>
        /// Scales by the lower quartile alone. When that quartile is 0, the input array itself is
        /// returned rather than a copy, so later writes to the result change the caller's array.
        /// </summary>
        public static (string sMessage, float[]) Constant_Self_Transformation(float[] x)
        {
            string sMessage = "";
            float[] CArray = new float[x.Length];
            try
            {
                float fNormalizationMin;
                (sMessage, fNormalizationMin, _) = CalculateTransParameters(x);
                if (sMessage.Length > 0)
                    goto L_0;
                if (fNormalizationMin == 0)
                    CArray = x;
                else
                {
                    for (int j = 0; j < x.Length; j++)
                        CArray[j] = x[j] / fNormalizationMin;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return (sMessage, CArray);
        }

        /// <summary>
        /// Recomputes the quartile parameters from x and divides every value by the lower quartile,
        /// returning x itself when that quartile is 0; for the values 1 to 10, each value is
        /// divided by 2.92.
        /// </summary>
        public static (string sMessage, float[]) ConstantCalculateNormalization(float[] x, float q_min, 
            float IQR)
        {
            string sMessage = "";
            float[] CArray = new float[x.Length];
            try
            {
                (sMessage, q_min, IQR) = CalculateTransParameters(x);
                if (sMessage.Length > 0)
                    goto L_0;
                if(q_min == 0)
                    CArray = x;
                else
                {
                    for (int j = 0; j < x.Length; j++)
                        CArray[j] = x[j] / q_min;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_0:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    MethodBase.GetCurrentMethod().ToString();
            return (sMessage, CArray);
        }



        /// <summary>
        /// Robust scaling (x − Qmin) / IQR that keeps NaN entries as NaN; with Qmin 2.92 and IQR
        /// 5.17, a value of 8.08 maps to 1. A spread of zero or less falls back to division by the
        /// lower quartile. On any failure every element of the result is set to NaN, and no Routine
        /// line is appended.
        /// </summary>
        public static (string sMessage, float[]) CalculateNormalization(float[] x, float Qmin, float IQR)
        {
            string sMessage = "";
            float[] CArray = null;
            try
            {
                CArray = new float[x.Length];
                if (IQR <= 0)
                    (sMessage, CArray)=Constant_Self_Transformation(x);
                else
                {
                    for (int i = 0; i < x.Count<float>(); i++)
                    {
                        if (float.IsNaN(x[i]))
                            CArray[i] = float.NaN;
                        else
                            CArray[i] = (x[i] - Qmin) / IQR;
                    }
                }
            }
            catch (Exception ex)
            {
                sMessage = sMessage + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
            }
            if (sMessage.Length > 0)
            {
                for (int j = 0; j < x.Count<float>(); j++)
                    CArray[j] = float.NaN;
            }
            return (sMessage, CArray);
        }

        /// <summary>
        /// Full pipeline for one tag: a series that looks constant is divided by its lower
        /// quartile, and any other series is shifted by the lower quartile and divided by the
        /// interquartile spread. On any message the output stays an empty list, so a series shorter
        /// than ten values always ends that way, because ConstantDetection rejects it.
        /// </summary>
        public static string NormalizedTagValue(List<float> lstValue, bool bParallelActive,
           float fNormalizationThreshold, float fAbsoluteTolerance, float fRelativeTolerance, 
           out List<float> lstNormalizedTagValue)
        {
            string sMessage = "";
            lstNormalizedTagValue = new List<float>();
            try
            {
                bool bConstant;
                (sMessage, bConstant)
                    = DataUtils.ConstantDetection(lstValue.ToArray(), fNormalizationThreshold, 
                    fAbsoluteTolerance, fRelativeTolerance);
                if (sMessage.Length > 0)
                    goto L_1;
                float fNormalizationMin, fNormalizationMax;
                (sMessage, fNormalizationMin, fNormalizationMax) = DataUtils.CalculateTransParameters(lstValue.ToArray());
                if (sMessage.Length > 0)
                    goto L_1;

                float[] NormalizedArray;
                if (bConstant)
                {
                    (sMessage, NormalizedArray) = DataUtils.ConstantCalculateNormalization(lstValue.ToArray(), 
                        fNormalizationMin, fNormalizationMax);
                    if (sMessage.Length > 0)
                        goto L_1;
                }
                else
                {
                    (sMessage, NormalizedArray) = DataUtils.CalculateNormalization(lstValue.ToArray(),
                        fNormalizationMin, fNormalizationMax);
                    if (sMessage.Length > 0)
                        goto L_1;
                }
                lstNormalizedTagValue = NormalizedArray.ToList<float>();
            }
            catch(Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
            L_1:
            if (sMessage != "")
                sMessage += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       MethodBase.GetCurrentMethod().ToString();
            return sMessage;
        }
    }
}
