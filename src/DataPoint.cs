/*
 * Labels one point Core, Border or Outlier from its distances to other points, in the DBSCAN style
 * with an eps radius and minPts, where the other points are identified by integer keys.
 * IdentifyCorePoint collects the keys within dEps into m_hsRemainingFKeyInDisc and marks the point
 * Core when enough are found. IdentifyBorderPoint must run after it, because it reads that set and
 * the Core label. InitializeForSSampling resets the steady-sampling state, and RemoveAForeignPoint
 * takes keys out of the disc sets. The Identify, Calculate and Remove methods return an error
 * string, empty on success, while the two initializers rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public class DataPoint
    {
        /// <summary>
        /// Coordinates of the point; CalculateDistanceFromUnitPoint treats each entry as one
        /// dimension.
        /// </summary>
        public List <float> m_lstValue;
        /// <summary>
        /// Distance from this point to each other point, keyed by that point's key;
        /// IdentifyCorePoint compares these values with dEps.
        /// </summary>
        public Dictionary<int, float> m_dicFKeyDistance;
        /// <summary>
        /// Keys within dEps. Each IdentifyCorePoint call rebuilds it, RemoveAForeignPoint shrinks
        /// it, and IdentifyBorderPoint reads it.
        /// </summary>
        public HashSet<int> m_hsRemainingFKeyInDisc;

        public int CaseID;
        /// <summary>
        /// Starts as Outlier; only IdentifyCorePoint and IdentifyBorderPoint change it, to Core or
        /// Border.
        /// </summary>
        public DataPointTypeEnum m_DataPointType;

        /// <summary>
        /// Result of CalculateDistanceFromUnitPoint; it is 0 until that method runs.
        /// </summary>
        private float m_DistanceFromUnitPoint;
        public float DistanceFromUnitPoint
        {
            get { return m_DistanceFromUnitPoint; }
            set { m_DistanceFromUnitPoint = value; }
        }

        private int m_NumberOfPointsInDisc;
        public int NumberOfPointsInDisc
        {
            get { return m_NumberOfPointsInDisc; }
            set { m_NumberOfPointsInDisc = value; }
        }

        // for steady sampling
        private bool m_ExcludedForSSampling;
        public bool ExcludedForSSampling
        {
            get { return m_ExcludedForSSampling; }
            set { m_ExcludedForSSampling = value; }
        }

        /// <summary>
        /// Set to the 1E+35f starting value by InitializeForSSampling.
        /// </summary>
        private float m_ShortestDistanceInDisc;
        public float ShortestDistanceInDisc
        {
            get { return m_ShortestDistanceInDisc; }
            set { m_ShortestDistanceInDisc = value; }
        }

        /// <summary>
        /// Keys that share ShortestDistanceInDisc; RemoveAForeignPoint also takes keys out of this
        /// set.
        /// </summary>
        private HashSet <int> m_hsFKeyWithShortestDistance;
        public HashSet<int> HsFKeyWithShortestDistance
        {
            get { return m_hsFKeyWithShortestDistance; }
            set { m_hsFKeyWithShortestDistance = value; }
        }

        public DataPoint()
        // ------------------------------------------------------------------------
        // Purpose: initialize value
        // 
        // Input Arguments: 
        //           
        // Return:  
        //          
        // ------------------------------------------------------------------------
        {
            Initialize();
        }           

        private void Initialize()
        // ------------------------------------------------------------------------
        // Purpose: initialize value
        // 
        // Input Arguments: 
        //           
        // Return:  
        //          
        // ------------------------------------------------------------------------
        {
            string strRC = "";

            try
            {
                m_lstValue = new List<float>();
                m_dicFKeyDistance = new Dictionary<int, float>();
                m_DataPointType = DataPointTypeEnum.Outlier;
                m_hsRemainingFKeyInDisc = new HashSet<int>();

                m_hsFKeyWithShortestDistance = new HashSet<int>();
                m_NumberOfPointsInDisc = 0;

                // Must come after m_hsFKeyWithShortestDistance is created above, because
                // InitializeForSSampling calls Clear on it.
                InitializeForSSampling();
            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strRC.Length > 0)
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strRC);
            }
        }

        /// <summary>
        ///  this function returns whether the actual data point is a core point with the passed in distance values.
        /// </summary>
        /// <param name="dEps"></param>
        /// <param name="minPts"></param>
        /// <param name="distanceValues"> used only when no distances are stored yet </param>
        /// <returns></returns>
        public string IdentifyCorePoint (double dEps, int minPts, Dictionary <int, float> distanceValues)
        {
            string strRC = "";
            try
            {
                // Resetting first means an early exit for null distances leaves the point as
                // Outlier.
                m_DataPointType = DataPointTypeEnum.Outlier;

                // Caller distances are used only when none are stored yet; otherwise the stored
                // ones win and distanceValues is ignored.
                if (m_dicFKeyDistance.Count == 0)
                {
                    if (distanceValues == null)
                    {
                        strRC = "distance values from Database cannot be null";
                        // The error is returned rather than thrown, and the point stays Outlier.
                        goto Cleanup;
                    }
                    // This stores a reference to the caller's dictionary, so later changes the
                    // caller makes to it show up here.
                    m_dicFKeyDistance = distanceValues;
                }

                IdentifyCorePoint(dEps, minPts);
            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }
        Cleanup:
            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strRC;
        }

        public string IdentifyCorePoint(double dEps, int minPts)
        // ------------------------------------------------------------------------
        // Purpose: this function returns whether the actual data point is a core point.
        //          This code is separated from the entire calculation because the normalization or distance change doesn't
        //          effect the input data set
        // 
        // Input Arguments:  minPts: ### count means 500 rows with 150 minPts
        //                   m_dicFKeyDistance - original distance
        //                   dEps              -ps; if eps = max then it returns core point regardless, if eps = 0 then it should be seen as outlier
        //           
        // Return:  
        //          
        // ------------------------------------------------------------------------
        {
            string strRC = "";
            try
            {
                m_DataPointType = DataPointTypeEnum.Outlier;

                // The point counts toward its own disc, so minPts - 1 other keys are needed.
                // Example: minPts 5, dEps 1.0 and distances {2:0.3, 4:0.5, 6:0.2, 7:0.8, 9:1.5}
                // put four keys in the disc, which meets 4, so the point is Core.
                int iNumPtInDiscMinusOne = minPts - 1;

                // Clearing lets each call rebuild the disc from the full distance dictionary,
                // which also brings back keys that RemoveAForeignPoint took out.
                m_hsRemainingFKeyInDisc.Clear();
                foreach (KeyValuePair<int, float> kv in m_dicFKeyDistance)
                {
                    // The limit includes dEps itself, so with dEps 0 only keys at distance exactly
                    // 0 are counted.
                    if (kv.Value <= dEps)
                    {
                        m_hsRemainingFKeyInDisc.Add(kv.Key);                        
                    }
                }
                // If minPts is 1 or less, the threshold is 0 or below, so the point is Core even
                // with an empty disc.
                if (m_hsRemainingFKeyInDisc.Count >= iNumPtInDiscMinusOne)
                {
                    m_DataPointType = DataPointTypeEnum.Core;
                }
            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strRC;
        }

        

        public string IdentifyBorderPoint(double dEps, int minPts, HashSet<int> hsCorePointKey)
        // ------------------------------------------------------------------------
        // Purpose: this function marks a non-core point as border point if a core point lies in its disc
        // 
        // Input Arguments: minPts: ### count means 500 rows with 150 minPts
        // 
        //           
        // Return:  
        //          
        // ------------------------------------------------------------------------
        {
            string strRC = "";

            try
            {
                // Core points keep their label; the jump goes straight to the return with an empty
                // error string.
                if (m_DataPointType == DataPointTypeEnum.Core) goto Cleanup;

                // This uses the disc left by the latest IdentifyCorePoint call, minus any removed
                // keys, so that call must come first. dEps and minPts are not read here.
                foreach (int iKey in m_hsRemainingFKeyInDisc)
                {
                    // One core neighbour is enough to make the point Border. If there is none, the
                    // label stays as IdentifyCorePoint left it, which is Outlier.
                    if (hsCorePointKey.Contains(iKey))
                    {
                        m_DataPointType = DataPointTypeEnum.Border;
                    }
                }
            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

        Cleanup:
            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strRC;
        }

        public string CalculateDistanceFromUnitPoint()
        // ------------------------------------------------------------------------
        // Purpose: this function calculates the distance from actual data point to the unit vector, (1, 1, 1,...)
        // 
        // Input Arguments: 
        // 
        // Return:  
        // ------------------------------------------------------------------------
        {
            string strRC = "";

            try
            {
                float fComp;
                float fDistance = 0.0f;

                // Euclidean distance to (1, 1, ...). Example: values {0, 1, 3} give 1 + 0 + 4 = 5,
                // and sqrt(5) ≈ 2.236. An empty list gives 0.
                for (int i = 0; i < m_lstValue.Count; ++i) 
                {
                    fComp = m_lstValue[i] - 1.0f;
                    fDistance += (fComp * fComp);
                }

                // The sum is taken in float and only the square root goes through double.
                fDistance = (float)Math.Sqrt((double)fDistance);
                this.m_DistanceFromUnitPoint = fDistance;
            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strRC;
        }

        public void InitializeForSSampling()
        // ------------------------------------------------------------------------
        // Purpose: Initialize values specific to Steady Sampling
        // 
        // Input Arguments: 
        // 
        // Return:  
        // 
        // ------------------------------------------------------------------------
        {
            string strRC = "";

            try
            {
                m_ExcludedForSSampling = false;
                // Starts far above any realistic distance, so any real distance found will be
                // smaller.
                m_ShortestDistanceInDisc = 1E+35f;
                m_hsFKeyWithShortestDistance.Clear();
                

            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Unlike the string-returning methods, this one rethrows, so a failure here also fails
            // the constructor through Initialize.
            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strRC);
            }
        }
    
        public string RemoveAForeignPoint (int iKey, out bool bRemoved)
        // ------------------------------------------------------------------------
        // Purpose: this function removes a Foreign point from m_hsRemainingFKeyInDisc
        // 
        // Input Arguments: 
        // 
        // Output Arguments:
        //      bRemoved = whether it's removed from hashset or not.
        // ------------------------------------------------------------------------
        {
            string strRC = "";
            bRemoved = false;

            try
            {
                // bRemoved reports only removal from the disc set. The shortest-distance set below
                // is trimmed without being reported.
                if (m_hsRemainingFKeyInDisc.Contains(iKey))
                {
                    bRemoved = true;
                    // m_dicFKeyDistance keeps the key, so the next IdentifyCorePoint call puts it
                    // back in the disc if it is still within dEps.
                    m_hsRemainingFKeyInDisc.Remove(iKey);
                }

                if (m_hsFKeyWithShortestDistance.Contains(iKey))
                {
                    m_hsFKeyWithShortestDistance.Remove(iKey);
                }

            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (strRC != "")
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return strRC;

        }


    }    
}
