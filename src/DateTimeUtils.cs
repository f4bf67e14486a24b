/*
 * Converts between OLE Automation date doubles and text timestamps, and builds a dummy device name
 * from the current local time. The methods are independent static helpers. HDataTimeStampToDouble
 * returns an empty string on success, or error text ending in the class and method signature, and
 * passes the time through its out parameter.
 */
using System;
using System.Reflection;
using AOLLocalization;

namespace WelraRel
{
    public class DateTimeUtils
    {
        public static string GetPDHDataRequestTime(double dDT)
        {
            // FromOADate counts days from 1899-12-30, so 0.0 gives "1899-12-30 00:00:00".
            return DateTime.FromOADate(dDT).ToString("yyyy-MM-dd HH:mm:ss");
        }

        //* GetDummyCIMIODeviceName()       GetDummyCIMIODeviceName()       GetDummyCIMIODeviceName()       GetDummyCIMIODeviceName()

        public static string GetDummyCIMIODeviceName()
        {
            string sResult = string.Empty;
            string sT = "";
            DateTime dt = DateTime.Now;
            try
            {
                sT = dt.ToString("yyyy-MM-dd HH:mm:ss");
                sT = sT.Replace("-", "");
                sT = sT.Replace(":", "");
                // Stripping the dashes, colons and space leaves "Dummy" plus a 14-character
                // yyyyMMddHHmmss stamp, so calls within the same second give the same name.
                sT = "Dummy" + sT.Replace(" ", "");
            }
            catch (Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sResult.Length > 0)
            {
                sResult += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sT;
        }  

        public static string HDataTimeStampToDouble(string sHDataTimeStamp, out double dTime)
        {
            string sReturn = "";
            // 1e35 stays in dTime whenever parsing fails.
            dTime = 1e35;
            try
            {
                // TryParse uses the current culture's date formats.
                if (DateTime.TryParse(sHDataTimeStamp, out DateTime dt) == false)
                {
                    sReturn = string.Format(AOLLocalization.Properties.Resources.TimeStampCannotBeParsedAsDateTime,
                        sHDataTimeStamp);
                }
                else
                    dTime = dt.ToOADate();
            }
            catch (Exception Ex)
            {
                sReturn = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sReturn != "")
            {
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sReturn;
        }

    }
}
