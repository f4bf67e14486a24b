/*
 * Tracks the steady-state evaluation of one section. Configuration fields name the section, its
 * switch tag, the two output tags and the bad-tag limit, and counter fields collect violations
 * during a pass. The code relies on this order: ReInit, then the Incr methods as points are
 * checked, then CalcSS. Only ReInit sets the flags back to 1, and CalcSS can only lower them to 0
 * before writing them into the shared AppContentBase.m_dicTIDTagCVTB table. GetReport builds a
 * tab-separated text report from whatever the fields hold at that moment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel {
    public class SecInSsd {
        public int ID;          // Record id
        public string Name;     // Section name
        public string Description;  // Record description
        public int SwitchTag;   // The tag is Zero if the section is off
        public int SolutionSSD; // Tag id for holding SSD state
        public int RampSSD;     // Tag id for holding SSD state
        /// <summary>
        /// Limit on bad points for the section. CalcSS marks a flag not steady only when its count
        /// is greater than this value, so a limit of 0 tolerates no bad points.
        /// </summary>
        public int SSMaxBadTags;
        // Evaluation results.  Excluded is needed for
        // tag switches that, when = 0 : exclude evaluation as steady state.
        // Excluded or not yet evaluated is also used to exclude sections when
        // we need to know if we have ALL steady solution.
        public int NumSsdPoints;
        /// <summary>
        /// NumSsdPoints and NumAvgPoints are only raised by their Incr methods, cleared by ReInit
        /// and shown in the input report; no calculation here reads them.
        /// </summary>
        public int NumAvgPoints;
        /// <summary>
        /// Bad-point counts for the optimisation and ramp evaluations; CalcSS compares each one
        /// against SSMaxBadTags.
        /// </summary>
        public int NumBadOpt;
        public int NumBadRpt;

        /// <summary>
        /// Violation counts for heuristic deviation, heuristic trend and statistical deviation, as
        /// the output report labels them; they are used only for reporting.
        /// </summary>
        public int NumHDev;
        public int NumTDev;
        public int NumSDev;
        public float rOptSS; // 1 = steady. 0 = not steady.
        /// <summary>
        /// Same 1/0 meaning as rOptSS, for the ramp evaluation. Both are floats, the type
        /// OutputToTag writes to a tag's Value.
        /// </summary>
        public float rRampSS;
        /// <summary>
        /// Set only by ReInit from the switch tag and shown in the output report; CalcSS does not
        /// read it.
        /// </summary>
        public bool Excluded;
        // Saving this data for reporting.  Could just calculate when report is written
        public string HODevStatus;
        /// <summary>
        /// HODevStatus, RODevStatus and SODevStatus fill the optimisation column of the status
        /// report, and the other three fill the ramping column. ReInit sets all six to
        /// Resources.OK, and no code in this class changes them afterwards.
        /// </summary>
        public string HRDevStatus;
        public string RODevStatus;
        public string RRDevStatus;
        public string SODevStatus;
        public string SRDevStatus;

        /// <summary>
        /// Starts a new evaluation: zeroes every counter, sets both flags to 1 and every status to
        /// OK, then works out Excluded again from the switch tag. ID, Name, Description, the tag
        /// ids and SSMaxBadTags are not touched.
        /// </summary>
        public void ReInit() {
            string sMsg = "";
            try {
                NumBadOpt = 0;
                NumBadRpt = 0;
                rOptSS = 1;
                rRampSS = 1;
                HODevStatus = Resources.OK;
                HRDevStatus = Resources.OK;
                RODevStatus = Resources.OK;
                RRDevStatus = Resources.OK;
                SODevStatus = Resources.OK;
                SRDevStatus = Resources.OK;
                NumHDev = 0;
                NumTDev = 0;
                NumSDev = 0;
                NumSsdPoints = 0;
                NumAvgPoints = 0;

                Excluded = false;
                // if the switch tag is set and its value is 0 then exclude it
                if (SwitchTag > 0) {
                    string sTagID = SwitchTag.ToString();
                    if (AppContentBase.m_dicTIDTagCVTB.ContainsKey(sTagID)) {
                        TagCVTB rTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTagID];
                        // Only a current value of exactly 0 with quality code 2, 0 or 8 excludes
                        // the section; with any other quality code the value is ignored.
                        if ((rTagCVTB.ValQual == 2) || (rTagCVTB.ValQual == 0) || (rTagCVTB.ValQual == 8)) {
                            if (rTagCVTB.Value == 0) {
                                Excluded = true;
                            }
                        }
                    }
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            // Wrapping the error replaces the exception's type with plain Exception. When one
            // wrapped method calls another, as GetReport does through GetInputRpt and
            // GetTagNameByID, each level appends its own Routine= line. The final message
            // therefore lists the chain from the innermost method outwards.
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }
        /// <summary>
        /// Each Incr method adds 1 to a single counter; ReInit is the only place these counters are
        /// cleared.
        /// </summary>
        public void IncrBadOpt() {
            NumBadOpt++;
        }
        public void IncrBadRpt() {
            NumBadRpt++;
        }
        public void IncrNumHDev() {
            NumHDev++;
        }
        public void IncrNumTDev() {
            NumTDev++;
        }
        public void IncrNumSDev() {
            NumSDev++;
        }
        public void IncrNumSsdPoints() {
            NumSsdPoints++;
        }
        public void IncrNumAvgPoints() {
            NumAvgPoints++;
        }
        /// <summary>
        /// Writes rVal into the tag record for iTID and sets that record's quality to 0. A tag id
        /// of 0 is skipped, and an id not found in the table is skipped without any error.
        /// </summary>
        public void OutputToTag(int iTID, float rVal) {
            string sMsg = "";
            try {
                if (iTID != 0) {
                    string sTagID = iTID.ToString();
                    if (AppContentBase.m_dicTIDTagCVTB.ContainsKey(sTagID)) {
                        TagCVTB rTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTagID];
                        rTagCVTB.Value = rVal;
                        rTagCVTB.ValQual = 0;
                    }
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }
        /// <summary>
        /// Sets each flag to 0 when its bad count is strictly greater than SSMaxBadTags, and never
        /// sets it back to 1. For example, with SSMaxBadTags 2, NumBadOpt 2 leaves rOptSS at 1 and
        /// NumBadOpt 3 sets it to 0. Without a ReInit first, a flag stays at 0 from an earlier
        /// pass.
        /// </summary>
        public void CalcSS() {
            string sMsg = "";
            try {
                if (NumBadOpt > SSMaxBadTags) {
                    rOptSS = 0;
                }
                if (NumBadRpt > SSMaxBadTags) {
                    rRampSS = 0;
                }
                // Both flags are written on every call, rOptSS to SolutionSSD and rRampSS to
                // RampSSD, even when unchanged; each write is skipped if its tag id is 0.
                OutputToTag(SolutionSSD, rOptSS);
                OutputToTag(RampSSD, rRampSS);
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }
        /// <summary>
        /// Name of a tag for reports. Id 0 gives Resources.NoneParentheses, and an id not in the
        /// table gives Resources.ErrorRetrievingTagName instead of an exception.
        /// </summary>
        public string GetTagNameByID(int iTID) {
            string sMsg = "";
            string sTagName = "";
            try {
                if (iTID == 0) {
                    sTagName = Resources.NoneParentheses;
                } else {
                    string sTagID = iTID.ToString();
                    if (AppContentBase.m_dicTIDTagCVTB.ContainsKey(sTagID)) {
                        sTagName = AppContentBase.m_dicTIDTagCVTB[sTagID].Name;
                    } else {
                        sTagName = Resources.ErrorRetrievingTagName;
                    }
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sTagName;
        }
        /// <summary>
        /// Builds the input part of the report with one line per setting, the lines joined with
        /// CrLf. Tag settings are shown by name through GetTagNameByID.
        /// </summary>
        private string GetInputRpt() {
            string sMsg = "";
            string sRpt = "";
            string[] sParts = new string[2];
            List<string> lstParts = new List<string>();
            try {


                // Each row is the label plus a colon, a tab, then the value. The two-element
                // sParts array is reused for every row, which works because string.Join has built
                // the row string before the next row overwrites the array.
                sParts[0] = Resources.SectionName + Constants.cColon;
                sParts[1] = Name;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.Description + Constants.cColon;
                sParts[1] = Description;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.SwitchTag + Constants.cColon;
                sParts[1] = GetTagNameByID(SwitchTag);
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.TagForHoldingOptimizationSteadyStateStatus + Constants.cColon;
                sParts[1] = GetTagNameByID(SolutionSSD);
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.TagForHoldingRampSteadyStateStatus + Constants.cColon;
                sParts[1] = GetTagNameByID(RampSSD);
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.MaximumNumberOfBadPointsAllowed + Constants.cColon;
                sParts[1] = SSMaxBadTags.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.NumberOfSSDPoints + Constants.cColon;
                sParts[1] = NumSsdPoints.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.NumberOfAveragePoints + Constants.cColon;
                sParts[1] = NumAvgPoints.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sRpt = string.Join(Constants.cCrLf, lstParts);
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sRpt;
        }
        /// <summary>
        /// Output part of the report: the exclusion flag as Resources.Yes or Resources.No, then the
        /// violation and bad-point counters, in the same label-tab-value row format.
        /// </summary>
        private string GetOutputRpt() {
            string sMsg = "";
            string sRpt = "";
            string[] sParts = new string[2];
            List<string> lstParts = new List<string>();
            try {
                sParts[0] = Resources.ExcludedFromOverallSteadyStateEvaluation;
                if (Excluded) {
                    sParts[1] = Resources.Yes;
                } else {
                    sParts[1] = Resources.No;
                }
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.NumberOfHeuristicDeviationViolations + Constants.cColon;
                sParts[1] = NumHDev.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.NumberOfHeuristicTrendViolations + Constants.cColon;
                sParts[1] = NumTDev.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.NumberOfStatisticalDeviationViolations + Constants.cColon;
                sParts[1] = NumSDev.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.TotalNumberOfBadOptimizeSSDPoints + Constants.cColon;
                sParts[1] = NumBadOpt.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.TotalNumberOfBadRampSSDPoints + Constants.cColon;
                sParts[1] = NumBadRpt.ToString();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sRpt = string.Join(Constants.cCrLf, lstParts);
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sRpt;
        }
        /// <summary>
        /// Status part as a three-column, tab-separated table whose header row has an empty first
        /// cell followed by the optimisation and ramping titles.
        /// </summary>
        private string GetStatusRpt() {
            string sMsg = "";
            string sRpt = "";
            string[] sParts = new string[3];
            List<string> lstParts = new List<string>();
            try {
                sParts[0] = "";
                sParts[1] = Resources.OptimizationSS;
                sParts[2] = Resources.RampingSS;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.Status;
                // The Status row comes from the flags, the three deviation rows copy the stored
                // status strings, and the bad-points row is worked out again from the counters.
                sParts[1] = GetOptStatus();
                sParts[2] = GetRampStatus();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.HeuristicalDeviation;
                sParts[1] = HODevStatus;
                sParts[2] = HRDevStatus;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.HeuristicalTrendDeviation;
                sParts[1] = RODevStatus;
                sParts[2] = RRDevStatus;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.StatisticalDeviation;
                sParts[1] = SODevStatus;
                sParts[2] = SRDevStatus;
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sParts[0] = Resources.BadPoints;
                sParts[1] = GetOptBadPointStatus();
                sParts[2] = GetRampBadPointStatus();
                lstParts.Add(string.Join(Constants.cTab, sParts));

                sRpt = string.Join(Constants.cCrLf, lstParts);
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sRpt;
        }
        /// <summary>
        /// Joins the input, output and status parts so that the text reads input, CrLf,
        /// "SubSection-", CrLf, output, CrLf, "SubSection-", CrLf, status. Called before CalcSS, it
        /// shows the flags as ReInit left them, at 1.
        /// </summary>
        public string GetReport() {
            string sMsg = "";
            string sRpt = "";
            string[] sParts = new string[3];
            try {
                sParts[0] = GetInputRpt();
                sParts[1] = GetOutputRpt();
                sParts[2] = GetStatusRpt();

                sRpt = string.Join(Constants.cCrLf + "SubSection" +
                     "-" + Constants.cCrLf, sParts);
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sRpt;
        }
        /// <summary>
        /// Any non-zero rOptSS reports as Steady; only an exact 0 reports Resources.NotSteady2.
        /// </summary>
        private string GetOptStatus() {
            string sMsg = "";
            string sStatus = "";
            try {
                if (rOptSS == 0) {
                    sStatus = Resources.NotSteady2;
                } else {
                    sStatus = Resources.Steady;
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sStatus;
        }
        /// <summary>
        /// Same rule as GetOptStatus, applied to rRampSS.
        /// </summary>
        private string GetRampStatus() {
            string sMsg = "";
            string sStatus = "";
            try {
                if (rRampSS == 0) {
                    sStatus = Resources.NotSteady2;
                } else {
                    sStatus = Resources.Steady;
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sStatus;
        }
        /// <summary>
        /// Uses the application-wide limit AppContentBase.m_SSMaxBadTags, not this section's
        /// SSMaxBadTags that CalcSS uses. With the same strict greater-than test, only a count
        /// above that limit shows NotOK.
        /// </summary>
        private string GetOptBadPointStatus() {
            string sMsg = "";
            string sStatus = "";
            try {
                if (NumBadOpt > AppContentBase.m_SSMaxBadTags) {
                    sStatus = Resources.NotOK;
                } else {
                    sStatus = Resources.OK;
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sStatus;
        }
        /// <summary>
        /// Ramp counterpart of GetOptBadPointStatus, testing NumBadRpt against the same
        /// application-wide limit.
        /// </summary>
        private string GetRampBadPointStatus() {
            string sMsg = "";
            string sStatus = "";
            try {
                if (NumBadRpt > AppContentBase.m_SSMaxBadTags) {
                    sStatus = Resources.NotOK;
                } else {
                    sStatus = Resources.OK;
                }
            } catch (System.Exception e) {
                sMsg = e.Message + Constants.cCrLf + e.StackTrace;
            }
            if (sMsg.Length > 0) {
                sMsg = sMsg + Constants.cCrLf +
                        "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
            return sStatus;
        }
    }
}
