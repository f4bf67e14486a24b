/*
 * Copies selected tag properties from delimited text rows onto Tag objects the group already
 * holds. The single method walks the rows after the first and splits each into fields. It finds
 * the target Tag through the TID column in the shared dicTag dictionary. Then, for every requested
 * field name, it reads that field's value column and, for most fields, a companion user-entered
 * flag column, both located through the caller's column-index map. Lookup, index and parse
 * failures become a returned text instead of an exception, so callers must inspect the result;
 * nothing here creates or removes tags.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

#endregion

namespace WelraRel
{
    public partial class TagGroup : GroupWithOrder, IProjectDataRecordGroup, IDisposable
    {
        //access Tag record by tag id (dicTag is declared in TagGroup.cs)
        /// <summary>
        /// Applies the fields named in lstFieldName from each data row of arrLine to the matching
        /// Tag in dicTag, and returns "" on success or an error text with the routine name
        /// appended. Rows are processed in order and changes are not rolled back, so tags updated
        /// by rows before a failing row keep their new values.
        /// </summary>
        public string SetTagPropExec(List<string> lstFieldName, string[] arrLine, Dictionary<string, int> dicFieldNameUColumnIndex)
        {
            // Stays empty unless a branch below records an error, and the ReturnPoint check keys
            // off that, so any new error path must store non-empty text here or its failure will
            // look like success.
            string problemLine = "";
            // The try wraps the whole loop, so an exception ends processing at that point and is
            // reported as text rather than propagating. Causes include a missing column key, a
            // short row, a bad number, or a null arrLine, row or lstFieldName.
            try
            {
                // Starting at 1 means element 0 of arrLine is never treated as a data row; with a
                // length of 0 or 1 the loop body never runs and the method returns the empty
                // result.
                int lineIndex = 1;
                // lineIndex is declared outside the for statement but is only read inside the
                // loop; no error text includes it.
                for (; lineIndex < arrLine.Length; lineIndex++)
                {
                    // NUL characters are removed from the whole row before splitting, so a stray
                    // \0 does not reach string values or break numeric parsing. Fields are split
                    // on the characters in AOLConstants.CharArraySemicolon. A row with fewer
                    // fields than some requested index makes a later array access throw
                    // IndexOutOfRangeException, which the catch reports.
                    string[] arrLineField = arrLine[lineIndex].Replace("\0", "").Split(AOLConstants.CharArraySemicolon);

                    // The ID position comes from the caller's map; if the map has no "TID" key,
                    // KeyNotFoundException is thrown on the first data row and reported through
                    // the catch.
                    string strTagID = arrLineField[dicFieldNameUColumnIndex["TID"]];
                    // int.Parse here uses the current culture and throws FormatException for an
                    // empty or non-numeric ID, so such a row ends the run before dicTag is
                    // consulted; the parsed number is not what the lookup below uses.
                    int tagId = int.Parse(strTagID);
                    Tag theTag;
                    // Lookup uses the raw ID text, not the parsed integer. For example, " 7" and
                    // "007" both pass int.Parse as 7, but each only matches if dicTag holds
                    // exactly that text as a key, so padding and leading zeros must agree with the
                    // stored keys.
                    if (dicTag.ContainsKey(strTagID))
                        theTag = dicTag[strTagID];
                    else
                    {
                        // An unknown ID stops the whole call instead of skipping the row; the
                        // message quotes the ID text but not which row it came from.
                        problemLine = "Tag ID(" + strTagID + ") not recognized.";
                        // The goto bypasses the catch and goes straight to the routine-name
                        // suffix, so this message carries no stack trace.
                        goto ReturnPoint;
                    }
                    // The same list applies to every row, and each case reads only its own
                    // columns, so list order only decides which fields are already written when a
                    // later one fails; a name listed twice is simply applied twice with the same
                    // values.
                    foreach (string strFieldName in lstFieldName)
                    {

                        // Matching is case-sensitive, so "description" falls to default. Each case
                        // uses an upper-case column key, normally the field name upper-cased, plus
                        // the same key with USERENTERED appended for the flag. Adding a field
                        // needs a case here and both keys in dicFieldNameUColumnIndex, or the
                        // lookup throws KeyNotFoundException.
                        switch (strFieldName)
                        {
                            case "Description":
                                // The value is assigned before the flag column is read, so if the
                                // flag key or column is missing, the tag already holds the new
                                // value when the exception is thrown; the same order holds in
                                // every paired case below.
                                theTag.Description.TheValue = arrLineField[dicFieldNameUColumnIndex["DESCRIPTION"]];
                                // Flags treat only the exact text "0" as false; "1", "", " 0",
                                // "false" and anything else set IsUserEntered to true. Every flag
                                // column in this switch follows that rule.
                                theTag.Description.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["DESCRIPTIONUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Caption":
                                // Caption is a plain property with no user-entered flag, so this
                                // case needs no CAPTIONUSERENTERED column.
                                theTag.Caption = arrLineField[dicFieldNameUColumnIndex["CAPTION"]];
                                break;
                            case "DcsImsUnits":
                                // String values are stored as split, with only NUL removed; an
                                // empty field stores an empty string, and surrounding spaces are
                                // kept.
                                theTag.DcsImsUnits.TheValue = arrLineField[dicFieldNameUColumnIndex["DCSIMSUNITS"]];
                                theTag.DcsImsUnits.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["DCSIMSUNITSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TagType":
                                // short.Parse with InvariantCulture accepts a sign and surrounding
                                // whitespace but no decimal point; for example "40000" exceeds the
                                // short range and throws OverflowException, which the catch
                                // reports.
                                theTag.TagType.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["TAGTYPE"]], CultureInfo.InvariantCulture);
                                theTag.TagType.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TAGTYPEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UnitType":
                                // The field name "UnitType" writes the UnitType_Renamed member
                                // while the column keys stay "UNITTYPE" and "UNITTYPEUSERENTERED".
                                theTag.UnitType_Renamed.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["UNITTYPE"]], CultureInfo.InvariantCulture);
                                theTag.UnitType_Renamed.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["UNITTYPEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "PhysicalTypeDisplayName":
                                // Like Caption, this plain string property has no flag column.
                                theTag.PhysicalTypeDisplayName = arrLineField[dicFieldNameUColumnIndex["PHYSICALTYPEDISPLAYNAME"]];
                                break;
                            case "SourceUnits":
                                // int.Parse with its default integer style rejects "3.0" and
                                // "1,000", so integer columns must hold plain whole numbers within
                                // the int range.
                                theTag.SourceUnits.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["SOURCEUNITS"]], CultureInfo.InvariantCulture);
                                theTag.SourceUnits.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SOURCEUNITSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "DisplayUnits":
                                // DisplayUnits is set directly with no flag, unlike SourceUnits
                                // above, which carries one.
                                theTag.DisplayUnits = int.Parse(arrLineField[dicFieldNameUColumnIndex["DISPLAYUNITS"]], CultureInfo.InvariantCulture);
                                break;
                            case "Formula":
                                // Formula text is stored verbatim; nothing here checks or
                                // evaluates it.
                                theTag.Formula.TheValue = arrLineField[dicFieldNameUColumnIndex["FORMULA"]];
                                theTag.Formula.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["FORMULAUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OutPutToIMD":
                                // Parsed as a full int rather than a flag, so any whole number is
                                // stored, not just 0 or 1.
                                theTag.OutPutToIMD.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["OUTPUTTOIMD"]], CultureInfo.InvariantCulture);
                                theTag.OutPutToIMD.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OUTPUTTOIMDUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ValueDataType":
                                theTag.ValueDataType.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["VALUEDATATYPE"]], CultureInfo.InvariantCulture);
                                theTag.ValueDataType.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["VALUEDATATYPEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "WeightGood":
                                // float.Parse with InvariantCulture takes '.' as the decimal point
                                // and, by default, also accepts thousands separators, so "1,5" is
                                // read as 15 rather than 1.5; a value beyond float range throws
                                // OverflowException.
                                theTag.WeightGood.TheValue = float.Parse(arrLineField[dicFieldNameUColumnIndex["WEIGHTGOOD"]], CultureInfo.InvariantCulture);
                                theTag.WeightGood.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["WEIGHTGOODUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "WeightBad":
                                theTag.WeightBad.TheValue = float.Parse(arrLineField[dicFieldNameUColumnIndex["WEIGHTBAD"]], CultureInfo.InvariantCulture);
                                theTag.WeightBad.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["WEIGHTBADUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "LowLimit":
                                // double.Parse with InvariantCulture also accepts exponent forms
                                // such as "1e3" and the invariant "NaN" and "Infinity" symbols,
                                // which are stored as given.
                                theTag.LowLimit.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["LOWLIMIT"]], CultureInfo.InvariantCulture);
                                theTag.LowLimit.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["LOWLIMITUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "LowLimitClampFlag":
                                // The clamp flag is stored as a short number, not through the "0"
                                // rule, so "2" stays 2 and "" throws FormatException.
                                theTag.LowLimitClampFlag.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["LOWLIMITCLAMPFLAG"]], CultureInfo.InvariantCulture);
                                theTag.LowLimitClampFlag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["LOWLIMITCLAMPFLAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UpperLimit":
                                // The low and upper limits are parsed independently and nothing
                                // here compares them, so whatever pair the row holds is stored as
                                // given.
                                theTag.UpperLimit.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["UPPERLIMIT"]], CultureInfo.InvariantCulture);
                                theTag.UpperLimit.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["UPPERLIMITUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UpperLimitClampFlag":
                                theTag.UpperLimitClampFlag.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["UPPERLIMITCLAMPFLAG"]], CultureInfo.InvariantCulture);
                                theTag.UpperLimitClampFlag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["UPPERLIMITCLAMPFLAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OptLowLimit":
                                // These limits, like the ones above, are each taken from their own
                                // column with their own flag; a field not listed in lstFieldName
                                // is left unchanged on the tag.
                                theTag.OptLowLimit.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["OPTLOWLIMIT"]], CultureInfo.InvariantCulture);
                                theTag.OptLowLimit.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OPTLOWLIMITUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OptUpperLimit":
                                theTag.OptUpperLimit.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["OPTUPPERLIMIT"]], CultureInfo.InvariantCulture);
                                theTag.OptUpperLimit.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OPTUPPERLIMITUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "CIMIODevice":
                                // The four CIMIO cases each copy text and a flag from separate
                                // column pairs; an empty column stores an empty string rather than
                                // leaving the old value.
                                theTag.CIMIODevice.TheValue = arrLineField[dicFieldNameUColumnIndex["CIMIODEVICE"]];
                                theTag.CIMIODevice.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["CIMIODEVICEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "CIMIOSource":
                                theTag.CIMIOSource.TheValue = arrLineField[dicFieldNameUColumnIndex["CIMIOSOURCE"]];
                                theTag.CIMIOSource.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["CIMIOSOURCEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "CIMIOUnit":
                                theTag.CIMIOUnit.TheValue = arrLineField[dicFieldNameUColumnIndex["CIMIOUNIT"]];
                                theTag.CIMIOUnit.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["CIMIOUNITUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "CIMIOFormat":
                                theTag.CIMIOFormat.TheValue = arrLineField[dicFieldNameUColumnIndex["CIMIOFORMAT"]];
                                theTag.CIMIOFormat.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["CIMIOFORMATUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Validated":
                                // Validated is parsed as a short, whereas ADSAValidated below is
                                // parsed as an int, so the same text can overflow one and not the
                                // other.
                                theTag.Validated.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["VALIDATED"]], CultureInfo.InvariantCulture);
                                theTag.Validated.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["VALIDATEDUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ADSAValidated":
                                theTag.ADSAValidated.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["ADSAVALIDATED"]], CultureInfo.InvariantCulture);
                                theTag.ADSAValidated.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["ADSAVALIDATEDUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ValidationOption":
                                theTag.ValidationOption.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["VALIDATIONOPTION"]], CultureInfo.InvariantCulture);
                                theTag.ValidationOption.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["VALIDATIONOPTIONUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UserAttribute":
                                // Free text is copied without trimming.
                                theTag.UserAttribute.TheValue = arrLineField[dicFieldNameUColumnIndex["USERATTRIBUTE"]];
                                theTag.UserAttribute.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["USERATTRIBUTEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "SSOutputTag":
                                // Integer columns here and below hold whatever whole number the
                                // row gives; nothing checks that it refers to an existing tag or
                                // section.
                                theTag.SSOutputTag.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["SSOUTPUTTAG"]], CultureInfo.InvariantCulture);
                                theTag.SSOutputTag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SSOUTPUTTAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Section":
                                theTag.Section.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["SECTION"]], CultureInfo.InvariantCulture);
                                theTag.Section.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SECTIONUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "AverageTag":
                                theTag.AverageTag.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["AVERAGETAG"]], CultureInfo.InvariantCulture);
                                theTag.AverageTag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["AVERAGETAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "SSTimeSpan":
                                // Same integer parsing rule as above; a negative value such as
                                // "-5" is accepted and stored.
                                theTag.SSTimeSpan.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["SSTIMESPAN"]], CultureInfo.InvariantCulture);
                                theTag.SSTimeSpan.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SSTIMESPANUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ManualInputValue":
                                // The numeric value and its string counterpart below are read from
                                // different columns with separate flags, so listing only one of
                                // them leaves the other untouched.
                                theTag.ManualInputValue.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["MANUALINPUTVALUE"]], CultureInfo.InvariantCulture);
                                theTag.ManualInputValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["MANUALINPUTVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ManualInputValueString":
                                theTag.ManualInputValueString.TheValue = arrLineField[dicFieldNameUColumnIndex["MANUALINPUTVALUESTRING"]];
                                theTag.ManualInputValueString.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["MANUALINPUTVALUESTRINGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "AveragePeriod":
                                theTag.AveragePeriod.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["AVERAGEPERIOD"]], CultureInfo.InvariantCulture);
                                theTag.AveragePeriod.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["AVERAGEPERIODUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "SSType":
                                // The two short settings below are parsed separately; a failure in
                                // the second leaves the first already written.
                                theTag.SSType.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["SSTYPE"]], CultureInfo.InvariantCulture);
                                theTag.SSType.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SSTYPEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "SSMethod":
                                theTag.SSMethod.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["SSMETHOD"]], CultureInfo.InvariantCulture);
                                theTag.SSMethod.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SSMETHODUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "LightFilter":
                                // Filter values use invariant double parsing, so a comma decimal
                                // like "0,5" becomes 5.
                                theTag.LightFilter.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["LIGHTFILTER"]], CultureInfo.InvariantCulture);
                                theTag.LightFilter.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["LIGHTFILTERUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "HeavyFilter":
                                theTag.HeavyFilter.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["HEAVYFILTER"]], CultureInfo.InvariantCulture);
                                theTag.HeavyFilter.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["HEAVYFILTERUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "BadFlagFrozenValues":
                                // Short-valued options are stored as numbers; their meaning is not
                                // interpreted here.
                                theTag.BadFlagFrozenValues.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["BADFLAGFROZENVALUES"]], CultureInfo.InvariantCulture);
                                theTag.BadFlagFrozenValues.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["BADFLAGFROZENVALUESUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "IfNotGood":
                                theTag.IfNotGood.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["IFNOTGOOD"]], CultureInfo.InvariantCulture);
                                theTag.IfNotGood.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["IFNOTGOODUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OverrideTag":
                                // OverrideTag is an int column, while OverrideValue and
                                // OverrideValueString below are a double and a string, each with
                                // its own flag.
                                theTag.OverrideTag.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["OVERRIDETAG"]], CultureInfo.InvariantCulture);
                                theTag.OverrideTag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OVERRIDETAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OverrideValue":
                                theTag.OverrideValue.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["OVERRIDEVALUE"]], CultureInfo.InvariantCulture);
                                theTag.OverrideValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OVERRIDEVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OverrideValueString":
                                theTag.OverrideValueString.TheValue = arrLineField[dicFieldNameUColumnIndex["OVERRIDEVALUESTRING"]];
                                theTag.OverrideValueString.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OVERRIDEVALUESTRINGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "InitTag":
                                // Same int rule as the other integer columns; an empty field
                                // throws FormatException.
                                theTag.InitTag.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["INITTAG"]], CultureInfo.InvariantCulture);
                                theTag.InitTag.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["INITTAGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ParameterName":
                                // Parameter name and units are copied as text, with no trimming or
                                // validation.
                                theTag.ParameterName.TheValue = arrLineField[dicFieldNameUColumnIndex["PARAMETERNAME"]];
                                theTag.ParameterName.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["PARAMETERNAMEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ParamUnits":
                                theTag.ParamUnits.TheValue = arrLineField[dicFieldNameUColumnIndex["PARAMUNITS"]];
                                theTag.ParamUnits.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["PARAMUNITSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UseBasicTableUnits":
                                // Boolean values use the same "0" rule as the flags, so an empty
                                // column turns the setting on rather than off.
                                theTag.UseBasicTableUnits.TheValue = arrLineField[dicFieldNameUColumnIndex["USEBASICTABLEUNITS"]] == "0" ? false : true;
                                theTag.UseBasicTableUnits.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["USEBASICTABLEUNITSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ParamDefaultValue":
                                // The numeric default is parsed here, while the character default
                                // at ParamDefaultCharValue is copied as text from its own column.
                                theTag.ParamDefaultValue.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["PARAMDEFAULTVALUE"]], CultureInfo.InvariantCulture);
                                theTag.ParamDefaultValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["PARAMDEFAULTVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "InputBeforeCase1":
                                // The case boolean fields below all use the "0" rule for both the
                                // value and its flag.
                                theTag.InputBeforeCase1.TheValue = arrLineField[dicFieldNameUColumnIndex["INPUTBEFORECASE1"]] == "0" ? false : true;
                                theTag.InputBeforeCase1.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["INPUTBEFORECASE1USERENTERED"]] == "0" ? false : true;
                                break;
                            case "InputBeforeCase2":
                                theTag.InputBeforeCase2.TheValue = arrLineField[dicFieldNameUColumnIndex["INPUTBEFORECASE2"]] == "0" ? false : true;
                                theTag.InputBeforeCase2.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["INPUTBEFORECASE2USERENTERED"]] == "0" ? false : true;
                                break;
                            case "OutputAfterCase1":
                                theTag.OutputAfterCase1.TheValue = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERCASE1"]] == "0" ? false : true;
                                theTag.OutputAfterCase1.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERCASE1USERENTERED"]] == "0" ? false : true;
                                break;
                            case "OutputAfterCase2":
                                theTag.OutputAfterCase2.TheValue = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERCASE2"]] == "0" ? false : true;
                                theTag.OutputAfterCase2.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERCASE2USERENTERED"]] == "0" ? false : true;
                                break;
                            case "OutputAfterFullCase":
                                theTag.OutputAfterFullCase.TheValue = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERFULLCASE"]] == "0" ? false : true;
                                theTag.OutputAfterFullCase.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["OUTPUTAFTERFULLCASEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ParamDataType":
                                // Another short column; text such as "1.0" throws FormatException.
                                theTag.ParamDataType.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["PARAMDATATYPE"]], CultureInfo.InvariantCulture);
                                theTag.ParamDataType.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["PARAMDATATYPEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OnBadInput":
                                theTag.OnBadInput.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["ONBADINPUT"]], CultureInfo.InvariantCulture);
                                theTag.OnBadInput.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["ONBADINPUTUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "OnNoLastGoodValue":
                                theTag.OnNoLastGoodValue.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["ONNOLASTGOODVALUE"]], CultureInfo.InvariantCulture);
                                theTag.OnNoLastGoodValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["ONNOLASTGOODVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TestValue":
                                // TestValue, TestValueString and TestValueStatus are three
                                // independent columns, each with its own flag, so each must be
                                // listed separately.
                                theTag.TestValue.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["TESTVALUE"]], CultureInfo.InvariantCulture);
                                theTag.TestValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TESTVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TestValueString":
                                theTag.TestValueString.TheValue = arrLineField[dicFieldNameUColumnIndex["TESTVALUESTRING"]];
                                theTag.TestValueString.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TESTVALUESTRINGUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TestValueStatus":
                                theTag.TestValueStatus.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["TESTVALUESTATUS"]], CultureInfo.InvariantCulture);
                                theTag.TestValueStatus.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TESTVALUESTATUSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Scale":
                                // Scale is parsed as a short, while the plot scales below are
                                // doubles.
                                theTag.Scale.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["SCALE"]], CultureInfo.InvariantCulture);
                                theTag.Scale.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["SCALEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UpperPlotScale":
                                // Upper and lower plot scales are parsed independently; no
                                // ordering between them is enforced here.
                                theTag.UpperPlotScale.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["UPPERPLOTSCALE"]], CultureInfo.InvariantCulture);
                                theTag.UpperPlotScale.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["UPPERPLOTSCALEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "LowerPlotScale":
                                theTag.LowerPlotScale.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["LOWERPLOTSCALE"]], CultureInfo.InvariantCulture);
                                theTag.LowerPlotScale.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["LOWERPLOTSCALEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "DataSource":
                                // Data source text is stored as split, with no trimming or
                                // checking.
                                theTag.DataSource.TheValue = arrLineField[dicFieldNameUColumnIndex["DATASOURCE"]];
                                theTag.DataSource.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["DATASOURCEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "UseDSForOnline":
                                // Boolean, so any text other than "0" enables it.
                                theTag.UseDSForOnline.TheValue = arrLineField[dicFieldNameUColumnIndex["USEDSFORONLINE"]] == "0" ? false : true;
                                theTag.UseDSForOnline.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["USEDSFORONLINEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "MeasDelay":
                                // Whole numbers only; a value like "2.5" throws and stops the run.
                                theTag.MeasDelay.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["MEASDELAY"]], CultureInfo.InvariantCulture);
                                theTag.MeasDelay.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["MEASDELAYUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "ParamDefaultCharValue":
                                // Copied as text, so unlike ParamDefaultValue a non-numeric entry
                                // is accepted.
                                theTag.ParamDefaultCharValue.TheValue = arrLineField[dicFieldNameUColumnIndex["PARAMDEFAULTCHARVALUE"]];
                                theTag.ParamDefaultCharValue.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["PARAMDEFAULTCHARVALUEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TagFlags":
                                // TagFlags is parsed as a signed int, so a value above
                                // int.MaxValue such as "4294967295" throws OverflowException
                                // instead of wrapping.
                                theTag.TagFlags.TheValue = int.Parse(arrLineField[dicFieldNameUColumnIndex["TAGFLAGS"]], CultureInfo.InvariantCulture);
                                theTag.TagFlags.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TAGFLAGSUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "DCSReadIgnore":
                                // Parsed as a short number, not through the "0" rule.
                                theTag.DCSReadIgnore.TheValue = short.Parse(arrLineField[dicFieldNameUColumnIndex["DCSREADIGNORE"]], CultureInfo.InvariantCulture);
                                theTag.DCSReadIgnore.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["DCSREADIGNOREUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TrendOn":
                                // TrendOn uses the "0" rule, while the two tolerances below are
                                // doubles with flags.
                                theTag.TrendOn.TheValue = arrLineField[dicFieldNameUColumnIndex["TRENDON"]] == "0" ? false : true;
                                theTag.TrendOn.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TRENDONUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Tolerance":
                                theTag.Tolerance.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["TOLERANCE"]], CultureInfo.InvariantCulture);
                                theTag.Tolerance.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TOLERANCEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "TrendTolerance":
                                theTag.TrendTolerance.TheValue = double.Parse(arrLineField[dicFieldNameUColumnIndex["TRENDTOLERANCE"]], CultureInfo.InvariantCulture);
                                theTag.TrendTolerance.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["TRENDTOLERANCEUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "IncludeForDCRun":
                                // Boolean, so an empty column includes the tag.
                                theTag.IncludeForDCRun.TheValue = arrLineField[dicFieldNameUColumnIndex["INCLUDEFORDCRUN"]] == "0" ? false : true;
                                theTag.IncludeForDCRun.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["INCLUDEFORDCRUNUSERENTERED"]] == "0" ? false : true;
                                break;
                            case "Miscellaneous":
                                // Free text copied without change.
                                theTag.Miscellaneous.TheValue = arrLineField[dicFieldNameUColumnIndex["MISCELLANEOUS"]];
                                theTag.Miscellaneous.IsUserEntered = arrLineField[dicFieldNameUColumnIndex["MISCELLANEOUSUSERENTERED"]] == "0" ? false : true;
                                break;
                            // An unrecognised name stops the run the first time it is met, which,
                            // since the list is shared, is on the first data row; fields listed
                            // before it have already been written to that tag.
                            default:
                                problemLine = "Unexpected field name (" + strFieldName + ") for Tags table.";
                                goto ReturnPoint;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace are joined by CRLF; the failing row index and tag ID
                // are not included.
                problemLine = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Reached both by leaving the try/catch and by the goto statements; the suffix is
            // added only when error text exists, so success still returns an empty string.
            ReturnPoint:
            if (problemLine != "")
                problemLine += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name
                    + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            // Callers tell success from failure only by whether this text is empty.
            return problemLine;
        }
    }
}
