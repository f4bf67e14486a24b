/*
 * SetLabelDisplay turns each row into a LabelDisplay by parsing the column text into typed fields,
 * and GetOrderedIDs returns the cached LabelIDs in numeric order. A failed load returns the error
 * text and leaves m_RTInfoInitialized false, so the next SetLabelDisplay clears whatever rows were
 * added and reads the table again. Dispose clears the cache only when called explicitly.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Caches LABELDISPLAY rows keyed by LabelID as a string. Like LabelCondDispGroup it loads
    /// once, and ClearCache re-enables loading.
    /// </summary>
    public class LabelDisplayGroup : System.IDisposable
    {

        /// <summary>
        /// False until a load finishes every row; while true, SetLabelDisplay returns "" without
        /// reading rs, even if a different table is passed.
        /// </summary>
        private bool m_RTInfoInitialized;

        public Dictionary<string, LabelDisplay> dicLabelDisplay;

        /// <summary>
        /// Every numeric and boolean column goes through ToString and Parse, so a DBNull in any of
        /// them gives empty text, throws FormatException and stops the load; Text and FontName end
        /// up "" for DBNull because DBNull's text is empty.
        /// </summary>
        public string SetLabelDisplay(DataTable rs)
        {
            string functionReturnValue = "";

            try
            {
                if (m_RTInfoInitialized)
                {
                    goto ExitHandler;
                }

                ClearDictionary();

                foreach (DataRow r in rs.Rows)
                {
                    string strValue = r["LabelID"].ToString();
                    LabelDisplay x = new LabelDisplay();
                    // Added before its fields are parsed; a duplicate LabelID makes Add throw, and
                    // a parse failure later in the row leaves this entry partly set until the next
                    // load clears it.
                    dicLabelDisplay.Add(strValue, x);

                    x.LabelID = Int32.Parse(r["LabelID"].ToString());
                    x.FID = Int32.Parse(r["FID"].ToString());
                    x.Left_Renamed = Int32.Parse(r["Left"].ToString());
                    x.Top = Int32.Parse(r["Top"].ToString());
                    x.Width = Int32.Parse(r["Width"].ToString());
                    x.Height = Int32.Parse(r["Height"].ToString());
                    // Boolean.Parse rejects numeric text such as "1" or "0" with FormatException.
                    x.TimeStamp = Boolean.Parse(r["TimeStamp"].ToString());

                    if (r["Text"] == null)
                        x.Text = "";
                    else
                        x.Text = r["Text"].ToString();

                    x.BackStyle = Int32.Parse(r["BackStyle"].ToString());
                    x.BorderStyle = Int32.Parse(r["BorderStyle"].ToString());
                    // Colors are parsed as Int32, so a value above 2147483647 throws
                    // OverflowException.
                    x.BackColor = Int32.Parse(r["BackColor"].ToString());
                    x.ForeColor = Int32.Parse(r["ForeColor"].ToString());

                    if (r["FontName"] == null)
                        x.FontName = "";
                    else
                        x.FontName = r["FontName"].ToString();

                    x.FontSize = Int16.Parse(r["FontSize"].ToString());
                    x.FontBold = Boolean.Parse(r["FontBold"].ToString());
                    x.FontItalic = Boolean.Parse(r["FontItalic"].ToString());
                    x.Z_Order = Int32.Parse(r["Z_Order"].ToString());
                }

                // Set only here, after the last row, so any exception above leaves the cache open
                // to a reload.
                m_RTInfoInitialized = true;

            }
            catch (Exception e)
            {
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
            }

        ExitHandler: ;

            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            return functionReturnValue;
        }


        public LabelDisplayGroup()
        {
            m_RTInfoInitialized = false;

            dicLabelDisplay = new Dictionary<string, LabelDisplay>();
        }

        public void Dispose()
        {
            string functionReturnValue = "";

            try
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
            }

            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

        }

        private bool m_Disposed;

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;

            if (bIsdisposing)
            {
                // Only an explicit Dispose clears the dictionary; the finalizer path skips it.
                dicLabelDisplay.Clear();
            }
            m_Disposed = true;
        }

        ~LabelDisplayGroup()
        {
            Dispose(false);
        }



        /// <summary>
        /// Throws instead of returning a message; SetLabelDisplay's catch turns that into its
        /// return string, while ClearCache passes it on.
        /// </summary>
        public void ClearDictionary()
        {
            string functionReturnValue = "";

            try
            {
                dicLabelDisplay.Clear();
            }
            catch (Exception e)
            {
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
            }

            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new Exception(functionReturnValue);
            }

        }

        /// <summary>
        /// Clears before resetting the flag; if ClearDictionary throws, the flag stays true and
        /// loading stays disabled.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }

        /// <summary>
        /// Example: LabelIDs 12, 3 and 7 come back as "3", "7", "12", numeric rather than string
        /// order. An empty cache gives an empty list and "".
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            string functionReturnValue = "";

            List<int> lstSortID = null;

            lstOrderedID = null;

            try
            {
                lstOrderedID = new List<string>();

                // Created before the empty check, unlike in LabelCondDispGroup, so the cleanup at
                // exit clears it on both paths.
                lstSortID = new List<int>();
                if (dicLabelDisplay.Count == 0)
                {
                    goto ExitHandler;
                }

                foreach (LabelDisplay x in dicLabelDisplay.Values)
                {
                    lstSortID.Add(x.LabelID);
                }

                lstSortID.Sort();

                for (int i = 0; i < lstSortID.Count; i++)
                {
                    lstOrderedID.Add(lstSortID[i].ToString());
                }
            }
            catch (Exception e)
            {
                functionReturnValue = e.Message + "\r\n" + e.StackTrace;
            }

        ExitHandler: ;

            // Runs on success, early exit and failure alike; the caller still receives
            // lstOrderedID, which was allocated first.
            if (lstSortID != null)
            {
                lstSortID.Clear();
                lstSortID = null;
            }

            if (functionReturnValue.Length > 0)
            {
                functionReturnValue = functionReturnValue + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }

            return functionReturnValue;
        }
    }

}
