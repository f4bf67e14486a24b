/*
 * Holds pending field edits in memory and answers lookups from them. AddChange resolves the
 * record's ID column names through SchemaUtils, builds a PChange and stores it under its
 * upper-cased key. GetVal, GetValByKey and GetValByKeyU read back the pending NewVal and return
 * DBNull.Value when nothing is pending. GetModelFolders packs six Models fields for one model into
 * a single delimited string. Most methods return errors as text, but the getters throw them.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Pending edits keyed by the upper-cased PChange.GetKey, so each table, field and record holds at most one
    /// edit and a later edit replaces it.
    /// </summary>
    public class PChangeGroup : IDisposable, IPChangeGroup
    {
        /// <summary>
        /// Uses the default case-sensitive comparer, so every lookup must use the upper-cased key:
        /// GetValByKey upper-cases its argument, while GetValByKeyU expects it already upper-cased.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, PChange> dicPChange;
        private bool m_Disposed;

        /// <summary>
        /// Returns an empty string on success, otherwise the error text with the routine name
        /// appended. If SchemaUtils.GetIDFldName reports an error, nothing is stored and that text
        /// is returned.
        /// </summary>
        public string AddChange(string sTableName, string sFieldName, string sID, string sID2, object xOldVal, object xNewVal)
        {
            string str = "";
            try
            {
                string sTableNameU = sTableName.ToUpper();
                string sFieldNameU = sFieldName.ToUpper();
                string sIDFldName;
                string sIDFldName2;
                PChange item = new PChange();
                str = SchemaUtils.GetIDFldName(sTableNameU, sID, sID2, out sIDFldName, out sIDFldName2);
                if (str.Length <= 0)
                {
                    item.TableName = sTableNameU;
                    item.FieldName = sFieldNameU;
                    item.ID = sID;
                    item.ID2 = sID2;
                    item.IDFldName = sIDFldName.ToUpper();
                    item.IDFldName2 = sIDFldName2.ToUpper();
                    item.OldVal = xOldVal;
                    item.NewVal = xNewVal;
                    // GetKey upper-cases only table and field, so the whole key is upper-cased
                    // here; IDs "ab" and "AB" therefore land on the same key.
                    string key = item.GetKey().ToUpper();
                    // Dictionary.Add throws on an existing key, so the earlier edit is removed
                    // first; the replacement carries the OldVal passed now and a newer
                    // ChangeIndex.
                    this.RemoveChange(key);
                    this.dicPChange.Add(key, item);
                }
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return str;
        }

        /// <summary>
        /// Has the same effect as ClearPChanges, but any exception comes back as returned text
        /// instead of propagating.
        /// </summary>
        public string ClearCache()
        {
            string str = "";
            try
            {
                // Drops every pending change, as the other groups' ClearCache drop their records.
                this.dicPChange.Clear();
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return str;
        }

        public void ClearPChanges()
        {
            this.dicPChange.Clear();
        }

        public void Dispose()
        {
            string str = "";
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// The dictionary is cleared only on an explicit Dispose; the finalizer path passes false
        /// and leaves managed objects alone.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (!this.m_Disposed)
            {
                if (bIsdisposing)
                {
                    this.dicPChange.Clear();
                }
                this.m_Disposed = true;
            }
        }

        /// <summary>
        /// Reads only pending changes, never stored data. The three path fields become their text,
        /// or empty when not pending, because DBNull.Value prints as empty. With only ModelPath
        /// pending as "p" for model 3, the six parts are p, two empty strings, then -1 three times,
        /// joined by AOLConstants.StringVerticalBar.
        /// </summary>
        public string GetModelFolders(int iMID, out string sFolders)
        {
            string str = "";
            sFolders = "";
            try
            {
                object oVal;
                string sMID = iMID.ToString();
                string[] destinationArray = new string[6];
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "ModelPath", sMID, "");
                if (oVal != null)
                {
                    destinationArray[0] = oVal.ToString();
                }
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "OnLinePath", sMID, "");
                if (oVal != null)
                {
                    destinationArray[1] = oVal.ToString();
                }
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "HistoryRoot", sMID, "");
                if (oVal != null)
                {
                    destinationArray[2] = oVal.ToString();
                }
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "Case1SolMode", sMID, "");
                // A field that is not pending comes back as DBNull.Value and maps to "-1". A
                // pending null NewVal throws NullReferenceException on ToString, which is caught
                // and returned as error text.
                if (oVal == System.DBNull.Value)
                {
                    destinationArray[3] = "-1";
                }
                else
                {
                    destinationArray[3] = oVal.ToString();
                }
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "Case2SolMode", sMID, "");
                if (oVal == System.DBNull.Value)
                {
                    destinationArray[4] = "-1";
                }
                else
                {
                    destinationArray[4] = oVal.ToString();
                }
                oVal = System.DBNull.Value;
                oVal = this.GetVal("Models", "FullCaseFlag", sMID, "");
                if (oVal == System.DBNull.Value)
                {
                    destinationArray[5] = "-1";
                }
                else
                {
                    destinationArray[5] = oVal.ToString();
                }
                sFolders = string.Join(AOLConstants.StringVerticalBar, destinationArray);
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return str;
        }

        /// <summary>
        /// Builds the key with PChange.GetKey, so table and field may be in any case, and
        /// GetValByKey upper-cases the rest. Unlike AddChange, a failure is rethrown as a new
        /// Exception carrying the message, stack trace and routine name.
        /// </summary>
        public object GetVal(string sTableName, string sFieldName, string sID, string sID2)
        {
            string str = "";
            object oVal = DBNull.Value;
            try
            {
                string sKey = PChange.GetKey(sTableName, sFieldName, sID, sID2);
                oVal = this.GetValByKey(sKey);
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
            return oVal;
        }

        public object GetValByKey(string sKey)
        {
            string str = "";
            object oVal = DBNull.Value;
            sKey = sKey.ToUpper();
            try
            {
                // Returns DBNull.Value both when no change is pending and when the pending NewVal
                // is itself DBNull.Value.
                if (this.dicPChange.ContainsKey(sKey))
                {
                    oVal = this.dicPChange[sKey].NewVal;
                }
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
            return oVal;
        }

        /// <summary>
        /// Skips upper-casing for callers that already hold an upper-cased key; a mixed-case key
        /// finds nothing and returns DBNull.Value.
        /// </summary>
        public object GetValByKeyU(string sKeyU)
        {
            string str = "";
            object oVal = DBNull.Value;
            try
            {
                if (this.dicPChange.ContainsKey(sKeyU))
                {
                    oVal = this.dicPChange[sKeyU].NewVal;
                }
            }
            catch (Exception exception)
            {
                str = exception.Message + "\r\n" + exception.StackTrace;
            }
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(str);
            }
            return oVal;
        }

        public PChangeGroup()
        {
            this.dicPChange = new System.Collections.Generic.Dictionary<string, PChange>();
        }

        ~PChangeGroup()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Errors are swallowed; AddChange calls this just before adding under the same key.
        /// </summary>
        private void RemoveChange(string sKey)
        {
            try
            {
                if (this.dicPChange.ContainsKey(sKey))
                {
                    this.dicPChange.Remove(sKey);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an empty string, the success value of the other string-returning methods, and
        /// reads or changes no state.
        /// </summary>
        public string SetPChange()
        {
            string str = "";
            if (str.Length > 0)
            {
                str = str + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return str;
        }
    }
}
