/*
 * Keeps the summary of one run (name, description, start and end times, duration, two percentages,
 * status and details) and moves it between a line-based text file and the DCRuns table.
 * ToFileContent writes the file first and touches the database only if that write returned no
 * error, then confirms the new row with a count query. FromFileContent rebuilds an object from the
 * same text, parsing the times with en-US culture. Both report failure as a returned string, empty
 * meaning success, with the routine name appended, while Initialize throws instead.
 */
namespace WelraRel
{
    using AOLLocalization.Properties;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;

    public class DCRunSummary
    {
        public string Name;
        public string Description;
        public DateTime StartTime;
        public DateTime EndTime;
        /// <summary>
        /// Text form of EndTime minus StartTime, e.g. a 90-minute run gives "01:30:00".
        /// </summary>
        public string Duration;
        /// <summary>
        /// Both percentages start at 1E+35f from Initialize and are written to the database with
        /// en-US formatting.
        /// </summary>
        public float PercentAtSteadyState;
        public float PercentGood;
        public string DCRunStatus;
        public string DCRunDetails;

        public DCRunSummary()
        {
            this.Initialize();
        }

        /// <summary>
        /// Duration is derived from the two times, so an end before the start gives a negative span
        /// such as "-00:05:00".
        /// </summary>
        public DCRunSummary(string sName, string sDescription, DateTime dtStartTime, DateTime dtEndTime)
        {
            this.Initialize();
            this.Name = sName;
            this.Description = sDescription;
            this.StartTime = dtStartTime;
            this.EndTime = dtEndTime;
            this.Duration = (dtEndTime - dtStartTime).ToString();
        }

