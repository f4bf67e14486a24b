/*
 * Holds one record of the DCRUNS table. Columns that carry user-entry state are AOLFieldValue
 * wrappers, each built with the table name and its column name. Times, counts, percentages and
 * status are plain fields. GetProp and SetProp reach any public field by name at run time:
 * AOLSystemHelper.GetFieldName resolves the caller's property name to a member name, reflection
 * finds that field, and the value is read or written. Both return an empty string on success and
 * an error text otherwise, instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
    public class DCRun : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// Static because instance field initialisers cannot read instance fields, and every
        /// AOLFieldValue below needs it. GetFieldName also resolves names against this table.
        /// </summary>
        static private string m_TableNameU = "DCRUNS";  //uppercase table name

        public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
        public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");
        public string StartTime;
        public string EndTime;
        public string Duration;
        public AOLFieldValue MaxEpsilonAll = new AOLFieldValue(m_TableNameU, "MAXEPSILONALL");
        public AOLFieldValue MaxEpsilonPerHour = new AOLFieldValue(m_TableNameU, "MAXEPSILONPERHOUR");
        public AOLFieldValue MaxEpsilonPerDay = new AOLFieldValue(m_TableNameU, "MAXEPSILONPERDAY");

        //Open Loop
        public AOLFieldValue WhatIfEpsilonOD = new AOLFieldValue(m_TableNameU, "WHATIFEPSILONOD");
        public AOLFieldValue WhatIfNPointsInDiskOD = new AOLFieldValue(m_TableNameU, "WHATIFNPOINTSINDISKOD");
        public AOLFieldValue WhatIfDataToIncludeOD = new AOLFieldValue(m_TableNameU, "WHATIFDATATOINCLUDEOD");
        public AOLFieldValue WhatIfParallelActiveOD = new AOLFieldValue(m_TableNameU, "WHATIFPARALLELACTIVEOD");
        /// <summary>
        /// Plain fields, unlike the wrappers. SetProp writes them with FieldInfo.SetValue, so the
        /// object passed must already be a float or int.
        /// </summary>
        public float PercentAtSteadyState;
        public float PercentGood;
        public int Noutlier;
        public int Nborder;
        public int Ncore;

        //Steady State
        public AOLFieldValue WhatIfEpsilonSS = new AOLFieldValue(m_TableNameU, "WHATIFEPSILONSS");
        public AOLFieldValue WhatIfNPointsInDiskSS = new AOLFieldValue(m_TableNameU, "WHATIFNPOINTSINDISKSS");
        public AOLFieldValue WhatIfDataToIncludeSS = new AOLFieldValue(m_TableNameU, "WHATIFDATATOINCLUDESS");
        /// <summary>
        /// GetProp and SetProp find this member only by the exact spelling WahtIfMaxNPoints,
        /// because GetField matches case and letters exactly.
        /// </summary>
        public AOLFieldValue WahtIfMaxNPoints = new AOLFieldValue(m_TableNameU, "WAHTIFMAXNPOINTS");
        public AOLFieldValue WhatIfParallelActiveSS = new AOLFieldValue(m_TableNameU, "WHATIFPARALLELACTIVESS");
        public int NExcludedBySS;
        public int NKeptBySS;

        public string Status;
        
        public int DCRunID;
        public bool Updated;

        private bool m_Disposed;
        /// <summary>
        /// A new record starts with Updated set, so it counts as current until something clears the
        /// flag.
        /// </summary>
        public DCRun()
        {
            Updated = true;
        }
        /// <summary>
        /// Runs Dispose(true) and then stops the finalizer from running. Any failure is caught, so
        /// Dispose never throws to its caller.
        /// </summary>
        public void Dispose()
        {
            string sErrMsg = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
            finally
            {
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

        }

        /// <summary>
        /// Only marks the record disposed, and nothing is released here. The flag makes repeat
        /// calls from Dispose or the finalizer return at once.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;  //already disposed

            m_Disposed = true;
        }
        /// <summary>
        /// Passes false, so the finalizer path does nothing beyond setting the flag.
        /// </summary>
        ~DCRun()
        {
            Dispose(false);
        }

        /// <summary>
        /// Resolves the name, finds the public field by reflection and returns its current value in
        /// xObj. For wrapper columns that value is the AOLFieldValue object itself, not its
        /// TheValue, so callers must unwrap it.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErrMsg = "";
            string sFN;
            FieldInfo xFieldInfo = null;

            // Set before anything can fail, so xObj is null on every error path.
            xObj = null;

            try
            {
                // An error from the name lookup is passed through with only the routine suffix
                // added at THE_EXIT.
                sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFN);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }
                string sFieldName;
                // A resolved name of STEP in any case is looked up as STEP_Renamed, and a property
                // name of MID in any case as MIDB. The MID test uses the name passed in, not the
                // resolved one. Every other resolved name is used as is.
                if (sFN.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sFieldName = sFN + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sFieldName = "MIDB";
                }
                else
                {
                    sFieldName = sFN;
                }

                // GetField sees only public fields and matches case exactly, so the resolved name
                // must equal a member's spelling letter for letter.
                xFieldInfo = this.GetType().GetField(sFieldName);
                if (xFieldInfo == null)
                {
                    // The message names the property as passed in, not the resolved member name.
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto THE_EXIT;
                }

                xObj = xFieldInfo.GetValue(this);
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        // Every failure gets the class name and method signature appended here: the lookup error,
        // the missing field or a caught exception. An empty string means success.
        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Uses the same name resolution as GetProp. A wrapper field keeps its AOLFieldValue object
        /// and only TheValue changes. A plain field is replaced through FieldInfo.SetValue.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sErrMsg = "";
            string sFN;
            FieldInfo xFieldInfo = null;

            try
            {
                sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFN);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }
                string sFieldName;
                if (sFN.Equals("STEP", StringComparison.InvariantCultureIgnoreCase))
                {
                    sFieldName = sFN + "_Renamed";
                }
                else if (sPropertyName.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sFieldName = "MIDB";
                }
                else
                {
                    sFieldName = sFN;
                }

                xFieldInfo = this.GetType().GetField(sFieldName);
                if (xFieldInfo == null)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto THE_EXIT;
                }

                // For a plain field such as Noutlier the cast yields null, and the else branch
                // assigns the field directly.
                AOLFieldValue xFieldObj = xFieldInfo.GetValue(this) as AOLFieldValue;
                if (xFieldObj != null)
                {
                    xFieldObj.TheValue = xObj;
                }
                else
                {
                    // SetValue does not narrow numbers or convert strings. Passing a long to an
                    // int field, or a string to a float field, throws ArgumentException, which is
                    // caught and returned as the error text.
                    xFieldInfo.SetValue(this, xObj);
                }

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }
    }
}
