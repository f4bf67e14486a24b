using System;
using System.Globalization;
using System.Reflection;
using ClosedXML.Excel;

namespace WelraRel
{
    /// <summary>
    /// Evaluates the plain formula of a formula tag after FormulaTag.CalcFormula has put each
    /// input tag's value in place of its [TID]: numbers written with the en-US culture and text
    /// values as double-quoted literals. The formula is a spreadsheet formula (operators,
    /// comparisons, &amp; for text, IF and the other worksheet functions), evaluated by ClosedXML.
    /// Every method returns "" or an error text.
    /// </summary>
    public static class FormulaUtils
    {
        public static string EvaluateFormulaToDouble(string sFormula, out double dValue)
        {
            string sMsg = "";
            dValue = 0;
            try
            {
                object o = XLWorkbook.EvaluateExpr(sFormula);
                dValue = (o is bool) ? (((bool)o) ? 1.0 : 0.0) : Convert.ToDouble(o, AOLConstants.Culture_enUS);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public static string EvaluateFormulaToString(string sFormula, out string sValue)
        {
            string sMsg = "";
            sValue = "";
            try
            {
                object o = XLWorkbook.EvaluateExpr(sFormula);
                sValue = (o is bool) ? (((bool)o) ? "TRUE" : "FALSE") : Convert.ToString(o, AOLConstants.Culture_enUS);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
    }
}
