/*
 * Keeps a project's SigTIDs records in a dictionary keyed by signal name, loads them from a
 * DataTable in SetSigTIDs, and answers lookups and reports over them. GetProp and SetProp route a
 * request to the record for the given signal, whose own GetProp and SetProp resolve the field.
 * AllTagLinks, GetSignalTIDNameDictionary and GetSignalsWOTID read each record's TID and sort
 * records by whether it is positive or zero. Most methods return an error string that is empty on
 * success, while ClearDictionary throws instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Resources = AOLLocalization.Properties.Resources;
using mb = System.Reflection.MethodBase;

namespace WelraRel
{
    public class SigTIDsGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Keyed by SigName; SetSigTIDs clears it before loading, so a load replaces the earlier
        /// contents.
        /// </summary>
        public Dictionary<string, SigTIDs> dicSigTIDs;

        public string SetSigTIDs(DataTable rs)
        {
            string sError = "";
            try
            {
                // A throw from ClearDictionary is caught below and returned as this method's
                // error.
                this.ClearDictionary();

                SigTIDs xSigTIDs;
                string sSig;

                foreach (DataRow dr in rs.Rows)
                {
                    sSig = dr["SigName"].ToString();
                    xSigTIDs = new SigTIDs();
                    // The record is added before its fields are filled, so a row that fails below
                    // leaves a partly filled record in the dictionary along with all earlier rows;
                    // a repeated SigName makes Add throw and ends the load at that row.
                    dicSigTIDs.Add(sSig, xSigTIDs);

                    if (dr["SigName"] == null)
                        xSigTIDs.SigName = "";
                    else
                        xSigTIDs.SigName = dr["SigName"].ToString();

                    xSigTIDs.Description.TheValue = dr["Description"];
                    // Direct casts need these columns to hold booleans; a DBNull value throws and
                    // stops the load at this row.
                    xSigTIDs.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
                    xSigTIDs.TID.TheValue = dr["TID"];
                    xSigTIDs.TID.IsUserEntered = (bool)dr["TIDUserEntered"];
                    // IsOutput and StatID go through ToString and Parse, so text such as "True" or
                    // "12" is accepted, while an empty value or one outside the short range, such
                    // as 40000, throws.
                    xSigTIDs.IsOutput = bool.Parse(dr["IsOutput"].ToString());
                    xSigTIDs.StatID = short.Parse(dr["StatID"].ToString());
                }
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        public SigTIDsGroup()
        {
            m_arrOrder = new string[5];
            this.InvalidateOrder();
            dicSigTIDs = new Dictionary<string, SigTIDs>();
        }

        #region IDisposable Members

        public void Dispose() //Implements IDisposable.Dispose
        {
            string sError = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
        }
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;
            // The dictionary is cleared only on an explicit Dispose; the finalizer path skips it,
            // because other managed objects may already be finalized by then.
            if (bIsdisposing)
            {
                dicSigTIDs.Clear();
            }
            m_Disposed = true;
        }
        private bool m_Disposed;
        #endregion

        #region ~ destructor

        ~SigTIDsGroup()
        {
            Dispose(false);
        }
        #endregion

        public void ClearDictionary()
        {
            string sError = "";
            try
            {
                dicSigTIDs.Clear();
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
                // Failure is thrown rather than returned, so callers such as SetSigTIDs and
                // ClearCache depend on their own error handling.
                throw new Exception(sError);
            }
        }

        public void ClearCache()
        {
            this.ClearDictionary();
        }

        // Get project data record based on a customized record key
        //	to retrieve data record
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sError = "";
            xPDR = null;
            try
            {
                // An unknown key gives the KeyNotRecognized message and leaves xPDR null.
                if (!dicSigTIDs.ContainsKey(sKey))
                    sError = string.Format(Resources.KeyNotRecognized, sKey);
                else
                    xPDR = dicSigTIDs[sKey];
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        // Get property value in a project data record
        public string GetProp(string sID, string sPropertyName, out object xObj)
        {
            string sError = "";
            xObj = null;
            try
            {
                // An unknown signal gives the SignalNameNotRecognized message; otherwise the
                // record's own error string, which already ends with its routine name, gets this
                // routine's name added too.
                if (!dicSigTIDs.ContainsKey(sID))
                    sError = string.Format(Resources.SignalNameNotRecognized, sID);
                else
                    sError = dicSigTIDs[sID].GetProp(sPropertyName, out xObj);
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        // Set property value in a project data record by its unique ID
        public string SetProp(string sID, string sPropertyName, object xObj)
        {
            string sError = "";
            try
            {
                // The record decides how the value is stored, so the same
                // wrapper-versus-plain-field rule applies here.
                if (!dicSigTIDs.ContainsKey(sID))
                    sError = string.Format(Resources.SignalNameNotRecognized, sID);
                else
                    sError = dicSigTIDs[sID].SetProp(sPropertyName, xObj);
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        // Return a string that lists all TIDs 
        //  e.g. "[2101][2107][2102][2122]"
        public string AllTagLinks(out string sTLinks)
        {
            string sError = "";
            List<string> lst = null;
            sTLinks = "";

            try
            {
                if (dicSigTIDs.Count > 0)
                {
                    lst = new List<string>();
                    foreach (SigTIDs xItem in dicSigTIDs.Values)
                    {
                        // Only TIDs above zero are listed, in the dictionary's enumeration order,
                        // and with none sTLinks stays empty; for TIDs 2101 and 2107 the join gives
                        // "2101][2107" and the added brackets make "[2101][2107]".
                        if (xItem.TID.GetIntValue() > 0)
                            lst.Add(xItem.TID.GetIntValue().ToString());
                    }

                    if (lst.Count > 0)
                    {
                        sTLinks = string.Join("][", lst);
                        sTLinks = "[" + sTLinks + "]";
                    }
                }
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        public string GetSignalTIDNameDictionary(out Dictionary<string, string> dicSignalTIDName)
        {
            string sError = "";
            dicSignalTIDName = null;
            try
            {
                // The output is created before the loop, so an empty group yields an empty
                // dictionary, not null.
                dicSignalTIDName = new Dictionary<string, string>();
                foreach (SigTIDs xItem in dicSigTIDs.Values)
                {
                    if (xItem.TID.GetIntValue() > 0)
                        dicSignalTIDName.Add(xItem.TID.GetIntValue().ToString(), xItem.SigName);
                }
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError.Length > 0)
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

        public string GetSignalsWOTID(out List<string> lstSigNameWOTID)
        {
            string sError = "";
            lstSigNameWOTID = new List<string>();
            try
            {
                foreach (SigTIDs xItem in dicSigTIDs.Values)
                {
                    // Only a TID of exactly zero counts as missing, so a negative value appears
                    // neither in this list nor in the TID reports above.
                    if (xItem.TID.GetIntValue() == 0)
                        lstSigNameWOTID.Add(xItem.SigName);
                }
            }
            catch (Exception ex2)
            {
                sError = ex2.Message + "\r\n" + ex2.StackTrace;
            }

            if (sError != "")
                sError = sError + "\r\nRoutine=" + mb.GetCurrentMethod().ReflectedType.Name + "." + mb.GetCurrentMethod().ToString();
            return sError;
        }

    }
}
