using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace WelraRel
{
    public class NumericalUtils
    {
        #region Subrouine that calculates the root of a cubic equation
        /// <summary>
        /// Uses Newton's method starting at x = 10000, for at most 1000 steps. It succeeds only
        /// when both |f(x)| and the previous step are at most 1e-5. dRoot stays 1.0E35 on failure.
        /// </summary>
        public static String FindRootForCubicEq(double A, double B, double C, double D, out double dRoot)
        {
            String sError = "";
            double x, x2, x3, fx, dfdx, dx;
            double dFunctionAccuracy = 0.00001;
            double dErrorPrevious = 1.0E35;
            dRoot = 1.0E35;
            try
            {
                // We ought to start with a value that is not ON the axis, because the derivative will be zero there. 
                x = 10000;
                //
                // Let us loop and find the solution to F = 0;
                int iFailSafe = 1000;
                for (int i = 0; i < iFailSafe; ++i) 
                {
                    x2 = x*x;
                    x3 = x2*x;
                    fx = A*x3+B*x2+C*x+D;
                    // Requiring a small step as well stops the loop from ending early at a point
                    // where f happens to be small.
                    if (Math.Abs(fx) <= dFunctionAccuracy && Math.Abs(dErrorPrevious) < dFunctionAccuracy)
                    {
                        dRoot = x;
                        goto Label_Exit;
                    }
                    // A zero derivative gives an infinite or NaN step, which throws no exception
                    // here; the loop then runs out and reports failure.
                    dfdx = 3*A*x2+2*B*x+C;
                    dErrorPrevious = -fx/dfdx;
                    x += dErrorPrevious;
                }
                sError = AOLLocalization.Properties.Resources.FailedToSolveTheGivenCubicEquation;
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }
        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
        #endregion
        #region Subroutines that compares a floating point number with the belnelia null values
        /// <summary>
        /// This routine determines if the double number is equal the BelneLia RMiss value
        /// </summary>
        /// <param name="dIn"></param>
        /// <returns></returns>
        public static bool EqualsToRMiss(double dIn)
        {
            String sError = "";
            bool bIsRMiss = false;

            try
            {
                // Relative test against 1.0E35 with tolerance 1e-6. For example, 1.00000001E35
                // counts as missing, but 0 and negative values never do.
                bIsRMiss = Math.Abs(dIn / Constants.RMiss - 1) < 0.000001;
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return bIsRMiss;
        }
        /// <summary>
        /// This routine determines if the float number is equal the BelneLia RMiss value
        /// </summary>
        /// <param name="fIn"></param>
        /// <returns></returns>
        public static bool EqualsToRMiss(float fIn)
        {
            String sError = "";
            bool bIsRMiss = false;

            try
            {
                // The float is divided by a float constant and compared in double precision, with
                // the same 1e-6 relative tolerance as the double version.
                bIsRMiss = Math.Abs(fIn / 1.0E35f - 1.0) < 0.000001;
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return bIsRMiss;
        }
        #endregion
        #region Subroutines that compare a floating point number with actual floating point word, uses 1.0E-6 accuracy
        /// <summary>
        ///  This routine uses 1.0E-06 accuracy to determine if two floating point numnbers are equal.  
        /// </summary>
        /// <param name="fValueA"></param>
        /// <param name="fValueB"></param>
        /// <returns>Returns 1 if fValueA > fValueB; 0 if fValueA == fValueB; -1 if fValueA < fValueB</returns>
        public static int CompareFloat(float fValueA, float fValueB)
        {
            String sError = "";
            float fA, fB, fAbsDiff;
            int iResult = 0;
            try
            {
                fA = Math.Abs(fValueA);
                fB = Math.Abs(fValueB);
                fAbsDiff = Math.Abs(fValueA - fValueB);
                // When both magnitudes are below 1e-6, values within 1e-12 of each other count as
                // equal. Without this, two tiny values differing only by rounding would be called
                // different.
                if (fA < 1.0E-6f && fB < 1.0E-6f)
                {
                    if (fAbsDiff < 1.0E-12f) { goto Label_Exit; }

                    if ((fAbsDiff / Math.Max(fA, fB)) < 1.0E-6f) { goto Label_Exit; }

                    iResult = fValueA > fValueB ? 1 : -1;
                    goto Label_Exit;
                }
                // Relative tolerance 1e-6 of the larger magnitude. For example, 1000000 and
                // 1000000.5 compare equal, while 1 and 1.00001 do not.
                if ((fAbsDiff / Math.Max(fA, fB)) < 1.0E-6f) { goto Label_Exit; }

                iResult = fValueA > fValueB ? 1 : -1;
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return iResult;
        }
        /// <summary>
        /// This routine compares two floating point 
        /// numnbers that are stored into two string objects.  This routine will throw an
        /// exception if one of the inputs is not a valid floating point sting format.
        /// 
        /// This routine is typically used to compare digital values against analog limits that may be stored in string objects.
        /// </summary>
        /// <param name="sFLoatA"></param>
        /// <param name="sFLoatB"></param>
        /// <returns>Returns 1 if sFLoatA > sFLoatB; 0 if sFLoatA == sFLoatB; -1 if sFLoatA < sFLoatB</returns>
        public static int CompareTwoFloatsInStrings(String sFLoatA, String sFLoatB)
        {
            String sError = "";
            float fA, fB;
            int iResult = 0;
            try
            {
                // Strings are parsed with the en-US culture so that "1.5" reads the same on any
                // machine. A string that cannot be parsed causes an exception, not a return value
                // of 0.
                if (Single.TryParse(sFLoatA, NumberStyles.Any, AOLConstants.Culture_enUS, out fA) == false)
                {
                    sError = String.Format(Resources.CannotBeParsedAsAFloat, sFLoatA);
                    goto Label_Exit;
                }
                if (Single.TryParse(sFLoatB, NumberStyles.Any, AOLConstants.Culture_enUS, out fB) == false)
                {
                    sError = String.Format(Resources.CannotBeParsedAsAFloat, sFLoatB);
                    goto Label_Exit;
                }
                // The comparison is exact, with no tolerance, unlike CompareFloat.
                if (fA > fB) { iResult = 1; goto Label_Exit;  }
                if (fA < fB) { iResult = -1;  }
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return iResult;
        }
        #endregion
        #region Subroutines that compare a double floating point number with actual floating point word
        /// <summary>
        /// This routine uses 1.0E-06 accuracy to determine if two floating point numnbers are equal.  
        /// </summary>
        /// <param name="dValueA"></param>
        /// <param name="dValueB"></param>
        /// <returns>Returns 1 if dValueA > dValueB; 0 if dValueA == dValueB; -1 if dValueA < dValueB</returns>
        public static int CompareDouble(double dValueA, double dValueB)
        {
            String sError = "";
            double dA, dB, dAbsDiff;
            int iResult = 0;
            try
            {
                dA = Math.Abs(dValueA);
                dB = Math.Abs(dValueB);
                dAbsDiff = Math.Abs(dValueA - dValueB);
                if (dA < 1.0E-6 && dB < 1.0E-6)
                {
                    if (dAbsDiff < 1.0E-12) { goto Label_Exit; } 
                    //
                    if ((dAbsDiff / Math.Max(dA, dB)) < 1.0E-6) { goto Label_Exit; }
                    //
                    iResult = dValueA > dValueB ? 1 : -1;
                    goto Label_Exit;
                }
                if ((dAbsDiff / Math.Max(dA, dB)) < 1.0E-6) { goto Label_Exit; }
                //
                iResult = dValueA > dValueB ? 1 : -1;
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }
        Label_Exit:
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
            return iResult;
        }
        #endregion
        #region Subroutines that which convert a number from one index to another with a different index

        /// <summary>
        /// This routine takes the double word that contains the average of many time periods and converts it into
        /// average in minutes.  The average periods typically comes in hours and we need to convert it into minutes
        /// to adequately average online time spend and off time spend for an FCC
        /// </summary>
        /// <param name="dAveragePeriodInHours"></param>
        /// <param name="iAveragePeriodInMinutes"></param>
        /// <returns></returns>
        public static String AveragePeriodDoubleToInt(double dAveragePeriodInHours, out int iAveragePeriodInMinutes)
        {
            String sError = "";
            iAveragePeriodInMinutes = 0;

            try
            {
                double dAveragePeriodInMinutes = dAveragePeriodInHours * 60;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to even. For
                // example, 1.5 h gives 90, and 0.0125 h (0.75 min) gives 1.
                iAveragePeriodInMinutes = Convert.ToInt32(dAveragePeriodInMinutes);
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sError;
        }
        #endregion
        #region Subroutine that computes the average of multiple time periods.
        /// <summary>
        /// This routine generates random values for nTags tags at nPoints points and returns the average of the
        /// root mean square distances between every pair of points
        /// </summary>
        /// <param name="nTags"></param>
        /// <param name="nPoints"></param>
        /// <param name="fAverageDistance"></param>
        /// <returns></returns>
        public static String AverageDistance(int nTags, int nPoints, out float fAverageDistance)
        {
            String sError = "";
            float fDistance;
            Random oRand;
            List<float> lstDistance = new List<float>();
            float fDist, fSum;
            List<float> lstValues = new List<float>();
            fAverageDistance = 0.0f;
            try
            {
                // Uses a new Random on every call, so results change from run to run.
                int nTotal = nTags * nPoints;
                oRand = new Random();
                for (int i = 0; i < nTotal; ++i)
                {
                    lstValues.Add((float)oRand.NextDouble());
                }
                fSum = 0;
                for (int j = 0; j < nPoints; ++j)
                {
                    for (int k = j+1; k < nPoints; ++k)
                    {
                        fDistance = 0;
                        for (int l = 0; l < nTags; ++l)
                        {
                            fDist = (lstValues[j * nTags + l] - lstValues[k * nTags + l]);
                            fDistance += fDist * fDist;
                        }
                        fDistance /= nTags;
                        fDistance = (float)Math.Sqrt(fDistance);
                        lstDistance.Add(fDistance);
                        fSum += fDistance;
                    }
                }
                // With fewer than 2 points there are no pairs, and float division gives NaN, not
                // an error.
                fAverageDistance = fSum / lstDistance.Count;
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
        #endregion
        #region Subroutines that which perfom numerical computations on lists
        /// <summary>
        /// Fills runs of RMiss values by linear interpolation in time between the valid values on
        /// either side, doing ValuePattern and ValueMatch independently. Leading and trailing gaps
        /// are left as RMiss. lstDateTime must be aligned index by index with lstValuePair.
        /// </summary>
        public static String CalculateMissingValues(List<DateTime> lstDateTime, List<FloatValuePair> lstValuePair)
        {
            String sError = "";
            try
            {
                int iFirstValidPoint;
                float fValidDataPair;
                Boolean bHasPreviousValue;
                //
                // First look for the ValuePattern at the current timestamps points
                bHasPreviousValue = false;
                iFirstValidPoint = 0;
                // Element 0 is taken as the left anchor even if it is RMiss; a missing anchor
                // is not used for interpolation, so the leading gap stays RMiss.
                fValidDataPair = lstValuePair[0].ValuePattern;
                for (int i = 1; i < lstValuePair.Count; ++i)
                {
                    if (!EqualsToRMiss(lstValuePair[i].ValuePattern) )  
                    // this is a valid value, do the math and fill between the two gaps
                    {
                        if(bHasPreviousValue && !EqualsToRMiss(fValidDataPair))
                        {
                            // Slope in value per second. For example, 10 at t=0 and 20 at t=10 s
                            // give 1/s, so a gap at t=4 s becomes 14.
                            double dSlopePattern = (lstValuePair[i].ValuePattern - lstValuePair[iFirstValidPoint].ValuePattern) / (lstDateTime[i] - lstDateTime[iFirstValidPoint]).TotalSeconds;
                            for (int j = iFirstValidPoint+1; j < i; ++j)
                            {
                                lstValuePair[j].ValuePattern = fValidDataPair + (float)((lstDateTime[j] - lstDateTime[iFirstValidPoint]).TotalSeconds * dSlopePattern);
                            }
                        }
                        bHasPreviousValue = false;
                        iFirstValidPoint = i;
                        fValidDataPair = lstValuePair[i].ValuePattern;
                    }
                    else  
                    // this is not a valid value, set up a flag, keep track of the time and keep looking
                    {
                        bHasPreviousValue = true;
                    }
                }
                //
                // Then at the current timestamps points but this time look for the ValueMatch
                bHasPreviousValue = false;
                iFirstValidPoint = 0;
                fValidDataPair = lstValuePair[0].ValueMatch;
                for (int i = 1; i < lstValuePair.Count; ++i)
                {
                    if (!EqualsToRMiss(lstValuePair[i].ValueMatch))  // this is a valid value, do the math and fill between the two gaps
                    {
                        if (bHasPreviousValue && !EqualsToRMiss(fValidDataPair))
                        {
                            double dSlopePattern = (lstValuePair[i].ValueMatch - lstValuePair[iFirstValidPoint].ValueMatch) / (lstDateTime[i] - lstDateTime[iFirstValidPoint]).TotalSeconds;
                            for (int j = iFirstValidPoint + 1; j < i; ++j)
                            {
                                lstValuePair[j].ValueMatch = fValidDataPair + (float)((lstDateTime[j] - lstDateTime[iFirstValidPoint]).TotalSeconds * dSlopePattern);
                            }
                        }
                        bHasPreviousValue = false;
                        iFirstValidPoint = i;
                        fValidDataPair = lstValuePair[i].ValueMatch;
                    }
                    else  // this is not a valid value, set up a flag, keep track of the time and keep looking
                    {
                        bHasPreviousValue = true;
                    }
                }
            }
            catch (Exception error)
            {
                sError = error.Message + "\r\n" + error.StackTrace;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
        #endregion
    }
}
