/*
 * Computes areas on straight-line segments sampled over one time span, measured in seconds.
 * GetArea gives the unsigned area between a segment and zero, and GetAreaDifference the unsigned
 * area between two segments. GetAreaAndDifference sums the areas of a pattern and a match segment
 * and also returns their difference area. Every area is built from trapezoids or, where a line
 * crosses, two triangles.
 */
using System;
using System.Reflection;
using System.Data.SqlTypes;

namespace WelraRel
{
    public class MathUtils
    {
        public static string GetAreaAndDifference(TimeSpan ts, float fPatternV1, float fPatternV2, float fMatchV1, float fMatchV2, out float fTotalArea, out float fTotalDiff)
        {
            string sMsg = "";
            fTotalArea = 0;
            fTotalDiff = 0;
            try
            {
                float fSingleArea;

                sMsg = GetArea(ts, fPatternV1, fPatternV2, out fSingleArea);
                if (sMsg != "")
                {
                    goto Outer;
                }
                fTotalArea = fTotalArea + fSingleArea;

                sMsg = GetArea(ts, fMatchV1, fMatchV2, out fSingleArea);
                if (sMsg != "")
                {
                    goto Outer;
                }
                fTotalArea = fTotalArea + fSingleArea;

                sMsg = GetAreaDifference(ts, fPatternV1, fPatternV2, fMatchV1, fMatchV2, out fTotalDiff);
                if (sMsg != "")
                {
                    goto Outer;
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        /// <summary>
        /// Same-sign or zero endpoints give one trapezoid, |y1+y2|·t/2. Endpoints of opposite sign
        /// are split at the zero crossing, so the part below zero counts as positive. Example: y1 =
        /// -2, y2 = 4, t = 3 s gives a crossing at ta = 1 s and area (2·1 + 4·2)/2 = 5.
        /// </summary>
        public static string GetArea(TimeSpan ts, float fY1, float fY2, out float fArea)
        {
            string sMsg = "";
            fArea = 0;
            try
            {
                double td = ts.TotalSeconds;
                double ta;
                if (fY1 == 0)
                {
                    fArea = (float)(Math.Abs(fY2) * td / 2);
                    goto Outer;
                }
                if (fY2 == 0)
                {
                    fArea = (float)(Math.Abs(fY1) * td / 2);
                    goto Outer;
                }
                if (fY1 * fY2 > 0)
                {
                    fArea = (float)(Math.Abs(fY1 + fY2) * td / 2);
                    goto Outer;
                }
                ta = -fY1 * td / (fY2 - fY1);
                fArea = (float)(Math.Abs(fY1) * ta) + (float)(Math.Abs(fY2) * (td - ta));
                fArea = fArea / 2;

            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string GetAreaDifference(TimeSpan ts, float fPatternV1, float fPatternV2, float fMatchV1, float fMatchV2, out float fTotalDiff)
        {
            string sMsg = "";
            fTotalDiff = 0;
            try
            {
                float fSlopeP;
                float fSlopeM;
                float fYIntP;
                float fYIntM;
                double td = ts.TotalSeconds;
                // When one segment stays on the same side of the other over the whole span, the
                // gap is itself a straight line, and its area is one trapezoid.
                if ((fPatternV1 >= fMatchV1 && fPatternV2 >= fMatchV2) || (fPatternV1 <= fMatchV1 && fPatternV2 <= fMatchV2))
                {
                    fTotalDiff = (float)((Math.Abs(fPatternV1 - fMatchV1) + Math.Abs(fPatternV2 - fMatchV2)) * td / 2);
                    goto Outer;
                }
                // y=mx + b
                // m = (y2-y1)/(x2-x1)
                double ta;

                fYIntP = fPatternV1;
                fSlopeP = (float)((fPatternV2 - fPatternV1) / td);
                fYIntM = fMatchV1;
                fSlopeM = (float)((fMatchV2 - fMatchV1) / td);
                // Otherwise the lines cross at ta, where the two slope-intercept forms meet, and
                // the gap forms two triangles. Example: pattern 0→4 and match 4→0 over t = 2 s
                // give slopes 2 and -2, ta = 4/4 = 1 s, and a difference of (4·1 + 4·1)/2 = 4.
                ta = (fYIntM - fYIntP) / (fSlopeP - fSlopeM);
                fTotalDiff = (float)(Math.Abs(fPatternV1 - fMatchV1) * ta) + (float)(Math.Abs(fPatternV2 - fMatchV2) * (td - ta));
                fTotalDiff = fTotalDiff / 2;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
        Outer:

            if (sMsg != "")
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }


    } //MathUtils
} // WelraRel
