/*
 * Finds the UID high-water mark across all unit types by passing one running value by reference to
 * each UnitType's GetLargestUID. The first error message stops the loop and is thrown with the
 * routine name.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;



namespace WelraRel
{
    public partial class UnitsGroup : System.IDisposable
    {
        public int LargestUID
        {
            get
            {
                string strReturn = "";
                // Starting value, returned unchanged when dicUnitType is empty.
                int iReturn = 2299;

                try
                {
                    foreach (UnitType tempLoopVar_oUnitType in dicUnitType.Values)
                    {
                        UnitType oUnitType = tempLoopVar_oUnitType;
                        strReturn = oUnitType.GetLargestUID(ref iReturn);
                        // GetLargestUID reports failure as a non-empty string, so the scan stops
                        // at the first one.
                        if (strReturn != "")
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    strReturn = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (strReturn != "")
                {
                    strReturn += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new System.Exception(strReturn);
                }

                return iReturn;
            }
        }

    }
}
