/*
 * Specializes the table view for the variables table. After the base class builds the field lists,
 * AddFieldNameList gives each column filter a type and records whether any filter's field name is
 * in the tag field-name set. The class also supplies static field-name sets for unit fields,
 * checkbox display and hidden columns.
 */
namespace WelraRel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class VarTableView : TableView
  {
    #region Constructor, Destructor

    public VarTableView(string sName)
      : base(sName)
    {
      // This calls VarTableView's own Initialize, which hides the base one. Through a VarTableView
      // reference Initialize resets only HasTagReference; through a TableView reference it clears
      // the base lists instead.
      Initialize();
    } //end of constructor VarTableView

    public void Initialize()
    {
      m_HasTagReference = false;

    } //end of Initialize

    #endregion Constructor, Destructor


    #region AccessFunc
    private bool m_HasTagReference;
    public bool HasTagReference
    {
      get
      {
        return m_HasTagReference; 
      }
    }

    #endregion AccessFunc

    #region Public Function
    public string AddFieldNameList(List<string> lstFieldName)
    {
      string sErr = "";
      try
      {
        // The table info is fetched before the base call, so if that lookup fails the field lists
        // are not rebuilt.
        AOLTableInfo info = AOLSystemHelper.dicAOLTableInfo["VARIABLES"];
        // This passes this class's own unit field set, not the one declared on the tag view.
        sErr = base.AddFieldNameList(lstFieldName, m_hsUOMFieldName, TableViewTypeEnum.Vars);
        if (sErr != "")
          goto Final;

        ColumnFilterTypeEnum eColumnFilterType;
        bool bVar = false;
        foreach (ColumnFilter columnFilter in DicFieldNameUFilter.Values)
        {
          // ModelName and SpecType, matched case-insensitively, are native strings and need no
          // table-info lookup.
          if (string.Compare(columnFilter.FieldName, "ModelName", true) == 0)
          {
            eColumnFilterType = ColumnFilterTypeEnum.NativeString;
          }
          else if (string.Compare(columnFilter.FieldName, "SpecType", true) == 0)
          {
            eColumnFilterType = ColumnFilterTypeEnum.NativeString;
          }
          else
          {
            sErr = TypeUtils.GetVariablesColumnFilterTypeByFieldNameU(info, columnFilter.FieldName, columnFilter.FieldNameU, out eColumnFilterType);
            if (sErr != "")
              goto Final;
          }
          columnFilter.ColumnFilterType = eColumnFilterType;
          // Once one filter's field name is found in the set, later filters are not checked
          // against it.
          if (bVar == false && m_hsTagFieldName.Contains(columnFilter.FieldName) == true)
            bVar = true;
        }
        // This is assigned only after every filter is typed, so an error leaves HasTagReference at
        // its previous value.
        m_HasTagReference = bVar;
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


    public static HashSet<string> m_hsUOMFieldName = new HashSet<string> { "VarUnitsType", "VariableUnits", "PhysicalTypeDisplayName" };
    public static HashSet<string> m_hsIntFieldDisplayedAsCheckbox = new HashSet<string> { "MeasProcFlag", "DMCHighActive", "DMCLowActive", "ObeyStepBoundOnImpl" };
    public static HashSet<string> m_hsInvisibleVariablesField = new HashSet<string> { "VarID", "", "PhysicalTypeDisplayName", "TestFrozenValues", "ObjectType", "CtrlLastRunTime1",
    "CtrlLastRunTime2", "CtrlLastUpdateTime1", "CtrlLastUpdateTime2", "VariableType", "XID"};
    /// <summary>
    /// The set starts empty, so HasTagReference stays false unless names are added to this shared
    /// set.
    /// </summary>
    public static HashSet<string> m_hsTagFieldName = new HashSet<string> {  };
  } //end of class VarTableView
}
