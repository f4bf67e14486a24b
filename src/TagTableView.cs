/*
 * Specializes the table view for the tag table. It holds a TagTypes value and an exclusion set,
 * and supplies the static field-name sets for unit fields, checkbox display and hidden columns.
 * After the base class builds the field lists, AddFieldNameList gives each column filter a filter
 * type. The TagTypes getter masks the stored value in one mode and throws on failure instead of
 * returning error text.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class TagTableView : TableView
  {
    #region Constructor, Destructor

    /// <summary>
    /// The base constructor runs first, so Name and the field lists exist before these fields are
    /// set.
    /// </summary>
    public TagTableView(string sName)
      : base(sName)
    {
      m_hsExcludedTIDDueTagType = new HashSet<string>();
      m_TagTypes = 127;

    } //end of constructor TagTableView

    #endregion Constructor, Destructor


    #region AccessFunc
    private short m_TagTypes;
    public short TagTypes
    {
      get
      {
        short sResult = m_TagTypes;
        string sErr = "";
        try
        {
          // In the simulator while not online, the value read is the stored value ANDed with 0x3F,
          // so the default 127 reads as 63. The stored value is unchanged and reads back in full
          // once that condition no longer holds.
          if (AppContentBase.IsInSimulator == true && AppContentBase.IsInOnlineMode == false)
          {
            sResult = (short)(m_TagTypes & 0x3F);
          }
        }
        catch (Exception E)
        {
          sErr = E.Message + "\r\n" + E.StackTrace;
        }
        if (sErr != "")
        {
          sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                  System.Reflection.MethodBase.GetCurrentMethod().ToString();
          // Unlike the other members, a failure here is thrown as a new Exception carrying the
          // message and routine name.
          throw (new Exception(sErr));
        }
        return sResult;
      }
      set
      {
        m_TagTypes = value;
      }
    }

    private HashSet<string> m_hsExcludedTIDDueTagType;

    public HashSet<string> HsExcludedTIDDueTagType
    {
      get
      {
        return m_hsExcludedTIDDueTagType;
      }
    }

    /// <summary>
    /// These sets are static and public, so all tag views share them and every instance sees any
    /// change; the unit set is what AddFieldNameList passes to the base.
    /// </summary>
    public static HashSet<string> m_hsUOMFieldName = new HashSet<string> { "UnitType", "SourceUnits", "DisplayUnits", "PhysicalTypeDisplayName" };
    public static HashSet<string> m_hsIntFieldDisplayedAsCheckbox = new HashSet<string> { "ValidationOption", "LowLimitClampFlag", "UpperLimitClampFlag", "BadFlagFrozenValues" };

    public static HashSet<string> m_hsInvisibleTagsField = new HashSet<string> {"TID", "Caption", "PhysicalTypeDisplayName", "DisplayUnits", "UserAttribute",
      "TagFlags", "DCSReadIgnore", "Dummy2", "Formula2", "Dummy3"};

    #endregion AccessFunc

    #region Public Function
    public string AddFieldNameList(List<string> lstFieldName)
    {
      string sErr = "";
      AOLTableInfo info;
      ColumnFilterTypeEnum eColumnFilterType = ColumnFilterTypeEnum.NativeString;
      try
      {
        // The table info is fetched first, so if that lookup fails the field lists have not yet
        // been rebuilt.
        info = AOLSystemHelper.dicAOLTableInfo["TAGS"];
        sErr = base.AddFieldNameList(lstFieldName,m_hsUOMFieldName, TableViewTypeEnum.Tags);
        if (sErr != "")
          goto Final;

        foreach (ColumnFilter columnFilter in DicFieldNameUFilter.Values)
        {
          // InitTagDescription, matched case-insensitively, is a native string and skips the
          // table-info lookup.
          if (string.Compare(columnFilter.FieldName, "InitTagDescription", true) == 0)
          {
            eColumnFilterType = ColumnFilterTypeEnum.NativeString;
            goto Label;
          }
          // Runtime attributes become native strings, and other fields take their type from the
          // table info. A lookup error stops the loop, leaving filters already visited typed and
          // the rest unchanged.
          if (!AOLSystemHelper.TagRunTimeAttributeList.Contains(columnFilter.FieldName))
          {
            sErr = TypeUtils.GetTagsColumnFilterTypeByFieldNameU(info, columnFilter.FieldName, columnFilter.FieldNameU, out eColumnFilterType);
            if (sErr != "")
              goto Final;
          }
          else if (AOLSystemHelper.TagRunTimeAttributeList.Contains(columnFilter.FieldName))
          {
            eColumnFilterType = ColumnFilterTypeEnum.NativeString;
          }
        Label:
          columnFilter.ColumnFilterType = eColumnFilterType;
        }
      }
      catch (Exception E)
      {
        sErr = E.Message + "\r\n" + E.StackTrace;
      }
      Final:
      if (sErr != "")
      {
        sErr = sErr + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                System.Reflection.MethodBase.GetCurrentMethod().ToString();
      }
      return sErr;

    }//end of public function AddFieldNameList
    #endregion Public Function

  } //end of class TagTableView
}
