/*
 * Keeps a project's FormB records in a dictionary keyed by FID text. It also keeps strings of
 * joined FIDs in the inherited m_arrOrder slots. Two loaders fill it from a DataTable plus a bool
 * array that says which columns changed: SetForms handles all nine columns, and SetFormList
 * handles only FID, name and description with a different flag layout. A reload that changes FIDs
 * works as mark-and-sweep: InitUpdateFlag clears every Updated flag, each row read sets its
 * record's flag again, and DelDanglingForms drops the records no row touched. Other methods look
 * up, rename, delete, parse from text or hand out records by FID or name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using AOLLocalization;
using System.Diagnostics;

namespace WelraRel
{
    public class FormGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Keyed by FID text. SetForms, SetFormList and SetTextForms add to it; DelDanglingForms,
        /// DeleteAForm and the clear methods remove from it.
        /// </summary>
        public Dictionary<string, FormB> dicForm;

        /// <summary>
        /// When true, ClearCache empties the forms but leaves the order slots alone. This class
        /// only ever assigns false.
        /// </summary>
        public bool IsRTInfo;

        /// <summary>
        /// Flags 0 to 8 each stand for one column, FormName through FID, as the comments below
        /// show. Flags 9 and 10 call InvalidateOrder, and 10 also makes the call a full reload that
        /// removes forms missing from rs. arrChanged needs at least 11 entries; a shorter array
        /// throws, and the exception comes back as the error text.
        /// </summary>
        public string SetForms(DataTable rs, bool[] arrChanged) //RT
        {
            string sErrMsg = "";
            FormB xFormB;
            string sFID;

            short iOrderIndex;

            List<string> lstOrderedFID = new List<string>();

            try
            {
                if (arrChanged[9] || arrChanged[10])
                {
                    InvalidateOrder();
                }

                // Must run before the row loop. Every flag is cleared here and set again only for
                // FIDs present in rs, which DelDanglingForms relies on.
                if (arrChanged[10])
                {
                    InitUpdateFlag();
                }

                // Each changed column empties the order slot that GetOrderIndex gives for it.
                if (arrChanged[0])  // FormName=0
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "FormName")] = "";
                if (arrChanged[1])  // Description=1
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "Description")] = "";
                if (arrChanged[2])  //BackColor=2
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "BackColor")] = "";
                if (arrChanged[3])  //Left=3
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "Left")] = "";
                if (arrChanged[4])  //Top=4
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "Top")] = "";
                if (arrChanged[5])  //Width=5
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "Width")] = "";
                if (arrChanged[6])  //Height=6
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "Height")] = "";
                if (arrChanged[7])  //WindowState=7
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "WindowState")] = "";
                if (arrChanged[8])  //FID=8
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Forms", "FID")] = "";

                // Rows are matched to existing records by FID text. An unknown FID gets a new
                // record, so no row is dropped.
                foreach (DataRow xRow in rs.Rows)
                {
                    sFID = xRow["FID"].ToString();

                    if (dicForm.ContainsKey(sFID) == true)
                    {
                        xFormB = dicForm[sFID];
                    }
                    else
                    {
                        xFormB = new FormB();
                        // int.Parse throws on a DBNull or non-numeric FID, which ends the whole
                        // call. Records already updated by earlier rows keep their new values.
                        xFormB.FID = int.Parse(sFID);
                        dicForm.Add(sFID, xFormB);
                    }

                    // Marks the record as seen in this load. When flag 10 is set, any record still
                    // false is removed afterwards.
                    xFormB.Updated = true;

                    if (arrChanged[0])
                    {
                        xFormB.FormName.TheValue = xRow["FormName"];
                        // The cast throws InvalidCastException if the cell is DBNull, so the
                        // UserEntered column must hold a bool whenever its value column is loaded.
                        xFormB.FormName.IsUserEntered = (bool)xRow["FormNameUserEntered"];
                    }
                    if (arrChanged[1])
                    {
                        xFormB.Description.TheValue = xRow["Description"];
                        xFormB.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];
                    }

                    if (arrChanged[2]) xFormB.BackColor = int.Parse(xRow["BackColor"].ToString());
                    if (arrChanged[3]) xFormB.Left_Renamed = int.Parse(xRow["Left"].ToString());
                    if (arrChanged[4]) xFormB.Top = int.Parse(xRow["Top"].ToString());
                    if (arrChanged[5]) xFormB.Width = int.Parse(xRow["Width"].ToString());
                    if (arrChanged[6]) xFormB.Height = int.Parse(xRow["Height"].ToString());
                    if (arrChanged[7]) xFormB.WindowState = short.Parse(xRow["WindowState"].ToString());
                    if (arrChanged[8]) xFormB.FID = int.Parse(xRow["FID"].ToString());

                    // Every row's FID is collected, whether or not any column flag was set.
                    lstOrderedFID.Add(sFID);
                }

                // The FormName slot is always rewritten, after the blanking above, with the FIDs
                // in rs row order. Rows with FID 4, 2 and 7 give those three joined by
                // AOLConstants.StringSemicolon. With no rows the slot becomes empty.
                iOrderIndex = AOLSystemHelper.GetOrderIndex("Forms", "FormName");
                if (lstOrderedFID.Count > 0)
                {
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstOrderedFID);
                }
                else
                {
                    m_arrOrder[iOrderIndex] = "";
                }

                // Example: with records 1, 2 and 3 cached and rows only for 1 and 3, record 2
                // still has Updated false and is removed here.
                if (arrChanged[10]) // 10==Fid
                {
                    DelDanglingForms();
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (lstOrderedFID != null)
            {
                lstOrderedFID.Clear(); 
                lstOrderedFID = null; 
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }
        
        /// <summary>
        /// Raised by SetFormList, DeleteAForm, RenameAForm and SetTextForms after they change
        /// records. SetForms does not raise it.
        /// </summary>
        public event EventHandler FormListChanged;

        public FormGroup()
        {
            IsRTInfo = false;

            // Nine order slots. Every index GetOrderIndex returns for Forms must be 0 to 8, or the
            // array access throws.
            m_arrOrder = new string[9];
            InvalidateOrder();

            dicForm = new Dictionary<string, FormB>();
        }
        /// <summary>
        /// Listeners run synchronously inside the caller's try block, so an exception from a
        /// listener becomes that method's error text.
        /// </summary>
        private void RaiseFormListChanged()
        {
            if (FormListChanged != null)
                FormListChanged(this, EventArgs.Empty);
        }

        private bool m_Disposed;
        public void Dispose()
        {
            string sErrMsg = "";
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
            finally
            {
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

        }

        /// <summary>
        /// Empties the dictionary only when called from Dispose. The finalizer path leaves it
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            if (m_Disposed)
                return;  //already disposed

            if (bIsdisposing) //dispose managed objects
            {
                dicForm.Clear();
            }
            m_Disposed = true;
        }
        ~FormGroup()
        {
            Dispose(false);
        }

        /// <summary>
        /// Removes every record without touching the order slots or raising FormListChanged. Throws
        /// on failure instead of returning text.
        /// </summary>
        public void ClearDictionary()
        {
            string sErrMsg = "";

            try
            {
                dicForm.Clear();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }
        
        /// <summary>
        /// Loads only FID, FormName and Description. Flags 0 and 1 invalidate the order, 1 also
        /// makes this a full reload that removes forms missing from rs, 2 loads FormName and 3
        /// loads Description. The joined FIDs go to the slot iOrderIndex chosen by the caller.
        /// arrChanged needs at least 4 entries.
        /// </summary>
        public string SetFormList(short iOrderIndex, DataTable rs, bool[] arrChanged) //RT
        {
            string sErrMsg = "";
            int iFID;
            string sFID;
            FormB xFormB;
            string sFormName = "";

            List<string> xlstFormID = null;

            try
            {
                if (arrChanged[0] || arrChanged[1])
                {
                    InvalidateOrder();
                }

                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }

                // An empty table clears the dictionary and calls InvalidateOrder whatever the
                // flags say. It then skips the slot write and raises no event.
                if (rs.Rows.Count == 0)
                {
                    ClearDictionary(); InvalidateOrder();
                    goto THE_EXIT;
                }

                xlstFormID = new List<string>();

                // Uses ResetOrder on the changed column's slot, where SetForms empties the slot
                // directly.
                if (arrChanged[2])  //FormName==2
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Forms", "FormName"));
                if (arrChanged[3])  //Description==3
                    ResetOrder(AOLSystemHelper.GetOrderIndex("Forms", "Description"));


                foreach (DataRow xRow in rs.Rows)
                {
                    // This is an unboxing cast, so the FID column must hold Int32 values. A long,
                    // short or DBNull cell throws InvalidCastException.
                    iFID = (int)xRow["FID"];
                    sFID = iFID.ToString();
                    xlstFormID.Add(sFID);

                    // sorted according to FormName
                    if (arrChanged[2]) sFormName = xRow["FormName"].ToString();

                    if (dicForm.ContainsKey(sFID) == true)
                    {
                        xFormB = dicForm[sFID];
                    }
                    else
                    {
                        xFormB = new FormB();
                        dicForm.Add(sFID, xFormB);
                    }

                    // Set on every row, so a new record carries its key value before anything
                    // looks it up by FID.
                    xFormB.FID = iFID;

                    xFormB.Updated = true;

                    if (arrChanged[2])
                    {
                        xFormB.FormName.TheValue = sFormName;
                        xFormB.FormName.IsUserEntered = (bool)xRow["FormNameUserEntered"];
                    }

                    if (arrChanged[3])
                    {
                        if (xRow["Description"] == null)
                        {
                            xFormB.Description.TheValue = "";
                            xFormB.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];
                        }
                        else
                        {
                            xFormB.Description.TheValue = xRow["Description"].ToString();
                            xFormB.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];
                        }
                    }
                }

                if (arrChanged[1]) // 1==FID
                {
                    DelDanglingForms();
                }

                // Written after the sweep. It holds every FID in rs in row order, including FIDs
                // whose columns were not reloaded.
                m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, xlstFormID);

                // Raised only when the whole load succeeded. An exception above skips it.
                RaiseFormListChanged();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            THE_EXIT:
            if (xlstFormID != null)
            {
                xlstFormID.Clear();
                xlstFormID = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Clears Updated on every record. SetForms and SetFormList call it before reading rows
        /// when their FID flag is set. Throws on failure.
        /// </summary>
        public void InitUpdateFlag()
        {
            string sErrMsg = "";
            try
            {
                foreach (FormB xForms in dicForm.Values)
                {
                    xForms.Updated = false;
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }
        /// <summary>
        /// FIDs are collected first and removed in a second loop, because a Dictionary cannot
        /// change while its Values are being enumerated. Removal uses the record's FID.ToString(),
        /// so each key must equal that text.
        /// </summary>
        private void DelDanglingForms()
        {
            string sErrMsg = "";

            List<string> lstRemovedFID = null;

            try
            {
                if (dicForm.Count == 0)
                {
                    goto THE_EXIT;
                }

                lstRemovedFID = new List<string>();

                foreach (FormB xForms in dicForm.Values)
                {
                    if (xForms.Updated == false)
                    {
                        lstRemovedFID.Add(xForms.FID.ToString());
                    }
                }
                foreach (string sFID in lstRemovedFID)
                {
                    dicForm.Remove(sFID);
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            THE_EXIT:
            if (lstRemovedFID != null)
            {
                lstRemovedFID.Clear();
                lstRemovedFID = null;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }
        
        /// <summary>
        /// Looks up the record by exact FID text, so "12" finds FID 12 but "012" does not. Then
        /// forwards to FormB.GetProp, whose error text gets this routine's name appended as well.
        /// </summary>
        public string GetProp(string sFID, string sPropertyName, out object xObj)    //ControlMW     // binding to FormMW
        {
            string sErrMsg = "";

            xObj = null;

            try
            {
                if (!dicForm.ContainsKey(sFID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.FormIDNotRecognized, sFID);
                    goto THE_EXIT;
                }

                sErrMsg = dicForm[sFID].GetProp(sPropertyName, out xObj);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }
        
        /// <summary>
        /// Uses the same lookup as GetProp. Only the record changes: no event is raised and the
        /// order is left alone.
        /// </summary>
        public string SetProp(string sFID, string sPropertyName, object xObj) //ControlMW     // binding to FormMW
        {
            string sErrMsg = "";

            try
            {
                if (!dicForm.ContainsKey(sFID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.FormIDNotRecognized, sFID);
                    goto THE_EXIT;
                }

                sErrMsg = dicForm[sFID].SetProp(sPropertyName, xObj);
                if (sErrMsg.Length > 0)
                {
                    goto THE_EXIT;
                }
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// An empty FID gets its own message before the dictionary lookup. The name comes from
        /// FormName.GetStringValue.
        /// </summary>
        public string GetFormNameByFID(string sFID, out string sFormName) //No caller
        {
            string sErrMsg = "";

            sFormName = "";

            try
            {
                if (sFID.Length == 0)
                {
                    sErrMsg = AOLLocalization.Properties.Resources.FormIDHasZeroLengthWhichIsNotAllowed;
                    goto THE_EXIT;
                }

                if (!dicForm.ContainsKey(sFID))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.FormIDNotRecognized, sFID);
                    goto THE_EXIT;
                }

                sFormName = dicForm[sFID].FormName.GetStringValue();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Searches linearly and compares names case-insensitively with the invariant culture, so
        /// "main" matches "Main". Returns the FID of the first match the enumeration reaches, or 0
        /// when nothing matches. Throws on failure.
        /// </summary>
        public int GetFIDByName(string sName)
        {
            string sErrMsg = "";

            int iFID = 0;

            try
            {
                foreach (FormB xForms in dicForm.Values)
                {
                    if (xForms.FormName.GetStringValue().Equals(sName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iFID = xForms.FID; goto THE_EXIT;
                    }
                }

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return iFID;
        }
        /// <summary>
        /// Uses the same comparison as GetFIDByName and returns true at the first match.
        /// </summary>
        public bool FormNameExists(string sName)
        {
            string sErrMsg = "";

            bool bExists = false;

            try
            {
                foreach (FormB xForms in dicForm.Values)
                {
                    if (xForms.FormName.GetStringValue().Equals(sName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        bExists = true; goto THE_EXIT;
                    }
                }

            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }

            return bExists;
        }
        
        /// <summary>
        /// Removes one form, matched by name as in GetFIDByName. With duplicate names, only the
        /// first one found is removed.
        /// </summary>
        public string DeleteAForm(string sFormName) //MW
        {
            string sErrMsg = "";

            try
            {
                // Runs before the search, so the order is invalidated even when the name is not
                // found.
                InvalidateOrder();

                string sFID = "";
                foreach (FormB xForms in dicForm.Values)
                {
                    if (xForms.FormName.GetStringValue().Equals(sFormName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sFID = xForms.FID.ToString(); break;
                    }
                }
                if (sFID.Length == 0)
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.FormNameNotFound, sFormName);
                    goto THE_EXIT;
                }

                dicForm.Remove(sFID);

                RaiseFormListChanged();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }
        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// An unknown FID makes the indexer throw KeyNotFoundException, which is caught and
        /// returned as text. The new name is not compared with other forms' names.
        /// </summary>
        public string RenameAForm(string sFID, string sFormName) //MW
        {
            string sErrMsg = "";

            try
            {
                dicForm[sFID].FormName.TheValue = sFormName;
                RaiseFormListChanged();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Always empties the dictionary, and invalidates the order slots only when IsRTInfo is
        /// false. Raises no FormListChanged. Throws on failure.
        /// </summary>
        public void ClearCache()
        {
            string sErrMsg = "";

            try
            {
                if (!IsRTInfo) 
                {
                    InvalidateOrder();
                }
                dicForm.Clear();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrMsg);
            }
        }

        /// <summary>
        /// Parses a text dump of FORMS records. The first line is skipped. Each later line gives
        /// FormName, Description, BackColor, Left, Top, Width, Height, WindowState and FID in that
        /// order. Records are added to the dictionary as it stands, so a duplicate key makes Add
        /// throw and ends the load: earlier lines stay added and no event is raised.
        /// </summary>
        public string SetTextForms(string sText) //MW
        {
            string sErrMsg = "";
            short iKey = 0;

            try
            {
                short i;

                // A missing FORMS entry throws KeyNotFoundException, which is caught like any
                // other failure.
                AOLTableInfo xTableInfo = AOLSystemHelper.dicAOLTableInfo["FORMS"];
                // The key column is the first FORMS field typed as an autonumber (FID). With no
                // such field, iKey stays 0 and the FormName column becomes the key.
                for (i = 0; i < xTableInfo.NumberOfFields; i++)
                {
                    if (xTableInfo.GetDataType(i) == (short)AOLDataTypeEnum.AOL_AUTONUMBER)
                    {
                        iKey = i; break;
                    }
                }


                // The split drops empty lines. Lines holding only spaces survive it and are
                // skipped below.
                string[] arrRecord = sText.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 1; j < arrRecord.Length; j++)
                {
                    if (arrRecord[j].Trim().Length == 0) continue;
                    string sNew;
                    // Rewrites the line with SemicolonReplacement standing in for semicolons
                    // inside double quotes, so the split below keeps a quoted value in one piece.
                    // The Replace on Description turns them back.
                    sErrMsg = StringUtils.EscapeCharacterWithinDoubleQuotes(arrRecord[j], AOLConstants.CharArraySemicolon[0], AOLConstants.SemicolonReplacement, out sNew);
                    if (sErrMsg.Length > 0)
                    {
                        goto THE_EXIT;
                    }
                    string[] arrTxt = sNew.Split(AOLConstants.CharArraySemicolon);

                    // The key is the raw text of the key column, neither trimmed nor parsed. It
                    // must read exactly as FID.ToString() would, or lookups by FID elsewhere miss
                    // it.
                    string sFID = arrTxt[iKey];

                    // A fresh record for each line. Its Updated keeps the default false.
                    FormB xForm = new FormB();

                    string sTxt;
                    sTxt = arrTxt[0];
                    StringUtils.RemoveDoubleQuoteForAString(ref sTxt);
                    xForm.FormName.TheValue = sTxt;

                    sTxt = arrTxt[1];
                    StringUtils.RemoveDoubleQuoteForAString(ref sTxt);
                    xForm.Description.TheValue = sTxt.Replace(AOLConstants.SemicolonReplacement, ";");

                    // Blank or non-numeric text throws FormatException here. A line with fewer
                    // than nine fields throws IndexOutOfRangeException.
                    xForm.BackColor = int.Parse(arrTxt[2]);
                    xForm.Left_Renamed = int.Parse(arrTxt[3]);
                    xForm.Top = int.Parse(arrTxt[4]);
                    xForm.Width = int.Parse(arrTxt[5]);
                    xForm.Height = int.Parse(arrTxt[6]);
                    xForm.WindowState = short.Parse(arrTxt[7]);
                    xForm.FID = int.Parse(arrTxt[8]);

                    dicForm.Add(sFID, xForm);
                }

                RaiseFormListChanged();
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }

        /// <summary>
        /// Returns the cached record itself, typed as IProjectDataRecord, so changes made through
        /// it affect the form held here.
        /// </summary>
        public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
        {
            string sErrMsg = "";
 
            xPDR = null;

            try
            {
                if (!dicForm.ContainsKey(sKey))
                {
                    sErrMsg = string.Format(AOLLocalization.Properties.Resources.KeyNotRecognized, sKey); goto THE_EXIT;
                }

                xPDR = dicForm[sKey];
            }
            catch (Exception xErr)
            {
                sErrMsg = xErr.Message + "\r\n" + xErr.StackTrace;
            }

        THE_EXIT:
            if (sErrMsg.Length > 0)
            {
                sErrMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrMsg;
        }
    }
}
