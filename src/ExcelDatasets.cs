/*
 * Groups dataset headings and data rows into one container whose two public lists the constructor
 * creates empty, so callers can add to them at once.
 */
using System;
using System.Collections.Generic;

namespace WelraRel
{
    public class ExcelDatasets
    {
        /// <summary>
        /// Nothing here ties a row to a heading, so pairing them is up to the code that fills both
        /// lists.
        /// </summary>
        public List<ExcelDatasetHeading> m_lstExcelDatasetHeading;
        public List<ExcelDataRow> m_lstExcelDataRow;
        public ExcelDatasets()
        {
            Initialize();
        }

        private void Initialize()
        {
            string sMsg = "";
            try
            {
                m_lstExcelDatasetHeading = new List<ExcelDatasetHeading>();
                m_lstExcelDataRow = new List<ExcelDataRow>();
            }
            catch (Exception exc)
            {
                sMsg = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sMsg);
            }
        }
    }
}
