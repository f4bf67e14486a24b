/*
 * Adds to TagGroup a set of filter routines, one per tag field, and every one follows the same
 * pattern. Each walks every Tag in dicTag, sorts out tags whose type bits miss the iTagTypes mask,
 * reads the field's value and tests it against the ColumnFilter. The value read is the pending
 * value held in PChangeGroup under "TAGS_<FieldNameU>_<TID>" when one exists, and otherwise the
 * value stored on the tag. The test is an integer, formatted-double or upper-case string match,
 * and matching IDs go into xColumnFilter.HsFilteredID. The routines return an error text, which is
 * empty on success, instead of throwing. Three of them first turn a stored tag ID into that tag's
 * upper-cased name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelraRel
{
  //=========================
  //Tag
  //=========================
  public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
  {
    /// <summary>
    /// Fills xColumnFilter.HsFilteredID with the string IDs of tags whose Validated value, pending
    /// or stored, the filter accepts as an integer. Tags whose type bits miss iTagTypes go into
    /// hsExcludedTIDDueTagType and are never tested. Returns "" on success or a message with stack
    /// trace and routine name.
    /// </summary>
    public string GetFilteredTIDsForValidated(ColumnFilter xColumnFilter,
                                              short iTagTypes,
                                              HashSet <string> hsExcludedTIDDueTagType,
                                              PChangeGroup xPChangeGroup,
                                              UnitsGroup xUnitsGroup,
                                              SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        // Both output sets are cleared before the shortcut test, so no IDs survive from an earlier
        // call; after an early exit the caller sees two empty sets.
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        // The shortcut needs both conditions. With no filter but a narrower mask, the loop still
        // runs to fill the exclusion set. With a filter under mask 127 (bits 0 to 6 all set),
        // every tag is still tested.
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          // The TID's string form is the ID written to both sets and the suffix of the change key.
          sTID = xTag.TID.ToString();
          // The type test is a bitwise overlap. Example: iTagTypes 5 (bits 0 and 2) against
          // TagType2 2 gives 0, so the tag is excluded; against TagType2 4 it gives 4, so the tag
          // goes on to the filter.
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          // The key joins the table prefix, the filter's upper-case field name and the tag ID; for
          // field name "VALIDATED" and TID 42 it is "TAGS_VALIDATED_42".
          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // A DBNull.Value result sends the code to the tag's stored value. Any other result is
          // converted, and a pending value that is not numeric or does not fit a short throws into
          // the catch, so the IDs gathered so far stay in the sets.
          if (oVal == DBNull.Value) iVal = xTag.Validated.GetShortValue() ;
          else iVal = Convert.ToInt16(oVal);

          // Only tags that passed the type test reach this line, so one ID is never in both sets.
          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        // The exception is turned into text rather than rethrown; the loop stops at the first
        // failing tag and the remaining tags are left untested.
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    // Reached by the shortcut goto, by a completed loop and after the catch.
    EXIT:;
      // Only on error is the routine appended: the reflected type name, a dot, and
      // MethodInfo.ToString() of the running method, which is its signature text, so the message
      // names whichever routine failed.
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Same pass as the Validated routine, but for ADSAValidated read as an int. Both the stored
    /// getter and Convert.ToInt32 work in int range, so a pending value above 32767 is tested here
    /// instead of throwing.
    /// </summary>
    public string GetFilteredTIDsForADSAValidated(ColumnFilter xColumnFilter,
                                                  short iTagTypes,
                                                  HashSet <string> hsExcludedTIDDueTagType,
                                                  PChangeGroup xPChangeGroup,
                                                  UnitsGroup xUnitsGroup,
                                                  SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          // The key uses FieldNameU from the filter rather than a fixed field name, so the caller
          // must pass the filter built for this column or the wrong pending values are read.
          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // A stored value comes from GetIntValue; a pending one is converted with
          // Convert.ToInt32, which throws into the catch on text that is not a whole number.
          if (oVal == DBNull.Value) iVal = xTag.ADSAValidated.GetIntValue();
          else iVal = Convert.ToInt32(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on ValidationOption as a short integer. The flow matches the Validated routine:
    /// clear, shortcut, type test, pending-or-stored value, integer match.
    /// </summary>
    public string GetFilteredTIDsForValidationOption(ColumnFilter xColumnFilter,
                                                     short iTagTypes,
                                                     HashSet <string> hsExcludedTIDDueTagType,
                                                     PChangeGroup xPChangeGroup,
                                                     UnitsGroup xUnitsGroup,
                                                     SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // Pending values outside -32768..32767 make Convert.ToInt16 throw, so the routine
          // returns an error instead of a partial match.
          if (oVal == DBNull.Value) iVal = xTag.ValidationOption.GetShortValue();
          else iVal = Convert.ToInt16(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on UserAttribute as text. The value, pending or stored, is upper-cased and matched
    /// with ContainsStringU rather than by number.
    /// </summary>
    public string GetFilteredTIDsForUserAttribute(ColumnFilter xColumnFilter,
                                                  short iTagTypes,
                                                  HashSet <string> hsExcludedTIDDueTagType,
                                                  PChangeGroup xPChangeGroup,
                                                  UnitsGroup xUnitsGroup,
                                                  SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // A pending value is taken through ToString(), so a non-string pending object is matched
          // by its text form.
          if (oVal == DBNull.Value) sVal = xTag.UserAttribute.GetStringValue();
          else sVal = oVal.ToString();

          // ToUpper uses the current culture. Upper-casing here puts free text in the same case as
          // the tag names passed by the reference-field routines.
          if (xColumnFilter.ContainsStringU(sVal.ToUpper()))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on SSOutputTag, whose value is another tag's ID. The filter is tested against that
    /// tag's upper-cased name, not against the number.
    /// </summary>
    public string GetFilteredTIDsForSSOutputTag(ColumnFilter xColumnFilter,
                                                short iTagTypes,
                                                HashSet <string> hsExcludedTIDDueTagType,
                                                PChangeGroup xPChangeGroup,
                                                UnitsGroup xUnitsGroup,
                                                SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // The referenced ID, pending or stored, is read as an int before it is turned into a
          // name.
          if (oVal == DBNull.Value) iVal = xTag.SSOutputTag.GetIntValue();
          else iVal = Convert.ToInt32(oVal);
          // An ID of 0 becomes the empty string and is still tested, so a filter that accepts ""
          // keeps tags with no output tag. Example: ID 17 looks up dicTag["17"], whose name
          // "ft101" is tested as "FT101".
          if (iVal == 0) sVal = "";
          else sVal = this.dicTag[iVal.ToString()].TagName.GetStringValue().ToUpper();

          if (xColumnFilter.ContainsStringU(sVal))
            xColumnFilter.HsFilteredID.Add(sTID);

        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on AverageTag by the referenced tag's upper-cased name. It uses the same
    /// 0-means-empty rule and dicTag lookup as the SSOutputTag routine.
    /// </summary>
    public string GetFilteredTIDsForAverageTag(ColumnFilter xColumnFilter,
                                               short iTagTypes,
                                               HashSet <string> hsExcludedTIDDueTagType,
                                               PChangeGroup xPChangeGroup,
                                               UnitsGroup xUnitsGroup,
                                               SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) iVal = xTag.AverageTag.GetIntValue();
          else iVal = Convert.ToInt32(oVal);
          // A pending reference is converted first, so a change naming a different tag is matched
          // by the new tag's name.
          if (iVal == 0) sVal = "";
          else sVal = this.dicTag[iVal.ToString()].TagName.GetStringValue().ToUpper();

          if (xColumnFilter.ContainsStringU(sVal))
            xColumnFilter.HsFilteredID.Add(sTID);

        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on SSTimeSpan as an int, with the same integer match used by the Validated routine.
    /// </summary>
    public string GetFilteredTIDsForSSTimeSpan(ColumnFilter xColumnFilter,
                                               short iTagTypes,
                                               HashSet <string> hsExcludedTIDDueTagType,
                                               PChangeGroup xPChangeGroup,
                                               UnitsGroup xUnitsGroup,
                                               SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // No unit conversion is applied: the raw stored or pending number is what
          // ContainsInteger sees.
          if (oVal == DBNull.Value) iVal = xTag.SSTimeSpan.GetIntValue();
          else iVal = Convert.ToInt32(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on ManualInputValue, a double. The number is turned into text with
    /// StringUtils.DigitalFormat and matched with ContainsDouble, so two values that format to the
    /// same text count as equal.
    /// </summary>
    public string GetFilteredTIDsForManualInputValue(ColumnFilter xColumnFilter,
                                                     short iTagTypes,
                                                     HashSet <string> hsExcludedTIDDueTagType,
                                                     PChangeGroup xPChangeGroup,
                                                     UnitsGroup xUnitsGroup,
                                                     SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        double dVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) dVal = xTag.ManualInputValue.GetDoubleValue();
          else dVal = Convert.ToDouble(oVal);

          // The match works on the formatted text rather than the raw double, so the filter's
          // entries must be in the same format for a match.
          if (xColumnFilter.ContainsDouble(dVal.ToString(StringUtils.DigitalFormat)))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on ManualInputValueString as text, kept apart from the numeric ManualInputValue
    /// routine. Matching is upper-case string matching through ContainsStringU.
    /// </summary>
    public string GetFilteredTIDsForManualInputValueString(ColumnFilter xColumnFilter,
                                                  short iTagTypes,
                                                  HashSet <string> hsExcludedTIDDueTagType,
                                                  PChangeGroup xPChangeGroup,
                                                  UnitsGroup xUnitsGroup,
                                                  SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // The stored text comes from GetStringValue; a pending value is used as its ToString()
          // text without trimming.
          if (oVal == DBNull.Value) sVal = xTag.ManualInputValueString.GetStringValue();
          else sVal = oVal.ToString();

          if (xColumnFilter.ContainsStringU(sVal.ToUpper()))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on AveragePeriod as an int. Type-excluded tags are reported in
    /// hsExcludedTIDDueTagType exactly as in every routine here.
    /// </summary>
    public string GetFilteredTIDsForAveragePeriod(ColumnFilter xColumnFilter,
                                                  short iTagTypes,
                                                  HashSet <string> hsExcludedTIDDueTagType,
                                                  PChangeGroup xPChangeGroup,
                                                  UnitsGroup xUnitsGroup,
                                                  SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // Stored and pending values are both handled as int, so the filter sees the same number
          // either way.
          if (oVal == DBNull.Value) iVal = xTag.AveragePeriod.GetIntValue();
          else iVal = Convert.ToInt32(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on SSType, read as a short, with an integer match.
    /// </summary>
    public string GetFilteredTIDsForSSType(ColumnFilter xColumnFilter,
                                           short iTagTypes,
                                           HashSet <string> hsExcludedTIDDueTagType,
                                           PChangeGroup xPChangeGroup,
                                           UnitsGroup xUnitsGroup,
                                           SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        // When this shortcut is taken the loop never runs, so no tag is read and no pending value
        // is converted.
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) iVal = xTag.SSType.GetShortValue();
          else iVal = Convert.ToInt16(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on SSMethod, read as a short, with an integer match.
    /// </summary>
    public string GetFilteredTIDsForSSMethod(ColumnFilter xColumnFilter,
                                             short iTagTypes,
                                             HashSet <string> hsExcludedTIDDueTagType,
                                             PChangeGroup xPChangeGroup,
                                             UnitsGroup xUnitsGroup,
                                             SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // A pending value that converts to short replaces the stored one for this test only;
          // neither the tag nor the change group is written.
          if (oVal == DBNull.Value) iVal = xTag.SSMethod.GetShortValue();
          else iVal = Convert.ToInt16(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on LightFilter, a double. The value goes through DigitalFormat and the matching is
    /// text-based, as in the ManualInputValue routine.
    /// </summary>
    public string GetFilteredTIDsForLightFilter(ColumnFilter xColumnFilter,
                                                short iTagTypes,
                                                HashSet <string> hsExcludedTIDDueTagType,
                                                PChangeGroup xPChangeGroup,
                                                UnitsGroup xUnitsGroup,
                                                SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        double dVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) dVal = xTag.LightFilter.GetDoubleValue();
          else dVal = Convert.ToDouble(oVal);

          // The formatted text, not the double, is what the filter holds and compares, so rounding
          // by the format decides which values group together.
          if (xColumnFilter.ContainsDouble(dVal.ToString(StringUtils.DigitalFormat))) 
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on HeavyFilter, a double, with the same formatted-text matching as LightFilter.
    /// </summary>
    public string GetFilteredTIDsForHeavyFilter(ColumnFilter xColumnFilter,
                                                short iTagTypes,
                                                HashSet <string> hsExcludedTIDDueTagType,
                                                PChangeGroup xPChangeGroup,
                                                UnitsGroup xUnitsGroup,
                                                SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        double dVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) dVal = xTag.HeavyFilter.GetDoubleValue();
          else dVal = Convert.ToDouble(oVal);

          if (xColumnFilter.ContainsDouble(dVal.ToString(StringUtils.DigitalFormat)))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on BadFlagFrozenValues, read as a short, with an integer match.
    /// </summary>
    public string GetFilteredTIDsForBadFlagFrozenValues(ColumnFilter xColumnFilter,
                                                        short iTagTypes,
                                                        HashSet <string> hsExcludedTIDDueTagType,
                                                        PChangeGroup xPChangeGroup,
                                                        UnitsGroup xUnitsGroup,
                                                        SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) iVal = xTag.BadFlagFrozenValues.GetShortValue();
          else iVal = Convert.ToInt16(oVal);

          // A tag is added once at most, since each TID appears once in the loop over
          // dicTag.Values.
          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on IfNotGood, read as a short, with an integer match.
    /// </summary>
    public string GetFilteredTIDsForIfNotGood(ColumnFilter xColumnFilter,
                                              short iTagTypes,
                                              HashSet <string> hsExcludedTIDDueTagType,
                                              PChangeGroup xPChangeGroup,
                                              UnitsGroup xUnitsGroup,
                                              SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        short iVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) iVal = xTag.IfNotGood.GetShortValue();
          else iVal = Convert.ToInt16(oVal);

          if (xColumnFilter.ContainsInteger(iVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on OverrideTag by the upper-cased name of the referenced tag. An ID of 0 is tested
    /// as an empty string.
    /// </summary>
    public string GetFilteredTIDsForOverrideTag(ColumnFilter xColumnFilter,
                                                short iTagTypes,
                                                HashSet <string> hsExcludedTIDDueTagType,
                                                PChangeGroup xPChangeGroup,
                                                UnitsGroup xUnitsGroup,
                                                SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        int iVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) iVal = xTag.OverrideTag.GetIntValue();
          else iVal = Convert.ToInt32(oVal);
          // A nonzero ID is resolved through dicTag. Its TagName is upper-cased so it compares in
          // the same case as the free-text routines' values.
          if (iVal == 0) sVal = "";
          else sVal = this.dicTag[iVal.ToString()].TagName.GetStringValue().ToUpper();

          if (xColumnFilter.ContainsStringU(sVal))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }

    /// <summary>
    /// Filters on OverrideValue, a double, as DigitalFormat text through ContainsDouble.
    /// </summary>
    public string GetFilteredTIDsForOverrideValue(ColumnFilter xColumnFilter,
                                                  short iTagTypes,
                                                  HashSet <string> hsExcludedTIDDueTagType,
                                                  PChangeGroup xPChangeGroup,
                                                  UnitsGroup xUnitsGroup,
                                                  SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        double dVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          // Tags with no pending change are matched on their stored override number; the rest use
          // the converted pending one.
          if (oVal == DBNull.Value) dVal = xTag.OverrideValue.GetDoubleValue();
          else dVal = Convert.ToDouble(oVal);

          if (xColumnFilter.ContainsDouble(dVal.ToString(StringUtils.DigitalFormat)))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;
    }

    /// <summary>
    /// Filters on OverrideValueString as upper-cased text, kept apart from the numeric
    /// OverrideValue routine.
    /// </summary>
    public string GetFilteredTIDsForOverrideValueString(ColumnFilter xColumnFilter,
                                                        short iTagTypes,
                                                        HashSet <string> hsExcludedTIDDueTagType,
                                                        PChangeGroup xPChangeGroup,
                                                        UnitsGroup xUnitsGroup,
                                                        SectionsGroup xSectionsGroup)
    {
      string sErr = "";
      try
      {
        xColumnFilter.HsFilteredID.Clear(); hsExcludedTIDDueTagType.Clear();
        if ((xColumnFilter.HasFilter == false) && (iTagTypes == 127)) goto EXIT;

        string sTID;
        object oVal;
        string sVal;
        foreach (Tag xTag in this.dicTag.Values)
        {
          sTID = xTag.TID.ToString();
          if ((iTagTypes & xTag.TagType2) == 0)
          {
            hsExcludedTIDDueTagType.Add(sTID);
            continue;
          }

          oVal = xPChangeGroup.GetValByKey("TAGS_" + xColumnFilter.FieldNameU + "_" + sTID);
          if (oVal == DBNull.Value) sVal = xTag.OverrideValueString.GetStringValue();
          else sVal = oVal.ToString();

          // Upper-casing makes "abc" and "ABC" the same value to ContainsStringU, so a filter
          // entry must be in upper case to match.
          if (xColumnFilter.ContainsStringU(sVal.ToUpper()))
            xColumnFilter.HsFilteredID.Add(sTID);
        }
      }
      catch (Exception ex)
      {
        sErr = ex.Message + "\r\n" + ex.StackTrace;
      }

    EXIT:;
      if (sErr != "") sErr = sErr + "\r\n" + "Routine = " + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
      return sErr;

    }


  }
}
