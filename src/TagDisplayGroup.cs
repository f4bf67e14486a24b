using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// This class represents a dictionary of TagDisplay.
    /// </summary>
    public class TagDisplayGroup : IDisposable
    {
        //Dictionary<key={ID}, value=TagDisplay. 
        public Dictionary<string, TagDisplay> dicTagDisplay;

        // If Structure has been filled in.
        private bool m_RTInfoInitialized;

        // Internal flag to indicate if Dispose() has executed.
        private bool m_Disposed;

        /// <summary>
        /// Fills the dictionary from the result set, one TagDisplay per row, keyed by the ID column
        /// as text. It loads once: after a successful load, later calls return an empty message
        /// without reading rs. If a row fails, the entries added so far remain, the flag stays
        /// false, and the next call clears and reloads.
        /// </summary>
        public string SetTagDisplay(DataTable rs)
        {
            string xsMessage = "";

            try
            {
                if (m_RTInfoInitialized)
                {
                    //Was initialized already.
                    goto LabelExit;
                }

                // Clearing first drops entries left by an earlier failed load, which would
                // otherwise make Add throw on their keys.
                ClearDictionary();

                TagDisplay td;
                string sKeyValue;

                foreach (DataRow dr in rs.Rows)
                {
                    sKeyValue = dr["ID"].ToString();
                    td = new TagDisplay();
                    // The entry is added before its fields are filled, so a parse failure in this
                    // row leaves it in the dictionary with default values. A repeated ID makes Add
                    // throw and stops the load.
                    dicTagDisplay.Add(sKeyValue, td);

                    // Each value is turned into text and parsed, so a DBNull column gives an empty
                    // string and the Parse call throws FormatException.
                    td.TID = int.Parse(dr["TID"].ToString());
                    td.FID = int.Parse(dr["FID"].ToString());
                    if (dr["Format"] == null)
                    {
                        td.Format_Renamed = "";
                    }
                    else
                    {
                        td.Format_Renamed = dr["Format"].ToString();
                    }
                    // bool.Parse takes only "True" or "False" text, in any case; a 0 or 1 stored
                    // in the column throws.
                    td.Locked = bool.Parse(dr["Locked"].ToString());
                    td.Freeze = bool.Parse(dr["Freeze"].ToString());
                    td.txtLeft = int.Parse(dr["txtLeft"].ToString());
                    td.txtTop = int.Parse(dr["txtTop"].ToString());
                    td.txtWidth = int.Parse(dr["txtWidth"].ToString());
                    td.txtHeight = int.Parse(dr["txtHeight"].ToString());
                    td.lbLeft = int.Parse(dr["lbLeft"].ToString());
                    td.lbTop = int.Parse(dr["lbTop"].ToString());
                    td.lbWidth = int.Parse(dr["lbWidth"].ToString());
                    td.lbHeight = int.Parse(dr["lbHeight"].ToString());
                    td.unLeft = int.Parse(dr["unLeft"].ToString());
                    td.unTop = int.Parse(dr["unTop"].ToString());
                    td.unWidth = int.Parse(dr["unWidth"].ToString());
                    td.unHeight = int.Parse(dr["unHeight"].ToString());
                    td.txtBColor = int.Parse(dr["txtBColor"].ToString());
                    td.txtFColor = int.Parse(dr["txtFColor"].ToString());
                    if (dr["txtFontName"] == null)
                    {
                        td.txtFontName = "";
                    }
                    else
                    {
                        td.txtFontName = dr["txtFontName"].ToString();
                    }
                    // The text and unit font sizes are parsed as short but the label size as int,
                    // so a value such as 40000 fails only for the short ones.
                    td.txtFontSize = short.Parse(dr["txtFontSize"].ToString());
                    td.txtFontItalic = bool.Parse(dr["txtFontItalic"].ToString());
                    td.txtFontBold = bool.Parse(dr["txtFontBold"].ToString());
                    td.lbFColor = int.Parse(dr["lbFColor"].ToString());
                    if (dr["lbFontName"] == null)
                    {
                        td.lbFontName = "";
                    }
                    else
                    {
                        td.lbFontName = dr["lbFontName"].ToString();
                    }
                    td.lbFontSize = int.Parse(dr["lbFontSize"].ToString());
                    td.lbFontItalic = bool.Parse(dr["lbFontItalic"].ToString());
                    td.lbFontBold = bool.Parse(dr["lbFontBold"].ToString());
                    td.unFColor = int.Parse(dr["unFColor"].ToString());
                    if (dr["unFontName"] == null)
                    {
                        td.unFontName = "";
                    }
                    else
                    {
                        td.unFontName = dr["unFontName"].ToString();
                    }
                    td.unFontSize = short.Parse(dr["unFontSize"].ToString());
                    td.unFontItalic = bool.Parse(dr["unFontItalic"].ToString());
                    td.unFontBold = bool.Parse(dr["unFontBold"].ToString());
                    td.lbInvisible = bool.Parse(dr["lbInvisible"].ToString());
                    td.unInvisible = bool.Parse(dr["unInvisible"].ToString());
                    td.txtZ_Order = int.Parse(dr["txtZ_Order"].ToString());
                    td.lbZ_Order = int.Parse(dr["lbZ_Order"].ToString());
                    td.unZ_Order = int.Parse(dr["unZ_Order"].ToString());
                    td.TabOrder = short.Parse(dr["TabOrder"].ToString());
                    // ID comes from the same column as the key, so the sorted numbers from
                    // GetOrderedIDs match the keys only when the stored text is a plain integer.
                    // For example, key "7" matches ID 7, but key "007" does not.
                    td.ID = int.Parse(dr["ID"].ToString());
                }

                // Set only after every row has loaded. ClearCache resets it, so a cleared
                // group reloads on the next SetTagDisplay call.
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
        public TagDisplayGroup()
        {
            m_RTInfoInitialized = false;

            dicTagDisplay = new Dictionary<string, TagDisplay>();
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
                // Only the managed dictionary is cleared, and only on an explicit Dispose. The
                // finalizer path does not touch it.
                dicTagDisplay.Clear();
            }

            m_Disposed = true;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TagDisplayGroup()
        {
            Dispose(false);
        }

        // Internal use only.
        public void ClearDictionary()
        {
            string xsMessage = "";
            try
            {
                dicTagDisplay.Clear();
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
                // This method throws instead of returning text. Inside SetTagDisplay the exception
                // is caught and returned as a message.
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
        /// Get a list of ID numbers in ascending order.
        /// </summary>
        /// <param name="lstOrderedID">A list of ordered IDs.</param>
        /// <returns></returns>
        public string GetOrderedIDs(out List<string> lstOrderedID)
        {
            // Sorts by number, not as text: IDs 2, 10 and 1 give "1", "2", "10". An empty group
            // yields an empty list, not null, with an empty message.
            string xsMessage = "";
            List<int> lstID = null;
            lstOrderedID = null;
            try
            {
                lstOrderedID = new List<string>();
                if(dicTagDisplay.Count == 0)
                {
                    goto LabelExit;
                }

                lstID = new List<int>();

                foreach (TagDisplay td in dicTagDisplay.Values)
                {
                    lstID.Add(td.ID);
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
