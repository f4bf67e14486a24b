/*
 * Loads button display conditions from a DataTable into a dictionary keyed by the CondID string,
 * once per cache lifetime. A successful load sets a flag that makes later loads return at once
 * until ClearCache resets it. Each row becomes a new ButtonCondDisp: text columns are copied as
 * strings, and TID and MID are read as integers with DBNull mapped to 0. GetOrderedIDs then
 * returns the CondIDs sorted as numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class ButtonCondDispGroup : IDisposable
    {
        public Dictionary<string, ButtonCondDisp> dicButtonCondDisp;
        /// <summary>
        /// Set only after every row loads without an exception. A failed load leaves it false, so
        /// the next call clears the partial dictionary and starts over.
        /// </summary>
        private bool m_RTInfoInitialized;

        //MRC
        private bool m_Disposed;
        //End MRC


        public string SetButtonCondDisp(DataTable rs)
        {
            string sErrorMessage = "";

            try
            {
                // After one successful load, later calls return "" without reading rs. ClearCache
                // resets this flag.
                if (m_RTInfoInitialized)
                {
                    goto EndSetButtonCondDisp;
                }
                // Clearing first means a retry after a failure does not hit duplicate keys left by
                // the earlier attempt.
                ClearDictionary();

                ButtonCondDisp xButtonCondDisp;
                string sPIDIndex;
                foreach (DataRow xDataRow in rs.Rows)
                {
                    sPIDIndex = xDataRow["CondID"].ToString();
                    xButtonCondDisp = new ButtonCondDisp();
                    // The record is added before its fields are filled, so a duplicate CondID
                    // throws ArgumentException here and ends the load with the earlier rows kept.
                    dicButtonCondDisp.Add(sPIDIndex, xButtonCondDisp);
                    // Parsing the text form throws FormatException for DBNull, which gives an
                    // empty string.
                    xButtonCondDisp.ButtonID = Int32.Parse(xDataRow["ButtonID"].ToString());
                    // A DBNull value also ends up as an empty string, because DBNull.ToString()
                    // returns one.
                    if (xDataRow["DisplayState"] == null)
                    {
                        xButtonCondDisp.DisplayState = "";
                    }
                    else
                    {
                        xButtonCondDisp.DisplayState = xDataRow["DisplayState"].ToString();
                    }
                    if (xDataRow["TID"] == null || xDataRow["TID"] == DBNull.Value)
                    {
                        xButtonCondDisp.TID = 0;
                    }
                    else
                    {
                        // The direct cast needs the cell to hold a boxed Int32. A value stored as
                        // another numeric type throws InvalidCastException and fails the load.
                        xButtonCondDisp.TID = (int)xDataRow["TID"];
                    }
                    if (xDataRow["MID"] == null || xDataRow["MID"] == DBNull.Value)
                    {
                        xButtonCondDisp.MIDB = 0;
                    }
                    else
                    {
                        xButtonCondDisp.MIDB = (int)xDataRow["MID"];
                    }
                    if (xDataRow["Operator"] == null)
                    {
                        xButtonCondDisp.Operator = "";
                    }
                    else
                    {
                        xButtonCondDisp.Operator = xDataRow["Operator"].ToString();
                    }
                    if (xDataRow["CompareValue"] == null)
                    {
                        xButtonCondDisp.CompareValue = "";
                    }
                    else
                    {
                        xButtonCondDisp.CompareValue = xDataRow["CompareValue"].ToString();
                    }
                    // Read from the same column as the key, so the field and the key agree.
                    xButtonCondDisp.CondID = Int32.Parse(xDataRow["CondID"].ToString());
                }

                m_RTInfoInitialized = true;
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndSetButtonCondDisp:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        public ButtonCondDispGroup()
        {
            m_RTInfoInitialized = false;
            dicButtonCondDisp = new Dictionary<string, ButtonCondDisp>();
        }

        public void Dispose()
        {
            string sErrorMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }


        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (bIsdisposing)
            {
                // Only Dispose() clears the dictionary; the finalizer path only sets the flag.
                dicButtonCondDisp.Clear();
            }
            m_Disposed = true;
        }

        ~ButtonCondDispGroup()
        {
            Dispose(false);
        }

        public void ClearDictionary()
        {
            string sErrorMessage = "";

            try
            {
                dicButtonCondDisp.Clear();
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMessage);
            }
        }


        public string SetButtonCondDisp()
        {
            string sErrorMessage = "";

            try
            {
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }



        /// <summary>
        /// The flag is reset after clearing, so the next SetButtonCondDisp reloads from its
        /// DataTable.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }

        /// <summary>
        /// Sorting the numbers rather than the strings puts CondIDs 10, 2 and 7 in the order "2",
        /// "7", "10". An empty cache returns an empty list with no error.
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID )
        {
            string sErrorMessage = "";
            List<int> lstIDNum = null;

            // The out parameter is assigned before the try, so it is null only if an exception
            // occurs before the list is created.
            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                lstIDNum = new List<int>();

                if (dicButtonCondDisp.Count == 0)
                {
                    goto EndGetOrderedID;
                }
                foreach (ButtonCondDisp xButtonCondDisp in dicButtonCondDisp.Values)
                {
                    lstIDNum.Add(xButtonCondDisp.CondID);
                }
                lstIDNum.Sort();
                for (int j = 0; j < lstIDNum.Count; j++)
                {
                    lstOrderedID.Add(lstIDNum[j].ToString());
                }
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndGetOrderedID:
            //Memory Management
            if (lstIDNum != null)
            {
                lstIDNum.Clear();
                lstIDNum = null;
            }
            //End Memory Management
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
    }
}
