/*
 * Loads a tag's raw data points from a text file, adjusts them against bad-data slices and P
 * matches, and answers lookups for the point in effect at a given time. RawDataFromFile drives the
 * load: GetRawDataFromFile parses the points into m_lstRawDataPoint in time order,
 * ProcessBadDataSlices then interpolates or marks them, and ProcessPMatches marks further points
 * bad. GetARawDataPoint reads that list through the shared cursor m_CurrentPosition, which
 * InitializeCurrentPosition resets and LocateFirstSuitablePoint sets by binary search. The
 * string-returning methods give an empty string on success and a message with the routine name
 * appended on failure, while the Initialize methods and InitializeCurrentPosition throw that
 * message instead. TagRawValue and TagValueQuality only hold values behind plain properties.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
    /// <summary>
    /// Owns one tag's point list and the lookup cursor into it. The list must be loaded by
    /// RawDataFromFile before the Process methods or lookups are used.
    /// </summary>
    public class TagRawData
    {
        /// <summary>
        /// Index of the point found by the last lookup. A value of -1 means no position is known,
        /// so the next interior lookup does a binary search instead of a forward scan.
        /// </summary>
        int m_CurrentPosition;

        /// <summary>
        /// Passed to TagRawDataPoint.LineToObject for every data line, so it must be set before
        /// loading. It defaults to DataType_Single.
        /// </summary>
        public TagDataType ValueDataType;
        /// <summary>
        /// After a successful load, timestamps are strictly increasing because equal or falling
        /// timestamps are either rejected or reduced to one point. It is null before loading and
        /// after a failed load.
        /// </summary>
        public List<TagRawDataPoint> m_lstRawDataPoint;

        public TagRawData()
        {
            Initialize();
        }
        /// <summary>
        /// Initialize runs first so that this type replaces the default it sets.
        /// </summary>
        public TagRawData(TagDataType iValueDataType)
        {
            Initialize();
            ValueDataType = iValueDataType;
        }
        /// <summary>
        /// Leaves the list null; the Process methods read its Count directly, so calling them
        /// before a load fails with a returned message.
        /// </summary>
        private void Initialize()
        {
            string sMsgAllTag = "";
            try
            {
                m_lstRawDataPoint = null;

                m_CurrentPosition = -1;

                ValueDataType = TagDataType.DataType_Single;
            }
            catch (Exception Ex)
            {
                sMsgAllTag = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTag.Length > 0)
            {
                sMsgAllTag = sMsgAllTag + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgAllTag);
            }
        }
        /// <summary>
        /// With the flag set, the cursor is placed one before idxStartActual, so the next forward
        /// scan in GetARawDataPoint starts exactly at idxStartActual; otherwise -1 forces a binary
        /// search.
        /// </summary>
        public void InitializeCurrentPosition(bool bSameAvgPeriodAndNoSSD, int idxStartActual)
        {
            string sMsgAllTag = "";
            try
            {
                if (bSameAvgPeriodAndNoSSD)
                {
                    m_CurrentPosition = idxStartActual - 1;
                }
                else
                {
                    m_CurrentPosition = -1;
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTag = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTag.Length > 0)
            {
                sMsgAllTag = sMsgAllTag + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgAllTag);
            }
        }
        /// <summary>
        /// Fills the caller's list through ref and returns an error message or an empty string. On
        /// a parse or ordering error the points read so far stay in the list.
        /// </summary>
        public static string GetRawDataFromFile(string sFilePathName, TagDataType iValueDataType, ref List<TagRawDataPoint> lstRawDataPoint)
        {
            string sMsg = "";
            try
            {
                // An existing list is cleared and reused, so the caller's reference stays valid.
                if (lstRawDataPoint == null)
                {
                    lstRawDataPoint = new List<TagRawDataPoint>();
                }
                else
                {
                    lstRawDataPoint.Clear();
                }

                string sFileContent;

                sMsg = FileFolderUtils.GetFileContent(out sFileContent, sFilePathName);
                if (sMsg == "")
                {
                    string[] sDataPointString = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                    // The first five lines are headings and are never parsed. A file with exactly
                    // five lines passes this check and yields an empty list with no error.
                    if (sDataPointString.Length < 5)
                    {
                        sMsg = string.Format(AOLLocalization.Properties.Resources.ATagRawDataFileMustContainAtLeast5HeadingLinesFileHasOnlyLines,
                                             sFilePathName, sDataPointString.Length.ToString());
                    }
                    else
                    {
                        TagRawDataPoint trdp;
                        TagRawDataPoint trdpPrevious = null;
                        for (int i = 5; i < sDataPointString.Length; i++)
                        {
                            // Blank lines are skipped and do not take part in the timestamp
                            // comparisons.
                            if (string.IsNullOrWhiteSpace(sDataPointString[i]))
                            {
                                continue;
                            }
                            // A line that fails to parse stops the whole load; later lines are not
                            // read.
                            sMsg = TagRawDataPoint.LineToObject(sDataPointString[i], iValueDataType, out trdp);
                            if (sMsg != "")
                            {
                                break;
                            }
                            if (trdpPrevious != null)
                            {
                                // Two points with the same timestamp are allowed only if exactly
                                // one of them is OnPlot; the OnPlot one is kept.
                                if (trdpPrevious.TimeStamp == trdp.TimeStamp)
                                {
                                    if (trdpPrevious.OnPlot == trdp.OnPlot)
                                    {
                                        sMsg = AOLLocalization.Properties.Resources.TheTimestampsForTheFollowingTwoLinesAreNotInAnAscendingOrder + "\r\n"
                                               + sDataPointString[i - 1] + "\r\n" + sDataPointString[i];
                                        break;
                                    }
                                    // Skipping here keeps trdpPrevious on the kept point, so a
                                    // third point with the same timestamp is compared against it.
                                    if (trdpPrevious.OnPlot) //the later record is an error point
                                    {
                                        continue;
                                    }
                                    //the earlier record is an error point
                                    else
                                    {
                                        // The earlier point was already added to the list, so it
                                        // is removed as the last entry and replaced by the current
                                        // point below.
                                        lstRawDataPoint.RemoveAt(lstRawDataPoint.Count - 1);
                                    }
                                }
                                else if (trdpPrevious.TimeStamp > trdp.TimeStamp)
                                {
                                    sMsg = AOLLocalization.Properties.Resources.TheTimestampsForTheFollowingTwoLinesAreNotInAnAscendingOrder + "\r\n"
                                           + sDataPointString[i - 1] + "\r\n" + sDataPointString[i];
                                    break;
                                }
                            }
                            trdpPrevious = trdp;
                            lstRawDataPoint.Add(trdp);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                sMsg = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            // Unlike Initialize, failures here are returned rather than thrown.
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
        /// <summary>
        /// Order matters: bad slices are applied before P matches, so P-match marking can override
        /// interpolated "G" values with "B". Either list may be empty but not null, because Count
        /// is read directly.
        /// </summary>
        public string RawDataFromFile(string sFilePathName, List<BasDataSliceInSSD> lstBasDataSlice, List<PMatchInSSD> lstPMatchInSSD)
        {
            string sMsgAllTest = "";
            try
            {
                sMsgAllTest = GetRawDataFromFile(sFilePathName, ValueDataType, ref m_lstRawDataPoint);

                if (sMsgAllTest == "" && lstBasDataSlice.Count > 0)
                {
                    sMsgAllTest = ProcessBadDataSlices(lstBasDataSlice);
                }

                if (sMsgAllTest == "" && lstPMatchInSSD.Count > 0)
                {
                    sMsgAllTest = ProcessPMatches(lstPMatchInSSD);
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest.Length > 0)
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // After any failure the list is discarded and set to null, so GetARawDataPoint
                // returns no point until a later load succeeds.
                if (m_lstRawDataPoint != null)
                {
                    m_lstRawDataPoint.Clear();
                    m_lstRawDataPoint = null;
                }
            }
            return sMsgAllTest;
        }
        /// <summary>
        /// Marks as "B" every point whose timestamp lies within a P match's start and end, with
        /// both ends included.
        /// </summary>
        public string ProcessPMatches(List<PMatchInSSD> lstPMatchInSSD)
        {
            string sMsgAllTest = "";
            try
            {
                if (m_lstRawDataPoint.Count == 0)
                {
                    return sMsgAllTest;
                }
                // A single point inside any match is marked and the method returns; if it lies in
                // none, the general loop below runs and marks nothing more.
                if(m_lstRawDataPoint.Count == 1)
                {
                    DateTime dtOnly = m_lstRawDataPoint[0].TimeStamp;
                    for (int iPMatch = 0; iPMatch < lstPMatchInSSD.Count; iPMatch++)
                    {
                        if (dtOnly >= lstPMatchInSSD[iPMatch].StartTime && dtOnly <= lstPMatchInSSD[iPMatch].EndTime)
                        {
                            m_lstRawDataPoint[0].Qual = "B";
                            return sMsgAllTest;
                        }
                    }
                }
                int idxStart, idxEnd;
                for (int iPMatch = 0; iPMatch < lstPMatchInSSD.Count; iPMatch++)
                {
                    // idxStart is the first point at or after the match start; an index equal to
                    // Count means no such point, so the match is skipped.
                    sMsgAllTest = AOLSort.BSearchForMatchOrNext(lstPMatchInSSD[iPMatch].StartTime, m_lstRawDataPoint, out idxStart);
                    if(sMsgAllTest != "")
                    {
                        break;
                    }
                    if (idxStart < m_lstRawDataPoint.Count)
                    {
                        // idxEnd is the last point at or before the match end. If the match falls
                        // between two points, idxEnd is below idxStart and SetPointsInSliceToBad
                        // marks nothing.
                        sMsgAllTest = AOLSort.BSearchForMatchOrPrevious(lstPMatchInSSD[iPMatch].EndTime, m_lstRawDataPoint, out idxEnd);
                        if(sMsgAllTest != "")
                        {
                            break;
                        }
                        if (idxEnd >= 0)
                        {
                            sMsgAllTest = SetPointsInSliceToBad(lstPMatchInSSD[iPMatch].StartTime, idxStart,
                                                                lstPMatchInSSD[iPMatch].EndTime, idxEnd, true);
                            if(sMsgAllTest != "")
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest != "")
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;

        }
        /// <summary>
        /// Validates every slice first, then runs two passes: slices with DataOption BasDataUse are
        /// bridged by linear interpolation, and all other slices mark their points "B".
        /// </summary>
        public string ProcessBadDataSlices(List<BasDataSliceInSSD> lstBasDataSlice)
        {
            string sMsgAllTest = "";
            try
            {
                if (m_lstRawDataPoint.Count == 0)
                {
                    return sMsgAllTest;
                }
                if (lstBasDataSlice != null && lstBasDataSlice.Count > 0)
                {
                    foreach (BasDataSliceInSSD bds in lstBasDataSlice)
                    {
                        // Each invalid slice adds its own message, so all of them are reported
                        // together, and the non-empty message then skips both passes below.
                        if (bds.StartTime >= bds.EndTime)
                        {
                            sMsgAllTest += string.Format(AOLLocalization.Properties.Resources.InvalidBadSliceStartTimeIsLaterThanEndTime,
                                                         bds.StartTime.ToString(), bds.EndTime.ToString());
                        }
                    }
                }
                // A single point cannot be interpolated, so only the marking slices apply to it,
                // with both ends included.
                if (sMsgAllTest.Length == 0 && m_lstRawDataPoint.Count == 1)
                {
                    DateTime dtOnly = m_lstRawDataPoint[0].TimeStamp;
                    for (int i = 0; i < lstBasDataSlice.Count; i++)
                    {
                        if (lstBasDataSlice[i].DataOption != (int)AnalysisStartTimeOption.BasDataUse)
                        {
                            if (dtOnly >= lstBasDataSlice[i].StartTime && dtOnly <= lstBasDataSlice[i].EndTime)
                            {
                                m_lstRawDataPoint[0].Qual = "B";
                                return sMsgAllTest;
                            }
                        }
                    }
                }
                int idxStart, idxEnd;
                // Interpolation runs over all slices before any marking, so the anchor qualities
                // it checks come from the file and from earlier interpolations, not from the
                // marking pass or the P matches.
                for (int i = 0; sMsgAllTest == "" && i < lstBasDataSlice.Count; i++)
                {
                    if (lstBasDataSlice[i].DataOption == (int)AnalysisStartTimeOption.BasDataUse)
                    {
                        // The left anchor is the point at or before the slice start. It must exist
                        // and must not be the last point, since a right anchor has to follow it.
                        sMsgAllTest = AOLSort.BSearchForMatchOrPrevious(lstBasDataSlice[i].StartTime, m_lstRawDataPoint, out idxStart);
                        if(sMsgAllTest != "")
                        {
                            break;
                        }
                        if (idxStart != -1 && idxStart < m_lstRawDataPoint.Count - 1)
                        {
                            // The right anchor is the point at or after the slice end. The code
                            // skips the slice when it gets 0 or int.MaxValue back.
                            sMsgAllTest = AOLSort.BSearchForMatchOrNext(lstBasDataSlice[i].EndTime, m_lstRawDataPoint, out idxEnd);
                            if(sMsgAllTest != "")
                            {
                                break;
                            }
                            if (idxEnd > 0 && idxEnd != int.MaxValue)
                            {
                                sMsgAllTest = LinearIntrapolation(lstBasDataSlice[i].StartTime, idxStart,
                                                                  lstBasDataSlice[i].EndTime, idxEnd);
                                if(sMsgAllTest != "")
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                // The marking pass uses the same inclusive start-or-next and end-or-previous
                // search as ProcessPMatches.
                for (int i = 0; sMsgAllTest == "" && i < lstBasDataSlice.Count; i++)
                {
                    if (lstBasDataSlice[i].DataOption != (int)AnalysisStartTimeOption.BasDataUse)
                    {
                        sMsgAllTest = AOLSort.BSearchForMatchOrNext(lstBasDataSlice[i].StartTime, m_lstRawDataPoint, out idxStart);
                        if(sMsgAllTest != "")
                        {
                            break;
                        }
                        if (idxStart < m_lstRawDataPoint.Count)
                        {
                            sMsgAllTest = AOLSort.BSearchForMatchOrPrevious(lstBasDataSlice[i].EndTime, m_lstRawDataPoint, out idxEnd);
                            if(sMsgAllTest != "")
                            {
                                break;
                            }
                            if (idxEnd >= 0)
                            {
                                sMsgAllTest = SetPointsInSliceToBad(lstBasDataSlice[i].StartTime, idxStart, 
                                                                    lstBasDataSlice[i].EndTime, idxEnd, true);
                                if(sMsgAllTest != "")
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest != "")
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;
        }
        /// <summary>
        /// Marks points idxFrom through idxTo as "B". Boundary points whose timestamp equals the
        /// slice edge are kept only when bIncludeBorderPoints is true. For points at 10:00, 10:05
        /// and 10:10 and a slice from 10:00 to 10:07, the indexes are 0 and 1: true marks 0 and 1,
        /// false marks only 1.
        /// </summary>
        private string SetPointsInSliceToBad(DateTime dtStartTime, int idxStart, DateTime dtEndTime, int idxEnd, bool bIncludeBorderPoints)
        {
            string sMsgAllTest = "";
            try
            {
                int idxFrom;
                if (dtStartTime == m_lstRawDataPoint[idxStart].TimeStamp)
                {
                    if (bIncludeBorderPoints)
                    {
                        idxFrom = idxStart;
                    }
                    else
                    {
                        idxFrom = idxStart + 1;
                    }
                }
                else
                {
                    // A start point that does not equal the edge already lies after it, so it is
                    // always included.
                    idxFrom = idxStart;
                }
                int idxTo;
                if (dtEndTime == m_lstRawDataPoint[idxEnd].TimeStamp)
                {
                    if (bIncludeBorderPoints)
                    {
                        idxTo = idxEnd;
                    }
                    else
                    {
                        idxTo = idxEnd - 1;
                    }
                }
                else
                {
                    idxTo = idxEnd;
                }
                for (int i = idxFrom; i <= idxTo; i++)
                {
                    m_lstRawDataPoint[i].Qual = "B";
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest != "")
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;
        }
        /// <summary>
        /// Replaces the values of the points strictly between the two anchors with a straight line
        /// drawn between the anchor values. The anchors themselves are never changed.
        /// </summary>
        private string LinearIntrapolation(DateTime dtStartTime, int idxStart, DateTime dtEndTime, int idxEnd)
        {
            string sMsgAllTest = "";
            try
            {
                int idxSliceStart, idxSliceEnd;
                idxSliceStart = idxStart + 1;
                idxSliceEnd = idxEnd - 1;
                // Anchors that are next to each other leave no interior points, so there is
                // nothing to do.
                if (idxSliceStart > idxSliceEnd)
                {
                    return sMsgAllTest;
                }

                string sQualStart = m_lstRawDataPoint[idxStart].Qual;
                string sQualEnd = m_lstRawDataPoint[idxEnd].Qual;
                // An anchor marked "B" cannot be used to interpolate, so the interior points are
                // marked "B" instead.
                if (sQualStart == "B" || sQualEnd == "B")
                {
                    for (int i = idxSliceStart; i <= idxSliceEnd; i++)
                    {
                        m_lstRawDataPoint[i].Qual = "B";
                    }
                    return sMsgAllTest;
                }
                if(idxEnd - idxStart <= 1 )
                {
                    return sMsgAllTest;
                }


                double dValueStart, dValueEnd;
                dValueStart = m_lstRawDataPoint[idxStart].TheValue;
                dValueEnd = m_lstRawDataPoint[idxEnd].TheValue;
                double dRateOAStartTime, dRateOAEntTimed;
                dRateOAStartTime = m_lstRawDataPoint[idxStart].TimeStamp.ToOADate();
                dRateOAEntTimed = m_lstRawDataPoint[idxEnd].TimeStamp.ToOADate();
                // The slope is in value per OLE Automation day; only ratios of times are used, so
                // the unit cancels out. With anchors 2 at 10:00 and 12 at 10:10, a point at 10:04
                // gets 2 + (4/10)·10 = 6. Strictly increasing timestamps keep the divisor
                // non-zero.
                double dBaseValue = (dValueEnd - dValueStart) / (dRateOAEntTimed - dRateOAStartTime);
                for (int i = idxSliceStart; i <= idxSliceEnd; i++)
                {
                    m_lstRawDataPoint[i].Qual = "G";
                    // Each interpolated point is marked "G", and its value is cast down to float.
                    m_lstRawDataPoint[i].TheValue = (float)(dValueStart + (m_lstRawDataPoint[i].TimeStamp.ToOADate() - dRateOAStartTime) * dBaseValue);
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest != "")
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;
        }
        /// <summary>
        /// Returns in xTagRawDataPoint the last point at or before dtTime, or null when no point is
        /// close enough; the cursor is updated for the next call. Before the first point, or with
        /// no list, it always returns null.
        /// </summary>
        public string GetARawDataPoint(DateTime dtTime, out TagRawDataPoint xTagRawDataPoint)
        {
            string sMsgAllTest = "";
            xTagRawDataPoint = null;
            try
            {
                if (m_lstRawDataPoint == null)
                {
                    return sMsgAllTest;
                }
                if (m_lstRawDataPoint.Count == 0)
                {
                    return sMsgAllTest;
                }
                TimeSpan tDiff;
                DateTime dtTimeStampFF = m_lstRawDataPoint[0].TimeStamp;
                if (dtTime < dtTimeStampFF)
                {
                    return sMsgAllTest;
                }
                if (dtTime == dtTimeStampFF)
                {
                    xTagRawDataPoint = m_lstRawDataPoint[0];
                    m_CurrentPosition = 0;
                    return sMsgAllTest;
                }
                // With one point, only a time within AOLConstants.NTicksForOneMinutes after it
                // gets that point; the cursor is set to 0 either way.
                if (m_lstRawDataPoint.Count == 1)
                {
                    tDiff = dtTime - dtTimeStampFF;
                    if (tDiff.Ticks < AOLConstants.NTicksForOneMinutes)
                    {
                        xTagRawDataPoint = m_lstRawDataPoint[0];
                    }
                    m_CurrentPosition = 0;
                    return sMsgAllTest;
                }
                DateTime dtTimeStampLast = m_lstRawDataPoint[m_lstRawDataPoint.Count - 1].TimeStamp;
                if (dtTime == dtTimeStampLast)
                {
                    xTagRawDataPoint = m_lstRawDataPoint[m_lstRawDataPoint.Count - 1];
                    m_CurrentPosition = m_lstRawDataPoint.Count - 1;
                    return sMsgAllTest;
                }
                // After the last point, the allowed gap is one minute, built here with TimeSpan
                // rather than the constant.
                if (dtTime > dtTimeStampLast)
                {
                    tDiff = dtTime - dtTimeStampLast;
                    if (tDiff.Ticks < TimeSpan.FromMinutes(1.00).Ticks)
                    {
                        xTagRawDataPoint = m_lstRawDataPoint[m_lstRawDataPoint.Count - 1];
                    }
                    m_CurrentPosition = m_lstRawDataPoint.Count - 1;
                    return sMsgAllTest;
                }
                bool bExactMatch;
                // Times strictly between the first and last points get here. Without a cursor, a
                // binary search finds the point, and a non-exact match is accepted within
                // AOLConstants.NTicksForOneDay.
                if (m_CurrentPosition < 0)
                {
                    sMsgAllTest = LocateFirstSuitablePoint(dtTime, out bExactMatch);
                    if (sMsgAllTest == "")
                    {
                        if (bExactMatch)
                        {
                            xTagRawDataPoint = m_lstRawDataPoint[m_CurrentPosition];
                        }
                        else
                        {
                            tDiff = dtTime - m_lstRawDataPoint[m_CurrentPosition].TimeStamp;
                            if (tDiff.Ticks < AOLConstants.NTicksForOneDay)
                            {
                                xTagRawDataPoint = m_lstRawDataPoint[m_CurrentPosition];
                            }
                        }
                    }
                }
                else
                {
                    // The forward scan only looks ahead of the cursor, so callers must ask for
                    // non-decreasing times or reset the cursor with InitializeCurrentPosition.
                    // Because dtTime is before the last point, the scan always finds a later
                    // point.
                    for (int idx = m_CurrentPosition + 1; idx < m_lstRawDataPoint.Count; idx++)
                    {
                        if (m_lstRawDataPoint[idx].TimeStamp > dtTime)
                        {
                            //Nothing with QA, just based on time
                            tDiff = dtTime - m_lstRawDataPoint[idx - 1].TimeStamp;
                            if (tDiff.Ticks < AOLConstants.NTicksForOneDay)
                            {
                                xTagRawDataPoint = m_lstRawDataPoint[idx - 1];
                            }
                            m_CurrentPosition = idx - 1;
                            //This branch here is for tag summary calculation, not for alarm log, so if it is a QA = "B", we need to find the previous min is data, unless the
                            //number of min in range is too far from the current time of interest, where we just don't care            
                            if ((xTagRawDataPoint != null) && (!xTagRawDataPoint.OnPlot))
                            {
                                // The walk steps back to earlier points while they stay within
                                // AOLConstants.NTicksForOneMinutes of dtTime, ending at the
                                // earliest of them. It never picks index 0 and does not move the
                                // cursor.
                                while ((--idx > 1)
                                       && (m_lstRawDataPoint[idx - 1] != null)
                                       && ((dtTime - m_lstRawDataPoint[idx - 1].TimeStamp).Ticks < AOLConstants.NTicksForOneMinutes))
                                {
                                    xTagRawDataPoint = m_lstRawDataPoint[idx - 1];
                                }
                            }
                            return sMsgAllTest;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest.Length > 0)
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;
        }
        /// <summary>
        /// The caller guarantees at least two points and dtTime strictly between the first and last
        /// timestamps. It sets the cursor to the exact match or to the last point before dtTime.
        /// </summary>
        private string LocateFirstSuitablePoint(DateTime dtTime, out bool bExactMatch)
        {
            string sMsgAllTest = "";
            bExactMatch = false;
            try
            {
                // With two points, dtTime lies between them, so the first point is the answer and
                // cannot match exactly.
                if (m_lstRawDataPoint.Count == 2)
                {
                    m_CurrentPosition = 0;
                    return sMsgAllTest;
                }
                int iFrom, iTo;
                iFrom = 0;
                iTo = m_lstRawDataPoint.Count - 1;
                int iMid;
                // Invariant: timestamp[iFrom] < dtTime < timestamp[iTo]. For timestamps 0, 10, 20,
                // 30, 40 and dtTime 25: mid 2 gives iFrom=2, mid 3 gives iTo=3, and they are
                // adjacent, so the cursor is 2.
                do
                {
                    iMid = iFrom + (iTo - iFrom) / 2;
                    DateTime dtAt = m_lstRawDataPoint[iMid].TimeStamp;
                    if (dtTime == dtAt)
                    {
                        bExactMatch = true;
                        m_CurrentPosition = iMid;
                        break;
                    }
                    else if (dtTime < dtAt)
                    {
                        iTo = iMid;
                    }
                    else
                    {
                        iFrom = iMid;
                    }
                } while (iTo != iFrom + 1);
                if (!bExactMatch)
                {
                    m_CurrentPosition = iFrom;
                }
            }
            catch (Exception Ex)
            {
                sMsgAllTest = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTest.Length > 0)
            {
                sMsgAllTest = sMsgAllTest + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsgAllTest;
        }
    }

    /// <summary>
    /// Holds one raw value as text and as a number, with its timestamp, OnPlot flag and quality.
    /// TimeStamp is not set by Initialize and keeps the default DateTime until assigned.
    /// </summary>
    public class TagRawValue
    {
        string m_TimeStampString;
        DateTime m_TimeStamp;
        bool m_OnPlot;
        double m_ValueDouble;
        string m_ValueString;
        string m_Quality;
        public TagRawValue()
        {
            Initialize();
        }
        private void Initialize()
        {
            string sMsgAllTag = "";
            try
            {
                m_TimeStampString = "";

                m_OnPlot = false;
                // ValueDouble starts at 1E+35 rather than zero, so an unset value is not 0.
                m_ValueDouble = 1E+35;

                m_ValueString = "";
                m_Quality = "";
            }
            catch (Exception Ex)
            {
                sMsgAllTag = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTag.Length > 0)
            {
                sMsgAllTag = sMsgAllTag + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgAllTag);
            }
        }


        public string TimeStampString
        {
            get { return m_TimeStampString; }
            set { m_TimeStampString = value; }
        }
        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }
        public bool OnPlot
        {
            get { return m_OnPlot; }
            set { m_OnPlot = value; }
        }
        public double ValueDouble
        {
            get { return m_ValueDouble; }
            set { m_ValueDouble = value; }
        }
        public string ValueString
        {
            get { return m_ValueString; }
            set { m_ValueString = value; }
        }
        public string Quality
        {
            get { return m_Quality; }
            set { m_Quality = value; }
        }
    }
    /// <summary>
    /// Holds a value string and quality for a named data set; the strings start empty.
    /// </summary>
    public class TagValueQuality
    {
        /// <summary>
        /// Not set by Initialize, so DataSetName is null until assigned, unlike the other two
        /// strings.
        /// </summary>
        string m_dataSetName;
        string m_ValueString;
        string m_Quality;
        public TagValueQuality()
        {
            Initialize();
        }
        private void Initialize()
        {
            string sMsgAllTag = "";
            try
            {
                m_ValueString = "";
                m_Quality = "";
            }
            catch (Exception Ex)
            {
                sMsgAllTag = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sMsgAllTag.Length > 0)
            {
                sMsgAllTag = sMsgAllTag + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsgAllTag);
            }
        }

        public string DataSetName
        {
            get { return m_dataSetName; }
            set { m_dataSetName = value; }
        }
        public string ValueString
        {
            get { return m_ValueString; }
            set { m_ValueString = value; }
        }
        public string Quality
        {
            get { return m_Quality; }
            set { m_Quality = value; }
        }
    }
}
