/*
 * Caches XFILES records loaded from a DataTable in a dictionary keyed by each row's AutoID as
 * text. SetXfiles clears the cache and builds one Xfiles per row. GetProp, SetProp and
 * GetProjectDataRecord then find a record by that key, and either forward the property access to
 * it or return the instance. GetAutoIDList filters the cached records by MID and returns their
 * AutoIDs joined into one string. Methods report failure as a returned message, except
 * ClearDictionary, which throws.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;


namespace WelraRel
{
    public class XfilesGroup : IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// The key is the AutoID rendered with ToString, e.g. "42" for AutoID 42, so callers must
        /// pass the same text form to find a record.
        /// </summary>
        public Dictionary<string, Xfiles> dicXfiles;

        public string SetXfiles(DataTable rs)
        {
            string sMsg = "";

            try
            {
                // Reloading drops every earlier record, so rows from a previous table don't
                // linger.
                ClearDictionary();
                Xfiles aXfiles;
                string sAID;

                foreach (DataRow myRow in rs.Rows)
                {
                    sAID = myRow["AutoID"].ToString();
                    aXfiles = new Xfiles();
                    // The record enters the dictionary before its fields are filled, so a row that
                    // fails below stays in the cache partly filled. A duplicate AutoID makes Add
                    // throw and ends the load, keeping the rows already added.
                    dicXfiles.Add(sAID, aXfiles);

                    if (myRow["Name"] == null)
                    {
                        aXfiles.Name = AOLConstants.StringEmpty;
                    }
                    else
                    {
                        aXfiles.Name = myRow["Name"].ToString();
                    }
                    // short.Parse throws for values outside -32768..32767 or for empty text such
                    // as a database null gives; the catch then returns the message.
                    aXfiles.ID = short.Parse(myRow["ID"].ToString());
                    aXfiles.MIDB = int.Parse(myRow["MID"].ToString());
                    // The raw column value is stored as it is, so a database null arrives as
                    // DBNull.Value.
                    aXfiles.Case1.TheValue = myRow["Case1"];
                    // The direct bool cast needs the column to hold a boolean; a DBNull value
                    // throws InvalidCastException.
                    aXfiles.Case1.IsUserEntered = (bool)(myRow["Case1UserEntered"]);
                    aXfiles.Case2.TheValue = myRow["Case2"];
                    aXfiles.Case2.IsUserEntered = (bool)(myRow["Case2UserEntered"]);
                    aXfiles.FullCase.TheValue = myRow["FullCase"];
                    aXfiles.FullCase.IsUserEntered = (bool)(myRow["FullCaseUserEntered"]);
                    aXfiles.AutoID = int.Parse(myRow["AutoID"].ToString());
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public XfilesGroup()
        {
            // Every method reads the dictionary without a null check, so it is created here before
            // any other member can run.
            dicXfiles = new Dictionary<string, Xfiles>();
        }
        
        public void Dispose()
        {
            string sMsg = "";

            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        bool m_Disposed = false;
        
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
            {
                return;
            }

            // Only an explicit Dispose clears the dictionary; the finalizer path skips it because
            // other managed objects may already have been finalized.
            if (bIsdisposing)
                {                
                dicXfiles.Clear()  ;       
            }
                        
            m_Disposed = true;
        }
        
        ~XfilesGroup()
        {
            Dispose(false);
        }

        public void ClearDictionary()
        {
            string sMsg = "";

            try
            {
                dicXfiles.Clear();
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike the other methods this one throws, so the catch in SetXfiles turns a
                // failure here into its own returned message.
                throw new Exception(sMsg);
            }
        }

        public void ClearCache()
        {
            ClearDictionary();
        }

        public string GetProp(string sAutoID, string sPropertyName, out object xObj)
        {
            string sMsg = "";
            xObj = null;

            try
            {
                // An unknown AutoID yields the NameNotRecognized text formatted with the key, and
                // xObj stays null.
                if (!dicXfiles.ContainsKey(sAutoID))
                {
                    sMsg = AOLLocalization.Properties.Resources.NameNotRecognized ;
                    sMsg = string.Format(sMsg, sAutoID);
                }
                else
                {
                    // A message from the record already ends with its own routine suffix; the
                    // block below adds this method's as a further line.
                    sMsg = dicXfiles[sAutoID].GetProp(sPropertyName, out xObj);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public string SetProp(string sAutoID, string sPropertyName, object xObj)
        {
            string sMsg = "";

            try
            {
                if (!dicXfiles.ContainsKey(sAutoID))
                {
                    sMsg = AOLLocalization.Properties.Resources.NameNotRecognized;
                    sMsg = string.Format(sMsg, sAutoID);
                }
                else
                {
                    // Same key check as GetProp; the record decides whether the value goes into a
                    // wrapper or straight into a field.
                    sMsg = dicXfiles[sAutoID].SetProp(sPropertyName, xObj);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public string GetAutoIDList(int iMID, out string sAutoIDs)
        {
            string sMsg = "";
            List<string> aryAutoID = null;
            sAutoIDs = "";

            try
            {
                aryAutoID = new List<string>();
                List<short> aryIDs = new List<short>();

                foreach (Xfiles aXfiles in dicXfiles.Values)
                {
                    // Example: for iMID 5 and records with MIDB 5, 5 and 6, the first two AutoIDs
                    // and their IDs are collected, and the two lists stay index-aligned.
                    if (aXfiles.MIDB == iMID)
                    {
                        aryAutoID.Add(aXfiles.AutoID.ToString());
                        aryIDs.Add(aXfiles.ID);
                    }
                }

                // The IDs travel in a list parallel to the AutoIDs, so the sorter can reorder
                // aryAutoID, passed by ref, according to them.
                sMsg = AOLSort.SortStringListByIntList(aryIDs, ref aryAutoID);
                if (sMsg != AOLConstants.StringEmpty)
                {
                    // This early return skips the join, so sAutoIDs stays empty, and the routine
                    // suffix is added here rather than below.
                    return sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }

                // With no matching records the list is empty and the join gives an empty string,
                // which still counts as success.
                sAutoIDs = string.Join(AOLConstants.StringSemicolon, aryAutoID);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }

        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sMsg = "";
            xPDR = null;

            try
            {
                if (!dicXfiles.ContainsKey(sKey))
                {
                    sMsg = AOLLocalization.Properties.Resources.KeyNotRecognized;
                    sMsg = string.Format(sMsg, sKey);
                }
                else
                {
                    // The cached instance itself is returned, so changes made through xPDR show up
                    // in later GetProp calls on this group.
                    xPDR = dicXfiles[sKey];
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sMsg.Length > 0)
            {
                sMsg = sMsg + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sMsg;
        }
    }
}
