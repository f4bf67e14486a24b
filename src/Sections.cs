/*
 * Holds one row of the SECTIONS table as six AOLFieldValue columns, an integer ID and three plain
 * tag-name strings, and lets callers read or write a member by a logical property name. GetProp
 * and SetProp both map that name through AOLSystemHelper.GetFieldName for the SECTIONS table and
 * then find the public field by reflection. Failures come back as a returned error message, not an
 * exception. Disposal only marks the instance as disposed.
 */
using AOLLocalization.Properties;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
  public class Sections : IDisposable, IProjectDataRecord
  {
    //-- public properties

    public int ID;
    #region Database Section Fields

    /// <summary>
    /// m_TableNameU is static, so it is set before any instance initializer runs, and each column
    /// still gets "SECTIONS" although it is declared further down.
    /// </summary>
    public AOLFieldValue Name = new AOLFieldValue(m_TableNameU, "NAME");
    public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");
    public AOLFieldValue SwitchTag = new AOLFieldValue(m_TableNameU, "SWITCHTAG");
    public AOLFieldValue SolutionSSD = new AOLFieldValue(m_TableNameU, "SOLUTIONSSD");
    public AOLFieldValue RampSSD = new AOLFieldValue(m_TableNameU, "RAMPSSD");
    public AOLFieldValue SSMaxBadTags = new AOLFieldValue(m_TableNameU, "SSMAXBADTAGS");

    #endregion
    //-- ------------------------------------------------
    public string SwitchTagTagName ;
    public string SolutionSSDTagName ;
    public string RampSSDTagName ;
    //-- ---------------------------------

    //-- private properties
    private static string m_TableNameU = "SECTIONS";

    
    
    //-- Constructor
    
    public Sections()
    {
     // Start as empty strings, so reading them never yields null.
     SwitchTagTagName = "";
     SolutionSSDTagName = "";
     RampSSDTagName = "";
    } //-- end of constructor


    //-- Dispose
    public void Dispose()
    {
      string sErrMsg = "";
      try
      {
        // SuppressFinalize stops the finalizer from calling Dispose(false) after an explicit
        // dispose.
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

    /// <summary>
    /// A second call returns at once. Neither path releases anything; only the flag changes.
    /// </summary>
    protected virtual void Dispose(bool bIsdisposing)
    {
      //-- Purpose:  this is used to cleanup the resources that are associated to a specific instance of the classobject.
      if (this.m_Disposed)
      {
        return;
      }
      //-- Indicate that this instance has been disposed.
      this.m_Disposed = true;
    }
    private bool m_Disposed;

    ~Sections()
    {
      // ## this (destructor) is for unmanaged code...
      //-- when the destructor is called...it actually calls this method with a input vaule of false.
      this.Dispose(false);
    }


    public string GetProp(string sPropertyName, out object xObj)
    {
      string sErrMsg = "";
      string sFieldName;
      FieldInfo xFI = null;

      xObj = null;

      try
      {

        #region Find the field name from the table map
        // A non-empty result means the name is not in the table map, and the method returns that
        // message.
        sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
        if (sErrMsg.Length > 0)
        {
          goto BailPoint;
        }

        //-- find the field name
        xFI = this.GetType().GetField(sFieldName);
        // GetField(string) matches public fields by exact case, so private members such as
        // m_TableNameU can never be reached this way.
        if (xFI == null)
        {
          sErrMsg = String.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
          goto BailPoint;
        }

        #endregion

        // For the six columns this hands back the AOLFieldValue object itself, not its stored
        // value. For ID or the tag-name strings it hands back the value.
        xObj = xFI.GetValue(this);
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

    public string SetProp(string sPropertyName, object xObj)
    {
      string sErrMsg = "";
      string sFieldName;
      FieldInfo xFI = null;

      try
      {

        #region Find the field name from the table map
        sErrMsg = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
        if (sErrMsg.Length > 0)
        {
          goto BailPoint;
        }

        //-- find the field name
        xFI = this.GetType().GetField(sFieldName);
        if (xFI == null)
        {
          sErrMsg = String.Format(Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, this.GetType().Name);
          goto BailPoint;
        }

        #endregion


        // A column keeps its AOLFieldValue object and only its TheValue changes. Other fields are
        // replaced outright, and a type mismatch throws, which the catch turns into the returned
        // message.
        AOLFieldValue xAOLFV = xFI.GetValue(this) as AOLFieldValue;
        if (xAOLFV != null)
        {
          xAOLFV.TheValue = xObj;
        }
        else
        {
          xFI.SetValue(this, xObj);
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


  } //-- end of class
}
