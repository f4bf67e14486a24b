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
        public System.Collections.Generic.Dictionary<string, PChange> dicPChange;
        private bool m_Disposed;

        /// <summary>
        /// Returns error text, which is empty on success. When SchemaUtils.GetIDFldName reports an
        /// error, nothing is stored and that text is returned. The new PChange has still used up a
        /// ChangeIndex.
        /// </summary>
        public string AddChange(string sTableName, string sFieldName, string sID, string sID2, object xOldVal, object xNewVal)
        {
            string str = "";
            try
            {
                string str4 = sTableName.ToUpper();
                string str3 = sFieldName.ToUpper();
                string str5;
                string str6;
                PChange item = new PChange();
                str = SchemaUtils.GetIDFldName(str4, sID, sID2, out str5, out str6);
                if (str.Length <= 0)
                {
                    item.TableName = str4;
                    item.FieldName = str3;
                    item.ID = sID;
                    item.ID2 = sID2;
                    item.IDFldName = str5.ToUpper();
                    item.IDFldName2 = str6.ToUpper();
                    item.OldVal = xOldVal;
                    item.NewVal = xNewVal;
                    string key = item.GetKey().ToUpper();
                    // Remove first because Dictionary.Add throws on a duplicate key. The replacing
                    // edit keeps its own OldVal, not the earlier one's.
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

        protected virtual void Dispose(bool bIsdisposing)
        {
            if (!this.m_Disposed)
            {
                // Managed objects are touched only on explicit disposal, never from the finalizer.
                if (bIsdisposing)
                {
                    this.dicPChange.Clear();
                }
                this.m_Disposed = true;
            }
        }

        /// <summary>
        /// Builds six slots in fixed order (ModelPath, OnLinePath, HistoryRoot, Case1SolMode,
        /// Case2SolMode, FullCaseFlag) joined by AOLConstants.StringVerticalBar. On error sFolders
        /// stays empty.
        /// </summary>
        public string GetModelFolders(int iMID, out string sFolders)
        {
            string str = "";
            sFolders = "";
            try
            {
                object obj3;
                string str6 = iMID.ToString();
                string[] destinationArray = new string[6];
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "ModelPath", str6, "");
                // With no pending change GetVal returns DBNull, whose text is empty, so a missing
                // path gives an empty slot. A stored null also joins as empty. With only ModelPath
                // pending as P, the slots read P, empty, empty, -1, -1, -1.
                if (obj3 != null)
                {
                    destinationArray[0] = obj3.ToString();
                }
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "OnLinePath", str6, "");
                if (obj3 != null)
                {
                    destinationArray[1] = obj3.ToString();
                }
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "HistoryRoot", str6, "");
                if (obj3 != null)
                {
                    destinationArray[2] = obj3.ToString();
                }
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "Case1SolMode", str6, "");
                // A setting with no pending change becomes "-1". A stored null here throws on
                // ToString and ends in the returned error text.
                if (obj3 == System.DBNull.Value)
                {
                    destinationArray[3] = "-1";
                }
                else
                {
                    destinationArray[3] = obj3.ToString();
                }
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "Case2SolMode", str6, "");
                if (obj3 == System.DBNull.Value)
                {
                    destinationArray[4] = "-1";
                }
                else
                {
                    destinationArray[4] = obj3.ToString();
                }
                obj3 = System.DBNull.Value;
                obj3 = this.GetVal("Models", "FullCaseFlag", str6, "");
                if (obj3 == System.DBNull.Value)
                {
                    destinationArray[5] = "-1";
                }
                else
                {
                    destinationArray[5] = obj3.ToString();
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
        /// Returns DBNull.Value when no change is pending, so a stored null NewVal stays
        /// distinguishable from no change. Errors are thrown here, not returned as text.
        /// </summary>
        public object GetVal(string sTableName, string sFieldName, string sID, string sID2)
        {
            string str = "";
            object obj2 = DBNull.Value;
            try
            {
                string sKey = PChange.GetKey(sTableName, sFieldName, sID, sID2);
                obj2 = this.GetValByKey(sKey);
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
            return obj2;
        }

        public object GetValByKey(string sKey)
        {
            string str = "";
            object obj2 = DBNull.Value;
            // The whole key is upper-cased before lookup. GetValByKeyU looks a key up exactly as
            // given.
            sKey = sKey.ToUpper();
            try
            {
                if (this.dicPChange.ContainsKey(sKey))
                {
                    obj2 = this.dicPChange[sKey].NewVal;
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
            return obj2;
        }

        /// <summary>
        /// No case folding, so sKeyU must match the stored key exactly.
        /// </summary>
        public object GetValByKeyU(string sKeyU)
        {
            string str = "";
            object obj2 = DBNull.Value;
            try
            {
                if (this.dicPChange.ContainsKey(sKeyU))
                {
                    obj2 = this.dicPChange[sKeyU].NewVal;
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
            return obj2;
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
        /// A missing key is a no-op, and any error is ignored.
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
