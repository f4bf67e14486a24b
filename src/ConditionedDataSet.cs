/*
 * Holds one conditioned data set's timestamp, steady-state flag and explanation, and turns it into
 * separator-joined text. The static ConditionedDataSetHeading builds a heading row, and ToLine
 * builds the row for one instance. Both join their fields with AOLConstants.StringSemicolon. Every
 * method catches any exception, adds the routine name found through reflection, and rethrows the
 * text as a new Exception, so callers see a failure as an exception and never as a return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    // to be used with SSampling/ARTP to store the Conditioned data sets along with details on why
    // the data set was marked at or not at steady state.
    public class ConditionedDataSet
    {
        /// <summary>
        /// Timestamp kept as text; ToLine writes it unchanged as the first field.
        /// </summary>
        public string TimeStampString;
        /// <summary>
        /// True when the data set was judged to be at steady state; Initialize sets it to false.
        /// </summary>
        public bool AtSteadySteady;
        /// <summary>
        /// Reason for the steady-state decision; starts as an empty string, not null, so ToLine
        /// never joins a null.
        /// </summary>
        public string Explanation;

        public ConditionedDataSet()
        // ------------------------------------------------------------------------
        // Purpose: Constructor
        // 
        // Input Arguments:
        //           
        // Return:  
        //           
        // ------------------------------------------------------------------------
        {
            // The constructor only sets defaults, so a new instance reads as not at steady state
            // with empty text.
            Initialize();
        }

        private void Initialize()
        {
            // ------------------------------------------------------------------------
            // Purpose: Initialize values
            // 
            // Input Arguments: 
            //           
            // Return:  
            //          
            // ------------------------------------------------------------------------
            string strRC = "";

            try
            {
                TimeStampString = "";
                AtSteadySteady = false;
                Explanation = "";

            }
            catch (Exception ex)
            {
                strRC = ex.Message + "\r\n" + ex.StackTrace;
            }

            // A non-empty strRC means the try block failed; the routine name is added so the
            // rethrown message says where it happened.
            if (strRC.Length > 0)
            {
                strRC += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(strRC);
            }
        }

        public static string ConditionedDataSetHeading()
        // ------------------------------------------------------------------------
        // Purpose: return heading for the class for the Conditioned data set Excel              
        // 
        // Input Arguments: 
        // 
        // Return:  
        // 
        // ------------------------------------------------------------------------
        {
            string strRC = "";
            string strReturn = "";
            List<string> lstAllString = new List<string>();
            try
            {
                // Column names in output order, joined below into one heading string for the Excel
                // output.
                lstAllString.Add("DefaultName");
                lstAllString.Add("TimeStamp");
                lstAllString.Add("AtSteadyState");
                lstAllString.Add("GoodToRun");
                lstAllString.Add("LastGoodAndAtSSOfTheHour");
                lstAllString.Add("LastGoodAndAtSSOfTheDay");
                lstAllString.Add("ODStatus");
                lstAllString.Add("SSamplingStatus");
                lstAllString.Add("Explanation");
                // With nine names this gives eight separators, for example "DefaultName" then the
                // separator then "TimeStamp", and so on.
                strReturn = string.Join(AOLConstants.StringSemicolon, lstAllString);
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

            return strReturn;
        }


        public string ToLine()
        // ------------------------------------------------------------------------
        // Purpose: Return string for the output of the ConditionedDataSet
        // 
        // Input Arguments: 
        //           
        // Return:  
        //          
        // ------------------------------------------------------------------------
        {
            string strRC = "";
            string strReturn = "";
            List<string> lstAllString = new List<string>();
            try
            {
                {
                    // Fields are written in a fixed order: timestamp, steady-state flag,
                    // explanation.
                    lstAllString.Add(TimeStampString);
                    // bool.ToString gives "True" or "False", so the flag column holds those words
                    // rather than 1 or 0.
                    lstAllString.Add(AtSteadySteady.ToString());
                    lstAllString.Add(Explanation);

                    // An empty Explanation still leaves a trailing separator, so the line always
                    // has three fields.
                    strReturn = string.Join(AOLConstants.StringSemicolon, lstAllString);
                }                    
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
            return strReturn;
        }
    }
}
