/*
 * Loads button layouts from a DataTable into a dictionary keyed by the ButtonID string, once until
 * ClearCache resets the loaded flag. Each row is parsed field by field into a new ButtonDisplay.
 * Any parse, cast or duplicate-key failure ends the load, is returned as an error string, and
 * leaves the flag false. GetOrderedIDs returns the ButtonIDs sorted as numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using AOLLocalization.Properties;

namespace WelraRel
{
    public class ButtonDisplayGroup : IDisposable
    {
        public Dictionary<string, ButtonDisplay> dicButtonDisplay;
        /// <summary>
        /// True only after every row has loaded without an exception.
        /// </summary>
        private bool m_RTInfoInitialized;

        //MRC
        private bool m_Disposed;
        //End MRC


        public string SetButtonDisplay(DataTable rs)
        {
            string sErrorMessage = "";

            try
            {
                // After one successful load, later calls return "" without reading rs. ClearCache
                // resets this flag.
                if (m_RTInfoInitialized)
                {
                    goto EndSetButtonDisplay;
                }
                // Clearing first drops rows left from an earlier failed attempt, which would
                // otherwise collide on Add.
                ClearDictionary();

                ButtonDisplay xButtonDisplay;
                string sPIDIndex;
                foreach (DataRow xDataRow in rs.Rows)
                {
                    // The key is the ButtonID column's text; the field below parses the same
                    // column.
                    sPIDIndex = xDataRow["ButtonID"].ToString();
                    xButtonDisplay = new ButtonDisplay();
                    // A repeated ButtonID throws ArgumentException here, and the load stops with
                    // the earlier rows kept.
                    dicButtonDisplay.Add(sPIDIndex, xButtonDisplay);
                    xButtonDisplay.ButtonID = Int32.Parse(xDataRow["ButtonID"].ToString());
                    xButtonDisplay.FID = Int32.Parse(xDataRow["FID"].ToString());
                    // A DBNull caption also becomes an empty string, since DBNull.ToString()
                    // returns one.
                    if (xDataRow["Caption"] == null)
                    {
                        xButtonDisplay.Caption = "";
                    }
                    else
                    {
                        xButtonDisplay.Caption = xDataRow["Caption"].ToString();
                    }
                    if (xDataRow["FunctionName"] == null)
                    {
                        xButtonDisplay.FunctionName = "";
                    }
                    else
                    {
                        xButtonDisplay.FunctionName = xDataRow["FunctionName"].ToString();
                    }
                    if (xDataRow["Parameter"] == null)
                    {
                        xButtonDisplay.Parameter = "";
                    }
                    else
                    {
                        xButtonDisplay.Parameter = xDataRow["Parameter"].ToString();
                    }
                    // The Left column goes into Left_Renamed. This and the other numeric columns
                    // are parsed from text, so DBNull, which gives an empty string, throws
                    // FormatException.
                    xButtonDisplay.Left_Renamed = Int32.Parse(xDataRow["Left"].ToString());
                    xButtonDisplay.Top = Int32.Parse(xDataRow["Top"].ToString());
                    xButtonDisplay.Width = Int32.Parse(xDataRow["Width"].ToString());
                    xButtonDisplay.Height = Int32.Parse(xDataRow["Height"].ToString());
                    xButtonDisplay.BackColor = Int32.Parse(xDataRow["BackColor"].ToString());
                    if (xDataRow["FontName"] == null)
                    {
                        xButtonDisplay.FontName = "";
                    }
                    else
                    {
                        xButtonDisplay.FontName = xDataRow["FontName"].ToString();
                    }
                    // Int16.Parse throws OverflowException for a size outside -32768 to 32767.
                    xButtonDisplay.FontSize = Int16.Parse(xDataRow["FontSize"].ToString());
                    // Boolean.Parse accepts "True" or "False" in any case, which is what a boolean
                    // cell's text form gives; any other text throws FormatException.
                    xButtonDisplay.FontBold = Boolean.Parse(xDataRow["FontBold"].ToString());
                    xButtonDisplay.FontItalic = Boolean.Parse(xDataRow["FontItalic"].ToString());
                    xButtonDisplay.Z_Order = Int32.Parse(xDataRow["Z_Order"].ToString());
                }

                // Reached only when no row threw, so a partial load is never marked as done.
                m_RTInfoInitialized = true;
            }
            catch (Exception xError)
            {
                sErrorMessage = xError.Message + "\r\n" + xError.StackTrace;
            }
            EndSetButtonDisplay:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }


        public ButtonDisplayGroup()
        {
            m_RTInfoInitialized = false;
            dicButtonDisplay = new Dictionary<string, ButtonDisplay>();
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
                dicButtonDisplay.Clear();
            }
            m_Disposed = true;
        }

        ~ButtonDisplayGroup()
        {
            Dispose(false);
        }

        public void ClearDictionary()
        {
            string sErrorMessage = "";

            try
            {
                dicButtonDisplay.Clear();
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



        public void ClearCache()
        {
            // Resetting the flag together with the clear makes the next SetButtonDisplay read its
            // DataTable again.
            m_RTInfoInitialized = false;
            ClearDictionary();
        }

        /// <summary>
        /// Sorting the numbers puts ButtonIDs 10, 2 and 7 in the order "2", "7", "10". An empty
        /// cache gives an empty list and no error.
        /// </summary>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            string sErrorMessage = "";
            List<int> lstIDNum = null;

            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                lstIDNum = new List<int>();

                if (dicButtonDisplay.Count == 0)
                {
                    goto EndGetOrderedID;
                }
                foreach (ButtonDisplay xButtonDisplay in dicButtonDisplay.Values)
                {
                    lstIDNum.Add(xButtonDisplay.ButtonID);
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
