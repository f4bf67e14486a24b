/*
 * Caches column settings as one GridColumn per ColID. SetGridColumn loads them once from a
 * DataTable and they stay until ClearCache. GetOrderedIDs hands the cached ColIDs back as text in
 * ascending numeric order. SetGridColumn and GetOrderedIDs report failures as text;
 * ClearDictionary throws instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using AOLLocalization;
using System.Diagnostics;

namespace WelraRel
{
    public class GridColumnGroup : IDisposable
    {       //Datasource for properties of Columns in Data Grid View
        /// <summary>
        /// Keyed by the ColID cell's text, and each GridColumn's ColID is parsed from the same
        /// cell.
        /// </summary>
        public Dictionary<string, GridColumn> dicGridColumn;

        private bool m_RTInfoInitialized;
        private bool m_Disposed;

        /// <summary>
        /// Loads only once: after a successful load, later calls until ClearCache return "" and keep
        /// the cache. The flag is set only after every row is added, so a failed load leaves it false
        /// and the next call clears and retries.
        /// </summary>
        public string SetGridColumn(DataTable rs)
        {
            string sErrMsg = "";

            try
            {
                if (m_RTInfoInitialized)
                {
                    goto THE_EXIT;
                }

                // Removes rows left by an earlier failed attempt, so a retry does not hit
                // duplicate keys in Add.
                ClearDictionary();

                GridColumn xGridInfo;
                string sColID;

                foreach (DataRow xRow in rs.Rows)
                {
                    sColID = xRow["ColID"].ToString();
                    xGridInfo = new GridColumn();
                    // Added before its fields are filled. If a later cell fails to parse, the
                    // half-filled column stays in the dictionary until the next attempt clears it.
                    dicGridColumn.Add(sColID, xGridInfo);

                    // int.Parse on the cell text throws FormatException for DBNull, which gives
                    // empty text, or for non-numeric text, and that ends the load.
                    xGridInfo.GridID = int.Parse(xRow["GridID"].ToString());

                    if (xRow["FieldName"] == null)
                    {
                        xGridInfo.FieldName = "";
                    }
                    else
                    {
                        // A DBNull cell's ToString gives an empty string, so text columns end up
                        // empty rather than null.
                        xGridInfo.FieldName = xRow["FieldName"].ToString();
                    }
                    if (xRow["ColumnTitle"] == null)
                    {
                        xGridInfo.ColumnTitle = "";
                    }
                    else
                    {
                        xGridInfo.ColumnTitle = xRow["ColumnTitle"].ToString();
                    }
                    if (xRow["Format"] == null)
                    {
                        xGridInfo.Format_Renamed = "";
                    }
                    else
                    {
                        xGridInfo.Format_Renamed = xRow["Format"].ToString();
                    }

                    xGridInfo.ColumnWidth = int.Parse(xRow["ColumnWidth"].ToString());

                    // Parsed from the same cell as the key, so the entry under key "12" has ColID
                    // 12.
                    xGridInfo.ColID = int.Parse(xRow["ColID"].ToString());
                }
                
                m_RTInfoInitialized = true;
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

        public GridColumnGroup()
        {
            m_RTInfoInitialized = false;

            dicGridColumn = new Dictionary<string, GridColumn>();

        }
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
        /// Empties the cache but leaves m_RTInfoInitialized. After a successful load, a
        /// SetGridColumn call made after Dispose returns without reloading.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;  //already disposed

            if (bIsdisposing) //dispose managed objects
            {
                dicGridColumn.Clear();
            }
            m_Disposed = true;
        }
        ~GridColumnGroup()
        {
            Dispose(false);
        }

        public void ClearDictionary()
        {
            string sErrMsg = "";

            try
            {
                dicGridColumn.Clear();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }
        /// <summary>
        /// Resetting the flag is what lets the next SetGridColumn load again. Clearing the
        /// dictionary alone would leave SetGridColumn skipping.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }

        /// <summary>
        /// Sorts the numbers, not their text, so ColIDs 10, 2 and 1 come back as "1", "2", "10". An
        /// empty cache gives an empty list, not null.
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID)    // binding to GridMW
        {
            string sErrMsg = "";

            List<int> lstInt = null;

            lstOrderedID = null;

            try
            {
                lstOrderedID = new List<string>();

                if (dicGridColumn.Count == 0)
                {
                    goto THE_EXIT;
                }

                lstInt = new List<int>();
                foreach (GridColumn xGridInfo in dicGridColumn.Values)
                {
                    lstInt.Add(xGridInfo.ColID);
                }

                lstInt.Sort();

                for (int n = 0; n < lstInt.Count; n++)
                {
                    lstOrderedID.Add(lstInt[n].ToString());
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (lstInt != null)
            {
                lstInt.Clear();
                lstInt = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

    }
}
