/*
 * Keeps an in-memory set of tags in step with data tables and text. dicTag maps an id string to
 * its Tag, dicTagByName maps the upper-cased name to that id, and m_arrOrder holds
 * semicolon-joined id lists per order slot. InitTagList loads a first table, and the other table
 * methods merge later ones, copying only columns whose arrChanged flag is set; three of them also
 * return ids passing a type mask and name filter. Get1stTID walks the TagName slot, so a loader
 * must fill it first. Errors return as text with the routine name appended, except in the two
 * lookup wrappers, which throw.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Collections.Generic;

namespace WelraRel
{
	public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        #region Public Functions for .Net Tags
        /// <summary>
        /// Merges one table of rows into dicTag and returns error text, empty on success. Flag 0 or
        /// 1 invalidates the orders, and flag 1 also runs InitUpdateFlag before the rows and
        /// DelDanglingTags after them. Flags 2 to 9 pick TagName, Description, SourceUnits,
        /// ManualInputValue, UnitType, TagType, ManualInputValueString and PhysicalTypeDisplayName,
        /// so arrChanged needs at least ten entries. The row order is stored in slot iOrderIndex,
        /// and sTIDs gets the ids of rows whose tag passes the type mask and filter.
        /// </summary>
        public string SetManual(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sRet = "";

            string sPatternOut;
            List<string> listTID = null;
            List<string> listFilteredTID= null;

            string sTID;
            Tag RecDotnet;

            string sTagName;

            sTIDs = "";
            try
            {
                // Either flag invalidates the cached orders before any row is read.
                if (arrChanged[0] || arrChanged[1])
                    InvalidateOrder();

                // InitUpdateFlag has to come before the loop marks each row's tag Updated, because
                // DelDanglingTags runs after the loop on the same flag.
                if (arrChanged[1])
                    InitUpdateFlag();

                // A bad filter returns here with sTIDs still empty and no row read, though the
                // invalidation above has already run.
                sRet = StringUtils.FilterToPattern(sFilter, out sPatternOut);
                if (sRet.Length > 0)
                    goto Error;

                listTID = new List<string>();
                listFilteredTID = new List<string>();

                // Each changed column empties its own order slot, so no order by that column's old
                // values stays in place.
                if (arrChanged[2])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                if (arrChanged[3])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
                if (arrChanged[4])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SourceUnits")] = "";
                if (arrChanged[5])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ManualInputValue")] = "";
                if (arrChanged[6])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UnitType")] = "";
                if (arrChanged[7])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
                if (arrChanged[8])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ManualInputValueString")] = "";
                if (arrChanged[9])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "PhysicalTypeDisplayName")] = "";

                // A TID seen before reuses its Tag, and a new one is created and added to dicTag.
                // Either way the tag is marked Updated and its id joins listTID in row order.
                foreach (DataRow r in rs.Rows)
                {
                    bool bNewAdded = false;
                    // The TID column must hold an int. Any other type throws in the cast, and the
                    // call returns the error with earlier rows already merged.
                    sTID = ((int)r["TID"]).ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        RecDotnet = dicTag[sTID];
                    }
                    else
                    {
                        RecDotnet = new Tag();
                        dicTag.Add(sTID, RecDotnet);
                        bNewAdded = true;
                    }
                    RecDotnet.Updated = true;

                    RecDotnet.TID = (int)r["TID"];
                    listTID.Add(sTID);

                    if (arrChanged[2])
                    {
                        sTagName = r["TagName"].ToString();
                        // Only an existing tag has a name key to drop, and that key comes from the
                        // stored name before TheValue is overwritten. A new name already held by
                        // another tag makes Add throw.
                        if (!bNewAdded)
                            dicTagByName.Remove(RecDotnet.TagName.GetStringValue().ToUpper());
                        dicTagByName.Add(sTagName.ToUpper(), sTID);

                        RecDotnet.TagName.TheValue = sTagName;
                        RecDotnet.TagName.IsUserEntered = (bool)r["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        RecDotnet.Description.TheValue = r["Description"];
                        RecDotnet.Description.IsUserEntered = (bool)r["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        RecDotnet.SourceUnits.TheValue = r["SourceUnits"];
                        RecDotnet.SourceUnits.IsUserEntered = (bool)r["SourceUnitsUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        RecDotnet.ManualInputValue.TheValue = r["ManualInputValue"];
                        RecDotnet.ManualInputValue.IsUserEntered = (bool)r["ManualInputValueUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        RecDotnet.UnitType_Renamed.TheValue = r["UnitType"];
                        RecDotnet.UnitType_Renamed.IsUserEntered = (bool)r["UnitTypeUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        RecDotnet.TagType.TheValue = r["TagType"];
                        RecDotnet.TagType.IsUserEntered = (bool)r["TagTypeUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        RecDotnet.ManualInputValueString.TheValue = r["ManualInputValueString"];
                        RecDotnet.ManualInputValueString.IsUserEntered = (bool)r["ManualInputValueStringUserEntered"];
                    }

                    // Type mask test: with TagTypeS 6 (bits 110), a tag whose TagType2 is 2 passes
                    // and one whose TagType2 is 1 fails. The name test uses the tag's name as it
                    // stands now, which is the stored name when flag 2 is off.
                    if (((TagTypeS & RecDotnet.TagType2) > 0) && Regex.IsMatch(RecDotnet.TagName.GetStringValue(), sPatternOut, RegexOptions.IgnoreCase))
                    {
                        listFilteredTID.Add(sTID);
                    }

                    // Set after the filter test and not used by it.
                    if (arrChanged[9])
                        RecDotnet.PhysicalTypeDisplayName = r["PhysicalTypeDisplayName"].ToString();
                }

                // With no match, sTIDs stays empty rather than joining an empty list.
                if (listFilteredTID.Count > 0)
                    sTIDs = string.Join<string>(AOLConstants.StringSemicolon, listFilteredTID);

                // The slot holds all rows in table order, matched or not; rows with ids 4, 9 and 2
                // give those three ids joined by the semicolon constant. An empty table leaves the
                // slot's old value.
                if (listTID.Count > 0)
                    m_arrOrder[(int)iOrderIndex] = string.Join<string>(AOLConstants.StringSemicolon, listTID);

                if (arrChanged[1])
                    DelDanglingTags();
            }
            catch (Exception ex)
            {
                // Exceptions become text so the caller always gets a string result. State already
                // changed is not rolled back.
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        // Both the early goto and normal flow end here, so the lists are released and the routine
        // name is appended on every path.
        Error:
            if (listTID != null)
            {
                listTID.Clear();
                listTID = null;
            }

            if (listFilteredTID != null)
            {
                listFilteredTID.Clear();
                listFilteredTID = null;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

		/// <summary>
		/// Loads a first table of tags, reading only TagName, Description and TagType with their
		/// user-entered flags, and stores the row order in the TagName order slot that Get1stTID
		/// walks. Because it uses Add on both dictionaries, any id or upper-cased name already
		/// present throws, and the call returns it as an error with earlier rows kept.
		/// </summary>
		public string InitTagList(DataTable rs)
        {
            string sRet = "";
            List<string> listTID = null;

            string sTID;
            Tag rec;
            string sTagName;

            try
            {
                // An empty table returns success without touching the dictionaries or the order
                // slot.
                if (rs.Rows.Count == 0)
                    goto Error;

                listTID = new List<string>();

                foreach (DataRow r in rs.Rows)
                {
                    rec = new Tag();
                    rec.TID = (int)r["TID"];
                    sTID = rec.TID.ToString();

                    sTagName = r["TagName"].ToString();

                    rec.TagName.TheValue = sTagName;
                    rec.TagName.IsUserEntered = (bool)r["TagNameUserEntered"];

                    rec.Description.TheValue = r["Description"];
                    rec.Description.IsUserEntered = (bool)r["DescriptionUserEntered"];

                    rec.TagType.TheValue = r["TagType"];
                    rec.TagType.IsUserEntered = (bool)r["TagTypeUserEntered"];

                    dicTag.Add(sTID, rec);
                    // Names are keyed upper-cased, so "Tag1" and "TAG1" collide.
                    dicTagByName.Add(sTagName.ToUpper(), sTID);
                    listTID.Add(sTID);
                }

                // The ids keep the table's row order; nothing here sorts them by name.
                m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = string.Join<string>(AOLConstants.StringSemicolon, listTID);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (listTID != null)
            {
                listTID.Clear();
                listTID = null;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Merges a table with a smaller flag map than SetManual: 2 is TagName, 3 Description and 4
        /// TagType, so arrChanged needs five entries. It empties no column order slot, returns no
        /// filtered list, and always writes the row order into the TagName slot.
        /// </summary>
        public string UpdateTagList(bool[] arrChanged, DataTable rs)
        {
            string sRet = "";

            List<string> listTID = null;

            string sTID;
            Tag RecDotnet;

            string sTagName;

            try
            {
                if (arrChanged[0] || arrChanged[1])
                    InvalidateOrder();

                if (arrChanged[1])
                    InitUpdateFlag();

                listTID = new List<string>();

                // Existing tags are updated in place and new ones added. Each is marked Updated
                // before the DelDanglingTags pass that flag 1 triggers after the loop.
                foreach (DataRow r in rs.Rows)
                {
                    bool bNewAdded = false;
                    sTID = ((int)r["TID"]).ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        RecDotnet = dicTag[sTID];
                    }
                    else
                    {
                        RecDotnet = new Tag();
                        dicTag.Add(sTID, RecDotnet);
                        bNewAdded = true;
                    }

                    RecDotnet.Updated = true;

                    RecDotnet.TID = (int)r["TID"];
                    listTID.Add(sTID);

                    if (arrChanged[2])
                    {
                        sTagName = r["TagName"].ToString();
                        // The old key comes from the stored name, so it must be removed before
                        // TheValue is replaced.
                        if (!bNewAdded)
                            dicTagByName.Remove(RecDotnet.TagName.GetStringValue().ToUpper());
                        dicTagByName.Add(sTagName.ToUpper(), sTID);

                        RecDotnet.TagName.TheValue = sTagName;
                        RecDotnet.TagName.IsUserEntered = (bool)r["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        RecDotnet.Description.TheValue = r["Description"];
                        RecDotnet.Description.IsUserEntered = (bool)r["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        RecDotnet.TagType.TheValue = r["TagType"];
                        RecDotnet.TagType.IsUserEntered = (bool)r["TagTypeUserEntered"];
                    }
                }

                // An empty table leaves the TagName order slot as it was.
                if (listTID.Count > 0)
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = string.Join<string>(AOLConstants.StringSemicolon, listTID);

                if (arrChanged[1])
                    DelDanglingTags();
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            // No goto leads here, so there is no label; cleanup and the suffix still run after a
            // caught exception.
            if (listTID != null)
            {
                listTID.Clear();
                listTID = null;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Get the first tag from the sorted list.
        /// </summary>		
        public string Get1stTID(string sFilter, short TagTypeS, out string sTID)
        {
            // Sets sTID to the first id in the TagName order slot whose tag passes the type mask
            // and name filter. With no match, sTID stays empty and so does the result, which
            // differs from the "Empty" text returned for an empty slot.
            string sRet = "";
            sTID = "";

            try
            {
                string[] arrTID;
                string sPatternOut;

                // An empty slot returns "Empty" as the result text, with the routine suffix
                // appended like any error.
                string sTagName = m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")];
                if (sTagName.Length == 0)
                {
                    sRet = "Empty";
                    goto Error;
                }

                // Each id in the slot must still be a key of dicTag; a missing one throws
                // KeyNotFoundException, which comes back as error text.
                arrTID = sTagName.Split(AOLConstants.CharArraySemicolon);

                sRet = StringUtils.FilterToPattern(sFilter, out sPatternOut);
                if (sRet.Length > 0)
                {
                    goto Error;
                }

                Tag RecDotnet;
                for (int i = 0; i < arrTID.Length; i++)
                {
                    RecDotnet = dicTag[arrTID[i]];
                    // Example: with slot ids 4, 9 and 2 where only tag 9 matches, tag 4 is checked
                    // first and then sTID becomes "9".
                    if (((TagTypeS & RecDotnet.TagType2) > 0) && Regex.IsMatch(RecDotnet.TagName.GetStringValue(), sPatternOut, RegexOptions.IgnoreCase))
                    {
                        sTID = arrTID[i];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Merges a table with the flag map of UpdateTagList (2 TagName, 3 Description, 4 TagType).
        /// Like SetManual, it writes the row order to slot iOrderIndex and returns the matching ids
        /// in sTIDs, but it empties no column order slot.
        /// </summary>
        public string SetAllTagsSM(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sRet = "";

            string sPatternOut;
            List<string> listTID = null;
            List<string> listFilteredTID = null;

            string sTID;
            Tag RecDotnet;

            string sTagName;

            sTIDs = "";
            try
            {
                // The invalidation and InitUpdateFlag run before the filter is checked, so a bad
                // filter still leaves them applied.
                if (arrChanged[0] || arrChanged[1])
                    InvalidateOrder();

                if (arrChanged[1])
                    InitUpdateFlag();

                sRet = StringUtils.FilterToPattern(sFilter, out sPatternOut);
                if (sRet.Length > 0)
                    goto Error;

                listTID = new List<string>();
                listFilteredTID = new List<string>();

                foreach (DataRow r in rs.Rows)
                {
                    bool bNewAdded = false;
                    sTID = ((int)r["TID"]).ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        RecDotnet = dicTag[sTID];
                    }
                    else
                    {
                        RecDotnet = new Tag();
                        dicTag.Add(sTID, RecDotnet);
                        bNewAdded = true;
                    }

                    RecDotnet.Updated = true;

                    RecDotnet.TID = (int)r["TID"];
                    listTID.Add(sTID);

                    if (arrChanged[2])
                    {
                        sTagName = r["TagName"].ToString();
                        if (!bNewAdded)
                            dicTagByName.Remove(RecDotnet.TagName.GetStringValue().ToUpper());
                        dicTagByName.Add(sTagName.ToUpper(), sTID);

                        RecDotnet.TagName.TheValue = sTagName;
                        RecDotnet.TagName.IsUserEntered = (bool)r["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        RecDotnet.Description.TheValue = r["Description"];
                        RecDotnet.Description.IsUserEntered = (bool)r["DescriptionUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        RecDotnet.TagType.TheValue = r["TagType"];
                        RecDotnet.TagType.IsUserEntered = (bool)r["TagTypeUserEntered"];
                    }

                    // Ids are collected in table order, so sTIDs keeps the same relative order as
                    // the order slot.
                    if (((TagTypeS & RecDotnet.TagType2) > 0) && Regex.IsMatch(RecDotnet.TagName.GetStringValue(), sPatternOut, RegexOptions.IgnoreCase))
                    {
                        listFilteredTID.Add(sTID);
                    }
                }

                if (listFilteredTID.Count > 0)
                    sTIDs = string.Join<string>(AOLConstants.StringSemicolon, listFilteredTID);

                // Written only when the table had rows. The slot number comes from the caller and
                // is not fixed to TagName.
                if (listTID.Count > 0)
                    m_arrOrder[(int)iOrderIndex] = string.Join<string>(AOLConstants.StringSemicolon, listTID);

                if (arrChanged[1])
                    DelDanglingTags();
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (listTID != null)
            {
                listTID.Clear();
                listTID = null;
            }

            if (listFilteredTID != null)
            {
                listFilteredTID.Clear();
                listFilteredTID = null;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Wraps GetTagNameByTID so a failure throws instead of returning text. This shape fits the
        /// delegate that ConvertFormula calls, and ConvertFormula turns such exceptions back into
        /// error text.
        /// </summary>
        public string GetTagNameFromTID(string sTID)
        {
            string sRet = "";
            string sTagName = "";
            try
            {
                sRet = GetTagNameByTID(sTID, out sTagName);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
            {
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
                // The return value carries the name, so a failed lookup can reach a delegate
                // caller only as an exception.
                throw new Exception(sRet);
            }
            return sTagName;
        }

        /// <summary>
        /// The same wrapper around GetTIDByName. ConvertFormula passes it a trimmed, upper-cased
        /// name.
        /// </summary>
        public string GetTIDFromTagName(string sTagName)
        {
            string sRet = "";
            string sTID = "";
            try
            {
                sRet = GetTIDByName(sTagName, out sTID);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
            {
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
                throw new Exception(sRet);
            }
            return sTID;
        }

        /// <summary>
        /// Binds ConvertFormula to this group's own two lookups. An sAction of "S2I" turns names
        /// into ids, and any other value turns ids into names.
        /// </summary>
        public string ConvertFormu(string sAction, string sFormula, out string sFormulaOut, bool bToDisplayStr)
        {
            string sRet = "";
            sFormulaOut = "";
            try
            {
                sRet = ConvertFormula(sAction, sFormula, GetTagNameFromTID, GetTIDFromTagName, out sFormulaOut, bToDisplayStr);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
            {
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            }
            return sRet;
        }

        /// <summary>
        /// Replaces each bracketed reference in a formula through one of the two delegates and
        /// returns error text, empty on success. A protected formula is decrypted first. Trace for
        /// S2I on "[Flow]*2+[T]" with FLOW giving 12 and T giving 7: "¶12¼*2+[T]", then
        /// "¶12¼*2+¶7¼", then no bracket remains and the marks turn back into "[12]*2+[7]".
        /// </summary>
        public static string ConvertFormula(string sAction, string sFormula, GetTagNameFromTIDDelegate xGetTagNameFromTID, GetTIDFromTagNameDelegate xGetTIDFromTagName, out string sFormulaOut, bool bToDisplayStr)
        {
            string sRet = "";
            sFormulaOut = "";
            try
            {
                string sFormula1;

                int i, j;
                string sTmp;

                // Any action other than S2I, including an unknown text, is handled as I2S.
                bool IsS2I = sAction.Equals("S2I", StringComparison.InvariantCultureIgnoreCase);//S2I or I2S

                string sVariable;
                string sConverted;
                bool bProtectedFormula;

                if (EncryptUtils.isProtectedFormula(sFormula))//Convert encrypted formula to plain string
                {
                    bProtectedFormula = true;
                    sFormula1 = EncryptUtils.CyperToPlainStr(sFormula);
                }
                else
                {
                    bProtectedFormula = false;
                    sFormula1 = sFormula;
                }

                i = -1;
                j = -1;
                // Each pass looks at the first '[' and first ']' left in the text. Converted
                // references are wrapped in ¶ and ¼ instead of brackets, so the next pass finds
                // the next unconverted one.
                do
                {
                    i = sFormula1.IndexOf("[");
                    j = sFormula1.IndexOf("]");
                    if ((i >= 0) && (j >= 0))
                    {
                        // A ']' before the first '[' gives a negative length, and the pass stops
                        // with the bracket-position message.
                        if (j - i - 1 < 0)
                        {
                            sRet = AOLLocalization.Properties.Resources.WrongSquareBracketsPosition + sRet;
                            break;
                        }
                        sVariable = sFormula1.Substring(i + 1, j - i - 1);
                        // Spaces inside the brackets are trimmed; S2I then upper-cases the name
                        // before lookup, so "[ Flow ]" looks up FLOW, while I2S passes the trimmed
                        // id unchanged.
                        sVariable = sVariable.Trim();

                        if (IsS2I)
                        {									//S2I
                            sConverted = xGetTIDFromTagName(sVariable.ToUpper());					//Get TID by TagName;
                        }
                        else
                        {												//I2S
                            sConverted = xGetTagNameFromTID(sVariable);	//Get TagName by TID;
                        }
                        // The looked-up value is trimmed too. A delegate that throws ends the
                        // whole conversion in the catch below, with sFormulaOut still empty.
                        sConverted = "¶" + sConverted.Trim() + "¼";

                        // Substring(0, 0) would be empty anyway, so both branches build prefix,
                        // converted text and the rest.
                        if (i == 0)
                            sFormula1 = sConverted + sFormula1.Substring(j + 1);
                        else
                            sFormula1 = sFormula1.Substring(0, i) + sConverted + sFormula1.Substring(j + 1);
                    }
                    else
                    {
                        // A single kind of bracket left means an unpaired bracket. With neither
                        // left, i is -1 and the loop ends.
                        if ((i < 0) && (j >= 0))
                        {
                            sRet = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                        if ((i >= 0) && (j < 0))
                        {
                            sRet = string.Format(AOLLocalization.Properties.Resources.SquareBracketsNotInPair);
                            break;
                        }
                    }
                } while (i >= 0);

                // After a bracket error, the break still lands here, so sFormulaOut holds the text
                // with the references converted before the error.
                sTmp = sFormula1.Replace('¶', '[');
                sFormulaOut = sTmp.Replace('¼', ']');

                // CyperToDisplayStr receives only the length of the converted text, not the text
                // itself.
                if (bProtectedFormula & bToDisplayStr)
                    sFormulaOut = EncryptUtils.CyperToDisplayStr(sFormulaOut.Length);
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
            {
                // The message names the formula as passed in, which for a protected formula is
                // still the encrypted form.
                sRet += ("\r\n" + string.Format(AOLLocalization.Properties.Resources.Formula2, sFormula));
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            }
            return sRet;
        }

        /// <summary>
        /// Rename a tag.
        /// </summary>		
        public string RenameATag(string sTID, string sOldName, string sNewName)
        {
            // The old key is removed by the name the caller gives. If sOldName does not match the
            // stored name, the stale key stays. An unknown sTID throws before the index changes.
            string sRet = "";
            try
            {
                Tag xTag = dicTag[sTID];
                // The new key is added first, so a name held by another tag throws here while the
                // old key and the tag's name still stand.
                if (!sNewName.ToUpper().Equals(sOldName.ToUpper()))
                {
                    dicTagByName.Add(sNewName.ToUpper(), sTID);
                    dicTagByName.Remove(sOldName.ToUpper());
                }

                // When only the case differs, the index is left alone because both names give the
                // same upper-cased key, but the stored name still changes.
                xTag.TagName.TheValue = sNewName;
                xTag.TagName.IsUserEntered = true;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Rename a list of tags.
        /// </summary>		
        public string RenameTags(string[] arrTID, string[] arrOldName, string[] arrNewName)
        {
            // All old keys go first and the new ones are added after, so names swapped in one call
            // work. Renaming tag 3 from A to B and tag 5 from B to A removes A and B, then adds B
            // for 3 and A for 5 with no duplicate. Unlike RenameATag, IsUserEntered is not
            // touched.
            string sRet = "";
            try
            {
                for (int i = 0; i < arrOldName.Length; i++)
                {
                    dicTagByName.Remove(arrOldName[i].ToUpper());
                }
                for (int i = 0; i < arrTID.Length; i++)
                {
                    // arrNewName is indexed by position in arrTID, so it needs at least as many
                    // entries. An unknown id throws after the old keys are already gone.
                    dicTag[arrTID[i]].TagName.TheValue = arrNewName[i];
                    dicTagByName.Add(arrNewName[i].ToUpper(), arrTID[i]);
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// For each id in arrTID, appends to arrTagRef[i] the bracketed id of every tag whose
        /// formula references it, so arrTagRef[i] builds up the list of referencing tags. arrTagRef
        /// needs a non-null entry for each id. Example: tag 5 with formula "[3]+[4]" and arrTID
        /// {"3","9"} adds "[5]" to arrTagRef[0] and nothing to arrTagRef[1].
        /// </summary>
        public string AddFormuRef(string[] arrTID, ref string[] arrTagRef)
        {
            string sRet = "";

            try
            {
                string sFormula;
                string sTID;

                foreach (Tag rec in dicTag.Values)
                {
                    sFormula = rec.Formula.GetStringValue();
                    // Tags with an empty formula are skipped.
                    if (sFormula.Length > 0)
                    {
                        sTID = rec.TID.ToString();
                        // Protected formulas are decrypted before the search, so their references
                        // are found too.
                        if (EncryptUtils.isProtectedFormula(sFormula))//Convert encrypted formula to plain string
                            sFormula = EncryptUtils.CyperToPlainStr(sFormula);

                        // An id already in arrTagRef[i], whether passed in or added by an earlier
                        // match, is not appended again.
                        for (int i = 0; i < arrTID.Length; i++)
                        {
                            // The id is searched together with its brackets, so an id of "1" does
                            // not match a formula that contains only [12].
                            if (arrTagRef[i].IndexOf("[" + sTID + "]") < 0)
                                if (sFormula.IndexOf("[" + arrTID[i] + "]") >= 0)
                                    arrTagRef[i] += ("[" + sTID + "]");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        /// <summary>
        /// Merges a table like SetManual with its own flag map: 2 TagName, then 3 to 12 InitTag,
        /// SSOutputTag, AverageTag, Formula, OutPutToIMD, CIMIODevice, ParameterName, SSTimeSpan,
        /// AveragePeriod and TagType, so arrChanged needs thirteen entries. The row order goes to
        /// slot iOrderIndex, and sTIDs lists the ids passing the mask and filter.
        /// </summary>
        public string SetTTLinks(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, DataTable rs, out string sTIDs)
        {
            string sRet = "";

            string sPatternOut;
            List<string> listTID = null;
            List<string> listFilteredTID = null;

            string sTID;
            Tag RecDotnet;

            string sTagName;

            sTIDs = "";
            try
            {
                if (arrChanged[0] || arrChanged[1])
                    InvalidateOrder();

                if (arrChanged[1])
                    InitUpdateFlag();

                // A bad filter exits before any slot is emptied, but after the invalidation above.
                sRet = StringUtils.FilterToPattern(sFilter, out sPatternOut);
                if (sRet.Length > 0)
                    goto Error;

                listTID = new List<string>();
                listFilteredTID = new List<string>();

                // Each changed column's slot is emptied once, before the loop, however many rows
                // follow.
                if (arrChanged[2])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
                if (arrChanged[3])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "InitTag")] = "";
                if (arrChanged[4])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSOutputTag")] = "";
                if (arrChanged[5])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "AverageTag")] = "";
                if (arrChanged[6])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Formula")] = "";
                if (arrChanged[7])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutPutToIMD")] = "";
                if (arrChanged[8])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice")] = "";
                if (arrChanged[9])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ParameterName")] = "";
                if (arrChanged[10])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "SSTimeSpan")] = "";
                if (arrChanged[11])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "AveragePeriod")] = "";
                if (arrChanged[12])
                    m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";

                foreach (DataRow r in rs.Rows)
                {
                    bool bNewTagAdded = false;
                    sTID = ((int)r["TID"]).ToString();
                    if (dicTag.ContainsKey(sTID))
                    {
                        RecDotnet = dicTag[sTID];
                    }
                    else
                    {
                        RecDotnet = new Tag();
                        dicTag.Add(sTID, RecDotnet);
                        bNewTagAdded = true;
                    }

                    RecDotnet.Updated = true;

                    RecDotnet.TID = (int)r["TID"];
                    listTID.Add(sTID);

                    if (arrChanged[2])
                    {
                        sTagName = r["TagName"].ToString();
                        // bNewTagAdded keeps a fresh tag from removing a key it never had.
                        if (!bNewTagAdded)
                            dicTagByName.Remove(RecDotnet.TagName.GetStringValue().ToUpper());
                        dicTagByName.Add(sTagName.ToUpper(), sTID);

                        RecDotnet.TagName.TheValue = sTagName;
                        RecDotnet.TagName.IsUserEntered = (bool)r["TagNameUserEntered"];
                    }
                    if (arrChanged[3])
                    {
                        RecDotnet.InitTag.TheValue = r["InitTag"];
                        RecDotnet.InitTag.IsUserEntered = (bool)r["InitTagUserEntered"];
                    }
                    if (arrChanged[4])
                    {
                        RecDotnet.SSOutputTag.TheValue = r["SSOutputTag"];
                        RecDotnet.SSOutputTag.IsUserEntered = (bool)r["SSOutputTagUserEntered"];
                    }
                    if (arrChanged[5])
                    {
                        RecDotnet.AverageTag.TheValue = r["AverageTag"];
                        RecDotnet.AverageTag.IsUserEntered = (bool)r["AverageTagUserEntered"];
                    }
                    if (arrChanged[6])
                    {
                        RecDotnet.Formula.TheValue = r["Formula"];
                        RecDotnet.Formula.IsUserEntered = (bool)r["FormulaUserEntered"];
                    }
                    if (arrChanged[7])
                    {
                        RecDotnet.OutPutToIMD.TheValue = r["OutPutToIMD"];
                        RecDotnet.OutPutToIMD.IsUserEntered = (bool)r["OutPutToIMDUserEntered"];
                    }
                    if (arrChanged[8])
                    {
                        RecDotnet.CIMIODevice.TheValue = r["CIMIODevice"];
                        RecDotnet.CIMIODevice.IsUserEntered = (bool)r["CIMIODeviceUserEntered"];
                    }
                    if (arrChanged[9])
                    {
                        RecDotnet.ParameterName.TheValue = r["ParameterName"];
                        RecDotnet.ParameterName.IsUserEntered = (bool)r["ParameterNameUserEntered"];
                    }
                    if (arrChanged[10])
                    {
                        RecDotnet.SSTimeSpan.TheValue = r["SSTimeSpan"];
                        RecDotnet.SSTimeSpan.IsUserEntered = (bool)r["SSTimeSpanUserEntered"];
                    }
                    if (arrChanged[11])
                    {
                        RecDotnet.AveragePeriod.TheValue = r["AveragePeriod"];
                        RecDotnet.AveragePeriod.IsUserEntered = (bool)r["AveragePeriodUserEntered"];
                    }
                    if (arrChanged[12])
                    {
                        RecDotnet.TagType.TheValue = r["TagType"];
                        RecDotnet.TagType.IsUserEntered = (bool)r["TagTypeUserEntered"];
                    }

                    // When flag 2 is set, the filter reads the name as updated by this row.
                    if (((TagTypeS & RecDotnet.TagType2) > 0) && Regex.IsMatch(RecDotnet.TagName.GetStringValue(), sPatternOut, RegexOptions.IgnoreCase))
                    {
                        listFilteredTID.Add(sTID);
                    }
                }

                if (listFilteredTID.Count > 0)
                    sTIDs = string.Join<string>(AOLConstants.StringSemicolon, listFilteredTID);

                // An empty table keeps the slot's previous list.
                if (listTID.Count > 0)
                    m_arrOrder[(int)iOrderIndex] = string.Join<string>(AOLConstants.StringSemicolon, listTID);

                // DelDanglingTags runs only with flag 1 and only after every row has set its
                // Updated flag.
                if (arrChanged[1])
                    DelDanglingTags();
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (listTID != null)
            {
                listTID.Clear();
                listTID = null;
            }

            if (listFilteredTID != null)
            {
                listFilteredTID.Clear();
                listFilteredTID = null;
            }
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }
        #endregion

        /// <summary>
        /// Sets properties of one tag by name through Tag.SetProp and keeps the name index right
        /// when the first entry is TagName; only index 0 is checked for a rename. Values go in as
        /// strings. The first SetProp error stops the loop, with earlier properties already set.
        /// </summary>
        public string EditTag(string sTID, string[] arrPropertyName, string[] arrPropertyValue)
        {
            string sRet = "";
            try
            {
                Tag RecDotnet = dicTag[sTID];
                // The old key is taken before any property changes.
                string sOldKey = RecDotnet.TagName.GetStringValue().ToUpper();
                string sNewKey = sOldKey;
                if (arrPropertyName[0].Equals("TagName", StringComparison.InvariantCultureIgnoreCase))
                {
                    sNewKey = arrPropertyValue[0].ToUpper();
                    // The new key is added first, so a name held by another tag throws here while
                    // the old key still stands.
                    if (!sNewKey.Equals(sOldKey))
                        dicTagByName.Add(sNewKey, sTID);
                }

                object oTmp;
                for (int i = 0; i < arrPropertyName.Length; i++)
                {
                    oTmp = arrPropertyValue[i];
                    // SetProp's result overwrites sRet on each pass, and a non-empty result jumps
                    // to the error exit.
                    sRet = RecDotnet.SetProp(arrPropertyName[i], oTmp);
                    // Only the key of the name the tag really holds after the set is kept.
                    if (i == 0 && !sNewKey.Equals(sOldKey))
                        dicTagByName.Remove(RecDotnet.TagName.GetStringValue().ToUpper().Equals(sNewKey) ? sOldKey : sNewKey);
                    if (sRet.Length > 0)
                        goto Error;
                }
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (sRet.Length > 0)
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
            return sRet;
        }

        #region Text-Based Runtime Info
        /// <summary>
        /// Builds tags from text, one per non-blank line, only once per load and only when IsRTInfo
        /// is set; otherwise it returns empty text and changes nothing. Each line has eleven
        /// semicolon-separated fields: id, name, quoted description, quoted caption, unit string,
        /// low limit, low clamp flag, upper limit, upper clamp flag, tag type number and value data
        /// type.
        /// </summary>
        public string SetTextTags(string sText)
        {
            string sRet = "";
            try
            {
                // A call after a good load returns success without reading sText.
                if (m_RTInfoInitialized)
                    goto Error;

                if (!IsRTInfo)
                    goto Error;

                string[] arrText = sText.Split(AOLConstants.CharArrayNewLine);
                string[] arrText1;
                string sText1, sTmp;
                string sTID;
                Tag rec;
                double d;
                for (int i = 0; i < arrText.Length; i++)
                {
                    // Blank or whitespace-only lines are skipped, so a trailing newline does no
                    // harm.
                    if (arrText[i].Trim().Length == 0)
                        continue;

                    // Semicolons inside double quotes are first swapped for SemicolonReplacement,
                    // so the split below breaks only at field separators. Fields 2 and 3 swap them
                    // back.
                    sRet = StringUtils.EscapeCharacterWithinDoubleQuotes(arrText[i], ';', AOLConstants.SemicolonReplacement, out sText1);
                    if (sRet.Length > 0)
                        goto Error;

                    // A line with fewer than eleven fields throws IndexOutOfRangeException in the
                    // reads below, which ends the whole load.
                    arrText1 = sText1.Split(AOLConstants.CharArraySemicolon);

                    sTID = arrText1[0];
                    rec = new Tag();

                    // int.Parse throws on a bad id, while the name is stored as the raw field.
                    rec.TID = int.Parse(arrText1[0]);
                    rec.TagName.TheValue = arrText1[1];
                    sTmp = arrText1[2].Replace(AOLConstants.SemicolonReplacement, ";");
                    sRet = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sTmp);
                    if (sRet != "")
                        goto Error;

                    // Doubled quotes inside the field become single ones, so ab""c becomes ab"c.
                    rec.Description.TheValue = sTmp.Replace("\"\"", "\"");

                    sTmp = arrText1[3].Replace(AOLConstants.SemicolonReplacement, ";");
                    sRet = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sTmp);
                    if (sRet != "")
                        goto Error;

                    rec.Caption = sTmp.Replace("\"\"", "\"");
                    rec.UnitString = arrText1[4];

                    // Limits that do not parse as double leave LowLimit and UpperLimit untouched
                    // rather than failing the line.
                    if (double.TryParse(arrText1[5], out d))
                        rec.LowLimit.TheValue = d;

                    rec.LowLimitClampFlagS = arrText1[6];

                    if (double.TryParse(arrText1[7], out d))
                        rec.UpperLimit.TheValue = d;

                    rec.UpperLimitClampFlagS = arrText1[8];

                    // An unparsable type number leaves TagTypeS unset, and a parsable one is
                    // mapped through AOLLists.I2S.
                    if (short.TryParse(arrText1[9], out short sTmp1))
                        rec.TagTypeS = AOLLists.I2S(AOLConstListEnum.TAGTYPE, short.Parse(arrText1[9]));

                    // Unlike the limits, the value data type must parse, or short.Parse throws and
                    // the load fails.
                    rec.ValueDataType.TheValue = short.Parse(arrText1[10]);

                    // Add throws on a repeated id or upper-cased name, which also ends the load.
                    dicTag.Add(sTID, rec);
                    dicTagByName.Add(arrText1[1].ToUpper(), sTID);

                }
                // Set only after every line has loaded.
                m_RTInfoInitialized = true;
            }
            catch (Exception ex)
            {
                sRet = ex.Message + "\r\n" + ex.StackTrace;
            }
        Error:
            if (sRet.Length > 0)
            {
                sRet += ("\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString());
                // Runs only when sRet holds an error. The two early exits, for an already loaded
                // or non-runtime group, return empty text and keep the dictionaries.
                ClearDictionary();
                m_RTInfoInitialized = false;
            }
            return sRet;
        }
        #endregion
    }
}