        /// <summary>
        /// Shared by both constructors so every instance starts with empty strings, status
        /// "Started;" and the same percentage defaults.
        /// </summary>
        private void Initialize()
        {
            string str = "";
            try
            {
                this.Name = "";
                this.Description = "";
                this.DCRunStatus = "Started;";
                this.DCRunDetails = "";
                this.PercentAtSteadyState = 1E+35f;
                this.PercentGood = 1E+35f;
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (0 < str.Length)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
        }

        /// <summary>
        /// File lines are Name, Description, StartTime, EndTime, Duration, Status, then Details,
        /// which may itself span several lines.
        /// </summary>
        public string ToFileContent(IAOLConfig xConfigObj, string sPw, string sDCRunDefaultName, string sFilePathName, out string sFileContent)
        {
            string sFormattedErrs = "";
            sFileContent = "";
            try
            {
                List<string> list = new List<string>();
                list.Add(this.Name);
                list.Add(this.Description);
                string str = this.StartTime.ToString(AOLTime.AOLDateTimeFormat);
                list.Add(str);
                string str2 = this.EndTime.ToString(AOLTime.AOLDateTimeFormat);
                list.Add(str2);
                string str3 = this.Duration.ToString();
                list.Add(str3);
                // For the Status column, status and details are merged and CRLF is swapped for
                // AOLConstants.NewLineReplacement so the value fits in one column, e.g. "Done"
                // plus details "x" gives "Done", the replacement text, then "x".
                string str4 = this.DCRunStatus.ToString();
                if (this.DCRunDetails != "")
                {
                    str4 = str4 + "\r\n" + this.DCRunDetails;
                    str4 = str4.Replace("\r\n", AOLConstants.NewLineReplacement);
                }
                list.Add(this.DCRunStatus.ToString());
                list.Add(this.DCRunDetails);
                sFileContent = string.Join("\r\n", list);
                // The assignment inside the condition keeps the error text, so a failed file write
                // skips every database step and is returned.
                if ("" == (sFormattedErrs = FileFolderUtils.PutFileContent(sFilePathName, sFileContent)))
                {
                    List<string> list2 = new List<string>();
                    List<string> list3 = new List<string>();
                    list2.Add("Name");
                    // Single quotes are doubled for the SQL literal, e.g. O'Neil becomes
                    // 'O''Neil'.
                    list3.Add("'" + this.Name.Replace("'", "''") + "'");
                    // The -1 flag is added only when the name differs from the default name passed
                    // in.
                    if (this.Name != sDCRunDefaultName)
                    {
                        list2.Add("NameUserEntered");
                        list3.Add("-1");
                    }
                    // An empty description leaves both description columns out of the insert.
                    if (this.Description != "")
                    {
                        list2.Add("Description");
                        list3.Add("N'" + this.Description.Replace("'", "''") + "'");
                        list2.Add("DescriptionUserEntered");
                        list3.Add("-1");
                    }
                    list2.Add("StartTime");
                    list3.Add("'" + str + "'");
                    list2.Add("EndTime");
                    list3.Add("'" + str2 + "'");
                    list2.Add("Duration");
                    list3.Add("'" + str3 + "'");
                    list2.Add("PercentAtSteadyState");
                    list3.Add(this.PercentAtSteadyState.ToString(AOLConstants.Culture_enUS));
                    list2.Add("PercentGood");
                    list3.Add(this.PercentGood.ToString(AOLConstants.Culture_enUS));
                    list2.Add("Status");
                    list3.Add("N'" + str4.Replace("'", "''") + "'");
                    string[] py = new string[] { "INSERT INTO DCRuns (" + string.Join(", ", list2) + ") VALUES (" + string.Join(", ", list3) + ")" };
                    // The && short-circuits, so the command runs only when copying the timestamp
                    // index array into numArray returned no error.
                    if ("" == (sFormattedErrs = ArrayUtils.CreateCopyArray(AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex, 0x1b, 0, 0x1a, out short[] numArray)) && ("" == (sFormattedErrs = xConfigObj.ExecuteCmdsWithTS(sPw, ref py, ref numArray))))
                    {
                        // The count query uses the same quoted name as the insert, and 1 is passed
                        // to ChangeAndConfirm as the count to confirm.
                        string sCmd = "SELECT COUNT(*) AS MyCount FROM DCRuns WHERE Name='" + this.Name.Replace("'", "''") + "'";
                        sFormattedErrs = xConfigObj.ChangeAndConfirm(sPw, "", sCmd, 1);
                    }
                }
            }
            catch (Exception exception)
            {
                sFormattedErrs = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (0 < sFormattedErrs.Length)
            {
                sFormattedErrs = sFormattedErrs + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sFormattedErrs;
        }
        public static string FromFileContent(string sFileContent, out DCRunSummary xDCRunSummary)
        {
            string str = "";
            xDCRunSummary = null;
            try
            {
                string[] strArray = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                xDCRunSummary = new DCRunSummary();
                xDCRunSummary.Name = strArray[0];
                xDCRunSummary.Description = strArray[1];
                if (!DateTime.TryParse(strArray[2], AOLConstants.Culture_enUS, DateTimeStyles.None, out xDCRunSummary.StartTime))
                {
                    str = string.Format(Resources.StartTimeCannotBeParsedAsDateTime, strArray[2]);
                }
                else if (!DateTime.TryParse(strArray[3], AOLConstants.Culture_enUS, DateTimeStyles.None, out xDCRunSummary.EndTime))
                {
                    str = string.Format(Resources.StartTimeCannotBeParsedAsDateTime, strArray[3]);
                }
                else
                {
                    xDCRunSummary.Duration = (xDCRunSummary.EndTime - xDCRunSummary.StartTime).ToString();
                    xDCRunSummary.DCRunStatus = strArray[5];
                    List<string> list = new List<string>();
                    // Every line from index 6 on is rejoined with CRLF into DCRunDetails, so text
                    // of exactly six lines gives empty details.
                    for (int i = 6; i < strArray.Length; i++)
                    {
                        list.Add(strArray[i]);
                    }
                    xDCRunSummary.DCRunDetails = string.Join("\r\n", list);
                }
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (0 < str.Length)
            {
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return str;
        }
    }
}
