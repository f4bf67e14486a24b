/*
 * Keeps the tag group's lookups in step: dicTag maps a TID string to its Tag, dicTagByName maps an
 * upper-cased tag name to its TID string, and m_arrOrder holds cached orders as semicolon-joined
 * TID lists. SetCimIO loads rows from a DataTable into these structures, marks each touched tag as
 * updated, stores a fresh order, and on a full reload deletes tags no row touched, using
 * InitUpdateFlag and DelDanglingTags. The query methods read an order and filter it, either by a
 * tag-type bitmask and a name pattern or by a table view's column filters. Methods that return a
 * string return an error text, empty on success, with the routine name appended, while the void,
 * bool and int-keyed name methods rethrow instead.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;

using AOLLocalization.Properties;


namespace WelraRel
{
//******************************************************************************
public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
{
#region --- internal data structures ---

	/// <summary>
	/// Empties both dictionaries in one step so that IDs and names cannot drift apart; any
	/// exception is rethrown with the routine name added rather than returned.
	/// </summary>
	public void ClearDictionary()
    {
        string sMessage = "";
		try
		{
			dicTag.Clear();
			dicTagByName.Clear();
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
        }
    }


    /// <summary>
    /// ClearDictionary throws on failure, so an error here surfaces as an exception and
    /// m_RTInfoInitialized is then left unchanged.
    /// </summary>
    public void ClearCache()
    {
		// The order is kept for RT info groups, but the dictionaries are emptied in both cases,
		// and the text-load flag is reset so SetTextTags loads again.
		if (!IsRTInfo)
		{
			InvalidateOrder();
		}
		ClearDictionary();
		m_RTInfoInitialized = false;
    }


	/// <summary>
	/// Returns an error text. sIDs gets, in the stored order iOrderIndex, the TIDs whose TagType2
	/// shares a bit with TagTypeS and whose name matches sFilter. Example: TagTypeS 6 and TagType2
	/// 4 pass because 6 &amp; 4 = 4, while TagType2 1 fails because 6 &amp; 1 = 0.
	/// </summary>
	public string GetOrderEx(short iOrderIndex, int TagTypeS, string sFilter, out string sIDs)
	{
		string sMessage = "";
		string sPattern;

		List<string> lstTIDFound = null;
		sIDs = "";
        try
        {
			// The filter is turned into a regex pattern first; a conversion error returns before
			// the order is read, leaving sIDs empty.
			sMessage = StringUtils.FilterToPattern(sFilter, out sPattern);
			if (sMessage.Length > 0) goto Finish;

			sIDs = GetOrder(iOrderIndex);

			// Empty entries are dropped so a doubled or trailing semicolon never becomes a lookup
			// for an empty key. Each remaining TID must be in dicTag, or the indexer throws and
			// the error is returned as the message.
			string[] arrTIDs = sIDs.Split(AOLConstants.CharArraySemicolon, StringSplitOptions.RemoveEmptyEntries);
			int iTIDs = arrTIDs.Length;
			Tag xTag;
			lstTIDFound = new List<string>();
			for (int i = 0; i < iTIDs; ++i)
			{
				xTag = dicTag[arrTIDs[i]];
				if ((TagTypeS & xTag.TagType2) > 0)
				{
					// "*" skips the regex entirely; any other filter is matched case-insensitively
					// against the tag's name.
					if (sFilter.Equals("*"))
					{
						lstTIDFound.Add(arrTIDs[i]);
					}
					else
					{
						if (Regex.IsMatch(xTag.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
						{
							lstTIDFound.Add(arrTIDs[i]);
						}
					}
				}
			}
			// With no match sIDs becomes empty instead of keeping the unfiltered order read above;
			// if an exception is caught after GetOrder, sIDs still holds that unfiltered order.
			if (lstTIDFound.Count > 0)
			{
				sIDs = String.Join(AOLConstants.StringSemicolon, lstTIDFound);
			}
			else
			{
				sIDs = "";
			}
		}
		catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    // Reached both by goto and by normal flow; the list is released, and the routine name is
    // appended only when there is an error.
    Finish:
		if (lstTIDFound != null)
		{
			lstTIDFound.Clear();
			lstTIDFound = null;
		}
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Filters the same way as the overload above, but tags rejected by the type mask are also
	/// collected into sExcludedIDsDueTagType. Tags that pass the mask but fail the name pattern go
	/// into neither list.
	/// </summary>
	public string GetOrderEx(short iOrderIndex, int TagTypeS, string sFilter, out string sIDs, out string sExcludedIDsDueTagType)
	{
		string sMessage = "";
		string sPattern;

		List<string> lstTIDFound = null;
		List<string> lstExcludedFound = null;
		sIDs = "";
		sExcludedIDsDueTagType = "";
        try
        {
			sMessage = StringUtils.FilterToPattern(sFilter, out sPattern);
			if (sMessage.Length > 0) goto Finish;

			sIDs = GetOrder(iOrderIndex);

			string[] arrTIDs = sIDs.Split(AOLConstants.CharArraySemicolon, StringSplitOptions.RemoveEmptyEntries);
			int iTIDs = arrTIDs.Length;
			Tag xTag;
			lstTIDFound = new List<string>();
			lstExcludedFound = new List<string>();
			for (int i = 0; i < iTIDs; ++i)
			{
				xTag = dicTag[arrTIDs[i]];
				if ((TagTypeS & xTag.TagType2) > 0)
				{
					if (sFilter.Equals("*"))
					{
						lstTIDFound.Add(arrTIDs[i]);
					}
					else
					{
						if (Regex.IsMatch(xTag.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
						{
							lstTIDFound.Add(arrTIDs[i]);
						}
					}
				}
				else
				{
					// Only a failed type mask lands here, so this list never reflects the name
					// filter.
					lstExcludedFound.Add(arrTIDs[i]);
				}
			}
			if (lstTIDFound.Count > 0)
			{
				sIDs = String.Join(AOLConstants.StringSemicolon, lstTIDFound);
			}
			else
			{
				sIDs = "";
			}
			if (lstExcludedFound.Count > 0)
			{
				sExcludedIDsDueTagType = String.Join(AOLConstants.StringSemicolon, lstExcludedFound);
			}
			else
			{
				sExcludedIDsDueTagType = "";
			}
		}
		catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (lstTIDFound != null)
		{
			lstTIDFound.Clear();
			lstTIDFound = null;
		}
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Computes the IDs a table view shows. Starting from order iOrderIndex, it drops TIDs in the
	/// view's HsExcludedTIDDueTagType and keeps only those present in every active column filter's
	/// HsFilteredID.
	/// </summary>
	public string GetDisplayedIDs(TagTableView xTableView, short iOrderIndex, PChangeGroup xPChangeGroup, UnitsGroup xUnitsGroup, SectionsGroup xSectionsGroup, out string sIDs)
    {
		string sMessage = "";

		sIDs = "";
		List<string> lstTIDFound = null;
        try
        {
			sIDs = GetOrder(iOrderIndex);
			// Empty entries are not removed here, so an empty TID string is tested against the
			// view's sets like any other.
			string[] arrTIDs = sIDs.Split(AOLConstants.CharArraySemicolon);
			int iTIDs = arrTIDs.Length;
			lstTIDFound = new List<string>();
			// GetTagPropExec is called before the loop reads the view's sets; if it reports an
			// error the method stops there and sIDs still holds the unfiltered order.
			sMessage = GetTagPropExec(xTableView, xPChangeGroup, xUnitsGroup, xSectionsGroup);
			if (sMessage != "") goto Finish;

			bool blPass;
			for (int i = 0;  i < iTIDs; ++i)
			{
				if (!xTableView.HsExcludedTIDDueTagType.Contains(arrTIDs[i]))
				{
					blPass = true;
					// Example: with filters active on two columns, a TID must be in both
					// HsFilteredID sets. Columns with HasFilter false are ignored, so with no
					// active filter every non-excluded TID passes.
					foreach(ColumnFilter xColumnFilter in xTableView.DicFieldNameUFilter.Values)
					{
						if (xColumnFilter.HasFilter)
						{
							if (!xColumnFilter.HsFilteredID.Contains(arrTIDs[i]))
							{
								blPass = false;
								break;
							}
						}
					}
					if (blPass)
					{
						lstTIDFound.Add(arrTIDs[i]);
					}
				}
			}
			if (lstTIDFound.Count > 0)
			{
				sIDs = String.Join(AOLConstants.StringSemicolon, lstTIDFound);
			}
			else
			{
				sIDs = "";
			}
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (lstTIDFound != null)
		{
			lstTIDFound.Clear();
			lstTIDFound = null;
		}
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
    }


	/// <summary>
	/// Blanks order slots 78 through 85 of m_arrOrder. The bounds are fixed, so m_arrOrder must
	/// have at least 86 entries, or the index exception is rethrown with the routine name.
	/// </summary>
	public void InvalidateRTInfoOrder()
	{
		string sMessage = "";
		
		try
		{
			for (int i = 78; i < 86; ++i)
			{
				m_arrOrder[i] = "";
			}
		}
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
		}
	}


	/// <summary>
	/// Resets Updated on every tag. SetCimIO calls this before reading rows so that DelDanglingTags
	/// afterwards removes exactly the tags no row touched.
	/// </summary>
	public void InitUpdateFlag()
    {
		string sMessage = "";
		try
		{
			foreach (Tag xTag in dicTag.Values)
			{
				xTag.Updated = false;
			}
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
        }
	}


	/// <summary>
	/// Removes every tag whose Updated flag is still false from both dictionaries. Keys and names
	/// are collected first because removing from dicTag while enumerating it would throw
	/// InvalidOperationException.
	/// </summary>
	private void DelDanglingTags()
    {
		string sMessage = "";
		List<string> lstTID = null;
		List<string> lstTagName = null;

		try
		{
			if (dicTag.Count == 0) goto Finish;

			lstTID = new List<string>();
			lstTagName = new List<string>();
			foreach (KeyValuePair<string, Tag> kv in dicTag)
			{
				Tag xTag = kv.Value;
				if (!xTag.Updated)
				{
					lstTID.Add(kv.Key);
					// The name is captured now, because after the dicTag removal the tag can no
					// longer be reached by its TID.
					lstTagName.Add(xTag.TagName.GetStringValue());
				}
			}

			foreach (string sTID in lstTID)
			{
				dicTag.Remove(sTID);
			}

			foreach (string sTagName in lstTagName)
			{
				// Upper-cased to match the key form that dicTagByName uses everywhere in this
				// file.
				dicTagByName.Remove(sTagName.ToUpper());
			}
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (lstTID != null)
		{
			lstTID.Clear();
			lstTID = null;
		}
		if (lstTagName != null)
		{
			lstTagName.Clear();
			lstTagName = null;
		}
		if (sMessage.Length > 0)
		{
			sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
			throw new Exception(sMessage);
		}
	}


	/// <summary>
	/// Finds the tag by its TID string and delegates to Tag.GetProp; an unknown ID returns the
	/// TagIDNotRecognized text with xObj left null.
	/// </summary>
	public string GetProp(string sID, string sPropertyName, out object xObj)
	{
		string sMessage = "";

		xObj = null;
        try
        {
			if (!dicTag.ContainsKey(sID))
			{
				sMessage = String.Format(Resources.TagIDNotRecognized, sID);
				goto Finish;
			}

			sMessage = dicTag[sID].GetProp(sPropertyName, out xObj);
			if (sMessage.Length > 0) goto Finish;

		}
		catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Same lookup as GetProp; checking the property name and the value is left to Tag.SetProp,
	/// whose error text is passed back with the routine name added.
	/// </summary>
	public string SetProp(string sID, string sPropertyName, object xObj)
	{
		string sMessage = "";

		try
		{
			if (!dicTag.ContainsKey(sID))
			{
				sMessage = String.Format(Resources.TagIDNotRecognized, sID);
				goto Finish;
			}

			sMessage = dicTag[sID].SetProp(sPropertyName, xObj);
			if (sMessage.Length > 0) goto Finish;

		}
		catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Case-insensitive because both the stored key and the query are upper-cased, so "pump1" and
	/// "PUMP1" reach the same TID. A null name throws inside the try and comes back as a message.
	/// </summary>
	public string GetTIDByName(string sName, out string sTID)
	{
		string sMessage = "";

		sTID = "";
		try
		{
			string sUName = sName.ToUpper();
			if (!dicTagByName.ContainsKey(sUName))
			{
				sMessage = String.Format(Resources.TagNameNotRecognized, sName);
				goto Finish;
			}
			sTID = dicTagByName[sUName];
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Converts names to TIDs in the same order. A null input gives a null lstTID with no error,
	/// and an empty list gives an empty lstTID. The first unknown name stops the loop, and lstTID
	/// keeps the TIDs found before it.
	/// </summary>
	public string GetTIDListByNameList(List<string>lstTagName, out List<string> lstTID)
	{
		string sMessage = "";

		lstTID = null;
		try
		{
			if (lstTagName == null) goto Finish;

			lstTID = new List<string>();
			if (lstTagName.Count == 0) goto Finish;

			string sUName;
			foreach (string sTagName in lstTagName)
			{
				sUName = sTagName.ToUpper();
				if (!dicTagByName.ContainsKey(sUName))
				{
					sMessage = String.Format(Resources.TagNameNotRecognized, sTagName);
					goto Finish;
				}
				lstTID.Add(dicTagByName[sUName]);
			}
		}
		catch (Exception e)
		{
			sMessage = e.Message + "\r\n" + e.StackTrace;
		}
	Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Resolves a name to an int TID only when the tag's TagType is 7; otherwise the
	/// not-a-signal-tag text is returned and iTID stays 0. dicTag is checked too, so a name entry
	/// pointing at a missing ID gives a message rather than an exception.
	/// </summary>
	public string GetSigTIDByName(string sName, out int iTID)
	{
		string sMessage = "";

		iTID = 0;
		try
		{
			string sUName = sName.ToUpper();
			if (!dicTagByName.ContainsKey(sUName))
			{
				sMessage = String.Format(Resources.TagNameNotRecognizedTagMustBeAddedBeforeItCanBeReferenced, sName);
				goto Finish;
			}
			string sTID = dicTagByName[sUName];
			if (!dicTag.ContainsKey(sTID))
			{
				sMessage = String.Format(Resources.TagIDNotRecognized, sTID);
				goto Finish;
			}
			Tag xTag = dicTag[sTID];
			if (xTag.TagType.GetShortValue() != 7)
			{
				sMessage = String.Format(Resources.TagIsNotASignalTag, sName);
				goto Finish;
			}
			iTID = xTag.TID;
		}
		catch (Exception e)
		{
			sMessage = e.Message + "\r\n" + e.StackTrace;
		}
	Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Case-insensitive existence check that throws rather than returning a message, for example
	/// when sName is null; IsInTagColByName below uses the same logic.
	/// </summary>
	public bool TagExists(string sName)
	{
		string sMessage = "";

		bool blExist = false;
        try
        {
			string sUName = sName.ToUpper();
			blExist = dicTagByName.ContainsKey(sUName);
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
        }
		return blExist;
	}

	
	/// <summary>
	/// Returns the stored spelling of a name matched case-insensitively; for example, input "flow"
	/// yields "Flow" if the tag was stored that way.
	/// </summary>
	public string ValidateTagName(string sName, out string sNameOut)
	{
		string sMessage = "";

		sNameOut = "";
        try
        {
			string sUName = sName.ToUpper();
			if (!dicTagByName.ContainsKey(sUName))
			{
				sMessage = String.Format(Resources.TagNameIsInvalid, sName);
				goto Finish;
			}
			string sTID = dicTagByName[sUName];
			sNameOut = dicTag[sTID].TagName.GetStringValue();
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	public string GetTagNameByTID(string sTID, out string sName)
	{
		string sMessage = "";

		sName = "";
        try
        {
			// TID "0" is treated as no tag: success with an empty name and no dictionary lookup.
			if (sTID.Equals("0")) goto Finish;

			if (!dicTag.ContainsKey(sTID))
			{
				sMessage = String.Format(Resources.TagIDNotRecognized, sTID);
				goto Finish;
			}
			sName = dicTag[sTID].TagName.GetStringValue();
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Mirrors the string overload but returns the name directly and throws on an unknown TID; 0
	/// gives an empty name.
	/// </summary>
	public string GetTagNameByTID(int iTID)
	{
		string sMessage = "";

		string sName = "";
        try
        {
			if (iTID == 0) goto Finish;

			string sTID = iTID.ToString();
			if (!dicTag.ContainsKey(sTID))
			{
				sMessage = String.Format(Resources.TagIDNotRecognized, sTID);
				goto Finish;
			}
			sName = dicTag[sTID].TagName.GetStringValue();
		}
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
		}
		return sName;
	}


	/// <summary>
	/// Same case-insensitive check as TagExists, and it throws in the same way.
	/// </summary>
	public bool IsInTagColByName(string sName)
	{
		string sMessage = "";

		bool blExists = false;
		try
		{
			string sUName = sName.ToUpper();
			blExists = dicTagByName.ContainsKey(sUName);
		}
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            throw new Exception(sMessage);
        }
		return blExists;
	}


	/// <summary>
	/// Reads the tag's ValueDataType as a short; an unknown name returns the not-recognized text
	/// and leaves iDataType at 0.
	/// </summary>
	public string ValueDataTypeByName(string sName, out short iDataType)
	{
		string sMessage = "";

		iDataType = 0;
        try
        {
			string sUName = sName.ToUpper();
			if (!dicTagByName.ContainsKey(sUName))
			{
				sMessage = String.Format(Resources.TagNameNotRecognized, sName);
				goto Finish;
			}
			string sTID = dicTagByName[sUName];
			Tag xTag = dicTag[sTID];
			iDataType = xTag.ValueDataType.GetShortValue();
        }
        catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
    Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Gathers references from every tag: InitTag, SSOutputTag and AverageTag when their value is
	/// positive, and any non-empty formula. Each item is bracketed, so the links "12" and "A+B"
	/// give "[12][A+B]"; with no links sTLinks stays empty.
	/// </summary>
	public string AllTagLinks(out string sTLinks)
	{
		string sMessage = "";

		List<string> lstLinks = null;
		sTLinks = "";
        try
        {
			lstLinks = new List<string>();
			string sFormula;
			foreach (Tag xTag in dicTag.Values)
			{
				if (xTag.InitTag.GetIntValue() > 0) lstLinks.Add(xTag.InitTag.ToString());
				if (xTag.SSOutputTag.GetIntValue() > 0) lstLinks.Add(xTag.SSOutputTag.ToString());
				if (xTag.AverageTag.GetIntValue() > 0) lstLinks.Add(xTag.AverageTag.ToString());
				sFormula = xTag.Formula.GetStringValue();
				if (sFormula.Length > 0)
				{
					// Protected formulas are turned into plain text by EncryptUtils before they
					// are added, so the output holds plain formula text.
					if (EncryptUtils.isProtectedFormula(sFormula))
					{
						sFormula = EncryptUtils.CyperToPlainStr(sFormula);
					}
					lstLinks.Add(sFormula);
				}
			}
			if (lstLinks.Count > 0)
			{
				sTLinks = "[" + String.Join("][", lstLinks) + "]";
			}
		}
		catch (Exception e)
        {
            sMessage = e.Message + "\r\n" + e.StackTrace;
        }
		// There is no Finish label here, so this cleanup runs after both success and a caught
		// exception.
		if (lstLinks != null)
		{
			lstLinks.Clear();
			lstLinks = null;
		}
        if (sMessage.Length > 0)
        {
            sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
        }

        return sMessage;
	}


	/// <summary>
	/// Lookup for the IProjectDataRecordGroup interface, where the key is the TID string; an
	/// unknown key returns the KeyNotRecognized text with xPDR null.
	/// </summary>
	public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
	{
		string sMessage = "";
		
		xPDR = null;
		try
		{
			if (!dicTag.ContainsKey(sKey))
			{
				sMessage = String.Format(Resources.KeyNotRecognized, sKey);
				goto Finish;
			}

			xPDR = dicTag[sKey];
		}
		catch (Exception e)
		{
			sMessage = e.Message + "\r\n" + e.StackTrace;
		}
	 Finish:
		if (sMessage.Length > 0) sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();

		return sMessage;
	}


	/// <summary>
	/// Loads tags from rs. arrChanged[0] or [1] invalidates all orders, and [1] also marks a full
	/// reload after which tags absent from rs are deleted. Flags [2] to [18] each select one column
	/// to copy and blank that column's cached order. sTIDs returns the rows that pass the type mask
	/// and the name pattern.
	/// </summary>
	public string SetCimIO(short iOrderIndex, short TagTypeS, string sFilter, bool[] arrChanged, System.Data.DataTable rs, out string sTIDs)
    {
		string sMessage = "";
		string sPattern;

		List<string> lstTID = null;
		List<string> lstTIDFound = null;
		sTIDs = "";
        try
        {
			// InitUpdateFlag must run before the row loop, because the loop's Updated marks decide
			// what DelDanglingTags keeps.
			if (arrChanged[0] || arrChanged[1]) InvalidateOrder();
			if (arrChanged[1]) InitUpdateFlag();
			sMessage = StringUtils.FilterToPattern(sFilter, out sPattern);
			if (sMessage.Length > 0) goto Finish;

			lstTID = new List<string>();
			lstTIDFound = new List<string>();

			// Each changed column's cached sort order may now be stale, so its slot, found through
			// AOLSystemHelper.GetOrderIndex, is blanked.
			if (arrChanged[2]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagName")] = "";
			if (arrChanged[3]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIODevice")] = "";
			if (arrChanged[4]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOSource")] = "";
			if (arrChanged[5]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOUnit")] = "";
			if (arrChanged[6]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "CIMIOFormat")] = "";
			if (arrChanged[7]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValue")] = "";
			if (arrChanged[8]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValueStatus")] = "";
			if (arrChanged[9]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TagType")] = "";
			if (arrChanged[10]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "OutPutToIMD")] = "";
			if (arrChanged[11]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ValueDataType")] = "";
			if (arrChanged[12]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Validated")] = "";
			if (arrChanged[13]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ValidationOption")] = "";
			if (arrChanged[14]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "Description")] = "";
			if (arrChanged[15]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "TestValueString")] = "";
			if (arrChanged[16]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "DataSource")] = "";
			if (arrChanged[17]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "UseDSForOnline")] = "";
			if (arrChanged[18]) m_arrOrder[(int)AOLSystemHelper.GetOrderIndex("Tags", "ADSAValidated")] = "";
			
			int iTID;
			string sTID;
			Tag xTag;
			bool blNew;
			string sName;
			foreach (System.Data.DataRow dataRow in rs.Rows)
			{	
				blNew = false;
				// The TID column is cast straight to int; a DBNull or any other type throws, and
				// the method returns a message with the dictionaries partly updated.
				iTID = (int)dataRow["TID"];
				sTID = iTID.ToString();
				if (dicTag.ContainsKey(sTID))
				{
					xTag = dicTag[sTID];
				}
				else
				{
					xTag = new Tag();
					dicTag.Add(sTID, xTag);
					blNew = true;
				}

				// Setting Updated here keeps this tag from removal by DelDanglingTags at the end.
				xTag.Updated = true;
				xTag.TID = iTID;
				
				lstTID.Add(sTID);

				// The name index is updated only when the name column changed. The old upper-cased
				// key is removed first so a rename leaves no stale entry. Add throws if another
				// tag already holds the same upper-cased name, such as "A1" and "a1". A new tag
				// created while this flag is false gets no entry in dicTagByName.
				if (arrChanged[2])
				{ 
					sName = dataRow["TagName"].ToString(); 
					if (!blNew)
					{
						dicTagByName.Remove(xTag.TagName.GetStringValue().ToUpper());
					}
					dicTagByName.Add(sName.ToUpper(), sTID);
					xTag.TagName.TheValue = sName;
					xTag.TagName.IsUserEntered = (bool)dataRow["TagNameUserEntered"];
				}
				// Each flagged column copies both the value and its matching UserEntered flag;
				// those columns must exist in rs, or the indexer throws.
				if (arrChanged[3]) { xTag.CIMIODevice.TheValue = dataRow["CIMIODevice"]; xTag.CIMIODevice.IsUserEntered = (bool)dataRow["CIMIODeviceUserEntered"]; };
				if (arrChanged[4]) { xTag.CIMIOSource.TheValue = dataRow["CIMIOSource"]; xTag.CIMIOSource.IsUserEntered = (bool)dataRow["CIMIOSourceUserEntered"]; };
				if (arrChanged[5]) { xTag.CIMIOUnit.TheValue = dataRow["CIMIOUnit"]; xTag.CIMIOUnit.IsUserEntered = (bool)dataRow["CIMIOUnitUserEntered"]; };
				if (arrChanged[6]) { xTag.CIMIOFormat.TheValue = dataRow["CIMIOFormat"]; xTag.CIMIOFormat.IsUserEntered = (bool)dataRow["CIMIOFormatUserEntered"]; };
				if (arrChanged[7]) { xTag.TestValue.TheValue = dataRow["TestValue"]; xTag.TestValue.IsUserEntered = (bool)dataRow["TestValueUserEntered"]; };
				if (arrChanged[8]) { xTag.TestValueStatus.TheValue = dataRow["TestValueStatus"]; xTag.TestValueStatus.IsUserEntered = (bool)dataRow["TestValueStatusUserEntered"]; };
				if (arrChanged[9]) { xTag.TagType.TheValue = dataRow["TagType"]; xTag.TagType.IsUserEntered = (bool)dataRow["TagTypeUserEntered"]; };
				if (arrChanged[10]) { xTag.OutPutToIMD.TheValue = dataRow["OutPutToIMD"]; xTag.OutPutToIMD.IsUserEntered = (bool)dataRow["OutPutToIMDUserEntered"]; };
				if (arrChanged[11]) { xTag.ValueDataType.TheValue = dataRow["ValueDataType"]; xTag.ValueDataType.IsUserEntered = (bool)dataRow["ValueDataTypeUserEntered"]; };
				if (arrChanged[12]) { xTag.Validated.TheValue = dataRow["Validated"]; xTag.Validated.IsUserEntered = (bool)dataRow["ValidatedUserEntered"]; };
				if (arrChanged[13]) { xTag.ValidationOption.TheValue = dataRow["ValidationOption"]; xTag.ValidationOption.IsUserEntered = (bool)dataRow["ValidationOptionUserEntered"]; };
				if (arrChanged[14]) { xTag.Description.TheValue = dataRow["Description"]; xTag.Description.IsUserEntered = (bool)dataRow["DescriptionUserEntered"]; };
				if (arrChanged[15]) { xTag.TestValueString.TheValue = dataRow["TestValueString"]; xTag.TestValueString.IsUserEntered = (bool)dataRow["TestValueStringUserEntered"]; };
				if (arrChanged[16]) { xTag.DataSource.TheValue = dataRow["DataSource"]; xTag.DataSource.IsUserEntered = (bool)dataRow["DataSourceUserEntered"]; };
				if (arrChanged[17]) { xTag.UseDSForOnline.TheValue = dataRow["UseDSForOnline"]; xTag.UseDSForOnline.IsUserEntered = (bool)dataRow["UseDSForOnlineUserEntered"]; };
				if (arrChanged[18]) { xTag.ADSAValidated.TheValue = dataRow["ADSAValidated"]; xTag.ADSAValidated.IsUserEntered = (bool)dataRow["ADSAValidatedUserEntered"]; };

				// Unlike GetOrderEx there is no "*" shortcut here: the pattern from
				// FilterToPattern is always applied.
				if ((TagTypeS & xTag.TagType2) > 0)
				{
					if (Regex.IsMatch(xTag.TagName.GetStringValue(), sPattern, RegexOptions.IgnoreCase))
					{
						lstTIDFound.Add(sTID);
					}
				}
			}
			if (lstTIDFound.Count > 0)
			{
				sTIDs = String.Join(AOLConstants.StringSemicolon, lstTIDFound);
			}
			if (lstTID.Count > 0)
			{
				// The order is overwritten only when rs has rows, and it lists every row's TID in
				// row order, whatever the filter result.
				m_arrOrder[iOrderIndex] = string.Join(AOLConstants.StringSemicolon, lstTID);
			}
			// Deletion runs last, after every row has been marked, and only on a full reload; its
			// exception is caught here and returned as a message.
			if(arrChanged[1]) DelDanglingTags();
		}
		catch (Exception e)
		{
			sMessage = e.Message + "\r\n" + e.StackTrace;
		}
	Finish:
		if (lstTID != null)
		{
			lstTID.Clear();
			lstTID = null;
		}
		if (lstTIDFound != null)
		{
			lstTIDFound.Clear();
			lstTIDFound = null;
		}
		if (sMessage.Length > 0)
		{
			sMessage += "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
		}

		return sMessage;
    }


#endregion
}


}
