/*
 * Looks up a running process by its numeric ID and reads its main window title, reporting any
 * failure as a returned error string rather than throwing.
 */
using System.Diagnostics;
using System.Reflection;

namespace WelraRel
{
    public class ProcessUtils
    {
        #region Subroutines that serve as utility Tools for BelneLia Documentation
        /// <summary>
        /// This routine will return the MainWindowTitle for a given process ID
        /// </summary>
        /// <param name="iPID"></param>
        /// <param name="sMainWindowTitle"></param>
        /// <returns></returns>
        public static string GetMainWindowTitleByProcessID(int iPID, out string sMainWindowTitle)
        {
            string sError            = "";
            Process oProcessInfo     = null;
            sMainWindowTitle         = "";

            try
            {
                // If no process has this ID, GetProcessById throws; the catch below turns that
                // into the error string and the title stays empty.
                oProcessInfo        = Process.GetProcessById(iPID);
                sMainWindowTitle    = oProcessInfo.MainWindowTitle;
            }
            catch (System.Exception e)
            {
                sError = e.Message + "\r\n" + e.StackTrace;
            }

            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            // An empty string means success.
            return sError;
        }
        #endregion
    }
}
