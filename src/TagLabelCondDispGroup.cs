using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Caches TAGLABELCONDDISP rows as TagLabelCondDisp objects keyed by the CondID column as text.
    /// Like TagDisplayGroup, it loads once, until ClearCache.
    /// </summary>
    public class TagLabelCondDispGroup : IDisposable
    {
        //Dictionary<key={CondID}, value=TagLabelCondDisp. 
        public Dictionary<string, TagLabelCondDisp> dicTagLabelCondDisp;

        // If Structure has been filled in.
        private bool m_RTInfoInitialized;

        // Internal flag to indicate if Dispose() has executed.
        private bool m_Disposed;

        /// <summary>
        /// Fills the dictionary from rs one time; later calls return an empty message without
        /// reading rs. A failed row leaves the flag false, so the next call clears and retries, and
        /// any entries added before the failure stay until then.
        /// </summary>
        public string SetTagLabelCondDisp(DataTable rs)
        {
            string xsMessage = "";

            try
            {
                if (m_RTInfoInitialized)
                {
                    //Was initialized already.
                    goto LabelExit;
                }

                ClearDictionary();

                TagLabelCondDisp lcd;
                string sKeyValue;

                foreach (DataRow dr in rs.Rows)
                {
                    sKeyValue = dr["CondID"].ToString();
                    lcd = new TagLabelCondDisp();
                    dicTagLabelCondDisp.Add(sKeyValue, lcd);

                    // TID, CondTID and CondMID become 0 when the column is DBNull. Otherwise the
                    // value is unboxed with (int), so the column must hold Int32; Int64 or Decimal
                    // values throw InvalidCastException.
                    if (dr["TID"] == null || dr["TID"] == DBNull.Value)
                    {
                        lcd.TID = 0;
                    }
                    else
                    {
                        lcd.TID = (int)dr["TID"];
                    }
                    // FID and CondID are parsed from text with no DBNull handling, so an empty
                    // value throws FormatException.
                    lcd.FID = int.Parse(dr["FID"].ToString());
                    // A DBNull column turns into an empty string through ToString, so these text
                    // fields are never left null.
                    if (dr["DisplayState"] == null)
                    {
                        lcd.DisplayState = "";
                    }
                    else
                    {
                        lcd.DisplayState = dr["DisplayState"].ToString();
                    }
                    if (dr["CondTID"] == null || dr["CondTID"] == DBNull.Value)
                    {
                        lcd.CondTID = 0;
                    }
                    else
                    {
                        lcd.CondTID = (int)dr["CondTID"];
                    }
                    if (dr["CondMID"] == null || dr["CondMID"] == DBNull.Value)
                    {
                        lcd.CondMID = 0;
                    }
                    else
                    {
                        lcd.CondMID = (int)dr["CondMID"];
                    }
                    if (dr["Operator"] == null)
                    {
                        lcd.Operator = "";
                    }
                    else
                    {
                        lcd.Operator = dr["Operator"].ToString();
                    }
                    if (dr["CompareValue"] == null)
                    {
                        lcd.CompareValue = "";
                    }
                    else
                    {
                        lcd.CompareValue = dr["CompareValue"].ToString();
                    }
                    // Parsed from the key column, so this is the number GetOrderedIDs sorts by.
                    lcd.CondID = int.Parse(dr["CondID"].ToString());
                }

                // ClearCache resets this flag, so a cleared group reloads on the next call.
                m_RTInfoInitialized = true;
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            LabelExit:

            //If something wrong, Add the class/routine name.
            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return xsMessage;
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public TagLabelCondDispGroup()
        {
            m_RTInfoInitialized = false;

            dicTagLabelCondDisp = new Dictionary<string, TagLabelCondDisp>();
        }

        /// <summary>
        /// This is public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            string xsMessage = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// </summary>
        /// <param name="bIsdisposing">If disposing equals true, the method has been called directly or indirectly by 
        /// a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you 
        /// should not reference other objects. Only unmanaged resources can be disposed.</param>
        protected virtual void Dispose(bool bIsdisposing)
        {
            //If you need thread safety, use a lock around this check and the assignment of Disposed=true.
            if (m_Disposed)
            {
                return;
            }

            if (bIsdisposing)
            {
                dicTagLabelCondDisp.Clear();
            }

            m_Disposed = true;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TagLabelCondDispGroup()
        {
            Dispose(false);
        }

        // Internal use only.
        public void ClearDictionary()
        {
            string xsMessage = "";
            try
            {
                dicTagLabelCondDisp.Clear();
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            //If something wrong, Add the class/routine name.
            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // This method throws instead of returning text. Inside SetTagLabelCondDisp the
                // exception is caught and returned as a message.
                throw new Exception(xsMessage);
            }

        }

        /// <summary>
        /// For internal use.
        /// </summary>
        public void ClearCache()
        {
            ClearDictionary();
            m_RTInfoInitialized = false;
        }

        /// <summary>
        /// Get a list of CondID numbers in ascending order.
        /// </summary>
        /// <param name="lstOrderedID">A list of ordered IDs.</param>
        /// <returns></returns>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            // Returns CondIDs in ascending numeric order: 12, 3 and 7 give "3", "7", "12". An
            // empty group gives an empty list with no error.
            string xsMessage = "";
            List<int> lstID = null;
            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                if (dicTagLabelCondDisp.Count == 0)
                {
                    goto LabelExit;
                }

                lstID = new List<int>();
                foreach (TagLabelCondDisp tlcd in dicTagLabelCondDisp.Values)
                {
                    lstID.Add(tlcd.CondID);
                }

                lstID.Sort();
                for (int i = 0; i < lstID.Count; i++)
                {
                    lstOrderedID.Add(lstID[i].ToString());
                }
            }
            catch (Exception ex)
            {
                xsMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

            LabelExit:
            if(lstID != null)
            {
                lstID.Clear();
                lstID = null;
            }

            //If something wrong, Add the class/routine name.
            if (xsMessage.Length > 0)
            {
                xsMessage = xsMessage + "\r\nRoutine=" +
                     MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return xsMessage;
        }
    }
}
