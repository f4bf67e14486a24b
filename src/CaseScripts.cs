/*
 * Loads case-script rows from a DataTable into CaseScripts records keyed by the AutoID column
 * text, and gives name-based read and write access to their fields. Each SetCaseScripts call
 * clears the dictionary and rebuilds it from the whole table, so there is no partial update. The
 * group's GetProp and SetProp find the record by AutoID and pass the call to that record. The
 * record maps the property name to one of its public fields through AOLSystemHelper.GetFieldName
 * and reflection. GetAutoIDList picks the records of one MID value and returns their AutoIDs
 * ordered with the help of their ID column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    public class CaseScriptsGroup : IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// The AutoID text is the key, and GetProp, SetProp and GetProjectDataRecord expect that
        /// same text.
        /// </summary>
        public Dictionary<string, CaseScripts> dicCaseScripts = null;

        private Boolean m_Disposed;


        public string SetCaseScripts(DataTable rs)
        {
            string sRt = "";
            try
            {
                // Every call starts from an empty dictionary, so records missing from rs disappear
                // from the cache even if callers still hold references to them.
                this.ClearDictionary();
                foreach (DataRow row in rs.Rows)
                {
                    string strIndex = row["AutoID"].ToString();
                    CaseScripts casescripts = new CaseScripts();
                    // The record is added before its columns are read, so a failure on a later
                    // column leaves this record partly filled and stops the loop. A repeated
                    // AutoID throws ArgumentException. Rows after the failing one are not loaded.
                    dicCaseScripts.Add(strIndex, casescripts);


                    if (row["Name"] == null)
                    {
                        casescripts.Name = "";
                    }
                    else
                    {
                        casescripts.Name = row["Name"].ToString();
                    }
                    // ID is parsed as a short, so a value above 32767 throws OverflowException and
                    // ends the load.
                    casescripts.ID = short.Parse(row["ID"].ToString());
                    casescripts.MIDB = int.Parse(row["MID"].ToString());
                    // Each AOLFieldValue column takes the raw cell object, DBNull included. The
                    // UserEntered cells are cast to bool, which throws InvalidCastException on a
                    // DBNull or non-bool cell.
                    casescripts.FullCase.TheValue = row["FullCase"];
                    casescripts.FullCase.IsUserEntered = (bool)row["FullCaseUserEntered"];
                    casescripts.Case1.TheValue = row["Case1"];
                    casescripts.Case1.IsUserEntered = (bool)row["Case1UserEntered"];
                    casescripts.Case2.TheValue = row["Case2"];
                    casescripts.Case2.IsUserEntered = (bool)row["Case2UserEntered"];
                    casescripts.Default_Renamed.TheValue = row["Default"];
                    casescripts.Default_Renamed.IsUserEntered = (bool)row["DefaultUserEntered"];
                    // AutoID is parsed from the same cell used for the key, so key and field agree
                    // for every row that loads.
                    casescripts.AutoID = int.Parse(row["AutoID"].ToString());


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

        public CaseScriptsGroup()
        {
            this.dicCaseScripts = new Dictionary<string, CaseScripts>();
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

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (this.m_Disposed)
                return;

            if (bIsdisposing)
            {
                this.dicCaseScripts.Clear();
            }
            this.m_Disposed = true;
        }

        ~CaseScriptsGroup()
        {
            this.Dispose(false);
        }

        public void ClearDictionary()
        {
            string sRt = "";
            try
            {
                dicCaseScripts.Clear();
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRt);
            }

        }

        public void ClearCache()
        {
            this.ClearDictionary();
        }

        /// <summary>
        /// Returns the stored record itself, not a copy, so changes made through xPDR are seen by
        /// the cache. An unknown key gives the KeyNotRecognized message and leaves xPDR null.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sRt = "";
            xPDR = null;
            try
            {
                if (!dicCaseScripts.ContainsKey(sKey))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey);
                    goto rt;
                }
                xPDR = dicCaseScripts[sKey];


            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
          rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        public string GetProp(string sAutoID, string sPropertyName, out object xObj)
        {
            string sRt = "";
            xObj = null;
            try
            {
                if (!dicCaseScripts.ContainsKey(sAutoID))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.NameNotRecognized, sAutoID);
                    goto rt;
                }

                // The record's error text already ends in its own Routine line, and the suffix
                // added below appends one for this method, so the message shows both levels.
                sRt = dicCaseScripts[sAutoID].GetProp(sPropertyName, out xObj);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;

        }

        public string SetProp(string sAutoID, string sPropertyName, object xObj)
        {
            string sRt = "";
            try
            {
                if (!dicCaseScripts.ContainsKey(sAutoID))
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.NameNotRecognized, sAutoID);
                    goto rt;
                }

                // The record decides whether the value goes into an AOLFieldValue's TheValue or
                // straight into a plain field.
                sRt = dicCaseScripts[sAutoID].SetProp(sPropertyName, xObj);
                if (sRt.Length > 0)
                {
                    goto rt;
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        /// <summary>
        /// Only records whose MIDB equals iMID are listed. With no match both lists stay empty and
        /// sAutoIDs ends as an empty string.
        /// </summary>
        public string GetAutoIDList(int iMID, out string sAutoIDs)
        {
            string sRt = "";
            List<string> lstString = null;
            sAutoIDs = "";
            try
            {
                lstString = new List<string>();
                List<short> lstInt = new List<short>();
                foreach (CaseScripts casescripts in dicCaseScripts.Values)
                {
                    if (casescripts.MIDB == iMID)
                    {
                        lstString.Add(casescripts.AutoID.ToString());
                        // Both lists grow in step, so entry k of lstInt is the ID of the record
                        // whose AutoID is entry k of lstString. The sort helper receives both and
                        // rewrites lstString by ref.
                        lstInt.Add(casescripts.ID);
                    }
                }

                sRt = AOLSort.SortStringListByIntList(lstInt, ref lstString);

                // A non-empty result from the sort skips the join, so sAutoIDs stays empty.
                if (sRt != "")
                {
                    goto rt;
                }

                // The joined string follows the order in which the sort helper left lstString.
                sAutoIDs = string.Join(AOLConstants.StringSemicolon, lstString);

            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }
          rt:
            if (lstString != null)
            {
                lstString.Clear();
                lstString = null;
            }
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }
    }

    /// <summary>
    /// Holds one case-script row: four AOLFieldValue columns, each carrying a value and a
    /// user-entered flag, plus the plain Name, ID, MIDB and AutoID fields.
    /// </summary>
    public class CaseScripts : IDisposable, IProjectDataRecord
    {
        /// <summary>
        /// The table name that GetProp and SetProp pass to AOLSystemHelper.GetFieldName to resolve
        /// property names.
        /// </summary>
        private static string m_TableNameU = "CASESCRIPTS";
        public AOLFieldValue FullCase = new AOLFieldValue("CASESCRIPTS", "FULLCASE");

        public AOLFieldValue Case1 = new AOLFieldValue("CASESCRIPTS", "CASE1");

        public AOLFieldValue Case2 = new AOLFieldValue("CASESCRIPTS", "CASE2");

        public AOLFieldValue Default_Renamed = new AOLFieldValue("CASESCRIPTS", "DEFAULT");

        public string Name;
        public short ID;
        public int MIDB;
        public int AutoID;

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

        ~CaseScripts()
        {
            this.Dispose(false);
        }

        public string GetProp(string sPropertyName, out object xObj)
        {
            string sRt = "";
            string sFieldName;
            FieldInfo fieldinfo = null;
            xObj = null;
            try
            {
                // A non-empty return from the name lookup is passed back with only the Routine
                // suffix added, and xObj stays null.
                sRt = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

                string sMemberName;
                // The column named Default is held in the member Default_Renamed, so its name gets
                // the suffix before the reflection lookup.
                if (sFieldName.Equals("Default", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = sFieldName + "_Renamed";
                }
                else
                {
                    sMemberName = sFieldName;
                }

                // The MID column is held in the member MIDB.
                if (sMemberName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sMemberName = "MIDB";
                // Type.GetField with only a name finds public fields by exact, case-sensitive
                // name. A name that matches no field returns the
                // PropertyNameIsNotRecognizedForClass message.
                fieldinfo = this.GetType().GetField(sMemberName);
                if (fieldinfo == null)
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    goto rt;
                }
                // For FullCase, Case1, Case2 and Default this returns the AOLFieldValue object
                // itself, not its TheValue, so a caller that wants the value must unwrap it.
                xObj = fieldinfo.GetValue(this);
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }

        public string SetProp(string sPropertyName, object xObj)
        {
            string sRt = "";
            string sFieldName;
            FieldInfo fieldinfo = null;
            try
            {
                sRt = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sRt.Length > 0)
                {
                    goto rt;
                }

                string sMemberName;
                if (sFieldName.Equals("Default", StringComparison.InvariantCultureIgnoreCase))
                {
                    sMemberName = sFieldName + "_Renamed";
                }
                else
                {
                    sMemberName = sFieldName;
                }

                // The MID column is held in the member MIDB.
                if (sMemberName.Equals("MID", StringComparison.InvariantCultureIgnoreCase)) sMemberName = "MIDB";
                fieldinfo = this.GetType().GetField(sMemberName);
                if (fieldinfo == null)
                {
                    sRt = string.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
                    goto rt;
                }

                // Wrapped columns keep their AOLFieldValue object and its IsUserEntered flag; only
                // TheValue is replaced.
                AOLFieldValue fieldvalue = fieldinfo.GetValue(this) as AOLFieldValue;
                if (fieldvalue != null)
                {
                    fieldvalue.TheValue = xObj;
                }
                else
                {
                    // Plain fields are set by reflection with no conversion, so xObj must already
                    // have the field's type. A boxed int for ID, which is a short, throws
                    // ArgumentException, and its message is returned.
                    fieldinfo.SetValue(this, xObj);
                }
            }
            catch (Exception ex)
            {
                sRt = ex.Message + "\r\n" + ex.StackTrace;
            }

        rt:
            if (sRt.Length > 0)
            {
                sRt = sRt + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sRt;
        }
    }
}
