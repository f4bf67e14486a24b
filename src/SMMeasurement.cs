/*
 * Defines a measurement class whose constructor runs a private initialization step, which gathers
 * error text and throws it as an Exception if any was collected.
 */
using System;
using System.Xml.Serialization;

namespace WelraRel
{
    /// <summary>SM(S) Measurement.</summary>
    public class SMMeasurement
    {
        #region Constructor

        /// <summary>
        /// new SMMeasurement
        /// </summary>
        public SMMeasurement()
        {
            // Runs on every construction, so an exception from Initialize surfaces from the
            // constructor.
            Initialize();
        }

        #endregion Constructor

        #region Private Methods
        /// <summary>
        /// Initialize the Measurement.
        /// </summary>
        private void Initialize()
        {
            string sError = "";

            if (sError != "")
            {
                // Appends the type name and method signature so the message shows where it was
                // raised.
                sError += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sError);
            }
        }
        #endregion
    }
}
