/*
 * Updates the in-memory Tag objects held in dicTag (keyed by the TID as a string) and the
 * upper-case name index dicTagByName from a query result, with one method per view. Each method
 * writes only the attributes whose arrChanged flag is set. Every method follows the same order of
 * steps: it invalidates the order and resets the update flags, blanks the m_arrOrder slot of each
 * changed column, and walks the rows, marking each tag Updated. It then stores the row TIDs at
 * iOrderIndex and calls DelDanglingTags when arrChanged[1] is set. Failures come back as a string
 * with the routine name appended, never as an exception.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WelraRel
{
    /// <summary>
    /// Class for handling Tags table
    /// </summary>
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        /// <summary>
        /// Set Cim io device attribute of tag objects
        /// </summary>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="TagTypeS">Tag type selection</param>
        /// <param name="sFilter">Filter or simple regexp selection</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="rs">Query reult</param>
        /// <param name="sTIDs">Output</param>
        /// <returns>Error description</returns>
        public string SetCimIODevice(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, 
                                     DataTable rs, out string sTIDs)
        {
            // An empty sErr means success. Every exit path returns this string, so callers test
            // its length rather than catching exceptions.
            string sErr = "";
            string sRegExp;
            // Both lists are declared null outside the try so that the cleanup after the catch can
            // tell whether they were ever created.
            List<string> lstNewOrderList = null;
            List<string> lstTIDList = null;
            // As an out parameter, sTIDs must be assigned before any return. It stays empty when
            // no tag passes the filters or when the method fails.
            sTIDs = "";
            try
            {
                // In this view the flags are laid out as follows: [0] and [1] are order-level
                // flags, and [2] to [5] map to TagName, CIMIODevice, TagType and OutPutToIMD in
                // that order. If either of the first two flags is set, the whole order is
                // invalidated before any row is read.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    // This runs before the row loop, so the Updated flags that each row sets below
                    // describe only this result set by the time DelDanglingTags runs at the end.
                    InitUpdateFlag();
                }
                // Converts the user's filter text into the regular expression used in the per-row
                // match. On failure the method returns at once, after the invalidation above has
                // already run, with no tag touched.
                sErr = StringUtils.FilterToPattern(sFilter, out sRegExp);
                if (sErr.Length > 0)
                {
                    // The error suffix is the reflected class name, a dot, and the method
                    // signature text, so the caller can tell which routine failed.
                    return sErr + "\r\nRoutine=" +
                        MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                }
                // lstNewOrderList collects the TID of every row in row order. lstTIDList keeps
                // only the TIDs that pass the type and name filters.
                lstNewOrderList = new List<string>();
                lstTIDList = new List<string>();
                if (arrChanged[2])
                {
                    // Blanks the m_arrOrder slot that AOLSystemHelper.GetOrderIndex returns for
                    // this Tags column, because its values are about to be rewritten from the
                    // result set.
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "OutPutToIMD")] = "";
                }
                // Rows are handled in the order of the table, and that order is what ends up
                // joined into m_arrOrder[iOrderIndex].
                foreach (DataRow dr in rs.Rows)
                {
                    string sTID;
                    bool bIsNewTag = false;
                    // This is an unboxing cast, so the TID column must hold Int32. DBNull or any
                    // other type throws InvalidCastException, which the catch below turns into the
                    // error text. The dictionary key is the decimal text, so TID 42 becomes key
                    // "42".
                    int iTID = (int)dr["TID"];
                    sTID = iTID.ToString();
                    Tag myTag;
                    // An existing tag is reused, so attributes that this view does not carry keep
                    // their values. Otherwise a fresh Tag is registered and flagged as new, so
                    // that no old name is looked for in the name index.
                    if (dicTag.ContainsKey(sTID))
                    {
                        myTag = dicTag[sTID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(sTID, myTag);
                        bIsNewTag = true;
                    }
                    // Updated is set for every row whether or not any attribute flag is on.
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstNewOrderList.Add(sTID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        string sTagName;
                        sTagName = dr["TagName"].ToString();
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            // The old name is removed under its upper-case key before the new one
                            // is added. For example, renaming pump1 to Pump2 removes "PUMP1" and
                            // then adds "PUMP2". New tags skip this step because they have no
                            // entry yet.
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        // Dictionary.Add throws if another tag already holds the same upper-case
                        // name. The catch then returns that message, and the rows handled before
                        // the clash keep their updates.
                        this.dicTagByName.Add(sTagName.ToUpper(), sTID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        // The UserEntered columns are cast straight to bool, so a DBNull in them
                        // throws and ends the whole call with an error.
                        myTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        // The raw cell object is stored, and a DBNull is passed through unchanged
                        // into TheValue.
                        myTag.CIMIODevice.TheValue = dr["CIMIODevice"];
                        myTag.CIMIODevice.IsUserEntered = (bool)dr["CIMIODeviceUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        myTag.TagType.TheValue = dr["TagType"];
                        myTag.TagType.IsUserEntered = (bool)dr["TagTypeUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        myTag.OutPutToIMD.TheValue = dr["OutPutToIMD"];
                        myTag.OutPutToIMD.IsUserEntered = (bool)dr["OutPutToIMDUserEntered"];
                    }

                    //Check to see if the tag matches tag type & regexp filters
                    if (((TagTypeS & myTag.TagType2) > 0) &&
                        (Regex.IsMatch(myTag.TagName.GetStringValue(), sRegExp, RegexOptions.IgnoreCase)))
                    {
                        // A tag is listed only if the TagTypeS bitmask shares a bit with TagType2
                        // and its name matches the pattern, ignoring case. Both values are read
                        // after this row's writes. For example, with TagTypeS 6: TagType2 4 gives
                        // 6 & 4 = 4, so the tag is listed, while TagType2 1 gives 0, so it is
                        // skipped.
                        lstTIDList.Add(sTID);
                    }

                }
                //Record matched tags
                if (lstTIDList.Count > 0)
                {
                    // The matching TIDs are joined with the semicolon constant in row order, so
                    // matches 12 and 30 give "12;30".
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                }
                //Write tag topic
                if (lstNewOrderList.Count > 0)
                {
                    // When the result set has no rows, this slot is not overwritten.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstNewOrderList);
                }
                //Remove dangling tag objects if there is a new tag ordering
                if (arrChanged[1])
                {
                    // This runs last, after every row in the result has set Updated on its tag.
                    DelDanglingTags();
                }
            }
            catch (Exception exp)
            {
                // Any exception ends up here, including a bad cast, a missing column, a duplicate
                // name, or an arrChanged array shorter than the indexes read above. Changes
                // already made to earlier rows stay in dicTag.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            // The lists are still null if the exception happened before they were created.
            if (lstNewOrderList != null)
            {
                lstNewOrderList.Clear(); //Explicit garbage collection
                lstNewOrderList = null;
            }
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            // The routine suffix is added here for exceptions. The filter failure above returned
            // with its own suffix and never reaches this point.
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // The result is empty on success, otherwise the message plus the routine suffix.
            return sErr;
        }

        /// <summary>
        /// Set attributes of tag objects from a semicolon separated text result set
        /// </summary>
        /// <param name="lstFieldNameListForData">Field names of the data, TagName first (flag arrChanged[2]); the text always holds TID</param>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="txtTags">Result set, first line holds the field names</param>
        /// <returns>Error description</returns>
        public string SetRSForATagsView(List<string> lstFieldNameListForData,short iOrderIndex, bool[] arrChanged, string txtTags)
        {
            // Unlike the DataTable methods, this one reads delimited text, applies no type or name
            // filter, and has no TID output.
            string sErr = "";
            List<string> lstTIDList = null;
            try
            {
                // arrChanged[2 + i] belongs to lstFieldNameListForData[i], so the array needs at
                // least 2 + Count entries. A shorter array throws IndexOutOfRangeException, which
                // the catch reports.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // This list collects the TID of every data line. It is used only for the topic
                // order at iOrderIndex.
                lstTIDList = new List<string>();
                
                //Clear member variable order array
                for(int i=0; i < lstFieldNameListForData.Count; i++)
                {
                    // For example, with fields TagName and Description and arrChanged {false,
                    // false, true, false}, only the TagName order slot is blanked.
                    if (arrChanged[2 + i])
                    {
                        m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", lstFieldNameListForData[i])] = "";
                    }
                }

                //Parse the result set
                var lines = txtTags.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                // Maps each upper-case header name to its column position. For example, the header
                // "TID";"TagName";"TagNameUserEntered" gives TID→0, TAGNAME→1 and
                // TAGNAMEUSERENTERED→2. Because the split drops empty entries, blank lines are
                // skipped and the first non-empty line is taken as the header.
                Dictionary<string, int> dicFieldInd = new Dictionary<string, int>();
                for (int i = 0; i < lines.Length; i++)
                {
                    // Only the header line fills dicFieldInd. Every later line is treated as data.
                    if (i == 0) //First record SHOULD be field name record
                    {
                        string[] fieldNames = lines[i].Split(AOLConstants.CharArraySemicolon);
                        //Filter double quotes off of each field name
                        for (int j = 0; j < fieldNames.Length; j++)
                        {
                            // Strips the surrounding double quotes from the field name in place.
                            // Any failure returns at once with the suffix, before any tag is read.
                            sErr = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref fieldNames[j]);
                            if (sErr != "")
                            {
                                return sErr + "\r\nRoutine=" +
                                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                            }
                            string upperFieldName = fieldNames[j].ToUpper();
                            // Names are stored in upper case, so the lookups below do not depend
                            // on how the header spells them. A repeated header name makes Add
                            // throw, and the catch returns that as the error.
                            dicFieldInd.Add(upperFieldName, j);
                        }
                        // Skips the tag handling for the header line.
                        continue;
                    }

                    // Data fields are found through the header map, so the columns may come in any
                    // order. Only the header has its quotes removed; data values are used exactly
                    // as split.
                    var vals = lines[i].Split(AOLConstants.CharArraySemicolon);
                    bool bIsNewTag = false;
                    //TagId (PK) is guaranteed to be present
                    string tID = vals[dicFieldInd["TID"]];
                    // int.Parse throws FormatException for non-numeric text, which ends the whole
                    // call.
                    int iTID = int.Parse(tID);
                    Tag myTag;
                    // The raw field text is the dictionary key, in the same way the DataTable
                    // methods use the decimal text.
                    if (dicTag.ContainsKey(tID))
                    {
                        myTag = dicTag[tID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(tID, myTag);
                        bIsNewTag = true;
                    }
                    // Every data line marks its tag, which DelDanglingTags at the end depends on
                    // when arrChanged[1] is set.
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstTIDList.Add(tID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        // Read only when the TagName flag at arrChanged[2] is set. The header must
                        // then contain TAGNAME and TAGNAMEUSERENTERED.
                        string sTagName = vals[dicFieldInd["TAGNAME"]];
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        // Re-indexes the tag under its new upper-case name. A clash with another
                        // tag's name throws from Add and is caught below.
                        this.dicTagByName.Add(sTagName.ToUpper(), tID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        // Any text other than exactly "0" counts as user-entered, so both "1" and
                        // "True" give true.
                        myTag.TagName.IsUserEntered = (vals[dicFieldInd["TAGNAMEUSERENTERED"]] == "0") ? false : true;
                    }
                }
                //Set all other tag prop 
                //Get list without TagID
                List<string> lstNoTID = new List<string>();
                // The loop starts at 1, skipping field 0 (TagName), which the loop above already
                // wrote. Only the fields flagged as changed are passed on.
                for(int i=1; i<lstFieldNameListForData.Count; i++)
                {
                    if (arrChanged[2 + i])
                    {
                        lstNoTID.Add(lstFieldNameListForData[i]);
                    }
                }
                // SetTagPropExec receives the remaining changed field names, every line including
                // the header, and the header index map. Its result decides whether the order topic
                // and the cleanup run.
                sErr = SetTagPropExec(lstNoTID, lines, dicFieldInd);
                // When that step fails, m_arrOrder[iOrderIndex] keeps its previous content and no
                // dangling tags are removed.
                if (sErr == "")
                {
                    //Write to topic
                    if (lstTIDList.Count > 0)
                    {
                        // Stores every data-line TID in line order, with no filtering.
                        m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                    }
                    //Remove dangling tag objects if there is a new tag ordering
                    if (arrChanged[1])
                    {
                        // This runs only after SetTagPropExec has succeeded.
                        DelDanglingTags();
                    }
                }
            }
            catch (Exception exp)
            {
                // Covers parse, cast, key and index failures raised anywhere in the body.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            // Still null if the exception happened before the list was created.
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            if (sErr.Length > 0)
            {
                // Adds the routine suffix to exception text and to errors returned by
                // SetTagPropExec.
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // The result is empty on success.
            return sErr;
        }

        /// <summary>
        /// Set Tags Definition attribute of tag objects
        /// </summary>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="TagTypeS">Tag type selection</param>
        /// <param name="sFilter">Filter or simple regexp selection</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="rs">Query reult</param>
        /// <param name="sTIDs">Output</param>
        /// <returns>Error description</returns>
        public string SetTagDef(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged,
                                           DataTable rs, out string sTIDs)
        {
            string sErr = "";
            string sRegExp;
            List<string> lstNewOrderList = null;
            List<string> lstTIDList = null;
            sTIDs = "";
            try
            {
                // In this view [2] to [11] map to TagName, Description, UnitType, SourceUnits,
                // DisplayUnits, PhysicalTypeDisplayName, TagType, OutPutToIMD, ValueDataType and
                // DcsImsUnits, so arrChanged needs at least 12 entries.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // A bad filter ends the call here, after the order has already been invalidated
                // and before any tag is touched.
                sErr = StringUtils.FilterToPattern(sFilter, out sRegExp);
                if (sErr.Length > 0) return sErr + "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                lstNewOrderList = new List<string>();
                lstTIDList = new List<string>();
                //Clear member variable order array
                if (arrChanged[2])
                {
                    // Each flagged column's m_arrOrder slot is blanked before the rows are
                    // applied, in the same column order as the attribute writes below.
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "UnitType")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SourceUnits")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "DisplayUnits")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "PhysicalTypeDisplayName")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "OutPutToIMD")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "ValueDataType")] = "";
                }
                if (arrChanged[11])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "DcsImsUnits")] = "";
                }

                foreach (DataRow dr in rs.Rows)
                {
                    string sTID;
                    bool bIsNewTag = false;
                    // Requires an Int32 TID column. The decimal text becomes the dicTag key.
                    int iTID = (int)dr["TID"];
                    sTID = iTID.ToString();
                    Tag myTag;
                    if (dicTag.ContainsKey(sTID))
                    {
                        myTag = dicTag[sTID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(sTID, myTag);
                        bIsNewTag = true;
                    }
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstNewOrderList.Add(sTID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        string sTagName;
                        sTagName = dr["TagName"].ToString();
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            // A renamed existing tag must drop its old upper-case key first, or
                            // the name index would keep pointing a stale name at this TID.
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        this.dicTagByName.Add(sTagName.ToUpper(), sTID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        myTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        myTag.Description.TheValue = dr["Description"];
                        myTag.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        // The UnitType column is written into the UnitType_Renamed member of the
                        // Tag.
                        myTag.UnitType_Renamed.TheValue = dr["UnitType"];
                        myTag.UnitType_Renamed.IsUserEntered = (bool)dr["UnitTypeUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        myTag.SourceUnits.TheValue = dr["SourceUnits"];
                        myTag.SourceUnits.IsUserEntered = (bool)dr["SourceUnitsUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        // DisplayUnits is a plain int with no user-entered flag. The unboxing cast
                        // throws on DBNull or on any non-Int32 value.
                        myTag.DisplayUnits = (int)dr["DisplayUnits"];
                    }
                    if (arrChanged[7])
                    {
                        // DBNull is turned into an empty string here rather than passed through,
                        // so the property always holds a string.
                        if (dr["PhysicalTypeDisplayName"] == System.DBNull.Value)
                        {
                            myTag.PhysicalTypeDisplayName = "";
                        }
                        else
                        {
                            myTag.PhysicalTypeDisplayName = dr["PhysicalTypeDisplayName"].ToString();
                        }
                    }
                    if (arrChanged[8])
                    {
                        myTag.TagType.TheValue = dr["TagType"];
                        myTag.TagType.IsUserEntered = (bool)dr["TagTypeUserEntered"];
                    }
                    if (arrChanged[9])
                    {
                        myTag.OutPutToIMD.TheValue = dr["OutPutToIMD"];
                        myTag.OutPutToIMD.IsUserEntered = (bool)dr["OutPutToIMDUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        myTag.ValueDataType.TheValue = dr["ValueDataType"];
                        myTag.ValueDataType.IsUserEntered = (bool)dr["ValueDataTypeUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        myTag.DcsImsUnits.TheValue = dr["DcsImsUnits"];
                        myTag.DcsImsUnits.IsUserEntered = (bool)dr["DcsImsUnitsUserEntered"];
                    }

                    //Check to see if the tag matches tag type & regexp filters
                    if (((TagTypeS & myTag.TagType2) > 0) &&
                        (Regex.IsMatch(myTag.TagName.GetStringValue(), sRegExp, RegexOptions.IgnoreCase)))
                    {
                        // Uses the TagType2 and TagName values as they stand after this row's
                        // writes, so a changed TagType can move a tag into or out of sTIDs.
                        lstTIDList.Add(sTID);
                    }
                }
                //Record matched tags
                if (lstTIDList.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                }
                //Write tag topic
                if (lstNewOrderList.Count > 0)
                {
                    // With no rows, the previous content of the slot is kept.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstNewOrderList);
                }
                //Remove dangling tag objects if there is a new tag ordering
                if (arrChanged[1])
                {
                    // Cleanup runs after every row in the result has set Updated.
                    DelDanglingTags();
                }
            }
            catch (Exception exp)
            {
                // Rows handled before the failure keep their updates. The order slot at
                // iOrderIndex is then not rewritten.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (lstNewOrderList != null)
            {
                lstNewOrderList.Clear(); //Explicit garbage collection
                lstNewOrderList = null;
            }
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Set Average Period & Bad Flag Frozen Values attribute of tag objects
        /// </summary>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="TagTypeS">Tag type selection</param>
        /// <param name="sFilter">Filter or simple regexp selection</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="rs">Query reult</param>
        /// <param name="sTIDs">Output</param>
        /// <returns>Error description</returns>
        public string SetTagAveragePeriodCheckFrozen(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, 
                                                     DataTable rs, out string sTIDs)
        {
            string sErr = "";
            string sRegExp;
            List<string> lstNewOrderList = null;
            List<string> lstTIDList = null;
            sTIDs = "";
            try
            {
                // In this view [2] to [4] map to TagName, AveragePeriod and BadFlagFrozenValues,
                // so arrChanged needs at least five entries.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // If the filter cannot be converted, the method returns here and neither list is
                // created.
                sErr = StringUtils.FilterToPattern(sFilter, out sRegExp);
                if (sErr.Length > 0) return sErr + "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                lstNewOrderList = new List<string>();
                lstTIDList = new List<string>();

                //Clear member variable order array
                if (arrChanged[2])
                {
                    // Blanks the order slots of the TagName, AveragePeriod and BadFlagFrozenValues
                    // columns that are about to change.
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "AveragePeriod")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "BadFlagFrozenValues")] = "";
                }

                foreach (DataRow dr in rs.Rows)
                {
                    string sTID;
                    bool bIsNewTag = false;
                    // The TID must be an Int32 cell, and its decimal text is the dicTag key. For
                    // example, 7 becomes "7".
                    int iTID = (int)dr["TID"];
                    sTID = iTID.ToString();
                    Tag myTag;
                    if (dicTag.ContainsKey(sTID))
                    {
                        myTag = dicTag[sTID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(sTID, myTag);
                        bIsNewTag = true;
                    }
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstNewOrderList.Add(sTID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        string sTagName;
                        sTagName = dr["TagName"].ToString();
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            // Removal must come before the Add below, otherwise keeping a tag's
                            // own name while marking it changed would collide with itself.
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        this.dicTagByName.Add(sTagName.ToUpper(), sTID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        myTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        // The raw cell, DBNull included, goes into TheValue, while the UserEntered
                        // cell must be a non-null bool.
                        myTag.AveragePeriod.TheValue = dr["AveragePeriod"];
                        myTag.AveragePeriod.IsUserEntered = (bool)dr["AveragePeriodUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        myTag.BadFlagFrozenValues.TheValue = dr["BadFlagFrozenValues"];
                        myTag.BadFlagFrozenValues.IsUserEntered = (bool)dr["BadFlagFrozenValuesUserEntered"];
                    }

                    //Check to see if the tag matches tag type & regexp filters
                    if (((TagTypeS & myTag.TagType2) > 0) &&
                        (Regex.IsMatch(myTag.TagName.GetStringValue(), sRegExp, RegexOptions.IgnoreCase)))
                    {
                        // For example, with filter matches on TIDs 3 and 9 only, sTIDs ends up as
                        // "3;9", while the order slot below gets every row's TID.
                        lstTIDList.Add(sTID);
                    }
                }
                //Record matched tags
                if (lstTIDList.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                }
                //Write tag topic
                if (lstNewOrderList.Count > 0)
                {
                    // The topic keeps row order, so a result set sorted by name gives a
                    // name-ordered TID list.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstNewOrderList);
                }
                //Remove dangling tag objects if there is a new tag ordering
                if (arrChanged[1])
                {
                    DelDanglingTags();
                }
            }
            catch (Exception exp)
            {
                // Exception text and stack trace are returned instead of being rethrown.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (lstNewOrderList != null)
            {
                lstNewOrderList.Clear(); //Explicit garbage collection
                lstNewOrderList = null;
            }
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Set Description, Limits, Average Period, Steady State Time Span & Tag Type attribute of tag objects
        /// </summary>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="TagTypeS">Tag type selection</param>
        /// <param name="sFilter">Filter or simple regexp selection</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="rs">Query reult</param>
        /// <param name="sTIDs">Output</param>
        /// <returns>Error description</returns>
        public string SetAvgSSDLimit(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged,
                                           DataTable rs, out string sTIDs)
        {
            string sErr = "";
            string sRegExp;
            List<string> lstNewOrderList = null;
            List<string> lstTIDList = null;
            sTIDs = "";
            try
            {
                // In this view [2] to [8] map to TagName, Description, LowLimit, UpperLimit,
                // AveragePeriod, SSTimeSpan and TagType, so arrChanged needs at least nine
                // entries.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // A filter conversion error returns here, with the routine suffix already
                // attached.
                sErr = StringUtils.FilterToPattern(sFilter, out sRegExp);
                if (sErr.Length > 0) return sErr + "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                lstNewOrderList = new List<string>();
                lstTIDList = new List<string>();

                //Clear member variable order array
                if (arrChanged[2])
                {
                    // Only the columns flagged as changed lose their cached order. The other slots
                    // of m_arrOrder keep their values.
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "LowLimit")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "UpperLimit")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "AveragePeriod")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "SSTimeSpan")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }

                foreach (DataRow dr in rs.Rows)
                {
                    string sTID;
                    bool bIsNewTag = false;
                    // Each row's TID is converted once and used both as the key and in both TID
                    // lists.
                    int iTID = (int)dr["TID"];
                    sTID = iTID.ToString();
                    Tag myTag;
                    if (dicTag.ContainsKey(sTID))
                    {
                        myTag = dicTag[sTID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(sTID, myTag);
                        bIsNewTag = true;
                    }
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstNewOrderList.Add(sTID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        string sTagName;
                        sTagName = dr["TagName"].ToString();
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            // The old name is read from the tag before it is overwritten a few
                            // lines below, so the order of these steps matters.
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        this.dicTagByName.Add(sTagName.ToUpper(), sTID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        myTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        myTag.Description.TheValue = dr["Description"];
                        myTag.Description.IsUserEntered = (bool)dr["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        // The limit cells are stored as raw objects, and no check is made between
                        // LowLimit and UpperLimit.
                        myTag.LowLimit.TheValue = dr["LowLimit"];
                        myTag.LowLimit.IsUserEntered = (bool)dr["LowLimitUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        myTag.UpperLimit.TheValue = dr["UpperLimit"];
                        myTag.UpperLimit.IsUserEntered = (bool)dr["UpperLimitUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        myTag.AveragePeriod.TheValue = dr["AveragePeriod"];
                        myTag.AveragePeriod.IsUserEntered = (bool)dr["AveragePeriodUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        // The SSTimeSpan column and its SSTimeSpanUserEntered companion must both
                        // exist when flag [7] is set, or the column lookup throws.
                        myTag.SSTimeSpan.TheValue = dr["SSTimeSpan"];
                        myTag.SSTimeSpan.IsUserEntered = (bool)dr["SSTimeSpanUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        myTag.TagType.TheValue = dr["TagType"];
                        myTag.TagType.IsUserEntered = (bool)dr["TagTypeUserEntered"];
                    }

                    //Check to see if the tag matches tag type & regexp filters
                    if (((TagTypeS & myTag.TagType2) > 0) &&
                        (Regex.IsMatch(myTag.TagName.GetStringValue(), sRegExp, RegexOptions.IgnoreCase)))
                    {
                        // Matching happens only after all of this row's flagged attributes have
                        // been written.
                        lstTIDList.Add(sTID);
                    }
                }
                //Record matched tags
                if (lstTIDList.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                }
                //Write tag topic
                if (lstNewOrderList.Count > 0)
                {
                    // Replaces the whole slot at iOrderIndex with this result's TIDs in row order.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstNewOrderList);
                }
                //Remove dangling tag objects if there is a new tag ordering
                if (arrChanged[1])
                {
                    DelDanglingTags();
                }
            }
            catch (Exception exp)
            {
                // A missing column, a DBNull in a cast cell, or a duplicate name all end the call
                // here.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (lstNewOrderList != null)
            {
                lstNewOrderList.Clear(); //Explicit garbage collection
                lstNewOrderList = null;
            }
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Set Tag Parameter Link Blackbox attribute of tag objects
        /// </summary>
        /// <param name="iOrderIndex">Index to m_arrOrder</param>
        /// <param name="TagTypeS">Tag type selection</param>
        /// <param name="sFilter">Filter or simple regexp selection</param>
        /// <param name="arrChanged">Has the corresponding attribute changed value?</param>
        /// <param name="rs">Query reult</param>
        /// <param name="sTIDs">Output</param>
        /// <returns>Error description</returns>
        public string SetTagParamLink(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, 
                                      DataTable rs, out string sTIDs)
        {
            string sErr = "";
            string sRegExp;
            List<string> lstNewOrderList = null;
            List<string> lstTIDList = null;
            sTIDs = "";
            try
            {
                // In this view [2] to [10] map to TagName, CIMIODevice, ParameterName,
                // InputBeforeCase1, OutputAfterCase1, InputBeforeCase2, OutputAfterCase2,
                // OutputAfterFullCase and TagType, so arrChanged needs at least eleven entries.
                if (arrChanged[0] ||
                    arrChanged[1])
                {
                    //Invalidate order
                    InvalidateOrder();
                }

                //Invalidate order flags
                if (arrChanged[1])
                {
                    InitUpdateFlag();
                }
                // Filter failure returns before any order slot is blanked, although the order has
                // already been invalidated.
                sErr = StringUtils.FilterToPattern(sFilter, out sRegExp);
                if (sErr.Length > 0) return sErr + "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                lstNewOrderList = new List<string>();
                lstTIDList = new List<string>();

                //Clear member variable order array
                if (arrChanged[2])
                {
                    // Blanks the order slot of each flagged column, using the same index mapping
                    // as the attribute writes in the loop.
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                }
                if (arrChanged[3])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice")] = "";
                }
                if (arrChanged[4])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "ParameterName")] = "";
                }
                if (arrChanged[5])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "InputBeforeCase1")] = "";
                }
                if (arrChanged[6])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterCase1")] = "";
                }
                if (arrChanged[7])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "InputBeforeCase2")] = "";
                }
                if (arrChanged[8])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterCase2")] = "";
                }
                if (arrChanged[9])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "OutputAfterFullCase")] = "";
                }
                if (arrChanged[10])
                {
                    m_arrOrder[AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                }

                foreach (DataRow dr in rs.Rows)
                {
                    string sTID;
                    bool bIsNewTag = false;
                    // A non-Int32 or null TID throws here, before the tag lookup, so that row adds
                    // nothing to either list.
                    int iTID = (int)dr["TID"];
                    sTID = iTID.ToString();
                    Tag myTag;
                    if (dicTag.ContainsKey(sTID))
                    {
                        myTag = dicTag[sTID];
                    }
                    else
                    {
                        myTag = new Tag();
                        dicTag.Add(sTID, myTag);
                        bIsNewTag = true;
                    }
                    myTag.Updated = true;
                    myTag.TID = iTID;

                    //Record TID for special topic update
                    lstNewOrderList.Add(sTID);

                    //Write attributes
                    if (arrChanged[2])
                    {
                        string sTagName;
                        sTagName = dr["TagName"].ToString();
                        //Update tag namne map
                        if (!bIsNewTag)
                        {
                            // Keeps dicTagByName consistent for renames. For example, a tag
                            // renamed from fic101 to FIC102 moves from key "FIC101" to key
                            // "FIC102".
                            this.dicTagByName.Remove(myTag.TagName.GetStringValue().ToUpper());
                        }
                        this.dicTagByName.Add(sTagName.ToUpper(), sTID);
                        //Write tag name
                        myTag.TagName.TheValue = sTagName;
                        myTag.TagName.IsUserEntered = (bool)dr["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        // Each attribute pair reads the value cell and its matching UserEntered
                        // cell, whose column name is the attribute name followed by "UserEntered".
                        myTag.CIMIODevice.TheValue = dr["CIMIODevice"];
                        myTag.CIMIODevice.IsUserEntered = (bool)dr["CIMIODeviceUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        myTag.ParameterName.TheValue = dr["ParameterName"];
                        myTag.ParameterName.IsUserEntered = (bool)dr["ParameterNameUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        // The case input and output cells are stored as raw objects, including
                        // DBNull.
                        myTag.InputBeforeCase1.TheValue = dr["InputBeforeCase1"];
                        myTag.InputBeforeCase1.IsUserEntered = (bool)dr["InputBeforeCase1UserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        myTag.OutputAfterCase1.TheValue = dr["OutputAfterCase1"];
                        myTag.OutputAfterCase1.IsUserEntered = (bool)dr["OutputAfterCase1UserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        myTag.InputBeforeCase2.TheValue = dr["InputBeforeCase2"];
                        myTag.InputBeforeCase2.IsUserEntered = (bool)dr["InputBeforeCase2UserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        myTag.OutputAfterCase2.TheValue = dr["OutputAfterCase2"];
                        myTag.OutputAfterCase2.IsUserEntered = (bool)dr["OutputAfterCase2UserEntered"];
                    }
                    if (arrChanged[9])
                    {
                        myTag.OutputAfterFullCase.TheValue = dr["OutputAfterFullCase"];
                        myTag.OutputAfterFullCase.IsUserEntered = (bool)dr["OutputAfterFullCaseUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        myTag.TagType.TheValue = dr["TagType"];
                        myTag.TagType.IsUserEntered = (bool)dr["TagTypeUserEntered"];
                    }

                    //Check to see if the tag matches tag type & regexp filters
                    if (((TagTypeS & myTag.TagType2) > 0) &&
                        (Regex.IsMatch(myTag.TagName.GetStringValue(), sRegExp, RegexOptions.IgnoreCase)))
                    {
                        // A tag is listed only when its type shares a bit with TagTypeS and its
                        // current name matches the filter, ignoring case.
                        lstTIDList.Add(sTID);
                    }
                }
                //Record matched tags
                if (lstTIDList.Count > 0)
                {
                    sTIDs = string.Join(AOLConstants.StringSemicolon, lstTIDList);
                }
                //Write tag topic
                if (lstNewOrderList.Count > 0)
                {
                    // Rows are recorded for the topic whether or not they passed the filter.
                    m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstNewOrderList);
                }
                //Remove dangling tag objects if there is a new tag ordering
                if (arrChanged[1])
                {
                    // Cleanup runs only when arrChanged[1] requested a new tag ordering.
                    DelDanglingTags();
                }
            }
            catch (Exception exp)
            {
                // Updates already applied to earlier rows remain, and the order slot and sTIDs
                // stay as they were before the failure.
                sErr = exp.Message + "\r\n" + exp.StackTrace;
            }
            if (lstNewOrderList != null)
            {
                lstNewOrderList.Clear(); //Explicit garbage collection
                lstNewOrderList = null;
            }
            if (lstTIDList != null)
            {
                lstTIDList.Clear(); //Explicit garbage collection
                lstTIDList = null;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" +
                    MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // The result is empty on success, otherwise the error text plus the routine suffix.
            return sErr;
        }
    }
}
