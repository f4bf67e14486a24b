/*
 * Holds a tag's name, description, unit of measure and unit type as strings, plus a public list of
 * TagRawValue entries, all reset to empty values on construction.
 */
using System;
using System.Collections.Generic;

namespace WelraRel.Classes
{
  public class TagRawValues
  {
    private string m_TagName;
    private string m_Description;
    private string m_UOM;
    private string m_UnitType;

    /// <summary>
    /// A public field rather than a property, so callers read and add to this list directly; it
    /// starts empty.
    /// </summary>
    public List<TagRawValue> m_lstTagRawValue;

    public TagRawValues()
    {
      Initialize();
    }
    private void Initialize()
    {
      string strError = "";
      try
      {
        m_TagName = "";
        m_Description = "";
        m_UOM = "";
        m_UnitType = "";
        m_lstTagRawValue = new List<TagRawValue>();
      }
      catch (Exception e)
      {
        strError = e.Message + "\r\n" + e.StackTrace;
      }
      // Any setup failure is rethrown as a plain Exception whose message combines the original
      // message, stack trace and this class and method name.
      if (strError.Length > 0)
      {
        strError += "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
        throw new Exception(strError);
      }
    }

    public string TagName
    {
      get { return m_TagName; }
      set { m_TagName = value; }
    }

    public string Description
    {
      get { return m_Description; }
      set { m_Description = value; }
    }

    public string UOM
    {
      get { return m_UOM; }
      set { m_UOM = value; }
    }

    public string UnitType
    {
      get { return m_UnitType; }
      set { m_UnitType = value; }
    }
  }
}
