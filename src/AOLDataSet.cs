using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// This class defines a Clustering/Classification Dataset.
    /// It performs all the "internal" components of the algorithms.
    /// </summary>
    public class AOLDataSet
    {
        /// <summary>
        /// List of variable names, which should be the header in a CSV file.
        /// </summary>
        public List<string> m_lstName;
        /// <summary>
        /// Collection of objects (data points) to be clustered.
        /// Keys (key = value - 1) are "IDX", because the choice of Key values is intentianally made consistent with IDX values.
        /// Therefore, keys don't have to be explicitly enumerated.
        /// </summary>
        /// The key for a cluster object will be made equal to IDX, in order to avoid confusion
        public Dictionary<int, DataPoint> m_dicKeyDataPoint;
        /// <summary>
        /// List of IDX values, where PIDX stands for point index.
        /// All IDX values in the collection have to be consecutive integers starting from 0.
        /// This is required to ensure that it is a valid index.
        /// </summary>
        public List<int> m_lstPIDX;

        private bool m_CalculatedDistance;
        /// <summary>
        /// Property to indicate if Euclidean distances between every pair of points have been saved in the DataSet object.
        /// It is set to false when the dataset has been reset, or if change has been made to any of the DataPoint object.
        /// </summary>
        /// <remarks>
        /// Geometric interpretations will be discussed only for cases with two attributes.
        /// Geometric interpretations will change in other cases, and those cases will be considered later.
        /// In the two dimentional case, we visualize dataset in a plane.
        /// If two cluster objects correspond to points P1 and P2 in the plane, euclidean distance should be the shortest distance between P1 and P2.
        /// This property says if the shortest distances have been calculated for all pairs of objects.
        /// </remarks>
        public bool CalculatedDistance
        {
            get
            {
                return m_CalculatedDistance;
            }
            set
            {
                m_CalculatedDistance = value;
            }
        }

        /// <summary>
        /// List of distances.
        /// </summary>
        public List<double> m_lstDistances;

        /// <summary>
        /// Radius of the circle containing the least number of points.
        /// </summary>
        public double m_dEps;
        /// <summary>
        /// Minimum number of neighbors.
        /// </summary>
        public int m_minPts;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AOLDataSet()
        {
            Initialize();
        }
        /// <summary>
        /// Privately used to initialize the DataSet object.
        /// </summary>
        private void Initialize()
        {
            string sErrorMsg = "";

            try
            {
                m_dicKeyDataPoint = new Dictionary<int, DataPoint>();
                m_lstName = new List<string>();
                m_CalculatedDistance = false;
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // A constructor cannot return the message, so Initialize throws it instead of
            // following the return-a-string pattern.
            if (sErrorMsg.Length > 0)
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMsg);
            }
        }

        /// <summary>
        /// This method determines if the shortest distance between points and neighbors should be recalculated
        /// </summary>
        /// <param name="dEps"></param>
        /// <param name="minPts"></param>
        /// <param name="bCalculate"></param>
        /// <returns></returns>
        public string CheckCalculateDistances(double dEps, double minPts, out bool bCalculate)
        {
            // Like the other methods here, this returns "" on success. On failure it returns the
            // message with stack trace and routine name instead of throwing.
            string sErrorMsg = "";
            bCalculate = false;
            try
            {
                if (CalculatedDistance == false)
                {
                    bCalculate = true;
                }
                else
                {
                    // Any change to either parameter forces a recalculation. Eps is compared
                    // exactly, so a value differing only by rounding also triggers one, and the
                    // int m_minPts is widened to double for the comparison.
                    bCalculate = CalculatedDistance && ((m_dEps != dEps) || (m_minPts != minPts));
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg.Length > 0)
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// This method reads a CSV file and convert it into a DataSet object.
        /// </summary>
        /// <param name="sCSVFilePathName">
        /// String containing the full path of a CSV file.
        /// It could also be a HTML file if it contains CSV data.
        /// </param>
        /// <param name="xDataSet">DataSet object</param>
        /// <returns></returns>
        public static string CsvFileToDataSet(string sCSVFilePathName, int nHeaderLines, out AOLDataSet xDataSet)
        {
            string sErrorMsg = "";
            xDataSet = null;

            try
            {
                //Read CSV Content
                string sCSVContent;
                sErrorMsg = FileFolderUtils.GetFileContent(out sCSVContent, sCSVFilePathName);
                if (sErrorMsg != "") goto FuncEnd;

                // RemoveEmptyEntries drops blank lines, so a blank line never becomes a data row
                // or shifts the case IDs after it.
                string[] arrLines = sCSVContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                // One line or none means there is at most a header and no data rows, which is
                // reported as an error rather than returning an empty dataset.
                if (arrLines.Length <= 1)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.FileContainsNoData, sCSVFilePathName);
                    goto FuncEnd;
                }

                xDataSet = new AOLDataSet();
                string[] arrParts = arrLines[0].Trim().Split(AOLConstants.CharArrayComma);
                for (int i = 1; i < arrParts.Length; i++)
                {
                    sErrorMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arrParts[i]);
                    if (sErrorMsg != "") goto FuncEnd;
                    xDataSet.m_lstName.Add(arrParts[i]);
                }

                DataPoint dpData;
                float fVal;
                int nCaseID, nNumberOfDataPoints = 0;
                for (int i = nHeaderLines; i < arrLines.Length; i++)
                {
                    arrParts = arrLines[i].Trim().Split(AOLConstants.CharArrayComma);
                    dpData = new DataPoint();

                    for (int j = 1; j < arrParts.Length; j++)
                    {
                        sErrorMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arrParts[j]);
                        if (sErrorMsg != "") goto FuncEnd;
                        // Values are parsed with the invariant culture, so the decimal
                        // separator is a point whatever the current culture is.
                        if (float.TryParse(arrParts[j], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fVal) == false)
                        {
                            sErrorMsg = string.Format(AOLLocalization.Properties.Resources.StringCannotBeParsedAsADecimal, arrParts[j]);
                            goto FuncEnd;
                        }
                        dpData.m_lstValue.Add(fVal);
                    }

                    //Get casedescription for the row
                    sErrorMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref arrParts[0]);
                    if (sErrorMsg != "") goto FuncEnd;

                    nCaseID = i - nHeaderLines;
                    //Add to lists
                    xDataSet.m_dicKeyDataPoint.Add(nCaseID, dpData);
                    dpData.CaseID = nCaseID;
                    nNumberOfDataPoints++;
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

