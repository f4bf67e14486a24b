/*
 * Caches button layout rows from a DataTable as ButtonModel records and returns their IDs in
 * numeric order. SetButtonModel fills the dictionary under the loaded flag. ClearCache empties the
 * dictionary and lowers the flag so that the next call loads again. GetOrderedIDs reads whatever
 * the dictionary holds at that moment. Most public methods report failure as a returned string
 * holding the exception message, the stack trace and a Routine line naming the method, and return
 * an empty string on success; ClearDictionary throws instead.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Holds button layout records keyed by the text of each row's ID column. The loaded flag is
    /// set once and only ClearCache resets it, so until then only the first successful load fills the
    /// dictionary.
    /// </summary>
    public class ButtonModelGroup : IDisposable
    {
        /// <summary>
        /// Keys are the ID column's text, and each record's ID field holds the same cell parsed as
        /// an int.
        /// </summary>
        public Dictionary<string, ButtonModel> dicButtonModel = null;

        private Boolean m_RTInfoInitialized;
        private Boolean m_Disposed;

        public string SetButtonModel(DataTable rs)
        {
            string sRt = "";
            try
            {
                // A load that throws leaves the flag false, so the next call clears the partial
                // entries and retries.
                if (!m_RTInfoInitialized)
                {
                    this.ClearDictionary();
                    foreach (DataRow row in rs.Rows)
                    {
                        string strIndex = row["ID"].ToString();
                        ButtonModel buttonmodel = new ButtonModel();
                        // The record is added before its fields are parsed, so a bad ButtonID, MID
                        // or ID cell leaves an entry with zeroed fields. A repeated ID throws
                        // ArgumentException. Both are caught below and returned as text, and later
                        // rows are not loaded.
                        dicButtonModel.Add(strIndex, buttonmodel);

                        buttonmodel.ButtonID = int.Parse(row["ButtonID"].ToString());
                        buttonmodel.MIDB = int.Parse(row["MID"].ToString());
                        buttonmodel.ID = int.Parse(row["ID"].ToString());


                    }

                    m_RTInfoInitialized = true;
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        public ButtonModelGroup()
        {
            this.m_RTInfoInitialized = false;
            this.dicButtonModel = new Dictionary<string, ButtonModel>();
        }

        public void Dispose()
        {
            string sRt = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Only an explicit Dispose clears the dictionary; the finalizer passes false and leaves
        /// managed objects alone. The disposed flag makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (this.m_Disposed)
                return;

            if (bIsdisposing)
            {
                this.dicButtonModel.Clear();
            }
            this.m_Disposed = true;
        }

        ~ButtonModelGroup()
        {
            this.Dispose(false);
        }

        public void ClearDictionary()
        {
            string sRt = "";
            try
            {
                dicButtonModel.Clear();
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Failure is thrown rather than returned. Inside SetButtonModel this throw is
                // caught and becomes the returned message.
                throw new Exception(sRt);
            }

        }

        public void ClearCache()
        {
            // Clearing before lowering the flag means the next SetButtonModel starts from an empty
            // dictionary.
            this.ClearDictionary();
            this.m_RTInfoInitialized = false;
        }

        public string GetOrderedIDs(out List<String> lstOrderedID)
        {
            string sRt = "";
            List<int> lstInt = null;
            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<String>();
                lstInt = new List<int>();
                if (dicButtonModel.Count == 0)
                {
                    // With an empty cache the caller still gets an empty, non-null list and an
                    // empty return.
                    goto rt;
                }
                foreach (ButtonModel buttonmodel in dicButtonModel.Values)
                {
                    lstInt.Add(buttonmodel.ID);
                }
                // Sorting the parsed ints rather than the key strings gives numeric order: IDs 10,
                // 2 and 33 come out as 2, 10, 33, where a string sort would give 10, 2, 33.
                lstInt.Sort();
                for (int iCount = 0; iCount < lstInt.Count; iCount++)
                {
                    lstOrderedID.Add(lstInt[iCount].ToString());
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
          rt:
            if (lstInt != null)
            {
                lstInt.Clear();
                lstInt = null;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }
    }

    public class ButtonModel : IDisposable
    {
        private static string m_TableNameU = "BUTTONMODEL";

        public int ButtonID;
        public int MIDB;
        public int ID;

        private Boolean m_Disposed;

        public void Dispose()
        {
            string sRt = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (this.m_Disposed)
                return;

            this.m_Disposed = true;
        }

        ~ButtonModel()
        {
            this.Dispose(false);
        }
    }
}
