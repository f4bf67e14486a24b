/*
 * Holds plain data objects for physical quantities and their units: Distance pairs a float with an
 * integer index, EDRPhysicalType holds EDR and AOL names, extra display names and a dictionary of
 * EDRUnits, and EDRUnits holds names, a factor, an offset and a base-units flag. Each constructor
 * of the last two calls its private Initialize first, which sets defaults and creates collections,
 * then overwrites fields from the arguments. The Add methods report failure as a returned string,
 * while Initialize throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace WelraRel
{
  public class Distance
  {
    private float m_Value;
    private int m_IDXCalculated;
    public float Value { get { return (m_Value); } set { m_Value = value; } }
    public int IDXCalculated { get { return (m_IDXCalculated); } set { m_IDXCalculated = value; } }

    /// <summary>
    /// Both values are stored exactly as given, with no range check.
    /// </summary>
    public Distance(float fValue, int iIDXCalculated)
    {
      m_Value = fValue;
      m_IDXCalculated = iIDXCalculated;
    }
  }

  public class EDRPhysicalType
  {
    private string m_NameInEDR;
    private string m_DisplayNameInEDR;
    private string m_NameInAOL;
    private bool m_IsSupportedByAPlusHYSYSorACM;

    public List<string> m_lstAdditionalDisplayNameInEDR;
    public Dictionary<string, EDRUnits> m_dicEDRUnits;

    public string NameInEDR { get { return (m_NameInEDR); } set { m_NameInEDR = value; } }
    public string DisplayNameInEDR { get { return (m_DisplayNameInEDR); } set { m_DisplayNameInEDR = value; } }
    public string NameInAOL { get { return (m_NameInAOL); } set { m_NameInAOL = value; } }
    public bool IsSupportedByAPlusHYSYSorACM { get { return (m_IsSupportedByAPlusHYSYSorACM); } set { m_IsSupportedByAPlusHYSYSorACM = value; } }

    /// <summary>
    /// Initialize must run before the assignments: it creates the list and dictionary and blanks
    /// both names, so running it afterwards would wipe the arguments. The display name starts equal
    /// to the EDR name, and the support flag keeps Initialize's default of true.
    /// </summary>
    public EDRPhysicalType(string sNameInEDR, string sNameInAOL)
    {
      Initialize();

      m_NameInEDR = sNameInEDR;
      m_NameInAOL = sNameInAOL;
      m_DisplayNameInEDR = sNameInEDR;
    }

    /// <summary>
    /// Returns an empty string on success; on an exception it returns the message, stack trace and
    /// a "Routine=" suffix naming the class and method signature. Names are not checked for
    /// duplicates, so the same name can be added twice.
    /// </summary>
    public string AddEDRDisplayName(string sDisplayName)
    {
      string sError = "";

      try
      {
        m_lstAdditionalDisplayNameInEDR.Add(sDisplayName);
      }
      catch (Exception e)
      {
        sError = e.Message + "\r\n" + e.StackTrace;
      }

      if (sError.Length > 0)
      {
        sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return (sError);
    }

    /// <summary>
    /// Same setup as the two-argument constructor, then the support flag is overridden.
    /// </summary>
    public EDRPhysicalType(string sNameInEDR, string sNameInAOL, bool bIsSupportedByAPlusHYSYSorACM)
    {
      Initialize();

      m_NameInEDR = sNameInEDR;
      m_NameInAOL = sNameInAOL;
      m_DisplayNameInEDR = sNameInEDR;
      m_IsSupportedByAPlusHYSYSorACM = bIsSupportedByAPlusHYSYSorACM;
    }

    /// <summary>
    /// Failures here are thrown instead of returned, so a constructor fails rather than leaving the
    /// collections null.
    /// </summary>
    private void Initialize()
    {
      string sError = "";

      try
      {
        m_NameInEDR = "";
        m_NameInAOL = "";
        m_IsSupportedByAPlusHYSYSorACM = true; // Will be overriden

        m_lstAdditionalDisplayNameInEDR = new List<string>();
        m_dicEDRUnits = new Dictionary<string, EDRUnits>();

      }
      catch (Exception e)
      {
        sError = e.Message + "\r\n" + e.StackTrace;
      }

      if (sError.Length > 0)
      {
        sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        throw new Exception(sError);
      }
    }

    /// <summary>
    /// Returns an empty string on success. If the dictionary already has a key equal to the units'
    /// NameInAOL, the formatted resource message is returned and nothing is added. Otherwise the
    /// entry is keyed by NameInEDR; any exception from Add is caught and returned as text with the
    /// routine name.
    /// </summary>
    public string AddEDRUnits(EDRUnits xUnits)
    {
      string sError = "";

      try
      {
        if (m_dicEDRUnits.ContainsKey(xUnits.NameInAOL))
        {
          sError = string.Format(AOLLocalization.Properties.Resources.RedundantAOLUntisNameEncountered, xUnits.NameInAOL);
        }
        else
        {
          m_dicEDRUnits.Add(xUnits.NameInEDR, xUnits);
        }

      }
      catch (Exception e)
      {
        sError = e.Message + "\r\n" + e.StackTrace;
      }

      if (sError.Length > 0)
      {
        sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
      }

      return (sError);
    }
  }

  public class EDRUnits
  {
    private string m_NameInAOL;
    private string m_NameInEDR;
    private bool m_IsSupportedByAPlusHYSYSorACM;
    private double m_Factor;
    private double m_Offset;
    private bool m_IsBaseUnits;
    public string NameInAOL { get { return (m_NameInAOL); } set { m_NameInAOL = value; } }
    public string NameInEDR { get { return (m_NameInEDR); } set { m_NameInEDR = value; } }
    public bool IsSupportedByAPlusHYSYSorACM { get { return (m_IsSupportedByAPlusHYSYSorACM); } set { m_IsSupportedByAPlusHYSYSorACM = value; } }
    public double Factor { get { return (m_Factor); } set { m_Factor = value; } }
    public double Offset { get { return (m_Offset); } set { m_Offset = value; } }
    public bool IsBaseUnits { get { return (m_IsBaseUnits); } set { m_IsBaseUnits = value; } }

    /// <summary>
    /// Uses one name for both EDR and AOL; the support flag stays true, base units false, and
    /// Factor and Offset stay 0.
    /// </summary>
    public EDRUnits(string sNameInEDRandAOL)
    {
      Initialize();

      m_NameInEDR = sNameInEDRandAOL;
      m_NameInAOL = sNameInEDRandAOL;
    }
    public EDRUnits(string sNameInEDR, string sNameInAOL)
    {
      Initialize();

      m_NameInEDR = sNameInEDR;
      m_NameInAOL = sNameInAOL;
    }

    /// <summary>
    /// Overloads taking the base-units flag also mark the units as unsupported; Factor defaults to
    /// 1.0 and Offset to 0.0.
    /// </summary>
    public EDRUnits(string sNameInEDRSandAOL, bool bIsBaseUnits, double dFactor = 1.0, double dOffset = 0.0)
    {
      Initialize();

      m_NameInEDR = sNameInEDRSandAOL;
      m_NameInAOL = sNameInEDRSandAOL;
      m_IsSupportedByAPlusHYSYSorACM = false;
      m_IsBaseUnits = bIsBaseUnits;
      m_Factor = dFactor;
      m_Offset = dOffset;
    }

    /// <summary>
    /// The AOL name comes first here, unlike the two-string constructor, which takes the EDR name
    /// first.
    /// </summary>
    public EDRUnits(string sNameInAOL, string sNameInEDR, bool bIsBaseUnits, double dFactor, double dOffset = 0.0)
    {
      Initialize();

      m_NameInEDR = sNameInEDR;
      m_NameInAOL = sNameInAOL;
      m_IsSupportedByAPlusHYSYSorACM = false;
      m_IsBaseUnits = bIsBaseUnits;
      m_Factor = dFactor;
      m_Offset = dOffset;
    }

    /// <summary>
    /// Factor and Offset are not set here, so constructors that don't assign them leave both at 0.
    /// </summary>
    private void Initialize()
    {
      string sError = "";

      try
      {
        m_NameInEDR = "";
        m_NameInAOL = "";
        m_IsSupportedByAPlusHYSYSorACM = true; // Will be override when constructor is called
        m_IsBaseUnits = false; // Will be override when constructor is called
      }
      catch (Exception e)
      {
        sError = e.Message + "\r\n" + e.StackTrace;
      }

      if (sError.Length > 0)
      {
        sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        throw new Exception(sError);
      }
    }
  }
}
