/*
 * Caches every loaded Sections in a dictionary keyed by the ID as text, filled from a DataTable by
 * SetSections. It offers lookup by ID or name, renaming, removal, name and ID lists, and a check
 * of whether a tag ID is used by any section. Most methods return an error string, empty on
 * success, with a "Routine=" line naming the method. ClearDictionary, GetIDByName and NameExists
 * throw instead. Name comparisons ignore case under the invariant culture. Per-property reads and
 * writes are passed through to the section's own reflection-based GetProp and SetProp.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
  public class SectionsGroup:IDisposable,IProjectDataRecordGroup
  {
    //-----------------------------------------------------------------------------------------------
    // Public Properties
    //-----------------------------------------------------------------------------------------------

    public Dictionary<string,Sections> dicSections;	//-- key=ID.ToString


    //-----------------------------------------------------------------------------------------------
    // Public Functions
    //-----------------------------------------------------------------------------------------------
    public string SetSections(DataTable rs)
    {
      string sErrMsg = "";
      try
      {
        // Loading replaces the whole cache rather than merging. If a row fails, the sections added
        // before it remain, and the failing row stays with only the columns set so far, because it
        // is added before its fields are filled.
        ClearDictionary();

        string sKey;
        Sections xSECT;
        foreach (DataRow xRow in rs.Rows)
        {
          sKey = xRow["ID"].ToString();
          //--
          xSECT = new Sections();
          // Dictionary.Add throws on a duplicate ID, which ends the load with that message.
          this.dicSections.Add(sKey, xSECT);
          //--
          xSECT.Name.TheValue = xRow["Name"];  xSECT.Name.IsUserEntered = (bool)xRow["NameUserEntered"];     
          xSECT.Description.TheValue = xRow["Description"];  xSECT.Description.IsUserEntered = (bool)xRow["DescriptionUserEntered"];     
          xSECT.SwitchTag.TheValue = xRow["SwitchTag"];  xSECT.SwitchTag.IsUserEntered = (bool)xRow["SwitchTagUserEntered"];     
          xSECT.SolutionSSD.TheValue = xRow["SolutionSSD"];  xSECT.SolutionSSD.IsUserEntered = (bool)xRow["SolutionSSDUserEntered"];     
          xSECT.RampSSD.TheValue = xRow["RampSSD"];  xSECT.RampSSD.IsUserEntered = (bool)xRow["RampSSDUserEntered"];     
          xSECT.SSMaxBadTags.TheValue = xRow["SSMaxBadTags"];  xSECT.SSMaxBadTags.IsUserEntered = (bool)xRow["SSMaxBadTagsUserEntered"];     
          // Parsed from the same text as the key, so key and ID agree, e.g. ID 7 gives key "7". A
          // non-integer ID throws here after the row is already cached.
          xSECT.ID = int.Parse(xRow["ID"].ToString());
        }
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    public SectionsGroup()
      : base()
    {
      // The dictionary exists from construction, so the other methods never see it null.
      this.dicSections = new Dictionary<string,Sections>();
    } //-- end of constructor

    public void Dispose()
    {
      string sErrMsg = "";
      try
      {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }
      catch (Exception xException)
      {
        sErrMsg = xException.Message + AOLConstants.StringCRLF + xException.StackTrace;
      }

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return;
    }

    protected virtual void Dispose(bool bIsdisposing)
    {
      //-- Purpose:  this is used to cleanup the resources that are associated to a specific instance of the classobject.
      if (this.m_Disposed)
      {
        return;
      }
      // Only an explicit Dispose clears the cache. The finalizer path passes false and leaves the
      // dictionary alone.
      if (bIsdisposing)
      {
        //-- cleanup
        this.dicSections.Clear();
      }
      //-- Indicate that this instance has been disposed.
      this.m_Disposed = true;
    }
    private bool m_Disposed;

    ~SectionsGroup()
    {
      // ## this (destructor) is for unmanaged code...
      //-- when the destructor is called...it actually calls this method with a input vaule of false.
      this.Dispose(false);
    }

    public void ClearDictionary()
    {
      string sErrMsg = "";
      try
      {
        this.dicSections.Clear();
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        // Unlike most methods here, failures are thrown, with the routine line already appended.
        throw new Exception (sErrMsg);
      }
      return;
    }

    public void ClearCache()
    {
      // Clearing the cache is the same as emptying the dictionary.
      ClearDictionary();
    }

    public string GetProjectDataRecord(string sKey, out IProjectDataRecord xPDR)
    {

      string sErrMsg = "";
      xPDR = null;
      try
      {
        // The key must be the ID as text, as built in SetSections.
        if (!this.dicSections.ContainsKey(sKey))
        {
          sErrMsg = String.Format(Resources.KeyNotRecognized, sKey);
          goto BailPoint;
        }

        // The cached Sections object itself is returned, so changes made through it alter the
        // cache.
        xPDR = this.dicSections[sKey];

      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
    BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    public string GetProp(string sID, string sPropertyName, out object xObj)
    {
      string sErrMsg = "";

      xObj = null;
      try
      {
        if (!this.dicSections.ContainsKey(sID))
        {
          sErrMsg = String.Format(Resources.SectionIDNotRecognized,sID);
          goto BailPoint;
        }

        // The section's message already carries its own "Routine=" line, and another is appended
        // below, giving a two-level trace.
        sErrMsg = this.dicSections[sID].GetProp(sPropertyName, out xObj);
        if (sErrMsg.Length > 0)
        {
          goto BailPoint;
        }
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    public string SetProp(string sID, string sPropertyName, object xObj)
    {
      string sErrMsg = "";

      try
      {
        if (!this.dicSections.ContainsKey(sID))
        {
          sErrMsg = String.Format(Resources.SectionIDNotRecognized, sID);
          goto BailPoint;
        }

        // Same routing as GetProp: an unknown ID is reported here, an unknown property by the
        // section.
        sErrMsg = this.dicSections[sID].SetProp(sPropertyName, xObj);
        if (sErrMsg.Length > 0)
        {
          goto BailPoint;
        }
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    public int GetIDByName(string sName)
    {
      string sErrMsg = "";
      int iID = 0;
      try
      {
        foreach (KeyValuePair<string,Sections> item in this.dicSections)
        {
          // Linear scan in dictionary order. The first case-insensitive match wins, and a missing
          // name throws rather than returning 0.
          if (item.Value.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
          {
            iID = item.Value.ID;
            goto BailPoint;
          }
        }

        //-- if we get here, then the name does not exist
        sErrMsg = String.Format(Resources.SectionNameNotRecognized, sName);
      }
      catch (Exception xErr)
      {
      sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        throw new Exception(sErrMsg);
      }
      return iID;
    }


    /// <summary>
    /// Returns an error if iID is not found. An iID of 0 returns an empty name.
    /// </summary>
    /// <param name="iID"></param>
    /// <param name="sName"></param>
    /// <returns></returns>
    public string GetNameByID(int iID, out string sName)
    {
      string sErrMsg = "";

      sName = "";
      try
      {
        if (iID == 0)
        {
          goto BailPoint;
        }
        // int.ToString gives the same key text as SetSections for an integer ID column.
        string sID = iID.ToString();

        if (!this.dicSections.ContainsKey(sID))
        {
          sErrMsg = String.Format(Resources.SectionIDNotRecognized, sID);
          goto BailPoint;
        }

        sName = this.dicSections[sID].Name.GetStringValue();
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }


    /// <summary>
    /// Validates the name, and returns the correct case version
    /// </summary>
    /// <param name="sName"></param>
    /// <param name="sNameOut"></param>
    /// <returns></returns>
    public string ValidateSecName(string sName, out string sNameOut)
    {
      string sErrMsg = "";

      sNameOut = "";
      try
      {
        foreach (KeyValuePair<string, Sections> item in dicSections)
        {
          // Returns the stored spelling, e.g. input "north" matching stored "North" gives "North".
          if (item.Value.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
          {
            sNameOut = item.Value.Name.GetStringValue();
            goto BailPoint;
          }
        }

        //-- if we get here, then the name does not exist
        sErrMsg = String.Format(Resources.InvalidSectionNameEncountered, sName);
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }


    public string RemoveSection(int iID)
    {
      string sErrMsg = "";
      try
      {
        string sID = iID.ToString();
        if (!this.dicSections.ContainsKey(sID))
        {
          sErrMsg = String.Format(Resources.SectionIDNotRecognized, sID);
          goto BailPoint;
        }

        // Only the cache entry is removed.
        this.dicSections.Remove(sID);

      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    /// <summary>
    /// Returns a sorted list of section names, in an array
    /// </summary>
    /// <param name="arrName"></param>
    /// <returns></returns>
    public string GetSectionNameList(out string[] arrName)
    {
      string sErrMsg = "";
      List<string> alName = null;

      arrName = null;
      try
      {
        int iNumSects = dicSections.Count;
        // With no sections, arrName stays null and no error is returned.
        if (iNumSects <= 0)
        {
          goto BailPoint;
        }

        arrName = new string[iNumSects + 1];
        alName = new List<string>();
        // The empty entry sorts ahead of all names, so the result has Count + 1 items, e.g. names
        // "B" and "A" give {"", "A", "B"}.
        alName.Add("");

        //-- load the arrays with Name
        foreach (KeyValuePair<string, Sections> item in this.dicSections)
        {
          alName.Add(item.Value.Name.GetStringValue());
        }

        alName.Sort();

        arrName = alName.ToArray();
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

    // Reached from the empty case, success and the catch alike, so the temporary list is handed to
    // ArrayUtils on every path.
    BailPoint:
      //-- cleanup
      ArrayUtils.NullAStringList(ref alName);
       

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }

    public string GetArrays(out int[] arrID, out string[] arrName, out short nItems)
    {
      string sErrMsg = "";

      arrID = null;
      arrName = null;
      nItems = 0;
      try
      {
        // The count is narrowed to short. In the default unchecked context, more than 32767
        // sections would wrap, and the array allocation would then fail into the catch.
        nItems = (short)this.dicSections.Count;
        if (nItems == 0)
        {
          goto BailPoint;
        }

        arrID = new int[nItems];
        arrName = new string [nItems];

        //-- load the arrays....
        short i = 0;
        foreach (KeyValuePair<string,Sections> item in this.dicSections)
        {
          // Both arrays share index i in dictionary order, unsorted, so arrID[i] and arrName[i]
          // describe the same section.
          arrID[i] = item.Value.ID;
          arrName[i] = item.Value.Name.GetStringValue();
          i++;
        }

      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }


    public bool NameExists(string sName)
    {
      string sErrMsg = "";
      bool bExists = false;
      try
      {
        foreach (KeyValuePair<string,Sections> item in this.dicSections)
        {
          // A missing name gives false, not an error. Only an exception during the scan is thrown.
          if (item.Value.Name.GetStringValue().Equals(sName, StringComparison.InvariantCultureIgnoreCase))
          {
            bExists = true;
            goto BailPoint;
          }
        }

      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        throw new Exception(sErrMsg);

      }
      return bExists;
    }

    public string RenameASection(string sID, string sName)
    {
      string sErrMsg = "";

      try
      {
        if (!this.dicSections.ContainsKey(sID))
        {
          sErrMsg = String.Format(Resources.SectionIDNotRecognized, sID);
          goto BailPoint;
        }

        // Only TheValue changes. IsUserEntered keeps its loaded value, and this method checks the
        // new name against no other section.
        this.dicSections[sID].Name.TheValue = sName;
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:

      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }


    public string GetIDList(out string sIDList)
    {
      string sErrMsg = "";

      List<string> alString = null;
      
      sIDList = "";
      try
      {
        // An empty cache gives an empty list and no error.
        if (this.dicSections.Count == 0)
        {
          goto BailPoint;
        }

        //-- create a list
        alString = new List<string>();
        foreach (KeyValuePair<string,Sections> item in this.dicSections)
        {
          alString.Add(item.Value.ID.ToString());
        }

        // IDs are joined with AOLConstants.StringSemicolon in dictionary order, so two sections
        // give "id1", the separator, then "id2".
        sIDList = String.Join(AOLConstants.StringSemicolon, alString);
      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }

      //==========
      BailPoint:
      //-- cleanup
      if (alString != null)
      {
        alString.Clear();
        alString = null;
      }
      
      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }
    public string IsTagReferenced(int iTIDIn, string sTagName,out bool bReferenced,out string sMessage)
    {
      string sErrMsg = "";

      bReferenced= false;
      sMessage = "";
      try
      {
        foreach (KeyValuePair<string, Sections> item in this.dicSections)
        {
          // The three tag columns are checked per section in the order RampSSD, SolutionSSD,
          // SwitchTag, and the scan stops at the first hit. sTagName is used only in the message,
          // which names that section. A reference is reported through bReferenced and sMessage,
          // not as an error.
          if (item.Value.RampSSD.GetIntValue() == iTIDIn)
          {
            sMessage = String.Format(Resources.TagIsReferencedByTagSection, sTagName, item.Value.Name.GetStringValue());
            bReferenced = true;
            goto BailPoint;
          }
          if (item.Value.SolutionSSD.GetIntValue() == iTIDIn)
          {
            sMessage = String.Format(Resources.TagIsReferencedByTagSection, sTagName, item.Value.Name.GetStringValue());
            bReferenced= true;
            goto BailPoint;
          }
          if (item.Value.SwitchTag.GetIntValue() == iTIDIn)
          {
            sMessage = String.Format(Resources.TagIsReferencedByTagSection, sTagName, item.Value.Name.GetStringValue());
            bReferenced = true;
            goto BailPoint;
          }
        } //-- for each section

      }
      catch (Exception xErr)
      {
        sErrMsg = xErr.Message + AOLConstants.StringCRLF + xErr.StackTrace;
      }
      //==========
      BailPoint:
      if (sErrMsg.Length > 0)
      {
        sErrMsg += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }
      return sErrMsg;
    }


  } //-- end of class
}
