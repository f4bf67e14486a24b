/*
 * Holds one engine tag's settings, its current values, and one ValueObject per client ID, and
 * resolves the value and quality a caller should use. GetValueAndQuality(bool, string, …) is the
 * entry point: global tag types and client "0" read the tag's own Value/AvgVal/CharVal fields, and
 * every other client reads its ValueObject. When the value is not usable, or IfNotGood is
 * OverrideAlways, GetOverrideFlag decides whether to override. The override then comes from the
 * override tag's value, resolved one level deep, or from the configured constant through
 * GetOverrideValue. Routines return or throw an error string with the message, stack trace and
 * routine name, and "" means success.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.VisualBasic;
using System.Diagnostics;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo.Agent;
using WelraRel;

namespace WelraRel
{
    public class TagInEng
    {
        /// <summary>
        /// Set by Dispose(bool) so that the value objects are disposed only once, even if Dispose
        /// and the finalizer both run.
        /// </summary>
        private bool m_Disposed = false;

        /// <summary>
        /// AddValueObject fills this dictionary. GetValueAndQualityForWahtIf and GetOverrideValue
        /// look entries up by client ID, and a missing key throws KeyNotFoundException, which those
        /// routines catch and return as error text.
        /// </summary>
        public Dictionary<string, ValueObject> ValueObjects = new Dictionary<string, ValueObject>(); // clientID (as key), ValueObject

        private System.String m_Name;
        private System.Int32 m_TID;
        private System.String m_Description;
        private System.Boolean m_OutPutToIMD;
        public System.Int32 UnitType;
        private System.Int32 m_SourceUnits;
        private System.Int32 m_DisplayUnits;
        /// <summary>
        /// A value of 4 marks a character tag everywhere in this class: CharVal and
        /// OverrideValueString are used instead of the numeric Value and OverrideValue.
        /// </summary>
        private System.Int16 m_ValueDataType; //data type: float/character
        private TagTypeConst m_TagType;
        private System.String m_CIMIODevice;
        public System.String CIMIOFormat;
        public System.String CIMIOSource;
        public System.String CIMIOUnit;
        public System.String DataSource;
        public System.Boolean UseDSForOnline;
        public System.Int32 InitTag;
        private System.Double m_LLimit;
        private System.Double m_ULimit;
        private System.Int16 m_LLimitClampFlag;
        private System.Int16 m_ULimitClampFlag;
        public System.Single WeightGood;
        public System.Single WeightBad;
        public System.Double TestValue;
        public System.String TestValueChar;
        public System.Int16 TestValueStatus;
        private System.Int32 m_AveragePeriod;
        public System.Boolean TrendOn;
        public System.Int32 SSTimeSpan;
        public System.String ParameterName;
        public System.Int16 ParamDataType;
        public System.Double ParamDefaultValue;
        public System.String ParamDefaultCharValue;
        public System.Boolean UseBasicTableUnits;
        public System.String ParamUnits;
        public System.Boolean InputBeforeCase1;
        public System.Boolean InputBeforeCase2;
        public System.Boolean OutputAfterCase1;
        public System.Boolean OutputAfterCase2;
        public System.Boolean OutputAfterFullCase;
        /// <summary>
        /// Cast to IfTagNotGoodEnum by both value routines and passed to GetOverrideFlag. The
        /// constructor sets it to 2.
        /// </summary>
        public System.Int16 OnBadInput;
        public System.Int16 OnNoLastGoodValue;
        public System.Int16 IfNotGood;
        /// <summary>
        /// The TID of another tag that supplies the override value, or 0 for none. It is looked up
        /// in AppContentBase.m_dicTIDTagInEng by its string form.
        /// </summary>
        public System.Int32 OverrideTag;
        /// <summary>
        /// Constants.RMiss here means no numeric constant override. GetOverrideValue checks it with
        /// NumericalUtils.EqualsToRMiss.
        /// </summary>
        public System.Double OverrideValue;
        public System.String OverrideValueString;
        public System.Int16 DCSReadIgnore;
        private System.Int16 m_VarLinkType;

        public System.Single AvgVal; //all values for calculation are float(single) type
        /// <summary>
        /// An AvgQual of 5 tells GetValueAndQuality that no average is in use, so it reads Value
        /// and ValQual. Any other AvgQual makes it read AvgVal instead.
        /// </summary>
        public System.Int16 AvgQual = 5;
        public System.Single SsDev;
        public System.Single SsdIndicator;
        public System.Int16 SsQual;

        /// <summary>
        /// Value, ValQual, CharVal and IsValueSet are the tag-level values, read for global tag
        /// types and for client "0".
        /// </summary>
        public System.Single Value;
        public System.Int16 ValQual;
        public System.String CharVal;
        public System.Boolean IsValueSet;

        public System.Single LastVal;
        public System.Boolean LastAvailable;
        public System.String LastCharVal;

        public System.Boolean ToDSvr = false;

        public System.String m_sTID;

        private System.Boolean m_TreatedAsDCSTag;

        public System.Int32 SSOutTID;
        public System.Int32 AvgOutTID;


/// <summary>
/// Starts with no override tag (0), a missing numeric override (RMiss), and an empty string
/// override and data source.
/// </summary>
public TagInEng()
{
   ToDSvr = false;
   IfNotGood = 2;
   OverrideTag = 0;
   OverrideValueString = "";
   OverrideValue = Constants.RMiss;
   DataSource = "";
   UseDSForOnline = false;
}

/// <summary>
/// Every exception is caught here, so Dispose does not throw to its caller.
/// </summary>
public void Dispose()
{
   string sErrorStr;
   sErrorStr = "";
   try
   {
      Dispose(true);
      GC.SuppressFinalize(this);
   }
   catch (Exception e)
   {
		sErrorStr = e.Message + "\r\n" + e.StackTrace;
   }
   if (sErrorStr.Length > 0)
   {
      sErrorStr = sErrorStr + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
   }
}

/// <summary>
/// When disposing is true, each ValueObject is disposed and the dictionary is cleared and set to
/// null. The finalizer passes false, so it leaves the managed value objects alone.
/// </summary>
protected virtual void Dispose (bool bIsdisposing)
{
   if (this.m_Disposed) return;

   if ((bIsdisposing&(ValueObjects != null)))
   {
       foreach (ValueObject objTemp in ValueObjects.Values)
           objTemp.Dispose();
       ValueObjects.Clear();
       ValueObjects = null;
   }
   m_Disposed = true;
}

// the destructor - called by the Garbage Collector.
~TagInEng()
{
    // Runs Dispose(false). Dispose() calls GC.SuppressFinalize, so after an explicit Dispose this
    // does not run.
    Dispose(false);
}

public string Name
{
    get
    {
        return m_Name;
    }
    set
    {
        m_Name = value;
    }
}

public int TID
{
    get
    {
        return m_TID;
    }
    set
    {
        m_TID = value;
    }
}

public System.String Description
{
    get
    {
        return m_Description;
    }
    set
    {
        m_Description = value;
    }
}

public System.Int32 SourceUnits
{
    get
    {
        return m_SourceUnits;
    }
    set
    {
        m_SourceUnits = value;
    }
}

public System.Int32 DisplayUnits
{
    get
    {
        return m_DisplayUnits;
    }
    set
    {
        m_DisplayUnits = value;
    }
}

public TagTypeConst TagType
{
    get
    {
        return m_TagType;
    }
    set
    {
        m_TagType = value;
    }
}

public System.Double LLimit
{
    get
    {
        return m_LLimit;
    }
    set
    {
        m_LLimit = value;
    }
}

public System.Double ULimit
{
    get
    {
        return m_ULimit;
    }
    set
    {
        m_ULimit = value;
    }
}

public System.Int16 LLimitClampFlag
{
    get
    {
        return m_LLimitClampFlag;
    }
    set
    {
        m_LLimitClampFlag = value;
    }
}

public System.Int16 ULimitClampFlag
{
    get
    {
        return m_ULimitClampFlag;
    }
    set
    {
        m_ULimitClampFlag = value;
    }
}

public System.Int32 AveragePeriod
{
    get
    {
        return m_AveragePeriod;
    }
    set
    {
        m_AveragePeriod = value;
    }
}

public System.Boolean OutPutToIMD
{
    get
    {
        return m_OutPutToIMD;
    }
    set
    {
        m_OutPutToIMD = value;
    }
}

public System.Int16 ValueDataType
{
    get
    {
        return m_ValueDataType;
    }
    set
    {
        m_ValueDataType = value;
    }
}

/// <summary>
/// A null device is replaced by "" and stored, so callers never get null from this getter.
/// </summary>
public System.String CIMIODevice
{
    get
    {
        if (m_CIMIODevice == null)
        {
            m_CIMIODevice = "";
        }
        return m_CIMIODevice;
    }
    set
    {
        m_CIMIODevice = value;
    }
}

public System.Int16 VarLinkType
{
    get
    {
        return m_VarLinkType;
    }
    set
    {
        m_VarLinkType = value;
    }
}

/// <summary>
/// Creates the ValueObject for a client, links it back to this tag, and returns "" on success.
/// Adding the same client ID twice makes Dictionary.Add throw ArgumentException. The second
/// AddValueObject(3) then returns that message plus "Routine=TagInEng.…" instead of replacing the
/// entry.
/// </summary>
public string AddValueObject(int iClientID)
{
   string fname;
   string sClientID;
   ValueObject objValueObject;
   fname = "";
   try
   {
       sClientID = iClientID.ToString();

       objValueObject = new ValueObject();
       objValueObject.ClientID = sClientID;
       objValueObject.Parent = this; //link the Value object to the parent TagInEng object
       ValueObjects.Add(sClientID, objValueObject);
   }
   catch (Exception e)
   {
      fname = e.Message + "\r\n" + e.StackTrace;
   }
   if (fname.Length > 0)
   {
      fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
   }
   return fname;
}


/// <summary>
/// Tries the override tag's per-client value first, then the tag's own constant. The fallback test
/// at the end reads iValueSource, so callers must pass a value other than OverrideTagValue; both
/// callers here pass LastGoodValue.
/// </summary>
public static string GetOverrideValue(System.String sClientID, TagInEng xTagInEng, ref Double dValue, ref System.String sValueString, ref ValueSourceEnum iValueSource, out bool bOverrideValueAvailable)
{
   string fname;
   int iOverrideTag;
   string sOverrideTAG;
   TagInEng xOverrideTagInEng;
   short iStatus;
   ValueObject xOverrideValue;
   fname = "";
   bOverrideValueAvailable = false;
   try
   {
      iOverrideTag = xTagInEng.OverrideTag;
      xOverrideValue = null;
      if (iOverrideTag != 0)
      {
         sOverrideTAG = iOverrideTag.ToString();
         // If the TID is not registered, the indexer throws. The catch below turns that into the
         // returned error text.
         xOverrideTagInEng = AppContentBase.m_dicTIDTagInEng[sOverrideTAG];
         // Character and numeric tags cannot override each other. The error is returned, and
         // dValue and sValueString stay unchanged.
         if (xOverrideTagInEng.ValueDataType != xTagInEng.ValueDataType)
         {
            fname = string.Format(AOLLocalization.Properties.Resources.TagAndItsOverrideTagHaveDifferentDataType, xTagInEng.Name, xOverrideTagInEng.Name);
            goto EXITSUB;
         }
         xOverrideValue = xOverrideTagInEng.ValueObjects[sClientID];
         iStatus = xOverrideValue.Status;
         // Only statuses 0, 2 and 8 are accepted from the override tag. Any other status leaves
         // the outputs untouched and falls through to the constant override.
         switch (iStatus)
         {
            case 0:
            case 2:
            case 8:
            {
               //good/fair quality
               if (xOverrideTagInEng.ValueDataType == 4)
               {
                  sValueString = xOverrideValue.CharVal;
               }
               else
               {
                  dValue = xOverrideValue.Value;
               }
               iValueSource = ValueSourceEnum.OverrideTagValue;
               bOverrideValueAvailable = true;
               break;
            }
         }
      }
        
      if (iValueSource != ValueSourceEnum.OverrideTagValue)
      {
         // A character tag always reports its OverrideValueString as available, whatever its
         // content. A numeric tag reports its constant only when it is not RMiss.
         if (xTagInEng.ValueDataType == 4)
         {
            sValueString = xTagInEng.OverrideValueString;
            bOverrideValueAvailable = true;
         }
         else
         {
             if (NumericalUtils.EqualsToRMiss(xTagInEng.OverrideValue) == false)
             {
                 bOverrideValueAvailable = true;
                 dValue = xTagInEng.OverrideValue;
             }
         }
      }
   }
   catch (Exception e1)
   {
		fname = e1.Message + "\r\n" + e1.StackTrace;
   }

EXITSUB:;
 
   if (fname.Length > 0)
   {
      fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
   }
   return fname;
}


/// <summary>
/// Resolves the value for one client from ValueObjects[sClientID]. The outputs start at status 1
/// and 1e+35f, and they keep those values unless a usable value or an override is found.
/// </summary>
public string GetValueAndQualityForWahtIf(bool bIsForCriticalVar, bool bDoNotUseOverrideTag, System.String sClientID, out short iStatus, out float fValue, out string sCharVal, out bool bIsValueSet, out bool bUseAvg, out bool bUseOverrideTag)
{
   string fname;
   ValueObject objValueObj;
   TagInEng objTagInEng;
   bool bNeedToOverride;
   IfTagNotGoodEnum iIfNotGood;
   bool bUseOverride;
   Double dblOverrideValue = Constants.RMiss;
   string sOverrideValueString = "";
   fname = "";
   iStatus = 1;
   fValue = 1e+35f;
   sCharVal = "";
   bIsValueSet = false;
   bUseAvg = false;
   bUseOverrideTag = false;

   try
   {
      // OverrideAlways skips reading the client value altogether, so iStatus stays 1 and the
      // override path decides the result.
      iIfNotGood = (IfTagNotGoodEnum)IfNotGood; 
      if (iIfNotGood == IfTagNotGoodEnum.OverrideAlways)
      {
          bUseOverride = true;
      }
      else
      {
         objValueObj = ValueObjects[sClientID];
         iStatus = objValueObj.Status;
         if (QualUtils.GoodQual(iStatus) == 1)
         {
            if (ValueDataType == 4)
            {
               sCharVal = objValueObj.CharVal;
            }
            else
            {
               fValue = (Single)objValueObj.Value;
            }
         }
         bIsValueSet = objValueObj.IsSet;
         // Precedence gives (critical & status != 0) | not good. A critical variable needs exactly
         // status 0, so status 2 sends it to the override path even when fValue was already
         // filled.
         bUseOverride = ( (bIsForCriticalVar & (iStatus != 0))|(! (QualUtils.GoodQual(iStatus) == 1)));
      }
      // Starts as LastGoodValue so that GetOverrideValue's constant fallback can run unless it
      // switches the source to the override tag.
      ValueSourceEnum xValueSource = ValueSourceEnum.LastGoodValue;
      TagDataType iValueDataType = (TagDataType)ValueDataType;

      if (bUseOverride)
      {
         {
            // Even after a bad value, no override is applied for options that GetOverrideFlag maps
            // to false. The caller then gets the bad status with the default value.
            fname = GetOverrideFlag(iIfNotGood, out bNeedToOverride);
            if (fname != "")
               goto EXITSUB;
            if (!(bNeedToOverride))
               goto EXITSUB;
            if (OverrideTag != 0)
            {
                if (!bDoNotUseOverrideTag)
                {
                    objTagInEng = AppContentBase.m_dicTIDTagInEng[OverrideTag.ToString()];
                    if (objTagInEng.ValueDataType != ValueDataType)
                    {
                        fname = "Tag (" + Name + ") and its override tag (" + objTagInEng.Name + ") have different value data type.";
                        goto EXITSUB;
                    }
                    // The nested call passes true for bDoNotUseOverrideTag, so the override tag's
                    // own OverrideTag is not followed recursively. A tag that names itself
                    // recurses only once.
                    fname = objTagInEng.GetValueAndQualityForWahtIf(bIsForCriticalVar, true, sClientID, out iStatus, out fValue, out sCharVal, out bIsValueSet, out bUseAvg, out bUseOverrideTag);
                    if (fname != "")
                        goto EXITSUB;
                    // In this per-client path, a bad result from the override tag is returned as
                    // it is, and the constant override is not tried.
                    if ((bIsForCriticalVar & (iStatus == 0)) | (QualUtils.GoodQual(iStatus) == 1))
                    {
                        bUseOverrideTag = true;
                        goto EXITSUB;
                    }
                    else
                    {
                        goto EXITSUB;
                    }
                }
            }
            // Reached when there is no override tag or when override tags are suppressed.
            // GetOverrideValue still checks OverrideTag itself, so even with suppression a good
            // override tag status for this client can supply the value.
            fname = GetOverrideValue(sClientID, this, ref dblOverrideValue, ref sOverrideValueString, ref xValueSource, out bool bOverrideAvailable);
            if (fname != "")
               goto EXITSUB;
            if (!bOverrideAvailable)
               goto EXITSUB;
            // A value that comes from an override is always reported as status 0 and marked as
            // set.
            iStatus = 0;
            if (iValueDataType == TagDataType.DataType_Char)
            {
               sCharVal = sOverrideValueString;
            }
            else
            {
               fValue = (Single)dblOverrideValue;
            }
            bIsValueSet = true;
         }
      }
   }
   catch (Exception e1)
   {
		fname = e1.Message + "\r\n" + e1.StackTrace;
   }

EXITSUB:;
 
   if (fname != "")
   {
      fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
   }
   return fname;
}

/// <summary>
/// OverrideOnBadLastGoodValue, OverrideOnBad and OverrideAlways return true, and
/// CriticalAbortExecution and LastGoodValue return false. Any other integer cast to the enum goes
/// to the default branch and returns an error that shows it as a number.
/// </summary>
public static string GetOverrideFlag(IfTagNotGoodEnum iIfNotGoodInEnum, out bool bNeedToOverride)
{
   string fname;
   fname = "";
   bNeedToOverride = false;
   try
   {
      switch (iIfNotGoodInEnum)
      {
         case IfTagNotGoodEnum.OverrideOnBadLastGoodValue:
            {
               bNeedToOverride = true;
               break;
            }
         case IfTagNotGoodEnum.CriticalAbortExecution:
            {
               bNeedToOverride = false;
               break;
            }
         case IfTagNotGoodEnum.OverrideOnBad:
            {
               bNeedToOverride = true;
               break;
            }
         case IfTagNotGoodEnum.OverrideAlways:
            {
               bNeedToOverride = true;
               break;
            }
         case IfTagNotGoodEnum.LastGoodValue:
            {
               bNeedToOverride = false;
               break;
            }
         default:
            {
               bNeedToOverride = false;
               fname = "Unexpected override option (" + iIfNotGoodInEnum.ToString() + ") encountered.";
               break;
            }
      }
   }
   catch (Exception e1)
   {
		fname = e1.Message + "\r\n" + e1.StackTrace;
   }
 
   if (fname != "")
   {
      fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
   }
   return fname;
}

/// <summary>
/// Global DCS, average and manual tags, and client "0", use the tag-level overload. Other clients
/// use the per-client routine. Errors from either path are logged to the engine log rather than
/// thrown, and the out values are left as they were.
/// </summary>
public void GetValueAndQuality(bool bIsForCriticalVar, System.String sClientID, out short iStatus, out float fValue, out string sCharVal, out bool bIsValueSet, out bool bUseAvg, out bool bUseOverrideTag)
{
   string fname;
   iStatus = 1;
   fValue = 1e+35f;
   sCharVal = "";
   bIsValueSet = false;
   bUseAvg = false;
   bUseOverrideTag = false;

   try
   {
       if(TagType == TagTypeConst.GBLDCS || TagType == TagTypeConst.GBLAVERAGE || TagType == TagTypeConst.GBLMANUAL || sClientID == "0")
       {
            GetValueAndQuality(bIsForCriticalVar, false, out iStatus, out fValue, out sCharVal, out bIsValueSet, out bUseAvg, out bUseOverrideTag);
       }
       else
       {
           fname = GetValueAndQualityForWahtIf(bIsForCriticalVar, false, sClientID, out iStatus, out fValue, out sCharVal, out bIsValueSet, out bUseAvg, out bUseOverrideTag);
           if (fname != "") goto SECTIONEND;

       }
       // Returning here skips logging when both paths succeed.
       return;
   }
   catch(Exception e1)
   {
		fname = e1.Message + "\r\n" + e1.StackTrace;
   }

SECTIONEND:;
    if (fname != "")
    {
		fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        MessageUtils.LogMessageToEngineLog(AppContentBase.m_fnEngine, fname, true);
    }
}

/// <summary>
/// Resolves the value from this tag's own fields. Unlike the per-client routine, it throws its
/// error text instead of returning it.
/// </summary>
public void GetValueAndQuality(bool bIsForCriticalVar, bool bDoNotUseOverrideTag, out short iStatus, out float fValue, out string sCharVal, out bool bIsValueSet, out bool bUseAvg, out bool bUseOverrideTag)
{
   string fname = "";
   bool bNeedToOverride;
   TagInEng objOverrideTagInEng;
   Double dblOverrideValue = Constants.RMiss;
   string sOverrideValueString = "";

   iStatus = 1;
   fValue = 1e+35f;
   sCharVal = "";
   bIsValueSet = false;
   bUseAvg = false;
   bUseOverrideTag = false;

   try
   {
       IfTagNotGoodEnum iIfNotGood = (IfTagNotGoodEnum)IfNotGood;
       if (iIfNotGood == IfTagNotGoodEnum.OverrideAlways)
       {
           goto CALCULATED_VALUE_BAD;
       }
       else
       {
           if (ValueDataType == 4)
           {
               bUseAvg = false;
               bIsValueSet = IsValueSet; 
               iStatus = ValQual;
               if (QualUtils.GoodQual(iStatus) == 1)
               {
                   sCharVal = CharVal;
               }
           }
           else
           {
               // For numeric tags an AvgQual of 5 selects the instantaneous value. Any other
               // AvgQual selects the average.
               if (AvgQual == 5)
               {
                   bUseAvg = false;
                   iStatus = ValQual;
                   bIsValueSet = IsValueSet;
                   if (QualUtils.GoodQual(iStatus) == 1)
                   {
                       fValue = Value;
                   }
               }
               else
               {
                   // use avg value
                   bUseAvg = true;
                   iStatus = AvgQual;
                   // In this branch AvgQual is never 5, so bIsValueSet is always true here.
                   bIsValueSet = (AvgQual == 5) ? false : true;
                   if (QualUtils.GoodQual(iStatus) == 1)
                   {
                       fValue = AvgVal;
                   }
               }
           }
           // Same rule as in the per-client path: & binds tighter than |, so a critical variable
           // is overridden unless its status is exactly 0.
           if (bIsForCriticalVar & (iStatus != 0) | (!(QualUtils.GoodQual(iStatus) == 1)))
           {
               goto CALCULATED_VALUE_BAD;
           }
           else
           {
               return;
           }
        }
CALCULATED_VALUE_BAD:;

        ValueSourceEnum xValueSource = ValueSourceEnum.LastGoodValue;
        TagDataType iValueDataType = (TagDataType)ValueDataType;

        // The override tag is looked up before GetOverrideFlag runs. An unregistered OverrideTag
        // therefore throws even when no override would be applied.
        if (OverrideTag != 0 && !bDoNotUseOverrideTag)
        {
            objOverrideTagInEng = AppContentBase.m_dicTIDTagInEng[OverrideTag.ToString()];
        }else
            objOverrideTagInEng = null;

        fname = GetOverrideFlag(iIfNotGood, out bNeedToOverride);
        if (fname != "")
            goto SECTIONEND;
        if (!(bNeedToOverride))
            goto SECTIONEND;
        
        if (objOverrideTagInEng != null)
        {
            objOverrideTagInEng.GetValueAndQuality(bIsForCriticalVar, true, out iStatus, out fValue, out sCharVal, out bIsValueSet, out bUseAvg, out bUseOverrideTag);
            // If the override tag's result is unusable, this path falls through to the constant
            // override, and the outputs from the nested call remain unless a constant is found.
            if ( (( bIsForCriticalVar & (iStatus == 0) )|( QualUtils.GoodQual(iStatus) == 1 )))
            {
                bUseOverrideTag = true;
                goto SECTIONEND;
            }
        }
        // Client "0" is passed, so any override-tag value GetOverrideValue reads comes from
        // ValueObjects["0"] of that tag.
        fname = GetOverrideValue("0", this, ref dblOverrideValue, ref sOverrideValueString, ref xValueSource, out bool bOverrideAvailable);
        if (fname != "")
            goto SECTIONEND;
        if (!bOverrideAvailable)
            goto SECTIONEND;
        iStatus = 0;
        if (iValueDataType == TagDataType.DataType_Char)
        {
            sCharVal = sOverrideValueString;
        }
        else
        {
            fValue = (Single)dblOverrideValue;
        }
        bIsValueSet = true;
   }
   catch(Exception e1)
   {
		fname = e1.Message + "\r\n" + e1.StackTrace;
   }

SECTIONEND:;
   if (fname.Length > 0)
   {
		fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
       // The single-client GetValueAndQuality overload catches this exception and writes it to the
       // engine log.
       throw new Exception(fname);
   }
}

public bool ReadyToBackup
{
    get
    {
        string fname;
        bool ReturnValue = false;
        fname = "";
        try
        {
            // Backup is ready only when UseDSForOnline is set and DataSource is neither null nor
            // empty.
            ReturnValue = UseDSForOnline & !string.IsNullOrEmpty(this.DataSource);
        }
        catch (Exception e)
        {
            fname = e.Message + "\r\n" + e.StackTrace;
        }
        if (fname != "")
        {
            fname = fname + "\r\n" + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            throw new Exception(fname);
        }
        return ReturnValue;
    }
}
}
}