FuncEnd:
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// This method initializes all DataPoint objects for identifying sampling points.
        /// </summary>
        /// <returns></returns>
        public string InitializeForSSampling()
        {
            string sErrorMsg = "";
            try
            {
                foreach (KeyValuePair<int, DataPoint> kvpDP in m_dicKeyDataPoint)
                {
                    kvpDP.Value.InitializeForSSampling();
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// This method identifies F points in disc.
        /// </summary>
        /// <param name="dEps"></param>
        /// <param name="hsKeyWithMostPointInDisc"></param>
        /// <param name="nLargestNumberOfPointsInDisc"></param>
        /// <returns></returns>
        /// <remarks>
        /// We cannot start with points and identify points in their discs because points and in each other's discs.
        /// Therefore, we need to use discs to find points in them.
        /// Identify shortest distance along the way.
        /// </remarks>
        public string IdentifyFPointsInDisc(double dEps, ref HashSet<int> hsKeyWithMostPointInDisc, ref int nLargestNumberOfPointsInDisc)
        {
            string sErrorMsg = "";

            try
            {
                // Indexes the dictionary by loop counter, so SetPIDXList must have run and keys
                // must be consecutive from 0. Otherwise the lookup throws and the error is
                // returned as a message.
                for (int i = 0; i < m_lstPIDX.Count; i++)
                {
                    m_dicKeyDataPoint[i].m_hsRemainingFKeyInDisc.Clear();

                    // The running minimum starts from whatever ShortestDistanceInDisc already
                    // holds. Equal distances join the tie set and a smaller one replaces it.
                    // Starting above 2, distances 2, 1 and 1 leave a shortest of 1 with both keys
                    // of distance 1.
                    foreach (KeyValuePair<int, float> kvFDistance in m_dicKeyDataPoint[i].m_dicFKeyDistance)
                    {
                        m_dicKeyDataPoint[i].m_hsRemainingFKeyInDisc.Add(kvFDistance.Key);

                        if (kvFDistance.Value == m_dicKeyDataPoint[i].ShortestDistanceInDisc)
                        {
                            m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Add(kvFDistance.Key);
                        }
                        else if (kvFDistance.Value < m_dicKeyDataPoint[i].ShortestDistanceInDisc)
                        {
                            m_dicKeyDataPoint[i].ShortestDistanceInDisc = kvFDistance.Value;
                            m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Clear();
                            m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Add(kvFDistance.Key);
                        }
                    }

                    // This count is kept as the before-removal figure that GetNPointsInDiscCount
                    // reports later.
                    m_dicKeyDataPoint[i].NumberOfPointsInDisc = m_dicKeyDataPoint[i].m_hsRemainingFKeyInDisc.Count;

                    // Both ref arguments carry the caller's starting values. A count equal to the
                    // current largest joins the set, and a larger count clears it and becomes the
                    // new largest.
                    if (m_dicKeyDataPoint[i].NumberOfPointsInDisc == nLargestNumberOfPointsInDisc)
                    {
                        hsKeyWithMostPointInDisc.Add(m_dicKeyDataPoint[i].CaseID);
                    }
                    else if (m_dicKeyDataPoint[i].NumberOfPointsInDisc > nLargestNumberOfPointsInDisc)
                    {
                        nLargestNumberOfPointsInDisc = m_dicKeyDataPoint[i].NumberOfPointsInDisc;
                        hsKeyWithMostPointInDisc.Clear();
                        hsKeyWithMostPointInDisc.Add(m_dicKeyDataPoint[i].CaseID);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// This method removes a point from the F points remaining in discs of all other points.
        /// </summary>
        /// <param name="iKey">Point to be removed</param>
        /// <returns></returns>
        public string RemoveAPoint(int iKey)
        {
            string sErrorMsg = "";
            bool bRemoved = false;

            try
            {
                float fTemp;

                for (int i = 0; i < m_lstPIDX.Count; i++)
                {
                    // Points already excluded are left as they are, so removing the same key twice
                    // changes nothing.
                    if (m_dicKeyDataPoint[i].ExcludedForSSampling)
                        continue;

                    // The chosen point is only marked excluded. Other points still drop it from
                    // their remaining keys below.
                    if (iKey == i)
                    {
                        m_dicKeyDataPoint[i].ExcludedForSSampling = true;
                        continue;
                    }

                    // Returns on the first failure, and points earlier in the loop stay updated.
                    sErrorMsg = m_dicKeyDataPoint[i].RemoveAForeignPoint(iKey, out bRemoved);
                    if (sErrorMsg != "") goto FuncEnd;

                    //Identify the shortest distance again
                    if (bRemoved)
                    {
                        foreach (KeyValuePair<int, float> kvDistance in m_dicKeyDataPoint[i].m_dicFKeyDistance)
                        {
                            //Only pay attention to the distances of points in the discs
                            if (m_dicKeyDataPoint[i].m_hsRemainingFKeyInDisc.Contains(kvDistance.Key))
                            {
                                fTemp = kvDistance.Value;
                                if (fTemp == m_dicKeyDataPoint[i].ShortestDistanceInDisc)
                                {
                                    m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Add(kvDistance.Key);
                                }
                                else if (fTemp < m_dicKeyDataPoint[i].ShortestDistanceInDisc)
                                {
                                    m_dicKeyDataPoint[i].ShortestDistanceInDisc = fTemp;
                                    m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Clear();
                                    m_dicKeyDataPoint[i].HsFKeyWithShortestDistance.Add(kvDistance.Key);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

FuncEnd:
            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// This uses the number of remaining points in discs to find the point with the most points in its disc.
        /// </summary>
        /// <param name="nNumberOfRemainingPoints"></param>
        /// <param name="hsKeyWithMostPointInDisc"></param>
        /// <param name="nLargestNumberOfPointsInDisc"></param>
        /// <returns></returns>
        public string IdentifyLargestRemainingFPointsInDisc(out int nNumberOfRemainingPoints, out HashSet<int> hsKeyWithMostPointInDisc, out int nLargestNumberOfPointsInDisc)
        {
            string sErrorMsg = "";
            hsKeyWithMostPointInDisc = new HashSet<int>();
            nLargestNumberOfPointsInDisc = 0;
            nNumberOfRemainingPoints = 0;

            try
            {
                int nCount;
                int nTemp = 0;
                for (int i = 0; i < m_lstPIDX.Count; i++)
                {
                    if (m_dicKeyDataPoint[i].ExcludedForSSampling)
                    {
                        // Excluded points are counted so the remaining total can be derived: 10
                        // points with 3 excluded gives 7.
                        nTemp++;
                        continue;
                    }

                    nCount = m_dicKeyDataPoint[i].m_hsRemainingFKeyInDisc.Count;
                    // Counts start at 0, so a point with an empty disc ties the initial value and
                    // is added. If every remaining disc is empty, all remaining keys are returned
                    // with a largest count of 0.
                    if (nCount == nLargestNumberOfPointsInDisc)
                    {
                        // A tie adds i while a new largest adds CaseID. The two agree as long as
                        // CaseID equals the dictionary key, as CsvFileToDataSet sets it.
                        hsKeyWithMostPointInDisc.Add(i);
                    }
                    else if (nCount > nLargestNumberOfPointsInDisc)
                    {
                        nLargestNumberOfPointsInDisc = nCount;

                        hsKeyWithMostPointInDisc.Clear();
                        hsKeyWithMostPointInDisc.Add(m_dicKeyDataPoint[i].CaseID);
                    }
                }
                // Total minus excluded. This matches the loop only while m_lstPIDX covers every
                // dictionary key.
                nNumberOfRemainingPoints = m_dicKeyDataPoint.Count - nTemp;
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        public string GetPointWithShortestDistance(HashSet<int> hsKeyWithMostPointInDisc, out int iKeyWithShortestDistance)
        {
            string sErrorMsg = "";
            iKeyWithShortestDistance = -1;

            try
            {
                List<int> lstKeyWithMostPointInDisc = new List<int>(hsKeyWithMostPointInDisc);
                // Sorting makes ties deterministic. With strict < the smallest key among equal
                // shortest distances wins.
                lstKeyWithMostPointInDisc.Sort();
                                
                float fTempDistance;
                // Sentinel above any expected distance. If the set is empty, every key is excluded
                // or no distance is below it, the result stays -1.
                float fShortestDistance = 1e+35f;
                for (int index = 0; index < lstKeyWithMostPointInDisc.Count; index++) {
                    if (m_dicKeyDataPoint[lstKeyWithMostPointInDisc[index]].ExcludedForSSampling)
                        continue;

                    fTempDistance = m_dicKeyDataPoint[lstKeyWithMostPointInDisc[index]].ShortestDistanceInDisc;
                    if (fTempDistance < fShortestDistance)
                    {
                        iKeyWithShortestDistance = lstKeyWithMostPointInDisc[index];
                        fShortestDistance = fTempDistance;
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        /// <summary>
        /// Builds two histograms mapping neighbour count to number of points. {3: 2, 5: 1} means
        /// two points had 3 neighbours and one had 5.
        /// </summary>
        public string GetNPointsInDiscCount(out Dictionary<int, int> dic_NPointsInDisc_Count_BeforeRemoval, out Dictionary<int, int> dic_NPointsInDisc_Count_AfterRemoval)
        {
            string sErrorMsg = "";
            dic_NPointsInDisc_Count_BeforeRemoval = new Dictionary<int, int>();
            dic_NPointsInDisc_Count_AfterRemoval = new Dictionary<int, int>();

            try
            {
                int nNPointsInTheDisc;
                foreach (KeyValuePair<int, DataPoint> kvpDP in m_dicKeyDataPoint)
                {
                    // The before-removal histogram includes excluded points and uses the count
                    // stored by IdentifyFPointsInDisc.
                    nNPointsInTheDisc = kvpDP.Value.NumberOfPointsInDisc;
                    if (dic_NPointsInDisc_Count_BeforeRemoval.ContainsKey(nNPointsInTheDisc))
                    {
                        dic_NPointsInDisc_Count_BeforeRemoval[nNPointsInTheDisc]++;
                    }
                    else
                    {
                        dic_NPointsInDisc_Count_BeforeRemoval.Add(nNPointsInTheDisc, 1);
                    }

                    // The after-removal histogram covers only points still in play, using their
                    // current remaining keys.
                    if (kvpDP.Value.ExcludedForSSampling)
                        continue;
                    nNPointsInTheDisc = kvpDP.Value.m_hsRemainingFKeyInDisc.Count;
                    if (dic_NPointsInDisc_Count_AfterRemoval.ContainsKey(nNPointsInTheDisc))
                    {
                        dic_NPointsInDisc_Count_AfterRemoval[nNPointsInTheDisc]++;
                    }
                    else
                    {
                        dic_NPointsInDisc_Count_AfterRemoval.Add(nNPointsInTheDisc, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }

        public string SetPIDXList()
        {
            string sErrorMsg = "";

            try
            {
                // Sorted snapshot of the keys. Points added later are not included until this runs
                // again, and loops bounded by m_lstPIDX.Count would miss them.
                m_lstPIDX = new List<int>(m_dicKeyDataPoint.Keys);
                m_lstPIDX.Sort();
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg != "")
            {
                sErrorMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;
        }
    }
}
