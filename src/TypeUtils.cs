/*
 * Converts between the program's enumerations, codes and strings: tag-list selections to tag-type
 * bitmasks, model file extensions to model types, model types to variable types or process names,
 * data type codes to schema or C# type names, status text to spec types, and field data types to
 * column filter types. Every method catches exceptions into a message ending in a "Routine="
 * suffix naming the class and method. GetTagTypes, GetModelType and AOLDataTypeToCSharpDataType
 * throw that message. The others return it, empty meaning success, and hand back results through
 * out or ref parameters. ProcessDefaultForFieldsWithFixList rewrites delimited table text using
 * table metadata from AOLSystemHelper.dicAOLTableInfo.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Every member shown is static and the class keeps no state, so calls need no instance and can
    /// come in any order.
    /// </summary>
    public class TypeUtils
    {
        /// <summary>
        /// Internal convertion for TagTypes
        /// </summary>
        /// <param name="iTagListID"></param>
        /// <returns></returns>
        public static Int16 GetTagTypes(TagListEnum iTagListID)
        {
            // Builds a tag-type bitmask for a TagListEnum value. The message stays empty unless
            // the catch block fills it, and the check after the try turns a non-empty message into
            // a thrown exception instead of a returned one.
            string sErrMsg = "";
            // Starts at 0, so any TagListEnum value without a case below returns 0, an empty mask.
            Int16 iTagTypes = 0;

            try
            {
                switch (iTagListID)
                {
                    // Masks are sums of the bits 1, 2, 4, 8, 16, 32 and 64, and 127 has all seven
                    // set. Foreign_ModelWatchDog, Foreign_LocalGUI and Init all map to the single
                    // bit 8.
                    case TagListEnum.Foreign_ModelWatchDog:
                        iTagTypes = 8;
                        break;
                    case TagListEnum.Foreign_SSD:
                        iTagTypes = 32;
                        break;
                    case TagListEnum.Foreign_Average:
                        iTagTypes = 16;
                        break;
                    // Starting from 127, XOR clears a bit that is already set: 127 ^ 64 = 63,
                    // which is every bit except 64.
                    case TagListEnum.Foreign_Init:
                        iTagTypes = 127;
                        iTagTypes = (Int16)(iTagTypes ^ 64);
                        break;
                    case TagListEnum.Foreign_Sig:
                        iTagTypes = 64;
                        break;
                    case TagListEnum.Foreign_VarLink:
                        iTagTypes = 127;
                        break;
                    case TagListEnum.Foreign_LocalGUI:
                        iTagTypes = 8;
                        break;
                    // All and CimIO share the full mask 127, the same value Foreign_VarLink gets.
                    case TagListEnum.All:
                    case TagListEnum.CimIO:
                        iTagTypes = 127;
                        break;
                    case TagListEnum.Formula:
                        iTagTypes = 4;
                        break;
                    case TagListEnum.Valid:
                        iTagTypes = 127;
                        iTagTypes = (Int16)(iTagTypes ^ 64);
                        break;
                    // The three XORs clear bits 16, 32 and 64 from 127: 127 ^ 16 = 111, 111 ^ 32 =
                    // 79 and 79 ^ 64 = 15, leaving bits 1, 2, 4 and 8.
                    case TagListEnum.SSD:
                        iTagTypes = 127;
                        iTagTypes = (Int16)(iTagTypes ^ 16);
                        iTagTypes = (Int16)(iTagTypes ^ 32);
                        iTagTypes = (Int16)(iTagTypes ^ 64);
                        break;
                    case TagListEnum.Init:
                        iTagTypes = 8;
                        break;
                    // Here the start value is 0, so each XOR sets a bit instead of clearing it: 0
                    // ^ 1 = 1, then 1 ^ 4 = 5, then 5 ^ 8 = 13.
                    case TagListEnum.Average:
                        iTagTypes = (Int16)(iTagTypes ^ 1);
                        iTagTypes = (Int16)(iTagTypes ^ 4);
                        iTagTypes = (Int16)(iTagTypes ^ 8);
                        break;
                    case TagListEnum.Manual:
                        iTagTypes = 2;
                        break;
                    // Setting bits 1 through 32 from 0 gives 1 + 2 + 4 + 8 + 16 + 32 = 63. Valid
                    // and Foreign_Init reach the same value by clearing bit 64 from 127.
                    case TagListEnum.AllInSimulator:
                        iTagTypes = (Int16)(iTagTypes ^ 1);
                        iTagTypes = (Int16)(iTagTypes ^ 2);
                        iTagTypes = (Int16)(iTagTypes ^ 4);
                        iTagTypes = (Int16)(iTagTypes ^ 8);
                        iTagTypes = (Int16)(iTagTypes ^ 16);
                        iTagTypes = (Int16)(iTagTypes ^ 32);
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                // MethodInfo.GetCurrentMethod() reports this method, so the suffix gives the
                // declaring class name followed by the method's signature text. Every method in
                // the class appends the same suffix.
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new System.Exception(sErrMsg);
            }

            return iTagTypes;
        }

        /// <summary>
        /// Get variable type by model type and the run type
        /// </summary>
        /// <param name="iModelTypeInEnum"></param>
        /// <param name="iSolType"></param>
        /// <param name="iVarType"></param>
        /// <returns></returns>
        public static string GetVariableTypeByModelTypeAPRunType(ModelTypeEnum iModelTypeInEnum,
            Int16 iSolType,
            out VariableTypeEnum iVarType)
        {
            string sErrMsg = "";
            // The out value starts as AspenPlusSM and keeps it when the model type is unknown, so
            // callers must check the returned message before they use iVarType.
            iVarType = VariableTypeEnum.AspenPlusSM;

            try
            {
                // This family of three model types is split by iSolType. Exactly 1 selects
                // AspenPlusSM, and every other value, including 0 and negatives, selects
                // AspenPlusEO.
                if (iModelTypeInEnum == ModelTypeEnum.APWZ ||
                    iModelTypeInEnum == ModelTypeEnum.APW ||
                    iModelTypeInEnum == ModelTypeEnum.BKP)
                {
                    if (iSolType == 1)
                    {
                        iVarType = VariableTypeEnum.AspenPlusSM;
                    }
                    else
                    {
                        iVarType = VariableTypeEnum.AspenPlusEO;
                    }
                }
                else if (iModelTypeInEnum == ModelTypeEnum.ACMF)
                {
                    iVarType = VariableTypeEnum.ACM;
                }
                else if (iModelTypeInEnum == ModelTypeEnum.HSC ||
                         iModelTypeInEnum == ModelTypeEnum.HSCZ)
                {
                    // HSC and HSCZ both map to HYSYSSM, and iSolType is not consulted for them.
                    iVarType = VariableTypeEnum.HYSYSSM;
                }
                else if (iModelTypeInEnum == ModelTypeEnum.AUF)
                {
                    iVarType = VariableTypeEnum.AU;
                }
                else if (iModelTypeInEnum == ModelTypeEnum.AMRF)
                {
                    iVarType = VariableTypeEnum.AMR;
                }
                else if (iModelTypeInEnum == ModelTypeEnum.EDR)
                {
                    iVarType = VariableTypeEnum.EDR;
                }
                else if (iModelTypeInEnum == ModelTypeEnum.DYNF)
                {
                    iVarType = VariableTypeEnum.AspenDynamics;
                }
                else
                {
                    // UNKNOWN and any other unlisted value land here. The message is formatted
                    // from a resource string with the enum name, and it is returned rather than
                    // thrown.
                    sErrMsg = string.Format(Resources.UnknownModelTypeEncountered, iModelTypeInEnum.ToString());
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Get model type from a given model name (with extension)
        /// </summary>
        /// <param name="sModelName"></param>
        /// <returns></returns>
        public static Int16 GetModelType(string sModelName)
        {
            string sErrMsg = "";
            string sModelExt;
            ModelTypeEnum iModelTypeInEnum = ModelTypeEnum.UNKNOWN;

            try
            {
                // Trimming first keeps surrounding spaces out of the extension. Path.GetExtension
                // returns the text from the last dot, dot included, or an empty string when there
                // is none. ToUpper makes the match below ignore case. A null name makes Trim
                // throw, and the catch turns that into a thrown exception.
                sModelExt = System.IO.Path.GetExtension(sModelName.Trim()).ToUpper();
                // A name without an extension skips the switch and returns UNKNOWN.
                if (!string.IsNullOrEmpty(sModelExt))
                {
                    // Example: " C:\m\Plant.apwz " is trimmed and yields ".APWZ". The dot is
                    // removed here, and "APWZ" then matches its case.
                    if (sModelExt.StartsWith(".", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sModelExt = sModelExt.Substring(1);
                    }

                    switch (sModelExt)
                    {
                        case "BKP":     /* Aspen Plus */
                            iModelTypeInEnum = ModelTypeEnum.BKP;
                            break;
                        case "APW":
                            iModelTypeInEnum = ModelTypeEnum.APW;
                            break;
                        case "APWZ":
                            iModelTypeInEnum = ModelTypeEnum.APWZ;
                            break;
                        case "ACMF":
                            iModelTypeInEnum = ModelTypeEnum.ACMF;
                            break;
                        case "AUF":     /* AspenUtility */
                            iModelTypeInEnum = ModelTypeEnum.AUF;
                            break;
                        case "HSC":     /* Aspen Hysys */
                            iModelTypeInEnum = ModelTypeEnum.HSC;
                            break;
                        case "HSCZ":    /* Aspen Hysys */
                            iModelTypeInEnum = ModelTypeEnum.HSCZ;
                            break;
                        case "AMRF":
                            iModelTypeInEnum = ModelTypeEnum.AMRF;
                            break;
                        case "EDR":     /* Aspen Edr */
                            iModelTypeInEnum = ModelTypeEnum.EDR;
                            break;
                        case "DYNF":    /* Aspen Dynamics */
                            iModelTypeInEnum = ModelTypeEnum.DYNF;
                            break;
                        // An extension that is not listed returns UNKNOWN rather than an error.
                        // This method throws only when an exception is caught.
                        default:        /* unknown */
                            iModelTypeInEnum = ModelTypeEnum.UNKNOWN;
                            break;
                    }
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                throw new System.Exception(sErrMsg);
            }

            // The enum is returned as its Int16 value, so callers get a number and must cast it
            // back to ModelTypeEnum themselves.
            return (Int16)iModelTypeInEnum;
        }

        /// <summary>
        /// Get the schema data type according to the AOL data type
        /// </summary>
        /// <param name="iAOLType"></param>
        /// <param name="sSchemaType"></param>
        /// <returns></returns>
        public static string SchemaTypeFromAOLType(Int16 iAOLType, out string sSchemaType)
        {
            string sErrMsg = "";
            // sSchemaType stays empty when the code is not one of 1 to 11, so an empty out value
            // goes with a non-empty returned message.
            sSchemaType = "";

            try
            {
                // Several codes share a result: 2, 3, 4, 5 and 8 all give "Text", and 7 and 11
                // both give "Long". Code 12 is not handled here and falls to the error branch.
                switch (iAOLType)
                {
                    case 1:
                        sSchemaType = "Integer";
                        break;
                    case 2:
                        sSchemaType = "Text";
                        break;
                    case 3:
                    case 4:
                    case 5:
                        sSchemaType = "Text";
                        break;
                    case 6:
                        sSchemaType = "LongChar";
                        break;
                    case 7:
                    case 11:
                        sSchemaType = "Long";
                        break;
                    case 8:
                        sSchemaType = "Text";
                        break;
                    case 9:
                        sSchemaType = "Bit";
                        break;
                    case 10:
                        sSchemaType = "DateTime";
                        break;
                    // The message names the code that was not recognized, and it is returned
                    // rather than thrown.
                    default:
                        sErrMsg = string.Format(Resources.UnknownAOLDataTypeEncountered, iAOLType.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Maps the same numeric data type codes to C# type names. Unlike SchemaTypeFromAOLType, it
        /// throws on a code it does not expect. The table and field names only matter for code 12
        /// and for the error text. Codes 2 and 8 differ here (float and double), although both give
        /// "Text" in the schema mapping.
        /// </summary>
        public static string AOLDataTypeToCSharpDataType(string sTableName,
                                                        string sFieldName,
                                                        Int16 iDataType)
        {
            string sErrMsg = "";
            string sCSharpDataTypeString = "";

            try
            {
                /* Report error if a data type is not expected in the table */
                switch (iDataType)
                {
                    case 1:
                        sCSharpDataTypeString = "short";
                        break;
                    case 2:
                        sCSharpDataTypeString = "float";
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        sCSharpDataTypeString = "string";
                        break;
                    case 8:
                        sCSharpDataTypeString = "double";
                        break;
                    case 7:
                    case 11:
                        sCSharpDataTypeString = "int";
                        break;
                    case 9:
                        sCSharpDataTypeString = "bool";
                        break;
                    case 10:
                        sCSharpDataTypeString = "DateTime";
                        break;
                    // Code 12 is accepted only for the Picture field of the ImageDisplay table,
                    // with both names matched regardless of case. For any other table or field it
                    // raises the same error as an unknown code.
                    case 12:
                        if (sTableName.Equals("ImageDisplay", StringComparison.InvariantCultureIgnoreCase) &&
                            sFieldName.Equals("Picture", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sCSharpDataTypeString = "System.Drawing.Image";
                        }
                        else
                        {
                            sErrMsg = string.Format(Resources.UnexpectedDataTypeEncounteredForTableAndField,
                                                    iDataType.ToString(),
                                                    sTableName,
                                                    sFieldName);
                        }
                        break;
                    default:
                        sErrMsg = string.Format(Resources.UnexpectedDataTypeEncounteredForTableAndField,
                                                iDataType.ToString(),
                                                sTableName,
                                                sFieldName);
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
                // Errors are thrown rather than returned, so a caller gets either a type name or
                // an exception, never an empty string on success.
                throw new System.Exception(sErrMsg);
            }

            return sCSharpDataTypeString;
        }

        /// <summary>
        /// Compares a status string with a fixed set of names, ignoring case under invariant rules,
        /// and returns a message for any other text.
        /// </summary>
        public static string VariableStatus2SpecType(string sStatus, out AOLSpecEnum iSpecType)
        {
            string sErrMsg = "";
            // All is the value left in iSpecType when the status is not recognized.
            iSpecType = AOLSpecEnum.All;

            try
            {
                // Null and empty both map to Blank, so a missing status is not an error.
                if (string.IsNullOrEmpty(sStatus))
                {
                    iSpecType = AOLSpecEnum.Blank;
                }
                else if (sStatus.Equals("Specified", StringComparison.InvariantCultureIgnoreCase))
                {
                    // "Specified" and "Fixed" both give Input, so the original text cannot be
                    // recovered from the result.
                    iSpecType = AOLSpecEnum.Input;
                }
                else if (sStatus.Equals("Fixed", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Input;
                }
                else if (sStatus.Equals("Calculated", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Output;
                }
                else if (sStatus.Equals("Missing", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Missing;
                }
                else if (sStatus.Equals("Default", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Default;
                }
                else if (sStatus.Equals("Idle", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Idle;
                }
                else if (sStatus.Equals("RunPending", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.RunPending;
                }
                else if (sStatus.Equals("NotApplicable", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.NotApplicable;
                }
                else if (sStatus.Equals("Active", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Active;
                }
                else if (sStatus.Equals("Not calculated", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.NotCalculated;
                }
                else if (sStatus.Equals("Results Not Available. EO disabled.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Each match compares the whole string, so "Results Not Available. EO
                    // disabled." and "Results Not Available" are distinct values. The order of
                    // these two checks does not change the result.
                    iSpecType = AOLSpecEnum.ResultsNotAvailableEODisabled;
                }
                else if (sStatus.Equals("Results Not Available", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.ResultsNotAvailable;
                }
                else if (sStatus.Equals("Inactive", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecType = AOLSpecEnum.Inactive;
                }
                else
                {
                    // Because no trimming is done, text with surrounding spaces or different inner
                    // spacing, such as "Not  calculated" with two spaces, ends up here.
                    sErrMsg = string.Format(Resources.UnexpectedSpecificationTypeIsEncountered, sStatus);
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// The switch compares names with case, so "streams" maps to Others. A null name also
        /// reaches the default branch, because a C# string switch sends null to default when no
        /// null case exists.
        /// </summary>
        public static string GetObjectTypeFromName(string sObjectType,
         ModelTypeEnum iModelType,
         out AOLObjectTypeEnum iObjectType)
        {
            string sErrMsg = "";
            iObjectType = AOLObjectTypeEnum.All;

            try
            {
                switch (sObjectType)
                {
                    case "Streams":
                        iObjectType = AOLObjectTypeEnum.Streams;
                        break;
                    case "UnitOps":
                    // "UnitOps" and "Blocks" are two names for the same object type.
                    case "Blocks":
                        iObjectType = AOLObjectTypeEnum.UnitOps;
                        break;
                    case "Sensors":
                        iObjectType = AOLObjectTypeEnum.Sensors;
                        break;
                    case "Logicals":
                        iObjectType = AOLObjectTypeEnum.Logicals;
                        break;
                    case "ColumnOps":
                        iObjectType = AOLObjectTypeEnum.ColumnOps;
                        break;
                    case "Hierarchy":
                        iObjectType = AOLObjectTypeEnum.Hierarchy;
                        break;
                    // Unmatched names are not an error, so the returned message is empty unless an
                    // exception is caught.
                    default:
                        iObjectType = AOLObjectTypeEnum.Others;
                        break;
                }
            }
            catch (Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// The tag-type text is converted to its number through the TAGTYPE constant list. The tag
        /// counts as DCS only when that number is 1.
        /// </summary>
        public static string IsDCSTag(string sTagType, out bool bDCSTag)
        {
            string sErrMsg = "";
            bDCSTag = false;

            try
            {
                // An exception from the conversion leaves bDCSTag false and is reported through
                // the returned message.
                short iTagType = AOLLists.S2I(AOLConstListEnum.TAGTYPE, sTagType);
                bDCSTag = (iTagType == 1);
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Uses the same conversion as IsDCSTag. Every tag type number of 4 or more qualifies, so
        /// tag type 5, which IsAverageTag accepts, passes this test too.
        /// </summary>
        public static string IsAvgSSDLocalorSignalTag(string sTagType, out bool bIsAvgSSDLocalorSignalTag)
        {
            string sErrMsg = "";
            bIsAvgSSDLocalorSignalTag = false;

            try
            {
                short iTagType = AOLLists.S2I(AOLConstListEnum.TAGTYPE, sTagType);
                bIsAvgSSDLocalorSignalTag = (iTagType >= 4);
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// True only when the converted tag type number is 3.
        /// </summary>
        public static string IsFormulaTag(string sTagType, out bool bIsFormulaTag)
        {
            string sErrMsg = "";
            bIsFormulaTag = false;

            try
            {
                short iTagType = AOLLists.S2I(AOLConstListEnum.TAGTYPE, sTagType);
                bIsFormulaTag = (iTagType == 3);
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// IsAverageTag is the series of tags with tag type "Avg" (Tag Parent) 
        /// </summary>
        /// <param name="sTagType"></param>
        /// <param name="bIsAverageTag"></param>
        /// <returns></returns>
        public static string IsAverageTag(string sTagType, out bool bIsAverageTag)
        {
            // True only when the converted tag type number is 5, so every such tag also satisfies
            // IsAvgSSDLocalorSignalTag.
            string sErrMsg = "";
            bIsAverageTag = false;

            try
            {
                short iTagType = AOLLists.S2I(AOLConstListEnum.TAGTYPE, sTagType);
                bIsAverageTag = (iTagType == 5);
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Process Default Value For Fields With Fix List. This is to handle -9999
        /// If the value is the default value, ignore it!
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="iLineIndexForFieldNameHeading"></param>
        /// <param name="sFilecontent"></param>
        public static string ProcessDefaultForFieldsWithFixList(string sTableName,
        string sDelimiter,
        int iLineIndexForFieldNameHeading,
        ref string sFilecontent)
        {
            // Works only on the TAGS and VARIABLES tables. In each column whose field has a fixed
            // list, a placeholder value is replaced with the field's default. Any other table name
            // returns an empty message and leaves sFilecontent untouched. Errors are returned
            // rather than thrown, and every early exit jumps to FinishUp.
            string sErrMsg = "";
            // A one-element array lets string.Split take the delimiter as a whole string, so
            // delimiters longer than one character work.
            string[] sArrayForSplit = { "" };
            string[] sLines;
            string[] sParts;
            string[] sFieldNamePartsU;
            string sAPart;
            AOLTableInfo xACL2TableInfoT;
            string sTableNameU;
            string sLine;
            string sLineReplaced;
            char cDelimiter;
            string sColumnValU;

            int iFixListCount;
            AOLConstListEnum iACLEID;
            bool[] bFixedListFields;
            HashSet<string> hsValuesToReplace = null;
            object oDefaultValue;

            try
            {
                // Upper-casing makes the table name check ignore case, and it also gives the key
                // used in dicAOLTableInfo.
                sTableNameU = sTableName.ToUpper();
                if (sTableNameU == "TAGS" ||
                    sTableNameU == "VARIABLES")
                {
                    // A table name that passes the check but has no metadata entry ends with an
                    // error before the content is examined.
                    if (!AOLSystemHelper.dicAOLTableInfo.ContainsKey(sTableNameU))
                    {
                        /* This should not happen. It is a bug */
                        sErrMsg = string.Format(Resources.UnknownTableNameEncountered, sTableName);
                        goto FinishUp;
                    }

                    if (string.IsNullOrEmpty(sFilecontent))
                    {
                        sErrMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                        goto FinishUp;
                    }

                    // The trimmed text is written back to the ref argument here. The caller
                    // therefore sees trimmed content even when the method later exits with no
                    // replacements or with an error.
                    sFilecontent = sFilecontent.Trim();
                    if (sFilecontent.Length == 0)
                    {
                        sErrMsg = string.Format(Resources.TheContentOfTheExportedTableIsBlank, sTableName);
                        goto FinishUp;
                    }

                    xACL2TableInfoT = AOLSystemHelper.dicAOLTableInfo[sTableNameU];

                    sArrayForSplit[0] = sDelimiter;
                    // The split drops empty lines, so iLineIndexForFieldNameHeading counts
                    // non-empty lines only, and the text joined at the end has no blank lines. An
                    // index past the last line throws, and the catch reports it.
                    sLines = sFilecontent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                    // StringSplitOptions.None keeps empty field names, so header positions line up
                    // with the data columns split below.
                    sFieldNamePartsU = sLines[iLineIndexForFieldNameHeading].Split(sArrayForSplit, StringSplitOptions.None);
                    iFixListCount = 0;

                    bFixedListFields = new bool[sFieldNamePartsU.Length];
                    for (int iPart = 0; iPart < sFieldNamePartsU.Length; iPart++)
                    {
                        sAPart = sFieldNamePartsU[iPart];
                        // Header names have their outer double quotes removed and are upper-cased
                        // to match the field keys of the table metadata.
                        sErrMsg = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sAPart);
                        if (sErrMsg.Length > 0)
                        {
                            goto FinishUp;
                        }

                        sFieldNamePartsU[iPart] = sAPart.ToUpper();

                        // An empty message from GetIDOfFixedList marks the field as having a fixed
                        // list. The list ID it returns is not used.
                        if (AOLLists.GetIDOfFixedList(sTableNameU, sFieldNamePartsU[iPart], out iACLEID) == "")
                        {
                            /* FixedList */
                            iFixListCount++;
                            bFixedListFields[iPart] = true;
                        }
                        else
                        {
                            bFixedListFields[iPart] = false;
                        }
                    }

                    // With no fixed-list column the method stops with an empty message, and the
                    // content has only been trimmed.
                    if (iFixListCount == 0)
                    {
                        goto FinishUp;
                    }

                    // Values are compared after ToUpper, so "null", "Null" and "NULL" all match.
                    // The empty string makes a blank cell count as a placeholder too.
                    hsValuesToReplace = new HashSet<string>();
                    hsValuesToReplace.Add("-9999");
                    hsValuesToReplace.Add("9999");
                    hsValuesToReplace.Add("NULL");
                    hsValuesToReplace.Add("NUL");
                    hsValuesToReplace.Add("");

                    // Only the first character of the delimiter is used for masking quoted text.
                    // Splitting and joining use the full delimiter string.
                    cDelimiter = sDelimiter.ToCharArray()[0];
                    for (int iLine = iLineIndexForFieldNameHeading + 1; iLine < sLines.Length; iLine++)
                    {
                        sLine = sLines[iLine];
                        // Delimiters inside double-quoted values are first replaced with
                        // AOLConstants.SemicolonReplacementEx, so the split below does not break a
                        // quoted value into several columns.
                        sErrMsg = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, cDelimiter, AOLConstants.SemicolonReplacementEx, out sLineReplaced);
                        if (sErrMsg.Length > 0)
                        {
                            goto FinishUp;
                        }

                        // Each part is looked up in bFixedListFields by position. A row with more
                        // fields than the header throws IndexOutOfRangeException, which the catch
                        // turns into a returned message; shorter rows are processed normally.
                        sParts = sLineReplaced.Split(sArrayForSplit, StringSplitOptions.None);
                        for (int iPart = 0; iPart < sParts.Length; iPart++)
                        {
                            if (bFixedListFields[iPart])
                            {
                                // Quotes are removed from every fixed-list cell, not just from the
                                // replaced ones, so all such cells are written back unquoted.
                                sErrMsg = StringUtils.RemoveDoubleQuoteForAString(ref sParts[iPart]);
                                if (sErrMsg != "")
                                {
                                    goto FinishUp;
                                }

                                sColumnValU = sParts[iPart].ToUpper();
                                // Example: with the header "NAME,STATUS", where STATUS has a fixed
                                // list, the row "T1,-9999" becomes "T1," followed by the STATUS
                                // default as text. The row "T1,2" is left as it was.
                                if (hsValuesToReplace.Contains(sColumnValU))
                                {
                                    // The upper-cased header name is the key into the table's
                                    // field metadata. The default object is written back through
                                    // ToString.
                                    sErrMsg = xACL2TableInfoT.dicAOLFieldInfo[sFieldNamePartsU[iPart]].GetFieldDefaultValue(out oDefaultValue);
                                    if (sErrMsg != "")
                                    {
                                        goto FinishUp;
                                    }
                                    sParts[iPart] = oDefaultValue.ToString();
                                }
                            }
                        }

                        sLineReplaced = string.Join(sDelimiter, sParts);

                        // After joining, the masked delimiters inside quoted cells that were not
                        // unquoted are turned back into the delimiter, which restores their text.
                        sLines[iLine] = sLineReplaced.Replace(AOLConstants.SemicolonReplacementEx, sDelimiter);
                    }

                    // Lines are rejoined with CRLF whatever line breaks the input had. The header
                    // and any lines above it are kept as they were.
                    sFilecontent = string.Join("\r\n", sLines);
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

        // Both early exits and normal completion reach this point. sFilecontent changes only at
        // the trim and at the final join, so an error part-way through leaves the trimmed input.
        FinishUp:

            if (sErrMsg.Length > 0)
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Chooses how a Tags column is filtered from the field's data type. String, boolean and
        /// real types map directly. Integer fields depend on whether SchemaUtils reports a constant
        /// list, some other list or no list.
        /// </summary>
        public static string GetTagsColumnFilterTypeByFieldNameU(AOLTableInfo xTagsTableInfo,
        string sFieldName,
        string sFieldNameU,
        out ColumnFilterTypeEnum iColumnFilterType)
        {
            string sErrMsg = "";
            iColumnFilterType = ColumnFilterTypeEnum.NativeString;

            try
            {
                // The upper-cased name is the metadata key. A field missing from dicAOLFieldInfo
                // throws KeyNotFoundException, and the catch turns it into the returned message.
                AOLDataTypeEnum iAOLType = (AOLDataTypeEnum)xTagsTableInfo.dicAOLFieldInfo[sFieldNameU].DataTypeID;
                switch (iAOLType)
                {
                    case AOLDataTypeEnum.AOL_STRING_LIST:
                    case AOLDataTypeEnum.AOL_STRING:
                    case AOLDataTypeEnum.AOL_LONG_STRING:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeString;
                        break;
                    case AOLDataTypeEnum.AOL_BOOLEAN:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeBoolean;
                        break;
                    case AOLDataTypeEnum.AOL_REAL:
                    case AOLDataTypeEnum.AOL_DOUBLE:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeDecimal;
                        break;
                    // ConstantList gives FixedList, NotAList gives either a checkbox or a plain
                    // integer filter, and any other list type gives DynamicList.
                    case AOLDataTypeEnum.AOL_INTEGER:
                    case AOLDataTypeEnum.AOL_LONG_INTEGER:
                        ListTypeEnum iListType;
                        SchemaUtils.GetFldListID("TAGS", sFieldNameU, out iListType);
                        if (iListType == ListTypeEnum.ConstantList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.FixedList;
                        }
                        else if (iListType == ListTypeEnum.NotAList)
                        {
                            // The checkbox set is looked up with sFieldName as passed, not with
                            // the upper-cased sFieldNameU.
                            if (TagTableView.m_hsIntFieldDisplayedAsCheckbox.Contains(sFieldName))
                            {
                                iColumnFilterType = ColumnFilterTypeEnum.IntegerCheckBox;
                            }
                            else
                            {
                                iColumnFilterType = ColumnFilterTypeEnum.NativeInteger;
                            }
                        }
                        else
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.DynamicList;
                        }
                        break;
                    // Any data type not listed above is an error, and iColumnFilterType is left as
                    // NativeString.
                    default:
                        sErrMsg = string.Format(Resources.UnknownDataTypeEncountered, iAOLType.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                // The table and field names are appended so the message identifies which column
                // failed.
                sErrMsg = sErrMsg + "\r\n" + Resources.TableNameWithColon + " " + xTagsTableInfo.DefTableName + "   " + Resources.FieldNameWithColon + " " + sFieldName;
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Applies the same mapping as the Tags version, using the VARIABLES list lookup and
        /// VarTableView's checkbox set. Its error text adds only the field name.
        /// </summary>
        public static string GetVariablesColumnFilterTypeByFieldNameU(AOLTableInfo xVariablesTableInfo,
        string sFieldName,
        string sFieldNameU,
        out ColumnFilterTypeEnum iColumnFilterType)
        {
            string sErrMsg = "";
            iColumnFilterType = ColumnFilterTypeEnum.NativeString;

            try
            {
                AOLDataTypeEnum iAOLType = (AOLDataTypeEnum)xVariablesTableInfo.dicAOLFieldInfo[sFieldNameU].DataTypeID;
                switch (iAOLType)
                {
                    case AOLDataTypeEnum.AOL_STRING_LIST:
                    case AOLDataTypeEnum.AOL_STRING:
                    case AOLDataTypeEnum.AOL_LONG_STRING:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeString;
                        break;
                    case AOLDataTypeEnum.AOL_BOOLEAN:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeBoolean;
                        break;
                    case AOLDataTypeEnum.AOL_REAL:
                    case AOLDataTypeEnum.AOL_DOUBLE:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeDecimal;
                        break;
                    case AOLDataTypeEnum.AOL_INTEGER:
                    case AOLDataTypeEnum.AOL_LONG_INTEGER:
                        ListTypeEnum iListType;
                        SchemaUtils.GetFldListID("VARIABLES", sFieldNameU, out iListType);
                        if (iListType == ListTypeEnum.ConstantList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.FixedList;
                        }
                        else if (iListType == ListTypeEnum.NotAList)
                        {
                            if (VarTableView.m_hsIntFieldDisplayedAsCheckbox.Contains(sFieldName))
                            {
                                iColumnFilterType = ColumnFilterTypeEnum.IntegerCheckBox;
                            }
                            else
                            {
                                iColumnFilterType = ColumnFilterTypeEnum.NativeInteger;
                            }
                        }
                        else
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.DynamicList;
                        }
                        break;
                    default:
                        sErrMsg = string.Format(Resources.UnknownDataTypeEncountered, iAOLType.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nField name: " + sFieldName;
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Applies the same mapping to snapshot fields. An integer field that is not a list always
        /// gets NativeInteger, because no checkbox set is consulted. The error text carries only
        /// the routine name.
        /// </summary>
        public static string GetSnapshotsColumnFilterTypeByFieldNameU(AOLTableInfo xSnapshotsTableInfo,
        string sFieldName,
        string sFieldNameU,
        out ColumnFilterTypeEnum iColumnFilterType)
        {
            string sErrMsg = "";
            iColumnFilterType = ColumnFilterTypeEnum.NativeString;

            try
            {
                AOLDataTypeEnum iAOLType = (AOLDataTypeEnum)xSnapshotsTableInfo.dicAOLFieldInfo[sFieldNameU].DataTypeID;
                switch (iAOLType)
                {
                    case AOLDataTypeEnum.AOL_STRING_LIST:
                    case AOLDataTypeEnum.AOL_STRING:
                    case AOLDataTypeEnum.AOL_LONG_STRING:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeString;
                        break;
                    case AOLDataTypeEnum.AOL_BOOLEAN:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeBoolean;
                        break;
                    case AOLDataTypeEnum.AOL_REAL:
                    case AOLDataTypeEnum.AOL_DOUBLE:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeDecimal;
                        break;
                    case AOLDataTypeEnum.AOL_INTEGER:
                    case AOLDataTypeEnum.AOL_LONG_INTEGER:
                        ListTypeEnum iListType;
                        SchemaUtils.GetFldListID("SNAPSHOTS", sFieldNameU, out iListType);
                        if (iListType == ListTypeEnum.ConstantList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.FixedList;
                        }
                        else if (iListType == ListTypeEnum.NotAList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.NativeInteger;
                        }
                        else
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.DynamicList;
                        }
                        break;
                    default:
                        sErrMsg = string.Format(Resources.UnknownDataTypeEncountered, iAOLType.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Same as the snapshot version, but the list lookup uses RESULTSETS. The table info
        /// parameter is read only for the field's data type.
        /// </summary>
        public static string GetResultsetsColumnFilterTypeByFieldNameU(AOLTableInfo xSnapshotsTableInfo,
        string sFieldName,
        string sFieldNameU,
        out ColumnFilterTypeEnum iColumnFilterType)
        {
            string sErrMsg = "";
            iColumnFilterType = ColumnFilterTypeEnum.NativeString;

            try
            {
                AOLDataTypeEnum iAOLType = (AOLDataTypeEnum)xSnapshotsTableInfo.dicAOLFieldInfo[sFieldNameU].DataTypeID;
                switch (iAOLType)
                {
                    case AOLDataTypeEnum.AOL_STRING_LIST:
                    case AOLDataTypeEnum.AOL_STRING:
                    case AOLDataTypeEnum.AOL_LONG_STRING:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeString;
                        break;
                    case AOLDataTypeEnum.AOL_BOOLEAN:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeBoolean;
                        break;
                    case AOLDataTypeEnum.AOL_REAL:
                    case AOLDataTypeEnum.AOL_DOUBLE:
                        iColumnFilterType = ColumnFilterTypeEnum.NativeDecimal;
                        break;
                    case AOLDataTypeEnum.AOL_INTEGER:
                    case AOLDataTypeEnum.AOL_LONG_INTEGER:
                        ListTypeEnum iListType;
                        SchemaUtils.GetFldListID("RESULTSETS", sFieldNameU, out iListType);
                        if (iListType == ListTypeEnum.ConstantList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.FixedList;
                        }
                        else if (iListType == ListTypeEnum.NotAList)
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.NativeInteger;
                        }
                        else
                        {
                            iColumnFilterType = ColumnFilterTypeEnum.DynamicList;
                        }
                        break;
                    default:
                        sErrMsg = string.Format(Resources.UnknownDataTypeEncountered, iAOLType.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Maps an EO variable specification code from 0 to 7 to its keyword. Any other code leaves
        /// sSpec empty and returns a message built from a literal rather than a resource string.
        /// </summary>
        public static string GetAPEOSpecStringBySpecValue(int iSpec, out string sSpec)
        {
            string sErrMsg = "";
            sSpec = "";
            try
            {
                switch (iSpec)
                {
                    // Code 0 is FREE and code 7 is INITIAL. The order of the cases has no effect
                    // on the result.
                    case 0:
                        sSpec = "FREE";
                        break;
                    case 7:
                        sSpec = "INITIAL";
                        break;
                    case 1:
                        sSpec = "FIXED";
                        break;
                    case 2:
                        sSpec = "INDEPENDENT";
                        break;
                    case 3:
                        sSpec = "MEAS";
                        break;
                    case 4:
                        sSpec = "PARAM";
                        break;
                    case 5:
                        sSpec = "OPTIM";
                        break;
                    case 6:
                        sSpec = "RECON";
                        break;
                    default:
                        sErrMsg = "Unknown EO variable specifiction code (" + iSpec.ToString() + ") encountered.";
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }

        /// <summary>
        /// Picks the process name, without extension, that goes with a model type. Only the BKP,
        /// APW and APWZ family also consults the run type.
        /// </summary>
        public static string GetProcessNameWOExt(ModelTypeEnum iModelTypeInEnum,
                   APlusRunType iApRunTypeInEnum,
                   out string sProcessNameWOExt)
        {
            string sErrMsg = "";
            sProcessNameWOExt = "";

            try
            {
                switch (iModelTypeInEnum)
                {
                    case ModelTypeEnum.BKP:
                    case ModelTypeEnum.APW:
                    case ModelTypeEnum.APWZ:
                        // EO uses FileNames.APCONSVR, and every other run type uses
                        // FileNames.ASPENPLUS.
                        if (iApRunTypeInEnum == APlusRunType.EO)
                        {
                            sProcessNameWOExt = FileNames.APCONSVR;
                        }
                        else
                        {
                            sProcessNameWOExt = FileNames.ASPENPLUS;
                        }
                        break;
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                        sProcessNameWOExt = FileNames.ASPENHYSYS;
                        break;
                    // Four model types share FileNames.ASPENMODELER, so the process name alone
                    // cannot tell them apart.
                    case ModelTypeEnum.ACMF:
                    case ModelTypeEnum.AUF:
                    case ModelTypeEnum.AMRF:
                    case ModelTypeEnum.DYNF:
                        sProcessNameWOExt = FileNames.ASPENMODELER;
                        break;
                    case ModelTypeEnum.EDR:
                        sProcessNameWOExt = FileNames.ASPENEDR;
                        break;
                    // UNKNOWN and any unlisted type return a message and leave sProcessNameWOExt
                    // empty.
                    default:
                        sErrMsg = string.Format(Resources.UnexpectedModelTypeEncountered, iModelTypeInEnum.ToString());
                        break;
                }
            }
            catch (System.Exception e)
            {
                sErrMsg = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErrMsg != "")
            {
                sErrMsg = sErrMsg + "\r\nRoutine=" + MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod().ToString();
            }
            return sErrMsg;
        }
    }
}
